/*
 * 3D GL polygon outline piece with two stored widths. Unlike the fill and path pieces, its
 * constructor takes a 3D offset directly. CheckRay reports no hit, and Curved bends the outline at
 * most once.
 */
using HelperClass;
using static HelperClass.Curved;
using System.Collections.Generic;
using UnityEngine;

namespace GLDraw
{
    public class GLDrawObjSub3DPolygonLine : GLDrawObjSub3D
    {
        public List<Vector3> pol_mm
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
        public GLDrawObjSub3DPolygonLine()
        {
        }
        public GLDrawObjSub3DPolygonLine(List<Vector3> pol_mm, int w_ray_sp, int w_draw_sp, Vector3? dpos_mm = null, Vector3? zoom_anchor_center = null, bool b_keep_camera_dis = false)
        {
            // Stores the given list itself, so outside changes to it show here.
            this.pol_mm = pol_mm;
            this.w_ray_sp = w_ray_sp;
            this.w_draw_sp = w_draw_sp;
            this.dpos_mm = dpos_mm;
            this.zoom_anchor_center = zoom_anchor_center;
            this.b_keep_camera_dis = b_keep_camera_dis;
        }
        public override bool CheckRay(Vector3 cam_forward, Vector3 cam_pos_mm, Vector3 hit_pos_mm, ref float distance)
        {
            return false;
        }
        /// <summary>
        /// Swaps the outline without clearing b_curved, so an outline set after curving stays
        /// uncurved.
        /// </summary>
        public void UpdatePolygonMM(List<Vector3> pol_mm)
        {
            this.pol_mm = pol_mm;
        }
        public override void Curved(CurvedData curved)
        {
            if (curved == null || b_curved)
            {
                return;
            }
            // The outline is scaled by 0.001 for CurvedLine and back by 1000, after which b_curved
            // blocks further calls.
            List<Vector3> list = GeometryHelper.Zoom(pol_mm, 0.001f);
            curved.CurvedLine(ref list);
            pol_mm = GeometryHelper.Zoom(list, 1000f);
            b_curved = true;
        }
    }
}
