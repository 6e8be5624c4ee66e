namespace GoogleMobileAds.Api
{
    using GoogleMobileAds;
    using UnityEngine;

    // The default implementation for handling of completed in-app purchases.  Currently only
    // handling available for Android.
    public interface IDefaultInAppPurchaseProcessor
    {
        // Android PublicKey required to use Purchase.IsValidPurchase
        string AndroidPublicKey { get; }

        // Record a completed in-app purchase.
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        // Uses the Security package to check and see if the sku has a valid public
        // key signature.
        bool IsValidPurchase(string sku);
    }
}
