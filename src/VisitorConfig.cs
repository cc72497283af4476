using UnityEngine;

[CreateAssetMenu(menuName = "Game Config/Visitor Config")]
public class VisitorConfig : ScriptableObject
{
    public UI.Localization.LocalizatoinConfig VisitorName;
    public UI.Localization.LocalizatoinConfig Dialog;

    public int Price;

    /// <summary>
    /// New visitor assets start with IsVideo set to true.
    /// </summary>
    public bool IsVideo = true;
    public bool IsIAP;

    public LevelConfig UnlockLevel;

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
            return "Texture/VisitorIcon/" + base.name;
        }
    }

    /// <summary>
    /// True only when UnlockLevel is set and its Index is at least the saved level index: the
    /// visitor is still locked, as its callers read it.
    /// </summary>
    public bool IsVisitorLocked()
    {
        return this.UnlockLevel != null && this.UnlockLevel.Index >= SaveData.GetLevelIndex();
    }
}
