// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing service: the store initializes with the products
// the code registers, and answers every purchase unpaid: it fails as the user's cancel. Only a test's own call
// to Store.PayNextPurchase lets the next purchase through; no start, setting or other class does. The store's
// answers come in a later frame, as a real store's do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EngineStandIn;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }

    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public interface IStoreConfiguration { }

    public interface IGooglePlayConfiguration : IStoreConfiguration { void SetPublicKey(string key); }

    public interface IExtensionProvider { }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    // A product's id in each store, as a collection initializer fills it.
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> byStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (var store in stores) byStore[store] = id;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return byStore.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class Product
    {
        internal Product(string id) { this.id = id; }

        internal readonly string id;
        public bool availableToPurchase { get; internal set; }
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id) { return all.FirstOrDefault(p => p.id == id); }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }

        public Product purchasedProduct { get; private set; }
    }

    public class StandardPurchasingModule
    {
        StandardPurchasingModule() { }

        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        sealed class GooglePlayConfiguration : IGooglePlayConfiguration
        {
            public void SetPublicKey(string key) { }
        }

        readonly GooglePlayConfiguration googlePlay = new GooglePlayConfiguration();
        internal readonly List<string> productIds = new List<string>();

        ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(StandardPurchasingModule first) { return new ConfigurationBuilder(); }

        /// <summary>
        /// Every T gets the one Google Play configuration, so asking for another store's
        /// configuration type fails with an invalid cast here, where Unity IAP gives that store's
        /// own.
        /// </summary>
        public T Configure<T>() where T : IStoreConfiguration { return (T)(IStoreConfiguration)googlePlay; }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // The product type and the per-store ids are ignored, so a product is known only by
            // this id, whereas Unity IAP uses the id listed for each store.
            if (!productIds.Contains(id)) productIds.Add(id);
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var controller = new Store.Controller(listener);
            // Each registered product is marked available and no store is asked, while in Unity
            // IAP availability comes from the store's answer.
            foreach (var id in builder.productIds) controller.products.all.Add(new Product(id) { availableToPurchase = true });
            Store.Later(listener, () => listener.OnInitialized(controller, controller));
        }
    }

    // The store's side. Unpaid unless a test has called PayNextPurchase for the next purchase.
    public static class Store
    {
        static readonly List<KeyValuePair<IStoreListener, Action>> answers = new List<KeyValuePair<IStoreListener, Action>>();
        static string paidReceipt;

        static Store() { Host.Updated += Answer; }

        // For a test only: the next purchase is paid, with this receipt.
        public static void PayNextPurchase(string receipt) { paidReceipt = receipt; }

        internal static void Later(IStoreListener listener, Action answer)
        {
            answers.Add(new KeyValuePair<IStoreListener, Action>(listener, answer));
        }

        static void Answer()
        {
            var now = answers.ToArray();
            answers.Clear();
            foreach (var a in now)
            {
                var owner = a.Key as Object;
                if (!ReferenceEquals(owner, null) && owner == null) continue;
                try
                {
                    a.Value();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal sealed class Controller : IStoreController, IExtensionProvider
        {
            readonly IStoreListener listener;
            readonly ProductCollection collection = new ProductCollection();

            internal Controller(IStoreListener listener) { this.listener = listener; }

            public ProductCollection products { get { return collection; } }

            public void InitiatePurchase(Product product)
            {
                var receipt = paidReceipt;
                paidReceipt = null;
                if (receipt == null)
                {
                    Later(listener, () => listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled));
                    return;
                }
                Later(listener, () =>
                {
                    product.receipt = receipt;
                    // The listener's result is dropped, so a Pending answer is never offered again
                    // here, whereas Unity IAP keeps such a purchase and delivers it anew until it
                    // is confirmed.
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                });
            }
        }
    }
}
