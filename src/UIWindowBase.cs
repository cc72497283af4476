/*
 * Base class for windows opened by UIManager, with the Canvas, raycaster and CanvasGroup it needs.
 * On Awake it turns on override sorting and, unless its depth is static, stacks itself 10 above
 * the manager's current top window. Close removes the window from the manager at once, then
 * destroys it immediately or after a close clip, and OnCloseOpen fires as the object is destroyed.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Canvas))]
[RequireComponent(typeof(UnityEngine.UI.GraphicRaycaster))]
[RequireComponent(typeof(CanvasGroup))]
public class UIWindowBase : MonoBehaviour
{
    [SerializeField] 
    protected Canvas m_Canvas;
    [SerializeField]
    protected CanvasGroup m_CanvasGroup;
    /// <summary>
    /// 如果UI是固定深度，则UI窗口的深度将一直固定不变
    /// </summary>
    [SerializeField] 
    protected bool m_IsStaticDepth;
    
    /// <summary>
    /// 名称为空，则没动画直接销毁
    /// </summary>
    [SerializeField]
    private string m_CloseClipName;
    
    /// <summary>
    /// 是否不受全部关闭界面的影响
    /// </summary>
    [SerializeField]
    private bool m_IsOnlySelfClose;
    
    /// <summary>
    /// 层级计数的时候是否考虑静态深度的UI层级
    /// </summary>
    [SerializeField]
    private bool m_IsIncludeStaticDepth;
    
    public Action OnCloseOpen;

    public bool IsStaticDepth() { return m_IsStaticDepth; }
    
    public bool IsOnlySelfClose() { return m_IsOnlySelfClose; }

    
    public int GetSortingOrder()
    {
        return m_Canvas.sortingOrder;
    }

    protected virtual void Awake()
    {
        m_Canvas.overrideSorting = true;
        
        // Without a manager the top order counts as 0, so the window takes the default order 50.
        int indexTop = UIManager.GetInstance() != null ? UIManager.GetInstance().GetTopSortingOrder(m_IsIncludeStaticDepth) : 0;
        
        if (!m_IsStaticDepth)
        {
            if (indexTop > 0)  //depth of window + 10
            {
                // For example, a top window at 60 puts this one at 70; with no windows open the
                // top is 0 and the order becomes 50. Static-depth windows keep their prefab order.
                m_Canvas.sortingOrder = (indexTop + 10);
            }
            else
            {
                m_Canvas.sortingOrder = 50;
            }
        }
    }

    public virtual void Close()
    {
        // The window leaves the manager's list before any close animation, so windows opened while
        // it animates out stack against the remaining ones.
        UIManager.GetInstance().RemoveWindow(this);

        if (!DoCloseAnimation())
        {
            DestroyWindow();
        }
    }

    private void DestroyWindow()
    {
        Destroy(gameObject);
        // Destroy takes effect at the end of the frame, so OnCloseOpen still runs while this
        // object exists.
        OnCloseOpen?.Invoke();
    }

    private bool DoCloseAnimation()
    {
        Animation animation = GetComponent<Animation>();
        // Returns false, and Close destroys at once, when there is no Animation, the clip name is
        // empty or the clip is not on the component.
        if (animation == null || m_CloseClipName == "" || animation.GetClip(m_CloseClipName) == null)
            return false;
        animation.Play(m_CloseClipName);
        // DestroyWindow is scheduled after the clip's length in seconds.
        Invoke("DestroyWindow", animation.GetClip(m_CloseClipName).length);
        return true;
    }

    public void SetCanvasAlpha(bool value)
    {
        m_CanvasGroup.alpha = value ? 1 : 0;
    }
    
    protected IEnumerator FadeOutThenClose(Vector3 targetPos, UnityEngine.UI.Image icon)
    {
        // The icon is made fully transparent before the window moves.
        if (icon != null)
            icon.color = new Color(icon.color.r, icon.color.g, icon.color.b, 0);

        var startPos = transform.position;
        var remainTime = 0.5f;

        yield return new WaitWhile(() =>
        {
            // Over 0.5 s the window moves toward targetPos and shrinks from scale 1 to 0. The step
            // uses the unscaled frame delta, so pausing the time scale does not stop it.
            transform.position = Vector3.Lerp(startPos, targetPos, 1 - remainTime / 0.5f);
            // Halfway, with remainTime 0.25, the window is midway to targetPos at scale 0.5. The
            // loop ends once remainTime drops to 0, and Close then follows its usual path.
            transform.localScale = Vector3.one * (remainTime / 0.5f);
            remainTime -= Time.unscaledDeltaTime;
            return remainTime > 0;
        });
        
        Close();
    }
    
    #region Tool

    private void Reset()
    {
        // Resetting the component in the editor re-binds the Canvas and CanvasGroup.
        BindingInit();
    }

	/// <summary>
	/// 绑定面板上的Canvas与CanvasGroup组件。
	/// </summary>
	[ContextMenu("Binding Init")]
    private void BindingInit()
    {
        m_Canvas = gameObject.GetComponent<Canvas>();
        m_CanvasGroup = gameObject.GetComponent<CanvasGroup>();
    }

    #endregion
}
