/*
 * Builds a filled lock icon around a centre point, closed or open depending on b_lock. It traces
 * an outer outline from three-point corner pieces and adds a ring of keyhole points. For the
 * closed form it also adds a separate inner contour under the shackle. P2tHelper.GetTriangles
 * turns these contours into the points and triangle indices that the inherited fill hit test and
 * curving use. The constructor fills the fields and then builds the shape, rotating it about the
 * centre by angle.
 */
using HelperClass;
using System.Collections.Generic;
using UnityEngine;

namespace GLDraw
{
    /// <summary>
    /// 2D描画データ(塗りつぶすデータ)
    /// </summary>
    public class GLDrawObjSub2DFillLock : GLDrawObjSub2DFill
    {
        /// <summary>
        /// 中心座標
        /// </summary>
        public Vector2 center { get; protected set; }

        /// <summary>
        /// 大きさ
        /// </summary>
        public int size_mm { get; protected set; }

        /// <summary>
        /// 鍵がかかっているかどうか
        /// </summary>
        public bool b_lock { get; protected set; }

        /// <summary>
        /// 角度
        /// </summary>
        public int angle { get; protected set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="center"></param>
        /// <param name="size_mm"></param>
        /// <param name="b_lock"></param>
        /// <param name="angle"></param>
        public GLDrawObjSub2DFillLock( Vector2 center,
                                        int size_mm,
                                        bool b_lock,
                                        int angle, Vector2? dpos_mm = null)
        {
            //データの追加
            this.center = center;
            // Init reads center, size_mm, b_lock and angle, so all of them must be set before it
            // runs.
            this.size_mm = size_mm;
            this.b_lock = b_lock;
            this.angle = angle;
            this.dpos_mm = dpos_mm;

            //データの作成
            Init();
        }

        /// <summary>
        /// 鍵データの作成
        /// </summary>
        private void Init()
        {
            List<Vector2> draw_points_mm = new List<Vector2>();
            List<int> draw_ts = new List<int>();

            //線情報
            List<List<Vector2>> lines = new List<List<Vector2>>();

            //鍵がかかっているなら
            if (b_lock)
            {
                // Both builders share the body, corners and keyhole; they differ only in how the
                // shackle is shaped.
                GetLock2D(center, size_mm, ref draw_points_mm, ref draw_ts, ref lines);
            }
            //鍵がかかっていないなら
            else
            {
                GetUnLock2D(center, size_mm, ref draw_points_mm, ref draw_ts, ref lines);
            }

            //2D描画用の座標系に変更
            points_mm = draw_points_mm;
            ts = draw_ts;

            //回転させるなら
            if (points_mm != null && angle % 360 != 0)
            {
                //座標情報の数だけ繰り返し
                for (int i = 0; i < points_mm.Count; i++)
                {
                    // Rotation is about center, not the origin, by angle as given. An angle of 360
                    // or -720 skips the loop because angle % 360 is 0, while 450 is passed on
                    // whole rather than reduced to 90.
                    Vector2 v = points_mm[i];
                    //回転させたものを代入
                    points_mm[i] = center + GeometryHelper.Rotate(v - center, angle);
                }
            }
        }

        /// <summary>
        /// 3頂点データを取得
        /// </summary>
        /// <param name="point"></param>
        /// <param name="dx"></param>
        /// <param name="dy"></param>
        /// <returns></returns>
        private List<Vector2> GetThreePoint(Vector2 point, float dx, float dy)
        {
            //開始点を代入
            Vector2 p0 = point;
            //終了地点
            Vector2 p2 = p0 + new Vector2(dx, dy);
            // p1 sits off the midpoint of p0-p2 by a tenth of the chord length, along the chord
            // turned by 90 through GeometryHelper.Rotate. For dx 3 and dy 4 the chord is 5 long,
            // so p1 lies 0.5 from p0 + (1.5, 2), giving a slightly bowed three-point corner.
            Vector2 dir = GeometryHelper.Rotate(p2 - p0, 90);
            //座標間の距離
            float dis = Vector2.Distance(p0, p2);
            //調査点
            Vector2 p1 = (p0 + p2) * 0.5f + dir.normalized * dis * 0.1f;

            //返却
            return new List<Vector2>() { p0, p1, p2, };
        }

        /// <summary>
        /// 鍵かかってる
        /// </summary>
        /// <param name="co2"></param>
        /// <param name="size"></param>
        /// <param name="vs"></param>
        /// <param name="trs"></param>
        /// <param name="lines"></param>
        protected void GetLock2D( Vector2 co2,
                                    float size,
                                    ref List<Vector2> vs,
                                    ref List<int> trs,
                                    ref List<List<Vector2>> lines)
        {
            //係数
            float f65 = size * 2.0f * 0.6f;
            // f65 and f75 set the overall width and height. For size 100 they are 120 and 140, and
            // the outline below spans x from -60 to 60 and y from -70 to 70 around co2.
            float f75 = size * 2.0f * 0.7f;

            //調整率
            float left_st = 0.15f;
            float right_ed = 0.15f;
            float tate_tyou = 0.35f;

            // These are fractions of the height. left2_mae is 1 - 0.35 - 0.3 - 0.15 = 0.2, so the
            // vertical runs 0.15 + 0.35 + 0.15 + 0.2 + 0.15 on each side add up to the full
            // height.
            float left2_mae = 1 - tate_tyou - left_st * 2 - right_ed;

            // migi_ue is 1 - 0.3 - 0.3 = 0.4. Together with four corner widths of 0.15, the top
            // run spans the full width.
            float migi_ue = 1 - left_st * 2 - right_ed * 2;

            List<Vector2> p1, p2, p3, p4, p5, p6;

            //鍵の左三角
            p1 = GetThreePoint(co2 + new Vector2(-f65 * 0.5f + f65 * left_st, -f75 * 0.5f), -f65 * left_st, f75 * left_st);

            //鍵の左2三角
            p2 = GetThreePoint(p1[p1.Count - 1] + new Vector2(0, f75 * tate_tyou), f65 * left_st, f75 * left_st);

            //足描画
            p3 = GetThreePoint(p2[p2.Count - 1] + new Vector2(0, f75 * left2_mae), f65 * right_ed, f75 * right_ed);

            //足描画
            p4 = GetThreePoint(p3[p3.Count - 1] + new Vector2(f65 * migi_ue, 0), f65 * right_ed, -f75 * right_ed);

            p5 = GetThreePoint(p4[p4.Count - 1] + new Vector2(0, -f75 * left2_mae), f65 * left_st, -f75 * left_st);

            p6 = GetThreePoint(p5[p5.Count - 1] + new Vector2(0, -f75 * tate_tyou), -f65 * left_st, -f75 * left_st);

            // Each corner starts from the previous corner's last point plus a straight run, so the
            // six corners (18 points) trace the outer contour in one direction and must be
            // appended in this order.
            List<Vector2> append_v2 = new List<Vector2>();
            append_v2.AddRange(p1);
            append_v2.AddRange(p2);
            append_v2.AddRange(p3);
            append_v2.AddRange(p4);
            append_v2.AddRange(p5);
            append_v2.AddRange(p6);

            //ひもっぽいように
            List<List<Vector2>> paths = new List<List<Vector2>>();

            //足の大きさ調整
            float open_r = 0.11f;
            // These set the shackle's inner edge. open_r insets it from the shoulders, right_ed2 =
            // 0.15 - 0.055 = 0.095 gives smaller corners, and migi_ue2 = 0.3 + 0.4 - 0.22 - 0.19 =
            // 0.29 fills the rest. With size 100 the inner edge spans x from -28.8 to 28.8.
            float right_ed2 = right_ed - open_r * 0.5f;
            float migi_ue2 = right_ed * 2 + migi_ue - open_r * 2 - right_ed2 * 2;

            List<Vector2> path0 = new List<Vector2>();

            // path0 starts level with the end of p2, moved inward by f65 * open_r (13.2 for size
            // 100), and ends at the matching point left of p5[0]. That gives it 1 + 3 + 3 + 1 = 8
            // points.
            path0.Add(p2[p2.Count - 1] + new Vector2(f65 * open_r, 0));

            //足描画
            List<Vector2> path1 = GetThreePoint(path0[path0.Count - 1] + new Vector2(0, f75 * left2_mae), f65 * right_ed2, f75 * right_ed2);

            //足描画
            List<Vector2> path2 = GetThreePoint(path1[path1.Count - 1] + new Vector2(f65 * migi_ue2, 0), f65 * right_ed2, -f75 * right_ed2);



            path0.AddRange(path1);
            path0.AddRange(path2);
            path0.Add(p5[0] + new Vector2(-f65 * open_r, 0));

            paths.Add(path0);

            /////////////

            List<Vector2> v0 = new List<Vector2>();

            int len = 15;
            float radian = 360.0f / len;

            // Keyhole ring: for size 100 its centre is 140 * (-0.5 + 0.325) = -24.5 from co2 in y,
            // r is 0.15 * 140 * 0.7 = 14.7, and its 15 points are 24 degrees apart.
            Vector2 center = co2 + new Vector2(0, f75 * (-0.5f + (left_st * 2 + tate_tyou) * 0.5f));
            float r = left_st * f75 * 0.7f;
            for (int i = 0; i < len; i++)
            {
                Vector2 p = center + GeometryHelper.Rotate(Vector2.right, i * radian) * r;

                v0.Add(p);
            }

            paths.Add(v0);

            ////////////

            //三角ポリゴンを取得
            var result = P2tHelper.GetTriangles(append_v2, paths, 1.0f);

            //取得
            vs = result.points;
            // vs and trs are replaced by the triangulation's own lists rather than filled, which
            // is why they are passed by ref.
            trs = result.triangles;

            //線の頂点を取得
            List<Vector2> vs_1 = new List<Vector2>();

            //線を構成
            for (int i = 0; i <= append_v2.Count; i++)
            {
                // Each outline is closed by visiting index Count once more, which the modulo maps
                // to 0, so 18 outline points give 19 line points.
                Vector2 v = append_v2[i % append_v2.Count];

                vs_1.Add(v);
            }

            //線追加
            lines.Add(vs_1);

            //パス線取得
            for (int i = 0; i < paths.Count; i++)
            {
                // Each path is closed the same way: path0's 8 points give 9, and the 15-point ring
                // gives 16.
                vs_1 = new List<Vector2>();

                //線を構成
                for (int i2 = 0; i2 <= paths[i].Count; i2++)
                {
                    Vector2 v = paths[i][i2 % paths[i].Count];

                    vs_1.Add(v);
                }

                lines.Add(vs_1);
            }
        }

        /// <summary>
        /// Builds the same body, corners and keyhole as GetLock2D, but moves the shackle right by
        /// f65 * x_open. Its inner edge is merged into the outer outline instead of forming a
        /// separate path.
        /// </summary>
        protected void GetUnLock2D(Vector2 co2,
                                    float size,
                                    ref List<Vector2> vs,
                                    ref List<int> trs,
                                    ref List<List<Vector2>> lines)
        {
            //係数
            float f65 = size * 2.0f * 0.6f;
            float f75 = size * 2.0f * 0.7f;

            //調整率
            float left_st = 0.15f;
            float right_ed = 0.15f;
            float tate_tyou = 0.35f;

            float left2_mae = 1 - tate_tyou - left_st * 2 - right_ed;

            float migi_ue = 1 - left_st * 2 - right_ed * 2;

            //足の大きさ調整
            float open_r = 0.11f;
            float right_ed2 = right_ed - open_r * 0.5f;
            float migi_ue2 = right_ed * 2 + migi_ue - open_r * 2 - right_ed2 * 2;

            // x_open = 0.11 + 0.19 + 0.29 = 0.59, a shift of 70.8 for size 100. This moves p3 to
            // start at x 28.8, the same as ed, and p7 to start at x 42, the same as p5[0], so the
            // shifted legs line up with the body.
            float x_open = open_r + right_ed2 * 2 + migi_ue2;

            List<Vector2> p1, p2, p3, p4, p5, p6;
            //鍵の左三角
            p1 = GetThreePoint(co2 + new Vector2(-f65 * 0.5f + f65 * left_st, -f75 * 0.5f), -f65 * left_st, f75 * left_st);

            //鍵の左2三角
            p2 = GetThreePoint(p1[p1.Count - 1] + new Vector2(0, f75 * tate_tyou), f65 * left_st, f75 * left_st);

            //足描画
            p3 = GetThreePoint(p2[p2.Count - 1] + new Vector2(0, f75 * left2_mae), f65 * right_ed, f75 * right_ed);
            //足描画
            p4 = GetThreePoint(p3[p3.Count - 1] + new Vector2(f65 * migi_ue, 0), f65 * right_ed, -f75 * right_ed);

            p5 = GetThreePoint(p4[p4.Count - 1] + new Vector2(0, -f75 * left2_mae), f65 * left_st, -f75 * left_st);

            p6 = GetThreePoint(p5[p5.Count - 1] + new Vector2(0, -f75 * tate_tyou), -f65 * left_st, -f75 * left_st);

            //足の部分(p3,p4)を右に移動させる
            Vector2 p1_4 = p2[p2.Count - 1];
            Vector2 st = p1_4 + new Vector2(f65 * open_r, 0);
            Vector2 ed = p5[0] + new Vector2(-f65 * open_r, 0);
            // Here center is the right shoulder point p5[0], not the keyhole centre, which is
            // center2 below.
            Vector2 center = p5[0];
            for (int i = 0; i < p3.Count; i++)
            {
                //右に移動
                p3[i] += new Vector2(f65 * x_open, 0);
            }

            for (int i = 0; i < p4.Count; i++)
            {
                //右に移動
                p4[i] += new Vector2(f65 * x_open, 0);
            }

            //足描画
            List<Vector2> p7 = GetThreePoint(st + new Vector2(0, f75 * left2_mae), f65 * right_ed2, f75 * right_ed2);
            //足描画
            List<Vector2> p8 = GetThreePoint(p7[p7.Count - 1] + new Vector2(f65 * migi_ue2, 0), f65 * right_ed2, -f75 * right_ed2);

            for (int i = 0; i < p7.Count; i++)
            {
                //右に移動
                p7[i] += new Vector2(f65 * x_open, 0);
            }
            for (int i = 0; i < p8.Count; i++)
            {
                //右に移動
                p8[i] += new Vector2(f65 * x_open, 0);
            }

            //描画順を変更
            p7.Reverse();
            // Reversed so the inner edge runs from right to left, back toward p5, keeping the
            // single outline going in one direction.
            p8.Reverse();

            List<Vector2> append_v2 = new List<Vector2>();
            append_v2.AddRange(p1);
            append_v2.AddRange(p2);
            // The outline runs: left corners p1 and p2, across to ed, up the shifted outer shackle
            // p3 and p4, down to the shifted shoulder and ed, back along the reversed inner edge
            // p8 and p7, then p5 and p6. That is 27 points in all.
            append_v2.Add(ed);
            append_v2.AddRange(p3);
            append_v2.AddRange(p4);
            append_v2.Add(center + new Vector2(f65 * x_open, 0));
            append_v2.Add(ed + new Vector2(f65 * x_open, 0));
            append_v2.AddRange(p8);
            append_v2.AddRange(p7);
            append_v2.AddRange(p5);
            append_v2.AddRange(p6);

            //ひもっぽいように
            List<List<Vector2>> paths = new List<List<Vector2>>();

            List<Vector2> v0 = new List<Vector2>();

            int len = 15;
            float radian = 360.0f / len;

            Vector2 center2 = co2 + new Vector2(0, f75 * (-0.5f + (left_st * 2 + tate_tyou) * 0.5f));
            float r = left_st * f75 * 0.7f;
            for (int i = 0; i < len; i++)
            {
                Vector2 p = center2 + GeometryHelper.Rotate(Vector2.right, i * radian) * r;

                v0.Add(p);
            }

            // Only the keyhole ring goes into paths, because the shackle's inner edge is already
            // part of append_v2.
            paths.Add(v0);

            ////////////

            //三角ポリゴンを取得
            var result = P2tHelper.GetTriangles(append_v2, paths, 1.0f);

            //取得
            vs = result.points;
            trs = result.triangles;

            //線の頂点を取得
            List<Vector2> vs_1 = new List<Vector2>();

            //線を構成
            for (int i = 0; i <= append_v2.Count; i++)
            {
                // Closing the outline repeats the first point, so 27 points become 28.
                Vector2 v = append_v2[i % append_v2.Count];

                vs_1.Add(v);
            }

            //線追加
            lines.Add(vs_1);

            //パス線取得
            for (int i = 0; i < paths.Count; i++)
            {
                vs_1 = new List<Vector2>();

                //線を構成
                for (int i2 = 0; i2 <= paths[i].Count; i2++)
                {
                    Vector2 v = paths[i][i2 % paths[i].Count];

                    vs_1.Add(v);
                }

                lines.Add(vs_1);
            }
        }
    }
}
