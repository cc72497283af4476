/*
 * Wraps the ad SDK behind FileUtils and EventTracker for interstitials, rewarded videos, a banner,
 * a native feed and a cross-promotion feed, and reports requests, displays, closes, failures and
 * clicks through RenveVanHelper.ReportAd. Initialize must run first because it registers the SDK
 * listeners that the private On… handlers answer. Each Show method stores its placement and the
 * caller's callbacks in static fields. The later SDK callback reports with that stored placement,
 * runs the stored callback once and then clears it. The playing flags and lastInterstitialTime are
 * shared between the request path and the callback path, and both feed kinds are drawn through
 * CrossPromoView.
 */
using System;
using UnityEngine;
using UnityEngine.Scripting;
using UnityEngine.UI;

public partial class AdsManager : MonoBehaviour
{
    /// <summary>
    /// 广告类型
    /// </summary>
    public enum AdType
    {
        /// <summary>
        /// Through ToString, the member names are the ad-type strings passed to
        /// RenveVanHelper.ReportAd and RenveVanHelper.GetAdLevel.
        /// </summary>
        interstitial = 0,                //插屏
        rewardedVideo = 1,               //视频
        banner = 2,                      //横幅
        native = 3,                      //信息流广告
        showCross = 4,                   //feedlist广告
    }


    //插屏广告投放位置
    public enum AdsShowMode
    {
        /// <summary>
        /// Cast to int, the chosen value is the placement id for every interstitial event of that
        /// request, including the Click that OnAdClicked reports.
        /// </summary>
        GameWin = 1,                    //关卡胜利，领取金币界面
        GameFail = 2,                   //关卡失败界面
        GamePlayReplay = 3,             //进入关卡界面点击返回 
        GameWinReplay = 4,              //关卡界面点击重玩--不生成插屏广告
         //旧有游戏
        GameWinMain = 5,                //胜利，回主界面
        GameWinContinue = 6,            //胜利，继续
        GameFailGiveUp = 7,             //失败，放弃
        GameFailMain = 8,               //失败，回主界面
         //新游戏
        GameWinNewSkinGiveUp = 9,        //关卡胜利，领取奖励界面玩到了新皮肤关卡点X号
        GameWinRoomRandomGiveUp = 10,     //关卡胜利，领取奖励界面奖励随机装扮
        GameWinRoomUpgradeGiveUp = 11,    //关卡胜利，领取奖励界面召唤师升级/奖励房间升级
        RoomVisitorClose = 12,           //关卡胜利，领取奖励界面点击访客
        RoomMoneyGiveUp = 13,            //关卡胜利，领取奖励界面获得房间外装饰
    }


    //埋点类型
    public enum AdEventType
    {
        /// <summary>
        /// Cast to int, this is the event argument of ReportAd. Play is sent when an ad appears and
        /// Finish on interstitial close or a completed reward. Fail covers offline, not ready,
        /// cooldown and cancel, and Click comes from OnAdClicked.
        /// </summary>
        Play = 1,
        Finish = 2,
        Fail = 3,
        Click = 4
    }

    //视频广告播放位置
    public enum AdPlacement
    {
        /// <summary>
        /// Numbers are reported as placement ids. Names go to the Facebook events and to
        /// FileUtils.ShowRewardedVideo.
        /// </summary>
        GamePlaySkip = 1,               //游戏界面，跳过
        GameOverSkip = 2,               //游戏界面，跳过
        GamePlayHint = 3,               //游戏界面，提示
        GameOverHint = 4,               //游戏结束界面，提示
        VideoGetSkin = 5,               //视频获得皮肤
        LevelGetSkin = 6,               //关卡通关获得皮肤
        ProgressGetSkin = 7,            //游戏进度获得皮肤
        GameOverMoreCoin = 8,           //看视频获得更多金币
        RoomRandom = 9,                 //奖励皮肤，随机皮肤
        RoomUpgrade = 10,                //奖励皮肤，房间升级
        RoomVisitorGameOver = 11,        //关卡胜利，领取奖励界面点击访客
        RoomMoney = 12,                  //关卡胜利，领取奖励界面金币界面
        RoomVideoGetItem = 13,           //看视频获得勋章
        RoomVisitorMain = 14,            //访客界面点视频按钮


