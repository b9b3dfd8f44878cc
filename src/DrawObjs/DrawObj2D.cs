/*
 * Builds 2D meshes for drawn shapes, each as vertex lists, triangle index lists and outline
 * polylines: dashed segments, thick line rectangles, rectangles with a half-round end, fans,
 * filled discs, and padlock icons in locked and unlocked forms. GetRect2D, GetFan2D and GetPoint2D
 * append to the caller's lists and write triangle indices that count from zero, so the lists must
 * start empty. GetRectRound2D, GetLock2D and GetUnLock2D replace the lists instead. The class also
 * keeps an ordered list of orthographic control objects: AddCtlObjOrthographic appends to it, and
 * CheckRayControl hit-tests its entries in that order.
 */
using System.Collections.Generic;
using UnityEngine;
namespace DrawObjs
{
    public class DrawObj2D : DrawObjOrthographicRay
    {
        /// <summary>
        /// The order of this list matters: CheckRayControl returns the first entry that reports a
        /// hit, so controls added earlier win when controls overlap.
        /// </summary>
        public List<CtlObjOrthographic> ray_control { get; private set; } = null;

        public DrawObj2D()
        {
            InitVariable();
        }

        /// <summary>
        /// Runs the base setup first, then gives the control list a fresh empty instance, so any
        /// earlier controls are dropped rather than carried over.
        /// </summary>
        protected override void InitVariable()
        {
            base.InitVariable();
            ray_control = new List<CtlObjOrthographic>();
        }

        /// <summary>
        /// Empties the control list in place after the base reset, so holders of the list instance
        /// see it empty.
        /// </summary>
        protected override void Clear()
        {
            base.Clear();
            ray_control.Clear();
        }

        /// <summary>
        /// Empty by default; derived shapes override it to fill in their own data.
        /// </summary>
        public virtual void InitInfo()
        {

        }

        /// <summary>
        /// Returns a new empty list by default; overriding types return their own objects.
        /// </summary>
        public virtual List<object> GetPrtObjs()
        {
            return new List<object>();
        }

