/*
 * Offers one random normal room item, neither shot-flagged nor owned, for a rewarded video, and
 * shows its icon and price. On success it logs analytics with source 4, grants the item, closes,
 * and opens the new-award window with this window's close callback handed over. Declining may show
 * an ad and then closes. If no item qualifies, Start closes the window straight away.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIRoomUpgrade : UIWindowBase
{
    public GameObject Root_Bottom;
    public GameObject Root_Title;

    public Image Im_Icon;
    public Text Label_Price;

    RoomItemConfig m_Config;

    void Start()
    {
        UIManager.InitAds();
        List<RoomItemConfig> List_Normal = new List<RoomItemConfig>();
        for (int i = 0; i < RoomSetting.GetRoomSettingInstance().NormalConfigs.Length; i++)
        {
            if (!RoomSetting.GetRoomSettingInstance().NormalConfigs[i].IsShoot && !RoomDataManager.GetInstance().OwnsItem(RoomSetting.GetRoomSettingInstance().NormalConfigs[i].Key))
            {
                List_Normal.Add(RoomSetting.GetRoomSettingInstance().NormalConfigs[i]);
            }
        }
        if (List_Normal.Count <= 0)
        {
            Close();
            return;
        }
        // Random.Range with int bounds excludes the upper bound, so any index from 0 to Count - 1
        // can be picked.
        m_Config = List_Normal[UnityEngine.Random.Range(0, List_Normal.Count)];
        Im_Icon.sprite = Resources.Load<Sprite>(m_Config.Icon);
        // The price is shown in its plain string form, with no currency symbol or formatting.
        Label_Price.text = $"{m_Config.Price}";

        RenveVanHelper.LogEvent("itemPopup", new object[] { 0, m_Config.Key, 4 });
    }

    public override void Close()
    {
        base.Close();
    }

    public void ButtonEvent_VideoGet()
    {
        EventTracker.Post("Common:button");
        Haptics.Vibrate(1);

        RenveVanHelper.LogEvent("itemPopup", new object[] { 1, m_Config.Key, 4 });
        // Nothing happens unless success is true, so the window stays open for another try.
        AdsManager.ShowRewardedVideo(AdsManager.AdPlacement.RoomUpgrade, null, (success) =>
        {
            if (success)
            {
                RenveVanHelper.LogEvent("itemPopup", new object[] { 2, m_Config.Key, 4 });
                RenveVanHelper.LogEvent("getItem", new object[] { m_Config.Key, 6 });

                RoomDataManager.GetInstance().AddOwnedItem(m_Config.Key);
                // The same hand-off as in the random popup: the saved callback is cleared here and
                // attached to the award window, so it fires once, when that window closes.
                Action savedCloseOpen = OnCloseOpen;
                OnCloseOpen = null;
                Close();
                
                LevelSetting.GetLevelSettingInstance().GetLevelAt(GameManager.CurrentLevel.Index + 1);
                UIManager.GetInstance().OpenWindow<UINewAward>(UiWindowId.NewAward, (award) => {
                    award.OnCloseOpen = savedCloseOpen;
                    // The false flag marks this as a normal award rather than a random one.
                    award.ShowAward(Im_Icon.sprite, false);
                });
            }
        });

    }

    public void ButtonEvent_NoThanks()
    {
        EventTracker.Post("Common:button");
        Haptics.Vibrate(1);

        UIManager.ShowAdsUnlessGdpr(AdsManager.AdCloseReason.Over);
        Close();
    }
}
