/*
 * Drives the game through the Game, Menu and Host helpers and checks what reaches outside
 * services: reminder notifications, store and share intents, crash reports posted over HTTP,
 * Facebook and Adjust events, remote-config reads and A/B group picks. Host.Wait and Engine.Step
 * advance time between actions. Results are read back from recorders such as FileUtils, FB.Logged,
 * PlayerPrefs and RenveVanHelper.Events. Some tests clear a recorder partway through so that later
 * assertions see only what the next action produced.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using com.adjust.sdk;
using com.adjust.sdk.purchase;
using Facebook.Unity;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>Reminders, rating and sharing, crash reports, analytics, remote config and the A/B groups.</summary>
public class ServicesTests
{
    /// <summary>
    /// Wins the level at this index and fails at once if no game-over window exists, so the later
    /// checks always run with the result screen up.
    /// </summary>
    static void WinLevel(int index)
    {
        Game.WinLevel(index);
        Assert.NotNull(Game.Window<UIGameOver>());
    }

    /// <summary>
    /// Projects FB.Logged to its entries' names, keeping their order, so a test can compare the
    /// whole sequence with an array.
    /// </summary>
    static string[] FbEvents() => FB.Logged.Select(e => e.name).ToArray();

    [Fact]
    public void RemindersAreScheduledWhenTheGameLosesFocusAndCancelledWhenItReturns()
    {
        Game.Boot();
        // Five seconds lets startup finish, then losing focus schedules the three reminder texts,
        // which are checked in this order.
        Host.Wait(5);
        Host.Focus(false);
        Assert.Equal(new[] { "Your puzzles are waiting for you!", "Your visitors miss you, come back!", "New outfits are ready to try on!" }, FileUtils.Notifications);
        // Clearing the log here means that after focus returns it holds only what the return
        // produced: one activate-app event.
        FB.Logged.Clear();
        Host.Focus(true);
        Assert.Empty(FileUtils.Notifications);
        Assert.Equal(new[] { "fb_mobile_activate_app" }, FbEvents());
    }

    [Fact]
    public void TheFirstWinAsksForARatingAndTheFourthRegistersReminders()
    {
        Game.Boot();
        Host.Wait(5);
        // After the tap and a two-second wait, exactly one store URL has been opened (the rating
        // request) and no reminders are registered yet.
        Host.Tap("Target");
        Host.Wait(2);
        Assert.Equal(new[] { "market://details?id=com.example.puzzlegame" }, FileUtils.Urls);
        Assert.False(FileUtils.NotificationsRegistered);

        // Index 3 is the fourth win, which registers reminders, persists hasRegisterNotification
        // as 1 and records no rating URL.
        WinLevel(3);
        Assert.True(FileUtils.NotificationsRegistered);
        Assert.Equal(1, PlayerPrefs.GetInt("hasRegisterNotification"));
        Assert.Empty(FileUtils.Urls);
    }

    [Fact]
    public void SharingWritesTheIconOnceAndHandsTheTextAndLinkToTheClipboard()
    {
        Menu.Boot();
        var icon = Path.Combine(Application.persistentDataPath, "_ShareIcon.png");
        Host.Tap("Btn_Share");
        // The clipboard gets the invitation text, a newline and the store link; the icon file's
        // first four bytes match the start of the PNG signature.
        Assert.StartsWith("I'm playing a great puzzle game, come and join me! 0\nmarket://details?id=", FileUtils.Clipboard);
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(icon).Take(4));
        // After the icon is overwritten with text, a second share leaves the existing file as it
        // is instead of writing it again.
        File.WriteAllText(icon, "kept");
        Host.Tap("Btn_Share");
        Assert.Equal("kept", File.ReadAllText(icon));
    }

    [Fact]
    public void AnErrorOrAnExceptionIsPostedAsASignedCrashReportButNotAWarningOrWhileOffline()
    {
        Game.Boot();
        Host.Wait(4);
        // Binding to port 0 makes the system choose a free port, which is freed at once so
        // HttpListener can serve the crash endpoint on it.
        var port = new TcpListener(IPAddress.Loopback, 0);
        port.Start();
        var url = $"http://127.0.0.1:{((IPEndPoint)port.LocalEndpoint).Port}/";
        port.Stop();
        using var listener = new HttpListener();
        listener.Prefixes.Add(url);
        listener.Start();
        // Points the private crash-report URL on the game setting at the local listener; if the
        // field name stops matching, GetField returns null and SetValue throws.
        typeof(GameSetting).GetField("m_CrashReportUrl", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(GameSetting.GetGameInstance(), url + "v2/app_log");

        // Waits up to ten seconds for one request and closes the response so the sender completes.
        // It then checks for a POST to /v2/app_log whose sign header is the lowercased
        // RequestSigner.Sign of the body followed by PackageName, with the given LogType and
        // EventType crash.
        JObject Received(string logType)
        {
            var context = listener.GetContextAsync();
            Assert.True(context.Wait(10000));
            var request = context.Result.Request;
            var body = new StreamReader(request.InputStream).ReadToEnd();
            context.Result.Response.Close();
            var report = JObject.Parse(body);
            Assert.Equal(("POST", "/v2/app_log"), (request.HttpMethod, request.Url.AbsolutePath));
            Assert.Equal(RequestSigner.Sign(body + report["PackageName"], System.Text.Encoding.UTF8).ToLower(), request.Headers["sign"]);
            Assert.Equal((logType, "crash"), ((string)report["LogType"], (string)report["EventType"]));
            return report;
        }

        // Neither the warning nor the error logged while unreachable may send anything, because
        // the first request received must carry the later error's text.
        Debug.LogWarning("only a warning");
        Application.internetReachability = NetworkReachability.NotReachable;
        Debug.LogError("while offline");
        Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        Debug.LogError("level data missing");
        // LogType arrives as the string of UnityEngine.LogType's value: Error is 0 and Exception
        // is 4.
        Assert.Equal("level data missing", (string)Received("0")["Condition"]);
        Debug.LogException(new InvalidOperationException("no level"));
        Assert.Contains("no level", (string)Received("4")["Condition"]);
    }

    [Fact]
    public void LevelsRewardedVideosAndPurchasesFeedFacebookAndAdjustStartsWithItsToken()
    {
        // Only entries with a level parameter are kept: the level start and completion from the
        // win, then the rewarded-video start, reward and end from the more-coins tap, each also
        // carrying confversion.
        WinLevel(2);
        Host.Tap("Btn_MoreCoin");
        Host.Wait(1);
        var events = FB.Logged.Where(e => e.parameters != null && e.parameters.ContainsKey("level")).ToArray();
        Assert.Equal(new[] { "level_started", "level_complete", "rv_start", "rv_reward_received", "rv_end" }, events.Select(e => e.name));
        Assert.Equal(("1003", "3"), ((string)events[0].parameters["level"], (string)events[2].parameters["level"]));
        Assert.All(events, e => Assert.True(e.parameters.ContainsKey("confversion")));

        // Both SDKs start with the same app token, and the device identifier is set as the
        // oasis_uid session callback parameter.
        Assert.Equal("YOUR_ADJUST_APP_TOKEN", Adjust.Started.appToken);
        Assert.Equal("YOUR_ADJUST_APP_TOKEN", AdjustPurchase.Started.appToken);
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, Adjust.SessionCallbackParameters["oasis_uid"]);
        // The native callback for the started NoAds SKU logs the purchase as the last FB.Logged
        // entry, at 2.99 USD with the SKU as content id.
        IapManager.StartPurchase("NoAds", "st20210125ggnoads", IapManager.PurchaseCategory.NoAds, default);
        GameObject.Find("__IAP_MANAGER__").SendMessage("HandleNativeCallback", "12110##@##0##@##st20210125ggnoads");
        var purchase = FB.Logged.Last();
        Assert.Equal(("fb_mobile_purchase", 2.99f, "USD", "st20210125ggnoads"), (purchase.name, purchase.value, purchase.currency, (string)purchase.parameters["fb_content_id"]));
        // A receipt the attribution SDK verified is tracked as revenue.
        IapManager.StartVerification(new VerificationInfo { verificationStatus = PurchaseVerificationState.ADJPVerificationStatePassed });
        // One step after a passed verification tracks exactly one Adjust revenue of 2.99 USD and
        // records a purchase event with price, currency and the SKU twice.
        Engine.Step();
        Assert.Equal((2.99, "USD"), (Adjust.Tracked.Single().revenue.Value, Adjust.Tracked[0].currency));
        Assert.Contains(RenveVanHelper.Events, e => e.ToString() == "purchase(2.99,USD,st20210125ggnoads,st20210125ggnoads)");
    }

    [Fact]
    public void TheThirdDayAfterTheFirstLoginIsReportedOnce()
    {
        // A first-login date three days back, in yyyy-M-d form, yields exactly one d3_retained
        // event and saves that flag as 1.
        Game.Saved(("FirstLoginDate", DateTime.Now.AddDays(-3).ToString("yyyy-M-d")));
        Host.Wait(4);
        Assert.Single(FbEvents(), "d3_retained");
        Assert.Equal(1, PlayerPrefs.GetInt("d3_retained"));
    }

    [Fact]
    public void RemoteValuesComeFromTheSavedValueThenThePlistAndPickTheAbModeAtLaunch()
    {
        // A saved rmtcfg_ value takes precedence, so confversion reads 1092, while lastconfversion
        // has no saved value and falls back to 1090.
        Game.Saved(("rmtcfg_confversion", "1092"), ("rmtcfg_interstitial_timer", "7.5"));
        Assert.Equal(1092, RemoteConfig.GetInt("confversion"));
        Assert.Equal(1090, RemoteConfig.GetInt("lastconfversion"));
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        // de-DE uses a comma as its decimal separator, yet "7.5" must still read as 7.5; the
        // finally block restores the culture for the tests that follow.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");   // a comma-decimal phone
        try { Assert.Equal(7.5f, RemoteConfig.GetFloat("interstitial_timer")); }
        finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
        // A missing key gives null from GetValue and 0 from GetInt.
        Assert.Null(RemoteConfig.GetValue("no_such_key"));
        Assert.Equal(0, RemoteConfig.GetInt("no_such_key"));
        // The A/B test is closed on this channel: every launch plays the default mode.
        Host.Wait(4);
        Assert.Equal("2000", SaveData.GetAbVersion());

        // With the test open before the remote values are read (3 s after launch), they pick the mode.
        Game.Saved(("rmtcfg_confversion", "1092"));
        SaveData.SetAbTestOpen(true);
        Host.Wait(4);
        // Open with confversion 1092 gives Mode_C and version 2002; open with confversion 7 and
        // lastconfversion 1091 gives Mode_B.
        Assert.Equal(("2002", SaveData.AbTestMode.Mode_C), (SaveData.GetAbVersion(), SaveData.GetCurrentAbMode()));
        Game.Saved(("rmtcfg_confversion", "7"), ("rmtcfg_lastconfversion", "1091"));
        SaveData.SetAbTestOpen(true);
        Host.Wait(4);
        Assert.Equal(SaveData.AbTestMode.Mode_B, SaveData.GetCurrentAbMode());
    }

    [Fact]
    public void AFailedSendIsQueuedAndSentAgainOnceOnlineUnlessTheServerRefusedIt()
    {
        Game.Boot();
        var sent = new System.Collections.Generic.List<string>();
        // Sends go into the list. While offline neither report is sent, and only the 500 body is
        // queued, stored in MTJsonName followed by +++; the 400 body is dropped.
        MTBrokenNetworkLog.Attach(null, sent.Add);
        Application.internetReachability = NetworkReachability.NotReachable;
        MTBrokenNetworkLog.ReportError("500 Internal Server Error", "{\"a\":1}");
        MTBrokenNetworkLog.ReportError("400 Bad Request", "{\"b\":2}");
        Engine.Step();
        Assert.Empty(sent);
        Assert.Equal("{\"a\":1}+++", PlayerPrefs.GetString("MTJsonName"));
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // Once reachable, a single step sends the queued body exactly once and empties the stored
        // string.
        Engine.Step();
        Assert.Equal(new[] { "{\"a\":1}" }, sent);
        Assert.Equal("", PlayerPrefs.GetString("MTJsonName"));
    }

    [Fact]
    public void AbGroupsComeFromTheRatioTableUntilMarkedThenFromTheUserId()
    {
        var save = Game.Boot();
        // With the test disabled, GroupIndex stays empty. Once enabled, the ratio table gives 1,
        // which crash reports also use as their VersionCode.
        AbTestManager.AssignTestGroup();
        Assert.Equal("", AbTestManager.GroupIndex);
        AbTestManager.IsTestEnabled = true;
        AbTestManager.AssignTestGroup();
        Assert.Equal("1", AbTestManager.GroupIndex);
        Assert.Equal("1", CrashReport.Create(0, "", "").VersionCode);
        // After MarkTestAssigned and a quit, the relaunch from the same save takes its group from
        // the user id, here 0.
        AbTestManager.MarkTestAssigned();
        Host.Quit();

        Game.Boot(save);
        AbTestManager.IsTestEnabled = true;
        AbTestManager.AssignTestGroup();
        Assert.Equal("0", AbTestManager.GroupIndex);
        // 97 is 'a' and 123 is one past 'z' (122), so both give a and the letters wrap around.
        Assert.Equal(("a", "a"), (AbTestManager.GroupLetter(97), AbTestManager.GroupLetter(123)));
    }
}
