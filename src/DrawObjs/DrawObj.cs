/*
 * Builds padlock icons in a locked and an unlocked form as triangulated meshes plus closed outline
 * loops, and holds the color tables that drawing code reads. GetLock2D and GetUnLock2D chain bowed
 * corners from GetThreePoint into a flat outline, triangulate it with its holes through P2tHelper,
 * and write points at height zero in X/Z. GetLock3D and GetUnLock3D run those builders on scratch
 * lists, then pass every vertex and line point through GetChangePoint to stand the shape up around
 * a 3D centre and turn it toward a forward vector. GetColorByType maps a DrawColorType key to a
 * DrawConfig color and makes two keys pulse over time.
 */
using ClipperLib;
using System.Collections.Generic;
using UnityEngine;

namespace DrawObjs
{
    public class DrawObj : DrawObjPerspectiveBase
    {
        /// <summary>
        /// The base version does nothing and is meant to be overridden; RoomObj2D rebuilds its draw
        /// data here.
        /// </summary>
        public virtual void InitInfo()
        {

        }

        public virtual List<object> GetPrtObjs()
        {
            // A new list on each call, so callers may add to it without touching shared state.
            return new List<object>();
        }

        //逆时针三个点
        List<Vector2> GetThreePoint(Vector2 point, float dx, float dy)
        {
            // Returns the chord start p1, a midpoint p2 pushed sideways from the chord by a tenth
            // of its length, and the end p3 = point + (dx, dy), so each lock corner becomes a
            // slightly bowed two-segment edge. Example: point (0,0), dx 10, dy 0 gives p3 (10,0),
            // len 10, and p2 one unit off (5,0) along the rotated direction.
            Vector2 p1 = point;
            Vector2 p3 = p1 + new Vector2(dx, dy);
            Vector2 dz = GeometryHelper.Rotate(p3 - p1, 90);
            float len = Vector2.Distance(p1, p3);
            // If dx and dy are both zero, normalized gives the zero vector and all three points
            // coincide.
            Vector2 p2 = (p1 + p3) * 0.5f + dz.normalized * len * 0.1f;
            return new List<Vector2> { p1, p2, p3 };
        }

