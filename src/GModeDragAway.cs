/*
 * A draggable object that finishes the mode once it is dropped at least m_DistanceAway from where
 * it started. Awake records the start position, and it may disable the component when StartDisable
 * is set. While the component is enabled and the object is neither held nor far enough away,
 * Update eases it back toward the start each frame. Drag handlers move it under the pointer while
 * keeping the offset from where it was grabbed, and OnEndDrag calls Finish if the drop is far
 * enough.
 */
using UnityEngine;

using UnityEngine.EventSystems;


public class GModeDragAway : GModeBase, IDragHandler, IBeginDragHandler, IEndDragHandler{

    public bool LockX, LockY;
    public float m_DistanceAway = 2;
    public float LerpSpeed = 10;
    public bool StartDisable = true;

    /// <summary>
    /// Nullable so IsComplete can report false until Awake has stored the start position.
    /// </summary>
    private Vector3? defaultPos;
    private Vector3 deltaDir;
    private Vector3 worldPos;

    private bool b_IsDrag = false;

    public override bool IsComplete
    {
        get
        {
            if (b_IsDrag)
                return false;
            if (!defaultPos.HasValue)
                return false;
            // Compares only x and y; with m_DistanceAway 2, a drop 2.5 units from the start counts
            // as complete.
            return (Vector2.Distance(base.transform.position, defaultPos.Value) >= m_DistanceAway);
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
        if (!b_IsDrag && !IsComplete)
        {
            // The lerp factor is Time.deltaTime * LerpSpeed; at 60 frames per second and speed 10,
            // about a sixth of the remaining gap closes each frame.
            ReturnToDefaultPosition(Vector3.Lerp(base.transform.position, defaultPos.Value, Time.deltaTime * LerpSpeed));
        }
	}

    /// <summary>
    /// Sets the position for both dragging and returning, and first pins any locked axis to its
    /// start value.
    /// </summary>
    private void ReturnToDefaultPosition(Vector3 pos)
    {
        if (LockX)
            pos.x = defaultPos.Value.x;
        if (LockY)
            pos.y = defaultPos.Value.y;
        transform.position = pos;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        b_IsDrag = true;
        worldPos = Camera.main.ScreenToWorldPoint(eventData.position);
        // The offset from pointer to object keeps the grab point under the pointer, so the object
        // does not jump to centre on it.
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
        // Completion is checked only on release, so passing the distance mid-drag does not finish
        // the mode.
        if (IsComplete)
        {
            Haptics.Vibrate(2);
            Finish("");
        }
    }
}
