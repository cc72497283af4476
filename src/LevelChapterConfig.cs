/*
 * Asset for one chapter: its index, ordered levels, a separate bonus level, background names,
 * character position and title.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Game Config/Level Chapter Config")]
public class LevelChapterConfig : ScriptableObject
{
    public int ChapterIndex;
    public LevelConfig[] Levels;

    [Space]
    public LevelConfig BonusLevel;

    [Space]
    public string ChapterBackground;
    public string SkinBackground;

    public string MainBackground;

    public Vector3 CharacterPosition;

    public string Title;

}
