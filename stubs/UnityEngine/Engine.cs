// Stand-in of the Unity engine (UnityEngine): the player loop (EngineHost), lifecycle calls, coroutines, Destroy, Instantiate, Time, Application, Screen, Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
namespace UnityEngine;

public static class EngineHost
{
    public static void RegisterLevel(int level, Action builder) => Engine.levels[level] = builder;
    public static void SetDataDir(string dir)
    {
        Application.persistentDataPath = Path.GetFullPath(dir);
        Application.dataPath = Application.persistentDataPath + "/Assets";
        Directory.CreateDirectory(Application.dataPath);
        PlayerPrefs.Load();
    }
    public static List<GameObject> Roots => Engine.objects.FindAll(g => !g.destroyed && g.transform.par is null);
    public static GameObject FindPath(string path)
    {
        var s = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
        foreach (var r in Roots)
        {
            var t = s.Length == 0 || r.name != s[0] ? null : r.transform.Find(string.Join("/", s, 1, s.Length - 1));
            if (t is not null) return t.go;
        }
        return null;
    }
    public static void Frame()
    {
        Engine.Compact();
        Engine.inFrame = true;
        try
        {
            Time.frameCount++;
            // Each frame moves the clock on by exactly 0.02 seconds, and Time.deltaTime is fixed
            // at 0.02. In Unity, both follow the real time that a frame took.
            Time.t += 0.02;
            Input.NextFrame();
            var bs = Engine.behaviours;
            for (int i = 0; i < bs.Count; i++)
                if (bs[i].live && !bs[i].started && !bs[i].dying) { bs[i].started = true; Engine.Call(bs[i], Engine.START); }
            // FixedUpdate runs exactly once per frame in this stub. Unity runs it zero or more
            // times per frame to keep a fixed timestep.
            Engine.Run(Engine.FIXED); Engine.Run(Engine.UPDATE); Engine.Run(Engine.LATE);
            // Animators, animations and audio advance here, after LateUpdate. Unity evaluates
            // animation between Update and LateUpdate.
            var cs = Engine.comps;
            for (int i = 0, n = cs.Count; i < n; i++)
            {
                if (cs[i] is not Behaviour b || !b.isActiveAndEnabled) continue;
                if (b is Animator an) an.Evaluate();
                else if (b is Animation am) am.Advance(Time.deltaTime);
                else if (b is AudioSource au) au.Advance(Time.deltaTime);
            }
            // Every coroutine resumes here, after LateUpdate and animation. In Unity, coroutines
            // waiting on null or on WaitForSeconds resume after Update and before LateUpdate.
            Engine.RunCoroutines();
            foreach (var d in Engine.doomed.ToArray())
                if (Time.t + 1e-5 >= d.at) { Engine.doomed.Remove(d); Engine.DestroyNow(d.o); }
        }
        finally { Engine.inFrame = false; }
        if (Engine.pendingLevel >= 0) { int l = Engine.pendingLevel; Engine.pendingLevel = -1; Engine.LoadNow(l); }
    }
    public static void Reset()
    {
        Engine.DestroyAll();
        Engine.objects.Clear(); Engine.comps.Clear(); Engine.behaviours.Clear(); Engine.routines.Clear();
        Engine.doomed.Clear(); Engine.levels.Clear(); Engine.pendingLevel = -1;
        Input.Reset(); Time.t = 0; Time.frameCount = 0;
        RenderTexture.active = null; Microphone.recs.Clear(); Random.Seed();
    }
}

