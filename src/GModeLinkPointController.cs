/*
 * Runs a connect-the-dots mode over a grid of child cells. The start cell pushes itself onto a
 * stack. Pointer events from the cells then add adjacent cells or pop the last one. The mode
 * completes and calls Finish when every child is on the stack. The stack and a parallel list of
 * cell positions are kept in step and drawn by two line renderers: one for the path and one from
 * the last cell to the pointer. Cells reach the controller through a static instance set in Awake,
 * before any cell's Start runs, while context-menu and gizmo code build and lay out the grid in
 * the editor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GModeLinkPointController : GModeBase
{
	private static GModeLinkPointController instance;

	[Header("Grid")]
    [SerializeField] private GameObject gridPrefab;
	[SerializeField] private Vector2Int gridSize = new Vector2Int(1, 1);
	[SerializeField] private float gridSnap = 1f;

	[Header("Line")]
	[SerializeField] private Material lineMaterial;
	[SerializeField] private float lineWidth = 0.2f;
	[SerializeField] private Color lineColor = Color.black;
	[SerializeField] private int lineSortingOrder = 10;
	[SerializeField] private bool isEndHideLine = false;

	private bool b_IsBeginLink = false;
	private bool b_IsAllLink = false;
	/// <summary>
	/// Linked cells in link order; RemoveLastLink and ResetLinks never pop the last remaining
	/// entry, so the first pushed cell stays at the bottom.
	/// </summary>
	private Stack<GModeLinkPointUnit> stackLink = new Stack<GModeLinkPointUnit>();
	/// <summary>
	/// World positions of the stacked cells, in the same order and count as stackLink, passed
	/// straight to the path line.
	/// </summary>
	private List<Vector3> listPos = new List<Vector3>();

	private LineRenderer m_LineLink = null;
	private LineRenderer m_LineMouse = null;

	public static GModeLinkPointController GetInstance()
	{
		return instance;
	}

	private static void SetInstance(GModeLinkPointController controller)
	{
		instance = controller;
	}

	/// <summary>
	/// Stack.Peek throws on an empty stack, so this relies on the start cell having pushed itself
	/// in its Start.
	/// </summary>
	public GModeLinkPointUnit GetTopUnit()
	{
		return stackLink.Peek();
	}

	/// <summary>
	/// Returns false after completion, so cells stop reacting to pointer events even while a drag
	/// is still held.
	/// </summary>
	public bool IsLinking()
	{
		if (IsComplete)
		{
			return false;
		}

		return b_IsBeginLink;
	}

	/// <summary>
	/// Shows or hides both lines along with the flag; lines not yet created by UpdateLines are
	/// skipped.
	/// </summary>
	public void SetLinking(bool linking)
	{
		b_IsBeginLink = linking;

		if (m_LineLink != null)
		{
			m_LineLink.gameObject.SetActive(linking);
		}

		if (m_LineMouse != null)
		{
			m_LineMouse.gameObject.SetActive(linking);
		}
	}

	public override bool IsComplete => b_IsAllLink;

	protected override void Awake()
	{
		base.Awake();
		SetInstance(this);

		// Starts disabled with every child's collider off, so cells get no pointer hits until
		// Begin turns the colliders on; each child is expected to carry a Collider2D.
		base.enabled = false;
		SetCollidersEnabled(false);
	}

	public override void Begin(System.Action<string> action)
	{
		base.Begin(action);

		SetCollidersEnabled(true);
	}

	public override void Finish(string key = "")
	{
		base.Finish(key);

		if (m_LineLink != null)
		{
			m_LineLink.gameObject.SetActive(!isEndHideLine);
		}

		if (m_LineMouse != null)
		{
			m_LineMouse.gameObject.SetActive(!isEndHideLine);
		}
	}

	private void SetCollidersEnabled(bool enable)
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).GetComponent<Collider2D>().enabled = enable;
		}
	}

	public bool TryAddLink(GModeLinkPointUnit unit)
	{
		// A cell already on the path is rejected, so the path never holds a cell twice.
		if (stackLink.Contains(unit))
		{
			return false;
		}

		stackLink.Push(unit);
		// The Vector2 cast drops z, so every line point lies at z = 0.
		listPos.Add((Vector2)unit.transform.position);
		unit.SetLinked(true);

        // CheckAllLinked also calls Finish when this push completes the grid, so the stronger
        // vibration marks the last cell.
        if (CheckAllLinked())
        {
          Haptics.Vibrate(2);
        } else {
          Haptics.Vibrate(1);
        }

		// On completion the path is redrawn without a pointer position, which also hides the
		// pointer line.
		if (IsComplete)
		{
			UpdateLines(null);
		}

		return true;
	}

	public void RemoveLastLink()
	{
		// Keeps the bottom entry: with only one cell left, nothing is popped.
		if (stackLink.Count <= 1)
		{
			return;
		}

		stackLink.Pop().SetLinked(false);
		listPos.RemoveAt(listPos.Count - 1);
	}

	public void ResetLinks()
	{
		while (stackLink.Count > 1)
		{
			RemoveLastLink();
		}
	}

	/// <summary>
	/// Uses the larger of the x and y grid distances, so diagonals count as adjacent: from (1,1),
	/// both (2,2) and (1,0) pass, while (3,1) does not.
	/// </summary>
	public bool IsAdjacent(GModeLinkPointUnit unit)
	{
		int x = Mathf.Abs(unit.coord.x - GetTopUnit().coord.x);
		int y = Mathf.Abs(unit.coord.y - GetTopUnit().coord.y);

		return x <= 1 && y <= 1;
	}

	public bool CheckAllLinked()
	{
		// Complete when the stack holds one entry per child, e.g. 9 entries under a 3x3 grid.
		b_IsAllLink = stackLink.Count == transform.childCount;

		if (b_IsAllLink)
		{
			Finish("");

			return true;
		}

		return false;
	}

	public void UpdateLines(Vector2? screenPos)
	{
		if (m_LineLink == null)
		{
			// Both renderers are created on first use rather than in Awake.
			m_LineLink = CreateLineRenderer("LinkLink");
		}

		if (m_LineMouse == null)
		{
			m_LineMouse = CreateLineRenderer("LinkMouse");
		}

		m_LineLink.positionCount = listPos.Count;
		m_LineLink.SetPositions(listPos.ToArray());

		if (screenPos != null)
		{
			// Converts the pointer's screen position with the main camera; the cast keeps only x
			// and y.
			Vector2 pointerPos = Camera.main.ScreenToWorldPoint((Vector2)screenPos);
			m_LineMouse.positionCount = 2;
			m_LineMouse.SetPosition(0, listPos[listPos.Count - 1]);
			m_LineMouse.SetPosition(1, pointerPos);
		}
		else
		{
			// Without a pointer position only the path is drawn and the pointer line is hidden.
			m_LineMouse.gameObject.SetActive(false);
		}
	}

	public LineRenderer CreateLineRenderer(string name)
	{
		// The new object is not parented, so it sits at the scene root; world-space points let it
		// draw listPos directly.
		LineRenderer lineRenderer = new GameObject("Line - " + name).AddComponent<LineRenderer>();
		lineRenderer.sharedMaterial = lineMaterial;
		lineRenderer.widthMultiplier = 0.1f;
		lineRenderer.startWidth = lineWidth;
		lineRenderer.endWidth = lineWidth;
		lineRenderer.startColor = lineColor;
		lineRenderer.endColor = lineColor;
		lineRenderer.useWorldSpace = true;
		lineRenderer.numCornerVertices = 20;
		lineRenderer.numCapVertices = 20;
		lineRenderer.sortingOrder = lineSortingOrder;

		return lineRenderer;
	}

	[ContextMenu("Creat Grid")]
	private void CreateGrid()
	{
		// DestroyImmediate is used because this runs from the context menu in edit mode.
		while (transform.childCount > 0)
		{
			DestroyImmediate(transform.GetChild(0).gameObject);
		}

		SpriteRenderer sr = gridPrefab.GetComponent<SpriteRenderer>();
		// Cell size in units is the sprite's pixel rect divided by 100.
		float gridWidth = sr.sprite.rect.width / 100f;
		float gridHeight = sr.sprite.rect.height / 100f;
		// Half the grid's total span, used to center cells on the parent: 3 columns of 1-unit
		// cells with gridSnap 1 give centerX = 1 + 1 = 2, so columns sit at x = -2, 0 and 2.
		float centerX = (gridSize.x - 1) / 2f * gridWidth + (gridSize.x - 1) / 2f * gridSnap;
		float centerY = (gridSize.y - 1) / 2f * gridHeight + (gridSize.y - 1) / 2f * gridSnap;

		for (int y = 0; y < gridSize.y; y++)
		{
			for (int x = 0; x < gridSize.x; x++)
			{
				GameObject linkGridObj = Instantiate(gridPrefab, transform);
				linkGridObj.SetActive(true);
				// Rows go downward from +centerY; children are added row by row, so a cell's child
				// index is y * gridSize.x + x.
				linkGridObj.transform.localPosition = new Vector2(-centerX + x * gridWidth + x * gridSnap, centerY - y * gridHeight - y * gridSnap);
				linkGridObj.name = x + "-" + y;
				linkGridObj.GetComponent<GModeLinkPointUnit>().coord = new Vector2Int(x, y);
			}
		}

		// Child 0 is cell (0,0), the top-left one; OnValidate then clears the start flag on every
		// other cell.
		GModeLinkPointUnit start = transform.GetChild(0).GetComponent<GModeLinkPointUnit>();
		start.isStart = true;
		start.OnValidate();
	}

	private void OnDrawGizmos()
	{
		// Repositions every existing cell from its coord each time gizmos draw, so changing
		// gridSize, gridSnap or the prefab sprite in the inspector moves cells without rebuilding;
		// children without a unit are skipped.
		SpriteRenderer sr = gridPrefab.GetComponent<SpriteRenderer>();
		float gridWidth = sr.sprite.rect.width / 100f;
		float gridHeight = sr.sprite.rect.height / 100f;
		float centerX = (gridSize.x - 1) / 2f * gridWidth + (gridSize.x - 1) / 2f * gridSnap;
		float centerY = (gridSize.y - 1) / 2f * gridHeight + (gridSize.y - 1) / 2f * gridSnap;

		for (int i = 0; i < transform.childCount; i++)
		{
			GModeLinkPointUnit unit = transform.GetChild(i).GetComponent<GModeLinkPointUnit>();

			if (unit == null)
			{
				continue;
			}

			float x = unit.coord.x;
			float y = unit.coord.y;
			unit.transform.localPosition = new Vector2(-centerX + x * gridWidth + x * gridSnap, centerY - y * gridHeight - y * gridSnap);
		}
	}

	[ContextMenu("Test Begin")]
	private void TestBegin()
	{
		Begin(null);
	}
}
