/*
 * Sends analytics events to the Facebook SDK, but only when the build type is APP_STORE or
 * GOOGLE_PLAY; on any other build every public method does nothing. Start asks for SDK
 * initialization once per process and activates the app when initialization finishes. The level
 * and rewarded-video helpers build string-valued parameter dictionaries and pass them to
 * LogEventWithParams. That method adds the config version and drops the event if the SDK is not
 * yet initialized. Purchases skip that path and call FB.LogPurchase directly.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

public class FacebookEventHelper : MonoBehaviour {
    /// <summary>
    /// Static, so it is shared by all instances; once FB.Init has been requested, Start on any
    /// later instance returns without initializing or activating.
    /// </summary>
    private static bool isEnable;

    void Start () {
        if (IsStorePlatform()) {
            if (isEnable) {
                return;
            }

            // If the SDK was already initialized elsewhere, the flag stays false, so every later
            // Start calls ActivateApp again.
            if (FB.IsInitialized) {
                FB.ActivateApp();
            }
            else {
                // Activation waits for OnInitComplete because the SDK cannot activate until
                // initialization finishes.
                FB.Init (OnInitComplete);
                isEnable = true;
            }
        }
    }

    public static bool IsStorePlatform() {
        // Any other build type, including null, returns false.
        return FileUtils.GetBuildType () == "APP_STORE"
        || FileUtils.GetBuildType () == "GOOGLE_PLAY";
    }

    /// <summary>
    /// Does nothing while initialization is still pending, since FB.IsInitialized is still false.
    /// </summary>
    public static void ActivateAppIfInitialized() {
        if (!IsStorePlatform ()) {
            return;
        }

        if (FB.IsInitialized) {
            FB.ActivateApp ();
        }
    }

    private void OnInitComplete()
    {
        if (FB.IsInitialized)
        {
            Debug.Log("Success to Initialize the Facebook SDK");
            FB.ActivateApp ();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    public static void LogEvent(string _event) {
        // The new dictionary gives LogEventWithParams a collection to add confversion to.
        LogEventWithParams (_event, new Dictionary<string, object>());
    }

    /// <summary>
    /// _params must be non-null and writable, because it is changed in place.
    /// </summary>
    public static void LogEventWithParams(string _event, Dictionary<string, object> _params) {
        if (IsStorePlatform ()) {
            // Events logged before initialization completes are discarded, not queued.
            if (!FB.IsInitialized) {
                Debug.Log ("Facebook SDK Has Not Initialize!");
                return;
            }

            // Dictionary.Add throws ArgumentException if the caller already supplied a
            // "confversion" key.
            _params.Add("confversion", RenveVanHelper.GetConfigVersion());
            // The null argument means no numeric value is attached to the event.
            FB.LogAppEvent(_event, null, _params);
        }
    }

    /// <summary>
    /// A negative rank, the default, leaves rank out: LogLevelStarted(3) sends level "3" plus
    /// confversion, and LogLevelStarted(3, 0) also sends rank "0".
    /// </summary>
    public static void LogLevelStarted(int level, int rank = -1) {
        if (IsStorePlatform ()) {
            Dictionary<string, object> _params = new Dictionary<string, object> ();
            _params.Add ("level", level.ToString ());
            if (rank >= 0) {
                _params.Add ("rank", rank.ToString ());
            }
            LogEventWithParams ("level_started", _params);
        }
    }

    /// <summary>
    /// Same parameters as LogLevelStarted; only the event name differs.
    /// </summary>
    public static void LogLevelRestarted(int level, int rank = -1) {
        if (IsStorePlatform ()) {
            Dictionary<string, object> _params = new Dictionary<string, object> ();
            _params.Add ("level", level.ToString ());
            if (rank >= 0) {
                _params.Add ("rank", rank.ToString ());
            }
            LogEventWithParams ("level_restarted", _params);
        }
    }

    /// <summary>
    /// Same parameters as LogLevelStarted, under the event name level_complete.
    /// </summary>
    public static void LogLevelComplete(int level, int rank = -1) {
        if (IsStorePlatform ()) {
            Dictionary<string, object> _params = new Dictionary<string, object> ();
            _params.Add ("level", level.ToString ());
            if (rank >= 0) {
                _params.Add ("rank", rank.ToString ());
            }
            LogEventWithParams ("level_complete", _params);
        }
    }

    /// <summary>
    /// Same parameters as LogLevelStarted, under the event name level_failed.
    /// </summary>
    public static void LogLevelFailed(int level, int rank = -1) {
        if (IsStorePlatform ()) {
            Dictionary<string, object> _params = new Dictionary<string, object> ();
            _params.Add ("level", level.ToString ());
            if (rank >= 0) {
                _params.Add ("rank", rank.ToString ());
            }
            LogEventWithParams ("level_failed", _params);
        }
    }

    public static void LogAllLevelsCompleted() {
        if (IsStorePlatform ()) {
            LogEvent ("completed_all_levels");
        }
    }

    /// <summary>
    /// placement is stored as given and level as a string; the three rv_ methods below use the same
    /// layout.
    /// </summary>
    public static void LogRewardedVideoStart(string placement, int level) {
        if (IsStorePlatform ()) {
            Dictionary<string, object> _params = new Dictionary<string, object> ();
            _params.Add ("placement", placement);
            _params.Add ("level", level.ToString ());
            LogEventWithParams ("rv_start", _params);
        }
    }

    public static void LogRewardedVideoEnd(string placement, int level) {
        if (IsStorePlatform ()) {
            Dictionary<string, object> _params = new Dictionary<string, object> ();
            _params.Add ("placement", placement);
            _params.Add ("level", level.ToString ());
            LogEventWithParams ("rv_end", _params);
        }
    }

    public static void LogRewardedVideoRewardReceived(string placement, int level) {
        if (IsStorePlatform ()) {
            Dictionary<string, object> _params = new Dictionary<string, object> ();
            _params.Add ("placement", placement);
            _params.Add ("level", level.ToString ());
            LogEventWithParams ("rv_reward_received", _params);
        }
    }

    public static void LogRewardedVideoClick(string placement, int level) {
        if (IsStorePlatform ()) {
            Dictionary<string, object> _params = new Dictionary<string, object> ();
            _params.Add ("placement", placement);
            _params.Add ("level", level.ToString ());
            LogEventWithParams ("rv_click", _params);
        }
    }

    /// <summary>
    /// Has no initialization check and no confversion parameter, unlike the other events;
    /// currencyType is sent as fb_content_type.
    /// </summary>
    public static void LogPurchase(float amount, string currency, string productId, string currencyType) {
        if (IsStorePlatform ()) {
            Dictionary<string, object> _params = new Dictionary<string, object> ();
            _params.Add ("fb_content_id", productId);
            _params.Add ("fb_content_type", currencyType);
            FB.LogPurchase (amount, currency, _params);
        }
    }
}
