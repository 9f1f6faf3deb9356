/*
 * Provides a do-nothing network that implements all three ad interfaces. Every query returns false
 * or null, and every action is a no-op. NetworkSingleton falls back to it whenever a network lacks
 * a format, so callers always receive a usable interface.
 */
namespace Dordevel {
	using UnityEngine.UI;

	public class DummyNetwork : NetworkSingleton, INetworkInterstitial, INetworkRewarded, INetworkNative {
		#region Interstitial
		void INetworkInterstitial.OnInitInterstitial() { }
		void INetworkInterstitial.OnBeginLoadInterstitial() { }
		bool INetworkInterstitial.IsInterstitialReady() { return false; }
		void INetworkInterstitial.ShowInterstitial() { }
		bool INetworkInterstitial.IsInterstitialEnabled() { return false; }
		#endregion

		#region Rewarded
		void INetworkRewarded.OnInitRewarded(System.Action onComplete, System.Action onClose) { }
		void INetworkRewarded.OnBeginLoadRewarded() { }
		bool INetworkRewarded.IsRewardedReady() { return false; }
		void INetworkRewarded.ShowRewarded() { }
		bool INetworkRewarded.IsRewardedEnabled() { return false; }
		#endregion

		#region Native
		public void OnInitNative() { }
		public void LoadNative() { }
		public bool IsSupported() { return false; }
		public void OnUpdateNative() { }
		public bool IsNativeLoaded() { return false; }
		/// <summary>
		/// Null matches DordevelNetwork's result when no native ad is loaded.
		/// </summary>
		public System.Action ShowNative(Image icon, Text label) { return null; }
		#endregion
	}
}
