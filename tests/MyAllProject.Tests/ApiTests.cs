/*
 * Runs the web API in-process through a WebApplicationFactory and drives the product and car
 * tracking endpoints with JSON over HttpClient. The factory is static, so every test talks to one
 * host, and each test uses its own product name or car id. Both helpers post an entry, assert 201
 * Created and read it back with a GET, so later assertions see the stored version. One test checks
 * Product's events directly, without HTTP.
 */
using System.Net;
using System.Net.Http.Json;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

public class ApiTests
{
    /// <summary>
    /// Static, so it is built once and shared by every test in the class.
    /// </summary>
    private static readonly WebApplicationFactory<Program> Factory = new();
    private readonly HttpClient client = Factory.CreateClient();

    /// <summary>
    /// Posts price 10 and stock 5, requires 201 Created, then fetches the product from the returned
    /// Location header.
    /// </summary>
    private async Task<Product> AddProduct(string name)
    {
        var response = await client.PostAsJsonAsync("/api/Products", new Product { Name = name, Price = 10m, Stock = 5 });
        Assert.Equal(HttpStatusCode.Created, response.StatusCode);
        return (await client.GetFromJsonAsync<Product>(response.Headers.Location))!;
    }

    /// <summary>
    /// Posts a car with an old fixed timestamp and reads it back by id;
    /// PostedPositionIsStampedAndListed expects the server to replace that stamp.
    /// </summary>
    private async Task<CarTracking> AddCar(int carId)
    {
        var car = new CarTracking { CarId = carId, Brand = "VW", OwnerName = "Ann", Latitude = 52.5, Longitude = 13.4, Timetamp = new DateTime(2000, 1, 1) };
        var response = await client.PostAsJsonAsync("/api/CarTracking", car);
        Assert.Equal(HttpStatusCode.Created, response.StatusCode);
        return (await client.GetFromJsonAsync<CarTracking>($"/api/CarTracking/{carId}"))!;
    }

    [Fact]
    public async Task SwaggerListsBothControllersAndUiIsAtRoot()
    {
        // The Swagger document must list the sell route and the car route with its CarId template.
        var document = await client.GetStringAsync("/swagger/v1/swagger.json");
        Assert.Contains("/api/Products/sell/{name}", document);
        Assert.Contains("/api/CarTracking/{CarId}", document);

        // The client follows the redirect from root, so the final request path shows where the UI
        // is served.
        var ui = await client.GetAsync("/");
        Assert.EndsWith("/index.html", ui.RequestMessage!.RequestUri!.AbsolutePath);
        Assert.Contains("swagger-ui", await ui.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task AddedProductIsFoundByNameAndListed()
    {
        var product = await AddProduct("added");
        Assert.Equal(10m, product.Price);
        var all = await client.GetFromJsonAsync<List<Product>>("/api/Products");
        Assert.Contains(all!, p => p.Name == "added");
    }

    [Fact]
    public async Task PriceUpdateIsStored()
    {
        await AddProduct("priced");
        var response = await client.PutAsJsonAsync("/api/Products/priced", 12.5m);
        Assert.Equal(HttpStatusCode.NoContent, response.StatusCode);
        Assert.Equal(12.5m, (await client.GetFromJsonAsync<Product>("/api/Products/priced"))!.Price);
    }

    [Fact]
    public async Task SellLowersStockAndRejectsTooLargeQuantity()
    {
        await AddProduct("sold");
        // Stock starts at 5: selling 2 leaves 3, so selling 4 must fail with 400 and leave stock
        // at 3.
        Assert.Equal(HttpStatusCode.NoContent, (await client.PutAsJsonAsync("/api/Products/sell/sold", 2)).StatusCode);
        Assert.Equal(HttpStatusCode.BadRequest, (await client.PutAsJsonAsync("/api/Products/sell/sold", 4)).StatusCode);
        Assert.Equal(3, (await client.GetFromJsonAsync<Product>("/api/Products/sold"))!.Stock);
    }

    [Fact]
    public void ProductEventsFireOnlyOnRealChanges()
    {
        var product = new Product { Name = "events", Price = 1m, Stock = 5 };
        var prices = new List<(string, decimal)>();
        var stocks = new List<(string, int)>();
        product.PriceUpdate += (name, price) => prices.Add((name, price));
        product.StockUpdate += (name, stock) => stocks.Add((name, stock));

        // Only the first price change fires. Repeating 2, selling 0 or -1, and selling 6 of 5 fire
        // nothing, while selling all 5 fires once with stock 0.
        product.UpdatePrice(2m);
        product.UpdatePrice(2m);
        product.Sell(0);
        product.Sell(-1);
        product.Sell(6);
        product.Sell(5);

        Assert.Equal(new[] { ("events", 2m) }, prices);
        Assert.Equal(new[] { ("events", 0) }, stocks);
    }

    [Fact]
    public async Task PostedPositionIsStampedAndListed()
    {
        var car = await AddCar(101);
        Assert.Equal("Ann", car.OwnerName);
        // The posted old timestamp must have been replaced with the current UTC time.
        Assert.True(DateTime.UtcNow - car.Timetamp < TimeSpan.FromMinutes(1));
        var all = await client.GetFromJsonAsync<List<CarTracking>>("/api/CarTracking");
        Assert.Contains(all!, c => c.CarId == 101);
    }

    [Fact]
    public async Task UpdateReplacesPositionAndKeepsRouteCarId()
    {
        await AddCar(102);
        // Body CarId 999 differs from the route; the entry must still be found under 102
        // afterwards.
        var body = new CarTracking { CarId = 999, Brand = "BMW", OwnerName = "Bob", Latitude = 48.1, Longitude = 11.6 };
        Assert.Equal(HttpStatusCode.OK, (await client.PutAsJsonAsync("/api/CarTracking/102", body)).StatusCode);
        var car = await client.GetFromJsonAsync<CarTracking>("/api/CarTracking/102");
        Assert.Equal(("BMW", "Bob", 48.1, 11.6), (car!.Brand, car.OwnerName, car.Latitude, car.Longitude));
    }

    [Fact]
    public async Task DeleteRemovesEntry()
    {
        await AddCar(103);
        // Delete takes the id from the query string, not the route.
        Assert.Equal(HttpStatusCode.NoContent, (await client.DeleteAsync("/api/CarTracking?carId=103")).StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("/api/CarTracking/103")).StatusCode);
    }

    [Fact]
    public async Task UnknownKeysAnswer404AndNamelessProduct400()
    {
        // Body for the update of a missing car; its CarId is left unset.
        var car = new CarTracking { Brand = "VW", OwnerName = "Ann" };
        var responses = new[]
        {
            await client.GetAsync("/api/Products/missing"),
            await client.PutAsJsonAsync("/api/Products/missing", 1m),
            await client.PutAsJsonAsync("/api/Products/sell/missing", 1),
            await client.GetAsync("/api/CarTracking/404"),
            await client.PutAsJsonAsync("/api/CarTracking/404", car),
            await client.DeleteAsync("/api/CarTracking?carId=404"),
        };
        Assert.All(responses, r => Assert.Equal(HttpStatusCode.NotFound, r.StatusCode));
        // An anonymous object without a name must be refused with 400.
        var nameless = await client.PostAsJsonAsync("/api/Products", new { price = 1, stock = 1 });
        Assert.Equal(HttpStatusCode.BadRequest, nameless.StatusCode);
    }
}
