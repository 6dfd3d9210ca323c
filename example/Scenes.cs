// The host's scene builders: each builds a scene's objects as the scene file would (children, components,
// inspector fields), inactive first and wired, then activates the roots so Awake sees a finished scene.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The names Program accepts; Start sends any other name to MainScene, but Main rejects it
    /// first.
    /// </summary>
    public static readonly string[] Names = { "main", "bear", "rope", "body", "hair" };
    /// <summary>
    /// Roots of the scene being built, in creation order, which is also the order they are
    /// activated in.
    /// </summary>
    static readonly List<GameObject> roots = new List<GameObject>();

    /// <summary>Builds SCENE with its data in dataDir and registers the builder as level 0.</summary>
    public static void Start(string scene, string dataDir)
    {
        EngineHost.Reset();
        EngineHost.SetDataDir(dataDir);
        Action build = scene switch { "bear" => Bear, "rope" => Rope, "body" => Body, "hair" => Hair, _ => MainScene };
        // Clearing first means reloading level 0 rebuilds with none of the previous build's roots
        // in the list.
        Action level = () => { roots.Clear(); build(); foreach (GameObject r in roots) r.SetActive(true); };
        EngineHost.RegisterLevel(0, level);
        level();
    }

    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++) EngineHost.Frame();
    }

    /// <summary>
    /// A leading slash is optional, so /sys and sys find the same object.
    /// </summary>
    public static GameObject Find(string path) => EngineHost.FindPath(path.TrimStart('/')) ?? throw new ArgumentException("no object " + path);

    /// <summary>Calls METHOD on the object as an NGUI button or event delegate would, converting each text argument.</summary>
    public static void Send(string path, string method, params string[] args)
    {
        GameObject go = Find(path);
        // Components are tried in order, and the first one with a method of that name handles the
        // call.
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
        {
            MethodInfo m = FindMethod(mb.GetType(), method);
            if (m == null) continue;
            ParameterInfo[] ps = m.GetParameters();
            // Missing arguments fall back to the parameter's default value, else null; extra
            // arguments are ignored.
            object[] values = ps.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.HasDefaultValue ? p.DefaultValue : null).ToArray();
            // Methods with zero or one parameter go through SendMessage with the single value or
            // null; longer ones are invoked directly on the component found.
            if (ps.Length <= 1) go.SendMessage(method, values.Length == 1 ? values[0] : null);
            else m.Invoke(mb, values);
            return;
        }
        throw new ArgumentException("no method " + method + " on " + path);
    }

    static MethodInfo FindMethod(Type type, string name)
    {
        MethodInfo m = null;
        // Walks up the base types with DeclaredOnly, so private methods declared in a base class
        // are found too; two overloads of one name in the same type make GetMethod throw
        // AmbiguousMatchException.
        for (Type t = type; m == null && t != null; t = t.BaseType)
            m = t.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
        return m;
    }

    static object Convert(string text, Type type)
    {
        if (type == typeof(EventDelegate))
        {
            // "/path:method": the method of the component on that object that has it
            string[] pm = text.Split(':');
            // First throws when no component on that object has the method.
            MonoBehaviour target = Find(pm[0]).GetComponents<MonoBehaviour>().First(c => FindMethod(c.GetType(), pm[1]) != null);
            return new EventDelegate(target, pm[1]);
        }
        if (text.StartsWith("/"))
        {
            GameObject go = Find(text);
            // A path becomes the component of the wanted type, or the object itself for a
            // GameObject or object parameter.
            return typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : go;
        }
        // Enum text is parsed by member name.
        if (type.IsEnum) return Enum.Parse(type, text);
        if (type == typeof(string) || type == typeof(object)) return text;
        // Anything else is converted with invariant culture, so "1.5" becomes the float 1.5 and
        // "3" the int 3.
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    // ---- building helpers ----
    static GameObject Root(string name, params Type[] components)
    {
        // Made inactive, so components added here and by the builder stay inactive until Start
        // activates the root.
        GameObject go = new GameObject(name);
        go.SetActive(false);
        roots.Add(go);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    static GameObject Child(GameObject parent, string path, bool active = true)
    {
        GameObject go = parent;
        // Each segment is found or created at local zero under the previous one, so "a/b" makes a
        // and then b, and repeated calls reuse the same objects.
        foreach (string name in path.Split('/'))
        {
            Transform t = go.transform.Find(name);
            if (t == null)
            {
                t = new GameObject(name).transform;
                t.parent = go.transform;
                t.localPosition = Vector3.zero;
            }
            go = t.gameObject;
        }
        // Only the last object takes the active flag; new intermediate objects stay active, and
        // existing ones keep their state.
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// A component of type T that is already there is reused rather than added twice.
    /// </summary>
    static T Add<T>(GameObject go) where T : Component => go.GetComponent<T>() ?? go.AddComponent<T>();

    static GameObject Label(GameObject parent, string path, string text = "")
    {
        GameObject go = Child(parent, path);
        // An existing label's text is overwritten, with empty text by default.
        Add<UILabel>(go).text = text;
        return go;
    }

    static Camera MainCamera(Vector3 position, Vector3 euler)
    {
        GameObject cam = Root("Main Camera", typeof(Camera));
        cam.tag = "MainCamera";
        cam.transform.position = position;
        cam.transform.eulerAngles = euler;
        return cam.GetComponent<Camera>();
    }

    static BoxCollider Plane(float topY)
    {
        GameObject plane = Root("plane");
        BoxCollider box = plane.AddComponent<BoxCollider>();
        box.size = new Vector3(20, 0.02f, 20);
        // The box is 0.02 thick, so placing its centre 0.01 below topY puts its top face at topY:
        // Plane(-1) is centred at -1.01 with its top at -1.
        plane.transform.position = new Vector3(0, topY - 0.01f, 0);
        return box;
    }

    // ---- the four physics scenes ----
    static void Bear()
    {
        // The camera looks straight down from 10 units above the origin.
        MainCamera(new Vector3(0, 10, 0), new Vector3(90, 0, 0));
        BoxCollider plane = Plane(-0.1f);
        GameObject bear = Root("bear", typeof(Rigidbody));
        CapsuleCollider capsule = bear.AddComponent<CapsuleCollider>();
        capsule.radius = 0.5f;
        capsule.height = 1.5f;
        BearControl control = bear.AddComponent<BearControl>();
        control.bearCollider = capsule;
        control.planeCollider = plane;
        // The one plane serves as both the plane and the terrain collider.
        control.terrianCollider = plane;
    }

    static void Rope()
    {
        MainCamera(new Vector3(0, 10, 0), new Vector3(90, 0, 0));
        // below the origin: RopeController takes a zero plane hit for "no previous sample"
        BoxCollider plane = Plane(-1);
        GameObject ropeEnd = Root("ropeEnd");
        ropeEnd.transform.position = new Vector3(0, 2, 0);
        SphereCollider sphere = ropeEnd.AddComponent<SphereCollider>();
        sphere.radius = 0.3f;
        RopeController rope = ropeEnd.AddComponent<RopeController>();
        rope.ropeCollider = sphere;
        rope.planeCollider = plane;
        GameObject bear = Root("bear");
        Attach attach = bear.AddComponent<Attach>();
        attach.ropeEnd = ropeEnd.transform;
        attach.bear = bear.transform;
        attach.offset = new Vector3(0, -1.5f, 0);
        // The bear starts at the rope end plus the offset: (0, 2, 0) + (0, -1.5, 0) = (0, 0.5, 0).
        bear.transform.position = ropeEnd.transform.position + attach.offset;
    }

    static void Body()
    {
        MainCamera(new Vector3(0, 2, -6), new Vector3(10, 0, 0));
        GameObject wind = Root("wind");
        wind.transform.position = new Vector3(0, 1, -2);
        GameObject body = Root("body", typeof(Rigidbody));
        Animator animator = body.AddComponent<Animator>();
        animator.AddState("Action1", "spActions", "Action", 1);
        animator.AddState("Action2", "spActions", "Action", 2);
        // windObj is the wind root at (0, 1, -2).
        body.AddComponent<BodyController>().windObj = wind.transform;
    }

    static void Hair()
    {
        Root("hair", typeof(DynamicalSetup));
        GameObject hairRoot = Root("hairRoot");
        hairRoot.tag = "HairTest";
        // Only the left plait gets an end child, and the hair root, sphere and wind are told apart
        // by their tags.
        Child(hairRoot, "hairPlait_L/hairPlait_L_end");
        Child(hairRoot, "hairPlait_R");
        Root("sphere").tag = "Sphere";
        Root("wind").tag = "Wind";
    }
}
