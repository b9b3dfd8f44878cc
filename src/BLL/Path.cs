/*
 * Works on polylines stored as ordered Vector2 lists: trimming them where a cut segment crosses
 * them, taking sub-paths by distance from either end, splitting at a point, offsetting sideways,
 * and joining consecutive paths so each stops where the next one starts. Crossings come from
 * GeometryHelper.CheckSegmentIntersect, and CheckPathInterPoint pairs that test with SplitPath to
 * cut two paths at their first crossing. The joining overloads of GetOffsetPath offset their
 * inputs with the single-path GetOffsetPath when given offsets, stretch the adjoining ends far out
 * so ends that fall short can still cross, and keep the parts on either side of the crossing.
 * CutStart and CutEnd change the passed list in place; the other methods leave their inputs
 * unchanged.
 */
using BLL;
using System.Collections.Generic;
using UnityEngine;

namespace BLL
{

    /// <summary>
    /// 路径操作类
    /// </summary>
    public class Path
    {

        /// <summary>
        /// 从起始点截断，len记录截断长度
        /// </summary>
        /// <param name="cut1"></param>
        /// <param name="cut2"></param>
        /// <param name="target"></param>
        /// <param name="cut_len"></param>
        public static void CutStart(Vector2 cut1, Vector2 cut2, ref List<Vector2> target, ref float cut_len)
        {
            // Walks the segments from the first point and stops at the first one that
            // CheckSegmentIntersect reports as crossing the cut from cut1 to cut2; cut_len becomes
            // the path length removed before the crossing. Example: for (0,0),(10,0),(20,0) with a
            // crossing at (15,0), the first segment adds 10, the second adds 5, two points are
            // removed and (15,0) is inserted, leaving (15,0),(20,0) with cut_len 15. With no
            // crossing the list is unchanged and cut_len is the whole path length.
            Vector2 inter = Vector2.zero;
            cut_len = 0;
            for (int i = 0; i < target.Count - 1; i++)
            {
                Vector2 lsp = target[i];
                Vector2 lep = target[i + 1];
                if (GeometryHelper.CheckSegmentIntersect(cut1, cut2, lsp, lep, ref inter))
                {
                    cut_len += Vector2.Distance(lsp, inter);
                    // Points 0..i all lie before the crossing, so i+1 removals from the front
                    // leave the segment's end point first, and the crossing is inserted ahead of
                    // it.
                    int remove_count = i + 1;
                    for (int j = 0; j < remove_count; j++)
                    {
                        target.RemoveAt(0);
                    }
                    target.Insert(0, inter);
                    break;
                }
                else
                {
                    cut_len += Vector2.Distance(lsp, lep);
                }
            }
        }

        /// <summary>
        /// 从结束点截断，len记录截断长度
        /// </summary>
        /// <param name="cut1"></param>
        /// <param name="cut2"></param>
        /// <param name="target"></param>
        /// <param name="cut_len"></param>
        public static void CutEnd(Vector2 cut1, Vector2 cut2, ref List<Vector2> target, ref float cut_len)
        {
            // Finds the first crossing counted from the start, as CutStart does, but keeps the
            // part before it; cut_len becomes the length from the crossing to the old last point.
            // Example: for (0,0),(10,0),(20,0) with the crossing at (15,0) on segment 1, one point
            // is removed adding 10, then the 5 from (10,0) to (15,0) is subtracted and (15,0) is
            // appended, giving (0,0),(10,0),(15,0) and cut_len 5. With no crossing the list is
            // unchanged and cut_len stays 0, unlike CutStart.
            Vector2 inter = Vector2.zero;
            cut_len = 0;
            for (int i = 0; i < target.Count - 1; i++)
            {
                Vector2 lsp = target[i];
                Vector2 lep = target[i + 1];
                if (GeometryHelper.CheckSegmentIntersect(cut1, cut2, lsp, lep, ref inter))
                {
                    int remove_count = target.Count - i - 1;
                    for (int j = 0; j < remove_count; j++)
                    {
                        // Each pass adds the current last segment's length before dropping its end
                        // point, so after the loop the sum runs from lsp to the old end.
                        cut_len += Vector2.Distance(target[target.Count - 1], target[target.Count - 2]);
                        target.RemoveAt(target.Count - 1);
                    }
                    // Taking off the lsp-to-crossing piece leaves only the part past the crossing.
                    cut_len -= Vector2.Distance(lsp, inter);
                    target.Add(inter);
                    break;
                }
            }
        }

