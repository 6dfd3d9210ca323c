// Stand-in of the Unity engine (UnityEngine): Transform (hierarchy and world/local composition), Space.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public enum Space { World = 0, Self = 1 }

public class Transform : Component, IEnumerable
{
    internal Vector3 lp, ls = Vector3.one;
    internal Quaternion lr = Quaternion.identity;
    internal Transform par;
    internal readonly List<Transform> kids = new();
    internal Transform() { }

    public Transform parent { get => par; set => SetParent(value, true); }
    public void SetParent(Transform p) => SetParent(p, true);
    public void SetParent(Transform p, bool worldPositionStays)
    {
        if (ReferenceEquals(p, par)) return;
        for (var t = p; t is not null; t = t.par)
            if (ReferenceEquals(t, this)) { Debug.LogError($"Cannot make '{name}' a child of its own descendant"); return; }
        Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
        par?.kids.Remove(this);
        par = p;
        p?.kids.Add(this);
        if (worldPositionStays)
        {
            position = wp; rotation = wr;
            ls = p is null ? ws : Vector3.Div(ws, p.lossyScale);
        }
        Engine.RefreshTree(go);
    }
    public Transform root { get { var t = this; while (t.par is not null) t = t.par; return t; } }
    public int childCount => kids.Count;
    public Transform GetChild(int index) => kids[index];
    public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();
    public void DetachChildren() { foreach (var k in kids.ToArray()) k.SetParent(null, true); }
    public Transform Find(string n)
    {
        var t = this;
        foreach (var seg in n.Split('/'))
        {
            if (seg.Length == 0) continue;
            t = t.kids.Find(k => k.go.name == seg);
            if (t is null) return null;
        }
        return t;
    }

    public Vector3 localPosition { get => lp; set => lp = value; }
    public Quaternion localRotation { get => lr; set => lr = value; }
    public Vector3 localScale { get => ls; set => ls = value; }
    public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
    public Vector3 position
    {
        get => par is null ? lp : par.TransformPoint(lp);
        set => lp = par is null ? value : par.InverseTransformPoint(value);
    }
    public Quaternion rotation
    {
        get => par is null ? lr : par.rotation * lr;
        set => lr = par is null ? value : Quaternion.Inverse(par.rotation) * value;
    }
    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
    public Vector3 lossyScale => par is null ? ls : Vector3.Scale(par.lossyScale, ls);
    public Vector3 forward => rotation * Vector3.forward;
    public Vector3 right => rotation * Vector3.right;
    public Vector3 up => rotation * Vector3.up;

    public Vector3 TransformPoint(Vector3 p)
    {
        var v = lr * Vector3.Scale(ls, p) + lp;
        return par is null ? v : par.TransformPoint(v);
    }
    public Vector3 InverseTransformPoint(Vector3 p)
    {
        if (par is not null) p = par.InverseTransformPoint(p);
        return Vector3.Div(Quaternion.Inverse(lr) * (p - lp), ls);
    }
    public Vector3 TransformDirection(Vector3 d) => rotation * d;

    public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) => Turn(Quaternion.Euler(eulers), relativeTo);
    public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self) => Turn(Quaternion.AngleAxis(angle, axis), relativeTo);
    void Turn(Quaternion q, Space s) { if (s == Space.Self) lr *= q; else rotation = q * rotation; }
}
