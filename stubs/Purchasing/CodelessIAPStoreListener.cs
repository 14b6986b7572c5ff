// Plain stand-in for Unity IAP's codeless store (not its SDK): products come from
// Resources/IAPProductCatalog.json; a purchase is declined (PaymentDeclined, to the failed handler)
// unless a test's own call approved it, then it goes to the completed handler. Prints [store].
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public class ProductDefinition
    {
        public string id { get; internal set; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; } = new ProductDefinition();
        public ProductMetadata metadata { get; } = new ProductMetadata();
    }

    public class CodelessIAPStoreListener
    {
        static CodelessIAPStoreListener instance;
        readonly Dictionary<string, Product> products = new Dictionary<string, Product>();
        readonly HashSet<string> approved = new HashSet<string>();

        /// <summary>What the shop's IAP buttons call back; the scenes connect them.</summary>
        public Action<Product> onPurchaseComplete;
        public Action<Product, PurchaseFailureReason> onPurchaseFailed;

        public static CodelessIAPStoreListener Instance { get { return instance ?? (instance = new CodelessIAPStoreListener()); } }

        CodelessIAPStoreListener()
        {
            var path = Path.Combine(AppContext.BaseDirectory, "Resources", "IAPProductCatalog.json");
            using (var catalog = JsonDocument.Parse(File.ReadAllText(path)))
            {
                foreach (var entry in catalog.RootElement.GetProperty("products").EnumerateArray())
                {
                    var product = new Product();
                    product.definition.id = entry.GetProperty("id").GetString();
                    product.metadata.localizedPriceString = entry.GetProperty("price").GetString();
                    products[product.definition.id] = product;
                }
            }
        }

        internal static void Reset() { instance = null; }

        public Product GetProduct(string productID) { return products.TryGetValue(productID, out var product) ? product : null; }

        /// <summary>For tests only: the next purchase of that product is paid.</summary>
        public void ApprovePurchase(string productID) { approved.Add(productID); }

        public void InitiatePurchase(string productID)
        {
            var product = GetProduct(productID);
            if (product != null && approved.Remove(productID))
            {
                Engine.Print("[store] purchase of " + productID + " completed");
                onPurchaseComplete?.Invoke(product);
                return;
            }
            var reason = product == null ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.PaymentDeclined;
            Engine.Print("[store] purchase of " + productID + " failed: " + reason);
            onPurchaseFailed?.Invoke(product, reason);
        }
    }
}
