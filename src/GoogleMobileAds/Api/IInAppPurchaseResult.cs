namespace GoogleMobileAds.Api
{
    using GoogleMobileAds;
    using UnityEngine;

    // Defines the result of an in-app purchase.
    public interface IInAppPurchaseResult
    {
        // Get the ProductId associated with this purchase.
        string ProductId
        {
            // Only a getter is declared; implementers decide where the product identifier comes
            // from.
            get;
        }

        // Complete the purchase.  This function MUST be called in order to complete
        // the purchase flow (otherwise the purchase is not fully completed).
        void FinishPurchase();
    }
}
