// Stand-in for Unity IAP (namespace UnityEngine.Purchasing): a store whose products are never paid for, so a
// restore restores nothing. Only a test's own call (StoreStandIn.MarkBought) makes a product bought: it then
// holds a receipt.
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

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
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

    public partial class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            storeSpecificId = id;
            this.type = type;
        }

        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }
    }

    /// <summary>The store's description of a product. The stand-in store knows no prices: the price is 0 and the
    /// strings are empty, except the title, which is the product id.</summary>
    public partial class ProductMetadata
    {
        public ProductMetadata(string localizedTitle)
        {
            this.localizedTitle = localizedTitle;
        }

        public string localizedTitle { get; private set; }
        public string isoCurrencyCode { get; private set; } = string.Empty;
        public decimal localizedPrice { get; private set; }
    }

    public partial class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            metadata = new ProductMetadata(definition.id);
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }

        /// <summary>True once a test marked the product bought (StoreStandIn.MarkBought).</summary>
        public bool hasReceipt { get { return StoreStandIn.IsBought(definition.id); } }
    }

    public partial class ProductCollection
    {
        private readonly List<Product> m_Products;

        internal ProductCollection(List<Product> products)
        {
            m_Products = products;
        }

        public Product[] all { get { return m_Products.ToArray(); } }
    }

    public partial class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }
    }

    public partial interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public partial interface IStoreController
    {
        ProductCollection products { get; }
    }

    public partial interface IStoreExtension
    {
    }

    public partial interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public partial interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public partial interface IGooglePlayStoreExtensions : IStoreExtension
    {
    }

    public partial interface IPurchasingModule
    {
    }

    public partial class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule s_Instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return s_Instance;
        }
    }

    public partial class ConfigurationBuilder
    {
        private readonly List<ProductDefinition> m_Products = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (m_Products.All(p => p.id != id)) m_Products.Add(new ProductDefinition(id, type));
            return this;
        }

        internal List<ProductDefinition> Definitions { get { return m_Products; } }
    }

    public static partial class UnityPurchasing
    {
        /// <summary>The stand-in store initializes at once and tells the listener OnInitialized.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StoreStandIn store = new StoreStandIn(builder.Definitions);
            Debug.Log("[Store] initialized with " + builder.Definitions.Count + " product(s): "
                + string.Join(", ", builder.Definitions.Select(d => d.id)));
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>
    /// The stand-in store (controller and extensions). No product holds a receipt unless a test called MarkBought
    /// for it; a restore calls back with true.
    /// </summary>
    public sealed partial class StoreStandIn : IStoreController, IExtensionProvider, IAppleExtensions, IGooglePlayStoreExtensions
    {
        private static readonly HashSet<string> s_Bought = new HashSet<string>();

        private readonly ProductCollection m_Products;

        internal StoreStandIn(List<ProductDefinition> definitions)
        {
            m_Products = new ProductCollection(definitions.Select(d => new Product(d)).ToList());
        }

        private static bool s_ResetHooked;

        /// <summary>
        /// Test-only: the product counts as paid for (it holds a receipt). PlayerLoop.Reset() forgets the marks.
        /// </summary>
        public static void MarkBought(string productId)
        {
            if (!s_ResetHooked)
            {
                s_ResetHooked = true;
                PlayerLoop.AfterReset += ClearBought;
            }
            s_Bought.Add(productId);
        }

        /// <summary>Test-only: forgets every MarkBought.</summary>
        public static void ClearBought()
        {
            s_Bought.Clear();
        }

        public static bool IsBought(string productId)
        {
            return s_Bought.Contains(productId);
        }

        public ProductCollection products { get { return m_Products; } }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T extension ? extension : default(T);
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            Debug.Log("[Store] restore");
            if (callback != null) callback(true);
        }
    }
}
