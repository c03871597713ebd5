// Stand-in for Unity's Random: a pseudo-random source with Unity's range rules.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        // In [0, 1], both ends included.
        public static float value { get { return (float)(rng.Next(0, 0x1000001) / (double)0x1000000); } }

        // Integer range: max excluded; returns min when max <= min.
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }

        // Float range: both ends included.
        public static float Range(float min, float max) { return min + (max - min) * value; }
    }
}
