/*
 * Boots the game into the house menu or into a won level and drives it with named taps, pointer
 * presses and waits in seconds. It then checks the room camera, the top window, coins, PlayerPrefs
 * and room data. House boots past the early levels with the showcase seen and appends any extra
 * prefs after those two. Win plays and wins a given level with the saved room data as given. The
 * assertions rest on the game's own settings for prices, unlock levels and visitor names.
 */
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The room: camera states, the item panel, the popups after a win, visitors, and the room rules.</summary>
public class RoomTests
{
    /// <summary>A later launch past the early levels (the showcase seen), booted to the main menu in the house.</summary>
    static void House(params (string key, int value)[] prefs) =>
        Menu.Boot(new[] { ("LevelIndex", 7), ("_FirstShowMuseum_", 1) }.Concat(prefs).ToArray());

    /// <summary>A later launch whose saved level is index (the showcase seen) and room data as saved: that level is played and won.</summary>
    static void Win(int index, string roomData = "") => Game.WinLevel(index, ("_FirstShowMuseum_", 1), ("PlayerRoomData", roomData));

    /// <summary>
    /// Steps one frame after the tap, so the tap's handlers have run before the next assertion.
    /// </summary>
    static void Tap(Component c) { PointerRouter.Tap(c.gameObject); Engine.Step(); }
    static Transform Cam => Camera.main.transform;
    static RoomAreaUnit Area(string key) => GameObject.Find(key).GetComponent<RoomAreaUnit>();
    /// <summary>
    /// Keys of the item cards under the panel's RootItem, in hierarchy order, which the tests read
    /// as left to right.
    /// </summary>
    static string[] Cards() => Game.Window<UIRoom>().RootItem.GetComponentsInChildren<PartRoomItem>().Select(c => c.m_Unit.m_Config.Key).ToArray();

    /// <summary>
    /// With the showcase flag at 0, the room button first leaves no window on top and the camera at
    /// x 30. Some 5.5 s later the Room window is up and the camera is back at 0. Both roomGuide
    /// events have been logged in order, and the flag is now 1.
    /// </summary>
    [Fact]
    public void TheFirstRoomVisitShowsTheRoomFromEndToEndOnceThenOpensThePanel()
    {
        House(("_FirstShowMuseum_", 0));
        Host.Tap("Btn_Room");
        Host.Wait(1);
        Assert.Null(Game.Top);
        Assert.Equal(30, Cam.position.x);
        Host.Wait(5.5f);
        Assert.Equal("Room", Game.Top);
        Assert.Equal(0, Cam.position.x, 3);
        Assert.Equal(new[] { "roomGuide(1)", "roomGuide(2)" }, RenveVanHelper.Events.Select(e => e.ToString()).Where(e => e.StartsWith("roomGuide")));
        Assert.Equal(1, PlayerPrefs.GetInt("_FirstShowMuseum_"));
    }

    /// <summary>
    /// Level 7 with 1000 coins. The panel shows three cards at local x -345, 0 and 345, with a
    /// guide hand on the first. The table's card stays locked until level 8. Buying the sofa takes
    /// the coins from 1000 to 700, so it costs 300; its key is saved, it is placed, and the bed
    /// slides in at 345.
    /// </summary>
    [Fact]
    public void ThePanelUnlocksACardWithCoinsOrAVideoShowsTheItemAndSlidesTheNextCardIn()
    {
        House(("Coin", 1000));
        Assert.NotNull(GameObject.Find("1_Living_floor"));
        Assert.Null(GameObject.Find("3_Living_sofa"));
        Host.Tap("Btn_Room");
        Host.Wait(3);
        var room = Game.Window<UIRoom>();
        Assert.Equal("Room", Game.Top);
        Assert.Equal((2.3f, 10f), (Cam.position.y, Camera.main.orthographicSize));
        Assert.True(room.Btn_Main.gameObject.activeSelf);
        var cards = room.RootItem.GetComponentsInChildren<PartRoomItem>();
        Assert.Equal(new[] { "3_Living_sofa", "4_Living_table", "5_Living_lamp" }, Cards());
        Assert.Equal(new[] { -345f, 0, 345 }, cards.Select(c => c.transform.localPosition.x));
        Assert.NotNull(cards[0].transform.Find("GuideHand(Clone)"));

        Tap(cards[1]);
        Assert.Equal("Unlocks at level 8", Game.Tip);
        Tap(cards[0]);
        Host.Wait(4);
        Assert.Equal(700, SaveData.GetCoin());
        Assert.Contains("3_Living_sofa", PlayerPrefs.GetString("PlayerRoomData"));
        Assert.NotNull(GameObject.Find("3_Living_sofa"));
        Assert.Equal(new[] { "4_Living_table", "5_Living_lamp", "6_Sleeping_bed" }, Cards());
        cards = room.RootItem.GetComponentsInChildren<PartRoomItem>();
        Assert.Equal(345, cards[2].transform.localPosition.x);
        // The next unlock picked a card for the video offer.
        Assert.True(room.VideoItem.Im_Video.gameObject.activeSelf);
        var video = room.VideoItem.m_Unit.m_Config.Key;
        Tap(room.VideoItem);
        Host.Wait(4);
        // A video unlock is expected to show the rewarded ad placed as RoomVideoGetItem and to
        // leave the coins at 700.
        Assert.Equal("rewarded:RoomVideoGetItem", FileUtils.AdsShown.Last());
        Assert.Equal(700, SaveData.GetCoin());
        Assert.NotNull(GameObject.Find(video));
        Assert.DoesNotContain(video, Cards());

        // The lamp, left of the video card, is bought with coins: on reopening the same item is the video offer.
        video = room.VideoItem.m_Unit.m_Config.Key;
        Tap(room.RootItem.GetComponentsInChildren<PartRoomItem>()[1]);
        Host.Wait(4);
        Host.Tap("Btn_Main");
        Host.Wait(2);
        Host.Tap("Btn_Room");
        Host.Wait(3);
        var offer = Game.Window<UIRoom>().VideoItem;
        Assert.Equal((video, true), (offer.m_Unit.m_Config.Key, offer.Im_Video.gameObject.activeSelf));
    }

