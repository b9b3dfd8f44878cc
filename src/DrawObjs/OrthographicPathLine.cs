/*
 * Holds a polyline, an optional offset and two widths. It picks the polyline in screen space
 * segment by segment, using the same distance and end-angle test as OrthographicLine_SP with
 * w_ray_sp as the limit.
 */
using System.Collections.Generic;
using Data.Common;
using UnityEngine;

namespace DrawObjs
{
	/// <summary>路径红色线条，用于撤销重做时候的异常描述</summary>
	public class OrthographicPathLine : OrthographicObjBase
	{
		/// <summary>路径,单位:mm</summary>
		public List<Vector2> path_mm { get; protected set; }

		/// <summary>增量,单位:mm</summary>
		public Vector2? dpos_mm { get; protected set; }

		/// <summary>射线宽度,单位:sp</summary>
		public int w_ray_sp { get; protected set; }

		/// <summary>绘制宽度,单位:sp</summary>
		public int w_draw_sp { get; protected set; }

		public OrthographicPathLine() { }

		public OrthographicPathLine(List<Vector2> path_mm, int w_ray_sp, int w_draw_sp, int order_mm, Vector2? dpos_mm = null)
		{
			// The caller's list is kept by reference, so later changes to that list change what
			// CheckRay sees.
			this.path_mm = path_mm;
			this.dpos_mm = dpos_mm;
			this.w_ray_sp = w_ray_sp;
			this.w_draw_sp = w_draw_sp;
			this.order_mm = order_mm;
		}

		public override void Check(CameraBase camera)
		{
		}

		public override bool CheckRay(Vector2 w_point_mm, CameraBase camera)
		{
			// A ray width of 0 turns picking off.
			if (this.w_ray_sp == 0) { return false; }
			if (this.path_mm == null || this.path_mm.Count < 2) { return false; }
			for (int i = 0; i < this.path_mm.Count - 1; i++)
			{
				Vector2 start_mm = this.path_mm[i];
				Vector2 end_mm = this.path_mm[i + 1];
				// The offset shifts each segment before projection; path_mm itself is left
				// unchanged.
				if (this.dpos_mm.HasValue) { start_mm += this.dpos_mm.Value; end_mm += this.dpos_mm.Value; }
				Vector2 start_sp = camera.WorldToScreenPoint_Orthographic(start_mm);
				Vector2 end_sp = camera.WorldToScreenPoint_Orthographic(end_mm);
				Vector2 point_sp = camera.WorldToScreenPoint_Orthographic(w_point_mm);
				// The first segment that passes returns true; a point past one segment's end can
				// still be caught by the next segment.
				if (GeometryHelper.GetDistance(start_sp, end_sp, point_sp) <= this.w_ray_sp)
				{
					Vector2 start_sp_2_point_sp = point_sp - start_sp;
					Vector2 end_sp_2_point_sp = point_sp - end_sp;
					Vector2 start_sp_2_end_sp = end_sp - start_sp;
					if (Vector2.Angle(start_sp_2_point_sp.normalized, start_sp_2_end_sp.normalized) <= 90 &&
						Vector2.Angle(end_sp_2_point_sp.normalized, -start_sp_2_end_sp.normalized) <= 90)
					{
						return true;
					}
				}
			}
			return false;
		}
	}
}
