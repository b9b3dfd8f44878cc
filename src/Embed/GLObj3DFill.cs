/*
 * A filled mesh made of points_mm and index triples in ts, hit-tested by a ray from the camera
 * position through a hit point. The ray test walks the triangles in index order and reports the
 * distance to the first one the ray passes through, which is not necessarily the nearest.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Embed
{
    public class GLObj3DFill : GLObj3DBase
    {
        public List<Vector3> points_mm { get; protected set; }
        public List<int> ts { get; protected set; }
        public GLObj3DFill()
        {

        }
        public GLObj3DFill(List<Vector3> points_mm, List<int> ts)
        {
            this.points_mm = points_mm;
            this.ts = ts;
        }
        public override bool CheckRay(Vector3 cam_pos_mm, Vector3 hit_pos_mm, ref float distance)
        {
            var forward = hit_pos_mm - cam_pos_mm;
            return CheckRayT(points_mm, ts, cam_pos_mm, forward, ref distance);
        }
        /// <summary>
        /// For a point on the triangle's plane, the angles between the directions to the three
        /// corners add up to 360 only when the point lies inside. Any sum within 5 of 360 counts as
        /// inside.
        /// </summary>
        private static bool CheckRayT(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 inter)
        {
            Vector3 v1 = p1 - inter;
            Vector3 v2 = p2 - inter;
            Vector3 v3 = p3 - inter;
            float m1 = GeometryHelper.Angle(v1.normalized, v2.normalized);
            float m2 = GeometryHelper.Angle(v2.normalized, v3.normalized);
            float m3 = GeometryHelper.Angle(v3.normalized, v1.normalized);
            if (Mathf.Abs(m1 + m2 + m3 - 360) < 5) return true;
            return false;
        }
        private static bool CheckRayT(List<Vector3> points_mm, List<int> ts, Vector3 start, Vector3 forward, ref float distance)
        {
            // ts is read in triples, and fewer than three points means nothing can be hit.
            if (ts == null || points_mm == null || points_mm.Count <= 2)
            {
                return false;
            }
            bool b = false;
            for (int i = 0; i < ts.Count; i += 3)
            {
                var p1 = points_mm[ts[i]];
                var p2 = points_mm[ts[i + 1]];
                var p3 = points_mm[ts[i + 2]];
                var normal = GeometryHelper.GetNormal(p1, p2, p3);
                if (normal == Vector3.zero)
                {
                    continue;
                }
                Vector3 intersectPoint = Vector3.zero;
                if (!GeometryHelper.CalPlaneLineIntersectPoint(normal, p1, forward, start, ref intersectPoint))
                {
                    continue;
                }
                // Rejects intersections that lie off the ray's direction by more than 5, such as
                // points behind the camera.
                if (GeometryHelper.Angle((intersectPoint - start).normalized, forward) > 5)
                {
                    continue;
                }
                if (!CheckRayT(p1, p2, p3, intersectPoint))
                {
                    continue;
                }
                distance = Vector3.Distance(start, intersectPoint);
                b = true;
                break;
            }
            return b;
        }
    }
}
