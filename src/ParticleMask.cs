/*
 * Clips child particle systems to the nearest parent RectMask2D by writing the mask's world
 * rectangle into each particle material's _ClipRect and turning on _UseClipRect, refreshing
 * whenever the parent ScrollRect scrolls.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ParticleSystem))]
public class ParticleMask : MonoBehaviour {

    private List<Material> materials = new List<Material>(); 
    private RectMask2D mask;
	void Awake () {
        var particleArray = this.GetComponentsInChildren<ParticleSystem>();
        foreach (var item in particleArray)
        {
            materials.Add(item.GetComponent<Renderer>().material);
        }
        mask = GetComponentInParent<RectMask2D>();
        GetComponentInParent<ScrollRect>().onValueChanged.AddListener(onDragScroll);
        SetMask();
    }

    private void onDragScroll(Vector2 v)
    {
        SetMask();
    }

    private void SetMask()
    {
        var corner =new Vector3[4];
        mask.GetComponent<RectTransform>().GetWorldCorners(corner);
        // GetWorldCorners fills bottom-left, top-left, top-right and bottom-right in that order,
        // so corners 0 and 2 give the minimum and maximum x and y.
        var clipRect = new Vector4(corner[0].x, corner[0].y, corner[2].x, corner[2].y);
        materials.ForEach((material)=> {
            material.SetVector("_ClipRect",clipRect);
            material.SetFloat("_UseClipRect",1);
        });
    }
}
