/*
 * Checks buying and using skins and pets through the skin window, the level skin-unlock popup and
 * SkinManager directly. Results are read from the saved PlayerSkinData and PlayerRoomData, the
 * coins, the rewarded ads shown and the preview spine's attachments. OpenSkins boots to the menu
 * with a coin count and opens the skin window. Items are tapped by clone name with a #n suffix
 * counted from 1.
 */
using System;
using System.Linq;
using Spine;
using Spine.Unity;
using UnityEngine;
using Xunit;

/// <summary>Skins and pets: the skin window and its items, the skin-unlock popup, the skin store, the dressed spine.</summary>
public class SkinTests
{
    /// <summary>A later launch with these coins at the main menu; setUp changes this launch's data; then the skin window.</summary>
    static UISkin OpenSkins(int coins, Action setUp = null)
    {
        Menu.Boot(("Coin", coins));
        setUp?.Invoke();
        Host.Tap("Btn_Skin");
        Host.Wait(1);
        Assert.Equal("Skin", Game.Top);
        return Game.Window<UISkin>();
    }

    /// <summary>
    /// Keys of the skin items under the first tab, in layout order.
    /// </summary>
    static string[] Keys(UISkin skin) => skin.Tab_Root[0].GetComponentsInChildren<PartSkinItem>().Select(i => i.m_Config.Key).ToArray();
    /// <summary>
    /// Key of the item showing its selection mark; fails unless exactly one item shows it.
    /// </summary>
    static string Selected(UISkin skin) => skin.Tab_Root[0].GetComponentsInChildren<PartSkinItem>().Single(i => i.IsSelectShown).m_Config.Key;
    /// <summary>The atlas regions the spine's body and skirt slots draw.</summary>
    static string Dress(Component spine) => string.Join(",", new[] { "body", "skirt" }.Select(s =>
        ((RegionAttachment)spine.GetComponent<SkeletonRenderer>().Skeleton.FindSlot(s).Attachment).Region?.name));
    /// <summary>
    /// Parses the persisted skin save from PlayerPrefs JSON, so checks see what was written rather
    /// than what is held in memory.
    /// </summary>
    static SkinOwn Saved => JsonUtility.FromJson<SkinOwn>(PlayerPrefs.GetString("PlayerSkinData"));

    [Fact]
    public void ASkinBoughtWithCoinsIsSavedInUseAndDressesThePreviewAndAnOwnedOneIsUsedAgain()
    {
        var skin = OpenSkins(500);
        // Six skins are laid out as two groups of three, with cloth01 selected and drawn by the
        // preview.
        Assert.Equal(new[] { "cloth01", "cloth02", "cloth03", "cloth04", "cloth10", "cloth16" }, Keys(skin));
        Assert.Equal(new[] { 3, 3 }, skin.Tab_Root[0].GetComponentsInChildren<RectTransform>().Where(t => t.parent == skin.Tab_Root[0].transform).Select(f => f.childCount));
        Assert.Equal("cloth01", Selected(skin));
        Assert.Equal("cloth01_body,cloth01_skirt", Dress(skin.m_Spine));

        // Buying item #2 spends all 500 coins; cloth02 becomes the used skin, the only entry in
        // the saved Own list, and dresses the preview.
        Host.Tap("Obj_Item(Clone)#2");
        Host.Wait(0.5f);
        Assert.Equal(0, SaveData.GetCoin());
        Assert.Equal("cloth02", Selected(skin));
        Assert.Equal(("cloth02", "cloth02"), (Saved.UseSkin, string.Join(",", Saved.Own)));
        Assert.Equal("cloth02_body,cloth02_skirt", Dress(skin.m_Spine));

        // Tapping the owned cloth01 switches back to it without spending anything.
        Host.Tap("Obj_Item(Clone)#1");
        Host.Wait(0.5f);
        Assert.Equal("cloth01", Saved.UseSkin);
        Assert.Equal("cloth01", Selected(skin));
        Assert.Equal("cloth01_body,cloth01_skirt", Dress(skin.m_Spine));
    }

