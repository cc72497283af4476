/*
 * Plays levels end to end through Host taps, drags and timed waits. Each fact then checks the
 * active scene, the top window, the progress saved by SaveData and LevelDataManager, and the
 * recorded events. Every fact starts from its own save, usually through Game.PlayLevel with a
 * saved level index, and scene names run one ahead of indices: index 2 loads Level03, and skipping
 * from index 2 to 3 loads Level04. DragPieceTo projects the Piece and the target from world to
 * screen with the main camera and feeds the result to Host.Pointer.
 */
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;

/// <summary>Playing a level from the host's start: stage flow, HUD, result screen and progress.</summary>
public class LevelTests
{
    /// <summary>Drags the level's Piece onto the named target, as a finger would.</summary>
    static void DragPieceTo(string target)
    {
        // Projects a named object's world position with Camera.main. Assigning the Vector3 result
        // to a Vector2 drops its depth.
        Vector2 Screen(string name) => Camera.main.WorldToScreenPoint(GameObject.Find(name).transform.position);
        var from = Screen("Piece");
        var to = Screen(target);
        // Presses on the piece and nudges it 20 px. It then moves to the target point with the
        // same 20 px offset and holds for a second before releasing. The last wait lets the
        // outcome play out.
        Host.Pointer(from.x, from.y, true);
        Host.Pointer(from.x + 20, from.y + 20, true);
        Host.Pointer(to.x + 20, to.y + 20, true);
        Host.Wait(1);
        Host.Pointer(to.x + 20, to.y + 20, false);
        Host.Wait(1);
    }

    static T Window<T>() where T : UIWindowBase => Game.Window<T>();

    [Fact]
    public void WinningByTappingAddsTheCoinsAndContinueLoadsTheNextLevel()
    {
        // On a first launch, level 0 (Level01) is won by a tap. That gives 50 coins, sets the
        // level index and the last-played index to 1, adds 20 skin progress and sets
        // first_rate_show.
        Game.Boot();
        Host.Wait(5);
        Host.Tap("Target");
        Host.Wait(2);
        Assert.Equal("GameOver", Game.Top);
        Assert.Equal(50, SaveData.GetCoin());
        Assert.Equal("50", Window<UIGameOver>().Label_Coin.text);
        Assert.Equal(1, SaveData.GetLevelIndex());
        Assert.Equal(1, SaveData.GetLevelLastPlay());
        Assert.Equal(20, SkinManager.GetInstance().GetProgressValue());
        Assert.Equal(1, PlayerPrefs.GetInt("first_rate_show"));

        // The rewarded coin button raises the balance from 50 to 250 within a second.
        Host.Tap("Btn_MoreCoin");
        Host.Wait(1);
        Assert.Equal(250, SaveData.GetCoin());

        Host.Tap("Btn_Continue");
        Host.Wait(1.5f);
        Assert.Equal("Level02", Game.Scene);
        Assert.Equal("GamePlay", Game.Top);
    }

    [Fact]
    public void ALostLevelOffersItsRetryChoicesAndReplaysAfterTenSeconds()
    {
        // Dropping the piece on Wrong loses level 1. The result has no win root but a hint button,
        // the index stays 1, and the countdown reads 8 to 10 after the drag's two seconds of
        // waiting.
        Game.PlayLevel(1);
        DragPieceTo("Wrong");
        var over = Window<UIGameOver>();
        Assert.NotNull(over);
        Assert.False(over.Root_Win.activeSelf);
        Assert.True(over.Btn_Hint.gameObject.activeSelf);
        Assert.Equal(1, SaveData.GetLevelIndex());
        Assert.InRange(int.Parse(over.Label_CountDown.text), 8, 10);

        // Ten more seconds reload the same level (still Level02) and record a level_start with
        // StartType FailAutoReplay.
        Host.Wait(10);
        Assert.Equal("Level02", Game.Scene);
        Assert.Equal("GamePlay", Game.Top);
        Assert.Contains(RenveVanHelper.Events, e => e.Name == "level_start" && (RenveVanHelper.StartType)e.Args[0] == RenveVanHelper.StartType.FailAutoReplay);
    }

