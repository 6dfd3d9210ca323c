// The host's part: builds a scene, runs frames and turns typed commands into the input that Unity
// and NGUI would deliver. Usage: dotnet run --project example -- SCENE [DATA_DIR]
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

static class Program
{
    /// <summary>
    /// Exits with 2 when the scene name is missing or not in Scenes.Names. Otherwise it builds the
    /// scene and runs commands until input ends, then returns 0.
    /// </summary>
    static int Main(string[] args)
    {
        if (args.Length < 1 || !Scenes.Names.Contains(args[0]))
        {
            Console.Error.WriteLine("usage: example SCENE [DATA_DIR]   SCENE: " + string.Join(", ", Scenes.Names));
            return 2;
        }
        // The data directory defaults to ./data.
        Scenes.Start(args[0], args.Length > 1 ? args[1] : "./data");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped, so Run always gets at least one
            // word.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            // A failing command prints its message and the loop goes on; the inner exception is
            // shown when there is one, as with the one Invoke wraps in Send.
            try { Run(line); }
            catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
        }
        return 0;
    }

    static void Run(string line)
    {
        // Words are split on runs of spaces; a missing argument throws IndexOutOfRangeException,
        // which Main reports.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Rejoins the words from index i with single spaces, so "type x a  b" enters "a b".
        string rest(int i) => string.Join(" ", w.Skip(i));
        switch (w[0])
        {
            // frame with no count advances one frame.
            case "frame": Scenes.Frames(w.Length > 1 ? int.Parse(w[1]) : 1); break;
            case "mouse": Input.SetMousePosition(new Vector3(F(w[1]), F(w[2]), 0)); break;
            // Only mouse button 0 is driven.
            case "press": Input.SetMouseButton(0, true); break;
            case "release": Input.SetMouseButton(0, false); break;
            // The key name must be a KeyCode member, such as Space.
            case "key": Input.SetKey(Enum.Parse<KeyCode>(w[1]), true); break;
            case "keyup": Input.SetKey(Enum.Parse<KeyCode>(w[1]), false); break;
            case "axis": Input.SetAxis(w[1], F(w[2])); break;
            case "touch": Input.SetTouchCount(int.Parse(w[1])); break;
            case "send": Scenes.Send(w[1], w[2], w.Skip(3).ToArray()); break;
            case "type": Scenes.Find(w[1]).GetComponent<UIInput>().value = rest(2); break;
            case "slide": Scenes.Find(w[1]).GetComponent<UISlider>().value = F(w[2]); break;
            case "tree":
                // With no path, every root held by EngineHost is printed.
                foreach (GameObject root in w.Length > 1 ? new[] { Scenes.Find(w[1]) } : EngineHost.Roots.ToArray())
                    Tree(root.transform, 0);
                break;
            case "show": Show(Scenes.Find(w[1])); break;
            default: Console.WriteLine("unknown command: " + w[0]); break;
        }
    }

    /// <summary>
    /// Parsed with invariant culture, so 0.5 reads with a dot in any locale.
    /// </summary>
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void Tree(Transform t, int depth)
    {
        // An inactive object is left out together with everything under it.
        if (!t.gameObject.activeSelf) return;
        // A label's text is shown in quotes, otherwise an input's value in brackets; the label
        // wins when an object has both.
        string text = t.GetComponent<UILabel>() != null ? " \"" + t.GetComponent<UILabel>().text + "\""
            : t.GetComponent<UIInput>() != null ? " [" + t.GetComponent<UIInput>().value + "]" : "";
        Console.WriteLine(new string(' ', depth * 2) + t.name + text);
        foreach (Transform c in t) Tree(c, depth + 1);
    }

    static void Show(GameObject go)
    {
        Transform t = go.transform;
        Console.WriteLine(t.name + " position " + t.position + " euler " + t.eulerAngles + (go.activeSelf ? "" : " (inactive)"));
        foreach (Component c in go.GetComponents<Component>())
        {
            if (c is Transform) continue;
            // Public instance fields of primitive, enum, string, Vector3 or Color type.
            var fields = c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
                .Where(f => f.FieldType.IsPrimitive || f.FieldType.IsEnum || f.FieldType == typeof(string) || f.FieldType == typeof(Vector3) || f.FieldType == typeof(Color))
                .Select(f => f.Name + "=" + f.GetValue(c));
            // Properties are kept only if declared in the component's own assembly, so a script's
            // properties inherited from engine types are left out; indexers and unreadable ones
            // are skipped.
            var props = c.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.DeclaringType.Assembly == c.GetType().Assembly && p.GetIndexParameters().Length == 0 && p.CanRead
                    && (p.PropertyType.IsPrimitive || p.PropertyType == typeof(string)))
                .Select(p => p.Name + "=" + p.GetValue(c));
            Console.WriteLine("  " + c.GetType().Name + " " + string.Join(" ", fields.Concat(props)));
            if (c is Renderer r)
            {
                // the face's textures and its blend shapes that are not at 0
                Console.WriteLine("    textures " + string.Join(" ", r.material.GetTexturePropertyNames().Select(n => n + "=" + r.material.GetTexture(n)?.name)));
                if (r is SkinnedMeshRenderer s)
                    Console.WriteLine("    blend shapes " + string.Join(" ", Enumerable.Range(0, 40).Where(i => s.GetBlendShapeWeight(i) != 0).Select(i => i + "=" + s.GetBlendShapeWeight(i))));
            }
        }
    }
}
