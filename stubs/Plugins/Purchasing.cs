// Stand-in for Unity IAP (UnityEngine.Purchasing, the IStoreListener API) and the phone's store
// behind it. It initialises with the products that the builder adds, each available with a price and
// no receipt, and answers unpaid: every purchase fails with OnPurchaseFailed. Only a test's own call
// to ApprovePurchasesForTest makes a purchase go through; nothing in the host sets it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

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

    public interface IStoreExtension { }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> _ids = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string s in stores) _ids[s] = id;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return _ids.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public ProductType type { get; internal set; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
        public bool availableToPurchase { get; internal set; }
        public bool hasReceipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        /// <summary>
        /// storeIDs is ignored, so every product keeps the same id on every store, unlike Unity
        /// IAP, which maps the ids per store.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.Add(new ProductDefinition { id = id, type = type });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        private static bool s_approve;

        /// <summary>For a test's own use only: from this call on, the store approves purchases.</summary>
        public static void ApprovePurchasesForTest(bool approve) { s_approve = approve; }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store tienda = new Store(listener);
            foreach (ProductDefinition d in builder.products)
                tienda.products.all.Add(new Product
                {
                    definition = d,
                    metadata = new ProductMetadata { localizedPriceString = "2,99\u00A0€" },
                    availableToPurchase = true
                });
            Engine.Print("[tienda] iniciada con " + string.Join(", ", builder.products.Select(p => p.id)));
            // OnInitialized is called inside Initialize itself, while Unity IAP reports
            // initialisation asynchronously.
            listener.OnInitialized(tienda, tienda);
        }

        private class Store : IStoreController, IExtensionProvider
        {
            private readonly IStoreListener _listener;
            private readonly ProductCollection _products = new ProductCollection();

            public Store(IStoreListener listener) { _listener = listener; }

            public ProductCollection products { get { return _products; } }

            public void InitiatePurchase(Product product)
            {
                Engine.Print("[tienda] compra pedida: " + product.definition.id);
                if (!s_approve)
                {
                    Engine.Print("[tienda] compra rechazada");
                    _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                product.hasReceipt = true;
                Engine.Print("[tienda] compra aprobada");
                // ProcessPurchase's result is ignored, so a Pending answer is not kept for later
                // confirmation as Unity IAP would keep it.
                _listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            }

            /// <summary>
            /// Every extension, IAppleExtensions included, comes back as null here, while Unity IAP
            /// returns the store's extension object.
            /// </summary>
            public T GetExtension<T>() where T : IStoreExtension { return default(T); }
        }
    }
}
