/*
 * Builds the same curved double-headed arrow as the outline version: a band of width width_sp at
 * radius r_sp, 45 degrees either side of forward, with a head at each end. Here it is a filled
 * polygon, so the boundary points become outs_mm and are triangulated, and CheckRay tests world
 * points against them.
 */
using System.Collections.Generic;
using Data.Common;
using UnityEngine;

namespace DrawObjs
{
    public class OrthographicRotate_SP : OrthographicPolygon
    {
        /// <summary>圆心</summary>
        public Vector2 center_mm { get; protected set; }

        /// <summary>朝向</summary>
        public Vector2 forward { get; protected set; }

        public int r_sp { get; protected set; }

        public int width_sp { get; protected set; }

        public OrthographicRotate_SP(Vector2 center_mm, Vector2 forward, int r_sp, int width_sp, int y)
        {
            this.center_mm = center_mm; this.forward = forward; this.r_sp = r_sp;
            this.width_sp = width_sp;
            this.order_mm = y;

            this.hole_mm = new List<List<Vector2>>();

            Vector2 temp_center_mm = this.center_mm;
            // This equals forward, and every use is normalized, so only its direction matters.
            Vector2 temp_forward = (this.center_mm + this.forward) - temp_center_mm;

            Vector2 temp_forward_left_45 = GeometryHelper.Rotate(temp_forward, 45f);
            Vector2 temp_forward_right_45 = GeometryHelper.Rotate(temp_forward, -45f);

            // Turning by 90 degrees and then by 90 again gives opposite tangent senses for the
            // left and right tips, so each head points away from forward along the arc.
            Vector2 temp_forward_2 = GeometryHelper.Rotate(temp_forward_left_45, 90f);
            Vector2 temp_forward_3 = GeometryHelper.Rotate(temp_forward_2, 90f);

            var width_mm = this.width_sp * 0.5f;

            // Head bases span the full width_sp either side of r_sp, while the band edges use only
            // half of it. For example, r_sp 40 and width_sp 8 give band radii 36 to 44 and head
            // bases 32 to 48.
            Vector2 pos_left_inner = temp_center_mm + temp_forward_left_45.normalized * (this.r_sp - this.width_sp);
            Vector2 pos_left_min_middle = temp_center_mm + temp_forward_left_45.normalized * (this.r_sp - width_mm);
            Vector2 pos_left_max_middle = temp_center_mm + temp_forward_left_45.normalized * (this.r_sp + width_mm);
            Vector2 pos_left_outer = temp_center_mm + temp_forward_left_45.normalized * (this.r_sp + this.width_sp);

            // This is the tip of the left head: on radius r_sp at the left end angle, then
            // width_sp along the tangent beyond the band end.
            Vector2 pos_center_temp_forward = temp_center_mm + temp_forward_left_45.normalized * this.r_sp + temp_forward_2.normalized * this.width_sp;

            Vector2 pos_up_min_middle = temp_center_mm + temp_forward.normalized * (this.r_sp - width_mm);
            Vector2 pos_up_max_middle = temp_center_mm + temp_forward.normalized * (this.r_sp + width_mm);

            Vector2 pos_right_inner = temp_center_mm + temp_forward_right_45.normalized * (this.r_sp - this.width_sp);
            Vector2 pos_right_min_middle = temp_center_mm + temp_forward_right_45.normalized * (this.r_sp - width_mm);
            Vector2 pos_right_max_middle = temp_center_mm + temp_forward_right_45.normalized * (this.r_sp + width_mm);
            Vector2 pos_right_outer = temp_center_mm + temp_forward_right_45.normalized * (this.r_sp + this.width_sp);

            Vector2 pos_center_temp_forward_2 = temp_center_mm + temp_forward_right_45.normalized * this.r_sp + temp_forward_3.normalized * this.width_sp;

            LineOpen arc_left = LineOpen.Get(EnumLineType.lineopen_arc, pos_left_min_middle, pos_right_min_middle, LineOpenArc.CconversionParameterString(pos_up_min_middle));
            LineOpen arc_right = LineOpen.Get(EnumLineType.lineopen_arc, pos_right_max_middle, pos_left_max_middle, LineOpenArc.CconversionParameterString(pos_up_max_middle));

            // The order matters for the polygon: inner arc left to right, then the right head
            // inner, tip, outer, then the outer arc right to left, then the left head outer, tip,
            // inner. This walks the boundary once without crossing.
            List<Vector2> path = new List<Vector2>();
            path.AddRange(arc_left.GetPaths());
            path.Add(pos_right_inner);
            path.Add(pos_center_temp_forward_2);
            path.Add(pos_right_outer);
            path.AddRange(arc_right.GetPaths());
            path.Add(pos_left_outer);
            path.Add(pos_center_temp_forward);
            path.Add(pos_left_inner);

            if (this.outs_mm == null) { this.outs_mm = new List<Vector2>(); }
            this.outs_mm.Clear();

            for (int i = 0; i < path.Count; i++)
            {
                Vector2 v = path[i];
                this.outs_mm.Add(v);
            }

            this.InitTriangle();
        }

        public override void Check(CameraBase camera)
		{
		}

        public override bool CheckRay(Vector2 w_point_mm, CameraBase camera)
        {
            if (this.outs_mm == null) { return false; }
            // The camera is ignored; the world point is tested directly, with 0.001 as the extra
            // argument.
            return GeometryHelper.CheckInPolygon(this.outs_mm, w_point_mm, 0.001f);
        }
    }
}
