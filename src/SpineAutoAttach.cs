/*
 * Replaces clothing attachments on a Spine skeleton with regions from an atlas loaded as
 * Skin/<key>_Atlas, keyed by forceSetSkin or else by SkinManager's skin in use. Start hooks the
 * renderer's OnRebuild so the atlas is reapplied whenever the skeleton rebuilds. It also follows
 * skin-change events unless autoUpdate is off or a skin is forced. ApplyAtlas tracks which slots
 * it replaced, so slots covered by the previous skin but not the new one fall back to the
 * clothes000 region.
 */
using Spine;
using Spine.Unity;
using Spine.Unity.AttachmentTools;
using System.Collections.Generic;
using UnityEngine;

public class SpineAutoAttach : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

        skeletonRenderer=GetComponent<SkeletonRenderer>();
        skeletonRenderer.OnRebuild += ApplyAtlas;
        RefreshSkin();
        // Subscription and the removal in OnDestroy test the same condition, so the handler is
        // removed exactly when it was added, provided those fields do not change in between.
        if (autoUpdate&&SkinManager.GetInstance()!=null&&forceSetSkin==null)
        {
            SkinManager.GetInstance().OnUseSkinChange += RefreshSkin;
        }

    }

    void OnDestroy()
    {
        if (autoUpdate&&SkinManager.GetInstance()!=null&&forceSetSkin==null)
        {
            SkinManager.GetInstance().OnUseSkinChange -= RefreshSkin;
        }
    }

    public void RefreshSkin()
    {
        if (SkinManager.GetInstance() == null)
        {
            return;
        }
        atlasAsset = Resources.Load<SpineAtlasAsset>("Skin/" + (forceSetSkin == null ? SkinManager.GetInstance().GetUseSkin() : forceSetSkin.Key) + "_Atlas");
        // If the skeleton is not yet valid, the loaded atlas is applied later through the
        // OnRebuild hook.
        if (skeletonRenderer.valid)
        {
            ApplyAtlas(skeletonRenderer);
        }
    }
    #region
    public bool autoUpdate=true;
    [HideInInspector]
    public SkinConfig forceSetSkin;
    private bool attachClone = true;
    private SkeletonRenderer skeletonRenderer;
    /// <summary>
    /// Slot有变化
    /// </summary>
    private List<Slot> changeSlotNew = new List<Slot>();
    /// <summary>
    /// Slo无变化
    /// </summary>
    private List<Slot> changeSlotOld = new List<Slot>();

    private SpineAtlasAsset atlasAsset;

    private void HandleAttach()
    {
        if (SkinManager.GetInstance() == null)
        {
            return;
        }
        // Seeds the tracked slots from the fixed cloth01 atlas so the first apply knows which
        // slots a skin may touch. A region named a_b_hat maps to slot hat; a name with no
        // underscore is used whole.
        SpineAtlasAsset spineAtlasAsset = Resources.Load<SpineAtlasAsset>("Skin/cloth01_Atlas");

        Atlas atlas = spineAtlasAsset.GetAtlas();

        foreach (AtlasRegion region in atlas)
        {
            // 将最后一个_下划线后面的字符改成Slot名字
            string slotName = region.name.Substring(region.name.LastIndexOf('_') + 1);
            Slot slot = skeletonRenderer.Skeleton.FindSlot(slotName);
            if (slot != null)
            {
                changeSlotOld.Add(slot);
            }
        }
    }
    private void ApplyAtlas(SkeletonRenderer skeletonRenderer)
    {
        if (changeSlotOld.Count <= 0)
        {
            HandleAttach();
        }
        if (atlasAsset == null)
        {
            return;
        }
        {
            // Moves last time's changed slots into the pending list; each slot the new atlas
            // covers is removed from it below, leaving those that need the fallback.
            if (changeSlotOld.Count > 0)
            {
                changeSlotNew.AddRange(changeSlotOld);
                changeSlotOld.Clear();
            }

            Atlas atlas = atlasAsset.GetAtlas();
            float scale = skeletonRenderer.skeletonDataAsset.scale;


            AtlasRegion defaultRegion = atlas.FindRegion("clothes000");

            // 遍历所有AtlasRegion并将它们附加到skeleton上
            foreach (AtlasRegion region in atlas)
            {
                // 将最后一个_下划线后面的字符改成Slot名字
                string slotName = region.name.Substring(region.name.LastIndexOf('_') + 1);
                Slot slot = skeletonRenderer.Skeleton.FindSlot(slotName);

                if (slot == null)
                {
                    // clothes000 is the fallback region and has no slot of its own, so it is
                    // skipped silently.
                    if (region.name != "clothes000")
                    {
                        Debug.LogError("No Slot: " + region.name + "===" + slotName);
                    }
                    continue;
                }

                Attachment slotDefault = slot.Attachment;
                if (region == null)
                {
                    slot.Attachment = null;
                    continue;
                }


                // Cloning the slot's current attachment keeps its kind and placement while
                // swapping in the region; without one, a plain region attachment is built.
                if (attachClone && slotDefault != null)
                {
                    slot.Attachment = slotDefault.GetRemappedClone(region, true, true, scale);
                }
                else
                {
                    slot.Attachment = region.ToRegionAttachment(region.name, scale);
                }
                changeSlotOld.Add(slot);
                changeSlotNew.Remove(slot);
            }

            if (changeSlotNew.Count > 0)
            {
                // Slots the new atlas does not cover get the fallback region.
                // As above, no region empties the slot; an empty slot stays empty.
                changeSlotNew.ForEach(a => a.Attachment = defaultRegion == null ? null : a.Attachment?.GetRemappedClone(defaultRegion, true, true, scale));
                changeSlotOld.AddRange(changeSlotNew);
                changeSlotNew.Clear();
            }
        }
    }
    [ContextMenu("Test Force")]
    private void ForceAttach()
    {
        atlasAsset = Resources.Load<SpineAtlasAsset>("Skin/" + forceSetSkin.Key + "_Atlas");
        ApplyAtlas(skeletonRenderer);
    }
    #endregion
}
