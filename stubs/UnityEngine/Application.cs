// Stand-in for the Unity engine's Debug, Application, Screen, SystemInfo and PlayerPrefs. They hold
// values the host may set; PlayerPrefs is kept in memory and written as JSON under
// persistentDataPath by Save(), and read back at Engine.Reset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public enum LogType { Error, Warning = 2, Log, Exception }
    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { Chinese = 6, English = 10, ChineseSimplified = 40, ChineseTraditional = 41 }

    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    sealed class Logger : ILogger
    {
        public bool logEnabled { get; set; } = true;
    }

    public static class Debug
    {
        public static ILogger unityLogger { get; } = new Logger();
        /// <summary>Where enabled logs are printed (the console by default; null prints nothing).</summary>
        public static TextWriter Output = Console.Out;

        internal static void Emit(LogType type, object message, string stack = "")
        {
            var text = message?.ToString() ?? "Null";
            if (unityLogger.logEnabled && Output != null) Output.WriteLine(type == LogType.Log ? text : $"[{type}] {text}");
            // Listeners get every log even when unityLogger.logEnabled is false. Unity's logger
            // drops a disabled log before its handler runs, so logMessageReceived never hears it
            // there.
            Application.RaiseLog(text, stack, type);
        }
        public static void Log(object message) => Emit(LogType.Log, message);
        public static void LogFormat(string format, params object[] args) => Emit(LogType.Log, string.Format(format, args));
        public static void LogWarning(object message) => Emit(LogType.Warning, message);
        public static void LogError(object message) => Emit(LogType.Error, message);
        public static void LogException(Exception e) => Emit(LogType.Exception, e.GetType().Name + ": " + e.Message, e.StackTrace ?? "");
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        public static event Action quitting;

        /// <summary>
        /// Defaults to a folder named save under the working directory and moves only through
        /// Engine.Reset. Unity fixes this path for each platform.
        /// </summary>
        public static string persistentDataPath { get; private set; } = Path.GetFullPath("save");
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static string temporaryCachePath => Path.Combine(persistentDataPath, "cache");
        /// <summary>
        /// These are fixed values: the stub reports Android, playing and version 1.0.0 in every
        /// case, where Unity reports the running player.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isPlaying => true;
        public static string version => "1.0.0";
        /// <summary>Set by the host or a test; the game only reads it.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        /// <summary>What the game asked for: URLs opened, and whether it quit.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool QuitRequested { get; private set; }

        /// <summary>
        /// Only records the URL. Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => OpenedUrls.Add(url);
        /// <summary>
        /// Sets a flag and raises quitting, but the process keeps running. Unity's player shuts
        /// down after quitting.
        /// </summary>
        public static void Quit() { QuitRequested = true; quitting?.Invoke(); }

        internal static void RaiseLog(string text, string stack, LogType type)
        {
            logMessageReceived?.Invoke(text, stack, type);
            logMessageReceivedThreaded?.Invoke(text, stack, type);
        }

        internal static void Reset(string path)
        {
            if (path != null) persistentDataPath = Path.GetFullPath(path);
            Directory.CreateDirectory(persistentDataPath);
            logMessageReceived = null; logMessageReceivedThreaded = null; quitting = null;
            OpenedUrls.Clear(); QuitRequested = false;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            systemLanguage = SystemLanguage.English;
            Debug.unityLogger.logEnabled = true;
        }
    }



    public static class Screen
    {
        /// <summary>
        /// Settable here, where Unity's Screen.width and Screen.height are read-only reports of the
        /// display.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static float dpi { get; set; } = 440;
    }


    public static class SystemInfo
    {
        public static string deviceModel => "StandIn Phone";
        public static string deviceUniqueIdentifier => "0123456789abcdef";
        public static string operatingSystem => "Android OS 13 / API-33";
        public static bool supportsImageEffects => true;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> data = new Dictionary<string, object>();
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        internal static void Load()
        {
            data = new Dictionary<string, object>();
            if (!File.Exists(FilePath)) return;
            foreach (var p in JObject.Parse(File.ReadAllText(FilePath)).Properties())
                data[p.Name] = p.Value.Type == JTokenType.Integer ? (object)(int)p.Value
                    : p.Value.Type == JTokenType.Float ? (object)(float)p.Value : (string)p.Value;
        }

        /// <summary>
        /// The file is written only here. Unity also saves PlayerPrefs on its own when the
        /// application quits, which Quit in this stub does not do.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            var jo = new JObject();
            foreach (var kv in data)
                jo[kv.Key] = kv.Value is float f ? new JValue((double)f) : JToken.FromObject(kv.Value);
            File.WriteAllText(FilePath, jo.ToString(Formatting.Indented, new Newtonsoft.Json.Converters.StringEnumConverter()) );
        }

        public static bool HasKey(string key) => data.ContainsKey(key);
        public static void DeleteAll() => data.Clear();
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue) => data.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => data[key] = value;
        public static void SetFloat(string key, float value) => data[key] = value;
        public static void SetString(string key, string value) => data[key] = value ?? "";
    }
}
