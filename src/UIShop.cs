/*
 * Shop window offering the Bundle499 package and NoAds, each hidden in Start if it is already
 * owned. Purchases start through ShopManager with the Shop panel as their source, and each success
 * shows a tip. Closing always reopens the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShop : UIWindowBase
{
    public GameObject Root_Bundle;
    public GameObject Root_NoAds;
    public Text Label_BundlePrice;

    void Start()
    {
        Root_Bundle.SetActive(!SaveData.HasBoughtBundle());
        Root_NoAds.SetActive(!SaveData.HasNoAds());
    }

    public override void Close()
    {
        base.Close();
        UIManager.GetInstance().OpenWindow<UIMainMenu>(UiWindowId.MainMenu, null);
    }

    public void ButtonEvent_Close()
    {
        Close();
        EventTracker.Post("Common:button");
        Haptics.Vibrate(1);
    }

    public void ButtonEvent_Package()
    {
        ShopManager.BeginPurchase("Bundle499", (int)UiPanelId.Shop, () =>
         {
             UIManager.GetInstance().ShowFloatingTips(LocalizationSetting.GetInstance().GetText("1058"));
         }, null);
        EventTracker.Post("Common:button");
        Haptics.Vibrate(1);
    }

    public void ButtonEvent_NoAds()
    {
        ShopManager.BeginPurchase("NoAds", (int)UiPanelId.Shop, () =>
        {
            // Hides the no-ads section right away, because Start's ownership check runs only once.
            Root_NoAds.SetActive(false);
            UIManager.GetInstance().ShowFloatingTips(LocalizationSetting.GetInstance().GetText("1058"));
        }, null);
        EventTracker.Post("Common:button");
        Haptics.Vibrate(1);
    }
}
