// Stand-in for Unity's UnityEngine.GameObject: components, tag/layer, activation (Awake/OnEnable/OnDisable), Find, destruction.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad, isAsset;
        bool active;

        /// <summary>
        /// Any string can be assigned here, while Unity throws when the tag is not defined in the
        /// project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object", true) { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool active)
        {
            objName = name;
            this.active = active;
            transform = (Transform)CreateComponent(typeof(Transform));
            all.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent) if (!t.gameObject.active) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value || destroyed) return;
            bool before = activeInHierarchy;
            active = value;
            if (before != activeInHierarchy) PropagateActivation(!before);
        }

        // This object's activeInHierarchy just became `on`: tell its behaviours, then the children that follow it.
        internal void PropagateActivation(bool on)
        {
            foreach (Component c in components.ToArray())
            {
                if (activeInHierarchy != on || destroyed) return;
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                if (on) mb.BecameActive(); else mb.BecameInactive();
            }
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.active && child.parent == transform && activeInHierarchy == on)
                    child.gameObject.PropagateActivation(on);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (destroyed) throw new InvalidOperationException("AddComponent on a destroyed GameObject");
            Component c = CreateComponent(type);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && activeInHierarchy) mb.BecameActive();
            return c;
        }

        /// <summary>
        /// Neither RequireComponent nor DisallowMultipleComponent is honoured here. Unity adds the
        /// required components and refuses a duplicate.
        /// </summary>
        internal Component CreateComponent(Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract) throw new ArgumentException("AddComponent: invalid type " + type);
            if (type == typeof(Transform) && transform != null) return transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            c.OnCreated();
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) mb.BecameInactive();
            components.Remove(c);
            c.OnRemoved();
            c.destroyed = true;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components) if (c is T) list.Add((T)(object)c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return default(T);
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in transform.children)
            {
                found = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }

        void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in components) if (c is T) list.Add((T)(object)c);
            foreach (Transform child in transform.children) child.gameObject.CollectInChildren(list, includeInactive);
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public static GameObject Find(string name)
        {
            // Only the object's own name is compared. Unity's Find also accepts a path with '/'
            // through the hierarchy.
            foreach (GameObject go in all) if (go.objName == name && go.activeInHierarchy) return go;
            return null;
        }

        // Unity's destruction: OnDisable for live behaviours, coroutines and invokes stop, children go too.
        internal void DestroyTree(bool detach)
        {
            if (destroyed) return;
            if (activeInHierarchy)
                foreach (Component c in components.ToArray()) if (c is MonoBehaviour) ((MonoBehaviour)c).BecameInactive();
            foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyTree(false);
            if (detach && transform.parent != null) transform.parent.children.Remove(transform);
            foreach (Component c in components) { c.OnRemoved(); c.destroyed = true; }
            all.Remove(this);
            destroyed = true;
        }
    }
}