        VideoGetPet = 15                // 视频获得宠物


    }
    //交叉推广位置
    public enum AdCloseReason
    {
        /// <summary>
        /// Reported as the cross-promotion placement id by ShowCrossPromo, and again by OnAdClicked
        /// when it receives action 4.
        /// </summary>
        Main = 1,               //首页广告
        Over = 2,               //结束广告
    }

    /// <summary>
    /// Set true by OnInterstitialShown and false by OnInterstitialDismissed, not at request time.
    /// While it or IsPlayingFreeRewardVideo is true, ShowInterstitial refuses new requests.
    /// </summary>
    public static bool IsPlayingInterstitial = false;       //是否正在播放插屏
    //插屏广告冷却时间
    private static int interstitialInterval = 15;                             //冷却时间秒
    /// <summary>
    /// Compared against SaveData.GetLevelIndex(). With 1, a player at level index 0 never gets an
    /// interstitial.
    /// </summary>
    private static int interstitialMinLevel = 1;                              //插屏广告出现关卡

    /// <summary>
    /// Kept between the request and the SDK callbacks, so the Play, Finish and Click events carry
    /// the placement of the request.
    /// </summary>
    private static AdsShowMode currentInterstitialMode;                              //当前插屏类型 用于埋点
    /// <summary>
    /// Stamped by Initialize, by MarkInterstitialShown and by both interstitial callbacks. The
    /// cooldown in ShowInterstitial counts from the latest stamp.
    /// </summary>
    private static DateTime lastInterstitialTime;
    private static Action onInterstitialClosed;                                            //关闭事件回调
    private static Action onInterstitialShown;

    //激励视频广告
    private static AdPlacement currentRewardedPlacement;                              //激励视频类型 用于埋点
    /// <summary>
    /// Stored by ShowRewardedVideo and consumed once by the started and closed callbacks. A new
    /// request overwrites them even when that request fails.
    /// </summary>
    private static Action onRewardedStarted;
    private static Action<bool> onRewardedClosed;


    /// <summary>
    /// True from OnRewardedVideoStarted to OnRewardedVideoClosed. ShowInterstitial checks it, so an
    /// interstitial cannot start over a rewarded video.
    /// </summary>
    public static bool IsPlayingFreeRewardVideo = false;

    //信息流
    private static NativePlacement currentNativePlacement;                            //信息流广告类型 用于埋点
    /// <summary>
    /// Tells OnCrossShown that a native feed is on screen and has to be hidden first.
    /// </summary>
    private static bool isNativeShowing = false;
    /// <summary>
    /// Set by ShowCrossPromo when the view is drawn, and cleared by HideCrossPromo and HideAllAds.
    /// </summary>
    public static bool b_CrossIsOpening = false;    //交叉推广是否可见

    //交叉推广广告
    private static AdCloseReason currentCrossPromoType;                            //交叉推广广告类型 用于埋点


    public const bool IsOpenCross = true;
    //信息流广告
    public const bool IsOpenNative = false;

    /// <summary>
    /// Stamping the interstitial time here makes the first interstitial wait a full cooldown. With
    /// the default 15 seconds, requests in the first 15 seconds after Initialize report Cooldown.
    /// Listeners are registered even for no-ads users; for them only FileUtils.StartAds is skipped.
    /// </summary>
    public static void Initialize()
    {
        lastInterstitialTime = DateTime.Now;
        isInitialized = true;

        // 绑定事件
        FileUtils.SetInterstitialShownListener( OnInterstitialShown );
        FileUtils.SetInterstitialDismissedListener( OnInterstitialDismissed );
        FileUtils.SetRewardedVideoStartedListener( OnRewardedVideoStarted );
        FileUtils.SetRewardedVideoClosedListener( OnRewardedVideoClosed );
        FileUtils.SetCrossShownListener( OnCrossShown );
        FileUtils.SetCrossDismissedListener( OnCrossDismissed );
        FileUtils.SetAdClickedListener( OnAdClicked );

        // 初始化
        if ( !EventTracker.HasNoAds() )
        {
            FileUtils.StartAds();
        }
    }


    //隐藏广告
    public static void HideAllAds()
    {
        //设置当前时间为第一次广告时间  开屏后15秒显示广告
        FileUtils.HideAllAds( true );

      
            // The banner is destroyed here rather than hidden through HideBanner.
            DestroyBanner();                                             // 销毁Banner

        // Only the cross-promotion view is hidden and b_CrossIsOpening cleared. A native feed
        // drawn by ShowNativeAd stays up until HideNativeAd.
        if ( CrossPromoView._instance != null )
        {
            b_CrossIsOpening = false;
            CrossPromoView._instance.HidePromoView( false );
        }
    }