        /// <summary>
        /// 上锁点位
        /// </summary>
        /// <param name="co2"></param>
        /// <param name="size"></param>
        /// <param name="vs"></param>
        /// <param name="trs"></param>
        /// <param name="lines"></param>
        protected void GetLock2D(Vector2 co2, float size,
            ref List<Vector3> vs, ref List<int> trs, ref List<List<Vector3>> lines)
        {

            // The lock spans ax wide and ay tall around co2; size is a half-extent scaled by 0.6
            // and 0.7, so size 10 gives ax 12 and ay 14.
            float ax = (size * 2) * 0.6f;
            float ay = (size * 2) * 0.7f;

            float x_per = 0.15f;
            float y_per_2 = 0.15f;
            float y_per_mid = 0.35f;
            // All offsets below are fractions of ax or ay. y_per = 1 - 0.35 - 0.3 - 0.15 = 0.2 and
            // x_per_2 = 1 - 0.3 - 0.3 = 0.4, so the vertical steps 0.15 + 0.35 + 0.15 + 0.2 + 0.15
            // fill the full height and the horizontal steps 0.15 + 0.15 + 0.4 + 0.15 + 0.15 fill
            // the full width.
            float y_per = 1 - y_per_mid - x_per * 2 - y_per_2;
            float x_per_2 = 1 - x_per * 2 - y_per_2 * 2;

            //逆时针水平三个点
            List<Vector2> p1_1 = GetThreePoint(co2 + new Vector2(-ax * 0.5f + ax * x_per, -ay * 0.5f), -ax * x_per, ay * x_per);
            // Each corner starts at the previous corner's last point plus a straight run, so the
            // outline is one chain: up the left side from (-0.5·ax, -0.35·ay) to the body shoulder
            // at (-0.35·ax, 0.15·ay), over the shackle whose top spans ±0.2·ax at 0.5·ay, and down
            // the right side; p1_6 ends at (0.35·ax, -0.5·ay), and the loop closes to p1_1's
            // start.
            List<Vector2> p1_2 = GetThreePoint(p1_1[p1_1.Count - 1] + new Vector2(0, ay * y_per_mid), ax * x_per, ay * x_per);
            List<Vector2> p1_3 = GetThreePoint(p1_2[p1_2.Count - 1] + new Vector2(0, ay * y_per), ax * y_per_2, ay * y_per_2);
            List<Vector2> p1_4 = GetThreePoint(p1_3[p1_3.Count - 1] + new Vector2(ax * x_per_2, 0), ax * y_per_2, -ay * y_per_2);
            List<Vector2> p1_5 = GetThreePoint(p1_4[p1_4.Count - 1] + new Vector2(0, -ay * y_per), ax * x_per, -ay * x_per);
            List<Vector2> p1_6 = GetThreePoint(p1_5[p1_5.Count - 1] + new Vector2(0, -ay * y_per_mid), -ax * x_per, -ay * x_per);
            // The six corners are joined in order into the single outer boundary; the straight
            // edges between corners are implied by consecutive points.
            List<Vector2> polygon1 = new List<Vector2>();
            polygon1.AddRange(p1_1);
            polygon1.AddRange(p1_2);
            polygon1.AddRange(p1_3);
            polygon1.AddRange(p1_4);
            polygon1.AddRange(p1_5);
            polygon1.AddRange(p1_6);

            List<List<Vector2>> polygon2 = new List<List<Vector2>>();
            // r is the shackle thickness as a fraction of ax. y_ra = 0.15 - 0.055 = 0.095 and x_ra
            // = 0.3 + 0.4 - 0.22 - 0.19 = 0.29, so the opening width 2·0.095 + 0.29 = 0.48 plus
            // two thicknesses 0.22 equals the outer shackle width 0.7.
            float r = 0.11f;
            float y_ra = y_per_2 - r * 0.5f;
            float x_ra = y_per_2 * 2 + x_per_2 - r * 2 - y_ra * 2;
            List<Vector2> p2_1 = new List<Vector2>();
            // The first hole starts r·ax inside the shackle's left outer edge, at (-0.24·ax,
            // 0.15·ay) from co2, rises by the same y_per run, arcs over with two smaller corners,
            // and ends r·ax inside p1_5's start at (0.24·ax, 0.15·ay).
            p2_1.Add(p1_2[p1_2.Count - 1] + new Vector2(ax * r, 0));
            List<Vector2> lp2_1_1 = GetThreePoint(p2_1[p2_1.Count - 1] + new Vector2(0, ay * y_per), ax * y_ra, ay * y_ra);
            List<Vector2> lp2_1_2 = GetThreePoint(lp2_1_1[lp2_1_1.Count - 1] + new Vector2(ax * x_ra, 0), ax * y_ra, -ay * y_ra);
            p2_1.AddRange(lp2_1_1);
            p2_1.AddRange(lp2_1_2);
            p2_1.Add(p1_5[0] + new Vector2(-ax * r, 0));
            polygon2.Add(p2_1);

            List<Vector2> ps = new List<Vector2>();
            int count = 15;
            float ag = 360.0f / count;
            // The second hole is a 15-sided circle with vertices 24 degrees apart, centred at
            // -0.175·ay because -0.5 + (0.3 + 0.35)·0.5 = -0.175, with radius 0.15·0.7 = 0.105·ay,
            // inside the body below the shackle.
            Vector2 center = co2 + new Vector2(0, ay * (-0.5f + (x_per * 2 + y_per_mid) * 0.5f));
            float r2 = x_per * ay * 0.7f;
            for (int p_i = 0; p_i < count; p_i++)
            {
                Vector2 ddp = center + GeometryHelper.Rotate(Vector2.right, p_i * ag) * r2;
                ps.Add(ddp);
            }
            polygon2.Add(ps);
            //都逆时针
            TriangleInfo info = P2tHelper.GetTriangles(polygon1, polygon2);

            // Triangulated points are appended to vs as (x, 0, y) in the X/Z plane; the indices in
            // info.triangles follow info.points order, and trs is replaced by that list rather
            // than appended to.
            for (int i = 0; i < info.points.Count; i++)
            {
                Vector2 p = info.points[i];
                vs.Add(new Vector3(p.x, 0, p.y));

            }
            trs = info.triangles;

            List<Vector3> line = new List<Vector3>();
            // Visiting index Count wraps through the modulo back to the first point, so a loop of
            // n points yields n + 1 line points and draws closed. lines receives the outer
            // boundary first, then one loop per hole in polygon2 order.
            for (int i = 0; i <= polygon1.Count; i++)
            {
                Vector2 p = polygon1[i % polygon1.Count];
                line.Add(new Vector3(p.x, 0, p.y));
            }
            lines.Add(line);

            for (int i = 0; i < polygon2.Count; i++)
            {
                line = new List<Vector3>();
                for (int j = 0; j <= polygon2[i].Count; j++)
                {
                    Vector2 p = polygon2[i][j % polygon2[i].Count];
                    line.Add(new Vector3(p.x, 0, p.y));
                }
                lines.Add(line);
            }
        }