    /// <summary>
    /// The first unlock button stands over the plant at 200 coins. With 100 coins it shows
    /// Sp_Button[1], and a tap only gives the tip. After adding 200, a tap leaves 300 - 200 = 100
    /// coins and places the plant. The button is then destroyed: button == null uses Unity's
    /// overloaded equality, which is true for a destroyed object.
    /// </summary>
    [Fact]
    public void ACoinButtonOverASceneItemBuysItWhereItStands()
    {
        House(("Coin", 100));
        Host.Tap("Btn_Room");
        Host.Wait(3);
        var button = Game.Window<UIRoom>().RootButtonUnlock.GetComponentInChildren<PartRoomButtonUnlock>();
        Assert.Equal(("12_Living_plant", "200"), (button.m_Unit.m_Config.Key, button.Label_Money.text));
        Assert.Same(button.Sp_Button[1], button.Im_Button.sprite);
        Tap(button);
        Assert.Equal("Not enough coins", Game.Tip);
        Assert.Null(GameObject.Find("12_Living_plant"));

        SaveData.AddCoin(200, null, true);
        Tap(button);
        Host.Wait(1);
        Assert.Equal(100, SaveData.GetCoin());
        Assert.NotNull(GameObject.Find("12_Living_plant"));
        Assert.True(button == null);
    }

    /// <summary>
    /// At level 7 the camera sweeps right by itself. A 160-pixel drag to the left sets IsDrag and
    /// leaves the camera more than 3 units right of where it started. It holds still while the
    /// finger stays down and sweeps on once the finger lifts.
    /// </summary>
    [Fact]
    public void TheMainMenuSweepsTheRoomWhichStopsWhileDraggedAndStaysStillInTheEarlyLevels()
    {
        House();
        var x = Cam.position.x;
        Host.Wait(2);
        Assert.True(Cam.position.x > x);
        // The finger moves left, the room follows it; the sweep holds until the finger lifts.
        Host.Pointer(540, 960, true);
        Host.Pointer(380, 960, true);
        Assert.True(RoomSceneManager.GetInstance().IsDrag);
        Assert.True(Cam.position.x > x + 3);
        x = Cam.position.x;
        Host.Wait(1);
        Assert.Equal(x, Cam.position.x);
        Host.Pointer(380, 960, false);
        Host.Wait(1);
        Assert.True(Cam.position.x > x);
        // The second guest room opens after level 8: its lock and hint show.
        Assert.True(Area("Area_Visitor2").LockRoot.activeSelf);
        Assert.False(Area("Area_Visitor1").LockRoot.activeSelf);
        Assert.Equal("Unlocks at level 8", GameObject.Find("Text_AreaUnlock(Clone)").GetComponent<Text>().text);

        // At level 5 the camera is expected fixed at (0, 4.6) with size 5, and the room drag
        // controller disabled.
        House(("LevelIndex", 5));
        Host.Wait(2);
        Assert.Equal((0f, 4.6f, 5f), (Cam.position.x, Cam.position.y, Camera.main.orthographicSize));
        Assert.False(GameObject.Find("RoomDrag").GetComponent<RoomDragController>().enabled);
    }

