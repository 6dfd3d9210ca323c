// Stand-in of the Unity engine (UnityEngine): Transform (hierarchy and world/local composition).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component, IEnumerable
{
    internal Vector3 lp, ls = Vector3.one;
    internal Quaternion lr = Quaternion.identity;
    internal Transform par;
    internal readonly List<Transform> kids = new();
    internal Transform() { }

    // Setting the parent keeps the world position, rotation and scale.
    public Transform parent
    {
        get => par;
        set
        {
            if (ReferenceEquals(value, par)) return;
            for (var t = value; t is not null; t = t.par)
                if (ReferenceEquals(t, this)) { Debug.LogError($"Cannot make '{name}' a child of its own descendant"); return; }
            Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
            par?.kids.Remove(this);
            par = value;
            value?.kids.Add(this);
            position = wp; rotation = wr;
            ls = value is null ? ws : Vector3.Div(ws, value.lossyScale);
            Engine.RefreshTree(go);
        }
    }
    public int childCount => kids.Count;
    public Transform GetChild(int index) => kids[index];
    public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();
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
    /// <summary>
    /// World scale here is the plain per-axis product of the local scales up the chain, with
    /// rotations ignored. Unity derives lossyScale from the world matrix, so the two can differ
    /// under a rotated parent with non-uniform scale.
    /// </summary>
    public Vector3 lossyScale => par is null ? ls : Vector3.Scale(par.lossyScale, ls);
    public Vector3 forward => rotation * Vector3.forward;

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

    // About the local axis, as Unity's default Space.Self.
    public void Rotate(Vector3 axis, float angle) => lr *= Quaternion.AngleAxis(angle, axis);
}