    [Fact]
    public void GivingUpReplaysAndTheResultHintReplaysWithTheHintShownAndCounted()
    {
        Game.PlayLevel(1);
        DragPieceTo("Wrong");
        Host.Tap("Btn_GiveUp");
        Host.Wait(1.5f);
        Assert.Equal("GamePlay", Game.Top);

        DragPieceTo("Wrong");
        // The result screen's hint reloads the level, and after 2.5 s the hint root is already
        // shown.
        Host.Tap("Btn_Hint");
        Host.Wait(2.5f);
        Assert.Equal("GamePlay", Game.Top);
        Assert.True(GameManager.GetInstance().HintRoot.activeSelf);

        // The first clear took three starts and one hint.
        DragPieceTo("Right");
        // Both statistics are keyed by level index 1, the index that was played three times here.
        Assert.Equal(3, LevelDataManager.GetInstance().GetFirstClearTimes(1));
        Assert.Equal(1, LevelDataManager.GetInstance().GetFirstClearHintTimes(1));
    }

    [Fact]
    public void TheHudHintShowsTheHintAfterTheVideoAndSkipSettlesTheLevel()
    {
        // The HUD hint shows HintRoot within half a second, and its video is the latest AdsShown
        // entry, which contains GamePlayHint. Skipping afterwards moves index 2 to 3, loads
        // Level04 and counts one hint for level 2.
        Game.PlayLevel(2);
        Host.Tap("Btn_Hint");
        Host.Wait(0.5f);
        Assert.True(GameManager.GetInstance().HintRoot.activeSelf);
        Assert.Contains("GamePlayHint", FileUtils.AdsShown.Last());

        Host.Tap("Btn_Skip");
        Host.Wait(1.5f);
        Assert.Equal(3, SaveData.GetLevelIndex());
        Assert.Equal("Level04", Game.Scene);
        Assert.Equal(1, LevelDataManager.GetInstance().GetFirstClearHintTimes(2));
    }

    [Fact]
    public void ReplayReloadsTheLevelAndAsksForAnInterstitial()
    {
        Game.PlayLevel(2);
        // shown is the ad count before Replay; the reload must add exactly one entry.
        var shown = FileUtils.AdsShown.Count;
        Host.Tap("Btn_Replay");
        Host.Wait(1.5f);
        Assert.Equal("Level03", Game.Scene);
        Assert.Equal("GamePlay", Game.Top);
        Assert.Equal(shown + 1, FileUtils.AdsShown.Count);
    }

    [Fact]
    public void SkippingTheLostLastLevelEndsTheListAndReplaysFromTheStart()
    {
        // Index 9 is the last level. Its loss hides the hint button, and skipping sets the index
        // to 10 while last-played returns to 0.
        Game.PlayLevel(9);
        DragPieceTo("Wrong");
        Assert.False(Window<UIGameOver>().Btn_Hint.gameObject.activeSelf);
        Host.Tap("Btn_Skip");
        Host.Wait(0.5f);
        Assert.Equal(10, SaveData.GetLevelIndex());
        Assert.Equal(0, SaveData.GetLevelLastPlay());
        // Once from the saved progress and once from the first clear of the last level.
        Assert.Equal(2, FB.Logged.Count(e => e.name == "completed_all_levels"));
        // level_achieved_10 and a clear count of 1 mark the finished list. After 1.5 s more, play
        // starts again at Level01.
        Assert.Equal(1, PlayerPrefs.GetInt("level_achieved_10"));
        Assert.Equal(1, SaveData.GetClearCount());
        Host.Wait(1.5f);
        Assert.Equal("Level01", Game.Scene);
    }

    [Fact]
    public void FullSkinProgressOpensTheSkinUnlockBeforeTheResultFollowUp()
    {
        // 80 is added to the skin progress before the win, and the asserts expect the win to fill
        // the bar. The unlock window opens and progress resets to 0.
        Game.PlayLevel(3);
        SkinManager.GetInstance().AddProgress(80);
        Host.Tap("Target");
        Host.Wait(2);
        Assert.Equal("SkinUnlock", Game.Top);
        Assert.Equal(0, SkinManager.GetInstance().GetProgressValue());
        // The preview wears the offered skin (the first unowned one), not the one in use.
        var body = Window<UISkinUnlock>().m_Spine.GetComponent<Spine.Unity.SkeletonRenderer>().Skeleton.FindSlot("body").Attachment;
        Assert.Equal("cloth02_body", ((Spine.RegionAttachment)body).Region.name);
        Assert.Equal("cloth01", SkinManager.GetInstance().GetUseSkin());
        // Declining the skin moves on to RoomUpgrade within half a second.
        Host.Tap("Btn_NoThanks");
        Host.Wait(0.5f);
        Assert.Equal("RoomUpgrade", Game.Top);
    }

