// A stand-in for the Google Mobile Ads plug-in: a banner that loads at once and logs when shown or hidden.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        private string FAdUnitId;
        private bool FIsLoaded;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            FAdUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            FIsLoaded = true;
        }

        public void Show()
        {
            if (FIsLoaded) Debug.Log("Ad: banner " + FAdUnitId + " shown");
        }

        public void Hide()
        {
            Debug.Log("Ad: banner " + FAdUnitId + " hidden");
        }
    }
}
