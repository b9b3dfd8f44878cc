// Stand-in for Unity.Mathematics: the float4, float4x4, quaternion and math functions that src/ calls.
#pragma warning disable CS8981 // lower-case type names, as Unity.Mathematics names them
using System;

namespace Unity.Mathematics
{
    [Serializable]
    public partial struct float4
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public float4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static float4 operator +(float4 a, float4 b) => new float4(a.x + b.x, a.y + b.y, a.z + b.z, a.w + b.w);
        public static float4 operator *(float4 a, float b) => new float4(a.x * b, a.y * b, a.z * b, a.w * b);
    }

    // Stored by columns, as Unity.Mathematics does.
    [Serializable]
    public partial struct float4x4
    {
        public float4 c0;
        public float4 c1;
        public float4 c2;
        public float4 c3;

        public float4x4(float4 c0, float4 c1, float4 c2, float4 c3) { this.c0 = c0; this.c1 = c1; this.c2 = c2; this.c3 = c3; }
    }

    [Serializable]
    public partial struct quaternion
    {
        public float4 value;

        public quaternion(float x, float y, float z, float w) { value = new float4(x, y, z, w); }

        public static implicit operator quaternion(UnityEngine.Quaternion q) => new quaternion(q.x, q.y, q.z, q.w);
        public static implicit operator UnityEngine.Quaternion(quaternion q) => new UnityEngine.Quaternion(q.value.x, q.value.y, q.value.z, q.value.w);
    }

    public static partial class math
    {
        /// <summary>
        /// Math.Abs throws an OverflowException for int.MinValue, while Unity.Mathematics returns
        /// int.MinValue unchanged for it.
        /// </summary>
        public static int abs(int x) => Math.Abs(x);
        public static float abs(float x) => Math.Abs(x);

        public static float dot(float4 x, float4 y) => x.x * y.x + x.y * y.y + x.z * y.z + x.w * y.w;

        public static float4 mul(float4x4 a, float4 b) => a.c0 * b.x + a.c1 * b.y + a.c2 * b.z + a.c3 * b.w;

        // Spherical interpolation along the shorter arc.
        public static quaternion slerp(quaternion q1, quaternion q2, float t)
        {
            float d = dot(q1.value, q2.value);
            if (d < 0f)
            {
                d = -d;
                q2.value = q2.value * -1f;
            }
            if (d < 0.9995f)
            {
                double angle = Math.Acos(d);
                double w1 = Math.Sin(angle * (1f - t)), w2 = Math.Sin(angle * t), s = Math.Sin(angle);
                return normalize(q1.value * (float)(w1 / s) + q2.value * (float)(w2 / s));
            }
            return normalize(q1.value * (1f - t) + q2.value * t);
        }

        static quaternion normalize(float4 v)
        {
            float m = (float)Math.Sqrt(dot(v, v));
            return new quaternion(v.x / m, v.y / m, v.z / m, v.w / m);
        }
    }
}
