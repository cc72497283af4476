/*
 * Erase step whose picture starts hidden and is revealed as GModeEraseBall brushes under it erase
 * at their positions; reaching the rate finishes the step. BeginRotate and OnDrag turn the object
 * about Z to follow the pointer with the same offset method as GModeDragRotate, and child brushes
 * move with it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class GModeEraseRoll : GModeEraseBase
{
    /// <summary>
    /// 旋轉速度
    /// </summary>
    public float m_RotateSpeed = 3;
    /// <summary>
    /// 拖曳速度
    /// </summary>
    public float m_DragSpeed = 3;
    public float m_ColliderHeigh = 0.1f;

    /// <summary>
    /// 起始角
    /// </summary>
    float startAngle = 0;

    protected override void Awake()
    {
        base.Awake();
        DefaultShow = false;
        OnEraserEndEvent += () => Finish();
    }
    public void BeginRotate(PointerEventData eventData)
    {
        Vector3 _screenPos = Camera.main.WorldToScreenPoint(this.transform.position);
        Vector3 _offset = Input.mousePosition - _screenPos;
        // Stores the pointer angle minus the current rotation, so OnDrag keeps the grab offset
        // instead of jumping.
        this.startAngle = Mathf.Atan2(_offset.y, _offset.x) * Mathf.Rad2Deg;

        this.startAngle -= Mathf.Atan2(this.transform.right.y, this.transform.right.x) * Mathf.Rad2Deg;
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector3 _screenPos = Camera.main.WorldToScreenPoint(this.transform.position);
        Vector3 _offset = Input.mousePosition - _screenPos;
        var _currentAngle = Mathf.Atan2(_offset.y, _offset.x) * Mathf.Rad2Deg;
        this.transform.rotation = Quaternion.AngleAxis(_currentAngle - startAngle, Vector3.forward);
    }
    public void OnDragEnded(PointerEventData eventData)
    {
    }

}
