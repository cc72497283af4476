/*
 * Handles one grid cell. The start cell registers itself with the controller and begins linking
 * when dragged. Any cell entered during linking is added to or removed from the path, and ending
 * the drag resets an unfinished path. Every call goes through the controller's static instance.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GModeLinkPointUnit : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerEnterHandler
{
    public bool isStart;

    public Vector2Int coord;

    public Sprite spriteDefault;
    public Sprite spriteLink;
	
	private SpriteRenderer spriteRenderer;

	private void Start()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();

		// Start runs after every Awake, so the controller instance is already set when the start
		// cell pushes itself.
		if (isStart)
		{
			SetLinked(true);
			GModeLinkPointController.GetInstance().TryAddLink(this);
		}
	}

	public void SetLinked(bool linked)
	{
		spriteRenderer.sprite = linked ? spriteLink : spriteDefault;
	}

	/// <summary>
	/// Drag events go to the object the drag began on, so the start cell receives OnDrag and
	/// OnEndDrag for the whole gesture.
	/// </summary>
	public void OnBeginDrag(PointerEventData eventData)
	{
		if (!isStart)
		{
			return;
		}

		GModeLinkPointController.GetInstance().SetLinking(true);
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (!GModeLinkPointController.GetInstance().IsLinking())
		{
			return;
		}

		GModeLinkPointController.GetInstance().UpdateLines(eventData.position);
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (!GModeLinkPointController.GetInstance().IsLinking())
		{
			return;
		}

		GModeLinkPointController.GetInstance().SetLinking(false);

		if (!GModeLinkPointController.GetInstance().IsComplete)
		{
			// An unfinished path drops back to just the start cell.
			GModeLinkPointController.GetInstance().ResetLinks();
		}
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		if (!GModeLinkPointController.GetInstance().IsLinking())
		{
			return;
		}

		// Re-entering the last added cell undoes it, but RemoveLastLink leaves a lone remaining
		// cell in place.
		if (GModeLinkPointController.GetInstance().GetTopUnit() == this)
		{
			GModeLinkPointController.GetInstance().RemoveLastLink();
		}
		else if (GModeLinkPointController.GetInstance().IsAdjacent(this))
		{
			GModeLinkPointController.GetInstance().TryAddLink(this);
		}
	}

	public void OnValidate()
	{
		if (GetComponentInParent<GModeLinkPointController>() == null)
		{
			return;
		}

		GetComponent<SpriteRenderer>().sprite = isStart ? spriteLink : spriteDefault;

		if (isStart)
		{
			// Makes this the only start cell among its siblings.
			foreach (GModeLinkPointUnit unit in transform.parent.GetComponentsInChildren<GModeLinkPointUnit>())
			{
				if (unit != this)
				{
					unit.isStart = false;
					unit.GetComponent<SpriteRenderer>().sprite = unit.spriteDefault;
					unit.GetComponent<SpriteRenderer>().color = Color.white;
				}
			}
		}
	}
}
