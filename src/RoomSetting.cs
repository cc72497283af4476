/*
 * Holds room areas, room items and visitors in one shared asset, loaded lazily from Resources as
 * "Room Setting". It answers whether a key is among the default items. It also reports whether the
 * normal or random item lists have anything left that the player could take.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Game Config/Room Setting")]
public class RoomSetting : ScriptableObject
{
    private static RoomSetting instance;

    public RoomAreaConfig[] RoomAreas;
    public RoomAreaConfig[] DefaultAreas;

    [Space]
    public RoomItemConfig[] RandomConfigs;
    public RoomItemConfig[] NormalConfigs;
    public RoomItemConfig[] DefaultItems;
    
    [Space]
    public VisitorConfig[] VisitorConfigs;
    public VisitorConfig[] VisitorFirstConfigs;

    /// <summary>
    /// Default items by Key, built on first HasDefaultItem call and then reused.
    /// </summary>
    private Dictionary<string, RoomItemConfig> _defaultItemDic;

    public static RoomSetting GetRoomSettingInstance()
    {
        if (instance == null)
        {
            instance = Resources.Load<RoomSetting>("Room Setting");
        }

        return instance;
    }

    public bool HasDefaultItem(string key)
    {
        if (_defaultItemDic == null)
        {
            _defaultItemDic = new Dictionary<string, RoomItemConfig>();

            foreach (var item in this.DefaultItems)
            {
                // Dictionary.Add throws ArgumentException if two default items share an asset
                // name.
                _defaultItemDic.Add(item.Key, item);
            }
        }
        return _defaultItemDic.ContainsKey(key);
    }

    /// <summary>
    /// Returns false as soon as one item is unlocked but not owned; true when each item is either
    /// still locked or already owned, and true for an empty array.
    /// </summary>
    public bool AreNormalItemsUnlocked()
    {
        foreach (var config in NormalConfigs)
        {
            if (!config.IsItemLocked() && !RoomDataManager.GetInstance().OwnsItem(config.Key))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Same rule as AreNormalItemsUnlocked, applied to RandomConfigs.
    /// </summary>
    public bool AreRandomItemsUnlocked()
    {
        foreach (var config in RandomConfigs)
        {
            if (!config.IsItemLocked() && !RoomDataManager.GetInstance().OwnsItem(config.Key))
            {
                return false;
            }
        }

        return true;
    }

}
