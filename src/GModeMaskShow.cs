/*
 * Lets the player drag this object so its mask collider passes over target points. A target that
 * stays inside the collider longer than m_CheckTime locks the object. The object then glides onto
 * that target, shows a check object briefly and finishes with that target's key. Timing runs every
 * frame whether or not a drag is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class GModeMaskShow : GModeBase, IDragHandler, IBeginDragHandler, IEndDragHandler
{
	[System.Serializable]
	public class PointKey
	{
		public Transform target;
		public string key;
	}
	
    public PointKey[] m_TargetPoints;
	public float m_CheckTime = 1f;
	public BoxCollider2D m_MaskCollider;
    public GameObject m_CheckObj;

	/// <summary>
	/// Seconds each target has been inside the mask without a break, keyed by the PointKey
	/// reference.
	/// </summary>
	private Dictionary<PointKey, float> Dic_Point = new Dictionary<PointKey, float>();

	private Vector3 defaultPos;
	private Vector3 deltaDir;
	private Vector3 worldPos;

	private bool b_IsDrag = false;
	private bool b_IsLock = false;
	private bool b_IsVibrate = false;
	private bool b_IsFinish = false;

	public override bool IsComplete => b_IsFinish;

	protected override void Awake()
	{
		base.Awake();

		foreach(PointKey point in m_TargetPoints)
		{
			// A PointKey listed twice makes Add throw here.
			Dic_Point.Add(point, 0);
		}
	}

	private void Update()
	{
		if (IsComplete)
		{
			return;
		}
		
		b_IsVibrate = false;
		
		foreach(PointKey point in m_TargetPoints)
		{
			if (m_MaskCollider.OverlapPoint(point.target.position))
			{
				if (!Dic_Point.ContainsKey(point))
				{
					Dic_Point.Add(point, 0);
				}
				// With m_CheckTime 1 at 60 frames per second, a target needs 61 unbroken frames
				// inside.
				Dic_Point[point] += Time.deltaTime;
				Haptics.Vibrate(1);

				if (Dic_Point[point] > m_CheckTime)
				{
					b_IsDrag = false;
					// Lock and finish stop more drags and updates, and the break ends this frame's loop, so
					// only one coroutine starts.
					b_IsLock = true;
					b_IsFinish = true;
					StartCoroutine(MoveToPoint(point));
					break;
				}
			}
			else
			{
				// Leaving the mask resets that target's time; the entry is re-added on the next
				// overlap.
				Dic_Point.Remove(point);
			}
		}
	}

	private IEnumerator MoveToPoint(PointKey point)
	{
		yield return new WaitUntil(() =>
		{
			// Each frame moves 10 times deltaTime of the remaining distance (about a sixth at 60
			// fps), so motion slows on approach; the check uses x and y only.
			transform.position = Vector3.Lerp(transform.position, point.target.position, Time.deltaTime * 10f);

			return Vector2.Distance(point.target.position, transform.position) < 0.1f;
		});

        m_CheckObj.SetActive(true);
        EventTracker.PlayOneShot("Common:scan2");
		yield return new WaitForSeconds(1.5f);
        m_CheckObj.SetActive(false);

		Finish(point.key);
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		if (IsComplete || b_IsLock)
		{
			return;
		}

		b_IsDrag = true;
		worldPos = Camera.main.ScreenToWorldPoint(eventData.position);
		// Offset from pointer to object, kept so the object does not jump to center on the
		// pointer.
		deltaDir = transform.position - worldPos;
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (IsComplete || b_IsLock)
		{
			return;
		}

		worldPos = Camera.main.ScreenToWorldPoint(eventData.position);
		transform.position = worldPos + deltaDir;
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		b_IsDrag = false;
	}
}
