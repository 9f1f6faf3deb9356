/*
 * Shows a reward popup with a video button that stays grey and disabled behind a loader until the
 * ad plugin reports a rewarded video loaded, then fades to white and enables. The callback passed
 * to Show runs only when the video ad reports success, and Hide stops the pending check.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

public class StartPopupController : PopupController
{
	public GameObject Loader;
	public Button VideoButton;
	public Button OkButton;
	public Text CoinText;
	public Text OkText;
	public Text VideoText;
    public override void Show(string text, Action onPositiveClick = null, bool cancel = true, bool blurOff = false)
    {
		base.Show(text, null, cancel, blurOff);
		// Cancels any earlier load check so that a repeated Show runs only one.
		StopAllCoroutines();
		OkText.text = Localizator.s("reward_pick_up");
		VideoText.text = Localizator.s("reward_double");
		
		_onVideoWatched = onPositiveClick;
		StartCoroutine(CheckVideoAds());
	}
    public void Show(string text, string coins, Action onPositiveClick = null)
	{
		base.Show(text);
		CoinText.text = coins;
		OkText.text = Localizator.s("reward_pick_up");
		VideoText.text = Localizator.s("reward_double");

		StopAllCoroutines();
		GameController.Tutorial.Hide();
		
		_onVideoWatched = onPositiveClick;
		StartCoroutine(CheckVideoAds());
	}


	public override void Hide()
	{
		StopAllCoroutines();
		base.Hide();
	}
	IEnumerator CheckVideoAds()
	{
		VideoButton.interactable = false;
		Loader.SetActive(true);
		VideoButton.image.DOColor(new Color32(199, 199, 199, 255), 0);
		
		// Checked every frame; if no video loads, the button stays disabled until Hide stops the
		// coroutine.
		yield return new WaitUntil(() => DordevelLocator.getPlugin().IsRewardedVideoLoaded);
		
		VideoButton.interactable = true;
		VideoButton.image.DOColor(Color.white, 1);
		Loader.SetActive(false);
	}
	
	Action _onVideoWatched;
	public void OnVideoButton()
	{
		DordevelLocator.getPlugin().ShowRewardedVideoAd((result) =>
		{
			if (result && _onVideoWatched != null)
				_onVideoWatched.Invoke();
		});
		Hide();
	}
}
