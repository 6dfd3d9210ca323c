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
    public int GetInstanceID() => id;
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
        if (t > 0) Engine.doomed.Add((obj, Time.t + t)); else Engine.DestroyNow(obj);
    }
    public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
    public static void DontDestroyOnLoad(Object target) { }
    public static Object Instantiate(Object original) => Engine.Clone(original);
    public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original);
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Instantiate<Object>(original, position, rotation);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        => (T)Engine.Clone(original, t => { t.lp = position; t.lr = rotation; });
    public static T FindObjectOfType<T>() where T : Object
    {
        foreach (var g in Engine.objects) if (g is T t && g.activeInHierarchy) return t;
        foreach (var c in Engine.comps) if (c is T t && !c.dying && c.go.activeInHierarchy) return t;
        return null;
    }
}

public sealed class GameObject : Object
{
    internal readonly List<Component> comps = new();
    internal bool self = true;
    public Transform transform { get; }
    public GameObject gameObject => this;
    public int layer { get; set; }
    public string tag { get; set; } = "Untagged";
    public GameObject() : this("New Game Object") { }
    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { go = this };
        comps.Add(transform);
        Engine.objects.Add(this);
        Engine.Register(transform);
    }
    public GameObject(string name, params Type[] components) : this(name) { foreach (var t in components) AddComponent(t); }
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
    public bool CompareTag(string t) => tag == t;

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
    // Without includeInactive only active objects are searched, as in Unity.
    public T GetComponentInChildren<T>(bool includeInactive = false)
    {
        var a = GetComponentsInChildren<T>(includeInactive);
        return a.Length > 0 ? a[0] : default;
    }
    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        var r = new List<T>(); Collect(this, includeInactive, r); return r.ToArray();
    }
    static void Collect<T>(GameObject g, bool inactive, List<T> r)
    {
        if (!inactive && !g.activeInHierarchy) return;
        r.AddRange(g.GetComponents<T>());
        foreach (var k in g.transform.kids) Collect(k.go, inactive, r);
    }
    internal T GetComponentInParent<T>()
    {
        for (var t = transform; t is not null; t = t.par) if (t.go.GetComponent<T>() is T c) return c;
        return default;
    }
    // Calls the method of that name (public or not, on the type or a base, 0 or 1 parameter) on every MonoBehaviour.
    public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
    {
        bool found = false;
        foreach (var c in comps.ToArray())
        {
            if (c is not MonoBehaviour b || b.dying || b.destroyed || Engine.Method(b.GetType(), methodName, value) is not MethodInfo m) continue;
            found = true;
            Engine.Invoke(b, m, value);
        }
        if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError($"SendMessage {methodName} has no receiver!");
    }
    public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

    // By name, or by path ("a/b", "/root/b") among active objects.
    public static GameObject Find(string name)
    {
        var s = name.Split('/', StringSplitOptions.RemoveEmptyEntries);
        foreach (var g in Engine.objects)
        {
            if (s.Length == 0 || !g.activeInHierarchy) continue;
            var t = g.transform; int i = s.Length - 1;
            for (; i >= 0 && t is not null && t.go.name == s[i]; i--) t = t.par;
            if (i < 0 && (!name.StartsWith("/") || t is null)) return g;
        }
        return null;
    }
    public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.Find(g => g.tag == tag && g.activeInHierarchy);
    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.FindAll(g => g.tag == tag && g.activeInHierarchy).ToArray();
}

public class Component : Object
{
    internal GameObject go;
    public GameObject gameObject => go;
    public Transform transform => go.transform;
    public override string name { get => go.name; set => go.name = value; }
    public string tag { get => go.tag; set => go.tag = value; }
    public bool CompareTag(string t) => go.CompareTag(t);
    public T GetComponent<T>() => go.GetComponent<T>();
    public Component GetComponent(Type type) => go.GetComponent(type);
    public T[] GetComponents<T>() => go.GetComponents<T>();
    public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
    public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        => go.SendMessage(methodName, value, options);
    public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, null, options);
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
    public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCo(this, routine, null);
    public Coroutine StartCoroutine(string methodName, object value = null)
        => Engine.StartCo(this, Engine.Method(GetType(), methodName, value) is MethodInfo m ? Engine.Invoke(this, m, value) as IEnumerator : null, methodName);
    public void StopCoroutine(Coroutine routine) { if (routine is not null) routine.done = true; }
    public void StopCoroutine(IEnumerator routine) => Stop(c => c.root == routine);
    public void StopCoroutine(string methodName) => Stop(c => c.method == methodName);
    public void StopAllCoroutines() => Stop(c => true);
    void Stop(Predicate<Coroutine> which) { foreach (var c in Engine.routines) if (ReferenceEquals(c.owner, this) && which(c)) c.done = true; }
    public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.t + time));
    public void CancelInvoke() => Engine.invokes.RemoveAll(i => ReferenceEquals(i.b, this));
    public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => ReferenceEquals(i.b, this) && i.m == methodName);
    public static void print(object message) => Debug.Log(message);
}
