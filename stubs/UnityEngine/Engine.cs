// Stand-in for the Unity engine's player loop. Nothing here is Unity's API: the host (example/)
// and the tests drive it. It keeps the live objects, calls the message methods (Awake, OnEnable,
// Start, Update, FixedUpdate, LateUpdate, OnRenderImage, OnGUI, OnDisable, OnDestroy) by name, runs
// coroutines and Invoke, loads scenes through the builders the host registers, and destroys at the end
// of a frame.
// Time is simulated: one Step is one frame of a fixed length.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class SceneData
    {
        public string name;
        public readonly List<GameObject> roots = new List<GameObject>();
    }

    public static class Engine
    {
        /// <summary>Scene name to the builder that makes its objects (the engine's scene files).</summary>
        public static readonly Dictionary<string, Action> SceneBuilders = new Dictionary<string, Action>();
        public static float FrameTime = 1f / 60f;
        /// <summary>Before the scripts' Update: input and the event system.</summary>
        public static event Action EarlyUpdate;
        /// <summary>After each fixed step's FixedUpdate: 2D physics.</summary>
        public static event Action FixedStep;
        /// <summary>After Update and the coroutines: tweens and other libraries' updates.</summary>
        public static event Action AfterUpdate;
        /// <summary>At the very end of a frame: input that lasts one frame is cleared.</summary>
        public static event Action EndFrame;
        /// <summary>Raised by Reset so that each stand-in can drop its state.</summary>
        public static event Action Resetting;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour b, string m, float due, float rate)> invokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<(Object o, float due)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
        static SceneData active = new SceneData { name = "" }, building, dontDestroy = new SceneData { name = "DontDestroyOnLoad" };
        static (string name, AsyncOperation op)? pendingLoad;
        static int deferDepth;
        internal static bool CurrentLoadingAsset;
        internal static bool InFixedStep;

        public static int Frame { get; private set; }
        internal static SceneData ActiveScene => active;
        internal static IEnumerable<SceneData> LoadedScenes => new[] { active, dontDestroy };

        /// <summary>Drops every object, scene, timer and saved value, and points persistentDataPath at a folder.</summary>
        public static void Reset(string persistentDataPath = null)
        {
            foreach (var g in objects.ToArray()) { g.m_Destroyed = true; foreach (var c in g.m_Components) c.m_Destroyed = true; }
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear();
            active = new SceneData { name = "" }; dontDestroy = new SceneData { name = "DontDestroyOnLoad" };
            pendingLoad = null; deferDepth = 0; building = null; Frame = 0;
            SceneManager.ClearEvents();
            Time.Reset();
            Random.Reset();
            Application.Reset(persistentDataPath);
            PlayerPrefs.Load();
            Resources.ClearCache();
            Resetting?.Invoke();
        }

        /// <summary>Runs one frame of the given length (FrameTime by default).</summary>
        public static void Step(float dt = -1)
        {
            if (dt < 0) dt = FrameTime;
            Frame++;
            Time.Advance(dt);
            if (pendingLoad != null) { var p = pendingLoad.Value; pendingLoad = null; PerformLoad(p.name, p.op); }
            EarlyUpdate?.Invoke();
            // Runs as many fixed steps as the elapsed time allows, with no cap. Unity limits this
            // catch-up through Time.maximumDeltaTime, so a long dt here gives more FixedUpdate
            // calls than Unity would.
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                InFixedStep = true;
                // Only started behaviours get FixedUpdate, and Start runs after this loop. So a
                // new script's first FixedUpdate comes a frame after its Start, whereas Unity
                // calls Start before the first FixedUpdate of that frame.
                foreach (var b in behaviours.ToArray()) if (Runs(b) && b.m_Started) CallMessage(b, "FixedUpdate", null, false);
                FixedStep?.Invoke();
                InFixedStep = false;
                RunCoroutines(c => c.Wait is WaitForFixedUpdate);
            }
            var snapshot = behaviours.ToArray();
            foreach (var b in snapshot)
                if (Runs(b) && !b.m_Started) { b.m_Started = true; CallMessage(b, "Start", null, false); }
            foreach (var b in snapshot) if (Runs(b) && b.m_Started) CallMessage(b, "Update", null, false);
            RunInvokes();
            RunCoroutines(Ready);
            AfterUpdate?.Invoke();
            foreach (var b in behaviours.ToArray()) if (Runs(b) && b.m_Started) CallMessage(b, "LateUpdate", null, false);
            // Rendering: each camera's image effects (a blank source, into its target), then the GUI.
            foreach (var cam in behaviours.OfType<Camera>().Where(Runs).ToArray())
                foreach (var b in cam.GetComponents<MonoBehaviour>().Where(b => Runs(b) && b.m_Started && FindMethods(b.GetType(), "OnRenderImage").Length > 0))
                    CallMessage(b, "OnRenderImage", new object[] { RenderTexture.GetTemporary(cam.pixelWidth, cam.pixelHeight), cam.targetTexture }, true);
            foreach (var b in behaviours.ToArray()) if (Runs(b) && b.m_Started) CallMessage(b, "OnGUI", null, true);
            RunCoroutines(c => c.Wait is WaitForEndOfFrame);
            // Queued destroys happen after OnGUI and the end-of-frame coroutines. Unity finishes
            // delayed destroys after the Update loop and before rendering, so here OnRenderImage
            // and OnGUI still run on objects destroyed earlier in the same frame.
            foreach (var d in destroyQueue.ToArray())
                if (d.due <= Time.time) { destroyQueue.Remove(d); DestroyNow(d.o); }
            EndFrame?.Invoke();
        }

        /// <summary>Runs frames until the given simulated seconds (unscaled) have passed.</summary>
        public static void Run(float seconds)
        {
            int n = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < n; i++) Step();
        }

        static bool Runs(Behaviour b) => !b.m_Destroyed && b.enabled && b.m_Awoken && b.gameObject.activeInHierarchy;

        // ---------- objects ----------
        internal static void Register(GameObject g)
        {
            objects.Add(g);
            g.m_Scene = building ?? active;
            g.m_Scene.roots.Add(g);
        }

        internal static IEnumerable<GameObject> LiveObjects() => objects.Where(g => !g.m_Destroyed).ToArray();

        internal static int RootIndex(GameObject g) => g.m_Scene?.roots.IndexOf(g) ?? 0;

        internal static void ParentChanged(GameObject g, SceneData oldScene)
        {
            if (g.m_IsAsset) return;
            if (g.transform.parent != null) { g.m_Scene?.roots.Remove(g); g.m_Scene = null; }
            else if (g.m_Scene == null) { g.m_Scene = oldScene ?? active; g.m_Scene.roots.Add(g); }
        }

        internal static void KeepAcrossScenes(Object o)
        {
            var g = o as GameObject ?? (o as Component)?.gameObject;
            if (g == null) return;
            // Any object is lifted to its root and the whole hierarchy is kept. Unity only warns
            // for an object that is not a root and does not keep it.
            g = g.transform.root.gameObject;
            g.m_Scene?.roots.Remove(g);
            g.m_Scene = dontDestroy;
            dontDestroy.roots.Add(g);
        }

        internal static GameObject FindByPath(string path)
        {
            bool rooted = path.StartsWith("/");
            var parts = path.Trim('/').Split('/');
            foreach (var scene in LoadedScenes)
                foreach (var root in scene.roots.ToArray())
                {
                    if (root.m_Destroyed) continue;
                    if (parts.Length > 1 || rooted)
                    {
                        if (root.name != parts[0]) continue;
                        var t = root.transform.Find(string.Join("/", parts.Skip(1)));
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                    else
                    {
                        var hit = Walk(root).FirstOrDefault(g => g.name == path && g.activeInHierarchy);
                        if (hit != null) return hit;
                    }
                }
            return null;
        }

        internal static IEnumerable<GameObject> Walk(GameObject g)
        {
            yield return g;
            foreach (var c in g.transform.m_Children.ToArray())
                foreach (var d in Walk(c.gameObject)) yield return d;
        }

        internal static Component AddComponent(GameObject g, Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + type);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(g.transform)) return g.transform;
                return ReplaceTransform(g, type);
            }
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { r.m_Type0, r.m_Type1 })
                    if (t != null && g.GetComponent(t) == null) AddComponent(g, t);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = g;
            g.m_Components.Add(c);
            UnitySerializer.FillNulls(c);
            if (g.m_IsAsset) return c;
            if (c is Behaviour b)
            {
                behaviours.Add(b);
                if (deferDepth == 0 && g.activeInHierarchy) Wake(b);
            }
            return c;
        }

        static Transform ReplaceTransform(GameObject g, Type type)
        {
            var old = g.transform;
            var t = (Transform)Activator.CreateInstance(type, true);
            t.m_GameObject = g;
            t.m_LocalPosition = old.m_LocalPosition; t.m_LocalRotation = old.m_LocalRotation; t.m_LocalScale = old.m_LocalScale;
            t.m_Parent = old.m_Parent;
            if (t.m_Parent != null) t.m_Parent.m_Children[t.m_Parent.m_Children.IndexOf(old)] = t;
            t.m_Children.AddRange(old.m_Children);
            foreach (var c in t.m_Children) c.m_Parent = t;
            g.m_Components[0] = t;
            typeof(GameObject).GetField("m_Transform", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(g, t);
            return t;
        }

        static void Wake(Behaviour b)
        {
            if (b.m_Destroyed || !b.gameObject.activeInHierarchy) return;
            if (!b.m_Awoken) { b.m_Awoken = true; CallMessage(b, "Awake", null, false); }
            if (b.enabled && !b.m_EnabledCalled && !b.m_Destroyed && b.gameObject.activeInHierarchy)
            {
                b.m_EnabledCalled = true;
                CallMessage(b, "OnEnable", null, false);
            }
        }

        static void Sleep(Behaviour b)
        {
            if (b.m_EnabledCalled) { b.m_EnabledCalled = false; CallMessage(b, "OnDisable", null, false); }
        }

        /// <summary>Runs Awake and OnEnable for the active objects under g that have not had them.</summary>
        internal static void ActivateTree(GameObject g)
        {
            if (deferDepth > 0 || g.m_IsAsset) return;
            foreach (var go in Walk(g).ToArray())
                if (go.activeInHierarchy)
                    foreach (var c in go.m_Components.ToArray()) if (c is Behaviour b) Wake(b);
        }

        internal static void HierarchyActiveChanged(GameObject g, bool nowActive)
        {
            if (deferDepth > 0) return;
            if (nowActive) { ActivateTree(g); return; }
            foreach (var go in Walk(g).ToArray())
                foreach (var c in go.m_Components.ToArray())
                    if (c is Behaviour b)
                    {
                        Sleep(b);
                        if (b is MonoBehaviour m) StopCoroutines(m, _ => true);
                    }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (deferDepth > 0 || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Wake(b); else Sleep(b);
        }

        // ---------- Instantiate ----------
        internal static Object Clone(Object original, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject || original is Component)
            {
                var srcRoot = original as GameObject ?? ((Component)original).gameObject;
                var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
                deferDepth++;
                GameObject root;
                try
                {
                    root = CloneTree(srcRoot, map);
                    root.name = srcRoot.name + "(Clone)";
                    foreach (var kv in map.ToArray())
                        if (kv.Key is Component sc && !(sc is Transform)) UnitySerializer.CopyFields(sc, kv.Value, map);
                    if (parent != null) root.transform.SetParent(parent, false);
                }
                finally { deferDepth--; }
                if (root.activeInHierarchy) ActivateTree(root);
                return map[original];
            }
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                UnitySerializer.CopyFields(so, copy, new Dictionary<Object, Object>());
                copy.name = so.name + "(Clone)";
                copy.Loaded();
                return copy;
            }
            var shallow = original.CloneShallow();
            shallow.name = original.name + "(Clone)";
            return shallow;
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name, false, src.transform.GetType()) { layer = src.layer, tag = src.tag };
            g.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = g;
            var st = src.transform; var t = g.transform;
            map[st] = t;
            t.m_LocalPosition = st.m_LocalPosition; t.m_LocalRotation = st.m_LocalRotation; t.m_LocalScale = st.m_LocalScale;
            if (st is RectTransform sr && t is RectTransform tr)
            {
                tr.m_AnchorMin = sr.m_AnchorMin; tr.m_AnchorMax = sr.m_AnchorMax; tr.m_SizeDelta = sr.m_SizeDelta; tr.m_Pivot = sr.m_Pivot;
            }
            foreach (var c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_GameObject = g;
                g.m_Components.Add(n);
                if (n is Behaviour nb) { nb.enabled = ((Behaviour)c).enabled; behaviours.Add(nb); }
                map[c] = n;
            }
            foreach (var child in st.m_Children)
            {
                var cg = CloneTree(child.gameObject, map);
                active.roots.Remove(cg); building?.roots.Remove(cg); cg.m_Scene = null;
                cg.transform.m_Parent = t;
                t.m_Children.Add(cg.transform);
            }
            return g;
        }

        // ---------- Destroy ----------
        internal static void QueueDestroy(Object o, float t) => destroyQueue.Add((o, Time.time + t));

        internal static void DestroyNow(Object o)
        {
            if (o.m_Destroyed) return;
            if (o is GameObject g)
            {
                var all = Walk(g).ToArray();
                foreach (var go in all)
                    foreach (var c in go.m_Components.ToArray()) if (c is Behaviour b) Sleep(b);
                foreach (var go in all)
                    foreach (var c in go.m_Components.ToArray())
                        if (c is Behaviour b && b.m_Awoken) CallMessage(b, "OnDestroy", null, false);
                foreach (var go in all)
                {
                    foreach (var c in go.m_Components) ForgetComponent(c);
                    go.m_Destroyed = true;
                    objects.Remove(go);
                }
                g.transform.m_Parent?.m_Children.Remove(g.transform);
                g.m_Scene?.roots.Remove(g);
            }
            else if (o is Component c)
            {
                if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
                if (c is Behaviour b) { Sleep(b); if (b.m_Awoken) CallMessage(b, "OnDestroy", null, false); }
                ForgetComponent(c);
                c.gameObject.m_Components.Remove(c);
            }
            else
            {
                InvokeMethod(o, "OnDisable", null);
                InvokeMethod(o, "OnDestroy", null);
                o.m_Destroyed = true;
            }
        }

        static void ForgetComponent(Component c)
        {
            c.m_Destroyed = true;
            if (c is Behaviour b) behaviours.Remove(b);
            if (c is MonoBehaviour m) { StopCoroutines(m, _ => true); invokes.RemoveAll(i => i.b == m); }
        }

        // ---------- messages ----------
        static MethodInfo[] FindMethods(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var found)) return found;
            var list = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && !m.IsAbstract && !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition())));
            return methodCache[(type, name)] = list.ToArray();
        }

        /// <summary>Calls a message method by name, whatever its access; logs what it throws. False when there is none.</summary>
        public static bool CallMessage(object target, string name, object[] args, bool quiet)
        {
            var ms = FindMethods(target.GetType(), name);
            if (ms.Length == 0) return false;
            int n = args?.Length ?? 0;
            // A method is chosen by parameter count alone, and missing arguments are filled with
            // defaults, so a message method with an unexpected signature is still called. Unity
            // calls message methods only when they have the signature it expects.
            var m = ms.FirstOrDefault(x => x.GetParameters().Length == n) ?? ms.FirstOrDefault(x => x.GetParameters().Length <= 1) ?? ms[0];
            var ps = m.GetParameters();
            object[] call = ps.Length == n ? args : ps.Select((p, i) => i < n ? args[i] : (p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null)).ToArray();
            try
            {
                var r = m.Invoke(target, call);
                if (r is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return true;
        }

        internal static object InvokeMethod(object target, string name, object[] args)
        {
            var ms = FindMethods(target.GetType(), name);
            int n = args?.Length ?? 0;
            var m = ms.FirstOrDefault(x => x.GetParameters().Length == n);
            if (m == null)
            {
                if (target is MonoBehaviour) Debug.LogError($"Trying to Invoke method: {target.GetType().Name}.{name} couldn't be called.");
                return null;
            }
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
        }

        // ---------- Invoke ----------
        internal static void AddInvoke(MonoBehaviour b, string m, float t, float rate) => invokes.Add((b, m, Time.time + t, rate));
        internal static void CancelInvoke(MonoBehaviour b, string m) => invokes.RemoveAll(i => i.b == b && (m == null || i.m == m));

        static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (inv.due > Time.time || !invokes.Contains(inv)) continue;
                invokes.Remove(inv);
                if (inv.b.m_Destroyed) continue;
                if (inv.rate > 0) invokes.Add((inv.b, inv.m, inv.due + inv.rate, inv.rate));
                // A coroutine method invoked by name runs as a coroutine, as with a message.
                if (InvokeMethod(inv.b, inv.m, null) is IEnumerator e) StartCoroutine(inv.b, e);
            }
        }

        // ---------- coroutines ----------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (owner.m_Destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { Owner = owner };
            c.Stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.Where(c => c.Owner == owner && which(c)).ToArray()) { c.Done = true; coroutines.Remove(c); }
        }

        static void Advance(Coroutine c)
        {
            while (!c.Done)
            {
                var top = c.Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.Done = true; coroutines.Remove(c); return; }
                if (c.Done) return;
                if (!moved)
                {
                    c.Stack.Pop();
                    if (c.Stack.Count == 0) { c.Done = true; coroutines.Remove(c); return; }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { c.Stack.Push(nested); continue; }
                c.Wait = y;
                c.SteppedFrame = Frame;
                if (y is WaitForSeconds w) c.ResumeAt = Time.time + w.m_Seconds;
                return;
            }
        }

        static bool Ready(Coroutine c)
        {
            if (c.SteppedFrame >= Frame) return false;
            switch (c.Wait)
            {
                case WaitForSeconds _: return Time.time >= c.ResumeAt;
                case CustomYieldInstruction y: return !y.keepWaiting;
                case Coroutine other: return other.Done;
                case AsyncOperation op: return op.isDone;
                case WaitForEndOfFrame _: return false;
                case WaitForFixedUpdate _: return false;
                default: return true;
            }
        }

        static void RunCoroutines(Func<Coroutine, bool> ready)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.Done) continue;
                if (c.Owner.m_Destroyed || !c.Owner.gameObject.activeInHierarchy) { c.Done = true; coroutines.Remove(c); continue; }
                bool go;
                try { go = ready(c); }
                catch (Exception e) { Debug.LogException(e); c.Done = true; coroutines.Remove(c); continue; }
                if (go) Advance(c);
            }
        }

        // ---------- scenes ----------
        internal static AsyncOperation RequestLoad(string name, bool async)
        {
            var op = async ? new AsyncOperation() : null;
            pendingLoad = (name, op);
            return op;
        }

        static void PerformLoad(string name, AsyncOperation op)
        {
            var old = active;
            SceneManager.RaiseUnloaded(new Scene(old));
            foreach (var g in old.roots.ToArray()) DestroyNow(g);
            active = new SceneData { name = name };
            SceneManager.RaiseActiveChanged(new Scene(old), new Scene(active));
            building = active;
            deferDepth++;
            try
            {
                if (SceneBuilders.TryGetValue(name, out var build)) build();
                else Debug.LogWarning($"Scene '{name}' has no builder: it loads empty.");
            }
            catch (Exception e) { Debug.LogException(e); }
            finally { deferDepth--; building = null; }
            foreach (var g in active.roots.ToArray()) if (!g.m_Destroyed && g.activeInHierarchy) ActivateTree(g);
            Time.LevelLoaded();
            SceneManager.RaiseLoaded(new Scene(active), LoadSceneMode.Single);
            op?.Complete();
        }

        /// <summary>Builds objects as a scene file would: Awake and OnEnable run once build returns.</summary>
        public static void Build(Action build)
        {
            deferDepth++;
            var made = objects.Count;
            try { build(); }
            finally { deferDepth--; }
            foreach (var g in objects.Skip(made).ToArray())
                if (!g.m_Destroyed && g.transform.parent == null && g.activeInHierarchy) ActivateTree(g);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Inside FixedUpdate this still reads the frame's time. Unity returns fixedTime there.
        /// </summary>
        public static float time { get; private set; }
        /// <summary>
        /// Simulated: it grows by each Step's unscaled dt, not by wall-clock time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad => time - levelLoadTime;
        public static float deltaTime { get => Engine.InFixedStep ? fixedDeltaTime : m_DeltaTime; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedUnscaledDeltaTime => timeScale == 0 ? fixedDeltaTime : fixedDeltaTime / timeScale;
        public static float fixedTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        static float m_DeltaTime, levelLoadTime;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            m_DeltaTime = dt * timeScale;
            // Nothing caps the step. Unity clamps deltaTime at Time.maximumDeltaTime, while here a
            // step of any length passes through whole.
            time += m_DeltaTime;
            realtimeSinceStartup += dt;
        }
        internal static void LevelLoaded() => levelLoadTime = time;
        internal static void Reset()
        {
            time = realtimeSinceStartup = fixedTime = m_DeltaTime = unscaledDeltaTime = levelLoadTime = 0;
            timeScale = 1; fixedDeltaTime = 0.02f;
        }
    }
}
