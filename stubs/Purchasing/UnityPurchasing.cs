// Stand-in for Unity IAP (UnityEngine.Purchasing): plain, the members this game calls. There is no store:
// UnityPurchasing.Initialize answers the listener at once with OnInitialized and the products configured in
// the ConfigurationBuilder (metadata from their ids: the title is the id; no price, currency or
// description). Every purchase is answered unpaid (OnPurchaseFailed, PaymentDeclined), unless a test has set
// StandInStoreController.TestPaid: then the product gets a receipt (JSON with its id) and the listener's
// ProcessPurchase is called.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    /// <summary>
    /// Unity IAP also has PurchaseProcessingResult.Pending, which this stub lacks, so a listener
    /// here can only report a purchase as complete.
    /// </summary>
    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public enum InitializationFailureReason
    {
    }

    /// <summary>
    /// Unity IAP's IStoreListener also declares OnInitializeFailed(InitializationFailureReason),
    /// which this stub leaves out because its initialization never fails.
    /// </summary>
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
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

    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            // The product type is ignored in this stub, while Unity IAP keeps it on the
            // ProductDefinition.
            products.Add(new ProductDefinition(id));
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; private set; }

        public ProductDefinition(string id)
        {
            this.id = id;
        }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; }
        public string localizedTitle { get; private set; }
        public string localizedDescription { get; private set; }
        public string isoCurrencyCode { get; private set; }

        public ProductMetadata(string priceString, string title, string description, string currencyCode)
        {
            localizedPriceString = priceString;
            localizedTitle = title;
            localizedDescription = description;
            isoCurrencyCode = currencyCode;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            metadata = new ProductMetadata(string.Empty, definition.id, string.Empty, string.Empty);
            availableToPurchase = true;
        }
    }

    public class ProductCollection
    {
        private readonly List<Product> products = new List<Product>();

        internal ProductCollection(IEnumerable<ProductDefinition> definitions)
        {
            foreach (ProductDefinition definition in definitions)
            {
                products.Add(new Product(definition));
            }
        }

        public Product WithID(string id)
        {
            return products.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var controller = new StandInStoreController(listener, new ProductCollection(builder.products));
            // Unity IAP answers the listener later, once the store replies; here OnInitialized
            // runs before Initialize returns.
            listener.OnInitialized(controller, controller);
        }
    }

    // The stand-in's store: it answers purchases (see the top of this file) and is the extension provider.
    public class StandInStoreController : IStoreController, IExtensionProvider, IAppleExtensions
    {
        // Only tests set this: while it is true, purchases are paid and ProcessPurchase gets a receipt.
        public static bool TestPaid;

        private static int transactionCount;

        private readonly IStoreListener listener;

        public ProductCollection products { get; private set; }

        internal StandInStoreController(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        public void InitiatePurchase(Product product)
        {
            Debug.Log("Purchase of " + product.definition.id + (TestPaid ? ": paid (test)" : ": declined"));
            if (!TestPaid)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            product.transactionID = "stand-in." + (++transactionCount);
            product.receipt = JsonSerializer.Serialize(new Dictionary<string, string>
            {
                { "Store", "StandIn" },
                { "TransactionID", product.transactionID },
                { "ProductID", product.definition.id },
                { "PurchaseDate", DateTime.UtcNow.ToString("o") }
            });
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T extension ? extension : default(T);
        }

        // Nothing was ever paid to restore.
        public void RestoreTransactions(Action<bool> callback)
        {
            callback(true);
        }
    }
}
