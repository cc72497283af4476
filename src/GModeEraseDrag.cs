/*
 * Erases along the pointer's path while the primary button is held over a 2D collider, with an
 * optional handle following the pointer. Successive screen positions are joined by a quadratic
 * curve sampled about every radius pixels, up to 10 samples, each erased through
 * EraseAtScreenPoint. Awake makes the picture start shown and finishes the step once the rate is
 * reached.
 */
using UnityEngine;
public class GModeEraseDrag : GModeEraseBase
{
    /// <summary>
    /// 刷取範圍
    /// </summary>
    private float threshold = 1;
    public float radius = 12;

    private Vector2 lastPos;
    private Vector2 penultPos;

    public Transform handleObj;

    private bool startDraw = false;
    private bool twoPoints = false;
    private Vector2[] points;
    private Vector3 worldPos;
    private RaycastHit2D hit;

    protected override void Awake()
    {
        base.Awake();
        DefaultShow = true;
        OnEraserEndEvent += CheckOnEraserEndEvent;
    }
    private void Update()
    {
        if (Input.GetMouseButton(0))
        {
            worldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            if (handleObj != null)
            {
                handleObj.gameObject.SetActive(true);
                Vector3 pos = worldPos;
                pos.z = 0;
                handleObj.transform.position = pos;
            }
            // A zero-direction raycast returns the 2D collider under the point, if any; it is not
            // checked to belong to this object.
            hit = UnityEngine.Physics2D.Raycast(worldPos, Vector2.zero);

            if (hit.collider != null)
            {
                // threshold is compared in screen pixels here, so moves of a pixel or less are
                // ignored.
                if (twoPoints && Vector2.Distance(Input.mousePosition, lastPos) > threshold)
                {
                    Vector2 nowDragPos = Input.mousePosition;
                    // Example: a 60-pixel move with radius 12 gives 5 steps and 6 points; moves
                    // under 24 pixels give 1 step, and long moves are capped at 10.
                    int steps = (int)(Vector2.Distance(lastPos, nowDragPos) / radius);
                    steps = (steps < 1) ? 1 : steps;
                    if (steps >= 10)
                        steps = 10;
                    // The curve runs from lastPos to the new position, bent toward penultPos,
                    // since GetBezierPoints starts at its control argument and weights its start
                    // argument in the middle.
                    points = GetBezierPoints(penultPos, lastPos, nowDragPos, steps);
                    for (int i = 0; i < points.Length; i++)
                    {
                        EraseAtScreenPoint(points[i]);
                    }
                    lastPos = nowDragPos;
                    // With three or more points the sample before the end becomes the next bend
                    // point, keeping consecutive curves joined; with two, the old bend point
                    // stays.
                    if (points.Length > 2)
                        penultPos = points[points.Length - 2];
                    Haptics.Vibrate(1);
                    EventTracker.PlaySFXOneShot("Common:erase");
                }
                else
                {
                    // A new stroke starts its curve from the press, not from the last stroke.
                    if (!twoPoints)
                        penultPos = Input.mousePosition;
                    twoPoints = true;
                    lastPos = Input.mousePosition;
                }
            }
        }
        else
        {
            // Releasing ends the stroke, so the next press starts fresh instead of joining the old
            // path.
            twoPoints = false;
            if (handleObj != null)
            {
                handleObj.gameObject.SetActive(false);
            }
        }
    }
    public override void Finish(string key = "")
    {
        base.Finish(key);
        if (handleObj != null)
        {
            handleObj.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 取得貝茲曲線資料
    /// </summary>
    /// <param name="start">起點</param>
    /// <param name="control">控制點</param>
    /// <param name="end">終點</param>
    /// <param name="step">step</param>
    public Vector2[] GetBezierPoints(Vector2 start, Vector2 control, Vector2 end, int step)
    {
        // step must be at least 1, which the caller ensures; the last entry is set exactly so
        // rounding in t never misses the end.
        float t = 1f / step;
        Vector2[] list = new Vector2[step + 1];

        list[0] = control;
        for (int i = 1; i < list.Length; i++)
        {
            float tt = t * i;
            list[i] = (1 - tt) * (1 - tt) * control + 2 * tt * (1 - tt) * start + tt * tt * end;
        }
        list[list.Length - 1] = end;
        return list;
    }

    void CheckOnEraserEndEvent()
    {
        Finish();
    }
}
