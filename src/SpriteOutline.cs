/*
 * Image effect that outlines the target objects. A second camera copies the main camera each
 * frame, clears to black and sees only the TransparentFX layer. Each visible target mesh, and a
 * mesh built from each visible sprite, is queued for that camera with the occupied material and
 * rendered into a temporary texture. The inherited effect material then blits this mask to the
 * screen, with the scene, color, width and iterations as parameters. If any required piece is
 * missing, the source is copied unchanged.
 */
using System;
using UnityEngine;

public class SpriteOutline : PostEffectsBase
{
    public Color outlineColor = Color.green;

    [Range(0, 10)]
    public int outlineWidth = 4;

    [Range(0, 9)]
    public int iterations = 1;

    public Camera additionalCamera;

    public Shader drawOccupied;

    public Material GetOccupiedMaterial()
    {
        return GetOrCreateMaterial(drawOccupied, ref m_DrawOccupiedMaterial);
    }

    private Material m_DrawOccupiedMaterial;

    public GameObject[] targets;

    private MeshFilter[] m_MeshFilters;
    private SpriteRenderer[] m_SpriteRenderers;
    private RenderTexture tempRt;

    void Awake()
    {
        init();
    }

    void init()
    {
        // CopyFrom overwrites clear settings, so the black solid clear and the culling mask are
        // reapplied after it on every call.
        additionalCamera.CopyFrom(TargetCamera);
        additionalCamera.clearFlags = CameraClearFlags.SolidColor;
        additionalCamera.backgroundColor = Color.black;
        additionalCamera.cullingMask = 1 << LayerMask.NameToLayer("TransparentFX");
    }

    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        if (EffectMaterial && drawOccupied && additionalCamera && targets != null)
        {
            init();
            // The texture matches the source size, has no depth buffer, and is released right
            // after the final blit.
            tempRt = RenderTexture.GetTemporary(src.width, src.height, 0);
            additionalCamera.targetTexture = tempRt;

            for (int j = 0; j < targets.Length; j++)
            {
                if (targets[j] == null)
                {
                    continue;
                }
                m_MeshFilters = targets[j].GetComponentsInChildren<MeshFilter>();
                for (int i = 0; i < m_MeshFilters.Length; i++)
                {
                    // Shifting right by the layer moves that layer's bit to bit 0, and shifting
                    // left by 31 drops every other bit. With mask 0b1010, layer 1 leaves the sign
                    // bit set and is drawn, while layer 2 gives 0 and is skipped.
                    if (TargetCamera.cullingMask >> m_MeshFilters[i].gameObject.layer << 31 == 0)
                    {
                        continue;
                    }
                    // One queued draw per submesh, so every submesh is drawn with the occupied
                    // material.
                    for (int subMesh = 0; subMesh < m_MeshFilters[i].sharedMesh.subMeshCount; subMesh++ )
                    {
                        // The draw is only queued for additionalCamera; nothing is drawn until its
                        // Render call below.
                        Graphics.DrawMesh(m_MeshFilters[i].sharedMesh, m_MeshFilters[i].transform.localToWorldMatrix, GetOccupiedMaterial(), LayerMask.NameToLayer("TransparentFX"), additionalCamera, subMesh);
                    }
                }

                m_SpriteRenderers = targets[j].GetComponentsInChildren<SpriteRenderer>();
                for (int i = 0; i < m_SpriteRenderers.Length; i++)
                {
                    if (TargetCamera.cullingMask >> m_SpriteRenderers[i].gameObject.layer << 31 == 0)
                    {
                        continue;
                    }
                    Mesh spriteMesh = createSpriteMesh(m_SpriteRenderers[i].sprite);
                    Graphics.DrawMesh(spriteMesh, m_SpriteRenderers[i].transform.localToWorldMatrix, GetOccupiedMaterial(), LayerMask.NameToLayer("TransparentFX"), additionalCamera, 0);
                    // The Render below draws it before the deferred destroy frees this frame's mesh.
                    Destroy(spriteMesh);
                }
            }

            // Draws the queued meshes into tempRt.
            additionalCamera.Render();

            EffectMaterial.SetTexture("_SceneTex", src);
            EffectMaterial.SetColor("_Color", outlineColor);
            EffectMaterial.SetInt("_Width", outlineWidth);
            EffectMaterial.SetInt("_Iterations", iterations);
            Graphics.Blit(tempRt, dest, EffectMaterial);
            RenderTexture.ReleaseTemporary(tempRt);

        }
        else
        {
            // Fallback when the material, shader, camera or target list is missing.
            Graphics.Blit(src, dest);
        }
    }

    /// <summary>
    /// Copies the sprite's 2D vertices to z = 0 and widens its ushort triangle indices to int,
    /// reusing its uv.
    /// </summary>
    Mesh createSpriteMesh(Sprite sprite)
    {
        ushort[] sTriangles = sprite.triangles;
        int[] triangles = new int[sTriangles.Length];
        Vector3[] vertices = new Vector3[sprite.vertices.Length];
        for (int i = 0; i < sprite.vertices.Length; i++)
        {
            vertices[i] = new Vector3(sprite.vertices[i].x, sprite.vertices[i].y, 0f);
        }
        // Copies one triangle, three indices, per iteration.
        for (int i = 0; i < triangles.Length; i += 3)
        {
            triangles[i] = sTriangles[i];
            triangles[i + 1] = sTriangles[(i + 1)];
            triangles[i + 2] = sTriangles[(i + 2)];
        }
        return new Mesh
        {
            vertices = vertices,
            uv = sprite.uv,
            triangles = triangles
        };
    }
}
