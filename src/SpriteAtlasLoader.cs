/*
 * Returns sprites by name from atlases stored under Resources/UI/Atlas, loading each atlas at most
 * once and caching it by its SpriteAtlasKind.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

/// <summary>
/// 图集管理器，负责加载并缓存图集
/// </summary>
public class SpriteAtlasLoader
{
    /// <summary>
    /// 缓存的图集
    /// </summary>
    static Dictionary<SpriteAtlasKind, SpriteAtlas> atlasCache = new Dictionary<SpriteAtlasKind, SpriteAtlas>();

    /// <summary>
    /// 获取图集内的图片
    /// </summary>
    /// <returns></returns>
    public static Sprite GetSprite(SpriteAtlasKind atlasName, string key)
    { 
        // 根据指定图集获取名称
        if (!atlasCache.ContainsKey(atlasName))
        {
            // The path comes from the enum name, e.g. Game loads "UI/Atlas/Game".
            atlasCache[atlasName] = Resources.Load<SpriteAtlas>("UI/Atlas/" + atlasName.ToString());
        }

        // SpriteAtlas.GetSprite returns a copy, so each call creates a new Sprite object.
        return atlasCache[atlasName].GetSprite(key);
    }

    public enum SpriteAtlasKind
    {
        Game = 0
    }
}
