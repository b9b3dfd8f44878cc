/*
 * Builds millimetre point lists for board outlines from a line type and a string-keyed parameter
 * dictionary. GetLinePathMM routes open lines (straight, circular arc through a control point,
 * Bezier, sine wave) to builders that create or clear the caller's list through ref and fill it
 * from start to end. GetLinePolygonMM routes closed shapes (ellipse, regular polygon, star) to
 * builders that draw the shape at height w around a centre, set drag-handle points, then pass
 * everything through ZoomRotateMirror. That step stretches x to the l:w ratio, rotates by a and
 * mirrors by m; the keys read are n, cn, m, l, w, o and a.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using Data.Common;

namespace Custom.Helper
{
    public static class HelperBoardLine
    {
        //最大三角函数路径条数
        public const int max_sin_cycle_num = 30;

        /// <summary>
        /// Takes the list by ref so that a null argument is replaced by a new list the caller then
        /// sees; an existing list is emptied and reused, dropping its previous points.
        /// </summary>
        private static void CheckClearList(ref List<Vector2> list)
        {
            if (list == null)
            {
                list = new List<Vector2>();
                return;
            }
            list.Clear();
        }

        /// <summary>
        /// 单位:mm
        /// </summary>
        public static void GetLinePathMM(EnumLineType t, Vector2 start_mm, Vector2 end_mm,
            List<Vector2> ns_mm, Dictionary<string, float> dic_pars, ref List<Vector2> path_mm)
        {
            // Closed-shape types and any other value reach default, which leaves path_mm as it
            // was, not even cleared.
            switch (t)
            {
                case EnumLineType.straight:
                    GetLinePathMM_Straight(start_mm, end_mm, ns_mm, dic_pars, ref path_mm);
                    break;
                case EnumLineType.lineopen_arc:
                    GetLinePathMM_Arc(start_mm, end_mm, ns_mm, dic_pars, ref path_mm);
                    break;
                case EnumLineType.lineopen_bezier:
                    GetLinePathMM_Bezier(start_mm, end_mm, ns_mm, dic_pars, ref path_mm);
                    break;
                case EnumLineType.lineopen_sin:
                    GetLinePathMM_Sin(start_mm, end_mm, ns_mm, dic_pars, ref path_mm);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns 30 only for a null dictionary; a dictionary without n gives 0, raised to 1, so
        /// arc and Bezier shrink to two points and the sine path to a straight line. Non-integers
        /// round, e.g. 2.6 becomes 3.
        /// </summary>
        private static int FindParSpirtNum(Dictionary<string, float> dic_pars)
        {
            if (dic_pars == null) return max_sin_cycle_num;
            int n = 0;
            if (dic_pars != null && dic_pars.ContainsKey("n"))
            {
                n = Mathf.RoundToInt(dic_pars["n"]);
            }
            if (n < 1) n = 1;
            return n;
        }

        /// <summary>
        /// 单位:mm
        /// </summary>
        private static void GetLinePathMM_Straight(Vector2 start_mm, Vector2 end_mm, List<Vector2> ns_mm, Dictionary<string, float> dic_pars, ref List<Vector2> path_mm)
        {
            //清空路径集合
            CheckClearList(ref path_mm);
            //添加路径
            path_mm.Add(start_mm);
            path_mm.Add(end_mm);
        }

        /// <summary>
        /// 单位:mm
        /// </summary>
        private static void GetLinePathMM_Arc(Vector2 start_mm,Vector2 end_mm, List<Vector2> ns_mm, Dictionary<string, float> dic_pars, ref List<Vector2> path_mm) 
        {
            //清空路径集合
            CheckClearList(ref path_mm);
            //获取控制点信息
            Vector2 c = Vector2.zero;
            // With no control point the midpoint is used; start, c and end are then collinear, so
            // the two perpendiculars built below are parallel and no circle passes through the
            // three points.
            if (ns_mm == null || ns_mm.Count < 1)
            {
                c = (start_mm + end_mm) * .5f;
            }
            else
            {
                c = ns_mm[0];
            }
            //参数
            int n = FindParSpirtNum(dic_pars);
            //参数处理
            Vector2 ab = (start_mm + c) * .5f;
            // ab and bc are the midpoints of chords start-c and c-end; the centre of the circle
            // through all three points lies on the perpendiculars through both.
            Vector2 bc = (c + end_mm) * .5f;
            //获取起始点指向控制点的向量
            Vector2 ac = c - start_mm;
            //归一化
            ac.Normalize();
            //旋转 90°
            Vector2 ac_d90_normal = HelperGeo.Rotate(ac, 90);
            //获取控制点指向结束点的向量
            Vector2 ec = end_mm - c;
            //归一化
            ec.Normalize();
            //旋转 90°
            Vector2 ec_d90_normal = HelperGeo.Rotate(ec, 90);
            //构造两条中垂线
            Vector2 ab_d90 = ab + ac_d90_normal * 100;
            // The 100 only fixes a second point: each pair defines a perpendicular bisector as an
            // infinite line, and their intersection is the circle's centre.
            Vector2 bc_d90 = bc + ec_d90_normal * 100;
            //获取两条直线的交点
            Vector2 center = Vector2.zero;
            // Without an intersection the path falls back to the straight two-point chord.
            if (!HelperGeo.CheckStraightIntersect(ab, ab_d90, bc, bc_d90, ref center))
            {
                path_mm.Add(start_mm);
                path_mm.Add(end_mm);
                return;
            }
            //判断正反
            Vector2 v_i = center;
            Vector2 v_start = Vector2.zero;
            Vector2 v_end = Vector2.zero;
            // The orientation of start, c and end decides which end the sweep starts from; when
            // false the ends are swapped, and the interior points are reversed afterwards so the
            // path still runs from start_mm to end_mm.
            var wiwse = HelperGeo.CheckWiwse(new List<Vector2>{ start_mm, c, end_mm});
            if (wiwse)
            {
                v_start = start_mm;
                v_end = end_mm;
            }
            else
            {
                v_start = end_mm;
                v_end = start_mm;
            }
            //获取两个从圆心指向起始点的向量
            Vector2 v_i_start = (v_start - v_i).normalized;
            Vector2 v_i_end = (v_end - v_i).normalized;
            //获取角度
            float a = HelperGeo.AngleFromTo(v_i_start, v_i_end);
            Vector2 v_i_start_cache = v_start - v_i;
            // a is the sweep angle about the centre; the unnormalised radius vector is turned by
            // a/n*i for i = 1..n-1, so the points keep the circle's radius and the path ends with
            // n+1 points. Example: n = 4, a = 90 gives interior points at 22.5, 45 and 67.5
            // degrees.
            for (int i = 1; i < n; i++)
            {
                //根据 a / n 细分线段
                Vector2 v_i_end_R = v_i + HelperGeo.Rotate(v_i_start_cache, a / n * i);
                path_mm.Add(v_i_end_R);
            }
            //翻转
            if (!wiwse && path_mm.Count >= 2)
            {
                // Only interior points exist at this moment, so reversing before the ends are
                // added keeps start_mm first and end_mm last in both orientations.
                path_mm.Reverse();
            }
            //添加起始点和结束点
            path_mm.Insert(0, start_mm);
            // With n = 1 the loop adds nothing and the path is just these two ends.
            path_mm.Add(end_mm);
        }

        /// <summary>
        /// 单位:mm
        /// </summary>
        private static void GetLinePathMM_Bezier(Vector2 start_mm, Vector2 end_mm, List<Vector2> ns_mm, Dictionary<string, float> dic_pars, ref List<Vector2> path_mm) 
        {
            //清空路径集合
            CheckClearList(ref path_mm);
            //获取控制点信息
            Vector2 c = Vector2.zero;
            if (ns_mm == null || ns_mm.Count < 1)
            {
                c = (start_mm + end_mm) * .5f;
            }
            else
            {
                c = ns_mm[0];
            }
            // With one control point both inner controls coincide; with none both are the
            // midpoint, putting every control on the start-end segment.
            Vector2 c2 = Vector2.zero;
            if (ns_mm == null || ns_mm.Count < 2)
            {
                c2 = c;
            }
            else
            {
                c2 = ns_mm[1];
            }
            //获取详细度
            int n = FindParSpirtNum(dic_pars);
            // i runs 0..n inclusive, so t goes from 0 to 1 in n equal steps and n+1 points are
            // added with no separate ends appended. Example: n = 4 samples t = 0, .25, .5, .75 and
            // 1.
            for (int i = 0; i <= n; i++)
            {
                Vector2 p = BezierMath.Bezier_3(start_mm, c, c2, end_mm, ((float)i) / n);
                path_mm.Add(p);
            }
        }

        /// <summary>
        /// 单位:mm
        /// </summary>
        private static void GetLinePathMM_Sin(Vector2 start_mm, Vector2 end_mm, List<Vector2> ns_mm, Dictionary<string, float> dic_pars, ref List<Vector2> path_mm)
        {
            //清空路径集合
            CheckClearList(ref path_mm);
            //获取控制点信息
            Vector2 c = Vector2.zero;
            if (ns_mm == null || ns_mm.Count < 1)
            {
                c = (start_mm + end_mm) * .5f;
            }
            else
            {
                c = ns_mm[0];
            }
            //控制点高度
            float h = HelperGeo.GetDistance(start_mm, end_mm, c);
            //详细度
            int n = FindParSpirtNum(dic_pars);
            //周期数
            int cn = 0;
            // cn is rounded and clamped to 0..30; a missing key leaves 0, which returns the
            // straight segment below.
            if (dic_pars != null && dic_pars.ContainsKey("cn"))
            {
                cn = Mathf.RoundToInt(dic_pars["cn"]);
            }
            if (cn < 0) cn = 0;
            else if (cn > max_sin_cycle_num) cn = max_sin_cycle_num;
            //镜像
            bool m = false;
            if (dic_pars != null && dic_pars.ContainsKey("m"))
            {
                // Mirroring needs a value of exactly 1; unlike the polygon builders, which round
                // m, 0.9 or 2 leave the wave unmirrored here.
                m = dic_pars["m"] == 1;
            }
            //无效数值判断
            if (n <= 1 || cn == 0)
            {
                // At least two steps per half-wave and one half-wave are required; a null
                // dictionary gives n = 30 but cn = 0, so it also yields only the ends.
                path_mm.Add(start_mm);
                path_mm.Add(end_mm);
                return;
            }
            //总线段数
            int total = cn * n;
            //180度分成n段
            float per_angle = 180f / n;
            //水平方向归一化
            Vector2 normalized_x = (end_mm - start_mm).normalized;
            //垂直方向归一化 - 旋转90
            Vector2 normalized_y = HelperGeo.Rotate(normalized_x, 90).normalized;
            //等分水平距离
            float x_per_length = Vector2.Distance(end_mm, start_mm) / total;
            //添加起始点
            path_mm.Add(start_mm);
            // Each of the cn*n steps advances x by an equal share of the chord and the angle by
            // 180/n degrees, so n steps make one half sine wave and cn counts half-waves on
            // alternating sides. Example: cn = 2, n = 4 gives angles 45 to 315 in 45-degree steps
            // at x = L/8 to 7L/8; steps 5 to 7 have negative sine and bulge the other way. Adds
            // total-1 interior points, total+1 in all.
            for (int i = 1; i < total; i++)
            {
                //当前角度
                float a = HelperGeo.TakeAngle(i * per_angle);
                //水平边长
                float x = x_per_length * i;
                //垂直边长 - 高度 * sin(角度)
                float y = Mathf.Sin(a * Mathf.PI / 180) * h;
                // The offset is h*sin(a), a in degrees turned into radians, so no point lies
                // further than |h| from the chord; m moves every half-wave to the opposite side of
                // the start-end line.
                if (m)
                {
                    path_mm.Add(start_mm + x * normalized_x - y * normalized_y);
                }
                else
                {
                    path_mm.Add(start_mm + x * normalized_x + y * normalized_y);
                }
            }
            //添加结束点
            path_mm.Add(end_mm);
        }

        /// <summary>
        /// 绘制任意闭合路径
        /// </summary>
        public static void GetLinePolygonMM(EnumLineType t, Vector2 center_mm, Dictionary<string, float> dic_pars, 
            ref List<Vector2> polygon_mm, ref Vector2? point_length_ctrl, ref Vector2? point_width_ctrl, ref Vector2? point_wjx_o_ctrl)
        {
            // Open-line types and other values reach default, leaving the list and all three
            // control points unchanged.
            switch (t)
            {
                case EnumLineType.lineclose_ellipse:
                    GetLinePolygonMM_Ellipse(center_mm, dic_pars, ref polygon_mm, ref point_length_ctrl, ref point_width_ctrl, ref point_wjx_o_ctrl);
                    break;
                case EnumLineType.lineclose_rect:
                    GetLinePolygonMM_Rect(center_mm, dic_pars, ref polygon_mm, ref point_length_ctrl, ref point_width_ctrl, ref point_wjx_o_ctrl);
                    break;
                case EnumLineType.lineclose_wjx:
                    GetLinePolygonMM_WJX(center_mm, dic_pars, ref polygon_mm, ref point_length_ctrl, ref point_width_ctrl, ref point_wjx_o_ctrl);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// A missing l, like a null dictionary, gives 0, which makes every polygon builder stop
        /// with an empty list.
        /// </summary>
        private static float FindParLengthMM(Dictionary<string, float> dic_pars)
        {
            if (dic_pars == null) return 0;
            float l = 0;
            if (dic_pars != null && dic_pars.ContainsKey("l"))
            {
                l = dic_pars["l"];
            }
            return l;
        }

        private static float FindParWidth(Dictionary<string, float> dic_pars)
        {
            if (dic_pars == null) return 0;
            float w = 0;
            if (dic_pars != null && dic_pars.ContainsKey("w"))
            {
                w = dic_pars["w"];
            }
            return w;
        }

        private static float FindParWJXInR(Dictionary<string, float> dic_pars, float default_mm)
        {
            // A null dictionary returns 0 rather than default_mm; only a dictionary lacking o gets
            // the default.
            if (dic_pars == null) return 0;
            float o = default_mm;
            if (dic_pars != null && dic_pars.ContainsKey("o"))
            {
                o = dic_pars["o"];
            }
            return o;
        }

        private static float FindParAngle(Dictionary<string, float> dic_pars)
        {
            if (dic_pars == null) return 0;
            float a = 0;
            if (dic_pars != null && dic_pars.ContainsKey("a"))
            {
                a = dic_pars["a"];
            }
            return a;
        }

        private static int FindParMirror(Dictionary<string, float> dic_pars)
        {
            if (dic_pars == null) return 0;
            int m = 0;
            if (dic_pars != null && dic_pars.ContainsKey("m"))
            {
                // Rounded to an integer; Mirror acts on 1, 2 and 3 and ignores every other value.
                m = Mathf.RoundToInt(dic_pars["m"]);
            }
            return m;
        }

        private static int FindParSideNum(int d_num, Dictionary<string, float> dic_pars)
        {
            // A null dictionary gives 3 and ignores d_num; a missing n gives d_num, and any result
            // below 3 becomes 3, so each shape has at least three corners.
            if (dic_pars == null) return 3;
            int n = d_num;
            if (dic_pars != null && dic_pars.ContainsKey("n"))
            {
                n = Mathf.RoundToInt(dic_pars["n"]);
            }
            if (n < 3) n = 3;
            return n;
        }

        /// <summary>
        /// 方形绘制
        /// </summary>
        public static void GetLinePolygonMM_Rect(Vector2 center_mm, Dictionary<string, float> dic_pars,
            ref List<Vector2> polygon_mm, ref Vector2? point_length_ctrl, ref Vector2? point_width_ctrl, ref Vector2? point_wjx_o_ctrl)
        {
            //检查清除列表
            CheckClearList(ref polygon_mm);
            //长宽角度等参数
            float l = FindParLengthMM(dic_pars);
            float w = FindParWidth(dic_pars);
            // Returns right after clearing: the polygon stays empty and the three control points
            // keep the values the caller passed.
            if (l == 0 || w == 0) return;
            float a = FindParAngle(dic_pars);
            int m = FindParMirror(dic_pars);
            // Defaults to 4 sides, a rectangle, unless n asks for another regular polygon.
            int n = FindParSideNum(4, dic_pars);
            //中间高度
            float w_2 = w * .5f;
            //竖直方向归一化
            Vector2 y_normalized = Vector2.up;
            //每条边角度
            float angle_per = 360f / n;
            //夹角 - 外夹角 与 侧边夹角相等
            float angle = (180f - angle_per) * .5f;
            //侧边边长 n
            float side_length_n = 0;
            //边长超长系数
            float member_ss = Mathf.Cos(angle_per * .5f * Mathf.PI / 180f);
            //中心偏移 = 起始点指向偏移点向量（归一化 * 偏移距离）
            Vector2 center_temp = center_mm;
            //判断边数是否为偶数
            if (n % 2 == 0)
            {
                //偶数
                //侧边边长
                side_length_n = w_2 / member_ss;
                // Even n: vertices sit half a step off vertical, so top and bottom are flat edges,
                // and a radius of (w/2)/cos(180/n degrees) puts them exactly w/2 from the centre.
                // Example: n = 4 gives radius 0.7071*w, a square of side w.
                center_temp = center_mm;
            }
            else
            {
                //奇数
                //侧边边长
                side_length_n = w / (1f + Mathf.Sin(angle * Mathf.PI / 180f));
                // Odd n: one vertex points straight down and the top is a flat edge; sin((180 -
                // 360/n)/2) equals cos(180/n), so R + R*cos(180/n) = w, and moving the centre up
                // by R - w/2 makes the shape span exactly centre plus or minus w/2. Example: n = 3
                // gives R = 2w/3 and a shift of w/6.
                center_temp = center_mm + y_normalized.normalized * (-w_2 + side_length_n);
            }
            //生成边点
            for (int i = 0; i < n; i++)
            {
                // Vertex i lies (i + 0.5)*360/n degrees from straight up, at radius side_length_n.
                Vector2 v = center_temp + HelperGeo.Rotate(y_normalized.normalized, (i + .5f) * angle_per) * side_length_n;
                polygon_mm.Add(v);
            }
            //添加长宽拖拽点
            point_length_ctrl = center_temp + new Vector2(w * .5f, 0);
            // Handles start w/2 to the right of and above the possibly shifted centre and get the
            // same stretch, rotation and mirror as the vertices; for a square the length handle
            // ends l/2 from the centre before rotation.
            point_width_ctrl = center_temp + new Vector2(0, w * .5f);
            // Null, so ZoomRotateMirror skips it; only the star sets this handle.
            point_wjx_o_ctrl = null;

            //缩放-旋转-镜像
            ZoomRotateMirror(center_mm, l, w, a, m, ref polygon_mm, ref point_length_ctrl, ref point_width_ctrl, ref point_wjx_o_ctrl);
        }

        /// <summary>
        /// 椭圆绘制
        /// </summary>
        public static void GetLinePolygonMM_Ellipse(Vector2 center_mm, Dictionary<string, float> dic_pars,
            ref List<Vector2> polygon_mm, ref Vector2? point_length_ctrl, ref Vector2? point_width_ctrl, ref Vector2? point_wjx_o_ctrl)
        {
            //检查清除列表
            CheckClearList(ref polygon_mm);
            //长宽角度等参数
            float l = FindParLengthMM(dic_pars);
            float w = FindParWidth(dic_pars);
            if (l == 0 || w == 0) return;
            float a = FindParAngle(dic_pars);
            int m = FindParMirror(dic_pars);
            // The ellipse gets 30 vertices when n is missing.
            int n = FindParSideNum(HelperBoardLine.max_sin_cycle_num, dic_pars);
            //每份角度
            double angle = 360f / n;
            //垂直方向占用
            Vector2 y = Vector2.up * w * .5f;
            // n points on a circle of radius w/2, starting straight up and stepping 360/n degrees;
            // the later x stretch makes it an ellipse. With 30 points no vertex lies on the
            // horizontal, since 90 is not a multiple of 12, so the circle is only 0.9945*w wide
            // and the stretch l/(0.9945*w) makes the final width exactly l.
            for (int i = 0; i < n; i++)
            {
                //旋转
                Vector2 v = center_mm + HelperGeo.Rotate(y, (float)(angle * i));
                polygon_mm.Add(v);
            }
            //添加长宽拖拽点
            point_length_ctrl = center_mm + new Vector2(w * .5f, 0);
            // Handles start at the circle's rightmost and top positions and move with the
            // stretched outline.
            point_width_ctrl = center_mm + new Vector2(0, w * .5f);
            point_wjx_o_ctrl = null;

            //缩放-旋转-镜像
            ZoomRotateMirror(center_mm, l, w, a, m, ref polygon_mm, ref point_length_ctrl, ref point_width_ctrl, ref point_wjx_o_ctrl);
        }

        /// <summary>
        /// 五角星绘制
        /// </summary>
        public static void GetLinePolygonMM_WJX(Vector2 center_mm, Dictionary<string, float> dic_pars, 
            ref List<Vector2> polygon_mm, ref Vector2? point_length_ctrl, ref Vector2? point_width_ctrl, ref Vector2? point_wjx_o_ctrl)
        {
            //检查清除列表
            CheckClearList(ref polygon_mm);
            //长宽角度等参数
            float l = FindParLengthMM(dic_pars);
            float w = FindParWidth(dic_pars);
            if (l == 0 || w == 0) return;
            float a = FindParAngle(dic_pars);
            int m = FindParMirror(dic_pars);
            // Defaults to 5 tips; the outline alternates tip and inner points, giving 2n vertices.
            int n = FindParSideNum(5, dic_pars);
            //1. 获取默认小尖角半径
            float wjx_o_min = w / (1f + Mathf.Cos(Mathf.PI / 5));
            //黄金分割 2.618...
            float gold = 2.61803f;
            // w/(1 + cos 36 degrees) is the odd-polygon tip radius for five points, used even when
            // n differs; the default inner radius divides it by 2.61803 and rounds to whole
            // millimetres. Example: w = 100 gives 55.28/2.618 = 21.11, so 21.
            float r_gold = Mathf.RoundToInt(wjx_o_min / gold);
            //小尖角半径
            float r = FindParWJXInR(dic_pars, r_gold);
            //判断n小于3
            if (n < 3) n = 3;
            //中间高度
            float w_2 = w * .5f;
            //竖直方向归一化
            Vector2 y_normalized = Vector2.up;
            //每条边角度
            float angle_per = 360f / n;
            //夹角 - 外夹角 与 侧边夹角相等
            float angle = (180f - angle_per) * .5f;
            //侧边边长 n
            float side_length_n = 0;
            //夹角正弦
            float angle_sin = Mathf.Sin(angle * Mathf.PI / 180f);
            //判断边数是否为偶数
            if (n % 2 == 0)
            {
                // Even n: one tip points straight up and one straight down, so a tip radius of w/2
                // spans exactly the height w.
                side_length_n = w_2;
            }
            else
            {
                // Odd n: same radius as the odd polygon; the centre shift below puts the top tip
                // at centre + w/2 and the lowest tips at centre - w/2.
                side_length_n = w / (1f + angle_sin);
            }
            //边长超长系数
            float member_ss = Mathf.Cos(angle_per * .5f * Mathf.PI / 180f);
            //2. 长边固定情况下 小尖角半径最大值
            float wjx_o_min_e = w * member_ss / (1f + member_ss);
            // Caps r at w*c/(1 + c) with c = cos(180/n); for n = 5 that is 0.809/1.809*w, about
            // 0.4472*w.
            if (r > wjx_o_min_e)
            {
                r = wjx_o_min_e;
            }
            //生成图形用的小尖角半径
            float r_magic = r;
            //侧边边长
            float args_length = side_length_n;
            //中心偏移 = 起始点指向偏移点向量（归一化 * 偏移距离）
            Vector2 center_temp = center_mm + y_normalized.normalized * (w_2 - side_length_n);
            //小尖角不超过边长与夹角正弦的乘积
            float wjx_o_min_s = args_length * angle_sin;
            // r_magic, the radius actually drawn, is also capped at the tip radius times
            // cos(180/n), the distance from the centre to the line joining neighbouring tips, so
            // inner points never cross that line; for odd n this equals the cap above, for even n
            // it is tighter.
            if (r_magic > wjx_o_min_s)
            {
                r_magic = wjx_o_min_s;
            }
            //生成点
            for (int i = 0; i < n; i++)
            {
                // Tips lie i*360/n degrees from straight up about the shifted centre; inner points
                // lie halfway between at radius r_magic.
                Vector2 v_normal = center_temp + HelperGeo.Rotate(y_normalized.normalized, i * angle_per) * args_length;
                Vector2 v_magic = center_temp + HelperGeo.Rotate(y_normalized.normalized, (i + .5f) * angle_per) * r_magic;
                polygon_mm.Add(v_normal);
                polygon_mm.Add(v_magic);
            }
            //添加拖拽点
            point_length_ctrl = center_mm + new Vector2(w * .5f, 0);
            point_width_ctrl = center_mm + new Vector2(0, w * .5f);
            // The inner-radius handle uses r and center_mm, placed half a step from straight up.
            point_wjx_o_ctrl = center_mm + HelperGeo.Rotate(Vector2.up, angle_per *.5f).normalized * r;

            //缩放-旋转-镜像
            ZoomRotateMirror(center_mm, l, w, a, m, ref polygon_mm, ref point_length_ctrl, ref point_width_ctrl, ref point_wjx_o_ctrl);
        }

        /// <summary>
        /// 单位:mm
        /// </summary>
        private static void ZoomRotateMirror(Vector2 center_mm, float l, float w, float angle, int mirror,
            ref List<Vector2> polygon_mm, ref Vector2? point_length_ctrl, ref Vector2? point_width_ctrl, ref Vector2? point_wjx_o_ctrl)
        {
            // Each builder here calls this only after adding at least three points; on an empty
            // list the Min and Max calls would throw.
            if (polygon_mm == null) return;
            //对生成图形进行拉伸
            float tame_min_y = polygon_mm.Min(v => { return v.y; });
            float tame_max_y = polygon_mm.Max(v => { return v.y; });
            float tame_min_x = polygon_mm.Min(v => { return v.x; });
            float tame_max_x = polygon_mm.Max(v => { return v.x; });
            // Scales x so width over height becomes l over w while the height stays (zoom_y = 1).
            // Example: a 100 by 100 square with l = 200, w = 100 gives zoom_x = 100*200/(100*100)
            // = 2, a 200 by 100 rectangle.
            float zoom_x = (tame_max_y - tame_min_y) * l / ((tame_max_x - tame_min_x) * w);
            float zoom_y = 1;
            //图形
            Zoom(ref polygon_mm, center_mm, zoom_x, zoom_y);
            // The stretch happens in the shape's own axes before rotating by a about center_mm,
            // and the mirror comes last in world axes, so a mirrored shape also appears turned the
            // opposite way.
            Rotate(ref polygon_mm, center_mm, angle);
            Mirror(ref polygon_mm, center_mm, mirror);
            //长边控制点
            if (point_length_ctrl != null)
            {
                // Each handle gets the same three steps in the same order, so it stays on the
                // transformed outline.
                point_length_ctrl = Zoom(point_length_ctrl.Value, center_mm, zoom_x, zoom_y);
                point_length_ctrl = Rotate(point_length_ctrl.Value, center_mm, angle);
                point_length_ctrl = Mirror(point_length_ctrl.Value, center_mm, mirror);
            }
            //短边控制点
            if (point_width_ctrl != null)
            {
                point_width_ctrl = Zoom(point_width_ctrl.Value, center_mm, zoom_x, zoom_y);
                point_width_ctrl = Rotate(point_width_ctrl.Value, center_mm, angle);
                point_width_ctrl = Mirror(point_width_ctrl.Value, center_mm, mirror);
            }
            //大小尖角控制点
            if (point_wjx_o_ctrl != null)
            {
                point_wjx_o_ctrl = Zoom(point_wjx_o_ctrl.Value, center_mm, zoom_x, zoom_y);
                point_wjx_o_ctrl = Rotate(point_wjx_o_ctrl.Value, center_mm, angle);
                point_wjx_o_ctrl = Mirror(point_wjx_o_ctrl.Value, center_mm, mirror);
            }
        }

        //拉伸图形
        private static void Zoom(ref List<Vector2> target, Vector2 c, float blx, float bly)
        {
            if (target == null) return;
            // Skips the loop when both factors leave every point unchanged.
            if (blx == 1 && bly == 1) return;
            for (int i = 0; i < target.Count; i++)
            {
                target[i] = Zoom(target[i], c, blx, bly);
            }
        }

        private static Vector2 Zoom(Vector2 target, Vector2 c, float blx, float bly)
        {
            // Scales the offset from c separately per axis; factors of exactly 1 return the point
            // as is.
            if (blx == 1 && bly == 1) return target;
            return new Vector2(c.x + (target.x - c.x) * blx, c.y + (target.y - c.y) * bly);
        }

        private static Vector2 Rotate(Vector2 target, Vector2 center, float a)
        {
            // Angle 0 returns the point as is; otherwise the offset from center is turned by
            // HelperGeo.Rotate and added back.
            if (a == 0) return target;
            return center + HelperGeo.Rotate(target - center, a);
        }

        private static void Rotate(ref List<Vector2> target, Vector2 center, float a)
        {
            if (target == null) return;
            if (a == 0) return;
            for (int i = 0; i < target.Count; i++)
            {
                target[i] = Rotate(target[i], center, a);
            }
        }

        /// <summary>
        /// Replaces each entry in place; the list object itself is kept.
        /// </summary>
        private static void Mirror(ref List<Vector2> target, Vector2 c, int m)
        {
            if (target == null) return;
            if (m == 0) return;
            for (int i = 0; i < target.Count; i++)
            {
                target[i] = Mirror(target[i], c, m);
            }
        }

        private static Vector2 Mirror(Vector2 target, Vector2 c, int m)
        {
            // m = 1 reflects across the horizontal line through c, 2 across the vertical line, 3
            // both, a half-turn about c; any other value returns the point unchanged.
            if (m == 0) return target;
            float x = target.x;
            float y = target.y;
            if (m == 1) return new Vector2(x, c.y - (y - c.y));
            if (m == 2) return new Vector2(c.x - (x - c.x), y);
            if (m == 3) return new Vector2(c.x - (x - c.x), c.y - (y - c.y));
            return target;
        }
    }
}
