using UnityEngine;

[ExecuteInEditMode]
public class AutoRotate : MonoBehaviour
{

    public Vector3 speed;

    // Update is called once per frame
    void Update()
    {
        // Speed is in degrees per second on each axis. This also runs in edit mode.
        transform.Rotate(speed * Time.deltaTime);
    }
}
