/*
 * Builds the same rectangle as the outline version, centered at center_mm with width_sp across
 * dir_x_mm and length_sp along dir_y_mm, but as a filled polygon. The four corners become outs_mm
 * and are triangulated, and CheckRay tests world points against them.
 */
using System.Collections.Generic;
using Data.Common;
using UnityEngine;
namespace DrawObjs
{
    public class OrthographicRect_SP : OrthographicPolygon
    {
        public Vector2 center_mm { get; protected set; }
        public Vector2 dir_x_mm { get; protected set; }
        public Vector2 dir_y_mm { get; protected set; }
        public int length_sp { get; protected set; }
        public int width_sp { get; protected set; }

        public OrthographicRect_SP(Vector2 center_mm, Vector2 dir_x_mm, Vector2 dir_y_mm, int length_sp, int width_sp, int y)
        {
            this.center_mm = center_mm; this.dir_x_mm = dir_x_mm; this.dir_y_mm = dir_y_mm;
            this.length_sp = length_sp; this.width_sp = width_sp;
            this.order_mm = y;
            this.hole_mm = new List<List<Vector2>>();

            float half_width_mm = this.width_sp * 0.5f;
            float half_length_mm = this.length_sp * 0.5f;

            float x_offset_mm = half_width_mm;
            float y_offset_mm = half_length_mm;

            if (this.outs_mm == null) { this.outs_mm = new List<Vector2>(); }
            this.outs_mm.Clear();

            // The corners run in order around the rectangle, and the first corner is not repeated.
            // A zero direction vector normalizes to zero and collapses that side.
            this.outs_mm.Add(this.center_mm - this.dir_x_mm.normalized * x_offset_mm - this.dir_y_mm.normalized * y_offset_mm);
            this.outs_mm.Add(this.center_mm - this.dir_x_mm.normalized * x_offset_mm + this.dir_y_mm.normalized * y_offset_mm);
            this.outs_mm.Add(this.center_mm + this.dir_x_mm.normalized * x_offset_mm + this.dir_y_mm.normalized * y_offset_mm);
            this.outs_mm.Add(this.center_mm + this.dir_x_mm.normalized * x_offset_mm - this.dir_y_mm.normalized * y_offset_mm);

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