internal static class Engine
{
    internal static readonly List<GameObject> objects = new();
    internal static readonly List<Component> comps = new();
    internal static readonly List<MonoBehaviour> behaviours = new();
    internal static readonly List<Coroutine> routines = new();
    internal static readonly List<(Object o, double at)> doomed = new();
    internal static readonly Dictionary<int, Action> levels = new();
    internal static int pendingLevel = -1;
    internal static bool inFrame;
    internal const int AWAKE = 0, ENABLE = 1, START = 2, FIXED = 3, UPDATE = 4, LATE = 5, DISABLE = 6, DESTROY = 7;
    static readonly string[] names = { "Awake", "OnEnable", "Start", "FixedUpdate", "Update", "LateUpdate", "OnDisable", "OnDestroy" };
    static readonly Dictionary<Type, MethodInfo[]> cache = new();
    const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    internal static void Register(Component c)
    {
        comps.Add(c);
        if (c is not MonoBehaviour b) return;
        behaviours.Add(b);
        var t = b.GetType();
        if (cache.TryGetValue(t, out b.lm)) return;
        b.lm = cache[t] = new MethodInfo[names.Length];
        for (int i = 0; i < names.Length; i++)
            for (var k = t; k != typeof(MonoBehaviour) && b.lm[i] is null; k = k.BaseType)
                b.lm[i] = k.GetMethod(names[i], All, null, Type.EmptyTypes, null);
    }
    internal static void Compact()
    {
        objects.RemoveAll(o => o.destroyed); comps.RemoveAll(c => c.destroyed); behaviours.RemoveAll(b => b.destroyed);
        routines.RemoveAll(c => c.done || c.owner.destroyed);
    }

    // Calls m on b with value (or the parameter type's default); exceptions are logged, as Unity does.
    internal static object Invoke(MonoBehaviour b, MethodInfo m, object value)
    {
        var ps = m.GetParameters();
        var args = ps.Length == 0 ? null : new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
        try { return m.Invoke(b, args); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        catch (ArgumentException e) { Debug.LogException(e); }
        return null;
    }
    internal static void Call(MonoBehaviour b, int i)
    {
        if (b.lm[i] is not null && Invoke(b, b.lm[i], null) is IEnumerator e && i == START) StartCo(b, e);
    }
    // The method that a message reaches: on the type or a base, 0 or 1 parameter.
    internal static MethodInfo Method(Type t, string name, object value)
    {
        MethodInfo zero = null, one = null;
        for (; t != typeof(MonoBehaviour) && zero is null && one is null; t = t.BaseType)
            foreach (var m in t.GetMethods(All))
            {
                if (m.Name != name) continue;
                var ps = m.GetParameters();
                if (ps.Length == 0) zero ??= m;
                else if (ps.Length == 1 && (value is null || ps[0].ParameterType.IsInstanceOfType(value))) one ??= m;
            }
        return value is null ? zero ?? one : one ?? zero;
    }
    internal static void Run(int phase)
    {
        for (int i = 0, n = behaviours.Count; i < n; i++)
        {
            var b = behaviours[i];
            if (b.started && b.live && !b.dying && b.lm[phase] is not null) Call(b, phase);
        }
    }
    // Brings Awake / OnEnable / OnDisable in line with the object's activity and the enabled flag.
    internal static void Refresh(MonoBehaviour b)
    {
        if (b.dying || b.destroyed) return;
        bool act = b.go.activeInHierarchy;
        if (act && !b.awoken)
        {
            b.awoken = true; Call(b, AWAKE);
            if (b.dying || b.destroyed) return;
            act = b.go.activeInHierarchy;
        }
        bool want = act && b.on;
        if (want && !b.live) { b.live = true; Call(b, ENABLE); }
        else if (!want && b.live) { b.live = false; Call(b, DISABLE); }
        if (!act) b.StopAllCoroutines();
    }
    internal static void RefreshTree(GameObject g)
    {
        foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour b) Refresh(b);
        foreach (var k in g.transform.kids.ToArray()) RefreshTree(k.go);
    }

