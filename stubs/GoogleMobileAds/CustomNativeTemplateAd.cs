// Stand-in for Google Mobile Ads' GoogleMobileAds.Api.CustomNativeTemplateAd: the loaded native ad that CustomNativeEventArgs carries; the game reads none of it.
namespace GoogleMobileAds.Api
{
    public class CustomNativeTemplateAd
    {
    }
}
