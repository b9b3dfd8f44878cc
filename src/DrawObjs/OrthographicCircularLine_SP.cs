/*
 * Approximates a circle of radius r_sp around center_mm with a closed 12-segment polyline and
 * stores it as the single draw line; CheckRay always returns false, so the circle is never picked.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DrawObjs
{
    public class OrthographicCircularLine_SP : OrthographicFillLine
    {
		/// <summary>圆心</summary>
		public Vector2 center_mm { get; protected set; }

		/// <summary>半径</summary>
		public int r_sp { get; protected set; }

        public OrthographicCircularLine_SP(Vector2 center_mm, int r_sp, int y)
        {
			this.center_mm = center_mm; this.r_sp = r_sp;
			this.order_mm = y;

			Vector2 p1_mm = this.center_mm + new Vector2(this.r_sp, 0f);
			// The distance equals the absolute value of r_sp, so a negative r_sp gives the same
			// circle.
			float sp_r_mm = Vector2.Distance(this.center_mm, p1_mm);

			int temp_angle_step = 30;
			int temp_round_count = 360 / temp_angle_step;
			Vector2 right_dir = new Vector2(1, 0);
			List<Vector2> temp_group = new List<Vector2>();
			for (int i = 0; i < temp_round_count; i++)
			{
				Vector2 temp = this.center_mm + GeometryHelper.Rotate(right_dir, i * temp_angle_step) * sp_r_mm;
				temp_group.Add(temp);
			}

			// Repeating the first point closes the loop: 12 points at 0, 30, ..., 330 degrees plus
			// one copy of the first, 13 in all.
			Vector2 end = temp_group[0];
			temp_group.Add(end);

			if (this.draw_lines_mm == null) { this.draw_lines_mm = new List<List<Vector2>>(); }
			this.draw_lines_mm.Clear();
			this.draw_lines_mm.Add(temp_group);
		}

        public override void Check(CameraBase camera)
        {
        }

		public override bool CheckRay(Vector2 w_point_mm, CameraBase camera)
		{
			return false;
		}
	}
}
