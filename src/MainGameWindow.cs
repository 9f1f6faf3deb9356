/*
 * Main game screen controller that ties region buttons, slide-out tabs, the cat progress bar and
 * ad banner spacing to the shared PlayerData state. Init must run first, because it initializes
 * the tabs and caches the LaboratoryPanel on the lab panel tab. Start then fits the window under
 * the banner and lays out the region buttons. Region and restart requests are checked here and
 * reported through the success and failure events. TryApplyMagnet returns two cats with the same
 * Id from the active region, or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Dordevel;

public class MainGameWindow : MonoBehaviour
{
	[SerializeField]
	private HorizontalScrollSnap hhs;

	[SerializeField]
	private RegionButtonsController regionButtonsController;

	[SerializeField]
	private TabButtonSpript offerPurchaseTab;

	[SerializeField]
	private TabButtonSpript labButtonSpript;

	[SerializeField]
	private TabButtonSpript labPanelSpript;

	[SerializeField]
	private MagnetProgress magnetProgress;

	[SerializeField]
	private GameObject attentionOfLabaratoryButton;

	[SerializeField]
	private GameObject closeLabBigButton;

	[SerializeField]
	private ProgressBar progress;

	[SerializeField]
	private CapsuleProgress capsuleProgress;

	private bool labButtonActive = true;

	private LaboratoryPanel labPanelWithButton;

	private RectTransform thisRect;

	private Vector3 progressPosition = Vector3.zero;

	public event Action ChooseRegionFailedEvent;

	public event Action<int> ChooseRegionSuccessEvent;

	public event Action RestartGameFailedEvent;

	public event Action RestartGameSuccessEvent;

	public void Init()
	{
		this.offerPurchaseTab.Init();
		this.labButtonSpript.Init();
		this.labPanelSpript.Init();
		// Needs labPanelSpript.Init to have run first, and the LaboratoryPanel must be on that
		// tab's own object.
		this.labPanelWithButton = this.labPanelSpript.GetComponent<LaboratoryPanel>();
		this.labPanelWithButton.Init();
		this.magnetProgress.Init();
		// Each newly opened cat animates the bar to its new fill and refreshes the lab attention
		// marker.
		PlayerData.PlayerProgressData.OpenedNewCatEvent += delegate()
		{
			this.RefreshCatProgress(false);
			this.RefreshAttentions();
		};
		this.RefreshCatProgress(true);
	}

	public void ResetShopSignalState()
	{
		this.labPanelWithButton.ResetCatShopSignalState();
	}

	public RegionButtonsController GetRegionButtonsController()
	{
		return this.regionButtonsController;
	}

	public void ReturnToPreviousScreen()
	{
		// Screen indices are zero-based, so with 3 opened regions this goes to screen 2.
		this.hhs.GoToScreen(PlayerData.PlayerProgressData.GetCountOpenedRegions - 1);
	}

	private void Start()
	{
		this.thisRect = base.GetComponent<RectTransform>();
		this.StretchBorders(PlayerData.IsAdsActive);
		// Forces a layout pass after the resize so the progress bar position captured below is
		// current.
		Canvas.ForceUpdateCanvases();
		this.RefreshRegionButtons();
		this.progressPosition = this.progress.transform.position;
	}

	private int CalculateBannerHeight()
	{
		// Heights are given in density-independent units and converted to pixels by dpi/160.
		// Example: at dpi 320 a 1280 px screen is above 800 and within 1440, so the result is
		// round(50 × 2) = 100. A reported dpi of 0 makes every threshold 0, and the last branch
		// then returns 0.
		if (Screen.height <= 400 * Screen.dpi / 160f)
		{
			return Mathf.RoundToInt(32 * Screen.dpi / 160f);
		}
		if (Screen.height <= 720 * Screen.dpi / 160f)
		{
			return Mathf.RoundToInt(50 * Screen.dpi / 160f);
		}
		return Mathf.RoundToInt(90 * Screen.dpi / 160f);
	}

	public void StretchBorders(bool adsActive)
	{
		int bannerHeight = this.CalculateBannerHeight();
		Debug.Log("Banner height: " + bannerHeight);
		if (adsActive)
		{
			// A negative top offset lowers the rect's upper edge by the banner height.
			this.thisRect.offsetMax = new Vector2(0f, -bannerHeight);
		}
		else
		{
			this.thisRect.offsetMax = new Vector2(0f, 0f);
		}
	}

	public void RefreshRegionButtons()
	{
		int countOpenedRegions = PlayerData.PlayerProgressData.GetCountOpenedRegions;
		this.regionButtonsController.ShowButtonsExcept(countOpenedRegions);
		// After the increment this is the one-based number of the first locked region. The lock
		// button gets its zero-based index, or -1 once every region is open. Example: with 2 of 5
		// regions opened, the lock goes to index 2 and sibling position 2.
		countOpenedRegions++;
		this.regionButtonsController.ShowLockButton((countOpenedRegions <= Constants.MaxNumberOfRegion) ? (countOpenedRegions - 1) : -1);
		this.regionButtonsController.GetLockedButton().transform.SetSiblingIndex(countOpenedRegions - 1);
		this.regionButtonsController.SetActiveRegionButton(PlayerData.ActualRegion, false);
		// Restart is shown only while the last region, index MaxNumberOfRegion - 1, is active.
		this.regionButtonsController.ShowRestartGameButton(PlayerData.ActualRegion + 1 == Constants.MaxNumberOfRegion);
	}

	public void TryChangeRegion(int idRegion)
	{
		// -1 raises the failure event, and choosing the already active region raises no event at
		// all.
		if (idRegion == -1)
		{
			if (this.ChooseRegionFailedEvent != null)
			{
				this.ChooseRegionFailedEvent();
			}
			return;
		}
		if (PlayerData.ActualRegion == idRegion)
		{
			return;
		}
		// Once all three conditions hold, the ad timer resets even when the 30% roll skips the
		// interstitial.
		if (DordevelLocator.getPlugin().IsInterstitialLoaded && !TutorialController.Instance.IsTutorialActive() && AdsBehaviour.CanShowInterstitial)
		{
			float chance = UnityEngine.Random.Range(0f, 1f);
			if (chance <= 0.3f)
			{
				DordevelLocator.getPlugin().ShowInterstitial();
			}
			AdsBehaviour.ResetTimer();
		}
		this.regionButtonsController.ShowRestartGameButton(false);
		this.regionButtonsController.SetActiveRegionButton(idRegion, true);
		if (this.ChooseRegionSuccessEvent != null)
		{
			this.ChooseRegionSuccessEvent(idRegion);
		}
	}

	public bool CanClickOnRegionButtons
	{
		get
		{
			return this.regionButtonsController.CanClickOnButton;
		}
		set
		{
			this.regionButtonsController.CanClickOnButton = value;
		}
	}

	public void RefreshAttentions()
	{
		// Refresh runs first so that WasAttention is current.
		this.labPanelWithButton.Refresh();
		this.attentionOfLabaratoryButton.SetActive(this.labPanelWithButton.WasAttention);
	}

	public Vector3 GetProgressPosition
	{
		get
		{
			return this.progressPosition;
		}
	}

	public MagnetProgress GetMagnetProgress
	{
		get
		{
			return this.magnetProgress;
		}
	}

	public CapsuleProgress GetCapsuleProgress
	{
		get
		{
			return this.capsuleProgress;
		}
	}

	public Vector3 GetOfferPurchaseButtonPosition
	{
		get
		{
			return this.offerPurchaseTab.transform.position;
		}
	}

	public void SetActiveOfferPurchaseButton(bool value)
	{
		if (value)
		{
			this.offerPurchaseTab.ShowButton();
		}
		else
		{
			this.offerPurchaseTab.HideButton();
		}
	}

	public void TryOpenOfferPopup()
	{
		GuiController.Instance.OpenOfferPurchase();
	}

	public void SetActiveLabButton(bool value)
	{
		this.labButtonActive = value;
		if (value)
		{
			this.labButtonSpript.ShowButton();
		}
		else
		{
			this.labButtonSpript.HideButton();
		}
	}

	public void TryRestartGame()
	{
		// With fewer than 4 opened cats in region 4, only the failure event is raised.
		if (PlayerData.PlayerProgressData.GetCountOpenedCatsInRegion(4) < 4)
		{
			if (this.RestartGameFailedEvent != null)
			{
				this.RestartGameFailedEvent();
			}
			return;
		}
		if (this.RestartGameSuccessEvent != null)
		{
			this.RestartGameSuccessEvent();
		}
	}

	public void LapPanelOpen()
	{
		this.labButtonSpript.HideButton();
		this.labPanelSpript.ShowButton();
		this.closeLabBigButton.SetActive(true);
		this.labPanelWithButton.Refresh();
	}

	public void LabPanelClose()
	{
		this.labPanelSpript.HideButton();
		this.closeLabBigButton.SetActive(false);
		// labButtonActive holds the last SetActiveLabButton value, so a lab button that was turned
		// off stays hidden after the panel closes.
		if (this.labButtonActive)
		{
			this.labButtonSpript.ShowButton();
		}
	}

	public void RefreshCatProgress(bool hardSet)
	{
		// With hardSet the fill jumps straight to the target, so the 0.3 s fill starts where it
		// ends. Otherwise it animates from the current fill.
		float fakeAmountProgressOpenedCat = GameHelper.GetFakeAmountProgressOpenedCat();
		if (hardSet)
		{
			this.progress.SetFillAmount(fakeAmountProgressOpenedCat);
		}
		this.progress.StartFilling(fakeAmountProgressOpenedCat, 0.3f, true, null);
	}

	public List<CatItem> TryApplyMagnet()
	{
		List<CatItem> list = new List<CatItem>();
		System.Random rand = new System.Random();
		// Groups the active region's cats by Id and keeps only the Ids held at least twice.
		Dictionary<int, List<CatItem>> pairsById = (from x in PlayerData.PlayerResourcesData.GetCatsInRegion(PlayerData.ActualRegion)
		group x by x.Id).Where((IGrouping<int, CatItem> g) => g.Count<CatItem>() >= 2).ToDictionary((IGrouping<int, CatItem> t) => t.Key, (IGrouping<int, CatItem> t) => t.ToList<CatItem>());
		foreach (CatItem catItem in PlayerData.PlayerResourcesData.GetCatsInRegion(PlayerData.ActualRegion))
		{
			Debug.Log(catItem.Id);
		}
		Debug.Log(PlayerData.PlayerProgressData.GetCountOpenedRegions);
		Debug.Log(PlayerData.ActualRegion);
		// When no Id is duplicated, the method returns null rather than an empty list.
		if (pairsById.Count == 0)
		{
			return null;
		}
		int lowestId = pairsById.Keys.Min();
		Debug.Log((lowestId + 1) % Constants.CatsInEachRegion == 0);
		Debug.Log(PlayerData.ActualRegion + 1 >= PlayerData.PlayerProgressData.GetCountOpenedRegions);
		Debug.Log(lowestId);
		// The lowest paired Id is refused when it is the last Id of its block and the active
		// region is the last opened one or later. Example: with CatsInEachRegion 8, Id 7 gives (7
		// + 1) % 8 == 0.
		if ((lowestId + 1) % Constants.CatsInEachRegion == 0 && PlayerData.ActualRegion + 1 >= PlayerData.PlayerProgressData.GetCountOpenedRegions)
		{
			return null;
		}
		// Random sort keys shuffle the group, and taking two always yields exactly two cats with
		// one Id.
		List<CatItem> range = (from x in Enumerable.OrderBy(pairsById[lowestId].ToList<CatItem>(), (CatItem x) => rand.Next())
		select x).Take(2).ToList<CatItem>();
		list.AddRange(range);
		return list;
	}

	public GameObject GetTheFirstRegionButton()
	{
		return this.regionButtonsController.GetButtons()[0];
	}

	public GameObject GetTheSecondRegionButton()
	{
		return this.regionButtonsController.GetButtons()[1];
	}
}
