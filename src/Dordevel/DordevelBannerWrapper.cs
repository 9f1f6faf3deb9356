/*
 * Wraps a single AdMob banner at the top of the screen. The banner view is created once and
 * reused, and an isEnabled flag records whether the game wants it visible. Load and Show request
 * an ad when no view exists yet, and Hide hides the view. A banner that finishes loading after the
 * flag was turned off is hidden by the load handler, so a late load does not appear. Each request
 * carries test devices and, when the plugin reports personalized ads off, the npa extra.
 */
using GoogleMobileAds.Api;
using UnityEngine;

namespace Dordevel
{
    public class DordevelBannerWrapper
    {
        private BannerView admobBannerView;
        
		public static bool IsLoaded = true;

        private bool isEnabled = true;

        public bool IsEnabled
        {
            get
            {
                return this.isEnabled;
            }
        }

        public void Load(bool ShowBannerAtLoad)
        {
            // With false, no request is made and the banner stays disabled until Show is called.
            if (ShowBannerAtLoad)
            {
                this.isEnabled = true;
                RequestAdmobBanner();
            }
            else
            {
                this .isEnabled = false;
            }
        }

        public void Show()
        {
            Debug.Log("Start show banner!");
            this.isEnabled = true;
            // An existing view is moved to the top and shown again without a new request.
            // Otherwise the first request is made, and visibility is decided when it loads.
            if (admobBannerView != null)
            {
                admobBannerView.SetPosition(AdPosition.Top);
                admobBannerView.Show();
            }
            else
            {
                RequestAdmobBanner();
            }
        }

        public void Hide(bool disable = true)
        {
            // With disable false, the view is hidden but isEnabled stays true, so a later load
            // will not hide it again.
            if (disable)
            {
                this.isEnabled = false;
            }
            if (admobBannerView != null)
            {
                admobBannerView.Hide();
            }
        }

        private void RequestAdmobBanner()
        {
            // The view and its handlers are created only once, so repeated requests do not add
            // duplicate handlers; later calls only load a new ad into the same view.
            if (admobBannerView == null)
            {
                admobBannerView = new BannerView(IDChecker.DordevelIDChecker.GetTokenByType(IDChecker.TokenType.AdMob_Banner), AdSize.SmartBanner, AdPosition.Top);
                Debug.Log("Begin load banner  " + IDChecker.DordevelIDChecker.GetTokenByType(IDChecker.TokenType.AdMob_Banner));
                admobBannerView.OnAdLoaded += (obj, args) =>
                {
                    Debug.Log("Admob banner loaded! " + this.isEnabled);
                    if (!this.isEnabled)
                    {
                        admobBannerView.Hide();
                    }
                };
                admobBannerView.OnAdFailedToLoad += (obj, args) => { Debug.Log("Admob banner failed to load: " + args.Message); };
            }

            // "SIMULATOR" is always added, plus every id in DordevelTestDevices.AdmobTestDevices
            // when that array is set.
            var builder = new AdRequest.Builder().AddTestDevice("SIMULATOR");
            if (DordevelTestDevices.AdmobTestDevices != null)
            {
                for (var i = 0; i < DordevelTestDevices.AdmobTestDevices.Length; i++)
                {
                    builder.AddTestDevice(DordevelTestDevices.AdmobTestDevices[i]);
                }
            }

            if (!DordevelLocator.getPlugin().IsPersonalizedAdsEnabled)
            {
                // The npa=1 extra asks AdMob for non-personalized ads, based on the consent flag
                // stored in the plugin.
                builder.AddExtra("npa", "1");
            }

            var request = builder.Build();
            admobBannerView.LoadAd(request);
        }
    }
}
