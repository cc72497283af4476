/*
 * Serializable per-level progress records, kept in a dictionary by Key; Unity cannot serialize the
 * dictionary, so it is mirrored into a list around each serialization.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class LevelData
{
    public int Key;//关卡key
    public int TotalTimes;//关卡通关次数
    public int FirstClearTimes;//第一次通关花费的时间
    public int FirstClearReviveTimes;//第一次通关复活次数
    public int FirstClearHintTimes;//第一次提示次数
    public bool IsClear;//是否通关

    public LevelData(int key)
    {
        this.Key = key;
    }
}

[Serializable]
public class PlayerLevelData : UnityEngine.ISerializationCallbackReceiver
{   
    //继承序列化接口
    [UnityEngine.SerializeField]List<LevelData> List_Data = new List<LevelData>();
    public List<string> List_BonusLevel =  new List<string>();
    public Dictionary<int, LevelData> Dic_Data = new Dictionary<int, LevelData>();

    public void OnBeforeSerialize() //在序列化之前执行
    {
        // Rebuilt from the dictionary each time, so the list is only a transport copy.
        List_Data = new List<LevelData>(Dic_Data.Values);
    }
    
    public void OnAfterDeserialize()//在反序列化之后执行
    {
        // Adds into the existing dictionary without clearing it; if two records share a Key, the
        // later one wins.
        foreach (var item in List_Data)
            Dic_Data[item.Key] = item;
    }

}
