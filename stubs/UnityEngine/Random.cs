// Stand-in for the Unity engine's Random: a pseudo-random source.
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random rng = new System.Random();

        /// <summary>
        /// This never gives 1 here, while Unity's is inclusive.
        /// </summary>
        public static float value { get { return (float)rng.NextDouble(); } }
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
        public static int Range(int min, int max) { return max > min ? rng.Next(min, max) : max < min ? min - rng.Next(0, min - max) : min; }
    }
}
