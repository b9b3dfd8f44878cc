/*
 * Represents a polyline as points tagged with an integer position, the rounded distance travelled
 * from the first point. Helpers convert between plain paths and tagged points, insert points at
 * given positions, cut out sub-ranges, measure lengths and find end normals. ToPoints assigns the
 * positions, and AddPoint and CreatePoint interpolate or extrapolate new points by position.
 * FindLastPoints and FindLastPointAndNormal work on copies, so the caller's list is not changed.
 * ToPaths and ToLines turn tagged points back into vertices or WallSubLine segments after
 * collapsing neighbours that round to the same key.
 */
using Data.Common;
using System.Collections.Generic;
using UnityEngine;

namespace HelperClass
{
    /// <summary>
    /// The setters are private, so a value never changes after construction, and Offset returns a
    /// new value instead.
    /// </summary>
    public struct WallSubPoint
    {
        //点
        public Vector2 v { get; private set; }
        //对应的线上的位置，可以表示点
        public int pos { get; private set; }

        public override string ToString()
        {
            return v.ToString() + "_" + pos.ToString();
        }

        public WallSubPoint(Vector2 v, int pos_start_to_end)
        {
            this.v = v;
            this.pos = pos_start_to_end;
        }

        //获得点的唯一标识key，不包含pos的信息
        public string GetKey()
        {
            return GetKey(v);
        }

        //获得点的唯一标识key，不包含pos的信息
        public static string GetKey(Vector2 v)
        {
            // Rounds both coordinates to whole numbers, so two points with different pos but the
            // same rounded v produce the same key.
            return Mathf.RoundToInt(v.x) + "_" + Mathf.RoundToInt(v.y);
        }


        //知道线段的起始点和结束点的信息，同时知道目标点在线段上，可以计算目标点在线段上的位置
        public static int GetPos(Vector2 start, Vector2 end, int pos_start, int pos_end, Vector2 target)
        {
            // Scales from pos_start by the fraction of the segment length that target covers. For
            // start (0,0), end (10,0) and positions 100 to 200, target (5,0) gives 150, and target
            // (-5,0), behind start, gives 50. A zero-length segment or equal positions return
            // pos_start.
            Vector2 dir1 = (end - start).normalized;
            Vector2 dir2 = (target - start).normalized;
            int min = pos_start;
            int dif = pos_end - min;
            float full = Vector2.Distance(start, end);
            float target_dis = Vector2.Distance(start, target);
            float pos = 0;
            if (full == 0 || dif == 0)
            {
                pos = min;
            }
            else if (Vector2.Angle(dir1, dir2) < 90)
            {
                pos = min + (target_dis / full) * dif;
            }
            else
            {
                pos = min - (target_dis / full) * dif;
            }
            return Mathf.RoundToInt(pos);
        }

        //根据点列表，计算线段的长度
        public static float FindLength(List<WallSubPoint> points)
        {
            if (points == null || points.Count < 2)
            {
                return 0;
            }
            // Sums the Euclidean length of each segment in order and ignores pos. Fewer than two
            // points give 0.
            double length = 0;
            for (int i = 0; i < points.Count - 1; i++)
            {
                WallSubPoint p1 = points[i];
                WallSubPoint p2 = points[i + 1];
                float dis = Vector2.Distance(p1.v, p2.v);
                length += dis;
            }
            return (float)length;
        }


        //根据点列表，和一个在这条线段上的位置，获得线段上的一个竖直方向的无穷直线与线段相交的点
        public static float FindX(List<WallSubPoint> points, float pos)
        {
            if (points == null || points.Count < 2)
            {
                return 0;
            }
            // Returns the travelled distance that matches pos. This is 0 before the first
            // position, the summed length past the last one, and otherwise the length up to the
            // containing segment plus a proportional part of it. With positions 0, 5, 11 and
            // segment lengths 5 and 6, pos 8 gives 5 + 6 × 3/6 = 8. Segments whose two positions
            // are equal are skipped and add no length.
            WallSubPoint end_point = points[0];
            if (pos < end_point.pos)
            {
                return 0;
            }
            double x = 0;
            for (int i = 0; i < points.Count - 1; i++)
            {
                WallSubPoint p1 = points[i];
                WallSubPoint p2 = points[i + 1];
                int pos1 = p1.pos;
                int pos2 = p2.pos;
                if (pos1 == pos2)
                {
                    continue;
                }
                float dis = Vector2.Distance(p1.v, p2.v);
                if (pos >= pos1 && pos <= pos2)
                {
                    double scale = (pos - pos1) / (pos2 - pos1);
                    return (float)(x + dis * scale);
                }
                x += dis;
            }
            return (float)x;
        }


