/*
 * Checks interstitials, rewarded videos, the banner and cross-promotion by booting a fresh save
 * through the Game helpers and driving it with Host taps and waits. Results are read from the
 * FileUtils ad flags and lists and from the "ad" events RenveVanHelper records. Reports filters
 * those events by ad type in Args[0]. The facts read Args[2] as the placement and Args[3] as the
 * status reason. Steps inside a fact depend on the prefs and flags set by the steps before them,
 * so their order matters.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Ads through the native bridge's stand-in: interstitials, rewarded videos, banner, cross-promotion.</summary>
public class AdsTests
{
    /// <summary>
    /// Keeps every recorded event named "ad" whose first argument equals type, in recording order.
    /// The name test runs first, so the string cast is only applied to ad events.
    /// </summary>
    static RenveVanHelper.Event[] Reports(string type) => RenveVanHelper.Events.Where(e => e.Name == "ad" && (string)e.Args[0] == type).ToArray();
    /// <summary>
    /// Reads the status reason from Args[3] of the newest report of that type. Last throws when
    /// there is none, so a call also proves that a report was made.
    /// </summary>
    static RenveVanHelper.AdStatusReason LastReason(string type) => (RenveVanHelper.AdStatusReason)Reports(type).Last().Args[3];

    [Fact]
    public void AnInterstitialAfterAWinPausesTheGameUntilItCloses()
    {
        // Saved level index 2 is a tap level, so tapping Target wins it and the result screen asks
        // for an interstitial.
        Game.PlayLevel(2);
        Host.Tap("Target");
        Assert.Contains("interstitial", FileUtils.AdsShown);
        // A time scale of 0 and the active time-scale mask show that the game stays paused while
        // the ad is open.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Game.Window<UIGameOver>().Btn_TimeScaleMask.gameObject.activeSelf);
        // One engine step lets the ad close. The time scale is back to 1, and the two interstitial
        // reports carry 1 and then 2 in Args[1].
        Engine.Step();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(new[] { 1, 2 }, Reports("interstitial").Select(e => (int)e.Args[1]));
    }

    [Fact]
    public void InterstitialsWaitForTheLevelGateTheCooldownAndTheNetworkAndNeverShowWithNoAds()
    {
        // At saved level 0 nothing is shown, and unlike the later refusals the close callback is
        // not called either.
        Game.Later(("LevelIndex", 0));
        int shown = 0, closed = 0;
        // shown and closed count the callbacks. The asserts below check closed as a running total:
        // 0, 1, 2, 4, 4.
        void Show() => AdsManager.ShowInterstitial(AdsManager.AdsShowMode.GameWin, () => shown++, () => closed++);
        Show();
        Assert.Empty(FileUtils.AdsShown);
        Assert.Equal(0, closed);

        PlayerPrefs.SetInt("LevelIndex", 1);
        // A 30-second interval puts the next request in the cooldown. It reports Cooldown and
        // still calls the close callback.
        AdsManager.SetInterstitialInterval(30);
        Show();
        Assert.Equal(RenveVanHelper.AdStatusReason.Cooldown, LastReason("interstitial"));
        Assert.Equal(1, closed);

        // With GDPR_ADS at 0, the same call with the interval still at 30 shows the ad and closes
        // it within 0.1 s. The pref is set back to 1 afterwards.
        PlayerPrefs.SetInt("GDPR_ADS", 0);
        Show();
        Host.Wait(0.1f);
        Assert.Equal((1, 2), (shown, closed));
        PlayerPrefs.SetInt("GDPR_ADS", 1);

        // An interval of 0 removes the cooldown, so the next two refusals come from the network
        // and then from readiness. Each one calls close, which brings closed to 4.
        AdsManager.SetInterstitialInterval(0);
        Application.internetReachability = NetworkReachability.NotReachable;
        Show();
        Assert.Equal(RenveVanHelper.AdStatusReason.NetworkNotReachable, LastReason("interstitial"));
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        FileUtils.AdsReady = false;
        Show();
        Assert.Equal(RenveVanHelper.AdStatusReason.NotReady, LastReason("interstitial"));
        Assert.Equal(4, closed);

        // For a NoAds owner the request shows nothing (AdsShown keeps its single entry) and calls
        // no callback.
        FileUtils.AdsReady = true;
        SaveData.SetNoAds(true);
        Show();
        Host.Wait(0.1f);
        Assert.Single(FileUtils.AdsShown);
        Assert.Equal(4, closed);
    }

    [Fact]
    public void ARewardedVideoOfflineOrNotReadyShowsItsTipAndGrantsNothing()
    {
        // The level is won so that the result screen's Btn_MoreCoin is on screen. coins is the
        // balance before any rewarded attempt.
        Game.WinLevel(2);
        var coins = SaveData.GetCoin();
        // When offline, the tip is checked with no wait. The not-ready case is given a second
        // before its tip is read.
        Application.internetReachability = NetworkReachability.NotReachable;
        Host.Tap("Btn_MoreCoin");
        Assert.Equal("No network connection, please try again later", Game.Window<UIFloatingTips>().Label_Info.text);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        FileUtils.AdsReady = false;
        Host.Tap("Btn_MoreCoin");
        Host.Wait(1);
        Assert.Equal("The video is not ready yet, please try again later", Game.Window<UIFloatingTips>().Label_Info.text);
        // Neither refusal changes the balance or records any ad whose name begins with "rewarded".
        Assert.Equal(coins, SaveData.GetCoin());
        Assert.DoesNotContain(FileUtils.AdsShown, a => a.StartsWith("rewarded"));
    }

    [Fact]
    public void TheMainMenuShowsTheBannerAndTheCrossPromotionUntilItClosesButNoBannerForANoAdsOwner()
    {
        // A later launch at level 2 reaches the menu with the banner and the cross-promotion both
        // up. Starting the game closes the cross-promotion within 1.5 s.
        Game.Later(("LevelIndex", 2));
        Assert.True(FileUtils.BannerShown);
        Assert.True(AdsManager.b_CrossIsOpening);
        Host.Tap("Btn_StartGame");
        Host.Wait(1.5f);
        Assert.False(AdsManager.b_CrossIsOpening);

        // Winning, then buying NoAds with paid purchases switched on, sets the NoAds flag.
        // Returning to the menu then leaves the banner hidden.
        Host.Tap("Target");
        Host.Wait(2);
        FileUtils.PurchasesPaid = true;
        IapManager.StartPurchase("NoAds", "st20210125ggnoads", IapManager.PurchaseCategory.NoAds, default);
        Host.Wait(1);
        Assert.True(SaveData.HasNoAds());
        Host.Tap("Btn_Main");
        Host.Wait(2);
        Assert.Equal("MainMenu", Game.Top);
        Assert.False(FileUtils.BannerShown);

        // A fresh launch whose save already holds NoAds 1 also reaches the menu with no banner.
        Game.Later(("LevelIndex", 2), ("NoAds", 1));
        Assert.Equal("MainMenu", Game.Top);
        Assert.False(FileUtils.BannerShown);
    }

    [Fact]
    public void AFailureReportCarriesThePlacementAskedFor()
    {
        // The first ShowCrossPromo opens the view. Unity applies Object.Destroy only after the
        // current frame, so the view is stepped away before EnsureInstance makes a new one.
        Game.Later(("LevelIndex", 2));
        AdsManager.ShowCrossPromo(AdsManager.AdCloseReason.Main);
        Object.Destroy(CrossPromoView._instance.gameObject);
        Engine.Step();
        CrossPromoView.EnsureInstance();
        // The second request fails as NotReady. Its report's Args[2] holds Over, the placement
        // passed in, not Main from the first call.
        AdsManager.ShowCrossPromo(AdsManager.AdCloseReason.Over);
        var report = Reports("showCross").Last();
        Assert.Equal(RenveVanHelper.AdStatusReason.NotReady, (RenveVanHelper.AdStatusReason)report.Args[3]);
        Assert.Equal((int)AdsManager.AdCloseReason.Over, (int)report.Args[2]);
    }

    [Fact]
    public void TheConsentWindowHidesTheBannerAndTheCrossPromotionUntilItIsAnswered()
    {
        Game.Later(("LevelIndex", 2));
        // While the consent page is open, the banner and cross-promotion stay hidden, even after
        // ShowAdsUnlessGdpr. Only accepting brings both back, within half a second.
        UIManager.GetInstance().ShowGdprPage(0);
        Assert.False(FileUtils.BannerShown);
        Assert.False(AdsManager.b_CrossIsOpening);
        UIManager.ShowAdsUnlessGdpr();
        Assert.False(AdsManager.b_CrossIsOpening);
        Game.Window<UIGDPR>().ButtonEvent_Accept(0);
        Host.Wait(0.5f);
        Assert.True(FileUtils.BannerShown);
        Assert.True(AdsManager.b_CrossIsOpening);
    }
}
