/*
 * Builds a pie-slice polygon from an arc of radius r_sp around center_mm, running from start_angel
 * to end_angel, followed by the center itself. LineOpen produces the arc from three points on the
 * circle. The outline is triangulated, and CheckRay tests world points against it. As in the other
 * _sp shapes, r_sp is used directly as a distance in center coordinates.
 */
using System.Collections.Generic;
using Data.Common;
using UnityEngine;

namespace DrawObjs
{
    public class OrthographicFan_SP : OrthographicPolygon
    {
        /// <summary>圆心</summary>
        public Vector2 center_mm { get; protected set; }

        /// <summary>起始角度(ox方向为基准角度)</summary>
        public float start_angel { get; protected set; }

        /// <summary>结束角度(ox方向为基准角度)</summary>
        public float end_angel { get; protected set; }

        /// <summary>中分角</summary>
        public float center_angel { get; protected set; }

        /// <summary>半径</summary>
        public int r_sp { get; protected set; }

        public OrthographicFan_SP(Vector2 center_mm, float start_angel, float end_angel, float center_angel, int r_sp, int y)
		{
            this.center_mm = center_mm;
			this.start_angel = start_angel; this.end_angel = end_angel; this.center_angel = center_angel;
			this.r_sp = r_sp;
			this.order_mm = y;

            this.hole_mm = new List<List<Vector2>>();

            Vector2 temp_center_mm = this.center_mm;
            // This is just Vector2.right * 1000, and each turned copy is normalized below, so all
            // three directions are the x axis turned by the given angle in degrees.
            Vector2 temp_forward = (this.center_mm + Vector2.right * 1000f) - temp_center_mm;
			Vector2 temp_forward_start = GeometryHelper.Rotate(temp_forward, this.start_angel);
			Vector2 temp_forward_end = GeometryHelper.Rotate(temp_forward, this.end_angel);
			Vector2 temp_forward_center = GeometryHelper.Rotate(temp_forward, this.center_angel);

            Vector2 temp_start = temp_center_mm + temp_forward_start.normalized * this.r_sp;
            // The middle point lies on the same circle along center_angel; it is encoded and
            // passed with start and end as the arc's parameter.
            Vector2 temp_middle = temp_center_mm + temp_forward_center.normalized * this.r_sp;
            Vector2 temp_end = temp_center_mm + temp_forward_end.normalized * this.r_sp;

			LineOpen temp_row = LineOpen.Get(EnumLineType.lineopen_arc, temp_start, temp_end, LineOpenArc.CconversionParameterString(temp_middle));

            List<Vector2> path = new List<Vector2>();
			path.AddRange(temp_row.GetPaths());
			// Appending the apex after the arc points makes the outline run from the arc end back
			// to the center, which forms the wedge.
			path.Add(temp_center_mm);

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
