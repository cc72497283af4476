// Stand-in for the game's native SDK bridge (FileUtils): the phone, the ad network, the store,
// notifications and consent, under the names the game calls. Paths, LoadText (files under
// StreamingAssets/), ids and the network state are computed; ads show and close on the frame loop,
// and a rewarded ad is always watched to the end; the banner shows once the ad network is started
// (StartAds, not called for a no-ads owner) and until every ad is hidden (HideAllAds); the store answers unpaid
// unless a test sets PurchasesPaid, and restores the SKUs in OwnedSkus. Toasts, notifications, URLs, native actions,
// vibrations and the SKUs asked for are recorded in public lists, cleared when the engine resets.
// Callbacks reach the game by name, the Unity way: GameObject.Find(name).SendMessage(method, arg).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class FileUtils
{
    public enum ConsentStatus { UNKNOWN, NO_USER_CONSENT, USER_CONSENT }

    /// <summary>What GetConsentStatus answers; a test may set it.</summary>
    public static ConsentStatus Consent = ConsentStatus.USER_CONSENT;
    /// <summary>Whether an interstitial or a rewarded ad is ready; a test may set it.</summary>
    public static bool AdsReady = true;
    /// <summary>Whether the store answers a purchase as paid; only a test sets it.</summary>
    public static bool PurchasesPaid;
    /// <summary>Whether the screen has a notch (the iPhone X layout); a test may set it.</summary>
    public static bool HasNotch;

    public static readonly List<string> Toasts = new List<string>();
    /// <summary>Reminder texts scheduled and not cancelled.</summary>
    public static readonly List<string> Notifications = new List<string>();
    public static bool NotificationsRegistered { get; private set; }
    public static readonly List<string> Urls = new List<string>();
    /// <summary>Native actions by code: 7000/7001 feed show/hide, 8001 real-name window, 9001/9002 privacy/agreement, 7000 more games.</summary>
    public static readonly List<(int code, string arg)> Actions = new List<(int, string)>();
    public static readonly List<int> Vibrations = new List<int>();
    /// <summary>Ads shown: "interstitial" or "rewarded:" and the placement.</summary>
    public static readonly List<string> AdsShown = new List<string>();
    public static string Clipboard { get; private set; }
    public static bool BannerShown { get; private set; }
    public static bool AdsConsent { get; private set; } = true;

    public static event Action<string> PurchaseFailed;

    static Action interstitialShown, interstitialDismissed;
    static Action<string, int> rewardedStarted, rewardedClosed;
    static event Action authenticationSuccess, authenticationDate;
    static bool adsStarted, adsHidden;
    static readonly HashSet<string> rewarded = new HashSet<string>();
    static readonly List<Action> later = new List<Action>();

    static FileUtils()
    {
        Engine.AfterUpdate += RunLater;
        Engine.Resetting += Reset;
    }

    static void Reset()
    {
        Consent = ConsentStatus.USER_CONSENT; AdsReady = true; PurchasesPaid = false; HasNotch = false;
        Toasts.Clear(); Notifications.Clear(); Urls.Clear(); Actions.Clear(); Vibrations.Clear(); AdsShown.Clear();
        NotificationsRegistered = false; Clipboard = null; BannerShown = false; AdsConsent = true;
        adsStarted = false; adsHidden = false;
        PurchaseFailed = null; authenticationSuccess = null; authenticationDate = null;
        rewarded.Clear(); later.Clear(); OwnedSkus.Clear(); PurchasesAsked.Clear();
    }

    /// <summary>Runs on the next frame, as the native side answers.</summary>
    static void Later(Action a) => later.Add(a);

    static void RunLater()
    {
        var due = later.ToArray();
        later.Clear();
        foreach (var a in due)
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
    }

    // ---------- boot and consent ----------
    /// <summary>The native SDK comes up: its real-name service (TORVILOR.ModuHelper) starts answering.</summary>
    public static void Start(string appId, string appKey, bool debug) => TORVILOR.ModuHelper.Register();
    public static void SetSdkMode(int mode) { }
    public static ConsentStatus GetConsentStatus() => Consent;
    public static void OnConsentChecked() { }
    public static void UpdateConsent(bool adsAllowed) => AdsConsent = adsAllowed;

    // ---------- ids, files, device ----------
    public static string GetUserId() => SystemInfo.deviceUniqueIdentifier;
    public static string GetAdid() => SystemInfo.deviceUniqueIdentifier;
    public static string GetBuildType() => Application.platform == RuntimePlatform.IPhonePlayer ? "APP_STORE" : "GOOGLE_PLAY";
    public static string GetChannel() => GetBuildType();
    public static string GetDeviceModel() => SystemInfo.deviceModel;
    public static string GetWritablePath(string path) => Application.persistentDataPath + "/" + path;
    public static string GetCachePath(string path) => Directory.CreateDirectory(Path.Combine(Application.temporaryCachePath, path)).FullName;
    public static string LoadText(string path)
    {
        var file = Path.Combine(Application.streamingAssetsPath, path);
        return File.Exists(file) ? File.ReadAllText(file) : null;
    }
    public static bool IsValid() => HasNotch;
    public static bool IsNetworkAvailable() => Application.internetReachability != NetworkReachability.NotReachable;
    public static void Vibrate(int type) => Vibrations.Add(type);
    public static void ShowToast(string text) => Toasts.Add(text);
    public static void copyToClipBoard(string title, string text, string icon) => Clipboard = text;

    // ---------- notifications ----------
    public static void CancelAllNotifications() => Notifications.Clear();
    public static void ScheduleNotifications(string nextDay, string thirdDay, string fourthDay) => Notifications.AddRange(new[] { nextDay, thirdDay, fourthDay });
    public static void RegisterNotifications() => NotificationsRegistered = true;

    // ---------- native actions and URLs ----------
    public static void CallNativeAction(int code, string arg) => Actions.Add((code, arg));
    public static void OpenWindow(int code, string arg) => Actions.Add((code, arg));
    public static void OpenUrl(int code, string arg) => Actions.Add((code, arg));
    public static void GetMoreGames(int code, string arg) => Actions.Add((code, arg));
    public static void OpenUrl(string url, bool inApp) => Urls.Add(url);
    /// <summary>The rate prompt, pointing at the store page.</summary>
    public static void ShowRateDialog(string title, string message, string url) => Urls.Add(url);

    // ---------- real-name authentication ----------
    public static void AddAuthenticationSuccessListener(Action a) => authenticationSuccess += a;
    public static void RemoveAuthenticationSuccessListener(Action a) => authenticationSuccess -= a;
    public static void AddAuthenticationDateListener(Action a) => authenticationDate += a;
    public static void RemoveAuthenticationDateListener(Action a) => authenticationDate -= a;

    // ---------- ads ----------
    public static void SetInterstitialShownListener(Action onShown) => interstitialShown = onShown;
    public static void SetInterstitialDismissedListener(Action onDismissed) => interstitialDismissed = onDismissed;
    public static void SetRewardedVideoStartedListener(Action<string, int> onStarted) => rewardedStarted = onStarted;
    public static void SetRewardedVideoClosedListener(Action<string, int> onClosed) => rewardedClosed = onClosed;
    public static void SetCrossShownListener(Action onShown) { }
    public static void SetCrossDismissedListener(Action onDismissed) { }
    public static void SetAdClickedListener(Action<int> onClicked) { }
    /// <summary>Starts the ad network: the banner shows only once it runs and until every ad is hidden.</summary>
    public static void StartAds() => adsStarted = true;
    public static void ShowBanner(int position) => BannerShown = adsStarted && !adsHidden;
    public static void HideBanner() => BannerShown = false;
    public static void DestroyBanner() => BannerShown = false;
    /// <summary>Hides every ad when hide is true.</summary>
    public static void HideAllAds(bool hide) { adsHidden = hide; if (hide) BannerShown = false; }
    public static bool IsInterstitialReady() => AdsReady;
    /// <summary>Shows an interstitial: shown on the next frame, dismissed on the one after.</summary>
    public static void ShowInterstitial()
    {
        AdsShown.Add("interstitial");
        Later(() => { interstitialShown?.Invoke(); Later(() => interstitialDismissed?.Invoke()); });
    }
    public static bool IsRewardedVideoReady(bool free, string tag) => AdsReady;
    /// <summary>Plays a rewarded ad: it starts on the next frame and closes, watched to the end, on the one after.</summary>
    public static void ShowRewardedVideo(string placement, bool play)
    {
        AdsShown.Add("rewarded:" + placement);
        rewarded.Remove(placement);
        Later(() =>
        {
            rewardedStarted?.Invoke(placement, 0);
            Later(() => { rewarded.Add(placement); rewardedClosed?.Invoke(placement, 0); });
        });
    }
    /// <summary>Whether the last rewarded ad at this placement was watched to the end.</summary>
    public static bool IsRewardedVideoCompleted(string placement) => rewarded.Contains(placement);

    // ---------- store ----------
    /// <summary>SKUs the player's store account owns: a paid purchase adds its SKU; a test may add one.</summary>
    public static readonly HashSet<string> OwnedSkus = new HashSet<string>();
    /// <summary>SKUs asked for, in order.</summary>
    public static readonly List<string> PurchasesAsked = new List<string>();

    /// <summary>
    /// Asks the store for a SKU. It answers on the next frame through the IAP object's
    /// HandleNativeCallback("12110##@##code##@##sku"): code 0 (paid) when a test set PurchasesPaid,
    /// otherwise 100 (cancelled, unpaid).
    /// </summary>
    public static void Purchase(string sku)
    {
        PurchasesAsked.Add(sku);
        if (PurchasesPaid) OwnedSkus.Add(sku);
        Later(() => StoreAnswer("12110##@##" + (PurchasesPaid ? 0 : 100) + "##@##" + sku));
    }
    /// <summary>Restores the owned SKUs: next frame, one "12900##@##0##@##sku" answer for each.</summary>
    public static void RestorePurchases()
    {
        var owned = new List<string>(OwnedSkus);
        Later(() => owned.ForEach(sku => StoreAnswer("12900##@##0##@##" + sku)));
    }
    static void StoreAnswer(string message) => GameObject.Find("__IAP_MANAGER__")?.SendMessage("HandleNativeCallback", message);
}
