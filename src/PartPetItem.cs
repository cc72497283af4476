/*
 * Shows one pet in a purchase grid and buys it with coins or a rewarded video. Bind turns
 * ownership, price and lock status into which overlays and roots are active. The click handler
 * then reads those active flags back as the item's state instead of re-reading the config. A
 * purchase ends in Unlock, which records ownership and, when a room scene exists, passes the key
 * to it.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class PartPetItem : MonoBehaviour
{
    public GameObject Root_Price;
    public GameObject Root_Video;

    public Image Im_Icon;
    public Image Im_Select;
    public Image Im_Lock;
    public Text Label_Price;

    public RoomItemConfig m_Config;

    public bool IsSelected()
    {
        return Im_Select.gameObject.activeSelf;
    }

    public void SetSelected(bool value)
    {
        Im_Select.gameObject.SetActive(value);
    }

    /// <summary>
    /// Owned items hide both purchase roots. Unowned items show the coin root when Price is above
    /// zero and the video root otherwise, so a Price of 0 means video only. The lock overlay and
    /// the gray tint both follow IsItemLocked, and each bind clears the selection.
    /// </summary>
    public void Bind(RoomItemConfig config)
    {
        m_Config = config;
        if(RoomDataManager.GetInstance().OwnsItem(m_Config.Key))
        {
            Root_Price.SetActive(false);
            Root_Video.SetActive(false);
        }
        else
        {
            Root_Price.SetActive((m_Config.Price > 0));
            Root_Video.SetActive((m_Config.Price <= 0));
            Label_Price.text = m_Config.Price.ToString();
        }

        Im_Icon.sprite = Resources.Load<Sprite>(m_Config.Icon);
        Im_Icon.SetNativeSize();
        Im_Select.gameObject.SetActive(false);
        Im_Lock.gameObject.SetActive(m_Config.IsItemLocked());
        Im_Icon.color = m_Config.IsItemLocked() ? Color.gray : Color.white;
    }

    void Unlock()
    {
        RoomDataManager.GetInstance().AddOwnedItem(m_Config.Key);
        Root_Price.SetActive(false);
        Root_Video.SetActive(false);
        if(RoomSceneManager.GetInstance() != null)
        {
            RoomSceneManager.GetInstance().SetItemState(m_Config.Key, false);
        }
    }

    public void ButtonEvent_Click()
    {
        EventTracker.Play("Common:button");
        Haptics.Vibrate(1);

        if (Im_Lock.gameObject.activeSelf)
        {
            UIManager.GetInstance().ShowFloatingTips(string.Format(LocalizationSetting.GetInstance().GetText("2027"), m_Config.GetItemUnlockLevel().Index + 1));
            return;
        }

        // Both roots hidden means Bind found the item owned or Unlock already ran, so the click
        // does nothing.
        if(Root_Price.activeSelf == false && Root_Video.activeSelf == false)
        {
            return;
        }

        if (m_Config.Price <= 0)
        {
            AdsManager.ShowRewardedVideo(AdsManager.AdPlacement.VideoGetPet, null, delegate (bool value)
            {
                if (value)
                {
                    Unlock();
                    RenveVanHelper.Log("getItem", m_Config.Key, 10);
                }
            });
        }
        else
        {
            // Coins are checked before Unlock and deducted after it. With 50 coins and a Price of
            // 80, only the tip shows and nothing changes.
            if(SaveData.GetCoin() < m_Config.Price)
            {
                UIManager.GetInstance().ShowFloatingTips(LocalizationSetting.GetInstance().GetText("1034"));
                return;
            }
            Unlock();
            SaveData.AddCoin(-m_Config.Price, null, true);
            RenveVanHelper.Log("getItem", m_Config.Key, 11);
        }
    }
}
