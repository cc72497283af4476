/*
 * Sale window for the Bundle299 purchase, with fixed labels for the default and sale prices. Start
 * records whether a cross-promotion was opening, and if so Close shows an ad. After a successful
 * purchase a tip appears. In A/B modes B or D, when the source is the game-over sale bundle, it
 * also closes all windows and enters the room with the next level.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UISaleBundle : UIWindowBase
{
    public Text Label_PriceDefault;
    public Text Label_PriceSale;

    bool showCrossOnClose = false;
    void Start()
    {
        if (AdsManager.b_CrossIsOpening)
        {
            showCrossOnClose = true;
            UIManager.InitAds();
        }

        Label_PriceDefault.text = "＄4.99";
        Label_PriceSale.text = "＄2.99";
    }

    /// <summary>
    /// Set by the opener through SetIapSource; it stays None otherwise and is passed to the
    /// purchase as an int.
    /// </summary>
    UiPanelId IAPSource = UiPanelId.None;
    public void SetIapSource(UiPanelId source)
    {
        IAPSource = source;
    }

    public override void Close()
    {
        base.Close();
        if (showCrossOnClose)
        {
            UIManager.ShowAdsUnlessGdpr(AdsManager.AdCloseReason.Main);
        }
    }

    public void ButtonEvent_Buy()
    {
        // The lambda runs when the purchase succeeds.
        ShopManager.BeginPurchase("Bundle299", (int)IAPSource, () => {

            UIManager.GetInstance().ShowFloatingTips(LocalizationSetting.GetInstance().GetText("1058"));
            if (SaveData.GetCurrentAbMode() == SaveData.AbTestMode.Mode_B || SaveData.GetCurrentAbMode() == SaveData.AbTestMode.Mode_D)
            {
                if (IAPSource == UiPanelId.GameOverSaleBundle)
                {
                    UIManager.GetInstance().CloseAllWindows();
                    // The next level is looked up at the current level's index plus one.
                    LevelConfig nextLevel = LevelSetting.GetLevelSettingInstance().GetLevelAt(GameManager.CurrentLevel.Index + 1);
                    UIGameOver.EnterRoomFromWin(RoomSceneManager.CameraState.Normal, nextLevel, null);
                }
            }
        }, null);
        EventTracker.Post("Common:button");
        Haptics.Vibrate(1);

    }

    public void ButtonEvent_Close()
    {
        Close();
        EventTracker.Post("Common:button");
        Haptics.Vibrate(1);

    }
}
