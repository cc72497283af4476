/*
 * Base class for camera image effects that also runs in edit mode. Start disables the component on
 * platforms without image effect support. TargetCamera caches the attached camera. EffectMaterial
 * creates a material from targetShader on demand and recreates it whenever the shader changes.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class PostEffectsBase : MonoBehaviour {
    private Camera _mCamera;
    public Shader targetShader;
    private Material m_Material;

    public Camera TargetCamera {
        get {
            // Unity's null check also catches a destroyed camera, so the component is fetched
            // again in that case.
            _mCamera = _mCamera == null ? GetComponent<Camera>() : _mCamera;
            return _mCamera;
        }
    }

    public Material EffectMaterial {
        get {
            return GetOrCreateMaterial(targetShader, ref m_Material);
        }
    }

    protected void Start() {
        if (!CheckSupport()) {
            enabled = false;
        }
    }

    protected bool CheckSupport() {
        if (!SystemInfo.supportsImageEffects) {
            Debug.LogWarning("This platform does not support image effects or render textures.");
            return false;
        }
        return true;
    }

    protected Material GetOrCreateMaterial(Shader shader, ref Material material) {
        // The ref material is left untouched when the shader is missing or unsupported.
        if (shader == null || !shader.isSupported) {
            return null;
        }

        if (material && material.shader == shader) {
            return material;
        } else {
            material = new Material(shader);
            // DontSave keeps the generated material out of saved scenes.
            material.hideFlags = HideFlags.DontSave;
            return material;
        }
    }
}
