/*
 * Matching game: Start gives units in groups A and B 1-based indices and a shared callback, and
 * after Begin the player drags lines between them. Each new link runs the callback, which checks
 * whether every A unit has a partner and, if so, builds a key from the partners' indices and
 * finishes with it. Units reach this controller through the static Instance and ask it to create
 * their lines.
 */
using UnityEngine;
using UnityEngine.UI;

//連連看遊戲機制
public class GModeLinkLineController : GModeBase
{
    private static GModeLinkLineController instance = null;
    /// <summary>
    /// Line材質。
    /// </summary>
    public Material LineMaterial;
    /// <summary>
    /// 線條寬度。
    /// </summary>
    public float LineWidth = 0.2f;
    /// <summary>
    /// 線條顏色。
    /// </summary>
    public Color LineColor = Color.black;

    /// <summary>
    /// 配對組A
    /// </summary>
    public GModeLinkLineUnit[] GroupUnitsA;
    /// <summary>
    /// 配對組B
    /// </summary>
    public GModeLinkLineUnit[] GroupUnitsB;

    public static GModeLinkLineController Instance { get { return instance; } }

    private bool isLinking = false;
    public bool IsLinking { get => isLinking; }

    protected override void Awake()
    {
        base.Awake();
        // With several controllers in a scene, units talk to the one whose Awake ran last.
        instance = this;
        isLinking = false;
    }

    protected override void Start()
    {
        base.Start();
        for (int i = 0; i < GroupUnitsA.Length; i++)
        {
            GroupUnitsA[i].Initialize(i + 1, UpdateConnectState);
        }
        for (int i = 0; i < GroupUnitsB.Length; i++)
        {
            GroupUnitsB[i].Initialize(i + 1, UpdateConnectState);
        }
    }

    public override void Begin(System.Action<string> action)
    {
        base.Begin(action);
        isLinking = true;
    }

    /// <summary>
    /// Returns quietly until every A unit is linked. Example: A1 to B2, A2 to B1 and A3 to B3 give
    /// the key "2#1#3".
    /// </summary>
    void UpdateConnectState()
    {
        string key = string.Empty;
        for (int i = 0; i < GroupUnitsA.Length; i++)
        {
            if (GroupUnitsA[i].GetTarget() == null)
            {
                return;
            }
            key += GroupUnitsA[i].GetTarget().GetIndex();
            if (i < GroupUnitsA.Length - 1)
                key += "#";
        }
        // Clearing isLinking first makes units ignore further drags once the answer is in.
        isLinking = false;
        Finish(key);
    }
    /// <summary>
    /// 產生線條。
    /// </summary>
    /// <param name="_name">線條名稱。</param>
    /// <returns>Line Renderer</returns>
    public LineRenderer CreateLine(string _name)
    {
        // The new object sits at the scene root with an identity transform, so local line
        // positions equal the world positions units pass in.
        LineRenderer lineRenderer = new GameObject("Line - " + _name).AddComponent<LineRenderer>();
        lineRenderer.sharedMaterial = LineMaterial;
        lineRenderer.positionCount = 2;
        lineRenderer.startWidth = LineWidth;
        lineRenderer.endWidth = LineWidth;
        lineRenderer.startColor = LineColor;
        lineRenderer.endColor = LineColor;
        lineRenderer.useWorldSpace = false;

        return lineRenderer;
    }

    [ContextMenu("Test Start")]
    void TestStart()
    {
        isLinking = true;
    }
}
