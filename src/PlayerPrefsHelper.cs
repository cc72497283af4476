/*
 * Thin wrappers over Unity PlayerPrefs. Each save writes the value and then flushes it to disk at
 * once with PlayerPrefs.Save. Each load returns the given default when the key is absent.
 */
using UnityEngine;

/// <summary>
/// 玩家偏好数据存储器
/// </summary>
public class PlayerPrefsHelper
{
    // String 存储
    public static void SaveString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }

    // Int 存储
    public static void SaveInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

	// Float 存储
	public static void SaveFloat(string key, float value)
	{
		PlayerPrefs.SetFloat(key, value);
		PlayerPrefs.Save();
	}

	// String 读取
	public static string LoadString(string key, string defaultValue = "0")
    {
        // The default is the string "0", not an empty string.
        return PlayerPrefs.GetString(key, defaultValue);
    }

    // Int 读取
    public static int LoadInt(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }
	// Float 读取
	public static float LoadFloat(string key, float defaultValue = 0)
	{
		return PlayerPrefs.GetFloat(key, defaultValue);
	}
}
