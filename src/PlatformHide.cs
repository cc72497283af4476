/*
 * On wake, deactivates the object unless the default platform equals IgnorePlatform.
 */
using UnityEngine;

/// <summary>
/// Platform hide.
/// 检测当且平台是否与组建所在平台一致，如果不一致，则隐藏组建
/// </summary>
public class PlatformHide : MonoBehaviour
{

    public ReleaseChannel IgnorePlatform;

    void Awake()
    {
        ReleaseChannel platform = GameSetting.DefaultPlatformVersion();
        if (platform != IgnorePlatform)
        {
            this.gameObject.SetActive(false);
        }
    }

}
