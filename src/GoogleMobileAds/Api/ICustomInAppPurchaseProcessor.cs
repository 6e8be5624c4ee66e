namespace GoogleMobileAds.Api
{
    using GoogleMobileAds;
    using UnityEngine;

    // The interface for handling of custom completed in-app purchases.  When being used
    // it treats ProcessInAppPurchase as a callback that will be called when an in-app
    // purchase is completed.
    public interface ICustomInAppPurchaseProcessor
    {
        // Called when a custom in-app purchase is detected.
        void ProcessInAppPurchase (ICustomInAppPurchase purchase);
    }
}
