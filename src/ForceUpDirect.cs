/*
 * Every frame, in the editor too, keeps the object's up axis at world up.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class ForceUpDirect : MonoBehaviour
{
    void Update()
    {
        transform.up = Vector3.up;
    }
}
