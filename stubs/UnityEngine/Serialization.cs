// Stand-in for the Unity engine (UnityEngine core module): serialized fields.
// SerializedFields gives a new component its fields as Unity does, Cloner does Instantiate, and JsonUtility
// writes and reads the serialized fields with System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    /// <summary>Unity's serialization rules: which fields are serialized, and how a new object gets them.</summary>
    internal static class SerializedFields
    {
        const int MaxDepth = 10;
        static readonly Assembly engine = typeof(Object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        internal static bool IsEngineType(Type t) => t.Assembly == engine;

        /// <summary>The serialized fields of t and its base classes (the engine's own object classes excluded).</summary>
        internal static FieldInfo[] Of(Type t)
        {
            lock (cache)
            {
                if (cache.TryGetValue(t, out var r)) return r;
                var list = new List<FieldInfo>();
                for (Type k = t; k != null && k != typeof(object) && k != typeof(ValueType) && k != typeof(Object) && k != typeof(Component) && k != typeof(Behaviour) && k != typeof(MonoBehaviour) && k != typeof(ScriptableObject); k = k.BaseType)
                    foreach (var f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType, true))
                            list.Add(f);
                return cache[t] = list.ToArray();
            }
        }

        internal static bool IsSerializable(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return allowCollection && t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), false);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return allowCollection && IsSerializable(t.GetGenericArguments()[0], false);
            if (t.IsAbstract || t.IsInterface || t.ContainsGenericParameters || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsValueType && IsEngineType(t)) return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && !(t.IsGenericType && t.GetGenericTypeDefinition().Namespace == "System.Collections.Generic");
        }

        internal static object Create(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        /// <summary>As Unity gives a new object: null strings become "", null arrays and lists empty, null [Serializable]
        /// class fields new (and so on inside them); references to Unity objects stay null.</summary>
        internal static void InitNewFields(object obj, int depth = 0)
        {
            if (depth > MaxDepth) return;
            foreach (var f in Of(obj.GetType()))
            {
                Type ft = f.FieldType;
                object v = f.GetValue(obj);
                if (ft.IsValueType)
                {
                    if (!ft.IsPrimitive && !ft.IsEnum && !IsEngineType(ft)) { InitNewFields(v, depth + 1); f.SetValue(obj, v); }
                    continue;
                }
                if (v != null) continue;
                if (ft == typeof(string)) f.SetValue(obj, "");
                else if (ft.IsArray) f.SetValue(obj, Array.CreateInstance(ft.GetElementType(), 0));
                else if (typeof(Object).IsAssignableFrom(ft)) continue;
                else if (depth < MaxDepth - 3 || ft.IsGenericType)
                {
                    object n = Create(ft);
                    if (!ft.IsGenericType) InitNewFields(n, depth + 1);
                    f.SetValue(obj, n);
                }
            }
        }
    }

    /// <summary>Instantiate: a GameObject (or a component's GameObject) is copied with its components and children;
    /// references inside the copied hierarchy point at the copies.</summary>
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (srcRoot == null) return CloneAsset(original);

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component src, Component dst)>();
            GameObject root = Shell(srcRoot, null, map, pairs);
            root.name = srcRoot.name + "(Clone)";
            foreach (var (src, dst) in pairs) CopyComponent(src, dst, map);

            Transform st = srcRoot.transform, rt = root.transform;
            rt.SetParentInternal(parent);
            if (position.HasValue) { rt.position = position.Value; rt.rotation = rotation ?? Quaternion.identity; }
            else if (parent == null || worldSpace) { rt.position = st.position; rt.rotation = st.rotation; rt.SetLossyScale(st.lossyScale); }
            PlayerLoop.RefreshState(root);
            return (Object)map[original];
        }

        static GameObject Shell(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name);
            go.tag = src.tag; go.layer = src.layer;
            go.SetActiveSilently(src.activeSelf);
            Transform t = src.transform is RectTransform ? go.ReplaceTransform(new RectTransform()) : go.transform;
            t.CopyLocal(src.transform);
            map[src] = go; map[src.transform] = t;
            if (parent != null) t.SetParentInternal(parent);
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                go.AddExisting(n);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (var child in src.transform.children) Shell(child.gameObject, t, map, pairs);
            return go;
        }

        static void CopyComponent(Component src, Component dst, Dictionary<object, object> map)
        {
            if (src is Behaviour b) ((Behaviour)dst).SetEnabledSilently(b.enabled);
            // The engine's own components: all their state. The game's: their serialized fields, as Unity copies.
            for (Type k = src.GetType(); k != typeof(MonoBehaviour) && k != typeof(Behaviour) && k != typeof(Component); k = k.BaseType)
            {
                if (!SerializedFields.IsEngineType(k)) continue;
                foreach (var f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(src);
                    f.SetValue(dst, v is Object o ? (map.TryGetValue(o, out var m) ? m : o) : v is ICloneable c && v is not string ? c.Clone() : v);
                }
            }
            if (!SerializedFields.IsEngineType(src.GetType()))
                foreach (var f in SerializedFields.Of(src.GetType())) f.SetValue(dst, Copy(f.GetValue(src), f.FieldType, map, 0));
        }

        /// <summary>A deep copy of a serialized value; Unity objects map to their copies when they were copied.</summary>
        static object Copy(object v, Type declared, Dictionary<object, object> map, int depth)
        {
            // A null string, array, list or [Serializable] object stays null in the copy here;
            // Unity's serializer gives the copy "", an empty collection or a new object instead.
            if (v == null) return null;
            Type t = v.GetType();
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (t.IsPrimitive || t.IsEnum || v is string || depth > 10) return v;
            if (v is Array a)
            {
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), t.GetElementType(), map, depth + 1), i);
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) r.Add(Copy(e, t.GetGenericArguments()[0], map, depth + 1));
                return r;
            }
            if (!SerializedFields.IsSerializable(t, false)) return v;
            object n = t.IsValueType ? v : SerializedFields.Create(t);
            var fields = SerializedFields.IsEngineType(t) ? t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) : SerializedFields.Of(t);
            foreach (var f in fields) f.SetValue(n, Copy(f.GetValue(v), f.FieldType, map, depth + 1));
            return n;
        }

        static Object CloneAsset(Object original)
        {
            var n = original.ShallowClone();
            if (!SerializedFields.IsEngineType(n.GetType()))
            {
                var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance) { [original] = n };
                foreach (var f in SerializedFields.Of(n.GetType())) f.SetValue(n, Copy(f.GetValue(original), f.FieldType, map, 0));
            }
            n.name = original.name + "(Clone)";
            return n;
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals };

        public static string ToJson(object obj) => obj == null ? "" : Write(obj, 0).ToJsonString(options);
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default;
            // A MonoBehaviour or ScriptableObject type for T is built here; Unity refuses such a
            // type with an ArgumentException and wants FromJsonOverwrite.
            return (T)Read(SerializedFields.Create(typeof(T)), JsonNode.Parse(json) as JsonObject);
        }

        static JsonNode Write(object obj, int depth)
        {
            var jo = new JsonObject();
            if (depth > 10) return jo;
            foreach (var f in SerializedFields.Of(obj.GetType())) jo[f.Name] = Value(f.GetValue(obj), f.FieldType, depth);
            return jo;
        }
        static JsonNode Value(object v, Type t, int depth)
        {
            if (typeof(Object).IsAssignableFrom(t)) return new JsonObject { ["instanceID"] = v is Object o && Object.Alive(o) ? o.GetInstanceID() : 0 };
            if (t == typeof(string)) return JsonValue.Create((string)v ?? "");
            if (t.IsEnum) return JsonValue.Create(Convert.ToInt64(v));
            if (t.IsPrimitive) return JsonSerializer.SerializeToNode(v, t, options);
            if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var ja = new JsonArray();
                if (v != null) foreach (var e in (IEnumerable)v) ja.Add(Value(e, et, depth + 1));
                return ja;
            }
            return Write(v ?? SerializedFields.Create(t), depth + 1);
        }

        static object Read(object obj, JsonObject jo)
        {
            if (jo == null) return obj;
            foreach (var f in SerializedFields.Of(obj.GetType()))
                if (jo.TryGetPropertyValue(f.Name, out var node) && node != null)
                {
                    try { f.SetValue(obj, ReadValue(node, f.FieldType, f.GetValue(obj))); } catch (Exception e) when (e is JsonException || e is InvalidOperationException || e is FormatException) { }
                }
            return obj;
        }
        static object ReadValue(JsonNode node, Type t, object existing)
        {
            if (typeof(Object).IsAssignableFrom(t)) return existing;
            if (t == typeof(string)) return node.GetValueKind() == JsonValueKind.String ? node.GetValue<string>() : node.ToJsonString();
            if (t.IsEnum) return Enum.ToObject(t, node.Deserialize<long>(options));
            if (t.IsPrimitive) return node.Deserialize(t, options);
            if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = new List<object>();
                if (node is JsonArray ja) foreach (var e in ja) items.Add(e == null ? null : ReadValue(e, et, null));
                if (t.IsArray) { var a = Array.CreateInstance(et, items.Count); for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i); return a; }
                var l = (IList)Activator.CreateInstance(t); foreach (var i in items) l.Add(i); return l;
            }
            return Read(existing ?? SerializedFields.Create(t), node as JsonObject);
        }
    }
}
