/*
 * Launches a shot object with a quick swipe. A press records a start point. While the button is
 * held, moving farther than dragThreshold from that point fires the object along the swipe at full
 * shotSpeed and finishes the step. The start point resets every timeThreshold seconds, so a slow
 * drag never fires. Release returns to Idle.
 */
using System;
using UnityEngine;

public class GModeSlingShotDrag : GModeBase
{
	protected override void Awake()
	{
		base.Awake();
		base.enabled = false;
		this.m_ShotState = GModeSlingShotDrag.ShotState.Idle;
		if (this.shotObj != null)
		{
			this.shotObj.GetComponent<Rigidbody2D>().isKinematic = true;
		}
	}

	public override void Begin(Action<string> _fCallback)
	{
		base.Begin(_fCallback);
		base.enabled = true;
		if (this.shotObj != null)
		{
			this.shotObj.gameObject.SetActive(true);
		}
	}

	private void Update()
	{
		// After launch shotObj is null, so Update stops doing anything.
		if (this.shotObj == null || !this.shotObj.activeSelf)
		{
			return;
		}
		switch (this.m_ShotState)
		{
		case GModeSlingShotDrag.ShotState.Idle:
			if (Input.GetMouseButtonDown(0))
			{
				this.m_StartPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				this.timeNow = 0f;
				this.m_ShotState = GModeSlingShotDrag.ShotState.Drag;
				return;
			}
			break;
		case GModeSlingShotDrag.ShotState.Drag:
			if (Input.GetMouseButton(0))
			{
				this.m_NowPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				// With defaults the pointer must travel more than 2 units before the 0.2 s window
				// resets, which is roughly 10 units per second or faster.
				if (Vector2.Distance(this.m_NowPos, this.m_StartPos) > this.dragThreshold)
				{
					Vector3 direction = (this.m_NowPos - this.m_StartPos).normalized;
					Rigidbody2D body = this.shotObj.GetComponent<Rigidbody2D>();
					body.isKinematic = false;
					body.velocity = new Vector2(direction.x, direction.y) * this.shotSpeed;
					body.AddTorque(this.torqueForce);
					this.shotObj = null;
					this.m_ShotState = GModeSlingShotDrag.ShotState.Idle;
					Haptics.Vibrate(1);
					this.Finish("");
					return;
				}
				this.timeNow += Time.deltaTime;
				if (this.timeNow > this.timeThreshold)
				{
					this.timeNow = 0f;
					// The window restarts from the current position, so only recent movement
					// counts toward the threshold.
					this.m_StartPos = this.m_NowPos;
					return;
				}
			}
			else
			{
				this.m_ShotState = GModeSlingShotDrag.ShotState.Idle;
			}
			break;
		default:
			return;
		}
	}

	public GameObject shotObj;

	private GModeSlingShotDrag.ShotState m_ShotState;

	public float shotSpeed = 10f;

	public float dragThreshold = 2f;

	public float timeThreshold = 0.2f;

	public float torqueForce = 10f;

	private Vector3 m_StartPos;

	private Vector3 m_NowPos;

	private Vector3 lastInputPos;

	private float timeNow;

	public enum ShotState
	{
		Idle,
		Drag
	}
}
