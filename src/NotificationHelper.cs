/// <summary>
/// Texts of the local reminders: the keys are joined with ":" and looked up in Localization
/// Setting.
/// </summary>
public static class NotificationHelper
{
    public class LocalizedText
    {
        public string Value;
    }

    public static LocalizedText GetLocalization(object[] keys)
    {
        return new LocalizedText { Value = LocalizationSetting.GetInstance().GetText(string.Join(":", keys)) };
    }
}
