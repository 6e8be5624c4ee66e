// A stand-in for the Google Mobile Ads plug-in: what a failed load reports.
using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
    }
}
