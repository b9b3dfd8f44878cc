/*
 * Builds and hit-tests flat lock icons made of triangles. OrthographicIcon keeps a triangulated
 * point list and an optional offset, and CheckRay tests a point against each triangle with the
 * offset added. OrthographicIconLock computes that geometry once in its constructor: Init picks
 * the closed or open outline from b_lock, triangulates it with its inner contours, and then
 * rotates every point about center. Both outlines share one frame of ratios over a box of width
 * 1.2·size and height 1.4·size centred on center.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace DrawObjs
{
    public class OrthographicIcon : OrthographicObjBase
    {
        public Vector2? dpos_mm { get; protected set; }            //位置偏移
        public List<Vector2> draw_points_mm { get; protected set; }//绘制点位置
        public List<int> draw_ts { get; protected set; }           //绘制三角形
        /// <summary>
        /// The point must be in the same mm space as the triangles. Either list being null gives
        /// false.
        /// </summary>
        public override bool CheckRay(Vector2 w_point_mm, CameraBase camera)
        {
            if (draw_ts == null)
            {
                return false;
            }
            if (draw_points_mm == null)
            {
                return false;
            }
            Vector2 v = Vector2.zero;
            if (dpos_mm != null)
            {
                v = dpos_mm.Value;
            }
            // Steps one triangle at a time. The Count - 2 bound drops up to two trailing indices
            // that cannot form a full triangle, so an index list of 7 tests two triangles.
            for (int i = 0; i < draw_ts.Count - 2; i = i + 3)
            {
                if (GeometryHelper.CheckInPolygon(new List<Vector2>() { draw_points_mm[draw_ts[i]] + v, draw_points_mm[draw_ts[i + 1]] + v, draw_points_mm[draw_ts[i + 2]] + v }, w_point_mm, 0.001f))
                {
                    return true;
                }
            }
            return false;
        }
    }

    public class OrthographicIconLock : OrthographicIcon
    {
        public Vector2 center { get; protected set; }//position in mm
        public int size_mm { get; protected set; }
        public bool b_lock { get; protected set; }  //locked or not
        public int angle { get; protected set; }    //angle in left hand screen coordinate
        /// <summary>
        /// Every field is assigned before Init, because Init reads center, size_mm, b_lock and
        /// angle.
        /// </summary>
        public OrthographicIconLock(Vector2 center, int size_mm, bool b_lock, int angle, int order_mm, Vector2? dpos_mm = null)
        {
            this.center = center;
            this.size_mm = size_mm;
            this.b_lock = b_lock;
            this.angle = angle;
            this.order_mm = order_mm;
            this.dpos_mm = dpos_mm;
            Init();
        }
        void Init()
        {
            List<Vector2> vs = new List<Vector2>();
            List<int> trs = new List<int>();
            List<List<Vector2>> lines = new List<List<Vector2>>();
            if (b_lock)
            {
                GetLock2D(this.center, size_mm, ref vs, ref trs, ref lines);
            }
            else
            {
                GetUnLock2D(this.center, size_mm, ref vs, ref trs, ref lines);
            }
            draw_points_mm = vs;
            draw_ts = trs;
            if (draw_points_mm != null)
            {
                // A multiple of 360, including 0 and -360, leaves the points as built. Angle 90
                // turns each point 90 degrees about center, and CheckRay adds dpos_mm after this
                // rotation. Rotating points after triangulation leaves the triangle indices valid.
                if (angle % 360 != 0)
                {
                    for (int i = 0; i < draw_points_mm.Count; i++)
                    {
                        Vector2 p = draw_points_mm[i];
                        //使用左手屏幕坐标系旋转，角度顺时针
                        //逆时针旋转=正常屏幕坐标系下的顺时针旋转
                        draw_points_mm[i] = this.center + GeometryHelper.Rotate(p - this.center, angle);

                    }
                }
            }
        }
        /// <summary>
        /// Returns a three-point bend from point to point + (dx, dy). The middle point is the
        /// chord's midpoint pushed sideways by a tenth of the chord length, along the chord rotated
        /// 90 degrees. For point (0,0), dx 10, dy 0, the middle is (5,0) moved 1 unit off the x
        /// axis.
        /// </summary>
        List<Vector2> GetThreePoint(Vector2 point, float dx, float dy)
        {
            var jd = point;
            var end = jd + new Vector2(dx, dy);
            var nor = GeometryHelper.Rotate(end - jd, 90);
            var dis = Vector2.Distance(jd, end);
            var mp = (jd + end) * 0.5f + nor.normalized * dis * 0.1f;
            return new List<Vector2>() { jd, mp, end };
        }
        /// <summary>
        /// Closed lock: an outer outline of six bends, an inner contour that leaves a band 0.11w
        /// wide along the narrower upper part, and a 15-sided ring in the wider lower part. All
        /// three are triangulated together, and lines receives each contour.
        /// </summary>
        protected void GetLock2D(Vector2 co2, float size, ref List<Vector2> vs, ref List<int> trs, ref List<List<Vector2>> lines)
        {
            float w = size * 2 * 0.6f;
            float h = size * 2 * 0.7f;

            // These are fractions of w or h. Each bend spans jkkb or n1kb on both axes, and n0kb
            // (0.2) and n0kb2 (0.4) are what remains so the vertical steps sum to h and the
            // horizontal ones to w.
            float jkkb = 0.15f;
            float n1kb = 0.15f;
            float qbjdb = 0.35f;
            float n0kb = 1f - qbjdb - jkkb * 2 - n1kb;
            float n0kb2 = 1f - jkkb * 2 - n1kb * 2;
            // The walk starts 0.15w in from the -x, -y corner, and each bend starts from the
            // previous end. The outline therefore spans ±0.5w and ±0.5h about co2; with size 10
            // that is a 12 by 14 box.
            List<Vector2> cp1 = GetThreePoint(co2 + new Vector2(-w * 0.5f + w * jkkb, -h * 0.5f), -w * jkkb, h * jkkb);
            List<Vector2> cp2 = GetThreePoint(cp1[cp1.Count - 1] + new Vector2(0, h * qbjdb), w * jkkb, h * jkkb);
            List<Vector2> cp3 = GetThreePoint(cp2[cp2.Count - 1] + new Vector2(0, h * n0kb), w * n1kb, h * n1kb);
            List<Vector2> cp4 = GetThreePoint(cp3[cp3.Count - 1] + new Vector2(w * n0kb2, 0), w * n1kb, -h * n1kb);
            List<Vector2> cp5 = GetThreePoint(cp4[cp4.Count - 1] + new Vector2(0, -h * n0kb), w * jkkb, -h * jkkb);
            List<Vector2> cp6 = GetThreePoint(cp5[cp5.Count - 1] + new Vector2(0, -h * qbjdb), -w * jkkb, -h * jkkb);
            List<Vector2> cps = new List<Vector2>();
            cps.AddRange(cp1);
            cps.AddRange(cp2);
            cps.AddRange(cp3);
            cps.AddRange(cp4);
            cps.AddRange(cp5);
            cps.AddRange(cp6);

            List<List<Vector2>> extras = new List<List<Vector2>>();
            //add circle
            float ckd = 0.11f;
            // The inner contour runs from (-0.24w, 0.15h) to (+0.24w, 0.15h) relative to co2.
            // gbkd1 is 0.095 and gbkd2 is 0.29, so 0.095·2 + 0.29 = 0.48 covers exactly that
            // width.
            float gbkd1 = n1kb - ckd * 0.5f;
            float gbkd2 = n1kb * 2 + n0kb2 - ckd * 2 - gbkd1 * 2;
            List<Vector2> clls = new List<Vector2>();
            clls.Add(cp2[cp2.Count - 1] + new Vector2(w * ckd, 0));
            List<Vector2> ps = GetThreePoint(clls[clls.Count - 1] + new Vector2(0, h * n0kb), w * gbkd1, h * gbkd1);
            List<Vector2> ps2 = GetThreePoint(ps[ps.Count - 1] + new Vector2(w * gbkd2, 0), w * gbkd1, -h * gbkd1);
            clls.AddRange(ps);
            clls.AddRange(ps2);
            clls.Add(cp5[0] + new Vector2(-w * ckd, 0));

            extras.Add(clls);

            //add ring
            List<Vector2> v3 = new List<Vector2>();

            int edge = 15;
            float iv = 360.0f / edge;
            // The ring centre is at -0.175h in y from co2, with radius 0.105h and 15 vertices 24
            // degrees apart.
            Vector2 hj = co2 + new Vector2(0, h * (-0.5f + (jkkb * 2 + qbjdb) * 0.5f));
            float r = jkkb * h * 0.7f;
            for (int i1 = 0; i1 < edge; i1++)
            {
                Vector2 v2 = hj + GeometryHelper.Rotate(Vector2.right, i1 * iv) * r;
                v3.Add(v2);
            }
            extras.Add(v3);
            var triangle_info = P2tHelper.GetTriangles(cps, extras, 1.0f);

            vs = triangle_info.points;
            trs = triangle_info.triangles;
            List<Vector2> line = new List<Vector2>();
            // The modulo wrap closes each contour by repeating its first point, so a 15-point ring
            // yields 16 line points.
            for (int i = 0; i <= cps.Count; i++)
            {
                Vector2 p = cps[i % cps.Count];
                line.Add(p);
            }
            lines.Add(line);
            for (int i = 0; i < extras.Count; i++)
            {
                line = new List<Vector2>();
                for (int j = 0; j <= extras[i].Count; j++)
                {
                    Vector2 p = extras[i][j % extras[i].Count];
                    line.Add(p);
                }
                lines.Add(line);
            }
        }
        /// <summary>
        /// Open lock: same frame and ratios, but the upper arc and the inner arcs are shifted +x
        /// and joined into the outer outline as one boundary. The ring is the only extra contour.
        /// </summary>
        protected void GetUnLock2D(Vector2 co2, float size, ref List<Vector2> vs, ref List<int> trs, ref List<List<Vector2>> lines)
        {
            float w = size * 2 * 0.6f;
            float h = size * 2 * 0.7f;

            float jkkb = 0.15f;
            float n1kb = 0.15f;
            float qbjdb = 0.35f;
            float n0kb = 1f - qbjdb - jkkb * 2 - n1kb;
            float n0kb2 = 1f - jkkb * 2 - n1kb * 2;

            float ckd = 0.11f;
            float gbkd1 = n1kb - ckd * 0.5f;
            float gbkd2 = n1kb * 2 + n0kb2 - ckd * 2 - gbkd1 * 2;
            // gbkd = 0.11 + 0.19 + 0.29 = 0.59, so the shifted upper arc starts at x = +0.24w,
            // where the closed lock's inner contour ends.
            float gbkd = ckd + gbkd1 * 2 + gbkd2;

            List<Vector2> cp1 = GetThreePoint(co2 + new Vector2(-w * 0.5f + w * jkkb, -h * 0.5f), -w * jkkb, h * jkkb);
            List<Vector2> cp2 = GetThreePoint(cp1[cp1.Count - 1] + new Vector2(0, h * qbjdb), w * jkkb, h * jkkb);
            List<Vector2> cp3 = GetThreePoint(cp2[cp2.Count - 1] + new Vector2(0, h * n0kb), w * n1kb, h * n1kb);
            List<Vector2> cp4 = GetThreePoint(cp3[cp3.Count - 1] + new Vector2(w * n0kb2, 0), w * n1kb, -h * n1kb);
            List<Vector2> cp5 = GetThreePoint(cp4[cp4.Count - 1] + new Vector2(0, -h * n0kb), w * jkkb, -h * jkkb);
            List<Vector2> cp6 = GetThreePoint(cp5[cp5.Count - 1] + new Vector2(0, -h * qbjdb), -w * jkkb, -h * jkkb);
            var b8 = cp2[cp2.Count - 1] + new Vector2(w * ckd, 0);
            var ca1 = cp5[0] + new Vector2(-w * ckd, 0);
            var ca2 = cp5[0];
            for (int i = 0; i < cp3.Count; i++)
            {
                cp3[i] = cp3[i] + new Vector2(w * gbkd, 0);
            }
            for (int i = 0; i < cp4.Count; i++)
            {
                cp4[i] = cp4[i] + new Vector2(w * gbkd, 0);
            }
            List<Vector2> ps = GetThreePoint(b8 + new Vector2(0, h * n0kb), w * gbkd1, h * gbkd1);
            List<Vector2> ps2 = GetThreePoint(ps[ps.Count - 1] + new Vector2(w * gbkd2, 0), w * gbkd1, -h * gbkd1);

            for (var i = 0; i < ps.Count; i++)
            {
                ps[i] = ps[i] + new Vector2(w * gbkd, 0);
            }
            for (var i = 0; i < ps2.Count; i++)
            {
                ps2[i] = ps2[i] + new Vector2(w * gbkd, 0);
            }
            // The reversal lets the walk go from (0.83w, 0.15h) up to ps2's shifted end at (0.83w,
            // 0.35h), then back along the inner arcs to (0.35w, 0.35h), just above where cp5
            // starts.
            ps.Reverse();
            ps2.Reverse();
            // Boundary order: the -x body side, then ca1 at (0.24w, 0.15h), then the shifted upper
            // arc out to x = 0.94w. It then drops to y = 0.15h, crosses to 0.83w, returns along
            // the inner arcs and descends the +x body side. The icon thus extends past the body's
            // +0.5w edge.
            List<Vector2> cps = new List<Vector2>();
            cps.AddRange(cp1);
            cps.AddRange(cp2);
            cps.Add(ca1);
            cps.AddRange(cp3);
            cps.AddRange(cp4);
            cps.Add(ca2 + new Vector2(w * gbkd, 0));
            cps.Add(ca1 + new Vector2(w * gbkd, 0));
            cps.AddRange(ps2);
            cps.AddRange(ps);
            cps.AddRange(cp5);
            cps.AddRange(cp6);

            List<List<Vector2>> extras = new List<List<Vector2>>();

            List<Vector2> v3 = new List<Vector2>();

            int edge = 15;
            float iv = 360.0f / edge;
            Vector2 hj = co2 + new Vector2(0, h * (-0.5f + (jkkb * 2 + qbjdb) * 0.5f));
            float r = jkkb * h * 0.7f;
            for (int i1 = 0; i1 < edge; i1++)
            {
                Vector2 v2 = hj + GeometryHelper.Rotate(Vector2.right, i1 * iv) * r;
                v3.Add(v2);
            }
            extras.Add(v3);
            var triangle_info = P2tHelper.GetTriangles(cps, extras, 1.0f);

            vs = triangle_info.points;
            trs = triangle_info.triangles;
            List<Vector2> line = new List<Vector2>();
            for (int i = 0; i <= cps.Count; i++)
            {
                Vector2 p = cps[i % cps.Count];
                line.Add(p);
            }
            lines.Add(line);
            for (int i = 0; i < extras.Count; i++)
            {
                line = new List<Vector2>();
                for (int j = 0; j <= extras[i].Count; j++)
                {
                    Vector2 p = extras[i][j % extras[i].Count];
                    line.Add(p);
                }
                lines.Add(line);
            }
        }
    }
}
