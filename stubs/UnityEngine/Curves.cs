// Stand-in for Unity's UnityEngine.Gradient and AnimationCurve: keyed colour and value curves that evaluate for real.
namespace UnityEngine
{
    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    [System.Serializable]
    public class Gradient
    {
        // Unity's new Gradient: white, opaque.
        public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0), new GradientColorKey(Color.white, 1) };
        public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) };

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }

        public Color Evaluate(float time)
        {
            Color c = Color.white;
            if (colorKeys.Length > 0)
            {
                var (i, j, f) = Span(System.Array.ConvertAll(colorKeys, k => k.time), time);
                c = Color.Lerp(colorKeys[i].color, colorKeys[j].color, f);
            }
            if (alphaKeys.Length > 0)
            {
                var (i, j, f) = Span(System.Array.ConvertAll(alphaKeys, k => k.time), time);
                c.a = Mathf.Lerp(alphaKeys[i].alpha, alphaKeys[j].alpha, f);
            }
            else c.a = 1f;
            return c;
        }

        // The keys on either side of time (the end key, outside them) and how far time is between them.
        static (int, int, float) Span(float[] times, float time)
        {
            int n = times.Length, i = 0;
            while (i < n && times[i] < time) i++;
            if (i == 0) return (0, 0, 0f);
            if (i == n) return (n - 1, n - 1, 0f);
            return (i - 1, i, times[i] > times[i - 1] ? (time - times[i - 1]) / (times[i] - times[i - 1]) : 1f);
        }
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    [System.Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve() : this(new Keyframe[0]) { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        // Cubic Hermite between the neighbouring keys (their tangents flat, as Keyframe(time, value) makes them), clamped outside them (Unity's default wrap).
        public float Evaluate(float time)
        {
            int n = keys.Length;
            if (n == 0) return 0;
            if (time <= keys[0].time) return keys[0].value;
            if (time >= keys[n - 1].time) return keys[n - 1].value;
            int i = 1;
            while (keys[i].time < time) i++;
            Keyframe k0 = keys[i - 1], k1 = keys[i];
            float t = (time - k0.time) / (k1.time - k0.time);
            return k0.value + (k1.value - k0.value) * t * t * (3 - 2 * t);
        }
    }
}
