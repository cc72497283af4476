/*
 * Main menu window. Awake initialises ads, and Start fills player info, the chapter labels and one
 * level marker per level of the saved level's chapter. Start also shows or hides buttons by
 * platform, purchases, A/B mode and progress, and lights red dots for affordable or available
 * items. Each button handler plays the click sound and vibrates; most first close all windows and
 * then open a single window.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

public class UIMainMenu : UIWindowBase
{
    private static UIMainMenu s_Instance;

    /// <summary>
    /// Cleared on the first Start, so the block at the end of Start runs only once per process.
    /// </summary>
    private static bool ShowCertification = true;
    private static bool LaunchFirstShow = true;

    [Header("Binding")]
    public Transform Root_PlayerInfo;
    public Button Btn_Debug;
    public Button Btn_OppoMore;
    public Button Btn_Visitor;
    public Button Btn_Room;
    public Button Btn_NoAds;
    public Button Btn_Shop;
    public Text[] Label_ChapterIndex;
    public Image Obj_LevelPoint;
    public GameObject RedPoint_Skin;
    public GameObject RedPoint_Visitor;
    public GameObject RedPoint_Room;
    public SpriteAtlas MainAtlas;

    public static UIMainMenu GetInstance() { return s_Instance; }

    protected override void Awake()
    {
        base.Awake();
        s_Instance = this; 
        AdsManager.IniCommon();
        UIManager.ShowAdsUnlessGdpr(AdsManager.AdCloseReason.Main);

    }

    private void Start()
    {
        UIManager.EmptyHook();
        UIManager.CreatePlayerInfoItem(Root_PlayerInfo);

        // Chapter of the saved level. The two labels show this chapter and the next as 1-based
        // numbers, so ChapterIndex 0 shows "1" and "2".
        LevelConfig levelConfig = LevelSetting.GetLevelSettingInstance().GetLevelAt(SaveData.GetLevelIndex());
        LevelChapterConfig chapterConfig = LevelSetting.GetLevelSettingInstance().FindChapterOfLevel(levelConfig);

        Label_ChapterIndex[0].text = (chapterConfig.ChapterIndex + 1).ToString();
        Label_ChapterIndex[1].text = (chapterConfig.ChapterIndex + 2).ToString();
        // Each clone goes under the template's parent. Levels before the saved level get
        // "guanka2_02" and the rest "guanka2_01"; with saved level 5 and chapter levels 4 to 6,
        // only 4 gets "_02".
        for (int i = 0; i < chapterConfig.Levels.Length; i++)
        {
            Image clone = Instantiate(Obj_LevelPoint, Obj_LevelPoint.transform.parent);
            clone.sprite = MainAtlas.GetSprite(chapterConfig.Levels[i].Index < levelConfig.Index ? "guanka2_02" : "guanka2_01");
            clone.gameObject.SetActive(true);
        }

        Btn_Debug.gameObject.SetActive(GameSetting.IsDebug());
      
        // The shop is hidden on any non-default platform, or once both no-ads and the bundle are
        // owned.
        if(GameSetting.GetPlatForm() != GameSetting.PlatForm.Default || (SaveData.HasNoAds() && SaveData.HasBoughtBundle()))
        {
            Btn_Shop.gameObject.SetActive(false);
        }
        else
        {
            Btn_Shop.gameObject.SetActive(true);
        }
      
        Btn_NoAds.gameObject.SetActive(GameSetting.GetPlatForm() == GameSetting.PlatForm.Default && !SaveData.HasNoAds());
        Btn_OppoMore.gameObject.SetActive(false);

        //判断红点
        foreach (SkinConfig skin in SkinSetting.GetSkinSettingInstance().Skins)
        {
            // Lights the skin dot for the first unowned skin the coin balance covers, then stops
            // looking.
            if (!SkinManager.GetInstance().OwnsSkin(skin.Key) && SaveData.GetCoin() >= skin.Price)
            {
                RedPoint_Skin.SetActive(true);
                break;
            }
        }
        // Unlocked, priced, unowned and affordable random room items also light RedPoint_Skin.
        foreach (RoomItemConfig item in RoomSetting.GetRoomSettingInstance().RandomConfigs)
        {
            if (!item.IsItemLocked() && item.Price > 0 && !RoomDataManager.GetInstance().OwnsItem(item.Key) && SaveData.GetCoin() >= item.Price)
            {
                RedPoint_Skin.SetActive(true);
                break;
            }
        }

        // The same test on normal room items lights the room dot.
        foreach (RoomItemConfig item in RoomSetting.GetRoomSettingInstance().NormalConfigs)
        {
            if (!item.IsItemLocked() && item.Price > 0 && !RoomDataManager.GetInstance().OwnsItem(item.Key) && SaveData.GetCoin() >= item.Price)
            {
                RedPoint_Room.SetActive(true);
                break;
            }
        }

        // The visitor dot needs a free slot and at least one unlocked visitor not yet present.
        if (!RoomDataManager.GetInstance().IsVisitorSlotsFull())
        {
            foreach (VisitorConfig visitor in RoomSetting.GetRoomSettingInstance().VisitorConfigs)
            {
                if (!RoomDataManager.GetInstance().HasVisitor(visitor.Key) && !visitor.IsVisitorLocked())
                {
                    RedPoint_Visitor.SetActive(true);
                    break;
                }
            }
        }

        // A/B modes B and D show the visitor button from saved index 5; other modes from 7. For
        // example, index 6 shows it in mode B but not in mode A.
        if (SaveData.GetCurrentAbMode() == SaveData.AbTestMode.Mode_B
          || SaveData.GetCurrentAbMode() == SaveData.AbTestMode.Mode_D)
        {
            Btn_Visitor.gameObject.SetActive(SaveData.GetLevelIndex() >= 5);
        }
        else
        {
            Btn_Visitor.gameObject.SetActive(SaveData.GetLevelIndex() >= 7);
        }
        // Strictly greater than the mode limit, so a saved index equal to the limit keeps the room
        // button hidden.
        Btn_Room.gameObject.SetActive(SaveData.GetLevelIndex() > RoomSceneManager.GetModeLimit());

        if (ShowCertification)
        {
            ShowCertification = false;
        }
    }

    void HideMainUI(bool _bShow)
    {
        Root_PlayerInfo.gameObject.SetActive(_bShow);
    }

    public override void Close()
    {
        base.Close();
        // Ads are re-initialised whenever the menu closes.
        UIManager.InitAds();
    }

    public void ButtonEvent_Setting()
    {
        UIManager.GetInstance().CloseAllWindows();
        UIManager.GetInstance().OpenWindow<UISetting>(UiWindowId.Setting, null);
        EventTracker.PlayUIVioce("Common:button");
        Haptics.Vibrate(1);
    }

    public void ButtonEvent_StartGame()
    {
        // The menu closes first, then the start type is set so UIGamePlay logs a MainStart, and
        // Preloading opens with no level.
        Close();

        UIGamePlay.GameLevelStartType = RenveVanHelper.StartType.MainStart;
        UIManager.GetInstance().OpenWindow(UiWindowId.Preloading, (UIPreloading _ui) => { _ui.Open(null); });

        
        EventTracker.PlayUIVioce("Common:button");
        Haptics.Vibrate(1);
    }

    public void ShowHomeWindow()
    {
        EventTracker.PlayUIVioce("Common:button");
        Haptics.Vibrate(1);

        UIManager.ShareGame();
    }

    public void PlayClickFeedback()
    {
        EventTracker.PlayUIVioce("Common:button");
        Haptics.Vibrate(1);
    }

    public void ButtonEvent_NoAds()
    {
        ShopManager.BeginPurchase("NoAds", (int)UiPanelId.MainUI, () => 
        {
            UIManager.GetInstance().ShowFloatingTips(LocalizationSetting.GetInstance().GetText("1058"));
        });
        EventTracker.PlayUIVioce("Common:button");
        Haptics.Vibrate(1);
    }

    public void ButtonEvent_Shop()
    {
        UIManager.GetInstance().CloseAllWindows();
        UIManager.GetInstance().OpenWindow<UIShop>(UiWindowId.Shop, null);

        EventTracker.PlayUIVioce("Common:button");
        Haptics.Vibrate(1);
    }

    public void ButtonEvent_Skin()
    {
        UIManager.GetInstance().CloseAllWindows();
        UIManager.GetInstance().OpenWindow<UISkin>(UiWindowId.Skin, null);
        
        EventTracker.PlayUIVioce("Common:button");
        Haptics.Vibrate(1);
    }

    public void ButtonEvent_Villa()
    {
        UIManager.GetInstance().CloseAllWindows();
        RoomSceneManager.GetInstance().MoveCamera(RoomSceneManager.CameraState.Normal, true);

        EventTracker.PlayUIVioce("Common:button");
        Haptics.Vibrate(1);
    }

    public void ButtonEvent_Renter()
    {
        UIManager.GetInstance().CloseAllWindows();
        UIManager.GetInstance().OpenWindow<UIRoomVisitor>(UiWindowId.RoomVisitor, null);

        EventTracker.PlayUIVioce("Common:button");
        Haptics.Vibrate(1);
    }

    public void ButtonEvent_OppoMore()
    {
        Debug.Log("Oppo More Button Clicked.");
        FileUtils.GetMoreGames(7000, "");

        EventTracker.PlayUIVioce("Common:button");
        Haptics.Vibrate(1);
    }

    public void ClearSaveData()
    {
        // Deletes every PlayerPrefs key, "_FirstPlay_" included, so the next launch is treated as
        // a first launch.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    public void ButtonEvent_Debug()
    {
        UIManager.GetInstance().CloseAllWindows();
        UIManager.GetInstance().OpenWindow<UITest>(UiWindowId.Test, null);
    }
}