    /// <summary>
    /// The money popup frames the camera on its CameraPoint at size 5 and shows a spine visitor;
    /// its video pays 400 coins. The camera then moves to (20, 2.3) at size 10 and the guest room's
    /// animator runs. The Room window opens with that area unlocked, and Next Level loads Level08
    /// with the camera state reset to None.
    /// </summary>
    [Fact]
    public void TheMoneyPopupPaysForAVideoThenTheRoomUnlocksTheLevelsAreaAndItsPanelGoesOn()
    {
        Win(6, "{\"OwnItem\":[],\"List_Visitor\":[{\"Key\":\"Visitor01\",\"RoomKey\":\"Area_Visitor1\"}]}");
        Host.Tap("Btn_Continue");
        Host.Wait(2);
        Assert.Equal("RoomMoney", Game.Top);
        var money = RoomSceneManager.GetInstance().RootMoney.transform;
        Assert.Equal((money.Find("CameraPoint").position, 5f), (Cam.position, Camera.main.orthographicSize));
        Assert.NotNull(money.Find("Visitor").GetComponentInChildren<SkeletonRenderer>());
        Host.Wait(1);
        Assert.True(Game.Window<UIRoomMoney>().Dialog.gameObject.activeSelf);

        var coins = SaveData.GetCoin();
        Host.Tap("Btn_Video");
        Host.Wait(0.5f);
        Assert.Equal(coins + 400, SaveData.GetCoin());
        Host.Wait(2);
        Assert.Equal((20f, 2.3f, 10f), (Cam.position.x, Cam.position.y, Camera.main.orthographicSize));
        Assert.True(Area("Area_Visitor1").GetComponentInChildren<Animator>().enabled);
        Host.Wait(1.5f);
        Assert.Equal("Room", Game.Top);
        Assert.False(Area("Area_Visitor1").LockRoot.activeSelf);

        Host.Tap("Btn_NextLevel");
        Host.Wait(1.5f);
        Assert.Equal(("Level08", "GamePlay"), (Game.Scene, Game.Top));
        Assert.Equal(RoomSceneManager.CameraState.None, RoomSceneManager.GetState());
    }

    /// <summary>
    /// Winning level 3 brings the upgrade popup. Its video opens the award and gives exactly one
    /// normal item, whose price matches the label; Single throws otherwise. Winning level 4 brings
    /// the random popup with a guide hand on every ball, and picking Ball1 and taking the video
    /// gives a pet. With cat and dog already owned, the popup is skipped.
    /// </summary>
    [Fact]
    public void TheUpgradeAndRandomPopupsGiveTheirItemForAVideo()
    {
        var setting = RoomSetting.GetRoomSettingInstance();
        Win(3);
        var price = Game.Window<UIRoomUpgrade>().Label_Price.text;
        Host.Tap("Btn_VideoGet");
        Host.Wait(0.5f);
        Assert.Null(Game.Window<UIRoomUpgrade>());
        Assert.True(Game.Window<UINewAward>().MaskNormal.activeSelf);
        Assert.Equal(price, setting.NormalConfigs.Single(c => RoomDataManager.GetInstance().OwnsItem(c.Key)).Price.ToString());

        Win(4);
        Host.Tap("Btn_NoThanks");
        Host.Wait(4);
        var random = Game.Window<UIRoomRandom>();
        Assert.All(random.SelectBall, b => Assert.NotNull(b.transform.Find("GuideHand(Clone)")));
        Host.Tap("Ball1");
        Host.Wait(3);
        Assert.True(random.Root_Award.activeSelf);
        Host.Tap("Btn_Video");
        Host.Wait(0.5f);
        Assert.Null(Game.Window<UIRoomRandom>());
        Assert.True(Game.Window<UINewAward>().MaskPet.activeSelf);
        // Pets given for a video leave out the one that is shot (bought only).
        Assert.Equal("Pet_2_Dog", setting.RandomConfigs.Single(c => RoomDataManager.GetInstance().OwnsItem(c.Key)).Key);

        Win(4, "{\"OwnItem\":[\"Pet_1_Cat\",\"Pet_2_Dog\"],\"List_Visitor\":[]}");
        Host.Tap("Btn_NoThanks");
        Host.Wait(4);
        Assert.Equal("GameOver", Game.Top);  // only the shot bird is left: the popup has nothing to draw
    }

