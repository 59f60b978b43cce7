// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform (rotations are stored, positions never rotated).
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component
{
    internal Transform parentT;
    internal readonly List<Transform> children = new();
    [SerializeField] Vector3 lp;
    [SerializeField] Quaternion lr = Quaternion.identity;
    [SerializeField] Vector3 ls = Vector3.one;

    public Vector3 localPosition { get => lp; set => lp = value; }
    public Quaternion rotation { get => lr; set => lr = value; }
    public Vector3 localScale { get => ls; set => ls = value; }
    public Vector3 lossyScale => parentT is null ? ls : Vector3.Scale(parentT.lossyScale, ls);

    public Vector3 position
    {
        // World position is the parent's position plus the parent's lossy scale times the local
        // position, with no parent rotation applied, unlike Unity; rotation is stored as given,
        // not combined with the parent's.
        get => parentT is null ? lp : parentT.position + Vector3.Scale(parentT.lossyScale, lp);
        set => lp = parentT is null ? value : Div(value - parentT.position, parentT.lossyScale);
    }

    static Vector3 Div(Vector3 a, Vector3 b) => new(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

    public Transform parent { get => parentT; set => SetParent(value); }
    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];

    public void SetAsFirstSibling()
    {
        parentT?.children.Remove(this);
        parentT?.children.Insert(0, this);
    }

    public void SetParent(Transform p) => SetParent(p, true);

    public void SetParent(Transform p, bool worldPositionStays)
    {
        Reparent(p, worldPositionStays);
        EngineLoop.Refresh(go);
    }

    // Keeping the world position also keeps the world scale, as Unity does.
    internal void Reparent(Transform p, bool stays)
    {
        for (var t = p; t is not null; t = t.parentT)
            if (ReferenceEquals(t, this) || ReferenceEquals(p, parentT))
                return;
        Vector3 wp = position, ws = lossyScale;
        parentT?.children.Remove(this);
        parentT = p;
        p?.children.Add(this);
        if (stays)
        {
            position = wp;
            ls = p is null ? ws : Div(ws, p.lossyScale);
        }
    }

    public Transform Find(string n)
    {
        var t = this;
        foreach (var part in n.Split('/'))
            if ((t = t.children.Find(c => c.go.name == part)) is null)
                return null;
        return t;
    }
}

public sealed class RectTransform : Transform
{
    public Vector2 sizeDelta = new(100, 100);

    public Vector2 anchoredPosition
    {
        get => localPosition;
        set => localPosition = new Vector3(value.x, value.y, localPosition.z);
    }
}
