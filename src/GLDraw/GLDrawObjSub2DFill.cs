/*
 * Holds a filled shape as a point list plus a flat triangle index list and hit-tests it by
 * triangle containment. It can replace its geometry once with the curved version produced by
 * CurvedData, then marks itself so later calls change nothing.
 */
using HelperClass;
using System.Collections.Generic;
using UnityEngine;

namespace GLDraw
{
    /// <summary>
    /// 2D描画データ(塗りつぶすデータ)
    /// </summary>
    public class GLDrawObjSub2DFill : GLDrawObjSub2D
    {
        /// <summary>
        /// 座標情報(設計空間)
        /// </summary>
        public List<Vector2> points_mm { get; protected set; }

        /// <summary>
        /// 三角ポリゴンインデックス
        /// </summary>
        public List<int> ts { get; protected set; }

        /// <summary>
        /// Leaves points_mm and ts null, which CheckRayFill treats as no hit.
        /// </summary>
        public GLDrawObjSub2DFill()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="draw_points_mm"></param>
        /// <param name="draw_ts"></param>
        /// <param name="dpos_mm"></param>
        public GLDrawObjSub2DFill(List<Vector2> draw_points_mm, List<int> draw_ts, Vector2? dpos_mm = null)
        {
            //データの追加
            this.points_mm = draw_points_mm;
            this.ts = draw_ts;
            this.dpos_mm = dpos_mm;
        }

        /// <summary>
        /// レイチェック
        /// </summary>
        /// <param name="w_point_mm"></param>
        /// <returns></returns>
        public override bool CheckRay(EditorControl2D cam, Vector2 w_point_mm)
        {
            return CheckRayFill(w_point_mm, this.points_mm, this.ts, dpos_mm);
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

            // Points pass through GeometryHelper.Zoom with 0.001 before CurvedFill and with 1000
            // afterwards. ts is copied into a new list, so a null ts becomes empty and the list
            // previously held is not edited by CurvedFill.
            List<Vector2> v2s = GeometryHelper.Zoom(points_mm, 0.001f);
            List<int> v2trs = new List<int>();
            if (ts != null)
            {
                v2trs.AddRange(ts);
            }

            //曲線化
            curved.CurvedFill(ref v2s, ref v2trs);

            points_mm = GeometryHelper.Zoom(v2s, 1000);
            ts = v2trs;

            this.b_curved = true;
        }
    }
}
