/*
 * Settings window. Start copies the stored sound, music, vibration and push states onto pairs of
 * buttons, showing index 0 when an option is off and index 1 when it is on, and each toggle saves
 * the new state and swaps which button of the pair is visible. The certification and logout
 * buttons follow AntiAddictSystem. It also opens links and restores purchases. OnCloseOpen reopens
 * the main menu when the window closes, but the certification and logout handlers clear it first
 * so that the certification window opens instead.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class UISetting : UIWindowBase
{
    public GameObject Root_Lion;
    public GameObject Root_ContactUsCN;
    public GameObject Root_Garveren;
    public GameObject Root_Push;
    
    public Button[] Btn_Audio;
    public Button[] Btn_BGM;
    public Button[] Btn_Vibrate;
    public Button Btn_Privacy;
    public Button Btn_Restore;
    public Button Btn_Certification;
    public Button Btn_LogOut;
    public Text Label_ButtonCertification;

    public Animation Anime_Push;

    void Start()
    {
        // Mute flags are 1 when muted, so the off button at index 0 is the one shown when the flag
        // is 1.
        Btn_Audio[0].gameObject.SetActive(PlayerPrefs.GetInt("isSound2DMuteSoundEffect", 0) == 1);
        Btn_Audio[1].gameObject.SetActive(PlayerPrefs.GetInt("isSound2DMuteSoundEffect", 0) == 0);
        Btn_BGM[0].gameObject.SetActive(PlayerPrefs.GetInt("isSound2DMuteBackground", 0) == 1);
        Btn_BGM[1].gameObject.SetActive(PlayerPrefs.GetInt("isSound2DMuteBackground", 0) == 0);
        // On large screens neither vibrate button is shown.
        Btn_Vibrate[0].gameObject.SetActive(!SaveData.IsVibrateOn() && !UIManager.GetInstance().IsLargeScreen());
        Btn_Vibrate[1].gameObject.SetActive(SaveData.IsVibrateOn() && !UIManager.GetInstance().IsLargeScreen());
        Btn_Restore.gameObject.SetActive(false);

        Root_Lion.SetActive(false);
        Root_ContactUsCN.SetActive(false);
        Btn_Privacy.gameObject.SetActive(true);
        Root_Push.SetActive(true);
        Root_Garveren.SetActive(true);
        // The label text depends on whether authentication has already been done.
        Label_ButtonCertification.text = AntiAddictSystem.IsAuthentication()?"已实名认证":"实名认证";
        Btn_Privacy.gameObject.SetActive(false);
        Btn_Certification.gameObject.SetActive(true);
        Btn_LogOut.gameObject.SetActive(AntiAddictSystem.IsOpenWriteOff());
        // When the stored push flag is 1, replaying the on clip restores the switch's on-state
        // look.
        if (PlayerPrefs.GetInt("_isOpenSettingPush_", 0) == 1)
        {
            Anime_Push.Play("UISetting_Push");
        }
        // Added in Start, so each close opens the main menu unless a handler has cleared
        // OnCloseOpen beforehand.
        OnCloseOpen += () =>
        {
            UIManager.GetInstance().OpenWindow<UIMainMenu>(UiWindowId.MainMenu, null);
        };
    }

    public override void Close()
    {
        base.Close();
    }

    public void ButtonEvent_Close()
    {
        Close();
        EventTracker.Post("Common:button");
        Haptics.Vibrate(1);
    }

    public void ButtonEvent_Vibrate(bool isOn)
    {
        SaveData.SetVibrate(isOn);
        Btn_Vibrate[0].gameObject.SetActive(!isOn);
        Btn_Vibrate[1].gameObject.SetActive(isOn);
        EventTracker.Post("Common:button");
        Haptics.Vibrate(1);
    }

    public void ButtonEvent_Audio(bool isOn)
    {
        // The argument is negated because the sound API takes a mute flag, not an on flag.
        WJSound2D.SetMuteSoundEffect(!isOn);
        Btn_Audio[0].gameObject.SetActive(!isOn);
        Btn_Audio[1].gameObject.SetActive(isOn);
        EventTracker.Post("Common:button");
        Haptics.Vibrate(1);
    }

    public void ButtonEvent_BGM(bool isOn)
    {
        WJSound2D.SetMuteBackground(!isOn);
        Btn_BGM[0].gameObject.SetActive(!isOn);
        Btn_BGM[1].gameObject.SetActive(isOn);
        EventTracker.Post("Common:button");
        Haptics.Vibrate(1);
    }

    public void ButtonEvent_Restore()
    {
        // The delegate is set before restore mode starts so that each result reaches
        // RestoreFinish.
        IapManager.restoreFinishDelegate = new IapManager.PurchaseCallback(RestoreFinish);
        IapManager.SetRestoreMode();
        EventTracker.Post("Common:button");
        Haptics.Vibrate(1);
    }

    public void ButtonEvent_Privacy()
    {
        EventTracker.Post("Common:button");
        Haptics.Vibrate(1);
        FileUtils.OpenUrl(9001, "");
    }

    public void ButtonEvent_Certification()
    {
        EventTracker.Post("Common:button");
        Haptics.Vibrate(1);
        // Already authenticated: show a tip and keep the window open.
        if (AntiAddictSystem.IsAuthentication())
        {
            UIManager.GetInstance().ShowFloatingTips("已实名认证");
            return;
        }
        // Clearing the callback keeps the main menu from opening together with the certification
        // window.
        OnCloseOpen = null;
        Close();
        UIManager.GetInstance().OpenWindow<UICertification>(UiWindowId.Certification, (win) =>{
            win.ShowCertificationType(UICertification.CertificationType.RealName);
        });
    }

    public void ButtonEvent_Logout()
    {
        EventTracker.Post("Common:button");
        Haptics.Vibrate(1);
        OnCloseOpen = null;
        Close();
        UIManager.GetInstance().OpenWindow<UICertification>(UiWindowId.Certification, (win) =>{
            win.ShowCertificationType(UICertification.CertificationType.Logout);
        });
    }


    public void ButtonEvent_Agreement()
    {
        EventTracker.Post("Common:button");
        Haptics.Vibrate(1);
        FileUtils.OpenUrl(9002, "");
    }

    #region 恢复购买
    void RestoreFinish(string itemID,IapManager.PurchaseResult result)
    {
        // Success, repeated purchase and iOS sandbox success all count as restored; any other
        // result is ignored without a message.
        if (result == IapManager.PurchaseResult.Success || result == IapManager.PurchaseResult.RepeatedPurchase || result == IapManager.PurchaseResult.IOSSandboxSuccess)
        {
            Debug.Log("恢复购买成功: " + itemID);
            PlayerPrefs.SetInt("_RestoreSuccess_", 1);
            PlayerPrefs.Save();
            Btn_Restore.gameObject.SetActive(false);
            ProcessRestoredProduct(itemID);
            UIManager.GetInstance().ShowFloatingTips(LocalizationSetting.GetInstance().GetText("1053"));
        }
    }

    /// <summary>
    /// Maps a store product ID to its internal purchase name and replays the success handler only
    /// if the goods are not yet granted, so a second restore grants nothing more. Both bundle IDs
    /// check the same HasBoughtBundle flag, and unknown IDs do nothing.
    /// </summary>
    public static void ProcessRestoredProduct(string itemID)
    {
        switch (itemID)
        {
            case "st20210125ggnoads":
                {
                    if (!SaveData.HasNoAds())
                    {
                        ShopManager.OnPurchaseSuccess("NoAds", null);
                    }
                }
                break;
            case "st20210223ggbundle299":
                {
                    if (!SaveData.HasBoughtBundle())
                    {
                        ShopManager.OnPurchaseSuccess("Bundle299", null);
                    }
                }
                break;
            case "st20210223ggbundle499":
                {
                    if (!SaveData.HasBoughtBundle())
                    {
                        ShopManager.OnPurchaseSuccess("Bundle499", null);
                    }
                }
                break;
        }
    }
    #endregion


    #region URL
    public void ButtonEvent_URL(string url)
    {
        Application.OpenURL(url);
    }
    #endregion

    #region Push
    public void ButtonEvent_Push()
    {
        // Taps are ignored while the toggle animation plays, which keeps the stored flag and the
        // visuals in step.
        if (Anime_Push.isPlaying)
        {
            return;
        }
        bool wasOn = PlayerPrefs.GetInt("_isOpenSettingPush_", 0) == 1;
        // For example, a stored 1 (on) plays "UISetting_Push 1" and saves 0.
        Anime_Push.Play(wasOn ? "UISetting_Push 1" : "UISetting_Push");
        PlayerPrefs.SetInt("_isOpenSettingPush_", wasOn ? 0 : 1);
        PlayerPrefs.Save();
        EventTracker.Post("Common:button");
        Haptics.Vibrate(1);
    }
    #endregion
}
