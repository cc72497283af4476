/*
 * Manages the game's UI windows as one persistent instance. Windows load from Resources by id
 * under m_RootWindow, are named after the id and are kept in windowsTotal in opening order, the
 * last entry counting as the top window. Each scene load closes windows and opens the scene's
 * starting window, except HouseScene, which runs a one-shot callback stored by ShowPreloading. It
 * also sequences the GDPR consent pages with the cross-promo ads and reports retention events once
 * Facebook is initialized.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    private static UIManager instance;
    public Canvas m_Canvas;
    public Camera m_Camera;
    public RectTransform m_CanvasRect;
    public RectTransform m_RootWindow;
    public RectTransform m_RootOther;
    public RectTransform m_CrossPromoView;
    public RectTransform m_CrossPromoView_Garveren;
    public GameObject Root_FPS;
    public GameObject Root_XHead;

    [Header("Properties")]
    public UGUIEvent m_EventTrigger;
    /// <summary>
    /// Open windows in opening order; UIWindowBase.Close takes entries out through RemoveWindow,
    /// and lookups and top-window checks depend on this order.
    /// </summary>
    private List<UIWindowBase> windowsTotal = new List<UIWindowBase>();

    public const int IPHONEX_OFFSET = -107;
    
    public static UIManager GetInstance()
    {
        return instance;
    }

    private bool isTablet = false;

    public bool IsLargeScreen()
    {
        return isTablet;
    }

    private void Awake()
    {
        // A second instance destroys itself and returns before subscribing to sceneLoaded, so only
        // the first instance handles scene loads.
        if (GetInstance() != null)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        SceneManager.sceneLoaded += OnSceneWasLoaded;

        instance = this;

        var height = Screen.height;
        var width = Screen.width;

        // The pixel diagonal divided by dpi gives inches: 1536x2048 at 264 dpi is 2560 px, about
        // 9.7 in, a large screen; 1080x1920 at 420 dpi is about 5.2 in, not. If Screen.dpi reports
        // 0, the quotient is infinite and the screen counts as large.
        if (Mathf.Sqrt(width * width + height * height) / Screen.dpi >= 7f)
            isTablet = true;
        else
            isTablet = false;
        
        // When FileUtils.IsValid() is true both roots are trimmed 107 units from the top edge;
        // otherwise they fill the canvas.
        m_RootWindow.offsetMax = FileUtils.IsValid() ? new Vector2(0, IPHONEX_OFFSET) : Vector2.zero;
        m_RootOther.offsetMax = m_RootWindow.offsetMax;

        Root_FPS.SetActive(GameSetting.TestFps());
    }

    private void SafeAreaUIHandler(Rect safeArea)
    {
        // Turns the pixel safe area into normalized anchors. For example, a rect at (0,102) sized
        // 1125x2202 on a 1125x2436 screen gives anchorMin (0, 0.042) and anchorMax (1, 0.946).
        var screenToSafeAreaRatioA = safeArea.position;
        var screenToSafeAreaRatioB = safeArea.position + safeArea.size;
        
        screenToSafeAreaRatioA.x /= Screen.width;
        screenToSafeAreaRatioA.y /= Screen.height;
        
        screenToSafeAreaRatioB.x /= Screen.width;
        screenToSafeAreaRatioB.y /= Screen.height;

        //应用
        m_RootWindow.anchorMin = screenToSafeAreaRatioA;
        m_RootWindow.anchorMax = screenToSafeAreaRatioB;

        Debug.LogFormat(
            "===New safe area applied to {0}: x={1}, y={2}, w={3}, h={4} on full extents w={5}, h={6}",
            name, safeArea.x, safeArea.y, safeArea.width, safeArea.height, Screen.width, Screen.height);
    }

    private void Start()
    {
        RestartRefresh();
    }

    private void OnSceneWasLoaded(Scene scene, LoadSceneMode mode)
    {
        // Assets left over from the previous scene are released before the new scene's windows
        // load.
        Resources.UnloadUnusedAssets();
        
        EventTracker.PlayBackground("Common:BG");
        
        var loadScene = SceneManager.GetActiveScene();
        switch (loadScene.name)
        {
            case "ApplicationScene":
                CloseAllWindows();
                OpenWindow<UILaunchLoading>(UiWindowId.LaunchLoading, null);
                break;
            case "HouseScene":
                // HouseScene keeps the open windows; the stored callback runs once and is cleared,
                // so a later HouseScene load without ShowPreloading does nothing here.
                if (a_sceneLoad == null) 
                    break;
                a_sceneLoad();
                a_sceneLoad = null;
                break;
            default:
                // Every other scene name falls here and gets the gameplay window.
                CloseAllWindows();
                OpenWindow<UIGamePlay>(UiWindowId.GamePlay, null);
                break;
        }

        EmptyHook();
        
        Debug.Log("========UI OnScene Loaded");
    }

    public static void ShowRoomWindow()
    {
        // Does nothing before the manager exists. After closing the windows, camera states not
        // listed below return without opening a window.
        if (GetInstance() == null)
            return;
        GetInstance().CloseAllWindows();
        switch (RoomSceneManager.GetState())
        {
            default:
                return;
            case RoomSceneManager.CameraState.None:
                GetInstance().OpenWindow<UIMainMenu>(UiWindowId.MainMenu);
                return;
            case RoomSceneManager.CameraState.Normal:
                GetInstance().OpenWindow<UIRoom>(UiWindowId.Room);
                return;
            case RoomSceneManager.CameraState.Money:
                GetInstance().OpenWindow<UIRoomMoney>(UiWindowId.RoomMoney);
                return;
            case RoomSceneManager.CameraState.Visitor:
                GetInstance().OpenWindow<UIRoomVisitor>(UiWindowId.RoomVisitor);
                return;
        }
    }

    private Action a_sceneLoad;

    public void ShowPreloading(Action _call = null)
    {
        // Replaces any callback stored earlier; it runs on the next HouseScene load.
        a_sceneLoad = _call;
        OpenWindow<UIPreloading>(UiWindowId.Preloading,
            uiPreloading => uiPreloading.SetHouseSceneHandler());
    }

    public void OpenWindow<T>(UiWindowId type, Action<T> onFinish = null) where T : UIWindowBase
    {
        // Instantiate runs the window's Awake before the Add below, so its sorting order is
        // computed from the windows already open. The name set next is what FindWindow and
        // IsTopWindow match against. The cast passed to onFinish throws if the prefab's component
        // is not a T.
        var window = Instantiate(Resources.Load<UIWindowBase>("UI/" + type), m_RootWindow);
        window.name = type.ToString();
        window.transform.localPosition = Vector3.zero;
        window.transform.SetAsLastSibling();
        windowsTotal.Add(window);
        onFinish?.Invoke((T) window);
    }

    public void RemoveWindow(UIWindowBase window)
    {
        windowsTotal.Remove(window);
    }

    public T FindWindow<T>(UiWindowId name) where T : UIWindowBase
    {
        // Matches by object name, so among duplicates the earliest opened is returned; the cast
        // throws if that window is not a T.
        UIWindowBase window = windowsTotal.Find(x => x.gameObject.name == name.ToString());
        return window != null ? (T) window : null;
    }

    public int GetTopSortingOrder(bool includeStatic = false)
    {
        // With includeStatic the maximum over all windows is returned, starting from 0 so negative
        // orders yield 0. Without it the result is the order of the most recently opened
        // non-static window, not the maximum: orders 50, 60 and static 200 give 60, or 200 with
        // includeStatic.
        if (windowsTotal.Count > 0)
        {
            if (includeStatic)
            {
                int highestOrder = 0;
                for (var index = windowsTotal.Count - 1; index >= 0; index--)
                {
                    if(windowsTotal[index].GetSortingOrder() > highestOrder)
                        highestOrder = windowsTotal[index].GetSortingOrder();
                }

                return highestOrder;
            }
            else
            {
                for (var index = windowsTotal.Count - 1; index >= 0; index--)
                {
                    if (!windowsTotal[index].IsStaticDepth())
                        return windowsTotal[index].GetSortingOrder();
                }

                return 0;
            }
        }

        return 0;
    }

    public bool IsTopWindow(UiWindowId topWindow)
    {
        if (windowsTotal.Count <= 0)
            return false;
        
        // The top window's object name is parsed back into the enum; Enum.Parse throws if the name
        // is not a UiWindowId member.
        UiWindowId _type = (UiWindowId) Enum.Parse(typeof(UiWindowId), windowsTotal[windowsTotal.Count - 1].gameObject.name);

        return _type == topWindow;
    }

    public void CloseAllWindows()
    {
        // The list is copied because Close calls RemoveWindow during the loop. The GDPR tips
        // window and windows marked only-self-close are left open.
        var windows = windowsTotal.ToArray();
        for (var i = 0; i < windows.Length; i++)
        {
            if (windows[i].gameObject.name == UiWindowId.GDPRTips.ToString()
                || windows[i].IsOnlySelfClose())
                continue;
            windows[i].Close();
            windowsTotal.Remove(windows[i]);
        }
    }

    public void LogWindowCount()
    {
        Debug.Log("---> Log Win Count: " + windowsTotal.Count);
    }
    
    public void SetAllWindowsActive(bool active)
    {
        // Only CanvasGroup alpha changes; the windows stay in the list.
        windowsTotal.ForEach(x => x.SetCanvasAlpha(active));
    }

    public void CloseWindow<T>(UiWindowId windowName) where T : UIWindowBase
    {
        var window = FindWindow<T>(windowName);
        if (window != null)
            window.SendMessage("Close");
    }

    public void ShowFloatingTips(string message)
    {
        OpenWindow<UIFloatingTips>(UiWindowId.FloatingTips, uiFloatingTips => uiFloatingTips.ShowTip(message));
    }

    public static PlayerInfoItem CreatePlayerInfoItem(Transform target)
    {
        return Instantiate(Resources.Load<PlayerInfoItem>("UI/Unit/PlayerInfo"), target);
    }

    /// <summary>
    /// Waits for ApplicationScene.IsReady(), then routes through the consent page when an EU user has
    /// not verified, or when ads or analytics consent is missing. Otherwise the callback runs
    /// directly.
    /// </summary>
    public IEnumerator WaitThenProceed(Action _callback)
    {
        yield return new WaitUntil(() => ApplicationScene.IsReady());

        // Shows the consent flow from page 0 and hands the callback to the GDPR window, which runs
        // it when that window closes.
        if (SaveData.IsGdprEuUser() && !SaveData.IsGdprVerified()
            || (!SaveData.IsGdprAdsAllowed() || !SaveData.IsGdprAnalyticsAllowed()))
            ShowGdprPage(0, _callback);
        else
            _callback?.Invoke();
    }

    public void OnPageButtonClick(int page)
    {
        EventTracker.PlayOneShot("Common:button");
        Haptics.Vibrate(1);
        ShowGdprPage(page, null);
    }

    public bool TryShowGdprTips()
    {
        // The tips window opens only when neither it nor the gameplay window is open, the user is
        // in the EU and a consent is missing; the return value says whether it opened.
        if (FindWindow<UIGDPRTips>(UiWindowId.GDPRTips) == null &&
            FindWindow<UIGamePlay>(UiWindowId.GamePlay) == null &&
            SaveData.IsGdprEuUser())
            if (!SaveData.IsGdprAdsAllowed() || !SaveData.IsGdprAnalyticsAllowed())
            {
                OpenWindow<UIGDPRTips>(UiWindowId.GDPRTips);
                return true;
            }

        return false;
    }

    private Coroutine _CoDelayLoginTrack;

    public void RestartRefresh()
    {
        // Stopping the pending coroutine first means a restart cannot report retention events
        // twice for one wait.
        if (_CoDelayLoginTrack != null)StopCoroutine(_CoDelayLoginTrack);
        _CoDelayLoginTrack = StartCoroutine(DelayLoginTrack());
    }
    
    private IEnumerator DelayLoginTrack()
    {
        Debug.Log("===Wait FB Init");
        yield return new WaitUntil(() => FB.IsInitialized);
        Debug.Log("===Finish FB Init Track Login");
        SaveData.ReportRetentionEvents();
    }
    
    public void ShowGdprPage(int page, Action callBack = null)
    {
        // Cross-promo ads are hidden and the tips window closed before the consent window opens,
        // so they are not shown together.
        InitAds();
        CloseWindow<UIGDPRTips>(UiWindowId.GDPRTips);
        
        OpenWindow<UIGDPR>(UiWindowId.GDPR, gdpr =>
        {
            gdpr.OnCloseOpen = () =>
            {
                callBack?.Invoke();
                // OnCloseOpen fires after Close has removed the GDPR window from the list, so
                // IsTopWindow can see the main menu and ShowAdsUnlessGdpr finds no GDPR window.
                if (FindWindow<UIMainMenu>(UiWindowId.MainMenu) != null &&
                    IsTopWindow(UiWindowId.MainMenu))
                    ShowAdsUnlessGdpr(AdsManager.AdCloseReason.Main);
                TryShowGdprTips();
            };
            gdpr.OpenAt(page);
        });
    }

    public static void ShowAdsUnlessGdpr(AdsManager.AdCloseReason adType = AdsManager.AdCloseReason.Main)
    {
        // Uses GetInstance without a null check, so it needs the manager to exist; while a GDPR
        // window is open, no ad is shown.
        if(GetInstance().FindWindow<UIGDPR>(UiWindowId.GDPR) != null) 
            return;
        AdsManager.ShowCrossPromo(adType);
    }
    
    public static void InitAds()
    {
        AdsManager.HideCrossPromo();
    }
    
    public static void EmptyHook()
    {
    }

    public static void ShareGame()
    {
        // The share icon is written as a PNG to persistent storage on the first share and reused
        // afterwards; the loaded texture is unloaded once written.
        var path = Application.persistentDataPath + "/_ShareIcon.png";
        if (!System.IO.File.Exists(path))
        {
            var texture = Resources.Load<Texture2D>("ShareIcon");
            System.IO.File.WriteAllBytes(path, texture.EncodeToPNG());
            Resources.UnloadAsset(texture);
        }

        // Localized text "1005" is formatted with 0 as its first argument.
        NCUtils.ShareAppLink(string.Format(LocalizationSetting.GetInstance().GetText("1005"), 0),
            "market://details?id=com.example.girlgenius2.int", path);
    }
}
