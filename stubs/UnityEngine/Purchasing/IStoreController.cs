// Stand-in for Unity IAP: UnityEngine.Purchasing.IStoreController, as this project calls it.
namespace UnityEngine.Purchasing
{
    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }
}
