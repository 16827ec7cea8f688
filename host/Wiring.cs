/*
 * Builds scene or prefab objects in code and then fills their inspector fields by reflection, in
 * place of a scene or prefab file. Obj, Add, Child and Box create objects and components, and
 * every component made through Add is recorded in a list. FillAll then walks that list by index:
 * any inspector field of a game-assembly component that is still null gets a new child object, a
 * new component, an empty array or an existing singleton. Parts created while filling are appended
 * to the same list, so they are filled in turn. A singleton or camera can only be found if it was
 * added before FillAll runs.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// Plays the inspector: makes objects and components, and fills the serialized fields a scene or prefab file would hold.
public class Wiring
{
    /// <summary>
    /// Only components whose type comes from this assembly are filled, and InspectorFields climbs
    /// base classes only while they are still in it.
    /// </summary>
    public static readonly Assembly Game = typeof(GameController).Assembly;

    // Every component made through this wiring; a scene wiring hands an existing singleton to a field of its type.
    readonly List<Component> made = new List<Component>();
    /// <summary>
    /// When true, singleton-typed fields are pointed at an already-made component; when false they
    /// stay null.
    /// </summary>
    readonly bool scene;
    /// <summary>
    /// Every collider made as a part has isTrigger set to this value.
    /// </summary>
    readonly bool triggerParts;

    public Wiring(bool scene, bool triggerParts)
    {
        this.scene = scene;
        this.triggerParts = triggerParts;
    }

    public GameObject Obj(string name, Transform parent, float x = 0f, float y = 0f, float z = 0f)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            // Passing false keeps the local values, so the position set below is relative to the
            // parent.
            go.transform.SetParent(parent, false);
        }
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    public T Add<T>(GameObject go) where T : Component
    {
        return (T)Add(go, typeof(T));
    }

    public Component Add(GameObject go, Type type)
    {
        Component c = go.AddComponent(type);
        made.Add(c);
        return c;
    }

    public T Child<T>(Transform parent, string name, float x = 0f, float y = 0f, float z = 0f) where T : Component
    {
        return Add<T>(Obj(name, parent, x, y, z));
    }

    public BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger, string tag = null)
    {
        BoxCollider box = Add<BoxCollider>(go);
        box.center = center;
        box.size = size;
        box.isTrigger = trigger;
        if (tag != null)
        {
            go.tag = tag;
        }
        return box;
    }

    // Fills the still-unset inspector fields of every component made so far, and of the parts it makes on the way.
    public void FillAll()
    {
        // This loops by index rather than with foreach because Make appends new parts to the list
        // during Fill. Those parts are reached later in this same loop; a BoxCollider made for a
        // Collider field, for example, is visited and skipped as an engine type.
        for (int i = 0; i < made.Count; i++)
        {
            Fill(made[i]);
        }
    }

    void Fill(Component c)
    {
        if (c.GetType().Assembly != Game)
        {
            return;
        }
        foreach (FieldInfo f in InspectorFields(c.GetType()))
        {
            object value = f.GetValue(c);
            // Value-type fields box to non-null and are always kept. Unity's overloaded == makes a
            // destroyed or missing object reference count as unset.
            if (value != null && !(value is UnityEngine.Object && (UnityEngine.Object)value == null))
            {
                continue;
            }
            value = Make(f.FieldType, f.Name, c.transform);
            // Make returns null for unsupported types, abstract components and singletons it
            // cannot find, and in those cases the field is left as it was.
            if (value != null)
            {
                f.SetValue(c, value);
            }
        }
    }

    // Public fields and [SerializeField] private ones, as the inspector shows them ([HideInInspector] ones are set by code).
    static IEnumerable<FieldInfo> InspectorFields(Type type)
    {
        // DeclaredOnly lists each class's own fields once per level of the climb, so an inherited
        // field is never yielded twice.
        for (Type t = type; t != null && t.Assembly == Game; t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // A public field counts unless it is marked [NonSerialized], and a private field
                // counts only with [SerializeField].
                bool serialized = f.IsPublic ? !f.IsDefined(typeof(NonSerializedAttribute), false) : f.IsDefined(typeof(SerializeField), true);
                if (serialized && !f.IsInitOnly && !f.IsDefined(typeof(HideInInspector), true))
                {
                    yield return f;
                }
            }
        }
    }

    object Make(Type type, string name, Transform owner)
    {
        if (type == typeof(GameObject))
        {
            // A GameObject or Transform field gets a new empty child of the owner, named after the
            // field.
            return Obj(name, owner);
        }
        if (type == typeof(Transform))
        {
            return Obj(name, owner).transform;
        }
        if (type.IsArray)
        {
            Type e = type.GetElementType();
            // Arrays of GameObjects or components become empty arrays; arrays of any other type
            // stay null.
            return e == typeof(GameObject) || typeof(Component).IsAssignableFrom(e) ? Array.CreateInstance(e, 0) : null;
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            if (IsSingleton(type))
            {
                // A scene reference (a prefab cannot hold one).
                return scene ? FindSceneObject(type, name) : null;
            }
            // Collider is abstract, so it is made as a BoxCollider; any other abstract type yields
            // null.
            Type make = type == typeof(Collider) ? typeof(BoxCollider) : type;
            if (make.IsAbstract)
            {
                return null;
            }
            // Add records the new part, so FillAll also fills that part's own fields later.
            Component part = Add(Obj(name, owner), make);
            if (part is Collider)
            {
                ((Collider)part).isTrigger = triggerParts;
            }
            return part;
        }
        return null;
    }

    static bool IsSingleton(Type type)
    {
        const BindingFlags flags = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;
        // Camera always counts, and so does any type with a public static field or property named
        // Instance, including one inherited through FlattenHierarchy.
        return type == typeof(Camera) || type.GetField("Instance", flags) != null || type.GetProperty("Instance", flags) != null;
    }

    Component FindSceneObject(Type type, string fieldName)
    {
        if (type == typeof(Camera))
        {
            string n = fieldName.ToLowerInvariant();
            // The lowercased field name picks the camera object by name, and the first substring
            // test that matches wins. For example, "mainCamera" contains neither substring and
            // resolves to "MainCamera".
            string wanted = n.Contains("ui") ? "UICamera" : n.Contains("guide") ? "GuideCamera" : "MainCamera";
            foreach (Component c in made)
            {
                // Only cameras made through this wiring are searched, and the first one with that
                // object name is returned.
                if (c is Camera && c.gameObject.name == wanted)
                {
                    return c;
                }
            }
            return null;
        }
        foreach (Component c in made)
        {
            // The first component made of that type or a subtype is returned, in creation order.
            if (type.IsInstanceOfType(c))
            {
                return c;
            }
        }
        return null;
    }
}