    internal static void DestroyNow(Object o)
    {
        if (o is null || o.destroyed || o.dying) return;
        if (o is GameObject g)
        {
            var all = new List<GameObject>(); Tree(g, all);
            var victims = new List<Component>();
            foreach (var x in all) { x.dying = true; foreach (var c in x.comps) if (!c.dying) { c.dying = true; victims.Add(c); } }
            foreach (var c in victims) Kill(c);
            g.transform.par?.kids.Remove(g.transform);
            foreach (var x in all) x.destroyed = true;
        }
        else if (o is Transform t) Debug.LogError($"Can't destroy Transform component of '{t.name}'.");
        else if (o is Component c) { Kill(c); c.go.comps.Remove(c); }
        else o.destroyed = true;
    }
    static void Tree(GameObject g, List<GameObject> all) { all.Add(g); foreach (var k in g.transform.kids) Tree(k.go, all); }
    static void Kill(Component c)
    {
        c.dying = true;
        if (c is MonoBehaviour b)
        {
            if (b.live) { b.live = false; Call(b, DISABLE); }
            b.StopAllCoroutines();
            if (b.awoken) Call(b, DESTROY);
        }
        c.destroyed = true;
    }
    internal static void DestroyAll() { foreach (var g in EngineHost.Roots) DestroyNow(g); }
    internal static void LoadLevel(int level)
    {
        if (!levels.ContainsKey(level)) Debug.LogError($"Level {level} couldn't be loaded because it has not been registered");
        else if (inFrame) pendingLevel = level;
        else LoadNow(level);
    }
    internal static void LoadNow(int level) { DestroyAll(); Compact(); levels[level](); }

    // Instantiate: copies the object tree; references into the tree point at the copies, lists and arrays are new.
    internal static Object Clone(Object src)
    {
        if (src is null) throw new ArgumentException("The Object you want to instantiate is null.");
        if (src is Component sc) { var g = (GameObject)Clone(sc.go); return g.comps[sc.go.comps.IndexOf(sc)]; }
        if (src is not GameObject sg) return src.CloneObject();
        var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        var pairs = new List<(Component, Component)>();
        var root = CloneTree(sg, map, pairs);
        root.name = sg.name + "(Clone)";
        foreach (var (a, b) in pairs)
        {
            // Every instance field declared below MonoBehaviour is copied, private and
            // non-serializable ones included. Unity copies only serialized fields and leaves the
            // rest at their defaults.
            for (var t = a.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(All)) f.SetValue(b, Remap(f.GetValue(a), map));
            if (a is Behaviour ba) ((Behaviour)b).on = ba.on;
        }
        RefreshTree(root);
        return root;
    }
    static GameObject CloneTree(GameObject s, Dictionary<object, object> map, List<(Component, Component)> pairs)
    {
        var g = new GameObject(s.name) { tag = s.tag, self = s.self };
        var t = g.transform;
        (t.lp, t.lr, t.ls) = (s.transform.lp, s.transform.lr, s.transform.ls);
        map[s] = g; map[s.transform] = t;
        foreach (var c in s.comps)
            if (c is not Transform) { var n = g.Attach(c.GetType()); map[c] = n; pairs.Add((c, n)); }
        foreach (var k in s.transform.kids)
        {
            var kt = CloneTree(k.go, map, pairs).transform;
            kt.par = t; t.kids.Add(kt);
        }
        return g;
    }
    static object Remap(object v, Dictionary<object, object> map)
    {
        if (v is null) return null;
        if (map.TryGetValue(v, out var r)) return r;
        if (v is AnimationState st) return st.Copy();
        if (v is Array a)
        {
            var na = (Array)a.Clone();
            if (a.Rank == 1 && !a.GetType().GetElementType().IsValueType)
                for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
            return na;
        }
        var ty = v.GetType();
        var gd = ty.IsGenericType ? ty.GetGenericTypeDefinition() : null;
        if (gd == typeof(List<>))
        {
            var nl = (IList)Activator.CreateInstance(ty);
            foreach (var e in (IList)v) nl.Add(Remap(e, map));
            return nl;
        }
        if (gd != typeof(Dictionary<,>)) return v;
        var nd = (IDictionary)Activator.CreateInstance(ty);
        foreach (DictionaryEntry e in (IDictionary)v) nd[e.Key] = Remap(e.Value, map);
        return nd;
    }

