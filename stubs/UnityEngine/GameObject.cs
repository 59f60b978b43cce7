// Stand-in for the Unity engine (UnityEngine): GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public sealed class GameObject : Object
{
    internal readonly List<Component> comps = new();
    internal bool self = true, asset;
    readonly Transform tr;
    /// <summary>
    /// Any string is accepted as a tag in this stub; Unity throws when a tag that is not defined in
    /// the Tag Manager is assigned.
    /// </summary>
    public string tag = "Untagged";
    public int layer;

    public GameObject() : this("New Game Object") { }

    public GameObject(string name, params Type[] components)
    {
        this.name = name;
        tr = components.Any(t => typeof(RectTransform).IsAssignableFrom(t)) ? new RectTransform() : new Transform();
        Attach(tr);
        EngineLoop.Created(this);
        foreach (var t in components)
            if (!typeof(Transform).IsAssignableFrom(t))
                AddComponent(t);
    }

    public Transform transform => tr;
    public GameObject gameObject => this;
    public bool activeSelf => self;
    public bool activeInHierarchy => self && !dead && (tr.parentT is null || tr.parentT.go.activeInHierarchy);
    public bool CompareTag(string t) => tag == t;

    public void SetActive(bool value)
    {
        if (self == value)
            return;
        self = value;
        EngineLoop.Refresh(this);
    }

    internal void Attach(Component c)
    {
        c.go = this;
        comps.Add(c);
        if (c is Behaviour b)
            EngineLoop.behaviours.Add(b);
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type type)
    {
        foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            foreach (var q in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                if (q != null && GetComponent(q) is null)
                    AddComponent(q);
        var c = (Component)Activator.CreateInstance(type, true);
        Attach(c);
        EngineLoop.Added(this, c);
        return c;
    }

    public Component GetComponent(Type t) => comps.Find(c => !c.dead && t.IsInstanceOfType(c));
    public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
    public T[] GetComponents<T>() => comps.Where(c => !c.dead).OfType<T>().ToArray();
    public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => !includeInactive && !activeInHierarchy ? new T[0]
        : GetComponents<T>().Concat(tr.children.SelectMany(t => t.go.GetComponentsInChildren<T>(includeInactive))).ToArray();

    public T GetComponentInParent<T>()
    {
        for (var t = tr; t is not null; t = t.parentT)
            if (t.go.activeInHierarchy && t.go.GetComponent(typeof(T)) is T c)
                return c;
        return default;
    }

    static GameObject First(Func<GameObject, bool> f) => EngineLoop.all.Find(g => !g.asset && g.activeInHierarchy && f(g));
    /// <summary>
    /// Matches whole names only in this stub; Unity's GameObject.Find also accepts a
    /// slash-separated hierarchy path.
    /// </summary>
    public static GameObject Find(string name) => First(g => g.name == name);
    public static GameObject FindGameObjectWithTag(string tag) => First(g => g.tag == tag);
    internal static List<T> FindAll<T>() => EngineLoop.all.FindAll(g => !g.asset && g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToList();
}

public class Component : Object
{
    internal GameObject go;
    public GameObject gameObject => go;
    public Transform transform => go.transform;
    public override string name { get => go.name; set => go.name = value; }
    public string tag { get => go.tag; set => go.tag = value; }
    public bool CompareTag(string t) => go.tag == t;
    public Component GetComponent(Type t) => go.GetComponent(t);
    public T GetComponent<T>() => go.GetComponent<T>();
    public T[] GetComponents<T>() => go.GetComponents<T>();
    public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
    public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
}

public class Behaviour : Component
{
    [SerializeField] bool m_Enabled = true;
    internal bool awoken, on, started;
    public bool isActiveAndEnabled => m_Enabled && go.activeInHierarchy;

    public bool enabled
    {
        get => m_Enabled;
        set
        {
            if (m_Enabled == value)
                return;
            m_Enabled = value;
            EngineLoop.Sync(this);
        }
    }
}

public class MonoBehaviour : Behaviour
{
    internal List<Coroutine> routines;
    public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartRoutine(this, routine);

    public void StopAllCoroutines() => routines?.ForEach(c => c.done = true);
    public void Invoke(string methodName, float time) => EngineLoop.AddInvoke(this, methodName, time, 0);

    public void InvokeRepeating(string methodName, float time, float repeatRate)
    {
        if (repeatRate <= 0.00001f)
            throw new ArgumentException("Invoke repeat rate has to be larger than 0.00001F");
        EngineLoop.AddInvoke(this, methodName, time, repeatRate);
    }

    public void CancelInvoke() => CancelInvoke(null);
    public void CancelInvoke(string methodName) => EngineLoop.invokes.RemoveAll(i => ReferenceEquals(i.b, this) && (methodName == null || i.m == methodName));
}
