/*
 * Implements a pull-back slingshot: a drag previews the trajectory, and release launches the shot
 * object in the opposite direction. Begin enables the component and a large trigger collider on
 * this object so drag events can reach it. OnDrag clamps the pull to dragMaxLength and redraws the
 * predicted path. OnEndDrag fires only when the pull exceeds one unit, and then finishes the step.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class GModeSlingShot : GModeBase, IBeginDragHandler, IEventSystemHandler, IDragHandler, IEndDragHandler
{
	protected override void Awake()
	{
		base.Start();
		base.enabled = false;
		this.m_PathLine = this.CreatePathLine("PathLine");
		this.m_PathLine.gameObject.SetActive(false);
		if (this.shotObj != null)
		{
			// The shot object stays kinematic until launch so gravity does not move it beforehand.
			this.shotObj.GetComponent<Rigidbody2D>().isKinematic = true;
		}
		// A 50-unit square trigger, enabled only in Begin, gives the pointer a large area on this
		// object to start drags on.
		this.boxCollider2D = base.gameObject.AddComponent<BoxCollider2D>();
		this.boxCollider2D.size = Vector2.one * 50f;
		this.boxCollider2D.isTrigger = true;
		this.boxCollider2D.enabled = false;
	}

	public override void Begin(Action<string> _fCallback)
	{
		base.Begin(_fCallback);
		base.enabled = true;
		this.boxCollider2D.enabled = true;
		if (this.shotObj != null)
		{
			this.shotObj.gameObject.SetActive(true);
		}
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		this.m_DefaultPos = (this.m_InputPos = Camera.main.ScreenToWorldPoint(eventData.position));
		// Flat, as OnDrag makes m_InputPos, so the pull is measured in the plane and not from the camera's depth.
		this.m_DefaultPos.z = 0f;
	}

	public void OnDrag(PointerEventData eventData)
	{
		this.m_InputPos = Camera.main.ScreenToWorldPoint(eventData.position);
		this.m_InputPos.z = 0f;
		// The pull is clamped to a circle around the start point. For example, with dragMaxLength
		// 2 a pointer 5 units right gives a shot position 2 units right and a power fraction of 1.
		if (Vector3.Distance(this.m_InputPos, this.m_DefaultPos) > this.dragMaxLength)
		{
			this.m_ShotPos = this.m_DefaultPos + (this.m_InputPos - this.m_DefaultPos).normalized * this.dragMaxLength;
		}
		else
		{
			this.m_ShotPos = this.m_InputPos;
		}
		float dragLength = Vector3.Distance(this.m_ShotPos, this.m_DefaultPos);
		this.DrawTrack(dragLength / this.dragMaxLength, this.shotObj.transform.position, this.m_ShotPos - this.m_DefaultPos + this.shotObj.transform.position);
		if (this.m_InputPos != this.lastInputPos)
		{
			Haptics.Vibrate(1);
		}
		this.lastInputPos = this.m_InputPos;
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		this.m_PathLine.gameObject.SetActive(false);
		float dragLength = Vector3.Distance(this.m_ShotPos, this.m_DefaultPos);
		// Pulls of 1 unit or less are ignored; the shot object stays in place and can be dragged
		// again.
		if (dragLength > 1f)
		{
			Vector3 direction = (this.m_DefaultPos - this.m_ShotPos).normalized;
			Rigidbody2D body = this.shotObj.GetComponent<Rigidbody2D>();
			body.isKinematic = false;
			// Launch speed scales with the pull fraction, matching the preview: a 1.5-unit pull
			// with defaults gives 10 × 1.5 / 2 = 7.5.
			body.velocity = new Vector2(direction.x, direction.y) * this.shotSpeed * dragLength / this.dragMaxLength;
			body.AddTorque(this.torqueForce);
			// Cleared after launch so this component no longer holds the launched body.
			this.shotObj = null;
			this.Finish("");
		}
	}

	private void DrawTrack(float _percent, Vector3 _shotPos, Vector3 _pulledPos)
	{
		this.m_PathLine.gameObject.SetActive(true);
		Vector3 direction = (_shotPos - _pulledPos).normalized;
		Vector3[] points = new Vector3[this.pathSegmentsCount];
		points[0] = _shotPos;
		Vector2 velocity = new Vector2(direction.x, direction.y) * this.shotSpeed * _percent;
		for (int i = 1; i < this.pathSegmentsCount; i++)
		{
			// Each preview point is five physics steps apart. With a 0.02 s fixed step, 15 points
			// cover 1.4 s of flight using p = p0 + v·t + ½·g·t².
			float time = i * Time.fixedDeltaTime * 5f;
			points[i] = (Vector2)points[0] + velocity * time + 0.5f * Physics2D.gravity * Mathf.Pow(time, 2f);
		}
		this.m_PathLine.positionCount = this.pathSegmentsCount;
		this.m_PathLine.SetPositions(points);
	}

	public LineRenderer CreatePathLine(string name)
	{
		LineRenderer lineRenderer = new GameObject("Line - " + name).AddComponent<LineRenderer>();
		lineRenderer.sharedMaterial = this.lineMaterial;
		lineRenderer.startWidth = this.lineWidth;
		lineRenderer.endWidth = this.lineWidth;
		lineRenderer.colorGradient = this.lineGradient;
		lineRenderer.useWorldSpace = true;
		lineRenderer.numCornerVertices = 20;
		lineRenderer.numCapVertices = 20;
		return lineRenderer;
	}

	public GameObject shotObj;

	public float shotSpeed = 10f;

	public float dragMaxLength = 2f;

	public float torqueForce = 10f;

	public int pathSegmentsCount = 15;

	public int pathSegmentsScale = 2;

	[Header("Line")]
	[SerializeField]
	private Material lineMaterial;

	[SerializeField]
	private Gradient lineGradient;

	[SerializeField]
	private float lineWidth = 0.2f;

	private LineRenderer m_PathLine;

	private Vector3 m_InputPos;

	private Vector3 m_DefaultPos;

	private Vector3 m_ShotPos;

	private Vector3 lastInputPos;

	private BoxCollider2D boxCollider2D;
}
