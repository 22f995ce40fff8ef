// Stand-in for Prime31's Google Play billing plug-in. No store is here: the calls raise
// GoogleIABManager's events as the store would. It answers unpaid: a purchase fails unless a
// test's own call to SetPaying has told it to pay; what was paid for is then owned, and
// queryInventory returns it as Purchased. It checks no key and makes none.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Prime31
{
    public class GooglePurchase
    {
        public enum GooglePurchaseState { Purchased, Canceled, Refunded }
        public string productId;
        public string orderId;
        public GooglePurchaseState purchaseState;
    }

    public class GoogleSkuInfo
    {
        public string productId;
    }

    public static class GoogleIABManager
    {
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<GooglePurchase> purchaseSucceededEvent;
        public static event Action<string, int> purchaseFailedEvent;

        internal static void BillingSupported() { billingSupportedEvent?.Invoke(); }
        internal static void InventoryQueried(List<GooglePurchase> p, List<GoogleSkuInfo> s) { queryInventorySucceededEvent?.Invoke(p, s); }
        internal static void Purchased(GooglePurchase p) { purchaseSucceededEvent?.Invoke(p); }
        internal static void PurchaseFailed(string error, int response) { purchaseFailedEvent?.Invoke(error, response); }
    }

    public static class GoogleIAB
    {
        static bool paying;
        static readonly List<GooglePurchase> owned = new List<GooglePurchase>();

        /// <summary>For tests only: whether purchases from now on are paid.</summary>
        public static void SetPaying(bool pay) { paying = pay; }

        public static void init(string publicKey) { GoogleIABManager.BillingSupported(); }

        public static void queryInventory(string[] skus)
        {
            GoogleIABManager.InventoryQueried(owned.Where(p => skus.Contains(p.productId)).ToList(),
                skus.Select(s => new GoogleSkuInfo { productId = s }).ToList());
        }

        public static void purchaseProduct(string sku, string developerPayload)
        {
            if (!paying)
            {
                GoogleIABManager.PurchaseFailed("Payment declined: no payment was made for " + sku, 1);
                return;
            }
            GooglePurchase purchase = new GooglePurchase { productId = sku, orderId = "order-" + (owned.Count + 1), purchaseState = GooglePurchase.GooglePurchaseState.Purchased };
            owned.Add(purchase);
            GoogleIABManager.Purchased(purchase);
        }
    }
}
