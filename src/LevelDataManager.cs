/*
 * Keeps per-level play statistics and unlocked bonus-level keys for the player. They are loaded as
 * JSON from SaveData when the component wakes and written back after most changes. Awake registers
 * the component as the static instance returned by GetInstance, so callers must not use it before
 * that Awake runs. The Record methods create a level's entry on first use and count attempts,
 * revives and hints until the level is marked cleared, and the first-clear getters report those
 * counts only once it has been. Each Record method and AddBonusLevel first recreate playerData if
 * it is null.
 */
using System;
using UnityEngine;

public class LevelDataManager : MonoBehaviour
{
    private static LevelDataManager instance;
    
    protected PlayerLevelData playerData;

    public static LevelDataManager GetInstance()
    {
        return LevelDataManager.instance;
    }
    
    private static void SetInstance(LevelDataManager manager)
    {
        LevelDataManager.instance = manager;
    }

    private void Awake()
    {
        LevelDataManager.SetInstance(this);
        this.LoadData();
    }

    public void LoadData()
    {    
        string json = global::SaveData.GetLevelData();
        // A missing or empty save starts from a fresh PlayerLevelData instead of being parsed.
        if (string.IsNullOrEmpty(json))
        {
            this.playerData = new PlayerLevelData();
            return;
        }
        this.playerData = JsonUtility.FromJson<PlayerLevelData>(json);
    }

    public void SaveData()
    {
        global::SaveData.SetLevelData(JsonUtility.ToJson(this.playerData));
    }

    public void AddBonusLevel(string key)
    {
        if (this.playerData == null)
        {
            this.playerData = new PlayerLevelData();
        }
        // Duplicate keys are ignored and cause no save.
        if (this.playerData.List_BonusLevel.Contains(key))
        {
            return;
        }
        this.playerData.List_BonusLevel.Add(key);
        this.SaveData();
    }

    public bool HasBonusLevel(string key)
    {
        return this.playerData != null && this.playerData.List_BonusLevel.Contains(key);
    }

    public void RecordLevelStart(int level)
    {
        if (this.playerData == null)
        {
            this.playerData = new PlayerLevelData();
        }
        if (!this.playerData.Dic_Data.ContainsKey(level))
        {
            this.playerData.Dic_Data.Add(level, new LevelData(level));
        }
        // TotalTimes counts every start, while FirstClearTimes counts only starts made before the
        // level is cleared: three starts followed by a clear leave FirstClearTimes at 3, and later
        // starts raise only TotalTimes.
        this.playerData.Dic_Data[level].TotalTimes += 1;
        if (!this.playerData.Dic_Data[level].IsClear)
        {
            this.playerData.Dic_Data[level].FirstClearTimes += 1;
        }
        this.SaveData();
    }

    public void RecordFirstClearRevive(int level)
    {
        if (this.playerData == null)
        {
            this.playerData = new PlayerLevelData();
        }
        if (!this.playerData.Dic_Data.ContainsKey(level))
        {
            this.playerData.Dic_Data.Add(level, new LevelData(level));
        }
        if (!this.playerData.Dic_Data[level].IsClear)
        {
            // Revives, like hints below, are counted and saved only while the level is still
            // uncleared.
            this.playerData.Dic_Data[level].FirstClearReviveTimes++;
            this.SaveData();
        }
    }

    public void RecordFirstClearHint(int level)
    {
        if (this.playerData == null)
        {
            this.playerData = new PlayerLevelData();
        }
        if (!this.playerData.Dic_Data.ContainsKey(level))
        {
            this.playerData.Dic_Data.Add(level, new LevelData(level));
        }
        if (!this.playerData.Dic_Data[level].IsClear)
        {
            this.playerData.Dic_Data[level].FirstClearHintTimes += 1;
            this.SaveData();
        }
    }

    public void MarkLevelCleared(int level)
    {
        // Only levels that already have an entry from a Record call can be marked; IsClear changes
        // in memory and reaches storage with the next call that saves.
        if (this.playerData == null || !this.playerData.Dic_Data.ContainsKey(level))
        {
            return;
        }
        this.playerData.Dic_Data[level].IsClear = true;
    }

    public int GetTotalTimes(int level)
    {
        if (this.playerData == null)
        {
            return 0;
        }
        if (this.playerData.Dic_Data.ContainsKey(level))
        {
            return this.playerData.Dic_Data[level].TotalTimes;
        }
        return 0;
    }

    public int GetFirstClearTimes(int level)
    {
        if (this.playerData == null)
        {
            return 0;
        }
        if (this.playerData.Dic_Data.ContainsKey(level))
        {
            // Before the level is cleared this returns 0 even when attempts have been counted; the
            // revive and hint getters below follow the same rule.
            if (!this.playerData.Dic_Data[level].IsClear)
            {
                return 0;
            }
            return this.playerData.Dic_Data[level].FirstClearTimes;
        }
        return 0;
    }

    public int GetFirstClearReviveTimes(int level)
    {
        if (this.playerData == null)
        {
            return 0;
        }
        if (this.playerData.Dic_Data.ContainsKey(level))
        {
            if (!this.playerData.Dic_Data[level].IsClear)
            {
                return 0;
            }
            return this.playerData.Dic_Data[level].FirstClearReviveTimes;
        }
        return 0;
    }

    public int GetFirstClearHintTimes(int level)
    {
        if (this.playerData == null)
        {
            return 0;
        }
        if (this.playerData.Dic_Data.ContainsKey(level))
        {
            if (!this.playerData.Dic_Data[level].IsClear)
            {
                return 0;
            }
            return this.playerData.Dic_Data[level].FirstClearHintTimes;
        }
        return 0;
    }
}
