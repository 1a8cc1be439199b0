// Stands in for Prime31's Google Play billing plugin (GoogleIAB, GooglePurchase) and its product record IAPProduct.
// No store is reached and nothing is ever bought: the store holds no purchase unless a test puts one there.
using System.Collections.Generic;

namespace Prime31
{
    public class IAPProduct
    {
        public string productId { get; set; }
        public string title { get; set; }
        public string price { get; set; }
        public long priceAmountMicros { get; set; }

        public IAPProduct(string productId, string title)
        {
            this.productId = productId;
            this.title = title;
        }
    }

    public class GooglePurchase
    {
        public string productId { get; set; }
        public string originalJson { get; set; }
        public string signature { get; set; }
    }

    public static class GoogleIAB
    {
        static readonly List<GooglePurchase> purchases = new List<GooglePurchase>();

        /// <summary>For tests only: puts an unconsumed purchase in the store. Nothing else ever makes one.</summary>
        public static void AddPurchaseForTest(GooglePurchase purchase)
        {
            lock (purchases) purchases.Add(purchase);
        }

        /// <summary>The purchases the store holds unconsumed: none, unless a test added one.</summary>
        public static List<GooglePurchase> queryPurchases()
        {
            lock (purchases) return new List<GooglePurchase>(purchases);
        }

        public static void consumeProduct(string productId)
        {
            lock (purchases) purchases.RemoveAll(p => p.productId == productId);
        }
    }
}
