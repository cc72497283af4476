/*
 * Keeps a 1024x1024 render texture that brush strokes are painted into. EnsureRenderTexture
 * creates it on first call and clears it to white. DrawBrushStroke draws a mesh into it with two
 * consecutive passes of the brush material. OnDestroy releases it. Both drawing paths switch the
 * active render texture and then restore the one that was active before.
 */
using UnityEngine;

public class DestructibleTrunkFaceRenderer : MonoBehaviour {
    public RenderTexture renderTexture;
    public Material brushMaterial;

    public RenderTexture EnsureRenderTexture() {
        if (!renderTexture) {
            renderTexture = new RenderTexture(1024, 1024, 0);
            RenderTexture currentActiveRT = RenderTexture.active;
            RenderTexture.active = renderTexture;
            GL.Clear(false, true, Color.white);
            RenderTexture.active = currentActiveRT;
        }
        return renderTexture;
    }

    void Awake() {
    }

    void OnDestroy() {
        if (renderTexture && renderTexture.IsCreated()) {
            renderTexture.Release();
        }
    }

    public void DrawBrushStroke(Mesh mesh, Vector2 pos, Vector2 size, ArithmeticOp brushType) {
        // The Sub operation uses shader passes 0 and 1, and every other operation uses passes 2
        // and 3.
        int shaderPassOffset = brushType == ArithmeticOp.Sub ? 0 : 2;
        RenderTexture currentActive = RenderTexture.active;
        RenderTexture.active = renderTexture;
        // The position goes into xy and the size into zw of a single vector, so the shader
        // receives all four values at once.
        brushMaterial.SetVector("_ScaleOffset", new Vector4(pos.x, pos.y, size.x, size.y));
        brushMaterial.SetPass(shaderPassOffset);
        Graphics.DrawMeshNow(mesh, Matrix4x4.identity);
        brushMaterial.SetPass(1 + shaderPassOffset);
        Graphics.DrawMeshNow(mesh, Matrix4x4.identity);
        RenderTexture.active = currentActive;
    }
}
