// Stand-in for the Unity engine's Random: the engine's documented random helpers over a seedable System.Random.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static readonly object s_Lock = new object();
        private static System.Random s_Random = new System.Random();

        /// <summary>
        /// A seed starts System.Random's sequence, so the values that follow differ from the ones
        /// Unity gives for the same seed.
        /// </summary>
        public static void InitState(int seed)
        {
            lock (s_Lock) s_Random = new System.Random(seed);
        }

        // A number in [0, 1], both ends included.
        public static float value
        {
            get
            {
                int n;
                lock (s_Lock) n = s_Random.Next();
                return (float)(n / (double)(int.MaxValue - 1));
            }
        }

        // A float in [minInclusive, maxInclusive]; the ends may be given in either order.
        public static float Range(float minInclusive, float maxInclusive)
        {
            float t = value;
            float r = minInclusive + (maxInclusive - minInclusive) * t;
            float lo = Math.Min(minInclusive, maxInclusive), hi = Math.Max(minInclusive, maxInclusive);
            return r < lo ? lo : (r > hi ? hi : r);
        }

        // An int in [minInclusive, maxExclusive); min when both are equal; (max, min] when given reversed.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            long span = Math.Abs((long)maxExclusive - minInclusive);
            long r;
            lock (s_Lock) r = s_Random.NextInt64(span);
            return minInclusive < maxExclusive ? (int)(minInclusive + r) : (int)(minInclusive - r);
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = Range(0f, Mathf.PI * 2f);
                float radius = Mathf.Sqrt(value);
                return new Vector2(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius);
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f);
                float angle = Range(0f, Mathf.PI * 2f);
                float r = Mathf.Sqrt(Mathf.Max(0f, 1f - z * z));
                return new Vector3(Mathf.Cos(angle) * r, Mathf.Sin(angle) * r, z);
            }
        }

        public static Vector3 insideUnitSphere
        {
            get { return onUnitSphere * (float)Math.Cbrt(value); }
        }

        // A uniformly distributed rotation.
        public static Quaternion rotation
        {
            get
            {
                double u1 = value, u2 = value * Math.PI * 2.0, u3 = value * Math.PI * 2.0;
                double a = Math.Sqrt(1.0 - u1), b = Math.Sqrt(u1);
                return new Quaternion((float)(a * Math.Sin(u2)), (float)(a * Math.Cos(u2)),
                    (float)(b * Math.Sin(u3)), (float)(b * Math.Cos(u3)));
            }
        }

        public static Quaternion rotationUniform { get { return rotation; } }
    }
}
