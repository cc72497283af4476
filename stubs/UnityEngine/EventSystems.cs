// Stand-in for UnityEngine.EventSystems: event data, handler interfaces, EventTrigger,
// ExecuteEvents and the EventSystem. PointerRouter plays the input module: each frame it takes the
// pointers from Input, finds through the main camera the UI graphic or the 2D collider under each
// (UI first), and sends the pointer, drag and click events as Unity's input module does; it also
// sends OnMouseDown/OnMouseDrag/OnMouseUp to colliders. Tap(object) sends a tap to a named object.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Handler interfaces, event data, selection, event dispatch and EventTrigger, with
    /// PointerRouter acting as the input module. ExecuteEvents runs one handler interface on the
    /// enabled components of an object, or of its nearest ancestor that has such a component.
    /// EventSystem selection and PointerRouter's per-pointer press, drag and release states send
    /// all their events through ExecuteEvents. Those states live in a dictionary that is cleared on
    /// engine reset. PointerRouter.Process handles the pointers Input gives it each frame and
    /// raycasts UI graphics before 2D colliders.
    /// </summary>
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected, Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is dropped here. Unity keeps it, and its BaseEventData
        /// properties such as currentInputModule and selectedObject read from it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class AxisEventData : BaseEventData
    {
        public AxisEventData(EventSystem es) : base(es) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        public bool isValid => gameObject != null;
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public bool eligibleForClick { get; set; }
        public bool useDragThreshold { get; set; } = true;
        public bool dragging { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public Camera pressEventCamera => EventCamera(pointerPressRaycast.gameObject);
        /// <summary>As the raycaster that hit: none for an overlay canvas (or a camera canvas without camera), else its camera or the main one.</summary>
        static Camera EventCamera(GameObject hit)
        {
            var canvas = hit != null ? hit.GetComponentInParent<Canvas>()?.rootCanvas : null;
            if (canvas == null) return Camera.main;
            if (canvas.renderMode == RenderMode.ScreenSpaceOverlay || canvas.renderMode == RenderMode.ScreenSpaceCamera && canvas.worldCamera == null) return null;
            return canvas.worldCamera != null ? canvas.worldCamera : Camera.main;
        }
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class StandaloneInputModule : UIBehaviour { }
    public abstract class BaseRaycaster : UIBehaviour { }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();
        /// <summary>
        /// The setter ignores the value given, whereas Unity's setter makes that system current.
        /// Here current is always the first active and enabled system, in the order the systems
        /// were first enabled.
        /// </summary>
        public static EventSystem current { get => systems.FirstOrDefault(s => s != null && s.isActiveAndEnabled); set { } }
        public int pixelDragThreshold = 10;
        public GameObject currentSelectedGameObject { get; private set; }

        protected virtual void OnEnable() { if (!systems.Contains(this)) systems.Add(this); }
        protected virtual void OnDisable() => systems.Remove(this);

        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));
        public void SetSelectedGameObject(GameObject selected, BaseEventData data)
        {
            if (selected == currentSelectedGameObject) return;
            ExecuteEvents.Execute<IDeselectHandler>(currentSelectedGameObject, data, (h, d) => h.OnDeselect(d));
            currentSelectedGameObject = selected;
            ExecuteEvents.Execute<ISelectHandler>(selected, data, (h, d) => h.OnSelect(d));
        }
        public bool IsPointerOverGameObject() => IsPointerOverGameObject(-1);
        public bool IsPointerOverGameObject(int pointerId) => PointerRouter.OverUI(pointerId < 0 ? 0 : pointerId);
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static bool Execute<T>(GameObject target, BaseEventData data, EventFunction<T> f) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy) return false;
            var hs = target.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToArray();
            foreach (var h in hs)
            {
                try { f(h, data); }
                catch (Exception e) { Debug.LogException(e); }
            }
            return hs.Length > 0;
        }
        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (var t = root?.transform; t != null; t = t.parent)
                if (t.gameObject.GetComponents<T>().Any(h => !(h is Behaviour b) || b.isActiveAndEnabled)) return t.gameObject;
            return null;
        }
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData data, EventFunction<T> f) where T : IEventSystemHandler
        {
            var h = GetEventHandler<T>(root);
            if (h != null) Execute(h, data, f);
            return h;
        }
    }

    /// <summary>
    /// This stub declares no scroll, move, update-selected, submit or cancel handler interfaces, so
    /// ExecuteEvents never reaches OnScroll, OnMove, OnUpdateSelected, OnSubmit or OnCancel here.
    /// Unity's EventTrigger implements those interfaces and receives those events.
    /// </summary>
    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IDragHandler, IDropHandler, IPointerDownHandler,
        IPointerUpHandler, IPointerClickHandler, ISelectHandler, IDeselectHandler, IInitializePotentialDragHandler, IBeginDragHandler, IEndDragHandler
    {
        [Serializable] public class TriggerEvent : Events.UnityEvent<BaseEventData> { }
        [Serializable] public class Entry { public EventTriggerType eventID = EventTriggerType.PointerClick; public TriggerEvent callback = new TriggerEvent(); }
        /// <summary>The entries a scene wires: each event runs the callbacks of the entries of its type.</summary>
        public List<Entry> triggers = new List<Entry>();
        void Run(EventTriggerType id, BaseEventData d) { foreach (var e in triggers.ToArray()) if (e.eventID == id) e.callback.Invoke(d); }

        public virtual void OnPointerEnter(PointerEventData eventData) => Run(EventTriggerType.PointerEnter, eventData);
        public virtual void OnPointerExit(PointerEventData eventData) => Run(EventTriggerType.PointerExit, eventData);
        public virtual void OnDrag(PointerEventData eventData) => Run(EventTriggerType.Drag, eventData);
        public virtual void OnDrop(PointerEventData eventData) => Run(EventTriggerType.Drop, eventData);
        public virtual void OnPointerDown(PointerEventData eventData) => Run(EventTriggerType.PointerDown, eventData);
        public virtual void OnPointerUp(PointerEventData eventData) => Run(EventTriggerType.PointerUp, eventData);
        public virtual void OnPointerClick(PointerEventData eventData) => Run(EventTriggerType.PointerClick, eventData);
        public virtual void OnSelect(BaseEventData eventData) => Run(EventTriggerType.Select, eventData);
        public virtual void OnDeselect(BaseEventData eventData) => Run(EventTriggerType.Deselect, eventData);
        public virtual void OnScroll(PointerEventData eventData) => Run(EventTriggerType.Scroll, eventData);
        public virtual void OnMove(AxisEventData eventData) => Run(EventTriggerType.Move, eventData);
        public virtual void OnUpdateSelected(BaseEventData eventData) => Run(EventTriggerType.UpdateSelected, eventData);
        public virtual void OnInitializePotentialDrag(PointerEventData eventData) => Run(EventTriggerType.InitializePotentialDrag, eventData);
        public virtual void OnBeginDrag(PointerEventData eventData) => Run(EventTriggerType.BeginDrag, eventData);
        public virtual void OnEndDrag(PointerEventData eventData) => Run(EventTriggerType.EndDrag, eventData);
        public virtual void OnSubmit(BaseEventData eventData) => Run(EventTriggerType.Submit, eventData);
        public virtual void OnCancel(BaseEventData eventData) => Run(EventTriggerType.Cancel, eventData);
    }

    /// <summary>The input module of this stand-in (see the file's head).</summary>
    public static class PointerRouter
    {
        sealed class State { public PointerEventData data; public GameObject mouseDown; public bool overUI; }
        static readonly Dictionary<int, State> states = new Dictionary<int, State>();
        static PointerRouter() { Engine.Resetting += () => states.Clear(); }

        internal static bool OverUI(int id) => states.TryGetValue(id, out var s) && s.overUI;

        /// <summary>The UI graphic under a screen point, else the 2D collider under it through the main camera.</summary>
        public static RaycastResult Raycast(Vector2 screen)
        {
            var ui = Graphic.RaycastAt(screen);
            if (ui != null) return new RaycastResult { gameObject = ui.gameObject };
            var col = ColliderAt(screen);
            return new RaycastResult { gameObject = col?.gameObject };
        }

        static Collider2D ColliderAt(Vector2 screen)
        {
            var cam = Camera.main;
            if (cam == null) return null;
            var world = cam.ScreenToWorldPoint(new Vector3(screen.x, screen.y, -cam.transform.position.z));
            var camZ = cam.transform.position.z;
            return Physics2D.OverlapPointAll(world, cam.cullingMask)
                .OrderByDescending(c => c.GetComponent<Renderer>()?.sortingOrder ?? 0)
                .ThenBy(c => Mathf.Abs(c.transform.position.z - camZ)).FirstOrDefault();
        }

        internal static void Process()
        {
            foreach (var (id, pos, delta, phase) in Input.Pointers())
            {
                if (!states.TryGetValue(id, out var s)) states[id] = s = new State();
                var es = EventSystem.current;
                var hit = Raycast(pos);
                s.overUI = hit.isValid && hit.gameObject.GetComponent<Graphic>() != null;
                if (phase == TouchPhase.Began)
                {
                    s.data = new PointerEventData(es) { position = pos, pressPosition = pos, pointerCurrentRaycast = hit, pointerPressRaycast = hit, eligibleForClick = true };
                    if (!s.overUI) { var col = ColliderAt(pos); s.mouseDown = col?.gameObject; if (id == 0 && col != null) Send(col.gameObject, "OnMouseDown"); }
                    if (es == null) continue;
                    var d = s.data;
                    var press = ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(hit.gameObject, d, (h, e) => h.OnPointerDown((PointerEventData)e))
                                ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(hit.gameObject);
                    d.pointerPress = press;
                    Hover(d, hit.gameObject);
                    // On press this stub directly selects the nearest ISelectHandler under the
                    // pointer. Unity's input module only clears the selection when that handler
                    // differs from the current selection, and leaves the selecting itself to the
                    // pressed handler, for example Selectable.OnPointerDown.
                    es.SetSelectedGameObject(ExecuteEvents.GetEventHandler<ISelectHandler>(hit.gameObject));
                    d.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(hit.gameObject);
                    if (d.pointerDrag != null) ExecuteEvents.Execute<IInitializePotentialDragHandler>(d.pointerDrag, d, (h, e) => h.OnInitializePotentialDrag((PointerEventData)e));
                    continue;
                }
                if (s.data == null) continue;
                var data = s.data;
                data.position = pos; data.delta = delta; data.pointerCurrentRaycast = hit;
                if (phase == TouchPhase.Moved || phase == TouchPhase.Stationary)
                {
                    if (id == 0 && s.mouseDown != null) Send(s.mouseDown, "OnMouseDrag");
                    if (EventSystem.current != null) Hover(data, hit.gameObject);
                    if (data.pointerDrag == null || EventSystem.current == null) continue;
                    if (!data.dragging && (!data.useDragThreshold || (pos - data.pressPosition).magnitude >= (EventSystem.current?.pixelDragThreshold ?? 10)))
                    {
                        ExecuteEvents.Execute<IBeginDragHandler>(data.pointerDrag, data, (h, e) => h.OnBeginDrag((PointerEventData)e));
                        data.dragging = true;
                        if (data.pointerPress != data.pointerDrag)
                        {
                            ExecuteEvents.Execute<IPointerUpHandler>(data.pointerPress, data, (h, e) => h.OnPointerUp((PointerEventData)e));
                            data.eligibleForClick = false; data.pointerPress = null;
                        }
                    }
                    if (data.dragging && phase == TouchPhase.Moved) ExecuteEvents.Execute<IDragHandler>(data.pointerDrag, data, (h, e) => h.OnDrag((PointerEventData)e));
                }
                else if (phase == TouchPhase.Ended)
                {
                    if (id == 0 && s.mouseDown != null)
                    {
                        Send(s.mouseDown, "OnMouseUp");
                        if (ColliderAt(pos)?.gameObject == s.mouseDown) Send(s.mouseDown, "OnMouseUpAsButton");
                    }
                    s.mouseDown = null;
                    if (EventSystem.current != null)
                    {
                        ExecuteEvents.Execute<IPointerUpHandler>(data.pointerPress, data, (h, e) => h.OnPointerUp((PointerEventData)e));
                        var click = ExecuteEvents.GetEventHandler<IPointerClickHandler>(hit.gameObject);
                        if (data.eligibleForClick && data.pointerPress != null && click == data.pointerPress)
                            ExecuteEvents.Execute<IPointerClickHandler>(click, data, (h, e) => h.OnPointerClick((PointerEventData)e));
                        if (data.dragging)
                        {
                            ExecuteEvents.ExecuteHierarchy<IDropHandler>(hit.gameObject, data, (h, e) => h.OnDrop((PointerEventData)e));
                            ExecuteEvents.Execute<IEndDragHandler>(data.pointerDrag, data, (h, e) => h.OnEndDrag((PointerEventData)e));
                        }
                        Hover(data, null);
                    }
                    s.data = null;
                }
            }
        }

        /// <summary>Pointer exit to the objects (and parents) the pointer left, enter to those it now is over, as a finger does.</summary>
        static void Hover(PointerEventData d, GameObject now)
        {
            var old = Chain(d.pointerEnter); var next = Chain(now);
            foreach (var g in old.Except(next)) ExecuteEvents.Execute<IPointerExitHandler>(g, d, (h, e) => h.OnPointerExit((PointerEventData)e));
            d.pointerEnter = now;
            foreach (var g in next.Except(old)) ExecuteEvents.Execute<IPointerEnterHandler>(g, d, (h, e) => h.OnPointerEnter((PointerEventData)e));
        }

        static List<GameObject> Chain(GameObject g)
        {
            var l = new List<GameObject>();
            for (var t = g != null ? g.transform : null; t != null; t = t.parent) l.Add(t.gameObject);
            return l;
        }

        static void Send(GameObject go, string message)
        {
            foreach (var m in go.GetComponents<MonoBehaviour>()) if (m.isActiveAndEnabled) Engine.CallMessage(m, message, null, true);
        }

        /// <summary>A tap on an object: pointer down, up and click, as a finger lifted where it pressed.
        /// False if the object is inactive, not interactable, or nothing on it handles a tap.</summary>
        public static bool Tap(GameObject target)
        {
            if (target == null || !target.activeInHierarchy) return false;
            var sel = target.GetComponent<Selectable>();
            if (sel != null && !sel.IsInteractable()) return false;
            var screen = (Vector2)target.transform.position;
            var data = new PointerEventData(EventSystem.current) { position = screen, pressPosition = screen, eligibleForClick = true,
                pointerCurrentRaycast = new RaycastResult { gameObject = target } };
            data.pointerPressRaycast = data.pointerCurrentRaycast;
            var down = ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(target, data, (h, e) => h.OnPointerDown((PointerEventData)e));
            var click = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            data.pointerPress = down ?? click;
            ExecuteEvents.Execute<IPointerUpHandler>(data.pointerPress, data, (h, e) => h.OnPointerUp((PointerEventData)e));
            if (click != null) ExecuteEvents.Execute<IPointerClickHandler>(click, data, (h, e) => h.OnPointerClick((PointerEventData)e));
            if (down == null && click == null && target.GetComponent<Collider2D>() != null) { Send(target, "OnMouseDown"); Send(target, "OnMouseUp"); Send(target, "OnMouseUpAsButton"); return true; }
            return down != null || click != null;
        }
    }
}
