/*
 * Extends Unity's EventTrigger so that C# code can subscribe and unsubscribe callbacks for each of
 * its seventeen event-system callbacks, instead of relying only on the trigger's own entry list.
 * Each event has a private delegate field, an Add and Remove method that combine or strip handlers
 * on that field, and an override that the event system calls. Every override first lets
 * EventTrigger run its own entries through the base call, then invokes the field's handlers with
 * the same event data object. Handlers can be added or removed at any time, and a change takes
 * effect from the next dispatch of that event.
 */
using UnityEngine.EventSystems;

/// <summary>
/// As an EventTrigger subclass this is a component, and the EventSystem reaches it through the
/// handler interfaces EventTrigger implements, so the overrides below run only while it sits on an
/// object that receives those events.
/// </summary>
public class UGUIEvent : EventTrigger
{
	/// <summary>
	/// Each field holds a multicast delegate built by the Add and Remove methods; it starts null,
	/// and it returns to null when the last handler is removed, which is what the null checks in
	/// the overrides test for.
	/// </summary>
	private UGUIEvent.EventParam<PointerEventData> onBeginDrag;

	/// <summary>
	/// Cancel, deselect, select, submit and update-selected carry plain BaseEventData, since they
	/// come from navigation and selection rather than from a pointer.
	/// </summary>
	private UGUIEvent.EventParam<BaseEventData> onCancel;

	private UGUIEvent.EventParam<BaseEventData> onDeselect;

	private UGUIEvent.EventParam<PointerEventData> onDrag;

	private UGUIEvent.EventParam<PointerEventData> onDrop;

	private UGUIEvent.EventParam<PointerEventData> onEndDrag;

	private UGUIEvent.EventParam<PointerEventData> onInitializePotentialDrag;

	/// <summary>
	/// Move is the only event typed with AxisEventData, so its handlers receive the navigation
	/// direction data that the base class passes in.
	/// </summary>
	private UGUIEvent.EventParam<AxisEventData> onMove;

	private UGUIEvent.EventParam<PointerEventData> onPointerClick;

	private UGUIEvent.EventParam<PointerEventData> onPointerDown;

	private UGUIEvent.EventParam<PointerEventData> onPointerEnter;

	private UGUIEvent.EventParam<PointerEventData> onPointerExit;

	private UGUIEvent.EventParam<PointerEventData> onPointerUp;

	private UGUIEvent.EventParam<PointerEventData> onScroll;

	private UGUIEvent.EventParam<BaseEventData> onSelect;

	private UGUIEvent.EventParam<BaseEventData> onSubmit;

	private UGUIEvent.EventParam<BaseEventData> onUpdateSelected;

	/// <summary>
	/// Combining does not check for duplicates: adding the same handler twice makes it run twice
	/// per event, and handlers run in the order they were added.
	/// </summary>
	public void AddBeginDragHandler(UGUIEvent.EventParam<PointerEventData> handler)
	{
		this.onBeginDrag += handler;
	}

	/// <summary>
	/// Removing takes out the last matching occurrence only, so a handler added twice needs two
	/// removals; removing one that was never added leaves the field unchanged and does not throw.
	/// </summary>
	public void RemoveBeginDragHandler(UGUIEvent.EventParam<PointerEventData> handler)
	{
		this.onBeginDrag -= handler;
	}

	public void AddCancelHandler(UGUIEvent.EventParam<BaseEventData> handler)
	{
		this.onCancel += handler;
	}

	public void RemoveCancelHandler(UGUIEvent.EventParam<BaseEventData> handler)
	{
		this.onCancel -= handler;
	}

	public void AddDeselectHandler(UGUIEvent.EventParam<BaseEventData> handler)
	{
		this.onDeselect += handler;
	}

	public void RemoveDeselectHandler(UGUIEvent.EventParam<BaseEventData> handler)
	{
		this.onDeselect -= handler;
	}

	public void AddDragHandler(UGUIEvent.EventParam<PointerEventData> handler)
	{
		this.onDrag += handler;
	}

	public void RemoveDragHandler(UGUIEvent.EventParam<PointerEventData> handler)
	{
		this.onDrag -= handler;
	}

	public void AddDropHandler(UGUIEvent.EventParam<PointerEventData> handler)
	{
		this.onDrop += handler;
	}

	public void RemoveDropHandler(UGUIEvent.EventParam<PointerEventData> handler)
	{
		this.onDrop -= handler;
	}

	public void AddEndDragHandler(UGUIEvent.EventParam<PointerEventData> handler)
	{
		this.onEndDrag += handler;
	}

	public void RemoveEndDragHandler(UGUIEvent.EventParam<PointerEventData> handler)
	{
		this.onEndDrag -= handler;
	}

	/// <summary>
	/// Initialize-potential-drag fires before any drag starts, so handlers added here see the
	/// pointer data ahead of the begin-drag handlers.
	/// </summary>
	public void AddInitializePotentialDragHandler(UGUIEvent.EventParam<PointerEventData> handler)
	{
		this.onInitializePotentialDrag += handler;
	}

