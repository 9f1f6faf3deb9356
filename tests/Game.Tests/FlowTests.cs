/*
 * Checks the Loading scene's percentage text and banner, the translation of every cat's texts, and
 * the 2D sound sources with the music. Each body runs through Fresh.Run. The loading test runs
 * twice on AdsTests.Returning's folder, the second time with AdsDisabled set in PlayerPrefs.
 */
using System.Collections.Generic;
using System.Linq;
using Dordevel;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FlowTests
{
    /// <summary>
    /// Holds each distinct text Loading showed, in order; it starts empty in each run.
    /// </summary>
    static readonly List<string> texts = new List<string>();

    /// <summary>Plays the Loading scene through, keeping each text it shows; the banner stays down
    /// until it reaches 100%.</summary>
    static void PlayLoading()
    {
        Player.StartUntil("Loading");
        Text text = Player.Find<SceneLoading>().loadingText;
        while (Player.Scene == "Loading")
        {
            // Fails if the banner is on before the text ends in " 100%".
            Assert.False(AdsTests.BannerOn && !text.text.EndsWith(" 100%"), text.text);
            if (texts.LastOrDefault() != text.text) texts.Add(text.text);
            Engine.Step();
        }
        Player.NoErrors();
    }

    [Fact]
    public void LoadingCountsToAHundredPercentThenShowsTheBannerUnlessAdsAreDisabled()
    {
        string folder = AdsTests.Returning();
        Fresh.Run(() =>
        {
            PlayLoading();
            // Drops the "Loading... " prefix and the trailing % to get each percent, which must
            // rise without going down.
            List<int> percents = texts.Select(t => int.Parse(t.Substring("Loading... ".Length).TrimEnd('%'))).ToList();
            Assert.True(percents.Count > 10);
            Assert.Equal(percents.OrderBy(p => p), percents);
            Assert.Equal(100, percents.Last());
            Player.WaitFor(() => Player.Scene == "Game", 1f, "Game");
            Assert.True(AdsTests.BannerOn);
        }, folder);
        Fresh.Run(() =>
        {
            PlayerPrefs.SetInt("AdsDisabled", 1);
            PlayLoading();
            Player.WaitFor(() => Player.Scene == "Game", 1f, "Game");
            Engine.Run(1f);
            Assert.False(AdsTests.BannerOn);
        }, folder);
    }

    [Fact]
    public void EveryCatHasItsTextsAndAKeyWithoutTextComesBackAsItself() => Fresh.Run(() =>
    {
        Assert.Equal("no_such_key", Localizator.Translate("no_such_key"));
        foreach (CatDBItem cat in CatsAndUniversesDB.GetAllCatInfos(0))
        {
            Assert.NotEqual(cat.Name, Localizator.Translate(cat.Name));
            Assert.NotEqual(cat.Description, Localizator.Translate(cat.Description));
        }
    });

    [Fact]
    public void SoundsPlayByNameOnA2DSourceAndTheMusicPlaysOn() => Fresh.Run(() =>
    {
        Player.StartPlaying(TypeTutorialScenario.RocketTap);
        AudioSource music = Player.Find<MainMusicController>().GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        Player.WaitFor(() => Player.Landed().Length > 0, 12f, "a capsule");
        Assert.True(music.isPlaying, "the next track");
        Player.Tap(Player.Landed()[0]);

        AudioSource[] sources = Player.Find<SoundController>().transform.Find("Parent 2D").GetComponentsInChildren<AudioSource>();
        Assert.Equal(5, sources.Length);
        // Only the capsule sound is playing, and it does not loop.
        AudioSource playing = Assert.Single(sources, s => s.isPlaying);
        Assert.Equal("OpenCapsule", playing.clip.name);
        Assert.False(playing.loop);
        // Four sounds take the free sources; a fifth takes one of the busy ones.
        for (int i = 0; i < 5; i++) SoundController.Play2D("Diamond");
        Assert.All(sources, s => Assert.True(s.isPlaying));
        Assert.InRange(sources.Count(s => s.clip.name == "Diamond"), 4, 5);
        Player.NoErrors();
    });
}
