/*
 * 3D GL path piece: a path in mm with two stored widths. CheckRay reports no hit, and Curved bends
 * the path at most once.
 */
using HelperClass;
using static HelperClass.Curved;
using System.Collections.Generic;
using UnityEngine;

namespace GLDraw
{
    public class GLDrawObjSub3DPathLine : GLDrawObjSub3D
    {
        public List<Vector3> path_mm
        {
            get;
            protected set;
        }
        public int w_ray_sp
        {
            get;
            protected set;
        }
        public int w_draw_sp
        {
            get;
            protected set;
        }
        public GLDrawObjSub3DPathLine()
        {
        }
        /// <summary>
        /// Keeps the path list it is given, not a copy.
        /// </summary>
        public GLDrawObjSub3DPathLine(List<Vector3> path_mm, int w_ray_sp, int w_draw_sp, Vector2? dpos_mm = null, Vector3? zoom_anchor_center = null, bool b_keep_camera_dis = false)
        {
            this.path_mm = path_mm;
            this.w_ray_sp = w_ray_sp;
            this.w_draw_sp = w_draw_sp;
            // A 2D offset becomes 3D with z set to 0, and null stays null.
            this.dpos_mm = ((!dpos_mm.HasValue) ? ((Vector3?)null) : new Vector3?(dpos_mm.GetValueOrDefault()));
            this.zoom_anchor_center = zoom_anchor_center;
            this.b_keep_camera_dis = b_keep_camera_dis;
        }
        /// <summary>
        /// Always false, and distance is left untouched.
        /// </summary>
        public override bool CheckRay(Vector3 cam_forward, Vector3 cam_pos_mm, Vector3 hit_pos_mm, ref float distance)
        {
            return false;
        }
        public override void Curved(CurvedData curved)
        {
            if (curved == null || b_curved)
            {
                return;
            }
            // Curving runs on the path scaled by 0.001, then the result is scaled back by 1000 and
            // b_curved blocks any later call.
            List<Vector3> list = GeometryHelper.Zoom(path_mm, 0.001f);
            curved.CurvedLine(ref list);
            path_mm = GeometryHelper.Zoom(list, 1000f);
            b_curved = true;
        }
    }
}
