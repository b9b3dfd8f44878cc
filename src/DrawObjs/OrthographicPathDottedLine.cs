/*
 * Hit-tests an open polyline, stored in mm with an optional offset, by its screen-space distance
 * to the cursor. Check does nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace DrawObjs
{
    public class OrthographicPathDottedLine : OrthographicObjBase
    {
        public List<Vector2> path_mm { get; protected set; }//点的坐标
        public Vector2? dpos_mm { get; protected set; }//线的整体偏移量
        public int w_ray_sp { get; protected set; }//射线检测屏幕空间宽度
        public int w_draw_sp { get; protected set; }//绘制屏幕空间宽度
        public OrthographicPathDottedLine() { }
        public OrthographicPathDottedLine(List<Vector2> path_mm, int w_ray_sp, int w_draw_sp, int order_mm, Vector2? dpos_mm = null)
        {
            this.path_mm = path_mm;
            this.dpos_mm = dpos_mm;
            this.w_ray_sp = w_ray_sp;
            this.w_draw_sp = w_draw_sp;
            this.order_mm = order_mm;
        }
        public override void Check(CameraBase camera) { }
        /// <summary>
        /// Each segment from point i to point i+1 is shifted by dpos_mm (the cursor is not shifted)
        /// and projected to the screen. A hit needs the cursor within w_ray_sp screen units of the
        /// segment's line and between the perpendiculars at both ends. A w_ray_sp of 0 disables
        /// hits, and fewer than two points gives false.
        /// </summary>
        public override bool CheckRay(Vector2 w_point_mm, CameraBase camera)
        {
            if (w_ray_sp == 0)
            {
                return false;
            }
            if (path_mm == null || path_mm.Count < 2)
            {
                return false;
            }
            for (int i = 0; i < path_mm.Count - 1; i++)
            {
                Vector2 start = path_mm[i];
                Vector2 end = path_mm[i + 1];
                if (dpos_mm != null)
                {
                    start = start + dpos_mm.Value;
                    end = end + dpos_mm.Value;
                }
                Vector2 start2p = camera.WorldToScreenPoint_Orthographic(start);
                Vector2 end2p = camera.WorldToScreenPoint_Orthographic(end);
                Vector2 end12p = camera.WorldToScreenPoint_Orthographic(w_point_mm);
                var dis2p = GeometryHelper.GetDistance(start2p, end2p, end12p);
                if (dis2p <= w_ray_sp)
                {
                    Vector2 fx1 = end12p - start2p;
                    Vector2 fx2 = end12p - end2p;
                    Vector2 ffx1 = end2p - start2p;
                    // Both angles being at most 90 degrees means the cursor projects onto the
                    // segment itself. For a segment from (0,0) to (100,0), a cursor at (120,3)
                    // fails the test at the end point.
                    if (Vector2.Angle(fx1.normalized, ffx1.normalized) <= 90 &&
                        Vector2.Angle(fx2.normalized, -ffx1.normalized) <= 90)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
