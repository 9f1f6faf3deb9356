// The diamond store, the ad rewards (free diamond, double coins, x2 collect, a cat for an ad), the remote
// settings and the offer purchase, played through the game's own buttons.
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Reflection;
using Dordevel;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreTests
{
    /// <summary>
    /// Waits up to three seconds until no popup of type T is active and the popup count is zero, so
    /// the next step never runs while any popup, not only T, is still open.
    /// </summary>
    static void Gone<T>() where T : BasePopup =>
        Player.WaitFor(() => GuiController.Instance.GetActivePopup<T>() == null && BasePopup.GetCountPopups == 0, 3f, typeof(T).Name + " to close");

    /// <summary>
    /// Picks the first store element whose keyOfGoods key equals the given product key; First
    /// throws if the store shows no such element, which fails the test.
    /// </summary>
    static StoreElem Elem(StoreDiamondPopup store, string key) =>
        store.GetComponentsInChildren<StoreElem>().First(e => ((StoreGoodsKey)e.Get("keyOfGoods")).Key == key);

    /// <summary>
    /// Opens the diamond store through the DiamondsButton on screen, as a player would, and answers
    /// the popup once Player.Shown finds it.
    /// </summary>
    static StoreDiamondPopup OpenStore()
    {
        Player.Tap(GameObject.Find("DiamondsButton").GetComponent<Button>());
        return Player.Shown<StoreDiamondPopup>();
    }

    /// <summary>
    /// Product key of the smallest diamond pack, listed at 60 diamonds by default and used by the
    /// purchase and remote table tests.
    /// </summary>
    const string Pack1 = "com.selrarel.spacecats.crystall1pack";

    /// <summary>A first session past the tutorial: two cats from capsules merged into a new one, saved.</summary>
    static void FirstSession()
    {
        Player.StartPlaying(Player.WholeTutorial);
        for (int i = 0; i < 2; i++) Player.OpenCapsule();
        Cat[] cats = Player.FindAll<Cat>();
        // The merge is confirmed through the opened cats count reaching 2, not through the cats
        // left on the field.
        Player.Drag(cats[0], cats[1].transform.position);
        Player.WaitFor(() => PlayerData.PlayerProgressData.GetCountOpenedCats() == 2, 3f, "the merge");
        // Saves before quitting so that a later run on the same folder starts from this progress.
        PlayerData.Save();
        Engine.Quit();
    }

    /// <summary>The next session, with the ad plugin started and a rewarded video loaded.</summary>
    static void NextSession()
    {
        Player.StartUntil("Game");
        // Waits up to five seconds for the ad plugin to report a loaded rewarded video and for
        // every start popup to be gone, so a press on an ad button has a video to play and no
        // popup in its way.
        Player.WaitFor(() => DordevelLocator.getPlugin().IsRewardedVideoLoaded && BasePopup.GetCountPopups == 0, 5f, "a rewarded video");
    }

    [Fact]
    public void StoreListsThePacksAndAPurchaseEndsUnpaid() => Fresh.Run(() =>
    {
        Player.StartPlaying(Player.WholeTutorial);
        ulong diamonds = PlayerData.PlayerResourcesData.Diamonds;
        var store = OpenStore();
        var elems = store.GetComponentsInChildren<StoreElem>();
        // Six elements; the first five are checked in order for their diamond counts, 60 up to
        // 3500, and for an active buy button.
        Assert.Equal(6, elems.Length);
        Assert.Equal(new[] { "60", "200", "500", "1200", "3500" }, elems.Take(5).Select(e => ((Text)e.Get("moneyVisual")).text));
        Assert.All(elems.Take(5), e => Assert.True(((GameObject)e.Get("buttonBuyAvailable")).activeSelf));

        // Two rounds show that an unpaid purchase leaves nothing behind that blocks a second one;
        // the store is opened again after each round because the purchase closes it.
        for (int i = 0; i < 2; i++)
        {
            Player.Press(Elem(store, Pack1), "BuyButton");
            Gone<StoreDiamondPopup>();
            Assert.False(StoreElem.IsPurchaseProcess);
            Assert.Equal(diamonds, PlayerData.PlayerResourcesData.Diamonds);
            store = OpenStore();
        }
        Player.NoErrors();
    });

    [Fact]
    public void FreeDiamondAfterItsAdAddsOneAndShowsTheGoods()
    {
        // Both runs get the same folder: the first plays and saves a first session, the second
        // continues from that save.
        string folder = Fresh.NewFolder();
        Fresh.Run(FirstSession, folder);
        Fresh.Run(() =>
        {
            NextSession();
            ulong diamonds = PlayerData.PlayerResourcesData.Diamonds;
            var free = Elem(OpenStore(), "Diamond_Free");
            // The free diamond's buy button is waited for, up to a second, rather than expected to
            // be active at once.
            Player.WaitFor(() => ((GameObject)free.Get("buttonBuyAvailable")).activeSelf, 1f, "the free diamond's button");
            Player.Press(free, "BuyButton");
            var goods = Player.Shown<TakeDiamondGoodsPopup>();
            // The diamond is credited as the goods popup appears; pressing its YesButton returns
            // to the store without adding it a second time.
            Assert.Equal(diamonds + 1, PlayerData.PlayerResourcesData.Diamonds);
            Assert.StartsWith("1 ", ((Text)goods.Get("countText")).text);
            Player.Press(goods, "YesButton");
            Player.Shown<StoreDiamondPopup>();
            Assert.Equal(diamonds + 1, PlayerData.PlayerResourcesData.Diamonds);
            Assert.False(StoreElem.IsPurchaseProcess);
            // IsAdsActive, read with 1 as its default, stays 1: a reward for an ad does not turn
            // ads off, unlike the paid purchase tested further down.
            Assert.Equal(1, PlayerPrefs.GetInt("IsAdsActive", 1));
        }, folder);
    }

    [Fact]
    public void DoubleCoinsAfterItsAdRunTwoHoursAndDoubleTheCoinsPerSecond()
    {
        string folder = Fresh.NewFolder();
        Fresh.Run(FirstSession, folder);
        Fresh.Run(() =>
        {
            NextSession();
            // The saved first session gives a positive rate, the base that must exactly double
            // while the timer runs and come back afterwards.
            float cps = PlayerData.PlayerResourcesData.CoinsPerSecond;
            Assert.True(cps > 0);
            var info = Player.Find<DoubleCoinsInfoTimer>();
            var timeText = (Text)info.Get("timeText");
            // The countdown text is hidden before the first use; the info widget's button opens
            // the popup whose ad button starts the timer.
            Assert.False(timeText.gameObject.activeSelf);
            Player.Tap(info.GetComponent<Button>());
            var popup = Player.Shown<DoubleCoinsForAdsPopup>();
            Player.Tap(popup.GetUseAdsButton().GetComponent<Button>());
            Player.WaitFor(() => TimeController.Instance.GetTimer(TypeTimer.DoubleCoinsTimer) != null, 1f, "the double coins timer");
            Assert.Equal(2 * cps, PlayerData.PlayerResourcesData.CoinsPerSecond);
            Gone<DoubleCoinsForAdsPopup>();
            Assert.True(timeText.gameObject.activeSelf);
            // The countdown parses as a TimeSpan: two hours are 7200 seconds, allowed down to 7190
            // for the time spent before it is read; after 60 engine seconds it must have dropped
            // by 59 to 61.
            TimeSpan shown = TimeSpan.Parse(timeText.text);
            Assert.InRange(shown.TotalSeconds, 7190, 7200);
            Engine.Run(60f);
            Assert.InRange((shown - TimeSpan.Parse(timeText.text)).TotalSeconds, 59, 61);

            // While it runs, a tap on it tells of the double coins; at its end the coins per second are single again.
            Player.Tap(((GameObject)info.Get("timeBack")).GetComponent<Button>());
            Player.Press(Player.Shown("DoubleCoinsPopup"), "NoButton");
            Gone<BasePopup>();
            // Setting the timer's progress to 1 at the current time ends it without running the
            // engine for two hours; one more second lets the game remove it and restore the single
            // rate.
            TimeController.Instance.GetTimer(TypeTimer.DoubleCoinsTimer).SetCurrentProgress(1f, TimeController.Instance.GetCurrentTime());
            Engine.Run(1f);
            Assert.Null(TimeController.Instance.GetTimer(TypeTimer.DoubleCoinsTimer));
            Assert.False(timeText.gameObject.activeSelf);
            Assert.Equal(cps, PlayerData.PlayerResourcesData.CoinsPerSecond);
            Player.NoErrors();
        }, folder);
    }

    [Fact]
    public void DoubleCoinsThatEndedWhileAwayAreGoneAtTheStart()
    {
        string folder = Fresh.NewFolder();
        Fresh.Run(() =>
        {
            Player.StartPlaying(Player.WholeTutorial);
            Player.OpenCapsule();
            // The two-hour timer is created directly, then the engine is paused and
            // CoreLoopTests.Away lets two hours and 60 seconds pass, so the timer's end falls
            // while the game is away.
            TimeController.Instance.CreateTimer<TimerObject>(TypeTimer.DoubleCoinsTimer, 2 * 3600);
            Engine.Pause(true);
            CoreLoopTests.Away(2 * 3600 + 60);
            Engine.Quit();
        }, folder);
        Fresh.Run(() =>
        {
            Player.StartUntil("Game");
            Engine.Run(1f);
            Player.NoErrors();
            Assert.Null(TimeController.Instance.GetTimer(TypeTimer.DoubleCoinsTimer));
            Assert.False(((GameObject)Player.Find<DoubleCoinsInfoTimer>().Get("timeBack")).activeSelf);
            // The expected rate is cat 0's own CoinPerSecond from CatsAndUniversesDB, with no
            // doubling left over.
            Assert.Equal(CatsAndUniversesDB.GetCatInfo(0, 0).CoinPerSecond, PlayerData.PlayerResourcesData.CoinsPerSecond);
        }, folder);
    }

    [Fact]
    public void CollectPopupsX2AfterItsAdAddsTwiceTheCoins()
    {
        string folder = Fresh.NewFolder();
        Fresh.Run(FirstSession, folder);
        Fresh.Run(() =>
        {
            // While still on the loading scene, the last save time is moved ten minutes back
            // through PlayerData's private static instance and its playerSave value, so the
            // StartCollectPopup shown next offers coins for that absence.
            Player.StartUntil("Loading");
            var save = (SaveData)typeof(PlayerData).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null).Get("playerSave");
            save.LastSave = DateTime.Now.AddMinutes(-10);
            var popup = Player.Shown<StartCollectPopup>();
            double offered = (double)popup.Get("coins");
            Assert.True(offered > 0);
            var video = (Button)popup.Get("videoButton");
            Player.WaitFor(() => video.interactable, 3f, "the x2 button");
            double coins = PlayerData.PlayerResourcesData.Coins;
            Player.Tap(video);
            Gone<StartCollectPopup>();
            // The x2 button adds twice the offered coins, so an offer of 50 raises the coins by
            // 100; the doubles are compared to six decimal places.
            Assert.Equal(coins + 2 * offered, PlayerData.PlayerResourcesData.Coins, 6);
        }, folder);
    }

    [Fact]
    public void ACatForAnAdAppearsInItsRegion()
    {
        string folder = Fresh.NewFolder();
        Fresh.Run(() =>
        {
            Player.StartPlaying(Player.WholeTutorial);
            // Region 0's progress is raised with four AddNewCatInRegion(0) calls and saved, so the
            // next run starts with it.
            for (int i = 0; i < 4; i++) PlayerData.PlayerProgressData.AddNewCatInRegion(0);
            PlayerData.Save();
            Engine.Quit();
        }, folder);
        Fresh.Run(() =>
        {
            NextSession();
            Player.OpenLab("CatShopButton");
            // The first CatShopElem is the one used; its ad button must be active, and region 0
            // must hold no cats, before the press.
            var elem = Player.Shown<CatShopPopup>().GetComponentsInChildren<CatShopElem>()[0];
            Player.WaitFor(() => ((GameObject)elem.Get("adsButton")).activeSelf, 1f, "the ad button");
            Assert.Equal(0, PlayerData.PlayerResourcesData.GetCountCatsByRegion(0));
            Player.Press(elem, "AdsButton");
            // The cat counts as appeared once a Cat with id 0 is on the field; then the counts by
            // id and by region are each exactly 1.
            Player.WaitFor(() => Player.FindAll<Cat>().Any(c => c.GetId == 0), 3f, "the cat");
            Assert.Equal(1, PlayerData.PlayerResourcesData.GetCountCatsById(0));
            Assert.Equal(1, PlayerData.PlayerResourcesData.GetCountCatsByRegion(0));
        }, folder);
    }

    /// <summary>
    /// Bodies answered by ServeTables; they are static so the listener thread reads whatever
    /// FetchTables last stored, at each request.
    /// </summary>
    static string improvementsTable, storeTable;

    /// <summary>Serves the two tables over HTTP on this machine and answers their addresses.</summary>
    static string[] ServeTables()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string address = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        var listener = new HttpListener();
        listener.Prefixes.Add(address);
        listener.Start();
        // A background thread answers requests one at a time until GetContext throws, which
        // HttpListener does once it is stopped or closed; as a background thread it does not keep
        // the process alive.
        new Thread(() =>
        {
            while (true)
            {
                HttpListenerContext c;
                try { c = listener.GetContext(); } catch { return; }
                // The path /improvements gets the improvements table; every other path, /store
                // included, gets the store table.
                byte[] body = Encoding.UTF8.GetBytes(c.Request.Url.AbsolutePath == "/improvements" ? improvementsTable : storeTable);
                c.Response.OutputStream.Write(body, 0, body.Length);
                c.Response.Close();
            }
        }) { IsBackground = true }.Start();
        // The addresses come back in the order improvements, store.
        return new[] { address + "improvements", address + "store" };
    }

    /// <summary>Plays in real time (as the host does) until the condition holds.</summary>
    static bool PlayUntil(Func<bool> condition, float seconds)
    {
        // Each round sleeps 33 ms and steps the engine once, about 30 frames a second; for 5
        // seconds that is at most 150 rounds, ending early once the condition holds.
        for (int i = 0; i < seconds * 30 && !condition(); i++)
        {
            Thread.Sleep(33);
            Engine.Step();
        }
        // The condition is checked once more so the answer reflects the state after the last step.
        return condition();
    }

    /// <summary>Points the scene's RemoteSettingsManager (its addresses are a private field, not a setting)
    /// at the tables served here and fetches them, once the start's own fetch has ended.</summary>
    static void FetchTables(string improvements, string store)
    {
        // The bodies are stored before any request can come, and both prefs keys are deleted so
        // the wait below sees only what this fetch writes.
        improvementsTable = improvements;
        storeTable = store;
        PlayerPrefs.DeleteKey("dropChanceCrystal");
        PlayerPrefs.DeleteKey("managedImprovementsDBValues");
        var manager = Player.Find<RemoteSettingsManager>();
        // urlsToLoad is set before Init starts the fetch, and the wait runs in real time through
        // PlayUntil because the answers come from the listener's own thread.
        manager.Set("urlsToLoad", ServeTables());
        manager.Init();
        Assert.True(PlayUntil(() => PlayerPrefs.HasKey("dropChanceCrystal") && PlayerPrefs.HasKey("managedImprovementsDBValues"), 5f), "the tables");
        Player.NoErrors();
    }

    [Fact]
    public void RemoteTablesFailedLeaveTheValuesAndFetchedUpdateThemAndTheDiamondDropChance()
    {
        string folder = Fresh.NewFolder();
        Fresh.Run(() =>
        {
            Player.StartPlaying(Player.WholeTutorial);
            // Six seconds let the start's own fetch end first; after it the defaults still hold:
            // 1000 for capsule time level 1, 60 for Pack1, and neither saved key.
            Engine.Run(6f);
            Player.NoErrors();
            Assert.Equal(1000, ImprovementsDB.GetImprovementLevelInfo(TypeImprovement.CreatingCapsuleTime, 1).Price);
            Assert.Equal(60, StoreItems.Get(Pack1).CountGoods);
            Assert.False(PlayerPrefs.HasKey("managedStoreItemsDBValues") || PlayerPrefs.HasKey("dropChanceCrystal"));

            // The improvements table's second line is a description and is skipped; the
            // CreatingCapsuleTime row then sets level 1 to 2000, while the store table sets the
            // drop chance to 100 and Pack1 to 70.
            FetchTables("Improvement,Level 0,Level 1\nprice by level,,\nCreatingCapsuleTime,0,2000",
                "Product,Count\ndropChanceCrystal,100\n" + Pack1 + ",70");
            Assert.Equal(2000, ImprovementsDB.GetImprovementLevelInfo(TypeImprovement.CreatingCapsuleTime, 1).Price);
            Assert.Equal(70, StoreItems.Get(Pack1).CountGoods);
            Assert.Equal(100f, PlayerPrefs.GetFloat("dropChanceCrystal"));
            Engine.Quit();
        }, folder);
        // The second run's own start fetch fails like the first's, so the 2000 and the 70 it shows
        // must come from what the first run kept.
        Fresh.Run(() =>
        {
            Player.StartUntil("Game");
            Engine.Run(6f);
            Player.NoErrors();
            Assert.Equal(2000, ImprovementsDB.GetImprovementLevelInfo(TypeImprovement.CreatingCapsuleTime, 1).Price);
            var store = OpenStore();
            Assert.Equal("70", ((Text)Elem(store, Pack1).Get("moneyVisual")).text);
            Player.Press(store, "NoButton");
            Gone<StoreDiamondPopup>();

            // At a hundred times the drop chance, a merge into cat 1 drops a diamond every time.
            ulong diamonds = PlayerData.PlayerResourcesData.Diamonds;
            // Two new cat 0s at random spots are merged; the wait for exactly one more diamond
            // passes only if the merge dropped one.
            for (int i = 0; i < 2; i++) GameController.Instance.CreateCat(0, CatsLifeZone.GetRandomVector2, false);
            Cat[] pair = Player.FindAll<Cat>();
            Player.Drag(pair[0], pair[1].transform.position);
            Player.WaitFor(() => PlayerData.PlayerResourcesData.Diamonds == diamonds + 1, 5f, "a diamond from the merge");
        }, folder);
    }

    [Fact]
    public void TablesSkipTheirDescriptionAndEmptyCellsAndSetOnlyWhatTheyName() => Fresh.Run(() =>
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE"); // a device that writes 2,5: the tables still write 2.5
        Player.StartPlaying(Player.WholeTutorial);
        Engine.Run(6f);
        // The tables use \r\n line ends. The first row after the improvements header is skipped as
        // the description, so its 9s never apply; the second CreatingCapsuleTime row sets levels 0
        // and 1, and its empty cells leave levels 2 and 3 at 5000 and 25000.
        FetchTables("Improvement,Level 0,Level 1,Level 2,Level 3\r\nCreatingCapsuleTime,9,9,9,9\r\n"
                + "CreatingCapsuleTime,0,1500,,\r\nChanceToGetHigherCatLevel,0,1,2,3,4,5,6,7",
            "Product,Count,,\r\ndropChanceCrystal,2.5,,\r\nDiamond_Free,3,,\r\n" + Pack1 + ",65,99,");
        int[] capsulePrices = Enumerable.Range(0, 4).Select(l => (int)ImprovementsDB.GetImprovementLevelInfo(TypeImprovement.CreatingCapsuleTime, l).Price).ToArray();
        Assert.Equal(new[] { 0, 1500, 5000, 25000 }, capsulePrices);
        // Cells past the header's named levels still set existing levels by position, so level 5
        // takes 5, but they add none: level 6 stays null.
        Assert.Equal(5, ImprovementsDB.GetImprovementLevelInfo(TypeImprovement.ChanceToGetHigherCatLevel, 5).Price);
        Assert.Null(ImprovementsDB.GetImprovementLevelInfo(TypeImprovement.ChanceToGetHigherCatLevel, 6));
        // AutoCollectCoins is in no row, so its level 1 keeps 3000.
        Assert.Equal(3000, ImprovementsDB.GetImprovementLevelInfo(TypeImprovement.AutoCollectCoins, 1).Price);
        // Only the Count column is read, so Pack1 gets 65, not 99; the second pack, absent from
        // the table, keeps 200 and Diamond_Free gets 3.
        Assert.Equal(new[] { 65, 200, 3 }, new[] { Pack1, "com.selrarel.spacecats.crystall2pack", "Diamond_Free" }.Select(k => StoreItems.Get(k).CountGoods));
        Assert.Equal(2.5f, PlayerPrefs.GetFloat("dropChanceCrystal"));
        CultureInfo.CurrentCulture = culture;
    });

    [Fact]
    public void APurchaseCreditsItsGoodsAndAPaidOneTurnsAdsOff() => Fresh.Run(() =>
    {
        Player.StartPlaying(Player.WholeTutorial);
        ulong diamonds = PlayerData.PlayerResourcesData.Diamonds;
        // TestPaid makes the purchase complete as paid: the pack credits its 60 diamonds and
        // IsAdsActive is written as 0.
        UnityEngine.Purchasing.StandInStoreController.TestPaid = true;
        Player.Press(Elem(OpenStore(), Pack1), "BuyButton");
        Gone<StoreDiamondPopup>();
        Assert.Equal(diamonds + 60, PlayerData.PlayerResourcesData.Diamonds);
        Assert.Equal(0, PlayerPrefs.GetInt("IsAdsActive", 1));
        // BuyComplite with a product id the store does not know credits nothing.
        StoreController.Instance.BuyComplite("no.such.product");
        Assert.Equal(diamonds + 60, PlayerData.PlayerResourcesData.Diamonds);

        // The 1000 diamond offer is bought twice; each purchase adds 1000, so after the second the
        // diamonds are the start plus 60 plus 2000, while AutoCollectCoins stays at level 4 both
        // times.
        for (int i = 1; i <= 2; i++)
        {
            GuiController.Instance.MainGameWindow.TryOpenOfferPopup();
            var offer = Player.Shown<StoreDiamondPopup>();
            var elem = Elem(offer, "com.selrarel.spacecats.specialoffer01");
            Assert.Equal("1000", ((Text)elem.Get("moneyVisual")).text);
            Player.Press(elem, "BuyButton");
            Gone<StoreDiamondPopup>();
            Assert.Equal(diamonds + 60 + 1000ul * (ulong)i, PlayerData.PlayerResourcesData.Diamonds);
            Assert.Equal(4, PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.AutoCollectCoins).Level);
        }
        Assert.False(StoreElem.IsPurchaseProcess);
    });

    [Fact]
    public void WhileAdsAreOffASavedOfferIsStoppedAtStart()
    {
        string folder = Fresh.NewFolder();
        Fresh.Run(() =>
        {
            Player.StartPlaying(Player.WholeTutorial);
            // A 48-hour offer timer is saved; at the next start it must be gone and the OfferTab
            // must sit at its hidden x without taking raycasts.
            TimeController.Instance.CreateTimer<TimerObject>(TypeTimer.OfferPurchase1000DiamondTimer, 48.0 * 3600.0);
            PlayerData.Save();
            Engine.Quit();
        }, folder);
        Fresh.Run(() =>
        {
            Player.StartUntil("Game");
            Player.WaitFor(() => BasePopup.GetCountPopups == 0, 1f, "no popups");
            Assert.Null(TimeController.Instance.GetTimer(TypeTimer.OfferPurchase1000DiamondTimer));
            var tab = GameObject.Find("OfferTab");
            Assert.False(tab.GetComponent<CanvasGroup>().blocksRaycasts);
            Assert.Equal(tab.GetComponent<TabButtonSpript>().Get("hiddenXPosition"), ((RectTransform)tab.transform).anchoredPosition.x);
        }, folder);
    }
}
