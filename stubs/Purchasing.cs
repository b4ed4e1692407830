// Stand-in for Unity IAP (UnityEngine.Purchasing, UnityEngine.Purchasing.Extension): a plain
// stand-in, not rebuilt. The store initialises at once with fixed USD prices and answers every
// purchase the game starts with "not paid"; only a test may make a purchase pay, through
// StandInStore.PayForTest.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum InitializationFailureReason { NoProductsAvailable }

    public interface IExtensionProvider { }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        ConfigurationBuilder() { }

        /// <summary>
        /// The module argument is ignored here, so the builder carries no store configuration from
        /// it.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            definitions.Add(new ProductDefinition(id, id, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
        public ProductDefinition(string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId; this.type = type; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; }
        public decimal localizedPrice { get; }
        public ProductMetadata(string priceString, decimal price)
        { localizedPriceString = priceString; localizedPrice = price; }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        /// <summary>
        /// Always true in this stub, whereas in Unity IAP it depends on whether the store returned
        /// the product as purchasable.
        /// </summary>
        public bool availableToPurchase => true;
        internal Product(ProductDefinition definition, ProductMetadata metadata) { this.definition = definition; this.metadata = metadata; }
    }

    public class ProductCollection
    {
        public Product[] all { get; }
        internal ProductCollection(Product[] all) { this.all = all; }
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public static class UnityPurchasing
    {
        /// <summary>Builds the products with fixed USD prices (by order added, cycling $0.99, $1.99, $2.99, $4.99, $9.99) and reports OnInitialized synchronously.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = builder.definitions.Select((d, i) =>
            {
                decimal price = StandInStore.PriceTable[i % StandInStore.PriceTable.Length];
                string text = "$" + price.ToString("0.00", CultureInfo.InvariantCulture);
                return new Product(d, new ProductMetadata(text, price));
            }).ToArray();
            var controller = new StandInStore.Controller(new ProductCollection(products));
            StandInStore.listener = listener;
            StandInStore.controller = controller;
            Debug.Log("[Billing] initialized: " + string.Join(", ", products.Select(p => $"{p.definition.id} {p.metadata.localizedPriceString}")));
            listener.OnInitialized(controller, new StandInStore.Extensions());
        }
    }

    /// <summary>The stand-in store behind UnityPurchasing: it never takes a payment on its own.</summary>
    public static class StandInStore
    {
        internal static readonly decimal[] PriceTable = { 0.99m, 1.99m, 2.99m, 4.99m, 9.99m };
        internal static IStoreListener listener;
        internal static Controller controller;

        internal class Extensions : IExtensionProvider { }

        internal class Controller : IStoreController
        {
            public ProductCollection products { get; }
            public Controller(ProductCollection products) { this.products = products; }

            /// <summary>
            /// Declines every purchase inside this call, before it returns; Unity IAP instead opens
            /// the store's purchase flow and reports the outcome to the listener later.
            /// </summary>
            public void InitiatePurchase(Product product)
            {
                Debug.Log($"[Billing] purchase {product.definition.id} -> not paid");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }

        /// <summary>
        /// TEST ONLY: the one way a purchase gets paid. Hands the registered listener a
        /// PurchaseEventArgs for <paramref name="productId"/> and returns what its ProcessPurchase
        /// answered. Neither the game nor the host may call this.
        /// </summary>
        public static PurchaseProcessingResult PayForTest(string productId)
        {
            Product product = controller.products.WithID(productId);
            Debug.Log($"[Billing] TEST payment for {productId}");
            PurchaseProcessingResult result = listener.ProcessPurchase(new PurchaseEventArgs(product));
            Debug.Log($"[Billing] purchase {productId} -> paid, {result}");
            return result;
        }
    }
}
