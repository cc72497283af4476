/*
 * Shop cell for one skin. SetConfig fills the icon, the price or video badge and the selection
 * mark from the config and from SkinManager's owned and in-use state. A click on an owned skin
 * asks UISkin to select it. A click on an unowned skin acquires it by a rewarded video or by
 * coins, then hides the badges.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
/// <summary>
/// 皮肤商品Item
/// </summary>
public class PartSkinItem : MonoBehaviour
{

    public GameObject Root_Price;
    public GameObject Root_Video;
    public Image Im_Icon;
    public Image Im_Select;
    public Text Label_Price;

    public SkinConfig m_Config;

    public bool IsSelectShown
    {
        get
        {
            return Im_Select.gameObject.activeSelf;
        }
        set
        {
            Im_Select.gameObject.SetActive(value);
        }

    }

    public void SetConfig(SkinConfig vConfig)
    {
        m_Config = vConfig;
        // An owned skin shows neither badge. Otherwise exactly one shows, chosen by IsVideoGet,
        // and the price text is set even when the video badge is the one shown.
        if (SkinManager.GetInstance().OwnsSkin(m_Config.Key))
        {
            Root_Price.SetActive(false);
            Root_Video.SetActive(false);
        }
        else
        {
            Root_Price.SetActive(!m_Config.IsVideoGet);
            Root_Video.SetActive(m_Config.IsVideoGet);
            Label_Price.text = m_Config.Price.ToString();
        }
        // The icon path is loaded from Resources on every call, and SetNativeSize resizes the
        // image to the sprite's pixel size.
        Im_Icon.sprite =Resources.Load<Sprite>(m_Config.Icon);
        Im_Icon.SetNativeSize();
        Im_Select.gameObject.SetActive(m_Config.Key == SkinManager.GetInstance().GetUseSkin());
    }

    void GetSkin()
    {
        // Ownership is recorded before UISkin selects the cell, and both badges are then hidden,
        // the same state SetConfig shows for an owned skin.
        SkinManager.GetInstance().AddOwnedSkin(m_Config.Key);
        UISkin.Instance().SelectItem(this, true);
        Root_Price.SetActive(false);
        Root_Video.SetActive(false);
    }

    public void ButtonEvent_Click()
    {

        EventTracker.PlayOneShot("Common:button");
        Haptics.Vibrate(1);
        if (SkinManager.GetInstance().OwnsSkin(m_Config.Key))
        {
            // If the skin is owned and already in use, the click only plays the sound and
            // vibration.
            if(SkinManager.GetInstance().GetUseSkin() != m_Config.Key)
                UISkin.Instance().SelectItem(this, true);
            return;
        }
        else
        {
            if (m_Config.IsVideoGet)
            {
                // The skin is granted only when the ad callback reports true; a false result
                // leaves the cell as it was.
                AdsManager.ShowRewardedVideo(AdsManager.AdPlacement.VideoGetSkin, null, (vResult) =>
                 {
                     if (vResult)
                     {
                         GetSkin();
                         //统计皮肤
                         RenveVanHelper.LogEvent("getItem", m_Config.Key, 2);
                     }
                 }
                );
            }
            else if (SaveData.GetCoin() >= m_Config.Price)
            {
                GetSkin();
                SaveData.AddCoin(-m_Config.Price, null, true);
                //统计皮肤
                RenveVanHelper.LogEvent("getItem", m_Config.Key, 1);
            }
            else
            {
                // With too few coins, nothing changes except a floating tip showing the localized
                // text for key "1034".
                UIManager.GetInstance().ShowFloatingTips(LocalizationSetting.GetInstance().GetText("1034"));
            }
        }
    }
}
