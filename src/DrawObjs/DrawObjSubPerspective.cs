/*
 * Base for 3D drawing pieces that can be picked with a ray from the camera. GetLastMoveDpos works
 * out the piece's current shift: its fixed offset plus, when keep_camera_dis is set, a move that
 * brings anchor_center to that distance from the camera. CheckRayFill casts a ray from the camera
 * through the mouse point and shifts the points by that amount. It then intersects the ray with
 * their plane and tests each triangle, writing the hit distance only on success.
 */
using HelperClass;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DrawObjs
{
    public class DrawObjSubPerspective : DrawObjSubBase
    {
        public Vector3 anchor_center
        {
            get;
            protected set;
        }
        public Vector3? dpos_mm
        {
            get;
            protected set;
        }
        public float? keep_camera_dis
        {
            get;
            protected set;
        }
        /// <summary>
        /// Both parts are optional and add up; with neither set the result is zero.
        /// </summary>
        public Vector3 GetLastMoveDpos(Vector3 camera_pos_mm, Vector3 camera_forward)
        {
            Vector3 result = Vector3.zero;
            if (dpos_mm.HasValue)
            {
                result += dpos_mm.Value;
            }
            if (keep_camera_dis.HasValue)
            {
                result += GetMoveDir(camera_pos_mm, camera_forward, anchor_center, keep_camera_dis.Value);
            }
            return result;
        }
        /// <summary>
        /// Inside test for a point already in the triangle's plane. Seen from inside, the angles to
        /// the three corners sum to 360 degrees, while outside the sum is smaller; 1 degree of
        /// slack is allowed.
        /// </summary>
        private static bool CheckRayT(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 inter)
        {
            Vector3 toP1 = p1 - inter;
            Vector3 toP2 = p2 - inter;
            Vector3 toP3 = p3 - inter;
            float angle12 = GeometryHelper.Angle(toP1.normalized, toP2.normalized);
            float angle23 = GeometryHelper.Angle(toP2.normalized, toP3.normalized);
            float angle31 = GeometryHelper.Angle(toP3.normalized, toP1.normalized);
            if (Mathf.Abs(angle12 + angle23 + angle31 - 360f) < 1f)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// One plane is used for the whole point set, so the points are expected to lie in a plane,
        /// and ts must hold whole triples of valid indices.
        /// </summary>
        private static bool CheckRayT(List<Vector3> points_mm, List<int> ts, Vector3 start, Vector3 forward, ref float distance, Vector3 last_dpos_mm)
        {
            if (ts == null || points_mm == null || points_mm.Count <= 2)
            {
                return false;
            }
            Vector3 normal = GeometryHelper.GetNormal(points_mm);
            if (normal == Vector3.zero)
            {
                return false;
            }
            Vector3 inter = Vector3.zero;
            if (!GeometryHelper.CalPlaneLineIntersectPoint(normal, points_mm[0] + last_dpos_mm, forward, start, ref inter))
            {
                return false;
            }
            Vector3 to = inter - start;
            // The intersection must lie ahead along the ray, within 5 degrees of forward. A plane
            // behind the camera gives 180 degrees and is rejected.
            if (GeometryHelper.Angle(to.normalized, forward) > 5f)
            {
                return false;
            }
            bool result = false;
            for (int i = 0; i < ts.Count; i += 3)
            {
                Vector3 a = points_mm[ts[i]] + last_dpos_mm;
                Vector3 b = points_mm[ts[i + 1]] + last_dpos_mm;
                Vector3 c = points_mm[ts[i + 2]] + last_dpos_mm;
                // Stops at the first triangle that contains the point; distance is left untouched
                // when none does.
                if (CheckRayT(a, b, c, inter))
                {
                    result = true;
                    break;
                }
            }
            if (result)
            {
                distance = Vector3.Distance(start, inter);
            }
            return result;
        }
        protected static bool CheckRayFill(List<Vector3> points_mm, List<int> ts, Vector3 mouse_mm, Vector3 camera_pos_mm, Vector3 camera_forward, ref float distance, Vector3 last_dpos_mm)
        {
            if (points_mm == null)
            {
                return false;
            }
            Vector3 start = camera_pos_mm;
            Vector3 forward = mouse_mm - start;
            return CheckRayT(points_mm, ts, start, forward, ref distance, last_dpos_mm);
        }
        /// <summary>
        /// Example: an anchor 1000 mm ahead with keep distance 350 gives a 650 mm move toward the
        /// camera, leaving the anchor 350 mm away. An anchor more than 90 degrees off the view
        /// direction gets no move.
        /// </summary>
        private static Vector3 GetMoveDir(Vector3 cam_pos, Vector3 cam_forward, Vector3 anchor_center, float cam_forward_dis)
        {
            float anchorDistance = Vector3.Distance(anchor_center, cam_pos);
            Vector3 toAnchor = anchor_center - cam_pos;
            if (GeometryHelper.Angle(cam_forward, toAnchor.normalized) > 90f)
            {
                return Vector3.zero;
            }
            return -toAnchor.normalized * (anchorDistance - cam_forward_dis);
        }
    }
}
