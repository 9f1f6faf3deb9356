/*
 * Tests of the game's ad handling. Each test runs through Fresh.Run on a data folder made by
 * Returning, an earlier session that finishes the tutorial without setting up ads. The plugin
 * comes from DordevelLocator, and the banner state is read by reflection from the plugin's private
 * _banner field. What the ad networks did is judged by counting lines in the console output that
 * Log captures around an action. Engine.Run advances game time, so the tests can cross the
 * interstitial delay and the ads timer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Dordevel;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class AdsTests
{
    /// <summary>
    /// Shared by every test in the class and not cleared between them; only the rewarded-video test
    /// appends to it, and its exact-sequence assert depends on that staying so.
    /// </summary>
    static readonly List<string> calls = new List<string>();

    internal static DordevelPlugin Plugin => (DordevelPlugin)DordevelLocator.getPlugin();

    /// <summary>Whether the game wants the banner up (the plugin's banner wrapper).</summary>
    internal static bool BannerOn => typeof(DordevelPlugin).GetField("_banner", BindingFlags.NonPublic | BindingFlags.Instance)
        .GetValue(Plugin) is DordevelBannerWrapper banner && banner.IsEnabled;

    /// <summary>A data folder holding the game of a player who has seen the comics and passed the tutorial.</summary>
    internal static string Returning()
    {
        string folder = Fresh.NewFolder();
        // The session runs on the new folder, and that folder is handed to later Fresh.Run calls,
        // which start from whatever this session left in it.
        Fresh.Run(() =>
        {
            Player.StartPlaying(Player.WholeTutorial);
            // During the tutorial session no interstitial is loaded and no AdsBehaviour exists, so
            // ads come up only in the later, returning start.
            Assert.False(Plugin.IsInterstitialLoaded);
            Assert.Null(Player.Find<AdsBehaviour>());
            Engine.Quit();
        }, folder);
        return folder;
    }

    /// <summary>What the game logs while the action runs.</summary>
    internal static string Log(Action action)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        // The finally block restores the original writer even when the action throws, so a failing
        // assert inside Log doesn't swallow the output of later tests.
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    /// <summary>
    /// The text is escaped so dots and spaces match literally, and matches don't overlap:
    /// Count("a.a.", "a.") gives 2.
    /// </summary>
    static int Count(string log, string text) => Regex.Matches(log, Regex.Escape(text)).Count;

    [Fact]
    public void AReturningStartInitsThePluginWithTheBannerHidden() => Fresh.Run(() =>
    {
        Engine.Start("Init");
        Assert.True(Plugin.IsInterstitialLoaded);
        Assert.True(Plugin.IsRewardedVideoLoaded);
        // The banner is off right after Init; the last test shows it on once the Game scene is
        // reached.
        Assert.False(BannerOn);
        Assert.NotNull(Plugin.GetGameObject().GetComponent<AdsBehaviour>());
        Player.WaitFor(() => Player.Scene == "Loading", 5f, "Loading");
    }, Returning());

    [Fact]
    public void TokenSettingsWithOnlyTheBannersAdMobIdLeaveAdMobsInterstitialAndVideoOff() => Fresh.Run(() =>
    {
        ((IDCheckerInternalDordevel.SerializationWrap)Resources.Load(Dordevel.IDChecker.DordevelIDChecker.LocalTokenStoragePath))
            .data[0].admobUnits = new[] { "ca-app-pub-0000000000000000/0000000001" };
        // The token asset is edited before Engine.Start, so initialisation sees only the banner's
        // AdMob id.
        string log = Log(() => Engine.Start("Init"));
        Player.NoErrors();
        Assert.Equal(1, Count(log, "Begin load banner  ca-app-pub-0000000000000000/0000000001"));
        // No AdMob interstitial or rewarded load is logged, yet both loaded flags below are true,
        // so other networks supply them.
        Assert.Equal(0, Count(log, "Admob interstitial loaded") + Count(log, "Admob rewarded loaded"));
        Assert.True(Plugin.IsInterstitialLoaded);
        Assert.True(Plugin.IsRewardedVideoLoaded);
    }, Returning());

    [Fact]
    public void WithUnityAdsNotReadyAdMobsRewardedVideoCompletesThenClosesOnceAndAnotherLoads() => Fresh.Run(() =>
    {
        // Unity Ads' video (the path of the store's ad rewards) is not ready: AdMob's plays.
        Player.StartUntil("Loading");
        Engine.Run(1f);
        Advertisement.Initialize(null);
        Assert.True(Plugin.IsRewardedVideoLoaded);
        string log = Log(() =>
        {
            // Each callback appends its name, so the assert below proves complete came before
            // close and each came exactly once.
            Plugin.ShowRewardedVideoAd(() => calls.Add("complete"), () => calls.Add("close"));
            Engine.Run(1f);
        });
        Assert.Equal(1, Count(log, "Show Admob rewarded"));
        Assert.Equal(new[] { "complete", "close" }, calls);
        // Still true after the show, so a fresh rewarded video has been loaded in place of the one
        // played.
        Assert.True(Plugin.IsRewardedVideoLoaded);
        Player.NoErrors();
    }, Returning());

    [Fact]
    public void InterstitialsKeepTheirDelayAndGoToTheFirstReadyNetwork() => Fresh.Run(() =>
    {
        Player.StartUntil("Loading");
        Engine.Run(1f);
        // DordevelAds (its Android SDK is absent) is never ready, so Unity Ads comes next; a second
        // call within InterstitialMinimalDelay (5 s) shows nothing.
        string log = Log(() =>
        {
            Plugin.ShowInterstitial();
            // The second call comes 4.5 s after the first, inside the 5 s delay, so it shows
            // nothing: one DordevelAds try and one Unity Ads show in all.
            Engine.Run(4.5f);
            Plugin.ShowInterstitial();
        });
        Assert.Equal(1, Count(log, "Try show DordevelAds interstitial"));
        Assert.Equal(1, Count(log, "Show UnityAds interstitial"));
        Assert.Equal(0, Count(log, "Admob interstitial"));

        // Unity Ads not ready: AdMob shows, once the delay has passed, and no second time at once.
        Advertisement.Initialize(null);
        log = Log(() =>
        {
            // Together with the 4.5 s above this makes 5.5 s since the last shown interstitial,
            // past the 5 s delay.
            Engine.Run(1f);
            Plugin.ShowInterstitial();
            // Comes at once after the AdMob show, inside the new delay, so the count of AdMob
            // shows stays at one.
            Plugin.ShowInterstitial();
        });
        Assert.Equal(1, Count(log, "Show Admob interstitial"));
        Assert.Equal(0, Count(log, "Show UnityAds interstitial"));
        Assert.True(Plugin.IsInterstitialLoaded);
        Player.NoErrors();
    }, Returning());

    /// <summary>Opens the laboratory and taps its wiki button; what the game logs meanwhile.</summary>
    static string OpenWiki()
    {
        Player.OpenLab();
        Engine.Run(0.5f);
        // Only the tap runs inside Log, so the count covers what the wiki button triggers and not
        // the opening of the laboratory.
        return Log(() => Player.Press(Player.Find<LaboratoryPanel>(), "WikiButton"));
    }

    [Fact]
    public void InterstitialsWaitForTheAdsTimerAndTheBannerHidesUnderPopups() => Fresh.Run(() =>
    {
        Player.StartUntil("Game");
        Assert.True(BannerOn);
        // Before the ads timer allows it, the wiki tap logs nothing about interstitials at all.
        Assert.Equal(0, Count(OpenWiki(), "interstitial"));
        Player.WaitFor(() => !BannerOn, 1f, "the banner to hide under the popup");
        GuiController.Instance.GetActivePopup<WikiPopup>().PressNo();
        Player.WaitFor(() => BannerOn, 2f, "the banner back");

        // Waits up to 120 s of game time for the ads timer to allow an interstitial again.
        Player.WaitFor(() => AdsBehaviour.CanShowInterstitial, 120f, "the ads timer");
        Assert.Equal(1, Count(OpenWiki(), "Show UnityAds interstitial"));
        // Showing one resets the timer, so CanShowInterstitial is false right after.
        Assert.False(AdsBehaviour.CanShowInterstitial);
        // The wiki popup still opens behind the interstitial.
        Assert.NotNull(GuiController.Instance.GetActivePopup<WikiPopup>());
    }, Returning());
}
