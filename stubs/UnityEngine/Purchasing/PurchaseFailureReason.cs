// Stand-in for Unity IAP: UnityEngine.Purchasing.PurchaseFailureReason, as this project calls it.
namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Two of Unity's reasons only; others, such as UserCancelled, are absent.
    /// </summary>
    public enum PurchaseFailureReason
    {
        ProductUnavailable,
        PaymentDeclined
    }
}
