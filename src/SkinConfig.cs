/*
 * Asset for one skin: UI index, localized name, price and video flag. Its asset name gives both
 * its Key and its icon path in Resources.
 */
using UnityEngine;

[System.Serializable]
public class SkinSpineData
{
    public string slotName;
    public Texture2D texture;
}

[CreateAssetMenu(menuName = "Game Config/Skin Config")]
public class SkinConfig : ScriptableObject
{
    [Space]
    public int IndexUI;
    public UI.Localization.LocalizatoinConfig Name;
    public int Price;

    public string Key
    {
        get
        {
            return base.name;
        }
    }

    public string Icon
    {
        get
        {
            return "Texture/SkinIcon/" + base.name;
        }
    }

    public bool IsVideoGet;
}