        //根据点列表，剥去线段起始位置和结束位置上和point顶点重合的部分，得到剥去之后在线段上的位置start_pos，和剥去后的结束位置，得到从剥去位置到结束位置的点列表。
        public static List<WallSubPoint> FindLastPoints(List<WallSubPoint> points, int start_pos, int end_pos)
        {
            List<WallSubPoint> new_points = new List<WallSubPoint>();
            if (points == null || points.Count == 0)
            {
                return new_points;
            }
            // Works on a copy, so inserting the boundary points does not change the caller's list.
            List<WallSubPoint> ps = new List<WallSubPoint>();
            ps.AddRange(points);
            points = ps;
            // Adding start_pos and end_pos first makes the cut begin and end exactly at those
            // positions. For positions 0, 5, 11, a cut from 2 to 8 yields points at 2, 5 and 8.
            AddPoint(ref points, start_pos);
            AddPoint(ref points, end_pos);
            for (int i = 0; i < points.Count; i++)
            {
                WallSubPoint w = points[i];
                if (w.pos >= start_pos && w.pos <= end_pos)
                {
                    new_points.Add(w);
                }
            }
            return new_points;
        }


        //根据点列表，返回点列表中的端点，以及相关端点处的法线
        public static bool FindLastPointAndNormal(List<WallSubPoint> points, int pos, ref Vector2 point, ref Vector2 normal)
        {
            if (points == null || points.Count < 2)
            {
                return false;
            }
            List<WallSubPoint> ps = new List<WallSubPoint>();
            ps.AddRange(points);
            points = ps;
            // Ensures a point exists at pos, extrapolated if pos lies outside the list. Its normal
            // is then taken from the neighbouring segment, rotated by 90 through
            // GeometryHelper.Rotate.
            AddPoint(ref points, pos);
            for (int i = 0; i < points.Count; i++)
            {
                WallSubPoint w = points[i];
                if (w.pos == pos)
                {
                    point = w.v;
                    if (i == 0 && i != points.Count - 1)
                    {
                        Vector2 dir = points[i + 1].v - w.v;
                        normal = GeometryHelper.Rotate(dir, 90).normalized;
                    }
                    else if (i != 0 && i == points.Count - 1)
                    {
                        Vector2 dir = w.v - points[i - 1].v;
                        normal = GeometryHelper.Rotate(dir, 90).normalized;
                    }
                    else if (i != 0 && i != points.Count - 1)
                    {
                        //共顶点的法线，由两个相邻点的法线计算得到
                        Vector2 dir1 = GeometryHelper.Rotate(points[i + 1].v - w.v, 90).normalized;
                        Vector2 dir2 = GeometryHelper.Rotate(w.v - points[i - 1].v, 90).normalized;
                        // The two unit normals are averaged without renormalizing, so at a bend
                        // the result is shorter than 1.
                        normal = (dir1 + dir2) * 0.5f;
                    }
                    else
                    {
                        //端点X重合
                        return false;
                    }
                    return true;
                }
            }
            //不再线
            return false;
        }

        //根据点列表，建立点索引列表
        public static List<WallSubPoint> ToPoints(List<Vector2> points)
        {
            List<WallSubPoint> subs = new List<WallSubPoint>();
            if (points == null)
            {
                return subs;
            }
            // Positions accumulate as floats and only the running total is rounded, so rounding
            // errors do not add up. Points (0,0), (3,4), (3,10) get positions 0, 5 and 11.
            float counter = 0;
            for (int i = 0; i < points.Count; i++)
            {
                Vector2 p = points[i];
                if (i != 0)
                {
                    float l = Vector2.Distance(p, points[i - 1]);
                    counter += l;
                }
                subs.Add(new WallSubPoint(p, Mathf.RoundToInt(counter)));
            }
            return subs;
        }

        //根据索引点列表，转换为顶点列表
        public static List<Vector2> ToPaths(List<WallSubPoint> points)
        {
            //这里可能存在重复
            CheckRemoveCF(ref points);
            // The duplicate removal above edits the caller's list object in place before the
            // vertices are copied out.
            List<Vector2> lines = new List<Vector2>();
            if (points == null || points.Count == 0)
            {
                return lines;
            }
            for (int i = 0; i < points.Count; i++)
            {
                WallSubPoint p = points[i];
                lines.Add(p.v);
            }
            return lines;
        }

