/*
 * Central UI coordinator. Every popup opened here goes through the private OpenPopup, which gets
 * an instance from the popup controller, blocks the main canvas, tracks the popup in activePopups
 * and raises ChangedCountOfActivePopupEvent on open and on close. The public Open methods then
 * wire up each returned popup's Yes, No, Opened or Closed events for analytics, interstitial ads,
 * moving the money panel to the unblur canvas and chaining to other popups. Init must run once
 * before any of them, because it sets the static Instance, adds the block panel's raycaster,
 * creates the active-popup list and subscribes to MainGameWindow and BasePopup events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.Purchasing.Security;
using UnityEngine.SocialPlatforms.GameCenter;
using DarkTonic.MasterAudio;
using UnityEngine.UI.Extensions;
using UnityEngine.Advertisements;
using Dordevel;

public class GuiController: MonoBehaviour
{
	/// <summary>
	/// Assigned in Init, not in Awake, so code that reads it before Init runs gets null.
	/// </summary>
	public static GuiController Instance;
	[SerializeField]
	HorizontalScrollSnap horizontalScrollSnap;
	public static event Action ChangedCountOfActivePopupEvent;
	public event Action<int> StartChangeRegionEvent;
	public event Action EndChangeRegionEvent;
	public event Action StartMagnetProcessEvent;
	public event Action StartRestartGameEvent;
	public MainGameWindow MainGameWindow;
	[SerializeField]
	GuiPopupController guiPopupController;
	[SerializeField]
	GuiUnblurController guiUnblurController;
	[SerializeField] GameObject blockPanelOfMainCanvas;
	[SerializeField] GameObject blockPanelOfPopupCanvas;
	[SerializeField]
	BackGroundChangerScript backGroundChangerScript;
	[SerializeField]
	BlurManager blurManager;
	[SerializeField]
	DiamondPanelGlare diamondGlareAnimation;
	/// <summary>
	/// Popups opened through OpenPopup and not yet closed, in opening order; AnyPopupShowing and
	/// GetActivePopup read it and the close handler in OpenPopup removes from it.
	/// </summary>
	List<BasePopup> activePopups;
	/// <summary>
	/// Added to the main-canvas block panel in Init so that SetBlockOfMainCanvas can switch what
	/// blocks that panel's raycasts.
	/// </summary>
	GraphicRaycaster graphicRaycasterOfBlockPanelOfMainCanvas;

	public void Init()
	{
		blurManager.Init();
		Instance = this;
		graphicRaycasterOfBlockPanelOfMainCanvas=blockPanelOfMainCanvas.AddComponent<GraphicRaycaster>();
		// Both block panels start hidden, so input reaches the main canvas until the first popup
		// opens.
		SetBlockOfMainCanvas(false);
		SetBlockOfPopupCanvas(false);
		MainGameWindow.Init();
		PlayerData.PlayerProgressData.OpenedNewCatEvent+=MainGameWindow.RefreshRegionButtons;
		MainGameWindow.ChooseRegionFailedEvent += OpenLockedRegionPopup;
		MainGameWindow.ChooseRegionSuccessEvent += StartChangeRegion;
		MainGameWindow.RestartGameFailedEvent += OpenFailRestartGamePopup;
		MainGameWindow.RestartGameSuccessEvent += OpenSuccessRestartGamePopup;
		// The diamond glare runs only while no popup is counted: a count of 0 starts it and any
		// other count stops it.
		BasePopup.CountPopupsChangedEvent += c => { if (c == 0) diamondGlareAnimation.StartGlaring(); else diamondGlareAnimation.StopGlaring(); };
		backGroundChangerScript.Init();
		// Starts on region 0, with different flag and duration arguments from those
		// StartChangeRegion passes for a player-chosen region.
		backGroundChangerScript.StartChangeRegion(0, false, 0.5f);
		// Created only at this point, so OpenPopup cannot be used before Init has got this far.
		activePopups = new List<BasePopup>(5);
		guiUnblurController.Init();
		// When a popup's blur changes, the money panel goes back to its default parent unless
		// exactly one popup is counted; with one popup it stays where the Open methods moved it.
		BasePopup.BlurChangedEvent += () =>
		{
			if (BasePopup.GetCountPopups == 1)
				return;
			guiUnblurController.SetBlurMoneyInformation();
		};
	}

	public bool AnyPopupShowing()
	{
		return activePopups.Count > 0;
	}

	/// <summary>
	/// Returns the first active popup that is a T, or null when there is none; casting a null
	/// result is allowed because T is a class.
	/// </summary>
	public T GetActivePopup<T>()
		where T : BasePopup
	{
		var popup = activePopups.FirstOrDefault(x => x is T);
		return (T)popup;
	}

	/// <summary>
	/// With canClickGameObjects true the panel's raycaster uses BlockingObjects.TwoD, so 2D physics
	/// objects in front of it stop its hits; with false it uses None and nothing stops them.
	/// </summary>
	public void SetBlockOfMainCanvas(bool value, bool canClickGameObjects = true)
	{
		blockPanelOfMainCanvas.SetActive(value);
		graphicRaycasterOfBlockPanelOfMainCanvas.blockingObjects = canClickGameObjects ? GraphicRaycaster.BlockingObjects.TwoD : GraphicRaycaster.BlockingObjects.None;
	}

	public void SetBlockOfPopupCanvas(bool value)
	{
		blockPanelOfPopupCanvas.SetActive(value);
	}
	
	/// <summary>
	/// Raised by MainGameWindow when a region choice succeeds. StartChangeRegionEvent fires at once
	/// with the target id, but PlayerData.ActualRegion changes only when the background changer
	/// reports that it has finished, so start listeners still see the old region.
	/// </summary>
	void StartChangeRegion(int idRegion)
	{
		backGroundChangerScript.BackGroundChangedEvent += () =>
		{
			PlayerData.ActualRegion = idRegion;
			if (EndChangeRegionEvent!=null)
				EndChangeRegionEvent();
		};
		backGroundChangerScript.StartChangeRegion(idRegion, true, 0.2f);
		if (StartChangeRegionEvent != null)
			StartChangeRegionEvent.Invoke(idRegion);
	}

	public void OpenCatsShopPopup()
	{
		// An interstitial is shown only when one is loaded, no tutorial is active and AdsBehaviour
		// allows it, and ResetTimer then restarts its interval. The hat shop, upgrade and wiki
		// popups use the same gate.
		if (DordevelLocator.getPlugin().IsInterstitialLoaded && !TutorialController.Instance.IsTutorialActive() && AdsBehaviour.CanShowInterstitial)
		{
			DordevelLocator.getPlugin().ShowInterstitial();
			AdsBehaviour.ResetTimer();
		}
		guiUnblurController.SetUnblurMoneyInformation();
		var popup=OpenPopup(TypePopup.CatsShop);
		// Closing with No clears the shop signal on the main window and restarts the lightings.
		popup.NoEvent+= () =>
		{
			MainGameWindow.ResetShopSignalState();
			GameController.Instance.StartShowLightings();
		};
	}

	public void OpenNewPlanetPopup()
	{
		var popup = OpenPopup(TypePopup.NewPlanetPopup);
		// Yes scrolls one screen past the current region; for example, ActualRegion 2 moves the
		// snap to screen 3.
		popup.YesEvent += () => horizontalScrollSnap.GoToScreen(PlayerData.ActualRegion + 1);
	}

	public BasePopup OpenTimeUpgradeBoughtPopup()
	{
		return OpenPopup(TypePopup.TimeUpgradeBoughtPopup);
	}

	public BasePopup OpenKittyBankUpgradeBoughtPopup()
	{
		return OpenPopup(TypePopup.KittyBankUpgradeBoughtPopup);
	}

	public BasePopup OpenKittyLevelUpgradeBoughtPopup()
	{
		return OpenPopup(TypePopup.KittyLevelUpgradeBoughtPopup);
	}

	public BasePopup OpenKittyLaboratoryLevelUpgradeBoughtPopup()
	{
		return OpenPopup(TypePopup.KittyLaboratoryLevelUpgradeBoughtPopup);
	}

	public BasePopup OpenUseMagnetTimeUpgradeBoughtPopup()
	{
		return OpenPopup(TypePopup.UseMagnetTimeUpgradeBoughtPopup);
	}

	public BasePopup OpenDoubleCoinsPopup()
	{
		return OpenPopup(TypePopup.DoubleCoins);
	}

	public void OpenDoubleCoinsInfoPopup()
	{
		OpenDoubleCoinsPopup();
	}

	public void OpenFailRestartGamePopup()
	{
		OpenPopup(TypePopup.FailRestartGame);
	}

	public void OpenDoubleCoinsForAdsPopup()
	{
		// The popup opens only when no double-coins timer exists; while one is running, this call
		// does nothing.
		if (TimeController.Instance.GetTimer(TypeTimer.DoubleCoinsTimer) == null)
		{
			var popup = OpenPopup(TypePopup.DoubleCoinsForAds);
			popup.GetComponent<DoubleCoinsForAdsPopup>().InitDiamondsShine();
			Analitics.AdsRequestDoubleCoins();
			popup.NoEvent += () =>
			{
				popup.GetComponent<DoubleCoinsForAdsPopup>().StopDiamondShine();
			};
			// If no rewarded video is loaded, this handler does nothing. After the video's success
			// callback, the timer is created with Constants.DoubleCoinsTime, coins per second are
			// recalculated and the player data is saved.
			popup.YesEvent += () =>
			{
				if (DordevelLocator.getPlugin().IsRewardedVideoLoaded) 
				{
					popup.GetComponent<DoubleCoinsForAdsPopup>().StopDiamondShine();
					DordevelLocator.getPlugin().ShowRewardedVideoAd(() => {
						Analitics.AdsShowDoubleCoins();
						TimeController.Instance.CreateTimer<TimerObject>(TypeTimer.DoubleCoinsTimer, Constants.DoubleCoinsTime);
						GameController.Instance.ReCalculateCPS();
						PlayerData.Save();
					}, null);
				}
			};
		} 
	}

	public void OpenHatShopPopup()
	{
		if (DordevelLocator.getPlugin().IsInterstitialLoaded && !TutorialController.Instance.IsTutorialActive() && AdsBehaviour.CanShowInterstitial)
		{
			DordevelLocator.getPlugin().ShowInterstitial();
			AdsBehaviour.ResetTimer();
		}
		Analitics.HatShopPopupOpened();		
		guiUnblurController.SetUnblurMoneyInformation();
		OpenPopup(TypePopup.HatShop);
	}

	/// <summary>
	/// Opened by MainGameWindow when a region choice fails; No sends the scroll back to the
	/// previous screen.
	/// </summary>
	public void OpenLockedRegionPopup()
	{
		var popup = OpenPopup(TypePopup.LockRegion);
		popup.NoEvent += () =>
		{
			MainGameWindow.ReturnToPreviousScreen();
		};
	}

	public void OpenMagnetPopup()
	{
		guiUnblurController.SetUnblurMoneyInformation();
		BasePopup popup=OpenPopup(TypePopup.Magnet);
		popup.NoEvent+= () => Analitics.MagnetUse("no");
		// With fewer than 1 diamond, Yes opens the no-diamonds popup and logs not_enough.
		// Otherwise the main canvas is blocked before StartMagnetProcessEvent is raised, and the
		// close handler in OpenPopup leaves that block in place while PlayerData.IsMagnetActivated
		// is true.
		popup.YesEvent+= () =>
		{
			if ((float)PlayerData.PlayerResourcesData.Diamonds < 1) {
				OpenNoDiamondsPopup();
				Analitics.MagnetUse("not_enough");
				return;
			}
			Analitics.MagnetUse("yes");
			SetBlockOfMainCanvas(true);
			if (StartMagnetProcessEvent!=null)
				StartMagnetProcessEvent();
		};
	}

    public NewCatPopup OpenNewCatPopup() {
        return OpenPopup(TypePopup.NewCat) as NewCatPopup;
    }

	public BasePopup OpenNoCoinsPopup()
	{
		guiUnblurController.SetUnblurMoneyInformation();
		BasePopup popup=OpenPopup(TypePopup.NoCoins);
		return popup;
	}

	public BasePopup OpenNoDiamondsPopup()
	{
		guiUnblurController.SetUnblurMoneyInformation();
		BasePopup popup=OpenPopup(TypePopup.NoDiamonds);		
		// Yes leads on to the diamond store.
		popup.YesEvent+= OpenStoreDiamond;
		return popup;
	}

	public void OpenNoGoodsInformation(string text)
	{
	    ((NoGoodsInformationPopup)OpenPopup(TypePopup.NoGoodsInformation)).SetText(text);
	}

	public void OpenNoRoomPopup(int idCat)
	{
		// The cast assumes that the NoRoom prefab's popup component is a NoRoomPopup; Yes opens
		// the cats shop.
		var popup=(NoRoomPopup)OpenPopup(TypePopup.NoRoom);
		popup.YesEvent += OpenCatsShopPopup;
		popup.SetCatId(idCat);
	}

	public void OpenOfferPurchase() {
		BasePopup popup = OpenPopup(TypePopup.OfferPurchase);
		// Here the money panel moves to the unblur canvas only after the popup reports that it has
		// opened, not before opening as in the other Open methods.
		popup.OpenedEvent += () => {
			guiUnblurController.SetUnblurMoneyInformation();
			guiUnblurController.RefreshMoneyPanelState();
		};
	}

	public void OpenProgressPlanetPopup()
	{
		OpenPopup(TypePopup.ProgressPlanet);
	}

	public void OpenRateUsPopup()
	{
		var popup=OpenPopup(TypePopup.RateUs);
		// Yes logs a positive rating and opens the market URL; No logs a negative rating.
		popup.YesEvent += () =>
		{
			Analitics.RatedUs(true);
			Application.OpenURL("market://details?id=com.selrarel.spacecats");
		};
		popup.NoEvent += () =>
		{
			Analitics.RatedUs(false);
		};
	}

	/// <summary>
	/// callBackOnClosed runs on every close and must not be null. Analytics reports double the
	/// coins, so 150 coins are logged as 300.
	/// </summary>
	public void OpenStartCollectPopup(double coins,Action callBackOnClosed)
	{
		guiUnblurController.SetUnblurMoneyInformation();
		var popup=(StartCollectPopup)OpenPopup(TypePopup.StartCollect);
		popup.SetCoins(coins);
		Analitics.AdsRequestX2(coins * 2);
		popup.ClosedEvent += (v) => callBackOnClosed();
	}

	public void OpenSettingsPopup()
	{
		OpenPopup(TypePopup.Settings);
	}
		
	public void OpenStoreDiamond()
	{
		guiUnblurController.SetUnblurMoneyInformation();
		Analitics.InnappWindowOpen();
		BasePopup popup = OpenPopup(TypePopup.StoreDiamonds);
	}

	public void OpenSuccessRestartGamePopup()
	{
		OpenPopup(TypePopup.SuccessRestartGame).YesEvent+= () =>
		{
			if (StartRestartGameEvent!=null)
				StartRestartGameEvent();
		};
	}

	/// <summary>
	/// Both Yes and No open the diamond store. Yes handlers run in the order they were subscribed,
	/// so the store opens before the money is removed and added back.
	/// </summary>
	public void OpenTakeDiamondGoods(int count,TypeMoney typeMoney)
	{
		Action callBackOnAnyClosed=()=>Instance.OpenStoreDiamond();
		var popup=(TakeDiamondGoodsPopup)OpenPopup(TypePopup.TakeDiamondGoods);
		popup.NoEvent+=callBackOnAnyClosed;
		popup.YesEvent+=callBackOnAnyClosed;
		popup.SetGoods(count,typeMoney);
		popup.YesEvent+= () =>
		{
			PlayerData.PlayerResourcesData.RemoveMoney(count, typeMoney, false, false);
			PlayerData.PlayerResourcesData.AddMoney(count, typeMoney, true);
		};
	}

	public void ClickCapsuleAnalitics()
	{
		Analitics.CapsuleClickReaction();
	}

	public void OpenUpgradePopup()
	{
		guiUnblurController.SetUnblurMoneyInformation();
		if (DordevelLocator.getPlugin().IsInterstitialLoaded && !TutorialController.Instance.IsTutorialActive() && AdsBehaviour.CanShowInterstitial)
		{
			DordevelLocator.getPlugin().ShowInterstitial();
			AdsBehaviour.ResetTimer();
		}
		var typeImprovementsToShow = GameController.Instance.GetListImprovementsToShow();
		var popup=OpenPopup(TypePopup.Upgrade);
		popup.YesEvent += () => {
			Instance.GetActivePopup<UpgradeShopPopup>().Check();
			GameController.Instance.GetUpgradeShopButton().SetAttention(false);
		};
		popup.NoEvent += () => {
			Instance.GetActivePopup<UpgradeShopPopup>().Check();
			GameController.Instance.GetUpgradeShopButton().SetAttention(false);
		};
	}

	/// <summary>
	/// No returns to the wiki list, which passes through the interstitial gate in OpenWikiPopup
	/// again.
	/// </summary>
	public void OpenWikiDetailPopup(int idCat)
	{
		var popup=(WikiDetailPopup)OpenPopup(TypePopup.WikiDetail);
		popup.SetCat(idCat);
		popup.NoEvent+=OpenWikiPopup;
	}

	public void OpenWikiPopup()
	{
		if (DordevelLocator.getPlugin().IsInterstitialLoaded && !TutorialController.Instance.IsTutorialActive() && AdsBehaviour.CanShowInterstitial)
		{
			DordevelLocator.getPlugin().ShowInterstitial();
			AdsBehaviour.ResetTimer();
		}
		OpenPopup(TypePopup.Wiki);
	}

	/// <summary>
	/// The popup controller subscribes its dispose-and-destroy handler before this method adds its
	/// own. On close the popup is therefore disposed and queued for destruction first, and because
	/// Unity destroys objects only at the end of the frame, popupTemp can still be used in Remove.
	/// </summary>
	BasePopup OpenPopup(TypePopup type)
	{
		BasePopup popup = guiPopupController.OpenPopup(type);
		SetBlockOfMainCanvas(true);
		popup.SafeShow();
		popup.ClosedEvent += popupTemp =>
		{
			// While the magnet is active, the main canvas stays blocked after a popup closes.
			if (!PlayerData.IsMagnetActivated)
				SetBlockOfMainCanvas(false);
			activePopups.Remove(popupTemp);
			if (ChangedCountOfActivePopupEvent != null)
				ChangedCountOfActivePopupEvent.Invoke();
		};
		activePopups.Add(popup);
		// Moves the popup-canvas block panel to the end of its sibling list, so it is drawn after
		// its earlier siblings and takes raycasts before them.
		blockPanelOfPopupCanvas.transform.SetAsLastSibling();
		if (ChangedCountOfActivePopupEvent != null)
			ChangedCountOfActivePopupEvent.Invoke();
		return popup;
	}	
}