        /// <summary>
        /// 获取起始截断后子路径
        /// </summary>
        /// <param name="target"></param>
        /// <param name="dis"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static List<Vector2> GetSubPathBeginStart(List<Vector2> target, float dis, float length)
        {
            // Skips dis along the path, then collects points until length more has been covered,
            // cutting the last segment short where length runs out. Example: for
            // (0,0),(10,0),(20,0) with dis 4 and length 8, the start (4,0) is added, the 6 to
            // (10,0) leaves 2, and the walk ends at (12,0), giving (4,0),(10,0),(12,0). A dis
            // beyond the whole path gives an empty list, and a length past the end stops at the
            // last point.
            List<Vector2> list = new List<Vector2>();
            for (int i = 0; i < target.Count - 1; i++)
            {
                Vector2 lsp = target[i];
                Vector2 lep = target[i + 1];
                float len = Vector2.Distance(lsp, lep);
                if (len < dis)
                {
                    dis -= len;
                }
                else
                {
                    Vector2 dir = lep - lsp;
                    // When dis lands exactly on lep no start point is added here; the inner loop
                    // then finds the list empty, measures lep to target[i+1], the same point, as 0
                    // and adds lep once.
                    if (len != dis)
                    {
                        list.Add(lsp + dir.normalized * dis);
                    }
                    for (int j = i + 1; j < target.Count; j++)
                    {
                        // csp is the last collected point, so the first piece measured runs from
                        // the cut start to target[i+1] rather than over the whole segment.
                        Vector2 csp = list.Count > 0 ? list[list.Count - 1] : lep;
                        Vector2 cep = target[j];
                        len = Vector2.Distance(csp, cep);
                        // length is used up as points are added; a piece longer than what remains
                        // ends in a point inside it and stops the walk.
                        if (len <= length)
                        {
                            length -= len;
                            list.Add(target[j]);
                        }
                        else
                        {
                            dir = cep - csp;
                            list.Add(csp + dir.normalized * length);
                            break;
                        }
                    }
                    break;
                }
            }
            return list;
        }

        /// <summary>
        /// 获取起始、结束截断后子路径
        /// </summary>
        /// <param name="target"></param>
        /// <param name="dis"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static List<Vector2> GetSubPathBeginEnd(List<Vector2> target, float dis, float length)
        {
            List<Vector2> result = new List<Vector2>();
            // A null path yields an empty list.
            if (target == null)
            {
                return result;
            }
            result.AddRange(target);

            // Works on a reversed copy so dis is measured back from the last point, then reverses
            // the result to the original direction. Example: for (0,0),(10,0),(20,0) with dis 4
            // and length 8, the reversed run gives (16,0),(10,0),(8,0), returned as
            // (8,0),(10,0),(16,0).
            result.Reverse();
            List<Vector2> templist = GetSubPathBeginStart(result, dis, length);
            templist.Reverse();
            return templist;
        }

        /// <summary>
        /// 从相交点切割两个路径，相交点为起始点
        /// </summary>
        /// <param name="list1"></param>
        /// <param name="split_index"></param>
        /// <param name="split_point"></param>
        /// <param name="list11"></param>
        /// <param name="list12"></param>
        public static void SplitPath(List<Vector2> list1, int split_index, Vector2 split_point, ref List<Vector2> list11, ref List<Vector2> list12)
        {
            // Both outputs are always new lists, so whatever the caller passed in is dropped.
            // list11 receives the part up to split_point and list12 the part from it; split_point
            // is left out of a part where CheckEqual finds it equal to that part's neighbouring
            // vertex, so no point is doubled.
            list11 = new List<Vector2>();
            list12 = new List<Vector2>();
            // Index -1 puts the split before the first point: list11 stays empty and list12 is the
            // whole path, led by split_point.
            if (split_index == -1)
            {
                if (!GeometryHelper.CheckEqual(split_point, list1[0]))
                {
                    list12.Add(split_point);
                }
                list12.AddRange(list1);
                return;
            }
            //当相交点在未到线段终点,
            if (split_index < list1.Count - 1)
            {
                //相交点在某线段中间
                for (int j = 0; j <= split_index; j++)
                {
                    // Example: for (0,0),(10,0),(20,0) split at index 0 with point (5,0), list11
                    // becomes (0,0),(5,0) and list12 (5,0),(10,0),(20,0).
                    list11.Add(list1[j]);
                }
                //添加交叉点
                if (!GeometryHelper.CheckEqual(split_point, list1[split_index]))
                {
                    list11.Add(split_point);
                }
                if (!GeometryHelper.CheckEqual(split_point, list1[split_index + 1]))
                {
                    list12.Add(split_point);
                }
                for (int j = split_index + 1; j < list1.Count; j++)
                {
                    list12.Add(list1[j]);
                }
            }
            //相交点在最终点处
            else if (split_index == list1.Count - 1)
            {
                // At the last index nothing follows the split, so list12 stays empty; an index
                // below -1 or past the end leaves both outputs empty.
                list11.AddRange(list1);
                if (!GeometryHelper.CheckEqual(split_point, list1[list1.Count - 1]))
                {
                    list11.Add(split_point);
                }
            }
        }