        /// <summary>
        /// 解锁点位
        /// </summary>
        /// <param name="co2"></param>
        /// <param name="size"></param>
        /// <param name="vs"></param>
        /// <param name="trs"></param>
        /// <param name="lines"></param>
        protected void GetUnLock2D(Vector2 co2, float size,
           ref List<Vector3> vs, ref List<int> trs, ref List<List<Vector3>> lines)
        {
            // Same frame and corner chain as GetLock2D; only the shackle is rebuilt so it sits
            // moved to the right and open.
            float ax = (size * 2) * 0.6f;
            float ay = (size * 2) * 0.7f;
            float x_per = 0.15f;
            float y_per_2 = 0.15f;
            float y_per_mid = 0.35f;
            float y_per = 1 - y_per_mid - x_per * 2 - y_per_2;
            float x_per_2 = 1 - x_per * 2 - y_per_2 * 2;
            float r = 0.11f;
            float y_ra = y_per_2 - r * 0.5f;
            float x_ra = y_per_2 * 2 + x_per_2 - r * 2 - y_ra * 2;
            // ax_2 = 0.11 + 2·0.095 + 0.29 = 0.59, the opening width 0.48 plus one thickness, so
            // shifting by ax_2·ax moves the shackle's left leg from -0.35·ax to 0.24·ax, exactly
            // onto the span 0.24·ax to 0.35·ax where the right leg stood in the locked shape.
            float ax_2 = r + y_ra * 2 + x_ra;
            List<Vector2> p1_1 = GetThreePoint(co2 + new Vector2(-ax * 0.5f + ax * x_per, -ay * 0.5f), -ax * x_per, ay * x_per);
            List<Vector2> p1_2 = GetThreePoint(p1_1[p1_1.Count - 1] + new Vector2(0, ay * y_per_mid), ax * x_per, ay * x_per);
            List<Vector2> p1_3 = GetThreePoint(p1_2[p1_2.Count - 1] + new Vector2(0, ay * y_per), ax * y_per_2, ay * y_per_2);
            List<Vector2> p1_4 = GetThreePoint(p1_3[p1_3.Count - 1] + new Vector2(ax * x_per_2, 0), ax * y_per_2, -ay * y_per_2);
            List<Vector2> p1_5 = GetThreePoint(p1_4[p1_4.Count - 1] + new Vector2(0, -ay * y_per), ax * x_per, -ay * x_per);
            List<Vector2> p1_6 = GetThreePoint(p1_5[p1_5.Count - 1] + new Vector2(0, -ay * y_per_mid), -ax * x_per, -ay * x_per);
            // p_t1, p_t2 and p_t3 are read from the unshifted corners before the loops below move
            // p1_3 and p1_4, so they still mark the locked leg positions at 0.15·ay: inner left,
            // inner right and outer right.
            Vector2 p_t1 = p1_2[p1_2.Count - 1] + new Vector2(ax * r, 0);
            Vector2 p_t2 = p1_5[0] + new Vector2(-ax * r, 0);
            Vector2 p_t3 = p1_5[0];
            for (int i = 0; i < p1_3.Count; i++)
            {
                p1_3[i] += new Vector2(ax * ax_2, 0);
            }
            for (int i = 0; i < p1_4.Count; i++)
            {
                p1_4[i] += new Vector2(ax * ax_2, 0);
            }
            // The inner arch is built from p_t1 exactly as in the locked shape, then shifted by
            // the same amount as the outer arch.
            List<Vector2> ltp2 = GetThreePoint(p_t1 + new Vector2(0, ay * y_per), ax * y_ra, ay * y_ra);
            List<Vector2> ltp3 = GetThreePoint(ltp2[ltp2.Count - 1] + new Vector2(ax * x_ra, 0), ax * y_ra, -ay * y_ra);
            for (int i = 0; i < ltp2.Count; i++)
            {
                ltp2[i] += new Vector2(ax * ax_2, 0);
            }
            for (int i = 0; i < ltp3.Count; i++)
            {
                ltp3[i] += new Vector2(ax * ax_2, 0);
            }
            //顺时针加入合集
            ltp2.Reverse();
            // Reversing both arcs and adding ltp3 before ltp2 walks the inner arch right to left,
            // back toward the left leg, after the outer arch was walked left to right.
            ltp3.Reverse();
            List<Vector2> polygon1 = new List<Vector2>();
            polygon1.AddRange(p1_1);
            polygon1.AddRange(p1_2);
            // After the left side the outline crosses the body top to p_t2, climbs the shifted
            // outer arch, drops down the free right leg to its foot at 0.15·ay (shifted p_t3, then
            // shifted p_t2), returns along the inner arch and descends the left leg to p1_5, so
            // the open shackle is part of the one outer boundary and needs no hole.
            polygon1.Add(p_t2);
            polygon1.AddRange(p1_3);
            polygon1.AddRange(p1_4);
            polygon1.Add(p_t3 + new Vector2(ax * ax_2, 0));
            polygon1.Add(p_t2 + new Vector2(ax * ax_2, 0));
            polygon1.AddRange(ltp3);
            polygon1.AddRange(ltp2);
            polygon1.AddRange(p1_5);
            polygon1.AddRange(p1_6);
            // Only the keyhole circle remains as a hole, identical to the locked shape's.
            List<List<Vector2>> polygon2 = new List<List<Vector2>>();
            List<Vector2> ps = new List<Vector2>();
            int count = 15;
            float ag = 360.0f / count;
            Vector2 center = co2 + new Vector2(0, ay * (-0.5f + (x_per * 2 + y_per_mid) * 0.5f));
            float r2 = x_per * ay * 0.7f;
            for (int p_i = 0; p_i < count; p_i++)
            {
                Vector2 ddp = center + GeometryHelper.Rotate(Vector2.right, p_i * ag) * r2;
                ps.Add(ddp);
            }
            polygon2.Add(ps);
            //都逆时针
            TriangleInfo info = P2tHelper.GetTriangles(polygon1, polygon2);

            for (int i = 0; i < info.points.Count; i++)
            {
                Vector2 p = info.points[i];
                vs.Add(new Vector3(p.x, 0, p.y));

            }
            // As in GetLock2D, trs is replaced and lines receive the outer loop first, then the
            // keyhole loop.
            trs = info.triangles;
            List<Vector3> line = new List<Vector3>();
            for (int i = 0; i <= polygon1.Count; i++)
            {
                Vector2 p = polygon1[i % polygon1.Count];
                line.Add(new Vector3(p.x, 0, p.y));
            }
            lines.Add(line);
            for (int i = 0; i < polygon2.Count; i++)
            {
                line = new List<Vector3>();

                for (int j = 0; j <= polygon2[i].Count; j++)
                {
                    Vector2 p = polygon2[i][j % polygon2[i].Count];
                    line.Add(new Vector3(p.x, 0, p.y));
                }
                lines.Add(line);
            }
        }