    /// <summary>
    /// Each sceneLoaded event runs OnSceneLoadAds once and clears it. A handler set before a scene
    /// change therefore fires on the next load only.
    /// </summary>
    private void Awake()
    {
        //游戏进入 场景切换时执行
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += delegate ( UnityEngine.SceneManagement.Scene arg0, UnityEngine.SceneManagement.LoadSceneMode arg1 )
        {
            if ( OnSceneLoadAds != null )
            {
                OnSceneLoadAds();
                OnSceneLoadAds = null;
            }
        };
    }

    /// <summary>
    /// 场景加载完成回调--切换场景时禁止点击
    /// </summary>
    public static Action OnSceneLoadAds;




    /// <summary>
    ///  显示Banner广告（防误触广告）
    /// </summary>                      
    public static void ShowBanner()
    {
        // The banner is shown through EventTracker at the bottom position, while hiding and
        // destroying go to FileUtils directly.
        EventTracker.ShowBanner( EventTracker.BannerPosition.Bottom );

    }

    /// <summary>
    /// 隐藏Banner广告（防误触广告）
    /// </summary>
    public static void HideBanner()
    {
        FileUtils.HideBanner();
    }

    //销毁Banner
    public static void DestroyBanner()
    {
        FileUtils.DestroyBanner();
    }

    /// <summary>
    /// 设置插屏广告冷却时间
    /// </summary>
    /// <param name="time">秒</param>
    public static void SetInterstitialInterval( int time )
    {
        // There is no bounds check. With 0, any positive elapsed time passes the cooldown test,
        // and with a negative value the test always passes.
        interstitialInterval = time;
    }

    /// <summary>
    ///   显示插屏广告
    /// </summary>                 
    public static void ShowInterstitial( AdsShowMode type, Action onShown = null, Action onClosed = null )
    {
        // These first two gates return without calling onClosed. The busy, offline, not-ready and
        // cooldown paths below all call it at once.
        if ( EventTracker.HasNoAds() )
        {
            return;
        }

        if ( SaveData.GetLevelIndex() < interstitialMinLevel )
        {
            return;
        }
        //如果插屏或激励视频播放
        if ( IsPlayingInterstitial || IsPlayingFreeRewardVideo )
        {
            // An interstitial or rewarded video is already running, so the caller gets onClosed
            // at once.
            Debug.Log( "<color=red>播放插屏-插屏或视频正在播放</color>" );
            if ( onClosed != null )
            {
                onClosed();
            }
            return;
        }

        // Recorded before the network check so that the Fail reports below carry this placement.
        currentInterstitialMode = type;          //记录当前广告类型

        //埋点需要 
        RenveVanHelper.BeforeAdRequest();

        //判断网络是否可用 
        if ( Application.internetReachability == NetworkReachability.NotReachable )
        {
            Debug.Log( "网络不畅" );
            RenveVanHelper.ReportAd( AdsManager.AdType.interstitial.ToString(), (int)AdsManager.AdEventType.Fail, (int)currentInterstitialMode, RenveVanHelper.AdStatusReason.NetworkNotReachable );

            if ( onClosed != null )
            {
                onClosed();
            }

            return;
        }

        // Example: with the last stamp at 100 s and an interval of 15, a request at 110 s reports
        // Cooldown and one at 116 s goes on. If either GDPR consent flag is false, the cooldown is
        // skipped.
        if ( ( DateTime.Now - lastInterstitialTime ).TotalSeconds > interstitialInterval || !SaveData.IsGdprAdsAllowed() || !SaveData.IsGdprAnalyticsAllowed() )
        {

            // Only a ready ad replaces the stored callbacks. On every other path the caller's
            // onClosed runs at once and the stored callbacks are left as they were.
            if ( FileUtils.IsInterstitialReady() )
            {

                // onShown runs when the ad appears and onClosed runs when it closes.
                // Each runs at most once.
                onInterstitialShown = onShown;
                onInterstitialClosed = onClosed;//无视插屏弹出情况下的广告回调

                //这里做广告埋点   可以判断是否有广告 这个广告明确能弹出
                MarkInterstitialShown();
                // The time is stamped before the ad is asked to display, so a second request at
                // the same moment already meets the cooldown.
                EventTracker.ShowInterstitial();
                Debug.Log( "<color=red>播放插屏</color>" );
            }
            else
            {
                Debug.Log( "<color=red>广告未准备好</color>" );
                //上报数据
                RenveVanHelper.ReportAd( AdsManager.AdType.interstitial.ToString(), (int)AdsManager.AdEventType.Fail, (int)currentInterstitialMode, RenveVanHelper.AdStatusReason.NotReady );

                if ( onClosed != null )
                {
                    onClosed();
                }
            }
        }
        else
        {
            Debug.Log( "<color=red>播放插屏-广告太频繁</color>" );
            RenveVanHelper.ReportAd( AdsManager.AdType.interstitial.ToString(), (int)AdsManager.AdEventType.Fail, (int)currentInterstitialMode, RenveVanHelper.AdStatusReason.Cooldown );
            if ( onClosed != null )
            {
                onClosed();
            }
        }
    }


