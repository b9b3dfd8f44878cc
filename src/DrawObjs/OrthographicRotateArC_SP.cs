/*
 * Builds a curved band of width width_sp centered on radius r_sp around center_mm, running from
 * start_angel to end_angel through center_angel. LineOpen produces an inner arc and an outer arc
 * from three points each, and they are joined head to tail into one outline. The outline is
 * triangulated, and CheckRay tests world points against it. The sp sizes are used directly as
 * distances in center coordinates.
 */
using System.Collections.Generic;
using Data.Common;
using UnityEngine;

namespace DrawObjs
{
    public class OrthographicRotateArC_SP : OrthographicPolygon
    {
        /// <summary>圆心</summary>
        public Vector2 center_mm { get; protected set; }

        /// <summary>起始角度(ox方向为基准角度)</summary>
        public float start_angel { get; protected set; }

        /// <summary>结束角度(ox方向为基准角度)</summary>
        public float end_angel { get; protected set; }

        /// <summary>中分角</summary>
        public float center_angel { get; protected set; }

        /// <summary>内部半径</summary>
        public int r_sp { get; protected set; }

        /// <summary>宽</summary>
        public int width_sp { get; protected set; }

        public OrthographicRotateArC_SP(Vector2 center_mm, float start_angel, float end_angel, float center_angel, int r_sp, int width_sp, int y)
        {
            this.center_mm = center_mm;
            this.start_angel = start_angel; this.end_angel = end_angel; this.center_angel = center_angel; this.r_sp = r_sp;
            this.width_sp = width_sp;
            this.order_mm = y;

            this.hole_mm = new List<List<Vector2>>();

            Vector2 temp_center_mm = this.center_mm;
            // Only the direction of this Vector2.right * 1000 matters, because the three turned
            // copies are normalized below.
            Vector2 temp_forward = (this.center_mm + Vector2.right * 1000f) - temp_center_mm;
            Vector2 temp_forward_start = GeometryHelper.Rotate(temp_forward, this.start_angel);
            Vector2 temp_forward_end = GeometryHelper.Rotate(temp_forward, this.end_angel);
            Vector2 temp_forward_center = GeometryHelper.Rotate(temp_forward, this.center_angel);

            // This is half the width, so the band spans from r_sp minus this value to r_sp plus
            // it; r_sp 20 with width_sp 6 gives radii 17 and 23.
            var width_mm = this.width_sp * 0.5f;

            // A width_sp above twice r_sp makes the inner radius negative, which places those
            // points on the far side of the center.
            Vector2 pos_start_min_middle = temp_center_mm + temp_forward_start.normalized * (this.r_sp - width_mm);
            Vector2 pos_start_max_middle = temp_center_mm + temp_forward_start.normalized * (this.r_sp + width_mm);

            Vector2 pos_center_min_middle = temp_center_mm + temp_forward_center.normalized * (this.r_sp - width_mm);
            Vector2 pos_center_max_middle = temp_center_mm + temp_forward_center.normalized * (this.r_sp + width_mm);

            Vector2 pos_end_min_middle = temp_center_mm + temp_forward_end.normalized * (this.r_sp - width_mm);
            Vector2 pos_end_max_middle = temp_center_mm + temp_forward_end.normalized * (this.r_sp + width_mm);

            LineOpen temp_row = LineOpen.Get(EnumLineType.lineopen_arc, pos_start_min_middle, pos_end_min_middle, LineOpenArc.CconversionParameterString(pos_center_min_middle));
            // The outer arc runs end to start, the reverse of the inner arc, so appending it after
            // the inner one walks the band boundary once: inner start to inner end, then outer end
            // to outer start.
            LineOpen temp_row2 = LineOpen.Get(EnumLineType.lineopen_arc, pos_end_max_middle, pos_start_max_middle, LineOpenArc.CconversionParameterString(pos_center_max_middle));

            List<Vector2> path = new List<Vector2>();
            path.AddRange(temp_row.GetPaths());
            path.AddRange(temp_row2.GetPaths());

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
            return GeometryHelper.CheckInPolygon(this.outs_mm, w_point_mm, 0.001f);
        }
    }
}
