// Stand-in for Google Mobile Ads (GoogleMobileAds.Api.BannerView, AdSize, AdPosition): a banner
// whose every load succeeds at once. There is no screen for it, so showing and hiding change
// nothing visible.
using System;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();

        private AdSize()
        {
        }
    }

    public enum AdPosition
    {
        Top,
    }

    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
            if (OnAdLoaded != null)
            {
                OnAdLoaded(this, EventArgs.Empty);
            }
        }

        public void SetPosition(AdPosition position)
        {
        }

        public void Show()
        {
        }

        public void Hide()
        {
        }
    }
}
