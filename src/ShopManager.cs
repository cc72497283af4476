/*
 * Runs the in-app purchase flow and its effects on the game. BeginPurchase stores tracking ids in
 * static fields, sets a result delegate on IapManager and passes the store product id to
 * IapManager.ClearRestoreMode. When the delegate reports success or a repeated purchase, it sends
 * analytics and calls OnPurchaseSuccess. That method grants coins, then runs HideNoAdsButtons or
 * RefreshPurchaseUI depending on the key. RefreshPurchaseUI also calls HideNoAdsButtons, so the
 * bundles remove ads too. OnPurchaseFailed reports failures using the ids saved by the latest
 * BeginPurchase.
 */
using System;
using UnityEngine;
using Facebook.Unity;

public class ShopManager : MonoBehaviour
{
    /// <summary>
    /// Ids of the latest BeginPurchase, read by OnPurchaseFailed; they stay -1 and 0 until a
    /// purchase begins.
    /// </summary>
    static int callbackShopId = -1;
    static int callbackShopType = 0;

    public const int RESTORE_TAG = 9001;
    public const int PURCHASED_TAG = 9002;

    /// <summary>
    /// The no-ads flag is saved first, so it holds even when no UI manager exists. The no-ads
    /// button is hidden in each window that is found, and the banner is hidden in every case.
    /// </summary>
    public static void HideNoAdsButtons()
    {
        SaveData.SetNoAds(true);

        if (UIManager.GetInstance() != null)
        {
            UIMainMenu uiMainMenu = UIManager.GetInstance().FindWindow<UIMainMenu>(UiWindowId.MainMenu);
            if (uiMainMenu != null)
            {
                uiMainMenu.Btn_NoAds.gameObject.SetActive(false);
            }
            UIGameOver uiGameOver = UIManager.GetInstance().FindWindow<UIGameOver>(UiWindowId.GameOver);
            if (uiGameOver != null)
            {
                uiGameOver.Btn_NoAds.gameObject.SetActive(false);
            }
            UISkin uiSkin = UIManager.GetInstance().FindWindow<UISkin>(UiWindowId.Skin);
            if (uiSkin != null)
            {
                uiSkin.Btn_NoAds.gameObject.SetActive(false);
            }
            UIRoom uiRoom = UIManager.GetInstance().FindWindow<UIRoom>(UiWindowId.Room);
            if (uiRoom != null)
            {
                uiRoom.Btn_NoAds.gameObject.SetActive(false);
            }
        }
        AdsManager.HideBanner();
    }

