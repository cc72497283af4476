/*
 * A dial the player turns about the Z axis by dragging around its screen position. Awake keeps it
 * disabled until Begin. While enabled, Update checks each frame whether a drag or snap is under
 * way, and once the angle is within m_AngleClose of m_TargetAngle it ends the drag and eases the
 * rotation onto the target. When the gap drops under 0.1 degrees with no drag active, it vibrates
 * and finishes with an empty key.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class GModeDragRotate : GModeBase, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    /// <summary>
    /// 目標角度
    /// </summary>
    public float m_TargetAngle = -90;
    /// <summary>
    /// 接近目標角度
    /// </summary>
    public float m_AngleClose = 2;
    /// <summary>
    /// 吸附速度
    /// </summary>
    public float m_LerpSpeed = 10;

    /// <summary>
    /// 是否進行拖曳
    /// </summary>
    private bool b_IsDrag = false;
    /// <summary>
    /// 是否正在進行吸附
    /// </summary>
    private bool b_IsLerpTo = false;
    /// <summary>
    /// Complete only when not being dragged and less than 0.1 degrees from the target.
    /// </summary>
    public override bool IsComplete { get => !this.b_IsDrag && Quaternion.Angle(this.transform.rotation, Quaternion.AngleAxis(this.m_TargetAngle, Vector3.forward)) < 0.1f; }

    protected override void Awake()
    {
        base.Awake();
        base.enabled = false;
    }
    private void Update()
    {
        //至吸附目標
        if (this.b_IsDrag || this.b_IsLerpTo)
        {
            // Clearing b_IsDrag makes OnDrag ignore further pointer moves, so the snap takes over
            // from the player, and b_IsLerpTo keeps Update easing on later frames. Example: with
            // m_LerpSpeed 10 at 60 fps each frame closes about a sixth of the remaining gap.
            if (Quaternion.Angle(this.transform.rotation, Quaternion.AngleAxis(this.m_TargetAngle, Vector3.forward)) <= this.m_AngleClose)
            {
                //完成吸附
                this.b_IsDrag = false;
                this.b_IsLerpTo = true;
                this.transform.rotation = Quaternion.Lerp(this.transform.rotation, Quaternion.AngleAxis(this.m_TargetAngle, Vector3.forward), Time.deltaTime * this.m_LerpSpeed);
            }
            if (this.IsComplete)
            {
                Haptics.Vibrate(2);
                this.Finish();
            }
        }
    }
    public override void Begin(Action<string> action)
    {
        base.Begin(action);
        // Reset so Update waits for a new drag before easing.
        b_IsLerpTo = false;
    }



    public void OnBeginDrag(PointerEventData eventData)
    {
        this.b_IsDrag = true;
        Vector3 _screenPos = Camera.main.WorldToScreenPoint(this.transform.position);
        Vector3 _offset = Input.mousePosition - _screenPos;
        // startAngle holds the pointer's angle around the pivot minus the dial's current angle, so
        // OnDrag keeps that offset. Example: pointer at 30 degrees with the dial's right axis at
        // 10 gives 20; moving the pointer to 50 then sets the rotation to 30.
        this.startAngle = Mathf.Atan2(_offset.y, _offset.x) * Mathf.Rad2Deg;

        this.startAngle -= Mathf.Atan2(this.transform.right.y, this.transform.right.x) * Mathf.Rad2Deg;
        EventTracker.PlaySFXOneShot("Common:button2");
    }
    /// <summary>
    /// 起始角偏移值
    /// </summary>
    float startAngle = 0;


    public void OnDrag(PointerEventData eventData)
    {
        if (!this.b_IsDrag)
            return;

        Vector3 _screenPos = Camera.main.WorldToScreenPoint(this.transform.position);
        Vector3 _offset = Input.mousePosition - _screenPos;
        var _currentAngle = Mathf.Atan2(_offset.y, _offset.x) * Mathf.Rad2Deg;
        // Rotation is rebuilt from the pointer angle each time instead of accumulated, so it stays
        // tied to the pointer.
        this.transform.rotation = Quaternion.AngleAxis(_currentAngle - startAngle, Vector3.forward);

        Haptics.Vibrate(1);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        this.b_IsDrag = false;
    }

    [ContextMenu("Debug Angle")]
    void DebugAngle()
    {
        Debug.Log(
            Quaternion.Angle(
            this.transform.rotation,
            Quaternion.AngleAxis(this.m_TargetAngle, Vector3.forward)));
    }
}
