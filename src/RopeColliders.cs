/*
 * Builds an EdgeCollider2D outline around the sibling LineRenderer every frame. Each line point is
 * offset 0.2 units to both sides along its segment normal, one side written forward and the other
 * backward, and the outline is closed by repeating the first point.
 */
using UnityEngine;

public class RopeColliders : MonoBehaviour {

    LineRenderer lr;
    Vector3 edgePoint;
    Vector3 localPoint;
    Vector3 normal;
    EdgeCollider2D collider;
    // Use this for initialization
    void Start () {
        collider = gameObject.AddComponent<EdgeCollider2D>();
        lr = gameObject.GetComponent<LineRenderer> ();
        updateCollider ();

    }

    // Update is called once per frame
    void Update () {
        updateCollider ();
        collider.points = colliderPoints;
    }

    Vector2[] colliderPoints = new Vector2[35];

    void updateCollider () {
        // With n points the array holds 2n+1 entries: 0 to n-1 for one side, n to 2n-1 for the
        // other in reverse, and the last one to close the loop.
        colliderPoints = new Vector2[lr.positionCount*2+1];
        for (int i = 0; i < lr.positionCount; ++i) {
            if (i + 1 >= lr.positionCount) {
                // The last point has no following point, so its normal comes from the segment to
                // the previous point.
                normal = Vector3.Cross (lr.GetPosition (i - 1) - lr.GetPosition (i), Vector3.forward).normalized;
            } else {
                normal = Vector3.Cross(lr.GetPosition(i) - lr.GetPosition(i+1), Vector3.forward).normalized;
            }
          
            localPoint = transform.InverseTransformPoint (lr.GetPosition (i));
            edgePoint = localPoint + normal * 0.2f;
            colliderPoints[i] = new Vector2 (edgePoint.x, edgePoint.y);
            edgePoint = localPoint - normal * 0.2f;
           colliderPoints[lr.positionCount*2-i-1] = new Vector2 (edgePoint.x, edgePoint.y);
        }
        colliderPoints[colliderPoints.Length-1] = colliderPoints[0];

    }
  


}