        //绕Vector3.right
        protected Vector3 GetChangePoint(Vector3 v, Vector3 co3, Vector3 forward)
        {
            // The point's own y is dropped for co3.y, so only x and z matter; the point is then
            // rotated 90 degrees about -Vector3.right through co3, moving the flat X/Z shape into
            // a vertical plane, and last rotated about co3 by the rotation looking along forward.
            // The order matters: orienting first would tilt the shape toward forward while it
            // still lies flat.
            Vector3 temp = new Vector3(v.x, co3.y, v.z);
            temp = co3 + GeometryHelper.RotateAngleAxis(temp - co3, 90, -Vector3.right);
            temp = co3 + Quaternion.LookRotation(forward) * (temp - co3);
            return temp;
        }

        //绕Vector3.right
        protected List<Vector3> GetChangePoint(List<Vector3> vs_temp, Vector3 co3, Vector3 forward)
        {
            // Builds a new list; the input list is left unchanged.
            List<Vector3> vs_2 = new List<Vector3>();
            for (int i = 0; i < vs_temp.Count; i++)
            {
                vs_2.Add(GetChangePoint(vs_temp[i], co3, forward));
            }
            return vs_2;
        }

        //绕Vector3.right
        protected List<List<Vector3>> GetChangePoint(List<List<Vector3>> vs_temp, Vector3 co3, Vector3 forward)
        {
            // Maps each line separately, keeping the loop structure and order of the input.
            List<List<Vector3>> vs_2 = new List<List<Vector3>>();
            for (int i = 0; i < vs_temp.Count; i++)
            {
                vs_2.Add(GetChangePoint(vs_temp[i], co3, forward));
            }
            return vs_2;
        }



