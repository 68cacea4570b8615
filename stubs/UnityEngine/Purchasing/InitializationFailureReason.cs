// Stand-in for Unity IAP: UnityEngine.Purchasing.InitializationFailureReason, as this project calls it.
namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Only PurchasingUnavailable here; Unity IAP also defines NoProductsAvailable and AppNotKnown.
    /// </summary>
    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }
}
