// Stand-in for UnityEngine.UI (uGUI), UnityEngine.Events and the canvas types. Graphics hold their
// values; a dirty graphic rebuilds its mesh (OnPopulateMesh) after the frame's updates. A root
// canvas is placed as Unity places it (overlay: at the screen centre in pixels; camera: in front of
// its camera), so a UI element's screen position is computed from its transform, and Graphic.RaycastAt
// finds the top raycast target under a screen point (sorting order, then hierarchy order).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>A listener wired in the editor: a method by name on the target object, with an optional fixed argument.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string method = "";
        public string argument;
        public Object objectArgument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        public List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] internal List<Delegate> listeners = new List<Delegate>();
        protected void Add(Delegate d) => (listeners ??= new List<Delegate>()).Add(d);
        protected Delegate[] Current => listeners?.ToArray() ?? new Delegate[0];

        protected void CallPersistent(object[] args)
        {
            foreach (var call in m_PersistentCalls.ToArray())
            {
                var go = call.target as GameObject ?? (call.target as Component)?.gameObject;
                if (go == null) continue;
                // For a GameObject target, this stub calls the named method on the first
                // MonoBehaviour that has it. Unity calls the method on the target object itself,
                // for example GameObject.SetActive.
                var receivers = call.target is Component c ? new Component[] { c } : go.GetComponents<MonoBehaviour>();
                foreach (var r in receivers)
                {
                    var m = r.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)
                        .FirstOrDefault(x => x.Name == call.method && x.GetParameters().Length <= 1);
                    if (m == null) continue;
                    var ps = m.GetParameters();
                    var p0 = ps.Length == 0 ? null : ps[0].ParameterType;
                    object[] a = ps.Length == 0 ? null
                        : call.objectArgument != null ? new object[] { call.objectArgument is GameObject og && typeof(Component).IsAssignableFrom(p0) ? og.GetComponent(p0) : call.objectArgument }
                        : string.IsNullOrEmpty(call.argument) ? (args.Length > 0 ? new[] { args[0] } : new object[] { null })
                        : new[] { ps[0].ParameterType.IsEnum ? Enum.Parse(ps[0].ParameterType, call.argument) : Convert.ChangeType(call.argument, ps[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) };
                    try { m.Invoke(r, a); }
                    catch (System.Reflection.TargetInvocationException e) { throw e.InnerException ?? e; }
                    break;
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction a) => Add(a);
        public void Invoke() { CallPersistent(new object[0]); foreach (UnityAction a in Current) a(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> a) => Add(a);
        public void Invoke(T0 v) { CallPersistent(new object[] { v }); foreach (UnityAction<T0> a in Current) a(v); }
    }
}

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
        public float planeDistance = 100;
        public int sortingOrder;
        public bool overrideSorting;
        public float scaleFactor { get; set; } = 1;
        public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null;
        public Canvas rootCanvas { get { Canvas r = this; for (var t = transform.parent; t != null; t = t.parent) { var c = t.GetComponent<Canvas>(); if (c != null) r = c; } return r; } }

        static Canvas() { Engine.EarlyUpdate += () => { foreach (var c in FindObjectsOfType<Canvas>()) c.Place(); }; }
        void OnEnable() => Place();

        /// <summary>A root screen-space canvas covers the screen: overlay in pixels, camera mode in front of its camera.</summary>
        internal void Place()
        {
            if (!isRootCanvas || renderMode == RenderMode.WorldSpace || !(transform is RectTransform rt)) return;
            // The size here is always the full screen in pixels, whatever scaleFactor is, while
            // Unity divides it by the scale factor. With scaleFactor 2, this overlay canvas spans
            // twice the screen, where Unity's fits it exactly.
            rt.sizeDelta = new Vector2(Screen.width, Screen.height);
            rt.anchorMin = rt.anchorMax = Vector2.zero;
            var cam = renderMode == RenderMode.ScreenSpaceCamera ? worldCamera : null;
            if (cam == null) { transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0); transform.rotation = Quaternion.identity; transform.localScale = Vector3.one * scaleFactor; return; }
            float h = cam.orthographic ? 2 * cam.orthographicSize : 2 * planeDistance * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
            transform.position = cam.transform.position + cam.transform.forward * planeDistance;
            transform.rotation = cam.transform.rotation;
            transform.localScale = Vector3.one * (h / Screen.height);
        }

        /// <summary>The screen pixel of a world point under this canvas.</summary>
        internal Vector2 WorldToScreen(Vector3 world)
        {
            var root = rootCanvas;
            if (root.renderMode == RenderMode.ScreenSpaceOverlay || root.worldCamera == null && root.renderMode == RenderMode.ScreenSpaceCamera) return world;
            var cam = root.worldCamera ?? Camera.main;
            return cam != null ? (Vector2)cam.WorldToScreenPoint(world) : (Vector2)world;
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true, ignoreParentGroups;

        internal static bool Allows(Transform t, Func<CanvasGroup, bool> test)
        {
            for (; t != null; t = t.parent)
                foreach (var g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled) continue;
                    if (!test(g)) return false;
                    if (g.ignoreParentGroups) return true;
                }
            return true;
        }
    }

    public sealed class CanvasRenderer : Component
    {
        float alpha = 1;
        public void SetAlpha(float a) => alpha = a;
    }

    public sealed class MaterialPropertyBlock
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public void SetTexture(string n, Texture t) => values[n] = t;
        public void Clear() => values.Clear();
        public Texture GetTexture(string n) => values.TryGetValue(n, out var v) ? v as Texture : null;
        internal void CopyFrom(MaterialPropertyBlock o) { foreach (var kv in o.values) values[kv.Key] = kv.Value; }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screen, Camera cam, out Vector3 world)
        {
            var ray = cam == null ? new Ray(new Vector3(screen.x, screen.y, -100), Vector3.forward) : cam.ScreenPointToRay(screen);
            var n = rect.rotation * Vector3.back;
            float den = Vector3.Dot(ray.direction, n);
            world = Vector3.zero;
            if (Mathf.Abs(den) < 1e-6f) return false;
            world = ray.GetPoint(Vector3.Dot(rect.position - ray.origin, n) / den);
            return true;
        }
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screen, Camera cam, out Vector2 local)
        {
            local = Vector2.zero;
            if (!ScreenPointToWorldPointInRectangle(rect, screen, cam, out var world)) return false;
            local = rect.InverseTransformPoint(world);
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public struct UIVertex
    {
        public Vector3 position, normal;
        public Color32 color;
        public Vector2 uv0;
    }

    public class VertexHelper : IDisposable
    {
        readonly List<UIVertex> verts = new List<UIVertex>();
        readonly List<int> indices = new List<int>();
        public int currentVertCount => verts.Count;
        public void Clear() { verts.Clear(); indices.Clear(); }
        public void AddVert(Vector3 position, Color32 color, Vector2 uv0) => verts.Add(new UIVertex { position = position, color = color, uv0 = uv0, normal = Vector3.back });
        public void AddTriangle(int a, int b, int c) { indices.Add(a); indices.Add(b); indices.Add(c); }
        /// <summary>
        /// Empty in this stub, so the helper still works after disposal; Unity's Dispose returns
        /// the vertex lists to a pool.
        /// </summary>
        public void Dispose() { }
    }

    public abstract class Graphic : UIBehaviour
    {
        static readonly HashSet<Graphic> dirty = new HashSet<Graphic>();
        static Graphic()
        {
            Engine.AfterUpdate += () =>
            {
                foreach (var g in dirty.ToArray()) { dirty.Remove(g); if (g != null && g.isActiveAndEnabled) g.Rebuild(); }
            };
            Engine.Resetting += () => dirty.Clear();
        }

        [SerializeField] protected Color m_Color = Color.white;
        public bool raycastTarget = true;
        public virtual Color color { get => m_Color; set { m_Color = value; SetVerticesDirty(); } }
        public RectTransform rectTransform => transform as RectTransform;
        public Canvas canvas => GetComponentInParent<Canvas>();
        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();
        /// <summary>How many vertices the last mesh rebuild made.</summary>
        public int VertexCount { get; private set; }

        public virtual void SetAllDirty() { SetVerticesDirty(); SetMaterialDirty(); }
        public virtual void SetVerticesDirty() { if (gameObject != null && !gameObject.m_IsAsset) dirty.Add(this); }
        /// <summary>
        /// Empty in this stub; in Unity it queues a material rebuild for the canvas.
        /// </summary>
        public virtual void SetMaterialDirty() { }
        public virtual void Rebuild() { using var vh = new VertexHelper(); OnPopulateMesh(vh); VertexCount = vh.currentVertCount; }
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            var r = rectTransform?.rect ?? default;
            vh.AddVert(new Vector3(r.xMin, r.yMin), color, new Vector2(0, 0));
            vh.AddVert(new Vector3(r.xMin, r.yMax), color, new Vector2(0, 1));
            vh.AddVert(new Vector3(r.xMax, r.yMax), color, new Vector2(1, 1));
            vh.AddVert(new Vector3(r.xMax, r.yMin), color, new Vector2(1, 0));
            vh.AddTriangle(0, 1, 2); vh.AddTriangle(2, 3, 0);
        }
        protected virtual void OnEnable() => SetAllDirty();
        protected virtual void OnDisable() { }

        public virtual bool Raycast(Vector2 screen)
        {
            var rt = rectTransform;
            var c = canvas;
            if (rt == null || c == null || !c.isActiveAndEnabled) return false;
            var corners = new Vector3[4];
            rt.GetWorldCorners(corners);
            var s = corners.Select(w => c.WorldToScreen(w)).ToArray();
            bool inside = false;
            for (int i = 0, j = 3; i < 4; j = i++)
                if ((s[i].y > screen.y) != (s[j].y > screen.y) && screen.x < (s[j].x - s[i].x) * (screen.y - s[i].y) / (s[j].y - s[i].y) + s[i].x) inside = !inside;
            return inside;
        }

        static int SortingOrder(Graphic g)
        {
            for (var t = g.transform; t != null; t = t.parent)
            {
                var c = t.GetComponent<Canvas>();
                if (c != null && (c.overrideSorting || c.isRootCanvas)) return c.sortingOrder;
            }
            return 0;
        }
        static IEnumerable<int> Path(Transform t) { var l = new List<int>(); for (; t != null; t = t.parent) l.Insert(0, t.GetSiblingIndex()); return l; }
        static int ComparePath(Graphic a, Graphic b)
        {
            var pa = Path(a.transform).ToList(); var pb = Path(b.transform).ToList();
            for (int i = 0; i < Math.Min(pa.Count, pb.Count); i++) if (pa[i] != pb[i]) return pa[i].CompareTo(pb[i]);
            return pa.Count.CompareTo(pb.Count);
        }

        /// <summary>The top UI raycast target under a screen point, or null.</summary>
        public static Graphic RaycastAt(Vector2 screen)
        {
            // Graphics are gathered from every canvas here, whether or not it has a
            // GraphicRaycaster; in Unity, only canvases with that component take UI raycasts.
            var hits = FindObjectsOfType<Graphic>()
                .Where(g => g.raycastTarget && g.isActiveAndEnabled && CanvasGroup.Allows(g.transform, cg => cg.blocksRaycasts) && g.Raycast(screen)).ToList();
            if (hits.Count == 0) return null;
            hits.Sort((a, b) => { int o = SortingOrder(a).CompareTo(SortingOrder(b)); return o != 0 ? o : ComparePath(a, b); });
            return hits[hits.Count - 1];
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    /// <summary>
    /// With no OnPopulateMesh override, an Image always draws the plain four-vertex quad, whatever
    /// its sprite or fillAmount, where Unity's mesh follows both.
    /// </summary>
    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1;
        public Sprite sprite { get => m_Sprite; set { m_Sprite = value; SetAllDirty(); } }
        public float fillAmount { get => m_FillAmount; set { m_FillAmount = Mathf.Clamp01(value); SetVerticesDirty(); } }
        /// <summary>
        /// This stub uses the sprite's pixel size directly. Unity first sets anchorMax to
        /// anchorMin, then divides the size by the image's pixelsPerUnit, which is the sprite's
        /// pixels per unit over the canvas's reference pixels per unit.
        /// </summary>
        public void SetNativeSize() { if (m_Sprite != null && rectTransform != null) rectTransform.sizeDelta = m_Sprite.rect.size; }
    }

    public class RawImage : MaskableGraphic
    {
        public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);
    }

    /// <summary>
    /// Text inherits the single quad, so VertexCount stays 4 for any string, while Unity builds a
    /// quad for each visible character.
    /// </summary>
    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        public virtual string text { get => m_Text; set { if (m_Text == value) return; m_Text = value ?? ""; SetVerticesDirty(); } }
    }

    /// <summary>
    /// Empty in this stub, so graphics outside the mask's rect can still be hit; in Unity, such a
    /// point misses graphics under the mask.
    /// </summary>
    public class RectMask2D : UIBehaviour
    {
    }
    public class GraphicRaycaster : BaseRaycaster { }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public virtual bool IsInteractable() => m_Interactable && CanvasGroup.Allows(transform, g => g.interactable);
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
        /// <summary>
        /// The pointer button is ignored here, so any button clicks; Unity's Button and Toggle
        /// react only to the left button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) { if (IsActive() && IsInteractable()) m_OnClick.Invoke(); }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleGroup m_Group;
        public Graphic graphic;
        public ToggleEvent onValueChanged = new ToggleEvent();
        public ToggleGroup group { get => m_Group; set { m_Group = value; if (value != null && m_IsOn) value.NotifyToggleOn(this); } }
        public bool isOn { get => m_IsOn; set => Set(value, true); }
        public void SetIsOnWithoutNotify(bool value) => Set(value, false);
        void Set(bool value, bool notify)
        {
            if (m_IsOn == value) return;
            if (!value && m_Group != null && !m_Group.allowSwitchOff && m_Group.IsOnlyOn(this) && notify && isActiveAndEnabled) return;
            m_IsOn = value;
            if (value && m_Group != null) m_Group.NotifyToggleOn(this, notify);
            if (graphic != null) graphic.canvasRenderer.SetAlpha(value ? 1 : 0);
            if (notify) onValueChanged.Invoke(value);
        }
        public virtual void OnPointerClick(PointerEventData eventData) { if (IsActive() && IsInteractable()) isOn = !isOn; }
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;
        IEnumerable<Toggle> Toggles => FindObjectsOfType<Toggle>().Where(t => t.group == this);
        internal bool IsOnlyOn(Toggle t) => !Toggles.Any(o => o != t && o.isOn);
        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            foreach (var t in Toggles) if (t != toggle) { if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false); }
        }
        public IEnumerable<Toggle> ActiveToggles() => Toggles.Where(t => t.isOn);
        public void SetAllTogglesOff(bool sendCallback = true)
        {
            bool old = allowSwitchOff; allowSwitchOff = true;
            foreach (var t in Toggles) if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false);
            allowSwitchOff = old;
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public float minValue, maxValue = 1;
        public bool wholeNumbers;
        [SerializeField] float m_Value;
        public SliderEvent onValueChanged = new SliderEvent();
        public float value
        {
            get => m_Value;
            set { var v = Mathf.Clamp(wholeNumbers ? Mathf.Round(value) : value, minValue, maxValue); if (v == m_Value) return; m_Value = v; onValueChanged.Invoke(v); }
        }
    }

    public class InputField : Selectable
    {
        public enum ContentType { IntegerNumber = 2 }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [SerializeField] string m_Text = "";
        public int characterLimit;
        public ContentType contentType;
        public Text textComponent;
        public SubmitEvent onEndEdit = new SubmitEvent();
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public string text
        {
            get => m_Text;
            set
            {
                var v = value ?? "";
                // contentType is not applied to assigned text here. Unity's setter also drops
                // characters the content type rejects, such as letters for IntegerNumber.
                if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
                if (v == m_Text) return;
                m_Text = v;
                if (textComponent != null) textComponent.text = v;
                onValueChanged.Invoke(v);
            }
        }
        /// <summary>
        /// This stub always fires onEndEdit, while Unity's does nothing unless the field is being
        /// edited.
        /// </summary>
        public void DeactivateInputField() => onEndEdit.Invoke(m_Text);
    }

    public class ScrollRect : UIBehaviour
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        public RectTransform content, viewport;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        Vector2 m_Position = new Vector2(0, 1);
        /// <summary>
        /// This stub only stores the value, so the content never moves; Unity's getter and setter
        /// work through the content's position within the viewport.
        /// </summary>
        public Vector2 normalizedPosition { get => m_Position; set { if (m_Position == value) return; m_Position = value; onValueChanged.Invoke(value); } }
    }
}
