/*
 * Turns a polyline into dashes for drawing: each segment becomes 40-long dashes with 20-long gaps,
 * and each dash is stored as a two-point list in path_mm. RefreshByCameraDir rebuilds them and
 * leaves the list empty without a camera or with fewer than two points.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Embed
{
    public class GLObj3DPathDotted : GLObj3DBase
    {
        public List<List<Vector3>> path_mm;
        private List<Vector3> old_path_mm;
        public int width_sp { get; protected set; } = 1;
        private float len = 40f;
        private float magin = 20;
        public GLObj3DPathDotted(List<Vector3> old_path_mm, int width_sp)
        {
            this.old_path_mm = old_path_mm;
            this.width_sp = width_sp;
        }
        public override void RefreshByCameraDir(Camera camera)
        {
            if (path_mm == null)
            {
                path_mm = new List<List<Vector3>>();
            }
            else
            {
                path_mm.Clear();
            }
            if (camera == null)
            {
                return;
            }
            if (old_path_mm == null || old_path_mm.Count < 2)
            {
                return;
            }
            for (int i = 0, end_i = old_path_mm.Count - 1; i < end_i; i++)
            {
                var p1 = old_path_mm[i];
                var p2 = old_path_mm[i + 1];
                // The screen point keeps its depth, so converting it back yields the same world
                // point up to float error.
                Vector3 p1_s = camera.WorldToScreenPoint(p1 / 1000);
                Vector3 p2_s = camera.WorldToScreenPoint(p2 / 1000);
                {
                    var temp = camera.ScreenToWorldPoint(p1_s) * 1000;
                    var temp1 = camera.ScreenToWorldPoint(p2_s) * 1000;
                    Get3D_DottedLine(temp, temp1, len, magin, ref path_mm);
                }
            }
        }
        private static List<List<Vector3>> Get3D_DottedLine(Vector3 p1, Vector3 p2, float len, float magin, ref List<List<Vector3>> list)
        {
            if (list == null)
            {
                list = new List<List<Vector3>>();
            }
            var between = Vector3.Distance(p1, p2);
            Vector3 my = p2 - p1;
            my.Normalize();

            // For a segment 130 long, 130/60 gives n = 2, so the dashes are 0-40 and 60-100 and
            // the final piece runs from 120 to 130.
            float len_total = between / (len + magin);
            int n = (int)len_total;
            for (int i = 0; i < n; i++)
            {
                var p = p1 + my * i * (len + magin);
                var p3 = p + my * len;
                list.Add(new List<Vector3>() { p, p3 });
            }
            // Always adds a final piece from the last dash start to p2. A zero-length segment
            // therefore gives a single piece from p1 to p2.
            list.Add(new List<Vector3>() { p1 + my * n * (len + magin), p2 });
            return list;
        }
    }
}
