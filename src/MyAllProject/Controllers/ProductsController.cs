/*
 * Holds products in a static list shared by all requests and serves listing, lookup by name,
 * adding, price changes and sales under api/products. Every action locks the list, and a product
 * is found by the first exact, case-sensitive match on Name. Price and stock changes go through
 * Product's own methods, which raise its update events.
 */
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq; //Benötigt für filtern und suchen 
using MyAllProject;

namespace MyAllProject.Controllers
{
    [Route("api/[controller]")]
    [ApiController] //-> beschreibt das jeder Controller die annotations folgen muss
    public class ProductsController : ControllerBase
    { 
        // Beispielhafte Produktliste
        private static List<Product> products = new List<Product>();

        [HttpGet]
        public ActionResult<IEnumerable<Product>> GetProducts() //ActionResults == Verträge mit Swagger
        {
            // The copy lets serialization run after the lock is released without enumerating a
            // list that may be changing.
            lock (products)
                return Ok(products.ToList());
        }

        // GET api/products/{name}
        [HttpGet("{name}")] //-> controller + route = URL also dann API/products/iphone
        public ActionResult<Product> GetProduct(string name)
        {
            lock (products)
            {
                var product = products.FirstOrDefault(p => p.Name == name);
                if (product == null)
                    return NotFound("Product not found");
                return Ok(product);
            }
        }

        // 2. StockAdd
        [HttpPost]
        public ActionResult AddProduct(Product product)
        {
            lock (products)
                products.Add(product);
            // No duplicate name check is made; the anonymous Name fills the {name} route, e.g.
            // Location api/products/iphone.
            return CreatedAtAction(nameof(GetProduct), new { product.Name }, product);
        }

        // PUT api/products/{name}
        [HttpPut("{name}")]
        public ActionResult UpdatePrice(string name, [FromBody] decimal newPrice)
        {
            // The body is a bare JSON number such as 19.99; the answer is 204 even when it equals
            // the old price and nothing changes.
            lock (products)
            {
                var product = products.FirstOrDefault(p => p.Name == name);
                if (product == null)
                    return NotFound("Product not found");

                product.UpdatePrice(newPrice);
                return NoContent();
            }
        }

        // PUT api/products/sell/{name}
        [HttpPut("sell/{name}")]
        public ActionResult SellProduct(string name, [FromBody] int quantity)
        {
            lock (products)
            {
                var product = products.FirstOrDefault(p => p.Name == name);
                if (product == null)
                    return NotFound("Product not found");

                // Sell ignores an invalid quantity and leaves Stock as it was; that answers 400.
                var stock = product.Stock;
                product.Sell(quantity);
                // With Stock 5, quantity 3 leaves 2 and answers 204, while 0, -1 or 7 leave 5 and
                // answer 400.
                if (product.Stock == stock)
                    return BadRequest("Invalid quantity");
                return NoContent();
            }
        }
    }
}
