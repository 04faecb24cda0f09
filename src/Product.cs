/*
 * Product whose UpdatePrice and Sell change price or stock and raise events carrying the name and
 * new value.
 */
using System;

public class Product
{
    public string Name { get; set; }
    public decimal Price { get; set; }
    public int Stock { get; set; }

    public event Action<string, decimal>? PriceUpdate;
    public event Action<string, int>? StockUpdate;

    public void UpdatePrice(decimal newPrice)
    {
        if (Price != newPrice)
        {
            Price = newPrice;
            PriceUpdate?.Invoke(Name, Price);
        }
    }

    public void Sell(int quantity)
    {
        // Quantities outside 1..Stock are ignored without error; with Stock 4, Sell(4) leaves 0.
        if (quantity > 0 && quantity <= Stock)
        {
            Stock -= quantity;
            StockUpdate?.Invoke(Name, Stock);
        }
    }
}
