// Stand-in for the UI Extensions package's UILineRenderer: a UI graphic whose mesh is a strip of
// quads along its Points (consecutive points, or separate pairs when LineList), LineThickness wide;
// with relativeSize the points are fractions (0..1) of the graphic's rect.
using UnityEngine;
using UnityEngine.UI;

public class UILineRenderer : MaskableGraphic
{
    [SerializeField] Vector2[] m_points = new Vector2[0];
    public float LineThickness = 2;
    public bool relativeSize;
    public bool LineList { get; set; }

    public Vector2[] Points
    {
        get => m_points;
        set { if (m_points == value) return; m_points = value ?? new Vector2[0]; SetAllDirty(); }
    }

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        vh.Clear();
        var r = rectTransform.rect;
        Vector2 Place(Vector2 p) => relativeSize ? new Vector2(r.xMin + p.x * r.width, r.yMin + p.y * r.height) : p;
        int step = LineList ? 2 : 1;
        for (int i = 0; i + 1 < m_points.Length; i += step)
        {
            Vector2 a = Place(m_points[i]), b = Place(m_points[i + 1]);
            var side = Vector2.Perpendicular((b - a).normalized) * (LineThickness / 2);
            int s = vh.currentVertCount;
            vh.AddVert(a - side, color, new Vector2(0, 0));
            vh.AddVert(a + side, color, new Vector2(0, 1));
            vh.AddVert(b + side, color, new Vector2(1, 1));
            vh.AddVert(b - side, color, new Vector2(1, 0));
            vh.AddTriangle(s, s + 1, s + 2);
            vh.AddTriangle(s + 2, s + 3, s);
        }
    }
}