	public void RemoveInitializePotentialDragHandler(UGUIEvent.EventParam<PointerEventData> handler)
	{
		this.onInitializePotentialDrag -= handler;
	}

	public void AddMoveHandler(UGUIEvent.EventParam<AxisEventData> handler)
	{
		this.onMove += handler;
	}

	public void RemoveMoveHandler(UGUIEvent.EventParam<AxisEventData> handler)
	{
		this.onMove -= handler;
	}

	public void AddPointerClickHandler(UGUIEvent.EventParam<PointerEventData> handler)
	{
		this.onPointerClick += handler;
	}

	public void RemovePointerClickHandler(UGUIEvent.EventParam<PointerEventData> handler)
	{
		this.onPointerClick -= handler;
	}

	public void AddPointerDownHandler(UGUIEvent.EventParam<PointerEventData> handler)
	{
		this.onPointerDown += handler;
	}

	public void RemovePointerDownHandler(UGUIEvent.EventParam<PointerEventData> handler)
	{
		this.onPointerDown -= handler;
	}

	public void AddPointerEnterHandler(UGUIEvent.EventParam<PointerEventData> handler)
	{
		this.onPointerEnter += handler;
	}

	public void RemovePointerEnterHandler(UGUIEvent.EventParam<PointerEventData> handler)
	{
		this.onPointerEnter -= handler;
	}

	public void AddPointerExitHandler(UGUIEvent.EventParam<PointerEventData> handler)
	{
		this.onPointerExit += handler;
	}

	public void RemovePointerExitHandler(UGUIEvent.EventParam<PointerEventData> handler)
	{
		this.onPointerExit -= handler;
	}

	public void AddPointerUpHandler(UGUIEvent.EventParam<PointerEventData> handler)
	{
		this.onPointerUp += handler;
	}

	public void RemovePointerUpHandler(UGUIEvent.EventParam<PointerEventData> handler)
	{
		this.onPointerUp -= handler;
	}

	public void AddScrollHandler(UGUIEvent.EventParam<PointerEventData> handler)
	{
		this.onScroll += handler;
	}

	public void RemoveScrollHandler(UGUIEvent.EventParam<PointerEventData> handler)
	{
		this.onScroll -= handler;
	}

	public void AddSelectHandler(UGUIEvent.EventParam<BaseEventData> handler)
	{
		this.onSelect += handler;
	}

	public void RemoveSelectHandler(UGUIEvent.EventParam<BaseEventData> handler)
	{
		this.onSelect -= handler;
	}

	public void AddSubmitHandler(UGUIEvent.EventParam<BaseEventData> handler)
	{
		this.onSubmit += handler;
	}

	public void RemoveSubmitHandler(UGUIEvent.EventParam<BaseEventData> handler)
	{
		this.onSubmit -= handler;
	}

	public void AddUpdateSelectedHandler(UGUIEvent.EventParam<BaseEventData> handler)
	{
		this.onUpdateSelected += handler;
	}

	public void RemoveUpdateSelectedHandler(UGUIEvent.EventParam<BaseEventData> handler)
	{
		this.onUpdateSelected -= handler;
	}

	/// <summary>
	/// The base call comes first so the trigger's own configured entries for this event run before
	/// the subscribed handlers; reordering these steps would change which callbacks see the data
	/// first.
	/// </summary>
	public override void OnBeginDrag(PointerEventData data)
	{
		base.OnBeginDrag(data);
		if (this.onBeginDrag != null)
		{
			// Delegates are immutable, so this local fixes the invocation list at this moment; a
			// handler that adds or removes handlers during the call affects only the next event,
			// not the rest of this one.
			UGUIEvent.EventParam<PointerEventData> eventParam = this.onBeginDrag;
			if (eventParam == null)
			{
				return;
			}
			// If a handler throws, the handlers after it in the list do not run and the exception
			// leaves this method, although the base entries have already run.
			eventParam(data);
		}
	}

	public override void OnCancel(BaseEventData data)
	{
		base.OnCancel(data);
		if (this.onCancel != null)
		{
			UGUIEvent.EventParam<BaseEventData> eventParam = this.onCancel;
			if (eventParam == null)
			{
				return;
			}
			eventParam(data);
		}
	}

	public override void OnDeselect(BaseEventData data)
	{
		base.OnDeselect(data);
		if (this.onDeselect != null)
		{
			UGUIEvent.EventParam<BaseEventData> eventParam = this.onDeselect;
			if (eventParam == null)
			{
				return;
			}
			eventParam(data);
		}
	}

	public override void OnDrag(PointerEventData data)
	{
		base.OnDrag(data);
		if (this.onDrag != null)
		{
			UGUIEvent.EventParam<PointerEventData> eventParam = this.onDrag;
			if (eventParam == null)
			{
				return;
			}
			eventParam(data);
		}
	}

