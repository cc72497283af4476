/*
 * Base for a game step: Begin stores a result callback, enables the component and may show tips,
 * and Finish disables it and reports a key once. Subclasses do their checks while enabled and call
 * Finish.
 */
using System;
using UnityEngine;

//遊戲機制
public class GModeBase : MonoBehaviour
{
    protected Action<string> OnFinishEvent = null;

    /// <summary>
    /// 通過成功檢查
    /// </summary>
    public virtual bool IsComplete => false;

    [SerializeField]
    private bool showTips = true;

    protected virtual void Awake()
    {

    }

    protected virtual void Start()
    {

    }

    public virtual void Begin(Action<string> action)
    {
        OnFinishEvent = action;
        // Subclasses that disable themselves in Awake rely on this to start their Update checks.
        this.enabled = true;
        if (UIGamePlay.GetInstance() != null && showTips)
        {
            UIGamePlay.GetInstance().ShowTips();
        }
    }

    public virtual void Finish(string key = "")
    {
        // The enabled flag is a once-only guard, so repeated Finish calls after the first do
        // nothing.
        if (!this.enabled) return;
        this.enabled = false;
        OnFinishEvent?.Invoke(key);
        OnFinishEvent = null;
    }

    [ContextMenu("Test Begin")]
    void TestBegin()
    {
        Begin(null);
    }
}