        public void GetLock3D(Vector3 co3, float size,
           ref List<Vector3> vs, ref List<int> trs, ref List<List<Vector3>> lines, Vector3 forward)
        {
            // co3's x and z become the 2D centre, so once GetLock2D writes (x, 0, y) and
            // GetChangePoint swaps in co3.y, the flat lock is centred on co3 before it is rotated
            // around it.
            Vector2 co2 = new Vector2(co3.x, co3.z);
            List<Vector3> vs_temp = new List<Vector3>();
            List<List<Vector3>> lines_temp = new List<List<Vector3>>();
            // The builder writes into scratch lists; vs and lines are then replaced by new
            // transformed lists, not appended to, while trs comes straight from triangulation
            // because rotating points leaves the indices valid.
            GetLock2D(co2, size, ref vs_temp, ref trs, ref lines_temp);
            vs = GetChangePoint(vs_temp, co3, forward);
            lines = GetChangePoint(lines_temp, co3, forward);
        }

        public void GetUnLock3D(Vector3 co3, float size,
              ref List<Vector3> vs, ref List<int> trs, ref List<List<Vector3>> lines, Vector3 forward)
        {
            // Unlocked counterpart of GetLock3D with the same centring and rotation steps.
            Vector2 co2 = new Vector2(co3.x, co3.z);
            List<Vector3> vs_temp = new List<Vector3>();
            List<List<Vector3>> lines_temp = new List<List<Vector3>>();
            GetUnLock2D(co2, size, ref vs_temp, ref trs, ref lines_temp);
            vs = GetChangePoint(vs_temp, co3, forward);
            lines = GetChangePoint(lines_temp, co3, forward);
        }
    }

    public class ColorConfig
    {
        /// <summary>
        /// Public static fields, not constants, so a change made anywhere is seen by every reader.
        /// </summary>
        public static Color color_plane_dw_hole = Color.red;

        public static Color color_plane_line_temp = Color.blue;
        public static Color color_plane_line_default = Color.black;
        public static Color color_plane_line_choose = Color.blue;
    }

