/*
 * Turns pointer strokes into drawn lines that become 2D physics bodies, and finishes the step once
 * enough drawn length has built up. Update creates a line on press and adds a point and a disabled
 * box-collider segment each frame the pointer moves. The line is finalised on release, or early
 * when a ray along the newest segment hits another object. PhysicsLine gives each finalised line a
 * Rigidbody2D, adds its length to the running total, drops the oldest line past the cap and checks
 * completion.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class GModePhysicsLine : GModeBase
{
	/// <summary>
	/// Done once the summed length of counted lines reaches the threshold; for example three 4-unit
	/// lines give 12, which passes the default of 10.
	/// </summary>
	public override bool IsComplete
	{
		get
		{
			return this.drawLengthNow >= this.m_DrawLengthThreshold;
		}
	}

	protected override void Start()
	{
		base.Start();
		this.m_Pencil.gameObject.SetActive(false);
		this.m_LineMaterial.SetColor("_Color", this.m_LineColor);
		// A stored mute flag of 1 silences the pencil's audio for the whole session.
		if (PlayerPrefs.GetInt("isSound2DMuteSoundEffect", 0) == 1)
		{
			this.m_Pencil.GetComponent<AudioSource>().enabled = false;
		}
	}

	public override void Begin(Action<string> _fCallback)
	{
		base.Begin(_fCallback);
		this.drawLengthNow = 0f;
	}

	public override void Finish(string _key = "")
	{
		base.Finish(_key);
		// Re-enabled after the base call, whatever the base does, so Update keeps handling strokes
		// after the step is finished.
		base.enabled = true;
	}

	private void Update()
	{
		// The pencil sprite is only visible while the button is held.
		if (!Input.GetMouseButton(0))
		{
			this.m_Pencil.gameObject.SetActive(false);
		}
		if (Input.GetMouseButtonDown(0))
		{
			// With physics lines on, a press while a UI object is selected does not start drawing,
			// so the later hold and release branches do nothing.
			if (EventSystem.current.currentSelectedGameObject != null && this.m_IsLinePhysics)
			{
				this.allowDrawing = false;
			}
			else if (!EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
			{
				this.allowDrawing = true;
				this.stopHolding = false;
				// Each stroke starts a fresh point list; listPoint only ever holds the current
				// line's points.
				this.listPoint.Clear();
				this.CreateLine(Input.mousePosition);
			}
		}
		else if (Input.GetMouseButton(0) && !this.stopHolding && this.allowDrawing)
		{
			// The pencil is placed at the previous frame's pointer position, and it only wobbles
			// and vibrates on frames when the pointer moved.
			if (this.lastMousePos != Camera.main.ScreenToWorldPoint(Input.mousePosition))
			{
				this.m_Pencil.position = new Vector3(this.lastMousePos.x, this.lastMousePos.y, 0f);
				this.m_Pencil.gameObject.SetActive(true);
				this.m_Pencil.GetComponent<TrignometricRotation>().enabled = true;
				Haptics.Vibrate(1);
			}
			else
			{
				this.m_Pencil.GetComponent<TrignometricRotation>().enabled = false;
			}
			Vector2 pointerPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// Only positions not already in the stroke are added, so holding still adds no
			// zero-length segments.
			if (!this.listPoint.Contains(pointerPos))
			{
				if (this.currentLineRenderer == null)
				{
					return;
				}
				this.listPoint.Add(pointerPos);
				this.currentLineRenderer.positionCount = this.listPoint.Count;
				this.currentLineRenderer.SetPosition(this.listPoint.Count - 1, this.listPoint[this.listPoint.Count - 1]);
				if (this.listPoint.Count >= 2)
				{
					Vector2 segmentStart = this.listPoint[this.listPoint.Count - 2];
					Vector2 segmentEnd = this.listPoint[this.listPoint.Count - 1];
					// Each segment gets its own child object centred on its midpoint with its
					// right axis along the segment. The box length equals the segment length and
					// its thickness is 0.1. The collider stays disabled while drawing so the line
					// does not collide with the pointer path.
					this.currentColliderObject = new GameObject("Collider");
					this.currentColliderObject.transform.position = (segmentStart + segmentEnd) / 2f;
					this.currentColliderObject.transform.right = (segmentEnd - segmentStart).normalized;
					this.currentColliderObject.transform.SetParent(this.currentLine.transform);
					this.currentBoxCollider2D = this.currentColliderObject.AddComponent<BoxCollider2D>();
					this.currentBoxCollider2D.size = new Vector3((segmentEnd - segmentStart).magnitude, 0.1f, 0.1f);
					this.currentBoxCollider2D.enabled = false;
					this.currentBoxCollider2D.gameObject.layer = LayerMask.NameToLayer((!this.m_IgnoreCharacterLayer) ? "Default" : "IgnoreCharacter");
					Vector2 segmentRight = this.currentColliderObject.transform.TransformDirection(Vector2.right);
					Vector2 segmentUp = this.currentColliderObject.transform.TransformDirection(Vector2.up);
					// Three parallel rays (centre, top and bottom edge) start one segment length
					// behind the midpoint and reach to the current pointer. For example, a segment
					// from (0,0) to (1,0) has its midpoint at (0.5,0), so the rays start at
					// (-0.5,0) and are 1.5 long when the pointer is at (1,0).
					Vector2 rayOriginCentre = (Vector2)this.currentColliderObject.transform.position - segmentRight * this.currentBoxCollider2D.size.x;
					Vector2 rayOriginTop = (Vector2)this.currentColliderObject.transform.position + segmentUp * (this.currentBoxCollider2D.size.y / 2f) - segmentRight * this.currentBoxCollider2D.size.x;
					Vector2 rayOriginBottom = (Vector2)this.currentColliderObject.transform.position - segmentUp * (this.currentBoxCollider2D.size.y / 2f) - segmentRight * this.currentBoxCollider2D.size.x;
					float rayLength = ((Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition) - rayOriginCentre).magnitude;
					RaycastHit2D centreHit = Physics2D.Raycast(rayOriginCentre, segmentRight, rayLength, Camera.main.cullingMask);
					RaycastHit2D topHit = Physics2D.Raycast(rayOriginTop, segmentRight, rayLength, Camera.main.cullingMask);
					RaycastHit2D bottomHit = Physics2D.Raycast(rayOriginBottom, segmentRight, rayLength, Camera.main.cullingMask);
					if (centreHit.collider != null || topHit.collider != null || bottomHit.collider != null)
					{
						GameObject hitObject = (centreHit.collider != null) ? centreHit.collider.gameObject : ((topHit.collider != null) ? topHit.collider.gameObject : bottomHit.collider.gameObject);
						// Hits on objects that share the segment's parent (this line) are ignored;
						// anything else ends the stroke.
						if (this.currentColliderObject.transform.parent != hitObject.transform.parent)
						{
							// The segment and point that reached the obstacle are removed before
							// the line turns into a physics body, so it does not start inside the
							// hit object.
							UnityEngine.Object.Destroy(this.currentBoxCollider2D.gameObject);
							this.currentLineRenderer.positionCount--;
							this.listPoint.Remove(this.listPoint[this.listPoint.Count - 1]);
							this.listLine.Add(this.currentLine);
							this.PhysicsLine();
							if (this.clickCount == 0)
							{
								this.clickCount++;
							}
							this.m_Pencil.gameObject.SetActive(false);
							for (int i = 0; i < this.currentLine.transform.childCount; i++)
							{
								// Finalised segments are thinned to 0.05, use continuous collision
								// detection and are enabled. stopHolding then ignores the rest of
								// the drag until the next press.
								this.currentLine.transform.GetChild(i).GetComponent<BoxCollider2D>().size = new Vector2(this.currentLine.transform.GetChild(i).GetComponent<BoxCollider2D>().size.x, 0.05f);
								this.currentLine.GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;
								this.currentLine.transform.GetChild(i).GetComponent<BoxCollider2D>().enabled = true;
							}
							this.stopHolding = true;
						}
					}
				}
			}
		}
		else if (Input.GetMouseButtonUp(0) && !this.stopHolding && this.allowDrawing)
		{
			// A release with no segments (a tap or a single point) destroys the empty line instead
			// of giving it a body.
			if (this.currentLine.transform.childCount > 0)
			{
				for (int j = 0; j < this.currentLine.transform.childCount; j++)
				{
					this.currentLine.transform.GetChild(j).GetComponent<BoxCollider2D>().enabled = true;
				}
				this.listLine.Add(this.currentLine);
				this.PhysicsLine();
			}
			else
			{
				UnityEngine.Object.Destroy(this.currentLine);
			}
			// clickCount only ever goes from 0 to 1, marking that at least one stroke has ended.
			if (this.clickCount == 0)
			{
				this.clickCount++;
			}
			this.m_Pencil.gameObject.SetActive(false);
			for (int k = 0; k < this.currentLine.transform.childCount; k++)
			{
				this.currentLine.transform.GetChild(k).GetComponent<BoxCollider2D>().size = new Vector2(this.currentLine.transform.GetChild(k).GetComponent<BoxCollider2D>().size.x, 0.05f);
				this.currentLine.GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;
			}
		}
		// Stored every frame so the next frame can tell whether the pointer moved; the early
		// return on a null renderer skips this update.
		this.lastMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
	}

	private void CreateLine(Vector2 pos)
	{
		// The new line object sits at the origin, so its local-space points match the world
		// positions they were taken from. Once its rigidbody moves it, the drawn points travel
		// with the body.
		this.currentLine = new GameObject("Line");
		this.currentLineRenderer = this.currentLine.AddComponent<LineRenderer>();
		this.currentLineRenderer.sharedMaterial = this.m_LineMaterial;
		this.currentLineRenderer.positionCount = 0;
		this.currentLineRenderer.startWidth = this.m_LineWidth;
		this.currentLineRenderer.endWidth = this.m_LineWidth;
		this.currentLineRenderer.startColor = this.m_LineColor;
		this.currentLineRenderer.endColor = this.m_LineColor;
		this.currentLineRenderer.useWorldSpace = false;
		this.currentLineRenderer.gameObject.layer = LayerMask.NameToLayer((!this.m_IgnoreCharacterLayer) ? "Default" : "IgnoreCharacter");
	}

	private void PhysicsLine()
	{
		if (this.currentLine == null)
		{
			return;
		}
		// Unity computes the mass from the colliders first. That value is then multiplied by 500
		// and fixed, so heavier lines stay proportionally heavier.
		Rigidbody2D rigidbody2D = this.currentLine.AddComponent<Rigidbody2D>();
		rigidbody2D.useAutoMass = true;
		float mass = rigidbody2D.mass * 500f;
		rigidbody2D.useAutoMass = false;
		rigidbody2D.mass = mass;
		// With physics lines off, the body is kinematic and the line stays where it was drawn.
		rigidbody2D.isKinematic = !this.m_IsLinePhysics;
		float lineLength = 0f;
		for (int i = 1; i < this.currentLineRenderer.positionCount; i++)
		{
			lineLength += Vector2.Distance(this.currentLineRenderer.GetPosition(i), this.currentLineRenderer.GetPosition(i - 1));
		}
		// Only lines longer than 1 unit count toward completion; a 0.8-unit scribble adds nothing.
		if (lineLength > 1f)
		{
			this.drawLengthNow += lineLength;
		}
		// Each call removes at most one line. Since lines are added one at a time, the list never
		// holds more than the cap, and the oldest line is destroyed first.
		if (this.listLine.Count > this.m_MaxLineCount)
		{
			UnityEngine.Object.Destroy(this.listLine[0]);
			this.listLine.RemoveAt(0);
		}
		// Once the threshold is reached, every later finalised line calls Finish again.
		if (this.IsComplete)
		{
			this.Finish("");
		}
	}

	public void FreezeLines()
	{
		for (int i = 0; i < this.listLine.Count; i++)
		{
			// Turns every kept line into a kinematic body with simulation off, so none of them
			// moves or collides any more.
			Rigidbody2D rigidbody2D = this.listLine[i].GetComponent<Rigidbody2D>();
			rigidbody2D.bodyType = RigidbodyType2D.Kinematic;
			rigidbody2D.simulated = false;
		}
	}

	public float m_LineWidth = 0.05f;

	public Color m_LineColor;

	public Material m_LineMaterial;

	public bool m_IsLinePhysics = true;

	public bool m_IgnoreCharacterLayer;

	public Transform m_Pencil;

	private GameObject currentLine;

	private GameObject currentColliderObject;

	private Vector3 lastMousePos;

	private BoxCollider2D currentBoxCollider2D;

	private LineRenderer currentLineRenderer;

	/// <summary>
	/// Finalised lines, oldest first; this list is the one the cap and FreezeLines work on.
	/// </summary>
	private List<GameObject> listLine = new List<GameObject>();

	private List<Vector2> listPoint = new List<Vector2>();

	/// <summary>
	/// Set once a stroke has been finalised early; cleared on the next press.
	/// </summary>
	private bool stopHolding;

	private bool allowDrawing;

	public float m_DrawLengthThreshold = 10f;

	private int clickCount;

	public int m_MaxLineCount = 10;

	private float drawLengthNow;
}
