using HelperClass;
using System.Collections.Generic;
using UnityEngine;

namespace GLDraw
{
    /// <summary>
    /// 2D描画データ(塗りつぶすデータ)
    /// </summary>
    public class GLDrawObjSub2DPoint : GLDrawObjSub2DFill
    {
        /// <summary>
        /// 座標情報(設計空間)
        /// </summary>
        public Vector2 point_mm { get; protected set; }

        /// <summary>
        /// 大きい半径
        /// </summary>
        public int r_mm_big { get; protected set; }

        /// <summary>
        /// 小さい半径(0なら塗りつぶしの円)
        /// </summary>
        public int r_mm_small { get; protected set; }

        /// <summary>
        /// 円の分割数
        /// </summary>
        public int num { get; protected set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="point_mm"></param>
        /// <param name="r_mm_big"></param>
        /// <param name="r_mm_small"></param>
        /// <param name="num"></param>
        public GLDrawObjSub2DPoint( Vector2 point_mm, 
                                        int r_mm_big, 
                                        int r_mm_small, 
                                        int num, Vector2? dpos_mm = null)
        {
            // r_mm_small = 0 picks a solid disc; any other value builds a ring between the two
            // radii.
            this.point_mm = point_mm;
            this.r_mm_big = r_mm_big;
            this.r_mm_small = r_mm_small;
            this.num = num;
            this.dpos_mm = dpos_mm;

            // Locals hide the properties of the same name, which are only set once the mesh is
            // done.
            List<Vector2> points_mm = new List<Vector2>();
            List<int> ts = new List<int>();

            //リングタイプでないなら
            if (this.r_mm_small == 0)
            {
                //円を塗りつぶす
                GetCircularFill(ref points_mm, ref ts, this.point_mm, this.r_mm_big, this.num);
            }
            else
            {
                GetCircularFill(ref points_mm, ref ts, this.point_mm, this.r_mm_big, this.r_mm_small, this.num);
            }

            // The properties are only assigned after the mesh is built, so they are never seen
            // half filled.
            this.points_mm = points_mm;
            this.ts = ts;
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

        /// <summary>
        /// 円形の頂点情報を作る関数
        /// </summary>
        /// <param name="point_mm"></param>
        /// <param name="r_mm"></param>
        /// <param name="num"></param>
        public static List<Vector2> GetCircularList(Vector2 point_mm, int r_mm, int num)
        {
            // Fewer than 3 points cannot enclose an area, so num is raised to 3.
            if (num < 3)
            {
                //3個より少ないと作れない
                num = 3;
            }

            //point_mmからの位置を示したVector2のリストを作る
            // Each angle is i * 360 / num in whole degrees, so the points spread round the full
            // circle; above 360 points some angles repeat.
            Vector2 p0 = new Vector2(1, 0);
            List<Vector2> ks = new List<Vector2>();

            //num数だけ繰り返し
            for (int i = 0; i < num; i++)
            {
                //回転させる
                Vector2 p = point_mm + GeometryHelper.Rotate(p0, i * 360 / num) * r_mm;
                //追加
                ks.Add(p);
            }

            // Points are placed anticlockwise from the +x axis at distance r_mm from the centre.
            return ks;
        }

        /// <summary>
        /// 中心から角度を見て三角ポリゴンを作る
        /// </summary>
        /// <param name="points_mm"></param>
        /// <param name="ts"></param>
        /// <param name="point_mm"></param>
        /// <param name="r_mm"></param>
        /// <param name="num"></param>
        public static void GetCircularFill(ref List<Vector2> points_mm, ref List<int> ts, Vector2 point_mm, int r_mm, int num)
        {
            //フィールドがNullなら
            if (points_mm == null)
            {
                // A null list is replaced, not an error, and the caller gets the new list through
                // ref.
                points_mm = new List<Vector2>();
            }
            //フィールドがNullなら
            if (ts == null)
            {
                ts = new List<int>();
            }

            //センターを追加して
            points_mm.Add(point_mm);
            //円を作る
            var datas = GetCircularList(point_mm, r_mm, num);

            //座標を群を作る
            points_mm.AddRange(datas);

            //座標の数だけ繰り返し
            for (int i = 0; i < datas.Count; i++)
            {
                // Indices assume the centre is at 0 and the rim at 1..num, so points_mm must be
                // empty on entry or the indices will point at the wrong vertices.
                ts.Add(0);
                ts.Add(i + 1);
                if(i == datas.Count-1)
                {
                    // The last fan triangle wraps back to the first rim point, index 1, not 0,
                    // which is the centre.
                    ts.Add(1);
                }
                else {
                    ts.Add(i + 2);
                }
            }
        }

        /// <summary>
        /// リング形の三角ポリゴンを作る
        /// </summary>
        /// <param name="points_mm"></param>
        /// <param name="ts"></param>
        /// <param name="point_mm"></param>
        /// <param name="r_mm1"></param>
        /// <param name="r_mm2"></param>
        /// <param name="num"></param>
        public static void GetCircularFill(ref List<Vector2> points_mm, ref List<int> ts, Vector2 point_mm, int r_mm1, int r_mm2, int num)
        {
            //フィールドがNullなら
            if (points_mm == null)
            {
                // A null list is replaced and returned through ref.
                points_mm = new List<Vector2>();
            }
            //フィールドがNullなら
            if (ts == null)
            {
                ts = new List<int>();
            }

            //円を作る
            var datas = GetCircularList(point_mm, r_mm1, num);
            // Both rings use the same num, so point i of the inner ring lines up with point i of
            // the outer one.
            var datas2 = GetCircularList(point_mm, r_mm2, num);

            //座標を群を作る
            points_mm.AddRange(datas);
            // The outer ring takes indices 0..c-1 and the inner ring c..2c-1; the indices assume
            // points_mm was empty on entry.
            points_mm.AddRange(datas2);

            //座標の数だけ繰り返し
            for (int i = 0; i < datas.Count; i++)
            {
                int c = datas.Count;
                ts.Add(i);
                // Each step makes two triangles that fill the band between outer points i, i+1 and
                // inner points i, i+1.
                ts.Add(i + c);
                ts.Add((i + 1) % c);
                ts.Add(i + c);
                ts.Add((i + 1) % c);
                // % c wraps the last step back to point 0 of each ring.
                ts.Add((i + 1) % c + c);
            }
        }
    }
}
