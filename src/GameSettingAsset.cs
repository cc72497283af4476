using UnityEngine;

/// <summary>
/// The game's settings for the TORVILOR module: the language the texts and fonts use.
/// </summary>
public class GameSettingAsset : TORVILOR.SettingAsset
{
    [SerializeField]
    private SystemLanguage m_Language = SystemLanguage.English;

    public SystemLanguage Language
    {
        get { return m_Language; }
        set { m_Language = value; }
    }
}
