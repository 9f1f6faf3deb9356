/*
 * Adapts Google Mobile Ads interstitials and rewarded videos to the Dordevel network interfaces.
 * Each kind is enabled only when DordevelIDChecker returns a non-empty token for it, which is
 * checked in the init call, so init must come before loading or readiness checks. An interstitial
 * object is rebuilt for every request, while rewarded video uses the one shared RewardBasedVideoAd
 * instance, and both request a new ad when the shown one closes. Rewarded completion and closing
 * are passed on to the actions given at init, which DordevelRewardedWrapper supplies.
 */
using System;

namespace Dordevel {
    using GoogleMobileAds.Api;
    using UnityEngine;

    public class AdmobNetwork : NetworkSingleton, INetworkInterstitial, INetworkRewarded {
        InterstitialAd interstitial;
        RewardBasedVideoAd rewardBasedVideo;

        bool isInterstitialEnabled;
        bool isRewardedEnabled;
        Action onComplete;
        Action onClose;

        #region Interstitial

        void INetworkInterstitial.OnInitInterstitial() {
            isInterstitialEnabled = !string.IsNullOrEmpty(IDChecker.DordevelIDChecker.GetTokenByType(IDChecker.TokenType.AdMob_Interstitial));
        }

        void INetworkInterstitial.OnBeginLoadInterstitial() {
            if (!isInterstitialEnabled) { return; }

            RequestInterstitial();
        }

        bool INetworkInterstitial.IsInterstitialReady() {
            // The enabled check comes first, so with an empty token the interstitial, which was
            // never created, is not touched.
            return isInterstitialEnabled && interstitial.IsLoaded();
        }

        void INetworkInterstitial.ShowInterstitial() {
            interstitial.Show();
        }

        bool INetworkInterstitial.IsInterstitialEnabled() {
            return isInterstitialEnabled;
        }

        // An interstitial shows once, so a closed one is replaced by a new request.
        void RequestInterstitial() {
            // The previous ad object is released before its replacement is made.
            if (interstitial != null) {
                interstitial.Destroy();
            }

            interstitial = new InterstitialAd(IDChecker.DordevelIDChecker.GetTokenByType(IDChecker.TokenType.AdMob_Interstitial));
            interstitial.OnAdLoaded += (sender, args) => { Debug.Log("Admob interstitial loaded"); };
            interstitial.OnAdFailedToLoad += (sender, args) => { Debug.Log("Admob interstitial failed to load: " + args.Message); };
            // Requesting again from the close event keeps an interstitial loading for the next
            // show without the caller asking.
            interstitial.OnAdClosed += (sender, args) => { RequestInterstitial(); };
            interstitial.LoadAd(BuildRequest());
        }

        #endregion

        #region Rewarded

        void INetworkRewarded.OnInitRewarded(Action onComplete, Action onClose) {
            this.onComplete = onComplete;
            this.onClose = onClose;

            isRewardedEnabled = !string.IsNullOrEmpty(IDChecker.DordevelIDChecker.GetTokenByType(IDChecker.TokenType.AdMob_Rewarded));

            // The rewarded video object is a single shared instance, so the handlers below attach
            // to it rather than to a per-request object.
            rewardBasedVideo = RewardBasedVideoAd.Instance;
            rewardBasedVideo.OnAdLoaded += (sender, args) => { Debug.Log("Admob rewarded loaded"); };
            rewardBasedVideo.OnAdFailedToLoad += (sender, args) => { Debug.Log("Admob rewarded failed to load: " + args.Message); };
            // The handlers read the fields when the event fires, so they call whatever actions the
            // latest init stored. DordevelRewardedWrapper's actions queue them for its OnUpdate.
            rewardBasedVideo.OnAdRewarded += (sender, args) => {
                if (this.onComplete != null) {
                    this.onComplete();
                }
            };
            rewardBasedVideo.OnAdClosed += (sender, args) => {
                if (this.onClose != null) {
                    this.onClose();
                }
                // The close callback runs before the next ad is requested.
                RequestRewarded();
            };
        }

        void INetworkRewarded.OnBeginLoadRewarded() {
            if (!isRewardedEnabled) { return; }

            RequestRewarded();
        }

        bool INetworkRewarded.IsRewardedReady() {
            return isRewardedEnabled && rewardBasedVideo.IsLoaded();
        }

        void INetworkRewarded.ShowRewarded() {
            rewardBasedVideo.Show();
        }

        bool INetworkRewarded.IsRewardedEnabled() {
            return isRewardedEnabled;
        }

        void RequestRewarded() {
            // Unlike the interstitial, the ad unit id is passed with each load call rather than to
            // a constructor.
            rewardBasedVideo.LoadAd(BuildRequest(), IDChecker.DordevelIDChecker.GetTokenByType(IDChecker.TokenType.AdMob_Rewarded));
        }

        #endregion

        // Built as DordevelBannerWrapper builds its requests: the simulator and the listed test
        // devices, and the npa extra when personalized ads are off.
        AdRequest BuildRequest() {
            var builder = new AdRequest.Builder().AddTestDevice("SIMULATOR");
            // The list is a public static field, so it is null-checked. With the current empty
            // list, only the simulator is added.
            if (DordevelTestDevices.AdmobTestDevices != null) {
                for (var i = 0; i < DordevelTestDevices.AdmobTestDevices.Length; i++) {
                    builder.AddTestDevice(DordevelTestDevices.AdmobTestDevices[i]);
                }
            }

            if (!DordevelLocator.getPlugin().IsPersonalizedAdsEnabled) {
                builder.AddExtra("npa", "1");
            }

            return builder.Build();
        }
    }
}
