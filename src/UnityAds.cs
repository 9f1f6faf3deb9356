/*
 * Shows a rewarded video only when one is loaded and, on success, grants a reward chosen by the
 * stored bonus. A bonus of 0 adds one crystal, plays the shop sound and logs two analytics events,
 * and 1 applies an upgrade. Any other value, or an ad that does not succeed, grants nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using Dordevel;

public class UnityAds : MonoBehaviour {
	int bonus;
	public GameController gamecontroller;

	public UpgradeShopPopup upgShopPopup;
	public void ShowRewardedAd(int bonusId){
		if (DordevelLocator.getPlugin().IsRewardedVideoLoaded)
        {
			// Stored in a field that the ad callback reads later.
			bonus = bonusId;

            DordevelLocator.getPlugin().ShowRewardedVideoAd((success) =>
			{
				if (success)
				{
					Debug.Log("The ad was successfully shown.");
					if (bonus == 0)
					{
						gamecontroller.SetCrystallAmount(1);
						gamecontroller.shopBuy.Play();
						gamecontroller.FinishSucessPurchasing();

						Amplitude.Instance.logEvent("ad_show", new Dictionary<string, object>() {
							{ "type", "free_ch"},
							{"bonus", 1}
						});
						Amplitude.Instance.logEvent("crystal_spawn", new Dictionary<string, object>() {
							{ "type", "ad" },
							{ "value", 1 },
							{ "remain",BaseProfile.instance.crystalls}
						});
					}
					if (bonus == 1)
					{
						upgShopPopup.SucessUpg2(false);
						gamecontroller.FinishSucessPurchasing();
					}
				}
			});
		}
	}

}
