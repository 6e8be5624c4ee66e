namespace GoogleMobileAds.Api
{
    using GoogleMobileAds;
    using UnityEngine;

    // Resolution of a custom in-app purchase
    public enum PurchaseResolutionType
    {
        /// <summary>
        /// Explicit values fix each result's integer, so reordering members does not change what
        /// stored integers mean.
        /// </summary>
        Failure = 0,

        Success = 1,

        Cancelled = 2,

        InvalidProduct = 3
    }

    // Custom in-app purchase are purchases that aren't automatically completed or
    // list in this library.
    public interface ICustomInAppPurchase
    {
        // ProductId for sku associated with purchase
        string ProductId { get; }

        // Records a resolution for a purchase
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
