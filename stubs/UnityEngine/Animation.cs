// Stand-in of the Unity engine (UnityEngine): Animator (parameters, host-defined states), legacy Animation with clips and states.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public struct AnimatorStateInfo
{
    readonly string stateTag;
    internal AnimatorStateInfo(string tag) { stateTag = tag; }
    public bool IsTag(string tag) => tag == (stateTag ?? "");
}

public class Animator : Behaviour
{
    readonly Dictionary<string, bool> bools = new();
    readonly Dictionary<string, int> ints = new();
    readonly Dictionary<string, float> floats = new();
    readonly List<(string tag, string param, int value)> states = new();
    AnimatorStateInfo current = new AnimatorStateInfo("");
    /// <summary>
    /// A name the controller lacks is simply stored, whereas Unity warns that the parameter does
    /// not exist.
    /// </summary>
    public void SetBool(string name, bool value) => bools[name] = value;
    public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
    public void SetInteger(string name, int value) => ints[name] = value;
    public int GetInteger(string name) => ints.TryGetValue(name, out var v) ? v : 0;
    public void SetFloat(string name, float value) => floats[name] = value;
    public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0f;
    /// <summary>
    /// layerIndex is ignored, so every layer gives the one state chosen by Evaluate; Unity reports
    /// that layer's own state.
    /// </summary>
    public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => current;
    // Host: after each frame's LateUpdate the current state is the first added state whose int parameter has its value.
    // The scripts test only a state's tag; its name just labels it for the host.
    public void AddState(string name, string tag, string intParameter, int value) => states.Add((tag, intParameter, value));
    internal void Evaluate()
    {
        foreach (var s in states)
            if (GetInteger(s.param) == s.value) { current = new AnimatorStateInfo(s.tag); return; }
        current = new AnimatorStateInfo("");
    }
}

public enum WrapMode { Once = 1, Loop = 2 }

public class AnimationClip : Object
{
    public float length { get; set; } = 1f;
    public WrapMode wrapMode { get; set; }
}

public class AnimationState
{
    public string name { get; set; }
    public AnimationClip clip { get; internal set; }
    public float speed { get; set; } = 1f;
    public float time { get; set; }
    public bool enabled { get; set; }
    public WrapMode wrapMode { get; set; }
    public float length => clip is null ? 0f : clip.length;
    internal AnimationState Copy() => (AnimationState)MemberwiseClone();
}

public class Animation : Behaviour, IEnumerable
{
    readonly List<AnimationState> states = new();
    public AnimationState this[string name] => states.Find(s => s.name == name);
    public IEnumerator GetEnumerator() => states.ToArray().GetEnumerator();
    public void AddClip(AnimationClip clip, string newName)
    {
        states.RemoveAll(s => s.name == newName);
        states.Add(new AnimationState { name = newName, clip = clip, wrapMode = clip.wrapMode });
    }
    public bool IsPlaying(string name) => this[name]?.enabled == true;
    public bool Play(string animation)
    {
        var s = this[animation];
        if (s is null) { Debug.LogError($"The animation state {animation} could not be played because it couldn't be found!"); return false; }
        // Rewinds the chosen state to 0 even while it plays, whereas Unity leaves an already
        // playing animation at its time.
        foreach (var o in states) { o.enabled = false; o.time = 0; }
        s.enabled = true;
        return true;
    }
    public void Stop() { foreach (var s in states) { s.enabled = false; s.time = 0; } }
    // A state that does not loop stops at its clip's end.
    internal void Advance(float dt)
    {
        foreach (var s in states)
        {
            if (!s.enabled) continue;
            s.time += s.speed * dt;
            if (s.time > s.length && s.wrapMode != WrapMode.Loop) { s.enabled = false; s.time = 0; }
        }
    }
}