    [Fact]
    public void TooFewCoinsShowsTheTipAndAVideoSkinIsGrantedAfterTheRewardedVideo()
    {
        var skin = OpenSkins(999);
        // 999 coins is too few for item #4, so only the tip appears. Item #3 plays the
        // VideoGetSkin ad and grants and uses cloth03 while the coins stay at 999.
        Host.Tap("Obj_Item(Clone)#4");
        Assert.Equal("Not enough coins", Game.Tip);
        Assert.False(SkinManager.GetInstance().OwnsSkin("cloth04"));

        Host.Tap("Obj_Item(Clone)#3");
        Host.Wait(0.5f);
        Assert.Contains("rewarded:VideoGetSkin", FileUtils.AdsShown);
        Assert.Equal(("cloth03", 999), (Saved.UseSkin, SaveData.GetCoin()));
        Assert.Contains("cloth03", Saved.Own);
        Assert.Equal("cloth03", Selected(skin));
    }

    [Fact]
    public void PetsTabShowsTheUnlockLevelOfALockedPetAndSellsForCoinsOrAVideo()
    {
        var skin = OpenSkins(1000);
        Host.Tap("Btn_Tab1");
        Assert.True(skin.Tab_Root[1].activeSelf);
        Assert.False(skin.Tab_Root[0].activeSelf);
        Assert.Equal(new[] { "Pet_1_Cat", "Pet_2_Dog", "Pet_3_Bird" }, skin.Tab_Root[1].GetComponentsInChildren<PartPetItem>().Select(p => p.m_Config.Key));

        // The locked bird shows its unlock level and the dog is out of reach at 1000 coins; the
        // cat comes from the VideoGetPet ad.
        Host.Tap("Obj_Pet(Clone)#3");
        Assert.Equal("Unlocks at level 5", Game.Tip);
        Host.Tap("Obj_Pet(Clone)#2");
        Assert.Equal("Not enough coins", Game.Tip);

        Host.Tap("Obj_Pet(Clone)#1");
        Host.Wait(0.5f);
        Assert.Contains("rewarded:VideoGetPet", FileUtils.AdsShown);
        Assert.True(RoomDataManager.GetInstance().OwnsItem("Pet_1_Cat"));

        // With 500 more coins the dog costs all 1500 and is saved into PlayerRoomData.
        SaveData.AddCoin(500, null);
        Host.Tap("Obj_Pet(Clone)#2");
        Assert.Equal(0, SaveData.GetCoin());
        Assert.Contains("Pet_2_Dog", PlayerPrefs.GetString("PlayerRoomData"));
    }

    [Fact]
    public void ALevelSkinPopupGrantsAndUsesItsSkinAfterTheVideoThenClosesIntoTheResult()
    {
        // Index 4's win opens the unlock popup, whose close button doesn't respond until the
        // LevelGetSkin video grants and uses cloth03.
        Game.WinLevel(4);
        Assert.Equal("SkinUnlock", Game.Top);
        var popup = Game.Window<UISkinUnlock>();
        Assert.Equal("A new outfit just for you!", popup.Label_Dialog.text);
        Assert.False(popup.m_Spine.transform.parent.gameObject.activeSelf);
        Assert.False(Host.Tap("Btn_Close"));

        Host.Tap("Btn_VideoGet");
        Host.Wait(0.5f);
        Assert.Contains("rewarded:LevelGetSkin", FileUtils.AdsShown);
        Assert.Equal("cloth03", Saved.UseSkin);
        Assert.True(SkinManager.GetInstance().OwnsSkin("cloth03"));
        Assert.True(popup.Btn_Close.interactable);
        // Three more seconds close the popup into GameOver.
        Host.Wait(3);
        Assert.Equal("GameOver", Game.Top);
    }

    [Fact]
    public void TheDefaultSkinIsAlwaysOwnedProgressStaysWithin0To100AndTheShowIndexWraps()
    {
        Game.Boot();
        Host.Wait(5);
        var skins = SkinManager.GetInstance();
        Assert.True(skins.OwnsSkin("cloth01"));
        // The default skin counts as owned even though the saved Own list lacks it, and it is the
        // only one owned at first.
        Assert.Equal(1, skins.GetOwnedCount());
        // Progress is clamped: 90 plus 30 returns 100, the stored value then reads 0, and minus 5
        // from 0 returns 0.
        Assert.Equal(90, skins.AddProgress(90));
        Assert.Equal(100, skins.AddProgress(30));
        Assert.Equal(0, skins.GetProgressValue());
        Assert.Equal(0, skins.AddProgress(-5));
        // With six skins (indexes 0 to 5), 5 is kept and 6 wraps to 0 in the save.
        skins.SetShowIndex(5);
        Assert.Equal(5, skins.GetShowIndex());
        skins.SetShowIndex(6);
        Assert.Equal(0, Saved.ShowIndex);
    }
}
