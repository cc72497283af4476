/*
 * A shop tile for one room item, or a placeholder tile when bound to null. The tile's state is
 * held in which overlays are active. StayTuned marks the placeholder, Lock marks a level lock,
 * Video marks an ad unlock set by ShowVideo, and otherwise the price shows. A click unlocks the
 * item by video or coins through UnLockItem. UnLockItem hands the item to UIRoom and the room
 * scene, then destroys the tile after its close clip. MoveTo slides the tile to a new place.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PartRoomItem : MonoBehaviour
{
    public Image Im_Icon;
    public Image Im_GrayBG;
    public Image Im_Video;
    public Image Im_Lock;
    public Image Im_StayTuned;
    public Text Label_Title;
    public Text Label_Price;

    public Animation m_Animation;
    public RoomItemUnit m_Unit;

    /// <summary>
    /// Counts unlocks from every tile and is kept in PlayerPrefs so it survives restarts. Each set
    /// writes and saves at once.
    /// </summary>
    static int ItemGetTimes
    {
        set
        {
            PlayerPrefs.SetInt("_RoomItemGetTimes_", value);
            PlayerPrefs.Save();
        }
        get
        {
            return PlayerPrefs.GetInt("_RoomItemGetTimes_", 0);
        }
    }

    public void Bind(RoomItemUnit unit)
    {
        m_Unit = unit;

        // A null unit skips the icon and price and only turns on StayTuned, which RefreshState
        // then treats as the placeholder case.
        if(m_Unit == null) //施工
        {
            Im_StayTuned.gameObject.SetActive(true);
        }
        else
        {
            Im_Icon.sprite = Resources.Load<Sprite>(m_Unit.m_Config.Icon);
            Im_Icon.SetNativeSize();
            Label_Price.text = m_Unit.m_Config.Price.ToString();
        }
   

        RefreshState();
    }

    /// <summary>
    /// 新手道具显示观看广告解锁
    /// </summary>
    public void ShowVideo()
    {
        // Placeholder and locked tiles refuse the video option. Otherwise the video icon replaces
        // the price display, and RefreshState keeps the price hidden while Im_Video stays active.
        if (Im_StayTuned.gameObject.activeSelf || Im_Lock.gameObject.activeSelf)
        {
            return;
        }
        Im_Video.gameObject.SetActive(true);
        Label_Price.transform.parent.gameObject.SetActive(false);
    }

    public void RefreshState()
    {
        if (Im_StayTuned.gameObject.activeSelf)
        {
            Im_Lock.gameObject.SetActive(false);
            Label_Price.transform.parent.gameObject.SetActive(false);
            Im_Video.gameObject.SetActive(false);
            return;
        }

        Im_Lock.gameObject.SetActive(m_Unit.m_Config.IsItemLocked());                           //引导未开放
        Label_Price.transform.parent.gameObject.SetActive(!Im_Lock.gameObject.activeSelf && !Im_Video.gameObject.activeSelf);
        // The gray background only signals that the coins fall short. The tile stays clickable,
        // and the click handler checks the coins again before buying.
        Im_GrayBG.gameObject.SetActive(SaveData.GetCoin() < m_Unit.m_Config.Price);
    }

    public void ButtonEvent_Click()
    {
        EventTracker.Play("Common:button");
        Haptics.Vibrate(1);

        if (Im_StayTuned.gameObject.activeSelf || !UIRoom.GetInstance().IsIdle())
        {
            return;
        }

        //锁定
        if (Im_Lock.gameObject.activeSelf)
        {
            UIManager.GetInstance().ShowFloatingTips(string.Format(LocalizationSetting.GetInstance().GetText("2027"), m_Unit.m_Config.GetItemUnlockLevel().Index + 1));
            return;
        }

        if(Im_Video.gameObject.activeSelf)
        {
            AdsManager.ShowRewardedVideo(AdsManager.AdPlacement.RoomVideoGetItem, null,
           delegate (bool value)
           {
               if (value)
               {
                   UIRoom.VideoGetItemTimes++;
                   UnLockItem(true);
                   RenveVanHelper.Log("getItem", m_Unit.m_Config.Key, 13);
               }
           });
            return;
        }

        if (SaveData.GetCoin() >= m_Unit.m_Config.Price)
        {            
            SaveData.AddCoin(-m_Unit.m_Config.Price, null, true);
            UnLockItem(false);                              //解锁       
            RenveVanHelper.Log("getItem", m_Unit.m_Config.Key, 9);
       }
       else
       {
            UIManager.GetInstance().ShowFloatingTips(LocalizationSetting.GetInstance().GetText("1034"));
       }
    }

    void UnLockItem(bool isVideo)
    {
        // Stops any MoveTo slide before closing. The button is disabled because the tile stays
        // alive for the length of the close clip.
        StopAllCoroutines();

        GetComponent<Button>().interactable = false;
        m_Animation.Play("UIMuseum_Item_Close");
        float wait = m_Animation.GetClip("UIMuseum_Item_Close").length;
        
        RoomDataManager.GetInstance().AddOwnedItem(m_Unit.m_Config.Key);
        UIRoom.GetInstance().RemoveItem(this);

        if (isVideo)
        {
            UIRoom.GetInstance().ClearVideoItemIndex();
        }

        UIRoom.GetInstance().UpdateItemsAndButtons();
        // AddRevealedItem receives 80% of the close clip's length. A 0.5 s clip gives 0.4 s, while
        // Destroy removes the tile at 0.5 s.
        UIRoom.GetInstance().AddRevealedItem(wait * 0.8f, m_Unit);
        Destroy(gameObject, wait);
        RoomSceneManager.GetInstance().FocusItem(m_Unit);
        // The counter is raised before the guide log, so the logged count includes this item.
        ItemGetTimes++;
        
        if(UIRoom.InRoomGuide)
        {
            RenveVanHelper.Log("roomGuide", 3, ItemGetTimes, isVideo ? 1 : 2);
        }
    }

    public void MoveTo(Vector3 target, float speed)
    {
        StopAllCoroutines();
        StartCoroutine(RequestMoveCoroutine(target, speed));
    }

    IEnumerator RequestMoveCoroutine(Vector3 target, float speed)
    {
        // Each frame moves the tile by a fraction Time.deltaTime * speed of the remaining
        // distance, so it slows near the end. At 60 fps and speed 6 it covers 10% per frame. The
        // tile stops within 1 unit of the target and then snaps exactly to it.
        yield return new WaitUntil(() =>
        {
            transform.localPosition = Vector3.Lerp(transform.localPosition, target, Time.deltaTime * speed);
            return Vector3.Distance(transform.localPosition, target) < 1;
        });
        transform.localPosition = target;
    }
}
