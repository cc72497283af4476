/*
 * One draggable end point in the matching game. Dragging from a unit draws a line to the pointer;
 * dropping on a unit with a different tag links both ways and keeps the line, while any other drop
 * hides it. A pair shows only the line of the unit the drag began on, since linking hides the
 * other's line. Drags are ignored unless the controller is accepting links.
 */
using UnityEngine;
using UnityEngine.EventSystems;

//連連看項目
public class GModeLinkLineUnit : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// 配對對象
    /// </summary>
    GModeLinkLineUnit target;
    int index;
    System.Action OnChangeState = null;
    LineRenderer lineRenderer = null;
    Vector3 cachePos;

    public GModeLinkLineUnit GetTarget()
    {
        return target;
    }
    public int GetIndex()
    {
        return index;
    }

    public void Initialize(int _index, System.Action OnChangeState)
    {
        this.index = _index;
        this.OnChangeState = OnChangeState;
    }

    public void Link(GModeLinkLineUnit target)
    {
        // Clears the old partner's link and line first, so no unit is left pointing at one that
        // moved on.
        if (this.target != null)
        {
            this.target.Unlink();
        }
        // This also hides this unit's own line; callers that keep a line must show it again.
        Unlink();
        this.target = target;
    }

    public void Unlink()
    {
        target = null;
        if (lineRenderer != null)
            lineRenderer.gameObject.SetActive(false);
    }

    Vector2 GetMousePos(Vector2 pos)
    {
        return Camera.main.ScreenToWorldPoint(pos);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!GModeLinkLineController.Instance.IsLinking)
            return;
        // Starting a drag breaks any existing pair before drawing, so dragging from a linked unit
        // redoes its match.
        if (target != null)
        {
            target.Unlink();
        }
        Unlink();

        if (lineRenderer == null)
        {
            // Created on first drag and reused afterwards; its name combines tag and index.
            lineRenderer = GModeLinkLineController.Instance.CreateLine(gameObject.tag + "-" + index);
        }
        lineRenderer.gameObject.SetActive(true);

        lineRenderer.SetPosition(0, transform.position);
        lineRenderer.SetPosition(1, GetMousePos(eventData.position));
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!GModeLinkLineController.Instance.IsLinking || lineRenderer == null)
            return;
        lineRenderer.SetPosition(1, GetMousePos(eventData.position));
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!GModeLinkLineController.Instance.IsLinking || lineRenderer == null)
            return;
        if (eventData.pointerCurrentRaycast.gameObject != null)
        {
            if (eventData.pointerCurrentRaycast.gameObject.GetComponent<GModeLinkLineUnit>() != null)
            {
                // Tags mark the groups, so a drop on the same group, including this unit, falls
                // through and hides the line.
                if (!eventData.pointerCurrentRaycast.gameObject.CompareTag(gameObject.tag))
                {
                    GModeLinkLineUnit otherUnit = eventData.pointerCurrentRaycast.gameObject.GetComponent<GModeLinkLineUnit>();
                    Link(otherUnit);
                    otherUnit.Link(this);
                    lineRenderer.SetPosition(1, otherUnit.transform.position);
                    // Needed because Link above hid this line through Unlink.
                    lineRenderer.gameObject.SetActive(true);
                    // The callback runs only from the unit that began the drag, once per completed
                    // link.
                    OnChangeState?.Invoke();
                    Haptics.Vibrate(1);
                    return;
                }
            }
        }
        lineRenderer.gameObject.SetActive(false);
    }
}
