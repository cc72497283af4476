// Stand-in for the Facebook SDK (Facebook.Unity): Init calls back at once and sets IsInitialized;
// ActivateApp, LogAppEvent and LogPurchase are recorded in FB.Logged (activation as
// "fb_mobile_activate_app", purchases as "fb_mobile_purchase"), which Engine.Resetting clears.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public static class FB
    {
        public static readonly List<(string name, float? value, string currency, Dictionary<string, object> parameters)> Logged =
            new List<(string, float?, string, Dictionary<string, object>)>();

        static FB() { Engine.Resetting += Logged.Clear; }

        /// <summary>Like the SDK, stays initialized for the life of the process.</summary>
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() => Logged.Add(("fb_mobile_activate_app", null, null, null));

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
            => Logged.Add((logEvent, valueToSum, null, parameters));

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
            => Logged.Add(("fb_mobile_purchase", logPurchase, currency, parameters));
    }
}
