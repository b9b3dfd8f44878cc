/*
 * Hit-tests the edges of a closed polygon, stored in mm with an optional offset, by their
 * screen-space distance to the cursor. Check does nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DrawObjs
{
    public class OrthographicPolygonLine : OrthographicObjBase
    {
        public List<Vector2> pol_mm { get; protected set; }//polygon顶点坐标
        public Vector2? dpos_mm { get; protected set; }//线的整体偏移量
        public int w_ray_sp { get; protected set; }//射线检测屏幕空间宽度
        public int w_draw_sp { get; protected set; }//绘制屏幕空间宽度
        public OrthographicPolygonLine() { }
        public OrthographicPolygonLine(List<Vector2> pol_mm, int w_ray_sp, int w_draw_sp, int order_mm, Vector2? dpos_mm = null)
        {
            this.pol_mm = pol_mm;
            this.dpos_mm = dpos_mm;
            this.w_ray_sp = w_ray_sp;
            this.w_draw_sp = w_draw_sp;
            this.order_mm = order_mm;
        }
        public override void Check(CameraBase camera) { }
        /// <summary>
        /// The cursor must lie within w_ray_sp screen units of an edge's line and between the
        /// perpendiculars at its ends. A w_ray_sp of 0 disables hits, and fewer than two vertices
        /// gives false.
        /// </summary>
        public override bool CheckRay(Vector2 w_point_mm, CameraBase camera)
        {
            if (w_ray_sp == 0)
            {
                return false;
            }
            if (pol_mm == null || pol_mm.Count < 2)
            {
                return false;
            }
            for (int i = 0; i < pol_mm.Count; i++)
            {
                Vector2 start = pol_mm[i];
                // The modulo wraps the last vertex back to the first, so all n edges are tested:
                // for A, B, C that is A-B, B-C and C-A. With two vertices, the same segment is
                // tested twice.
                Vector2 end = pol_mm[(i + 1) % pol_mm.Count];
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
                    // For an edge from (0,0) to (100,0), a cursor at (50,4) passes both angle
                    // tests.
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
