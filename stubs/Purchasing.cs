// Stand-in for the store behind UnityEngine.Purchasing. It answers unpaid: initializing reports
// every product without a receipt, and a purchase fails. Only a test's own call to
// TestStore.MarkOwned makes a product owned.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }

    public interface IStoreExtension
    {
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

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

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ProductDefinition
    {
        public string id;
        public string storeSpecificId;
    }

    public class Product
    {
        public ProductDefinition definition;
        /// <summary>
        /// Always true here. In Unity IAP this reflects the store's product data, and an
        /// unavailable product reports false.
        /// </summary>
        public bool availableToPurchase => true;
        public bool hasReceipt => TestStore.owned.Contains(definition.id);
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> productIds = new List<string>();

        /// <summary>
        /// The modules passed in are ignored. Unity's builder uses them to pick the store it
        /// configures.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            productIds.Add(id);
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new TestStore(listener);
            foreach (string id in builder.productIds) store.products.all.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = id } });
            // OnInitialized is called before Initialize returns. In Unity IAP initialization is
            // asynchronous, and the listener hears back only after the store answers.
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>The store the game talks to here. Nothing is ever paid for.</summary>
    public class TestStore : IStoreController, IExtensionProvider
    {
        internal static readonly HashSet<string> owned = new HashSet<string>();
        private readonly IStoreListener listener;

        internal TestStore(IStoreListener listener)
        {
            this.listener = listener;
        }

        public ProductCollection products { get; } = new ProductCollection();

        /// <summary>For tests only: the store reports this product as bought.</summary>
        public static void MarkOwned(string productId) => owned.Add(productId);

        internal static void Reset() => owned.Clear();

        public void InitiatePurchase(Product product)
        {
            Debug.Log("[store] purchase of " + product.definition.id + " refused: not paid");
            listener.OnPurchaseFailed(product, product.hasReceipt ? PurchaseFailureReason.DuplicateTransaction : PurchaseFailureReason.PaymentDeclined);
        }

        public T GetExtension<T>() where T : IStoreExtension => default(T);
    }
}
