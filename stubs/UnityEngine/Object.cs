// Stand-in for the Unity engine (UnityEngine): Object (null-equality when destroyed, Instantiate, Destroy), attributes, assets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal bool dying, dead;
    string objName = "";
    public virtual string name { get => objName; set => objName = value; }

    static bool Null(Object o) => o is null || o.dead;
    public static bool operator ==(Object a, Object b) => Null(a) ? Null(b) : !Null(b) && ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => !Null(o);
    public override bool Equals(object o) => o is Object x ? this == x : o == null && dead;
    public override int GetHashCode() => base.GetHashCode();
    public override string ToString() => name + " (" + GetType().FullName + ")";

    public static void Destroy(Object o) => EngineLoop.DestroyLater(o);
    public static void DestroyImmediate(Object o) => EngineLoop.DestroyNow(o);
    /// <summary>
    /// Does nothing here; in Unity it keeps the object alive when a new scene is loaded.
    /// </summary>
    public static void DontDestroyOnLoad(Object o) { }
    public static T[] FindObjectsOfType<T>() where T : Object => GameObject.FindAll<T>().ToArray();

    public static T Instantiate<T>(T original) where T : Object => Copy(original, null, false, default, default);
    public static T Instantiate<T>(T original, Transform parent) where T : Object => Copy(original, parent, false, default, default);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Copy(original, null, true, position, rotation);

    static T Copy<T>(T original, Transform parent, bool place, Vector3 pos, Quaternion rot) where T : Object
    {
        if (Null(original))
            throw new ArgumentException("The Object you want to instantiate is null.");
        GameObject src = original as GameObject ?? (original as Component)?.gameObject;
        if (src is null)
            return (T)((Object)original).MemberwiseClone();
        var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
        GameObject copy = CopyTree(src, map);
        foreach (var pair in map)
            if (pair.Key is Component)
                CopyFields(pair.Key, pair.Value, map);
        copy.name = src.name + "(Clone)";
        if (parent != null)
            copy.transform.Reparent(parent, false);
        if (place)
        {
            copy.transform.position = pos;
            copy.transform.rotation = rot;
        }
        EngineLoop.Refresh(copy);
        return (T)map[original];
    }

    static GameObject CopyTree(GameObject s, Dictionary<Object, Object> map)
    {
        var g = s.transform is RectTransform ? new GameObject(s.name, typeof(RectTransform)) : new GameObject(s.name);
        g.tag = s.tag;
        g.layer = s.layer;
        g.self = s.self;
        map[s] = g;
        map[s.transform] = g.transform;
        foreach (var c in s.comps)
            if (!(c is Transform) && !c.dead)
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(n);
                map[c] = n;
            }
        foreach (var t in s.transform.children)
            CopyTree(t.gameObject, map).transform.Reparent(g.transform, false);
        return g;
    }

    // Serialized fields as Unity picks them: public or [SerializeField], of a type Unity can serialize.
    static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new();

    static List<FieldInfo> Fields(Type type)
    {
        if (fieldCache.TryGetValue(type, out var list))
            return list;
        list = new();
        for (var t = type; t != null; t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType))
                    list.Add(f);
        return fieldCache[type] = list;
    }

    static bool Serializable(Type t) =>
        t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
        || (t.IsArray ? t.GetArrayRank() == 1 && Serializable(t.GetElementType())
        : t.IsGenericType ? t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0])
        : t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t));

    static void CopyFields(object from, object to, Dictionary<Object, Object> map)
    {
        foreach (var f in Fields(from.GetType()))
            f.SetValue(to, Map(f.GetValue(from), map));
    }

    // References into the copied hierarchy point at the copies; arrays, lists and [Serializable] classes are copied.
    static object Map(object v, Dictionary<Object, Object> map)
    {
        switch (v)
        {
            // A null field stays null in the copy; Unity's serializer gives a null array, List or
            // [Serializable] class field an empty or newly built value instead.
            case null:
                return null;
            case Object o:
                return map.TryGetValue(o, out var c) ? c : o;
            case Array a:
                var na = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++)
                    na.SetValue(Map(a.GetValue(i), map), i);
                return na;
            case IList l when v.GetType().IsGenericType:
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in l)
                    nl.Add(Map(e, map));
                return nl;
            case string _:
                return v;
        }
        if (v.GetType().IsValueType)
            return v;
        var n = Activator.CreateInstance(v.GetType(), true);
        CopyFields(v, n, map);
        return n;
    }
}

public class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
    public static ScriptableObject CreateInstance(Type t) => (ScriptableObject)Activator.CreateInstance(t, true);
}

public class TextAsset : Object
{
    public string text;
    public TextAsset() { }
    public TextAsset(string text) { this.text = text; }
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute { }

[AttributeUsage(AttributeTargets.Field)]
public sealed class HideInInspector : Attribute { }

[AttributeUsage(AttributeTargets.Method)]
public sealed class ContextMenu : Attribute
{
    public ContextMenu(string itemName) { }
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
public sealed class RequireComponent : Attribute
{
    public Type m_Type0, m_Type1, m_Type2;
    public RequireComponent(Type a, Type b = null, Type c = null) { m_Type0 = a; m_Type1 = b; m_Type2 = c; }
}
