// Stand-in for UnityEngine.Ray, Plane and GeometryUtility's plane test: rays and planes in 3D.
using System;

namespace UnityEngine
{
    public partial struct Ray
    {
        Vector3 m_Origin;
        Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }

        public Vector3 origin { get => m_Origin; set => m_Origin = value; }
        public Vector3 direction { get => m_Direction; set => m_Direction = value.normalized; }

        public Vector3 GetPoint(float distance) => m_Origin + m_Direction * distance;

        public override string ToString() => "Origin: " + m_Origin + ", Dir: " + m_Direction;
    }

    // The points p with Dot(normal, p) + distance == 0.
    public partial struct Plane
    {
        Vector3 m_Normal;
        float m_Distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            m_Normal = inNormal.normalized;
            m_Distance = -Vector3.Dot(m_Normal, inPoint);
        }
        public Plane(Vector3 inNormal, float d)
        {
            m_Normal = inNormal.normalized;
            m_Distance = d;
        }

        public Vector3 normal { get => m_Normal; set => m_Normal = value; }
        public float distance { get => m_Distance; set => m_Distance = value; }

        public float GetDistanceToPoint(Vector3 point) => Vector3.Dot(m_Normal, point) + m_Distance;

        public bool Raycast(Ray ray, out float enter)
        {
            float vdot = Vector3.Dot(ray.direction, m_Normal);
            float ndot = -Vector3.Dot(ray.origin, m_Normal) - m_Distance;
            // Unity's Plane.Raycast calls the ray parallel through Mathf.Approximately(vdot, 0f),
            // which cuts off at eight times Mathf.Epsilon. This stub cuts off at Mathf.Epsilon
            // itself, so a nearly parallel ray can hit here but miss in Unity.
            if (Math.Abs(vdot) < Mathf.Epsilon)
            {
                enter = 0f;
                return false;
            }
            enter = ndot / vdot;
            return enter > 0f;
        }
    }

    public static partial class GeometryUtility
    {
        // False when the box lies wholly behind (on the negative side of) one of the planes.
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            Vector3 c = bounds.center, e = bounds.extents;
            foreach (Plane p in planes)
            {
                Vector3 n = p.normal;
                float r = e.x * Math.Abs(n.x) + e.y * Math.Abs(n.y) + e.z * Math.Abs(n.z);
                if (p.GetDistanceToPoint(c) + r < 0f) return false;
            }
            return true;
        }
    }
}
