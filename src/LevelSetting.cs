/*
 * Holds the chapter list and resolves levels and chapters from it. The shared instance is loaded
 * lazily, and the Resources asset it loads depends on the release channel and the saved A/B test
 * mode. Levels are reached by a flat index built from every chapter's Levels array in order; bonus
 * levels are left out of it. The chapter helpers find a level's chapter and step to the next
 * chapter, wrapping from the last to the first.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Game Config/Level Setting")]
public class LevelSetting : ScriptableObject
{
    private static LevelSetting _instance;

    public LevelChapterConfig[] Chapters;

    /// <summary>
    /// Flattened level list, built on first use and never rebuilt, so later changes to Chapters do
    /// not reach it.
    /// </summary>
    private List<LevelConfig> levelList;

    public static LevelSetting GetLevelSettingInstance()
    {
        if (_instance == null)
        {
            LoadLevelSettingAsset();
        }
        return _instance;
    }

    public IList<LevelConfig> GetLevelList()
    {
        if (levelList == null)
        {
            levelList = new List<LevelConfig>();

            for (int i = 0; i < Chapters.Length; i++)
            {
                levelList.AddRange(Chapters[i].Levels);
            }
        }

        // Returns a read-only view, so callers cannot add to or remove from the cache.
        return levelList.AsReadOnly();
    }

    public static void LoadLevelSettingAsset()
    {
        // DefaultPlatformVersion returns ChineseAndroid, so the A/B check below decides the asset.
        if (GameSetting.DefaultPlatformVersion() == ReleaseChannel.ChineseAndroid || GameSetting.DefaultPlatformVersion() == ReleaseChannel.AppstoreCN)
        {
            // Modes B and D load "Level Setting_B"; every other mode loads "Level Setting". The
            // choice is made once and kept while the instance stays cached.
            if (SaveData.GetCurrentAbMode() == SaveData.AbTestMode.Mode_B || SaveData.GetCurrentAbMode() == SaveData.AbTestMode.Mode_D)
            {
                _instance = Resources.Load<LevelSetting>("Level Setting_B");
            }
            else
            {
                _instance = Resources.Load<LevelSetting>("Level Setting");
            }
        }
        else
        {
            _instance = Resources.Load<LevelSetting>("Level Setting");
        }
    }

    public LevelConfig GetLevelAt(int index)
    {
        // Out-of-range indices fall back to the first level: with 40 levels, index 40 or -1
        // returns level 0.
        if (index >= GetLevelList().Count || index < 0)
        {
            index = 0;
        }
        return GetLevelList()[index];
    }

    public LevelChapterConfig FindChapterOfLevel(LevelConfig config)
    {
        for (int i = 0; i < Chapters.Length; i++)
        {
            for (int j = 0; j < Chapters[i].Levels.Length; j++)
            {
                if (Chapters[i].Levels[j] == config
                    || Chapters[i].BonusLevel == config)
                {
                    return Chapters[i];
                }
            }
        }

        return null;
    }

    public LevelChapterConfig GetNextChapter(LevelChapterConfig chapterConfig)
    {
        // The last chapter wraps to the first; a chapter not in the array gives null.
        if (chapterConfig == Chapters[Chapters.Length-1])
        {
            return Chapters[0];
        }

        for (int i = 0 ; i < Chapters.Length ; i ++)
        {
            if (Chapters[i] == chapterConfig)
            {
                return Chapters[i + 1];
            }
        }

        return null;
    }

	#region Custom Function
	[ContextMenu("Sort Config Index")]
	void SortConfigIndex()
	{
	}
	#endregion
}