    /// <summary>
    /// 记录广告出现时间
    /// </summary>
    public static void MarkInterstitialShown()
    {
        // Public, so other code can restart the cooldown too. The interstitial callbacks call it
        // on display and on close.
        lastInterstitialTime = DateTime.Now;
    }

    /// <summary>
    /// Reports Play with the stored placement, runs the caller's onShown once, and restamps the
    /// time so the cooldown runs from the actual display.
    /// </summary>
    private static void OnInterstitialShown()
    {
        //上报广告埋点
        RenveVanHelper.ReportAd( AdsManager.AdType.interstitial.ToString(), (int)AdsManager.AdEventType.Play, (int)currentInterstitialMode, RenveVanHelper.AdStatusReason.None );

        if ( onInterstitialShown != null )
        {
            onInterstitialShown();
            onInterstitialShown = null;
        }
        MarkInterstitialShown();
        IsPlayingInterstitial = true;
    }


    /// <summary>
    /// Restamping on close makes the cooldown count from when the player closed the ad. Closed at
    /// 200 s with an interval of 15, the next one may show after 215 s.
    /// </summary>
    private static void OnInterstitialDismissed()
    {
        //上报
        RenveVanHelper.ReportAd( AdsManager.AdType.interstitial.ToString(), (int)AdsManager.AdEventType.Finish, (int)currentInterstitialMode, RenveVanHelper.AdStatusReason.None );

        if ( onInterstitialClosed != null )
        {
            onInterstitialClosed();
            onInterstitialClosed = null;
        }
        MarkInterstitialShown();
        // Cleared after onClosed runs. A request made inside that callback still meets this
        // flag and the fresh time stamp.
        IsPlayingInterstitial = false;

    }

    /// <summary>
    ///  播放激励视频广告（免费广告）
    /// </summary>
    /// <param name="type">激励视频播放位置--上报埋点</param>
    /// <param name="onStarted">观看视频完整回调</param>
    /// <param name="onClosed">未观看视频回调</param> 
    /// <returns></returns>
    public static bool ShowRewardedVideo( AdPlacement type, Action onStarted = null, Action<bool> onClosed = null )
    {
        // The placement and both callbacks are stored before any check. On the offline and
        // not-ready paths neither callback is called, so the caller learns of the failure only
        // from the false result and the floating tip.
        currentRewardedPlacement = type;
        onRewardedStarted = onStarted;
        onRewardedClosed = onClosed;

        //埋点需要 
        RenveVanHelper.BeforeAdRequest();

        //判断网络是否可用 
        if ( Application.internetReachability == NetworkReachability.NotReachable )
        {
            //提示
            UIManager.GetInstance().ShowFloatingTips( LocalizationSetting.GetInstance().GetText( "1030" ) );
            //上报广告数据
            RenveVanHelper.ReportAd( AdsManager.AdType.rewardedVideo.ToString(), (int)AdsManager.AdEventType.Fail, (int)currentRewardedPlacement, RenveVanHelper.AdStatusReason.NetworkNotReachable );
        }
        //播放
        else if ( FileUtils.IsRewardedVideoReady( false, "" ) )
        {
            // True means playback was requested. onStarted runs later, from
            // OnRewardedVideoStarted, when playback begins and not on completion.
            FileUtils.ShowRewardedVideo( type.ToString(), true );
            return true;
        }
        else
        {
            //提示
            UIManager.GetInstance().ShowFloatingTips( LocalizationSetting.GetInstance().GetText( "1032" ) );
            //上报广告数据
            RenveVanHelper.ReportAd( AdsManager.AdType.rewardedVideo.ToString(), (int)AdsManager.AdEventType.Fail, (int)currentRewardedPlacement, RenveVanHelper.AdStatusReason.NotReady );

        }
        return false;

    }

