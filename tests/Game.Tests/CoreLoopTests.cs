/*
 * Drives the game through a scripted player and the engine clock to check the core loop: capsules
 * landing and opening, cats merging, coins, regions, the laboratory panel, saving on pause, and
 * offline earnings. Each test body runs through Fresh.Run, so the game's statics start anew in
 * each run, and so do this class's statics such as the credits list. Tests that span a restart
 * pass one data folder to several runs. Most tests build a save in StartPlaying's setup before the
 * Game scene loads. They then tap and drag through Player, advance time with Engine, and read
 * results from PlayerData and the active popups.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

public class CoreLoopTests
{
    [Fact]
    public void CapsulesLandATapMakesACatAndTwoCatsOfALevelMerge() => Fresh.Run(() =>
    {
        // Two opened capsules each give a level-0 cat, counted both as scene objects and in the
        // saved resources.
        Player.StartPlaying(TypeTutorialScenario.RocketTap, TypeTutorialScenario.DragMerge);
        for (int i = 0; i < 2; i++) Player.OpenCapsule();
        Cat[] cats = Player.FindAll<Cat>();
        Assert.Equal(2, cats.Length);
        Assert.All(cats, c => Assert.Equal(0, c.GetId));
        Assert.Equal(2, PlayerData.PlayerResourcesData.GetCountCatsById(0));

        // Dropping one cat on the other turns the pair of id 0 into one cat of id 1. Opening id 1
        // for the first time brings up the NewCat popup.
        Player.Drag(cats[0], cats[1].transform.position);
        Player.WaitFor(() => PlayerData.PlayerResourcesData.GetCountCatsById(1) == 1, 3f, "the merge");
        Assert.Equal(0, PlayerData.PlayerResourcesData.GetCountCatsById(0));
        Player.WaitFor(() => GuiController.Instance.GetActivePopup<NewCatPopup>() != null, 3f, "the NewCat popup");
    });

    [Fact]
    public void ACatThatOpensTwoCatsAtOnceGoesOnOnceBothPopupsAreClosed() => Fresh.Run(() =>
    {
        // Kitty level 2 with only cat 0 opened, as after a restart of the universe: a capsule gives cat 2.
        StartPlaying(() => { for (int i = 0; i < 2; i++) PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.StartCatLevel).AddLevel(); });
        Player.OpenCapsule();
        // Two NewCat popups come one after the other, and each needs its own YesButton press.
        for (int i = 0; i < 2; i++) Press(Player.Shown<NewCatPopup>(), "YesButton");
        // Waiting until no coin objects remain means the single coin counted after the tap can
        // only come from the tap.
        Player.WaitFor(() => Popup<BasePopup>() == null && Player.FindAll<CoinObjectScript>().Length == 0, 5f, "the popups to close and the coins to be taken");
        Player.Tap(Player.Find<Cat>());
        Assert.Single(Player.FindAll<CoinObjectScript>());
    });

    [Fact]
    public void CapsulesLandEveryTenSecondsUntilSixteenThingsStandInRegionZero() => Fresh.Run(() =>
    {
        Player.StartPlaying(TypeTutorialScenario.RocketTap, TypeTutorialScenario.DragMerge);
        float start = Time.time;
        Player.WaitFor(() => Player.Landed().Length == 1, 12f, "the first capsule");
        // The first capsule is timed from the start of play, so one tenth of a second either way
        // decides the range.
        Assert.InRange(Time.time - start, 11f, 12f); // 10 s, then the fall and the landing
        Player.Tap(Player.Landed()[0]);
        Player.WaitFor(() => Player.Landed().Length == 1, 11f, "the second capsule");
        Assert.InRange(Time.time - start, 21f, 22f);
        Player.Tap(Player.Landed()[0]);

        // ThingsInRegion0 counts capsules and region-0 cats together. With the two cats from the
        // taps, fourteen more capsules make sixteen, which is also the capsule count checked
        // below.
        Player.WaitFor(() => ThingsInRegion0 == 16, 150f, "sixteen things in region 0");
        Assert.InRange(Time.time - start, 160f, 161f);
        // Twenty-five more seconds is over two intervals; with the field full, the count must stay
        // at fourteen.
        Engine.Run(25f);
        Assert.Equal(14, PlayerData.PlayerResourcesData.GetCountCapsules);
        Assert.True(Player.Find<CapsuleProgress>().transform.Find("fullTextImage").gameObject.activeSelf, "the capsule progress shows full");

        // Two cats merge into one: fifteen things. The NewCat popup holds the capsules; once it is
        // closed, the timer that stood still while the field was full runs its ten seconds.
        Cat[] cats = Player.FindAll<Cat>();
        Player.Drag(cats[0], cats[1].transform.position);
        Player.WaitFor(() => Popup<NewCatPopup>() != null, 3f, "the NewCat popup");
        Assert.Equal(15, ThingsInRegion0);
        // Twelve seconds with the popup up is longer than one interval, yet no capsule comes.
        Engine.Run(12f);
        Assert.Equal(15, ThingsInRegion0);
        Press(Popup<NewCatPopup>(), "YesButton");
        // Timing restarts at the press, so the next capsule is expected a full interval later, 9.5
        // to 10.5 s, not after whatever was left of an interval.
        start = Time.time;
        Player.WaitFor(() => ThingsInRegion0 == 16, 11f, "a capsule after the merge");
        Assert.InRange(Time.time - start, 9.5f, 10.5f);
    });

    [Fact]
    public void CatsDropCoinsOnTheirOwnAndWhenTappedAndCoinsPerSecondAccrueIntoTheMoneyPanel() => Fresh.Run(() =>
    {
        // One AddNewCatInRegion(0) opens cat 1 beside cat 0, and AddCat puts a cat of id 1 at the
        // origin.
        StartPlaying(() =>
        {
            PlayerData.PlayerProgressData.AddNewCatInRegion(0);
            AddCat(1, 0, 0f, 0f);
        });
        Assert.Equal("2.8", PanelText("coinsPerSecondInfoText"));

        // Credited records every coin credit from here on. Ten seconds give about ten income
        // credits of 2.8; the range of 9 to 11 allows for where the second boundaries fall.
        PlayerData.PlayerResourcesData.AddMoneyEvent += Credited;
        Engine.Run(10f);
        Assert.InRange(credits.Count(c => c == 2.8f), 9, 11);
        Assert.Contains(credits, c => c != 2.8f); // a coin the cat dropped on its own: 2, or 4 to 8
        Assert.Equal(GameHelper.FormatPrice(PlayerData.PlayerResourcesData.Coins, true), PanelText("nowCoinsInfoText"));

        Player.WaitFor(() => Player.FindAll<CoinObjectScript>().Length == 0, 3f, "the coins to be taken");
        // Counts the credits that are not income so far; one more afterwards proves the tapped
        // coin was credited.
        int dropped = credits.Count(c => c != 2.8f);
        Player.Tap(Player.Find<Cat>());
        Assert.Single(Player.FindAll<CoinObjectScript>());
        Player.WaitFor(() => credits.Count(c => c != 2.8f) > dropped, 1f, "the tapped coin");
        Assert.Equal(GameHelper.FormatPrice(PlayerData.PlayerResourcesData.Coins, true), PanelText("nowCoinsInfoText"));
    });

    [Fact]
    public void ACatOfRegionOneFliesOffWithTheNewPlanetPopupAndRegionsChangeByButtonScrollAndLock() => Fresh.Run(() =>
    {
        // Five more cats opened makes ids 0 to 5 open; the two cats of id 5 merge into cat 6,
        // which the assertions below show belongs to region 1.
        StartPlaying(() =>
        {
            for (int i = 0; i < 5; i++) PlayerData.PlayerProgressData.AddNewCatInRegion(0);
            AddCat(5, 0, -1f, 0f);
            AddCat(5, 0, 1f, 0f);
        });
        // One region opened: a swipe left is the locked region, whose popup scrolls back.
        Swipe(800f, 200f);
        NoToTheLockedRegion(0);

        Cat[] cats = Player.FindAll<Cat>();
        Player.Drag(cats[0], cats[1].transform.position);
        Player.WaitFor(() => Popup<NewCatPopup>() != null, 3f, "the NewCat popup");
        Assert.Equal(2, PlayerData.PlayerProgressData.GetCountOpenedRegions);
        Press(Popup<NewCatPopup>(), "YesButton");
        Player.WaitFor(() => Popup<NewPlanetOpenedPopup>() != null, 3f, "the NewPlanet popup");
        // The new cat leaves region 0 and nothing stays on its field; the view stays on region 0
        // until Yes.
        Assert.Empty(Player.FindAll<Cat>());
        Assert.Equal(0, PlayerData.ActualRegion);

        Press(Popup<NewPlanetOpenedPopup>(), "YesButton");
        Player.WaitFor(() => PlayerData.ActualRegion == 1 && CatAt(0f, -1f) != null, 3f, "region 1 with its cat landed");
        Engine.Step();
        Assert.Equal(6, Player.Find<Cat>().GetId);
        // A squared distance under 1e-4 means the cat stays within 0.01 units of (0, -1) after one
        // more frame.
        Assert.True((Player.Find<Cat>().transform.position - new Vector3(0f, -1f, 0f)).sqrMagnitude < 1e-4f, "the world moved with the page, under the camera");

        // Swiped right, the scroll goes back to region 0; the region button to region 1, and the scroll
        // with it: a swipe left from there is the locked region, whose popup scrolls back to region 1.
        Swipe(200f, 800f);
        InRegion(0);
        Assert.Empty(Player.FindAll<Cat>());
        Player.Tap(RegionBar().Find("RegionButton1").GetComponent<Button>());
        InRegion(1);
        Assert.Single(Player.FindAll<Cat>());
        Swipe(200f, 800f);
        InRegion(0);
        Swipe(800f, 200f);
        InRegion(1);
        Swipe(800f, 200f);
        NoToTheLockedRegion(1);
        Player.Tap(RegionBar().Find("RegionButton0").GetComponent<Button>());
        InRegion(0);
        Swipe(800f, 200f);
        InRegion(1);

        // RegionButton3 is for a region not yet opened. After a second the region is unchanged and
        // no popup is up, unlike the LockButton below.
        Player.Tap(RegionBar().Find("RegionButton3").GetComponent<Button>());
        Engine.Run(1f);
        Assert.Equal(1, PlayerData.ActualRegion);
        Assert.Empty(Player.FindAll<BasePopup>());
        Player.Tap(RegionBar().Find("LockButton").GetComponent<Button>());
        NoToTheLockedRegion(1);
    });

    /// <summary>Plays until the region is shown, the scroll at rest on its page and its cats landed.</summary>
    static void InRegion(int region)
    {
        // The region counts as at rest once _moveStarted is false and the region buttons accept
        // clicks. One more second then lets the page settle. Page n sits at minus n screen widths,
        // checked to one decimal place; region 1, for example, sits at -Screen.width.
        var scroll = Player.Find<HorizontalScrollSnap>();
        Player.WaitFor(() => PlayerData.ActualRegion == region && !scroll._moveStarted && Player.Find<MainGameWindow>().CanClickOnRegionButtons, 2f, "region " + region);
        Engine.Run(1f);
        Assert.Equal(-region * Screen.width, scroll.transform.GetChild(0).localPosition.x, 1);
    }

    /// <summary>The locked region's popup is up; its no brings the scroll back to the region.</summary>
    static void NoToTheLockedRegion(int region)
    {
        // Single fails the test unless exactly one popup whose name starts with LockRegionPopup is
        // up.
        BasePopup locked = Player.FindAll<BasePopup>().Single(p => p.name.StartsWith("LockRegionPopup"));
        Press(locked, "NoButton");
        // Unity's bool operator on an object turns false once the object is destroyed, so this
        // waits for the popup's removal.
        Player.WaitFor(() => !locked, 2f, "the locked region popup to close");
        InRegion(region);
    }

    [Fact]
    public void TheLaboratoryOpensAndClosesWithItsMarks() => Fresh.Run(() =>
    {
        // Five cats opened and seen in the wiki and the shop, 999 coins: nothing calls for attention.
        StartPlaying(() =>
        {
            // Four more cats opened makes cats 0 to 4. All five are marked shown in the wiki, and
            // cat 0 is marked seen.
            for (int i = 0; i < 4; i++) PlayerData.PlayerProgressData.AddNewCatInRegion(0);
            for (int i = 0; i < 5; i++) PlayerData.PlayerProgressData.SetCatAsShowedInWiki(i);
            PlayerData.PlayerProgressData.CatWasSeen(0);
            PlayerData.PlayerResourcesData.AddMoney(999, TypeMoney.Coin);
            foreach (var s in new[] { TypeTutorialScenario.ShowUnlock, TypeTutorialScenario.X2Enable, TypeTutorialScenario.CatShopEnable, TypeTutorialScenario.UpgradeShop })
                PlayerData.PlayerProgressData.SetTypeTutorialScenarioAsPass(s);
        });
        var window = Player.Find<MainGameWindow>();
        Transform panel = window.transform.Find("LabPanel"), labButton = window.transform.Find("LabButton");
        GameObject labMark = window.transform.Find("attentionOfLabaratoryButton").gameObject;
        Engine.Run(1.5f);
        Assert.False(labMark.activeSelf);

        // Opened, the panel slides in to x 0 and the lab button out to -700 within half a second,
        // and the panel takes raycasts.
        Player.Tap(labButton.GetComponent<Button>());
        Engine.Run(0.5f);
        Assert.Equal(0f, ((RectTransform)panel).anchoredPosition.x);
        Assert.Equal(-700f, ((RectTransform)labButton).anchoredPosition.x);
        Assert.True(panel.GetComponent<CanvasGroup>().blocksRaycasts);
        Assert.False(Mark(panel, "WikiButton", "attentionObject"));
        Assert.False(Mark(panel, "CatShopButton", "attentionObject"));
        Assert.True(Mark(panel, "CatShopButton", "Glowing"), "a cat to buy for coins");
        Assert.False(Mark(panel, "WikiButton", "Glowing") || Mark(panel, "HatShopButton", "Glowing"));
        Assert.False(Mark(panel, "UpgradeShop", "Glowing"));

        // A cat's first coin makes 1000, the price of the first capsule upgrade (opened with five cats).
        Player.OpenCapsule();
        // 999 coins plus the first coin reaches the 1000 the comment above names.
        Player.WaitFor(() => PlayerData.PlayerResourcesData.Coins >= 1000, 2f, "a coin");
        Engine.Run(1f);
        Assert.True(Mark(panel, "UpgradeShop", "Glowing"), "an upgrade to afford");
        Assert.True(labMark.activeSelf);

        // Closing reverses the slide and hides the big close button.
        Player.Tap(window.transform.Find("CloseLabBigButton").GetComponent<Button>());
        Engine.Run(0.5f);
        Assert.Equal(-700f, ((RectTransform)panel).anchoredPosition.x);
        Assert.False(window.transform.Find("CloseLabBigButton").gameObject.activeSelf);
        Assert.Equal(0f, ((RectTransform)labButton).anchoredPosition.x);
    });

    [Fact]
    public void PausingSavesAndSchedulesTheNotificationAndSixMinutesAwayBringCapsulesAndTheCollectPopup()
    {
        // Both runs share this folder, so the second run loads what the first saved on pause.
        string folder = Fresh.NewFolder();
        Fresh.Run(() =>
        {
            Player.StartPlaying(TypeTutorialScenario.RocketTap, TypeTutorialScenario.DragMerge);
            Player.OpenCapsule();
            Engine.Run(3f);
            // Pausing writes the "Data" pref. It is saved within two seconds of now, with the
            // current coins and the one cat.
            Engine.Pause(true);
            SaveData saved = SaveController.LoadPrefData<SaveData>("Data");
            Assert.InRange((DateTime.Now - saved.LastSave).TotalSeconds, 0, 2);
            Assert.Equal(PlayerData.PlayerResourcesData.Coins, saved.ResourcesData.Money);
            Assert.Single(saved.ResourcesData.Cats);
            LocalNotification.Notification notification = Assert.Single(LocalNotification.Scheduled);
            Assert.Equal(0, notification.Id);
            Assert.Equal(120, notification.DelaySeconds);

            // Resuming removes the scheduled notification by its id 0.
            Engine.Pause(false);
            Assert.Empty(LocalNotification.Scheduled);
            Assert.Contains(0, LocalNotification.Cancelled);
            Engine.Run(1f);
            Engine.Pause(true);
            // Away shifts the paused save six minutes into the past before the game quits.
            Away(6 * 60);
            Engine.Quit();
        }, folder);
        Fresh.Run(() =>
        {
            Player.StartUntil("Game");
            Player.WaitFor(() => Popup<StartCollectPopup>() != null, 2f, "the collect popup");
            // One cat and fifteen capsules make sixteen things, the most region 0 holds.
            Assert.Equal(15, PlayerData.PlayerResourcesData.GetCountCapsules);
            Assert.Equal(15, Player.FindAll<Capsule>().Length);
            // Six minutes is 360 s at one coin a second; the extra six allow for seconds spent
            // between the runs.
            Assert.InRange(double.Parse(Popup<StartCollectPopup>().transform.Find("Window/Coins").GetComponent<Text>().text, CultureInfo.InvariantCulture), 360, 366);

            PlayerData.PlayerResourcesData.AddMoneyEvent += Credited;
            Press(Popup<StartCollectPopup>(), "YesButton");
            Assert.Contains(credits, c => c >= 360 && c <= 366); // a few seconds more pass between the runs
            Player.WaitFor(() => Popup<StartCollectPopup>() == null, 2f, "the popup to close");
        }, folder);
    }

    // Rules

    [Fact]
    public void OfflineCoinsArePerSecondTimesSecondsCappedByTheKittyBankAndDoubledByTheDoubleCoinsTimer()
    {
        // Four runs share this folder, each starting from the save the one before left.
        string folder = Fresh.NewFolder();
        Fresh.Run(() =>
        {
            // Past the tutorial's shop steps, which the coins would start (and a running scenario keeps
            // a pause from saving).
            StartPlaying(() =>
            {
                foreach (var s in new[] { TypeTutorialScenario.ShowUnlock, TypeTutorialScenario.X2Enable, TypeTutorialScenario.CatShopEnable })
                    PlayerData.PlayerProgressData.SetTypeTutorialScenarioAsPass(s);
            });
            Player.OpenCapsule();
            Engine.Pause(true);
            Away(2 * 60);
            Engine.Quit();
        }, folder);
        Fresh.Run(() =>
        {
            // Two minutes: 120 s at 1 coin a second, no popup; twelve capsules.
            double added = Return();
            Assert.Null(Popup<StartCollectPopup>());
            // 120 s at one coin a second is 120. Up to six more seconds pass between the runs.
            Assert.InRange(added, 120, 126);
            Assert.Equal(12, PlayerData.PlayerResourcesData.GetCountCapsules);
            Engine.Pause(true);
            Away(3 * 3600);
            Engine.Quit();
        }, folder);
        Fresh.Run(() =>
        {
            // Three hours: the kitty bank holds two hours.
            Assert.Equal(0, Return());
            PlayerData.PlayerResourcesData.AddMoneyEvent += Credited;
            Press(Popup<StartCollectPopup>(), "YesButton");
            Assert.Contains(7200.0, credits);
            Player.WaitFor(() => Popup<StartCollectPopup>() == null, 2f, "the popup to close");

            // A two-hour DoubleCoinsTimer, with the rate recalculated, raises coins per second
            // from 1 to 2 before the save.
            TimeController.Instance.CreateTimer<TimerObject>(TypeTimer.DoubleCoinsTimer, 2 * 3600);
            GameController.Instance.ReCalculateCPS();
            Assert.Equal(2f, PlayerData.PlayerResourcesData.CoinsPerSecond);
            Engine.Pause(true);
            Away(3 * 60);
            Engine.Quit();
        }, folder);
        Fresh.Run(() =>
        {
            // Three minutes under the double coins timer: the coins per second doubled.
            double added = Return();
            Assert.Equal(2f, PlayerData.PlayerResourcesData.CoinsPerSecond);
            // The expected coins are the doubled rate times the seconds, doubled again: 2 × 180 ×
            // 2 = 720, up to 2 × 186 × 2 = 744 with six extra seconds.
            Assert.InRange(added, 180 * 2 * 2, 186 * 2 * 2);
            TimerObject timer = TimeController.Instance.GetTimer(TypeTimer.DoubleCoinsTimer);
            double left = TimeController.Instance.GetTimeLeft(timer, TimeController.Instance.GetCurrentTime()).TotalSeconds;
            // The two-hour timer has lost the 180 s away plus the few seconds spent in play, so
            // between 7012 and 7021 s remain.
            Assert.InRange(left, 7200 - 188, 7200 - 179);
        }, folder);
    }

    [Fact]
    public void ACatMergesWithTheNearestCatOfItsLevelWithinReach() => Fresh.Run(() =>
    {
        // Level-0 cats stand at (0,0), (1.5,0), (-1,0) and (0,-2.5), and a level-1 cat at (0.3,0).
        StartPlaying(() =>
        {
            PlayerData.PlayerProgressData.AddNewCatInRegion(0);
            AddCat(0, 0, 0f, 0f);
            AddCat(0, 0, 1.5f, 0f);
            AddCat(0, 0, -1f, 0f);
            AddCat(1, 0, 0.3f, 0f);
            AddCat(0, 0, 0f, -2.5f);
        });
        // The tapped cat at (0,0) pairs with (-1,0), at distance 1, over (1.5,0), at 1.5. The
        // nearer cat at (0.3,0) is skipped for its level. The cat of id 1 appears at the midpoint,
        // (-0.5,0).
        Player.Tap(CatAt(0f, 0f));
        Player.WaitFor(() => Player.FindAll<Cat>().Length == 4 && CatAt(-0.5f, 0f) != null, 2f, "the merge with the nearest cat");
        Assert.Equal(2, PlayerData.PlayerResourcesData.GetCountCatsById(0));
        Assert.NotNull(CatAt(1.5f, 0f));
        Assert.NotNull(CatAt(0.3f, 0f));
        Assert.Equal(1, CatAt(-0.5f, 0f).GetId);

        // The nearest level-0 cat left is (1.5,0), about 2.9 units away, so the tap merges
        // nothing.
        Player.Tap(CatAt(0f, -2.5f));
        Engine.Run(1f);
        Assert.Equal(2, PlayerData.PlayerResourcesData.GetCountCatsById(0));

        // Dropped onto (1.5,0), the pair merges, adding a third cat of id 1 to those at (0.3,0)
        // and (-0.5,0).
        Player.Drag(CatAt(0f, -2.5f), new Vector3(1.5f, 0f, 0f));
        Player.WaitFor(() => PlayerData.PlayerResourcesData.GetCountCatsById(1) == 3, 2f, "the merge of the dragged cat");
        Assert.Equal(0, PlayerData.PlayerResourcesData.GetCountCatsById(0));
    });

    [Fact]
    public void MergingIntoTheLastCatMakesItOnceThenRaisesItsLevel() => Fresh.Run(() =>
    {
        StartPlaying(() =>
        {
            // Six cats are opened in each of regions 0 to 3, one fewer in region 0 where cat 0 is
            // already open, so ids 0 to 23 are open.
            for (int region = 0; region < 4; region++)
                for (int i = region == 0 ? 1 : 0; i < 6; i++) PlayerData.PlayerProgressData.AddNewCatInRegion(region);
            AddCat(23, 3, -1.5f, 1f);
            AddCat(23, 3, -1.5f, 0.5f);
            AddCat(23, 3, 1.5f, -1f);
            AddCat(23, 3, 1.5f, -1.5f);
        });
        Player.Tap(RegionBar().Find("RegionButton3").GetComponent<Button>());
        Player.WaitFor(() => Player.FindAll<Cat>().Length == 4, 2f, "region 3");

        // The first pair of id 23 makes cat 24, the first cat of region 4.
        Player.Tap(CatAt(-1.5f, 1f));
        Player.WaitFor(() => Popup<NewCatPopup>() != null, 3f, "the NewCat popup of the last cat");
        Assert.Equal(1, PlayerData.PlayerResourcesData.GetCountCatsById(24));
        Assert.Equal(1, PlayerData.PlayerProgressData.GetCountOpenedCatsInRegion(4));
        Press(Popup<NewCatPopup>(), "YesButton");
        Player.WaitFor(() => Popup<NewPlanetOpenedPopup>() != null, 3f, "the NewPlanet popup");
        Press(Popup<NewPlanetOpenedPopup>(), "NoButton");

        Cat[] pair = Player.FindAll<Cat>().Where(c => c.GetId == 23).ToArray();
        // The second pair adds no cat 24: the count of id 24 stays 1 while region 4's opened
        // count, the last cat's level, goes to 2.
        Player.Drag(pair[0], pair[1].transform.position);
        Player.WaitFor(() => PlayerData.PlayerProgressData.GetCountOpenedCatsInRegion(4) == 2, 3f, "the last cat's level");
        Assert.Equal(1, PlayerData.PlayerResourcesData.GetCountCatsById(24));
        Assert.Equal(0, PlayerData.PlayerResourcesData.GetCountCatsById(23));
        Player.WaitFor(() => PlayerData.PlayerResourcesData.CoinsPerSecond == 2 * 53900000000f, 2f, "the last cat's coins per second, twice");

        Player.WaitFor(() => Popup<BasePopup>() == null && Player.FindAll<Cat>().Length == 0, 3f, "the popups to close");
        Player.Tap(RegionBar().Find("RegionButton4").GetComponent<Button>());
        // The landing test compares the cat's x with the centre of the life zone exactly.
        Player.WaitFor(() => PlayerData.ActualRegion == 4 && Player.FindAll<Cat>().Length == 1 && Player.Find<Cat>().GetPosition.x == CatsLifeZone.GetCenterOfZone.x, 3f, "region 4 and the last cat landed");
        Engine.Step();
        // It walks up and down the middle, shows its level and cannot be dragged.
        Cat last = Player.Find<Cat>();
        Assert.Equal(CatsLifeZone.GetCenterOfZone.x, last.GetPosition.x);
        Assert.Equal("2", last.GetComponentInChildren<TextMesh>().text);
        // Dragging the last cat leaves its x at the centre.
        Player.Drag(last, new Vector3(1f, 1f, 0f));
        Assert.Equal(CatsLifeZone.GetCenterOfZone.x, last.GetPosition.x);
    });

    [Fact]
    public void AMergeGivesAHigherCatByChanceOnlyWhenThatCatIsOpened() => Fresh.Run(() =>
    {
        StartPlaying(() =>
        {
            PlayerData.PlayerProgressData.AddNewCatInRegion(0);
            // Five levels of ChanceToGetHigherCatLevel give the 25% chance named below.
            for (int i = 0; i < 5; i++) PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.ChanceToGetHigherCatLevel).AddLevel();
        });
        // Cats 0 and 1 opened: a 25% chance, but cat 2 is not opened.
        for (int i = 0; i < 20; i++) Assert.False(MergeZeros());
        Cat[] ones = Player.FindAll<Cat>().Where(c => c.GetId == 1).ToArray();
        Player.Drag(ones[0], ones[1].transform.position);
        Player.WaitFor(() => Popup<NewCatPopup>() != null, 3f, "cat 2 opened");
        Press(Popup<NewCatPopup>(), "YesButton");

        // Now merges give cat 1 or, by chance, cat 2: both come within 200 merges (a miss has odds of 1e-25).
        bool one = false, two = false;
        // The loop ends as soon as both outcomes have been seen.
        for (int i = 0; i < 200 && !(one && two); i++)
        {
            if (MergeZeros()) two = true;
            else one = true;
        }
        Assert.True(one && two, "a merge gave cat 1 and a merge gave cat 2");
    });

    // Helpers

    static readonly List<double> credits = new List<double>();

    /// <summary>
    /// Handler for AddMoneyEvent; records coin amounts only, in the order they are credited.
    /// </summary>
    static void Credited(double count, TypeMoney money)
    {
        if (money == TypeMoney.Coin) credits.Add(count);
    }

    /// <summary>
    /// Capsules plus region-0 cats; for example 14 capsules and 2 cats give 16.
    /// </summary>
    static int ThingsInRegion0 => PlayerData.PlayerResourcesData.GetCountCapsules + PlayerData.PlayerResourcesData.GetCountCatsByRegion(0);

    static T Popup<T>() where T : BasePopup => GuiController.Instance.GetActivePopup<T>();

    /// <summary>
    /// Lets 0.7 s of play pass before tapping the named button under the popup's Window child.
    /// </summary>
    static void Press(BasePopup popup, string button)
    {
        Engine.Run(0.7f);
        Player.Tap(popup.transform.Find("Window").Find(button).GetComponent<Button>());
    }

    static string PanelText(string field) => Player.Find<MoneyInformationPanel>().transform.Find(field).GetComponent<Text>().text;

    static Transform RegionBar() => Player.Find<RegionButtonsController>().transform;

    static bool Mark(Transform panel, string button, string mark) => panel.Find(button).Find(mark).gameObject.activeSelf;

    /// <summary>
    /// Takes the first cat within 0.1 units of the point (0.01 squared), or null if none.
    /// </summary>
    static Cat CatAt(float x, float y) => Player.FindAll<Cat>().FirstOrDefault(c => (c.GetPosition - new Vector2(x, y)).sqrMagnitude < 0.01f);

    /// <summary>
    /// Writes the cat straight into the saved resources; it is used in StartPlaying setups before
    /// the Game scene builds the field.
    /// </summary>
    static void AddCat(int id, int region, float x, float y) =>
        PlayerData.PlayerResourcesData.AddNewCat(new CatItem { Id = id, IdRegion = region, Position = (MyVector3)new Vector3(x, y, 0f) });

    /// <summary>A new player who has passed RocketTap and DragMerge, whose save the setup fills
    /// before the Game scene.</summary>
    static void StartPlaying(Action setup)
    {
        // Stopping at Comics lets the setup fill the save before Game loads. The two tutorial
        // steps are marked passed after the setup, and the comics are tapped until the scene
        // changes.
        Player.StartUntil("Comics");
        setup();
        PlayerData.PlayerProgressData.SetTypeTutorialScenarioAsPass(TypeTutorialScenario.RocketTap);
        PlayerData.PlayerProgressData.SetTypeTutorialScenarioAsPass(TypeTutorialScenario.DragMerge);
        var comics = Player.Find<ComicsController>();
        while (Player.Scene == "Comics") Player.Tap(comics);
        Player.WaitFor(() => Player.Scene == "Game", 10f, "the Game scene");
        Engine.Step();
    }

    /// <summary>
    /// Sends begin-drag, drag and end-drag at y 960 to the scroll, then runs one frame; from 800 to
    /// 200 moves one page left.
    /// </summary>
    static void Swipe(float fromX, float toX)
    {
        var scroll = Player.Find<HorizontalScrollSnap>();
        ExecuteEvents.Execute(scroll.gameObject, new PointerEventData(EventSystem.current) { position = new Vector2(fromX, 960f) }, ExecuteEvents.beginDragHandler);
        ExecuteEvents.Execute(scroll.gameObject, new PointerEventData(EventSystem.current) { position = new Vector2(toX, 960f) }, ExecuteEvents.dragHandler);
        ExecuteEvents.Execute(scroll.gameObject, new PointerEventData(EventSystem.current) { position = new Vector2(toX, 960f) }, ExecuteEvents.endDragHandler);
        Engine.Step();
    }

    /// <summary>Makes the saved game seem saved the given seconds ago: the save time, the timers'
    /// clock at the save and the timers themselves move back, as the game reads them.</summary>
    internal static void Away(int seconds)
    {
        // Loads the saved game, moves its save time, the timers' clock and each timer's start and
        // end back by the given seconds, and writes it back; callers pause first so the save
        // exists.
        SaveData save = SaveController.LoadPrefData<SaveData>("Data");
        save.LastSave = save.LastSave.AddSeconds(-seconds);
        save.TimersData.SaveTime -= seconds;
        foreach (TimerObject timer in save.TimersData.Timers)
        {
            timer.TimeStart -= seconds;
            timer.TimeEnd -= seconds;
        }
        SaveController.SavePrefData("Data", save);
    }

    /// <summary>Starts the game again and answers the coins added on the way into the Game scene.</summary>
    static double Return()
    {
        // Coins are read while still in Loading, so the difference is whatever the way into Game
        // credited.
        Player.StartUntil("Loading");
        double coins = PlayerData.PlayerResourcesData.Coins;
        Player.WaitFor(() => Player.Scene == "Game", 10f, "the Game scene");
        Engine.Step();
        return PlayerData.PlayerResourcesData.Coins - coins;
    }

    /// <summary>Merges a pair of new level-0 cats; answers whether it gave cat 2 (else cat 1).</summary>
    static bool MergeZeros()
    {
        // Two new level-0 cats 0.5 apart are merged by a drag; the result is told apart by whether
        // the count of cat 2 rose, and otherwise cat 1's count must have risen by exactly one.
        int ones = PlayerData.PlayerResourcesData.GetCountCatsById(1), twos = PlayerData.PlayerResourcesData.GetCountCatsById(2);
        GameController.Instance.CreateCat(0, new Vector3(0f, -2f, 0f), false);
        GameController.Instance.CreateCat(0, new Vector3(0.5f, -2f, 0f), false);
        Player.Drag(CatAt(0f, -2f), new Vector3(0.5f, -2f, 0f));
        Player.WaitFor(() => PlayerData.PlayerResourcesData.GetCountCatsById(0) == 0, 2f, "the merge");
        if (PlayerData.PlayerResourcesData.GetCountCatsById(2) > twos) return true;
        Assert.Equal(ones + 1, PlayerData.PlayerResourcesData.GetCountCatsById(1));
        return false;
    }
}
