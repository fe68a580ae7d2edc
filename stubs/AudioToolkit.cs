// Stand-in for the audio toolkit's AudioController. It plays no sound: it keeps the set of clips
// playing, the volume and whether audio is disabled. The scene keeps one on an object named and
// tagged "AudioController", which lives on across scene loads.
using System.Collections.Generic;
using UnityEngine;

public class AudioController : MonoBehaviour
{
    static AudioController instance;
    public readonly SortedSet<string> Playing = new SortedSet<string>();
    public float Volume = 100f;
    /// <summary>While set, Play plays nothing.</summary>
    public bool DisableAudio;
    /// <summary>The clip of the level's music playlist.</summary>
    public string MusicPlaylist = "Music";

    void Awake() => instance = this;

    public static void Play(string name, Transform parent = null)
    {
        if (!instance.DisableAudio) instance.Playing.Add(name);
    }
    public static void Stop(string name, float fadeOut) => instance.Playing.Remove(name);
    public static void StopAll(float fadeOut = 0) => instance.Playing.Clear();
    public static bool IsPlaying(string name) => instance.Playing.Contains(name);
    public static void PlayMusicPlaylist() => Play(instance.MusicPlaylist);
}
