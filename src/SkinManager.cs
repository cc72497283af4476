/*
 * Keeps the player's skin state, a SkinOwn record, in PlayerPrefs as JSON under PlayerSkinData.
 * Awake sets the static instance and loads the record, and each change except ResetProgress saves
 * it straight back. The default skin from SkinSetting is never added to Own, but it counts as
 * owned in OwnsSkin and GetOwnedCount.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SkinOwn
{
    public int ShowIndex;
    public int ProgressValue;
    public string UseSkin;
    public List<string> Own = new List<string>();

    public SkinOwn(string useSkin)
    {
        UseSkin = useSkin;
        ProgressValue = 0;
        ShowIndex = 0;
    }
}

public class SkinManager : MonoBehaviour
{
    static SkinManager instance;
    public static SkinManager GetInstance()
    {
        return instance;
    }

    const string DataName = "PlayerSkinData";
    SkinOwn myData;
    public System.Action OnUseSkinChange;
    /// <summary>
    /// Set when AddOwnedSkin adds a new key and cleared by ConsumeNewSkinFlag, so each addition is
    /// reported once; it is not saved.
    /// </summary>
    private bool ownChange = false;

    public int GetShowIndex()
    {
        return myData.ShowIndex;
    }

    public int GetProgressValue()
    {
        return myData.ProgressValue;
    }

    public string GetUseSkin()
    {
        return myData.UseSkin;
    }

    public bool ConsumeNewSkinFlag()
    {
        if (ownChange)
        {
            ownChange = false;
            return true;
        }
        return false;
    }

    void Awake()
    {
        instance = this;
        LoadData();
    }

    public void LoadData()
    {
        string dataString = PlayerPrefs.GetString(DataName, "");
        // With no saved data, a new record starts on the default skin with an empty Own list.
        if (string.IsNullOrEmpty(dataString))
        {
            myData = new SkinOwn(SkinSetting.GetSkinSettingInstance().DefaultSkin.Key);
        }
        else
        {
            myData = JsonUtility.FromJson<SkinOwn>(dataString);
        }
    }

    public void SaveData()
    {
        string jsonData = JsonUtility.ToJson(myData);
        PlayerPrefs.SetString(DataName, jsonData);
        PlayerPrefs.Save();
    }

    public void ResetProgress()
    {
        myData.ProgressValue = 0;
    }

    public int AddProgress(int value)
    {
        // Progress is clamped to 0..100 and a full bar is reset to 0, yet the clamped value is
        // returned: 90 plus 30 stores 0 and returns 100.
        int progress = myData.ProgressValue = Mathf.Clamp(myData.ProgressValue + value, 0, 100);       
        if (myData.ProgressValue >= 100)
        {
            ResetProgress();
        }
        SaveData();
        return progress;
    }

    public void AddOwnedSkin(string key)
    {
        if (myData.Own.Contains(key))
        {
            return;
        }
        myData.Own.Add(key);
        ownChange = true;
        SaveData();
    }

    public void SetShowIndex(int i)
    {
        // An index at or beyond Skins.Length is reset to 0.
        if (i >= SkinSetting.GetSkinSettingInstance().Skins.Length)
        {
            myData.ShowIndex = 0;
        }
        else
        {
            myData.ShowIndex = i;
        }
        SaveData();
    }

    public bool OwnsSkin(string key)
    {
        return myData.Own.Contains(key) || SkinSetting.GetSkinSettingInstance().DefaultSkin != null && key == SkinSetting.GetSkinSettingInstance().DefaultSkin.Key;
    }
  
    public int GetOwnedCount()
    {
        // The extra 1 counts the default skin, which Own never holds.
        return myData.Own.Count + 1;
    }

    public void SetUseSkin(string skin)
    {
        myData.UseSkin = skin;
        SaveData();
        if (OnUseSkinChange != null)
        {
            OnUseSkinChange();
        }
    }
}
