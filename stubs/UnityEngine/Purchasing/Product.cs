// Stand-in for Unity IAP: UnityEngine.Purchasing.Product, as this project calls it.
namespace UnityEngine.Purchasing
{
    public class Product
    {
        internal Product(ProductDefinition definition, string receipt)
        {
            this.definition = definition;
            this.receipt = receipt;
        }

        public ProductDefinition definition { get; private set; }

        // The store's proof of payment; null until the product is bought.
        public string receipt { get; private set; }
    }
}
