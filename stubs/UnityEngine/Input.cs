// Stand-in of the Unity engine (UnityEngine): Input (state set by the host, edges per frame) and KeyCode.
using System.Collections.Generic;

namespace UnityEngine;

public enum KeyCode
{
    None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
    Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
    A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
    LeftShift = 304, LeftControl = 306,
    Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
}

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
    public static bool anyKey => held.Count > 0;
    public static bool GetKey(KeyCode key) => held.Contains(key);
    public static bool GetKeyDown(KeyCode key) => now.Contains(key) && !before.Contains(key);
    public static bool GetKeyUp(KeyCode key) => !now.Contains(key) && before.Contains(key);
    public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
    public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
    public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
    static KeyCode Button(string name) => name switch
    {
        "Jump" => KeyCode.Space, "Fire1" => KeyCode.Mouse0, "Submit" => KeyCode.Return, "Cancel" => KeyCode.Escape, _ => KeyCode.None
    };
    public static bool GetButton(string buttonName) => GetKey(Button(buttonName));
    public static bool GetButtonDown(string buttonName) => GetKeyDown(Button(buttonName));
    public static bool GetButtonUp(string buttonName) => GetKeyUp(Button(buttonName));
    public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
    public static float GetAxisRaw(string axisName) => GetAxis(axisName);
}
