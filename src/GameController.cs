/*
 * Runs the main idle loop of the cat-merging game. It wires the cat, capsule, store, GUI and
 * periodic-magnet controllers together in Init, restores the board and timers in Start, and then
 * drives everything from TimeController's update event. Each update credits coins once per second,
 * spawns capsules on a timer while the first region has room, and starts automatic merges when the
 * magnet timer expires. GameContinue grants offline earnings and capsules from the time since the
 * last save. Region changes are split into a start handler that hides objects and a completion
 * handler that shows the new region, with isChangingRegion set between them.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI.Extensions;

using DG.Tweening;
using UnityEngine.Purchasing;

public class GameController : MonoBehaviour 
{
	public static GameController Instance;

	[SerializeField]
	private MainGameWindow mainGameWindow;
	[SerializeField]
	private HorizontalScrollSnap horizontalScrollSnap;

	[SerializeField]
	private ButtonInLaboratory wikiButton;
	[SerializeField]
	private ButtonInLaboratory upgradeButton;
	[SerializeField]
	private ButtonInLaboratory catShopButton;
	[SerializeField]
	private RegionButtonsController regionButtonsController;

	[SerializeField]
	private CatController catController;
	[SerializeField]
	private CapsuleController capsuleController;

	/// <summary>
	/// Keeps FinishUsingPeriodicMagnetHandler subscribed at most once while an automatic merge is
	/// running; the handler clears it when it unsubscribes.
	/// </summary>
	private bool checkFinishUsingMagnetEventSubscribe;

	[SerializeField]
	private DoubleCoinsInfoTimer doubleCoinsInfoTimer;
	[SerializeField]
	private PeriodicMagnetController periodicMagnetController;

	/// <summary>
	/// Handed out by reference through GetListImprovementsToShow, so callers share this one list.
	/// </summary>
	private List<TypeImprovement> openedToShowImprovements = new List<TypeImprovement>();

	/// <summary>
	/// Countdown in real seconds to the next coins-per-second payout;
	/// CheckTimeTillAddCoinsPerSecond resets it to 1 after each payout.
	/// </summary>
	private float addCoinsPerSecondTime;

	public event Action MagnetUsageFinishedEvent;

	public event Action ChangeRegionFinishedEvent;

	/// <summary>
	/// While true, OnUpdateTimeController skips capsule and magnet handling and GameContinue
	/// returns at once; coin income still runs.
	/// </summary>
	private bool isGamePaused;
	private bool isMagnetPaused;

	/// <summary>
	/// Set between StartChangeRegionHandler and CompliteProcessOfChangingRegion so that
	/// CreateNewCapsule stores new capsules without showing them mid-transition.
	/// </summary>
	private bool isChangingRegion;
	private bool isNeedLandingDemonstrate;

	private List<CatItem> catsItemToMerge;
	private List<Cat> catsToMerge;

	public void ReCalculateCPS()
	{
		CalculateCoinsPerSecond();
	}

	/// <summary>
	/// Cat list from the last merge-pair search. The search only runs again when the active cat
	/// count differs from this list, so an unchanged board is not searched every frame.
	/// </summary>
	private List<Cat> oldCatList = new List<Cat> ();
	private bool isMergingPossible;

	/// <summary>
	/// Sets the singleton first, then initialises the child controllers before subscribing to their
	/// events, so handlers only run on initialised controllers. StoreController and GuiController
	/// instances must already exist.
	/// </summary>
	public void Init()
	{
		Instance = this;

		catController.Init ();

		CheckUpgradeShopElemOpeningPossibility();

		// Each new cat recomputes income, refreshes region locks and may unlock upgrade shop
		// entries.
		catController.CreatedNewCatEvent += CalculateCoinsPerSecond;
		catController.CreatedNewCatEvent += () =>
		{
			regionButtonsController.UpdateLockState();
			CheckUpgradeShopElemOpeningPossibility();
		};

		capsuleController.Init ();
		capsuleController.CapsuleOpenedEvent += CreateCatFromCapsule;

		CalculateCoinsPerSecond();

		StoreController.Instance.BuyCompliteEvent += PurchaseCompliteHandler;
		GuiController.Instance.StartChangeRegionEvent += (newRegion) => {StartChangeRegionHandler (newRegion);};
		GuiController.Instance.EndChangeRegionEvent += CompliteProcessOfChangingRegion;
		GuiController.Instance.StartRestartGameEvent += RestartGame;
		GuiController.Instance.StartMagnetProcessEvent += StartMagnetProcessHandler;
		periodicMagnetController.FinishUsingPeriodicMagnetEvent += MagnetUsageFinishedHandler;
	}

	public ButtonInLaboratory GetUpgradeShopButton()
	{
		return upgradeButton;
	}

	public List<TypeImprovement> GetListImprovementsToShow()
	{
		return openedToShowImprovements;
	}

	/// <summary>
	/// Unlocks upgrade shop entries by opened-cat count and owned cats. With 6 opened cats and no
	/// cat of id 2 or 4, only CreatingCapsuleTime and AutoCollectCoins are unlocked. Runs on Init
	/// and after every new cat, so already unlocked entries get set again.
	/// </summary>
	private void CheckUpgradeShopElemOpeningPossibility()
	{
		if (PlayerData.PlayerProgressData.GetCountOpenedCats () > 4)
		{
			PlayerData.PlayerProgressData.SetUpgradeShopElementOpened (TypeImprovement.CreatingCapsuleTime);
		}
		if (PlayerData.PlayerProgressData.GetCountOpenedCats () > 5)
		{
			PlayerData.PlayerProgressData.SetUpgradeShopElementOpened (TypeImprovement.AutoCollectCoins);
		}
		if (PlayerData.PlayerProgressData.GetCountOpenedCats () > 5 && PlayerData.PlayerResourcesData.GetCountCatsById(2) >= 1 )
		{
			PlayerData.PlayerProgressData.SetUpgradeShopElementOpened (TypeImprovement.StartCatLevel);
		}
		if (PlayerData.PlayerProgressData.GetCountOpenedCats () > 5 && PlayerData.PlayerResourcesData.GetCountCatsById(4) >= 1 )
		{
			PlayerData.PlayerProgressData.SetUpgradeShopElementOpened (TypeImprovement.UseMagnetTime);
		}
		if (PlayerData.PlayerProgressData.GetCountOpenedCats () > 6)
		{
			PlayerData.PlayerProgressData.SetUpgradeShopElementOpened (TypeImprovement.ChanceToGetHigherCatLevel);
		}
	}

	public void SetCatLandingOperation()
	{
		isNeedLandingDemonstrate = true;
	}

	public bool GetCatLandingOperation()
	{
		return isNeedLandingDemonstrate;
	}

	/// <summary>
	/// Replaces any running capsule timer with a new one of 10 minus the CreatingCapsuleTime level;
	/// level 3 gives 7.
	/// </summary>
	private void CalculateNewTimeTillCreateCapsule()
	{
		TimerObject timer = TimeController.Instance.GetTimer(TypeTimer.CreateCapsuleTimer);
		if(timer!=null)
		{
			TimeController.Instance.DestroyTimer(timer);
		}
		TimeController.Instance.CreateTimer<TimerObject>(TypeTimer.CreateCapsuleTimer, 10 - PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.CreatingCapsuleTime).Level);
	}

	/// <summary>
	/// At UseMagnetTime level 0 no timer is created, and OnUpdateTimeController then returns early
	/// when it finds no magnet timer.
	/// </summary>
	private void CalculateNewTimeTillUseMagnet()
	{
		if (PlayerData.PlayerProgressData.GetImprovementData (TypeImprovement.UseMagnetTime).Level != 0) {
			TimerObject timer = TimeController.Instance.GetTimer(TypeTimer.UseMagnetTimer);
			if(timer!=null)
			{
				TimeController.Instance.DestroyTimer(timer);
			}
			TimeController.Instance.CreateTimer<TimerObject>(TypeTimer.UseMagnetTimer, 10 - PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.UseMagnetTime).Level);
		}
	}

	public void UseMagnetTimerDriver()
	{
		CalculateNewTimeTillUseMagnet ();
	}

	/// <summary>
	/// Hides the lab buttons, then shows each one again only if its tutorial scenario is passed.
	/// The per-frame subscription comes last, so the update loop runs only after the regions,
	/// timers and offline earnings are set up.
	/// </summary>
	private void Start()
	{
		wikiButton.gameObject.SetActive(false);
		catShopButton.gameObject.SetActive(false);
		upgradeButton.gameObject.SetActive(false);

		regionButtonsController.SetButtonsVisibility(false);

		PlayerData.PlayerStatisticData.NewSession();

		// Counts every spend into session statistics; diamonds are also added to the all-game
		// total.
		PlayerData.PlayerResourcesData.RemoveMoneyEvent += (value, typeMoney) =>
		{
			if(typeMoney == TypeMoney.Coin)
			{
				PlayerData.PlayerStatisticData.SpendedCoins += (ulong)value;
			}
			else
			{
				PlayerData.PlayerStatisticData.SpendedDiamond += (ulong)value;
				PlayerData.PlayerStatisticData.SpentDiamondForAllGame += (ulong)value;
			}
		};

		// Shows the first region's cats and loads the saved capsules.
		SetActiveRegion (0);

		CalculateNewTimeTillCreateCapsule ();
		CalculateNewTimeTillUseMagnet ();

		addCoinsPerSecondTime = 1;

		// Offline earnings are granted only when the tutorial allows normal play.
		if(TutorialController.Instance.CanStartNormalGame())
		{
			GameContinue();
		}


		if (PlayerData.PlayerProgressData.IsTypeTutorialScenarioPassed (TypeTutorialScenario.DragMerge))
		{
			regionButtonsController.SetButtonsVisibility(true);
		}

		// Until the X2Enable scenario is passed, the double-coins timer is mirrored to the other
		// side by negating its anchored x.
		if (!PlayerData.PlayerProgressData.IsTypeTutorialScenarioPassed (TypeTutorialScenario.X2Enable))
		{
			Vector2 pos = doubleCoinsInfoTimer.GetComponent<RectTransform> ().anchoredPosition;
			pos.x = pos.x * -1;
			doubleCoinsInfoTimer.GetComponent<RectTransform> ().anchoredPosition = pos;
		}

		if (PlayerData.PlayerProgressData.IsTypeTutorialScenarioPassed (TypeTutorialScenario.ShowUnlock))
		{
			wikiButton.gameObject.SetActive(true);
			catShopButton.gameObject.SetActive(true);

			wikiButton.SetActivityOfButton (PlayerData.PlayerProgressData.IsTypeTutorialScenarioPassed (TypeTutorialScenario.ShowUnlock));
			catShopButton.SetActivityOfButton (PlayerData.PlayerProgressData.IsTypeTutorialScenarioPassed (TypeTutorialScenario.ShowUnlock));
		}
		if (PlayerData.PlayerProgressData.IsTypeTutorialScenarioPassed (TypeTutorialScenario.CatShopEnable))
		{
			upgradeButton.gameObject.SetActive(true);
			upgradeButton.SetActivityOfButton (PlayerData.PlayerProgressData.IsTypeTutorialScenarioPassed (TypeTutorialScenario.CatShopEnable));
		}

		TimeController.Instance.OnUpdateEvent += OnUpdateTimeController;
	}

	/// <summary>
	/// When the first region is full and the player is on another screen, the snap view scrolls
	/// back to screen 0.
	/// </summary>
	public void CapsuleClickHandler()
	{
		if(!CanCreateCapsule() && PlayerData.ActualRegion != 0)
		{
			horizontalScrollSnap.GoToScreen(0);
			return;
		}
	}

	/// <summary>
	/// Cached in OnUpdateTimeController and read again by FinishUsingPeriodicMagnetHandler.
	/// </summary>
	private ITimeController timeController;
	private GuiController guiController;
	private TimerObject capsuleTimer;
	private TimerObject useMagnetTimer;
	/// <summary>
	/// Income is credited before the pause check, so coins keep coming while the offline-collect
	/// popup is open.
	/// </summary>
	private void OnUpdateTimeController()
	{
		CheckTimeTillAddCoinsPerSecond();

		if(isGamePaused)
		{
			return;
		}

		timeController = TimeController.Instance;
		guiController = GuiController.Instance;

		bool canCreate = CanCreateCapsule();
		// The capsule progress bar shows full whenever the region has no room for another capsule.
		guiController.MainGameWindow.GetCapsuleProgress.SetFullImage(!canCreate);

		capsuleTimer = timeController.GetTimer(TypeTimer.CreateCapsuleTimer);
		guiController.MainGameWindow.GetCapsuleProgress.SetFillAmmount(capsuleTimer);
		// A finished capsule timer spawns a capsule and restarts only when there is room.
		// Otherwise the timer is paused below and resumes once room frees up.
		if(!capsuleTimer.IsPause && capsuleTimer.IsDone)
		{
			if(canCreate)
			{
				CreateNewCapsule ();
				CalculateNewTimeTillCreateCapsule ();
			}
		}
		capsuleTimer.SetPause(!canCreate, timeController.GetCurrentTime());
			
		if(!PlayerData.PlayerProgressData.IsTypeTutorialScenarioPassed(TypeTutorialScenario.EnableMagnet))
		{
			return;
		}

		useMagnetTimer = timeController.GetTimer(TypeTimer.UseMagnetTimer);
		if(useMagnetTimer == null)
		{
			return;
		}

		if(!useMagnetTimer.IsDone && PlayerData.PlayerProgressData.GetImprovementData (TypeImprovement.UseMagnetTime).Level != 0)
		{
			guiController.MainGameWindow.GetMagnetProgress.SetFillAmmount(useMagnetTimer);
		}
		// An automatic merge is tried only when the magnet timer has finished, the snap view is
		// not moving and no magnet is already running.
		if (!useMagnetTimer.IsPause && useMagnetTimer.IsDone && !horizontalScrollSnap._moveStarted && !periodicMagnetController.GetMagnetActivatingState ())
		{
			mainGameWindow.GetMagnetProgress.SetComplete ();
			if (!checkFinishUsingMagnetEventSubscribe) {
				checkFinishUsingMagnetEventSubscribe = true;
				periodicMagnetController.FinishUsingPeriodicMagnetEvent += FinishUsingPeriodicMagnetHandler;
			}
			List<Cat> catsList = catController.GetAllActiveCats ();
			// A pair is searched for only with at least two active cats and a changed cat count. A
			// found pair is kept in isMergingPossible until a moment with no popup showing.
			if (catsList.Count > 1 && oldCatList.Count != catsList.Count && !isMergingPossible) {
				isMergingPossible = periodicMagnetController.SetMergingPairFromActiveCats (catsList);
				oldCatList = new List<Cat> (catsList);
			}
			if (isMergingPossible && !GuiController.Instance.AnyPopupShowing()) {
				isMergingPossible = false;
				// The magnet timer stays paused during the merge; FinishUsingPeriodicMagnetHandler
				// resumes it and starts a new interval.
				useMagnetTimer.SetPause (true, timeController.GetCurrentTime ());
				periodicMagnetController.StartMagnetProcess ();
			}
		}
	}

	/// <summary>
	/// One-shot handler for the end of an automatic merge. It unsubscribes itself and clears the
	/// flag so the next automatic merge can subscribe again.
	/// </summary>
	private void FinishUsingPeriodicMagnetHandler()
	{
		periodicMagnetController.FinishUsingPeriodicMagnetEvent -= FinishUsingPeriodicMagnetHandler;
		checkFinishUsingMagnetEventSubscribe = false;
		useMagnetTimer.SetPause (false, timeController.GetCurrentTime ());
		CalculateNewTimeTillUseMagnet ();
	}

	/// <summary>
	/// Grants capsules and coins for the time since the last save. It returns at once while paused,
	/// so the pending popup is not credited twice.
	/// </summary>
	public void GameContinue()
	{
		if(isGamePaused)
		{
			return;
		}
		TimeSpan allTime = (DateTime.Now - PlayerData.GetTimeOfLastSave);

		int numberOfMinutes = (int)allTime.TotalMinutes;

		// (int) truncates toward zero, so this only returns when the last save is at least one
		// whole minute after now.
		if(numberOfMinutes < 0)
		{
			return;
		}

		int seconds = (int)allTime.TotalSeconds;

		// Example: 600 s away at CreatingCapsuleTime level 2 gives 600/8 = 75 capsules. That is
		// then clamped to the free room left by existing capsules and first-region cats.
		int capsuleInterval = (10 - PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.CreatingCapsuleTime).Level);

		int countOfCapsules = seconds / capsuleInterval;

		int countOldCapsule = PlayerData.PlayerResourcesData.GetCountCapsules + PlayerData.PlayerResourcesData.GetCountCatsByRegion(0);

		countOfCapsules = Mathf.Clamp(countOfCapsules, 0, (Constants.MaxNumberOfObjectsInRegion - countOldCapsule));

		for(int i=0; i<countOfCapsules; i++)
		{
			CreateNewCapsule();
		}

		// At AutoCollectCoins level 1 this gives (0.5+2)*60 = 150. It is passed as the minutes
		// argument, so earnings cover at most 150 minutes of absence.
		float magnetDoubleCoinsTime = (PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.AutoCollectCoins).Level*0.5f+2f)*60f;
		TimeSpan magnetDoubleCoinsTimeSpan = new TimeSpan(0, (int)magnetDoubleCoinsTime, 0);

		if((magnetDoubleCoinsTimeSpan.TotalSeconds - allTime.TotalSeconds) <= 0)
		{
			allTime = magnetDoubleCoinsTimeSpan;
		}

		double doubleSeconds = 0;

		// Offline time overlapping the saved double-coins timer earns twice the rate. If the timer
		// ran out during the absence, only its remaining time counts and the timer is destroyed.
		// Otherwise the whole absence counts, and the timer's progress is advanced by it.
		TimerObject timerDoubleCoins = TimeController.Instance.GetTimer(TypeTimer.DoubleCoinsTimer);
		if (timerDoubleCoins != null)
		{
			TimeSpan timerDoubleCoinsTimeSpan = TimeController.Instance.GetTimeLeft (timerDoubleCoins, TimeController.GetTimeLastSave ());
			double differenceTotalSecons = timerDoubleCoinsTimeSpan.TotalSeconds - allTime.TotalSeconds;
			if (differenceTotalSecons <= 0)
			{
				Debug.Log ("timerDoubleCoins deleted");

				doubleSeconds = timerDoubleCoinsTimeSpan.TotalSeconds;
				TimeController.Instance.DestroyTimer (timerDoubleCoins);
			}
			else
			{
				doubleSeconds = allTime.TotalSeconds;
				double doubleTimeFull = Constants.DoubleCoinsTime - timerDoubleCoinsTimeSpan.TotalSeconds;

				timerDoubleCoins.SetCurrentProgress((float)(doubleSeconds+doubleTimeFull)/Constants.DoubleCoinsTime, TimeController.Instance.GetCurrentTime());
			}
		}

		int doubleSecondsInt = Mathf.FloorToInt((float)doubleSeconds);
		allTime = allTime.Subtract(new TimeSpan(0, 0, doubleSecondsInt));

		// Example: 100 s away with 30 s of double coins left at 5 coins per second gives 30*10 +
		// 70*5 = 650 coins.
		double moneyUsual = allTime.TotalSeconds*PlayerData.PlayerResourcesData.CoinsPerSecond;

		double moneyDoubleCoins = doubleSecondsInt * (PlayerData.PlayerResourcesData.CoinsPerSecond * 2);

		double countCoinsToAdd = moneyDoubleCoins + moneyUsual;

		// For absences of 5 minutes or more, the popup credits the coins and its callback unpauses
		// the game. Shorter absences are credited here directly.
		if(numberOfMinutes >= 5)
		{
			GuiController.Instance.OpenStartCollectPopup (countCoinsToAdd, () => SetPauseGame (false));
			SetPauseGame (true);
		}
		else
		{
			PlayerData.PlayerResourcesData.AddMoney(countCoinsToAdd, TypeMoney.Coin, true);
			SetPauseGame (false);
		}
	}

	/// <summary>
	/// Expects the capsule timer created in Start to exist.
	/// </summary>
	public void SetPauseGame(bool value)
	{
		isGamePaused = value;

		ITimeController timeController = TimeController.Instance;
		TimerObject timerCreateCapsule = timeController.GetTimer(TypeTimer.CreateCapsuleTimer);
		timerCreateCapsule.SetPause(value, timeController.GetCurrentTime());
	}

	public void SetPauseMagnet(bool value)
	{
		isMagnetPaused = value;

		ITimeController timeController = TimeController.Instance;
		TimerObject timer = timeController.GetTimer(TypeTimer.UseMagnetTimer);
		if (timer!=null)
			timer.SetPause(value, timeController.GetCurrentTime());
	}

	/// <summary>
	/// Resets progress for a new run. Cats, capsules, coins and income are cleared, the run is
	/// granted 30 diamonds, and a level is added to the current universe. Income is recomputed
	/// last, after the cats are gone.
	/// </summary>
	private void RestartGame()
	{
		using(CatMoneyGeneratorLogic catMoneyGeneratorLogic = new CatMoneyGeneratorLogic(null))
		{
			//Генерируем 30 алмазов
			for(int i=0; i<30; i++)
			{
				catMoneyGeneratorLogic.GenerateDiamond(CatsLifeZone.GetMinPointOfCatsLifeZone, CatsLifeZone.GetMaxPointOfCatsLifeZone, false);
			}
		}

		horizontalScrollSnap.GoToScreen(0);

			PlayerData.PlayerResourcesData.RemoveAllCatsAndCapsules();

		PlayerData.PlayerResourcesData.CoinsPerSecond = 0;
		// double.MaxValue asks to remove whatever coin balance there is.
		PlayerData.PlayerResourcesData.RemoveMoney(double.MaxValue, TypeMoney.Coin, true, true);
		PlayerData.PlayerResourcesData.AddMoney(30, TypeMoney.Diamond, true);

		PlayerData.PlayerProgressData.ClearProgress ();

		PlayerData.PlayerProgressData.AddLevelToUniverse (PlayerData.PlayerProgressData.GetActualUniverse);

		CalculateCoinsPerSecond();
	}

	private void PurchaseCompliteHandler(int count, TypeMoney typeMoney)
	{
		PlayerData.PlayerResourcesData.AddMoney(count, typeMoney, true);
		PlayerData.Save();

		GuiController.Instance.MainGameWindow.RefreshAttentions();

		// The diamond popup appears only after more than one cat has been opened.
		if(typeMoney == TypeMoney.Diamond && PlayerData.PlayerProgressData.GetCountOpenedCats()>1)
		{
			GuiController.Instance.OpenTakeDiamondGoods(count, typeMoney);
		}
	}

	/// <summary>
	/// Pays out at most once per call and discards the leftover fraction of time when resetting to
	/// 1.
	/// </summary>
	private void CheckTimeTillAddCoinsPerSecond()
	{
		addCoinsPerSecondTime -= Time.deltaTime;
		if(addCoinsPerSecondTime <= 0)
		{
			PlayerData.PlayerResourcesData.AddMoney(PlayerData.PlayerResourcesData.CoinsPerSecond, TypeMoney.Coin, true);

			GuiController.Instance.MainGameWindow.RefreshAttentions();

			addCoinsPerSecondTime = 1;
		}
	}

	/// <summary>
	/// Sums income over the universe's cat list. Each entry except the last is weighted by the
	/// number of owned cats with that index as id. The last entry is weighted by the count of
	/// opened cats in region 4. With three entries, ids 0 and 1 use owned counts and entry 2 uses
	/// the region count.
	/// </summary>
	private void CalculateCoinsPerSecond()
	{
		float newCoinsPerSecond = 0;

		CatDBItem[] catInfos = CatsAndUniversesDB.GetAllCatInfos(PlayerData.PlayerProgressData.GetActualUniverse);
		for(int i=0; i<catInfos.Length; i++)
		{
			if(i != catInfos.Length-1)
			{
				newCoinsPerSecond += PlayerData.PlayerResourcesData.GetCountCatsById(i) * catInfos[i].CoinPerSecond;
			}
			else
			{
				newCoinsPerSecond += PlayerData.PlayerProgressData.GetCountOpenedCatsInRegion(4) * catInfos[i].CoinPerSecond;
			}
		}

		PlayerData.PlayerResourcesData.CoinsPerSecond = newCoinsPerSecond;
	}

	/// <summary>
	/// Capsules and first-region cats share one limit, so merging or opening frees room.
	/// </summary>
	private bool CanCreateCapsule()
	{
		bool canCreate = true;

		// Если слишкой много созданно капсул и котиков на 1-ом экране - не создавать новую капсулу
		canCreate &= (PlayerData.PlayerResourcesData.GetCountCapsules + PlayerData.PlayerResourcesData.GetCountCatsByRegion(0)) < Constants.MaxNumberOfObjectsInRegion;

		return canCreate;
	}

	private List<CatItem> CanUseMagnet()
	{
		List<CatItem> items = mainGameWindow.TryApplyMagnet ();
		Debug.Log (items);
		return items;
	}

	/// <summary>
	/// Manual magnet. It picks the active cats sharing the id of the first item returned by
	/// TryApplyMagnet. The diamond is spent only after a magnet is confirmed not running and a
	/// merge pair is found. A null item list matches no cats, so nothing is charged.
	/// </summary>
	private void StartMagnetProcessHandler()
	{
		catsItemToMerge = CanUseMagnet ();
		catsToMerge = catController.GetAllActiveCats ().FindAll (x => catsItemToMerge != null && x.GetId == catsItemToMerge[0].Id);
		if (periodicMagnetController.GetMagnetActivatingState () || !periodicMagnetController.SetMergingPairFromActiveCats (catsToMerge))
		{
			return;
		}
		PlayerData.IsMagnetActivated = true;
		PlayerData.PlayerResourcesData.RemoveMoney (1, TypeMoney.Diamond);
		SetPauseMagnet (true);
		periodicMagnetController.StartMagnetProcess ();
	}

	/// <summary>
	/// Also fires when an automatic merge ends, so it only acts when PlayerData.IsMagnetActivated
	/// marks a manual magnet.
	/// </summary>
	private void MagnetUsageFinishedHandler()
	{
		if (!PlayerData.IsMagnetActivated)
		{
			return;
		}
		PlayerData.IsMagnetActivated = false;
		SetPauseMagnet (false);
		GuiController.Instance.SetBlockOfMainCanvas (false);
		if (MagnetUsageFinishedEvent != null)
		{
			MagnetUsageFinishedEvent ();
		}
	}

	/// <summary>
	/// Every capsule is stored, but it is shown only while the first region is visible and no
	/// region change is in progress. Hidden ones appear when LoadCreatedCapsules runs on entering
	/// that region.
	/// </summary>
	[ContextMenu("Capsule")]
	public void CreateNewCapsule()
	{
		CapsuleItem newCapsule = new CapsuleItem();

		newCapsule.Index = PlayerData.PlayerProgressData.GetNextIndexCapsule;
		newCapsule.Position = (Vector3)CatsLifeZone.GetRandomVector2;
		
		PlayerData.PlayerResourcesData.AddNewCapsule(newCapsule);

		if(PlayerData.ActualRegion == 0 && !isChangingRegion)
		{
			capsuleController.SendCapsule(newCapsule.Index, newCapsule.Position, true);
		}
	}

	/// <summary>
	/// Shows every stored capsule without animation. Capsules without a saved position get a random
	/// one and are written back through GetCapsule with true followed by AddNewCapsule, so the
	/// position sticks.
	/// </summary>
	private void LoadCreatedCapsules()
	{
		List<CapsuleItem> listWithItemsToResave = new List<CapsuleItem>();

		CapsuleItem[] arrayCapsules = PlayerData.PlayerResourcesData.GetCapsulesArray();
		foreach(CapsuleItem capsule in arrayCapsules)
		{
			CapsuleItem capsuleCopy = capsule;
			bool isRandomPosition = capsuleCopy.Position == null;
			Vector3 newCapsulePosition = isRandomPosition ? CatsLifeZone.GetRandomVector2 : (Vector3)capsuleCopy.Position;
			capsuleCopy.Position = newCapsulePosition;

			if(isRandomPosition)
			{
				listWithItemsToResave.Add(capsuleCopy);
			}

			capsuleController.SendCapsule(capsuleCopy.Index, capsuleCopy.Position, false);
		}

		for(int i=0; i<listWithItemsToResave.Count; i++)
		{
			PlayerData.PlayerResourcesData.GetCapsule(listWithItemsToResave[i].Index, true);
			PlayerData.PlayerResourcesData.AddNewCapsule(listWithItemsToResave[i]);
		}
	}

	private void CreateCatFromCapsule(Capsule capsule)
	{
		// A default result means no stored capsule had this index, so no cat is created.
		CapsuleItem capsuleInfo = PlayerData.PlayerResourcesData.GetCapsule(capsule.GetIndexCapsule, true);
		if(capsuleInfo.Equals(default(CapsuleItem)))
		{
			return;
		}

		// The StartCatLevel level is used as the new cat's id, so level 0 spawns cat id 0.
		int idNewCat = PlayerData.PlayerProgressData.GetImprovementData (TypeImprovement.StartCatLevel).Level;

		CreateCat(idNewCat, capsule.transform.position, false);
	}

	public void CreateCat(int idNewCat, Vector3 position, bool willShowLight, bool willShowCat = true)
	{
		CatItem newCatItem = new CatItem();
		newCatItem.Id = idNewCat;
		newCatItem.IdRegion = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, idNewCat).IdRegion;
		newCatItem.Position = position;
		// IsShowedLight is the inverse of willShowLight, so a cat created with willShowLight true
		// is still marked as needing its light shown.
		newCatItem.IsShowedLight = !willShowLight;
		PlayerData.PlayerResourcesData.AddNewCat(newCatItem);

		if (willShowCat)
			catController.ShowCat(newCatItem, false);
	}

	public void RefresHatsOfCats()
	{
		catController.RefreshHatsForActiveCats ();
	}

	public void StartShowLightings()
	{
		catController.StartLightingActiveCats ();
	}

	/// <summary>
	/// Hides cats and, when leaving the first region, its capsules. The new region is shown later
	/// by CompliteProcessOfChangingRegion.
	/// </summary>
	private void StartChangeRegionHandler(int idNewRegion)
	{
		GuiController.Instance.SetBlockOfMainCanvas(true, false );
		isChangingRegion = true;
		catController.HideAllCat(0.1f);

		if(PlayerData.ActualRegion == 0)
		{
			capsuleController.HideCapsules(0.2f );
		}
	}

	private void SetActiveRegion(int idNewRegion)
	{
		ShowCatAtRegion(idNewRegion);

		if (idNewRegion == 0)
		{
			LoadCreatedCapsules();
		}

		StartShowLightings ();
	}

	private void CompliteProcessOfChangingRegion()
	{
		isChangingRegion = false;

		SetActiveRegion(PlayerData.ActualRegion);
		GuiController.Instance.MainGameWindow.RefreshRegionButtons();

		// The canvases stay blocked only while an unfinished TravelBetweenRegion tutorial step is
		// active.
		if(TutorialController.Instance.GetActiveTypeTutorialScenario != TypeTutorialScenario.TravelBetweenRegion 
			|| !TutorialController.Instance.IsTutorialActive() 
			|| TutorialController.Instance.IsTutorialPass() )
		{
			GuiController.Instance.SetBlockOfMainCanvas(false, true );
			GuiController.Instance.SetBlockOfPopupCanvas(false );
		}

		if(ChangeRegionFinishedEvent!=null)
		{
			ChangeRegionFinishedEvent ();
		}
	}

	/// <summary>
	/// Cats without a saved position get one: the universe's last cat goes to the zone centre,
	/// others to a random point. The landing animation is used for the first cat shown, then the
	/// flag clears. An empty region leaves the flag set.
	/// </summary>
	private void ShowCatAtRegion(int region)
	{
		CatItem[] catInfoArray = PlayerData.PlayerResourcesData.GetCatsInRegion(region);

		foreach(CatItem catInfo in catInfoArray)
		{
			if(catInfo.Position == null)
			{
				bool isLastCatInUniverse = CatsAndUniversesDB.IsLastCatInUniverse (PlayerData.PlayerProgressData.GetActualUniverse, CatsAndUniversesDB.GetCatInfo (PlayerData.PlayerProgressData.GetActualUniverse, catInfo.Id));
				catInfo.Position = (Vector3)(isLastCatInUniverse ? CatsLifeZone.GetCenterOfZone : CatsLifeZone.GetRandomVector2);
			}
			catController.ShowCat(catInfo, false, false, isNeedLandingDemonstrate);

			if (isNeedLandingDemonstrate) {
				isNeedLandingDemonstrate = false;
			}
		}
	}

	/// <summary>
	/// Deactivates every cat and shows the current region again, so the cats on screen match the
	/// stored data.
	/// </summary>
	public void RefreshCats()
	{
		catController.DeactivateAllCats ();
		SetActiveRegion (PlayerData.ActualRegion);
	}
}
