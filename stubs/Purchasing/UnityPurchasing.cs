// Stand-in for Unity IAP (UnityEngine.Purchasing, UnityEngine.Purchasing.Extension): the product
// catalogue, the store controller and the listener calls, written from the game's calls.
// Initialisation succeeds (on the next engine frame) with the products the game defines. Every
// purchase answers unpaid: OnPurchaseFailed(product, PaymentDeclined) on the next frame, unless a
// test's own code sets UnityPurchasing.TestPurchaseSucceeds, which makes the store call
// ProcessPurchase with a store-format receipt instead (that receipt carries no signature).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule
    {
    }
}

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Unity IAP also has NonConsumable and Subscription product types, but this stub offers
    /// Consumable only.
    /// </summary>
    public enum ProductType { Consumable }

    public enum InitializationFailureReason { NoProductsAvailable = 1 }

    public enum PurchaseFailureReason { ExistingPurchasePending = 1, ProductUnavailable = 2, PaymentDeclined = 5 }

    /// <summary>
    /// Unity IAP also has Pending, which keeps a purchase open until the controller confirms it.
    /// With Complete alone here, every purchase this stub processes is closed as soon as
    /// ProcessPurchase returns.
    /// </summary>
    public enum PurchaseProcessingResult { Complete }

    /// <summary>A product's id in each store: new IDs { { "id", "GooglePlay" } }.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> byStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (var store in stores) byStore[store] = id;
        }

        internal string For(string store) => byStore.TryGetValue(store, out var id) ? id : null;

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => byStore.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => byStore.GetEnumerator();
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }

        public ProductDefinition(string id, string storeSpecificId)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
        }

        public override bool Equals(object obj) => obj is ProductDefinition d && d.id == id;
        public override int GetHashCode() => id == null ? 0 : id.GetHashCode();
    }

    /// <summary>What the store says of a product (the stand-in store has no price list: zero).</summary>
    public class ProductMetadata
    {
        public decimal localizedPrice { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; internal set; }
        /// <summary>The store's receipt of the last purchase (JSON: Store, TransactionID, Payload); null when unpaid.</summary>
        public string receipt { get; internal set; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            metadata = new ProductMetadata();
        }
    }

    public class ProductCollection
    {
        readonly List<Product> list = new List<Product>();

        internal ProductCollection(IEnumerable<Product> products) { list.AddRange(products); }

        public Product[] all => list.ToArray();

        /// <summary>The product of that id, or null when the game did not define it.</summary>
        public Product WithID(string id) => list.Find(p => p.definition.id == id);
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        /// <summary>
        /// Unity IAP's controller also has ConfirmPendingPurchase and an InitiatePurchase overload
        /// that takes a product id string. This stub has neither.
        /// </summary>
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension
    {
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static StandardPurchasingModule instance;

        public static StandardPurchasingModule Instance() => instance ?? (instance = new StandardPurchasingModule());

        /// <summary>The store this module talks to (the game's products carry Google Play ids).</summary>
        public string storeName => "GooglePlay";
    }

    public class ConfigurationBuilder
    {
        public HashSet<ProductDefinition> products { get; private set; } = new HashSet<ProductDefinition>();

        /// <summary>
        /// The modules passed in are ignored here, while in Unity IAP they supply the stores the
        /// builder configures.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string store = StandardPurchasingModule.Instance().storeName;
            var definition = new ProductDefinition(id, storeIDs?.For(store) ?? id);
            products.Remove(definition);
            products.Add(definition);
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Set by a test's own code: purchases then succeed (ProcessPurchase) instead of being declined.</summary>
        public static bool TestPurchaseSucceeds;

        /// <summary>Product ids of every purchase asked for (for tests).</summary>
        public static readonly List<string> PurchaseRequests = new List<string>();

        static readonly List<Action> nextFrame = new List<Action>();

        static UnityPurchasing()
        {
            EngineHost.Resetting += OnReset;
        }

        /// <summary>The store answers on the next frame: OnInitialized with the builder's products.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (listener == null || builder == null) return;
            var controller = new StoreController(listener, builder.products);
            Later(() =>
            {
                if (controller.products.all.Length == 0) listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                else
                {
                    foreach (var p in controller.products.all) p.availableToPurchase = true;
                    listener.OnInitialized(controller, controller);
                }
            });
        }

        internal static void Later(Action action)
        {
            EngineHost.FrameUpdate -= RunPending;
            EngineHost.FrameUpdate += RunPending;
            nextFrame.Add(action);
        }

        static void RunPending()
        {
            var due = nextFrame.ToArray();
            nextFrame.Clear();
            foreach (var action in due)
            {
                try { action(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        static void OnReset()
        {
            nextFrame.Clear();
            PurchaseRequests.Clear();
            TestPurchaseSucceeds = false;
        }

        sealed class StoreController : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;
            Product pending;

            public ProductCollection products { get; private set; }

            public StoreController(IStoreListener listener, IEnumerable<ProductDefinition> definitions)
            {
                this.listener = listener;
                var list = new List<Product>();
                foreach (var d in definitions) list.Add(new Product(d));
                products = new ProductCollection(list);
            }

            public void InitiatePurchase(Product product)
            {
                PurchaseRequests.Add(product?.definition.id);
                bool known = product != null && products.WithID(product.definition.id) == product;
                if (!known || !product.availableToPurchase)
                {
                    Later(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable));
                    return;
                }
                if (pending != null)
                {
                    Later(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending));
                    return;
                }
                if (!TestPurchaseSucceeds)
                {
                    Later(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
                    return;
                }
                pending = product;
                Later(() =>
                {
                    string tid = "GPA." + Guid.NewGuid().ToString("N");
                    product.receipt = Receipt(product, tid);
                    var result = listener.ProcessPurchase(new PurchaseEventArgs(product));
                    if (result == PurchaseProcessingResult.Complete) pending = null;
                });
            }

            public T GetExtension<T>() where T : IStoreExtension => this is T t ? t : default(T);

            /// <summary>Nothing was ever paid for, so there is nothing to restore.</summary>
            public void RestoreTransactions(Action<bool> callback)
            {
                if (callback != null) Later(() => callback(true));
            }

            /// <summary>The unified receipt of a Google Play purchase; the signature is empty (no store key).</summary>
            static readonly JsonSerializerOptions plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

            static string Receipt(Product product, string tid)
            {
                string json = JsonSerializer.Serialize(new Dictionary<string, object>
                {
                    { "orderId", tid },
                    { "packageName", Application.identifier },
                    { "productId", product.definition.storeSpecificId },
                    { "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() },
                    { "purchaseState", 0 },
                    { "purchaseToken", Guid.NewGuid().ToString("N") },
                }, plain);
                string payload = JsonSerializer.Serialize(new Dictionary<string, string> { { "json", json }, { "signature", "" } }, plain);
                return JsonSerializer.Serialize(new Dictionary<string, string> { { "Store", "GooglePlay" }, { "TransactionID", tid }, { "Payload", payload } }, plain);
            }
        }
    }
}
