// Stand-in of the Unity engine (UnityEngine): PlayerPrefs (kept in a file), Resources, TextAsset, WWW, WWWForm, clipboard, Android bridge, the attributes HideInInspector and PropertyAttribute.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;
namespace UnityEngine;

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
}

public class TextAsset : Object
{
    readonly byte[] bytes;
    internal TextAsset(byte[] data, string name) { bytes = data; this.name = name; }
    public string text => Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
}

public static class Resources
{
    // <AppContext.BaseDirectory>/Resources/<path>.txt (or .bytes) is a TextAsset, <path>.png a Texture2D; else null.
    public static Object Load(string path)
    {
        string dir = Path.Combine(AppContext.BaseDirectory, "Resources"), name = Path.GetFileName(path);
        foreach (var ext in new[] { ".txt", ".bytes" })
            if (Find(dir, path + ext) is string f) return new TextAsset(File.ReadAllBytes(f), name);
        if (Find(dir, path + ".png") is not string png) return null;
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
public class WWW : CustomYieldInstruction
{
    readonly byte[] bytes = Array.Empty<byte>();
    public WWW(string url)
    {
        if (url is null || !url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) { error = "no network"; return; }
        var path = Path.Combine(AppContext.BaseDirectory, Uri.UnescapeDataString(url.Substring(7)));
        try { bytes = File.ReadAllBytes(path); } catch (Exception) { error = "Couldn't open file " + path; }
    }
    public string error { get; }
    public Texture2D texture { get { var t = new Texture2D(8, 8); t.LoadImage(bytes); return t; } }
    // Done at once.
    public override bool keepWaiting => false;
}

// Keeps the files, which the Facebook stand-in reads; text fields go nowhere (no network).
public class WWWForm
{
    public readonly List<(string name, byte[] contents, string fileName)> files = new();
    public void AddField(string fieldName, string value) { }
    public void AddBinaryData(string fieldName, byte[] contents, string fileName) => files.Add((fieldName, contents, fileName));
}

public static class GUIUtility { public static string systemCopyBuffer { get; set; } = ""; }

// Only reachable on Android, which never runs here: every call throws.
public class AndroidJavaObject : IDisposable
{
    internal AndroidJavaObject() { }
    static Exception No => new PlatformNotSupportedException("Android Java calls need Android");
    public T GetStatic<T>(string fieldName) => throw No;
    public T Call<T>(string methodName, params object[] args) => throw No;
    public void CallStatic(string methodName, params object[] args) => throw No;
    public T CallStatic<T>(string methodName, params object[] args) => throw No;
    public void Dispose() { }
}
public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) { } }

[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
[AttributeUsage(AttributeTargets.Field, Inherited = true)] public abstract class PropertyAttribute : Attribute { }
