/*
 * A filled shape anchored at a design-space centre, with triangle vertices stored as pixel offsets
 * from that centre's screen position. Only the anchor follows the camera mapping; the shape is
 * tested in pixels around it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GLDraw
{
    /// <summary>
    /// 2D描画データ(スクリーン空間の塗りつぶしデータ)
    /// </summary>
    public class GLDrawObjSub2DScreenFill : GLDrawObjSub2DScreen
    {
        /// <summary>
        /// センターからの相対位置(ピクセル)
        /// </summary>
        public List<Vector2> local_vs_sp { get; private set; }

        /// <summary>
        /// 三角インデックス
        /// </summary>
        public List<int> ts { get; private set; }

        public GLDrawObjSub2DScreenFill()
        {

        }

        public GLDrawObjSub2DScreenFill(Vector2 center_mm, List<Vector2> local_vs_sp, List<int> ts, Vector2? dpos_mm = null)
        {
            this.center_mm = center_mm;
            this.local_vs_sp = local_vs_sp;
            this.ts = ts;
            this.dpos_mm = dpos_mm;
        }

        /// <summary>
        /// レイチェック
        /// </summary>
        /// <param name="w_point_mm"></param>
        /// <returns></returns>
        public override bool CheckRay(EditorControl2D cam, Vector2 w_point_mm)
        {
            //生のスクリーンの座標にある奴を取得する
            Vector2 center_point_sp = cam.PlanePoint2MMToScreenPoint2(dpos_mm.HasValue == false ? center_mm : center_mm + dpos_mm.Value);

            //センターからの相対位置
            Vector2 p_bp = cam.PlanePoint2MMToScreenPoint2(w_point_mm) - center_point_sp;

            // The query point is made relative to the anchor in screen pixels, and dpos_mm is
            // already applied to the anchor, so no offset is passed. For example, an anchor at
            // (100, 50) and a click at (110, 55) test (10, 5) against local_vs_sp.
            return CheckRayFill(p_bp, local_vs_sp, ts, null);
        }
    }
}
