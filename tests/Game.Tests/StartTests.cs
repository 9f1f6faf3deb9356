/*
 * Plays a first launch on an empty save, checks the new game's starting diamonds, volumes and
 * unseen comics, then taps through the comics, which lead to the loading scene and then the game.
 */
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
}
