/*
 * Approximates a filled disc of radius r_sp around center_mm with a 36-vertex polygon,
 * triangulates it, and lets CheckRay test world points against that polygon.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DrawObjs
{
    public class OrthographicCircular_SP : OrthographicPolygon
    {
        /// <summary>圆心</summary>
        public Vector2 center_mm { get; protected set; }

        /// <summary>半径</summary>
        public int r_sp { get; protected set; }

        public OrthographicCircular_SP(Vector2 center_mm, int r_sp, int y)
        {
            this.center_mm = center_mm; this.r_sp = r_sp;
            this.order_mm = y;

            this.hole_mm = new List<List<Vector2>>();

            Vector2 p1_mm = this.center_mm + new Vector2(this.r_sp, 0f);
            // This equals the absolute value of r_sp, so the sign of r_sp has no effect.
            float sp_r_mm = Vector2.Distance(this.center_mm, p1_mm);

            if (this.outs_mm == null) { this.outs_mm = new List<Vector2>(); }
            this.outs_mm.Clear();

            // A 10-degree step yields 36 vertices at 0 to 350 degrees; unlike the outline version,
            // the first vertex is not repeated at the end.
            int temp_angle_step = 10;
            int temp_round_count = 360 / temp_angle_step;
            Vector2 right_dir = new Vector2(1, 0);
            for (int i = 0; i < temp_round_count; i++)
            {
                Vector2 temp = this.center_mm + GeometryHelper.Rotate(right_dir, i * temp_angle_step) * sp_r_mm;
                this.outs_mm.Add(temp);
            }

            this.InitTriangle();
        }

        public override void Check(CameraBase camera)
        {
        }

        public override bool CheckRay(Vector2 w_point_mm, CameraBase camera)
        {
            if (this.outs_mm == null) { return false; }
            // The camera is not used; the world point is tested directly, with 0.001 as the extra
            // argument.
            return GeometryHelper.CheckInPolygon(this.outs_mm, w_point_mm, 0.001f);
        }
    }
}
