/*
 * Drives the laboratory's shops and the other popups as a player would. Each test starts a fresh
 * game past the whole tutorial, sets opened cats and money through PlayerData, opens a panel,
 * presses buttons through Player, and then checks both PlayerData and what is on screen. The tests
 * cover the cat shop's prices, locks, room limit and shortage popups, then the upgrade shop, the
 * wiki, the universe restart, the settings, rate-us and information popups. The settings test uses
 * two runs in one folder to check that the volumes are saved.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    /// <summary>A player past the tutorial (its steps unlock the shops; none runs meanwhile).</summary>
    static void Start() => Player.StartPlaying(Player.WholeTutorial);

    /// <summary>Opens cats in the order of the universe until the given count are open.</summary>
    static void OpenCats(int count)
    {
        // Starts from the count already opened and puts each cat in the region the database gives
        // it. Does nothing when count is not above the opened count.
        for (int id = PlayerData.PlayerProgressData.GetCountOpenedCats(); id < count; id++)
            PlayerData.PlayerProgressData.AddNewCatInRegion(CatsAndUniversesDB.GetCatInfo(0, id).IdRegion);
    }

    /// <summary>
    /// Searches inactive children too, so hidden buttons can be checked. First throws when no child
    /// has the name.
    /// </summary>
    static T Child<T>(Component parent, string name) where T : Component =>
        parent.GetComponentsInChildren<T>(true).First(c => c.name == name);

    [Fact]
    public void CatShopBuysForCoinsAndDiamondsAndShortagePopupsReturnToIt() => Fresh.Run(() =>
    {
        Start();
        PlayerData.PlayerResourcesData.AddMoney(1000, TypeMoney.Coin);
        Player.OpenLab("CatShopButton");
        var elem = Assert.Single(Player.Shown<CatShopPopup>().GetComponentsInChildren<CatShopElem>());
        Assert.Equal("Pip", Child<Text>(elem, "Name").text);
        Assert.Equal("560", Child<Button>(elem, "BuyForCoinButton").GetComponentInChildren<Text>().text);
        Player.Press(elem, "BuyForCoinButton");
        Player.WaitFor(() => Player.FindAll<Cat>().Length == 1, 3f, "the cat bought for coins");
        // Pip costs 560, so 1000 coins leave 440. The next coin price is 643: 560 raised by one
        // coin purchase and truncated, like the prices in the next test.
        Assert.Equal(440, PlayerData.PlayerResourcesData.Coins);
        Assert.Equal(0, Player.FindAll<Cat>()[0].GetId);
        Assert.Equal(643, elem.GetCoinsPrice);
        Assert.Single(Player.FindAll<Bubble>());
        Player.WaitFor(() => Player.FindAll<Bubble>().Length == 0, 3f, "the bubble to fly off");

        ulong diamonds = PlayerData.PlayerResourcesData.Diamonds;
        Player.Press(elem, "BuyForCrystallButton");
        Player.WaitFor(() => Player.FindAll<Cat>().Length == 2, 3f, "the cat bought for a diamond");
        // A diamond purchase costs one diamond and puts a second cat in region 0.
        Assert.Equal(diamonds - 1, PlayerData.PlayerResourcesData.Diamonds);
        Assert.Equal(2, PlayerData.PlayerResourcesData.GetCountCatsByRegion(0));

        // 440 coins are under the 643 price, so NoCoinsPopup opens. No brings the cat shop back,
        // and its element is fetched again.
        Player.Press(elem, "BuyForCoinButton");
        Player.Press(Player.Shown("NoCoinsPopup"), "NoButton");
        elem = Player.Shown<CatShopPopup>().GetComponentInChildren<CatShopElem>();

        // With no diamonds, NoDiamondsPopup opens; after No the cat shop is back and no third cat
        // was made.
        PlayerData.PlayerResourcesData.RemoveMoney(PlayerData.PlayerResourcesData.Diamonds, TypeMoney.Diamond);
        Player.Press(elem, "BuyForCrystallButton");
        Player.Press(Player.Shown("NoDiamondsPopup"), "NoButton");
        Player.Shown<CatShopPopup>();
        Assert.Equal(2, Player.FindAll<Cat>().Length);
    });

    [Fact]
    public void CatPricesGrowWithTheCatAndItsPurchasesAndTheNextFourCatsAreLocked() => Fresh.Run(() =>
    {
        Start();
        OpenCats(11);
        // Cat 3 gets two coin purchases and five diamond purchases, the inputs of the price
        // formulas checked below.
        for (int i = 0; i < 2; i++) PlayerData.PlayerProgressData.CatWasBought(3, TypeMoney.Coin);
        for (int i = 0; i < 5; i++) PlayerData.PlayerProgressData.CatWasBought(3, TypeMoney.Diamond);
        Player.OpenLab("CatShopButton");
        CatShopElem[] elems = Player.Shown<CatShopPopup>().GetComponentsInChildren<CatShopElem>();
        Assert.Equal(11, elems.Length);
        Assert.Equal(new long[] { 560, 1567 }, elems.Take(2).Select(e => e.GetCoinsPrice)); // its float 2.8 truncates
        Assert.Equal(16257, elems[3].GetCoinsPrice);      // 560 * 2.8^3 * 1.15^2
        Assert.Equal(269858, elems[6].GetCoinsPrice);     // 560 * 2.8^6
        Assert.Equal(3, elems[3].GetDiamondPrice);         // 2, and one more for each five bought
        Assert.Equal(2, elems[2].GetDiamondPrice);
        // Bought counts the two coin purchases, not the five diamond ones.
        Assert.Equal("Produces 22 coins/s\nBought: 2", Child<Text>(elems[3], "Info").text);
        for (int id = 0; id < 11; id++)
        {
            // Ids 0 to 6 can be bought. Ids 7 to 10 show the lock and 1 to 4 as the number of cats
            // left before each one unlocks.
            bool locked = id > 6;
            Assert.Equal(locked, Child<Transform>(elems[id], "LockButton").gameObject.activeSelf);
            Assert.Equal(!locked, Child<Transform>(elems[id], "BuyForCoinButton").gameObject.activeSelf);
            if (locked) Assert.Equal((id - 6).ToString(), Child<Text>(elems[id], "BeforeUnlockAmount").text);
        }
    });

    [Fact]
    public void ShopRoomIsCountedInTheCatsOwnRegionWithRegionZerosCapsules() => Fresh.Run(() =>
    {
        Start();
        OpenCats(11);
        PlayerData.PlayerResourcesData.AddMoney(1e7, TypeMoney.Coin);
        Player.OpenLab("CatShopButton");
        // Room in region 0 counts its cats plus all capsules, up to 16, and no NoRoomPopup may
        // open while there is room.
        while (PlayerData.PlayerResourcesData.GetCountCatsByRegion(0) + PlayerData.PlayerResourcesData.GetCountCapsules < 16)
        {
            Assert.Null(GuiController.Instance.GetActivePopup<NoRoomPopup>());
            Player.Press(Player.Shown<CatShopPopup>().GetComponentsInChildren<CatShopElem>()[0], "BuyForCoinButton");
        }
        // The seventeenth press finds no room: the total stays 16 and NoRoomPopup shows the sprite
        // of the cat being bought.
        Player.Press(Player.Shown<CatShopPopup>().GetComponentsInChildren<CatShopElem>()[0], "BuyForCoinButton");
        Assert.Equal(16, PlayerData.PlayerResourcesData.GetCountCatsByRegion(0) + PlayerData.PlayerResourcesData.GetCountCapsules);
        Assert.Equal(CatsAndUniversesDB.GetCatInfo(0, 0).CatSprite, Child<Image>(Player.Shown<NoRoomPopup>(), "CatImage").sprite);
        Player.Press(Player.Shown<NoRoomPopup>(), "YesButton");

        // Element 6 is a cat of region 1 and is counted against that region's room, so it is
        // bought with region 0 full and no popup opens.
        Player.Press(Player.Shown<CatShopPopup>().GetComponentsInChildren<CatShopElem>()[6], "BuyForCoinButton");
        Assert.Equal(1, PlayerData.PlayerResourcesData.GetCountCatsByRegion(1));
        Assert.Null(GuiController.Instance.GetActivePopup<NoRoomPopup>());
    });

    /// <summary>
    /// Prefab names of the congratulation popups, indexed by the improvement's enum value 0 to 4.
    /// </summary>
    static readonly string[] Congratulations = { "TimeUpgradeBoughtPopup", "KittyBankUpgradeBoughtPopup",
        "KittyLevelUpgradeBoughtPopup", "UseMagnetTimeUpgradeBoughtPopup", "KittyLaboratoryLevelUpgradeBoughtPopup" };

    [Fact]
    public void UpgradeShopBuysEachImprovementToItsLastLevelAndItsEffectShows() => Fresh.Run(() =>
    {
        Start();
        OpenCats(7);
        foreach (TypeImprovement type in Enum.GetValues(typeof(TypeImprovement)))
            PlayerData.PlayerProgressData.SetUpgradeShopElementOpened(type);
        PlayerData.PlayerResourcesData.AddMoney(1e8, TypeMoney.Coin);
        PlayerData.PlayerResourcesData.AddMoney(100, TypeMoney.Diamond);
        Player.OpenLab("UpgradeShop");
        for (int i = 0; i < 5; i++)
        {
            var type = (TypeImprovement)i;
            UpgradeShopElement element;
            // The element is fetched again each round because the upgrade popup is shown anew
            // after each congratulation. The loop ends when the BuyButton is hidden.
            while ((element = Player.Shown<UpgradeShopPopup>().GetComponentsInChildren<UpgradeShopElement>()[i]).GetButtonGameObject.activeSelf)
            {
                Assert.Equal(type, element.GetUpgradeType());
                int level = PlayerData.PlayerProgressData.GetImprovementData(type).Level;
                Player.Press(element, "BuyButton");
                Assert.Equal(level + 1, PlayerData.PlayerProgressData.GetImprovementData(type).Level);
                BasePopup congratulation = Player.Shown(Congratulations[i]);
                // For the capsule timer, buying from level 0 reports level 1 and 9 seconds. With 5
                // s as the maximum shown below, the last buy was from level 4.
                if (i == 0)
                    Assert.Equal($"Rocket assembly level {level + 1}! A new capsule now arrives every {9 - level} seconds.", Child<Text>(congratulation, "Message").text);
                Player.Press(congratulation, "YesButton");
            }
            // No info exists for the level after the current one, so the loop stopped at the last
            // level.
            Assert.Null(ImprovementsDB.GetImprovementLevelInfo(type, PlayerData.PlayerProgressData.GetImprovementData(type).Level + 1));
        }
        Assert.Equal("5 s (max)", Child<Text>(Player.Shown<UpgradeShopPopup>(), "Level").text);
        Player.Press(Player.Shown<UpgradeShopPopup>(), "NoButton");

        // Capsules every 5 s, and out of them cats of level 4.
        Player.WaitFor(() => TimeController.Instance.GetTimer(TypeTimer.CreateCapsuleTimer) is TimerObject t && t.TimeEnd - t.TimeStart == 5, 12f, "a 5 s capsule timer");
        Player.OpenCapsule();
        Player.WaitFor(() => PlayerData.PlayerResourcesData.GetCountCatsById(4) == 1, 3f, "a cat of level 4");
    });

    [Fact]
    public void UpgradeShopShowsOpenedImprovementsAndAFailedBuyOpensTheShortagePopupOfItsMoney() => Fresh.Run(() =>
    {
        Start();
        // Only these two improvements are opened, so only these two elements are shown, in this
        // order.
        PlayerData.PlayerProgressData.SetUpgradeShopElementOpened(TypeImprovement.CreatingCapsuleTime);
        PlayerData.PlayerProgressData.SetUpgradeShopElementOpened(TypeImprovement.ChanceToGetHigherCatLevel);
        PlayerData.PlayerResourcesData.RemoveMoney(PlayerData.PlayerResourcesData.Diamonds, TypeMoney.Diamond);
        Player.OpenLab("UpgradeShop");
        UpgradeShopElement[] shown = Player.Shown<UpgradeShopPopup>().GetComponentsInChildren<UpgradeShopElement>();
        Assert.Equal(new[] { TypeImprovement.CreatingCapsuleTime, TypeImprovement.ChanceToGetHigherCatLevel }, shown.Select(e => e.GetUpgradeType()));
        // At level 0 the timer element shows 10 s going to 9 s for 1,000 coins, while the other
        // element reads Locked.
        Assert.Equal("10 s → 9 s", Child<Text>(shown[0], "Level").text);
        Assert.Equal("1,000", Child<Text>(shown[0], "Text").text);
        Assert.Equal("Locked", Child<Text>(shown[1], "Level").text);

        // Each failed buy opens the shortage popup of its money, and No returns to the upgrade
        // shop, which is fetched again. No level changes.
        Player.Press(shown[0], "BuyButton");
        Player.Press(Player.Shown("NoCoinsPopup"), "NoButton");
        shown = Player.Shown<UpgradeShopPopup>().GetComponentsInChildren<UpgradeShopElement>();
        Player.Press(shown[1], "BuyButton");
        Player.Press(Player.Shown("NoDiamondsPopup"), "NoButton");
        Player.Shown<UpgradeShopPopup>();
        Assert.Equal(0, PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.CreatingCapsuleTime).Level);
        Assert.Equal(0, PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.ChanceToGetHigherCatLevel).Level);
    });

    [Fact]
    public void WikiShowsOpenedAndUnknownCatsAndTheDetailPagesThroughThem() => Fresh.Run(() =>
    {
        Start();
        OpenCats(3);
        Player.OpenLab("WikiButton");
        var wiki = Player.Shown<WikiPopup>();
        WikiCatButtonScript[] cats = wiki.GetComponentsInChildren<WikiCatButtonScript>();
        // All 25 cats are listed, but only the three opened show their sprites; the rest show
        // defaultCatSprite.
        Assert.Equal(25, cats.Length);
        Assert.Equal("Opened 3/25", Child<Text>(wiki, "OpenText").text);
        for (int id = 0; id < 25; id++)
            Assert.Equal(id < 3 ? CatsAndUniversesDB.GetCatInfo(0, id).CatSprite.name : "defaultCatSprite", Child<Image>(cats[id], "CatImage").sprite.name);
        // Cat 1 carries ImportantIco until its detail page is opened. Tapping it marks it shown in
        // the wiki, and the icon is gone after closing.
        Assert.True(Child<Transform>(cats[1], "ImportantIco").gameObject.activeSelf);

        Player.Tap(cats[1]);
        var detail = Player.Shown<WikiDetailPopup>();
        Assert.Equal("Whiskers", Child<Text>(detail, "Name").text);
        Assert.True(PlayerData.PlayerProgressData.IsCatShowedInWiki(1));
        Player.Press(detail, "RightButton");
        Assert.Equal("Mittens", Child<Text>(detail, "Name").text);
        Player.Press(detail, "RightButton");
        // Stepping right past the opened cats shows an unknown cat as ??? and ?. Three steps left
        // reach Pip, where LeftButton is hidden.
        Assert.Equal("???", Child<Text>(detail, "Name").text);
        Assert.Equal("?", Child<Text>(detail, "Meters").text);
        Player.Press(detail, "LeftButton");
        Player.Press(detail, "LeftButton");
        Player.Press(detail, "LeftButton");
        Assert.Equal("Pip", Child<Text>(detail, "Name").text);
        Assert.False(Child<Transform>(detail, "LeftButton").gameObject.activeSelf);

        Player.Press(detail, "NoButton");
        Assert.False(Child<Transform>(Player.Shown<WikiPopup>().GetComponentsInChildren<WikiCatButtonScript>()[1], "ImportantIco").gameObject.activeSelf);
    });

    [Fact]
    public void RestartUniverseFailsUnderFourCatsInRegionFourElseStartsOverOneLevelHigher() => Fresh.Run(() =>
    {
        Start();
        OpenCats(25);
        // With the two cats added here, restart fails. One more cat opened in region 4 below turns
        // it into a success.
        for (int i = 0; i < 2; i++) PlayerData.PlayerProgressData.AddNewCatInRegion(4);
        PlayerData.PlayerResourcesData.AddMoney(5000, TypeMoney.Coin);
        Player.Tap(GameObject.Find("RegionButton4").GetComponent<Button>());
        Player.WaitFor(() => PlayerData.ActualRegion == 4 && GameObject.Find("RestartGameButton") != null, 3f, "region 4 and its restart button");
        Button restart = GameObject.Find("RestartGameButton").GetComponent<Button>();
        Player.Tap(restart);
        Player.Press(Player.Shown("FailRestartGamePopup"), "NoButton");
        Player.WaitFor(() => GuiController.Instance.GetActivePopup<BasePopup>() == null, 3f, "the popup to close");
        // The failed restart changes nothing: the universe level stays 0 and universeInfoObject
        // stays hidden.
        Assert.Equal(0, PlayerData.PlayerProgressData.GetLevelUniversity(0));
        Transform universe = Player.Find<MoneyInformationPanel>().transform.Find("universeInfoObject");
        Assert.False(universe.gameObject.activeSelf);

        PlayerData.PlayerProgressData.AddNewCatInRegion(4);
        ulong diamonds = PlayerData.PlayerResourcesData.Diamonds;
        Player.Tap(restart);
        Player.Press(Player.Shown("SuccessRestartGamePopup"), "YesButton");
        Player.WaitFor(() => PlayerData.ActualRegion == 0, 3f, "the first region");
        Engine.Run(3f);
        // After the restart plays out, the universe is at level 1 with one opened cat, no coins,
        // 30 more diamonds and no active cat in the field.
        Assert.Equal(1, PlayerData.PlayerProgressData.GetLevelUniversity(0));
        Assert.True(universe.gameObject.activeInHierarchy);
        Assert.Equal("Universe level 1", universe.GetComponentInChildren<Text>().text);
        Assert.Equal(1, PlayerData.PlayerProgressData.GetCountOpenedCats());
        Assert.Equal(0, PlayerData.PlayerResourcesData.Coins);
        Assert.Equal(diamonds + 30, PlayerData.PlayerResourcesData.Diamonds);
        Assert.DoesNotContain(Player.FindAll<Cat>(), c => c.gameObject.activeInHierarchy);
    });

    [Fact]
    public void SettingsChangeTheVolumesAndTheyAreSaved()
    {
        string folder = Fresh.NewFolder();
        Fresh.Run(() =>
        {
            Start();
            Player.Tap(GameObject.Find("SettingsButton").GetComponent<Button>());
            var settings = Player.Shown<SettingsPopup>();
            Assert.Equal("100%", Child<Text>(settings, "Label").text);
            // Setting Slider.value calls its onValueChanged listeners, as a drag would, so the
            // volumes and labels update at once.
            Child<Slider>(settings, "SoundSlider").value = 0.3f;
            Child<Slider>(settings, "MusicSlider").value = 0.6f;
            Assert.Equal("30%", Child<Slider>(settings, "SoundSlider").GetComponentInChildren<Text>().text);
            Assert.Equal(0.3f, PlayerData.SoundVolume);
            Assert.Equal(0.6f, PlayerData.MusicVolume);
            // Every sound source takes the sound volume, and the music source takes the music
            // volume.
            Assert.All(Player.Find<SoundController>().GetComponentsInChildren<AudioSource>(), s => Assert.Equal(0.3f, s.volume));
            Assert.Equal(0.6f, Player.Find<MainMusicController>().GetComponent<AudioSource>().volume);
            Player.Press(settings, "NoButton");
            // Pauses, then quits. The second run reuses the folder and must load both volumes.
            Engine.Pause(true);
            Engine.Quit();
        }, folder);
        Fresh.Run(() =>
        {
            Player.StartUntil("Game");
            Assert.Equal(0.3f, PlayerData.SoundVolume);
            Assert.Equal(0.6f, Player.Find<MainMusicController>().GetComponent<AudioSource>().volume);
            Assert.All(Player.Find<SoundController>().GetComponentsInChildren<AudioSource>(), s => Assert.Equal(0.3f, s.volume));
            GuiController.Instance.OpenSettingsPopup();
            Assert.Equal("60%", Child<Slider>(Player.Shown<SettingsPopup>(), "MusicSlider").GetComponentInChildren<Text>().text);
        }, folder);
    }

    [Fact]
    public void RateUsYesOpensTheStoreAddressAndNoCloses() => Fresh.Run(() =>
    {
        Start();
        // AdsTests.Log returns what was logged while the action ran. No logs no OpenURL, while Yes
        // logs an OpenURL to a market details page.
        string log = AdsTests.Log(() =>
        {
            GuiController.Instance.OpenRateUsPopup();
            Player.Press(Player.Shown("RateUsPopup"), "NoButton");
            Player.WaitFor(() => GuiController.Instance.GetActivePopup<BasePopup>() == null, 3f, "rate us to close");
        });
        Assert.DoesNotContain("OpenURL", log);
        log = AdsTests.Log(() =>
        {
            GuiController.Instance.OpenRateUsPopup();
            Player.Press(Player.Shown("RateUsPopup"), "YesButton");
        });
        Assert.Contains("OpenURL: market://details?id=", log);
    });

    [Fact]
    public void InformationPopupsOpenAndClose() => Fresh.Run(() =>
    {
        Start();
        // The progress bar's button opens ProgressPlanetPopup, which Yes closes.
        Player.Tap(Player.Find<ProgressBar>().GetComponent<Button>());
        Player.Press(Player.Shown("ProgressPlanetPopup"), "YesButton");
        Player.WaitFor(() => GuiController.Instance.GetActivePopup<BasePopup>() == null, 3f, "the popup to close");
        GuiController.Instance.OpenNoGoodsInformation("Unavailable_Info");
        var noGoods = Player.Shown<NoGoodsInformationPopup>();
        // The key resolves to the store-unavailable message.
        Assert.Equal("The store is not available right now. Please try again later.", Child<Text>(noGoods, "Message").text);
        Player.Press(noGoods, "YesButton");
        // Waits until every BasePopup object is gone, not only the active one.
        Player.WaitFor(() => Player.FindAll<BasePopup>().Length == 0, 3f, "the popups to close");
    });
}
