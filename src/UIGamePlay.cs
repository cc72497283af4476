/*
 * Runs the in-level HUD. Start subscribes to three GameManager events, builds one progress marker
 * per tree and fills the level label and tips. It then starts the level and logs a started or
 * restarted analytics event. Callers set the static GameLevelStartType before this window starts;
 * Start reads it once and resets it to None, while lastStartType keeps the value for
 * SettleLevelProgress. Event handlers light markers, hide skip and hint, and on game over settle
 * progress and open the result windows. Close must undo the three subscriptions.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

public class UIGamePlay : UIWindowBase
{
    private static UIGamePlay s_Instance;

    /// <summary>
    /// Set by whoever opens a level (launch screen, main menu, skip and replay buttons) before this
    /// window's Start runs, which reads it once and then resets it.
    /// </summary>
    public static RenveVanHelper.StartType GameLevelStartType;
    /// <summary>
    /// Keeps the start type after GameLevelStartType is reset, so SettleLevelProgress can tell
    /// whether this run was a WinReplay.
    /// </summary>
    private static RenveVanHelper.StartType lastStartType;

    public GameObject Obj_LevelPoint;
    public SpriteAtlas m_Atlas;

    public Transform Root_LevelPoint;
    public Button Btn_Skip;
    public Button Btn_Replay;
    public Button Btn_Hint;
    public Text Label_Level;
    public Text Label_Tips;
    public Image Im_Tips;

    /// <summary>
    /// True from ShowTips until the first touch, which starts the delayed hide.
    /// </summary>
    private bool b_IsShowTips = false;
    /// <summary>
    /// When true, ShowTips reveals the hint at once instead of offering the hint and skip buttons.
    /// It is set for a GameOverHintReplay start or after a watched hint ad.
    /// </summary>
    private bool b_IsShowHint = false;

    public static UIGamePlay GetInstance() { return s_Instance; }

    protected override void Awake()
    {
        base.Awake();
        // Singleton reference; the most recently awakened instance wins.
        s_Instance = this;
    }

    private void Start()
    {
        RenveVanHelper.GameOverShow();

        GameManager.GetInstance().OnLevelStart += LevelStart;
        GameManager.GetInstance().OnLevelModeOver += LevelModeOver;
        GameManager.GetInstance().OnGameOver += GameOver;

        UIManager.CreatePlayerInfoItem(transform);

        // One marker per tree. LevelStart later indexes these children by tree index, so they must
        // exist before StartLevel runs below.
        for(int i = 0; i < GameManager.GetInstance().GetTreeCount(); i++)
        {
            Instantiate(Obj_LevelPoint, Root_LevelPoint);
        }

        // Index is zero-based, so level index 0 is shown as 1 through the format string of text
        // "2004".
        Label_Level.text = string.Format(LocalizationSetting.GetInstance().GetText("2004"), GameManager.CurrentLevel.Index + 1);

        GameManager.GetInstance().StartLevel();

        // Tip text key and icon name both come from the mode number. For example, mode 2 gives key
        // "3002" and sprite "tips_icon_2".
        Label_Tips.text = LocalizationSetting.GetInstance().GetText((3000 + (int)GameManager.CurrentLevel.Mode).ToString());
        Im_Tips.sprite = m_Atlas.GetSprite("tips_icon_" + (int)GameManager.CurrentLevel.Mode);

        // The tips panel and all three buttons stay hidden until ShowTips is called.
        Label_Tips.transform.parent.gameObject.SetActive(false);
        Btn_Skip.gameObject.SetActive(false);
        Btn_Replay.gameObject.SetActive(false);
        Btn_Hint.gameObject.SetActive(false);

        RenveVanHelper.GameLevelStart(GameLevelStartType);
        LevelDataManager.GetInstance().RecordLevelStart(GameManager.CurrentLevel.Index);
        
        // Analytics level ids are offset by 1001, so index 0 is logged as 1001. Replays after a
        // failure count as restarts.
        if(GameLevelStartType == RenveVanHelper.StartType.FailAutoReplay || GameLevelStartType == RenveVanHelper.StartType.FailClickReplay)
        {
            FacebookEventHelper.LogLevelRestarted(1001 + GameManager.CurrentLevel.Index);
        }
        else
        {
            FacebookEventHelper.LogLevelStarted(1001 + GameManager.CurrentLevel.Index);
        }

        // These must be captured before the reset below. A later open that never sets the type
        // then counts as None.
        lastStartType = GameLevelStartType;
        b_IsShowHint = GameLevelStartType == RenveVanHelper.StartType.GameOverHintReplay;
        GameLevelStartType = RenveVanHelper.StartType.None;
    }

    public override void Close()
    {
        base.Close();
        GameManager.GetInstance().OnLevelStart -= LevelStart;
        GameManager.GetInstance().OnLevelModeOver -= LevelModeOver;
        GameManager.GetInstance().OnGameOver -= GameOver;
    }

    private void Update()
    {
        // Only the first touch after ShowTips acts. Clearing the flag stops each later touch from
        // starting another hide coroutine.
        if (Label_Tips.transform.parent.gameObject.activeSelf && b_IsShowTips && Input.touchCount > 0)
        {
            b_IsShowTips = false;
            StartCoroutine(HideTipsAfterDelay());
        }
    }

    public void ShowTips()
    {
        b_IsShowTips = true;

        Label_Tips.transform.parent.gameObject.SetActive(true);
        Btn_Replay.gameObject.SetActive(true);
        if (b_IsShowHint)
        {
            GameManager.GetInstance().ShowHint();
        }
        else
        {
            Btn_Hint.gameObject.SetActive(true);
            Btn_Skip.gameObject.SetActive(true);
        }
    }

    private IEnumerator HideTipsAfterDelay()
    {
        yield return new WaitForSeconds(1f);
        Label_Tips.transform.parent.gameObject.SetActive(false);
    }

    void LevelStart()
    {
        // Guard for a tree index at or beyond the marker count. Otherwise it enables the first
        // child of that tree's marker.
        if (GameManager.GetInstance().GetCurrentTreeIndex() < Root_LevelPoint.childCount)
        {
            Root_LevelPoint.GetChild(GameManager.GetInstance().GetCurrentTreeIndex()).GetChild(0).gameObject.SetActive(true);
        }
    }

    void LevelModeOver()
    {
        Btn_Skip.gameObject.SetActive(false);
        Btn_Hint.gameObject.SetActive(false);
    }

    void GameOver(bool _bWin)
    {
        // Computed before SettleLevelProgress advances the saved index. For example, level index 3
        // with saved index 3 gives true; a replay of an earlier level gives false.
        bool isNewUnlock = false;
        if(_bWin && GameManager.GetInstance().IsLastTree())
        {
            isNewUnlock = GameManager.CurrentLevel.Index >= SaveData.GetLevelIndex();
            SettleLevelProgress();
        }

        // A win on a tree that is not the last falls through and the level goes on. Only a loss or
        // a win on the last tree ends play here.
        if (!_bWin || GameManager.GetInstance().IsLastTree())
        {
            Close();
            if (!_bWin)
            {
                FacebookEventHelper.LogLevelFailed(1001 + GameManager.CurrentLevel.Index);
            }
            RenveVanHelper.GameOverShow(_bWin ? RenveVanHelper.FailReason.Win : RenveVanHelper.FailReason.Fail);

            // An unowned level skin opens the unlock window first, and the result window opens
            // when that one closes. The return stops the result window from opening twice.
            if (_bWin && GameManager.CurrentLevel.LevelSkin != null && !SkinManager.GetInstance().OwnsSkin(GameManager.CurrentLevel.LevelSkin.Key))
            {
                UIManager.GetInstance().OpenWindow(UiWindowId.SkinUnlock, (UISkinUnlock ui) =>
                {
                    ui.OnCloseOpen = () =>
                    {
                        UIManager.GetInstance().OpenWindow(UiWindowId.GameOver, (UIGameOver gameOver) => { gameOver.ShowResult(_bWin, isNewUnlock); });
                    };
                    ui.Show(GameManager.CurrentLevel.LevelSkin, true);
                });
                return;
            }

            UIManager.GetInstance().OpenWindow(UiWindowId.GameOver, (UIGameOver ui) => { ui.ShowResult(_bWin, isNewUnlock); });
        }
    }

    /// <summary>
    /// Marks the level cleared and advances saved progress. It is called on a final-tree win and on
    /// a paid skip.
    /// </summary>
    public static void SettleLevelProgress()
    {
        LevelDataManager.GetInstance().MarkLevelCleared(GameManager.CurrentLevel.Index);

        // Last level of the list. The saved index is set to the list count, one past the end, and
        // the last-played level wraps to 0.
        if (GameManager.CurrentLevel.Index >= LevelSetting.GetLevelSettingInstance().GetLevelList().Count - 1)
        {
            // LogAllLevelsCompleted fires only when the saved index had not passed this level,
            // meaning this is the first time it is cleared.
            if (SaveData.GetLevelIndex() <= GameManager.CurrentLevel.Index)
            {
                FacebookEventHelper.LogAllLevelsCompleted();
            }
            SaveData.SetLevelIndex(LevelSetting.GetLevelSettingInstance().GetLevelList().Count);
            SaveData.SetLevelLastPlay(0);

            // A WinReplay run does not update the clear count.
            if (lastStartType != RenveVanHelper.StartType.WinReplay)
            {
                SaveData.UpdateClearCount(false);
            }
        }
        else
        {
            // Otherwise the saved index takes the next level's Index field, and the last-played
            // level becomes the current index plus one.
            SaveData.SetLevelIndex(LevelSetting.GetLevelSettingInstance().GetLevelAt(GameManager.CurrentLevel.Index +1).Index);
            SaveData.SetLevelLastPlay(GameManager.CurrentLevel.Index + 1);
        }
       
        FacebookEventHelper.LogLevelComplete(1001 + GameManager.CurrentLevel.Index);
    }

    public void ButtonEvent_Skip()
    {
        // The callback runs after the ad. A successful skip settles the level as if won, marks the
        // next start as GamePlaySkip and opens Preloading with no level.
        AdsManager.ShowRewardedVideo(AdsManager.AdPlacement.GamePlaySkip, null, (bool success) => 
        {
            if (success)
            {
                SettleLevelProgress();

                RenveVanHelper.GameOverShow(RenveVanHelper.FailReason.GamePlaySkip); //点击跳过按钮

                GameLevelStartType = RenveVanHelper.StartType.GamePlaySkip;
                UIManager.GetInstance().OpenWindow(UiWindowId.Preloading, (UIPreloading _ui) => { _ui.Open(null); });
            }
        });
        // Sound and vibration fire at once on the click, not after the ad.
        EventTracker.PlayUIVioce("Common:button");
        Haptics.Vibrate(1);
    }

    public void ButtonEvent_Hint()
    {
        AdsManager.ShowRewardedVideo(AdsManager.AdPlacement.GamePlayHint, null, (bool success) =>
         {
             if (success)
             {
                 // Setting the flag makes later ShowTips calls reveal the hint directly. The hint
                 // button is hidden so it cannot be bought twice.
                 b_IsShowHint = true;
                 LevelDataManager.GetInstance().RecordFirstClearHint(GameManager.CurrentLevel.Index);
                 Btn_Hint.gameObject.SetActive(false);
                 GameManager.GetInstance().ShowHint();
             }
         });
        EventTracker.PlayUIVioce("Common:button");
        Haptics.Vibrate(1);
    }

    public void ButtonEvent_Replay()
    {
        // Replay is logged as a failure. Preloading is then opened with the current level, and the
        // interstitial request follows.
        FacebookEventHelper.LogLevelFailed(1001 + GameManager.CurrentLevel.Index);

        RenveVanHelper.GameOverShow(RenveVanHelper.FailReason.GamePlayReplay);

        GameLevelStartType = RenveVanHelper.StartType.GamePlayReplay;
        UIManager.GetInstance().OpenWindow(UiWindowId.Preloading, (UIPreloading _ui) => { _ui.Open(GameManager.CurrentLevel); });

        AdsManager.ShowInterstitial(AdsManager.AdsShowMode.GamePlayReplay);
        EventTracker.PlayUIVioce("Common:button");
        Haptics.Vibrate(1);
    }
}
