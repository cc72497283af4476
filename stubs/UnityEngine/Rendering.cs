// Stand-in for the Unity engine's rendering side: Camera (orthographic and perspective
// screen/world mapping), renderers, materials, textures with real pixels, sprites, meshes. Nothing
// is drawn: these hold the values the scripts set and read.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { SolidColor = 2 }
    public enum TextureFormat { RGBA32 = 4, ARGB32 = 5 }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float d) => origin + direction * d;
    }

    public sealed class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f, farClipPlane = 1000f;
        public float depth;
        public int cullingMask = -1;
        public CameraClearFlags clearFlags = CameraClearFlags.SolidColor;
        public Color backgroundColor = Color.black;
        public RenderTexture targetTexture;

        public static Camera main => allCameras.FirstOrDefault(c => c.CompareTag("MainCamera"));
        public static Camera[] allCameras => Object.FindObjectsOfType<Camera>().OrderBy(c => c.depth).ToArray();
        public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;
        /// <summary>
        /// Setting aspect is ignored here, and the value always follows pixelWidth over
        /// pixelHeight; in Unity a set aspect overrides the computed ratio until ResetAspect is
        /// called.
        /// </summary>
        public float aspect { get => (float)pixelWidth / pixelHeight; set { } }

        float HalfHeight(float distance) => orthographic ? orthographicSize : distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float h = HalfHeight(v.z), w = h * aspect;
            var local = new Vector3((v.x * 2 - 1) * w, (v.y * 2 - 1) * h, v.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = HalfHeight(local.z), w = h * aspect;
            return new Vector3(local.x / w * 0.5f + 0.5f, local.y / h * 0.5f + 0.5f, local.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));
        public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
        public Vector3 ScreenToViewportPoint(Vector3 s) => new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z);
        public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        public Ray ScreenPointToRay(Vector3 s)
        {
            if (orthographic) return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane)), transform.forward);
            return new Ray(transform.position, ScreenToWorldPoint(new Vector3(s.x, s.y, 1)) - transform.position);
        }
        /// <summary>
        /// Render does nothing in this stub, while Unity's Camera.Render draws the camera's view
        /// into its target.
        /// </summary>
        public void Render() { }
        public void CopyFrom(Camera o)
        {
            orthographic = o.orthographic; orthographicSize = o.orthographicSize; fieldOfView = o.fieldOfView; nearClipPlane = o.nearClipPlane;
            farClipPlane = o.farClipPlane; depth = o.depth; cullingMask = o.cullingMask; clearFlags = o.clearFlags; backgroundColor = o.backgroundColor;
            transform.position = o.transform.position; transform.rotation = o.transform.rotation;
        }
    }

    public class Shader : Object
    {
        public bool isSupported => true;
        /// <summary>
        /// Find makes a new Shader for any name, even one that exists nowhere, and isSupported is
        /// always true; Unity's Shader.Find returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader { get; set; }
        public Material() { shader = new Shader { name = "Standard" }; }
        public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
        public Material(Material source) { shader = source.shader; name = source.name; foreach (var kv in source.props) props[kv.Key] = kv.Value; }
        T Get<T>(string n, T d) => props.TryGetValue(n, out var v) && v is T t ? t : d;
        public void SetFloat(string n, float v) => props[n] = v;
        public float GetFloat(string n) => Get(n, 0f);
        public void SetInt(string n, int v) => props[n] = (float)v;
        public int GetInt(string n) => (int)GetFloat(n);
        public void SetColor(string n, Color v) => props[n] = v;
        public Color GetColor(string n) => Get(n, Color.white);
        public void SetVector(string n, Vector4 v) => props[n] = v;
        public Vector4 GetVector(string n) => Get(n, Vector4.zero);
        public void SetTexture(string n, Texture t) => props[n] = t;
        public Texture GetTexture(string n) => Get<Texture>(n, null);
        public void SetPass(int pass) { }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    /// <summary>Keeps real pixels (a blank placeholder is 64x64 opaque white).</summary>
    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D() : this(64, 64) { for (int i = 0; i < pixels.Length; i++) pixels[i] = Color.white; }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            base.width = width; base.height = height;
            pixels = new Color[width * height];
        }
        public Color GetPixel(int x, int y) => pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void SetPixels(Color[] c) => Array.Copy(c, pixels, Math.Min(c.Length, pixels.Length));
        public void Apply() { }

        /// <summary>A real PNG (RGBA, 8 bits) of the pixels.</summary>
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++) { Color32 c = GetPixel(x, y); raw.Write(new[] { c.r, c.g, c.b, c.a }, 0, 4); }
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var ihdr = new byte[13];
            BE(ihdr, 0, (uint)width); BE(ihdr, 4, (uint)height); ihdr[8] = 8; ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr); Chunk(png, "IDAT", z.ToArray()); Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static void BE(byte[] b, int o, uint v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8]; BE(head, 0, (uint)data.Length);
            var t = System.Text.Encoding.ASCII.GetBytes(type); Array.Copy(t, 0, head, 4, 4);
            s.Write(head, 0, 8); s.Write(data, 0, data.Length);
            uint crc = 0xffffffff;
            foreach (var b in t.Concat(data)) { crc ^= b; for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1; }
            var c = new byte[4]; BE(c, 0, ~crc); s.Write(c, 0, 4);
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public RenderTexture(int width, int height, int depth) { base.width = width; base.height = height; }
        public void Release() { }
        /// <summary>
        /// IsCreated always gives true here, unlike Unity, which reports false until the texture
        /// exists on the GPU.
        /// </summary>
        public bool IsCreated() => true;
        /// <summary>
        /// GetTemporary makes a fresh RenderTexture on every call and ReleaseTemporary does
        /// nothing, whereas Unity pools temporary textures and hands released ones out again.
        /// </summary>
        public static RenderTexture GetTemporary(int w, int h) => new RenderTexture(w, h, 0);
        public static RenderTexture GetTemporary(int w, int h, int d) => new RenderTexture(w, h, d);
        public static void ReleaseTemporary(RenderTexture t) { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100;
        /// <summary>The sprite's quad in local units around its pivot.</summary>
        public Vector2[] vertices { get { var mn = -pivot / pixelsPerUnit; var mx = (rect.size - pivot) / pixelsPerUnit; return new[] { mn, new Vector2(mn.x, mx.y), mx, new Vector2(mx.x, mn.y) }; } }
        public ushort[] triangles => new ushort[] { 0, 1, 2, 2, 3, 0 };
        public Vector2[] uv => new[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0) };
        public Sprite() { texture = new Texture2D(); rect = new Rect(0, 0, texture.width, texture.height); pivot = rect.size / 2; }
        /// <summary>
        /// These bounds are always centred on the origin whatever the pivot; in Unity a sprite's
        /// bounds are offset by its pivot, so only a centred pivot gives a zero centre.
        /// </summary>
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = texture?.name ?? "" };
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public int subMeshCount { get; set; } = 1;
    }

    public class Renderer : Component
    {
        Material m_Material;
        public int sortingOrder { get; set; }
        public Material sharedMaterial { get => m_Material; set => m_Material = value; }
        public Material material
        {
            get { if (m_Material != null && !m_Material.name.EndsWith(" (Instance)")) m_Material = new Material(m_Material) { name = m_Material.name + " (Instance)" }; return m_Material ??= new Material { name = "Default (Instance)" }; }
            set => m_Material = value;
        }
        MaterialPropertyBlock block;
        public void GetPropertyBlock(MaterialPropertyBlock dest) { dest.Clear(); if (block != null) dest.CopyFrom(block); }
        public void SetPropertyBlock(MaterialPropertyBlock properties) { block = new MaterialPropertyBlock(); if (properties != null) block.CopyFrom(properties); }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
        public Mesh sharedMesh { get => mesh; set => mesh = value; }
    }

    public class MeshRenderer : Renderer { }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        /// <summary>
        /// Setting size is ignored in this stub, unlike Unity, where it sets the drawn size in
        /// sliced or tiled draw modes; the getter always reports the sprite's own bounds size.
        /// </summary>
        public Vector2 size { get => sprite != null ? (Vector2)sprite.bounds.size : Vector2.zero; set { } }
    }

    public sealed class SpriteMask : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public sealed class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];
        public int positionCount { get => points.Length; set => Array.Resize(ref points, Math.Max(0, value)); }
        public void SetPosition(int index, Vector3 p) => points[index] = p;
        public Vector3 GetPosition(int index) => points[index];
        public void SetPositions(Vector3[] ps) { positionCount = ps.Length; Array.Copy(ps, points, ps.Length); }
        public float startWidth { get; set; } = 1;
        public float endWidth { get; set; } = 1;
        public float widthMultiplier { get; set; } = 1;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool useWorldSpace { get; set; } = true;
        public Gradient colorGradient { get; set; } = new Gradient();
        public int numCapVertices { get; set; }
        public int numCornerVertices { get; set; }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer, Camera camera, int submeshIndex) { }
        public static void DrawMeshNow(Mesh mesh, Matrix4x4 matrix) { }
    }

    public static class GL
    {
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public class Font : Object
    {
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        /// <summary>
        /// GetSprite makes a blank sprite for any name, whereas Unity's SpriteAtlas.GetSprite
        /// returns null for a name the atlas does not hold.
        /// </summary>
        public Sprite GetSprite(string name) => new Sprite { name = name };
    }
}