    //视频开始播放
    private static void OnRewardedVideoStarted( string placement, int feedEcpm )
    {
        // Set before reporting, so ShowInterstitial is blocked for the whole playback.
        IsPlayingFreeRewardVideo = true;
        Debug.Log( string.Format( "<color=red>{0}</color>", "开始播放激励视频" ) );

        //上报广告埋点--播放广告
        RenveVanHelper.ReportAd( AdsManager.AdType.rewardedVideo.ToString(), (int)AdsManager.AdEventType.Play, (int)currentRewardedPlacement, RenveVanHelper.AdStatusReason.None );

        //facebook 埋点
        FacebookEventHelper.LogRewardedVideoStart( currentRewardedPlacement.ToString(), RenveVanHelper.GetAdLevel( AdsManager.AdType.rewardedVideo.ToString() ) );

        if ( onRewardedStarted != null )
        {
            onRewardedStarted();
            onRewardedStarted = null;
        }
    }

    //视频播放关闭回调
    private static void OnRewardedVideoClosed( string adPlacement, int feedEcpm )
    {
        // Cleared before reporting and before onClosed runs, so code inside onClosed may request
        // another ad.
        IsPlayingFreeRewardVideo = false;
        //观看是否完整结束 取得广告结果
        bool playResult = FileUtils.IsRewardedVideoCompleted( adPlacement );

        // playResult picks Finish or UserCancel and is passed on to onClosed.
        if ( playResult )
        {
            //观看视频完成--上报--完成
            RenveVanHelper.ReportAd( AdsManager.AdType.rewardedVideo.ToString(), (int)AdsManager.AdEventType.Finish, (int)currentRewardedPlacement, RenveVanHelper.AdStatusReason.None );
            //埋点--SDK--完成
            FacebookEventHelper.LogRewardedVideoRewardReceived( currentRewardedPlacement.ToString(), RenveVanHelper.GetAdLevel( AdsManager.AdType.rewardedVideo.ToString() ) );
        }
        else
        {
            //观看视频完成--上报--失败
            RenveVanHelper.ReportAd( AdsManager.AdType.rewardedVideo.ToString(), (int)AdsManager.AdEventType.Fail, (int)currentRewardedPlacement, RenveVanHelper.AdStatusReason.UserCancel );
        }
        //包括未完成
        FacebookEventHelper.LogRewardedVideoEnd( currentRewardedPlacement.ToString(), RenveVanHelper.GetAdLevel( AdsManager.AdType.rewardedVideo.ToString() ) );

        // Receives playResult: true after a completed view, false after a cancel. The field is
        // then cleared, so a repeated close event does not call it again.
        if ( onRewardedClosed != null )
        {
            onRewardedClosed( playResult );
            onRewardedClosed = null;
        }

        Debug.Log( string.Format( "<color=red>{0}</color>", "激励视频播放完毕" ) );
    }

