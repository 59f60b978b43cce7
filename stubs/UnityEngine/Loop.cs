// Stand-in for the Unity engine (UnityEngine): the player loop (messages, coroutines, invokes, destroys), Time, Input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public static class EngineLoop
{
    public static float FrameTime = 1f / 60f;
    public static bool QuitRequested => quit;

    internal static bool quit;
    internal static double now, unow, fixedAcc;
    internal static List<GameObject> loading;
    internal static readonly List<GameObject> all = new();
    internal static readonly List<Behaviour> behaviours = new();
    internal static readonly List<Coroutine> routines = new();
    internal static readonly List<(MonoBehaviour b, string m, double[] at, float rate)> invokes = new();
    static readonly List<Object> doomed = new();

    public static void LoadScene(Action build)
    {
        var made = loading = new();
        try
        {
            build();
        }
        finally
        {
            loading = null;
        }
        foreach (var g in made)
            SyncAll(g);
    }

    public static void Frame()
    {
        // The host's calls between frames (clicks, drags) stand for the last frame's Update: what they Destroy() goes now.
        Doom();
        Time.frameCount++;
        float dt = Time.deltaTime = FrameTime * Time.timeScale;
        now += dt;
        unow += FrameTime;
        Input.BeginFrame();
        var snap = behaviours.ToArray();
        foreach (var b in Array.FindAll(snap, b => b.on && !b.started))
            if (b.on && !b.dying)
            {
                b.started = true;
                Send(b, M.Start);
            }
        Time.deltaTime = Time.fixedDeltaTime;
        for (fixedAcc += dt; fixedAcc >= Time.fixedDeltaTime - 1e-6; fixedAcc -= Time.fixedDeltaTime)
            Each(snap, M.FixedUpdate);
        Time.deltaTime = dt;
        Each(snap, M.Update);
        RunInvokes();
        Resume(false);
        Each(snap, M.LateUpdate);
        Resume(true);
        Doom();
        Input.EndFrame();
        all.RemoveAll(g => g.dead);
        behaviours.RemoveAll(b => b.dead);
        routines.RemoveAll(c => c.done);
    }

    static void Doom()
    {
        while (doomed.Count > 0)
        {
            var d = doomed.ToArray();
            doomed.Clear();
            Array.ForEach(d, DestroyNow);
        }
    }

    public static void Run(float seconds)
    {
        for (double end = unow + seconds - 1e-6; unow < end && !quit;)
            Frame();
    }

    public static void Reset()
    {
        all.FindAll(g => g.transform.parentT is null).ForEach(DestroyNow);
        all.Clear();
        behaviours.Clear();
        routines.Clear();
        invokes.Clear();
        doomed.Clear();
        Resources.prefabs.Clear();
        now = unow = fixedAcc = Time.deltaTime = Time.frameCount = 0;
        Time.timeScale = 1;
        Input.Clear();
        quit = false;
        PlayerPrefs.Reload();
    }

    // Messages, found by name at any access level (base classes too) and cached per type.
    enum M { Awake, OnEnable, OnDisable, Start, Update, LateUpdate, FixedUpdate, OnDestroy }
    static readonly string[] names = Enum.GetNames(typeof(M));
    static readonly Dictionary<Type, MethodInfo[]> messages = new();
    static readonly Dictionary<(Type, string), MethodInfo> methods = new();

    static MethodInfo Find(Type type, string name)
    {
        if (methods.TryGetValue((type, name), out var m))
            return m;
        for (var t = type; t != null && m == null; t = t.BaseType)
            m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
        return methods[(type, name)] = m;
    }

    static void Send(Behaviour b, M m)
    {
        if (!messages.TryGetValue(b.GetType(), out var ms))
            messages[b.GetType()] = ms = Array.ConvertAll(names, n => Find(b.GetType(), n));
        if (ms[(int)m] != null)
            Call(b, ms[(int)m]);
    }

    static void Call(Behaviour b, MethodInfo m)
    {
        try
        {
            // In this stub, any message that returns an IEnumerator runs as a coroutine; Unity
            // does this for Start, but not for Awake, Update or the other per-frame messages.
            if (m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null) is IEnumerator e && b is MonoBehaviour mb)
                mb.StartCoroutine(e);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    static void Each(Behaviour[] snap, M m)
    {
        foreach (var b in snap)
            if (b.on && b.started && !b.dying)
                Send(b, m);
    }

    // Brings a behaviour in step with its object: Awake once when first active, OnEnable/OnDisable on each change.
    internal static void Sync(Behaviour b)
    {
        if (b.dying || loading != null || b.go.asset)
            return;
        bool act = b.go.activeInHierarchy;
        if (act && !b.awoken)
        {
            b.awoken = true;
            Send(b, M.Awake);
            if (b.dying)
                return;
            act = b.go.activeInHierarchy;
        }
        if (act && b.enabled != b.on || !act && b.on)
            Send(b, (b.on = !b.on) ? M.OnEnable : M.OnDisable);
        if (!act)
            (b as MonoBehaviour)?.StopAllCoroutines();
    }

    static void SyncAll(GameObject g)
    {
        foreach (var c in g.comps.ToArray())
            if (c is Behaviour b)
                Sync(b);
    }

    internal static void Refresh(GameObject g)
    {
        if (g.dying || loading != null)
            return;
        SyncAll(g);
        foreach (var t in g.transform.children.ToArray())
            Refresh(t.go);
    }

    internal static void Created(GameObject g)
    {
        all.Add(g);
        loading?.Add(g);
    }

    internal static void Added(GameObject g, Component c)
    {
        if (loading != null && !loading.Contains(g))
            loading.Add(g);
        if (c is Behaviour b)
            Sync(b);
    }

    internal static void DestroyLater(Object o)
    {
        if (o is not null && !o.dying && !doomed.Contains(o))
            doomed.Add(o);
    }

    internal static void DestroyNow(Object o)
    {
        if (o is null || o.dying)
            return;
        if (o is GameObject g)
            Kill(g);
        else if (o is Transform)
            Debug.LogError("Destroying the transform component is not permitted.");
        else if (o is Component c)
        {
            Down(c);
            c.go.comps.RemoveAll(x => ReferenceEquals(x, c));
        }
        else
            o.dying = o.dead = true;
    }

    // A destroyed hierarchy: OnDisable on all that were enabled, then OnDestroy on all that woke.
    static void Kill(GameObject g)
    {
        var list = new List<GameObject>();
        Gather(g, list);
        list.ForEach(x => x.dying = true);
        foreach (var x in list)
            foreach (var c in x.comps)
                if (c is Behaviour b && b.on)
                {
                    b.on = false;
                    Send(b, M.OnDisable);
                }
        foreach (var x in list)
        {
            Array.ForEach(x.comps.ToArray(), Down);
            x.dead = true;
        }
        g.transform.parentT?.children.Remove(g.transform);
    }

    static void Gather(GameObject g, List<GameObject> list)
    {
        list.Add(g);
        foreach (var t in g.transform.children)
            Gather(t.go, list);
    }

    static void Down(Component c)
    {
        c.dying = true;
        if (c is Behaviour b)
        {
            if (b.on)
            {
                b.on = false;
                Send(b, M.OnDisable);
            }
            if (b.awoken)
                Send(b, M.OnDestroy);
            if (b is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                mb.CancelInvoke();
            }
        }
        c.dead = true;
    }

    internal static Coroutine StartRoutine(MonoBehaviour b, IEnumerator e)
    {
        if (!b.go.activeInHierarchy)
        {
            Debug.LogWarning("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
            return null;
        }
        var c = new Coroutine();
        c.stack.Push(e ?? throw new NullReferenceException("routine is null"));
        (b.routines ??= new()).RemoveAll(x => x.done);
        b.routines.Add(c);
        routines.Add(c);
        Step(c);
        return c;
    }

    // Runs a coroutine to its next yield; a yielded IEnumerator runs nested.
    static void Step(Coroutine c)
    {
        while (!c.done)
        {
            var top = c.stack.Peek();
            bool more;
            try
            {
                more = top.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = c.done = true;
            }
            if (c.done)
                return;
            if (!more)
                c.done = c.stack.Pop() != null && c.stack.Count == 0;
            else if (top.Current is IEnumerator sub)
                c.stack.Push(sub);
            else
            {
                c.wait = top.Current;
                c.frame = Time.frameCount;
                c.until = now + (c.wait is WaitForSeconds w ? w.seconds : 0);
                return;
            }
        }
    }

    // Resumes what waited in an earlier frame (null, WaitForSeconds, Coroutine, WWW), or at this frame's end.
    static void Resume(bool endOfFrame)
    {
        foreach (var c in routines.ToArray())
            if (!c.done && c.wait is WaitForEndOfFrame == endOfFrame && (endOfFrame || c.frame < Time.frameCount)
                && now >= c.until - 1e-6 && (c.wait as Coroutine)?.done != false && (c.wait as WWW)?.isDone != false)
                Step(c);
    }

    internal static void AddInvoke(MonoBehaviour b, string m, float delay, float rate) => invokes.Add((b, m, new[] { now + delay }, rate));

    static void RunInvokes()
    {
        foreach (var i in invokes.ToArray())
        {
            if (i.at[0] > now + 1e-6 || !invokes.Contains(i))
                continue;
            if (i.rate > 0)
                i.at[0] += i.rate;
            else
                invokes.Remove(i);
            var m = Find(i.b.GetType(), i.m);
            if (m == null)
                Debug.LogError("Trying to Invoke method: " + i.b.GetType().Name + "." + i.m + " couldn't be called.");
            else
                Call(i.b, m);
        }
    }
}

public static class Time
{
    /// <summary>
    /// Set to FrameTime times timeScale in this stub, not measured as in Unity.
    /// </summary>
    public static float deltaTime { get; internal set; }
    /// <summary>
    /// Fixed at FrameTime in this stub; Unity measures the real duration of the last frame.
    /// </summary>
    public static float unscaledDeltaTime => EngineLoop.FrameTime;
    public static float time => (float)EngineLoop.now;
    public static int frameCount { get; internal set; }
    public static float fixedDeltaTime { get; set; } = 0.02f;
    public static float timeScale { get; set; } = 1;
}

public static class Input
{
    static readonly HashSet<KeyCode> pressed = new(), down = new();
    /// <summary>
    /// Settable in this stub; Unity's Input.mousePosition is read-only and follows the real
    /// pointer.
    /// </summary>
    public static Vector3 mousePosition { get; set; }
    public static bool multiTouchEnabled { get; set; } = true;
    public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    public static void PressKey(KeyCode key) => pressed.Add(key);

    internal static void BeginFrame()
    {
        down.UnionWith(pressed);
        pressed.Clear();
    }

    internal static void EndFrame() => down.Clear();

    internal static void Clear()
    {
        pressed.Clear();
        down.Clear();
        mousePosition = Vector3.zero;
    }
}

/// <summary>
/// Only part of Unity's KeyCode list, with Unity's values.
/// </summary>
public enum KeyCode
{
    None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
    Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
    A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Mouse0 = 323, Mouse1, Mouse2
}

public class YieldInstruction { }

public sealed class WaitForSeconds : YieldInstruction
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public sealed class WaitForEndOfFrame : YieldInstruction { }

public sealed class Coroutine : YieldInstruction
{
    internal readonly Stack<IEnumerator> stack = new();
    internal object wait;
    internal double until;
    internal int frame;
    internal bool done;
}
