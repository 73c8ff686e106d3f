// Stand-in for Unity IAP's product types: a product is only its id; billing answers unpaid, nothing here buys (own code).
namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public ProductDefinition(string id)
        {
            this.id = id;
        }

        public string id { get; }
    }

    public class Product
    {
        public Product(string id)
        {
            definition = new ProductDefinition(id);
        }

        public ProductDefinition definition { get; }
    }
}
