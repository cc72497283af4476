/*
 * Asset for one level: its indices, gesture mode, money, skin progress of 0–100, skin, unlock
 * area, popup type and sale-bundle flag.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Game Config/Level Config")]
public class LevelConfig : ScriptableObject
{
    public int Index;
    public int ChapterIndex;
    [Space]
    public string ForceSceneName = string.Empty;
    public GestureKind Mode = GestureKind.Drag;
    [Space]
    public int Money;
    [Range(0, 100)]
    public int AddSkinProgress;

    public SkinConfig LevelSkin;

    public RoomAreaConfig UnlockAreaConfig;
    
    public RoomEntryMode PopWinType;

    public bool ShowSaleBundle;

    /// <summary>
    /// ForceSceneName wins when non-empty; otherwise the asset's own name is the scene name, so
    /// renaming the asset changes the scene it loads.
    /// </summary>
    public string SceneName()
    {
        if (!string.IsNullOrEmpty(ForceSceneName))
        {
            return ForceSceneName;
        }
        return base.name;
    }
}
