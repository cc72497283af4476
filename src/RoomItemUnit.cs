using System;
using UnityEngine;

/// <summary>
/// One placeable item. Units in GroupUnits are variants of one slot, and at most one of them is
/// shown.
/// </summary>
public class RoomItemUnit : MonoBehaviour
{
    public RoomItemConfig m_Config;

    [Space]
    public RoomItemUnit[] GroupUnits;

    public Transform[] EffectPoint;

    public Transform ShowButtonRoot;
    
    public void RefreshVisibility()
    {
        if (RoomDataManager.GetInstance() == null)
        {
            return;
        }
        if (m_Config.Type == RoomItemConfig.ItemType.Visitor)
        {
            // Visitor-type items are always hidden here. SpawnVisitor shows them through ShowItem.
            base.gameObject.SetActive(false);
        }
        else
        {
            base.gameObject.SetActive(RoomDataManager.GetInstance().OwnsItem(m_Config.Key));
        }
        foreach (RoomItemUnit roomItemUnit in GroupUnits)
        {
            // An owned variant with a higher Index takes the place of this one, which works as an
            // upgrade order.
            if (roomItemUnit.m_Config.Index > m_Config.Index && RoomDataManager.GetInstance().OwnsItem(roomItemUnit.m_Config.Key))
            {
                base.gameObject.SetActive(false);
                return;
            }
        }
    }
    
    public void ShowItem(bool playEffect = true)
    {
        base.gameObject.SetActive(true);
        RoomItemUnit[] array = GroupUnits;
        
        foreach (RoomItemUnit roomItemUnit in array)
        {
            // Hides the other variants in the group so that only this one stays visible.
            if (roomItemUnit != this)
            {
                roomItemUnit.gameObject.SetActive(false);
            }
        }
        Animation[] componentsInChildren = base.gameObject.GetComponentsInChildren<Animation>();
        foreach (Animation animation in componentsInChildren)
        {
            animation.Play();
        }
        if (playEffect)
        {
            ParticleSystem original = Resources.Load<ParticleSystem>("Particles/RoomShow");
            if (this.EffectPoint.Length != 0)
            {
                Transform[] effectPoint = EffectPoint;
                foreach (Transform parent in effectPoint)
                {
                    ParticleSystem particleSystem2 = Instantiate(original, parent);
                    particleSystem2.transform.localPosition = Vector3.zero;
                    // Each effect copy is destroyed after 2 s, so repeated shows do not pile up.
                    Destroy(particleSystem2.gameObject, 2f);
                }
            }
            else
            {
                ParticleSystem particleSystem3 = Instantiate(original, base.transform);
                particleSystem3.transform.localPosition = Vector3.zero;
                Destroy(particleSystem3.gameObject, 2f);
            }
            // Only shown with the effect, so shows without the effect, such as visitor spawns, are
            // not tracked.
            EventTracker.TrackEvent("Common:get");
        }
    }
}