    public class DrawConfig
    {
        /// <summary>
        /// Channels are written as byte values over 255; for example cur_wall_line_color is pure
        /// green with alpha 80/255, about 0.31.
        /// </summary>
        public static Color cur_wall_line_color = new Color(0 / 255.0f, 255 / 255.0f, 0 / 255.0f, 80 / 255.0f);
        public static Color cur_wall_fill_color = new Color(255 / 255.0f, 255 / 255.0f, 00 / 255.0f, 80 / 255.0f);
        public static Color raypoint_fill_color = new Color(40 / 255.0f, 80 / 255.0f, 180 / 255.0f, 140 / 255.0f);
        public static Color color_move_wall_point_line = new Color(200 / 255.0f, 200 / 255.0f, 200 / 255.0f, 80 / 255.0f);
        public const int dotted_len = 8;
        public const int dotted_magin = 4;
        public const int raypoint_r = 15;
        public const int old_wall_point_world_r = 200;
        public const int ray_offset_width_sp = 25;
        public static Color color_icon_back = new Color(255 / 255.0f, 255 / 255.0f, 255 / 255.0f, 255 / 255.0f);
        public static Color color_icon_back_a = new Color(255 / 255.0f, 255 / 255.0f, 255 / 255.0f, 150 / 255.0f);
        public static Color color_icon_default = new Color(153 / 255.0f, 153 / 255.0f, 153 / 255.0f, 255 / 255.0f);
        public static Color color_icon_default_a = new Color(153 / 255.0f, 153 / 255.0f, 153 / 255.0f, 150 / 255.0f);
        public static Color color_icon_choose = new Color(255 / 255.0f, 128 / 255.0f, 64 / 255.0f, 255 / 255.0f);
        public static Color color_icon_choose_a = new Color(255 / 255.0f, 128 / 255.0f, 64 / 255.0f, 150 / 255.0f);
        public static Color color_wall_point_fill_default = new Color(11 / 255.0f, 11 / 255.0f, 11 / 255.0f, 100 / 255.0f);
        /// <summary>
        /// Written as n/1.0 rather than n/255, giving opaque white.
        /// </summary>
        public static Color color_wall_point_fill_default_singe_ground = new Color(1 / 1.0f, 1 / 1.0f, 1 / 1.0f, 1 / 1.0f);
        public static Color color_wall_point_fill_default_singe = new Color(255 / 255.0f, 222 / 255.0f, 0 / 255.0f, 255 / 255.0f);
        public static Color color_wall_point_fill_choose = Color.red;
        public static Color color_wall_line_default = new Color(22 / 255.0f, 22 / 255.0f, 22 / 255.0f, 255 / 255.0f);
        public static Color color_wall_fill_choose = new Color(22 / 255.0f, 22 / 255.0f, 222 / 255.0f, 160 / 255.0f);
        public static Color color_mesh_fill_choose = new Color(255 / 255.0f, 255 / 255.0f, 255 / 255.0f, 80 / 255.0f);

        public static Color color_white_change_a = new Color(1, 1, 1, 1);
        public static Color color_choose_change = new Color(255 / 255.0f, 128 / 255.0f, 64 / 255.0f, 1);

        public static Color color_none = new Color(0, 0, 0, 0);
        public static Color color_default255 = new Color(153 / 255.0f, 153 / 255.0f, 153 / 255.0f, 255 / 255.0f);
        public static Color color_default150 = new Color(153 / 255.0f, 153 / 255.0f, 153 / 255.0f, 150 / 255.0f);

        public static Color color_choose255 = new Color(255 / 255.0f, 128 / 255.0f, 64 / 255.0f, 255 / 255.0f);
        public static Color color_choose155 = new Color(255 / 255.0f, 128 / 255.0f, 64 / 255.0f, 150 / 255.0f);

        public static Color color_black20 = new Color(0 / 255.0f, 0 / 255.0f, 0 / 255.0f, 20 / 255.0f);
        public static Color color_black100 = new Color(0 / 255.0f, 0 / 255.0f, 0 / 255.0f, 100 / 255.0f);
        public static Color color_black222 = new Color(0 / 255.0f, 0 / 255.0f, 0 / 255.0f, 222 / 255.0f);
        public static Color color_black255 = new Color(0 / 255.0f, 0 / 255.0f, 0 / 255.0f, 1f);

        public static Color color_white90 = new Color(1, 1, 1, 90 / 255.0f);
        public static Color color_white55 = new Color(1, 1, 1, 55 / 255.0f);
        public static Color color_white255 = new Color(1, 1, 1, 255 / 255.0f);
        public static Color color_white0 = new Color(1, 1, 0, 0);

        public static Color color_red222 = new Color(1, 0, 0, 222 / 255.0f);
        public static Color color_green222 = new Color(0, 1, 0, 222 / 255.0f);
        public static Color color_blue222 = new Color(0, 0, 1, 222 / 255.0f);
        public static Color color_yellow222 = new Color(1, 1, 0, 222 / 255.0f);

