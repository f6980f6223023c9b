// Stand-in for UnityEngine.Random: a seeded System.Random behind Unity's static API.
namespace UnityEngine
{
    public static class Random
    {
        private static int s_Seed = System.Environment.TickCount;
        private static System.Random s_Rng = new System.Random(s_Seed);

        public static int seed
        {
            get { return s_Seed; }
            // The same seed gives a different sequence than Unity's generator.
            set { s_Seed = value; s_Rng = new System.Random(value); }
        }

        // [0, 1], both ends included, as in Unity.
        public static float value
        {
            get { return (float)(s_Rng.Next((1 << 24) + 1) / (double)(1 << 24)); }
        }

        // max excluded; when max < min the result lies in (max, min], as in Unity.
        public static int Range(int min, int max)
        {
            if (max > min) return min + s_Rng.Next(max - min);
            if (max < min) return min - s_Rng.Next(min - max);
            return min;
        }

        // both ends included
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }
    }
}
