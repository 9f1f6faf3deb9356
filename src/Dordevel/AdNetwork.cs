/*
 * Known ad networks; None is not first, so a default AdNetwork value is DordevelAds.
 */
namespace Dordevel
{
    public enum AdNetwork
    {
        DordevelAds,
        Admob,
        UnityAds,
        Vungle,
        Adcolony,
        Tapjoy,
        Facebook,
        Applovin,
        Chartboost,
        None,
        IronSource,
        AppNext,
    }
}
