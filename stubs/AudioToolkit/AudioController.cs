// Stand-in for the audio toolkit's AudioController/AudioCategory/AudioObject: a plain device with blank clips.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AudioCategory
{
    public readonly string Name;
    public float Volume = 1f;

    internal AudioCategory(string name) { Name = name; }
}

// One playing sound or track, on its own GameObject; a sound lasts its delay plus the clip, music until stopped.
public class AudioObject : MonoBehaviour
{
    public string audioID;
    public AudioCategory category;
    internal bool isMusic, paused, stopped;
    internal float startedAt, pausedAt, pausedTotal, length;

    // Game seconds since Play, not counting paused time.
    float Played { get { return (paused ? pausedAt : Time.time) - startedAt - pausedTotal; } }

    internal bool Finished { get { return stopped || this == null || (!isMusic && Played >= length); } }

    internal void SetPaused(bool value)
    {
        if (paused == value) return;
        if (value) pausedAt = Time.time; else pausedTotal += Time.time - pausedAt;
        paused = value;
    }

    void Update() { if (Finished) AudioController.Remove(this); }
}

public static class AudioController
{
    // How long a Play'd (blank) clip lasts; host side: the id of the music playing now (null when none).
    private const float placeholderClipLength = 1f;
    public static string CurrentMusic { get { return music != null && !music.Finished ? music.audioID : null; } }

    /// <summary>
    /// Only Music and Sound exist here, and other names give null; the audio toolkit builds its
    /// categories from its own configuration.
    /// </summary>
    static readonly Dictionary<string, AudioCategory> categories = new Dictionary<string, AudioCategory>
    {
        { "Music", new AudioCategory("Music") }, { "Sound", new AudioCategory("Sound") }
    };
    static readonly List<AudioObject> objects = new List<AudioObject>();
    static AudioObject music;

    public static AudioCategory GetCategory(string name)
    {
        AudioCategory c;
        return categories.TryGetValue(name, out c) ? c : null;
    }

    public static AudioObject Play(string audioID, Transform parentObj, float volume, float delay = 0f, float startTime = 0f)
    {
        // Nothing is heard here and the volume is ignored. Every clip counts as one silent second,
        // less startTime, after the delay, so delay 0.5 with startTime 0.3 lasts 1.2 s. The
        // toolkit instead plays the configured clip.
        return Create(audioID, "Sound", parentObj, delay + Math.Max(placeholderClipLength - startTime, 0f));
    }

    public static AudioObject PlayMusic(string audioID, Transform parentObj, float volume = 1f, float delay = 0f, float startTime = 0f)
    {
        StopMusic();
        // Volume, delay and startTime are ignored, and the music never ends on its own.
        music = Create(audioID, "Music", parentObj, 0f);
        music.isMusic = true;
        return music;
    }

    public static int GetPlayingAudioObjectsCount(string audioID, bool includePausedAudio = false)
    {
        Prune();
        return objects.FindAll(o => o.audioID == audioID && (includePausedAudio || !o.paused)).Count;
    }

    public static bool Stop(string audioID) { return StopWhere(o => o.audioID == audioID) > 0; }
    public static void StopAll() { StopWhere(o => true); }
    public static void StopAllSound() { StopWhere(o => !o.isMusic); }
    public static void StopAllSound(string[] exceptIds) { StopWhere(o => !o.isMusic && Array.IndexOf(exceptIds, o.audioID) < 0); }
    public static void StopMusic() { StopWhere(o => o.isMusic); }

    // The fade lengths are not modelled.
    public static void PauseAll(float fadeOut = 0f) { SetPaused(o => true, true); }
    public static void UnpauseAll(float fadeIn = 0f) { SetPaused(o => true, false); }
    public static void PauseCategory(string categoryName, float fadeOut = 0f) { SetPaused(o => o.category.Name == categoryName, true); }
    public static void UnpauseCategory(string categoryName, float fadeIn = 0f) { SetPaused(o => o.category.Name == categoryName, false); }
    public static void PauseMusic(float fadeOut = 0f) { SetPaused(o => o.isMusic, true); }
    public static void UnpauseMusic(float fadeIn = 0f) { SetPaused(o => o.isMusic, false); }

    static AudioObject Create(string audioID, string category, Transform parentObj, float length)
    {
        var go = new GameObject("AudioObject:" + audioID);
        if (parentObj != null) go.transform.SetParent(parentObj);
        AudioObject o = go.AddComponent<AudioObject>();
        o.audioID = audioID;
        o.category = categories[category];
        o.length = length;
        o.startedAt = Time.time;
        objects.Add(o);
        return o;
    }

    static int StopWhere(Predicate<AudioObject> match)
    {
        Prune();
        List<AudioObject> found = objects.FindAll(match);
        foreach (AudioObject o in found) { o.stopped = true; Remove(o); }
        return found.Count;
    }

    static void SetPaused(Predicate<AudioObject> match, bool paused)
    {
        Prune();
        foreach (AudioObject o in objects.FindAll(match)) o.SetPaused(paused);
    }

    // Finished sounds (and objects destroyed with their parent) go, with their GameObjects.
    static void Prune() { foreach (AudioObject o in objects.FindAll(x => x.Finished)) Remove(o); }

    internal static void Remove(AudioObject o)
    {
        objects.Remove(o);
        if (ReferenceEquals(o, music)) music = null;
        if (o != null) UnityEngine.Object.Destroy(o.gameObject);
    }
}
