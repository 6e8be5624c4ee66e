// A stand-in for the Google Mobile Ads plug-in: there is no ad network here.
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
    }
}
