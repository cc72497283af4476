/*
 * Holds the game's localization data as a ScriptableObject asset loaded on demand from Resources.
 * It picks a font by language from the game settings asset, Chinese variants getting ChineseFont
 * and every other language EnglishFont. The serialized config list is indexed by config name into
 * a dictionary when the asset is enabled, and GetText reads that dictionary. FindConfig instead
 * scans the list by the displayed text in either language.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UI.Localization;
using UnityEngine;

[CreateAssetMenu(menuName = "Game Config/Localization Setting")]
public class LocalizationSetting : ScriptableObject
{
    #region 单件

    private static LocalizationSetting _Instance;

    /// <summary>
    /// Loads the asset named "Localization Setting" on the first call and caches it; Resources.Load
    /// yields null when the asset is absent, so in that case the load is retried on each call.
    /// </summary>
    public static LocalizationSetting GetInstance()
    {
        if (_Instance == null)
        {
            _Instance = Resources.Load<LocalizationSetting>("Localization Setting");
        }

        return _Instance;
    }
    #endregion

    [SerializeField]
    private string EnglishFont;
    [SerializeField]
    private string ChineseFont;
    
    /// <summary>
    /// 当前的语言对应的字体。
    /// </summary>
    private Font nowFont;

    private const string LOCALIZATION_LOST = "Error-Localization Lost: ";
    
    /// <summary>
    /// 多语言配置表，编辑器控制且会随着构建导出。
    /// </summary>
    [SerializeField]
    private List<LocalizatoinConfig> m_Configs = new List<LocalizatoinConfig>();
    /// <summary>
    /// 全部为可读模式下的Key
    /// </summary>
    private Dictionary<string, LocalizatoinConfig> Dic_Config = new Dictionary<string, LocalizatoinConfig>();

    public Font GetFont()
    {
        // The font is resolved lazily; if the load leaves it null, the next call tries again.
        if (nowFont == null)
        {
            SetLocalization();
        }

        return nowFont;
    }

    private void Awake()
    {
        SetLocalization();
    }

    private void OnEnable()
    {
        // Configs are keyed by asset name, so with duplicate names the later list entry wins; keys
        // already in the dictionary are overwritten, not cleared.
        m_Configs.ForEach(config => { Dic_Config[config.name] = config; });
    }

    private void SetLocalization()
    {
        var language = TORVILOR.IScriptableObjectReader<GameSettingAsset, TORVILOR.SettingAsset>.ScriptableObject.Language;
        if (language == SystemLanguage.Chinese
            || language == SystemLanguage.ChineseSimplified
            || language == SystemLanguage.ChineseTraditional)
        {
            // Fonts load from a Resources "Font" folder by the serialized name, for example
            // "Font/" plus ChineseFont.
            nowFont = Resources.Load<Font>("Font/" + ChineseFont);
        }
        else
        {
            nowFont = Resources.Load<Font>("Font/" + EnglishFont);
        }
    }
    
    /// <summary>
    /// 字体替换
    /// </summary>
    private bool CheckSetFont()
    {
        var language = TORVILOR.IScriptableObjectReader<GameSettingAsset, TORVILOR.SettingAsset>.ScriptableObject.Language;
        if (language == SystemLanguage.Chinese
            || language == SystemLanguage.ChineseSimplified
            || language == SystemLanguage.ChineseTraditional) //判断本地语言是否是中文
        {
            return nowFont.name != ChineseFont;
        }
        else
        {
            return nowFont.name != EnglishFont;
        }
    }

    /// <summary>
    /// 根据Key搜索对应的多语言文本
    /// 没找到对应的Key时，将会打印错误并返回Key
    /// </summary>
    /// <param name="key">Key值。</param>
    /// <returns></returns>
    public string GetText(string key)
    {
        if (Dic_Config.ContainsKey(key))
        {
            // The stored config is returned as the method's string result, which relies on a
            // conversion from LocalizatoinConfig to string.
            return Dic_Config[key];
        }
        else
        {
            // A missing key is logged and the key itself is returned, so the UI shows the raw key
            // instead of failing.
            Debug.LogError(LOCALIZATION_LOST + ": " + key);    
        }
        
        return key;
    }
    
    public LocalizatoinConfig FindConfig(string word)
    {
        // A linear scan that matches either the Chinese or the English text; the first match in
        // list order wins, and null means no match.
        foreach (var config in m_Configs)
        {
            if (config.Chinese == word || config.English == word)
            {
                return config;
            }
        }

        return null;
    }
    
    public void AddConfig(LocalizatoinConfig config)
    {
    }
    
    public void RemoveConfig(LocalizatoinConfig config)
    {
    }

    public void RefreshConfigs()
    {
    }
    
    [ContextMenu("Sort")]
    private void ContextSortList()
    {
    }
    
    [ContextMenu("Load All")]
    public void LoadAllConfigs()
    {
    }
}
