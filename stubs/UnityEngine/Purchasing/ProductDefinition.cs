// Stand-in for Unity IAP: UnityEngine.Purchasing.ProductDefinition, as this project calls it.
namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        internal ProductDefinition(string id)
        {
            this.id = id;
        }

        public string id { get; private set; }
    }
}
