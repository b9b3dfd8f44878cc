/*
 * Stores a closed outline in design space together with a pixel hit width and a draw width.
 * CheckRay also tests the segment from the last point back to the first. Curved replaces the
 * points, once only, with CurvedData's curved version.
 */
using HelperClass;
using System.Collections.Generic;
using UnityEngine;

namespace GLDraw
{
    /// <summary>
    /// 2D描画データ(多角形線)
    /// </summary>
    public class GLDrawObjSub2DPolygonLine : GLDrawObjSub2D
    {
        /// <summary>
        /// 多角形を描画する線(設計空間)
        /// </summary>
        public List<Vector2> pol_mm { get; protected set; }

        /// <summary>
        /// マウスとの当たり判定をどのくらい厳しくするか
        /// </summary>
        public int w_ray_sp { get; protected set; }

        /// <summary>
        /// 線の太さ
        /// </summary>
        public int w_draw_sp { get; protected set; }

        /// <summary>
        /// A w_ray_sp of 0 makes CheckRay report no hit for this outline.
        /// </summary>
        public GLDrawObjSub2DPolygonLine(List<Vector2> pol_mm,
                                                int w_ray_sp,
                                                int w_draw_sp, Vector2? dpos_mm = null)
        {
            this.pol_mm = pol_mm;
            this.w_ray_sp = w_ray_sp;
            this.w_draw_sp = w_draw_sp;
            this.dpos_mm = dpos_mm;
        }

        /// <summary>
        /// レイチェック
        /// </summary>
        /// <param name="w_point_mm"></param>
        /// <returns></returns>
        public override bool CheckRay(EditorControl2D cam, Vector2 w_point_mm)
        {
            return CheckRayLinePolygon(cam, w_point_mm, pol_mm, w_ray_sp, dpos_mm);
        }

        public override void Curved(Curved.CurvedData curved)
        {
            if (curved == null)
            {
                return;
            }

            //曲線データ化済みなら
            if (this.b_curved)
            {
                return;
            }

            // The points are scaled with 0.001 for CurvedLine and with 1000 afterwards. b_curved
            // stops a second call from curving points that are already curved.
            List<Vector2> v2s = GeometryHelper.Zoom(pol_mm, 0.001f);

            curved.CurvedLine(ref v2s);

            pol_mm = GeometryHelper.Zoom(v2s, 1000);

            this.b_curved = true;
        }
    }
}
