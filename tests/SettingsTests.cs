/*
 * Exercises the settings window and the windows it opens: the sound, music, vibration and push
 * toggles, the agreement and privacy links, real-name certification and logout through
 * AntiAddictSystem, the play-restricted timeout window and the debug panel. Taps go through
 * Host.Tap by button name. Results are read from Game.Top, Game.Tip, PlayerPrefs, the windows'
 * fields and the native calls recorded on AndroidJavaObject.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static TORVILOR.ModuHelper;

/// <summary>The settings window, the real-name check and anti-addiction through its service, and the debug panel.</summary>
public class SettingsTests
{
    /// <summary>
    /// Opens settings and waits a second, failing unless Setting is the top window, so the taps
    /// that follow reach it.
    /// </summary>
    static void OpenSettings()
    {
        Host.Tap("Btn_Setting");
        Host.Wait(1);
        Assert.Equal("Setting", Game.Top);
    }

    [Fact]
    public void SoundMusicAndVibrationTogglesPersistAndTakeEffect()
    {
        Menu.Boot();
        OpenSettings();
        // Tapping the On buttons turns each setting off: both mute flags become 1, Vibrate becomes
        // 0 and the background music is muted.
        Host.Tap("Btn_Audio_On");
        Host.Tap("Btn_BGM_On");
        Host.Tap("Btn_Vibrate_On");
        Assert.Equal((1, 1, 0), (PlayerPrefs.GetInt("isSound2DMuteSoundEffect"), PlayerPrefs.GetInt("isSound2DMuteBackground"), PlayerPrefs.GetInt("Vibrate")));
        Assert.True(WJSound2D.BgInstance().mute);
        // With the logs cleared, closing the window must produce no sound and no vibration now
        // that both are off.
        AudioSource.PlayLog.Clear();
        FileUtils.Vibrations.Clear();
        Host.Tap("Btn_Close");
        Host.Wait(1);
        Assert.Equal("MainMenu", Game.Top);
        Assert.Empty(AudioSource.PlayLog);
        Assert.Empty(FileUtils.Vibrations);

        OpenSettings();
        var setting = Game.Window<UISetting>();
        // Each toggle has a pair of buttons; with all three off, every pair shows its first button
        // and hides its second.
        Assert.Equal(new[] { true, false, true, false, true, false },
            new[] { setting.Btn_Audio, setting.Btn_BGM, setting.Btn_Vibrate }.SelectMany(b => b).Select(b => b.gameObject.activeSelf));
        Host.Tap("Btn_Audio_Off");
        Host.Tap("Btn_Vibrate_Off");
        // Turning sound and vibration back on makes the button tap play a sound and record one
        // vibration.
        Assert.NotEmpty(AudioSource.PlayLog);
        Assert.Equal(new[] { 1 }, FileUtils.Vibrations);
        Assert.False(WJSound2D.MuteSoundEffect);
    }

    [Fact]
    public void PushTogglesOncePerSwitchAndTheLinksGoToTheNativeSide()
    {
        Menu.Boot();
        OpenSettings();
        var setting = Game.Window<UISetting>();
        // A second tap straight after the first is ignored, leaving the flag at 1; after half a
        // second another tap sets it to 0, with one animation per actual switch.
        Host.Tap("Btn_Push");
        Host.Tap("Btn_Push");
        Assert.Equal(1, PlayerPrefs.GetInt("_isOpenSettingPush_"));
        Host.Wait(0.5f);
        Host.Tap("Btn_Push");
        Assert.Equal(0, PlayerPrefs.GetInt("_isOpenSettingPush_"));
        Assert.Equal(new[] { "UISetting_Push", "UISetting_Push 1" }, setting.Anime_Push.Played);

        // The agreement tap and the privacy handler each send a native action, and their codes
        // above 9000 arrive as 9002 then 9001; the privacy button is inactive.
        Host.Tap("Btn_Agreement");
        Assert.False(setting.Btn_Privacy.gameObject.activeSelf);
        setting.ButtonEvent_Privacy();
        Assert.Equal(new[] { 9002, 9001 }, FileUtils.Actions.Select(a => a.code).Where(c => c > 9000));
    }

    [Fact]
    public void TheRealNameCheckAsksTheServiceOnlyWithBothFieldsAndShowsItsAnswer()
    {
        Menu.Boot();
        OpenSettings();
        Assert.Equal("实名认证", Game.Window<UISetting>().Label_ButtonCertification.text);
        Host.Tap("Btn_Certification");
        var window = Game.Window<UICertification>();
        Assert.True(window.Root_RealName.activeSelf);
        Assert.Equal("实名认证", window.Label_Title.text);
        window.Input_Name.text = "张三";
        // With only the name filled in, a tip asks for both fields and no doIdAuth call is made.
        Host.Tap("Btn_SureIdentity");
        Assert.Equal("请输入真实姓名和身份证号", Game.Tip);
        Assert.DoesNotContain(AndroidJavaObject.Calls, c => c.method == "doIdAuth");

        window.Input_Identity.text = "12345";
        // With both fields filled in, exactly one doIdAuth call goes to ClassName with a JSON of
        // name and idNum. The failure leaves the user unauthenticated, with the certification
        // window directly above MainMenu.
        Host.Tap("Btn_SureIdentity");
        Assert.Equal("实名认证失败", Game.Tip);
        Assert.Equal("MainMenu", Host.UIManagerWindows().Reverse().Skip(1).First().name);
        Assert.Equal((ClassName, "{\"name\":\"张三\",\"idNum\":\"12345\"}"), AndroidJavaObject.Calls.Where(c => c.method == "doIdAuth").Select(c => (c.cls, (string)c.args[0])).Single());
        Assert.False(AntiAddictSystem.IsAuthentication());

        Host.Wait(2);
        OpenSettings();
        Host.Tap("Btn_Certification");
        Game.Window<UICertification>().Input_Name.text = "张三";
        Game.Window<UICertification>().Input_Identity.text = "11010519491231002X";
        // An accepted ID saves IsAuthenticationName as 1. From then on the button label changes,
        // and tapping it only shows that text as a tip.
        Host.Tap("Btn_SureIdentity");
        Assert.Equal("实名认证成功", Game.Tip);
        Assert.Equal(1, PlayerPrefs.GetInt("IsAuthenticationName"));
        Host.Wait(2);
        OpenSettings();
        Assert.Equal("已实名认证", Game.Window<UISetting>().Label_ButtonCertification.text);
        Host.Tap("Btn_Certification");
        Assert.Equal("已实名认证", Game.Tip);

        // An empty field fails at once, without the service.
        int failed = 0;
        AntiAddictSystem.DoAuthentication("张三", "", null, () => failed++);
        Assert.Equal(1, failed);
        Assert.Equal(2, AndroidJavaObject.Calls.Count(c => c.method == "doIdAuth"));
    }

    [Fact]
    public void PlayRestrictedOpensTheTimeoutWindowWhoseOnlyWayOutQuits()
    {
        Menu.Boot();
        // After three seconds MainMenu is still on top, and after another 0.2 s the timeout root
        // shows with its close button hidden, so the timeout button, which requests quit, is the
        // only way out.
        Send("PlayRestricted");
        Host.Wait(3);
        Assert.Equal("MainMenu", Game.Top);
        Host.Wait(0.2f);
        var window = Game.Window<UICertification>();
        Assert.True(window.Root_Timeout.activeSelf);
        Assert.False(window.Btn_Close.gameObject.activeSelf);
        Assert.Equal("防沉迷", window.Label_Title.text);
        Host.Tap("Btn_Timeout");
        Assert.True(Application.QuitRequested);
    }

    [Fact]
    public void LogoutClearsTheRealNameRecordAndEveryPlayerPrefThenQuits()
    {
        // Confirming logout calls clearData natively, drops the authentication, removes every
        // PlayerPref including the saved coins, and requests quit.
        Menu.Boot(("Coin", 500), ("IsAuthenticationName", 1));
        OpenSettings();
        Host.Tap("Btn_LogOut");
        Assert.True(Game.Window<UICertification>().Root_Logout.activeSelf);
        Host.Tap("Btn_SureLogout");
        Assert.Contains(AndroidJavaObject.Calls, c => c.method == "clearData");
        Assert.False(AntiAddictSystem.IsAuthentication());
        Assert.False(PlayerPrefs.HasKey("Coin"));
        Assert.True(Application.QuitRequested);
    }

    [Fact]
    public void TheDebugPanelSwitchesTheAbModeAndTheHintFlagGivesCoinsAndJumpsToALevel()
    {
        Menu.Boot(true, ("LevelIndex", 2), ("Coin", 5));
        Host.Tap("Btn_Debug");
        Host.Wait(1);
        var test = Game.Window<UITest>();
        // The label reads version-mode, and one tap moves from 2000 Mode_Default to 2001 Mode_B
        // and applies it.
        Assert.Equal("2000-Mode_Default", test.Label_GM_ABTest.text);
        Host.Tap("Btn_GM_ABTest");
        Assert.Equal("2001-Mode_B", test.Label_GM_ABTest.text);
        Assert.Equal(SaveData.AbTestMode.Mode_B, SaveData.GetCurrentAbMode());
        Host.Tap("Btn_GM_HintNoVideo");
        Assert.Equal("HintNoVideo: True", test.Label_GM_HintNoVideo.text);
        // The money button adds 10000 to the 5 saved coins, giving 10005.
        Host.Tap("Btn_GM_Money");
        Assert.Equal(10005, SaveData.GetCoin());

        // Ending the edit with 5 loads the Level05 scene within two seconds, with GamePlay on top.
        test.Input_GM_Level.text = "5";
        test.Input_GM_Level.DeactivateInputField();
        Host.Wait(2);
        Assert.Equal("Level05", Game.Scene);
        Assert.Equal("GamePlay", Game.Top);
    }
}