        /// <summary>
        /// Returns the first non-null control that CheckRay accepts for this point and camera,
        /// scanning in insertion order. Returns null if the list is null, empty, or nothing is hit.
        /// </summary>
        public CtlObjOrthographic CheckRayControl(Vector2 w_point_mm, CameraBase camera)
        {
            if (ray_control == null)
            {
                return null;
            }
            for (int i = 0; i < ray_control.Count; i++)
            {
                if (ray_control[i] != null && ray_control[i].CheckRay(w_point_mm, camera))
                {
                    return ray_control[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Splits p1→p2 into dashes of length len, each followed by a gap of magin. Example:
        /// (0,0)→(10,0), len 2, magin 1: n = 3 gives dashes 0–2, 3–5 and 6–8, then a final piece
        /// 9–10. The final piece always ends exactly at p2 and can be longer than len (distance
        /// 11.5 gives 9–11.5). If p1 equals p2, n is 0 and one piece {p1, p2} is returned.
        /// </summary>
        protected List<List<Vector2>> GetDottedLine(Vector2 p1, Vector2 p2, float len, float magin)
        {
            List<List<Vector2>> line_list = new List<List<Vector2>>();

            float dis = Vector2.Distance(p1, p2);
            Vector2 dir = p2 - p1;
            dir.Normalize();

            float tmp = dis / (len + magin);
            int n = (int)tmp;
            for (int i = 0; i < n; i++)
            {
                Vector2 tmp_p1 = p1 + dir * i * (len + magin);
                Vector2 tmp_p2 = tmp_p1 + dir * len;
                line_list.Add(new List<Vector2>() { tmp_p1, tmp_p2 });
            }
            line_list.Add(new List<Vector2>() { p1 + dir * n * (len + magin), p2 });

            return line_list;
        }

        protected void GetRect2D(Vector2 p1, Vector2 p2, int thickness, ref List<Vector2> vs, ref List<int> trs, ref List<Vector2> outline)
        {
            Vector2 p_dir = p2 - p1;
            p_dir.Normalize();
            // Direction rotated by -90 degrees, used to push both endpoints sideways by half the
            // thickness.
            Vector2 p_dir_pd = GeometryHelper.Rotate(p_dir, -90);
            p_dir_pd.Normalize();

            // Corner order is p1 side A, p2 side A, p2 side B, p1 side B, so the corners run
            // around the rectangle and indices 0–3 form two triangles across the 0–2 diagonal.
            vs.Add(p1 + p_dir_pd * thickness * 0.5f);
            vs.Add(p2 + p_dir_pd * thickness * 0.5f);
            vs.Add(p2 - p_dir_pd * thickness * 0.5f);
            vs.Add(p1 - p_dir_pd * thickness * 0.5f);

            trs.Add(0);
            trs.Add(2);
            trs.Add(1);
            trs.Add(2);
            trs.Add(0);
            trs.Add(3);

            // Adds everything in vs to the outline, then repeats the first corner so the outline
            // is a closed loop.
            outline.AddRange(vs);
            outline.Add(vs[0]);
        }

        /// <summary>
        /// Builds a rectangle with corner p1, spanned by dir1*w and dir2*l, and caps the far side
        /// p3–p4 with a half circle centred on its midpoint. r_dir sets the sign of the rotation
        /// and so which way the arc sweeps. The lists passed in are replaced, and outline ends up
        /// as the same list object as vs.
        /// </summary>
        protected void GetRectRound2D(Vector2 p1, Vector2 dir1, Vector2 dir2, int r_dir, float w, float l, float r, ref List<Vector2> vs, ref List<int> trs, ref List<Vector2> outline)
        {
            Vector2 p1_p = new Vector2(p1.x, p1.y);
            Vector2 p2_p = p1_p + new Vector2(dir1.x, dir1.y) * w;
            Vector2 p3_p = p1_p + new Vector2(dir1.x, dir1.y) * w + new Vector2(dir2.x, dir2.y) * l;
            Vector2 p4_p = p1_p + new Vector2(dir2.x, dir2.y) * l;

            Vector2 co_p = (p3_p + p4_p) * 0.5f;
            Vector2 tmp_dir = p3_p - co_p;
            List<Vector2> vs1 = new List<Vector2>() { p1_p, p2_p, p3_p, p4_p };
            List<int> trs1 = new List<int>() { 0, 1, 2, 0, 2, 3 };
            // Integer division makes each arc step 180 / 10 = 18 degrees. Step 0 repeats p3 at
            // index 4, and step 10 reaches p4 after a 180 degree turn.
            int n = 10;
            for (int i = 0; i <= n; i++)
            {
                Vector2 tmp_p = co_p + GeometryHelper.Rotate(tmp_dir, -i * (180 / n) * r_dir);
                vs1.Add(tmp_p);
                // Arc triangles fan out from p3 (index 2). Step 1 would give (2, 4, 5), where
                // index 4 is a copy of p3, so that degenerate triangle is skipped.
                if (i > 1)
                {
                    trs1.Add(2);
                    trs1.Add(vs1.Count - 2);
                    trs1.Add(vs1.Count - 1);
                }
            }
            trs = trs1;
            vs = vs1;
            outline = vs1;
        }

        /// <summary>
        /// Appends the two endpoints, so repeated calls build a list of separate segment pairs.
        /// </summary>
        protected void GetLine2D(Vector2 p1, Vector2 p2, ref List<Vector2> line)
        {
            line.Add(p1);
            line.Add(p2);
        }

        /// <summary>
        /// Traces an arc around co2, starting at start2 with radius |start2 − co2|, through angle
        /// degrees in steps of at most 3 degrees. The outline is only the arc; it is not closed
        /// through the centre.
        /// </summary>
        protected void GetFan2D(Vector2 co2, Vector2 start2, int angle, ref List<Vector2> vs, ref List<int> trs, ref List<Vector2> outline)
        {
            float r = Vector2.Distance(co2, start2);
            Vector2 co = new Vector2(co2.x, co2.y);
            Vector2 dir_tmp = new Vector2(start2.x, start2.y) - co;
            dir_tmp.Normalize();
            int s = 3;
            // The step count is angle/3 rounded up. Example: angle 10 gives 3.33, so m = 4, dstep
            // = 2.5 and 5 arc points.
            float tmp = angle * 1.0f / s;
            int m = (int)(tmp);
            if (tmp > m)
            {
                m++;
            }
            float dstep = angle * 1.0f / m;
            for (int i = 0; i <= m; i++)
            {
                Vector2 tmp_p = co + GeometryHelper.Rotate(dir_tmp, i * dstep) * r;
                outline.Add(tmp_p);
            }
            // The fan centre goes after the arc points, at index n, so this n assumes outline was
            // empty on entry.
            int n = outline.Count;

            // At least two arc points are needed to form a wedge. Triangles (n, i+1, i) join the
            // centre to each neighbouring pair of arc points.
            if (n >= 2)
            {
                vs.AddRange(outline);
                vs.Add(co);
                for (int i = 0; i < n - 1; i++)
                {
                    trs.Add(n);
                    trs.Add(i + 1);
                    trs.Add(i);
                }
            }
        }

        /// <summary>
        /// Builds a filled disc of radius r from 36 rim points, one every 10 degrees starting along
        /// +x.
        /// </summary>
        protected void GetPoint2D(Vector2 co2, int r, ref List<Vector2> vs, ref List<int> trs)
        {
            Vector2 co = new Vector2(co2.x, co2.y);
            int ds_angle = 10;
            int n = 360 / ds_angle;
            Vector2 dir_p = new Vector2(1, 0);
            for (int i = 0; i < n; i++)
            {
                Vector2 tmp_p = co + GeometryHelper.Rotate(dir_p, i * ds_angle) * r;
                vs.Add(tmp_p);
            }
            int s = vs.Count;
            if (s >= 2)
            {
                // The triangles point at index s before the centre is appended there. The % s wrap
                // makes the last wedge join rim point 35 back to rim point 0, closing the disc.
                for (int i = 0; i < s; i++)
                {
                    trs.Add(s);
                    trs.Add((i + 1) % s);
                    trs.Add(i);
                }
                vs.Add(co);
            }
        }

        /// <summary>
        /// Returns start, bowed midpoint and end for a corner from point to point+(dx,dy). The
        /// midpoint is pushed sideways by 10% of the chord length, so dx=3, dy=4 gives a chord of 5
        /// and a bulge of 0.5, which rounds the corner slightly.
        /// </summary>
        private List<Vector2> GetThreePoint(Vector2 point, float dx, float dy)
        {
            Vector2 s1 = point;
            Vector2 s2 = s1 + new Vector2(dx, dy);
            Vector2 dir = GeometryHelper.Rotate(s2 - s1, 90);
            float dis = Vector2.Distance(s1, s2);

            Vector2 s3 = (s1 + s2) * 0.5f + dir.normalized * dis * 0.1f;
            return new List<Vector2>() { s1, s3, s2 };
        }

        protected void GetLock2D(Vector2 co2, float size, ref List<Vector2> vs, ref List<int> trs, ref List<List<Vector2>> lines)
        {
            // The icon box is w = 1.2·size by h = 1.4·size around co2, and the fractions below are
            // portions of w or h. h_point_c works out to 0.2 and w_point_b to 0.4, so the vertical
            // steps 0.15+0.35+0.15+0.2+0.15 add up to the full height.
            float w = size * 2 * 0.6f;
            float h = size * 2 * 0.7f;
            float h_point_a = 0.15f;
            float w_point_a = 0.15f;
            float h_point_h = 0.35f;
            float h_point_c = 1 - h_point_h - h_point_a * 2 - w_point_a;
            float w_point_b = 1 - h_point_a * 2 - w_point_a * 2;

            // Six rounded corners walk the outline: up the left side of the body, in to the
            // shackle, over its top, down, out and back along the bottom. x runs −0.35w → −0.5w →
            // −0.35w → −0.2w → 0.2w → 0.35w → 0.5w → 0.35w, so the shape is symmetric.
            List<Vector2> s1 = GetThreePoint(co2 + new Vector2(-w * 0.5f + w * h_point_a, -h * 0.5f), -w * h_point_a, h * h_point_a);
            List<Vector2> s2 = GetThreePoint(s1[s1.Count - 1] + new Vector2(0, h * h_point_h), w * h_point_a, h * h_point_a);
            List<Vector2> s3 = GetThreePoint(s2[s2.Count - 1] + new Vector2(0, h * h_point_c), w * w_point_a, h * w_point_a);
            List<Vector2> s4 = GetThreePoint(s3[s3.Count - 1] + new Vector2(w * w_point_b, 0), w * w_point_a, -h * w_point_a);
            List<Vector2> s5 = GetThreePoint(s4[s4.Count - 1] + new Vector2(0, -h * h_point_c), w * h_point_a, -h * h_point_a);
            List<Vector2> s6 = GetThreePoint(s5[s5.Count - 1] + new Vector2(0, -h * h_point_h), -w * h_point_a, -h * h_point_a);

            List<Vector2> sa = new List<Vector2>();
            sa.AddRange(s1);
            sa.AddRange(s2);
            sa.AddRange(s3);
            sa.AddRange(s4);
            sa.AddRange(s5);
            sa.AddRange(s6);

            List<List<Vector2>> holes = new List<List<Vector2>>();
            // The shackle opening is inset 0.11w from each arm (x from −0.24w to 0.24w), and its
            // bottom edge lies on the body top at y = 0.15h. This gives arms 0.11w thick.
            float w_point_d = 0.11f;
            float w_point_f = w_point_a - w_point_d * 0.5f;
            float w_point_e = w_point_a * 2 + w_point_b - w_point_d * 2 - w_point_f * 2;
            List<Vector2> hs_b = new List<Vector2>();
            hs_b.Add(s2[s2.Count - 1] + new Vector2(w * w_point_d, 0));
            List<Vector2> s7 = GetThreePoint(hs_b[hs_b.Count - 1] + new Vector2(0, h * h_point_c), w * w_point_f, h * w_point_f);
            List<Vector2> s8 = GetThreePoint(s7[s7.Count - 1] + new Vector2(w * w_point_e, 0), w * w_point_f, -h * w_point_f);
            hs_b.AddRange(s7);
            hs_b.AddRange(s8);
            hs_b.Add(s5[0] + new Vector2(-w * w_point_d, 0));
            holes.Add(hs_b);

            List<Vector2> hs_a = new List<Vector2>();
            int n = 15;
            float dstep = 360.0f / n;
            // Keyhole centre is at y = −0.175h with radius 0.105h, drawn as a 15-sided polygon.
            Vector2 co = co2 + new Vector2(0, h * (-0.5f + ((h_point_a * 2 + h_point_h) * 0.5f)));
            float r = h_point_a * h * 0.7f;
            for (int i = 0; i < n; i++)
            {
                Vector2 tmp_p = co + GeometryHelper.Rotate(Vector2.right, i * dstep) * r;
                hs_a.Add(tmp_p);
            }
            holes.Add(hs_a);

            // Triangulates the outer contour minus the holes; the vs and trs passed in are
            // replaced by the helper's points and triangles.
            var tr_info = P2tHelper.GetTriangles(sa, holes, 1f);
            vs = tr_info.points;
            trs = tr_info.triangles;

            List<Vector2> line = new List<Vector2>();
            // Each contour is closed by repeating its first point via i % Count: first the outer
            // contour, then one line per hole.
            for (int i = 0; i <= sa.Count; i++)
            {
                Vector2 tmp_vs = sa[i % sa.Count];
                line.Add(tmp_vs);
            }
            lines.Add(line);

            for (int k = 0; k < holes.Count; k++)
            {
                line = new List<Vector2>();
                for (int i = 0; i <= holes[k].Count; i++)
                {
                    Vector2 tmp_vs = holes[k][i % holes[k].Count];
                    line.Add(tmp_vs);
                }
                lines.Add(line);
            }
        }

        protected void GetUnLock2D(Vector2 co2, float size, ref List<Vector2> vs, ref List<int> trs, ref List<List<Vector2>> lines)
        {
            float w = size * 2 * 0.6f;
            float h = size * 2 * 0.7f;
            float h_point_a = 0.15f;
            float w_point_a = 0.15f;
            float h_point_h = 0.35f;
            float h_point_c = 1 - h_point_h - h_point_a * 2 - w_point_a;
            float w_point_b = 1 - h_point_a * 2 - w_point_a * 2;

            float w_point_d = 0.11f;
            float w_point_f = w_point_a - w_point_d * 0.5f;
            float w_point_e = w_point_a * 2 + w_point_b - w_point_d * 2 - w_point_f * 2;
            // w_dis = 0.11 + 0.19 + 0.29 = 0.59 of w. The shackle top and inner arch are shifted
            // right by this amount, so the left arm lands at x 0.24w–0.35w over the body and the
            // right arm hangs open at 0.83w–0.94w.
            float w_dis = w_point_d + w_point_f * 2 + w_point_e;

            List<Vector2> s1 = GetThreePoint(co2 + new Vector2(-w * 0.5f + w * h_point_a, -h * 0.5f), -w * h_point_a, h * h_point_a);
            List<Vector2> s2 = GetThreePoint(s1[s1.Count - 1] + new Vector2(0, h * h_point_h), w * h_point_a, h * h_point_a);
            List<Vector2> s3 = GetThreePoint(s2[s2.Count - 1] + new Vector2(0, h * h_point_c), w * w_point_a, h * w_point_a);
            List<Vector2> s4 = GetThreePoint(s3[s3.Count - 1] + new Vector2(w * w_point_b, 0), w * w_point_a, -h * w_point_a);
            List<Vector2> s5 = GetThreePoint(s4[s4.Count - 1] + new Vector2(0, -h * h_point_c), w * h_point_a, -h * h_point_a);
            List<Vector2> s6 = GetThreePoint(s5[s5.Count - 1] + new Vector2(0, -h * h_point_h), -w * h_point_a, -h * h_point_a);

            Vector2 hs_1_e_p = s2[s2.Count - 1] + new Vector2(w * w_point_d, 0);
            // These are taken from s5 before any shifting, since s5 is built from s4 before s4 is
            // moved.
            Vector2 hs_2_s_p = s5[0] + new Vector2(-w * w_point_d, 0);
            Vector2 hs_2_e_p = s5[0];
            for (int i = 0; i < s4.Count; i++)
            {
                s4[i] += new Vector2(w * w_dis, 0);
            }
            for (int i = 0; i < s3.Count; i++)
            {
                s3[i] += new Vector2(w * w_dis, 0);
            }
            List<Vector2> hs_1_p = GetThreePoint(hs_1_e_p + new Vector2(0, h * h_point_c), w * w_point_f, h * w_point_f);
            List<Vector2> hs_1_n_p = GetThreePoint(hs_1_p[hs_1_p.Count - 1] + new Vector2(w * w_point_e, 0), w * w_point_f, -h * w_point_f);
            for (int i = 0; i < hs_1_p.Count; i++)
            {
                hs_1_p[i] += new Vector2(w * w_dis, 0);
            }
            for (int i = 0; i < hs_1_n_p.Count; i++)
            {
                hs_1_n_p[i] += new Vector2(w * w_dis, 0);
            }
            // The inner arch is built left to right, but the merged contour walks it right to left
            // on the way back to the body, so both pieces are reversed.
            hs_1_p.Reverse();
            hs_1_n_p.Reverse();

            // A single contour: body left side, along the body top to the shifted left arm, over
            // the shackle, down the outer right leg, across its foot, back under the arch, then
            // down the body's right side. Only the keyhole remains as a hole.
            List<Vector2> sa = new List<Vector2>();
            sa.AddRange(s1);
            sa.AddRange(s2);
            sa.Add(hs_2_s_p);
            sa.AddRange(s3);
            sa.AddRange(s4);
            sa.Add(hs_2_e_p + new Vector2(w * w_dis, 0));
            sa.Add(hs_2_s_p + new Vector2(w * w_dis, 0));
            sa.AddRange(hs_1_n_p);
            sa.AddRange(hs_1_p);
            sa.AddRange(s5);
            sa.AddRange(s6);

            List<List<Vector2>> holes = new List<List<Vector2>>();

            List<Vector2> hs_a = new List<Vector2>();
            int n = 15;
            float dstep = 360.0f / n;
            Vector2 co = co2 + new Vector2(0, h * (-0.5f + ((h_point_a * 2 + h_point_h) * 0.5f)));
            float r = h_point_a * h * 0.7f;
            for (int i = 0; i < n; i++)
            {
                Vector2 tmp_p = co + GeometryHelper.Rotate(Vector2.right, i * dstep) * r;
                hs_a.Add(tmp_p);
            }
            holes.Add(hs_a);

            var tr_info = P2tHelper.GetTriangles(sa, holes, 1f);
            vs = tr_info.points;
            trs = tr_info.triangles;

            List<Vector2> line = new List<Vector2>();
            for (int i = 0; i <= sa.Count; i++)
            {
                Vector2 tmp_vs = sa[i % sa.Count];
                line.Add(tmp_vs);
            }
            lines.Add(line);

            for (int k = 0; k < holes.Count; k++)
            {
                line = new List<Vector2>();
                for (int i = 0; i <= holes[k].Count; i++)
                {
                    Vector2 tmp_vs = holes[k][i % holes[k].Count];
                    line.Add(tmp_vs);
                }
                lines.Add(line);
            }
        }

        /// <summary>
        /// Creates the control, appends it so it is tested after all earlier ones, and returns it
        /// for the caller to configure.
        /// </summary>
        public CtlObjOrthographic AddCtlObjOrthographic(ControlPointType type, int level)
        {
            CtlObjOrthographic co = new CtlObjOrthographic(type, level);
            ray_control.Add(co);
            return co;
        }
    }
}
