// Stand-in for UnityEngine's Random (Unity engine, not rebuilt).
namespace UnityEngine
{
    public static class Random
    {
        static readonly object gate = new object();
        static System.Random rng = new System.Random();

        public static void InitState(int seed) { lock (gate) rng = new System.Random(seed); }

        // max is excluded; if min > max the result lies in (max, min], as in Unity.
        public static int Range(int min, int max)
        {
            lock (gate) return min <= max ? (min == max ? min : (int)rng.NextInt64(min, max)) : (int)(min - rng.NextInt64((long)min - max));
        }

        // Both ends included.
        public static float Range(float min, float max)
        {
            float t;
            lock (gate) t = rng.Next(0x1000001) / (float)0x1000000;
            return min + (max - min) * t;
        }
    }
}
