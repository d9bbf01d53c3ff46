// Stand-in for Unity IAP (UnityEngine.Purchasing, UnityEngine.Purchasing.Security, MiniJson and the two
// generated Tangle key classes): the members the game calls. There is no billing service here, so the store
// answers unpaid: it initializes with the products it was given, every purchase fails
// (PurchasingUnavailable), and a receipt never validates (the Tangle classes hold no key). Only a test's own
// code may set StandardPurchasingModule.testPaid to make a purchase reach ProcessPurchase.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable = 0,
        NonConsumable = 1,
        Subscription = 2,
    }

    public enum PurchaseProcessingResult
    {
        Complete = 0,
        Pending = 1,
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable = 0,
        ExistingPurchasePending = 1,
        ProductUnavailable = 2,
        SignatureInvalid = 3,
        UserCancelled = 4,
        PaymentDeclined = 5,
        DuplicateTransaction = 6,
        Unknown = 7,
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable = 0,
        NoProductsAvailable = 1,
        AppNotKnown = 2,
    }

    public interface IPurchasingModule { }

    public interface IExtensionProvider { }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    /// <summary>The store module. testPaid is false: purchases fail.</summary>
    public class StandardPurchasingModule : IPurchasingModule
    {
        /// <summary>Set only by a test's own code: a purchase then goes to ProcessPurchase with a receipt.</summary>
        public static bool testPaid;

        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        StandardPurchasingModule() { }

        public static StandardPurchasingModule Instance() => instance;
    }

    /// <summary>Store-specific ids of a product.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> byStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores) byStore[store] = id;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => byStore.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string storeSpecificId = id;
            if (storeIDs != null)
                foreach (KeyValuePair<string, string> pair in storeIDs)
                    if (pair.Key == GooglePlay.Name) storeSpecificId = pair.Value;
            definitions.RemoveAll(d => d.id == id);
            definitions.Add(new ProductDefinition(id, storeSpecificId, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }

        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
    }

    /// <summary>What the store tells about a product. No store answered, so there is no price.</summary>
    public class ProductMetadata
    {
        internal ProductMetadata() { }

        public string localizedPriceString => string.Empty;
        public decimal localizedPrice => 0m;
        public string isoCurrencyCode => string.Empty;
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            metadata = new ProductMetadata();
        }

        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }

        /// <summary>The purchase receipt (Unity's unified JSON); null while not bought.</summary>
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] products) { all = products; }

        public Product[] all { get; }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }

        public Product purchasedProduct { get; }
    }

    public static class UnityPurchasing
    {
        /// <summary>On the next frame the listener's OnInitialized gets a store holding the builder's products.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = builder.definitions.ConvertAll(d => new Product(d)).ToArray();
            var controller = new StoreController(listener, products);
            NextFrame(() => listener.OnInitialized(controller, controller));
        }

        internal static void NextFrame(Action action)
        {
            Action hook = null;
            hook = () =>
            {
                PlayerLoop.onFrame -= hook;
                action();
            };
            PlayerLoop.onFrame += hook;
        }

        sealed class StoreController : IStoreController, IExtensionProvider
        {
            readonly IStoreListener listener;

            public StoreController(IStoreListener listener, Product[] products)
            {
                this.listener = listener;
                this.products = new ProductCollection(products);
            }

            public ProductCollection products { get; }

            /// <summary>On the next frame: OnPurchaseFailed (no billing here), unless a test set testPaid.</summary>
            public void InitiatePurchase(string productId)
            {
                Product product = Array.Find(products.all, p => p.definition.id == productId || p.definition.storeSpecificId == productId);
                NextFrame(() =>
                {
                    if (product == null)
                    {
                        listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable);
                    }
                    else if (!StandardPurchasingModule.testPaid)
                    {
                        listener.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable);
                    }
                    else
                    {
                        product.receipt = TestReceipt(product);
                        listener.ProcessPurchase(new PurchaseEventArgs(product));
                    }
                });
            }

            static readonly JsonSerializerOptions receiptJson = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

            static string TestReceipt(Product product)
            {
                string transactionId = Guid.NewGuid().ToString("N");
                string purchase = JsonSerializer.Serialize(new Dictionary<string, string>
                {
                    ["orderId"] = transactionId,
                    ["productId"] = product.definition.storeSpecificId,
                }, receiptJson);
                string payload = JsonSerializer.Serialize(new Dictionary<string, string> { ["json"] = purchase, ["signature"] = "" }, receiptJson);
                return JsonSerializer.Serialize(new Dictionary<string, string>
                {
                    ["Store"] = "TestStore",
                    ["TransactionID"] = transactionId,
                    ["Payload"] = payload,
                }, receiptJson);
            }
        }
    }

    /// <summary>The small JSON decoder that ships with IAP; here it decodes through System.Text.Json.</summary>
    public static class MiniJson
    {
        /// <summary>Dictionary&lt;string,object&gt; / List&lt;object&gt; / string / long / double / bool / null; null for invalid JSON.</summary>
        public static object JsonDecode(string json)
        {
            if (json == null) return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                    return Convert(doc.RootElement);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = Convert(p.Value);
                    return dict;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray()) list.Add(Convert(item));
                    return list;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    if (e.TryGetInt64(out long l)) return l;
                    return e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException() { }
        public IAPSecurityException(string message) : base(message) { }
    }

    public interface IPurchaseReceipt
    {
        string transactionID { get; }
        string productID { get; }
    }

    /// <summary>Checks a receipt's signature against the app's keys. No key is held here, so nothing validates.</summary>
    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

        /// <summary>Always throws IAPSecurityException: no receipt validates here.</summary>
        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            throw new IAPSecurityException("No store key is available: the receipt cannot be validated.");
        }
    }

    /// <summary>The generated Google Play key class: holds no key here.</summary>
    public static class GooglePlayTangle
    {
        public static byte[] Data() => new byte[0];
    }

    /// <summary>The generated Apple root certificate class: holds no certificate here.</summary>
    public static class AppleTangle
    {
        public static byte[] Data() => new byte[0];
    }
}