        public static Color color_red90 = new Color(1, 0, 0, 90 / 255.0f);
        public static Color color_green90 = new Color(0, 1, 0, 90 / 255.0f);
        public static Color color_blue90 = new Color(0, 0, 1, 90 / 255.0f);
        public static Color color_blue20 = new Color(0, 0, 1, 20 / 255.0f);
        public static Color color_yellow90 = new Color(1, 1, 0, 90 / 255.0f);
        public static Color color_yellow20 = new Color(1, 1, 0, 20 / 255.0f);

        public static Color GetColorByType(DrawColorType key)
        {
            // Any key without a case below returns this white.
            Color c = Color.white;
            float cf = 0.8f;
            // ct is a triangle wave with a period of 1.6 seconds: rising from 0 to 1 over the
            // first 0.8 s and back to 0 over the next. Example: at 0.4 s ct = 0.5, at 0.8 s it is
            // 1, at 1.2 s it is 1 - (1.5 - 1) = 0.5.
            float ct = Time.time % (cf * 2);
            if (ct < cf) ct /= cf;
            else
                ct = 1 - (ct / cf - 1);
            switch (key)
            {
                #region
                case DrawColorType.color_icon_back:
                    c = color_icon_back;
                    break;
                case DrawColorType.color_icon_back_a:
                    c = color_icon_back_a;
                    break;
                case DrawColorType.color_icon_default:
                    c = color_icon_default;
                    break;
                case DrawColorType.color_icon_default_a:
                    c = color_icon_default_a;
                    break;
                case DrawColorType.color_icon_choose:
                    c = color_icon_choose;
                    break;
                case DrawColorType.color_icon_choose_a:

                    c = color_icon_choose_a;
                    break;
                case DrawColorType.color_wall_point_fill_default:
                    c = color_wall_point_fill_default;
                    break;
                case DrawColorType.color_wall_point_fill_default_singe_ground:
                    c = color_wall_point_fill_default_singe_ground;

                    break;

                case DrawColorType.color_wall_point_fill_default_singe:
                    c = color_wall_point_fill_default_singe;

                    break;
                case DrawColorType.color_wall_point_fill_choose:
                    c = color_icon_choose_a;
                    break;
                case DrawColorType.color_wall_line_default:
                    c = color_wall_line_default;
                    break;
                case DrawColorType.color_wall_fill_choose:
                    c = color_icon_choose_a;
                    break;

                case DrawColorType.color_red_a:
                    c = color_red90;
                    break;
                case DrawColorType.color_green90:
                    c = color_green90;
                    break;
                case DrawColorType.color_blue90:
                    c = color_blue90;
                    break;
                case DrawColorType.color_blue20:
                    c = color_blue20;
                    break;
                case DrawColorType.color_yellow90:
                    c = color_yellow90;
                    break;
                case DrawColorType.color_yellow20:
                    c = color_yellow20;
                    break;

                case DrawColorType.color_red222:
                    c = color_red222;
                    break;
                case DrawColorType.color_green222:
                    c = color_green222;
                    break;
                case DrawColorType.color_blue222:
                    c = color_blue222;
                    break;
                case DrawColorType.color_yellow222:
                    c = color_yellow222;
                    break;

                case DrawColorType.color_white0:
                    c = color_white0;
                    break;

                case DrawColorType.color_white90:
                    c = color_white90;
                    break;
                case DrawColorType.color_white55:
                    c = color_white55;
                    break;
                case DrawColorType.color_white255:
                    c = color_white255;
                    break;

                case DrawColorType.color_black222:
                    c = color_black222;
                    break;
                case DrawColorType.color_black255:
                    c = color_black255;
                    break;
                case DrawColorType.color_black100:
                    c = color_black100;
                    break;
                case DrawColorType.color_black20:
                    c = color_black20;
                    break;
                #endregion
                // Color is a struct, so changing c.a leaves the static field untouched; alpha
                // pulses between 0 and 0.4.
                case DrawColorType.color_white_change_a:
                    c = color_white_change_a;
                    c.a = ct;
                    c.a *= 0.4f;
                    break;
                // Alpha pulses between 0.5 and 1.0, so this color never drops below half opacity.
                case DrawColorType.color_choose_change:
                    c = color_choose_change;
                    c.a = ct;
                    c.a *= 0.5f;
                    c.a += 0.5f;
                    break;
            }
            return c;
        }
    }
}
