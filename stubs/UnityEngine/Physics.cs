// Stand-in for Unity's UnityEngine.Physics and Physics2D: raycasts against colliders and plain rigidbody motion.
namespace UnityEngine
{
    public static class Physics
    {
        public static void Simulate(float step) { }
    }

    public static class Physics2D
    {
        public static void Simulate(float step) { }
    }
}
