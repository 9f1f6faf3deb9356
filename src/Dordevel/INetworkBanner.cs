/*
 * Per-network banner contract: init, load, hide, and check whether banners are enabled.
 */
namespace Dordevel
{
    public interface INetworkBanner
    {
        void OnInitBanner();
        void OnLoadBanner();
        void OnHideBanner();
        bool IsBannerEnabled();
    }
}
