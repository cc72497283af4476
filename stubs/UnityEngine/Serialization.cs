// Stand-in for the Unity engine's serializer: which fields Unity serializes, copying them for
// Instantiate, and JsonUtility (handed on to Newtonsoft.Json with Unity's rules: public and
// [SerializeField] fields, no properties or dictionaries, ISerializationCallbackReceiver called).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            if (obj is Object)
            {
                // A MonoBehaviour or ScriptableObject itself is written as its fields (references inside stay instanceIDs).
                (obj as ISerializationCallbackReceiver)?.OnBeforeSerialize();
                var s = JsonSerializer.Create(UnitySerializer.Settings(null));
                var jo = new JObject();
                foreach (var f in UnitySerializer.Fields(obj.GetType())) { var v = f.GetValue(obj); jo[f.Name] = v == null ? JValue.CreateNull() : JToken.FromObject(v, s); }
                return jo.ToString(prettyPrint ? Formatting.Indented : Formatting.None);
            }
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, UnitySerializer.Settings(null));
        }
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        /// <summary>
        /// Unity's JsonUtility.FromJson throws for MonoBehaviour and ScriptableObject types; this
        /// stub makes no such check and hands any type to Newtonsoft.Json.
        /// </summary>
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            var o = JsonConvert.DeserializeObject(json, type, UnitySerializer.Settings(null));
            UnitySerializer.FillNulls(o);
            return o;
        }
        public static void FromJsonOverwrite(string json, object target)
        {
            JsonConvert.PopulateObject(json, target, UnitySerializer.Settings(null));
            UnitySerializer.FillNulls(target);
        }
    }

    internal static class UnitySerializer
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly engine = typeof(Object).Assembly;
        static readonly HashSet<Type> bases = new HashSet<Type> { typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject), typeof(Transform), typeof(ValueType) };

        static bool IsEngineType(Type t) => t.Assembly == engine;

        public static bool SerializableType(Type t, int depth = 0)
        {
            if (depth > 2) return false;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType(), depth + 1);
            // Unity does not serialize a list or array whose elements are themselves lists or
            // arrays, but this stub accepts them within the depth limit, so List<List<int>> or
            // int[][] counts as serializable.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0], depth + 1);
            if (t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t) || t.IsGenericTypeDefinition) return false;
            if (t.IsGenericType && !(t.Namespace ?? "").StartsWith("UnityEngine") && t.GetGenericTypeDefinition().Assembly != t.Assembly) return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            return t.IsSerializable || IsEngineType(t) && t.IsValueType || t.GetCustomAttribute<SerializableAttribute>() != null;
        }

        /// <summary>The fields Unity serializes on a type, base classes first.</summary>
        public static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var f)) return f;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && !bases.Contains(t); t = t.BaseType)
            {
                var own = t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => !x.IsInitOnly && !x.IsNotSerialized)
                    .Where(x => IsEngineType(t) && typeof(Object).IsAssignableFrom(type)
                        || x.GetCustomAttribute<CompilerGeneratedAttribute>() == null && (x.IsPublic || x.GetCustomAttribute<SerializeField>() != null) && SerializableType(x.FieldType));
                list.InsertRange(0, own);
            }
            return fieldCache[type] = list.ToArray();
        }

        /// <summary>Unity never leaves a serialized string, array, list or plain class null.</summary>
        public static void FillNulls(object o, int depth = 0)
        {
            if (o == null || depth > 6) return;
            foreach (var f in Fields(o.GetType()))
            {
                if (!(f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) || !SerializableType(f.FieldType)) continue;
                var v = f.GetValue(o);
                var t = f.FieldType;
                if (v == null)
                {
                    if (t == typeof(string)) v = "";
                    else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
                    else if (t.IsClass && !typeof(Object).IsAssignableFrom(t)) v = New(t);
                    if (v != null) f.SetValue(o, v);
                }
                if (v != null && !t.IsPrimitive && !t.IsEnum && t != typeof(string) && !typeof(Object).IsAssignableFrom(t))
                {
                    if (v is IList l) { foreach (var e in l) if (e != null && !(e is Object) && !(e is string) && !e.GetType().IsPrimitive) FillNulls(e, depth + 1); }
                    else if (t.IsClass) FillNulls(v, depth + 1);
                }
            }
        }

        public static object New(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        public static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (var f in Fields(src.GetType())) f.SetValue(dst, CloneValue(f.GetValue(src), map, 0));
        }

        static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || depth > 8) return v;
            if (v is Object o) return map.TryGetValue(o, out var n) ? n : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate) return v;
            if (v is Array a)
            {
                var c = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) c.SetValue(CloneValue(a.GetValue(i), map, depth + 1), i);
                return c;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) l.Add(CloneValue(e, map, depth + 1));
                return l;
            }
            if (!SerializableType(t)) return v;
            var copy = t.IsValueType ? v : New(t);
            foreach (var f in Fields(t)) f.SetValue(copy, CloneValue(f.GetValue(v), map, depth + 1));
            return copy;
        }

        // ---------- JSON ----------
        public static JsonSerializerSettings Settings(Func<string, Type, Object> resolveRef) => new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver(),
            Converters = { new ObjectRefConverter(resolveRef) },
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            NullValueHandling = NullValueHandling.Include,
            MissingMemberHandling = MissingMemberHandling.Ignore,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            FloatFormatHandling = FloatFormatHandling.DefaultValue,
        };

        sealed class UnityContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type t) => Fields(t).Cast<MemberInfo>().ToList();
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization ms)
            {
                var p = base.CreateProperty(member, ms);
                p.Readable = p.Writable = true;
                return p;
            }
            protected override JsonContract CreateContract(Type t)
            {
                var c = typeof(Object).IsAssignableFrom(t) ? CreateObjectContract(t) : base.CreateContract(t);
                if (c is JsonObjectContract oc)
                {
                    if (!t.IsValueType && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                        oc.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(t);
                    if (typeof(ISerializationCallbackReceiver).IsAssignableFrom(t))
                    {
                        oc.OnSerializingCallbacks.Add((o, ctx) => ((ISerializationCallbackReceiver)o).OnBeforeSerialize());
                        oc.OnDeserializedCallbacks.Add((o, ctx) => ((ISerializationCallbackReceiver)o).OnAfterDeserialize());
                    }
                }
                return c;
            }
        }

        /// <summary>Object references: {"instanceID":n} in JsonUtility; in assets and prefabs a path
        /// (inside the prefab, or under Resources/) or, for a ScriptableObject, the asset inline.</summary>
        sealed class ObjectRefConverter : JsonConverter
        {
            readonly Func<string, Type, Object> resolve;
            public ObjectRefConverter(Func<string, Type, Object> resolve) { this.resolve = resolve; }
            public override bool CanConvert(Type t) => typeof(Object).IsAssignableFrom(t);
            public override void WriteJson(JsonWriter w, object value, JsonSerializer s)
            {
                w.WriteStartObject(); w.WritePropertyName("instanceID"); w.WriteValue(((Object)value).GetInstanceID()); w.WriteEndObject();
            }
            public override object ReadJson(JsonReader r, Type t, object existing, JsonSerializer s)
            {
                if (r.TokenType == JsonToken.Null) return null;
                if (r.TokenType == JsonToken.String) return resolve?.Invoke((string)r.Value, t);
                var jo = JObject.Load(r);
                if (!typeof(ScriptableObject).IsAssignableFrom(t) || jo.ContainsKey("instanceID")) return null;
                return ReadAsset(jo, t, s);
            }
        }

        public static ScriptableObject ReadAsset(JObject jo, Type t, JsonSerializer s)
        {
            if (jo["type"] is JValue tv && Resources.FindType((string)tv) is Type named && t.IsAssignableFrom(named)) t = named;
            var so = (ScriptableObject)New(t);
            so.name = (string)jo["name"] ?? "";
            s.Populate(jo.CreateReader(), so);
            FillNulls(so);
            so.Loaded();
            return so;
        }
    }
}