    internal static Coroutine StartCo(MonoBehaviour b, IEnumerator e)
    {
        if (e is null || b.dying || b.destroyed || !b.go.activeInHierarchy)
        {
            Debug.LogError($"Coroutine couldn't be started on '{b.name}': " + (e is null ? "routine is null" : "the game object is inactive"));
            return null;
        }
        var c = new Coroutine { owner = b };
        c.stack.Push(e);
        routines.Add(c);
        Step(c);
        return c;
    }
    // Runs up to the next wait; a yielded IEnumerator runs nested and its parent goes on when it ends.
    static void Step(Coroutine c)
    {
        while (!c.done)
        {
            var top = c.stack.Peek();
            bool more;
            try { more = top.MoveNext(); }
            catch (Exception ex) { Debug.LogException(ex); c.done = true; return; }
            if (c.done) return;
            if (!more) { c.stack.Pop(); c.done = c.stack.Count == 0; continue; }
            var y = top.Current;
            if (y is IEnumerator ie && y is not CustomYieldInstruction) { c.stack.Push(ie); continue; }
            c.wait = y; c.frame = Time.frameCount;
            if (y is WaitForSeconds w) c.until = Time.t + w.seconds;
            return;
        }
    }
    static bool Ready(Coroutine c) => c.wait switch
    {
        WaitForEndOfFrame => true,
        Coroutine o => o.done,
        WaitForSeconds => Time.frameCount > c.frame && Time.t + 1e-5 >= c.until,
        CustomYieldInstruction y => Time.frameCount > c.frame && !y.keepWaiting,
        _ => Time.frameCount > c.frame,
    };
    // Each coroutine is stepped at most once a phase; those started during the phase wait for the next one.
    internal static void RunCoroutines()
    {
        var snap = routines.ToArray();
        foreach (var c in snap) Tick(c);
        foreach (var c in snap) if (c.wait is Coroutine) Tick(c);
        routines.RemoveAll(c => c.done);
    }
    static void Tick(Coroutine c)
    {
        if (c.done || c.stepped == Time.frameCount) return;
        if (c.owner.dying || c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; return; }
        if (!Ready(c)) return;
        c.stepped = Time.frameCount;
        Step(c);
    }
}

public class YieldInstruction { }
public sealed class Coroutine : YieldInstruction
{
    internal MonoBehaviour owner;
    internal readonly Stack<IEnumerator> stack = new();
    internal object wait;
    internal int frame, stepped = -1;
    internal double until;
    internal bool done;
}
public sealed class WaitForEndOfFrame : YieldInstruction { }
public sealed class WaitForSeconds : YieldInstruction
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}
public abstract class CustomYieldInstruction : IEnumerator
{
    public abstract bool keepWaiting { get; }
    public object Current => null;
    public bool MoveNext() => keepWaiting;
    public void Reset() { }
}

public static class Time
{
    internal static double t;
    public static float deltaTime => 0.02f;
    public static int frameCount { get; internal set; }
}

public static class Screen
{
    /// <summary>
    /// The size is fixed at 1280 by 720 here, unlike Unity, which reports the real window or
    /// display size.
    /// </summary>
    public static int width => 1280;
    public static int height => 720;
}

public enum RuntimePlatform { WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

public static class Application
{
    /// <summary>
    /// Both data paths start in a folder under the system temp directory until
    /// EngineHost.SetDataDir is called. In Unity, dataPath is the game's own data folder and
    /// persistentDataPath is a per-application user folder.
    /// </summary>
    static readonly string tmp = Path.Combine(Path.GetTempPath(), "UnityEngineStandIn");
    public static string persistentDataPath { get; internal set; } = tmp;
    public static string dataPath { get; internal set; } = tmp + "/Assets";
    /// <summary>
    /// Always WindowsEditor here, whatever the real platform, unlike Unity.
    /// </summary>
    public static RuntimePlatform platform => RuntimePlatform.WindowsEditor;
    public static void LoadLevel(int index) => Engine.LoadLevel(index);
    /// <summary>
    /// Only logs the URL here and opens nothing, unlike Unity.
    /// </summary>
    public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
}

// One line a call on standard output; errors are marked "Error: ".
public static class Debug
{
    public static void Log(object message) => Console.Out.WriteLine(message?.ToString() ?? "Null");
    public static void LogError(object message) => Log("Error: " + message);
    public static void LogException(Exception e)
        => LogError($"{e.GetType().FullName}: {e.Message} ({e.StackTrace?.Split('\n')[0].Trim()})");
}
