/*
 * Shows rewarded and interstitial video ads, through AdMob when Init gets a non-empty AdMob unit
 * id and through Unity Ads otherwise. Init must run first: it picks the provider once and, for
 * AdMob, starts loading the first ad. ShowRewardedVideoAd stores the caller's callback and sets a
 * showing flag that blocks a second show until the ad ends. Unity Ads results reach the callback
 * from its result handler, while AdMob rewards are queued and delivered only when OnUpdate runs,
 * so OnUpdate must be called regularly, for example each frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

namespace Dordevel
{
	public class DordevelRewardedAds
	{
		private const string UNITY_ADS_ZONE0 = "defaultZone";
		private const string UNITY_ADS_ZONE1 = "rewardedVideo";
		private const string UNITY_ADS_ZONE2 = "rewardedVideoZone";

		private GoogleMobileAds.Api.RewardBasedVideoAd        _rewardBasedVideo;
		private GoogleMobileAds.Api.AdRequest		  _request;
		/// <summary>
		/// Set only by Init; every later call branches on it.
		/// </summary>
		private bool                                          _isAdmobMediationEnabled;
		private bool                                          _isRewardedVideoShowing;

		private string                                        _admobUnitId;
		private string                                        _unityUnitId;
		/// <summary>
		/// Reward callbacks waiting for OnUpdate, locked because the AdMob reward handler and
		/// OnUpdate both touch the queue.
		/// </summary>
		private Queue<Action>                                 _callbacks = new Queue<Action>();
		private Action<bool>                                  _callback;

		public void Init(string admobUnitId, string unityUnitId)
		{
			_admobUnitId = admobUnitId;
			_unityUnitId = unityUnitId;
			_isRewardedVideoShowing = false;
			_isAdmobMediationEnabled = false;
			if (!string.IsNullOrEmpty(_admobUnitId))
			{
				_isAdmobMediationEnabled = true;
				Debug.Log("Init Admob rewarded ads " + _admobUnitId);
				RequestRewardBasedVideo();
			}
			else if (!string.IsNullOrEmpty(_unityUnitId))
			{
				Debug.Log("Init UnityAds " + _unityUnitId);
				Advertisement.Initialize(_unityUnitId);
				Advertisement.debugMode = false;
			}
		}
        
		public bool IsLoaded()
		{
			if (_isAdmobMediationEnabled)
			{
				// With AdMob chosen but no ad requested yet, this falls through to false.
				if (_rewardBasedVideo != null) return _rewardBasedVideo.IsLoaded();
			}
			else
			{
				return (Advertisement.IsReady(UNITY_ADS_ZONE1) || (Advertisement.IsReady(UNITY_ADS_ZONE2)));
			}
			return false;
		}

		public bool IsRewardedVideoShowing()
		{
			return _isRewardedVideoShowing;
		}

		private void RequestRewardBasedVideo(bool withHandlers = true)
		{
			_rewardBasedVideo = GoogleMobileAds.Api.RewardBasedVideoAd.Instance;

			// Close reloads with false because the instance keeps the handlers added at Init, and
			// adding them again would run each handler twice per event.
			if (withHandlers)
			{
				_rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
				_rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
				_rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
				_rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
			}
			GoogleMobileAds.Api.AdRequest.Builder builder = new GoogleMobileAds.Api.AdRequest.Builder();
			if (DordevelTestDevices.AdmobTestDevices != null)
			{
				for (int i = 0; i < DordevelTestDevices.AdmobTestDevices.Length; i++)
				{
					builder.AddTestDevice(DordevelTestDevices.AdmobTestDevices[i]);
				}
			}
			_request = builder.Build();
			_rewardBasedVideo.LoadAd(_request, _admobUnitId);
		}

		public void ShowInterstitialVideoAd()
		{
			TryShowUnityAds(UNITY_ADS_ZONE0, null);
		}

		public void ShowRewardedVideoAd(Action<bool> callback)
		{
			if(IsRewardedVideoShowing()) return;

			if (_isAdmobMediationEnabled)
			{
				// If no AdMob ad is loaded, nothing is shown and the callback is never called.
				if (_rewardBasedVideo != null && _rewardBasedVideo.IsLoaded())
				{
					_isRewardedVideoShowing = true;
					_callback = callback;
					_rewardBasedVideo.Show();
				}
			}
			else
			{
				_callback = callback;
				// Tries the first rewarded zone, then the second; if neither is ready, the
				// callback is not called.
				if (!TryShowUnityAds(UNITY_ADS_ZONE1,callback))
				{
					TryShowUnityAds(UNITY_ADS_ZONE2,callback);
				}
			}
		}

		bool TryShowUnityAds(string zoneId, Action<bool> callback)
		{
			if (Advertisement.IsReady(zoneId))
			{
				_isRewardedVideoShowing = true;
				var options = new ShowOptions { resultCallback = result =>
				{
					if(callback != null)
					{
                        // Only a finished view counts as success; skipped or failed shows report
                        // false.
                        var isSuccess = (result == ShowResult.Finished);

                        callback(isSuccess);
                    }
					_isRewardedVideoShowing = false;
				}};

				Advertisement.Show(zoneId, options);     
				return true;
			}
			return false;
		}

		private void HandleRewardBasedVideoClosed(object sender, EventArgs args)
		{
			_isRewardedVideoShowing = false;
			RequestRewardBasedVideo(false);
		}

		private void HandleRewardBasedVideoRewarded(object sender, GoogleMobileAds.Api.Reward args)
		{
			// The lock block sets _callback to null, so in normal flow this loop runs once; the
			// callback is queued with true rather than called here, and runs on the next OnUpdate.
			while (_callback != null)
			{
				try
				{
					lock (_callbacks)
					{
						if (_callback != null)
						{
							Action<bool> callback = _callback;
							_callbacks.Enqueue(() =>
							{
								callback(true);
							});
						}
						_callback = null;
						_isRewardedVideoShowing = false;
					}
				}
				catch (Exception)
				{
				}
			}
		}

		private void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
		{
			Debug.Log("Admob rewarded ads loaded");
		}

		private void HandleRewardBasedVideoFailedToLoad(object sender, EventArgs args)
		{
			Debug.Log("Admob rewarded ads failed to load");
		}

		public void OnUpdate()
		{
			try
			{
				lock(_callbacks)
				{
					if (_callbacks.Count > 0)
					{
						while(_callbacks.Count>0)
						{
							// Each queued callback runs inside the lock, and an exception ends the
							// loop, leaving later entries for the next call.
							var callback = _callbacks.Dequeue();
							if(callback!=null)
							{
								callback();
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}
}
