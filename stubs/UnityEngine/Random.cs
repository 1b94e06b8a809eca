// Stand-in for the Unity engine (UnityEngine): Random, the engine's shared random generator.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random _random = new System.Random();

        /// <summary>Setting it restarts the sequence (the same seed gives the same numbers).</summary>
        public static int seed
        {
            set { _random = new System.Random(value); }
        }

        /// <summary>0..1</summary>
        public static float value { get { return (float)_random.NextDouble(); } }

        public static float Range(float min, float max) { return min + (max - min) * value; }

        /// <summary>max is excluded.</summary>
        public static int Range(int min, int max) { return max <= min ? min : _random.Next(min, max); }
    }
}
