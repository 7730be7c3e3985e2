// Stand-in for Unity's audio (AudioClip, AudioSource, AudioListener): sources play, loop, pause and stop on the
// engine's unscaled clock, and a clip ends after its length; no sound is made.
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
        bool playing, paused;
        float position, since, oneShotEnd = -1;

        float Elapsed => position + (paused ? 0 : (Time.unscaledTime - since) * Mathf.Abs(pitch));

        // The playback position in seconds (wrapping when looping).
        public float time
        {
            get
            {
                if (!playing || !clip) return 0;
                float t = Elapsed;
                return loop && clip.length > 0 ? t % clip.length : t < clip.length ? t : 0;
            }
            set { position = value; since = Time.unscaledTime; }
        }

        public bool isPlaying => isActiveAndEnabled && ((playing && !paused && clip && (loop || Elapsed < clip.length)) || Time.unscaledTime < oneShotEnd);

        public void Play()
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            playing = clip;
            paused = false;
            position = 0;
            since = Time.unscaledTime;
        }

        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip && isActiveAndEnabled) oneShotEnd = Mathf.Max(oneShotEnd, Time.unscaledTime + clip.length / Mathf.Abs(pitch));
        }

        public void Pause()
        {
            if (!playing || paused) return;
            position = Elapsed;
            paused = true;
        }

        public void Stop()
        {
            playing = paused = false;
            position = 0;
            oneShotEnd = -1;
        }

        internal override void EngineEnable() { if (playOnAwake && clip) Play(); }
        internal override void EngineDisable() => Stop();
    }
}
