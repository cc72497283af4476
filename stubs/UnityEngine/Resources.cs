// Stand-in for UnityEngine.Resources: reads the game's Resources/ folder copied beside the build.
// <path>.asset is a ScriptableObject (JSON of its serialized fields); <path>.prefab is a GameObject
// hierarchy (JSON: name, active, components, children). Art is missing: a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static void ClearCache() => cache.Clear();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));
        /// <summary>
        /// Unity returns null when nothing exists at the path; here that holds only for requests
        /// that are not art, and art types such as textures get a new blank object named after the
        /// path.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            var asset = LoadAsset(path, type);
            if (asset is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
            return type.IsInstanceOfType(asset) ? asset : null;
        }
        /// <summary>
        /// UnloadUnusedAssets hands back an operation that is already complete and frees nothing,
        /// and UnloadAsset does nothing, whereas in Unity both release loaded assets.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
        public static void UnloadAsset(Object asset) { }

        static Object LoadAsset(string path, Type type)
        {
            if (cache.TryGetValue(path, out var hit) && hit) return hit;
            var file = Path.Combine(Root, path);
            Object made = null;
            if (File.Exists(file + ".prefab")) made = LoadPrefab(JObject.Parse(File.ReadAllText(file + ".prefab")), Path.GetFileName(path));
            else if (File.Exists(file + ".asset")) made = LoadScriptable(JObject.Parse(File.ReadAllText(file + ".asset")), type, Path.GetFileName(path));
            else if (IsArt(type))
            {
                made = (Object)UnitySerializer.New(type);
                made.name = Path.GetFileName(path);
            }
            if (made != null) cache[path] = made;
            return made;
        }

        /// <summary>Art and other plain assets, which this project does not ship.</summary>
        static bool IsArt(Type t) => t != typeof(Object) && !t.IsAbstract && !typeof(GameObject).IsAssignableFrom(t)
            && !typeof(Component).IsAssignableFrom(t) && !typeof(ScriptableObject).IsAssignableFrom(t);

        public static Type FindType(string name)
        {
            if (types.TryGetValue(name, out var t)) return t;
            t = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null); } })
                .Where(x => typeof(Object).IsAssignableFrom(x) && (x.FullName == name || x.Name == name))
                .OrderBy(x => x.FullName == name ? 0 : 1).FirstOrDefault();
            return types[name] = t;
        }

        static ScriptableObject LoadScriptable(JObject jo, Type type, string name)
        {
            if (!typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
                type = FindType((string)jo["type"] ?? "") ?? throw new InvalidDataException($"Asset {name} names no type");
            if (jo["name"] == null) jo["name"] = name;
            var s = JsonSerializer.Create(UnitySerializer.Settings((p, t) => Load(p, t)));
            return UnitySerializer.ReadAsset(jo, type, s);
        }

        // ---------- prefabs ----------
        static GameObject LoadPrefab(JObject root, string name)
        {
            Engine.CurrentLoadingAsset = true;
            try
            {
                var made = new List<(Component c, JObject data)>();
                var go = Make(root, null, name, made);
                var s = JsonSerializer.Create(UnitySerializer.Settings((p, t) => ResolveInPrefab(go, p, t)));
                foreach (var (c, data) in made) Populate(c, data, s);
                foreach (var (c, _) in made.ToArray()) AddMissingChildren(c, 0);
                return go;
            }
            finally { Engine.CurrentLoadingAsset = false; }
        }

        static GameObject Make(JObject node, Transform parent, string fallbackName, List<(Component, JObject)> made)
        {
            var comps = (node["components"] as JArray)?.OfType<JObject>().ToList() ?? new List<JObject>();
            bool rect = comps.Any(c => (string)c["type"] == "RectTransform") || parent is RectTransform;
            var go = new GameObject((string)node["name"] ?? fallbackName, true, rect ? typeof(RectTransform) : typeof(Transform));
            go.m_ActiveSelf = (bool?)node["active"] ?? true;
            if (node["tag"] != null) go.tag = (string)node["tag"];
            if (node["layer"] != null) go.layer = (int)node["layer"];
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (var c in comps)
            {
                var typeName = (string)c["type"];
                var t = FindType(typeName) ?? throw new InvalidDataException($"Prefab {fallbackName}: unknown component type {typeName}");
                var comp = typeof(Transform).IsAssignableFrom(t) ? go.transform : go.GetComponent(t) ?? go.AddComponent(t);
                made.Add((comp, c));
            }
            foreach (var child in (node["children"] as JArray)?.OfType<JObject>() ?? Enumerable.Empty<JObject>())
                Make(child, go.transform, "GameObject", made);
            return go;
        }

        static void Populate(Component c, JObject data, JsonSerializer s)
        {
            var fields = UnitySerializer.Fields(c.GetType()).Select(f => f.Name).ToHashSet();
            var props = new JObject(data.Properties().Where(p => p.Name != "type" && fields.Contains(p.Name)));
            s.Populate(props.CreateReader(), c);
            if (c is Behaviour b && data["enabled"] != null) b.enabled = (bool)data["enabled"];
            foreach (var p in data.Properties())
            {
                if (p.Name == "type" || p.Name == "enabled" || fields.Contains(p.Name)) continue;
                var prop = c.GetType().GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public);
                if (prop == null || !prop.CanWrite) throw new InvalidDataException($"{c.GetType().Name} has no field or property {p.Name}");
                prop.SetValue(c, p.Value.ToObject(prop.PropertyType, s));
            }
        }

        static Object ResolveInPrefab(GameObject root, string path, Type t)
        {
            if (t != typeof(Object) && !typeof(GameObject).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t)) return Load(path, t);
            var target = path == "" || path == "." ? root.transform : root.transform.Find(path);
            if (target == null) throw new InvalidDataException($"Prefab {root.name}: no object at {path}");
            if (t == typeof(GameObject) || t == typeof(Object)) return target.gameObject;
            return target.GetComponent(t) ?? throw new InvalidDataException($"Prefab {root.name}: {path} has no {t.Name}");
        }

        /// <summary>Stands in for the references a designer wires in the editor: each empty
        /// GameObject or component field of the game's scripts gets the child named after the field
        /// (made if the prefab doesn't list it), carrying that component.</summary>
        static void AddMissingChildren(Component c, int depth)
        {
            if (depth > 3 || c.GetType().Assembly == typeof(Object).Assembly) return;
            foreach (var f in UnitySerializer.Fields(c.GetType()))
            {
                var t = f.FieldType;
                if (!typeof(GameObject).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t)) continue;
                if (f.GetValue(c) is Object o && o != null) continue;
                if (t.IsAbstract) continue;
                var child = c.transform.Find(f.Name)?.gameObject;
                if (child == null)
                {
                    child = new GameObject(f.Name, true, c.transform is RectTransform || t == typeof(RectTransform) ? typeof(RectTransform) : typeof(Transform));
                    child.transform.SetParent(c.transform, false);
                }
                if (t == typeof(GameObject)) { f.SetValue(c, child); continue; }
                var comp = typeof(Transform).IsAssignableFrom(t) ? (t.IsInstanceOfType(child.transform) ? child.transform : child.AddComponent(t)) : child.GetComponent(t) ?? child.AddComponent(t);
                f.SetValue(c, comp);
                AddMissingChildren(comp, depth + 1);
            }
        }
    }
}
