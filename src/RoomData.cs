/*
 * Serializable room save data holds owned item keys plus placed visitors. The visitors are kept in
 * a dictionary at runtime and mirrored into a list, because JsonUtility does not serialize
 * dictionaries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RoomData: ISerializationCallbackReceiver
{
    public List<string> OwnItem = new List<string>();

    [SerializeField]
    private List<VisitorData> List_Visitor = new List<VisitorData>();
    
    public Dictionary<string, VisitorData> Dic_Visitor = new Dictionary<string, VisitorData>();

    /// <summary>
    /// 序列化前
    /// </summary>
    public void OnBeforeSerialize()
    {
        this.List_Visitor = new List<VisitorData>(this.Dic_Visitor.Values);
    }

    public void OnAfterDeserialize()
    {
        foreach (VisitorData data in List_Visitor)
        {
            // Rebuilds the lookup by VisitorData.Key; a repeated key keeps the last entry.
            Dic_Visitor[data.Key] = data;
        }
    }
}

[Serializable]
public class VisitorData
{
    public string Key;

    public string RoomKey;

    public VisitorData(string key, string roomKey)
    {
        Key = key;
        RoomKey = roomKey;
    }
}
