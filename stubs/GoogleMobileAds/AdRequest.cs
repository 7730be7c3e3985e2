// Stand-in for Google Mobile Ads' GoogleMobileAds.Api.AdRequest: the request that IAdLoaderClient.LoadAd takes; the game sets nothing on it.
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
    }
}
