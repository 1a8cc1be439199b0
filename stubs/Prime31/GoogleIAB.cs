// Stands in for Prime31's Google Play billing plugin (GoogleIAB, GooglePurchase) and its product record IAPProduct.
// No store is reached and nothing is ever bought: the store lists the products asked for, refuses every purchase
// (unpaid), and holds no purchase unless a test puts one there.
using System;
using System.Collections.Generic;
using System.Linq;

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

        /// <summary>The store's record of each product asked for.</summary>
        public static List<IAPProduct> querySkuDetails(string[] skus) => skus.Select(s => new IAPProduct(s, s)).ToList();

        /// <summary>A purchase: refused, as no payment is ever made; the callback gets no purchase and the store's reason.</summary>
        public static void purchaseProduct(string sku, string developerPayload, Action<GooglePurchase, string> callback) => callback(null, "unpaid");

        public static void consumeProduct(string productId)
        {
            lock (purchases) purchases.RemoveAll(p => p.productId == productId);
        }
    }
}
