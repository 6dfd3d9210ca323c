// Stand-in of the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
namespace UnityEngine;

public class Object
{
    static int lastId;
    internal int id = ++lastId;
    internal bool destroyed, dying;
    string _name = "";
    public virtual string name { get => _name; set => _name = value; }
    public override string ToString() => destroyed ? "null" : $"{name} ({GetType().FullName})";
    public override bool Equals(object o) => o is null ? destroyed : ReferenceEquals(this, o);
    public override int GetHashCode() => id;
    // A destroyed object equals null, as in Unity.
    public static bool operator ==(Object a, Object b)
    {
        bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
        return an || bn ? an && bn : ReferenceEquals(a, b);
    }
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => o is not null && !o.destroyed;
    internal Object CloneObject()
    {
        var o = (Object)MemberwiseClone();
        o.id = ++lastId; o.destroyed = o.dying = false; o.name = name + "(Clone)"; o.Cloned();
        return o;
    }
    internal virtual void Cloned() { }

    public static void Destroy(Object obj, float t = 0f)
    {
        if (obj is null) return;
        // A zero delay destroys at once here, running OnDisable and OnDestroy before this returns.
        // Unity defers the destruction until after the current Update loop.
        if (t > 0) Engine.doomed.Add((obj, Time.t + t)); else Engine.DestroyNow(obj);
    }
    public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original);
}

public sealed class GameObject : Object
{
    internal readonly List<Component> comps = new();
    internal bool self = true;
    public Transform transform { get; }
    public string tag { get; set; } = "Untagged";
    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { go = this };
        comps.Add(transform);
        Engine.objects.Add(this);
        Engine.Register(transform);
    }
    public bool activeSelf => self;
    public bool activeInHierarchy
    {
        get
        {
            for (var t = transform; t is not null; t = t.par) if (!t.go.self) return false;
            return !destroyed;
        }
    }
    public void SetActive(bool value)
    {
        if (self == value || destroyed) return;
        self = value;
        Engine.RefreshTree(this);
    }

    internal Component Attach(Type t)
    {
        var c = (Component)Activator.CreateInstance(t, true);
        c.go = this; comps.Add(c); Engine.Register(c);
        return c;
    }
    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public Component AddComponent(Type t)
    {
        if (!t.IsSubclassOf(typeof(Component)) || t.IsAbstract || t == typeof(Transform))
        {
            Debug.LogError($"AddComponent: '{t.Name}' can't be added to '{name}'");
            return null;
        }
        var c = Attach(t);
        if (c is MonoBehaviour b) Engine.Refresh(b);
        return c;
    }
    public T GetComponent<T>() { foreach (var c in comps) if (c is T t) return t; return default; }
    public Component GetComponent(Type type) => comps.Find(type.IsInstanceOfType);
    public T[] GetComponents<T>() { var r = new List<T>(); foreach (var c in comps) if (c is T t) r.Add(t); return r.ToArray(); }
    // Calls the method of that name (public or not, on the type or a base, 0 or 1 parameter) on every MonoBehaviour.
    public void SendMessage(string methodName, object value = null)
    {
        bool found = false;
        foreach (var c in comps.ToArray())
        {
            if (c is not MonoBehaviour b || b.dying || b.destroyed || Engine.Method(b.GetType(), methodName, value) is not MethodInfo m) continue;
            found = true;
            Engine.Invoke(b, m, value);
        }
        if (!found) Debug.LogError($"SendMessage {methodName} has no receiver!");
    }

    /// <summary>
    /// A tag that was never defined just gives null here, unlike Unity, which throws for an
    /// undefined tag.
    /// </summary>
    public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.Find(g => g.tag == tag && g.activeInHierarchy);
}

public class Component : Object
{
    internal GameObject go;
    public GameObject gameObject => go;
    public Transform transform => go.transform;
    public override string name { get => go.name; set => go.name = value; }
    public T GetComponent<T>() => go.GetComponent<T>();
}

public class Behaviour : Component
{
    internal bool on = true;
    public bool enabled
    {
        get => on;
        set { if (on == value) return; on = value; if (this is MonoBehaviour b) Engine.Refresh(b); }
    }
    public bool isActiveAndEnabled => on && !dying && go.activeInHierarchy;
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken, live, started;
    internal MethodInfo[] lm;
    public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCo(this, routine);
    public void StopAllCoroutines() { foreach (var c in Engine.routines) if (ReferenceEquals(c.owner, this)) c.done = true; }
}
