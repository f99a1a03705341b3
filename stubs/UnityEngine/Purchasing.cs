// Stand-in for Unity IAP (UnityEngine.Purchasing): the store initialises at once with the configured
// products, all available, priced from UnityPurchasing.Prices; every purchase is declined
// (OnPurchaseFailed). Only code that calls the listener's ProcessPurchase itself completes a purchase.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum AndroidStore { NotSpecified, GooglePlay, AmazonAppStore, SamsungApps }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason
    {
        PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid,
        UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown
    }

    public interface IPurchasingModule { }
    public interface IStoreConfiguration { }
    public interface IAmazonConfiguration : IStoreConfiguration { void WriteSandboxJSON(HashSet<ProductDefinition> products); }
    public interface IExtensionProvider { }

    public class StandardPurchasingModule : IPurchasingModule, IAmazonConfiguration
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
        /// <summary>
        /// Writes nothing in this stub, unlike Unity IAP, where it writes the product list for
        /// Amazon sandbox testing.
        /// </summary>
        public void WriteSandboxJSON(HashSet<ProductDefinition> products) { }
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public ProductType type { get; private set; }
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
        public override bool Equals(object other) { return other is ProductDefinition d && d.id == id; }
        public override int GetHashCode() { return id.GetHashCode(); }
    }

    public class ProductMetadata
    {
        public string localizedTitle { get; private set; }
        public string localizedPriceString { get; private set; }
        public ProductMetadata(string title, string price) { localizedTitle = title; localizedPriceString = price; }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }
        public Product(ProductDefinition definition, ProductMetadata metadata, bool available = true)
        {
            this.definition = definition; this.metadata = metadata; availableToPurchase = available;
        }
    }

    public class ProductCollection
    {
        public Product[] all { get; private set; }
        public ProductCollection(Product[] all) { this.all = all; }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
    }

    public class ConfigurationBuilder
    {
        private readonly IPurchasingModule module;
        internal readonly List<ProductDefinition> ordered = new List<ProductDefinition>();
        public HashSet<ProductDefinition> products { get; } = new HashSet<ProductDefinition>();

        private ConfigurationBuilder(IPurchasingModule module) { this.module = module; }
        public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(module); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            var definition = new ProductDefinition(id, type);
            if (products.Add(definition)) ordered.Add(definition);
            return this;
        }

        public T Configure<T>() where T : IStoreConfiguration
        {
            if (module is T configuration) return configuration;
            throw new ArgumentException("No configuration " + typeof(T).Name);
        }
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
        void InitiatePurchase(Product product);
    }

    public static class UnityPurchasing
    {
        // Product id -> localized price string, filled by a host; "" for products missing here.
        public static Dictionary<string, string> Prices = new Dictionary<string, string>();

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.ordered.Count == 0) { listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable); return; }
            // Each title here is the product id, and each price comes from Prices, rather than
            // from a store as in Unity IAP.
            Product[] all = builder.ordered.Select(d => new Product(d,
                new ProductMetadata(d.id, Prices.TryGetValue(d.id, out string price) ? price : ""))).ToArray();
            listener.OnInitialized(new Store(listener, new ProductCollection(all)), new Store(listener, null));
        }

        private class Store : IStoreController, IExtensionProvider
        {
            private readonly IStoreListener listener;
            public ProductCollection products { get; private set; }
            public Store(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }

            // There is no store to pay: every purchase is declined.
            public void InitiatePurchase(Product product)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable);
            }
        }
    }
}
