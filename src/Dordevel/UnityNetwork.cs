/*
 * Exposes Unity Ads as interstitial and rewarded networks. Each format is enabled only when a
 * Unity token is available. Readiness and showing try two placement IDs in a fixed order. Rewarded
 * results are reported through the two callbacks stored at init.
 */
using System;

namespace Dordevel {
    using UnityEngine;
    using UnityEngine.Advertisements;
    using UnityEngine.UI;

    public class UnityNetwork : NetworkSingleton, INetworkInterstitial, INetworkRewarded {
        const string UnityAdsInterstitial1 = "defaultZone";
        const string UnityAdsInterstitial2 = "video";
        const string UnityAdsRewarded1 = "rewardedVideo";
        const string UnityAdsRewarded2 = "rewardedVideoZone";

        bool isInterstitialEnabled;
        bool isRewardedEnabled;
        Action onComplete;
        Action onClose;

        #region Interstitial

        void INetworkInterstitial.OnInitInterstitial() {
            // The token is only checked here; this class calls Advertisement.Initialize only in
            // OnInitRewarded, so interstitials depend on that call having run.
            isInterstitialEnabled = !string.IsNullOrEmpty((IDChecker.DordevelIDChecker.GetTokenByType(IDChecker.TokenType.Unity)));
        }

        /// <summary>
        /// Nothing to start here; readiness is polled through Advertisement.IsReady.
        /// </summary>
        void INetworkInterstitial.OnBeginLoadInterstitial() { }

        bool INetworkInterstitial.IsInterstitialReady() {
            return isInterstitialEnabled && (Advertisement.IsReady(UnityAdsInterstitial1) || Advertisement.IsReady(UnityAdsInterstitial2));
        }

        void INetworkInterstitial.ShowInterstitial() {
            if (!isInterstitialEnabled) { return; }

            // The first zone takes priority, and the second is used only when the first is not
            // ready; an interstitial is shown without a result callback.
            if (Advertisement.IsReady(UnityAdsInterstitial1)) {
                Advertisement.Show(UnityAdsInterstitial1);
            }
            else if (Advertisement.IsReady(UnityAdsInterstitial2)) {
                Advertisement.Show(UnityAdsInterstitial2);
            }
        }

        bool INetworkInterstitial.IsInterstitialEnabled() {
            return isInterstitialEnabled;
        }

        #endregion

        #region Rewarded

        void INetworkRewarded.OnInitRewarded(Action onComplete, Action onClose) {
            this.onComplete = onComplete;
            // Both callbacks are kept for every later rewarded show, and either may be null.
            this.onClose = onClose;

            isRewardedEnabled = !string.IsNullOrEmpty((IDChecker.DordevelIDChecker.GetTokenByType(IDChecker.TokenType.Unity)));
            // Initializes the SDK even when the token is empty, but isRewardedEnabled then blocks
            // every show.
            Advertisement.Initialize(IDChecker.DordevelIDChecker.GetTokenByType(IDChecker.TokenType.Unity));
        }

        void INetworkRewarded.OnBeginLoadRewarded() { }

        bool INetworkRewarded.IsRewardedReady() {
            return isRewardedEnabled && (Advertisement.IsReady(UnityAdsRewarded1) || Advertisement.IsReady(UnityAdsRewarded2));
        }

        void INetworkRewarded.ShowRewarded() {
            if (!isRewardedEnabled) { return; }

            if (Advertisement.IsReady(UnityAdsRewarded1)) {
                TryShowUnityAds(UnityAdsRewarded1);
            }
            else if (Advertisement.IsReady(UnityAdsRewarded2)) {
                TryShowUnityAds(UnityAdsRewarded2);
            }
        }

        bool INetworkRewarded.IsRewardedEnabled() {
            return isRewardedEnabled;
        }

        void TryShowUnityAds(string zoneId) {
            Advertisement.Show(zoneId, new ShowOptions() { resultCallback = (ShowResult result) => {
                // onComplete runs only for a Finished result, so a skipped or failed ad grants
                // nothing.
                if (result == ShowResult.Finished) {
                    if (onComplete != null) {
                        onComplete();
                    }
                }
                // onClose runs after every result, and after onComplete when the ad finished.
                if (onClose != null) {
                    onClose();
                }
            } });
        }

        #endregion
    }
}
