/*
 * Drives the advertising wrapper through the shared GameTest harness. The tests check the load log
 * after a fresh start, how often interstitials open across rounds, the coin reward after a
 * finished video, and which callback a non-skippable video runs.
 */
using AppodealAds.Unity.Api;
using UnityEngine;
using Xunit;

public class AdsTests : GameTest
{
    [Fact]
    public void AdsStartWithEveryCallbackSet()
    {
        // Restart quits and starts again on the same prefs file, so these lines come from the
        // second start alone.
        string printed = Restart();
        Assert.Contains("log Banner loaded", printed);
        Assert.Contains("log Interstitial loaded", printed);
        Assert.Contains("log Skippable Video loaded", printed);
    }

    [Fact]
    public void InterstitialShowsOnTheFirstRoundAndEverySixthAfter()
    {
        string printed = "";
        for (int round = 1; round <= 13; round++) printed += Play("call AdvertismentManager ShowInterstitial");
        // Splitting on the phrase gives one piece more than it has occurrences. Three openings in
        // 13 calls match rounds 1, 7 and 13.
        Assert.Equal(3, printed.Split("log Interstitial opened").Length - 1);
        // An interstitial grants nothing: a second later there is no coin animation and the
        // balance is still 0.
        Assert.DoesNotContain("presentCoins", Play("wait 1"));
        Assert.Equal(0, PlayerPrefs.GetInt("coins"));
    }

    [Theory]
    [InlineData("call MenuManager BuySandboxLevel 0", 2, "text coinsText: 100 $")]
    [InlineData("call MenuManager GoToLevel 0", 128, "text coinsText: 100 coins")]
    public void FinishedVideoGrantsCoinsShownOnTheHudThatIsThere(string openScene, int adType, string shown)
    {
        Play(openScene + "; wait 0.1");
        Appodeal.show(adType, "test");
        // Coins are not granted when the video is shown, only after time passes in the next Play.
        Assert.Equal(0, PlayerPrefs.GetInt("coins"));
        string printed = Play("wait 1");
        Assert.Contains("anim presentCoins: presentCoins", printed);
        Assert.Contains(shown, printed);
        Assert.Equal(100, PlayerPrefs.GetInt("coins"));
    }

    [Fact]
    public void NonSkippableVideoRunsItsCallbackOnceWhenWatchedAndItsFailCallbackWhenNotShown()
    {
        int finished = 0, failed = 0;
        AdManager.manager.ShowNonSkipableVideo(() => finished++, () => failed++);
        Play("call AdvertismentManager ShowInterstitial");
        Assert.Equal(1, finished);
        Assert.Equal(0, failed);

        // After this re-initialization the next request runs only its fail callback, so finished
        // stays at 1.
        Appodeal.initialize("", 0);
        AdManager.manager.ShowNonSkipableVideo(() => finished++, () => failed++);
        Assert.Equal(1, finished);
        Assert.Equal(1, failed);
    }
}
