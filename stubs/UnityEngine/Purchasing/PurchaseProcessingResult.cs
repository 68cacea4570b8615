// Stand-in for Unity IAP: UnityEngine.Purchasing.PurchaseProcessingResult, as this project calls it.
namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Only Complete here; Unity also has Pending.
    /// </summary>
    public enum PurchaseProcessingResult
    {
        Complete
    }
}
