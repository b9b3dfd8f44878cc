/*
 * A closed outline anchored at a design-space centre, with points stored as pixel offsets from the
 * anchor's screen position. CheckRay maps the anchor and the query point to the screen. It then
 * reports a hit when the point lies within w_ray_sp pixels of an edge, including the closing edge,
 * and projects between that edge's ends.
 */
using HelperClass;
using System.Collections.Generic;
using UnityEngine;

namespace GLDraw
{
    /// <summary>
    /// 2D描画データ(スクリーンデータ)
    /// </summary>
    public class GLDrawObjSub2DScreenPolygonLine : GLDrawObjSub2DScreen
    {
        /// <summary>
        /// 当たり判定の大きさ(ピクセル)
        /// </summary>
        public int? w_ray_sp { get; private set; }

        /// <summary>
        /// 線の太さ(ピクセル)
        /// </summary>
        public int? w_draw_sp { get; private set; }

        /// <summary>
        /// センターからの相対位置(ピクセル空間)
        /// </summary>
        public List<Vector2> local_pol_lines_sp { get; private set; }

        public GLDrawObjSub2DScreenPolygonLine()
        {
        }

        public GLDrawObjSub2DScreenPolygonLine(Vector2 center_mm,
                                                List<Vector2> local_pol_lines_sp,
                                                int? w_ray_sp,
                                                int? w_draw_sp, Vector2? dpos_mm = null)
        {
            this.center_mm = center_mm;
            this.local_pol_lines_sp = local_pol_lines_sp;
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
            // A null w_ray_sp means the outline is never picked.
            if (w_ray_sp.HasValue == false)
            {
                return false;
            }

            if (cam == null)
            {
                return false;
            }

            //線情報
            List<Vector2> lines_sp = local_pol_lines_sp;

            //線情報がないなら
            if (lines_sp == null)
            {
                return false;
            }

            //生のスクリーンの座標にある奴を取得する
            Vector2 center_point_sp = cam.PlanePoint2MMToScreenPoint2(dpos_mm.HasValue == false ? center_mm : center_mm + dpos_mm.Value);
            // The anchor and the query point are both in pixels, so the local offsets add directly
            // and w_ray_sp is compared in pixels.
            Vector2 w_point_sp = cam.PlanePoint2MMToScreenPoint2(w_point_mm);

            //線情報の数だけループ
            for (int i = 0; i < lines_sp.Count; i++)
            {
                //開始点と終了点
                Vector2 p0 = center_point_sp + lines_sp[i];
                // The loop runs once per point and the modulo wraps the last index, so with 4
                // points it tests 0-1, 1-2, 2-3 and the closing edge 3-0.
                Vector2 p1 = center_point_sp + lines_sp[(i + 1) % lines_sp.Count];

                //作成点と線の距離
                float dis_pw = GeometryHelper.GetDistance(p0, p1, w_point_sp);
                //当たり判定の大きさより近いなら
                if (dis_pw <= w_ray_sp.Value)
                {
                    //線の中の調査点かどうか
                    Vector2 p0w = w_point_sp - p0;
                    Vector2 p1w = w_point_sp - p1;
                    Vector2 bdir = p1 - p0;
                    // Both angles at most 90 degrees means the point projects between p0 and p1,
                    // which rejects points near the edge's extension past either end.
                    if (Vector2.Angle(p0w.normalized, bdir.normalized) <= 90 &&
                        Vector2.Angle(p1w.normalized, -bdir.normalized) <= 90)
                    {
                        //対象を返却
                        return true;
                    }
                }
            }

            //あたらないなら
            return false;
        }
    }
}
