/*
 * Every frame, in edit mode too, orbits Target about z by AngleSpeed degrees per frame, not per
 * second, optionally staying upright.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class RotateAround : MonoBehaviour
{
    public float AngleSpeed = 10f;

    public Transform Target;
    public bool KeepUp;

    void Update()
    {
        this.transform.RotateAround(Target.transform.position, Vector3.forward, AngleSpeed);

        if (KeepUp)
        {
            transform.up = Vector3.up;
        }
    }
}
