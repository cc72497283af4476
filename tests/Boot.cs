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

    public static string Top => Host.UIManagerWindows().LastOrDefault()?.name;
    public static T Window<T>() where T : UIWindowBase => Host.UIManagerWindows().OfType<T>().LastOrDefault();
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
