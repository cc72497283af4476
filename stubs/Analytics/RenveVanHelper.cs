// Stand-in for the game's analytics facade (RenveVanHelper), under the names the game calls:
// every event is recorded in Events (cleared when the engine resets); GameOverShowed() turns true
// once Launch() ran; GetAdLevel() answers the current level, read from PlayerPrefs "LevelIndex".
using System;
using System.Collections.Generic;
using UnityEngine;

public static class RenveVanHelper
{
    public enum StartType { None, MainStart, FailAutoReplay, FailClickReplay, FailSkip, GameOverHintReplay, GamePlayReplay, GamePlaySkip, WinReplay, WinContinue, RoomNextLevel }
    public enum FailReason { Win, Fail, GamePlaySkip, GamePlayReplay }
    public enum AdStatusReason { None, NetworkNotReachable, NotReady, Cooldown, UserCancel }

    public sealed class Event
    {
        public string Name;
        public object[] Args;
        public override string ToString() => Name + "(" + string.Join(",", Args) + ")";
    }

    public static readonly List<Event> Events = new List<Event>();
    static bool launched;

    static RenveVanHelper() { Engine.Resetting += () => { Events.Clear(); launched = false; }; }

    static void Record(string name, params object[] args) => Events.Add(new Event { Name = name, Args = args ?? new object[0] });

    // ---------- start ----------
    public static void Init(string appId, string appKey) => Record("init", appId);
    public static void Launch() { launched = true; Record("launch"); }
    public static bool GameOverShowed() => launched;

    // ---------- events ----------
    public static void Log(string name, params object[] args) => Record(name, args);
    public static void LogEvent(string name, params object[] args) => Record(name, args);
    public static void LogAppsFlyer(string name, params object[] args) => Record(name, args);
    public static void SendSignalQuite(string name, params object[] args) => Record(name, args);
    public static void trackEvent(string name, params object[] args) => Record(name, args);

    // ---------- level flow ----------
    public static void GameLevelStart(StartType type) => Record("level_start", type);
    public static void GameOverShow(FailReason? reason = null) => Record("game_over", reason);
    /// <summary>The result screen closed.</summary>
    public static void GameOverClose() => Record("game_over_close");

    // ---------- ads ----------
    /// <summary>Before an ad is requested.</summary>
    public static void BeforeAdRequest() { }
    public static void ReportAd(string adType, int code, int placement, AdStatusReason reason) => Record("ad", adType, code, placement, reason);
    public static int GetAdLevel(string adType) => PlayerPrefs.GetInt("LevelIndex", 0);

    // ---------- purchases ----------
    public static void ReportIAPDotEventCustom(string name, int step, object reason, int source) => Record(name, step, reason, source);
    public static void ReportPurchase(string price, string currency, string productId, string sku) => Record("purchase", price, currency, productId, sku);

    // ---------- misc ----------
    /// <summary>The remote config version the analytics reports: the "confversion" remote value.</summary>
    public static string GetConfigVersion() => PlayerPrefs.GetString("rmtcfg_confversion", "");
    public static long GetUTCTimestamp(DateTime time) => new DateTimeOffset(time).ToUnixTimeSeconds();
}
