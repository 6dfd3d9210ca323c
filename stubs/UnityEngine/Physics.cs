// Stand-in of the Unity engine (UnityEngine): ray casts against sphere, box and capsule colliders in world space; Rigidbody, CharacterController, Collision (no simulation).
using System;
namespace UnityEngine;

public struct RaycastHit
{
    public Vector3 point { get; set; }
    public Vector3 normal { get; set; }
    public float distance { get; set; }
    public Collider collider { get; set; }
    public Transform transform => collider?.transform;
    public Rigidbody rigidbody => collider?.attachedRigidbody;
}

public static class Physics
{
    public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity) => Raycast(ray, out _, maxDistance);
    // The nearest hit over every active, enabled collider.
    public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
    {
        hitInfo = default; bool any = false;
        foreach (var c in Engine.comps)
            if (c is Collider col && col.Raycast(ray, out var h, maxDistance) && (!any || h.distance < hitInfo.distance)) { hitInfo = h; any = true; }
        return any;
    }
    // Nearest t >= 0 on the sphere; a ray that starts inside hits nothing, as in Unity.
    internal static bool Sphere(Vector3 o, Vector3 d, Vector3 c, float r, out float t, out Vector3 n)
    {
        var oc = o - c; float b = Vector3.Dot(oc, d), cc = oc.sqrMagnitude - r * r, disc = b * b - cc;
        t = -b - MathF.Sqrt(Math.Max(disc, 0)); n = (oc + d * t) / r;
        return cc > 0 && disc >= 0 && t >= 0;
    }
    // Capsule = the points within r of the segment a-b: its side, then its two end spheres.
    internal static bool Capsule(Vector3 o, Vector3 d, Vector3 a, Vector3 b, float r, out float t, out Vector3 n)
    {
        t = float.MaxValue; n = default;
        Vector3 ba = b - a, oa = o - a;
        float baba = ba.sqrMagnitude, k = baba > 0 ? Mathf.Clamp01(Vector3.Dot(oa, ba) / baba) : 0;
        if ((oa - ba * k).sqrMagnitude <= r * r) return false;
        float bard = Vector3.Dot(ba, d), baoa = Vector3.Dot(ba, oa);
        float A = baba - bard * bard, B = baba * Vector3.Dot(d, oa) - baoa * bard, C = baba * oa.sqrMagnitude - baoa * baoa - r * r * baba;
        if (A > 1e-12f && B * B - A * C >= 0)
        {
            float tc = (-B - MathF.Sqrt(B * B - A * C)) / A, y = baoa + tc * bard;
            if (tc >= 0 && y > 0 && y < baba) { t = tc; n = (oa + d * tc - ba * (y / baba)) / r; }
        }
        foreach (var e in new[] { a, b })
            if (Sphere(o, d, e, r, out float ts, out var ns) && ts < t) { t = ts; n = ns; }
        return t < float.MaxValue;
    }
}

public class Collider : Component
{
    public bool enabled { get; set; } = true;
    public Rigidbody attachedRigidbody => go.GetComponentInParent<Rigidbody>();
    public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
    {
        hitInfo = default;
        if (!enabled || dying || !go.activeInHierarchy || !Hit(ray.origin, ray.direction, out float t, out var n) || t > maxDistance) return false;
        hitInfo = new RaycastHit { point = ray.GetPoint(t), normal = n.normalized, distance = t, collider = this };
        return true;
    }
    internal virtual bool Hit(Vector3 o, Vector3 d, out float t, out Vector3 n) { t = 0; n = default; return false; }
    internal static float MaxAbs(float a, float b) => MathF.Max(MathF.Abs(a), MathF.Abs(b));
    // direction 0/1/2 = local x/y/z; radius scales with the larger other axis, height with its own.
    internal bool CapsuleHit(Vector3 o, Vector3 d, Vector3 center, float radius, float height, int direction, out float t, out Vector3 n)
    {
        var s = transform.lossyScale; var axis = Vector3.zero; axis[direction] = 1;
        float r = radius * MaxAbs(s[(direction + 1) % 3], s[(direction + 2) % 3]), half = MathF.Max(0, height * MathF.Abs(s[direction]) / 2 - r);
        Vector3 c = transform.TransformPoint(center), ax = transform.rotation * axis * half;
        return Physics.Capsule(o, d, c - ax, c + ax, r, out t, out n);
    }
}

public class SphereCollider : Collider
{
    public Vector3 center { get; set; }
    public float radius { get; set; } = 0.5f;
    internal override bool Hit(Vector3 o, Vector3 d, out float t, out Vector3 n)
    {
        var s = transform.lossyScale;
        return Physics.Sphere(o, d, transform.TransformPoint(center), radius * MaxAbs(s.x, MaxAbs(s.y, s.z)), out t, out n);
    }
}

public class BoxCollider : Collider
{
    public Vector3 center { get; set; }
    public Vector3 size { get; set; } = Vector3.one;
    // Slab test in the transform's local frame (the ray parameter t is the same there).
    internal override bool Hit(Vector3 o, Vector3 d, out float t, out Vector3 n)
    {
        var tr = transform; t = float.NegativeInfinity; n = Vector3.zero;
        Vector3 lo = tr.InverseTransformPoint(o) - center, ld = tr.InverseTransformPoint(o + d) - tr.InverseTransformPoint(o);
        float tmax = float.PositiveInfinity; int axis = -1;
        for (int i = 0; i < 3; i++)
        {
            float h = MathF.Abs(size[i]) / 2;
            if (MathF.Abs(ld[i]) < 1e-12f) { if (MathF.Abs(lo[i]) > h) return false; continue; }
            float t1 = (-h - lo[i]) / ld[i], t2 = (h - lo[i]) / ld[i];
            if (MathF.Min(t1, t2) > t) { t = MathF.Min(t1, t2); axis = i; }
            tmax = MathF.Min(tmax, MathF.Max(t1, t2));
            if (t > tmax) return false;
        }
        if (axis < 0 || t < 0) return false;
        n[axis] = ld[axis] > 0 ? -1 : 1;
        n = tr.rotation * Vector3.Div(n, tr.lossyScale);
        return true;
    }
}

public class CapsuleCollider : Collider
{
    public Vector3 center { get; set; }
    public float radius { get; set; } = 0.5f;
    public float height { get; set; } = 2f;
    public int direction { get; set; } = 1;
    internal override bool Hit(Vector3 o, Vector3 d, out float t, out Vector3 n) => CapsuleHit(o, d, center, radius, height, direction, out t, out n);
}

public class CharacterController : Collider
{
    public Vector3 center { get; set; }
    public float radius { get; set; } = 0.5f;
    public float height { get; set; } = 2f;
    public bool isGrounded => false;
    public CollisionFlags Move(Vector3 motion) { transform.position += motion; return CollisionFlags.None; }
    internal override bool Hit(Vector3 o, Vector3 d, out float t, out Vector3 n) => CapsuleHit(o, d, center, radius, height, 1, out t, out n);
}
public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

public class Rigidbody : Component
{
    public bool useGravity { get; set; } = true;
    public bool isKinematic { get; set; }
    public Vector3 velocity { get; set; }
    public float mass { get; set; } = 1f;
}

public class Collision
{
    public Collider collider { get; set; }
    public Vector3 relativeVelocity { get; set; }
    public GameObject gameObject => collider?.gameObject;
    public Transform transform => collider?.transform;
}
