using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstStartMakesANewGameAndShowsTheComicsThenLoadingThenGame() => Fresh.Run(() =>
    {
        Player.StartUntil("Comics");
        Assert.Equal(5ul, PlayerData.PlayerResourcesData.Diamonds);
        Assert.Equal(1f, PlayerData.SoundVolume);
        Assert.Equal(1f, PlayerData.MusicVolume);
        Assert.False(PlayerData.PlayerStatisticData.IsComicsShown);

        var comics = Player.Find<ComicsController>();
        for (int i = 0; i < 3; i++) Player.Tap(comics);
        Player.WaitFor(() => Player.Scene == "Loading", 1f, "Loading");
        Assert.True(PlayerData.PlayerStatisticData.IsComicsShown);
        Player.WaitFor(() => Player.Scene == "Game", 10f, "Game");
    });

    [Fact]
    public void ASavedGameIsLoadedAndGoesToLoading()
    {
        string folder = Fresh.NewFolder();
        Fresh.Run(() =>
        {
            Player.StartUntil("Comics");
            PlayerData.PlayerStatisticData.IsComicsShown = true;
            PlayerData.PlayerResourcesData.AddMoney(7, TypeMoney.Diamond, false);
            PlayerData.Save();
            Assert.Equal(1u, SaveController.LoadPrefData<SaveData>("Data").SaveCount);
            Engine.Quit();
        }, folder);
        Fresh.Run(() =>
        {
            Player.StartUntil("Loading");
            Assert.Equal(12ul, PlayerData.PlayerResourcesData.Diamonds);
            PlayerData.Save();
            Assert.Equal(2u, SaveController.LoadPrefData<SaveData>("Data").SaveCount);
        }, folder);
    }
}
