/*
 * Offsets a chain of line groups sideways and joins the offset pieces back into one continuous
 * path, then splits the result back out per group. The constructor runs Init at once. Init shifts
 * each group's lines from ToLastLines through InitOffset by that group's own distance. It then
 * extends or trims neighbouring offset lines to meet, bridges gaps with connector lines, cuts off
 * any loop where the path crosses itself, and files the points per group in
 * dic_offset_point_repair. The Find methods then read either the original group points or these
 * repaired offset points, merged in lines_group_old order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace HelperClass
{
    public class WallLineListOffset
    {
        /// <summary>
        /// Result of Init: for each group, the offset points that belong to it after joining, with
        /// consecutive points of equal GetKey stored once. The group object is the lookup key.
        /// </summary>
        Dictionary<WallSubLineGroupBase, List<WallSubPoint>> dic_offset_point_repair = new Dictionary<WallSubLineGroupBase, List<WallSubPoint>>();
        List<WallSubLineGroupBase> lines_group_old = null;
        /// <summary>
        /// Offset distance per group, matched by index and reused cyclically when the list is
        /// shorter than the group list; null or empty means zero offset for every group.
        /// </summary>
        List<int> lines_group_offset = null;
        /// <summary>
        /// When true, the first and last offset lines count as neighbours, so the chain closes on
        /// itself.
        /// </summary>
        bool b_close = false;
        public WallLineListOffset(List<WallSubLineGroupBase> lines_group_old, List<int> lines_group_offset, bool b_close)
        {
            this.lines_group_old = lines_group_old;
            this.lines_group_offset = lines_group_offset;
            this.b_close = b_close;
            Init();
        }

        private void Init()
        {
            // With no groups, Init computes nothing and the repair dictionary stays empty.
            if (lines_group_old == null)
            {
                return;
            }
            List<WallSubLine> offset_lines = new List<WallSubLine>();
            // Maps each offset line, and later each joined or connector line, back to the group it
            // came from. WallSubLine does not override equality, so keys compare by reference.
            Dictionary<WallSubLine, WallSubLineGroupBase> dic = new Dictionary<WallSubLine, WallSubLineGroupBase>();
            for (int i = 0, len = lines_group_old.Count; i < len; i++)
            {
                WallSubLineGroupBase a = lines_group_old[i];
                if (a != null)
                {
                    float o = 0;
                    if (lines_group_offset != null && lines_group_offset.Count > 0)
                    {
                        // Example: offsets [10, 20] with three groups give 10, 20, 10 through i %
                        // Count.
                        o = lines_group_offset[i % lines_group_offset.Count];
                    }
                    List<WallSubLine> ls = InitOffset(a.ToLastLines(), o);
                    if (ls != null)
                    {
                        offset_lines.AddRange(ls);
                        for (int j = 0; j < ls.Count; j++)
                        {
                            WallSubLine w = ls[j];
                            if (w != null)
                            {
                                // Each offset line records its source group here, so later steps
                                // can route its points back to that group.
                                dic.Add(w, a);
                            }
                        }
                    }
                }
            }
            if (offset_lines.Count == 0)
            {
                return;
            }
            // A single line needs no joining, so its two endpoints become its group's entire
            // result.
            if (offset_lines.Count == 1)
            {
                WallSubLine m = offset_lines[0];
                if (m == null)
                {
                    return;
                }
                WallSubLineGroupBase m1 = dic[m];
                dic_offset_point_repair.Add(m1, new List<WallSubPoint>() { m.start, m.end });
            }
            else
            {
                // r_ls holds the untrimmed offset lines and is only read; lines collects the
                // joined result as each w1 is processed in order.
                List<WallSubLine> r_ls = offset_lines;
                List<WallSubLine> lines = new List<WallSubLine>();
                // v is reused as the output of every intersection call below; it is reset to the
                // relevant endpoint before each straight-line test.
                Vector2 v = Vector2.zero;
                for (int i = 0; i < r_ls.Count; i++)
                {
                    WallSubLine w1 = r_ls[i];
                    if (w1 != null)
                    {
                        WallSubPoint pcs = w1.start;
                        WallSubPoint pce = w1.end;
                        WallSubLine a = null;
                        WallSubLine b = null;
                        if (r_ls.Count > 1)
                        {
                            // Closed chain: neighbours wrap around, e.g. with 4 lines i = 0 gets a
                            // = r_ls[3] and b = r_ls[1]. Both lookups read r_ls, so the first
                            // line's start and the last line's end are computed from the same pair
                            // of untrimmed lines.
                            if (b_close)
                            {
                                a = r_ls[(i - 1 + r_ls.Count) % r_ls.Count];
                                b = r_ls[(i + 1) % r_ls.Count];
                            }
                            else
                            {
                                // Open chain: the first line has no predecessor and the last has
                                // no successor, so those outer endpoints are not extended.
                                if (i != 0)
                                {
                                    a = r_ls[i - 1];
                                }
                                if (i != offset_lines.Count - 1)
                                {
                                    b = r_ls[i + 1];
                                }
                            }
                        }
                        if (a != null)
                        {
                            v = w1.start.v;
                            // Start adjustment: if the helper reports a crossing v of w1 and its
                            // predecessor a (tolerance 0.01), w1's start may move to v.
                            if (GeometryHelper.CheckStraightIntersect(w1.start.v, w1.end.v, a.start.v, a.end.v, ref v, 0.01f))
                            {
                                WallSubLine xianA = a;
                                WallSubLine xianB = w1;
                                Vector2 xianA_sub = xianA.start.v - xianA.end.v;
                                Vector2 xianA_point_sub = v - xianA.start.v;
                                Vector2 xianB_sub = xianB.end.v - xianB.start.v;
                                Vector2 xianB_point_sub = v - xianB.end.v;
                                // Accepts v only when it lies forward of a's start and not past
                                // w1's end, tested as angles of at least 90 degrees against a's
                                // reversed direction and against w1's direction. Example: a from
                                // (0,0) to (10,0) and w1 from (12,2) to (12,10) cross at (12,0);
                                // both angles are 180, so v passes.
                                if ((Vector2.Angle(xianA_sub, xianA_point_sub) >= 90) && (Vector2.Angle(xianB_sub, xianB_point_sub) >= 90))
                                {
                                    bool check_a_at = GeometryHelper.CheckAtSegment(xianA.start.v, xianA.end.v, v, 1.0f);
                                    bool check_b_at = GeometryHelper.CheckAtSegment(xianB.start.v, xianB.end.v, v, 1.0f);
                                    // The two CheckAtSegment results (tolerance 1.0) must agree;
                                    // if v counts as on exactly one segment, pcs keeps its old
                                    // point. In both agreeing cases only the coordinate moves and
                                    // the original pos value is kept.
                                    if (check_a_at && check_b_at)
                                    {
                                        //内部相交
                                        pcs = new WallSubPoint(v, pcs.pos);
                                    }
                                    else if (!check_b_at && !check_a_at)
                                    {
                                        //外部相交
                                        pcs = new WallSubPoint(v, pcs.pos);
                                    }
                                }
                            }
                        }
                        // Same test mirrored for the end: here w1 plays the first line and b the
                        // second, so v must lie forward of w1's start and not past b's end before
                        // pce moves to it.
                        if (b != null)
                        {
                            v = w1.end.v;
                            if (GeometryHelper.CheckStraightIntersect(w1.start.v, w1.end.v, b.start.v, b.end.v, ref v, 0.01f))
                            {
                                WallSubLine xianA = w1;
                                WallSubLine xianB = b;
                                Vector2 xianA_sub = xianA.start.v - xianA.end.v;
                                Vector2 xianA_point_sub = v - xianA.start.v;
                                Vector2 xianB_sub = xianB.end.v - xianB.start.v;
                                Vector2 xianB_point_sub = v - xianB.end.v;
                                if ((Vector2.Angle(xianA_sub, xianA_point_sub) >= 90) && (Vector2.Angle(xianB_sub, xianB_point_sub) >= 90))
                                {
                                    bool check_a_at = GeometryHelper.CheckAtSegment(xianA.start.v, xianA.end.v, v, 1.0f);
                                    bool check_b_at = GeometryHelper.CheckAtSegment(xianB.start.v, xianB.end.v, v, 1.0f);
                                    if (check_a_at && check_b_at)
                                    {
                                        //内部相交
                                        pce = new WallSubPoint(v, pce.pos);
                                    }
                                    else if (!check_b_at && !check_a_at)
                                    {
                                        //外部相交
                                        pce = new WallSubPoint(v, pce.pos);
                                    }
                                }
                            }
                        }
                        // Before w1 is added, any break between consecutive joined lines is
                        // bridged. A connector runs from the earlier line's end to the next line's
                        // start coordinate, with pos one above the earlier end's pos and no
                        // belong. It is credited to the earlier line's group, and the loop
                        // continues from it.
                        for (int j = 0; j < lines.Count - 1; j++)
                        {
                            WallSubLine xianA = lines[j];
                            WallSubLine xianB = lines[j + 1];
                            if (xianA.end.GetKey() != xianB.start.GetKey())
                            {
                                WallSubLine line = new WallSubLine(null, xianA.end, new WallSubPoint(xianB.start.v, xianA.end.pos + 1));
                                dic.Add(line, dic[xianA]);
                                lines.Insert(j + 1, line);
                            }
                        }
                        //判断前面的线是否需要修复
                        for (int j = 0; j < lines.Count; j++)
                        {
                            WallSubLine pl = lines[j];
                            if (pl != null)
                            {
                                // If the candidate segment pcs to pce crosses an earlier joined
                                // line, the path has looped back. That line is cut to end at the
                                // crossing, the candidate starts there, and every line after it is
                                // dropped, so the loop between them disappears. Only the first
                                // crossing in list order is used.
                                if (GeometryHelper.CheckSegmentIntersect(pcs.v, pce.v, pl.start.v, pl.end.v, ref v, 0.01f))
                                {
                                    //有交点
                                    lines[j].SetEnd(v);
                                    pcs = new WallSubPoint(v, pcs.pos);
                                    for (int k = j + 1; k < lines.Count; k++)
                                    {
                                        // RemoveAt(k) followed by k-- keeps k at j + 1, so this
                                        // removes every remaining entry after j.
                                        lines.RemoveAt(k);
                                        k--;
                                    }
                                    break;
                                }
                            }
                        }
                        // The joined segment keeps w1's belong and inherits w1's group, so its
                        // points are filed under the same group as the offset line it replaces.
                        WallSubLine now = new WallSubLine(w1.belong, pcs, pce);
                        lines.Add(now);
                        dic.Add(now, dic[w1]);//记录当前的布线群组
                    }
                }
                // Splits the joined path back into per-group point lists in path order. Each line
                // adds its start only when its key differs from the group's last point, and its
                // end likewise, so shared joints are stored once. Lines of one group that are
                // separated by another group's lines append to the same list.
                for (int i = 0; i < lines.Count; i++)
                {
                    WallSubLine w = lines[i];
                    if (w != null && dic.ContainsKey(w))
                    {
                        WallSubLineGroupBase group = dic[w];
                        if (group != null)
                        {
                            if (!dic_offset_point_repair.ContainsKey(group))
                            {
                                dic_offset_point_repair.Add(group, new List<WallSubPoint>());
                            }
                            List<WallSubPoint> ls = dic_offset_point_repair[group];
                            if (ls.Count == 0)
                            {
                                ls.Add(w.start);
                            }
                            else
                            {
                                if (ls[ls.Count - 1].GetKey() != w.start.GetKey())
                                {
                                    ls.Add(w.start);
                                }
                            }
                            if (ls[ls.Count - 1].GetKey() != w.end.GetKey())
                            {
                                ls.Add(w.end);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 初始化偏移
        /// </summary>
        private static List<WallSubLine> InitOffset(List<WallSubLine> ls, float offset)
        {
            if (ls == null)
            {
                return null;
            }
            // Builds new offset lines and leaves the input lines unchanged. Lines shorter than 2.0
            // units are dropped before offsetting, so a group can yield an empty list.
            List<WallSubLine> kls = new List<WallSubLine>();
            for (int i = 0; i < ls.Count; i++)
            {
                WallSubLine wsl = ls[i];
                if (wsl != null)
                {
                    if (Vector2.Distance(wsl.start.v, wsl.end.v) < 2.0f)
                    {
                        continue;
                    }
                    // The distance is negated before Offset, so a positive group offset moves each
                    // line along its -dir_90; each copy keeps the source line's belong.
                    WallSubLine m = wsl.Offset(-offset, wsl.belong);
                    if (m != null)
                        kls.Add(m);
                }
            }
            return kls;
        }

        /// <summary>
        /// 获取原始布线组
        /// </summary>
        public List<WallSubLineGroupBase> GetOldLines()
        {
            return lines_group_old;
        }

        /// <summary>
        /// 查找原始布线点
        /// </summary>
        public List<WallSubPoint> FindOldPoints(int index)
        {
            // Out-of-range indices return null instead of throwing.
            if (index < 0 || index >= lines_group_old.Count)
            {
                return null;
            }
            else
            {
                WallSubLineGroupBase key = lines_group_old[index];
                return FindOldPoints(key);
            }
        }

        /// <summary>
        /// 查找原始布线点
        /// </summary>
        public List<WallSubPoint> FindOldPoints(WallSubLineGroupBase key)
        {
            if (key == null)
            {
                return null;
            }
            // Reads the group's current use points directly, not the offset result.
            return key.GetUsePoints();
        }

        /// <summary>
        /// 查找原始布线点
        /// </summary>
        public List<WallSubPoint> FindOldPoints()
        {
            if (dic_offset_point_repair == null)
            {
                return null;
            }
            // Concatenates each group's points in lines_group_old order, dropping a point whose
            // key equals the one just added, so a joint shared by one group's end and the next
            // group's start appears once. Example: keys A, B then B, C give A, B, C. Null groups
            // and groups without points add nothing.
            List<WallSubPoint> ls = new List<WallSubPoint>();
            string last_key = null;
            for (int i = 0; i < lines_group_old.Count; i++)
            {
                WallSubLineGroupBase group = lines_group_old[i];
                List<WallSubPoint> sls = FindOldPoints(group);
                if (sls != null)
                {
                    for (int j = 0; j < sls.Count; j++)
                    {
                        WallSubPoint w = sls[j];
                        if (ls.Count == 0)
                        {
                            last_key = w.GetKey();
                            ls.Add(w);
                        }
                        else
                        {
                            if (w.GetKey() != last_key)
                            {
                                last_key = w.GetKey();
                                ls.Add(w);
                            }
                        }
                    }
                }
            }
            return ls;
        }

        /// <summary>
        /// 查找原始布线路径
        /// </summary>
        public List<Vector2> FindOldPaths()
        {
            // Converts the merged original points to coordinates through WallSubPoint.ToPaths.
            return WallSubPoint.ToPaths(FindOldPoints());
        }

        /// <summary>
        /// 查找偏移布线点
        /// </summary>
        public List<WallSubPoint> FindOffsetPoints(int index)
        {
            if (index < 0 || index >= lines_group_old.Count)
            {
                return null;
            }
            else
            {
                WallSubLineGroupBase key = lines_group_old[index];
                return FindOffsetPoints(key);
            }
        }

        /// <summary>
        /// 查找偏移布线点
        /// </summary>
        public List<WallSubPoint> FindOffsetPoints(WallSubLineGroupBase key)
        {
            if (key == null)
            {
                return null;
            }
            if (dic_offset_point_repair == null || !dic_offset_point_repair.ContainsKey(key))
            {
                return null;
            }
            // Returns the stored list itself, so a caller's changes show in later lookups. Groups
            // whose lines were all too short, or that produced no offset lines, have no entry and
            // give null.
            return dic_offset_point_repair[key];
        }

        /// <summary>
        /// 查找偏移布线点
        /// </summary>
        public List<WallSubPoint> FindOffsetPoints()
        {
            if (dic_offset_point_repair == null)
            {
                return null;
            }
            // Same merge as FindOldPoints() but over the repaired offset points; groups missing
            // from the dictionary are skipped.
            List<WallSubPoint> ls = new List<WallSubPoint>();
            string last_key = null;
            for (int i = 0; i < lines_group_old.Count; i++)
            {
                WallSubLineGroupBase group = lines_group_old[i];
                if (group != null)
                {
                    if (dic_offset_point_repair.TryGetValue(group, out var list))
                    {
                        if (list != null)
                        {
                            for (int j = 0; j < list.Count; j++)
                            {
                                WallSubPoint w = list[j];
                                if (ls.Count == 0)
                                {
                                    last_key = w.GetKey();
                                    ls.Add(w);
                                }
                                else
                                {
                                    if (w.GetKey() != last_key)
                                    {
                                        last_key = w.GetKey();
                                        ls.Add(w);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return ls;
        }

        /// <summary>
        /// 查找偏移布线路径
        /// </summary>
        public List<Vector2> FindOffsetPath()
        {
            // Coordinates of the merged offset points, in the same order as FindOffsetPoints().
            return WallSubPoint.ToPaths(FindOffsetPoints());
        }
    }
}
