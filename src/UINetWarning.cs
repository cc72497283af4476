/*
 * Offline warning window. Start initialises ads, Update polls reachability every frame, and Close,
 * which runs once any connection exists, shows ads unless GDPR blocks them.
 */
using UnityEngine;

public class UINetWarning : UIWindowBase
{
    private void Start()
    {
        UIManager.InitAds();
    }

    void Update()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Close();
        }
    }

    public override void Close()
    {
        base.Close();
        UIManager.ShowAdsUnlessGdpr(AdsManager.AdCloseReason.Main);
    }
}
