/*
 * Builds the closed outline of a rectangle centered at center_mm whose sides follow dir_x_mm and
 * dir_y_mm, with width_sp across dir_x and length_sp along dir_y, and stores it as a single draw
 * line. CheckRay always returns false, so the outline is never picked.
 */
using System.Collections.Generic;
using Data.Common;
using UnityEngine;

namespace DrawObjs
{
	/// <summary>屏幕矩形线，与距离无关，固定线宽</summary>
	public class OrthographicRectLine_SP : OrthographicFillLine
	{
		/// <summary>矩形中心</summary>
		public Vector2 center_mm { get; protected set; }

		/// <summary>矩形朝向</summary>
		public Vector2 dir_x_mm { get; protected set; }

		/// <summary>矩形朝向</summary>
		public Vector2 dir_y_mm { get; protected set; }

		/// <summary>矩形长度,单位:sp</summary>
		public int length_sp { get; protected set; }

		/// <summary>矩形宽度,单位:sp</summary>
		public int width_sp { get; protected set; }

		public OrthographicRectLine_SP(Vector2 center_mm, Vector2 dir_x_mm, Vector2 dir_y_mm, int length_sp, int width_sp, int y)
		{
			this.center_mm = center_mm; this.dir_x_mm = dir_x_mm; this.dir_y_mm = dir_y_mm;
			this.length_sp = length_sp; this.width_sp = width_sp;
			this.order_mm = y;

			float half_width_mm = this.width_sp * 0.5f;
			float half_length_mm = this.length_sp * 0.5f;

			float x_offset_mm = half_width_mm;
			float y_offset_mm = half_length_mm;

			List<Vector2> temp_group = new List<Vector2>();
			// With center (0,0), axes (1,0) and (0,1), length_sp 10 and width_sp 4, the corners
			// are (-2,-5), (-2,5), (2,5) and (2,-5). The directions are normalized but not made
			// perpendicular, so skewed axes give a parallelogram.
			temp_group.Add(this.center_mm - this.dir_x_mm.normalized * x_offset_mm - this.dir_y_mm.normalized * y_offset_mm);
			temp_group.Add(this.center_mm - this.dir_x_mm.normalized * x_offset_mm + this.dir_y_mm.normalized * y_offset_mm);
			temp_group.Add(this.center_mm + this.dir_x_mm.normalized * x_offset_mm + this.dir_y_mm.normalized * y_offset_mm);
			temp_group.Add(this.center_mm + this.dir_x_mm.normalized * x_offset_mm - this.dir_y_mm.normalized * y_offset_mm);

			// Repeating the first corner closes the loop, five points in all.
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
