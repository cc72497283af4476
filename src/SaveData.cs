/*
 * Persists player progress, settings and counters in PlayerPrefs through static getters and
 * setters, each of which saves at once. Several counters also report milestone events through
 * FacebookEventHelper, and each milestone has its own PlayerPrefs flag so it fires once per
 * install. Coin and diamond changes are broadcast through static actions, and privacy choices feed
 * the Adjust SDK and FileUtils. AB-test state lives only in static fields filled by InitAbTest or
 * ApplyAbMode, while the install version and the on/off switch are stored in PlayerPrefs.
 */
using System;
using com.adjust.sdk;
using UnityEngine;

//玩家数据
public class SaveData
{
    //key
    private const string DataVersionKey = "DataVersion";
    /// <summary>
    /// Each key string is the stored PlayerPrefs name; changing one leaves the old value behind,
    /// and reads fall back to their default.
    /// </summary>
    private const string NewGuideKey = "NewGuide";
    private const string FirstLoginDateKey = "FirstLoginDate";
    private const string ScoreKey = "Score";
    private const string VibrateKey = "Vibrate";//是否振
    private const string LoginDaysKey = "LoginDays";
    private const string LoginDateKey = "LoginDate";
    private const string PlayerNameKey = "PlayerName";
    private const string CoinKey = "Coin";
    private const string DiamondKey = "Diamond";
    private const string NoAdsKey = "NoAds";//是否去广告
    private const string BuyBundleKey = "BuyBundle";
    private const string TotalPlayTimesKey = "TotalPlayTimes";
    private const string ClearCountKey = "通关次数";
    private const string LaunchTimesKey = "LaunchTimes";
    private const string LoginAwardGetKey = "LoginAwardGET";
    private const string LoginAwardIndexKey = "LoginAwardIndex";
    private const string LevelIndexKey = "LevelIndex";
    private const string LevelDataKey = "LevelData";
    private const string LevelLastPlayKey = "LevelLastPlay";

    private const string KeysOwnedKey = "OwnKey";
    private const string TurntablePlayedKey = "TurntablePlayed";

    private const string WatchVideoTimesKey = "WatchVideoTimes";
    private const string ClickVideoTimesKey = "ClickVideoTimes";
    private const string WatchInterTimesKey = "WatchInterTimes";
    private const string BackgroundPlayKey = "MT_BackgroundPlay";

    /// <summary>
    /// 玩家数据发生改变时 int:数值(金币/钻石/能力次数)，Vector3:UI坐标原点(图标坐标)
    /// </summary>
    public static Action<int, Vector3?> OnCoinChanged;
    /// <summary>
    /// 玩家钻石发生改变时 int:数值(金币/钻石/能力次数)，Vector3:UI坐标原点(图标坐标)
    /// </summary>
    public static Action<int, Vector3?> OnDiamondChanged;
    /// <summary>
    /// int:数值，Vector3:UI坐标原点(图标坐标)
    /// </summary>
    public static Action<int, Vector3> OnRewardAtPosition;

