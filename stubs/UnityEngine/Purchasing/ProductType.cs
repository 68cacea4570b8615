// Stand-in for Unity IAP: UnityEngine.Purchasing.ProductType, as this project calls it.
namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Only Consumable here; Unity also has NonConsumable and Subscription.
    /// </summary>
    public enum ProductType
    {
        Consumable
    }
}
