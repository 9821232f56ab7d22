// Stand-in for Unity IAP (UnityEngine.Purchasing). There is no store here: Initialize answers
// OnInitialized with the builder's products, each available and unpaid (no transaction id, no
// price); InitiatePurchase answers unpaid (OnPurchaseFailed). Only a test's own call to
// UnityPurchasing.AnswerPaidForTest makes the store answer paid (ProcessPurchase).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { NonConsumable = 1 }
    public enum PurchaseProcessingResult { Complete = 0, Pending = 1 }
    public enum InitializationFailureReason { PurchasingUnavailable = 0 }
    public enum PurchaseFailureReason { PurchasingUnavailable = 0, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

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
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

    public class ProductDefinition
    {
        public ProductDefinition(string id) { this.id = id; storeSpecificId = id; }
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; } = string.Empty;
        public string localizedTitle { get; internal set; } = string.Empty;
        public string localizedDescription { get; internal set; } = string.Empty;
        public string isoCurrencyCode { get; internal set; } = string.Empty;
        public decimal localizedPrice { get; internal set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; }
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        public bool availableToPurchase { get { return true; } }
        public string transactionID { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> list = new List<Product>();
        public Product WithID(string id) { return list.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
        public Product purchasedProduct { get; private set; }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        /// <summary>
        /// Both module arguments are ignored; Unity IAP uses them to choose the stores it talks to.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            // The product type is ignored and not kept, so every product here is alike whatever
            // type is given.
            products.Add(new ProductDefinition(id));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        static Store store;
        static int lastTransaction;

        class Store : IStoreController, IExtensionProvider
        {
            public IStoreListener listener;
            public ProductCollection products { get; } = new ProductCollection();

            public void InitiatePurchase(Product product)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable);
            }

            /// <summary>
            /// Every extension is null in this stub, IAppleExtensions included, where Unity IAP
            /// returns an object for the extensions its store offers.
            /// </summary>
            public T GetExtension<T>() where T : IStoreExtension { return default(T); }
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // OnInitialized runs inside this call, before Initialize returns, whereas Unity IAP
            // answers later, once the store replies.
            store = new Store { listener = listener };
            foreach (ProductDefinition d in builder.products) store.products.list.Add(new Product(d));
            listener.OnInitialized(store, store);
        }

        /// <summary>For a test only: the store answers that the product was paid.</summary>
        public static PurchaseProcessingResult AnswerPaidForTest(string productId)
        {
            Product product = store.products.WithID(productId);
            product.transactionID = "TEST." + (++lastTransaction);
            return store.listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        /// <summary>Every product is unpaid again.</summary>
        internal static void Reset()
        {
            if (store == null) return;
            foreach (Product p in store.products.list) p.transactionID = null;
        }
    }
}
