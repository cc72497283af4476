// Stand-in for the Adjust SDK (com.adjust.sdk, com.adjust.sdk.purchase): AdjustConfig, AdjustLogLevel,
// AdjustEvent and Adjust under the SDK's names; the purchase SDK under the obfuscated names the game
// calls: fk = purchase config (dhn = log level), AdjustPurchase.dhf = init. What was started and tracked is
// recorded for tests; an event reaches Adjust.Tracked only once Adjust is started and enabled.
// The environment and purchase log-level enums are the game's own, so they are taken as System.Enum.
using System;
using System.Collections.Generic;
using UnityEngine;
#pragma warning disable CS8981 // the SDK's obfuscated lower-case type names

namespace com.adjust.sdk
{
    public enum AdjustLogLevel { Info = 3, Suppress = 7 }

    public class AdjustConfig
    {
        public readonly string appToken;
        public readonly Enum environment;
        public readonly bool allowSuppressLogLevel;
        public AdjustLogLevel logLevel = AdjustLogLevel.Info;
        public bool sendInBackground;
        public AdjustConfig(string appToken, Enum environment, bool allowSuppressLogLevel)
        {
            this.appToken = appToken;
            this.environment = environment;
            this.allowSuppressLogLevel = allowSuppressLogLevel;
        }
        public void setLogLevel(AdjustLogLevel logLevel) => this.logLevel = logLevel;
        public void setSendInBackground(bool sendInBackground) => this.sendInBackground = sendInBackground;
    }

    public class AdjustEvent
    {
        public readonly string eventToken;
        public double? revenue;
        public string currency, transactionId;
        public AdjustEvent(string eventToken) { this.eventToken = eventToken; }
        public void setRevenue(double amount, string currency) { revenue = amount; this.currency = currency; }
        public void setTransactionId(string transactionId) => this.transactionId = transactionId;
    }

    public class Adjust : MonoBehaviour
    {
        public static AdjustConfig Started { get; private set; }
        public static bool Enabled { get; private set; } = true;
        public static readonly List<AdjustEvent> Tracked = new List<AdjustEvent>();
        public static readonly Dictionary<string, string> SessionCallbackParameters = new Dictionary<string, string>();

        static Adjust()
        {
            Engine.Resetting += () => { Started = null; Enabled = true; Tracked.Clear(); SessionCallbackParameters.Clear(); };
        }

        public static void start(AdjustConfig config) => Started = config;
        public static void setEnabled(bool enabled) => Enabled = enabled;
        public static void addSessionCallbackParameter(string key, string value) => SessionCallbackParameters[key] = value;
        public static void trackEvent(AdjustEvent adjustEvent)
        {
            if (Started != null && Enabled) Tracked.Add(adjustEvent);
        }
    }
}

namespace com.adjust.sdk.purchase
{
    public class fk
    {
        public readonly string appToken;
        public readonly Enum environment;
        public Enum logLevel;
        public fk(string appToken, Enum environment)
        {
            this.appToken = appToken;
            this.environment = environment;
        }
        public void dhn(Enum logLevel) => this.logLevel = logLevel;
    }

    public class AdjustPurchase : MonoBehaviour
    {
        public static fk Started { get; private set; }
        static AdjustPurchase() { Engine.Resetting += () => Started = null; }
        public static void dhf(fk config) => Started = config;
    }

    /// <summary>A receipt check's answer; verificationStatus holds a PurchaseVerificationState (the game's enum).</summary>
    public class VerificationInfo
    {
        public string message = "";
        public int statusCode;
        public Enum verificationStatus;
        public string getMessage() => message;
        public int getStatusCode() => statusCode;
        public dynamic getVerificationStatus() => verificationStatus;
    }
}
