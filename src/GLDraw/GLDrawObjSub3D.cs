/*
 * Base for 3D GL pieces that are drawn and picked from a camera position in mm. GetLastVector
 * computes where the points currently are: shifted by dpos_mm and, when b_keep_camera_dis is set,
 * either pulled so zoom_anchor_center sits 350 mm from the camera or put on a 350 mm sphere around
 * it. CheckRayFill picks against those moved points with CheckRayT, which intersects the ray with
 * each triangle's plane in turn. Triangle indices are never changed, so moved lists keep the
 * input's order and count.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GLDraw
{
    public class GLDrawObjSub3D : GLDrawObjSubBase
    {
        private const float cam_forward_dis = 350f;
        public Vector3? dpos_mm
        {
            get;
            protected set;
        }
        public Vector3? zoom_anchor_center
        {
            get;
            protected set;
        }
        public bool b_keep_camera_dis
        {
            get;
            protected set;
        }
        public virtual bool CheckRay(Vector3 cam_forward, Vector3 cam_pos_mm, Vector3 hit_pos_mm, ref float distance)
        {
            return false;
        }
        /// <summary>
        /// Angle-sum inside test: the corner angles sum to 360 degrees for a point inside the
        /// triangle, with 5 degrees of slack allowed here.
        /// </summary>
        private static bool CheckRayT(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 inter)
        {
            Vector3 to1 = p1 - inter;
            Vector3 to2 = p2 - inter;
            Vector3 to3 = p3 - inter;
            float angle1 = GeometryHelper.Angle(to1.normalized, to2.normalized);
            float angle2 = GeometryHelper.Angle(to2.normalized, to3.normalized);
            float angle3 = GeometryHelper.Angle(to3.normalized, to1.normalized);
            if (Mathf.Abs(angle1 + angle2 + angle3 - 360f) < 5f)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Each triangle gets its own plane, so the points need not be coplanar, and triangles with
        /// a zero normal are skipped. The first triangle in ts order that the ray hits ahead of
        /// start, within 5 degrees of forward, sets distance and ends the loop.
        /// </summary>
        public static bool CheckRayT(List<Vector3> points_mm, List<int> ts, Vector3 start, Vector3 forward, ref float distance)
        {
            if (ts == null || points_mm == null || points_mm.Count <= 2)
            {
                return false;
            }
            bool result = false;
            for (int i = 0; i < ts.Count; i += 3)
            {
                Vector3 vector = points_mm[ts[i]];
                Vector3 vector2 = points_mm[ts[i + 1]];
                Vector3 vector3 = points_mm[ts[i + 2]];
                Vector3 normal = GeometryHelper.GetNormal(vector, vector2, vector3);
                if (!(normal == Vector3.zero))
                {
                    Vector3 inter = Vector3.zero;
                    if (GeometryHelper.CalPlaneLineIntersectPoint(normal, vector, forward, start, ref inter) && !(GeometryHelper.Angle((inter - start).normalized, forward) > 5f) && CheckRayT(vector, vector2, vector3, inter))
                    {
                        distance = Vector3.Distance(start, inter);
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }
        protected static bool CheckRayFill(Vector3 cam_forward, Vector3 cam_pos_mm, Vector3 hit_pos_mm, List<Vector3> points_mm, List<int> ts, ref float distance, Vector3? dpos_mm, Vector3? zoom_anchor_center, bool b_keep_camera_dis)
        {
            if (points_mm == null)
            {
                return false;
            }
            // The ray runs from the camera through the hit position, not along cam_forward;
            // cam_forward only feeds the keep-distance check.
            Vector3 forward = hit_pos_mm - cam_pos_mm;
            List<Vector3> lastVector = GetLastVector(cam_forward, cam_pos_mm, points_mm, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
            return CheckRayT(lastVector, ts, cam_pos_mm, forward, ref distance);
        }
        /// <summary>
        /// In the unshifted cases it returns targetlist itself rather than a copy, so callers must
        /// not change the result in place.
        /// </summary>
        private static List<Vector3> GetLastVector(Vector3 cam_forward, Vector3 cam_pos_mm, List<Vector3> targetlist, Vector3? dpos_mm, Vector3? zoom_anchor_center, bool b_keep_camera_dis)
        {
            if (targetlist == null)
            {
                return null;
            }
            Vector3 vector = Vector3.zero;
            if (dpos_mm.HasValue)
            {
                vector = dpos_mm.Value;
            }
            if (b_keep_camera_dis)
            {
                if (zoom_anchor_center.HasValue)
                {
                    Vector3 value = zoom_anchor_center.Value;
                    float num = Vector3.Distance(value, cam_pos_mm);
                    Vector3 vector2 = value - cam_pos_mm;
                    // When the anchor is more than 90 degrees off the view direction, the original
                    // points come back unmoved, without dpos_mm either.
                    if (GeometryHelper.Angle(cam_forward, vector2.normalized) > 90f)
                    {
                        return targetlist;
                    }
                    List<Vector3> list = new List<Vector3>();
                    for (int i = 0; i < targetlist.Count; i++)
                    {
                        Vector3 vector3 = targetlist[i] + vector;
                        // Moves each point toward the camera by the anchor's excess over 350 mm;
                        // an anchor 2000 mm ahead shifts every point 1650 mm.
                        vector3 -= vector2.normalized * (num - 350f);
                        list.Add(vector3);
                    }
                    return list;
                }
                List<Vector3> list2 = new List<Vector3>();
                for (int j = 0; j < targetlist.Count; j++)
                {
                    Vector3 vector4 = targetlist[j] + vector;
                    // Without an anchor, each shifted point is placed 350 mm from the camera along
                    // its own direction, so a point 1000 mm straight ahead ends up 350 mm ahead.
                    list2.Add(cam_pos_mm + (vector4 - cam_pos_mm).normalized * 350f);
                }
                return list2;
            }
            if (!dpos_mm.HasValue)
            {
                return targetlist;
            }
            // An offset within a tolerance of 1 of zero counts as none, and the original list is
            // returned.
            if (GeometryHelper.CheckEqual(dpos_mm.Value, Vector3.zero, 1f))
            {
                return targetlist;
            }
            List<Vector3> list3 = new List<Vector3>();
            for (int k = 0; k < targetlist.Count; k++)
            {
                Vector3 item = targetlist[k];
                list3.Add(item + vector);
            }
            return list3;
        }
        public List<Vector3> GetLastVector(Camera camera23D, List<Vector3> targetlist)
        {
            if (camera23D == null)
            {
                return null;
            }
            // Scales the camera position by 1000 into the same units as the points.
            Vector3 cam_pos_mm = camera23D.transform.position * 1000f;
            return GetLastVector(camera23D.transform.forward, cam_pos_mm, targetlist, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
        }
    }
}