    /// <summary>
    /// 显示信息流广告（免费获得皮肤）
    /// </summary>    
    /// <param name="type">广告类型--埋点</param>
    /// <param name="rectTransform">大小</param>
    /// <param name="top">上</param>
    /// <param name="bottom">下</param>
    /// <param name="adLogoRect">广告logo位置</param>
    /// <param name="color">广告icon颜色</param>
    public static void ShowNativeAd( NativePlacement type, RectTransform rectTransform, Transform top, Transform bottom, Transform adLogoRect, string color = "FFFFFF" )
    {
        // No-ads users and offline devices return early. When CrossPromoView._instance is null,
        // nothing is shown and nothing is reported.
        if ( EventTracker.HasNoAds() )
        {
            return;
        }
        //判断网络是否可用 
        if ( Application.internetReachability == NetworkReachability.NotReachable )
        {
            RenveVanHelper.ReportAd( AdsManager.AdType.native.ToString(), (int)AdsManager.AdEventType.Fail, (int)type, RenveVanHelper.AdStatusReason.NetworkNotReachable );
            return;
        }

        //获取布局信息
        if ( CrossPromoView._instance != null )
        {
            //可以显示当前信息流
            if ( CrossPromoView._instance.IsPromoReady() )
            {
                // x turns the anchored x, measured from the Canvas centre, into a fraction of
                // Canvas width from the left edge. With width 1080 and anchored x -270 this is
                // (540 - 270) / 1080 = 0.25. y is the anchored y divided by Canvas height, with no
                // centre offset.
                Debug.Log( "Native will show" );
                //获取父节点Canvas--计算anchor
                RectTransform parentRt = GameObject.Find( "Canvas" ).GetComponent<RectTransform>();

                //x规则：变换当前x坐标到父节点左下角为原点
                float x = ( parentRt.sizeDelta.x / 2 + rectTransform.anchoredPosition3D.x ) / parentRt.sizeDelta.x;

                //y规则：当前y坐标
                float y = rectTransform.anchoredPosition3D.y / parentRt.sizeDelta.y;

                //宽高计算
                Camera camera = GameObject.Find( "UICamera" ).GetComponent<Camera>();

                // Width and height are screen pixels from the UICamera. Width is the horizontal
                // distance from the top marker to the bottom marker; height is the vertical
                // distance from the top marker to the logo marker.
                Vector2 topPos = camera.WorldToScreenPoint( top.position ); //屏幕坐标
                Vector2 bottomPos = camera.WorldToScreenPoint( bottom.position ); //屏幕坐标

                Vector2 logoPos = camera.WorldToScreenPoint( adLogoRect.position );

                float width = bottomPos.x - topPos.x;
                float height = System.Math.Abs( logoPos.y - topPos.y );
                // Stored so that a later click with action 6 reports this placement.
                currentNativePlacement = type;

                //上报--开启
                RenveVanHelper.ReportAd( AdsManager.AdType.native.ToString(), (int)AdsManager.AdEventType.Play, (int)currentNativePlacement, RenveVanHelper.AdStatusReason.None );

                // Drawn as a feed list with rotation 0 and the given colour. CrossPromoView
                // converts x and y into the top-left pixel corner.
                CrossPromoView._instance.ShowPromoView( x, y, width, height, 0, true, color );
                isNativeShowing = true;
                return;
            }
            //上报--未开启
            RenveVanHelper.ReportAd( AdsManager.AdType.native.ToString(), (int)AdsManager.AdEventType.Fail, (int)type, RenveVanHelper.AdStatusReason.NotReady );
            Debug.Log( "Native is not ready" );
        }
    }

    /// <summary>
    /// 隐藏信息流广告
    /// </summary>
    public static void HideNativeAd()
    {
        // Hides the feed-list view and clears isNativeShowing; the cross-promotion view is left as
        // it is.
        if ( CrossPromoView._instance != null )
        {
            Debug.Log( "hide Native" );
            isNativeShowing = false;
            CrossPromoView._instance.HidePromoView( true );
        }
    }

    //交叉推广打开回调
    private static void OnCrossShown()
    {
        // A cross promotion that opens closes any native feed first, so the two are never on
        // screen together.
        if ( isNativeShowing )
        {
            HideNativeAd();
        }
    }
    //交叉推广关闭回调
    private static void OnCrossDismissed()
    {
    }

