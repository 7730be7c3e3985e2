// Stand-in for Unity's UnityEngine.ParticleSystem: play state and the main module's settings (written through); no particles are drawn.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }

        // A handle on the system's settings, as Unity's struct modules are.
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public MinMaxGradient startColor { get => ps.startColor; set => ps.startColor = value; }
            public float startSizeMultiplier { get => ps.startSizeMultiplier; set => ps.startSizeMultiplier = value; }
        }

        MinMaxGradient startColor = new MinMaxGradient(Color.white);
        float startSizeMultiplier = 1f;

        public MainModule main => new MainModule(this);
        public bool isPlaying { get; private set; }

        public void Play(bool withChildren = true) { foreach (ParticleSystem p in Systems(withChildren)) p.isPlaying = true; }
        public void Stop(bool withChildren = true) { foreach (ParticleSystem p in Systems(withChildren)) p.isPlaying = false; }
        public void Clear(bool withChildren = true) { } // no particles exist to remove

        ParticleSystem[] Systems(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
    }
}
