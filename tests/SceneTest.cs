using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one global player loop: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test builds its scene through the example's builders, with its own data folder.</summary>
public abstract class SceneTest : IDisposable
{
    protected readonly string Dir = Path.Combine(Path.GetTempPath(), "scene-test-" + Guid.NewGuid().ToString("N"));

    protected void Load(string scene) => Scenes.Start(scene, Dir);
    protected static void Frames(int n = 1) => Scenes.Frames(n);
    protected static void Send(string path, string method, params string[] args) => Scenes.Send(path, method, args);
    protected static GameObject Find(string path) => Scenes.Find(path);
    protected static T Get<T>(string path) where T : Component => Scenes.Find(path).GetComponent<T>();

    public void Dispose()
    {
        EngineHost.Reset();
        Facebook.Unity.FB.Reset();
        try { Directory.Delete(Dir, true); } catch (IOException) { }
    }
}
