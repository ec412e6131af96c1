// Stand-in for the Unity engine (UnityEngine core module): the object model.
// Object (Unity's null semantics, Instantiate as a clone, Destroy), GameObject, Component, Behaviour,
// MonoBehaviour. The messages (Awake, OnEnable, Start, Update...) are sent by PlayerLoop (Loop.cs).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }

    public class Object
    {
        static int nextId;
        int instanceId = System.Threading.Interlocked.Increment(ref nextId);
        string m_Name;
        internal bool destroyed;

        public virtual string name { get => m_Name ?? ""; set => m_Name = value; }
        public int GetInstanceID() => instanceId;
        internal Object ShallowClone()
        {
            var o = (Object)MemberwiseClone();
            o.instanceId = System.Threading.Interlocked.Increment(ref nextId);
            return o;
        }

        internal static bool Alive(Object o) => o is not null && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b)
        {
            if (a is null) return !Alive(b);
            if (b is null) return !Alive(a);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && !Alive(this);
        public override int GetHashCode() => instanceId;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        // ---- Instantiate: a plain clone of the object; a GameObject or Component is cloned with its whole hierarchy.
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);
        public static Object Instantiate(Object original) => Cloner.Clone(original, null, false, null, null);
        public static Object Instantiate(Object original, Transform parent) => Cloner.Clone(original, parent, false, null, null);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Cloner.Clone(original, parent, instantiateInWorldSpace, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, null, true, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Cloner.Clone(original, parent, true, position, rotation);

        /// <summary>Destroyed at the end of the current frame (at once when no frame is running), or after t seconds.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (!Alive(obj)) return;
            if (t > 0f) PlayerLoop.DestroyLater(obj, t);
            else if (PlayerLoop.InFrame) PlayerLoop.DestroyAtEndOfFrame(obj);
            else DestroyImmediate(obj);
        }
        public static void DestroyImmediate(Object obj)
        {
            if (!Alive(obj)) return;
            if (obj is GameObject go) go.DestroyNow();
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted.");
            else if (obj is Component c) c.DestroyComponentNow();
            else obj.destroyed = true;
        }
        /// <summary>
        /// This stub has an empty body, so the call does nothing, unlike Unity, which keeps the
        /// target's root object alive when a new scene is loaded.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
    }

    /// <summary>The live GameObjects, in the order they were made.</summary>
    internal static class SceneRegistry
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static bool dirty;
        internal static GameObject[] Objects() { Compact(); return all.ToArray(); }
        internal static void Add(GameObject go) => all.Add(go);
        /// <summary>Destroyed objects and components are dropped from the lists at the next Compact.</summary>
        internal static void MarkDirty() => dirty = true;
        internal static void Compact()
        {
            if (!dirty) return;
            dirty = false;
            all.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform m_Transform;
        bool m_ActiveSelf = true;
        string m_Tag = "Untagged";
        int m_Layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            m_Transform = new Transform();
            m_Transform.Attach(this);
            components.Add(m_Transform);
            SceneRegistry.Add(this);
            Transform.roots.Add(m_Transform);
        }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform => m_Transform;
        /// <summary>
        /// Any string is taken as a tag here, and null becomes "Untagged", unlike Unity, which
        /// raises an error when the tag is not defined in the project.
        /// </summary>
        public string tag { get => m_Tag; set => m_Tag = value ?? "Untagged"; }
        public int layer { get => m_Layer; set { if (value < 0 || value > 31) Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]"); else m_Layer = value; } }
        public bool CompareTag(string tag) => m_Tag == tag;
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.parentInternal) if (!t.gameObjectInternal.m_ActiveSelf) return false;
                return !destroyed;
            }
        }

        internal void SetActiveSilently(bool value) => m_ActiveSelf = value;
        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || destroyed) return;
            m_ActiveSelf = value;
            PlayerLoop.RefreshState(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract) { Debug.LogError("AddComponent: invalid type " + type); return null; }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && m_Transform is not RectTransform) return ReplaceTransform(new RectTransform());
                return null;
            }
            if (type.GetCustomAttribute<DisallowMultipleComponent>(true) != null && GetComponent(type) != null) return null;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            var c = (Component)Activator.CreateInstance(type, true);
            SerializedFields.InitNewFields(c);
            AddExisting(c);
            PlayerLoop.RefreshState(this);
            return c;
        }
        internal void AddExisting(Component c)
        {
            c.Attach(this);
            components.Add(c);
            if (c is MonoBehaviour mb) SceneRegistry.behaviours.Add(mb);
        }
        internal RectTransform ReplaceTransform(RectTransform rt)
        {
            Transform old = m_Transform;
            rt.Attach(this);
            rt.CopyFrom(old);
            m_Transform = rt;
            components[components.IndexOf(old)] = rt;
            old.destroyed = true;
            return rt;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t && !c.destroyed) return t;
            return default;
        }
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in components) if (c is T t && !c.destroyed) l.Add(t); return l.ToArray(); }
        public Component[] GetComponents(Type type) { var l = new List<Component>(); foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) l.Add(c); return l.ToArray(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { var l = new List<T>(); CollectInChildren(includeInactive, l); return l.ToArray(); }
        void CollectInChildren<T>(bool includeInactive, List<T> results)
        {
            if (includeInactive || activeInHierarchy) foreach (var c in components) if (c is T t && !c.destroyed) results.Add(t);
            foreach (var child in m_Transform.children) child.gameObjectInternal.CollectInChildren(includeInactive, results);
        }
        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (Transform t = m_Transform; t != null; t = t.parentInternal)
                if (includeInactive || t.gameObjectInternal.activeInHierarchy) { var c = t.gameObjectInternal.GetComponent<T>(); if (c != null) return c; }
            return default;
        }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            for (Transform t = m_Transform; t != null; t = t.parentInternal)
                if (includeInactive || t.gameObjectInternal.activeInHierarchy) foreach (var c in t.gameObjectInternal.components) if (c is T x && !c.destroyed) l.Add(x);
            return l.ToArray();
        }

        /// <summary>
        /// A tag that no object uses simply gives null in this stub, with no check that the tag is
        /// defined, unlike Unity, which throws a UnityException for an undefined tag.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            foreach (var go in SceneRegistry.all) if (go.m_Tag == tag && go.activeInHierarchy) return go;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var l = new List<GameObject>();
            foreach (var go in SceneRegistry.all) if (go.m_Tag == tag && go.activeInHierarchy) l.Add(go);
            return l.ToArray();
        }

        internal void DestroyNow()
        {
            if (destroyed) return;
            bool wasActive = activeInHierarchy;
            var list = new List<GameObject>();
            CollectHierarchy(list);
            // OnDisable, then OnDestroy, children after parents.
            foreach (var go in list) foreach (var c in go.components.ToArray()) if (c is MonoBehaviour mb) PlayerLoop.Disable(mb);
            foreach (var go in list) foreach (var c in go.components.ToArray()) if (c is MonoBehaviour mb) PlayerLoop.SendDestroy(mb);
            m_Transform.SetParentInternal(null);
            foreach (var go in list)
            {
                foreach (var c in go.components) c.destroyed = true;
                go.destroyed = true;
                SceneRegistry.MarkDirty();
            }
            Transform.roots.Remove(m_Transform);
        }
        internal void CollectHierarchy(List<GameObject> list)
        {
            list.Add(this);
            foreach (var child in m_Transform.children) child.gameObjectInternal.CollectHierarchy(list);
        }
    }

    public class Component : Object
    {
        GameObject m_GameObject;
        internal void Attach(GameObject go) => m_GameObject = go;
        /// <summary>Engine components that act when their object becomes active or inactive (play on awake).</summary>
        internal bool activeSeen;
        internal virtual void ActiveChanged(bool active) { }
        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.transform;
        public override string name { get => m_GameObject?.name ?? ""; set { if (m_GameObject != null) m_GameObject.name = value; } }
        public bool CompareTag(string tag) => m_GameObject.CompareTag(tag);
        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => m_GameObject.GetComponentInParent<T>(includeInactive);
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => m_GameObject.GetComponentsInParent<T>(includeInactive);

        internal void DestroyComponentNow()
        {
            if (destroyed) return;
            if (this is MonoBehaviour mb) { PlayerLoop.Disable(mb); PlayerLoop.SendDestroy(mb); SceneRegistry.MarkDirty(); }
            destroyed = true;
            m_GameObject?.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            set { if (m_Enabled == value) return; m_Enabled = value; if (this is MonoBehaviour mb && gameObject != null) PlayerLoop.RefreshBehaviour(mb); }
        }
        internal void SetEnabledSilently(bool value) => m_Enabled = value;
        public bool isActiveAndEnabled => m_Enabled && gameObject != null && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        // Lifecycle state kept by PlayerLoop.
        internal bool awoken, enabledSent, started, destroySent;
        internal PlayerLoop.Messages messages;
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only the instance is made and its fields set up here; unlike Unity, this stub sends the
        /// new ScriptableObject neither Awake nor OnEnable.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var so = (T)Activator.CreateInstance(typeof(T), true);
            SerializedFields.InitNewFields(so);
            return so;
        }
    }
}
