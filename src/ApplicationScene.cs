/*
 * Boots the game at app start. SuperOnAwake picks the A/B test setup by release channel, starts
 * the SDKs and launches a coroutine that polls consent status. It then updates the launch counters
 * and makes sure a UI root exists. InitSdks runs InitRemoteAB at once, or three seconds later if
 * remote config is not ready, and only then are the manager components added and analytics
 * started. The static ready flag stays false until the consent poll ends, and focus changes
 * reschedule local notifications.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ApplicationScene : WJApplication {
	
	/// <summary>
	/// Set by CheckConsent; a status still unresolved after polling counts as consent.
	/// </summary>
	private static bool hasUserConsent;

	/// <summary>
	/// False while CheckConsent is polling; IsReady lets other code wait for the consent result.
	/// </summary>
	private static bool isReady;

	public static bool IsReady()
	{
		return isReady;
	}

	private static void SetReady(bool ready)
	{
		isReady = ready;
	}
	protected override void SuperOnAwake(){
		base.SuperOnAwake();
		// Turns off Unity logging, so every Debug.Log below and in CheckConsent writes nothing.
		Debug.unityLogger.logEnabled = false;
		
		// A/B testing is open only on the Development channel, and InitRemoteAB applies remote
		// config only when it is open, so other channels keep Mode_Default.
		if (GameSetting.DefaultPlatformVersion() == ReleaseChannel.Development)
        {
            SaveData.SetAbTestOpen(true);
        }
        else
        {
            // A zero install flag marks a first run, when the starting version for A/B testing is
            // recorded; the flag is not written here.
            int installFlag = PlayerPrefs.GetInt("_MT_INSTALL", 0);
            if (installFlag == 0)
            {
                SaveData.SetAbInitVersion();
            }
            SaveData.SetAbTestOpen(false);
            SaveData.InitAbTest(SaveData.AbTestMode.Mode_Default);
            if (GameSetting.DefaultPlatformVersion() != ReleaseChannel.AppstoreCN)
            {
                // Interstitial interval 0 is set on every release channel other than AppstoreCN.
                AdsManager.SetInterstitialInterval(0);
            }
        }
        InitSdks();
        // Runs alongside the rest of startup; IsReady stays false for up to about three seconds
        // while it polls.
        base.StartCoroutine(CheckConsent());
        SaveData.UpdateLoginDate();
        SaveData.IncrementLaunchTimes();
        Input.multiTouchEnabled = false;
        // The UI root prefab is loaded only when no UIManager exists, so a second call does not
        // create another.
        if (UIManager.GetInstance() == null)
        {
            Instantiate(Resources.Load("UI/UIRoot"));
        }
        
        AntiAddictSystem.Create();
	}

	/// <summary>
	/// Pending notifications are cleared on both gaining and losing focus, and only on losing focus
	/// are three localized reminders scheduled again.
	/// </summary>
	void OnApplicationFocus(bool hasFocus) {
		if(hasFocus){
			FileUtils.CancelAllNotifications();

			Debug.Log("ApplicationScene--------进入前台 "+DateTime.Now);
		}else{
			FileUtils.CancelAllNotifications();
			FileUtils.ScheduleNotifications(NotificationHelper.GetLocalization(new object[] {
				"notify:nextday"
			}).Value, NotificationHelper.GetLocalization(new object[] {
				"notify:thirdday"
			}).Value, NotificationHelper.GetLocalization(new object[] {
				"notify:fourthday"
			}).Value);

			Debug.Log("ApplicationScene--------进入后台 "+DateTime.Now);
		}
	}

	void OnApplicationPause(bool pauseStatus) {
		if(!pauseStatus){
			FacebookEventHelper.ActivateAppIfInitialized();
		}
	}

//===============================
	private void InitSdks(){
		FileUtils.Start("YOUR_APP_ID", "YOUR_APP_KEY",true);
		
		if (EventTracker.IsChineseRegion())
        {
            TORVILOR.IScriptableObjectReader<GameSettingAsset, TORVILOR.SettingAsset>.ScriptableObject.Language = SystemLanguage.Chinese;
        }
        if (RemoteConfig.IsRemoteConfigInited())
        {
            Debug.Log("Remote Config Inited. Go Ahead.");
            InitRemoteAB();
        }
        else
        {
            Debug.Log("Remote Config Not Inited. Delay Init.");
            // Invoke finds the method by its name string, so InitRemoteAB must keep this name;
            // renaming it silently drops the delayed call, and with it AddManagers and
            // InitAnalytics.
            base.Invoke("InitRemoteAB", 3f);
        }
        RevenueTracker.InitAdjust("YOUR_ADJUST_APP_TOKEN", "YOUR_ADJUST_EVENT_TOKEN");
        IapManager.Init(IapManager.SdkType.Adjust);
        FileUtils.PurchaseFailed += ShopManager.OnPurchaseFailed;
        FileUtils.SetSdkMode(2);
        CrossPromoView.EnsureInstance();
        AdsManager.Initialize();
		

    }	
    private void InitAnalytics()
    {
        RenveVanHelper.Init("YOUR_ANALYTICS_APP_ID", "YOUR_ANALYTICS_APP_KEY");
        RenveVanHelper.Launch();
    }
    private void AddManagers()
    {
        base.gameObject.AddComponent<ExceptionHandler>();
        base.gameObject.AddComponent<AdsManager>();
        base.gameObject.AddComponent<LevelDataManager>();
        base.gameObject.AddComponent<SkinManager>();
        base.gameObject.AddComponent<RoomDataManager>();
        base.gameObject.AddComponent<FacebookEventHelper>();
        // Clear count updates only while the saved level index is below the level count, e.g.
        // index 9 with 10 levels, but not index 10.
        if (SaveData.GetLevelIndex() < LevelSetting.GetLevelSettingInstance().GetLevelList().Count)
        {
            SaveData.UpdateClearCount(true);
        }
    }
    public void InitRemoteAB()
    {
        // When A/B testing is open, confversion picks the mode; if SaveData then reports
        // Mode_OldUser, lastconfversion picks it again, and the remote interstitial_timer replaces
        // the interval.
        if (SaveData.IsAbTestOpen())
        {
            int interval = RemoteConfig.GetInt("interstitial_timer");
            int confVersion = RemoteConfig.GetInt("confversion");
            int lastConfVersion = RemoteConfig.GetInt("lastconfversion");
            this.ApplyAbConfig(confVersion);
            if (SaveData.GetCurrentAbMode() == SaveData.AbTestMode.Mode_OldUser)
            {
                this.ApplyAbConfig(lastConfVersion);
            }
            AdsManager.SetInterstitialInterval(interval);
        }
        // Managers and analytics are set up here rather than in SuperOnAwake, so they wait for the
        // remote config whenever InitSdks delays this call.
        this.AddManagers();
        this.InitAnalytics();
    }
    private void ApplyAbConfig(int version)
    {
        // Each of the four listed versions selects a fixed mode; any other value falls back to
        // Mode_OldUser.
        switch (version)
        {
            case 1090:
                SaveData.InitAbTest(SaveData.AbTestMode.Mode_Default);
                break;
            case 1091:
                SaveData.InitAbTest(SaveData.AbTestMode.Mode_B);
                break;
            case 1092:
                SaveData.InitAbTest(SaveData.AbTestMode.Mode_C);
                break;
            case 1093:
                SaveData.InitAbTest(SaveData.AbTestMode.Mode_D);
                break;
            default:
                SaveData.InitAbTest(SaveData.AbTestMode.Mode_OldUser);
                break;
        }
    }
    private IEnumerator CheckConsent()
    {
        ApplicationScene.SetReady(false);
        int i = 0;
        FileUtils.ConsentStatus status = FileUtils.GetConsentStatus();
        // Polls up to six more times, 0.5 s apart, so a status that stays UNKNOWN gives up after
        // about three seconds.
        while (status == FileUtils.ConsentStatus.UNKNOWN && i < 6)
        {
            status = FileUtils.GetConsentStatus();
            i++;
            yield return new WaitForSeconds(0.5f);
        }
        // Only an explicit NO_USER_CONSENT marks the player as a GDPR user; a status still UNKNOWN
        // after polling is treated as consent.
        if (status == FileUtils.ConsentStatus.NO_USER_CONSENT)
        {
            ApplicationScene.hasUserConsent = false;
            Debug.Log("===========GDPR User=====");
            SaveData.SetGdprEuUser(1);
        }
        else
        {
            ApplicationScene.hasUserConsent = true;
        }
        // Ready is raised before OnConsentChecked, so code run by that call already sees IsReady
        // as true.
        ApplicationScene.SetReady(true);
        FileUtils.OnConsentChecked();
        yield break;
    }
	
}