    //展示交叉推广信息流
    public static void ShowCrossPromo( AdCloseReason type )
    {
        // Same gates as ShowNativeAd, but this path also needs UIManager, whose m_CrossPromoView
        // rect supplies position, size and rotation.
        if ( EventTracker.HasNoAds() )
        {
            return;
        }
        //判断网络是否可用 
        if ( Application.internetReachability == NetworkReachability.NotReachable )
        {
            RenveVanHelper.ReportAd( AdsManager.AdType.showCross.ToString(), (int)AdsManager.AdEventType.Fail, (int)type, RenveVanHelper.AdStatusReason.NetworkNotReachable );
            return;
        }

        //获取布局信息
        if ( CrossPromoView._instance != null && UIManager.GetInstance() != null )
        {
            //可以显示当前交叉推广信息流
            if ( CrossPromoView._instance.IsPromoReady() )
            {
                Debug.Log( "Cross will show" );

                //布局计算--转换坐标并获取大小
                float width = UIManager.GetInstance().m_CrossPromoView.sizeDelta.x * UIManager.GetInstance().m_Canvas.scaleFactor;
                float height = UIManager.GetInstance().m_CrossPromoView.sizeDelta.y * UIManager.GetInstance().m_Canvas.scaleFactor;

                // The view's world position becomes a viewport point, with x and y from 0 to 1 and
                // the origin at the bottom left.
                Vector3 viewportPos = UIManager.GetInstance().m_Camera.WorldToViewportPoint( UIManager.GetInstance().m_CrossPromoView.position );


                currentCrossPromoType = type;
                //上报--显示
                RenveVanHelper.ReportAd( AdsManager.AdType.showCross.ToString(), (int)AdsManager.AdEventType.Play, (int)currentCrossPromoType, RenveVanHelper.AdStatusReason.None );

                // Drawn on the non-feed path, with the rect's z rotation negated.
                CrossPromoView._instance.ShowPromoView( viewportPos.x, viewportPos.y, width, height, -UIManager.GetInstance().m_CrossPromoView.localEulerAngles.z, false );
                b_CrossIsOpening = true;
                return;
            }
            //上报不可播控
            RenveVanHelper.ReportAd( AdsManager.AdType.showCross.ToString(), (int)AdsManager.AdEventType.Fail, (int)type, RenveVanHelper.AdStatusReason.NotReady );

            Debug.Log( "Cross is not ready" );
        }
    }

    /// <summary>
    /// 隐藏交叉推广信息流广告
    /// </summary>
    public static void HideCrossPromo()
    {
        if ( CrossPromoView._instance != null )
        {
            Debug.Log( "hide Cross" );
            b_CrossIsOpening = false;
            CrossPromoView._instance.HidePromoView( false );
        }
    }


    /// <summary>
    /// 点击回调
    /// </summary>
    /// <param name="type">广告类型</param>
    private static void OnAdClicked( int type )
    {
        Debug.Log( "Click Ad call back, action = " + type );
        // Action codes: 1 banner, 2 interstitial, 3 rewarded video, 4 cross promotion, 6 native
        // feed; any other code is only logged. The banner click is reported with placement 1, and
        // the others with the placement stored by their last request.
        if ( type == 1 )
        {
            Debug.Log( string.Format( "<color=red>{0}</color>", "Banner" ) );
            //上报广告数据
            RenveVanHelper.ReportAd( AdsManager.AdType.banner.ToString(), (int)AdsManager.AdEventType.Click, 1, RenveVanHelper.AdStatusReason.None );
        }
        else if ( type == 2 )
        {
            Debug.Log( string.Format( "<color=red>{0}</color>", "点击插屏" ) );
            //上报广告数据
            RenveVanHelper.ReportAd( AdsManager.AdType.interstitial.ToString(), (int)AdsManager.AdEventType.Click, (int)currentInterstitialMode, RenveVanHelper.AdStatusReason.None );
        }
        else if ( type == 3 )
        {
            Debug.Log( string.Format( "<color=red>{0}</color>", "点击激励" ) );
            RenveVanHelper.ReportAd( AdsManager.AdType.rewardedVideo.ToString(), (int)AdsManager.AdEventType.Click, (int)currentRewardedPlacement, RenveVanHelper.AdStatusReason.None );
            //埋点--SDK--点击 facebook--埋点
            FacebookEventHelper.LogRewardedVideoClick( currentRewardedPlacement.ToString(), RenveVanHelper.GetAdLevel( AdsManager.AdType.rewardedVideo.ToString() ) );

        }
        else if ( type == 4 )
        {
            Debug.Log( string.Format( "<color=red>{0}</color>", "点击交叉推广" ) );
            RenveVanHelper.ReportAd( AdsManager.AdType.showCross.ToString(), (int)AdsManager.AdEventType.Click, (int)currentCrossPromoType, RenveVanHelper.AdStatusReason.None );

        }
        else if ( type == 6 )
        {
            Debug.Log( string.Format( "<color=red>{0}</color>", "点击信息流广告" ) );
            RenveVanHelper.ReportAd( AdsManager.AdType.native.ToString(), (int)AdsManager.AdEventType.Click, (int)currentNativePlacement, RenveVanHelper.AdStatusReason.None );
        }

    }
}
