// Stand-in for Unity IAP: UnityEngine.Purchasing.ConfigurationBuilder, as this project calls it.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    // The products the store is asked to sell.
    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> m_Products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            m_Products.Add(new ProductDefinition(id));
            return this;
        }
    }
}
