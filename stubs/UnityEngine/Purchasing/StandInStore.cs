// Stand-in for Unity IAP: the store itself (Google Play, App Store) is a billing service and is not rebuilt.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    // Every purchase fails as declined (unpaid), unless a test's own call has had the store pay it.
    public sealed class StandInStore : IStoreController
    {
        private static int s_PaidPurchases;

        private readonly IStoreListener m_Listener;

        private readonly List<ProductDefinition> m_Products;

        internal StandInStore(IStoreListener listener, List<ProductDefinition> products)
        {
            m_Listener = listener;
            m_Products = products;
        }

        // For tests only: the next purchase is paid.
        public static void PayNextPurchase()
        {
            s_PaidPurchases++;
        }

        public void InitiatePurchase(string productId)
        {
            ProductDefinition definition = m_Products.Find(p => p.id == productId);
            if (definition == null)
            {
                m_Listener.OnPurchaseFailed(new Product(new ProductDefinition(productId), null), PurchaseFailureReason.ProductUnavailable);
                return;
            }
            if (s_PaidPurchases == 0)
            {
                m_Listener.OnPurchaseFailed(new Product(definition, null), PurchaseFailureReason.PaymentDeclined);
                return;
            }
            s_PaidPurchases--;
            m_Listener.ProcessPurchase(new PurchaseEventArgs(new Product(definition, "StandInStore." + Guid.NewGuid().ToString("N"))));
        }

        internal sealed class Extensions : IExtensionProvider
        {
        }
    }
}
