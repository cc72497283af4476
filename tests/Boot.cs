using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Boots the game through the host with a fresh save folder.</summary>
public static class Game
{
    public static string NewSave() => Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    public static string Boot(string save = null)
    {
        save ??= NewSave();
        Host.Start(save);
        return save;
    }

    /// <summary>A launch on a save holding these values (ints or strings), before its first frame runs out.</summary>
    public static void Saved(params (string key, object value)[] prefs)
    {
        var save = NewSave();
        Engine.Reset(save);
        foreach (var (key, value) in prefs)
            if (value is int i) PlayerPrefs.SetInt(key, i); else PlayerPrefs.SetString(key, (string)value);
        PlayerPrefs.Save();
        Boot(save);
    }

    /// <summary>A later launch (the first level already played) with these saved values, run to the main menu.</summary>
    public static void Later(params (string key, object value)[] prefs)
    {
        Saved(prefs.Prepend(("_FirstPlay_", 1)).ToArray());
        Host.Wait(5);
    }

    /// <summary>A later launch whose saved level is index, started from the main menu.</summary>
    public static void PlayLevel(int index, params (string key, object value)[] prefs)
    {
        Later(prefs.Prepend(("LevelIndex", index)).ToArray());
        Host.Tap("Btn_StartGame");
        Host.Wait(1.5f);
    }

    /// <summary>The same, the level (a tap level) won and its result shown.</summary>
    public static void WinLevel(int index, params (string key, object value)[] prefs)
    {
        PlayLevel(index, prefs);
        Host.Tap("Target");
        Host.Wait(2);
    }

    public static string Top => Host.UIManagerWindows().LastOrDefault()?.name;
    public static T Window<T>() where T : UIWindowBase => Host.UIManagerWindows().OfType<T>().LastOrDefault();
    /// <summary>The text of the floating tip last shown, or null if none was.</summary>
    public static string Tip => Window<UIFloatingTips>()?.Label_Info.text;
    public static string Scene => SceneManager.GetActiveScene().name;
}

public class BootTests
{
    [Fact]
    public void FirstLaunchPlaysTheFirstLevelAndALaterOneOpensTheMainMenu()
    {
        var save = Game.Boot();
        Assert.Equal("LaunchLoading", Game.Top);
        Host.Wait(5);
        Assert.Equal("Level01", Game.Scene);
        Assert.Equal("GamePlay", Game.Top);
        Assert.Equal(1, PlayerPrefs.GetInt("_FirstPlay_"));
        Assert.Equal(1, PlayerPrefs.GetInt("LaunchTimes"));
        Assert.NotNull(GameObject.Find("__IAP_MANAGER__"));
        Assert.NotNull(GameObject.Find("AntiAddictSystem"));

        Host.Quit();
        Game.Boot(save);
        Host.Wait(5);
        Assert.Equal("HouseScene", Game.Scene);
        Assert.Equal("MainMenu", Game.Top);
        Assert.Equal(2, PlayerPrefs.GetInt("LaunchTimes"));
    }
}
