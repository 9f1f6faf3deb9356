/*
 * Ad formats a placement can use: interstitial, rewarded, banner or native.
 */
namespace Dordevel
{
    public enum AdPlacement
    {
        Interstitial,
        Rewarded,
        Banner,
        Native
    }
}
