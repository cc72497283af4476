/*
 * Checks buys started from the game's buttons and from the shop API against FileUtils, which
 * records the SKUs asked for and can be set to pay or to report owned SKUs. Each buy is traced
 * through the iap entries in RenveVanHelper.Events. Their first argument is the step and their
 * second the source panel. Grants are read from SaveData, SkinManager, RoomDataManager and
 * PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Buying from the game's buy buttons through the store stand-in, and restoring owned products.</summary>
public class ShopTests
{
    /// <summary>
    /// SKU ids of the no-ads product and the two bundles.
    /// </summary>
    const string NoAds = "st20210125ggnoads", Bundle299 = "st20210223ggbundle299", Bundle499 = "st20210223ggbundle499";

    /// <summary>A later launch at level 8 in the house, past the room's and the visitors' first showings.</summary>
    static UIMainMenu BootMenu() => Menu.Boot(("LevelIndex", 7), ("_FirstShowMuseum_", 1), ("_PopRoomVisitor_", 1));

    /// <summary>A later launch that plays Level09 (its win offers the sale bundle) and wins it.</summary>
    static void WinSaleLevel()
    {
        Game.WinLevel(8);
    }

    /// <summary>
    /// Arguments of every iap event whose first argument equals step, in logged order. Index 1 is
    /// the source; index 3 is 1 for cancelled buys and 2 for the store error.
    /// </summary>
    static object[][] Iap(int step) => RenveVanHelper.Events.Where(e => e.Name == "iap" && (int)e.Args[0] == step).Select(e => e.Args).ToArray();
    /// <summary>
    /// Taps each name in order, failing with that name if a tap misses, and waits 1.5 s so that
    /// each opened window is ready for the next tap.
    /// </summary>
    static void Tap(params string[] names) { foreach (var n in names) { Assert.True(Host.Tap(n), n); Host.Wait(1.5f); } }

    [Fact]
    public void EachMenuBuyButtonAsksTheStoreAndTheUnpaidAnswerGrantsNothing()
    {
        BootMenu();
        // With PurchasesPaid left unset, every one of these five buys is asked for and then
        // answered unpaid.
        Tap("Btn_NoAds", "Btn_Shop", "Btn_Package", "Btn_NoAds");
        Assert.True(Game.Window<UIShop>().Root_NoAds.activeSelf);
        Tap("Btn_Close", "Btn_Skin", "Btn_Shop", "Btn_Close", "Btn_Room", "Btn_Shop");

        Assert.Equal(new[] { NoAds, Bundle499, NoAds, Bundle499, Bundle499 }, FileUtils.PurchasesAsked);
        // Started and failed as cancelled, each with its source: menu 1, shop 2, skin 6, room 5.
        Assert.Equal(new[] { 1, 2, 2, 6, 5 }, Iap(1).Select(a => (int)a[1]));
        Assert.Equal(new[] { 1, 2, 2, 6, 5 }, Iap(3).Select(a => (int)a[1]));
        // Every cancelled buy ends with 1 and none reaches step 2, so no coins, no-ads or bundle
        // are granted and the room's shop button stays visible.
        Assert.All(Iap(3), a => Assert.Equal(1, a[3]));
        Assert.Empty(Iap(2));
        Assert.Equal(0, SaveData.GetCoin());
        Assert.False(SaveData.HasNoAds());
        Assert.False(SaveData.HasBoughtBundle());
        Assert.True(Game.Window<UIRoom>().Btn_Shop.gameObject.activeSelf);
    }

    [Fact]
    public void TheSaleBundlePopsUpOnItsLevelsWinAndClosingBringsBackTheCrossPromotion()
    {
        // Winning Level09 stacks SaleBundle over GameOver and pauses the cross promotion; closing
        // the popup after the unpaid buy resumes it.
        WinSaleLevel();
        Assert.Equal(new[] { "GameOver", "SaleBundle" }, Host.UIManagerWindows().Select(w => w.name));
        Assert.False(AdsManager.b_CrossIsOpening);
        Tap("Btn_Buy", "Btn_Close");
        Assert.Equal("GameOver", Game.Top);
        Assert.True(AdsManager.b_CrossIsOpening);
        // The sale popup asks for the 299 bundle and the GameOver shop button asks for the 499
        // one; the 90 coins come from the win.
        Tap("Btn_Shop");

        Assert.Equal(new[] { Bundle299, Bundle499 }, FileUtils.PurchasesAsked);
        Assert.Equal(new[] { (int)UiPanelId.GameOverSaleBundle, 3 }, Iap(3).Select(a => (int)a[1]));
        Assert.False(SaveData.HasBoughtBundle());
        Assert.Equal(90, SaveData.GetCoin());
    }

    [Fact]
    public void PaidNoAdsThenAPaidBundleGrantTheirContentsAndHideTheirButtons()
    {
        var menu = BootMenu();
        // With PurchasesPaid set, the NoAds buy completes within the tap: no-ads is saved, its
        // button and the banner are hidden, its iap_ flag is stored and the localized 1058 tip
        // shows, with nothing else granted.
        FileUtils.PurchasesPaid = true;
        Host.Tap("Btn_NoAds");
        Assert.True(SaveData.HasNoAds());
        Assert.False(menu.Btn_NoAds.gameObject.activeSelf);
        Assert.False(FileUtils.BannerShown);
        Assert.Equal(1, PlayerPrefs.GetInt("iap_" + NoAds));
        Assert.Equal(LocalizationSetting.GetInstance().GetText("1058"), Game.Tip);
        Assert.Equal(0, SaveData.GetCoin());
        Assert.False(SaveData.HasBoughtBundle());

        // The paid package returns to MainMenu and grants 15000 coins, two clothes, pets,
        // furniture and two visitors, and unlocks every room area.
        Tap("Btn_Shop", "Btn_Package");
        Assert.Equal("MainMenu", Game.Top);
        Assert.False(Game.Window<UIMainMenu>().Btn_Shop.gameObject.activeSelf);
        Assert.True(SaveData.HasBoughtBundle());
        Assert.Equal(15000, SaveData.GetCoin());
        Assert.True(SkinManager.GetInstance().OwnsSkin("cloth10"));
        Assert.True(SkinManager.GetInstance().OwnsSkin("cloth16"));
        Assert.All(new[] { "Pet_1_Cat", "Pet_2_Dog", "3_Living_sofa", "4_Living_table", "7_Sleeping_table" },
            k => Assert.True(RoomDataManager.GetInstance().OwnsItem(k), k));
        Assert.All(new[] { "Visitor11", "Visitor13" }, k => Assert.True(RoomDataManager.GetInstance().HasVisitor(k), k));
        Assert.All(Object.FindObjectsOfType<RoomAreaUnit>(), a => Assert.False(a.LockRoot.activeSelf));
        // The last $pay event carries the price, currency, SKU and 200, and step 2 lists sources 1
        // and 2, one entry for each paid buy.
        var pay = RenveVanHelper.Events.Last(e => e.Name == "$pay").Args;
        Assert.Equal(new object[] { 4.99f, "USD", Bundle499, 200 }, pay);
        Assert.Equal(new[] { 1, 2 }, Iap(2).Select(a => (int)a[1]));
    }

    [Fact]
    public void APaidSaleBundleInModeBLeavesTheResultForTheNextLevelsRoom()
    {
        WinSaleLevel();
        // In Mode_B a paid sale bundle leads to HouseScene with the popup gone; 15090 is the
        // bundle's 15000 plus the win's 90.
        SaveData.ApplyAbMode(SaveData.AbTestMode.Mode_B);
        FileUtils.PurchasesPaid = true;
        Tap("Btn_Buy");
        Host.Wait(2);
        Assert.Equal("HouseScene", Game.Scene);
        Assert.Null(UIManager.GetInstance().FindWindow<UISaleBundle>(UiWindowId.SaleBundle));
        Assert.True(SaveData.HasBoughtBundle());
        Assert.Equal(15090, SaveData.GetCoin());
    }

    [Fact]
    public void AStoreErrorReportsAFailureAndGrantsNothing()
    {
        BootMenu();
        // A 400 in the callback's middle field ends the buy with a single step-3 entry of 2, and
        // no-ads is not granted.
        ShopManager.BeginPurchase("NoAds", 1, null);
        IapManager.Instance.HandleNativeCallback("12110##@##400##@##" + NoAds);
        Host.Wait(0.1f);
        Assert.Equal(2, Iap(3).Single()[3]);
        Assert.False(SaveData.HasNoAds());
    }

    [Fact]
    public void RestoreInTheSettingsGrantsTheProductTheStoreAccountOwns()
    {
        BootMenu();
        // Because the account owns Bundle299, Restore grants it (15000 coins, its iap_ flag,
        // _RestoreSuccess_ and the 1053 tip) without asking the store for a purchase.
        FileUtils.OwnedSkus.Add(Bundle299);
        Tap("Btn_Setting");
        var setting = Game.Window<UISetting>();
        setting.ButtonEvent_Restore();
        Host.Wait(0.1f);
        Assert.True(SaveData.HasBoughtBundle());
        Assert.Equal(15000, SaveData.GetCoin());
        Assert.Equal(1, PlayerPrefs.GetInt("iap_" + Bundle299));
        Assert.Equal(1, PlayerPrefs.GetInt("_RestoreSuccess_"));
        Assert.Equal(LocalizationSetting.GetInstance().GetText("1053"), Game.Tip);
        Assert.Empty(FileUtils.PurchasesAsked);
    }
}