    [Fact]
    public void TheLevelAtTheModeLimitContinuesIntoTheRoom()
    {
        // At index 5, Continue loads HouseScene with the room camera in its Normal state instead
        // of the next level.
        Game.PlayLevel(5);
        Host.Tap("Target");
        Host.Wait(2);
        Host.Tap("Btn_Continue");
        Host.Wait(2);
        Assert.Equal("HouseScene", Game.Scene);
        Assert.Equal(RoomSceneManager.CameraState.Normal, RoomSceneManager.GetState());
        // The room's one-time showcase plays first, then its panel offers the next level.
        Host.Wait(5);
        Assert.Equal("Room", Game.Top);
        Assert.True(Window<UIRoom>().Btn_NextLevel.gameObject.activeSelf);
        // The level unlocked the sleeping area: its lock plays its unlock and hides.
        var area = GameObject.Find("Area_Sleeping").GetComponent<RoomAreaUnit>();
        // The enabled Animator under the area plays the unlock. 1.2 s later its LockRoot is
        // hidden.
        Assert.True(area.GetComponentInChildren<Animator>().enabled);
        Host.Wait(1.2f);
        Assert.False(area.LockRoot.activeSelf);
    }

    [Fact]
    public void ALevelWithTwoTreesPlaysThemInTurnWithItsStageMarkers()
    {
        Game.PlayLevel(2);
        // This builder runs when Replay reloads Level03. It builds level index 2 as usual and adds
        // a second tap target with its own click-select mode. It then gives GameManager two trees:
        // the scene's own controller, followed by one whose only action begins the new mode.
        Engine.SceneBuilders["Level03"] = () =>
        {
            Scenes.BuildLevel(LevelSetting.GetLevelSettingInstance().GetLevelAt(2));
            var second = Scenes.Make("Target2", null, 0, 4);
            second.AddComponent<BoxCollider2D>();
            var mode = second.AddComponent<GModeClickSelect>();
            var tree = GameObject.Find("GameManager").AddComponent<NodeCanvas.DialogueTrees.DialogueTreeController>();
            tree.actions.Add(new NodeCanvas.Tasks.Actions.GameModeBegin { mode = mode });
            var manager = GameObject.Find("GameManager").GetComponent<GameManager>();
            Scenes.Set(manager, "Trees", new[] { GameObject.Find("GameManager").GetComponent<NodeCanvas.DialogueTrees.DialogueTreeController>(), tree });
        };
        Host.Tap("Btn_Replay");
        Host.Wait(2);
        // Two trees give two stage markers. After the first target the tree index is 1 and the
        // second marker's first child is shown. Winning the second tree opens GameOver with the
        // index at 3.
        var markers = Game.Window<UIGamePlay>().Root_LevelPoint;
        Assert.Equal(2, markers.childCount);
        Host.Tap("Target");
        Host.Wait(0.5f);
        Assert.Equal("GamePlay", Game.Top);
        Assert.Equal(1, GameManager.GetInstance().GetCurrentTreeIndex());
        Assert.True(markers.GetChild(1).GetChild(0).gameObject.activeSelf);
        Host.Tap("Target2");
        Host.Wait(2);
        Assert.Equal("GameOver", Game.Top);
        Assert.Equal(3, SaveData.GetLevelIndex());
    }

    [Fact]
    public void TheResultScreenGoesBackToTheHouse()
    {
        // With 70 saved coins, the menu's currency bar reads 120 after the return, so this win
        // adds 50.
        Game.PlayLevel(1, ("Coin", 70));
        DragPieceTo("Right");
        Host.Tap("Btn_Main");
        Host.Wait(2);
        Assert.Equal("HouseScene", Game.Scene);
        Assert.Equal("MainMenu", Game.Top);
        Assert.Equal("120", Game.Window<UIMainMenu>().GetComponentInChildren<PlayerInfoCurrency>().Label_Num.text);
    }
}
