/*
 * Builds a fixed disc of radius r around point_mm, perpendicular to the given normal, once in the
 * constructor. It uses the same fan layout as the camera-facing disc, but the base refresh does
 * not rebuild it when the camera moves.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Embed
{
    public class GLObj3DFillPoint : GLObj3DFill
    {
        public Vector3 point_mm { get; protected set; }
        public Vector3 normal { get; protected set; }
        public float r { get; protected set; } = 10;
        public GLObj3DFillPoint(Vector3 point_mm, Vector3 normal, float r)
        {
            this.point_mm = point_mm;
            this.normal = normal;
            this.r = r;

            if (points_mm == null)
            {
                points_mm = new List<Vector3>();
            }
            else
            {
                points_mm.Clear();
            }
            if (ts == null)
            {
                ts = new List<int>();
            }
            else
            {
                ts.Clear();
            }
            points_mm.Add(this.point_mm);
            // Uses world forward to get a rim direction perpendicular to the normal, unless the
            // normal is within 1 degree of parallel to it, then world right.
            var b = Vector3.right;
            var c = Vector3.Angle(this.normal, Vector3.forward);
            if (c > 1 && c < 179)
            {
                b = Vector3.Cross(this.normal, Vector3.forward);
            }
            else
            {
                c = Vector3.Angle(this.normal, Vector3.right);
                if (c > 1 && c < 179)
                {
                    b = Vector3.Cross(this.normal, Vector3.right);
                }
            }
            var item_angle = 36;
            // Rim points are spaced 36 degrees apart. Steps 0 and 10 use b unrotated, so they
            // coincide and the ring closes.
            for (int i = 0; i <= 10; i++)
            {
                var angle = item_angle * i;
                var item_b = b.normalized;
                switch (i)
                {
                    case 0:
                    case 10:
                        break;
                    default:
                        item_b = Custom.Helper.HelperGeo.RotateAngleAxis(b, angle, this.normal).normalized;
                        break;
                }
                points_mm.Add(this.point_mm + item_b * this.r);
            }
            // Creates fan triangles (0, i, i+1); the last one wraps to index 0 and has no area.
            for (int i = 1, end_i = points_mm.Count; i < end_i; i++)
            {
                var a = i;
                var b1 = (i + 1) % points_mm.Count;
                ts.Add(0);
                ts.Add(a);
                ts.Add(b1);
            }
        }
    }
}
