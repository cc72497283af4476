// Stand-in for the Spine runtime (Spine, Spine.Unity, Spine.Unity.AttachmentTools); it draws nothing.
// A SkeletonDataAsset lists slots (with their setup attachment) and animations (name, duration); a
// skeleton's slots hold attachments that really swap; a SpineAtlasAsset lists its regions by name;
// AnimationState records what is set on each track.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Spine
{
    [Serializable]
    public class Animation
    {
        public string name;
        public float duration;
        public string Name => name;
        public float Duration => duration;
    }

    [Serializable]
    public class SlotData
    {
        public string name;
        /// <summary>The setup pose's attachment; empty for none.</summary>
        public string attachmentName;
    }

    public abstract class Attachment
    {
        protected Attachment(string name) { Name = name; }
        public string Name { get; }
    }

    public class RegionAttachment : Attachment
    {
        public RegionAttachment(string name) : base(name) { }
        /// <summary>The atlas region drawn; null for the skeleton's own setup art.</summary>
        public AtlasRegion Region { get; set; }
    }

    public class Slot
    {
        public Slot(SlotData data)
        {
            Data = data;
            if (!string.IsNullOrEmpty(data.attachmentName)) Attachment = new RegionAttachment(data.attachmentName);
        }
        public SlotData Data { get; }
        public Attachment Attachment { get; set; }
    }

    public class Skeleton
    {
        public Skeleton(IEnumerable<SlotData> slots) { Slots = slots.Select(s => new Slot(s)).ToList(); }
        public List<Slot> Slots { get; }
        public float ScaleX { get; set; } = 1f;
        public float ScaleY { get; set; } = 1f;
        /// <summary>
        /// A null slotName is matched like any other name here, so it gives null or a slot whose
        /// name is null, whereas the Spine runtime throws ArgumentNullException.
        /// </summary>
        public Slot FindSlot(string slotName) => Slots.FirstOrDefault(s => s.Data.name == slotName);
    }

    public class AtlasRegion
    {
        public string name;
    }

    public class Atlas : IEnumerable<AtlasRegion>
    {
        readonly List<AtlasRegion> regions;
        public Atlas(IEnumerable<string> names) { regions = names.Select(n => new AtlasRegion { name = n }).ToList(); }
        public AtlasRegion FindRegion(string name) => regions.FirstOrDefault(r => r.name == name);
        public IEnumerator<AtlasRegion> GetEnumerator() => regions.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class TrackEntry
    {
        public int TrackIndex { get; internal set; }
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
    }

    public class AnimationState
    {
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            if (animation == null) throw new ArgumentNullException(nameof(animation));
            return tracks[trackIndex] = new TrackEntry { TrackIndex = trackIndex, Animation = animation, Loop = loop };
        }

        public TrackEntry GetCurrent(int trackIndex) => tracks.TryGetValue(trackIndex, out var e) ? e : null;
    }
}

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        public float scale = 0.01f;
        public SlotData[] slots;
        public Spine.Animation[] animations;
        internal Spine.Animation FindAnimation(string name) => animations.FirstOrDefault(a => a.name == name);
    }

    public class SpineAtlasAsset : ScriptableObject
    {
        /// <summary>The names of the atlas's regions.</summary>
        public string[] regions;
        [NonSerialized] Atlas atlas;
        public Atlas GetAtlas() => atlas ??= new Atlas(regions);
    }

    public class AnimationReferenceAsset : ScriptableObject
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string animationName;
        public Spine.Animation Animation => skeletonDataAsset == null ? null : skeletonDataAsset.FindAnimation(animationName);
    }

    public delegate void SkeletonRendererDelegate(SkeletonRenderer skeletonRenderer);

    [RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        [NonSerialized] public bool valid;
        [NonSerialized] Skeleton m_Skeleton;
        [field: NonSerialized] public event SkeletonRendererDelegate OnRebuild;

        public Skeleton Skeleton { get { Initialize(false); return m_Skeleton; } }
        public Skeleton skeleton => Skeleton;

        /// <summary>Builds the skeleton from skeletonDataAsset (again, with overwrite) and raises OnRebuild.</summary>
        public virtual void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            valid = false;
            m_Skeleton = null;
            if (skeletonDataAsset == null) return;
            m_Skeleton = new Skeleton(skeletonDataAsset.slots);
            valid = true;
            OnRebuild?.Invoke(this);
        }

        protected virtual void Awake() => Initialize(false);
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        [NonSerialized] AnimationState state;

        public AnimationState AnimationState { get { Initialize(false); return state; } }

        public override void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            state = skeletonDataAsset == null ? null : new AnimationState();
            base.Initialize(overwrite);
        }
    }
}

namespace Spine.Unity.AttachmentTools
{
    /// <summary>
    /// Both extensions here ignore their scale argument, and GetRemappedClone also ignores its two
    /// flags, so each result carries only the name and the region, whereas the Spine runtime uses
    /// these arguments to size the new attachment.
    /// </summary>
    public static class AttachmentCloneExtensions
    {
        /// <summary>A copy of the attachment (same name) that draws the given region.</summary>
        public static Attachment GetRemappedClone(this Attachment o, AtlasRegion atlasRegion, bool cloneMeshAsLinked = true, bool useOriginalRegionSize = false, float scale = 0.01f)
            => new RegionAttachment(o.Name) { Region = atlasRegion };

        public static RegionAttachment ToRegionAttachment(this AtlasRegion region, string attachmentName, float scale = 0.01f)
            => new RegionAttachment(attachmentName) { Region = region };
    }
}
