/*
 * Builds a fixed rectangle that begins dis_sp out from center_mm along a direction turned by
 * angle, runs length_sp along it and spans width_sp across. Its four corners are stored as the
 * polygon outline and triangulated, and CheckRay tests a world point against them. The _sp sizes
 * are added straight onto the center coordinates with no camera conversion.
 */
using System.Collections.Generic;
using Data.Common;
using UnityEngine;

namespace DrawObjs
{
    /// <summary>线宽矩形圆弧线，与距离无关，固定线宽, 与 矩形两条边垂直,不跟随点移动而自发改变的线段，为了避免与OrthographicArcWLine重名，后缀_SP=screen point</summary>
    public class OrthographicArcLineW_SP : OrthographicPolygon
    {
        /// <summary>圆心</summary>
        public Vector2 center_mm { get; protected set; }

        /// <summary>角度</summary>
        public float angle { get; protected set; }

        /// <summary>半径</summary>
        public int dis_sp { get; protected set; }

        /// <summary>长</summary>
        public int length_sp { get; protected set; }

        /// <summary>宽</summary>
        public int width_sp { get; protected set; }

		public OrthographicArcLineW_SP(Vector2 center_mm, float angle, int dis_sp, int length_sp, int width_sp, int y)
		{
            this.center_mm = center_mm; this.angle = angle; this.dis_sp = dis_sp;
            this.length_sp = length_sp; this.width_sp = width_sp;
            this.order_mm = y;

            this.hole_mm = new List<List<Vector2>>();

            Vector2 temp_center_mm = this.center_mm;
            // The difference is just Vector2.right * 1000, and every use below is normalized, so
            // only its direction matters: the x axis turned by angle degrees.
            Vector2 temp_forward = GeometryHelper.Rotate((this.center_mm + Vector2.right * 1000f) - temp_center_mm, this.angle);
            Vector2 temp_forward_90 = GeometryHelper.Rotate(temp_forward, 90f);

            var width_mm = this.width_sp * 0.5f;

            // Take angle 0, center (0,0), dis_sp 10, length_sp 20, width_sp 4, and let p be the
            // unit perpendicular; the corners then walk (10,0)+2p, (30,0)+2p, (30,0)-2p and
            // (10,0)-2p, in that order.
            Vector2 start_temp = temp_center_mm + temp_forward.normalized * this.dis_sp + temp_forward_90.normalized * width_mm;
            Vector2 end_temp = start_temp + temp_forward.normalized * this.length_sp;
            Vector2 end_2_temp = end_temp - temp_forward_90.normalized * width_mm * 2f;
            Vector2 start_2_temp = end_2_temp - temp_forward.normalized * this.length_sp;

            var org_mm_0 = new List<Vector2> { start_temp, end_temp, end_2_temp, start_2_temp, };

            if (this.outs_mm == null) { this.outs_mm = new List<Vector2>(); }
            this.outs_mm.Clear();

            for (int i = 0; i < org_mm_0.Count; i++)
            {
                Vector2 v = org_mm_0[i];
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
			// The world point is tested directly, and the camera is not consulted.
			return GeometryHelper.CheckInPolygon(this.outs_mm, w_point_mm, 0.001f);
        }
    }
}
