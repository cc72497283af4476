/*
 * A draggable object that can be dropped onto one of several named targets. The mode finishes with
 * the key of the target it settles on. Each frame while it is held or being pulled, Update looks
 * for the first target, in array order, within m_DistanceClose. When one is found, the drag ends
 * and the object eases onto that target. Finish is called once it is within 0.1 units of the
 * target. Otherwise, once released, it eases back to the position recorded in Awake. Axis locks
 * apply to every move, and Begin clears the pulling state so a new run starts without a captured
 * target.
 */
using System;
using UnityEngine;

using UnityEngine.EventSystems;


public class GModeDragMove : GModeBase, IDragHandler, IBeginDragHandler, IEndDragHandler {

    /// <summary>
    /// Pairs a target Transform with the result key passed to Finish when the object settles there.
    /// </summary>
    [Serializable]
    public class DragPosition
    {
        public Transform target;
        public string key;
    }

    public DragPosition[] m_TargetPosition;

    public bool LockX, LockY;
    public float m_DistanceClose = 2;
    public float LerpSpeed = 10;
    public bool StartDisable = true;

    private Vector3 defaultPos;
    private Vector3 deltaDir;
    private Vector3 worldPos;

    private bool b_IsDrag = false;
    /// <summary>
    /// Set when a target captures the object, so Update keeps easing it in after b_IsDrag is
    /// cleared.
    /// </summary>
    private bool b_IsLerpTo = false;

    /// <summary>
    /// Target picked by the last scan in Update; null when no target was close enough.
    /// </summary>
    private DragPosition selectedTarget;

    public override bool IsComplete
    {
        get
        {
            if (b_IsDrag)
                return false;
            if (selectedTarget == null)
                return false;
            // A gap under 0.1 units counts as arrived.
            return (Vector2.Distance(base.transform.position, selectedTarget.target.position) < 0.1f);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        if (StartDisable)
            this.enabled = false;
        defaultPos = transform.position;
    }

    // Update is called once per frame
    void Update () {
        if (m_TargetPosition == null)
            return;

        if (b_IsDrag || b_IsLerpTo)
        {
            // Cleared before each scan, so moving away from every target drops the capture.
            selectedTarget = null;
            foreach (var target in m_TargetPosition)
            {
                // With m_DistanceClose 2, a target 1.5 units away captures the object; one 2.5
                // away does not.
                if (Vector2.Distance(base.transform.position, target.target.position) <= m_DistanceClose)
                {
                    selectedTarget = target;
                    break;
                }  
            }
            if (selectedTarget != null)
            {
                // Clearing b_IsDrag makes OnDrag ignore further pointer moves, so the pull cannot
                // be fought until the next OnBeginDrag.
                b_IsDrag = false;
                b_IsLerpTo = true;
                ReturnToDefaultPosition(Vector3.Lerp(base.transform.position, selectedTarget.target.position, Time.deltaTime * LerpSpeed));
            }
            // IsComplete requires selectedTarget, so it is non-null when Finish reads its key.
            if (IsComplete)
            {
                Haptics.Vibrate(2);
                Finish(selectedTarget.key);
            }
        }

        // Runs after the capture step, so a freshly captured object near its target is not pulled
        // back in the same frame.
        if (!b_IsDrag)
        {
            if (selectedTarget == null)
            {
                ReturnToDefaultPosition(Vector3.Lerp(base.transform.position, defaultPos, Time.deltaTime * LerpSpeed));
            }
            else if(Vector2.Distance(base.transform.position, selectedTarget.target.position) > m_DistanceClose)
            {
                ReturnToDefaultPosition(Vector3.Lerp(base.transform.position, defaultPos, Time.deltaTime * LerpSpeed));
            }
        }
	}

    public override void Begin(Action<string> action)
    {
        base.Begin(action);
        b_IsLerpTo = false;
    }

    private void ReturnToDefaultPosition(Vector3 pos)
    {
        if (LockX)
            pos.x = defaultPos.x;
        if (LockY)
            pos.y = defaultPos.y;
        transform.position = pos;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        b_IsDrag = true;
        worldPos = Camera.main.ScreenToWorldPoint(eventData.position);
        // The offset keeps the grabbed point under the pointer during OnDrag.
        deltaDir = transform.position - worldPos;
        EventTracker.PlayOneShot("Common:button2");
        Haptics.Vibrate(1);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!b_IsDrag)
            return;
        worldPos = Camera.main.ScreenToWorldPoint(eventData.position);
        ReturnToDefaultPosition(worldPos + deltaDir);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        b_IsDrag = false;
    }
}
