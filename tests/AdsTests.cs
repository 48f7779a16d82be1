/*
 * Tests that drive the AdsManager singleton through its public calls and check which lines it
 * writes to the shared Log, with Count tallying matching lines. Static switches on the ad network
 * types, InterstitialAd.LoadFails and Advertisement.Result, make loads fail or set how a video
 * ends. Some calls try the Google interstitial first: LoadingAd, NextButton, HomeButton, ExitAd
 * and ReplayButton. Others try Unity Ads first: GamePauseAd, GameFailAd, GameCompAd and SettingAd.
 * Each falls back to the other network when its first choice is unavailable.
 */
using System;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class AdsTests : SceneTest
{
    /// <summary>
    /// Counts lines, not occurrences: a line holding the text twice counts once. For example,
    /// "a\nab\nc" with "a" gives 2. Splitting only on '\n' leaves any '\r' at the end of a line,
    /// which Contains ignores.
    /// </summary>
    static int Count(string log, string text)
    {
        return log.Split('\n').Count(line => line.Contains(text));
    }

    [Fact]
    public void OneAdsManagerStartsBothNetworksInTestModeAndSurvivesLoads()
    {
        Menu();
        AdsManager first = AdsManager.Instance;

        Assert.Contains("Unity Ads initialized with game ID 1234567 in test mode", Log);
        Assert.Contains("Google Mobile Ads initialized", Log);
        Assert.Contains("Google banner loads ca-app-pub-3940256099942544/6300978111", Log);
        Assert.Contains("Google interstitial loads ca-app-pub-3940256099942544/1033173712", Log);
        Assert.Contains("Google rewarded video loads ca-app-pub-3940256099942544/5224354917", Log);
        // A second Menu load must reuse the first manager and must not initialize Google Mobile
        // Ads again. The count of one below proves the second part.
        Menu();
        Assert.Same(first, AdsManager.Instance);
        // UnityEngine.Object converts to false once destroyed, so this checks that the scene load
        // did not destroy the manager.
        Assert.True(first);
        Assert.Equal(1, Count(Log, "Google Mobile Ads initialized"));
    }

    [Fact]
    public void WithoutAGameIdUnityAdsStaysOffAndUnityFirstCallsShowTheInterstitial()
    {
        // The scene is loaded directly rather than through Menu() so the game ID can be emptied
        // before the frame in which Unity Ads initializes.
        SceneManager.LoadScene("Menu");
        AdsManager.Instance.UnityAdsIds = "";
        Frames(1);
        Assert.Contains("Error: Failed to initialize Unity Ads. Game ID is null or empty.", Log);
        ClearLog();

        // With Unity Ads off, each of these four Unity-first calls must fall back to the Google
        // interstitial, which gives the count of 4.
        AdsManager.Instance.GamePauseAd();
        AdsManager.Instance.GameFailAd();
        AdsManager.Instance.GameCompAd();
        AdsManager.Instance.SettingAd();

        Assert.False(Advertisement.isInitialized);
        Assert.Equal(4, Count(Log, "Google interstitial shows"));
    }

    [Fact]
    public void BannerShowsAndHides()
    {
        Menu();

        AdsManager.Instance.ShowBanner();
        AdsManager.Instance.HideBanner();

        // Dropping '\r' makes the two lines adjacent on any line ending, so this also checks that
        // hide follows show with nothing in between.
        Assert.Contains("Google banner shows\nGoogle banner hides", Log.Replace("\r", ""));
    }

    [Fact]
    public void InterstitialShowsAndReloadsWhenClosed()
    {
        Menu();
        ClearLog();

        // The initial load was cleared from the log, so each show must trigger exactly one reload:
        // two shows, two loads.
        AdsManager.Instance.ShowAdmobInterstetials();
        AdsManager.Instance.ShowAdmobInterstetials();

        Assert.Equal(2, Count(Log, "Google interstitial shows"));
        Assert.Equal(2, Count(Log, "Google interstitial loads"));
    }

    [Fact]
    public void FailedInterstitialLoadsAreRetriedAndUnityStandsIn()
    {
        Menu();
        // With LoadFails set, the reload after this show fails and leaves no interstitial ready.
        InterstitialAd.LoadFails = true;
        AdsManager.Instance.ShowAdmobInterstetials();
        ClearLog();

        // One frame produces exactly one retry load. The five Google-first calls that follow then
        // each fall back to Unity's default placement.
        Frames(1);
        Assert.Equal(1, Count(Log, "Google interstitial loads"));
        AdsManager.Instance.LoadingAd();
        AdsManager.Instance.NextButton();
        AdsManager.Instance.HomeButton();
        AdsManager.Instance.ExitAd();
        AdsManager.Instance.ReplayButton();
        Assert.Equal(5, Count(Log, "Unity Ads shows the default placement"));
        // Once loads succeed again, one frame lets the retry fill the interstitial, so the next
        // show comes from Google again.
        InterstitialAd.LoadFails = false;
        Frames(1);
        ClearLog();
        AdsManager.Instance.ShowAdmobInterstetials();
        Assert.Contains("Google interstitial shows", Log);
    }

    [Fact]
    public void UnitySkippableVideoShows()
    {
        Menu();

        AdsManager.Instance.ShowUnitySkippable();

        Assert.Contains("Unity Ads shows the default placement", Log);
    }

    [Fact]
    public void RewardedVideoReportsItsResultWithTheRewardAsked()
    {
        Menu();
        string results = "";
        // The handler appends "result reward amount;" per callback. The expected text shows that
        // the callback reports Skip for ShowResult.Skipped, so its results have their own names.
        AdsManager.Instance.OnRewardedVideoCallBack += (result, reward, amount) => results += result + " " + reward + " " + amount + ";";

        // Advertisement.Result has not been set in this test yet, and this first video reports
        // Completed.
        AdsManager.Instance.RewardedVideo(AdsManager.RewardType.Gold, 2);
        Advertisement.Result = ShowResult.Skipped;
        AdsManager.Instance.RewardedVideo(AdsManager.RewardType.Cash, 1);
        Advertisement.Result = ShowResult.Failed;
        AdsManager.Instance.RewardedVideo(AdsManager.RewardType.DoubleReward, 3);

        Assert.Equal("Completed Gold 2;Skip Cash 1;Failed DoubleReward 3;", results);
        Assert.Equal(3, Count(Log, "Unity Ads shows rewardedVideo"));
    }

    [Fact]
    public void GameEventAdsTryTheirNetworksInOrder()
    {
        Menu();
        AdsManager ads = AdsManager.Instance;
        ClearLog();

        // The Google-first group must show five interstitials and no Unity ad.
        foreach (Action call in new Action[] { ads.LoadingAd, ads.NextButton, ads.HomeButton, ads.ExitAd, ads.ReplayButton })
        {
            call();
        }
        Assert.Equal(5, Count(Log, "Google interstitial shows"));
        Assert.Equal(0, Count(Log, "Unity Ads shows"));
        // The Unity-first group adds four Unity shows and leaves the Google count at 5, so a Unity
        // show that succeeds calls no interstitial as well.
        foreach (Action call in new Action[] { ads.GamePauseAd, ads.GameFailAd, ads.GameCompAd, ads.SettingAd })
        {
            call();
        }
        Assert.Equal(4, Count(Log, "Unity Ads shows"));
        Assert.Equal(5, Count(Log, "Google interstitial shows"));
    }

    [Fact]
    public void EachAdTestButtonReachesItsAdCall()
    {
        Menu();
        AdTEst panel = Object.FindObjectOfType<AdTEst>();
        // Each AdTEst button method is paired with a log fragment. "Unity Ads shows the default"
        // is a prefix of the default-placement line.
        var buttons = new (Action press, string shown)[]
        {
            (panel.ShoWBanner, "Google banner shows"), (panel.Hide, "Google banner hides"),
            (panel.UnitySkip, "Unity Ads shows the default"), (panel.UnityRewarded, "Unity Ads shows rewardedVideo"),
            (panel.Interstitial, "Google interstitial shows"), (panel.Rewarded, "Google rewarded video shows"),
            (panel.loading, "Google interstitial shows"), (panel.Pause, "Unity Ads shows the default"),
            (panel.Fail, "Unity Ads shows the default"), (panel.Comp, "Unity Ads shows the default"),
            (panel.Exit, "Google interstitial shows"), (panel.Setting, "Unity Ads shows the default"),
            (panel.next, "Google interstitial shows"), (panel.Replay, "Google interstitial shows"),
            (panel.Home, "Google interstitial shows"), (panel.Rewardedvideo, "Unity Ads shows rewardedVideo")
        };

        foreach (var button in buttons)
        {
            // The log is cleared before each press, so a match can only come from that button.
            ClearLog();
            button.press();
            Assert.Contains(button.shown, Log);
        }
    }
}
