/*
 * Spins a material's UV by adding Speed degrees per second to an angle and passing it in radians
 * to the shader's _Angle property.
 */
using UnityEngine;

public class InspectorHintAttribute : PropertyAttribute { }

public class RotateUV : MonoBehaviour
{
    public float Speed = 10f;
    public MeshRenderer m_Renderer;
    private float angle = 0f;

    private void Start()
    {
        if (m_Renderer == null)
        {
            m_Renderer = gameObject.GetComponent<MeshRenderer>();
        }
    }

    private void Update()
    {
        angle = angle + Time.deltaTime * Speed;
        // Reaching 360 resets to exactly 0, so any overshoot is dropped: 359.5 plus 1 gives 0, not
        // 0.5.
        if (angle >= 360f)
        {
            angle = 0f;
        }
        m_Renderer.material.SetFloat("_Angle", angle * Mathf.Deg2Rad);
    }
}
