/// <summary>
/// The calls each scene and window makes on AdsManager.
/// </summary>
public partial class AdsManager
{
    private static bool isInitialized = false;

    /// <summary>
    /// Called by each scene; the ads are initialised once, on the first call or at launch.
    /// </summary>
    public static void Init()
    {
        if ( !isInitialized )
        {
            Initialize();
        }
    }

    /// <summary>
    /// The main menu shows the on-screen banner.
    /// </summary>
    public static void IniCommon()
    {
        ShowBanner();
    }

    public static void ShowMREC()
    {
        ShowBanner();
    }

    public static void HideMREC()
    {
        HideBanner();
    }

    /// <summary>
    /// No-ads was bought: it is saved and every ad is hidden.
    /// </summary>
    public static void SetAdsStatus()
    {
        SaveData.SetNoAds( true );
        HideAllAds();
    }
}
