// Stand-in for Google Mobile Ads (GoogleMobileAds.Api.CustomNativeTemplateAd): the loaded custom
// native ad that CustomNativeEventArgs carries. The game reads nothing from it.
namespace GoogleMobileAds.Api
{
    public class CustomNativeTemplateAd
    {
    }
}
