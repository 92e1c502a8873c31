// Stand-in for the Unity IAP billing service (UnityEngine.Purchasing): not a store. It answers
// unpaid: every purchase fails as declined. Only a test's own call to UnityPurchasing.AcceptPayments
// makes a purchase complete; the example host cannot reach it.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }

    public enum InitializationFailureReason { PurchasingUnavailable }

    public enum PurchaseFailureReason { PaymentDeclined }

    public enum PurchaseProcessingResult { Complete }

    public class ProductDefinition
    {
        public string id { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> products = new List<string>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(id);
            return this;
        }
    }

    public static class UnityPurchasing
    {
        static bool paymentsAccepted;

        /// <summary>For a test only: from now on purchases complete as if paid.</summary>
        public static void AcceptPayments() => paymentsAccepted = true;

        /// <summary>
        /// Calls OnInitialized at once, before Initialize returns, while Unity IAP reports back
        /// later and asynchronously.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
            => listener.OnInitialized(new StoreController(listener, builder.products), new Extensions());

        internal static void Reset() => paymentsAccepted = false;

        class Extensions : IExtensionProvider
        {
        }

        class StoreController : IStoreController
        {
            readonly IStoreListener listener;
            readonly List<string> products;

            public StoreController(IStoreListener listener, List<string> products)
            {
                this.listener = listener;
                this.products = products;
            }

            public void InitiatePurchase(string productId)
            {
                var product = new Product { definition = new ProductDefinition { id = productId } };
                // An id that was never added also fails as PaymentDeclined, since this stub has no
                // other failure reason.
                if (paymentsAccepted && products.Contains(productId))
                    listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                else
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
