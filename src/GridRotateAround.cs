/*
 * Lays children on an arc around Center, each SpaceAngle degrees past the previous one, when run
 * from the context menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class GridRotateAround : MonoBehaviour
{
    //旋转中心
    public Transform Center;
    //间隔夹角
    public float SpaceAngle;
    public bool ResetRotate = false;
    [ContextMenu("Grid Item")]
    public void ArrangeItems()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform item = transform.GetChild(i);
            item.transform.localPosition = Vector3.zero;
            item.transform.localRotation = Quaternion.identity;
            // Child i turns i * SpaceAngle degrees about world z through Center. With 30, the
            // third child lands at 60 degrees.
            item.RotateAround(Center.transform.position, Vector3.forward, i * SpaceAngle);
            if (ResetRotate)
            {
                // This keeps the arc position but drops the spin.
                item.rotation = Quaternion.identity;                
            }
        }
    }
}
