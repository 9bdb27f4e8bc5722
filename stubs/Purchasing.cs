// Stand-in for Unity IAP (UnityEngine.Purchasing): the store answers unpaid. A purchase ends in
// OnPurchaseFailed(PaymentDeclined) and a restore answers false, unless a test's own call sets
// Store.Pays, and then the purchase is processed and the restore answers true.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension
    {
        void RegisterPurchaseDeferredListener(Action<Product> callback);
        void RestoreTransactions(Action<bool> callback);
    }

    public class ProductDefinition { public string id; }
    public class ProductMetadata { public string localizedPriceString = ""; public decimal localizedPrice; }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata = new ProductMetadata();
        public bool availableToPurchase = true;
        public string receipt;
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs { public Product purchasedProduct; }

    public interface IPurchasingModule { }
    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> ids = new List<string>();
        public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type) { ids.Add(id); return this; }
    }

    /// <summary>The stand-in store.</summary>
    public class Store : IStoreController, IExtensionProvider, IAppleExtensions
    {
        /// <summary>Whether the store pays; false unless a test sets it.</summary>
        public static bool Pays;
        readonly IStoreListener listener;
        readonly ProductCollection collection = new ProductCollection();

        internal Store(IStoreListener listener, ConfigurationBuilder builder)
        {
            this.listener = listener;
            foreach (string id in builder.ids) collection.all.Add(new Product { definition = new ProductDefinition { id = id } });
        }

        public ProductCollection products => collection;

        public void InitiatePurchase(Product product)
        {
            // The listener is called before InitiatePurchase returns, and ProcessPurchase's answer
            // is not read; in Unity IAP the outcome arrives later from the store.
            if (!Pays) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
            product.receipt = "stand-in receipt " + product.definition.id;
            listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
        }

        public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;
        /// <summary>
        /// Empty body in this stub: the callback is kept nowhere, so no deferred purchase is ever
        /// reported.
        /// </summary>
        public void RegisterPurchaseDeferredListener(Action<Product> callback) { }
        public void RestoreTransactions(Action<bool> callback) => callback(Pays);
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener, builder);
            // OnInitialized is sent inside this call, before Initialize returns; Unity IAP reports
            // initialization later, asynchronously.
            listener.OnInitialized(store, store);
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    public class CrossPlatformValidator { }
}
