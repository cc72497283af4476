/*
 * The skin and pet selection window. Start builds both tab pages from settings, three items per
 * Obj_Floor row. It also selects the current skin, opens tab 0 and fits the role background.
 * SelectItem hides the previous selection mark before showing the new one and applies the skin
 * through SkinManager. Awake hides the MREC ad and the room's skin camera. Start turns the camera
 * back on, and Close shows the ad again before opening the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;
using System.Collections.Generic;

public class UISkin : UIWindowBase
{
    #region Static
    static UISkin m_Instance = null;
    /// <summary>
    /// Returns whichever UISkin ran Awake last.
    /// </summary>
    public static UISkin Instance() { return m_Instance; }
    #endregion

    public GameObject Obj_Floor;
    public PartSkinItem Obj_Item;
    public PartPetItem Obj_Pet;

    [Space]
    public MeshRenderer m_Spine;
    public ScrollRect m_Scroll;
    public RectTransform Im_RoleBG;
    public Image Im_DefaultBG;
    public RawImage RI_RenderBG;
    public PlayerInfoItem m_PlayerInfo;
    public Canvas TabCanvas;
    public Button[] Btn_Tab;
    public GameObject[] Tab_Root;

    public Button Btn_Shop;
    public Button Btn_NoAds;
    PartSkinItem m_CurrentItem;

    protected override void Awake()
    {
        base.Awake();
        m_Instance = this;

        AdsManager.HideMREC();

        if (RoomSceneManager.GetInstance() != null)
        {
            RoomSceneManager.GetInstance().SkinCamera.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Runs from the component's context menu in the editor and prints the role background's rect
    /// and sizeDelta.
    /// </summary>
    [ContextMenu("Log")]
    void Log()
    {
        Debug.Log(Im_RoleBG.rect);
        Debug.Log(Im_RoleBG.sizeDelta);
    }

    void Start()
    {
        Btn_NoAds.gameObject.SetActive(false);
        
        // The bundle button shows only on the Default platform and while the bundle is
        // unbought.
        if((GameSetting.GetPlatForm() != GameSetting.PlatForm.Default || SaveData.HasBoughtBundle()))
        {
            Btn_Shop.gameObject.SetActive(false);
        }
        else
        {
            Btn_Shop.gameObject.SetActive(true);
        }
        
        // At level index 2 or lower, both purchase buttons stay hidden whatever the platform check
        // decided.
        if (SaveData.GetLevelIndex() <= 2)
        {
            Btn_NoAds.gameObject.SetActive(false);
            Btn_Shop.gameObject.SetActive(false);
        }

        // The spine renderer and the tab canvas draw one and two orders above the window, so the
        // tabs sit over the character.
        m_Spine.sortingOrder = GetSortingOrder() + 1;
        TabCanvas.sortingOrder = GetSortingOrder() + 2;

        List<SkinConfig> list_skin = new List<SkinConfig>(SkinSetting.GetSkinSettingInstance().Skins);
        // The copied list is sorted by IndexUI, and the settings array keeps its own order.
        list_skin.Sort((a, b) => { return a.IndexUI.CompareTo(b.IndexUI); });
        GameObject floor = null;
        for (int i = 0; i < list_skin.Count; i++)
        {
            // A new row starts at i = 0, 3, 6 and so on, so 7 skins fill rows of 3, 3 and 1.
            if (i % 3 == 0)
            {
                floor = GameObject.Instantiate(Obj_Floor, Tab_Root[0].transform);
            }
            PartSkinItem item = GameObject.Instantiate(Obj_Item, floor.transform);
            item.SetConfig(list_skin[i]);
            // Every skin whose IsSelectShown is true is selected in turn, so the last such skin in
            // IndexUI order ends up selected, with no animation.
            if(item.IsSelectShown)
            {
                SelectItem(item, false);
            }
        }

        // Pets reuse floor, but i starts at 0 so the first pet always opens a fresh row under
        // Tab_Root[1].
        for (int i = 0; i < RoomSetting.GetRoomSettingInstance().RandomConfigs.Length; i++)
        {
            if (i % 3 == 0)
            {
                floor = GameObject.Instantiate(Obj_Floor, Tab_Root[1].transform);
            }
            PartPetItem item = GameObject.Instantiate(Obj_Pet, floor.transform);
            item.Bind(RoomSetting.GetRoomSettingInstance().RandomConfigs[i]);
        }

        m_PlayerInfo = UIManager.CreatePlayerInfoItem(transform);

        LevelConfig config = LevelSetting.GetLevelSettingInstance().GetLevelAt(SaveData.GetLevelLastPlay());
        GameManager.CurrentLevel = config;

        ButtonEvent_Tab(0);

        if (RoomSceneManager.GetInstance() != null)
        {
            RoomSceneManager.GetInstance().SkinCamera.gameObject.SetActive(true);
        }

        // Fits the background to a 1080 by 512 aspect, and the test reduces to height < 512. A
        // shorter background takes its height from its width, so width 1440 gives 682.7. Otherwise
        // the width follows the height, so height 600 gives 1265.6.
        if (((Im_RoleBG.rect.height / 512f) * 1080) < 1080)
        {
            Im_RoleBG.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,
                Im_RoleBG.rect.width / 1080f * 512);
        }
        else
        {
            Im_RoleBG.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,
                Im_RoleBG.rect.height / 512f * 1080);
        }
    }

    void Update()
    {

    }

    public override void Close()
    {
        base.Close();
        AdsManager.ShowMREC();
        UIManager.GetInstance().OpenWindow<UIMainMenu>(UiWindowId.MainMenu, null);
    }

    /// <summary>
    /// Start passes false, so opening the window doesn't fire the character's action trigger.
    /// </summary>
    public void SelectItem(PartSkinItem item, bool bWithAnimation = true)
    {
        if(m_CurrentItem != null)
        {
            m_CurrentItem.IsSelectShown = false;
        }
        m_CurrentItem = item;
        m_CurrentItem.IsSelectShown = true;

        SkinManager.GetInstance().SetUseSkin(item.m_Config.Key);

        if (bWithAnimation)
        {
            m_Spine.GetComponent<Animator>().SetTrigger("action");
        }
    }

    public void ButtonEvent_Close()
    {
        Close();
        EventTracker.Play("Common:button");
        Haptics.Vibrate(1);
    }

    public void ButtonEvent_Tab(int index)
    {
        EventTracker.Play("Common:button");
        Haptics.Vibrate(1);

        // The active tab's button is disabled so it can't be pressed again. Tab_Root is indexed by
        // the same i, so it needs at least as many entries as Btn_Tab. The ScrollRect is pointed
        // at the visible page so scrolling moves only that page.
        for (int i = 0; i < Btn_Tab.Length; i++)
        {
            Btn_Tab[i].interactable = (i != index);
            Btn_Tab[i].GetComponent<Image>().SetNativeSize();
            Tab_Root[i].gameObject.SetActive(i == index);
        }
        m_Scroll.content = Tab_Root[index].GetComponent<RectTransform>();
    }

    public void ButtonEvent_Shop()
    {
        // ShopManager runs the purchase under this panel's id, and the callback only shows a tip.
        ShopManager.BeginPurchase("Bundle499", (int)UiPanelId.Skin, delegate ()
        {
            UIManager.GetInstance().ShowFloatingTips(LocalizationSetting.GetInstance().GetText("1058"));
        }, null);
         EventTracker.Play("Common:button");
         Haptics.Vibrate(1);
    }

    public void ButtonEvent_NoAds()
    {
        ShopManager.BeginPurchase("NoAds", (int)UiPanelId.Skin, delegate ()
        {
            UIManager.GetInstance().ShowFloatingTips(LocalizationSetting.GetInstance().GetText("1058"));
        }, null);
         EventTracker.Play("Common:button");
         Haptics.Vibrate(1);
    }
}
