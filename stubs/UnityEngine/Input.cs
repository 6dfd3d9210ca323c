// Stand-in of the Unity engine (UnityEngine): Input (state set by the host, edges per frame) and KeyCode.
using System.Collections.Generic;

namespace UnityEngine;

// Unity's values; mouse button n is Mouse0 + n.
public enum KeyCode { Space = 32, Alpha1 = 49, Alpha2 = 50, E = 101, Q = 113, Mouse0 = 323 }

public static class Input
{
    // Keys held now (mouse buttons are Mouse0..), as sampled at the start of this frame and of the previous one.
    static readonly HashSet<KeyCode> held = new();
    static HashSet<KeyCode> now = new(), before = new();
    static readonly Dictionary<string, float> axes = new();

    public static void SetMousePosition(Vector3 p) { mousePosition = p; }
    public static void SetMouseButton(int button, bool down) => SetKey(KeyCode.Mouse0 + button, down);
    public static void SetKey(KeyCode k, bool down) { if (down) held.Add(k); else held.Remove(k); }
    public static void SetAxis(string name, float v) { axes[name] = v; }
    public static void SetTouchCount(int n) { touchCount = n; }
    internal static void NextFrame() { before = now; now = new HashSet<KeyCode>(held); }
    internal static void Reset()
    {
        held.Clear(); now.Clear(); before.Clear(); axes.Clear();
        mousePosition = Vector3.zero; touchCount = 0;
    }

    public static Vector3 mousePosition { get; private set; }
    public static int touchCount { get; private set; }
    public static bool GetKey(KeyCode key) => held.Contains(key);
    public static bool GetKeyDown(KeyCode key) => now.Contains(key) && !before.Contains(key);
    public static bool GetKeyUp(KeyCode key) => !now.Contains(key) && before.Contains(key);
    public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
    public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
    // The only virtual button is "Jump", the Space key.
    public static bool GetButton(string buttonName) => buttonName == "Jump" && GetKey(KeyCode.Space);
    public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
}
