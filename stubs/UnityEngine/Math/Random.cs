// Stand-in for Unity's Random: real maths (one shared generator, reseeded by seed / InitState).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();
        static int mSeed;

        public static int seed { get => mSeed; set => InitState(value); }
        /// <summary>
        /// Seeds System.Random, so a given seed yields other numbers than in Unity.
        /// </summary>
        public static void InitState(int s) { mSeed = s; rng = new System.Random(s); }

        // [0, 1], both ends included.
        public static float value => rng.Next(0x1000001) / (float)0x1000000;
        public static float Range(float min, float max) => min + (max - min) * value;
        // min included, max excluded (min when they are equal).
        public static int Range(int min, int max) => min < max ? (int)(min + rng.NextInt64((long)max - min)) : min > max ? (int)(min - rng.NextInt64((long)min - max)) : min;
        public static Vector2 insideUnitCircle
        {
            get { double t = rng.NextDouble() * 2 * System.Math.PI, r = System.Math.Sqrt(rng.NextDouble()); return new Vector2((float)(r * System.Math.Cos(t)), (float)(r * System.Math.Sin(t))); }
        }
    }
}
