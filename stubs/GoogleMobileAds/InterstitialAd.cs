// A stand-in for the Google Mobile Ads plug-in: an interstitial that loads at once and logs when shown.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        private string FAdUnitId;
        private bool FIsLoaded;

        public InterstitialAd(string adUnitId)
        {
            FAdUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            FIsLoaded = true;
            Debug.Log("Ad: interstitial " + FAdUnitId + " requested");
        }

        public bool IsLoaded()
        {
            return FIsLoaded;
        }

        /// <summary>An interstitial is shown once; the next one needs a new load.</summary>
        public void Show()
        {
            if (!FIsLoaded) return;
            FIsLoaded = false;
            Debug.Log("Ad: interstitial " + FAdUnitId + " shown");
        }
    }
}