    private const string GdprEuUserKey = "GDPR_EUUser";
    private const string GdprVerifyKey = "GDPR_Verify";
    private const string GdprAnalyticsKey = "GDPR_ANALYTICS";
    private const string GdprAdsKey = "GDPR_ADS";
    /// <summary>
    /// 设置用户是否为欧盟用户
    /// </summary>
    public static void SetGdprEuUser(int eu)
    {
        // Stores the raw int; IsGdprEuUser treats only 1 as EU, so any other value reads as
        // non-EU.
        PlayerPrefs.SetInt(GdprEuUserKey, eu);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 用户是否为欧盟用户
    /// </summary>
    public static bool IsGdprEuUser()
    {
        return PlayerPrefs.GetInt(GdprEuUserKey, 0) == 1;
    }

    /// <summary>
    /// 设置GDPR-是否设置年龄
    /// </summary>
    public static void SetGdprVerify(bool verify)
    {
        PlayerPrefs.SetInt(GdprVerifyKey, verify ? 1 : 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 获取GDPR-是否设置年龄
    /// </summary>
    public static bool IsGdprVerified()
    {
        return PlayerPrefs.GetInt(GdprVerifyKey, 0) == 1;
    }

    /// <summary>
    /// 设置GDPR-分析服务
    /// </summary>
    public static void SetGdprAnalytics(bool on)
    {
        PlayerPrefs.SetInt(GdprAnalyticsKey, on ? 1 : 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 获取GDPR-分析服务开关
    /// </summary>
    public static bool IsGdprAnalyticsAllowed()
    {
        // Defaults to 1, so analytics counts as allowed until SetGdprAnalytics(false) is called;
        // IsGdprAdsAllowed uses the same default.
        return PlayerPrefs.GetInt(GdprAnalyticsKey, 1) == 1;
    }

    /// <summary>
    /// 设置GDPR-广告服务开关
    /// </summary>
    public static void SetGdprAds(bool on)
    {
        PlayerPrefs.SetInt(GdprAdsKey, on ? 1 : 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 获取GDPR-广告服务开关
    /// </summary>
    public static bool IsGdprAdsAllowed()
    {
        return PlayerPrefs.GetInt(GdprAdsKey, 1) == 1;
    }

    /// <summary>
    /// 用户是否为欧盟用户，同意才显示设置
    /// </summary>
    public static void ApplyPrivacySettings()
    {
        // Non-EU users skip both steps, so their consent settings have no effect here.
        if (!IsGdprEuUser())
            return;

        if (!IsGdprAnalyticsAllowed())
        {
            // Only turns the Adjust SDK off; nothing in this method turns it back on when
            // analytics is later allowed.
            Adjust.setEnabled(false);
        }
        // Runs for every EU user and passes the current ads flag, whether true or false.
        FileUtils.UpdateConsent(IsGdprAdsAllowed());
    }

    /// <summary>
    /// 更新留存事件
    /// </summary>
    public static void ReportRetentionEvents()
    {
        // UpdateLoginDate writes the date as year-month-day with no zero padding; a missing key
        // falls back to 1970-1-1, which gives a day count that matches none of the checks below.
        string[] datestr = PlayerPrefs.GetString(FirstLoginDateKey, "1970-1-1").Split('-');
        DateTime started_date = new DateTime(int.Parse(datestr[0]), int.Parse(datestr[1]), int.Parse(datestr[2]));
        // The start is midnight of the first login day, so a call at any hour three calendar days
        // later gives Days = 3.
        TimeSpan elapsed = DateTime.Now - started_date;
        int days = elapsed.Days;
        Debug.Log("===AF==="+started_date+"==="+elapsed.Days);
        // Exact equality means the event fires only if a call happens on that very day; the flag
        // key then stops repeats on that day.
        if (days == 3 && PlayerPrefs.GetInt("d3_retained", 0) == 0)
        {
            PlayerPrefs.SetInt("d3_retained", 1);
            PlayerPrefs.Save();
            FacebookEventHelper.LogEvent("d3_retained");
        }
        if (days == 7 && PlayerPrefs.GetInt("d7_retained", 0) == 0)
        {
            PlayerPrefs.SetInt("d7_retained", 1);
            PlayerPrefs.Save();
            FacebookEventHelper.LogEvent("d7_retained");
        }
        if (days == 14 && PlayerPrefs.GetInt("d14_retained", 0) == 0)
        {
            PlayerPrefs.SetInt("d14_retained", 1);
            PlayerPrefs.Save();
            FacebookEventHelper.LogEvent("d14_retained");
        }
    }

    public static void ReportInterstitialWatch()
    {
        // Each call adds one and saves before the checks, so the tenth call fires watch_inter_10
        // and the twenty-fifth fires watch_inter_25, each only once because of its flag key.
        int watch = PlayerPrefs.GetInt(WatchInterTimesKey, 0)+1;
        PlayerPrefs.SetInt(WatchInterTimesKey, watch);
        PlayerPrefs.Save();
        if (watch >= 10 && PlayerPrefs.GetInt("watch_inter_10", 0) == 0)
        {
            PlayerPrefs.SetInt("watch_inter_10", 1);
            PlayerPrefs.Save();
            FacebookEventHelper.LogEvent("watch_inter_10");
        }
        if (watch >= 25 && PlayerPrefs.GetInt("watch_inter_25", 0) == 0)
        {
            PlayerPrefs.SetInt("watch_inter_25", 1);
            PlayerPrefs.Save();
            FacebookEventHelper.LogEvent("watch_inter_25");
        }
    }

    public static void ReportRewardedWatch()
    {
        int watch = PlayerPrefs.GetInt(WatchVideoTimesKey, 0)+1;
        PlayerPrefs.SetInt(WatchVideoTimesKey, watch);
        PlayerPrefs.Save();
        if (watch >= 5 && PlayerPrefs.GetInt("watch_rewarded_5", 0) == 0)
        {
            PlayerPrefs.SetInt("watch_rewarded_5", 1);
            PlayerPrefs.Save();
            FacebookEventHelper.LogEvent("watch_rewarded_5");
        }
        if (watch >= 15 && PlayerPrefs.GetInt("watch_rewarded_15", 0) == 0)
        {
            PlayerPrefs.SetInt("watch_rewarded_15", 1);
            PlayerPrefs.Save();
            FacebookEventHelper.LogEvent("watch_rewarded_15");
        }
    }

    public static void ReportRewardClick()
    {
        // Clicks are counted under their own key, apart from the completed watches that
        // ReportRewardedWatch counts, and use the same thresholds of 5 and 15.
        int click = PlayerPrefs.GetInt(ClickVideoTimesKey, 0)+1;
        PlayerPrefs.SetInt(ClickVideoTimesKey, click);
        PlayerPrefs.Save();
        if (click >= 5 && PlayerPrefs.GetInt("click_reward_5", 0) == 0)
        {
            PlayerPrefs.SetInt("click_reward_5", 1);
            PlayerPrefs.Save();
            FacebookEventHelper.LogEvent("click_reward_5");
        }
        if (click >= 15 && PlayerPrefs.GetInt("click_reward_15", 0) == 0)
        {
            PlayerPrefs.SetInt("click_reward_15", 1);
            PlayerPrefs.Save();
            FacebookEventHelper.LogEvent("click_reward_15");
        }
    }

    //达到关
    public static void ReportLevelAchievements()
    {
        // The level index is zero-based, so reached is the number of levels reached. Index 9 gives
        // reached = 10 and fires level_achieved_10.
        int reached = GetLevelIndex() + 1;
        // The thresholds use >=, so one jump can fire several events: an index moving from 5 to 24
        // gives reached = 25 and fires both level_achieved_10 and level_achieved_20 in one call.
        if (reached >= 10 && PlayerPrefs.GetInt("level_achieved_10", 0) == 0)
        {
            PlayerPrefs.SetInt("level_achieved_10", 1);
            PlayerPrefs.Save();
            FacebookEventHelper.LogEvent("level_achieved_10");
        }
        if (reached >= 20 && PlayerPrefs.GetInt("level_achieved_20", 0) == 0)
        {
            PlayerPrefs.SetInt("level_achieved_20", 1);
            PlayerPrefs.Save();
            FacebookEventHelper.LogEvent("level_achieved_20");
        }
        if (reached >= 50 && PlayerPrefs.GetInt("level_achieved_50", 0) == 0)
        {
            PlayerPrefs.SetInt("level_achieved_50", 1);
            PlayerPrefs.Save();
            FacebookEventHelper.LogEvent("level_achieved_50");
        }
        if (reached >= 100 && PlayerPrefs.GetInt("level_achieved_100", 0) == 0)
        {
            PlayerPrefs.SetInt("level_achieved_100", 1);
            PlayerPrefs.Save();
            FacebookEventHelper.LogEvent("level_achieved_100");
        }
        // This compares against the total number of configured levels, so only passing the last
        // level (the index set to the level count) fires completed_all_levels.
        if (reached > LevelSetting.GetLevelSettingInstance().GetLevelList().Count && PlayerPrefs.GetInt("completed_all_levels", 0) == 0)
        {
            PlayerPrefs.SetInt("completed_all_levels", 1);
            PlayerPrefs.Save();
            FacebookEventHelper.LogEvent("completed_all_levels");
        }
    }
    
    /// <summary>
    /// 设置玩家名称
    /// </summary>
    public static void SetPlayerName(string name)
    {
        PlayerPrefs.SetString(PlayerNameKey, name);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 获取玩家名称
    /// </summary>
    public static string GetPlayerName()
    {
        // A stored name wins; the default is used only when none was saved, and it is the Chinese
        // word for player when the configured language is Chinese or ChineseSimplified, otherwise
        // Player.
        return PlayerPrefs.GetString(PlayerNameKey, TORVILOR.IScriptableObjectReader<GameSettingAsset, TORVILOR.SettingAsset>.ScriptableObject.Language == SystemLanguage.Chinese ||
                                         TORVILOR.IScriptableObjectReader<GameSettingAsset, TORVILOR.SettingAsset>.ScriptableObject.Language == SystemLanguage.ChineseSimplified
            ? "玩家"
            : "Player");
    }
    
    /// <summary>
    /// 设置数据版本
    /// </summary>
    public static void SetDataVersion(int? version=null)
    {
        // With no argument the version steps up by one, so a stored 3 becomes 4; ?? binds looser
        // than +, so a value that is passed in is stored as given.
        PlayerPrefs.SetInt(DataVersionKey, version ?? GetDataVersion()+1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 获取数据版本 default 0
    /// </summary>
    public static int GetDataVersion()
    {
        return PlayerPrefs.GetInt(DataVersionKey, 0);
    }

    /// <summary>
    /// 设置金币
    /// </summary>
    /// <param name="count">金币数量</param>
    /// <param name="pos">sc坐标原点</param>
    /// <param name="add">是否累加，默认true</param>
    public static void AddCoin(int count, Vector3? pos,bool add=true)
    {
        // With add true, count is added to the stored total, so a negative count spends: 50 with
        // count -20 stores 30. With add false the count replaces the total. No bound is applied,
        // and listeners get the new total, 30, not the change of -20.
        var val = add ? GetCoin() + count : count;
        PlayerPrefs.SetInt(CoinKey, val);
        PlayerPrefs.Save();
        OnCoinChanged?.Invoke(val, pos);
    }

    /// <summary>
    /// 获取金币
    /// </summary>
    public static int GetCoin()
    {
        return PlayerPrefs.GetInt(CoinKey, 0);
    }

    /// <summary>
    /// 设置钻石
    /// </summary>
    /// <param name="count">钻石数量</param>
    /// <param name="pos">sc坐标原点</param>
    /// <param name="add">是否累加，默认true</param>
    public static void AddDiamond(int count, Vector3? pos,bool add=true)
    {
        // Same rules as AddCoin, but stored under the diamond key and announced through
        // OnDiamondChanged.
        var val =add? GetDiamond() + count:count;
        PlayerPrefs.SetInt(DiamondKey, val);
        PlayerPrefs.Save();
        OnDiamondChanged?.Invoke(val, pos);
    }

    /// <summary>
    /// 获取钻石
    /// </summary>
    public static int GetDiamond()
    {
        return PlayerPrefs.GetInt(DiamondKey, 0);
    }

    /// <summary>
    /// 设置去广告
    /// </summary>
    public static void SetNoAds(bool flag)
    {
        PlayerPrefs.SetInt(NoAdsKey, flag ? 1 : 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 是否去广告
    /// </summary>
    public static bool HasNoAds()
    {
        return PlayerPrefs.GetInt(NoAdsKey, 0) == 1;
    }

    /// <summary>
    /// 设置礼包购买进度
    /// </summary>
    public static void PurchaseBundle()
    {
        PlayerPrefs.SetInt(BuyBundleKey, 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 获取礼包购买进度
    /// </summary>
    public static bool HasBoughtBundle()
    {
        return PlayerPrefs.GetInt(BuyBundleKey, 0) == 1;
    }

    /// <summary>
    /// 是否振动
    /// </summary>
    public static bool IsVibrateOn()
    {
        return PlayerPrefs.GetInt(VibrateKey, 1) == 1;
    }

    /// <summary>
    /// 设置振动
    /// </summary>
    public static void SetVibrate(bool vib)
    {
        PlayerPrefs.SetInt(VibrateKey, vib ? 1 : 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 设置登录天数
    /// </summary>
    public static void UpdateLoginDate()
    {
        string today = $"{DateTime.Now.Year}-{DateTime.Now.Month}-{DateTime.Now.Day}";
        var lastLoginDate = GetLoginDate();

        // The first login date is written only on the first call ever, and ReportRetentionEvents
        // reads it later.
        if (!PlayerPrefs.HasKey(FirstLoginDateKey))
        {
            PlayerPrefs.SetString(FirstLoginDateKey, today);
            PlayerPrefs.Save();
        }
        //第二天以后
        if (DateTime.Now.Year > lastLoginDate.Year || DateTime.Now.Month > lastLoginDate.Month || DateTime.Now.Day > lastLoginDate.Day)
        {
            // Reached when the current year, month or day, each compared on its own, is larger
            // than in the last login; on the first run the 1970 default passes the year test, so
            // login days go from 0 to 1 and the award flag resets.
            SetLoginAwardGet(false);
            PlayerPrefs.SetInt(LoginDaysKey, GetLoginDays() + 1);
            PlayerPrefs.SetString(LoginDateKey, today);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// 获取上次登录日期
    /// </summary>
    public static DateTime GetLoginDate()
    {
        // The value must split on dashes into three numbers; anything else makes int.Parse or the
        // array index throw.
        string[] datestr = PlayerPrefs.GetString(LoginDateKey, "1970-1-1").Split('-');
        return new DateTime(int.Parse(datestr[0]), int.Parse(datestr[1]), int.Parse(datestr[2]));
    }

    /// <summary>
    /// 获取登录天数
    /// </summary>
    public static int GetLoginDays()
    {
        return PlayerPrefs.GetInt(LoginDaysKey, 0);
    }

    /// <summary>
    /// 设置游戏启动次数
    /// </summary>
    public static void IncrementLaunchTimes()
    {
        PlayerPrefs.SetInt(LaunchTimesKey, GetLaunchTimes() + 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 获取游戏启动次数
    /// </summary>
    public static int GetLaunchTimes()
    {
        return PlayerPrefs.GetInt(LaunchTimesKey, 0);
    }


    /// <summary>
    /// 设置登录奖励索引
    /// </summary>
    public static void IncrementLoginAwardIndex()
    {
        PlayerPrefs.SetInt(LoginAwardIndexKey, GetLoginAwardIndex() + 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 获取登录奖励索引
    /// </summary>
    public static int GetLoginAwardIndex()
    {
        return PlayerPrefs.GetInt(LoginAwardIndexKey, 0);
    }

    /// <summary>
    /// 设置登录奖励领取状态
    /// </summary>
    public static void SetLoginAwardGet(bool get)
    {
        PlayerPrefs.SetInt(LoginAwardGetKey, get ? 1 : 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 获取登录奖励领取状态
    /// </summary>
    public static bool IsLoginAwardGet()
    {
        // No default is given, so a missing key reads as 0 and the award counts as not yet taken.
        return PlayerPrefs.GetInt(LoginAwardGetKey) == 1;
    }


    /// <summary>
    /// 设置游戏次数
    /// </summary>
    public static void IncrementPlayTimes()
    {
        PlayerPrefs.SetInt(TotalPlayTimesKey, GetTotalPlayTimes() + 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 获取游戏次数
    /// </summary>
    public static int GetTotalPlayTimes()
    {
        return PlayerPrefs.GetInt(TotalPlayTimesKey, 0);
    }

    /// <summary>
    /// 记录通关次数
    /// </summary>
    public static void UpdateClearCount(bool isReset = false)
    {
        if (isReset)
        {
            PlayerPrefs.SetInt(ClearCountKey, 0);
        }
        else
        {
            // Counts up by one per call, and isReset puts it back to 0; GameManager.LoadLevel
            // reads this value when a level loads.
            PlayerPrefs.SetInt(ClearCountKey, GetClearCount() + 1);
        }

        PlayerPrefs.Save();
    }

    /// <summary>
    /// 记录通关次数
    /// </summary>
    public static int GetClearCount()
    {
        return PlayerPrefs.GetInt(ClearCountKey, 0);
    }



    /// <summary>
    /// 设置后台游玩次数
    /// </summary>
    public static void UpdateBackgroundPlay(bool isReset = false)
    {
        // Same reset-or-increment rule as UpdateClearCount, written as one expression.
        PlayerPrefs.SetInt(BackgroundPlayKey, isReset ? 0 : GetBackgroundPlayTimes() + 1);
        PlayerPrefs.Save();
    }

    public static int GetBackgroundPlayTimes()
    {
        return PlayerPrefs.GetInt(BackgroundPlayKey, 0);
    }

    /// <summary>
    /// 当前等级
    /// </summary>
    public static void SetLevelIndex(int index)
    {
        // The index only moves forward: a value equal to or below the stored one is ignored, so
        // progress can't be lowered here, and achievements are checked only when the index rises.
        if (index <= GetLevelIndex())
            return;
        PlayerPrefs.SetInt(LevelIndexKey, index);
        PlayerPrefs.Save();
        ReportLevelAchievements();
    }

    /// <summary>
    /// 当前等级
    /// </summary>
    public static int GetLevelIndex()
    {
        return PlayerPrefs.GetInt(LevelIndexKey, 0);
    }

    /// <summary>
    /// 当前玩家关卡数据
    /// </summary>
    public static void SetLevelData(string json)
    {
        PlayerPrefs.SetString(LevelDataKey, json);
        PlayerPrefs.Save();
    }


    /// <summary>
    /// 获取当前玩家关卡数据
    /// </summary>
    public static string GetLevelData()
    {
        // Returns an empty string when no level data has been saved, so callers must handle that
        // case before parsing.
        return PlayerPrefs.GetString(LevelDataKey, "");
    }
    /// <summary>
    /// 设置上次游玩关卡
    /// </summary>
    public static void SetLevelLastPlay(int index)
    {
        PlayerPrefs.SetInt(LevelLastPlayKey, index);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 获取上次游玩关卡
    /// </summary>
    public static int GetLevelLastPlay()
    {
        return PlayerPrefs.GetInt(LevelLastPlayKey, 0);
    }

    /// <summary>
    /// 设置拥有关卡key
    /// </summary>
    public static void SetKeysOwned(int count)
    {
        // Caps the stored count at 3, so 5 stores 3; values below zero are stored unchanged.
        if(count>3)
            count = 3;
        PlayerPrefs.SetInt(KeysOwnedKey, count);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 获取当前拥有关卡key
    /// </summary>
    public static int GetKeysOwned()
    {
        return PlayerPrefs.GetInt(KeysOwnedKey, 0);
    }
    
    /// <summary>
    /// 设置已经开启过转盘
    /// </summary>
    public static void SetTurntablePlayed(int played=1)
    {
        PlayerPrefs.SetInt(TurntablePlayedKey, played);
        PlayerPrefs.Save();
    }
    
    /// <summary>
    /// 获取已经开启过转盘
    /// </summary>
    public static bool IsTurntablePlayed()
    {
        // Only exactly 1 counts as played, so SetTurntablePlayed(2) reads back false and
        // SetTurntablePlayed(0) clears it.
        return PlayerPrefs.GetInt(TurntablePlayedKey, 0) == 1;
    }


    #region AB Test============
    /// <summary>
    /// Starts as Mode_Default (0) and keeps that value until InitAbTest or ApplyAbMode assigns one.
    /// </summary>
    private static AbTestMode currentAbMode;

    public static AbTestMode GetCurrentAbMode()
    {
        return currentAbMode;
    }

    private static int ABVersion;

    public enum AbTestMode
    {
        Mode_Default = 0,

        Mode_B =1,

        Mode_C = 2,

        Mode_D=3,

        /// <summary>
        /// 老玩家
        /// </summary>
        Mode_OldUser = 4,
    }

    /// <summary>
    /// 初始化AB测试版本
    /// </summary>
    /// <param name="mode"></param>
    public static void InitAbTest(AbTestMode? mode = null)
    {
        // Strips the dots and pads the result to four digits: 2.0.0 becomes 200 and then 2000, the
        // base to which each mode value is added.
        ABVersion = int.Parse("2.0.0".Replace(".", "").PadRight(4, '0'));
        if (mode != null)
            currentAbMode = mode.Value;
        else
        {
            if (IsAbTestOpen())
            {
                //初始安装版本与当前版本不同，或已安装过但未记录初始版本的，认为是老玩家
                if (GetAbInitVersion() != "2.0.0" ||
                    (PlayerPrefs.GetInt("_MT_INSTALL", 0) != 0 && !HasAbInitVersion()))
                {
                    // GetAbInitVersion falls back to 2.0.0, so a device with no stored record
                    // passes the first test; it is marked as an old user only when _MT_INSTALL is
                    // nonzero.
                    currentAbMode = AbTestMode.Mode_OldUser;
                }
                else
                {
                    var uid = FileUtils.GetAdid();
                    // Reads the last six characters as hex, so 00000a gives 10; Substring throws
                    // on ids shorter than six characters, and Convert throws on non-hex
                    // characters.
                    var uidLast6 = Convert.ToInt32(uid.Substring(uid.Length - 6, 6), 16);
                    // The enum has five values, so modulo is 4 and the remainder 0 to 3 picks one
                    // of the first four modes; 10 % 4 = 2 selects Mode_C.
                    var modulo = Enum.GetValues(typeof(AbTestMode)).Length - 1;
                    uidLast6 = modulo > 0 ? uidLast6 % modulo : 0;
                    Debug.Log("##########AB Test uid New User===========modulo="+modulo);
                    switch (uidLast6)
                    {
                        case (int)AbTestMode.Mode_Default:
                            currentAbMode = AbTestMode.Mode_Default;
                            break;
                        case (int)AbTestMode.Mode_B:
                            currentAbMode = AbTestMode.Mode_B;
                            break;
                        case (int)AbTestMode.Mode_C:
                            currentAbMode = AbTestMode.Mode_C;
                            break;
                        case (int)AbTestMode.Mode_D:
                            currentAbMode = AbTestMode.Mode_D;
                            break;
                        default:
                            currentAbMode = AbTestMode.Mode_OldUser;
                            break;
                    }
                }
            }
            else
            {
                currentAbMode = AbTestMode.Mode_Default;
            }
        }

        // The version string is the base plus the mode value, so 2000 + 2 gives 2002 for Mode_C.
        currVersion = (ABVersion + (int)currentAbMode).ToString();
        Debug.Log("##########AB Test version ========IsOpen: " + IsAbTestOpen()+"===Version: "+ currVersion);
    }

    /// <summary>
    /// 测试激活版本
    /// </summary>
    public static void ApplyAbMode(AbTestMode mode)
    {
        currentAbMode = mode;
        // If InitAbTest has not run, ABVersion is still 0, so Mode_OldUser yields 4 rather than
        // 2004.
        currVersion = (ABVersion + (int)currentAbMode).ToString();
    }

    /// <summary>
    /// 设置AB测试
    /// </summary>
    public static void SetAbTestOpen(bool open)
    {
        PlayerPrefs.SetInt("ABTest", open ? 1 : 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 是否开启AB测试默认关闭，方便QA测试关闭此功能
    /// </summary>
    public static bool IsAbTestOpen()
    {
        // Off unless SetAbTestOpen(true) has stored 1; while it is off, InitAbTest called without
        // an argument chooses Mode_Default.
        return PlayerPrefs.GetInt("ABTest", 0)==1;
    }

    //设置游戏第一次安装版本
    private const string abInitVersion = "ABInitVersion";
    //储存游戏第一次安装版本，仅仅储存一次
    public static void SetAbInitVersion()
    {
        // Writes on every call; keeping the first install version depends on callers checking
        // HasAbInitVersion first.
        PlayerPrefs.SetString(abInitVersion, "2.0.0");
        PlayerPrefs.Save();
    }

    //获取游戏第一次安装版本
    public static string GetAbInitVersion()
    {
        return PlayerPrefs.GetString(abInitVersion, "2.0.0");
    }

    //判断是否储存过版本
    public static bool HasAbInitVersion()
    {
        // Uses an empty default instead of 2.0.0, so it can tell a stored version from a missing
        // one.
        return PlayerPrefs.GetString(abInitVersion, "")!="";
    }

    public static string GetAbVersion()
    {
        // Null until InitAbTest or ApplyAbMode has run.
        return currVersion;
    }

    private static string currVersion;

    #endregion
}