    /// <summary>
    /// Applies everything a bundle grants: saves the purchase, removes ads, refreshes area locks,
    /// and grants two skins and five room items. It then updates the scene and room UI for those
    /// items, places two visitors, closes the shop and sale windows and hides each shop button it
    /// finds.
    /// </summary>
    public static void RefreshPurchaseUI()
    {
        SaveData.PurchaseBundle();
        HideNoAdsButtons();

        if (RoomSceneManager.GetInstance() != null)
        {
            RoomSceneManager.GetInstance().RefreshAreaLocks();
        }
        SkinManager.GetInstance().AddOwnedSkin("cloth10");
        SkinManager.GetInstance().AddOwnedSkin("cloth16");
        RoomDataManager.GetInstance().AddOwnedItem("Pet_1_Cat");
        RoomDataManager.GetInstance().AddOwnedItem("Pet_2_Dog");
        RoomDataManager.GetInstance().AddOwnedItem("3_Living_sofa");
        RoomDataManager.GetInstance().AddOwnedItem("4_Living_table");
        RoomDataManager.GetInstance().AddOwnedItem("7_Sleeping_table");

        // Scene item units whose config key matches an item granted above get ShowItem(false);
        // this key list must match the AddOwnedItem calls.
        if (RoomSceneManager.GetInstance() != null)
        {
            foreach (var item in RoomSceneManager.GetInstance().GetItemUnits())
            {
                if (item.m_Config.Key == "Pet_1_Cat" || item.m_Config.Key == "Pet_2_Dog" || item.m_Config.Key == "3_Living_sofa"
                    || item.m_Config.Key == "4_Living_table" || item.m_Config.Key == "7_Sleeping_table")
                {
                    item.ShowItem(false);
                }
            }
            UIRoom uiRoom = UIManager.GetInstance().FindWindow<UIRoom>(UiWindowId.Room);
            if (uiRoom != null)
            {
                uiRoom.ClearVideoItemIndex();
                uiRoom.RefreshItems();
            }
        }

        // Focus moves only when TryAssignVisitor returns a non-empty area name.
        string visitor11Area = RoomDataManager.GetInstance().TryAssignVisitor("Visitor11");
        if (!string.IsNullOrEmpty(visitor11Area) && RoomSceneManager.GetInstance() != null)
        {
            RoomSceneManager.GetInstance().UpdateAreaAndFocus("Visitor11", visitor11Area, false);
        }
        string visitor13Area = RoomDataManager.GetInstance().TryAssignVisitor("Visitor13");
        if (!string.IsNullOrEmpty(visitor13Area) && RoomSceneManager.GetInstance() != null)
        {
            RoomSceneManager.GetInstance().UpdateAreaAndFocus("Visitor13", visitor13Area, false);
        }

        if (UIManager.GetInstance() != null)
        {
            UIShop uiShop = UIManager.GetInstance().FindWindow<UIShop>(UiWindowId.Shop);
            if (uiShop != null)
            {
                uiShop.Close();
            }
            UISaleBundle uiSaleBundle = UIManager.GetInstance().FindWindow<UISaleBundle>(UiWindowId.SaleBundle);
            if (uiSaleBundle != null)
            {
                uiSaleBundle.Close();
            }            
            UIMainMenu uiMainMenu = UIManager.GetInstance().FindWindow<UIMainMenu>(UiWindowId.MainMenu);
            if (uiMainMenu != null)
            {
                uiMainMenu.Btn_Shop.gameObject.SetActive(false);
            }
            UIGameOver uiGameOver = UIManager.GetInstance().FindWindow<UIGameOver>(UiWindowId.GameOver);
            if (uiGameOver != null)
            {
                uiGameOver.Btn_Shop.gameObject.SetActive(false);
            }
            UISkin uiSkin = UIManager.GetInstance().FindWindow<UISkin>(UiWindowId.Skin);
            if (uiSkin != null)
            {
                uiSkin.Btn_Shop.gameObject.SetActive(false);
            }
            UIRoom uiRoom = UIManager.GetInstance().FindWindow<UIRoom>(UiWindowId.Room);
            if (uiRoom != null)
            {
                uiRoom.Btn_Shop.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// key selects the ProductValidator entry, while shopId is used only for tracking. The delegate
    /// replaces any earlier one and is assigned before ClearRestoreMode runs for this product.
    /// </summary>
    public static void BeginPurchase(string key, int shopId, Action finish, Vector3? start = null)
    {
        ProductValidator shop = ProductValidator.FindProductByKeys(key);
        // Ids above 10000 keep only their remainder: 10023 becomes 23 and 20000 becomes 0, while
        // exactly 10000 is kept.
        if (shopId > 10000)
        {
            shopId %= 10000;
        }
        callbackShopId = shopId;
        // Tracking type is 1 for NoAds, 2 for Bundle499, 3 for Bundle299 and 0 for any other key.
        int typeTrack = 0;
        if (key == "NoAds")
        {
            typeTrack = 1;
        }
        else if (key == "Bundle499")
        {
            typeTrack = 2;
        }
        else if (key == "Bundle299")
        {
            typeTrack = 3;
        }
        callbackShopType = typeTrack;
        // Step 1 of the iap event marks the start; the callback sends 2 for a completed purchase
        // and 3, with a reason code, otherwise.
        RenveVanHelper.trackEvent("iap", 1, shopId, typeTrack);
        IapManager.purchaseFinishDelegate = delegate (string pId, IapManager.PurchaseResult purchaseResult)
        {
            if (purchaseResult == IapManager.PurchaseResult.Success || purchaseResult == IapManager.PurchaseResult.RepeatedPurchase || purchaseResult == IapManager.PurchaseResult.IOSSandboxSuccess)
            {
                // Only a fresh purchase reports price and currency from the SKU info, and VIP is
                // left out of both events. A repeated purchase is tracked as step 3 with reason 3
                // but still grants the reward below.
                if (purchaseResult == IapManager.PurchaseResult.Success || purchaseResult == IapManager.PurchaseResult.IOSSandboxSuccess)
                {
                    IapManager.ProductInfo product = IapManager.GetSkuInfo(shop.StoreProductId);
                    float purchaseCost_float = float.Parse(product.PriceValue);
                    string currencyType = product.Currency;
                    if (key != "VIP")
                    {
                        RenveVanHelper.trackEvent("iap", 2, shopId, typeTrack);
                        RenveVanHelper.trackEvent("$pay", purchaseCost_float, currencyType, product.ProductId, (int)product.Type);
                    }
                }
                else
                {
                    RenveVanHelper.trackEvent("iap", 3, shopId, typeTrack, 3);
                }
                Debug.Log("购买回调" + purchaseResult);
                // The key stored in the looked-up product is passed on, not the caller's key.
                OnPurchaseSuccess(shop.key, start);
                if (finish != null)
                {
                    finish();
                }
                // finish is captured by the delegate, so clearing it stops a second success report
                // through the same delegate from running the caller's action again.
                finish = null;
                Debug.Log(string.Format("===IAP Callback: Buy {0} Success", key));
            }
            else
            {
                Debug.Log("购买失败" + purchaseResult);
                // Reason 1 marks a user cancel and 2 any other failure.
                if (purchaseResult == IapManager.PurchaseResult.UserCancelled)
                {
                    RenveVanHelper.trackEvent("iap", 3, shopId, typeTrack, 1);
                }
                else
                {
                    RenveVanHelper.trackEvent("iap", 3, shopId, typeTrack, 2);
                }
            }
        };
        IapManager.ClearRestoreMode(shop.StoreProductId);
    }

    /// <summary>
    /// Grants CoinReward when it is positive, passing start to SaveData.AddCoin, then applies the
    /// key's extra effect; any other key gets coins only.
    /// </summary>
    public static void OnPurchaseSuccess(string key, Vector3? start)
    {
        ProductValidator shop = ProductValidator.FindProductByKeys(key);

        if (shop.CoinReward > 0)
        {
            SaveData.AddCoin(shop.CoinReward, start, true);
        }
        switch (key)
        {
            case "NoAds":
                HideNoAdsButtons();
                break;
            case "Bundle299":
            case "Bundle499":
                RefreshPurchaseUI();
                break;
        }
    }

    /// <summary>
    /// Sends step 3 with the text reason and the ids saved by the latest BeginPurchase.
    /// </summary>
    public static void OnPurchaseFailed(string reason)
    {
        RenveVanHelper.trackEvent("iap", 3, callbackShopId, callbackShopType, reason);
        Debug.Log("=== IAP Callback: Fail " + reason);
    }
}
