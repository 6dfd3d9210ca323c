// Stand-in of the Unity engine (UnityEngine): AudioClip (sample storage), AudioSource (play position, no output), Microphone (records silence).
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class AudioClip : Object
{
    internal float[] data = Array.Empty<float>();
    public int samples { get; private set; }
    public int channels { get; private set; }
    public int frequency { get; private set; }
    public float length => frequency > 0 ? (float)samples / frequency : 0f;
    internal override void Cloned() { data = (float[])data.Clone(); }
    /// <summary>
    /// stream is ignored: the samples are always stored, and they start at zero.
    /// </summary>
    public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        => new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
    // Reads/writes interleaved samples from offsetSamples on, wrapping past the end as Unity does.
    public bool GetData(float[] data, int offsetSamples)
    {
        if (this.data.Length == 0) return false;
        for (int i = 0; i < data.Length; i++) data[i] = this.data[(offsetSamples * channels + i) % this.data.Length];
        return true;
    }
    public bool SetData(float[] data, int offsetSamples)
    {
        if (this.data.Length == 0) return false;
        for (int i = 0; i < data.Length; i++) this.data[(offsetSamples * channels + i) % this.data.Length] = data[i];
        return true;
    }
}

public class AudioSource : Behaviour
{
    bool playing, paused; float pos;
    public AudioClip clip { get; set; }
    public float pitch { get; set; } = 1f;
    public bool isPlaying => playing && !paused;
    public float time { get => clip is null ? 0 : pos; set => pos = clip is null ? 0 : Mathf.Clamp(value, 0, clip.length); }
    // Plays from the current time (so after Pause or a seek it continues there); restarts when already playing.
    public void Play() { if (clip is null) return; if (isPlaying) pos = 0; playing = true; paused = false; }
    public void Stop() { playing = paused = false; pos = 0; }
    public void Pause() { if (playing) paused = true; }
    // Stops at the clip's end (no looping).
    internal void Advance(float dt)
    {
        if (!isPlaying || clip is null) return;
        pos += dt * pitch;
        if (pos >= clip.length) Stop();
    }
    // The clip's samples just before the play position.
    public void GetOutputData(float[] samples, int channel)
    {
        // Reads the clip's stored samples directly, ignoring pitch and mixing, whereas Unity gives
        // what the source actually outputs.
        Array.Clear(samples);
        if (!isPlaying || clip is null || clip.channels == 0) return;
        int cur = Math.Min((int)(pos * clip.frequency + 1e-3f), clip.samples), n = samples.Length, ch = Math.Clamp(channel, 0, clip.channels - 1);
        for (int i = 0; i < n; i++)
        {
            int s = cur - n + i;
            if (s >= 0 && s < clip.samples) samples[i] = clip.data[s * clip.channels + ch];
        }
    }
}

public static class Microphone
{
    internal static readonly Dictionary<string, (AudioClip clip, bool loop, double start)> recs = new();
    static string Key(string device) => device ?? "";
    public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
    {
        // Accepts any device name and leaves the clip silent, whereas Unity fills the clip from
        // the device as it records.
        var clip = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
        recs[Key(deviceName)] = (clip, loop, Time.t);
        return clip;
    }
    public static void End(string deviceName) => recs.Remove(Key(deviceName));
    public static bool IsRecording(string deviceName) => recs.ContainsKey(Key(deviceName));
    public static int GetPosition(string deviceName)
    {
        if (!recs.TryGetValue(Key(deviceName), out var r) || r.clip.samples == 0) return 0;
        long n = (long)((Time.t - r.start) * r.clip.frequency + 1e-6);
        return (int)(r.loop ? n % r.clip.samples : Math.Min(n, r.clip.samples));
    }
}
