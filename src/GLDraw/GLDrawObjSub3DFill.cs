/*
 * Filled 3D GL piece made of a point list and triangle indices. It is picked through the base
 * class's CheckRayFill and bent at most once by Curved.
 */
using HelperClass;
using static HelperClass.Curved;
using System.Collections.Generic;
using UnityEngine;

namespace GLDraw
{
    public class GLDrawObjSub3DFill : GLDrawObjSub3D
    {
        public List<Vector3> points_mm
        {
            get;
            protected set;
        }
        public List<int> ts
        {
            get;
            protected set;
        }
        public GLDrawObjSub3DFill()
        {
        }
        public GLDrawObjSub3DFill(List<Vector3> draw_points_mm, List<int> draw_ts, Vector2? dpos_mm = null, Vector3? zoom_anchor_center = null, bool b_keep_camera_dis = false)
        {
            points_mm = draw_points_mm;
            ts = draw_ts;
            // A 2D offset becomes a 3D one with z set to 0, and null stays null.
            this.dpos_mm = ((!dpos_mm.HasValue) ? ((Vector3?)null) : new Vector3?(dpos_mm.GetValueOrDefault()));
            this.zoom_anchor_center = zoom_anchor_center;
            this.b_keep_camera_dis = b_keep_camera_dis;
        }
        public override bool CheckRay(Vector3 cam_forward, Vector3 cam_pos_mm, Vector3 hit_pos_mm, ref float distance)
        {
            return GLDrawObjSub3D.CheckRayFill(cam_forward, cam_pos_mm, hit_pos_mm, points_mm, ts, ref distance, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
        }
        /// <summary>
        /// Replaces the points but leaves b_curved as it is, so points set after curving are not
        /// curved again.
        /// </summary>
        public void UpdatePointsMM(List<Vector3> points_mm)
        {
            this.points_mm = points_mm;
        }
        public override void Curved(CurvedData curved)
        {
            if (curved == null || b_curved)
            {
                return;
            }
            // Curving works on coordinates scaled by 0.001, and the result is scaled back by 1000.
            List<Vector3> list = GeometryHelper.Zoom(points_mm, 0.001f);
            List<int> list2 = new List<int>();
            if (ts != null)
            {
                // ts is copied, so CurvedFill changes a new list and not the list passed to the
                // constructor.
                list2.AddRange(ts);
            }
            curved.CurvedFill(ref list, ref list2);
            points_mm = GeometryHelper.Zoom(list, 1000f);
            ts = list2;
            // Set last, so a second Curved call returns at once.
            b_curved = true;
        }
    }
}
