/*
 * Shows the end-of-level window for a win or a loss and decides where the player goes next. On a
 * win, ShowResult grants coins and advances skin progress, then CoinCollectRoutine runs
 * ShowWinFollowUp, which may set GoNextEvent for ButtonEvent_Continue. On a loss it animates the
 * hint light and runs a ten-second countdown that auto-replays the level. The Skip and Hint videos
 * set b_PauseCountDown to hold both loss animations. The interstitial callbacks freeze and restore
 * Time.timeScale. Most exit buttons close the window and open preloading with a start type stored
 * in UIGamePlay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class UIGameOver : UIWindowBase
{
    public GameObject Root_Win;
    public GameObject Root_Lose;
    public Transform HintLightTrans;
    public Transform LightEndTrans;

    public Text Label_Coin;
    public Text Label_CountDown;
    public Text Label_SkinProgress;
    public Text Label_MoreCoin;
    public Image Im_CountDown;
    public Image Im_SkinProgress;

    public Button Btn_TimeScaleMask;
    public Button Btn_Hint;
    public Button Btn_Skip;
    public Button Btn_MoreCoin;
    public Button Btn_Shop;
    public Button Btn_NoAds;

    /// <summary>
    /// Whether the loss branch offers the hint button; false shows the skip button instead.
    /// </summary>
    private bool b_ShowHint = true;
    /// <summary>
    /// Set while a Skip or Hint rewarded video is open; HintLightRoutine and CountDownRoutine stop
    /// advancing while it is true.
    /// </summary>
    private bool b_PauseCountDown;
    private SkinConfig m_CurrentSkin;
    /// <summary>
    /// Skin progress before this win, as a percent from 0 to 100, used as the start of the bar
    /// animation.
    /// </summary>
    private float m_OldSkinProgress;
    private bool b_IsUnlockSkin;
    private bool Is_UpdateLevelIndex;
    /// <summary>
    /// Destination chosen by ShowWinFollowUp; when it is null, Continue opens preloading instead.
    /// </summary>
    private Action<LevelConfig> GoNextEvent;
    private bool b_IsWin;

    public void ShowResult(bool isWin, bool updateLevelIndex)
    {
        UIManager.ShowAdsUnlessGdpr(AdsManager.AdCloseReason.Over);
        UIManager.CreatePlayerInfoItem(base.transform);
        Btn_NoAds.gameObject.SetActive(false);
        // The shop button is hidden in the editor or once the bundle has been bought.
        if (GameSetting.GetPlatForm() == GameSetting.PlatForm.Editor || SaveData.HasBoughtBundle())
        {
            Btn_Shop.gameObject.SetActive(false);
        }
        else
        {
            Btn_Shop.gameObject.SetActive(true);
        }
        
        // 前两关不弹出内购按钮
        if (SaveData.GetLevelIndex() <= 2)
        {
            Btn_NoAds.gameObject.SetActive(false);
            Btn_Shop.gameObject.SetActive(false);
        }
        b_IsWin = isWin;
        Root_Win.SetActive(isWin);
        Root_Lose.SetActive(!isWin);
        Is_UpdateLevelIndex = updateLevelIndex;
        if (isWin)
        {
            Label_Coin.text = string.Concat(GameManager.CurrentLevel.Money);
            // The label shows four times the level reward, the same amount ButtonEvent_MoreCoin
            // grants.
            Label_MoreCoin.text = string.Concat(GameManager.CurrentLevel.Money * 4);
            StartCoroutine(CoinCollectRoutine());
            // Skin progress runs only while some skin is unowned and the level gives progress;
            // otherwise the bar's parent is hidden.
            if (SkinManager.GetInstance().GetOwnedCount() < SkinSetting.GetSkinSettingInstance().Skins.Length &&
                GameManager.CurrentLevel.AddSkinProgress > 0)
            {
                m_CurrentSkin = null;
                // Searches for the first unowned skin from the show index to the end, then wraps
                // to search from 0 up to the show index. Example: with five skins, show index 3,
                // skins 3 and 4 owned and skin 1 unowned, skin 1 is picked.
                for (int j = SkinManager.GetInstance().GetShowIndex(); j < SkinSetting.GetSkinSettingInstance().Skins.Length; j++)
                {
                    if (!SkinManager.GetInstance().OwnsSkin(SkinSetting.GetSkinSettingInstance().Skins[j].Key))
                    {
                        m_CurrentSkin = SkinSetting.GetSkinSettingInstance().Skins[j];
                        break;
                    }
                }

                if (m_CurrentSkin == null)
                {
                    for (int i = 0; i < SkinManager.GetInstance().GetShowIndex() && i < SkinSetting.GetSkinSettingInstance().Skins.Length; i++)
                    {
                        if (!SkinManager.GetInstance().OwnsSkin(SkinSetting.GetSkinSettingInstance().Skins[i].Key))
                        {
                            m_CurrentSkin = SkinSetting.GetSkinSettingInstance().Skins[i];
                            break;
                        }
                    }
                }

                if (m_CurrentSkin == null)
                {
                    Im_SkinProgress.transform.parent.gameObject.SetActive(false);
                }
                else
                {
                    m_OldSkinProgress = SkinManager.GetInstance().GetProgressValue();
                    // Progress is stored as a percent, so a value of 40 fills the bar to 0.4.
                    Im_SkinProgress.fillAmount = m_OldSkinProgress / 100;
                    Label_SkinProgress.text = m_OldSkinProgress + "%";
                    // Progress is added only when the level index is being updated, so replays
                    // show the bar without changing it.
                    if (Is_UpdateLevelIndex && GameManager.CurrentLevel.AddSkinProgress > 0)
                    {
                        int newProgress = SkinManager.GetInstance().AddProgress(GameManager.CurrentLevel.AddSkinProgress);
                        StartCoroutine(SkinProgressRoutine(newProgress));
                        // Reaching 100 flags the unlock for CoinCollectRoutine and moves the show
                        // index past the unlocked skin, so the next search starts after it.
                        if (newProgress >= 100)
                        {
                            b_IsUnlockSkin = true;
                            SkinManager.GetInstance().SetShowIndex(SkinSetting.GetSkinSettingInstance().GetSkinIndex(m_CurrentSkin.Key) + 1);
                        }
                    }
                }
            }
            else
            {
                Im_SkinProgress.transform.parent.gameObject.SetActive(false);
            }

            // One-time prompts keyed on level index: a rating dialog for index 0 and notification
            // registration for index 3, each guarded by a PlayerPrefs flag that is saved right
            // away.
            switch (GameManager.CurrentLevel.Index)
            {
                case 0:
                    if (PlayerPrefs.GetInt("first_rate_show", 0) == 0)
                    {
                        FileUtils.ShowRateDialog("", "", "market://details?id=com.example.puzzlegame");
                        PlayerPrefs.SetInt("first_rate_show", 1);
                        PlayerPrefs.Save();
                    }

                    break;
                case 3:
                    if (PlayerPrefs.GetInt("hasRegisterNotification", 0) == 0)
                    {
                        PlayerPrefs.SetInt("hasRegisterNotification", 1);
                        PlayerPrefs.Save();
                        FileUtils.RegisterNotifications();
                    }

                    break;
            }
        }
        else
        {
            // The hint path is offered only when the game manager has a hint root.
            b_ShowHint = GameManager.GetInstance().HintRoot != null;
            HintLightTrans.parent.gameObject.SetActive(b_ShowHint);
            Btn_Hint.gameObject.SetActive(b_ShowHint);
            Btn_Skip.gameObject.SetActive(!b_ShowHint);
            if (b_ShowHint)
            {
                StartCoroutine(HintLightRoutine());
            }

            StartCoroutine(CountDownRoutine());
        }

        // The ad callbacks pause and resume time scale around the interstitial.
        AdsManager.ShowInterstitial(isWin ? AdsManager.AdsShowMode.GameWin : AdsManager.AdsShowMode.GameFail, OnAdOpened, OnAdClosed);
        PlayReporter.ReportGameMatchEvent();
        EventTracker.PlayOneShot(isWin ? "Common:win" : "Common:fail");
    }

    public override void Close()
    {
        base.Close();
        UIManager.InitAds();
        RenveVanHelper.GameOverClose();
    }

    /// <summary>
    /// Looks up the open game-over window through UIManager rather than using this instance. Its
    /// mask button is shown only while paused, so a tap can call ButtonEvent_ResetTimeScale.
    /// </summary>
    private void SetTimeScalePaused(bool paused)
    {
        Time.timeScale = paused ? 0 : 1;
        UIGameOver uiGameOver = UIManager.GetInstance().FindWindow<UIGameOver>(UiWindowId.GameOver);
        if (uiGameOver != null && uiGameOver.Btn_TimeScaleMask != null)
        {
            uiGameOver.Btn_TimeScaleMask.gameObject.SetActive(paused);
        }
    }

    public void ButtonEvent_ResetTimeScale()
    {
        SetTimeScalePaused(false);
    }

    private void ShowWinFollowUp()
    {
        // Replays, which do not update the level index, get no sale bundle, room window or room
        // destination.
        if (!Is_UpdateLevelIndex)
        {
            return;
        }

        if (GameManager.CurrentLevel.ShowSaleBundle && GameSetting.GetPlatForm() != GameSetting.PlatForm.Editor && !SaveData.HasBoughtBundle())
        {
            UIManager.GetInstance().OpenWindow<UISaleBundle>(UiWindowId.SaleBundle, delegate(UISaleBundle saleBundle) { saleBundle.SetIapSource(UiPanelId.GameOverSaleBundle); });
        }

        // At the mode limit level, Continue goes to the room in the normal camera state, and
        // PopWinType is not consulted.
        if (GameManager.CurrentLevel.Index == RoomSceneManager.GetModeLimit())
        {
            GoNextEvent = delegate(LevelConfig level) { EnterRoomFromWin(RoomSceneManager.CameraState.Normal, level, GameManager.CurrentLevel.UnlockAreaConfig); };
            return;
        }

        switch (GameManager.CurrentLevel.PopWinType)
        {
            case RoomEntryMode.RoomRandom:
                // The random and upgrade windows open at once, and only while the room setting
                // reports those items not unlocked; they leave GoNextEvent unset.
                if (!RoomSetting.GetRoomSettingInstance().AreRandomItemsUnlocked())
                {
                    UIManager.GetInstance().OpenWindow<UIRoomRandom>(UiWindowId.RoomRandom, null);
                }

                break;
            case RoomEntryMode.RoomUpgrade:
                if (!RoomSetting.GetRoomSettingInstance().AreNormalItemsUnlocked())
                {
                    UIManager.GetInstance().OpenWindow<UIRoomUpgrade>(UiWindowId.RoomUpgrade, null);
                }

                break;
            case RoomEntryMode.RoomVisitor:
                // A visitor destination is set only when a slot is free and a visitor is
                // unassigned; otherwise Continue falls back to preloading.
                if (!RoomDataManager.GetInstance().IsVisitorSlotsFull() && RoomDataManager.GetInstance().HasUnassignedVisitor())
                {
                    GoNextEvent = delegate(LevelConfig level)
                    {
                        EnterRoomFromWin(RoomSceneManager.CameraState.Visitor, level, GameManager.CurrentLevel.UnlockAreaConfig);
                    };
                }

                break;
            case RoomEntryMode.RoomMoney:
                GoNextEvent = delegate(LevelConfig level)
                {
                    EnterRoomFromWin(RoomSceneManager.CameraState.Money, level, GameManager.CurrentLevel.UnlockAreaConfig);
                };
                break;
        }
    }

    public static void EnterRoomFromWin(RoomSceneManager.CameraState state, LevelConfig level, RoomAreaConfig area)
    {
        // A null area becomes an empty key.
        RoomSceneManager.EnterRoom(state, level, area == null ? "" : area.Key);
    }

    private IEnumerator CoinCollectRoutine()
    {
        // Waits until the end of the frame before reading the label's position as the start point
        // for the coin gain.
        yield return new WaitForEndOfFrame();
        SaveData.AddCoin(GameManager.CurrentLevel.Money, Label_Coin.transform.position, true);
        yield return new WaitForSeconds(1f);
        // When a skin is unlocked, the follow-up runs only after the unlock window closes.
        // GoNextEvent stays null until then, so an earlier Continue takes the preloading path.
        if (b_IsUnlockSkin)
        {
            UIManager.GetInstance().OpenWindow<UISkinUnlock>(UiWindowId.SkinUnlock, delegate(UISkinUnlock skinUnlock)
            {
                skinUnlock.OnCloseOpen = delegate { ShowWinFollowUp(); };
                skinUnlock.Show(m_CurrentSkin, false);
            });
        }
        else
        {
            ShowWinFollowUp();
        }
    }

    /// <summary>
    /// After a half-second delay, animates the bar from m_OldSkinProgress to the target over half a
    /// second of scaled time, truncating to whole percents. Example: going from 40 to 70, at 0.25 s
    /// the bar shows 55%.
    /// </summary>
    private IEnumerator SkinProgressRoutine(int targetProgress)
    {
        yield return new WaitForSeconds(0.5f);
        float elapsed = 0f;
        yield return new WaitWhile(delegate
        {
            elapsed += Time.deltaTime;
            int value = (int) Mathf.Lerp(m_OldSkinProgress, targetProgress, elapsed / 0.5f);
            Im_SkinProgress.fillAmount = value / 100f;
            Label_SkinProgress.text = value + "%";
            return elapsed < 0.5f;
        });
        // Snaps to the exact target, since the last frame of the lerp can stop short of it, for
        // example at 69.
        Im_SkinProgress.fillAmount = targetProgress / 100f;
        Label_SkinProgress.text = targetProgress + "%";
    }

    private IEnumerator HintLightRoutine()
    {
        // Moves the light under the window while keeping its world position, so it can travel free
        // of its holder; at the end it is parented to the hint button.
        Transform lightHolder = HintLightTrans.parent;
        HintLightTrans.SetParent(transform);
        Vector3 startPosition = HintLightTrans.position;
        yield return new WaitForSeconds(0.5f);
        lightHolder.GetComponent<Animation>().Play();
        yield return new WaitForSeconds(0.5f);
        float elapsed = 0f;
        // Moves the light and scales it from 0.6 to 1 over one second of unpaused scaled time;
        // elapsed also serves as the lerp factor.
        yield return new WaitWhile(delegate
        {
            if (!b_PauseCountDown)
            {
                HintLightTrans.position = Vector3.Lerp(startPosition, LightEndTrans.position, elapsed);
                HintLightTrans.localScale = Vector3.one * Mathf.Lerp(0.6f, 1, elapsed);
                elapsed += Time.deltaTime;
            }

            return elapsed < 1;
        });
        Btn_Hint.GetComponent<Animation>().Play();
        HintLightTrans.SetParent(Btn_Hint.transform);
    }

    private IEnumerator CountDownRoutine()
    {
        // Counts down 10 seconds of scaled time, so the timer also stops while Time.timeScale is
        // 0. Example: at 9.3 the label shows 10 and the bar is 0.93 full.
        float time = 10f;
        yield return new WaitWhile(delegate
        {
            if (!b_PauseCountDown)
            {
                Im_CountDown.fillAmount = time / 10;
                Label_CountDown.text = string.Concat(Mathf.CeilToInt(time));
                time -= Time.deltaTime;
            }

            return time > 0;
        });
        // When the timer reaches zero, the current level replays with the auto-replay start type.
        UIGamePlay.GameLevelStartType = RenveVanHelper.StartType.FailAutoReplay;
        UIManager.GetInstance().OpenWindow<UIPreloading>(UiWindowId.Preloading, delegate(UIPreloading preloading) { preloading.Open(GameManager.CurrentLevel); });
    }

    public void ButtonEvent_MoreCoin()
    {
        // On success, grants four times the level reward once and hides the button; on failure
        // nothing changes.
        AdsManager.ShowRewardedVideo(AdsManager.AdPlacement.GameOverMoreCoin, null, delegate(bool success)
        {
            if (success)
            {
                SaveData.AddCoin(GameManager.CurrentLevel.Money * 4, Btn_MoreCoin.transform.position, true);
                Btn_MoreCoin.gameObject.SetActive(false);
            }
        });
        EventTracker.PlayOneShot("Common:button");
        Haptics.Vibrate(1);
    }

    public void ButtonEvent_Replay()
    {
        Close();
        UIGamePlay.GameLevelStartType = RenveVanHelper.StartType.WinReplay;
        UIManager.GetInstance().OpenWindow<UIPreloading>(UiWindowId.Preloading, delegate(UIPreloading preloading) { preloading.Open(GameManager.CurrentLevel); });
        EventTracker.PlayOneShot("Common:button");
        Haptics.Vibrate(1);
    }

    public void ButtonEvent_Continue()
    {
        Close();
        if (GoNextEvent != null)
        {
            // The next level is the current index plus one, passed to whichever room destination
            // ShowWinFollowUp stored.
            LevelConfig level = LevelSetting.GetLevelSettingInstance().GetLevelAt(GameManager.CurrentLevel.Index + 1);
            GoNextEvent(level);
        }
        else
        {
            UIGamePlay.GameLevelStartType = RenveVanHelper.StartType.WinContinue;
            // Passes null rather than the current level, as the skip path does; the replay paths
            // pass the current level.
            UIManager.GetInstance().OpenWindow<UIPreloading>(UiWindowId.Preloading, delegate(UIPreloading preloading) { preloading.Open(null); });
        }

        EventTracker.PlayOneShot("Common:button");
        Haptics.Vibrate(1);
    }

    public void ButtonEvent_Skip()
    {
        // The countdown pauses only if ShowRewardedVideo returns true. An unsuccessful result
        // resumes it. Success settles the level progress and leaves with the skip start type.
        if (AdsManager.ShowRewardedVideo(AdsManager.AdPlacement.GameOverSkip, null, delegate(bool success)
        {
            if (success)
            {
                Close();
                UIGamePlay.SettleLevelProgress();
                UIGamePlay.GameLevelStartType = RenveVanHelper.StartType.FailSkip;
                UIManager.GetInstance()
                    .OpenWindow<UIPreloading>(UiWindowId.Preloading, delegate(UIPreloading preloading) { preloading.Open(null); });
            }
            else
            {
                b_PauseCountDown = false;
            }
        }))
        {
            b_PauseCountDown = true;
        }

        EventTracker.PlayOneShot("Common:button");
        Haptics.Vibrate(1);
    }

    public void ButtonEvent_Hint()
    {
        // Uses the same pause pattern as Skip; success records the first hint clear for this level
        // and replays it with the hint start type.
        if (AdsManager.ShowRewardedVideo(AdsManager.AdPlacement.GameOverHint, null, delegate(bool success)
        {
            if (success)
            {
                Close();
                LevelDataManager.GetInstance().RecordFirstClearHint(GameManager.CurrentLevel.Index);
                UIGamePlay.GameLevelStartType = RenveVanHelper.StartType.GameOverHintReplay;
                UIManager.GetInstance().OpenWindow<UIPreloading>(UiWindowId.Preloading,
                    delegate(UIPreloading preloading) { preloading.Open(GameManager.CurrentLevel); });
            }
            else
            {
                b_PauseCountDown = false;
            }
        }))
        {
            b_PauseCountDown = true;
        }

        EventTracker.PlayOneShot("Common:button");
        Haptics.Vibrate(1);
    }

    public void ButtonEvent_GiveUpSkip()
    {
        Close();
        UIGamePlay.GameLevelStartType = RenveVanHelper.StartType.FailClickReplay;
        UIManager.GetInstance().OpenWindow<UIPreloading>(UiWindowId.Preloading, delegate(UIPreloading preloading) { preloading.Open(GameManager.CurrentLevel); });
        EventTracker.PlayOneShot("Common:button");
        Haptics.Vibrate(1);
    }

    public void ButtonEvent_Main()
    {
        Close();
        UIManager.GetInstance().ShowPreloading(null);
        EventTracker.PlayOneShot("Common:button");
        Haptics.Vibrate(1);
    }

    public void ButtonEvent_Shop()
    {
        // After the purchase succeeds, all windows close and the player goes to the room with the
        // next level.
        ShopManager.BeginPurchase("Bundle499", (int)UiPanelId.GameOver, delegate
        {
            UIManager.GetInstance().ShowFloatingTips(LocalizationSetting.GetInstance().GetText("1058"));
            UIManager.GetInstance().CloseAllWindows();
            LevelConfig level = LevelSetting.GetLevelSettingInstance().GetLevelAt(GameManager.CurrentLevel.Index + 1);
            // The null area makes the room open with an empty area key.
            UIGameOver.EnterRoomFromWin(RoomSceneManager.CameraState.Normal, level, null);
        }, null);
        EventTracker.PlayOneShot("Common:button");
        Haptics.Vibrate(1);
    }

    public void ButtonEvent_NoAds()
    {
        ShopManager.BeginPurchase("NoAds", (int)UiPanelId.GameOver, delegate { UIManager.GetInstance().ShowFloatingTips(LocalizationSetting.GetInstance().GetText("1058")); }, null);
        EventTracker.PlayOneShot("Common:button");
        Haptics.Vibrate(1);
    }

    public void OpenRateApp()
    {
        EventTracker.PlayOneShot("Common:button");
        Application.OpenURL("market://details?id=com.example.puzzlegame");
    }

    public void ReturnToMap()
    {
        Haptics.Vibrate(1);
        EventTracker.PlayOneShot("Common:button");
        UIManager.ShareGame();
    }

    public void PlayButtonSound()
    {
        EventTracker.PlayOneShot("Common:button");
    }

    /// <summary>
    /// Called by the interstitial shown in ShowResult.
    /// </summary>
    private void OnAdOpened()
    {
        SetTimeScalePaused(true);
    }

    private void OnAdClosed()
    {
        SetTimeScalePaused(false);
    }
}
