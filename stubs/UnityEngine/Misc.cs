// Stand-in of the Unity engine (UnityEngine): PlayerPrefs (kept in a file), Resources, TextAsset, WWW, WWWForm, clipboard, Android bridge, attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;
namespace UnityEngine;

public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

// <persistentDataPath>/PlayerPrefs.txt, one key a line: i, f or s, then the JSON array [key, value].
// Every change rewrites the file. A Get of another type than was set gives the default, as in Unity.
public static class PlayerPrefs
{
    static readonly SortedDictionary<string, object> store = new(StringComparer.Ordinal);
    static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
    static PlayerPrefs() => Load();
    internal static void Load()
    {
        store.Clear();
        if (!File.Exists(FilePath)) return;
        foreach (var line in File.ReadAllLines(FilePath))
        {
            if (line.Length < 2) continue;
            var kv = JsonSerializer.Deserialize<string[]>(line.Substring(1));
            var ci = CultureInfo.InvariantCulture;
            store[kv[0]] = line[0] == 'i' ? int.Parse(kv[1], ci) : line[0] == 'f' ? float.Parse(kv[1], ci) : kv[1];
        }
    }
    public static void Save()
    {
        var sb = new StringBuilder();
        foreach (var kv in store)
            sb.Append(kv.Value is int ? 'i' : kv.Value is float ? 'f' : 's')
              .Append(JsonSerializer.Serialize(new[] { kv.Key, Convert.ToString(kv.Value, CultureInfo.InvariantCulture) })).Append('\n');
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, sb.ToString());
    }
    static void Set(string key, object v) { store[key] = v; Save(); }
    public static void SetInt(string key, int value) => Set(key, value);
    public static void SetFloat(string key, float value) => Set(key, value);
    public static void SetString(string key, string value) => Set(key, value ?? "");
    public static int GetInt(string key, int defaultValue = 0) => store.GetValueOrDefault(key) is int i ? i : defaultValue;
    public static float GetFloat(string key, float defaultValue = 0f) => store.GetValueOrDefault(key) is float f ? f : defaultValue;
    public static string GetString(string key, string defaultValue = "") => store.GetValueOrDefault(key) as string ?? defaultValue;
    public static bool HasKey(string key) => store.ContainsKey(key);
    public static void DeleteKey(string key) { if (store.Remove(key)) Save(); }
    public static void DeleteAll() { store.Clear(); Save(); }
}

public class TextAsset : Object
{
    public TextAsset(string text) { bytes = Encoding.UTF8.GetBytes(text ?? ""); }
    internal TextAsset(byte[] data, string name) { bytes = data; this.name = name; }
    public byte[] bytes { get; }
    public string text => Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
}

public static class Resources
{
    public static Object Load(string path) => Load(path, typeof(Object));
    public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
    // <AppContext.BaseDirectory>/Resources/<path>.txt (or .bytes) is a TextAsset, <path>.png a Texture2D; else null.
    public static Object Load(string path, Type systemTypeInstance)
    {
        string dir = Path.Combine(AppContext.BaseDirectory, "Resources"), name = Path.GetFileName(path);
        if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            foreach (var ext in new[] { ".txt", ".bytes" })
                if (Find(dir, path + ext) is string f) return new TextAsset(File.ReadAllBytes(f), name);
        if (!systemTypeInstance.IsAssignableFrom(typeof(Texture2D)) || Find(dir, path + ".png") is not string png) return null;
        var t = new Texture2D(2, 2) { name = name };
        t.LoadImage(File.ReadAllBytes(png));
        return t;
    }
    // The path as given, else matched without regard to case (Unity's Resources paths ignore case).
    static string Find(string cur, string rel)
    {
        if (File.Exists(Path.Combine(cur, rel))) return Path.Combine(cur, rel);
        foreach (var seg in rel.Split('/', StringSplitOptions.RemoveEmptyEntries))
        {
            if (!Directory.Exists(cur)) return null;
            cur = Array.Find(Directory.GetFileSystemEntries(cur), e => string.Equals(Path.GetFileName(e), seg, StringComparison.OrdinalIgnoreCase));
            if (cur is null) return null;
        }
        return File.Exists(cur) ? cur : null;
    }
}

// file:// reads the file at once (a relative path from AppContext.BaseDirectory); any other address fails with "no network".
public class WWW : CustomYieldInstruction, IDisposable
{
    public WWW(string url, WWWForm form = null)
    {
        this.url = url;
        if (url is null || !url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) { error = "no network"; return; }
        var path = Path.Combine(AppContext.BaseDirectory, Uri.UnescapeDataString(url.Substring(7)));
        try { bytes = File.ReadAllBytes(path); } catch (Exception) { error = "Couldn't open file " + path; }
    }
    public string url { get; }
    public string error { get; }
    public bool isDone => true;
    public byte[] bytes { get; } = Array.Empty<byte>();
    public string text => Encoding.UTF8.GetString(bytes);
    public Texture2D texture { get { var t = new Texture2D(8, 8); t.LoadImage(bytes); return t; } }
    public override bool keepWaiting => !isDone;
    public void Dispose() { }
}

public class WWWForm
{
    public readonly List<(string name, string value)> fields = new();
    public readonly List<(string name, byte[] contents, string fileName, string mimeType)> files = new();
    public void AddField(string fieldName, string value) => fields.Add((fieldName, value ?? ""));
    public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        => files.Add((fieldName, contents, fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
    // multipart/form-data with the boundary "UnityStandIn".
    public byte[] data
    {
        get
        {
            var ms = new MemoryStream();
            void W(string s) => ms.Write(Encoding.UTF8.GetBytes(s));
            foreach (var f in fields) W($"--UnityStandIn\r\nContent-Disposition: form-data; name=\"{f.name}\"\r\n\r\n{f.value}\r\n");
            foreach (var f in files)
            {
                W($"--UnityStandIn\r\nContent-Disposition: form-data; name=\"{f.name}\"; filename=\"{f.fileName}\"\r\nContent-Type: {f.mimeType}\r\n\r\n");
                ms.Write(f.contents ?? Array.Empty<byte>()); W("\r\n");
            }
            W("--UnityStandIn--\r\n");
            return ms.ToArray();
        }
    }
}

public static class GUIUtility { public static string systemCopyBuffer { get; set; } = ""; }

// Only reachable on Android, which never runs here: every call throws.
public class AndroidJavaObject : IDisposable
{
    public AndroidJavaObject(string className, params object[] args) { }
    static Exception No => new PlatformNotSupportedException("Android Java calls need Android");
    public T GetStatic<T>(string fieldName) => throw No;
    public void Call(string methodName, params object[] args) => throw No;
    public T Call<T>(string methodName, params object[] args) => throw No;
    public void CallStatic(string methodName, params object[] args) => throw No;
    public T CallStatic<T>(string methodName, params object[] args) => throw No;
    public void Dispose() { }
}
public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }

[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
[AttributeUsage(AttributeTargets.Field, Inherited = true)] public abstract class PropertyAttribute : Attribute { }
public sealed class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
public class TooltipAttribute : PropertyAttribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class RequireComponent : Attribute { public RequireComponent(Type requiredComponent, Type requiredComponent2 = null, Type requiredComponent3 = null) { } }
[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
