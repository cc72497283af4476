/*
 * Runs the room panel: a strip of three item cards fed from a queue of unowned normal items,
 * coin-unlock buttons for level-award items, and navigation and shop buttons. Start builds the
 * strip and the buttons. AddRevealedItem appends a card, may choose a video card among the first
 * three, and slides the cards left, while UnlockTime reveals the scene item and may offer the sale
 * bundle. isIdle is cleared when an unlock or reveal starts and set again when its coroutines
 * finish. VideoItemIndex is static, so the video card is restored when the panel is rebuilt, and
 * RemoveItem keeps it aligned with List_Item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class UIRoom : UIWindowBase
{
    /// <summary>
    /// Assigned in Awake, so GetInstance returns the panel awakened most recently.
    /// </summary>
    private static UIRoom instance;

    public static UIRoom GetInstance()
    {
        return instance;
    }

    public PartRoomItem Obj_Item;
    public PartRoomButtonUnlock Obj_ButtonUnlock;
    [Space()]
    public Transform RootItem;
    public RectTransform RootButtonUnlock;
    public Animation AnimeBottom;
    public Button Btn_Main;
    public Button Btn_NextLevel;
    public Button Btn_Shop;
    public Button Btn_NoAds;
    public PlayerInfoItem m_PlayerInfo;
    private bool isIdle;

    public bool IsIdle()
    {
        return isIdle;
    }

    /// <summary>
    /// Null means no video card is chosen; comparisons against null are false, so RemoveItem leaves
    /// it unchanged.
    /// </summary>
    private static int? VideoItemIndex = null;
    public PartRoomItem VideoItem;
    private List<PartRoomItem> List_Item = new List<PartRoomItem>();
    private Queue<RoomItemUnit> Queue_Show = new Queue<RoomItemUnit>();
    private List<PartRoomButtonUnlock> List_ButtonUnlock = new List<PartRoomButtonUnlock>();
    public float MoveInterval = 0.15f;
    public float MoveSpeed = 1;
    private bool b_IsMove;
    private bool b_PopSaleBundle = false;
    /// <summary>
    /// Counts reveals on this panel instance only; it drives the one-time next-level guide.
    /// </summary>
    int getItemTimes = 0;
    // Item的间距
    private const float CELL_POS = 345f;

    public static bool InRoomGuide = false;

    /// <summary>
    /// Reset to 0 in each Start; UnlockTime offers the sale bundle once it reaches 2.
    /// </summary>
    public static int VideoGetItemTimes = 0;

    protected override void Awake()
    {
        base.Awake();

        instance = this;
        isIdle = true;

        AdsManager.Init();
    }

    void Start()
    {
        VideoGetItemTimes = 0;

        Btn_NoAds.gameObject.SetActive(false);

        // The shop is shown only on the default platform and only while the bundle has not been
        // bought.
        if(GameSetting.GetPlatForm() != GameSetting.PlatForm.Default || SaveData.HasBoughtBundle()){
            Btn_Shop.gameObject.SetActive(false);
        }else{
            Btn_Shop.gameObject.SetActive(true);
        }

        // For level index 0 to 2, this overrides the check above and hides both purchase buttons.
        if(SaveData.GetLevelIndex() <= 2){
            Btn_NoAds.gameObject.SetActive(false);
            Btn_Shop.gameObject.SetActive(false);
        }

        RefreshItems();

        // Level-award items are bought where they stand: a coin button over each one unlocked.
        foreach (var unit in RoomSceneManager.GetInstance().GetItemUnits())
        {
            if (unit.m_Config.Type == RoomItemConfig.ItemType.LevelAward && !unit.m_Config.IsItemLocked() && !RoomDataManager.GetInstance().OwnsItem(unit.m_Config.Key))
            {
                var button = Instantiate(Obj_ButtonUnlock, RootButtonUnlock);
                button.Bind(unit);
                List_ButtonUnlock.Add(button);
            }
        }

        if (VideoItemIndex != null)
        {
            // RefreshItems has just built three cards, so a stored index from 0 to 2 points at a
            // valid card again.
            SetVideoItem(List_Item[VideoItemIndex.Value]);
        }

        m_PlayerInfo = UIManager.CreatePlayerInfoItem(this.transform);

        // A stored level config means the room was entered from a level, so the panel offers the
        // next level instead of the main button.
        if (RoomSceneManager.GetLevelConfig() != null)
        {
            Btn_Main.gameObject.SetActive(false);
            Btn_NextLevel.gameObject.SetActive(true);
        }
        else
        {
            Btn_Main.gameObject.SetActive(true);
            Btn_NextLevel.gameObject.SetActive(false);
        }

        if (!string.IsNullOrEmpty(RoomSceneManager.GetAreaKey()))
        {
            // The Money path plays the stored area's unlock on its way here (MoveToCurrentArea);
            // the Normal path plays it as the panel opens.
            foreach (RoomAreaUnit area in RoomSceneManager.GetInstance().GetComponentsInChildren<RoomAreaUnit>())
            {
                if (RoomSceneManager.GetState() == RoomSceneManager.CameraState.Normal && area.Config.Key == RoomSceneManager.GetAreaKey())
                {
                    area.ShowLock(null);
                }
            }
            // With a null building, UnlockTime only waits, runs the sale bundle check and sets
            // isIdle.
            StartCoroutine(UnlockTime(0.5f, null));
        }
        
        // The guide hand is shown once ever, on the first card, because the flag is saved before
        // the hand is spawned.
        if(PlayerPrefs.GetInt("_Guide_UIRoom", 0) == 0){
            PlayerPrefs.SetInt("_Guide_UIRoom", 1);
            PlayerPrefs.Save();

            var tweenHand = GameObject.Instantiate(Resources.Load<RectTransform>("UI/Unit/GuideHand"), List_Item[0].transform);
            tweenHand.anchoredPosition = Vector2.zero;
        }
    }

    // 初始化物品
    public void RefreshItems()
    {
        // Drops the old views and the pending queue before rebuilding from the scene's units. Only
        // normal items that are not yet owned are queued.
        List_Item.ForEach(x => { Destroy(x.gameObject); });
        List_Item.Clear();
        Queue_Show.Clear();

        for (int i = 0; i < RoomSceneManager.GetInstance().GetItemUnits().Count; i++)
        {
            var data = RoomSceneManager.GetInstance().GetItemUnits()[i];
            if (data.m_Config.Type == RoomItemConfig.ItemType.Normal && !RoomDataManager.GetInstance().OwnsItem(data.m_Config.Key))
            {
                Queue_Show.Enqueue(data);
            }
        }

        // Always three cards; once the queue is empty, the extra cards are bound to null.
        for (int i = 0; i < 3; i++)
        {
            var obj = Instantiate(Obj_Item, RootItem);
            obj.Bind(Queue_Show.Count > 0 ? Queue_Show.Dequeue() : null);
            // Places the cards at x = -345, 0 and 345.
            obj.transform.localPosition = new Vector3(-CELL_POS + CELL_POS * i, 0, 0);
            List_Item.Add(obj);
        }
    }


    private void Update()
    {
    }

    // 强制刷新
    public void UpdateItemsAndButtons()
    {
        List_Item.ForEach(x => x.RefreshState());
        List_ButtonUnlock.ForEach(x => x.RefreshSprite());
    }

    public void ClearVideoItemIndex()
    {
        VideoItemIndex = null;
    }
    // 设置移除
    public void RemoveItem(PartRoomItem item)
    {
        // A card removed before the video card moves that card one slot left; the index follows
        // it.
        if (VideoItemIndex > List_Item.IndexOf(item))
        {
            VideoItemIndex--;
        }
        List_Item.Remove(item);
    }

    private void SetVideoItem(PartRoomItem item)
    {
        VideoItem = item;
        VideoItem.ShowVideo();
    }

    public void OnButtonUnlocked(float interval, PartRoomButtonUnlock unlock)
    {
        // isIdle stays false until UnlockTime finishes.
        isIdle = false;
        List_ButtonUnlock.Remove(unlock);
        // The coroutine holds the unit itself, so destroying the button right after does not
        // affect the reveal.
        StartCoroutine(UnlockTime(interval, unlock.m_Unit));
        Destroy(unlock.gameObject);
        UpdateItemsAndButtons();
    }

    public void AddRevealedItem(float interval, RoomItemUnit building)
    {
        isIdle = false;
        var obj = Instantiate(Obj_Item, RootItem);
        obj.Bind(Queue_Show.Count > 0 ? Queue_Show.Dequeue() : null);
        // The new card starts off to the right at x = 1000 and MoveItem slides it in.
        obj.transform.localPosition = new Vector3(1000, 0, 0);
        List_Item.Add(obj);

        if (VideoItemIndex == null)
        {
            // Candidates are the first three slots; slots whose card is empty or whose item is
            // already a watch-ads item are dropped. If slots 0 and 2 are empty, slot 1 is picked.
            List<int> list = new List<int>(){0, 1, 2};

            for (int i = 0; i < List_Item.Count; i++)
            {
                if (List_Item[i].m_Unit == null || List_Item[i].m_Unit.m_Config.IsWatchAds)
                {
                    list.Remove(i);
                }
            }

            if (list.Count > 0)
            {
                VideoItemIndex = list[UnityEngine.Random.Range(0, list.Count)];
                SetVideoItem(List_Item[VideoItemIndex.Value]);
            }
        }

        
        // Both coroutines set isIdle. With the defaults, MoveItem sets it first, after interval +
        // 0.3 s, and UnlockTime sets it again after interval + 1.5 s.
        StartCoroutine(MoveItem(interval));
        StartCoroutine(UnlockTime(interval, building));

        getItemTimes ++;
        if(SaveData.GetCurrentAbMode() == SaveData.AbTestMode.Mode_C || SaveData.GetCurrentAbMode() == SaveData.AbTestMode.Mode_D){
            // In modes C and D, a guide hand is shown on the next-level button after the second
            // reveal on this panel, once ever.
            if(getItemTimes >= 2 && PlayerPrefs.GetInt("_Guide_UIRoom_NextLevel", 0) == 0){
                PlayerPrefs.SetInt("_Guide_UIRoom_NextLevel", 1);
                PlayerPrefs.Save();

                var tweenHand = GameObject.Instantiate(Resources.Load<RectTransform>("UI/Unit/GuideHand"), Btn_NextLevel.transform);
                tweenHand.anchoredPosition = Vector2.zero;
            }
        }
    }

    private IEnumerator MoveItem(float interval)
    {
        yield return new WaitForSeconds(interval);
        // Moves cards 0 and 1 to -345 and 0, staggered by MoveInterval. The list must hold at
        // least three cards, with the removed card already taken out, so the new card is at index
        // 2.
        for (int i = 0; i < 2; i++)
        {
            List_Item[i].MoveTo(new Vector3(-CELL_POS + CELL_POS * i, 0, 0), MoveSpeed);
            yield return new WaitForSeconds(MoveInterval);
        }

        // The last card moves to 345 without an extra wait.
        List_Item[2].MoveTo(new Vector3(CELL_POS, 0, 0), MoveSpeed);

        isIdle = true;
    }
    // 解锁时间
    private IEnumerator UnlockTime(float interval, RoomItemUnit building)
    {
        yield return new WaitForSeconds(interval);
        if (building != null)
        {
            building.ShowItem(true);
        }
        // The sale bundle check runs 1.5 s after the reveal starts.
        yield return new WaitForSeconds(1.5f);
        // Offers the sale bundle at most once per panel, and only after two video-bought items
        // with no purchase and the shop shown.
        if (SaveData.GetCurrentAbMode() == SaveData.AbTestMode.Mode_B || SaveData.GetCurrentAbMode() == SaveData.AbTestMode.Mode_D)
        {
            // b_PopSaleBundle limits the offer to once per panel instance.
            if (GameSetting.GetPlatForm() == GameSetting.PlatForm.Default && !SaveData.HasBoughtBundle() && VideoGetItemTimes >= 2 && b_PopSaleBundle == false)
            {
                b_PopSaleBundle = true;
                UIManager.GetInstance().OpenWindow<UISaleBundle>(UiWindowId.SaleBundle, (obj) =>
                {
                    obj.SetIapSource(UiPanelId.RoomTimesWatchVideo);
                });
            }
        }

        isIdle = true;
    }

    public IEnumerator AnimateBottomRoutine(bool expand)
    {
        b_IsMove = true;

        AnimeBottom.Play(expand ? "UIMuseum_Bottom_Open" : "UIMuseum_Bottom_Close");

        yield return new WaitForSeconds(0.5f);

        b_IsMove = false;
    }

    public override void Close()
    {
        base.Close();

        // Closing the panel ends the room guide state.
        InRoomGuide = false;
    }


    public void ButtonEvent_Main()
    {
        EventTracker.PlayStaticEffect("Common:button");
        Haptics.Vibrate(1);
        Close();
        // The panel closes before the camera moves back to its default state.
        RoomSceneManager.GetInstance().MoveCamera(RoomSceneManager.CameraState.None, true);
    }

    public void ButtonEvent_NextLevel()
    {
        EventTracker.PlayStaticEffect("Common:button");
        Haptics.Vibrate(1);

        if(InRoomGuide){
            RenveVanHelper.LogAppsFlyer("roomGuide", 4);
        }

        UIGamePlay.GameLevelStartType = RenveVanHelper.StartType.RoomNextLevel;
        // The stored config may be null, in which case UIPreloading picks the level from save
        // data.
        UIManager.GetInstance().OpenWindow<UIPreloading>(UiWindowId.Preloading, x => x.Open(RoomSceneManager.GetLevelConfig()));
    }


    public void ButtonEvent_Shop()
    {
        // The callback shows a localized floating tip when the purchase succeeds.
        ShopManager.BeginPurchase("Bundle499", (int)UiPanelId.Room, () =>
        {
            UIManager.GetInstance().ShowFloatingTips(LocalizationSetting.GetInstance().GetText("1058"));
        }, null);

        EventTracker.PlayStaticEffect("Common:button");
        Haptics.Vibrate(1);
    }

    public void ButtonEvent_NoAds()
    {
        // Same flow as the shop button, with a different product key.
        ShopManager.BeginPurchase("NoAds", (int)UiPanelId.Room, () =>
        {
            UIManager.GetInstance().ShowFloatingTips(LocalizationSetting.GetInstance().GetText("1058"));
        }, null);

        EventTracker.PlayStaticEffect("Common:button");
        Haptics.Vibrate(1);
    }
}