        /// <summary>
        /// 查找两个路径相交点并切割成两个部分
        /// </summary>
        /// <param name="list1"></param>
        /// <param name="list2"></param>
        /// <param name="inter"></param>
        /// <param name="list11"></param>
        /// <param name="list12"></param>
        /// <param name="list21"></param>
        /// <param name="list22"></param>
        /// <returns></returns>
        public static bool CheckPathInterPoint(List<Vector2> list1, List<Vector2> list2, ref Vector2 inter, ref List<Vector2> list11, ref List<Vector2> list12, ref List<Vector2> list21, ref List<Vector2> list22)
        {
            // Tests every segment of list1 against every segment of list2, outer loop over list1,
            // and acts on the first pair CheckSegmentIntersect reports, passing the extra argument
            // 1f through. Both paths are split there with SplitPath using segment indices in
            // 0..Count-2, so SplitPath's -1 and last-index branches are not taken from here. On no
            // crossing it returns false and leaves the four output lists as passed.
            for (int i = 0; i < list1.Count - 1; i++)
            {
                Vector2 list1_s = list1[i];
                Vector2 list1_e = list1[i + 1];
                for (int j = 0; j < list2.Count - 1; j++)
                {
                    Vector2 list2_s = list2[j];
                    Vector2 list2_e = list2[j + 1];
                    if (GeometryHelper.CheckSegmentIntersect(list1_s, list1_e, list2_s, list2_e, ref inter, 1f))
                    {
                        SplitPath(list1, i, inter, ref list11, ref list12);
                        SplitPath(list2, j, inter, ref list21, ref list22);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 获取偏移路径
        /// </summary>
        /// <param name="list"></param>
        /// <param name="dir_f"></param>
        /// <returns></returns>
        public static List<Vector2> GetOffsetPath(List<Vector2> list, float offset, int dir_f)
        {
            List<Vector2> result = new List<Vector2>();
            // Fewer than two points give no segment direction, so an empty list is returned.
            if (list.Count < 2)
            {
                return result;
            }
            // Each point moves by dir_f*offset along a normal made by GeometryHelper.Rotate(dir,
            // 90), so the result has as many points as the input and the sign of dir_f or offset
            // picks the side. The first and last points use the normal of their only segment.
            for (int j = 0; j < list.Count; j++)
            {
                if (j == 0)
                {
                    Vector2 cur = list[j];
                    Vector2 dir = list[j + 1] - cur;
                    dir.Normalize();
                    Vector2 normal = GeometryHelper.Rotate(dir, 90);
                    normal.Normalize();
                    result.Add(cur + normal.normalized * dir_f * offset);
                }
                else if (j == list.Count - 1)
                {
                    Vector2 pre = list[j - 1];
                    Vector2 cur = list[j];
                    Vector2 dir = cur - pre;
                    dir.Normalize();
                    Vector2 normal = GeometryHelper.Rotate(dir, 90);
                    normal.Normalize();
                    result.Add(cur + normal.normalized * dir_f * offset);
                }
                else
                {
                    Vector2 pre = list[j - 1];
                    Vector2 cur = list[j];
                    Vector2 next = list[j + 1];
                    Vector2 dir = cur - pre;
                    dir.Normalize();
                    Vector2 normal = GeometryHelper.Rotate(dir, 90);
                    normal.Normalize();
                    //前一个点并行线段点
                    Vector2 line1_s = pre + normal.normalized * dir_f * offset;
                    //当前点并行线段点
                    Vector2 line1_e = cur + normal.normalized * dir_f * offset;
                    dir = next - cur;
                    dir.Normalize();
                    normal = GeometryHelper.Rotate(dir, 90);
                    normal.Normalize();
                    //当前点并行线段点
                    Vector2 line2_s = cur + normal.normalized * dir_f * offset;
                    //下个点并行线段点
                    Vector2 line2_e = next + normal.normalized * dir_f * offset;
                    Vector2 inter = Vector2.zero;
                    // An inner point is where the offset lines of its incoming and outgoing
                    // segments meet, which keeps the corner at the offset distance from both
                    // segments; when CheckStraightIntersect reports no meeting point, the point is
                    // shifted along the outgoing segment's normal instead.
                    if (GeometryHelper.CheckStraightIntersect(line1_s, line1_e, line2_s, line2_e, ref inter))
                    {
                        result.Add(inter);
                    }
                    else
                    {
                        result.Add(line2_s);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 获取双向偏移路径
        /// </summary>
        /// <param name="list1"></param>
        /// <param name="list2"></param>
        /// <param name="offset1"></param>
        /// <param name="offset2"></param>
        /// <param name="path1"></param>
        /// <param name="path2"></param>
        public static void GetOffsetPath(List<Vector2> list1, List<Vector2> list2, int offset1, int offset2, int dir_f, ref List<Vector2> path1, ref List<Vector2> path2)
        {
            // Offsets both paths to the same side, each by its own distance, then joins them: the
            // first is cut where it crosses the second, and the second starts there. With fewer
            // than two points in either input it returns at once and leaves path1 and path2 as
            // passed.
            if (list1.Count < 2 || list2.Count < 2)
            {
                return;
            }

            List<Vector2> target1 = GetOffsetPath(list1, offset1, dir_f);
            List<Vector2> target2 = GetOffsetPath(list2, offset2, dir_f);

            // These copies hold the offset paths before their ends are stretched, for the
            // no-crossing case.
            List<Vector2> target1_copy = new List<Vector2>();
            List<Vector2> target2_copy = new List<Vector2>();
            target1_copy.AddRange(target1);
            target2_copy.AddRange(target2);

            if (target1.Count < 2 || target2.Count < 2)
            {
                return;
            }
            // The first path's end is pushed 100000 units on along its last segment and the second
            // path's start 100000 units back along its first segment, so ends that stop short at
            // the joint can still cross. The stretched points never reach the output: SplitPath
            // keeps list1 up to index i, at most Count-2, and list2 from index j+1, at least 1.
            target1[target1.Count - 1] = target1[target1.Count - 1] + (target1[target1.Count - 1] - target1[target1.Count - 2]).normalized * 100000;
            target2[0] = target2[0] + (target2[0] - target2[1]).normalized * 100000;

            Vector2 inter = Vector2.zero;
            List<Vector2> path11 = new List<Vector2>();
            List<Vector2> path12 = new List<Vector2>();
            List<Vector2> path21 = new List<Vector2>();
            List<Vector2> path22 = new List<Vector2>();

            bool inter_a = CheckPathInterPoint(target1, target2, ref inter, ref path11, ref path12, ref path21, ref path22);
            List<Vector2> p1 = null;
            List<Vector2> p2 = null;
            if (inter_a)
            {
                // path11 is the first path up to the crossing and path22 the second from it;
                // path12 and path21 are not used.
                p1 = path11;
                p2 = path22;
            }
            else
            {
                // Without a crossing both paths come back offset but not joined.
                p1 = target1_copy;
                p2 = target2_copy;
            }

            path1 = p1;
            path2 = p2;
        }

        /// <summary>
        /// 获取路径偏移
        /// </summary>
        /// <param name="list1"></param>
        /// <param name="list2"></param>
        /// <param name="path1"></param>
        /// <param name="path2"></param>
        public static void GetOffsetPath(List<Vector2> list1, List<Vector2> list2, ref List<Vector2> path1, ref List<Vector2> path2)
        {
            // The outputs start as the caller's own lists, which is what comes back when either
            // has fewer than two points. Otherwise the paths are joined as in the offset overload,
            // without offsetting; with no crossing both outputs are new copies with the same
            // points.
            path1 = list1;
            path2 = list2;
            if (list1.Count < 2 || list2.Count < 2)
            {
                return;
            }

            // The end stretching below writes into these copies, so the caller's list1 and list2
            // are left as they are.
            List<Vector2> target1 = new List<Vector2>(list1);
            List<Vector2> target2 = new List<Vector2>(list2);

            List<Vector2> target1_copy = new List<Vector2>();
            List<Vector2> target2_copy = new List<Vector2>();
            target1_copy.AddRange(target1);
            target2_copy.AddRange(target2);

            if (target1.Count < 2 || target2.Count < 2)
            {
                return;
            }
            // Same 100000-unit stretching as the offset overload, applied to the copies only.
            target1[target1.Count - 1] = target1[target1.Count - 1] + (target1[target1.Count - 1] - target1[target1.Count - 2]).normalized * 100000;
            target2[0] = target2[0] + (target2[0] - target2[1]).normalized * 100000;

            Vector2 inter = Vector2.zero;
            List<Vector2> path11 = new List<Vector2>();
            List<Vector2> path12 = new List<Vector2>();
            List<Vector2> path21 = new List<Vector2>();
            List<Vector2> path22 = new List<Vector2>();

            bool inter_a = CheckPathInterPoint(target1, target2, ref inter, ref path11, ref path12, ref path21, ref path22);
            List<Vector2> p1 = null;
            List<Vector2> p2 = null;
            if (inter_a)
            {
                p1 = path11;
                p2 = path22;
            }
            else
            {
                p1 = target1_copy;
                p2 = target2_copy;
            }

            path1 = p1;
            path2 = p2;
        }

        /// <summary>
        /// 获取两路径三向偏移路径
        /// </summary>
        /// <param name="list1"></param>
        /// <param name="list2"></param>
        /// <param name="offset1"></param>
        /// <param name="offset2"></param>
        /// <param name="path1"></param>
        /// <param name="path2"></param>
        public static void GetOffsetPath(List<Vector2> list1, List<Vector2> list2, List<Vector2> list3, int offset1, int offset2, int offset3, int dir_f, ref List<Vector2> path1, ref List<Vector2> path2, ref List<Vector2> path3)
        {
            // Joins three offset paths in a chain: path 1 is cut where it meets path 2; path 2 is
            // cut at both ends, starting at the first joint and ending where it meets path 3; path
            // 3 starts at that second joint. If any input or offset path has fewer than two
            // points, all three outputs stay as passed.
            if (list1.Count < 2 || list2.Count < 2 || list3.Count < 2)
            {
                return;
            }

            List<Vector2> target1 = GetOffsetPath(list1, offset1, dir_f);
            List<Vector2> target2 = GetOffsetPath(list2, offset2, dir_f);
            List<Vector2> target3 = GetOffsetPath(list3, offset3, dir_f);

            if (target1.Count < 2 || target2.Count < 2 || target3.Count < 2)
            {
                return;
            }

            // Copies are taken before the stretching below, so a missing first crossing falls back
            // to the unstretched offsets.
            List<Vector2> target1_copy = new List<Vector2>();
            List<Vector2> target2_copy = new List<Vector2>();
            target1_copy.AddRange(target1);
            target2_copy.AddRange(target2);

            target1[target1.Count - 1] = target1[target1.Count - 1] + (target1[target1.Count - 1] - target1[target1.Count - 2]).normalized * 100000;
            target2[0] = target2[0] + (target2[0] - target2[1]).normalized * 100000;

            Vector2 inter = Vector2.zero;
            List<Vector2> path11 = null;
            List<Vector2> path12 = null;
            List<Vector2> path21 = null;
            List<Vector2> path22 = null;

            if (CheckPathInterPoint(target1, target2, ref inter, ref path11, ref path12, ref path21, ref path22))
            {
                // path22 is copied into a fresh path12 so the middle path can be stretched again
                // below without touching the split result; the split's own path12 is discarded.
                path12 = new List<Vector2>();
                path12.AddRange(path22);
            }
            else
            {
                path11 = new List<Vector2>();
                path11.AddRange(target1_copy);
                path12 = new List<Vector2>();
                path12.AddRange(target2_copy);
            }

            // target2_copy now keeps the middle path before its end is stretched, for the case
            // where no second crossing is found.
            target2_copy = new List<Vector2>();
            target2_copy.AddRange(path12);
            List<Vector2> target3_copy = new List<Vector2>();
            target3_copy.AddRange(target3);

            List<Vector2> path31 = null;
            List<Vector2> path32 = null;
            List<Vector2> path41 = null;
            List<Vector2> path42 = null;

            // Second joint: the middle path's end and the third path's start are stretched by
            // 100000 the same way as at the first joint.
            path12[path12.Count - 1] = path12[path12.Count - 1] + (path12[path12.Count - 1] - path12[path12.Count - 2]).normalized * 100000;
            target3[0] = target3[0] + (target3[0] - target3[1]).normalized * 100000;


            if (CheckPathInterPoint(path12, target3, ref inter, ref path31, ref path32, ref path41, ref path42))
            {
                // path31 is the middle path up to the second joint, so it becomes the middle
                // output; path42 from the same call is the third path from that joint.
                path32 = path31;
            }
            else
            {
                // With no second crossing the middle and third paths come back unstretched, the
                // middle one still trimmed at its start if the first joint was found.
                path32 = new List<Vector2>();
                path32.AddRange(target2_copy);
                path42 = new List<Vector2>();
                path42.AddRange(target3_copy);
            }
            path1 = path11;
            path2 = path32;
            path3 = path42;
        }
    }
}
