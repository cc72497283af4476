using UnityEngine;

namespace UI.Localization
{
    /// <summary>
    /// One text in Chinese and English, keyed by the asset name. Read as a string it gives the
    /// text of the current language: Chinese for the three Chinese variants, English otherwise.
    /// </summary>
    public class LocalizatoinConfig : ScriptableObject
    {
        public string Chinese;
        public string English;

        public static implicit operator string(LocalizatoinConfig config)
        {
            if (config == null)
            {
                return null;
            }
            var language = TORVILOR.IScriptableObjectReader<GameSettingAsset, TORVILOR.SettingAsset>.ScriptableObject.Language;
            return language == SystemLanguage.Chinese || language == SystemLanguage.ChineseSimplified || language == SystemLanguage.ChineseTraditional
                ? config.Chinese : config.English;
        }
    }
}
