/*
 * Holds the default skin and the skin list in one asset, loaded lazily from Resources as "Skin
 * Setting". Skins are looked up by Key, which is the asset name.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Game Config/Skin Setting")]
public class SkinSetting : ScriptableObject
{
    private static SkinSetting instance;

    public SkinConfig DefaultSkin;
    [Space]
    public SkinConfig[] Skins;

    public static SkinSetting GetSkinSettingInstance()
    {
        if (instance == null)
        {
            instance = Resources.Load<SkinSetting>("Skin Setting");
        }

        return instance;
    }

    /// <summary>
    /// Linear scan in array order; returns the first match or null.
    /// </summary>
    public SkinConfig FindSkin(string key)
    {
        foreach (var config in Skins)
        {
            if (config.Key == key)
            {
                return config;
            }
        }
        return null;
    }

    /// <summary>
    /// A missing key returns 0, the same as the first skin, so callers cannot tell a miss from a
    /// match at index 0.
    /// </summary>
    public int GetSkinIndex(string key)
    {
        for (int i = 0; i < Skins.Length; i ++)
        {
            if (Skins[i].Key == key)
            {
                return i;
            }
        }
        return 0;
    }
#region Custom Function
    /// <summary>
    /// Context menu entry with an empty body.
    /// </summary>
    [ContextMenu("Load Config")]
    public void LoadConfig()
    {
    }
#endregion
}
