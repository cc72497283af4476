/*
 * Asset for one room item: its index, title, type, price, flags and unlock rules. The unlock level
 * it uses is chosen by the saved A/B test mode, with B and D taking UnlockLevelB. An item stays
 * locked while that level's Index is at least the saved level index, or while its prerequisite
 * item is not owned. Key is the asset name, and Icon is a Resources path built from it.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Game Config/Room Item Config")]
public class RoomItemConfig : ScriptableObject
{
    public enum ItemType
    {
        Default = -1,
        Normal = 0,
        LevelAward = 1,
        Random = 2,
        Visitor = 3
    }

    public int Index;
    public UI.Localization.LocalizatoinConfig Title;

    public LevelConfig UnlockLevelA;
    public LevelConfig UnlockLevelB;

    public LevelConfig GetItemUnlockLevel()
    {
        if (SaveData.GetCurrentAbMode() == SaveData.AbTestMode.Mode_B || SaveData.GetCurrentAbMode() == SaveData.AbTestMode.Mode_D)
        {
            return UnlockLevelB;
        }
        return UnlockLevelA;
    }

    public RoomItemConfig UnlockRoomItem;

    public ItemType Type;
    public int Price;
    public bool IsShoot;
    public bool IsWatchAds;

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
            return "Texture/RoomIcon/" + base.name;
        }
    }

    public bool IsItemLocked()
    {
        // With an unlock level of Index 5, a saved level index of 5 keeps the item locked and 6
        // frees it; either condition alone locks the item.
        return (GetItemUnlockLevel() != null && GetItemUnlockLevel().Index >= SaveData.GetLevelIndex())
            || (UnlockRoomItem != null && !RoomDataManager.GetInstance().OwnsItem(UnlockRoomItem.Key));
    }
}
