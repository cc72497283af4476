/*
 * Camera image effect that renders the screen through a material built from curShader, passing
 * grayScaleAmount as the shader's _LuminosityAmount, or copies the image unchanged when no shader
 * is set. Update ramps the amount from 0 to 1 over duration seconds.
 */
using UnityEngine;
[ExecuteInEditMode]
public class GrayScreen : MonoBehaviour
{
    [Range(0.0f, 1.0f)]
    public float grayScaleAmount = 1.0f;
    public Shader curShader;
    private Material curMaterial;

    public Material EffectMaterial
    {
        get
        {
            if (curMaterial == null)
            {
                // Created on first use; HideAndDontSave keeps it out of the hierarchy and unsaved,
                // which is why OnDisable destroys it explicitly.
                curMaterial = new Material(curShader);
                curMaterial.hideFlags = HideFlags.HideAndDontSave;
            }
            return curMaterial;
        }
    }

    void Start()
    {
        if (!SystemInfo.supportsImageEffects)
        {
            enabled = false;
            return;
        }
        if (curShader != null)
        {
            if (!curShader.isSupported)
            {
                enabled = false;
            }
        }
    }

    // Called by camera to apply image effect
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (curShader != null)
        {
            EffectMaterial.SetFloat("_LuminosityAmount", grayScaleAmount);
            Graphics.Blit(source, destination, EffectMaterial);
        }
        else
        {
            Graphics.Blit(source, destination);
        }
    }

    private float _curTimeCount = 0f;
    public float duration = 1f;
    private void Update()
    {
        _curTimeCount += Time.deltaTime;
        // Lerp clamps its factor, so with duration 1 the value is 0.5 after half a second and
        // stays at 1 afterwards.
        grayScaleAmount = Mathf.Lerp(0f, 1f, _curTimeCount / duration);
    }

    // Called when the GameObject turns inactive or is destroyed.
    // This function is called when disabling effect
    void OnDisable()
    {
        if (curMaterial)
        {
            //动态的删除一个物体，或者删除物体的某个部件
            DestroyImmediate(curMaterial);
        }
    }
}