	/// <summary>
	/// Drop is dispatched to the object under the pointer when a drag ends over it, so its handlers
	/// get the same PointerEventData the dragged object's end-drag handlers receive.
	/// </summary>
	public override void OnDrop(PointerEventData data)
	{
		base.OnDrop(data);
		if (this.onDrop != null)
		{
			UGUIEvent.EventParam<PointerEventData> eventParam = this.onDrop;
			if (eventParam == null)
			{
				return;
			}
			eventParam(data);
		}
	}

	public override void OnEndDrag(PointerEventData data)
	{
		base.OnEndDrag(data);
		if (this.onEndDrag != null)
		{
			UGUIEvent.EventParam<PointerEventData> eventParam = this.onEndDrag;
			if (eventParam == null)
			{
				return;
			}
			eventParam(data);
		}
	}

	public override void OnInitializePotentialDrag(PointerEventData data)
	{
		base.OnInitializePotentialDrag(data);
		if (this.onInitializePotentialDrag != null)
		{
			UGUIEvent.EventParam<PointerEventData> eventParam = this.onInitializePotentialDrag;
			if (eventParam == null)
			{
				return;
			}
			eventParam(data);
		}
	}

	/// <summary>
	/// Follows the same base-then-handlers order, passing the AxisEventData unchanged to every
	/// subscribed handler.
	/// </summary>
	public override void OnMove(AxisEventData data)
	{
		base.OnMove(data);
		if (this.onMove != null)
		{
			UGUIEvent.EventParam<AxisEventData> eventParam = this.onMove;
			if (eventParam == null)
			{
				return;
			}
			eventParam(data);
		}
	}

	/// <summary>
	/// All handlers share one PointerEventData instance, so a change one handler makes to it, such
	/// as marking it used, is visible to the handlers after it.
	/// </summary>
	public override void OnPointerClick(PointerEventData data)
	{
		base.OnPointerClick(data);
		if (this.onPointerClick != null)
		{
			UGUIEvent.EventParam<PointerEventData> eventParam = this.onPointerClick;
			if (eventParam == null)
			{
				return;
			}
			eventParam(data);
		}
	}

	public override void OnPointerDown(PointerEventData data)
	{
		base.OnPointerDown(data);
		if (this.onPointerDown != null)
		{
			UGUIEvent.EventParam<PointerEventData> eventParam = this.onPointerDown;
			if (eventParam == null)
			{
				return;
			}
			eventParam(data);
		}
	}

	public override void OnPointerEnter(PointerEventData data)
	{
		base.OnPointerEnter(data);
		if (this.onPointerEnter != null)
		{
			UGUIEvent.EventParam<PointerEventData> eventParam = this.onPointerEnter;
			if (eventParam == null)
			{
				return;
			}
			eventParam(data);
		}
	}

	public override void OnPointerExit(PointerEventData data)
	{
		base.OnPointerExit(data);
		if (this.onPointerExit != null)
		{
			UGUIEvent.EventParam<PointerEventData> eventParam = this.onPointerExit;
			if (eventParam == null)
			{
				return;
			}
			eventParam(data);
		}
	}

	public override void OnPointerUp(PointerEventData data)
	{
		base.OnPointerUp(data);
		if (this.onPointerUp != null)
		{
			UGUIEvent.EventParam<PointerEventData> eventParam = this.onPointerUp;
			if (eventParam == null)
			{
				return;
			}
			eventParam(data);
		}
	}

	/// <summary>
	/// Scroll handlers receive the pointer data as passed in, with nothing read from it or changed
	/// on it here.
	/// </summary>
	public override void OnScroll(PointerEventData data)
	{
		base.OnScroll(data);
		if (this.onScroll != null)
		{
			UGUIEvent.EventParam<PointerEventData> eventParam = this.onScroll;
			if (eventParam == null)
			{
				return;
			}
			eventParam(data);
		}
	}

	public override void OnSelect(BaseEventData data)
	{
		base.OnSelect(data);
		if (this.onSelect != null)
		{
			UGUIEvent.EventParam<BaseEventData> eventParam = this.onSelect;
			if (eventParam == null)
			{
				return;
			}
			eventParam(data);
		}
	}

	public override void OnSubmit(BaseEventData data)
	{
		base.OnSubmit(data);
		if (this.onSubmit != null)
		{
			UGUIEvent.EventParam<BaseEventData> eventParam = this.onSubmit;
			if (eventParam == null)
			{
				return;
			}
			eventParam(data);
		}
	}

	/// <summary>
	/// Update-selected is sent repeatedly while the object stays selected, so handlers added here
	/// run on each of those calls until they are removed.
	/// </summary>
	public override void OnUpdateSelected(BaseEventData data)
	{
		base.OnUpdateSelected(data);
		if (this.onUpdateSelected != null)
		{
			UGUIEvent.EventParam<BaseEventData> eventParam = this.onUpdateSelected;
			if (eventParam == null)
			{
				return;
			}
			eventParam(data);
		}
	}

	/// <summary>
	/// The generic delegate type behind every field: it takes one event data argument and returns
	/// nothing, so handlers can report back only by changing the data object they receive.
	/// </summary>
	public delegate void EventParam<T>(T arg);
}
