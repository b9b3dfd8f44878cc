/*
 * Builds a flat arrow from start_point_mm along dir_forward that turns its face toward the camera.
 * RefreshByCameraDir must run again whenever the camera turns, and it leaves both lists empty
 * without a camera.
 */
using Custom.Helper;
using System.Collections.Generic;
using UnityEngine;

namespace Embed
{
    public class GLObj3DFillAutoArrow : GLObj3DFill
    {
        public Vector3 start_point_mm { get; protected set; }
        public Vector3 dir_forward { get; protected set; }//正前
        public float length_mm { get; protected set; } = 100f;
        public float width_mm { get; protected set; } = 100f;
        public GLObj3DFillAutoArrow(Vector3 start_point_mm, Vector3 dir_forward, float length_mm, float width_mm)
        {
            this.start_point_mm = start_point_mm;
            this.dir_forward = dir_forward;
            this.length_mm = length_mm;
            this.width_mm = width_mm;
        }
        public override void RefreshByCameraDir(Camera camera)
        {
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
            if (camera == null)
            {
                return;
            }
            var camera_forward = camera.transform.forward;
            // This vector is perpendicular to both the arrow and the view direction, so the
            // arrow's width lies across the screen. If dir_forward is parallel to the view
            // direction, the cross product is zero and every point falls on the axis.
            var camera_right = Vector3.Cross(dir_forward, camera_forward);


            var half_length_mm = length_mm * 0.5f;
            var d_length_mm = length_mm - half_length_mm;

            var half_width_mm = width_mm * 0.5f;
            var d_width_mm = width_mm - half_width_mm;

            var a2 = half_width_mm * 0.5f;//横宽的一半
            var a4 = d_width_mm * 0.5f;

            // With length 100 and width 100, in (forward, right) terms: a1 (0,25), a3 (50,25), a5
            // (50,50), tip b1 (100,0), b5 (50,-50), b4 (50,-25), b2 (0,-25). This gives a shaft
            // half the width over the first half of the length, then a head the full width.
            var a1 = start_point_mm + camera_right.normalized * a2;
            var a3 = a1 + dir_forward.normalized * half_length_mm;
            var a5 = a3 + camera_right.normalized * a4;

            var b1 = start_point_mm + dir_forward.normalized * (length_mm);
            var b5 = b1 - dir_forward.normalized * d_length_mm - camera_right.normalized * (a2 + a4);
            var b4 = b5 + camera_right.normalized * (a4);
            var b2 = b4 - dir_forward.normalized * half_length_mm;

            points_mm.Add(a1);
            points_mm.Add(a3);
            points_mm.Add(a5);
            points_mm.Add(b1);
            points_mm.Add(b5);
            points_mm.Add(b4);
            points_mm.Add(b2);
            // Triangles 0-6-1 and 1-6-5 fill the shaft. Triangles 5-4-3, 1-5-3 and 2-1-3 fill the
            // head.
            ts.Add(0);
            ts.Add(6);
            ts.Add(1);
            ts.Add(1);
            ts.Add(6);
            ts.Add(5);
            ts.Add(5);
            ts.Add(4);
            ts.Add(3);
            ts.Add(1);
            ts.Add(5);
            ts.Add(3);
            ts.Add(2);
            ts.Add(1);
            ts.Add(3);
        }
    }
}
