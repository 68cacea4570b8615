// Stand-in for Unity IAP: UnityEngine.Purchasing.StandardPurchasingModule, as this project calls it.
namespace UnityEngine.Purchasing
{
    // The platform's store; there is none here, see StandInStore.
    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }
}
