/*
 * Brush for a GModeEraseRoll parent: each frame it compares its position with the one recorded on
 * its first frame and erases at its world position when more than threshold units away in XY.
 * Without such a parent it deactivates itself.
 */
using UnityEngine;

public class GModeEraseBall : MonoBehaviour
{
    /// <summary>
    /// 刷取範圍
    /// </summary>
    private float threshold = 1;
    private float radius = 12;

    GModeEraseRoll eraseRoll;
    Vector3? lastPos;

    private void Start()
    {
        eraseRoll = GetComponentInParent<GModeEraseRoll>();
        if (eraseRoll == null)
            gameObject.SetActive(false);
    }

    private void Update()
    {
        if (lastPos == null)
            lastPos = transform.position;
        else
        {
            if (Vector2.Distance(transform.position, lastPos.Value) > threshold)
            {
                eraseRoll.EraseAtWorldPoint(transform.position);
            }
        }
    }

}
