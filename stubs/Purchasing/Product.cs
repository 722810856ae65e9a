// Stands in for the app store's billing (UnityEngine.Purchasing): a product as the store reports
// it. Here no price or currency is known (empty and zero), every product can be bought, and a
// product has a receipt only once a test has marked it paid (TestStore.MarkPaid).
using System;

namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public readonly string id;
        public readonly ProductType type;

        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }
    }

    /// <summary>The store's listing of a product: no store here, so no price and no currency.</summary>
    public class ProductMetadata
    {
        public readonly string localizedPriceString = string.Empty;
        public readonly decimal localizedPrice = 0m;
        public readonly string isoCurrencyCode = string.Empty;
    }

    public class Product
    {
        public readonly ProductDefinition definition;
        public readonly ProductMetadata metadata = new ProductMetadata();

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }

        /// <summary>Read each time from the paid marks, so a mark made after the store started counts.</summary>
        public bool hasReceipt
        {
            get { return TestStore.IsPaid(definition.id); }
        }

        public bool availableToPurchase
        {
            get { return true; }
        }
    }

    public class PurchaseEventArgs : EventArgs
    {
        public readonly Product purchasedProduct;

        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }
}
