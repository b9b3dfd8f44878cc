/*
 * Hit-testing helpers shared by the 2D draw items, all taking a point in design space and
 * answering whether it touches the item. Filled items go through CheckRayFill, which tests the
 * point against each indexed triangle. Line items go through CheckRayLinePath or
 * CheckRayLinePolygon. Both use CheckRayLine, which converts every segment to screen space and
 * measures pixel distance. When dpos_mm has a value, it shifts the stored geometry before testing.
 * The base CheckRay reports no hit until a subclass overrides it.
 */
using HelperClass;
using UnityEngine;
using System.Collections.Generic;

namespace GLDraw
{
    /// <summary>
    /// 2D描画データbase
    /// </summary>
    public class GLDrawObjSub2D : GLDrawObjSubBase
    {
        /// <summary>
        /// 描画位置調整
        /// </summary>
        public Vector2? dpos_mm { get; protected set; }

        /// <summary>
        /// レイチェック
        /// </summary>
        public virtual bool CheckRay(EditorControl2D cam, Vector2 w_point_mm)
        {
            // Default for items with no hit area: a click never selects them unless a subclass
            // overrides this.
            return false;
        }

        /// <summary>
        /// レイチェック(塗りつぶしデータ用)
        /// </summary>
        /// <param name="w_point_mm">レイの開始点</param>
        /// <returns></returns>
        protected static bool CheckRayFill(Vector2 w_point_mm, List<Vector2> draw_points_mm, List<int> draw_ts, Vector2? dpos_mm)
        {
            //塗りつぶしの情報が無いなら終了
            if (draw_ts == null)
            {
                return false;
            }

            //座標情報が無いなら終了
            if (draw_points_mm == null)
            {
                return false;
            }

            //調整値
            Vector2 d2 = Vector2.zero;

            //描画位置を調整するなら
            if (dpos_mm.HasValue)
            {
                //調整値を入力
                d2 = dpos_mm.Value;
            }

            //三角ポリゴンの数だけ繰り返し
            for (int i = 0; i < draw_ts.Count - 2; i += 3)
            {
                //i番目のデータをリストに保存
                List<Vector2> points = new List<Vector2>() { draw_points_mm[draw_ts[i]] + d2, draw_points_mm[draw_ts[i + 1]] + d2, draw_points_mm[draw_ts[i + 2]] + d2 };

                //点が領域に含まれているなら
                if (GeometryHelper.CheckInPolygon(points, w_point_mm, 0.001f))
                {
                    // Returns at the first triangle that contains the point, so overlaps don't
                    // matter. Indices are read in groups of three: with 7 entries only the groups
                    // starting at 0 and 3 are tested, and the trailing index is ignored.
                    return true;
                }
            }

            //レイが何にも当たらないなら
            return false;
        }

        protected static bool CheckRayLinePath(EditorControl2D cam, Vector2 w_point_mm, List<Vector2> path_mm, int w_ray_sp, Vector2? dpos_mm)
        {
            // Open path: the last point is not joined back to the first.
            return CheckRayLine(cam, w_point_mm, path_mm, w_ray_sp, dpos_mm, false);
        }

        protected static bool CheckRayLinePolygon(EditorControl2D cam, Vector2 w_point_mm, List<Vector2> pol_mm, int w_ray_sp, Vector2? dpos_mm)
        {
            // Closed outline: an extra segment from the last point back to the first is also
            // tested.
            return CheckRayLine(cam, w_point_mm, pol_mm, w_ray_sp, dpos_mm, true);
        }

        /// <summary>
        /// レイチェック(線を当たり判定に使うデータ用)
        /// </summary>
        /// <param name="cam"></param>
        /// <param name="w_point_mm"></param>
        /// <returns></returns>
        private static bool CheckRayLine(EditorControl2D cam, Vector2 w_point_mm, List<Vector2> lines_mm, int w_ray_sp, Vector2? dpos_mm, bool b_close)
        {
            // The camera is what maps design-space points to screen pixels, so without one nothing
            // can be hit.
            if (cam == null)
            {
                return false;
            }

            //当たり判定を取らないなら
            if (w_ray_sp == 0)
            {
                //終了
                return false;
            }

            // A segment needs two points; a null list or a single point gives no hit.
            if (lines_mm == null || lines_mm.Count < 2)
            {
                return false;
            }

            // n trims the loop. With 4 points, a path (n = 1) tests segments 0-1, 1-2 and 2-3. A
            // closed outline (n = 0) also tests 3-0, since the next index wraps through the
            // modulo.
            int n = 1;
            if (b_close)
            {
                n = 0;
            }
            for (int i1 = 0; i1 < lines_mm.Count - n; i1++)
            {
                Vector2 p0_mm = lines_mm[i1];
                Vector2 p1_mm = lines_mm[(i1 + 1) % lines_mm.Count];

                //描画位置を調整するなら
                if (dpos_mm.HasValue)
                {
                    // Only the segment ends are shifted by dpos_mm; the query point is used as
                    // given.
                    p0_mm += dpos_mm.Value;
                    p1_mm += dpos_mm.Value;
                }

                //スクリーン空間の座標を取得
                Vector2 sp0 = cam.PlanePoint2MMToScreenPoint2(p0_mm);
                Vector2 sp1 = cam.PlanePoint2MMToScreenPoint2(p1_mm);
                // All three points are in screen space, so the distance is compared with w_ray_sp
                // in pixels.
                Vector2 spw = cam.PlanePoint2MMToScreenPoint2(w_point_mm);

                //距離を求める
                float dis_pw = GeometryHelper.GetDistance(sp0, sp1, spw);
                //当たり判定の大きさより近いなら
                if (dis_pw <= w_ray_sp)
                {
                    //ブロックへのベクトルを取得
                    Vector2 bp = (spw - sp0);
                    // If both angles are at most 90 degrees, the point projects between sp0 and
                    // sp1. A point near the line's extension beyond either end is therefore
                    // rejected, even when it lies within w_ray_sp.
                    Vector2 bp2 = (spw - sp1);

                    //ブロックの基線ベクトルを取得
                    Vector2 base_p = (sp1 - sp0);

                    //調査点がブロック内なら
                    if (Vector2.Angle(bp.normalized, base_p.normalized) <= 90 &&
                        Vector2.Angle(bp2.normalized, -base_p.normalized) <= 90)
                    {
                        //返却
                        return true;
                    }
                }
            }

            //当たらないならば
            return false;
        }
    }
}
