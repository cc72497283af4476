using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Drawing step: finger strokes become LineRenderers with per-segment box colliders, and the step
/// completes once the total counted stroke length reaches m_DrawLengthThreshold.
/// </summary>
public class GModePhysicsLine : GModeBase
{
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
		// The material is shared by every line this step draws, so setting its colour here tints
		// all of them.
		this.m_LineMaterial.SetColor("_Color", this.m_LineColor);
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
		base.enabled = true;
	}

	private void Update()
	{
		if (!Input.GetMouseButton(0))
		{
			this.m_Pencil.gameObject.SetActive(false);
		}
		if (Input.GetMouseButtonDown(0))
		{
			// A press that lands while a UI object is selected starts no stroke when lines are
			// physical, leaving allowDrawing false until the next press.
			if (EventSystem.current.currentSelectedGameObject != null && this.m_IsLinePhysics)
			{
				this.allowDrawing = false;
			}
			else if (!EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
			{
				this.allowDrawing = true;
				this.stopHolding = false;
				this.listPoint.Clear();
				this.CreateLine(Input.mousePosition);
			}
		}
		else if (Input.GetMouseButton(0) && !this.stopHolding && this.allowDrawing)
		{
			// The pencil is placed at the previous frame's pointer and only sways while the
			// pointer moves; a still pointer stops the rotation without hiding the pencil.
			if (this.lastMosPos != Camera.main.ScreenToWorldPoint(Input.mousePosition))
			{
				this.m_Pencil.position = new Vector3(this.lastMosPos.x, this.lastMosPos.y, 0f);
				this.m_Pencil.gameObject.SetActive(true);
				this.m_Pencil.GetComponent<TrignometricRotation>().enabled = true;
				Haptics.Vibrate(1);
			}
			else
			{
				this.m_Pencil.GetComponent<TrignometricRotation>().enabled = false;
			}
			Vector2 vector = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// Duplicate points are skipped so a held, motionless finger adds no zero-length
			// segments.
			if (!this.listPoint.Contains(vector))
			{
				if (this.currentLineRenderer == null)
				{
					return;
				}
				this.listPoint.Add(vector);
				this.currentLineRenderer.positionCount = this.listPoint.Count;
				this.currentLineRenderer.SetPosition(this.listPoint.Count - 1, this.listPoint[this.listPoint.Count - 1]);
				if (this.listPoint.Count >= 2)
				{
					Vector2 vector2 = this.listPoint[this.listPoint.Count - 2];
					Vector2 vector3 = this.listPoint[this.listPoint.Count - 1];
					this.currentColliderObject = new GameObject("Collider");
					// Each collider sits at the segment midpoint with its local x axis along the
					// segment, so its width equals the segment length.
					this.currentColliderObject.transform.position = (vector2 + vector3) / 2f;
					this.currentColliderObject.transform.right = (vector3 - vector2).normalized;
					this.currentColliderObject.transform.SetParent(this.currentLine.transform);
					this.currentBoxCollider2D = this.currentColliderObject.AddComponent<BoxCollider2D>();
					this.currentBoxCollider2D.size = new Vector3((vector3 - vector2).magnitude, 0.1f, 0.1f);
					// Segment colliders stay disabled while drawing so the stroke does not collide
					// with itself or the scene until it is released or cut off.
					this.currentBoxCollider2D.enabled = false;
					this.currentBoxCollider2D.gameObject.layer = LayerMask.NameToLayer((!this.m_IgnoreCharacterLayer) ? "Default" : "IgnoreCharacter");
					Vector2 vector4 = this.currentColliderObject.transform.TransformDirection(Vector2.right);
					Vector2 vector5 = this.currentColliderObject.transform.TransformDirection(Vector2.up);
					// Three parallel rays start behind the new segment, at its centre line and
					// both edges, and look ahead toward the pointer to detect the stroke running
					// into another object.
					Vector2 vector6 = (Vector2)this.currentColliderObject.transform.position - vector4 * this.currentBoxCollider2D.size.x;
					Vector2 vector7 = (Vector2)this.currentColliderObject.transform.position + vector5 * (this.currentBoxCollider2D.size.y / 2f) - vector4 * this.currentBoxCollider2D.size.x;
					Vector2 vector8 = (Vector2)this.currentColliderObject.transform.position - vector5 * (this.currentBoxCollider2D.size.y / 2f) - vector4 * this.currentBoxCollider2D.size.x;
					float magnitude = ((Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition) - vector6).magnitude;
					RaycastHit2D raycastHit2D = Physics2D.Raycast(vector6, vector4, magnitude, Camera.main.cullingMask);
					RaycastHit2D raycastHit2D2 = Physics2D.Raycast(vector7, vector4, magnitude, Camera.main.cullingMask);
					RaycastHit2D raycastHit2D3 = Physics2D.Raycast(vector8, vector4, magnitude, Camera.main.cullingMask);
					if (raycastHit2D.collider != null || raycastHit2D2.collider != null || raycastHit2D3.collider != null)
					{
						GameObject gameObject = (raycastHit2D.collider != null) ? raycastHit2D.collider.gameObject : ((raycastHit2D2.collider != null) ? raycastHit2D2.collider.gameObject : raycastHit2D3.collider.gameObject);
						// Hits on siblings of the same line are ignored; only an object under a
						// different parent ends the stroke early.
						if (this.currentColliderObject.transform.parent != gameObject.transform.parent)
						{
							UnityEngine.Object.Destroy(this.currentBoxCollider2D.gameObject);
							// The point that reached the obstacle is dropped so the line stops
							// short of it instead of overlapping it.
							this.currentLineRenderer.positionCount--;
							this.listPoint.Remove(this.listPoint[this.listPoint.Count - 1]);
							this.listLine.Add(this.currentLine);
							this.PhysicsLine();
							if (this.clickCont == 0)
							{
								this.clickCont++;
							}
							this.m_Pencil.gameObject.SetActive(false);
							for (int i = 0; i < this.currentLine.transform.childCount; i++)
							{
								this.currentLine.transform.GetChild(i).GetComponent<BoxCollider2D>().size = new Vector2(this.currentLine.transform.GetChild(i).GetComponent<BoxCollider2D>().size.x, 0.05f);
								this.currentLine.GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;
								this.currentLine.transform.GetChild(i).GetComponent<BoxCollider2D>().enabled = true;
							}
							// stopHolding blocks further points and the release branch until the
							// next press, so this stroke is not turned into a body a second time.
							this.stopHolding = true;
						}
					}
				}
			}
		}
		else if (Input.GetMouseButtonUp(0) && !this.stopHolding && this.allowDrawing)
		{
			// A tap with no segments leaves no collider, so the empty line is destroyed instead of
			// becoming a body.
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
			if (this.clickCont == 0)
			{
				this.clickCont++;
			}
			this.m_Pencil.gameObject.SetActive(false);
			for (int k = 0; k < this.currentLine.transform.childCount; k++)
			{
				this.currentLine.transform.GetChild(k).GetComponent<BoxCollider2D>().size = new Vector2(this.currentLine.transform.GetChild(k).GetComponent<BoxCollider2D>().size.x, 0.05f);
				this.currentLine.GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;
			}
		}
		this.lastMosPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
	}

	private void CreateLine(Vector2 pos)
	{
		this.currentLine = new GameObject("Line");
		this.currentLineRenderer = this.currentLine.AddComponent<LineRenderer>();
		this.currentLineRenderer.sharedMaterial = this.m_LineMaterial;
		// Positions start at zero; Update raises the count one point at a time as points are
		// added.
		this.currentLineRenderer.positionCount = 0;
		this.currentLineRenderer.startWidth = this.m_LineWidth;
		this.currentLineRenderer.endWidth = this.m_LineWidth;
		this.currentLineRenderer.startColor = this.m_LineColor;
		this.currentLineRenderer.endColor = this.m_LineColor;
		// Points are stored in local space, so once a Rigidbody2D moves the line the rendered
		// stroke moves with it.
		this.currentLineRenderer.useWorldSpace = false;
		this.currentLineRenderer.gameObject.layer = LayerMask.NameToLayer((!this.m_IgnoreCharacterLayer) ? "Default" : "IgnoreCharacter");
	}

	private void PhysicsLine()
	{
		if (this.currentLine == null)
		{
			return;
		}
		Rigidbody2D rigidbody2D = this.currentLine.AddComponent<Rigidbody2D>();
		// Auto mass is read once from the colliders and then frozen at 500 times that value, so
		// lines push heavily against other bodies.
		rigidbody2D.useAutoMass = true;
		float mass = rigidbody2D.mass * 500f;
		rigidbody2D.useAutoMass = false;
		rigidbody2D.mass = mass;
		rigidbody2D.isKinematic = !this.m_IsLinePhysics;
		float num = 0f;
		for (int i = 1; i < this.currentLineRenderer.positionCount; i++)
		{
			num += Vector2.Distance(this.currentLineRenderer.GetPosition(i), this.currentLineRenderer.GetPosition(i - 1));
		}
		// Strokes of one world unit or less add nothing toward completion, so short scribbles
		// cannot finish the step.
		if (num > 1f)
		{
			this.drawLengthNow += num;
		}
		// Only one line is dropped per call, oldest first, so at most m_MaxLineCount + 1 lines
		// remain after this check.
		if (this.listLine.Count > this.m_MaxLineCount)
		{
			UnityEngine.Object.Destroy(this.listLine[0]);
			this.listLine.RemoveAt(0);
		}
		if (this.IsComplete)
		{
			this.Finish("");
		}
	}

	/// <summary>
	/// Stops simulation on every kept line so they stay where they are.
	/// </summary>
	public void FreezeLines()
	{
		for (int i = 0; i < this.listLine.Count; i++)
		{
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

	private Vector3 lastMosPos;

	private BoxCollider2D currentBoxCollider2D;

	private LineRenderer currentLineRenderer;

	private List<GameObject> listLine = new List<GameObject>();

	private List<Vector2> listPoint = new List<Vector2>();

	private bool stopHolding;

	private bool allowDrawing;

	public float m_DrawLengthThreshold = 10f;

	private int clickCont;

	public int m_MaxLineCount = 10;

	private float drawLengthNow;
}
