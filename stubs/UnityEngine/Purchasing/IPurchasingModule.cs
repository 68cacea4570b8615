// Stand-in for Unity IAP: UnityEngine.Purchasing.IPurchasingModule, as this project calls it.
namespace UnityEngine.Purchasing
{
    public interface IPurchasingModule
    {
    }
}
