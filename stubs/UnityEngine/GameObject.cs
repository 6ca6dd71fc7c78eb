// Stand-in for Unity's GameObject: a named node that holds components and a transform.
using System;
using System.Collections.Generic;
using System.Linq;
using EngineStandIn;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Keeps an object's components in a list with its transform first, and answers component
    /// lookups over itself, its children and its parents, skipping destroyed components. Activation
    /// changes reach Lifecycle only when activeInHierarchy actually flips, and a placeholder object
    /// hands out new blank components where Unity would give null.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool placeholder;   // built by the stand-in where a scene or prefab would have held it
        internal bool isAsset;       // a prefab: never awoken, never found
        internal Scene sceneOf;
        bool activeSelfValue = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, new Type[0]) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            sceneOf = Host.ActiveScene;
            // Every object here gets a RectTransform, where Unity gives a new GameObject a plain
            // Transform.
            var t = new RectTransform();
            t.Attach(this);
            this.components.Add(t);
            Host.Register(this);
            foreach (var c in components) AddComponent(c);
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public GameObject gameObject { get { return this; } }

        public Scene scene { get { return transform.root.gameObject.sceneOf; } }

        public string tag { get; set; } = "Untagged";

        public int layer { get; set; }

        public bool activeSelf { get { return activeSelfValue; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !activeSelfValue) return false;
                var p = transform.parent;
                return p == null ? !isAsset : p.gameObject.activeInHierarchy;
            }
        }

        public bool isStatic { get; set; }

        // The old form of SetActive.
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value || destroyed) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            bool now = activeInHierarchy;
            if (was != now) Lifecycle.HierarchyActiveChanged(this, now);
        }

        internal void MarkDontDestroyOnLoad() { sceneOf = Host.DontDestroyScene; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform)) return transform;
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var required in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (required != null && Existing(required) == null) AddComponent(required);
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            Host.Register(c);
            Lifecycle.Added(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        internal Component Existing(Type type)
        {
            foreach (var c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public Component GetComponent(Type type)
        {
            var found = Existing(type);
            if (found != null) return found;
            // A placeholder missing the component gets a blank one added here; Unity returns null.
            if (placeholder && !destroyed && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
                return Placeholders.AddBlank(this, type);
            return null;
        }

        public Component GetComponent(string type)
        {
            return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = (T)(object)components.FirstOrDefault(c => !c.destroyed && c is T);
            return component != null;
        }

        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

        public Component[] GetComponents(Type type) { return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }

        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

        // A placeholder with none in its tree answers as GetComponent does (a new blank one of its own).
        Component GetComponentInChildren(Type type, bool includeInactive)
        {
            var found = GetComponentsInChildren(type, includeInactive).FirstOrDefault();
            if (found == null && placeholder && (includeInactive || activeInHierarchy)) return GetComponent(type);
            return found;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren(typeof(T), includeInactive).Cast<object>().OfType<T>().ToArray();
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var found = new List<Component>();
            Collect(this, type, includeInactive, found);
            return found.ToArray();
        }

        static void Collect(GameObject go, Type type, bool includeInactive, List<Component> found)
        {
            if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) return;
            found.AddRange(go.components.Where(c => !c.destroyed && type.IsInstanceOfType(c)));
            foreach (Transform child in go.transform) Collect(child.gameObject, type, includeInactive, found);
        }

        public T GetComponentInParent<T>() { return GetComponentsInParent<T>().FirstOrDefault(); }

        public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            var found = new List<T>();
            for (var t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) found.AddRange(t.gameObject.GetComponents<T>());
            return found.ToArray();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }

        public void SendMessage(string methodName, object value)
        {
            foreach (var c in components.OfType<MonoBehaviour>().ToArray()) Lifecycle.Call(c, methodName, value);
        }

        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null); }

        public void BroadcastMessage(string methodName, object value)
        {
            if (!activeInHierarchy) return;
            SendMessage(methodName, value);
            foreach (Transform child in transform) child.gameObject.BroadcastMessage(methodName, value);
        }

        // Finds an active object by name, or by path from a root ("A/B/C"). When the scene has no such object,
        // a blank one is built in its place: the scene would have held it.
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            var found = Host.FindGameObject(name);
            // When nothing matches, a blank object is built here, where Unity returns null.
            return found ?? Placeholders.BlankAt(name);
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // An undefined tag gives an empty array here, where Unity throws.
            return Host.LiveObjects.OfType<GameObject>().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
        }

        internal override void DestroyNow() { Lifecycle.DestroyGameObject(this); }
    }
}
