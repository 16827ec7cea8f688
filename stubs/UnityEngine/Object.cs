// Stand-in for Unity's UnityEngine.Object: names, null semantics of destroyed objects, Instantiate (hierarchy clone), Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal readonly int instanceId = ++nextId;
        internal bool destroyed;
        internal string objName = "";

        public string name { get { return GetName(); } set { SetName(value); } }
        internal virtual string GetName() { return objName; }
        internal virtual void SetName(string value) { objName = value; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return base.Equals(other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static Object Instantiate(Object original)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            // Unity can also clone other objects such as ScriptableObjects. Here anything but a
            // GameObject or a Component throws.
            if (src == null) throw new ArgumentException("Only GameObjects and Components can be instantiated here.");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneNode(src, map, pairs);
            root.objName = src.name + "(Clone)";
            root.transform.localPosition = src.transform.position;
            root.transform.localRotation = src.transform.rotation;
            foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
            if (root.activeInHierarchy) root.PropagateActivation(true);
            return map[original];
        }

        static GameObject CloneNode(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(src.name, src.activeSelf);
            go.tag = src.tag; go.layer = src.layer;
            map[src] = go;
            Transform st = src.transform, t = go.transform;
            map[st] = t;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component n = go.CreateComponent(c.GetType());
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform child in st.children)
                CloneNode(child.gameObject, map, pairs).transform.AttachTo(t);
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>
        /// Every instance field that is neither readonly nor a delegate is copied here, private
        /// ones included. Unity's Instantiate copies only serialized fields, so a clone there
        /// starts its private non-serialized fields from their initial values.
        /// </summary>
        static FieldInfo[] CopyableFields(Type type)
        {
            FieldInfo[] fields;
            if (fieldCache.TryGetValue(type, out fields)) return fields;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
                if (t != typeof(MonoBehaviour)) foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType)) list.Add(f);
            return fieldCache[type] = list.ToArray();
        }

        // Copies the fields; references into the cloned hierarchy are re-pointed to the clones, arrays and lists are new.
        // Other reference fields are shared, unless the clone's own constructor already made its own object for them.
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in CopyableFields(src.GetType()))
            {
                object v = f.GetValue(src);
                // Unity gives each clone its own copy of fields that hold serializable plain
                // classes, rather than sharing them.
                if (v == null || f.FieldType.IsValueType || v is string || v is Object || v is Array || v is IList)
                    f.SetValue(dst, MapValue(v, map));
                else if (f.GetValue(dst) == null)
                    f.SetValue(dst, v);
            }
        }

        static object MapValue(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object;
            if (!ReferenceEquals(o, null)) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            Array arr = v as Array;
            if (arr != null)
            {
                Array copy = (Array)arr.Clone();
                if (!arr.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < arr.Length; i++) copy.SetValue(MapValue(arr.GetValue(i), map), i);
                return copy;
            }
            IList list = v as IList;
            if (list != null && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in list) copy.Add(MapValue(e, map));
                return copy;
            }
            return v;
        }

        // Unity destroys at the end of the frame; outside a frame (host code) the object goes at once.
        public static void Destroy(Object obj)
        {
            // Unity's Destroy also takes an optional delay in seconds. This has only the form
            // without a delay.
            if (IsNull(obj)) return;
            if (PlayerLoop.inFrame) PlayerLoop.destroyQueue.Add(obj);
            else DestroyNow(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (IsNull(obj)) return;
            GameObject go = obj as GameObject;
            if (go != null) go.DestroyTree(true);
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component) ((Component)obj).gameObject.RemoveComponent((Component)obj);
            else obj.destroyed = true;
        }

        // The first live one on an object active in the hierarchy, in creation order.
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in GameObject.all)
            {
                if (!go.activeInHierarchy) continue;
                if (go is T) return (T)(Object)go;
                foreach (Component c in go.components) if (c is T) return (T)(Object)c;
            }
            return null;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            go.transform.root.gameObject.keepOnLoad = true;
        }
    }
}
