/*
 * Checks that game state survives a restart. Each two-run test shares one folder from
 * Fresh.NewFolder: the first run plays and saves, and the second starts the game and compares what
 * it loads. A SaveData written in code with no saves counted is shown to be ignored. Old-version
 * PlayerPrefs from WriteOldSave are converted on the first start and then deleted.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveTests
{
    [Fact]
    public void ASavedGameComesBackWithItsCatInPlaceAndGoesToLoading()
    {
        string folder = Fresh.NewFolder();
        Fresh.Run(() =>
        {
            // Only RocketTap and DragMerge are passed. Opening a capsule gives the one level-0
            // cat, which is saved explicitly before quitting.
            Player.StartPlaying(TypeTutorialScenario.RocketTap, TypeTutorialScenario.DragMerge);
            Player.OpenCapsule();
            Engine.Run(1f);
            PlayerData.Save();
            Engine.Quit();
        }, folder);
        Fresh.Run(() =>
        {
            // Read before the game starts, so the values compared are the ones the first run
            // wrote.
            SaveData saved = SaveController.LoadPrefData<SaveData>("Data");
            Player.StartUntil("Loading");
            Assert.Equal(saved.LastSave, PlayerData.GetTimeOfLastSave);
            Assert.Equal(saved.ResourcesData.Money, PlayerData.PlayerResourcesData.Coins);
            Assert.True(PlayerData.PlayerProgressData.IsTypeTutorialScenarioPassed(TypeTutorialScenario.DragMerge));
            Assert.Equal(1, PlayerData.PlayerResourcesData.GetCountCatsById(0));

            Player.WaitFor(() => Player.Scene == "Game", 10f, "Game");
            Cat cat = Assert.Single(Player.FindAll<Cat>());
            // The cat comes back within 0.2 units of its saved position.
            Assert.InRange(((Vector3)saved.ResourcesData.Cats[0].Position - cat.transform.localPosition).magnitude, 0f, 0.2f);
        }, folder);
    }

    [Fact]
    public void ASaveThatCountsNoSavesStartsAfresh() => Fresh.Run(() =>
    {
        var save = new SaveData { SoundVolume = 0.1f, MusicVolume = 0.1f };
        save.ResourcesData.Diamonds = 50;
        save.StatisticData.IsIntoComicsShown = true;
        SaveController.SavePrefData("Data", save);

        Player.StartUntil("Comics");
        // Each value is back to its default despite the save: 5 diamonds, full volumes, and comics
        // not shown.
        Assert.Equal(5ul, PlayerData.PlayerResourcesData.Diamonds);
        Assert.Equal(1f, PlayerData.SoundVolume);
        Assert.Equal(1f, PlayerData.MusicVolume);
        Assert.False(PlayerData.PlayerStatisticData.IsComicsShown);
    });

    /// <summary>The old version's PlayerPrefs: coins over two ints, diamonds, cats and crates by level,
    /// hats bought and worn, the tutorial's steps, the sound switches.</summary>
    static void WriteOldSave()
    {
        // Coins are split over two ints: high 1 and low 1234 make (1 << 32) + 1234 = 4294968530.
        PlayerPrefs.SetInt("coins_lowBits", 1234);
        PlayerPrefs.SetInt("coins_highBits", 1);
        PlayerPrefs.SetInt("crystalls", 9);
        // The assertions show these keys count levels from 1: cat1atGame gives 2 cats of level 0,
        // and cat3atGame gives 1 cat of level 2. catsOpened 3 gives 4 opened cats.
        PlayerPrefs.SetInt("cat1atGame", 2);
        PlayerPrefs.SetInt("cat3atGame", 1);
        PlayerPrefs.SetInt("crate0atGame", 3);
        PlayerPrefs.SetInt("catsOpened", 3);
        // Hat 2 is bought for cat 0, and OrganicHat for0 makes hat 5 the one it wears.
        PlayerPrefs.SetInt("hatsBought0for2", 1);
        PlayerPrefs.SetInt("hatsBought0for5", 1);
        PlayerPrefs.SetInt("OrganicHat for0", 5);
        for (int i = 0; i < 4; i++) PlayerPrefs.SetInt("TutorState" + i, 1);
        // Only soundEnabled is set, so sound converts to 1 and music to 0.
        PlayerPrefs.SetInt("soundEnabled", 1);
    }

    [Fact]
    public void TheOldVersionsSaveIsConvertedOnTheFirstStartOnly()
    {
        string folder = Fresh.NewFolder();
        Fresh.Run(() =>
        {
            WriteOldSave();
            Player.StartUntil("Comics");
            var resources = PlayerData.PlayerResourcesData;
            Assert.Equal((1ul << 32) + 1234, resources.Coins);
            Assert.Equal(9ul, resources.Diamonds);
            Assert.Equal((1f, 0f), (PlayerData.SoundVolume, PlayerData.MusicVolume));
            Assert.Equal(2, resources.GetCountCatsById(0));
            Assert.Equal(1, resources.GetCountCatsById(2));
            Assert.Equal(3, resources.GetCapsulesArray().Length);
            Assert.Equal(4, PlayerData.PlayerProgressData.GetCountOpenedCats());
            Assert.True(resources.IsHatBoughtForCat(0, 2));
            Assert.Equal(5, resources.GetActualHatOfCat(0, 0));
            Assert.False(resources.IsHatBoughtForCat(1, 2));
            // Each step counts as passed only with the next: steps 0-2 pass, step 3 waits for step 4.
            Assert.Equal(new[] { TypeTutorialScenario.RocketTap, TypeTutorialScenario.DragMerge, TypeTutorialScenario.ShowUnlock },
                Enum.GetValues<TypeTutorialScenario>().Where(PlayerData.PlayerProgressData.IsTypeTutorialScenarioPassed));
            // The old keys are deleted and the new save is written, so the second run converts
            // nothing again and still finds 3 cats, 3 capsules and 9 diamonds.
            Assert.False(PlayerPrefs.HasKey("coins_lowBits"));
            Assert.True(SaveController.HasSaveGame("Data"));

            var comics = Player.Find<ComicsController>();
            while (Player.Scene == "Comics") Player.Tap(comics);
            Player.WaitFor(() => Player.Scene == "Game", 10f, "Game");
            Engine.Step();
            Assert.Equal(3, Player.FindAll<Cat>().Length);
            Assert.Equal(3, Player.FindAll<Capsule>().Length);
            Engine.Quit();
        }, folder);
        Fresh.Run(() =>
        {
            Player.StartUntil("Loading");
            Assert.Equal(3, PlayerData.PlayerResourcesData.GetCatsInRegion(0).Length);
            Assert.Equal(3, PlayerData.PlayerResourcesData.GetCapsulesArray().Length);
            Assert.Equal(9ul, PlayerData.PlayerResourcesData.Diamonds);
        }, folder);
    }
}
