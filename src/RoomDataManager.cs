/*
 * Holds the player's owned room items and visitor placements, stored as RoomData JSON in
 * PlayerPrefs under one key and saved after each change. Visitors are assigned to unlocked visitor
 * rooms from RoomSetting, each holding up to 4, which matches the slot limit in
 * RoomAreaUnit.SpawnVisitor. Awake sets the static instance and loads data, so the other methods
 * assume roomData is already set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RoomDataManager : MonoBehaviour
{
    private static RoomDataManager instance;

    private const string SaveKey = "PlayerRoomData";

    private RoomData roomData;

    public static RoomDataManager GetInstance()
    {
        return RoomDataManager.instance;
    }

    private static void SetInstance(RoomDataManager manager)
    {
        RoomDataManager.instance = manager;
    }

    private void Awake()
    {
        RoomDataManager.SetInstance(this);
        this.LoadData();
    }
    
    public void LoadData()
    {
        string json = PlayerPrefs.GetString(SaveKey, "");
        if (string.IsNullOrEmpty(json))
        {
            this.roomData = new RoomData();
            return;
        }
        this.roomData = JsonUtility.FromJson<RoomData>(json);
    }
    
    public void SaveData()
    {
        string value = JsonUtility.ToJson(this.roomData);
        PlayerPrefs.SetString(SaveKey, value);
        PlayerPrefs.Save();
    }

    public void AddOwnedItem(string itemKey)
    {
        if (!this.roomData.OwnItem.Contains(itemKey))
        {
            this.roomData.OwnItem.Add(itemKey);
            this.SaveData();
        }
    }

    public bool OwnsItem(string itemKey)
    {
        // Items listed as defaults in RoomSetting count as owned without being saved.
        return this.roomData.OwnItem.Contains(itemKey) || RoomSetting.GetRoomSettingInstance().HasDefaultItem(itemKey);
    }

    /// <summary>
    /// 添加访客，返回所在房间 Key
    /// </summary>
    public string TryAssignVisitor(string visitorKey)
    {
        // Returns an empty string when the visitor is already placed or every slot is taken, so
        // callers treat empty as failure.
        if (this.roomData.Dic_Visitor.ContainsKey(visitorKey) || this.IsVisitorSlotsFull())
        {
            return string.Empty;
        }
        string result = string.Empty;
        // Rooms are tried in RoomAreas order, and the first unlocked visitor room with fewer than
        // 4 visitors wins: with room A holding 4 and room B holding 1, the visitor goes to B.
        foreach (RoomAreaConfig roomAreaConfig in RoomSetting.GetRoomSettingInstance().RoomAreas)
        {
            if (roomAreaConfig.IsVisitorRoom && !roomAreaConfig.IsAreaLocked())
            {
                int visitorCount = 0;
                foreach (KeyValuePair<string, VisitorData> keyValuePair in this.roomData.Dic_Visitor)
                {
                    if (keyValuePair.Value.RoomKey == roomAreaConfig.Key)
                    {
                        visitorCount++;
                    }
                }
                if (visitorCount < 4)
                {
                    result = roomAreaConfig.Key;
                    break;
                }
            }
        }
        // The visitor is added only when a room has space.
        if (!string.IsNullOrEmpty(result))
        {
            this.roomData.Dic_Visitor.Add(visitorKey, new VisitorData(visitorKey, result));
            this.SaveData();
        }
        return result;
    }

    public bool HasVisitor(string visitorKey)
    {
        return this.roomData.Dic_Visitor.ContainsKey(visitorKey);
    }

    public bool IsVisitorSlotsFull()
    {
        int capacity = 0;
        foreach (RoomAreaConfig roomAreaConfig in RoomSetting.GetRoomSettingInstance().RoomAreas)
        {
            if (roomAreaConfig.IsVisitorRoom && !roomAreaConfig.IsAreaLocked())
            {
                // Capacity is 4 per unlocked visitor room; with no such room it is 0 and this
                // always reports full.
                capacity += 4;
            }
        }
        return this.roomData.Dic_Visitor.Count >= capacity;
    }

    public bool HasUnassignedVisitor()
    {
        foreach (VisitorConfig visitorConfig in RoomSetting.GetRoomSettingInstance().VisitorConfigs)
        {
            // True when any unlocked visitor in the settings has not yet been placed in a room.
            if (!this.HasVisitor(visitorConfig.Key) && !visitorConfig.IsVisitorLocked())
            {
                return true;
            }
        }
        return false;
    }

    public string GetRandomVisitorKey()
    {
        List<string> list = new List<string>(this.roomData.Dic_Visitor.Keys);
        if (list.Count > 0)
        {
            // Random.Range with ints excludes the upper bound, so each placed visitor is equally
            // likely.
            return list[UnityEngine.Random.Range(0, list.Count)];
        }
        return string.Empty;
    }

    public string[] GetVisitorKeysForRoom(string roomKey)
    {
        List<string> list = new List<string>();
        foreach (KeyValuePair<string, VisitorData> keyValuePair in this.roomData.Dic_Visitor)
        {
            // Matches on the room key stored when the visitor was assigned.
            if (keyValuePair.Value.RoomKey == roomKey)
            {
                list.Add(keyValuePair.Key);
            }
        }
        return list.ToArray();
    }
}
