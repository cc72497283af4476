using System;
using System.Linq;
using com.adjust.sdk;
using UnityEngine;
using Xunit;

/// <summary>The consent window at launch and later, what it saves and applies, and its tips.</summary>
public class ConsentTests
{
    /// <summary>A first launch where the consent service answers that the player gave no consent (an EU player).</summary>
    static void BootEuPlayer()
    {
        Action eu = () => FileUtils.Consent = FileUtils.ConsentStatus.NO_USER_CONSENT;
        _ = FileUtils.Consent; // the stand-in resets its own answer first
        Engine.Resetting += eu;
        try { Game.Boot(); }
        finally { Engine.Resetting -= eu; }
    }

    static int Page(UIGDPR gdpr) => Array.FindIndex(gdpr.Root_Page, p => p.activeSelf);
    static string[] ConsentEvents() => RenveVanHelper.Events.Where(e => e.Name == "gdpr").Select(e => e.ToString()).ToArray();

    [Fact]
    public void AnEuPlayerAnswersAtLaunchDecliningAdsThenTheTipsReopenTheSettingsPage()
    {
        BootEuPlayer();
        Host.Wait(5);
        Assert.Equal("GDPR", Game.Top);
        var gdpr = Game.Window<UIGDPR>();
        Assert.Equal(0, Page(gdpr));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("ApplicationScene", Game.Scene);

        Host.Tap("Btn_Next0");
        Host.Tap("URL_google");
        Assert.Contains("https://www.example.com/privacy", Application.OpenedUrls);
        Host.Tap("Btn_Next1");
        Assert.Equal(2, Page(gdpr));
        Host.Tap("Toggle_Ads");
        Assert.True(gdpr.Btn_Switch_Ads[0].activeSelf);
        Host.Tap("Btn_Accept2");
        Assert.Equal(3, Page(gdpr));
        Host.Tap("Btn_Next3");
        Assert.Equal((1, 0, 1), (PlayerPrefs.GetInt("GDPR_Verify"), PlayerPrefs.GetInt("GDPR_ADS"), PlayerPrefs.GetInt("GDPR_ANALYTICS")));
        Assert.False(FileUtils.AdsConsent);
        Assert.True(Adjust.Enabled);
        Assert.Equal(new[] { "gdpr(1)" }, ConsentEvents());
        Assert.Equal(1, Time.timeScale);

        // The launch goes on into the first level, with the tips still asking about ads.
        Host.Wait(2);
        Assert.Equal("Level01", Game.Scene);
        Assert.Equal(new[] { "GamePlay", "GDPRTips" }, Host.UIManagerWindows().Select(w => w.name).OrderBy(n => n));
        Host.Tap("Btn_Click");
        Assert.Contains(RenveVanHelper.Events, e => e.ToString() == "game_over(Fail)");
        Assert.Equal("GDPR", Game.Top);
        Assert.Equal(2, Page(gdpr = Game.Window<UIGDPR>()));
        Assert.True(gdpr.Toggle_Analytics.isOn);
        Assert.False(gdpr.Toggle_Ads.isOn);
        Host.Tap("Toggle_Ads");
        Host.Tap("Btn_Accept2");
        Assert.True(FileUtils.AdsConsent);
        Host.Wait(3);
        Assert.Equal("HouseScene", Game.Scene);
        Assert.Null(UIManager.GetInstance().FindWindow<UIGDPRTips>(UiWindowId.GDPRTips));
    }

    [Fact]
    public void TheConsentButtonsRouteBetweenPagesAndOnlyAnEuPlayerHasTheChoiceApplied()
    {
        Game.Boot();
        Host.Wait(5);
        var ui = UIManager.GetInstance();
        int answered = 0;
        ui.ShowGdprPage(2, () => answered++);
        var gdpr = Game.Window<UIGDPR>();
        gdpr.ButtonEvent_Next(2);
        Assert.Equal(1, Page(gdpr));
        gdpr.ButtonEvent_Next(1);
        gdpr.Toggle_Analytics.isOn = false;
        gdpr.ButtonEvent_Accept(2);
        gdpr.ButtonEvent_Accept(3);
        Assert.Equal(2, Page(gdpr));
        Assert.False(gdpr.Toggle_Analytics.isOn);
        Host.Focus(false);
        // Only an answer closes the window.
        gdpr.Close();
        Assert.Equal((0, "GDPR"), (answered, Game.Top));
        gdpr.ButtonEvent_Next(3);
        Assert.Equal(1, answered);
        Assert.Equal((0, 1), (PlayerPrefs.GetInt("GDPR_ANALYTICS"), PlayerPrefs.GetInt("GDPR_ADS")));
        // Ads alone is not reported; a player outside the EU keeps the SDKs as they were.
        Assert.Equal(new[] { "gdpr(3)" }, ConsentEvents());
        Assert.True(Adjust.Enabled);

        PlayerPrefs.SetInt("GDPR_EUUser", 1);
        ui.ShowGdprPage(0);
        Game.Window<UIGDPR>().ButtonEvent_Accept(0);
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("GDPR_ANALYTICS"), PlayerPrefs.GetInt("GDPR_ADS")));
        Assert.Equal("gdpr(2)", ConsentEvents().Last());
        // For an EU player, withdrawn analytics turns the attribution SDK off.
        ui.ShowGdprPage(2);
        Game.Window<UIGDPR>().Toggle_Analytics.isOn = false;
        Game.Window<UIGDPR>().ButtonEvent_Next(3);
        Assert.False(Adjust.Enabled);
        Assert.True(FileUtils.AdsConsent);
        ui.OnPageButtonClick(1);
        Assert.Equal(1, Page(Game.Window<UIGDPR>()));
    }
}
