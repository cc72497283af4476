/*
 * Boots to the main menu with chosen saved values and checks the window stacking depths, a
 * floating tip, the coin bar count-up and the main-menu buttons. Menu.Boot builds on Game.Saved
 * and adds _FirstPlay_ 1. It sets the settings asset's private GM-tools flag by reflection, then
 * waits five seconds for the launch to reach the menu. The facts read the menu window it returns.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A later launch (the first level already played) with these saved values, booted to the main menu;
/// gmTools stands for Game Setting's m_Test_ShowGMTools (this launch's settings asset).</summary>
static class Menu
{
    public static UIMainMenu Boot(params (string key, int value)[] prefs) => Boot(false, prefs);
    public static UIMainMenu Boot(bool gmTools, params (string key, int value)[] prefs)
    {
        Game.Saved(prefs.Select(p => (p.key, (object)p.value)).Prepend(("_FirstPlay_", 1)).ToArray());
        // The field is private, so it is written through reflection on the settings instance. If
        // the field is renamed, GetField returns null and SetValue throws.
        typeof(GameSetting).GetField("m_Test_ShowGMTools", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(GameSetting.GetGameInstance(), gmTools);
        Host.Wait(5);
        Assert.Equal("MainMenu", Game.Top);
        return Game.Window<UIMainMenu>();
    }
}

public class WindowStackTests
{
    [Fact]
    public void WindowsStackTenAboveTheTopFromFiftyAndCloseAllKeepsTheConsentTips()
    {
        // LaunchLoading sits at order 50 and Preloading, opened above it, at 60, 10 higher.
        // GDPRTips keeps a fixed 500 even though it was opened last.
        Game.Boot();
        var ui = UIManager.GetInstance();
        ui.OpenWindow<UIPreloading>(UiWindowId.Preloading);
        ui.OpenWindow<UIGDPRTips>(UiWindowId.GDPRTips);
        Assert.Equal(new[] { ("LaunchLoading", 50), ("Preloading", 60), ("GDPRTips", 500) },
            Host.UIManagerWindows().Select(w => (w.name, w.GetSortingOrder())));
        Assert.True(ui.IsTopWindow(UiWindowId.GDPRTips));
        Assert.NotNull(ui.FindWindow<UIPreloading>(UiWindowId.Preloading));
        Assert.Null(ui.FindWindow<UIShop>(UiWindowId.Shop));

        // CloseAllWindows leaves GDPRTips as the only window, and after 0.1 s the LaunchLoading
        // object no longer exists.
        ui.CloseAllWindows();
        Host.Wait(0.1f);
        Assert.Equal(new[] { "GDPRTips" }, Host.UIManagerWindows().Select(w => w.name));
        Assert.Null(GameObject.Find("LaunchLoading"));
        // A fixed-depth window does not count: the next one starts again from 50.
        ui.OpenWindow<UIPreloading>(UiWindowId.Preloading);
        Assert.Equal(50, Game.Window<UIPreloading>().GetSortingOrder());
    }

    [Fact]
    public void FloatingTipShowsItsTextAndClosesAfterItsClip()
    {
        Game.Boot();
        // The tip sorts above the launch loader. It is still on top after 1.4 s and is gone by 1.6
        // s.
        UIManager.GetInstance().ShowFloatingTips("Not enough coins");
        Assert.Equal("FloatingTips", Game.Top);
        Assert.Equal("Not enough coins", Game.Window<UIFloatingTips>().Label_Info.text);
        Assert.True(Game.Window<UIFloatingTips>().GetSortingOrder() > Game.Window<UILaunchLoading>().GetSortingOrder());
        Host.Wait(1.4f);
        Assert.Equal("FloatingTips", Game.Top);
        Host.Wait(0.2f);
        Assert.Null(UIManager.GetInstance().FindWindow<UIFloatingTips>(UiWindowId.FloatingTips));
    }

    [Fact]
    public void CoinBarShowsTheSavedCoinsAndCountsToANewTotal()
    {
        // Saved Coin 1234 is shown unchanged. Adding 66 counts the label up to 1300 within 1.2 s.
        var bar = Menu.Boot(("Coin", 1234)).Root_PlayerInfo.GetComponentInChildren<PlayerInfoCurrency>();
        Assert.Equal("1234", bar.Label_Num.text);
        SaveData.AddCoin(66, null, true);
        Host.Wait(1.2f);
        Assert.Equal("1300", bar.Label_Num.text);
    }
}

public class MainMenuTests
{
    /// <summary>
    /// Sprite names of the active Images under the parent of Obj_LevelPoint, that parent included,
    /// in hierarchy order. Inactive dots are not counted.
    /// </summary>
    static string[] Dots(UIMainMenu menu) => menu.Obj_LevelPoint.transform.parent.GetComponentsInChildren<Image>().Select(i => i.sprite.name).ToArray();

    [Fact]
    public void ChapterDotsAndButtonsFollowTheSavedLevelAndPurchases()
    {
        // At saved index 7 the chapter labels read 2 and 3, and the first two of five dots use the
        // other sprite. At index 5 every dot uses guanka2_01.
        var menu = Menu.Boot(("LevelIndex", 7));
        Assert.Equal(new[] { "2", "3" }, menu.Label_ChapterIndex.Select(l => l.text));
        Assert.Equal(new[] { "guanka2_02", "guanka2_02", "guanka2_01", "guanka2_01", "guanka2_01" }, Dots(menu));
        Assert.True(menu.Btn_Room.gameObject.activeSelf);
        Assert.True(menu.Btn_Visitor.gameObject.activeSelf);
        Assert.True(menu.Btn_Shop.gameObject.activeSelf);
        Assert.True(menu.Btn_NoAds.gameObject.activeSelf);
        Assert.False(menu.Btn_Debug.gameObject.activeSelf);

        // The second boot, with NoAds and BuyBundle saved and GM tools on, hides the room,
        // visitor, shop and NoAds buttons and shows the debug button.
        menu = Menu.Boot(true, ("LevelIndex", 5), ("NoAds", 1), ("BuyBundle", 1));
        Assert.Equal(new[] { "2", "3" }, menu.Label_ChapterIndex.Select(l => l.text));
        Assert.All(Dots(menu), d => Assert.Equal("guanka2_01", d));
        Assert.False(menu.Btn_Room.gameObject.activeSelf);
        Assert.False(menu.Btn_Visitor.gameObject.activeSelf);
        Assert.False(menu.Btn_Shop.gameObject.activeSelf);
        Assert.False(menu.Btn_NoAds.gameObject.activeSelf);
        Assert.True(menu.Btn_Debug.gameObject.activeSelf);
    }

    [Fact]
    public void EachButtonOpensItsWindowWhoseCloseReturnsToTheMenuAndStartPlaysTheSavedLevel()
    {
        // The room's one-time showcase and the visitors' first (close-less) visit are behind this player.
        Menu.Boot(true, ("LevelIndex", 7), ("_FirstShowMuseum_", 1), ("_PopRoomVisitor_", 1));
        // Each tuple holds a menu button, the window name expected on top, and that window's close
        // button. The room closes through Btn_Main. Tap's result is asserted with the name as its
        // message, so a failure names the missing button.
        foreach (var (button, window, close) in new[] { ("Btn_Setting", "Setting", "Btn_Close"), ("Btn_Shop", "Shop", "Btn_Close"),
            ("Btn_Skin", "Skin", "Btn_Close"), ("Btn_Debug", "Test", "Btn_Close"), ("Btn_Visitor", "RoomVisitor", "Btn_Close"), ("Btn_Room", "Room", "Btn_Main") })
        {
            Assert.True(Host.Tap(button), button);
            Host.Wait(3);
            Assert.Equal(window, Game.Top);
            Assert.True(Host.Tap(close), window);
            Host.Wait(3);
            Assert.Equal("MainMenu", Game.Top);
        }
        // Start plays the saved index 7, which loads scene Level08.
        Host.Tap("Btn_StartGame");
        Host.Wait(3);
        Assert.Equal("Level08", Game.Scene);
        Assert.Equal("GamePlay", Game.Top);
    }
}
