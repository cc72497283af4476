/*
 * Resolves configuration values by key. A value stored in PlayerPrefs under "rmtcfg_" plus the key
 * takes priority, and otherwise the default from a bundled list is used. The bundled list is
 * parsed once on the first lookup and cached. GetInt and GetFloat parse the string result and
 * return 0 when the key is missing.
 */
using System.Collections.Generic;
using UnityEngine;

public class RemoteConfig
{
    // ReSharper disable once InconsistentNaming
    static readonly string rmtConfigFilePath = "store/remoteconfig.plist";
    // ReSharper disable once InconsistentNaming
    static readonly string playerPrefsRmtConfigKeyBase = "rmtcfg_";

    // ReSharper disable once InconsistentNaming
    static readonly string playerPrefsRmtConfigInitedKey = "rmtcfg_inited";

    // ReSharper disable once InconsistentNaming
    static Dictionary<string, string> localRemoteConfigKVDict = null;

    /// <summary>
    /// Builds the cache from ConfigId and DefaultValue pairs; Add throws on a duplicate ConfigId.
    /// </summary>
    private static void LoadLocalRemoteConfig()
    {
        if (localRemoteConfigKVDict != null)
        {
            /// 本地cdn配置已载入
            return;
        }
        // The cache is assigned before parsing, so if parsing throws, later calls find a non-null,
        // partly filled cache and do not reload.
        localRemoteConfigKVDict = new Dictionary<string, string>();

        string plistText = FileUtils.LoadText(rmtConfigFilePath);

        List<object> plistList = (List<object>)JsonUtils.ReadFromString(System.Text.Encoding.UTF8.GetBytes(plistText));

        foreach (Dictionary<string, object> entry in plistList)
        {
            string cdnName = (string)entry["ConfigId"];
            string cdnValue = (string)entry["DefaultValue"]; 

            localRemoteConfigKVDict.Add(cdnName, cdnValue); 
        }
    }

    public static bool IsRemoteConfigInited()
    {
        // True only when the flag stored under "rmtcfg_inited" equals 1; this class never writes
        // that flag.
        return PlayerPrefs.GetInt(playerPrefsRmtConfigInitedKey, 0) == 1;
    }

    /// <summary>
    /// 以String类型输出指定Key值的配置
    /// </summary>
    /// <param name="configKey"></param>
    public static string GetValue(string configKey)
    {
        if (localRemoteConfigKVDict == null)
        {
            LoadLocalRemoteConfig();
        }

        /// 检查playerPrefs中是否已经累积过远程配置信息
        string returnValue = PlayerPrefs.GetString(playerPrefsRmtConfigKeyBase + configKey, "");
        // A stored empty string counts as absent, so an empty remote value falls back to the
        // bundled default.
        if (returnValue != "")
        {
            Debug.Log("RemoteConfig Unity - Remote Value Found : [" + configKey + ", " + returnValue + "]");
            return returnValue;
        }
        else //没有远程配置数据
        {
            /// 直接从内存中取得
            if (localRemoteConfigKVDict.ContainsKey(configKey))
            {
                Debug.Log("RemoteConfig Unity - Local Value Found : [" + configKey + ", " + localRemoteConfigKVDict[configKey] + "]");
                return localRemoteConfigKVDict[configKey];
            }
            else
            {
                Debug.Log("RemoteConfig Unity - Value Not Found : " + configKey );

                // Null tells GetInt and GetFloat that the key is missing.
                return null;
            }
        } 
    }

    /// <summary>
    /// 以int类型输出指定Key值的配置
    /// </summary>
    /// <param name="configKey"></param>
    public static int GetInt(string configKey)
    {
        Debug.Log("RemoteConfig Unity - Get Remote Config Int Value : " + configKey);
        string valStr = GetValue(configKey); 
        if (valStr == null)
        {
            return 0;
        }
        // int.Parse uses the current culture and throws on text such as "1.5".
        return int.Parse(valStr);
    }

    /// <summary>
    /// 以float类型输出指定Key值的配置
    /// </summary>
    /// <param name="configKey"></param>
    public static float GetFloat(string configKey)
    {
        Debug.Log("RemoteConfig Unity - Get Remote Config Float Value + " + configKey);
        string valStr = GetValue(configKey);
        if (valStr == null)
        {
            return 0f;
        }
        // The invariant culture makes "0.5" parse as 0.5 under every device locale.
        return float.Parse(valStr, System.Globalization.CultureInfo.InvariantCulture);
    }
}
