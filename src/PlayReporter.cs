/*
 * Sends gameplay, ad, resource and withdrawal events to a native Android helper class. Each event
 * is passed to a static Java method as a hand-built JSON string. A shared timer is started by
 * ReportStartPlay and read by ReportEndPlay, so the reported duration counts from the most recent
 * start. Every value, including numbers, is written as a JSON string, and enum values are written
 * by name.
 */
using UnityEngine;

public partial class PlayReporter
{
    /// <summary>
    /// Shared by all play sessions; calling ReportStartPlay again restarts it.
    /// </summary>
    private static PlaySessionTimer timer = new PlaySessionTimer();

    ///<summary>
    /// The unique identifier for each start game event, so the game end could use it
    ///</summary>
    public static void ReportStartPlay(int id)
    {
        timer.Start();

        string eventJson = "{";
        // For id 7 this produces {"name":"7"}, with the number quoted.
        eventJson += "\"name\":\"" + id + "\"";
        eventJson += "}";
        new AndroidJavaClass("com.torvilor.modu.ModuHelper").CallStatic("reportStartPlay", new object[] { eventJson });
    }

    public static void ReportEndPlay(int id, PlayResult result)
    {
        string eventJson = "{";
        eventJson += "\"name\":\"" + id + "\",";
        eventJson += "\"result\":\"" + result + "\",";
        // Seconds since the last ReportStartPlay, truncated to an int, e.g. 12.8 seconds is sent
        // as "12".
        eventJson += "\"timeS\":\"" + (int)(timer.GetElapsedSeconds()) + "\"";
        eventJson += "}";
        new AndroidJavaClass("com.torvilor.modu.ModuHelper").CallStatic("reportEndPlay", new object[] { eventJson });
    }
    ///<summary>
    /// Report game match has finished.
    ///</summary>
    public static void ReportGameMatchEvent()
    {
        // This event is the only one here sent with no payload.
        new AndroidJavaClass("com.torvilor.modu.ModuHelper").CallStatic("wGameMatchEvent");
    }
    public static void ReportAdSceneShow(string scene)
    {
        string eventJson = "{";
        eventJson += "\"scene\":\"" + scene + "\"";
        eventJson += "}";
        new AndroidJavaClass("com.torvilor.modu.ModuHelper").CallStatic("reportAdSceneShow", new object[] { eventJson });
    }
    public static void ReportAdRewardShow(string scene)
    {
        string eventJson = "{";
        eventJson += "\"scene\":\"" + scene + "\"";
        eventJson += "}";
        new AndroidJavaClass("com.torvilor.modu.ModuHelper").CallStatic("reportAdRewardShow", new object[] { eventJson });
    }

    public static void ReportResourceRequired(ResourceType type, float value, ResourceSource source)
    {
        string eventJson = "{";
        eventJson += "\"resourceType\":\"" + type + "\",";
        eventJson += "\"value\":\"" + value + "\",";
        eventJson += "\"source\":\"" + source + "\"";
        eventJson += "}";
        new AndroidJavaClass("com.torvilor.modu.ModuHelper").CallStatic("reportResourceRequired", new object[] { eventJson });
    }

    public static void ReportResourceUsed(ResourceType type, float value)
    {
        string eventJson = "{";
        eventJson += "\"resourceType\":\"" + type + "\",";
        eventJson += "\"value\":\"" + value + "\"";
        eventJson += "}";
        new AndroidJavaClass("com.torvilor.modu.ModuHelper").CallStatic("reportResourceUsed", new object[] { eventJson });
    }

    public static void ReportWithdraw(string taskId, float value)
    {
        string eventJson = "{";
        eventJson += "\"taskId\":\"" + taskId + "\",";
        eventJson += "\"value\":\"" + value + "\"";
        eventJson += "}";
        new AndroidJavaClass("com.torvilor.modu.ModuHelper").CallStatic("reportWithDraw", new object[] { eventJson });
    }

    /// <summary>
    /// Sent by name, e.g. success is sent as "success" rather than 1.
    /// </summary>
    public enum PlayResult
    {
        uncompleted = 0,
        success = 1,
        fail = 2
    }

    public enum ResourceType
    {
        coin = 0,
        cash = 1,
        coupon = 2
    }

    public enum ResourceSource
    {
    }
}
