// Stand-in for Unity's UnityEngine.Video: a VideoPlayer that plays and stops its clip or URL; nothing is shown.
namespace UnityEngine.Video
{
    public enum VideoSource { VideoClip = 0, Url = 1 }

    public class VideoClip : Object { }

    public class VideoPlayer : Behaviour
    {
        public bool playOnAwake = true;
        public VideoSource source;
        public VideoClip clip;
        public string url;
        bool playing;

        public bool isPlaying => playing && isActiveAndEnabled;

        public void Play() => playing = source == VideoSource.Url ? !string.IsNullOrEmpty(url) : clip;
        public void Stop() => playing = false;

        internal override void EngineEnable() { if (playOnAwake) Play(); }
        internal override void EngineDisable() => playing = false;
    }
}
