/*
 * Hit-tests 3D triangle meshes with a ray from the camera through the mouse point. The public
 * CheckRay builds the ray in mm and hands it to the virtual CheckRay, which both subclasses route
 * to the shared static CheckRayT; the base version never hits. CheckRayT intersects the ray with
 * the mesh's plane and accepts the point if it lies in any triangle, returning the distance
 * through the ref parameter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace DrawObjs
{
    public class PerspectiveObjBase
    {
        public List<Vector3> points_mm { get; protected set; }//triangle points in mm
        public List<int> ts { get; protected set; }	  //triangle points index lines
        public bool CheckRay(Vector3 w_mouse_mm, CameraBase camera, ref float dis)
        {
            if (camera == null)
            {
                return false;
            }
            // The camera position is scaled by 1000 to match the mm coordinates of w_mouse_mm and
            // points_mm.
            Vector3 start_mm = camera.transform.position * 1000;
            Vector3 end = w_mouse_mm - start_mm;
            // dis is written only on a hit; otherwise the caller's value is left as it was.
            if (CheckRay(start_mm, end.normalized, ref dis))
            {
                return true;
            }
            return false;
        }
        protected virtual bool CheckRay(Vector3 start, Vector3 forward, ref float distance)//start and forward in mm
        {
            return false;
        }
        /// <summary>
        /// Treats the whole mesh as one plane: the normal comes from all points, and the plane
        /// passes through points_mm[0]. ts is read in groups of three, so its length must be a
        /// multiple of 3.
        /// </summary>
        protected static bool CheckRayT(List<Vector3> points_mm, List<int> ts, Vector3 start, Vector3 forward, ref float distance)//start and forward in mm
        {
            if (points_mm.Count <= 2)
            {
                return false;
            }
            Vector3 normal = GeometryHelper.GetNormal(points_mm);
            if (normal == Vector3.zero)
            {
                return false;
            }
            Vector3 inter = Vector3.zero;
            if (!GeometryHelper.CalPlaneLineIntersectPoint(normal, points_mm[0], forward, start, ref inter))
            {
                return false;
            }

            Vector3 dir = inter - start;
            // An intersection behind the camera lies about 180 degrees from forward, so the
            // 5-degree limit rejects it.
            if (GeometryHelper.Angle(dir.normalized, forward) > 5)
            {
                return false;
            }
            bool check_ray = false;
            for (int i = 0; i < ts.Count; i = i + 3)
            {
                Vector3 p1 = points_mm[ts[i]];
                Vector3 p2 = points_mm[ts[i + 1]];
                Vector3 p3 = points_mm[ts[i + 2]];
                if (CheckRayT(p1, p2, p3, inter))
                {
                    check_ray = true;
                    break;
                }
            }
            if (check_ray)
            {
                // This is the distance in mm from the ray start to the plane point, the same
                // whichever triangle matched.
                distance = Vector3.Distance(start, inter);
            }
            return check_ray;
        }
        /// <summary>
        /// Inside test by angle sum. Seen from a point inside the triangle, the angles to the three
        /// vertices add up to 360 degrees, for example 120 each at the centroid of an equilateral
        /// triangle. Outside the triangle the sum falls below 360, and the 1-degree slack absorbs
        /// rounding.
        /// </summary>
        protected static bool CheckRayT(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 inter)
        {
            Vector3 v1 = p1 - inter;
            Vector3 v2 = p2 - inter;
            Vector3 v3 = p3 - inter;

            float deg1 = GeometryHelper.Angle(v1.normalized, v2.normalized);
            float deg2 = GeometryHelper.Angle(v2.normalized, v3.normalized);
            float deg3 = GeometryHelper.Angle(v3.normalized, v1.normalized);
            if (Mathf.Abs(deg1 + deg2 + deg3 - 360) < 1)
            {
                return true;
            }
            return false;
        }
    }
    public class PerspectiveConstantObj : PerspectiveObjBase
    {
        protected override bool CheckRay(Vector3 start, Vector3 forward, ref float distance)
        {
            if (CheckRayT(this.points_mm, this.ts, start, forward, ref distance))
            {
                return true;
            }
            return false;
        }
    }

    public class PerspectiveChangeObj : PerspectiveObjBase
    {
        public Vector3 center_mm { get; protected set; }//center point in mm
        protected override bool CheckRay(Vector3 start, Vector3 forward, ref float distance)
        {
            if (CheckRayT(this.points_mm, this.ts, start, forward, ref distance))
            {
                return true;
            }
            return false;
        }
    }
}
