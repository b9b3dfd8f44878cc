/*
 * Draws corner marks for a bound: for each of eight corner points it adds three short path lines
 * toward other corners, each a quarter of the distance long. Each stub passes through an
 * overridable hook that can reshape it before it is forwarded to AddPathLine3D.
 */
using Model;
using System.Collections.Generic;
using UnityEngine;

namespace GLDraw
{
    public class GLDrawObj3DHouseBound : GLDrawObj3D
    {
        /// <summary>
        /// Pairs each corner of the first set, p1_mm to p4_mm, with the two next to it in the
        /// 1-2-3-4 cycle and with its same-numbered corner of the set ending in an underscore, then
        /// does the same for that second set. That makes 24 stubs, and because every connection is
        /// drawn from both ends, each one shows a quarter at each end with its middle half left
        /// empty. A null sub_b draws nothing.
        /// </summary>
        protected void InitBoundLine(ModelBoundPoints sub_b, GLDrawObjColorType? default_color, GLDrawObjColorType? choose_color, int? w_ray_sp, int? w_draw_sp, Vector3? dpos_mm = null, Vector3? zoom_anchor_center = null, bool b_keep_camera_dis = false)
        {
            if (sub_b == null)
                return;
            AddLine(sub_b.p1_mm, sub_b.p2_mm, sub_b.p4_mm, sub_b.p1_mm_, default_color, choose_color, w_ray_sp, w_draw_sp, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
            AddLine(sub_b.p2_mm, sub_b.p1_mm, sub_b.p3_mm, sub_b.p2_mm_, default_color, choose_color, w_ray_sp, w_draw_sp, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
            AddLine(sub_b.p3_mm, sub_b.p2_mm, sub_b.p4_mm, sub_b.p3_mm_, default_color, choose_color, w_ray_sp, w_draw_sp, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
            AddLine(sub_b.p4_mm, sub_b.p1_mm, sub_b.p3_mm, sub_b.p4_mm_, default_color, choose_color, w_ray_sp, w_draw_sp, dpos_mm, zoom_anchor_center, b_keep_camera_dis);

            AddLine(sub_b.p1_mm_, sub_b.p2_mm_, sub_b.p4_mm_, sub_b.p1_mm, default_color, choose_color, w_ray_sp, w_draw_sp, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
            AddLine(sub_b.p2_mm_, sub_b.p1_mm_, sub_b.p3_mm_, sub_b.p2_mm, default_color, choose_color, w_ray_sp, w_draw_sp, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
            AddLine(sub_b.p3_mm_, sub_b.p2_mm_, sub_b.p4_mm_, sub_b.p3_mm, default_color, choose_color, w_ray_sp, w_draw_sp, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
            AddLine(sub_b.p4_mm_, sub_b.p1_mm_, sub_b.p3_mm_, sub_b.p4_mm, default_color, choose_color, w_ray_sp, w_draw_sp, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
        }

        /// <summary>
        /// The stub runs from p1 a quarter of the way toward p2: with p1 at (0,0,0) and p2 at
        /// (400,0,0), the second point is (100,0,0). When p1 equals p2, the normalized direction is
        /// zero and both points coincide.
        /// </summary>
        private void AddLine(Vector3 p1, Vector3 p2, GLDrawObjColorType? default_color, GLDrawObjColorType? choose_color, int? w_ray_sp, int? w_draw_sp, Vector3? dpos_mm = null, Vector3? zoom_anchor_center = null, bool b_keep_camera_dis = false)
        {
            List<Vector3> at = new List<Vector3>()
            {
                p1,
                p1+(p2-p1).normalized * Vector3.Distance(p2,p1)/4,
            };
            // ApplyCurvedPath receives the points after GeometryHelper.Zoom with 0.001, and Zoom
            // with 1000 is applied to whatever it leaves, so an override works on points in that
            // reduced form and must hand them back in the same form.
            at = GeometryHelper.Zoom(at, 0.001f);
            ApplyCurvedPath(ref at);
            at = GeometryHelper.Zoom(at, 1000f);
            AddPathLine3D(at, default_color, choose_color, w_ray_sp, w_draw_sp, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
        }

        private void AddLine(Vector3 p, Vector3 p1, Vector3 p2, Vector3 p3, GLDrawObjColorType? default_color, GLDrawObjColorType? choose_color, int? w_ray_sp, int? w_draw_sp, Vector3? dpos_mm = null, Vector3? zoom_anchor_center = null, bool b_keep_camera_dis = false)
        {
            AddLine(p, p1, default_color, choose_color, w_ray_sp, w_draw_sp, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
            AddLine(p, p2, default_color, choose_color, w_ray_sp, w_draw_sp, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
            AddLine(p, p3, default_color, choose_color, w_ray_sp, w_draw_sp, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
        }

        /// <summary>
        /// Hook for subclasses to change the stub points in place or assign a new list through the
        /// reference; the base leaves the two-point line as it is.
        /// </summary>
        protected virtual void ApplyCurvedPath(ref List<Vector3> target_m)
        {

        }
    }
}
