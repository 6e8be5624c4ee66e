// A stand-in for the Google Mobile Ads plug-in: a banner size.
namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);

        private int FWidth;
        private int FHeight;

        public AdSize(int width, int height)
        {
            FWidth = width;
            FHeight = height;
        }
    }
}
