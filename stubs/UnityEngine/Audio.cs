// Stand-in for Unity's audio (AudioClip, AudioSource, AudioListener): sources play, loop and stop on the engine's
// unscaled clock, and a clip ends after its length; no sound is made.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;
        public bool mute;
        public float spatialBlend;
        public bool playOnAwake = true;
        bool playing;
        float since, oneShotEnd = -1;

        // Playing until the clip's end (scaled by pitch) unless looping; a one-shot plays to its own end.
        public bool isPlaying => isActiveAndEnabled && ((playing && clip && (loop || (Time.unscaledTime - since) * Mathf.Abs(pitch) < clip.length)) || Time.unscaledTime < oneShotEnd);

        public void Play()
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            playing = clip;
            since = Time.unscaledTime;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip && isActiveAndEnabled) oneShotEnd = Mathf.Max(oneShotEnd, Time.unscaledTime + clip.length / Mathf.Abs(pitch));
        }

        public void Stop()
        {
            playing = false;
            oneShotEnd = -1;
        }

        internal override void EngineEnable() { if (playOnAwake && clip) Play(); }
        internal override void EngineDisable() => Stop();
    }
}
