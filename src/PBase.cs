/*
 * Forwards Unity's Awake, Start and OnDestroy to overridable OnInit, OnBegin and OnCleanup;
 * overrides of OnCleanup should call the base to keep WJSound2D.RemoveAllControllers.
 */
using UnityEngine;

public class PBase : MonoBehaviour
{
    private void Awake()
    {
        OnInit();
    }

    private void Start()
    {
        OnBegin();
    }
    private void OnDestroy()
    {
        OnCleanup();
    }

    protected virtual void OnInit()
    {
    }

    protected virtual void OnBegin()
    {
    }
    protected virtual void OnCleanup()
    {
        WJSound2D.RemoveAllControllers();
    }
}
