/*
 * Declares the contract for an ad and analytics service: load and showing state for interstitial
 * and rewarded ads, calls to show banner, interstitial, rewarded and native ads, and event
 * sending.
 */
namespace Dordevel
{
	using UnityEngine;
	using UnityEngine.UI;
	using System;

	public interface IDordevel
	{

		GameObject GetGameObject();

		// Reklam ve Istatistik
		bool IsInterstitialLoaded{ get; }

		bool IsRewardedVideoLoaded{ get; }

		bool IsRewardedVideoShowing{ get; }

		bool IsPersonalizedAdsEnabled{ get; }

		void Init();

		void DisableAds();

		void ShowBanner();

		void HideBanner();

		void ShowInterstitial();

		/// <summary>
		/// onClose may be omitted and then defaults to null.
		/// </summary>
		void ShowRewardedVideoAd(System.Action onWatchCompleted, System.Action onClose = null);

		Action ShowNativeOn( Image icon, Text label );

		// Event Submit
		void SendEvent( string p1);
		/// <summary>
		/// These overloads differ only in how many string arguments they take, from one to five.
		/// </summary>
		void SendEvent( string p1, string p2 );
		void SendEvent( string p1, string p2, string p3 );
		void SendEvent( string p1, string p2, string p3, string p4 );
		void SendEvent( string p1, string p2, string p3, string p4, string p5 );
	}
}
