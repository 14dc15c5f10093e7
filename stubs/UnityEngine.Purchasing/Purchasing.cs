// Stand-in for Unity IAP (UnityEngine.Purchasing), the store's billing: a plain stand-in that answers unpaid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    /// <summary>
    /// The stand-in store always starts, so it never gives one of these reasons.
    /// </summary>
    public enum InitializationFailureReason
    {
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined,
        ProductUnavailable,
        Unknown
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);

        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);

        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id)
        {
            this.id = id;
        }

        public string id { get; private set; }
    }

    public class ProductMetadata
    {
        internal ProductMetadata(string localizedTitle, decimal localizedPrice, string isoCurrencyCode)
        {
            this.localizedTitle = localizedTitle;
            this.localizedPrice = localizedPrice;
            this.isoCurrencyCode = isoCurrencyCode;
        }

        public string localizedTitle { get; private set; }

        public decimal localizedPrice { get; private set; }

        public string isoCurrencyCode { get; private set; }
    }

    public class Product
    {
        internal Product(string id)
        {
            definition = new ProductDefinition(id);
            // Every product gets the same price and currency and its id as title, instead of the
            // store's own listing.
            metadata = new ProductMetadata(id, 0.99m, "USD");
            availableToPurchase = true;
            // Nothing has been paid for, so there is no receipt.
            receipt = string.Empty;
        }

        public ProductDefinition definition { get; private set; }

        public ProductMetadata metadata { get; private set; }

        public bool availableToPurchase { get; private set; }

        public string receipt { get; private set; }
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] all)
        {
            this.all = all;
        }

        public Product[] all { get; private set; }

        public Product WithID(string id)
        {
            for (int i = 0; i < all.Length; i++)
            {
                if (all[i].definition.id == id)
                {
                    return all[i];
                }
            }

            return null;
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    public class StandardPurchasingModule
    {
        StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal List<string> productIds = new List<string>();

        ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Debug.Log("ConfigurationBuilder.AddProduct(" + id + ", " + type + ")");
            productIds.Add(id);
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Set only by a test's own call: while true the store takes the payment and answers
        /// ProcessPurchase; otherwise every purchase is declined. Nothing in the game or the
        /// example sets it.
        /// </summary>
        public static bool paysForTests = false;

        /// <summary>
        /// Answers at once with OnInitialized, holding one product per added id.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Debug.Log("UnityPurchasing.Initialize(" + string.Join(", ", builder.productIds) + ")");
            Product[] products = new Product[builder.productIds.Count];
            for (int i = 0; i < products.Length; i++)
            {
                products[i] = new Product(builder.productIds[i]);
            }

            StandInStore store = new StandInStore(listener, new ProductCollection(products));
            // Called before Initialize returns, where the real store answers later, after fetching
            // product details from the store.
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>
    /// The store's controller and its extensions, answering at once.
    /// </summary>
    class StandInStore : IStoreController, IExtensionProvider
    {
        IStoreListener listener;
        ProductCollection productCollection;
        StandInAppleExtensions appleExtensions = new StandInAppleExtensions();

        public StandInStore(IStoreListener listener, ProductCollection productCollection)
        {
            this.listener = listener;
            this.productCollection = productCollection;
        }

        public ProductCollection products
        {
            get { return productCollection; }
        }

        public void InitiatePurchase(Product product)
        {
            if (UnityPurchasing.paysForTests)
            {
                Debug.Log("IStoreController.InitiatePurchase(" + product.definition.id + "): paid");
                // ProcessPurchase is called before InitiatePurchase returns, where the real store
                // calls back later, once the payment is done.
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
            else
            {
                Debug.Log("IStoreController.InitiatePurchase(" + product.definition.id + "): payment declined");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }

        public T GetExtension<T>()
        {
            if (appleExtensions is T)
            {
                return (T)(object)appleExtensions;
            }

            return default(T);
        }
    }

    class StandInAppleExtensions : IAppleExtensions
    {
        public void RestoreTransactions(Action<bool> callback)
        {
            Debug.Log("IAppleExtensions.RestoreTransactions(): nothing to restore");
            if (callback != null)
            {
                callback(false);
            }
        }
    }
}
