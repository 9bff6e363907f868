/*
 * In-app purchase operations. Purchase, restore and refresh return a ServiceResponse with an
 * IAPResponseCode. The consume calls return purchased products as lists, either all outstanding
 * ones or those for one product name, with separate calls for purchases whose verification failed.
 */
using System.Collections.Generic;
using Dalrovik.Platform.Core;

namespace Dalrovik.Platform.IAP
{
    public enum IAPResponseCode
    {
        /// <summary>
        /// Invalid is -1, so the enum's zero default is Success.
        /// </summary>
        Invalid = -1,
        Success = 0,
        ServiceNotInitialized = 1,
        ProductNotFound = 2,
        PurchaseFailed = 3,
        DeferredPurchase = 4,
        InvalidProductId = 5,
        RemoteVerificationFailed = 6,
        RemoteVerificationError = 7,
        LocalVerificationFailed = 8,
        LocalVerificationError = 9,
        PurchaseRequestInFlight = 10,
        UserCancelled = 11,
        RestoreFailed = 12,
        RefreshFailed = 13,
        ConsumeFailed = 14,
    }

    /// <summary>
    /// Declared internal, so it can be used only inside its own assembly.
    /// </summary>
    internal interface IIAPService
    {
        ServiceResponse<IAPResponseCode> PurchaseProduct(string productName);

        List<PurchasedProduct> ConsumeOutstandingPurchases();

        List<PurchasedProduct> ConsumeOutstandingVerificationFailedPurchases();
        
        List<PurchasedProduct> ConsumePurchases(string productName);

        List<PurchasedProduct> ConsumeVerificationFailedPurchases(string productName);

        List<string> GetProductNames();

        Product GetProduct(string productName);

        List<Product> GetProducts();

        /// <summary>
        /// Counts come back as plain ints: one for a single product name and one for the total
        /// purchased.
        /// </summary>
        int NumberPurchasedForProduct(string productName);

        int TotalNumberOfProductsPurchased();

        bool CanPurchase();

        bool HasProductInformation();
        
        void ClearPurcahseHistory();

        ServiceResponse<IAPResponseCode> RestorePurchases();

        ServiceResponse<IAPResponseCode> RefreshProducts();

        string GetRestoreKey();
    }
}
