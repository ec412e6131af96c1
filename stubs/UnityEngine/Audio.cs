// Stand-in for the Unity engine (UnityEngine audio module; UnityEngine.Audio): no sound is made. A source "plays"
// its clip for the clip's length (for ever when looping) on the host loop's unscaled clock.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class AudioBehaviour : Behaviour { }

    public sealed class AudioSource : AudioBehaviour
    {
        bool playing;
        float startedAt;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
        float Elapsed() => (Time.unscaledTime - startedAt) * MathF.Abs(pitch);
        public bool isPlaying => playing && (loop || clip == null || Elapsed() < clip.length);
        internal override void ActiveChanged(bool active)
        {
            if (active) { if (playOnAwake) Play(); }
            else Stop();
        }
        public void Play()
        {
            if (clip == null || !isActiveAndEnabled) return;
            playing = true; startedAt = Time.unscaledTime;
        }
        public void Stop() => playing = false;
    }

    public sealed class AudioListener : AudioBehaviour
    {
        public static float volume { get; set; } = 1f;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }
}
