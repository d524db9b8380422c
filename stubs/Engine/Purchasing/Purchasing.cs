// Engine stand-in for Unity IAP (billing, a service): the store initialises with the products asked for (titled by
// their ids, with no price: no store lists them) and answers every purchase unpaid; only a test's own StandardPurchasingModule.GrantNextPurchaseForTests pays one.
// Answers come on the next frame, as a store's do. A paid non-consumable or subscription keeps its receipt
// on the device (the data folder), over restarts of the app; the store sells a subscription for one month.
// Restoring finds nothing more.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Every store answer goes through the static Later queue that Answer empties once per frame,
    /// skipping listeners destroyed meanwhile; paid non-consumables and subscriptions are kept per
    /// Application.persistentDataPath, so a Store built later for the same folder starts with their
    /// receipts, transaction ids and purchase dates.
    /// </summary>
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum Result { True, False, Unsupported }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
        public string id { get; }
        public ProductType type { get; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; }
        public string localizedTitle { get; internal set; }
        public string localizedDescription { get; internal set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            metadata = ProductCatalog.Metadata(definition.id);
        }
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }
        public bool hasReceipt => receipt != null;
        internal DateTime purchaseDate;
    }

    public class ProductCollection
    {
        internal readonly List<Product> list = new List<Product>();
        public Product WithID(string id) => list.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; }
    }

    public class PurchaseFailureDescription
    {
        public PurchaseFailureDescription(PurchaseFailureReason reason, string message) { this.reason = reason; this.message = message; }
        public PurchaseFailureReason reason { get; }
        public string message { get; }
        public override string ToString() => reason + ": " + message;
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs purchaseEvent);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IDetailedStoreListener : IStoreListener
    {
        void OnPurchaseFailed(Product product, PurchaseFailureDescription failureDescription);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool, string> callback); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

    public class StandardPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() => instance;

        // Test hook: the next purchase of this product is paid. Nothing in the app calls it.
        public static void GrantNextPurchaseForTests(string productId) => Store.granted = productId;
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            definitions.RemoveAll(d => d.id == id);
            definitions.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Unlike Unity IAP, which can answer OnInitializeFailed (for instance when purchasing is
        /// unavailable or no products are available), this stub always answers OnInitialized,
        /// passing the one Store as both controller and extension provider.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener, builder.definitions);
            Store.Later(listener, () => listener.OnInitialized(store, store));
        }
    }

    // The store behind a controller: its products, purchases and the Apple extension (restore).
    class Store : IStoreController, IExtensionProvider, IAppleExtensions
    {
        internal static string granted;
        static readonly Dictionary<string, Dictionary<string, Product>> receipts = new Dictionary<string, Dictionary<string, Product>>();
        static Dictionary<string, Product> owned
        {
            get
            {
                if (!receipts.TryGetValue(Application.persistentDataPath, out var o)) receipts[Application.persistentDataPath] = o = new Dictionary<string, Product>();
                return o;
            }
        }
        static readonly List<(object owner, Action answer)> answers = new List<(object, Action)>();

        // Answers are given each frame; a new start of the app (PlayerLoop.Reset) gets no answers of the last one, nor its grant.
        static Store()
        {
            PlayerLoop.frameHooks.Add(Answer);
            PlayerLoop.resets.Add(() => { granted = null; answers.Clear(); });
        }

        readonly IStoreListener listener;
        public ProductCollection products { get; } = new ProductCollection();

        internal Store(IStoreListener listener, IEnumerable<ProductDefinition> definitions)
        {
            this.listener = listener;
            foreach (var d in definitions)
            {
                var p = new Product(d);
                if (owned.TryGetValue(d.id, out var o)) { p.receipt = o.receipt; p.transactionID = o.transactionID; p.purchaseDate = o.purchaseDate; }
                products.list.Add(p);
            }
        }

        // Runs an answer on the next frame, unless its listener (or button) is destroyed by then.
        internal static void Later(object listener, Action answer) => answers.Add((listener, answer));

        static void Answer()
        {
            var due = answers.ToArray();
            answers.Clear();
            foreach (var (listener, answer) in due)
            {
                if (listener is Object o && !o) continue;
                try { answer(); } catch (Exception e) { Debug.LogException(e); }
            }
        }

        public void InitiatePurchase(string productId)
        {
            var product = products.WithID(productId);
            if (product == null)
            {
                Fail(new Product(new ProductDefinition(productId, ProductType.Consumable)), PurchaseFailureReason.ProductUnavailable, "The product is not in the store's catalogue.");
                return;
            }
            if (granted != productId)
            {
                Fail(product, PurchaseFailureReason.PaymentDeclined, "The store took no payment.");
                return;
            }
            granted = null;
            product.transactionID = Guid.NewGuid().ToString("N");
            product.purchaseDate = DateTime.UtcNow;
            // The receipt carries the unified receipt's Store, TransactionID and Payload fields,
            // but with an empty Payload, where a real store puts its platform receipt data.
            product.receipt = JsonConvert.SerializeObject(new { Store = "StandInStore", TransactionID = product.transactionID, Payload = "" });
            if (product.definition.type != ProductType.Consumable) owned[productId] = product;
            Later(listener, () => listener.ProcessPurchase(new PurchaseEventArgs(product)));
        }

        void Fail(Product product, PurchaseFailureReason reason, string message)
        {
            if (listener is IDetailedStoreListener detailed)
                Later(listener, () => detailed.OnPurchaseFailed(product, new PurchaseFailureDescription(reason, message)));
            else
                Later(listener, () => listener.OnPurchaseFailed(product, reason));
        }

        public T GetExtension<T>() where T : IStoreExtension => this is T t ? t : default;

        // Restoring succeeds and brings back no purchase beyond the receipts the products hold.
        public void RestoreTransactions(Action<bool, string> callback) => Later(listener, () => callback(true, null));
    }

    public class SubscriptionInfo
    {
        readonly DateTime expireDate;
        internal SubscriptionInfo(DateTime expireDate) { this.expireDate = expireDate; }
        public Result isSubscribed() => DateTime.UtcNow < expireDate ? Result.True : Result.False;
        public DateTime getExpireDate() => expireDate;
    }

    public class SubscriptionManager
    {
        readonly Product product;
        /// <summary>
        /// This stub ignores introPriceJson and the content of the receipt; Unity IAP's
        /// SubscriptionManager reads the subscription's dates from the store receipt.
        /// </summary>
        public SubscriptionManager(Product product, string introPriceJson) { this.product = product; }

        public SubscriptionInfo getSubscriptionInfo()
        {
            if (product.definition.type != ProductType.Subscription || !product.hasReceipt)
                throw new StoreSubscriptionInfoNotSupportedException("The product holds no subscription receipt.");
            // The expiry is fixed at one calendar month after purchaseDate: a purchase on 31
            // January expires on the last day of February, because AddMonths clamps to the end of
            // the month.
            return new SubscriptionInfo(product.purchaseDate.AddMonths(1));
        }
    }

    public class StoreSubscriptionInfoNotSupportedException : Exception
    {
        public StoreSubscriptionInfoNotSupportedException(string message) : base(message) { }
    }

    // JSON text to dictionaries (string to object), lists and plain values.
    public static class MiniJson
    {
        public static object JsonDecode(string json) =>
            json == null ? null : Plain(JToken.ReadFrom(new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None }));

        static object Plain(JToken token) => token switch
        {
            JObject o => o.Properties().ToDictionary(p => p.Name, p => Plain(p.Value)),
            JArray a => a.Select(Plain).ToList(),
            JValue v => v.Value,
            _ => null
        };
    }

    // The codeless IAP listener component; the app only finds and destroys it.
    public class IAPListener : MonoBehaviour { }
}
