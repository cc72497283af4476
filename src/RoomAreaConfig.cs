using UnityEngine;

[CreateAssetMenu(menuName = "Game Config/Room Area Config")]
public class RoomAreaConfig : ScriptableObject
{
    public RoomItemConfig[] Items;

    [Space]
    public LevelConfig UnlockLevelA;
    public LevelConfig UnlockLevelB;

    /// <summary>
    /// A/B modes B and D use UnlockLevelB. Every other mode uses UnlockLevelA.
    /// </summary>
    public LevelConfig GetAreaUnlockLevel()
    {
        if (SaveData.GetCurrentAbMode() == SaveData.AbTestMode.Mode_B || SaveData.GetCurrentAbMode() == SaveData.AbTestMode.Mode_D)
        {
            return UnlockLevelB;
        }
        return UnlockLevelA;
    }

    /// <summary>
    /// Key is the asset name, so renaming the asset changes the key.
    /// </summary>
    public string Key
    {
        get
        {
            return base.name;
        }
    }

    public bool IsVisitorRoom;

    /// <summary>
    /// True only when an unlock level is set, its Index is at least the saved level index, and no
    /// bundle was bought: the area is still locked, as its callers read it.
    /// </summary>
    public bool IsAreaLocked()
    {
        return GetAreaUnlockLevel() != null && GetAreaUnlockLevel().Index >= SaveData.GetLevelIndex() && !SaveData.HasBoughtBundle();
    }
}
