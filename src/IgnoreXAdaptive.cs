/*
 * On start, sets the right edge offset to zero and moves the top edge down by
 * UIManager.IPHONEX_OFFSET.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 首行适配，在确定X偏移的情况下调整高度，用于游戏元素，公告之类的
/// </summary>
public class IgnoreXAdaptive : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        if (!FileUtils.IsValid())
        {
            return;
        }

        RectTransform comp = base.gameObject.GetComponent<RectTransform>();

        // Nothing changes without a UIManager instance or a RectTransform.
        if (UIManager.GetInstance() == null || comp == null)
        {
            return;
        }

        comp.offsetMax = new Vector2(0, -UIManager.IPHONEX_OFFSET);
    }
}
