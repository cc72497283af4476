/*
 * Holds game tuning values, camera speed, the opening cut scene name, test toggles, platform
 * choice and a crash report URL. They are stored in one asset loaded lazily from Resources as
 * "Game Setting". Every public static accessor goes through GetGameInstance, so the first accessor
 * call loads the asset. Later calls read the same cached object. Callers only use the static
 * methods; the serialized fields stay private and are edited in the Inspector.
 */
using UnityEngine;

[CreateAssetMenu (menuName = "Game Config/Game Setting")]
public class GameSetting : ScriptableObject
{
    /// <summary>
    /// Resources.Load returns null when no asset of that name is found, so the cache stays null and
    /// each call retries the load.
    /// </summary>
    private static GameSetting _Instance;

    public static GameSetting GetGameInstance()
    {
        if (_Instance == null)
        {
            _Instance = Resources.Load<GameSetting>("Game Setting");
        }
        return _Instance;
    }

    [Header("Game")]
    [SerializeField]
    private float m_PlugDragThredhold = 50;
    [SerializeField]
    private float m_PlugDragLength = 1;
    [SerializeField]
    private float m_PlugMoveDuration = 1;
    [SerializeField]
    private float m_PlugMoveDistance = 15;
    [SerializeField]
    private float m_PlayerMoveForce = 10;
    [SerializeField]
    private float m_PlayerMaxSpeed = 10;
    [SerializeField]
    private float m_PlayerJumpForce = 5;
    [SerializeField]
    private float m_PlayerMoveThredhold = 1;
    [SerializeField]
    private float m_PlayerFallThredhold = 1;
    [SerializeField]
    private float m_FallHitEnergyThredhold = 2;
    [SerializeField]
    private float m_RelativeSpeedThredhold = 2;

    [Header("Camera")]
    [SerializeField]
    private float m_CameraLerpSpeed = 5;


    [SpaceAttribute]
    [SerializeField]
    private string m_CutScene_Opening;
    [SerializeField]
    private bool m_Test_GDPR;
    [SerializeField]
    private bool m_Test_FPS;
    [SerializeField]
    private bool m_Test_ShowGMTools;
    [SerializeField]
    private bool m_Test_IphoneXUI;
    [SerializeField]
    private bool m_Test_UnityLog;
    [SerializeField]
    private bool m_Test_FakeSubscription;
    [SerializeField]
    private bool m_Test_UIManagerNotLoad;
    [Header("Test Setting")]
    [SerializeField]
    private SystemLanguage m_TestLanguage = SystemLanguage.English;
    [SerializeField]
    private SaveData.AbTestMode m_Test_ForceABMode;

    [SpaceAttribute]
    [SerializeField]
    private ReleaseChannel m_PlatformVersion;
    /// <summary>
    /// Default shows the in-app shop; Editor hides it.
    /// </summary>
    [SerializeField]
    private PlatForm m_PlatForm;

    public enum PlatForm { Default, Editor }

    /// <summary>
    /// Where ExceptionHandler posts crash reports.
    /// </summary>
    [SerializeField]
    private string m_CrashReportUrl;

    /// <summary>
    /// A plain static field, not serialized into the asset, so its value is shared by all callers
    /// and set only in code.
    /// </summary>
    public static bool GM_HintNoVideo;

    /// <summary>
    /// Each getter returns the asset's Inspector value unchanged; the defaults set on the fields
    /// apply only to a newly created asset.
    /// </summary>
    public static float PlugDragThreshold() { return GetGameInstance().m_PlugDragThredhold; }
    public static float PlugDragLength() { return GetGameInstance().m_PlugDragLength; }
    public static float PlugMoveDuration() { return GetGameInstance().m_PlugMoveDuration; }
    public static float PlugMoveDistance() { return GetGameInstance().m_PlugMoveDistance; }
    public static float PlayerMoveForce() { return GetGameInstance().m_PlayerMoveForce; }
    public static float PlayerMaxSpeed() { return GetGameInstance().m_PlayerMaxSpeed; }
    public static float PlayerJumpForce() { return GetGameInstance().m_PlayerJumpForce; }
    public static float PlayerMoveThreshold() { return GetGameInstance().m_PlayerMoveThredhold; }
    public static float PlayerFallThreshold() { return GetGameInstance().m_PlayerFallThredhold; }
    public static float FallHitEnergyThreshold() { return GetGameInstance().m_FallHitEnergyThredhold; }
    public static float RelativeSpeedThreshold() { return GetGameInstance().m_RelativeSpeedThredhold; }

    public static string CutSceneOpening() { return GetGameInstance().m_CutScene_Opening; }
    public static float CameraLerpSpeed() { return GetGameInstance().m_CameraLerpSpeed; }
    #region Test Setting
    /// <summary>
    /// Returns false without reading the asset.
    /// </summary>
    public static bool GetTestFlagOff()
    {
        return false;
    }

    public static bool TestUnityLog()
    {
        return GetGameInstance().m_Test_UnityLog;
    }

    public static bool TestGdpr()
    {
        return GetGameInstance().m_Test_GDPR;
    }

    public static bool TestFps()
    {
        return GetGameInstance().m_Test_FPS;
    }

    /// <summary>
    /// Debug mode is read from the m_Test_ShowGMTools toggle.
    /// </summary>
    public static bool IsDebug()
    {
        return GetGameInstance().m_Test_ShowGMTools;
    }

    /// <summary>
    /// Also returns false without reading the asset.
    /// </summary>
    public static bool GetTestFlagOffAlt()
    {
        return false;
    }

    public static bool TestIphoneXUi()
    {
        return GetGameInstance().m_Test_IphoneXUI;
    }

    public static bool TestFakeSubscription()
    {
        return GetGameInstance().m_Test_FakeSubscription;
    }

    /// <summary>
    /// Defaults to English on a newly created asset.
    /// </summary>
    public static SystemLanguage TestLanguage()
    {
        return GetGameInstance().m_TestLanguage;
    }

    public static SaveData.AbTestMode TestForceAbMode()
    {
        return GetGameInstance().m_Test_ForceABMode;
    }
    #endregion

    /// <summary>
    /// Returns ChineseAndroid as a constant, without reading the asset;
    /// LevelSetting.LoadLevelSettingAsset branches on this value.
    /// </summary>
    public static ReleaseChannel DefaultPlatformVersion()
    {
        return ReleaseChannel.ChineseAndroid;
    }

    public static string CrashReportUrl()
    {
        return GetGameInstance().m_CrashReportUrl;
    }

    public static PlatForm GetPlatForm()
    {
        return GetGameInstance().m_PlatForm;
    }
}
