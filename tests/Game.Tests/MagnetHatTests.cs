/*
 * Checks the magnet and the hat shop end to end. Each test starts a fresh game past the whole
 * tutorial inside Fresh.Run, sets cats and money directly through PlayerData, presses the game's
 * own buttons, and waits on played frames with Player.WaitFor. The magnet tests cover the UFO
 * timer pulling a pair, the paid popup with and without diamonds, the pair TryApplyMagnet picks,
 * and the level-22 limit. The hat tests buy hats for diamonds or coins and read the sprite each
 * cat wears in the field, once across a restart that reuses one folder.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MagnetHatTests
{
    /// <summary>
    /// Counts MagnetUsageFinishedEvent firings. Only the diamond-popup test subscribes, and it
    /// waits for exactly 1, so the count must start at zero.
    /// </summary>
    static int magnetUsagesFinished;

    [Fact]
    public void UfoMagnetPullsAPairIntoTheNextCat() => Fresh.Run(() =>
    {
        Player.StartPlaying(Player.WholeTutorial);
        // Raises UseMagnetTime one level before UseMagnetTimerDriver is called, so the driver
        // starts with the improvement already bought.
        PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.UseMagnetTime).AddLevel();
        GameController.Instance.UseMagnetTimerDriver();
        // Opens a second cat in region 0, so level 1 is open as the target of the merged pair.
        PlayerData.PlayerProgressData.AddNewCatInRegion(0);
        // i / 2 gives levels 0, 0 and 1, so the only pair is the two level-0 cats and the level-1
        // cat must be left alone.
        for (int i = 0; i < 3; i++) GameController.Instance.CreateCat(i / 2, CatsLifeZone.GetRandomVector2, false);
        // Two BubbleCat objects mean the UFO caught exactly two cats; the next line checks that
        // both are level 0.
        Player.WaitFor(() => Player.FindAll<BubbleCat>().Length == 2, 12f, "the UFO to pull a pair");
        Assert.All(Player.FindAll<BubbleCat>(), b => Assert.Equal(0, b.GetId()));
        // The merge adds one level-1 cat to the one created earlier, giving 2, and leaves no
        // level-0 cat.
        Player.WaitFor(() => PlayerData.PlayerResourcesData.GetCountCatsById(1) == 2, 5f, "the pair merged");
        Assert.Equal(0, PlayerData.PlayerResourcesData.GetCountCatsById(0));
        Player.WaitFor(() => Player.FindAll<BubbleCat>().Length == 0, 2f, "the bubbles gone");
        Assert.Equal(2, Player.FindAll<Cat>().Count(c => c.GetId == 1));
    });

    [Fact]
    public void MagnetPopupMergesThePairForADiamond() => Fresh.Run(() =>
    {
        Player.StartPlaying(Player.WholeTutorial);
        GameController.Instance.MagnetUsageFinishedEvent += () => magnetUsagesFinished++;
        PlayerData.PlayerProgressData.AddNewCatInRegion(0);
        // With no diamonds, Yes in MagnetPopup leads to NoDiamondsPopup, and after No both level-0
        // cats remain.
        SetDiamonds(0);
        for (int i = 0; i < 2; i++) GameController.Instance.CreateCat(0, CatsLifeZone.GetRandomVector2, false);

        Player.Tap(Player.Find<MagnetProgress>());
        Press("MagnetPopup", "YesButton");
        Press("NoDiamondsPopup", "NoButton");
        WaitNoPopups();
        Assert.Equal(2, PlayerData.PlayerResourcesData.GetCountCatsById(0));

        SetDiamonds(1);
        Player.Tap(Player.Find<MagnetProgress>());
        Press("MagnetPopup", "YesButton");
        // The diamond is taken as soon as Yes is pressed, before the merge is waited for.
        Assert.Equal(0UL, PlayerData.PlayerResourcesData.Diamonds);
        Player.WaitFor(() => PlayerData.PlayerResourcesData.GetCountCatsById(1) == 1, 5f, "the pair merged");
        Assert.Equal(0, PlayerData.PlayerResourcesData.GetCountCatsById(0));
        Player.WaitFor(() => magnetUsagesFinished == 1, 2f, "the magnet usage finished");
        Assert.False(Player.MainCanvasBlocked);
    });

    [Fact]
    public void MagnetPairIsTheLowestLevelAndNeverIntoALockedRegion() => Fresh.Run(() =>
    {
        Player.StartPlaying(Player.WholeTutorial);
        // Pairs exist at levels 1, 2 and 5, and TryApplyMagnet returns the lowest pair, level 1,
        // even though it was added after the level-5 cats.
        foreach (int id in new[] { 5, 5, 2, 1, 1, 2 }) PlayerData.PlayerResourcesData.AddNewCat(new CatItem { Id = id, IdRegion = 0 });
        Assert.Equal(new[] { 1, 1 }, GuiController.Instance.MainGameWindow.TryApplyMagnet().Select(c => c.Id));

        PlayerData.PlayerResourcesData.RemoveAllCatsAndCapsules();
        foreach (int id in new[] { 5, 5 }) PlayerData.PlayerResourcesData.AddNewCat(new CatItem { Id = id, IdRegion = 0 });
        // A lone level-5 pair gives null until AddNewCatInRegion(1) opens a cat in region 1; after
        // that, the same pair is returned.
        Assert.Null(GuiController.Instance.MainGameWindow.TryApplyMagnet());
        PlayerData.PlayerProgressData.AddNewCatInRegion(1);
        Assert.Equal(new[] { 5, 5 }, GuiController.Instance.MainGameWindow.TryApplyMagnet().Select(c => c.Id));
    });

    [Fact]
    public void MagnetPopupSpendsNothingOnAPairPastLevel22() => Fresh.Run(() =>
    {
        Player.StartPlaying(Player.WholeTutorial);
        // Opens six cats in each of regions 0 to 3 and one in region 4, 25 in all.
        for (int region = 0; region < 5; region++)
            while (PlayerData.PlayerProgressData.GetCountOpenedCatsInRegion(region) < (region < 4 ? 6 : 1))
                PlayerData.PlayerProgressData.AddNewCatInRegion(region);
        GuiController.Instance.MainGameWindow.TryChangeRegion(3);
        Player.WaitFor(() => PlayerData.ActualRegion == 3 && !Player.MainCanvasBlocked, 5f, "region 3");
        for (int i = 0; i < 2; i++) GameController.Instance.CreateCat(23, CatsLifeZone.GetRandomVector2, false);
        SetDiamonds(5);

        Player.Tap(Player.Find<MagnetProgress>());
        Press("MagnetPopup", "YesButton");
        WaitNoPopups();
        // Gives a merge four seconds to happen if it would. None should, so the five diamonds and
        // both level-23 cats stay.
        Engine.Run(4f);
        Assert.Equal(5UL, PlayerData.PlayerResourcesData.Diamonds);
        Assert.Equal(2, PlayerData.PlayerResourcesData.GetCountCatsById(23));
        Assert.False(Player.MainCanvasBlocked);

        for (int i = 0; i < 2; i++) GameController.Instance.CreateCat(22, CatsLifeZone.GetRandomVector2, false);
        Player.Tap(Player.Find<MagnetProgress>());
        Press("MagnetPopup", "YesButton");
        // A level-22 pair does merge: one new level-23 cat joins the two already there, making 3,
        // and one diamond is spent.
        Player.WaitFor(() => PlayerData.PlayerResourcesData.GetCountCatsById(23) == 3, 5f, "the 22 pair merged");
        Assert.Equal(4UL, PlayerData.PlayerResourcesData.Diamonds);
    });

    [Fact]
    public void HatBoughtForDiamondsIsWornInTheFieldAfterARestart()
    {
        string folder = Fresh.NewFolder();
        Fresh.Run(() =>
        {
            Player.StartPlaying(Player.WholeTutorial);
            PlayerData.PlayerProgressData.AddNewCatInRegion(0);
            // Creates one cat of level 0 and one of level 1. CatsScrollNext below moves the shop
            // from the level-0 cat to the level-1 cat.
            for (int id = 0; id < 2; id++) GameController.Instance.CreateCat(id, CatsLifeZone.GetRandomVector2, false);
            SetDiamonds(1);

            Player.OpenLab("HatShopButton");
            Press("HatShopPopup", "CatsScrollNext");
            Press("HatShopPopup", "HatsScrollNext");
            Press("HatShopPopup", "BuyButton");
            Assert.Equal(0UL, PlayerData.PlayerResourcesData.Diamonds);
            // The one diamond pays for the hat, which goes on the level-1 cat only, while the
            // level-0 cat keeps hat_0.
            Assert.Equal("hat_1", HatOf(1));
            Assert.Equal("hat_0", HatOf(0));
            // Pauses, then quits. The second Fresh.Run gets the same folder and must find the hat
            // still worn.
            Engine.Pause(true);
            Engine.Quit();
        }, folder);
        Fresh.Run(() =>
        {
            Player.StartUntil("Game");
            Engine.Step();
            Assert.Equal("hat_1", HatOf(1));
            Assert.Equal("hat_0", HatOf(0));
        }, folder);
    }

    [Fact]
    public void HatIsBoughtOnceForItsPriceThenChosenFree() => Fresh.Run(() =>
    {
        Player.StartPlaying(Player.WholeTutorial);
        GameController.Instance.CreateCat(0, CatsLifeZone.GetRandomVector2, false);
        SetDiamonds(0);
        PlayerData.PlayerResourcesData.RemoveMoney(PlayerData.PlayerResourcesData.Coins, TypeMoney.Coin, false, true);

        GuiController.Instance.OpenHatShopPopup();
        // One step right is a hat paid in diamonds, so Buy opens NoDiamondsPopup. One more step is
        // hat 2, priced 20K in coins, whose Buy opens NoCoinsPopup.
        Press("HatShopPopup", "HatsScrollNext");
        Press("HatShopPopup", "BuyButton");
        Press("NoDiamondsPopup", "NoButton");
        Press("HatShopPopup", "HatsScrollNext");
        Assert.Equal("20K", Shop().transform.Find("Window/BuyButton/Text").GetComponent<Text>().text);
        Press("HatShopPopup", "BuyButton");
        Press("NoCoinsPopup", "NoButton");
        Assert.False(PlayerData.PlayerResourcesData.IsHatBoughtForCat(0, 2));
        Assert.Equal("hat_0", HatOf(0));

        PlayerData.PlayerResourcesData.AddMoney(25000, TypeMoney.Coin, false);
        Press("HatShopPopup", "BuyButton");
        double coins = PlayerData.PlayerResourcesData.Coins;
        // 25000 minus the 20000 price leaves 5000; the upper bound allows for coins earned during
        // the played frames.
        Assert.InRange(coins, 5000, 5100);
        Assert.Equal("hat_2", HatOf(0));
        Assert.True(Shop().transform.Find("Window/ChosenMark").gameObject.activeSelf);

        // Goes two steps back to hat 0, chooses it, then two steps forward to hat 2. Hat 2's
        // BuyButton is hidden because it is owned, and choosing it does not lower the coins.
        Press("HatShopPopup", "HatsScrollPrev");
        Press("HatShopPopup", "HatsScrollPrev");
        Press("HatShopPopup", "ChooseButton");
        Press("HatShopPopup", "HatsScrollNext");
        Press("HatShopPopup", "HatsScrollNext");
        Assert.False(Shop().transform.Find("Window/BuyButton").gameObject.activeSelf);
        Press("HatShopPopup", "ChooseButton");
        Assert.True(PlayerData.PlayerResourcesData.Coins >= coins);
        Assert.Equal("hat_2", HatOf(0));
    });

    static void SetDiamonds(int count)
    {
        // Removes the whole diamond balance, then adds count, so the balance ends at exactly
        // count.
        PlayerData.PlayerResourcesData.RemoveMoney(PlayerData.PlayerResourcesData.Diamonds, TypeMoney.Diamond, false, true);
        PlayerData.PlayerResourcesData.AddMoney(count, TypeMoney.Diamond, false);
    }

    /// <summary>
    /// Matches by name prefix because instantiated prefabs carry a suffix such as (Clone). Popups
    /// whose CanvasGroup is not interactable are skipped, and null means none matches.
    /// </summary>
    static BasePopup Popup(string name) =>
        Player.FindAll<BasePopup>().FirstOrDefault(p => p.name.StartsWith(name) && p.GetComponent<CanvasGroup>().interactable);

    static BasePopup Shop() => Popup("HatShopPopup");

    /// <summary>Presses the button of the popup once it is open, then lets a scroll finish moving.</summary>
    static void Press(string popup, string button)
    {
        Player.WaitFor(() => Popup(popup) != null, 3f, popup);
        Player.Tap(Popup(popup).transform.Find("Window/" + button));
        Engine.Run(0.5f);
    }

    static void WaitNoPopups() => Player.WaitFor(() => !GuiController.Instance.AnyPopupShowing(), 3f, "the popups closed");

    /// <summary>The hat a cat of the level wears in the field.</summary>
    static string HatOf(int idCat)
    {
        Cat cat = Player.FindAll<Cat>().First(c => c.GetId == idCat);
        // Reads the hatSprite renderer inside the cat's catsRenderingLogic, so it reports what the
        // field draws. First throws if no cat of that level is on screen.
        return ((SpriteRenderer)cat.Get("catsRenderingLogic").Get("hatSprite")).sprite.name;
    }
}
