/*
 * Drives the tutorial through TutorialController and the game's own buttons, checking which
 * scenario is active, where its pointer stands and what each step unlocks. Helpers read the active
 * and passed scenarios, locate the Pointer image, turn targets into screen points and wait on
 * them. The long test plays every scenario in order and, in a second run on the same folder,
 * checks that the unlocks remain; the others check that scenarios start strictly in turn and that
 * the normal game needs RocketTap and DragMerge passed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class TutorialTests
{
    static TypeTutorialScenario Active => TutorialController.Instance.GetActiveTypeTutorialScenario;

    static bool Passed(TypeTutorialScenario scenario) => PlayerData.PlayerProgressData.IsTypeTutorialScenarioPassed(scenario);

    /// <summary>
    /// Looks among the controller's children with inactive ones included, so the pointer is found
    /// while hidden too; First throws if no image is named Pointer.
    /// </summary>
    static RectTransform Pointer => (RectTransform)TutorialController.Instance.GetComponentsInChildren<Image>(true).First(x => x.name == "Pointer").transform;

    static void WaitForActive(TypeTutorialScenario scenario) => Player.WaitFor(() => Active == scenario, 5f, scenario + " to start");

    /// <summary>
    /// A target under a Canvas is taken at its transform position; any other, such as a cat or
    /// capsule, is projected to the screen through Camera.main.
    /// </summary>
    static Vector2 OnScreen(Component thing) =>
        thing.GetComponentInParent<Canvas>() != null ? thing.transform.position : Camera.main.WorldToScreenPoint(thing.transform.position);

    /// <summary>Waits until the pointer stands at the thing, or slides between it and the other.</summary>
    static void WaitForPointerAt(Component thing, Component other = null)
    {
        // |p-a| + |p-b| - |a-b| is zero only for points on the segment from a to b and grows as p
        // leaves it; with no other, b equals a and the test becomes 2|p-a| < 5, within 2.5 units
        // of the target. The pointer must also be active.
        Player.WaitFor(() =>
        {
            Vector2 p = Pointer.position, a = OnScreen(thing), b = other != null ? OnScreen(other) : a;
            return Pointer.gameObject.activeSelf && (p - a).magnitude + (p - b).magnitude - (a - b).magnitude < 5f;
        }, 5f, "the pointer at " + thing.name);
    }

    static void ClosePopups()
    {
        // Dismisses each shown popup with its NoButton; the wait ends when none is left or the
        // next one is interactable, so the loop never presses a popup that cannot yet take input.
        while (GuiController.Instance.AnyPopupShowing())
        {
            Player.Press(Player.Shown<BasePopup>(), "NoButton");
            Player.WaitFor(() => GuiController.Instance.GetActivePopup<BasePopup>() == null || GuiController.Instance.GetActivePopup<BasePopup>().GetComponent<CanvasGroup>().interactable, 3f, "the popup to close");
        }
    }

    /// <summary>
    /// Includes inactive buttons so a locked button can be checked as off; First throws if the main
    /// window has no button of that name.
    /// </summary>
    static Button Find(string name) => GuiController.Instance.MainGameWindow.GetComponentsInChildren<Button>(true).First(x => x.name == name);

    /// <summary>
    /// The first capsule Player.Landed reports, or null while none has landed.
    /// </summary>
    static Capsule LandedCapsule() => Player.Landed().FirstOrDefault();

    static bool IsCapsuleTimerPaused => TimeController.Instance.GetTimer(TypeTimer.CreateCapsuleTimer).IsPause;

    [Fact]
    public void ANewPlayerIsLedThroughEveryScenarioAndKeepsWhatTheyUnlock()
    {
        string folder = Fresh.NewFolder();
        Fresh.Run(() =>
        {
            Player.StartPlaying();
            // A new player cannot start the normal game, and the region buttons stay fully
            // transparent until DragMerge is passed.
            Assert.False(TutorialController.Instance.CanStartNormalGame());
            Assert.Equal(0f, GuiController.Instance.MainGameWindow.GetRegionButtonsController().GetComponent<CanvasGroup>().alpha);

            // RocketTap: only the field can be touched; the pointer shows the first capsule to land; opening it ends the step.
            WaitForActive(TypeTutorialScenario.RocketTap);
            Assert.True(Player.MainCanvasBlocked);
            Player.WaitFor(() => LandedCapsule() != null, 15f, "the first capsule");
            WaitForPointerAt(LandedCapsule());
            Player.Tap(LandedCapsule());
            Assert.True(Passed(TypeTutorialScenario.RocketTap));

            // DragMerge: the pointer shows the next capsule, then drags one cat of the pair onto the other.
            WaitForActive(TypeTutorialScenario.DragMerge);
            Assert.True(Player.MainCanvasBlocked);
            Player.WaitFor(() => LandedCapsule() != null, 15f, "the next capsule");
            WaitForPointerAt(LandedCapsule());
            Player.Tap(LandedCapsule());
            Cat[] cats = Player.FindAll<Cat>();
            Assert.Equal(2, cats.Length);
            // With two targets the pointer is accepted anywhere along its slide from the first cat
            // to the second.
            WaitForPointerAt(cats[0], cats[1]);
            Player.Drag(cats[0], cats[1].transform.position);
            Player.WaitFor(() => Passed(TypeTutorialScenario.DragMerge), 3f, "the merge");
            // Passing DragMerge shows the region buttons at full alpha; the NewCatPopup must be
            // dismissed before the capsule timer runs again and the main canvas is freed.
            Assert.Equal(1f, GuiController.Instance.MainGameWindow.GetRegionButtonsController().GetComponent<CanvasGroup>().alpha);
            Player.Press(Player.Shown<NewCatPopup>(), "YesButton");
            Player.WaitFor(() => !IsCapsuleTimerPaused && !Player.MainCanvasBlocked, 3f, "the game to go on");
            Assert.False(TutorialController.Instance.IsTutorialActive());

            // ShowUnlock: once a cat is affordable the lab opens on the unlocked cat shop and wiki buttons.
            Assert.False(Find("CatShopButton").gameObject.activeSelf);
            // The added coins make a cat affordable, which starts ShowUnlock; the wiki button is
            // active by then.
            PlayerData.PlayerResourcesData.AddMoney(1000, TypeMoney.Coin);
            WaitForActive(TypeTutorialScenario.ShowUnlock);
            Assert.True(Find("WikiButton").gameObject.activeSelf);
            WaitForPointerAt(Find("CatShopButton"));
            Player.Tap(Find("CatShopButton"));
            Player.Shown<CatShopPopup>();
            Player.WaitFor(() => Passed(TypeTutorialScenario.ShowUnlock), 3f, "ShowUnlock to end");
            ClosePopups();

            // X2Enable: the double coins button comes on screen; the step ends when its popup closes.
            WaitForActive(TypeTutorialScenario.X2Enable);
            var doubleCoins = (RectTransform)Player.Find<DoubleCoinsInfoTimer>().transform;
            // -400 is the double coins button's on-screen x; 400, checked in the next test, is
            // where it sits before X2Enable.
            Player.WaitFor(() => doubleCoins.anchoredPosition.x == -400f, 3f, "the double coins button on screen");
            WaitForPointerAt(doubleCoins);
            Player.Tap(doubleCoins.GetComponent<Button>());
            var x2 = Player.Shown<DoubleCoinsForAdsPopup>();
            WaitForPointerAt(x2.GetUseAdsButton().transform);
            // Pressing No, without watching the ad, is enough to end X2Enable.
            Player.Press(x2, "NoButton");
            Player.WaitFor(() => Passed(TypeTutorialScenario.X2Enable), 3f, "X2Enable to end");

            // CatShopEnable: the cat shop button, then the first element's coin button; the upgrade button unlocks.
            WaitForActive(TypeTutorialScenario.CatShopEnable);
            Assert.False(Find("UpgradeShop").gameObject.activeSelf);
            WaitForPointerAt(Find("CatShopButton"));
            Player.Tap(Find("CatShopButton"));
            var shop = Player.Shown<CatShopPopup>();
            WaitForPointerAt(shop.GetBuyForCoinsButtonInTheFirstElement().transform);
            Player.Tap(shop.GetBuyForCoinsButtonInTheFirstElement().GetComponent<Button>());
            Player.WaitFor(() => Passed(TypeTutorialScenario.CatShopEnable), 3f, "CatShopEnable to end");
            Assert.True(Find("UpgradeShop").gameObject.activeSelf);
            ClosePopups();

            // UpgradeShop: with an opened improvement affordable, the upgrade button, then the first element's buy button.
            PlayerData.PlayerProgressData.SetUpgradeShopElementOpened(TypeImprovement.CreatingCapsuleTime);
            PlayerData.PlayerResourcesData.AddMoney(100000, TypeMoney.Coin);
            WaitForActive(TypeTutorialScenario.UpgradeShop);
            WaitForPointerAt(Find("UpgradeShop"));
            Player.Tap(Find("UpgradeShop"));
            var upgrades = Player.Shown<UpgradeShopPopup>();
            WaitForPointerAt(upgrades.GetBuyForCoinsButtonInTheFirstElement().transform);
            Player.Tap(upgrades.GetBuyForCoinsButtonInTheFirstElement().GetComponent<Button>());
            Player.WaitFor(() => Passed(TypeTutorialScenario.UpgradeShop), 3f, "UpgradeShop to end");
            ClosePopups();

            // EnableMagnet: once the UFO magnet has a level, its progress is shown, then the periodic magnet may run.
            PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.UseMagnetTime).AddLevel();
            WaitForActive(TypeTutorialScenario.EnableMagnet);
            WaitForPointerAt(GuiController.Instance.MainGameWindow.GetMagnetProgress);
            Assert.Equal(1f, GuiController.Instance.MainGameWindow.GetMagnetProgress.GetComponent<CanvasGroup>().alpha);
            Player.WaitFor(() => Passed(TypeTutorialScenario.EnableMagnet), 5f, "EnableMagnet to end");

            // TravelBetweenRegion: a swipe to the left over the field takes the player to the second region.
            PlayerData.PlayerProgressData.AddNewCatInRegion(1);
            WaitForActive(TypeTutorialScenario.TravelBetweenRegion);
            var swipe = Player.Find<TutorialSwipeScript>();
            WaitForPointerAt(GuiController.Instance.MainGameWindow.GetTheSecondRegionButton().transform);
            // The swipe is sent straight to TutorialSwipeScript's object as begin, drag and end
            // events, with a drag delta of (-50, 5), mostly to the left.
            ExecuteEvents.Execute(swipe.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.beginDragHandler);
            ExecuteEvents.Execute(swipe.gameObject, new PointerEventData(EventSystem.current) { delta = new Vector2(-50f, 5f) }, ExecuteEvents.dragHandler);
            ExecuteEvents.Execute(swipe.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.endDragHandler);
            Player.WaitFor(() => Passed(TypeTutorialScenario.TravelBetweenRegion), 3f, "the travel to end");
            Assert.Equal(1, PlayerData.ActualRegion);
            // Unity's == reports a destroyed object as null, so this checks that the swipe object
            // was removed after the travel.
            Assert.True(swipe == null);

            // RateUs follows at once; closing it ends the tutorial and frees the main canvas.
            var rateUs = Player.Shown<BasePopup>();
            Assert.Equal(TypeTutorialScenario.RateUs, Active);
            Player.Press(rateUs, "NoButton");
            Player.WaitFor(() => TutorialController.Instance.IsTutorialPass(), 3f, "the tutorial to end");
            Assert.False(Player.MainCanvasBlocked);
            Engine.Quit();
        }, folder);

        Fresh.Run(() =>
        {
            // The second run reuses the folder; one step after the game scene loads, no tutorial
            // is active and the unlocks from the first run are still in place.
            Player.StartUntil("Game");
            Engine.Step();
            Assert.False(TutorialController.Instance.IsTutorialActive());
            Assert.Equal(1f, GuiController.Instance.MainGameWindow.GetRegionButtonsController().GetComponent<CanvasGroup>().alpha);
            Assert.True(new[] { "WikiButton", "CatShopButton", "UpgradeShop" }.All(x => Find(x).gameObject.activeSelf));
            Assert.Equal(-400f, ((RectTransform)Player.Find<DoubleCoinsInfoTimer>().transform).anchoredPosition.x);
        }, folder);
    }

    [Fact]
    public void OnlyTheFirstScenarioNotPassedMayStartAndOnlyWhenItCan() => Fresh.Run(() =>
    {
        // X2Enable could start at once, but ShowUnlock comes first and waits for an affordable cat.
        Player.StartPlaying(TypeTutorialScenario.RocketTap, TypeTutorialScenario.DragMerge, TypeTutorialScenario.CatShopEnable,
            TypeTutorialScenario.UpgradeShop, TypeTutorialScenario.EnableMagnet, TypeTutorialScenario.TravelBetweenRegion, TypeTutorialScenario.RateUs);
        // In three seconds with nothing affordable no scenario starts, the double coins button
        // stays off screen at x 400 and the cat shop button stays off.
        Engine.Run(3f);
        Assert.False(TutorialController.Instance.IsTutorialActive());
        Assert.Equal(TypeTutorialScenario.None, Active);
        Assert.Equal(400f, ((RectTransform)Player.Find<DoubleCoinsInfoTimer>().transform).anchoredPosition.x);
        Assert.False(Find("CatShopButton").gameObject.activeSelf);

        // 559 added coins are not enough for ShowUnlock to start; two more are.
        PlayerData.PlayerResourcesData.AddMoney(559, TypeMoney.Coin);
        Engine.Run(1f);
        Assert.False(TutorialController.Instance.IsTutorialActive());
        PlayerData.PlayerResourcesData.AddMoney(2, TypeMoney.Coin);
        WaitForActive(TypeTutorialScenario.ShowUnlock);

        // A scenario whose conditions hold later is still not started before its turn.
        Player.Tap(Find("WikiButton"));
        Player.WaitFor(() => Passed(TypeTutorialScenario.ShowUnlock), 3f, "ShowUnlock to end on the wiki");
        Assert.False(TutorialController.Instance.IsTutorialPass());
        ClosePopups();
        WaitForActive(TypeTutorialScenario.X2Enable);
    });

    /// <summary>
    /// Scenarios are marked passed directly, without being played: DragMerge alone, or with
    /// ShowUnlock, is not enough, while RocketTap with DragMerge is.
    /// </summary>
    [Fact]
    public void TheNormalGameStartsOnlyWithRocketTapAndDragMergePassed() => Fresh.Run(() =>
    {
        Player.StartPlaying();
        WaitForActive(TypeTutorialScenario.RocketTap);
        var progress = PlayerData.PlayerProgressData;
        Assert.False(TutorialController.Instance.CanStartNormalGame());
        progress.SetTypeTutorialScenarioAsPass(TypeTutorialScenario.DragMerge);
        Assert.False(TutorialController.Instance.CanStartNormalGame());
        progress.SetTypeTutorialScenarioAsPass(TypeTutorialScenario.ShowUnlock);
        Assert.False(TutorialController.Instance.CanStartNormalGame());
        progress.SetTypeTutorialScenarioAsPass(TypeTutorialScenario.RocketTap);
        Assert.True(TutorialController.Instance.CanStartNormalGame());
    });
}
