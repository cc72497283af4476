// Stand-in for the TORVILOR settings and rating module: a reader that hands out one settings asset
// per type (loaded from Resources by the asset type's name, else a blank one), the settings asset
// base, and the five-stars-rate reward model.
using UnityEngine;

namespace TORVILOR
{
    public class SettingAsset : UnityEngine.ScriptableObject { }

    public static class IScriptableObjectReader<TAsset, TBase> where TAsset : TBase where TBase : UnityEngine.ScriptableObject
    {
        static TAsset asset;
        static IScriptableObjectReader() { Engine.Resetting += () => asset = null; }

        public static TAsset ScriptableObject
        {
            get
            {
                if (asset == null)
                    asset = Resources.Load<TAsset>(typeof(TAsset).Name) ?? UnityEngine.ScriptableObject.CreateInstance<TAsset>();
                return asset;
            }
        }
    }
}

namespace TORVILOR.MODULE.FiveStarsRate
{
    public class RewardModel
    {
        public float buttCloseCountdown;
    }
}