        //根据索引序列和归属线，获得很多相交的
        public static List<WallSubLine> ToLines(NewWallPlaneMng belong, List<WallSubPoint> points)
        {
            //排出重复点
            CheckRemoveCF(ref points);
            // Returns null rather than an empty list when fewer than two points remain. Each
            // consecutive pair becomes one WallSubLine.
            if (points == null || points.Count < 2)
            {
                return null;
            }
            List<WallSubLine> lines = new List<WallSubLine>();
            for (int i = 0; i < points.Count - 1; i++)
            {
                WallSubPoint p1 = points[i];
                WallSubPoint p2 = points[i + 1];
                if (p1.GetKey() == p2.GetKey())
                {
                    continue;
                }
                lines.Add(new WallSubLine(belong, p1, p2));
            }
            return lines;
        }

        //检查列表中重合的索引点序列，索引点重合
        public static void CheckRemoveCF(ref List<WallSubPoint> points)
        {
            if (points == null || points.Count < 2)
            {
                return;
            }
            for (int i = 0; i < points.Count - 1; i++)
            {
                WallSubPoint p1 = points[i];
                WallSubPoint p2 = points[i + 1];
                //两端重合点列表中去除一个重复点
                if (p1.GetKey() == p2.GetKey())
                {
                    // Drops the earlier of two neighbours with the same key and steps back to
                    // recheck. A run A, A, A, B becomes A, B, keeping the last point of the run
                    // and its pos.
                    points.RemoveAt(i);
                    i--;
                }
            }
        }

        //在索引列表上添加一步，让路径增长到point
        public static void AddPoint(ref List<WallSubPoint> points, int pos)
        {
            if (points == null || points.Count < 2)
            {
                return;
            }
            WallSubPoint start = points[0];
            WallSubPoint end = points[points.Count - 1];
            // A position before the start is extrapolated backward along the first segment and
            // inserted at the front. With (0,0) at 0 and (3,4) at 5, pos -5 yields (-3,-4). A
            // position past the end is extrapolated along the last segment and appended.
            if (pos < start.pos)
            {
                WallSubPoint s = points[1];
                WallSubPoint sp = CreatePoint(start, s, pos);
                points.Insert(0, sp);
                return;
            }
            if (pos > end.pos)
            {
                WallSubPoint s = CreatePoint(points[points.Count - 2], end, pos);
                points.Add(s);
                return;
            }
            // An existing point at pos means nothing is added. Otherwise the point is interpolated
            // inside the segment whose positions strictly enclose pos.
            for (int i = 0; i < points.Count; i++)
            {
                if (points[i].pos == pos)
                {
                    return;
                }
            }
            for (int i = 0; i < points.Count - 1; i++)
            {
                WallSubPoint s1 = points[i];
                WallSubPoint s2 = points[i + 1];
                if (s1.pos < pos && s2.pos > pos)
                {
                    WallSubPoint sp = CreatePoint(s1, s2, pos);
                    points.Insert(i + 1, sp);
                    return;
                }
            }
        }

        //构造插入的点
        public static WallSubPoint CreatePoint(WallSubPoint p1, WallSubPoint p2, int pos)
        {
            Vector2 dir = p2.v - p1.v;
            // Equal positions would divide by zero, so the first point's coordinate is reused with
            // the requested pos.
            if (p2.pos == p1.pos)
            {
                return new WallSubPoint(p1.v, pos);
            }
            float pos_sc = p2.pos - p1.pos;
            float scale = (pos - p1.pos) / pos_sc;
            return new WallSubPoint(p1.v + dir * scale, pos);
        }

        //构造插入的点
        public static WallSubPoint CreatePoint(WallSubPoint p1, WallSubPoint p2, Vector2 target)
        {
            // Keeps target as given and only derives its pos through GetPos. Equal end positions
            // give target that shared pos.
            if (p1.pos == p2.pos)
            {
                return new WallSubPoint(target, p1.pos);
            }
            int target_pos = GetPos(p1.v, p2.v, p1.pos, p2.pos, target);
            return new WallSubPoint(target, target_pos);
        }


        //求偏移后的结果
        public WallSubPoint Offset(Vector2 dir_90, float o)
        {
            // Moves the point by o along the normalized direction and keeps pos, so offset copies
            // still line up by position with the original.
            return new WallSubPoint(v + dir_90.normalized * o, pos);
        }
    }
}
