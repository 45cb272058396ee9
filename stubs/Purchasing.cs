// Stand-in for Unity IAP (UnityEngine.Purchasing, .Extension, .Security). No store is reached and nothing is paid:
// the store answers UNPAID, declining every purchase, unless a test's own call sets approveForApp; then it hands
// ProcessPurchase a receipt naming the product, a transaction id, a date and that app identifier.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ProductDefinition
    {
        public string id;
        public ProductType type;
    }

    public class Product
    {
        public ProductDefinition definition;
        public string receipt;
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public class ConfigurationBuilder
    {
        internal List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition { id = id, type = type });
            return this;
        }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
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

    public static class UnityPurchasing
    {
        /// <summary>Only a test sets this: the app identifier that approved receipts name. Null: every purchase is declined.</summary>
        public static string approveForApp;

        /// <summary>Answers through the listener on a later frame with the products the builder added.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store { listener = listener, definitions = builder.products };
            Engine.Later(() => listener.OnInitialized(store, store));
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            public IStoreListener listener;
            public List<ProductDefinition> definitions;

            public void InitiatePurchase(string productId)
            {
                ProductDefinition definition = definitions.Find(d => d.id == productId);
                var product = new Product { definition = definition ?? new ProductDefinition { id = productId } };
                string app = approveForApp;
                Engine.Later(() =>
                {
                    if (definition == null) listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                    else if (app == null) listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    else
                    {
                        // A flat JSON of four fields, unlike Unity IAP, whose receipt carries
                        // Store, TransactionID and Payload.
                        product.receipt = JsonSerializer.Serialize(new Dictionary<string, string> {
                            { "productID", productId }, { "transactionID", Guid.NewGuid().ToString("N") },
                            { "purchaseDate", DateTime.UtcNow.ToString("o") }, { "appIdentifier", app } });
                        // The Pending or Complete this returns is ignored; Unity IAP keeps a
                        // Pending purchase and delivers it again until it is confirmed.
                        listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                    }
                });
            }

            public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

            /// <summary>
            /// Reports success without replaying any purchase, unlike Apple's restore, which calls
            /// ProcessPurchase for each earlier one.
            /// </summary>
            public void RestoreTransactions(Action<bool> callback) { callback(true); }
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message) { }
    }

    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    public class CrossPlatformValidator
    {
        readonly string _appIdentifier;

        /// <summary>
        /// The key and certificate bytes are ignored and only the receipt's app identifier is
        /// checked, unlike Unity IAP, which also verifies the store's signature with them.
        /// </summary>
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { _appIdentifier = appBundleId; }

        /// <summary>Parses a receipt of the store stand-in; throws IAPSecurityException when it is malformed or for another app.</summary>
        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            Dictionary<string, string> fields;
            try { fields = JsonSerializer.Deserialize<Dictionary<string, string>>(unityIAPReceipt); }
            catch (Exception e) when (e is JsonException || e is ArgumentNullException) { throw new IAPSecurityException("malformed receipt"); }
            if (fields == null || !fields.TryGetValue("appIdentifier", out string app) || app != _appIdentifier)
                throw new IAPSecurityException("receipt for another app");
            try { return new IPurchaseReceipt[] { new Receipt(fields["productID"], fields["transactionID"], DateTime.Parse(fields["purchaseDate"])) }; }
            catch (Exception e) when (e is KeyNotFoundException || e is FormatException) { throw new IAPSecurityException("malformed receipt"); }
        }

        class Receipt : IPurchaseReceipt
        {
            public Receipt(string product, string transaction, DateTime date) { productID = product; transactionID = transaction; purchaseDate = date; }
            public string productID { get; }
            public DateTime purchaseDate { get; }
            public string transactionID { get; }
        }
    }

    /// <summary>Stands in for the generated Google Play key holder.</summary>
    public static class GooglePlayTangle
    {
        public static byte[] Data() { return new byte[] { 1, 2, 3, 4 }; }
    }

    /// <summary>Stands in for the generated Apple root certificate holder.</summary>
    public static class AppleTangle
    {
        public static byte[] Data() { return new byte[] { 5, 6, 7, 8 }; }
    }
}