    /// <summary>
    /// Winning level 7 opens the visitor popup with Lily as the first video visitor, Mia as the
    /// free one, and no close button. Taking Lily pays 100 coins and adds Visitor01 after Visitor03
    /// in the first guest room, and two of its roots then hold spine visitors. A later visit, with
    /// three visitors saved, offers only Leo and Zoe, sorted so their order does not matter.
    /// </summary>
    [Fact]
    public void TheFirstVisitorsMoveInForTheirCoinsAndALaterVisitOffersOnlyTheOthers()
    {
        Win(7);
        Host.Tap("Btn_Continue");
        Host.Wait(3);
        var visit = Game.Window<UIRoomVisitor>();
        Assert.Equal(("Lily", "Thanks for having me! Here are 100 coins."), (visit.m_VisitorVideo[0].Label_Name.text, visit.m_VisitorVideo[0].Label_Dialog.text));
        Assert.Equal("Mia", visit.m_VisitorFree.Label_Name.text);
        Assert.False(visit.Btn_Close.gameObject.activeSelf);
        // The free guest of the first visit moves in as soon as it is shown.
        var guests = Area("Area_Visitor1");
        Assert.Equal(new[] { "Visitor03" }, RoomDataManager.GetInstance().GetVisitorKeysForRoom("Area_Visitor1"));

        var coins = SaveData.GetCoin();
        Tap(visit.m_VisitorVideo[0]);
        Host.Wait(0.5f);
        Assert.Equal(coins + 100, SaveData.GetCoin());
        Assert.Equal(new[] { "Visitor03", "Visitor01" }, RoomDataManager.GetInstance().GetVisitorKeysForRoom("Area_Visitor1"));
        Assert.Equal(2, guests.VisitorRoot.Count(r => r.GetComponentInChildren<SkeletonRenderer>() != null));
        Host.Wait(1.5f);
        Assert.Equal("Room", Game.Top);
        Assert.Equal(20, Cam.position.x, 1);

        House(("_PopRoomVisitor_", 1));
        PlayerPrefs.SetString("PlayerRoomData", "{\"OwnItem\":[],\"List_Visitor\":[{\"Key\":\"Visitor01\",\"RoomKey\":\"Area_Visitor1\"},{\"Key\":\"Visitor02\",\"RoomKey\":\"Area_Visitor1\"},{\"Key\":\"Visitor03\",\"RoomKey\":\"Area_Visitor1\"}]}");
        // Reads the room data again, so the JSON just written replaces what the boot loaded.
        RoomDataManager.GetInstance().LoadData();
        Host.Tap("Btn_Visitor");
        Host.Wait(1.5f);
        visit = Game.Window<UIRoomVisitor>();
        Assert.Equal(new[] { "Leo", "Zoe" }, visit.m_VisitorVideo.Select(v => v.Label_Name.text).OrderBy(n => n));
        Assert.False(visit.m_VisitorFree.gameObject.activeSelf);
        Assert.True(visit.Btn_Close.gameObject.activeSelf);
    }

    /// <summary>
    /// Default items count as owned without being saved, since the saved JSON lists only the sofa.
    /// PlayerPrefs set after boot take effect at once. At level 6 the table and the second guest
    /// room are locked and the mode limit is 5. AB mode D unlocks both and gives 3, and a bought
    /// bundle unlocks the guest room. At level 9 visitors fill each guest room four at a time, and
    /// a ninth gets no room and is not kept.
    /// </summary>
    [Fact]
    public void DefaultItemsAreOwnedLocksFollowTheLevelAndAbModeAndGuestRoomsTakeFourEach()
    {
        Game.Boot();
        Host.Wait(4);
        var data = RoomDataManager.GetInstance();
        var setting = RoomSetting.GetRoomSettingInstance();
        Assert.True(data.OwnsItem("1_Living_floor"));
        data.AddOwnedItem("3_Living_sofa");
        Assert.True(data.OwnsItem("3_Living_sofa"));
        Assert.Equal("{\"OwnItem\":[\"3_Living_sofa\"],\"List_Visitor\":[]}", PlayerPrefs.GetString("PlayerRoomData"));

        var table = setting.NormalConfigs[1];
        var guests2 = setting.RoomAreas[3];
        PlayerPrefs.SetInt("LevelIndex", 6);
        Assert.Equal((true, true, 5), (table.IsItemLocked(), guests2.IsAreaLocked(), RoomSceneManager.GetModeLimit()));
        SaveData.InitAbTest(SaveData.AbTestMode.Mode_D);
        Assert.Equal((false, false, 3), (table.IsItemLocked(), guests2.IsAreaLocked(), RoomSceneManager.GetModeLimit()));
        SaveData.InitAbTest(SaveData.AbTestMode.Mode_Default);
        PlayerPrefs.SetInt("BuyBundle", 1);
        Assert.False(guests2.IsAreaLocked());

        PlayerPrefs.SetInt("BuyBundle", 0);
        PlayerPrefs.SetInt("LevelIndex", 9);
        var rooms = Enumerable.Range(1, 9).Select(i => data.TryAssignVisitor("V" + i)).ToArray();
        Assert.Equal(Enumerable.Repeat("Area_Visitor1", 4).Concat(Enumerable.Repeat("Area_Visitor2", 4)).Append(""), rooms);
        Assert.True(data.IsVisitorSlotsFull());
        Assert.False(data.HasVisitor("V9"));
    }
}
