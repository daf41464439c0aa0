/*
 * Drives the single-game dialogs through the World helpers: continuing after a death, game over
 * and replay, pause, the shop, boosters and the ad manager. Each test loads a scene, acts by
 * helper hits and button clicks, and lets simulated time pass with Host.Run so delayed dialogs
 * appear. It then checks named texts, shown objects, Time.timeScale, gold and lines of the
 * captured log. Ad and purchase outcomes are set by stub switches such as AdRequest.FailToLoad,
 * Advertisement.isInitialized and UnityPurchasing.PayForTest.
 */
using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

public class DialogTests : World
{
    [Fact]
    public void TheFirstDeathIsContinuedByVideoAndTheNextEndsTheGame()
    {
        Load("Game");
        Player first = SingleGame.Instance.currentPlayer;
        Hit(Enemies()[0], BodyType.HEADSHOT, first);
        // Once the wave is cleared, Enemies()[0] on the next line is an enemy of the following
        // wave.
        Host.Run(2.5f);
        Hit(first, BodyType.HEADSHOT, Enemies()[0]);
        Host.Run(0.5f);
        // Half a second after the death the continue dialog is up with its countdown still at 5.
        Assert.Equal("5", Text("Time"));
        Click("ContinueButton");
        Host.Run(0.5f);
        Assert.False(Shown("ContinueDialog"));
        Player second = SingleGame.Instance.currentPlayer;
        Assert.True(second != first && !second.IsDead);
        Hit(second, BodyType.HEADSHOT, Enemies()[0]);
        Host.Run(0.5f);
        // The second death ends the game: one kill gives score and high score 1, and the best icon
        // marks the new record.
        Assert.Equal(new[] { "1", "1", "5" }, new[] { Text("Score"), Text("HighScore"), Text("Reward") });
        Assert.True(Shown("BestIcon"));
        Click("ReplayButton");
        Host.Frame();
        Assert.Contains("Interstitial shown", log.ToString());
        Assert.NotSame(first, SingleGame.Instance.currentPlayer);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void WithoutAVideoOrAtTheCountdownsEndTheGameIsOver()
    {
        // Together these switches leave no video to show, so the continue button falls back to the
        // message checked below.
        AdRequest.FailToLoad = true;
        Advertisement.isInitialized = false;
        Load("Game");
        Host.Run(1);
        Hit(SingleGame.Instance.currentPlayer, BodyType.HEADSHOT, Enemies()[0]);
        Host.Run(0.5f);
        Click("ContinueButton");
        Assert.Equal("Sorry! Fail Load Video At The Time!", Text("NoNetwork"));
        Click("ReplayButton");
        Host.Run(0.5f);
        Assert.Equal("0", Text("Score"));
        Assert.False(Shown("BestIcon"));
        Click("MenuButton");
        Host.Frame();
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        Load("Game");
        Hit(SingleGame.Instance.currentPlayer, BodyType.HEADSHOT, Enemies()[0]);
        // Without continuing, the game-over dialog appears between 6 and 6.5 seconds after the
        // death.
        Host.Run(6);
        Assert.False(Shown("GameOverDialog"));
        Host.Run(0.5f);
        Assert.True(Shown("GameOverDialog"));
    }

    [Fact]
    public void PauseFreezesTimeResumeRestoresItAndMenuGoesHome()
    {
        Load("Game");
        Click("PauseButton");
        Assert.Equal(0, Time.timeScale);
        Host.Frame();
        Click("ResumeButton");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("PauseDialog"));
        Click("PauseButton");
        Host.Frame();
        Click("MenuButton");
        // Leaving through the menu puts timeScale back to 1 at once, while the scene change
        // follows a frame later.
        Assert.Equal(1, Time.timeScale);
        Host.Frame();
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        Load("VsGame");
        Click("PauseButton");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("MutilplyPauseDialog"));
    }

    [Fact]
    public void TheShopSellsOnlyWhatIsPaidAndClosingItRestoresTime()
    {
        Load("Game");
        Click("GoldButton");
        Host.Run(0.5f);
        Assert.Equal(0, Time.timeScale);
        Click("Pack1");
        Assert.Contains("OnPurchaseFailed", log.ToString());
        // A pack that was not paid for fails and adds no gold.
        Assert.Equal(0, Game.Gold);
        UnityPurchasing.PayForTest(Purchaser.CoinPack02);
        Host.Run(0.5f);
        // Paying for the second coin pack adds 42000 gold, shows it in the Coin text and logs a 2
        // USD purchase event.
        Assert.Equal(42000, Game.Gold);
        Assert.Equal("42000", Text("Coin"));
        Assert.Contains("FB purchase event: 2 USD productId=" + Purchaser.CoinPack02, log.ToString());
        Click("CloseButton");
        Host.Run(0.5f);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("ShopDialog"));
        Purchaser.Instance.RestorePurchases();
        Assert.Contains("Not supported on this platform", log.ToString());
    }

    [Fact]
    public void ABoosterSpendsAHeldOneThenGoldOnceADoubleTapThenOpensTheShop()
    {
        Load("Game");
        Player player = SingleGame.Instance.currentPlayer;
        Hit(player, BodyType.Body2, Enemies()[0]);
        BoosterItem.SetNumberItem(BoosterType.Health, 1);
        Game.Gold = 100;
        Assert.Equal("1", Text("Number"));
        Click("HealthBooster");
        // The held booster is spent first: health goes from 0.5 after the body hit back to 1, and
        // the counter turns into the yellow price -100.
        Assert.Equal(1, Health(player));
        Assert.Equal(0, BoosterItem.GetNumberItem(BoosterType.Health));
        Assert.Equal("-100", Text("Number"));
        Assert.Equal(Color.yellow, Object.FindObjectsOfType<UnityEngine.UI.Text>().First(t => t.name == "Number").color);
        Host.Run(0.3f);
        // Two clicks in the same moment spend the 100 gold only once, leaving 0, and Plus is shown
        // to offer more.
        Click("HealthBooster");
        Click("HealthBooster");
        Assert.Equal(0, Game.Gold);
        Assert.True(Shown("Plus"));
        Host.Run(0.3f);
        // With no booster and no gold left, a click opens the shop half a second later.
        Click("HealthBooster");
        Host.Run(0.5f);
        Assert.True(Shown("ShopDialog"));
    }

    [Fact]
    public void AdsTakeTheirIdsFromRemoteSettingsAndReportRewards()
    {
        Load("Game");
        Host.Run(1);
        Assert.Contains("Interstitial loaded: YOUR_ADMOB_INTERSTITIAL_ID", log.ToString());
        AdsManager.Instance.ShowFull();
        Assert.Contains("Interstitial shown", log.ToString());
        Assert.Equal(1, Time.timeScale);
        var results = new List<string>();
        AdsManager.Instance.OnRewardResult += (rewarded, type) => results.Add(rewarded + " " + type);
        // Each reward video reports through OnRewardResult with the rewarded flag and the ad type
        // it was shown for.
        AdsManager.Instance.ShowRewardVideo(true, AdsFullType.Continue);
        // Only the reward zone is ready, not the default placement.
        Advertisement.notReadyPlacement = "";
        AdsManager.Instance.rewardUnityZoneId = "rewardedVideo";
        AdsManager.Instance.ShowRewardVideo(false, AdsFullType.Normal);
        Assert.Equal(new[] { "True Continue", "True Normal" }, results);
        // Hiding and reshowing the banner logs both steps, and the hidden banner still carries its
        // 320x50 size and bottom position.
        AdsManager.Instance.ShowBannerWithSize(320, 50, AdPosition.Bottom);
        AdsManager.Instance.HideBanner();
        AdsManager.Instance.ShowBanner();
        Assert.Contains("Banner shown: YOUR_ADMOB_BANNER_ID 320x50 Bottom\nBanner hidden: YOUR_ADMOB_BANNER_ID 320x50 Bottom\nBanner shown", log.ToString());
    }
}
