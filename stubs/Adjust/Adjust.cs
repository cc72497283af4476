// Stand-in for the Adjust SDK (com.adjust.sdk, com.adjust.sdk.purchase) under the obfuscated names
// the game calls: es = config, ey = log level, ev = event (dcv = transaction id), Adjust.dbw = start;
// fk = purchase config (dhn = log level), AdjustPurchase.dhf = init. What was started and tracked is
// recorded for tests; an event reaches Adjust.Tracked only once Adjust is started and enabled.
// The environment and purchase log-level enums are the game's own, so they are taken as System.Enum.
using System;
using System.Collections.Generic;
using UnityEngine;
#pragma warning disable CS8981 // the SDK's obfuscated lower-case type names

namespace com.adjust.sdk
{
    public enum ey { Info = 3, Suppress = 7 }

    public class es
    {
        public readonly string appToken;
        public readonly Enum environment;
        public readonly bool allowSuppressLogLevel;
        public ey logLevel = ey.Info;
        public bool sendInBackground;
        public es(string appToken, Enum environment, bool allowSuppressLogLevel)
        {
            this.appToken = appToken;
            this.environment = environment;
            this.allowSuppressLogLevel = allowSuppressLogLevel;
        }
        public void setLogLevel(ey logLevel) => this.logLevel = logLevel;
        public void setSendInBackground(bool sendInBackground) => this.sendInBackground = sendInBackground;
    }

    public class ev
    {
        public readonly string eventToken;
        public double? revenue;
        public string currency, transactionId;
        public ev(string eventToken) { this.eventToken = eventToken; }
        public void setRevenue(double amount, string currency) { revenue = amount; this.currency = currency; }
        public void dcv(string transactionId) => this.transactionId = transactionId;
    }

    public class Adjust : MonoBehaviour
    {
        public static es Started { get; private set; }
        public static bool Enabled { get; private set; } = true;
        public static readonly List<ev> Tracked = new List<ev>();
        public static readonly Dictionary<string, string> SessionCallbackParameters = new Dictionary<string, string>();

        static Adjust()
        {
            Engine.Resetting += () => { Started = null; Enabled = true; Tracked.Clear(); SessionCallbackParameters.Clear(); };
        }

        public static void dbw(es config) => Started = config;
        public static void setEnabled(bool enabled) => Enabled = enabled;
        public static void addSessionCallbackParameter(string key, string value) => SessionCallbackParameters[key] = value;
        public static void trackEvent(ev adjustEvent)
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
