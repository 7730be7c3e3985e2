// Stand-in for Unity's UnityEngine.Random: a pseudo-random generator with Unity's ranges.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        public static float value => (float)rng.NextDouble();

        // Unity: float max inclusive, int max exclusive (returns min when max <= min).
        public static float Range(float min, float max) => min + (max - min) * value;
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);

        public static Vector2 insideUnitCircle
        {
            get
            {
                float ang = value * 2f * Mathf.PI, r = Mathf.Sqrt(value);
                return new Vector2(Mathf.Cos(ang) * r, Mathf.Sin(ang) * r);
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f), ang = value * 2f * Mathf.PI, s = Mathf.Sqrt(1f - z * z);
                return new Vector3(s * Mathf.Cos(ang), s * Mathf.Sin(ang), z);
            }
        }

        public static Vector3 insideUnitSphere => onUnitSphere * Mathf.Pow(value, 1f / 3f);
    }
}
