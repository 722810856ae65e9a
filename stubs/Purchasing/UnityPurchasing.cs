// Stands in for the app store's billing (UnityEngine.Purchasing): starting the store and buying.
// There is no store here. Initialize answers at once with the products asked for (no receipts,
// no prices); every purchase answers unpaid through OnPurchaseFailed(product, PaymentDeclined),
// except for a product a test has marked paid (TestStore.MarkPaid), which goes to ProcessPurchase.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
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
        void InitiatePurchase(string productId);
    }

    /// <summary>The store-specific extensions; none exist here.</summary>
    public interface IExtensionProvider
    {
    }

    public class ProductCollection
    {
        private readonly Dictionary<string, Product> m_ById = new Dictionary<string, Product>();

        internal ProductCollection(IEnumerable<ProductDefinition> definitions)
        {
            foreach (ProductDefinition definition in definitions)
            {
                m_ById[definition.id] = new Product(definition);
            }
        }

        /// <summary>The product with this id, or null when it was not asked for.</summary>
        public Product WithID(string id)
        {
            Product product;
            if (id != null && m_ById.TryGetValue(id, out product))
            {
                return product;
            }
            return null;
        }

        internal bool Contains(Product product)
        {
            return product != null && WithID(product.definition.id) == product;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Answers the listener at once: the store is up with the builder's products.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (listener == null)
            {
                throw new ArgumentNullException("listener");
            }
            if (builder == null)
            {
                throw new ArgumentNullException("builder");
            }
            StoreController controller = new StoreController(listener, new ProductCollection(builder.Products));
            // OnInitialized runs inside this call, before Initialize returns, so code placed after
            // Initialize sees the store already up; Unity IAP answers later, once the store has
            // replied.
            listener.OnInitialized(controller, new ExtensionProvider());
        }

        private class ExtensionProvider : IExtensionProvider
        {
        }

        private class StoreController : IStoreController
        {
            private readonly IStoreListener m_Listener;
            private readonly ProductCollection m_Products;

            public StoreController(IStoreListener listener, ProductCollection products)
            {
                m_Listener = listener;
                m_Products = products;
            }

            public ProductCollection products
            {
                get { return m_Products; }
            }

            public void InitiatePurchase(string productId)
            {
                Product product = m_Products.WithID(productId);
                if (product == null)
                {
                    Console.WriteLine("Store: no product '" + productId + "' to buy");
                    m_Listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable);
                    return;
                }
                InitiatePurchase(product);
            }

            public void InitiatePurchase(Product product)
            {
                if (!m_Products.Contains(product))
                {
                    Console.WriteLine("Store: that product is not in this store");
                    m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                    return;
                }
                if (TestStore.IsPaid(product.definition.id))
                {
                    Console.WriteLine("Store: purchase of '" + product.definition.id + "' paid (marked by a test)");
                    // The listener's PurchaseProcessingResult is dropped, so returning Pending
                    // changes nothing here; in Unity IAP a Pending purchase stays open and is
                    // handed to ProcessPurchase again until it is confirmed.
                    m_Listener.ProcessPurchase(new PurchaseEventArgs(product));
                    return;
                }
                Console.WriteLine("Store: purchase of '" + product.definition.id + "' not paid (no store here)");
                m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
