/*
 * Holds a straight segment as a two-point draw line and picks it in screen space. CheckRay
 * projects both ends and the tested point through the camera, then accepts the point when it is
 * within w_sp of the segment and lies between the two ends.
 */
using System.Collections.Generic;
using Data.Common;
using UnityEngine;

namespace DrawObjs
{
	/// <summary>屏幕线，与距离无关，固定线宽（为了避免与OrthographicLine重名，后缀_SP=screen point）</summary>
	public class OrthographicLine_SP : OrthographicFillLine
	{
		/// <summary>线段起点</summary>
		public Vector2 start_mm { get; protected set; }

		/// <summary>线段终点</summary>
		public Vector2 end_mm { get; protected set; }

		/// <summary>线宽，单位:sp</summary>
		public int w_sp { get; protected set; }

		/// <summary>
		/// Leaves the endpoints, the width and the draw lines at their defaults.
		/// </summary>
		public OrthographicLine_SP() { }

		public OrthographicLine_SP(Vector2 start_mm, Vector2 end_mm, int w_sp, int y)
		{
			this.start_mm = start_mm; this.end_mm = end_mm; this.w_sp = w_sp;
			this.order_mm = y;
			this.draw_lines_mm = new List<List<Vector2>> { new List<Vector2> { this.start_mm, this.end_mm } };
		}

		public override void Check(CameraBase camera)
		{
		}

		public override bool CheckRay(Vector2 w_point_mm, CameraBase camera)
		{
			Vector2 start_sp = camera.WorldToScreenPoint_Orthographic(this.start_mm);
			Vector2 end_sp = camera.WorldToScreenPoint_Orthographic(this.end_mm);
			Vector2 point_sp = camera.WorldToScreenPoint_Orthographic(w_point_mm);
			if (GeometryHelper.GetDistance(start_sp, end_sp, point_sp) <= this.w_sp)
			{
				Vector2 start_sp_2_point_sp = point_sp - start_sp;
				Vector2 end_sp_2_point_sp = point_sp - end_sp;
				Vector2 start_sp_2_end_sp = end_sp - start_sp;
				// Both angles being at most 90 degrees means the point projects between the ends,
				// so the end caps are excluded. For ends (0,0) and (10,0) and point (12,1), the
				// angle at the end is above 90 and the test fails.
				if (Vector2.Angle(start_sp_2_point_sp.normalized, start_sp_2_end_sp.normalized) <= 90 &&
					Vector2.Angle(end_sp_2_point_sp.normalized, -start_sp_2_end_sp.normalized) <= 90)
				{
					return true;
				}
				return false;
			}
			return false;
		}
	}
}
