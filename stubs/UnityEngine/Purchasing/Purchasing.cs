// Stand-in for Unity IAP (UnityEngine.Purchasing). Billing answers UNPAID: initialisation succeeds with the products
// asked for (no receipts), and every purchase fails (PurchaseFailureReason.PaymentDeclined) — unless a test's own call
// sets PurchasingStandIn.TestPaysNextPurchase, which lets exactly one purchase through (then resets itself).
// Nothing in src/ or the player sets it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Purchasing
{
    /// <summary>Test switch for the billing stand-in: false by default; a test may set it to let the next purchase succeed.</summary>
    public static class PurchasingStandIn
    {
        public static bool TestPaysNextPurchase { get; set; }
        /// <summary>Product ids of every purchase started (paid or not), in order, for tests.</summary>
        public static readonly List<string> PurchasesStarted = new List<string>();
        internal static void ResetState() { PurchasesStarted.Clear(); }
    }

    public enum ProductType { Consumable = 0, NonConsumable = 1, Subscription = 2 }
    public enum PurchaseProcessingResult { Complete = 0, Pending = 1 }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum AppStore { NotSpecified, GooglePlay, AmazonAppStore, UDP, MacAppStore, AppleAppStore, WinRT, fake }
    public enum FakeStoreUIMode { Default, StandardUser, DeveloperUser }

    public class PayoutDefinition
    {
        public string subtype { get; set; } = "";
        public double quantity { get; set; }
        public string data { get; set; } = "";
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type) : this(id, storeSpecificId, type, true) { }
        public ProductDefinition(string id, string storeSpecificId, ProductType type, bool enabled) { this.id = id; this.storeSpecificId = storeSpecificId; this.type = type; this.enabled = enabled; }
        public ProductDefinition(string id, ProductType type) : this(id, id, type) { }
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }
        public bool enabled { get; private set; }
        public PayoutDefinition payout { get { return payouts.FirstOrDefault(); } }
        public IEnumerable<PayoutDefinition> payouts { get; private set; } = new PayoutDefinition[0];
        public override bool Equals(object obj) { var p = obj as ProductDefinition; return p != null && p.id == id; }
        public override int GetHashCode() { return id.GetHashCode(); }
    }

    public class ProductMetadata
    {
        public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal localizedPrice)
        {
            localizedPriceString = priceString; localizedTitle = title; localizedDescription = description; isoCurrencyCode = currencyCode; this.localizedPrice = localizedPrice;
        }
        public ProductMetadata() { }
        public string localizedPriceString { get; internal set; }
        public string localizedTitle { get; internal set; }
        public string localizedDescription { get; internal set; }
        public string isoCurrencyCode { get; internal set; }
        public decimal localizedPrice { get; internal set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
            availableToPurchase = true;
        }
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; internal set; }
        public bool availableToPurchase { get; internal set; }
        public string transactionID { get; internal set; }
        public string appleProductIsRestored { get { return "false"; } }
        public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }
        public string receipt { get; internal set; }
        public override bool Equals(object obj) { var p = obj as Product; return p != null && Equals(definition, p.definition); }
        public override int GetHashCode() { return definition.GetHashCode(); }
    }

    public class ProductCollection
    {
        private readonly List<Product> m_Products;
        internal ProductCollection(List<Product> products) { m_Products = products; }
        public Product WithID(string id) { return m_Products.FirstOrDefault(p => p.definition.id == id); }
        public Product WithStoreSpecificID(string id) { return m_Products.FirstOrDefault(p => p.definition.storeSpecificId == id); }
        public Product[] all { get { return m_Products.ToArray(); } }
        public HashSet<Product> set { get { return new HashSet<Product>(m_Products); } }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; private set; }
    }

    public class PurchaseFailedEventArgs
    {
        internal PurchaseFailedEventArgs(Product purchasedProduct, PurchaseFailureReason reason, string message)
        { this.purchasedProduct = purchasedProduct; this.reason = reason; this.message = message; }
        public Product purchasedProduct { get; private set; }
        public PurchaseFailureReason reason { get; private set; }
        public string message { get; private set; }
    }

    /// <summary>Store-specific ids of a product, as { { id, store name }, ... }.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> m_Dic = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (var s in stores) m_Dic[s] = id; }
        public void Add(string id, params object[] stores) { foreach (var s in stores) m_Dic[s.ToString()] = id; }
        internal string SpecificIDForStore(string store, string defaultValue) { string v; return m_Dic.TryGetValue(store, out v) ? v : defaultValue; }
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return m_Dic.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return m_Dic.GetEnumerator(); }
    }

    public class GooglePlay { public const string Name = "GooglePlay"; }
    public class AppleAppStore { public const string Name = "AppleAppStore"; }
    public class MacAppStore { public const string Name = "MacAppStore"; }
    public class AmazonApps { public const string Name = "AmazonAppStore"; }

    public interface IPurchasingModule { void Configure(IPurchasingBinder binder); }
    public interface IPurchasingBinder { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static StandardPurchasingModule s_Instance;
        public static StandardPurchasingModule Instance() { return s_Instance ?? (s_Instance = new StandardPurchasingModule()); }
        /// <summary>
        /// The store argument is ignored and the one shared instance comes back, whereas Unity uses
        /// that argument to choose which Android store to target.
        /// </summary>
        public static StandardPurchasingModule Instance(AppStore androidStore) { return Instance(); }
        /// <summary>
        /// Fixed at GooglePlay whatever the platform, whereas Unity reports the store it is
        /// actually targeting.
        /// </summary>
        public AppStore appStore { get { return AppStore.GooglePlay; } }
        public FakeStoreUIMode useFakeStoreUIMode { get; set; }
        public bool useFakeStoreAlways { get; set; }
        /// <summary>
        /// Empty body, whereas Unity's module registers its store implementations with the binder
        /// here.
        /// </summary>
        public void Configure(IPurchasingBinder binder) { }
    }

    public class ConfigurationBuilder
    {
        private readonly List<ProductDefinition> m_Products = new List<ProductDefinition>();
        private ConfigurationBuilder(IPurchasingModule module) { }
        /// <summary>
        /// Only the first module is passed to the builder, and even that one is not used, whereas
        /// Unity builds its configuration from every module given.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(first); }
        public HashSet<ProductDefinition> products { get { return new HashSet<ProductDefinition>(m_Products); } }
        internal List<ProductDefinition> ProductList { get { return m_Products; } }
        public bool useCatalogProvider { get; set; }
        /// <summary>
        /// Always null in this stub, whereas Unity returns the requested store configuration
        /// extension.
        /// </summary>
        public T Configure<T>() where T : class { return null; }

        public ConfigurationBuilder AddProduct(string id, ProductType type) { return AddProduct(id, type, null); }
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // The store-specific id is always looked up under GooglePlay.Name, whereas Unity looks
            // it up under the name of the store in use. For example, an IDs that names only
            // AppleAppStore leaves the plain id here.
            string specific = storeIDs != null ? storeIDs.SpecificIDForStore(GooglePlay.Name, id) : id;
            var def = new ProductDefinition(id, specific, type);
            m_Products.RemoveAll(p => p.id == id);
            m_Products.Add(def);
            return this;
        }
        public ConfigurationBuilder AddProducts(IEnumerable<ProductDefinition> products)
        {
            foreach (var p in products) { m_Products.RemoveAll(x => x.id == p.id); m_Products.Add(p); }
            return this;
        }
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs purchaseEvent);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product, string payload);
        void InitiatePurchase(string productId, string payload);
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
        void FetchAdditionalProducts(HashSet<ProductDefinition> additionalProducts, Action successCallback, Action<InitializationFailureReason> failCallback);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreExtension { }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

    public interface IAppleExtensions : IStoreExtension
    {
        void RefreshAppReceipt(Action<string> successCallback, Action errorCallback);
        string GetTransactionReceiptForProduct(Product product);
        void RestoreTransactions(Action<bool> callback);
        void RegisterPurchaseDeferredListener(Action<Product> callback);
        bool simulateAskToBuy { get; set; }
        void SetApplicationUsername(string applicationUsername);
        Dictionary<string, string> GetIntroductoryPriceDictionary();
        Dictionary<string, string> GetProductDetails();
    }

    public interface IGooglePlayStoreExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
        void UpgradeDowngradeSubscription(string oldSku, string newSku);
        void SetObfuscatedAccountId(string accountId);
        void SetObfuscatedProfileId(string profileId);
        bool IsPurchasedProductDeferred(Product product);
    }

    public interface ITransactionHistoryExtensions : IStoreExtension
    {
        PurchaseFailureDescription GetLastPurchaseFailureDescription();
    }

    public class PurchaseFailureDescription
    {
        public PurchaseFailureDescription(string productId, PurchaseFailureReason reason, string message) { this.productId = productId; this.reason = reason; this.message = message; }
        public string productId { get; private set; }
        public PurchaseFailureReason reason { get; private set; }
        public string message { get; private set; }
    }

    /// <summary>The stand-in store: holds the products, answers every purchase unpaid (except a test's one paid purchase).</summary>
    internal sealed class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions, IGooglePlayStoreExtensions, ITransactionHistoryExtensions
    {
        private readonly IStoreListener m_Listener;
        private readonly List<Product> m_Products = new List<Product>();
        private readonly ProductCollection m_Collection;
        private readonly HashSet<string> m_Pending = new HashSet<string>();
        private PurchaseFailureDescription m_LastFailure;
        private int m_TxCounter;

        internal StandInStore(IStoreListener listener, IEnumerable<ProductDefinition> defs)
        {
            m_Listener = listener;
            foreach (var d in defs) m_Products.Add(new Product(d, MetadataFor(d)));
            m_Collection = new ProductCollection(m_Products);
        }

        private static ProductMetadata MetadataFor(ProductDefinition d)
        {
            // no store to ask: the metadata Unity's fake store gives
            return new ProductMetadata("$0.01", d.id, d.id, "USD", 0.01m);
        }

        public ProductCollection products { get { return m_Collection; } }
        public bool simulateAskToBuy { get; set; }

        public void InitiatePurchase(string productId) { InitiatePurchase(m_Collection.WithID(productId), null, productId); }
        public void InitiatePurchase(string productId, string payload) { InitiatePurchase(m_Collection.WithID(productId), payload, productId); }
        public void InitiatePurchase(Product product) { InitiatePurchase(product, null, product != null ? product.definition.id : null); }
        public void InitiatePurchase(Product product, string payload) { InitiatePurchase(product, payload, product != null ? product.definition.id : null); }

        private void InitiatePurchase(Product product, string payload, string id)
        {
            PurchasingStandIn.PurchasesStarted.Add(id);
            if (product == null)
            {
                Debug.LogError("Unable to purchase unknown product with id: " + id);
                Fail(new Product(new ProductDefinition(id ?? "", ProductType.Consumable), new ProductMetadata()), PurchaseFailureReason.ProductUnavailable);
                return;
            }
            if (!product.availableToPurchase) { Fail(product, PurchaseFailureReason.ProductUnavailable); return; }
            if (m_Pending.Contains(product.definition.id)) { Fail(product, PurchaseFailureReason.ExistingPurchasePending); return; }
            if (!PurchasingStandIn.TestPaysNextPurchase) { Fail(product, PurchaseFailureReason.PaymentDeclined); return; }

            // a test's own paid purchase: one only
            PurchasingStandIn.TestPaysNextPurchase = false;
            string tx = "STANDIN." + (++m_TxCounter).ToString(CultureInfo.InvariantCulture);
            product.transactionID = tx;
            product.receipt = MakeReceipt(product, tx, payload);
            var result = m_Listener.ProcessPurchase(new PurchaseEventArgs(product));
            if (result == PurchaseProcessingResult.Pending) m_Pending.Add(product.definition.id);
        }

        /// <summary>A receipt in Unity IAP's Google Play shape (Store, TransactionID, Payload{json, signature}).</summary>
        private static string MakeReceipt(Product product, string tx, string payload)
        {
            string json = "{\"orderId\":\"" + tx + "\",\"packageName\":\"" + Esc(Application.identifier) + "\",\"productId\":\"" + Esc(product.definition.storeSpecificId)
                + "\",\"purchaseTime\":0,\"purchaseState\":0,\"purchaseToken\":\"standin-" + tx + "\""
                + (payload != null ? ",\"developerPayload\":\"" + Esc(payload) + "\"" : "") + "}";
            // The signature is an empty string, whereas a real Google Play receipt carries one
            // made by the store.
            string payloadJson = "{\"json\":\"" + Esc(json) + "\",\"signature\":\"\"}";
            return "{\"Store\":\"GooglePlay\",\"TransactionID\":\"" + tx + "\",\"Payload\":\"" + Esc(payloadJson) + "\"}";
        }

        private static string Esc(string s) { return (s ?? "").Replace("\\", "\\\\").Replace("\"", "\\\""); }

        private void Fail(Product product, PurchaseFailureReason reason)
        {
            m_LastFailure = new PurchaseFailureDescription(product.definition.id, reason, reason == PurchaseFailureReason.PaymentDeclined ? "The store stand-in takes no payments." : reason.ToString());
            m_Listener.OnPurchaseFailed(product, reason);
        }

        public void ConfirmPendingPurchase(Product product)
        {
            if (product == null) return;
            m_Pending.Remove(product.definition.id);
            if (product.definition.type == ProductType.Consumable) { product.receipt = null; product.transactionID = null; }
        }

        /// <summary>
        /// The products are added and successCallback runs before this returns, and failCallback is
        /// never called. Unity asks the store and answers later.
        /// </summary>
        public void FetchAdditionalProducts(HashSet<ProductDefinition> additionalProducts, Action successCallback, Action<InitializationFailureReason> failCallback)
        {
            foreach (var d in additionalProducts)
                if (m_Collection.WithID(d.id) == null) m_Products.Add(new Product(d, MetadataFor(d)));
            if (successCallback != null) successCallback();
        }

        public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

        // IAppleExtensions / IGooglePlayStoreExtensions: nothing to restore
        public void RefreshAppReceipt(Action<string> successCallback, Action errorCallback) { if (errorCallback != null) errorCallback(); }
        public string GetTransactionReceiptForProduct(Product product) { return product != null && product.receipt != null ? product.receipt : ""; }
        public void RestoreTransactions(Action<bool> callback) { if (callback != null) callback(false); }
        public void RegisterPurchaseDeferredListener(Action<Product> callback) { }
        public void SetApplicationUsername(string applicationUsername) { }
        public Dictionary<string, string> GetIntroductoryPriceDictionary() { return new Dictionary<string, string>(); }
        public Dictionary<string, string> GetProductDetails() { return new Dictionary<string, string>(); }
        public void UpgradeDowngradeSubscription(string oldSku, string newSku) { }
        public void SetObfuscatedAccountId(string accountId) { }
        public void SetObfuscatedProfileId(string profileId) { }
        public bool IsPurchasedProductDeferred(Product product) { return false; }
        public PurchaseFailureDescription GetLastPurchaseFailureDescription() { return m_LastFailure; }
    }

    public abstract class UnityPurchasing
    {
        /// <summary>Initialises the stand-in store with the builder's products and calls listener.OnInitialized at once.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (listener == null) throw new ArgumentNullException("listener");
            if (builder == null) throw new ArgumentNullException("builder");
            RestFrame.Hook();
            var store = new StandInStore(listener, builder.ProductList.Where(p => p.enabled));
            if (builder.ProductList.Count == 0) { listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable); return; }
            CodelessIAPStoreListener.s_Store = store;
            listener.OnInitialized(store, store);
        }
        /// <summary>
        /// Empty body, whereas Unity clears its stored log of processed transactions.
        /// </summary>
        public static void ClearTransactionLog() { }
    }

    /// <summary>Unity IAP's codeless listener: reports whether a store has been initialised and looks products up in it.</summary>
    public class CodelessIAPStoreListener
    {
        internal static StandInStore s_Store;
        private static CodelessIAPStoreListener s_Instance;
        public static bool initializationComplete { get { return s_Store != null; } }
        public static CodelessIAPStoreListener Instance { get { return s_Instance ?? (s_Instance = new CodelessIAPStoreListener()); } }
        public IStoreController StoreController { get { return s_Store; } }
        public IExtensionProvider ExtensionProvider { get { return s_Store; } }
        public bool HasProductInCatalog(string productID) { return GetProduct(productID) != null; }
        public Product GetProduct(string productID) { return s_Store != null ? s_Store.products.WithID(productID) : null; }
        public void InitiatePurchase(string productID) { if (s_Store != null) s_Store.InitiatePurchase(productID); }
        internal static void ResetState() { s_Store = null; }
    }
}
