/*
 * Keeps an in-memory catalog of store products and routes purchase and restore outcomes from the
 * native store layer back to game callbacks. Prepare fills skuInfoDict from a bundled product
 * list, and when native code reports a sync, a downloaded list overwrites prices and availability.
 * A purchase begins in StartPurchase, which stores a one-shot callback and asks native code to
 * buy. Answers arrive either as delimited strings in HandleNativeCallback or as verification
 * results in a coroutine, and both paths end in NotifyPurchaseSuccess. State is shared through
 * static fields: curSkuId names the product of the latest answer, and restoreAction selects the
 * purchase or the restore callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using com.adjust.sdk.purchase;

public partial class IapManager : MonoBehaviour
{
    #region 静态成员

    /// <summary>
    /// Runs once for the next purchase answer and is then set back to null by
    /// NotifyPurchaseSuccess.
    /// </summary>
    public static PurchaseCallback purchaseFinishDelegate = null;
    /// <summary>
    /// Kept after each call, because one restore can report several products in a row.
    /// </summary>
    public static PurchaseCallback restoreFinishDelegate = null;

    #endregion

    #region 静态变量

    /// <summary>
    /// Set by Init; StartVerification dereferences it, so Init must run before any verification
    /// arrives.
    /// </summary>
    public static IapManager Instance = null;

    /// <summary>
    /// Written only when Init creates the instance; Adjust is the only member of SdkType.
    /// </summary>
    public static SdkType employedSdkType = SdkType.Adjust;

    // ReSharper disable once InconsistentNaming
    public static Dictionary<string, ProductInfo> skuInfoDict = new Dictionary<string, ProductInfo>();

    /// <summary>
    /// Product id of the latest native answer; NotifyPurchaseSuccess and the verification coroutine
    /// index skuInfoDict with it, so it must be a catalog key by then.
    /// </summary>
    public static string curSkuId = null;

    /// <summary>
    /// Read only by the verification coroutine, which passes it to RevenueTracker.
    /// </summary>
    public static string curTransactionId = null;

    /// <summary>
    /// True while a restore is running; NotifyPurchaseSuccess uses it to choose
    /// restoreFinishDelegate over purchaseFinishDelegate.
    /// </summary>
    public static bool restoreAction = false;

    /// <summary>
    /// Bundled product list that LoadPlistIAPInfo reads through FileUtils.LoadText and parses as
    /// JSON.
    /// </summary>
    private static readonly string productInfoFilePath = "store/productInfo.plist";
    // ReSharper disable once InconsistentNaming
    private static string remoteProductInfoFilePath = "";

    /// <summary>
    /// Prefix for PlayerPrefs flags on owned non-consumables, e.g. product "sku1" is stored under
    /// "iap_sku1" with value 1.
    /// </summary>
    private static readonly string playerPrefsIapBoughtKeyBase = "iap_";
    private static readonly string iosProductInvalidMessage = "Error code = in_app_arr_empty";
    private static readonly string restoreFinishedSkuErrorCode = "Error code = 21007";

    // ReSharper disable once InconsistentNaming
    private static string[] parameterDelimiter_Unity_Native = new string[] { "##@##" };
    
    private static string[] parameterDelimiter_Native_Plist = new string[] { "|||" };

    #region 类结构

    /// <summary>
    /// One catalog entry per product id. Prices stay as strings and are parsed only when they are
    /// reported.
    /// </summary>
    public class ProductInfo
    {
        public string ProductId;
        public bool IsAvailable;
        public ProductType Type;
        /// <summary>
        /// Price digits without the currency symbol, e.g. "0.99" taken from "$0.99" in the bundled
        /// list.
        /// </summary>
        public string PriceValue;
        public string Currency;
        /// <summary>
        /// Display price exactly as the source list gives it, symbol included.
        /// </summary>
        public string LocalizedPrice;
        public string name;
        public string Description;
    }

    /// <summary>
    /// The first field of a native callback string is matched against these codes.
    /// </summary>
    public enum PurchaseEventCallbackCode
    {
        SyncFinished = 12100,
        PurchaseFinished = 12110,
        RestoreFinished = 12900,
    };

    // ReSharper disable once InconsistentNaming
    public enum PurchaseResult
    {
        /// <summary>
        /// StartPurchase's callback treats codes 0 to 2 as success. Native purchase answers forward
        /// only 0, 100 and 400.
        /// </summary>
        Success = 0,
        RepeatedPurchase = 1,
        IOSSandboxSuccess = 2,

        UserCancelled = 100,

        InvalidReceipt = 200,
        InvalidSku = 300,

        Other = 400,
    };

    private enum PaymentFailure
    {
        UserCancel = 1,
        PayFiled = 2,
        RestorePurchase = 3
    }

    public enum PurchaseCategory
    {
        NoAds = 1, Success = 2, Failed = 3
    }

    /// <summary>
    /// The bundled list maps productType "1" to Consumable, "3" to Subscription, and every other
    /// value to NonConsumable.
    /// </summary>
    public enum ProductType
    {
        Consumable = 100,
        NonConsumable = 200,
        Subscription = 300,
    }

    public enum SdkType
    {
        Adjust = 2,
    }

    /// <summary>
    /// Receives the product id and the outcome; the same signature serves both purchase and restore
    /// callbacks.
    /// </summary>
    public delegate void PurchaseCallback(string skuID, PurchaseResult code);


    #endregion

    #endregion

    #region 生命周期

    public void Awake()
    {
        // Builds the path where the native sync leaves the downloaded product list.
        // LoadRemoteIapInfo checks this path.
        remoteProductInfoFilePath = FileUtils.GetWritablePath("") + "store/productInfo.plist";
    }

    #endregion

    #region 初始化Iap

    /// <summary>
    /// 程序入口调用该方法初始化IapManager
    /// </summary>
    // ReSharper disable once InconsistentNaming
    public static void Init(SdkType sdkType = SdkType.Adjust)
    {
        // 如果实例不存在则创建一个
        if (!Instance)
        {
            // The SDK type is recorded only when the instance is first created, so later calls
            // keep the first value.
            employedSdkType = sdkType;
            // AddComponent runs Awake right away, so the remote file path is set before Init
            // returns. The fixed object name lets the object be addressed by name.
            Instance = new GameObject("__IAP_MANAGER__").AddComponent<IapManager>();
            // Keeps the manager alive across scene loads so callbacks that are still pending can
            // find it.
            DontDestroyOnLoad(Instance.gameObject);
        }
        // Prepare runs on every Init call, so calling Init again reloads the bundled list and
        // drops any synced prices.
        Debug.Log("IapManager Init - Instance Creation Finished.");

        // 加载产品信息
        Prepare();
        Debug.Log("IapManager Init - All Finished.");
    }

    /// <summary>
    /// 作为原生代码回调C#代码的通道
    /// </summary>
    /// <param name="param">回传参数</param>
    // ReSharper disable once InconsistentNaming
    public void HandleNativeCallback(string param)
    {
        // A native answer looks like "12110##@##0##@##sku1", which splits into ["12110", "0",
        // "sku1"]: event code, result code, then product id.
        string[] recArr = param.Split(parameterDelimiter_Unity_Native, StringSplitOptions.None);

        // An answer with fewer than two fields is ignored without any notification.
        if (recArr.Length < 2)
        {
            return;
        }

        int callbackIndex = 0;
        int resultCode = 0;

        Debug.Log("IAP_NATIVE_CALLBACK : PARAM : " + param);

        // int.Parse throws if the first field is not numeric.
        callbackIndex = int.Parse(recArr[0]);

        // A sync answer means the downloaded list is ready, and only the code field is used.
        if (callbackIndex == (int)PurchaseEventCallbackCode.SyncFinished)
        {
            LoadRemoteIapInfo();

            return;
        }

        if (callbackIndex == (int)PurchaseEventCallbackCode.PurchaseFinished)
        {
            resultCode = int.Parse(recArr[1]);
            curSkuId = recArr[2];

            // Only Success, UserCancelled and Other are forwarded. Any other result code is
            // dropped, and the stored purchase callback stays in place.
            switch (resultCode)
            {
                case (int)PurchaseResult.Success:
                    {
                        NotifyPurchaseSuccess(PurchaseResult.Success);
                        break;
                    }

                case (int)PurchaseResult.UserCancelled:
                case (int)PurchaseResult.Other:
                    {
                        NotifyPurchaseSuccess((PurchaseResult)resultCode);
                        break;
                    }
            }

            return;

        }

        if (callbackIndex == (int)PurchaseEventCallbackCode.RestoreFinished)
        {
            resultCode = int.Parse(recArr[1]);
            curSkuId = recArr[2];
            // Restore results are forwarded unfiltered, once for each product the native side
            // reports.
            NotifyPurchaseSuccess((PurchaseResult)resultCode);

            return;
        }

    }

    /// <summary>
    /// 将本地的ProductInfo.plist转换成C#可读格式并加载进内存缓存
    /// </summary>
    public static void Prepare()
    {
        LoadPlistIAPInfo();
    }

    /// <summary>
    /// Rebuilds the catalog from the bundled JSON list of dictionaries. Every entry starts
    /// available with an empty name and description until a sync replaces its details.
    /// </summary>
    static void LoadPlistIAPInfo()
    {
        // Clearing first lets Prepare run repeatedly without duplicate-key errors from Add.
        skuInfoDict.Clear();

        string resCont = FileUtils.LoadText(productInfoFilePath);

        List<object> plistList = (List<object>)JsonUtils.ReadFromString(System.Text.Encoding.UTF8.GetBytes(resCont));

        // Each entry must contain productID, productType and productPrice, because indexing a
        // missing key throws KeyNotFoundException.
        foreach (Dictionary<string, object> d in plistList)
        {
            ProductInfo newSku = new ProductInfo();

            newSku.ProductId = (string)d["productID"];
            
            newSku.IsAvailable = true;
            newSku.name = "";
            newSku.Description = "";

            string productTypeStr = (string)d["productType"];
            if (productTypeStr == "1")
            {
                newSku.Type = ProductType.Consumable;
            }
            else if (productTypeStr == "3")
            {
                newSku.Type = ProductType.Subscription;
            }
            else
            {
                newSku.Type = ProductType.NonConsumable;
            }

            newSku.LocalizedPrice = (string)d["productPrice"];
            
            // The currency is chosen from the first character: a leading "￥" gives CNY and
            // anything else gives USD.
            if(newSku.LocalizedPrice.StartsWith("￥"))
            {
                newSku.Currency = "CNY";
            }
            else
            {
                newSku.Currency = "USD";
            }

            // trim the currency symbol, retain pure price number
            int length = 0;
            // Counts the leading non-digit characters, e.g. "$0.99" gives length 1 and PriceValue
            // "0.99". A price with no digits gives an empty PriceValue.
            foreach (var c in newSku.LocalizedPrice)
            {
                if (c <= '9' && c >= '0')
                {
                    break;
                }
                length += 1;
            }

            newSku.PriceValue = newSku.LocalizedPrice.Substring(length);

            // Add throws if two entries share a productID.
            skuInfoDict.Add(newSku.ProductId, newSku);
        }
    }

    /// <summary>
    /// Applies the list that native code downloaded. Every known product is first marked
    /// unavailable, each downloaded product is then re-enabled with the server's price, currency
    /// and display price, and unknown ids are added as new entries. Products missing from the
    /// download stay unavailable.
    /// </summary>
    static void LoadRemoteIapInfo()
    {
        // With no file the bundled data stays exactly as it was.
        if (!System.IO.File.Exists(remoteProductInfoFilePath))
        {
            Debug.LogError("Native Side Failed to Sync Iap Info from Server.");
            return;
        }

        Debug.Log("IapManager Read Remote Iap Info");

        /// 先全部设为为无效
        foreach (KeyValuePair<string, ProductInfo> sku in skuInfoDict)
        {
            sku.Value.IsAvailable = false;
        }
        /// 再根据远程文件更新
        List<object> plistList = (List<object>)JsonUtils.ReadFromFile(remoteProductInfoFilePath);

        foreach (Dictionary<string, object> d in plistList)
        {
            string productId = (string)d["productID"];
            if (skuInfoDict.ContainsKey(productId))
            {
                skuInfoDict[productId].IsAvailable = true;
                // productPriceNumber may be numeric in the JSON, so ToString is used where the
                // other fields are cast.
                skuInfoDict[productId].PriceValue = d["productPriceNumber"].ToString();
                skuInfoDict[productId].Currency = (string)d["productCurrencyCode"];
                skuInfoDict[productId].LocalizedPrice = (string)d["productPrice"];

                Debug.Log("Remote SKU Info : " + productId
                    + ", Price : " + skuInfoDict[productId].PriceValue
                    + ", Currency : " + skuInfoDict[productId].Currency
                );

                // Name and description are optional; when they are absent, the values already on
                // the entry remain.
                if (d.ContainsKey("productName"))
                {
                    skuInfoDict[productId].name = (string)d["productName"];
                }
                if (d.ContainsKey("productDescription"))
                {
                    skuInfoDict[productId].Description = (string)d["productDescription"];
                }
            }
            else
            {
                Debug.LogError("SKU Found in Server but not in Local productInfo.plist");

                // Type is left at its default of 0, which is not NonConsumable, so
                // NotifyPurchaseSuccess records no ownership flag for this product.
                ProductInfo newSku = new ProductInfo();

                newSku.ProductId = productId;

                newSku.IsAvailable = true;
                newSku.PriceValue = d["productPriceNumber"].ToString();
                newSku.Currency = (string)d["productCurrencyCode"];
                newSku.LocalizedPrice = (string)d["productPrice"];

                if (d.ContainsKey("productName"))
                {
                    newSku.name = (string)d["productName"];
                }
                if (d.ContainsKey("productDescription"))
                {
                    newSku.Description = (string)d["productDescription"];
                }

                skuInfoDict.Add(productId, newSku);
            }
        }
    }

    /// <summary>
    /// 根据id查找商店内商品信息
    /// </summary>
    /// <param name="skuId">商品id</param>
    // ReSharper disable once InconsistentNaming
    public static ProductInfo GetSkuInfo(string skuId)
    {
        // For an unknown id it logs an error and returns null.
        if (skuInfoDict.ContainsKey(skuId))
        {
            return skuInfoDict[skuId];
        }

        Debug.LogError("Sku " + skuId + "is Not Found! Please Check Your productInfo.plist file!");
        return null;
    }

    #endregion

    #region 与原生代码交互
    /// <summary>
    /// Leaves restore mode so the next answer goes to purchaseFinishDelegate, then starts a
    /// purchase of the given sku id.
    /// </summary>
    public static void ClearRestoreMode(string testId)
    {
        restoreAction = false;
        FileUtils.Purchase(testId); // the store answers through HandleNativeCallback
    }

    /// <summary>
    /// Restore mode is set before the request so every answer is routed to restoreFinishDelegate.
    /// It stays on until the next ClearRestoreMode.
    /// </summary>
    public static void SetRestoreMode()
    {
        restoreAction = true;
        FileUtils.RestorePurchases(); // each owned product comes back as a RestoreFinished answer
    }

    // ReSharper disable once InconsistentNaming
    public static void StartVerification(VerificationInfo dataReceiver)
    {
        // Handling is deferred to a coroutine on the shared instance.
        Instance.StartCoroutine(Instance.SyncProductInfo_Unstable(dataReceiver));
    }

    /// <summary>
    /// Waits one frame and then maps the verification state. Passed notifies Success and records
    /// revenue, Failed notifies InvalidReceipt, and Unknown or NotVerified notifies Other. Only
    /// Passed and Failed call OnVerificationDone.
    /// </summary>
    IEnumerator SyncProductInfo_Unstable(VerificationInfo dataReceiver)
    {
        yield return null;

        Debug.Log("Verification info arrived to unity callback!");
        Debug.Log("Message: " + dataReceiver.getMessage());
        Debug.Log("Status code: " + dataReceiver.getStatusCode());
        Debug.Log("Verification state: " + dataReceiver.getVerificationStatus());

        if (dataReceiver.getVerificationStatus() == PurchaseVerificationState.ADJPVerificationStatePassed)
        {
            Debug.Log("Adjust Receipt Validataion Success.");
            NotifyPurchaseSuccess(PurchaseResult.Success);

            RevenueTracker.TrackPurchase(Convert.ToDouble(skuInfoDict[curSkuId].PriceValue), skuInfoDict[curSkuId].Currency, curTransactionId);
            OnVerificationDone();
        }
        else if (dataReceiver.getVerificationStatus() == PurchaseVerificationState.ADJPVerificationStateFailed)
        {
            Debug.Log("Adjust Receipt Validation Failed. Invalid Receipt.");
            NotifyPurchaseSuccess(PurchaseResult.InvalidReceipt);
            OnVerificationDone();
        }
        else if (dataReceiver.getVerificationStatus() == PurchaseVerificationState.ADJPVerificationStateUnknown 
            || dataReceiver.getVerificationStatus() == PurchaseVerificationState.ADJPVerificationStateNotVerified)
        {
            Debug.Log("Adjust Receipt Validation Failed. Unknown or Not Verified");
            NotifyPurchaseSuccess(PurchaseResult.Other);
        }
    }
    #endregion

    #region 支付回调
    /// <summary>
    /// Reports every outcome, failures included. In restore mode the callback is kept for further
    /// answers. Success or RepeatedPurchase of a non-consumable also sets the PlayerPrefs flag that
    /// IsPurchased reads.
    /// </summary>
    static void NotifyPurchaseSuccess(PurchaseResult code)
    {
        if (!restoreAction && purchaseFinishDelegate != null)
        {
            purchaseFinishDelegate(curSkuId, code);
            // Cleared after the call, so a later answer without a new StartPurchase reaches no
            // callback.
            purchaseFinishDelegate = null;
        }
        else if (restoreAction && restoreFinishDelegate != null)
        {
            restoreFinishDelegate(curSkuId, code);
        }

        if (code == PurchaseResult.Success || code == PurchaseResult.RepeatedPurchase)
        {
            /* 将购买过的Non-Con商品记录下来 */
            if (skuInfoDict[curSkuId].Type == ProductType.NonConsumable)
            {
                Debug.Log("Record Non-Consumable Purchase Status."); 
                PlayerPrefs.SetInt(playerPrefsIapBoughtKeyBase + curSkuId, 1);
            }
        }
    }

    public static void OnVerificationDone()
    { 
    }

    /// <summary>
    /// Returns true only when a success for a non-consumable set the flag to 1; ids never seen
    /// return false.
    /// </summary>
    public static bool IsPurchased(string skuId)
    {
        return PlayerPrefs.GetInt(playerPrefsIapBoughtKeyBase + skuId, 0) == 1;
    }
    #endregion

    #region 我的extra代码
    /// <summary>
    /// Reports a start event and installs a one-shot callback for this purchase, then leaves
    /// restore mode and buys skuId. key is looked up by ProductValidator only after success.
    /// </summary>
    public static void StartPurchase(string key, string skuId, PurchaseCategory type, PurchaseOrigin from, VoidCallback callback = null)
    {
        RenveVanHelper.ReportIAPDotEventCustom("iap", (int)type, "", (int)from);
        // Success and IOSSandboxSuccess grant the product, run callback and report event 2 with
        // the price. RepeatedPurchase grants and then reports 3 with third argument 3.
        // UserCancelled reports 3 with 1, and any other failure reports 3 with 2.
        purchaseFinishDelegate = (string id, PurchaseResult code) =>
        {
            if (code == PurchaseResult.Success || code == PurchaseResult.RepeatedPurchase || code == PurchaseResult.IOSSandboxSuccess)
            {
                Debug.Log("购买回调" + code);
                OnPurchaseFinished(key, type);
                if (callback != null)
                {
                    callback();
                }
                if (code == PurchaseResult.Success || code == PurchaseResult.IOSSandboxSuccess)
                {
                    ProductInfo info = GetSkuInfo(skuId);
                    float price = float.Parse(info.PriceValue);
                    string currency = info.Currency;
                    string productId = info.ProductId;
                    string sku = skuId;
                    // Only a plain Success is logged to FacebookEventHelper; sandbox successes
                    // skip it.
                    if (code == PurchaseResult.Success)
                    {
                        FacebookEventHelper.LogPurchase(price, currency, productId, sku);
                    }
                    RenveVanHelper.ReportIAPDotEventCustom("iap", 2, "", (int)from);
                    RenveVanHelper.ReportPurchase(info.PriceValue, currency, productId, sku);
                    return;
                }
                RenveVanHelper.ReportIAPDotEventCustom("iap", 3, 3, (int)from);
                return;
            }
            Debug.Log("购买失败" + code);
            if (code == PurchaseResult.UserCancelled)
            {
                RenveVanHelper.ReportIAPDotEventCustom("iap", 3, 1, (int)from);
                return;
            }
            RenveVanHelper.ReportIAPDotEventCustom("iap", 3, 2, (int)from);
        };

        ClearRestoreMode(skuId);
    }

    /// <summary>
    /// Grants nothing unless ProductValidator finds key1. For NoAds it then calls
    /// AdsManager.SetAdsStatus.
    /// </summary>
    private static void OnPurchaseFinished(string key1, PurchaseCategory type)
    {
        if (ProductValidator.FindProductByKeys(key1) == null)
        {
            return;
        }
        if (type == PurchaseCategory.NoAds)
        {
            AdsManager.SetAdsStatus();
        }
    }
    #endregion

    #region 恢复购买
    public static void RestorePurchases()
    {
        // The restore callback only logs each successful product id.
        restoreFinishDelegate = (string skuId, PurchaseResult code) =>
        {
            if (code == PurchaseResult.Success || code == PurchaseResult.RepeatedPurchase || code == PurchaseResult.IOSSandboxSuccess)
            {
                Debug.Log("恢复购买成功:" + skuId);
            }
        };
        SetRestoreMode();
    }
    #endregion
}
