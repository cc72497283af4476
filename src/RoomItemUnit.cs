/*
 * Shows or hides one room decoration according to ownership; units in a group are alternatives,
 * and only one is displayed at a time.
 */
using System;
using UnityEngine;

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
        // Visitor-type items are kept hidden by this refresh regardless of ownership.
        if (m_Config.Type == RoomItemConfig.ItemType.Visitor)
        {
            base.gameObject.SetActive(false);
        }
        else
        {
            base.gameObject.SetActive(RoomDataManager.GetInstance().OwnsItem(m_Config.Key));
        }
        foreach (RoomItemUnit roomItemUnit in GroupUnits)
        {
            // An owned member with a higher Index hides this one, so in a group with indices 0, 1
            // and 2 where 0 and 2 are owned, only unit 2 stays visible.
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
        
        foreach (RoomItemUnit roomItemUnit in GroupUnits)
        {
            if (roomItemUnit != this)
            {
                roomItemUnit.gameObject.SetActive(false);
            }
        }
        foreach (Animation animation in base.gameObject.GetComponentsInChildren<Animation>())
        {
            animation.Play();
        }
        if (playEffect)
        {
            ParticleSystem effectPrefab = Resources.Load<ParticleSystem>("Particles/RoomShow");
            // Each effect point gets its own effect, with this object's transform used when none
            // are set; every effect is destroyed after 2 seconds.
            if (this.EffectPoint.Length != 0)
            {
                foreach (Transform point in EffectPoint)
                {
                    ParticleSystem effect = Instantiate(effectPrefab, point);
                    effect.transform.localPosition = Vector3.zero;
                    Destroy(effect.gameObject, 2f);
                }
            }
            else
            {
                ParticleSystem effect = Instantiate(effectPrefab, base.transform);
                effect.transform.localPosition = Vector3.zero;
                Destroy(effect.gameObject, 2f);
            }
            EventTracker.TrackEvent("Common:get");
        }
    }
}
