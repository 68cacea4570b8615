// Stand-in for Unity IAP: UnityEngine.Purchasing.UnityPurchasing, as this project calls it.
namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        // The listener gets the stand-in store at once.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            listener.OnInitialized(new StandInStore(listener, builder.m_Products), new StandInStore.Extensions());
        }
    }
}
