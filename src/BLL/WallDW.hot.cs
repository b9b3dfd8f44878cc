/*
 * Builds 2D plan outlines for openings in walls. A plain door or window becomes a rectangle cut
 * across its wall, and a bay window (straight, L or U shaped) becomes a set of offset polylines,
 * polygons and triangulated sill surfaces. Each bay-window entry reads the centre paths and
 * thicknesses through PathPC. It then turns a reversed orientation into forward_type 1 by
 * recursing, trims the legs to the requested lengths and hands them to GetPcInfo. GetPcInfo
 * offsets each leg to its two wall faces and to the sill width, trims neighbouring legs at their
 * mutual intersection through _PathsXF, and joins pieces with ConnectionPath. The reversing
 * branches reverse the passed path lists in place, so callers see their lists changed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Data.House.Client;

namespace BLL
{
    /// <summary>
    /// The class has no fields, so calls share no state; each method works only on its arguments
    /// and the lists it builds.
    /// </summary>
    public class WallDW
    {
        // 门窗信息
        public class DWPolygonData
        {
            // 门窗起点
            public Vector2 dw_start_point;
            // 门窗终点
            public Vector2 dw_end_point;
            // 门窗位置2根直线
            public List<Vector2> cut_start;         // 门窗起点
            public List<Vector2> cut_end;           // 门窗终点

            /// <summary>
            /// GetDWInfo puts here the one segment offset to the thickness side of the centre line.
            /// GetPcInfo puts the inner-face paths here, one per leg, trimmed at the joints.
            /// </summary>
            public List<List<Vector2>> left;
            /// <summary>
            /// Counterpart of left on the thickness_down side: a single segment in GetDWInfo, or
            /// the trimmed outer-face paths per leg in GetPcInfo.
            /// </summary>
            public List<List<Vector2>> right;

            /// <summary>
            /// GetDWInfo stores one rectangle here and points pol_up_down and pol_down at that same
            /// list instance, so editing one of the three edits all of them.
            /// </summary>
            public List<Vector2> pol_up_up;
            public List<Vector2> pol_up_down;
            public List<Vector2> pol_down;
        }

        // 飘窗信息
        public class PCPolygonData : DWPolygonData
        {
            /// <summary>
            /// GetPcInfo sets both values to 240 whatever wall thicknesses it was given.
            /// </summary>
            public int start_thickness;
            public int end_thickness;
            /// <summary>
            /// start_list_in and end_list_in are the trimmed end caps of the sill edge.
            /// main_list_in holds the trimmed width path of each leg, without the connectors
            /// between legs.
            /// </summary>
            public List<Vector2> start_list_in;
            public List<Vector2> end_list_in;
            public List<List<Vector2>> main_list_in;

            /// <summary>
            /// Same layout as the _in lists, taken from the pieces offset by 50 and trimmed again.
            /// </summary>
            public List<Vector2> start_list_out;
            public List<Vector2> end_list_out;
            public List<List<Vector2>> main_list_out;

            /// <summary>
            /// list1 is the whole sill edge joined into one polyline; list2 and list3 are that edge
            /// offset by 120 and by 240.
            /// </summary>
            public List<Vector2> list1;
            public List<Vector2> list2;
            public List<Vector2> list3;

            /// <summary>
            /// Ring made of list3 reversed followed by the joined inner faces.
            /// </summary>
            public List<Vector2> raybox;                                // 射线箱

            /// <summary>
            /// vs1 and trs1 are the points and triangle indices of the ring between the coated
            /// outer face and list1. vs2 and trs2 cover the ring between list1 and list3.
            /// </summary>
            public List<Vector2> vs1;                                   // 台面 点
            public List<int> trs1;                                      // 台面 索引

            public List<Vector2> vs2;                                   // 台面 点
            public List<int> trs2;                                      // 台面 索引
        }

        /// <summary>
        /// 获取门窗的2D多边形信息
        /// </summary>
        public static DWPolygonData GetDWInfo(CDoorWindow data, CCenterLine cur_belong)
        {
            if (data == null)
            {
                return null;
            }
            // Without a wall line there is no origin or direction to place the opening on, so null
            // is returned.
            if (cur_belong == null || cur_belong.line == null)
            {
                return null;
            }
            // The wall line's start is the origin from which the opening's dis is measured; its
            // end only fixes the direction.
            Vector2 wp1_ = cur_belong.line.start.ToVector2();
            Vector2 wp2_ = cur_belong.line.end.ToVector2();
            return GetDWInfo(data, wp1_, wp2_, cur_belong.thickness, cur_belong.thickness_down);
        }

        public static DWPolygonData GetDWInfo(CDoorWindow data, WallInfo cur_belong)
        {
            if (data == null)
            {
                return null;
            }
            // Same checks as the CCenterLine overload, but the line and both thicknesses are read
            // through cur_belong.data.
            if (cur_belong == null || cur_belong.data == null || cur_belong.data.line == null)
            {
                return null;
            }
            Vector2 wp1_ = cur_belong.data.line.start.ToVector2();
            Vector2 wp2_ = cur_belong.data.line.end.ToVector2();
            return GetDWInfo(data, wp1_, wp2_, cur_belong.data.thickness, cur_belong.data.thickness_down);
        }

        /// <summary>
        /// 获取门窗的2D多边形信息
        /// </summary>
        public static DWPolygonData GetDWInfo(CDoorWindow data, Vector2 wp1_, Vector2 wp2_, int thickness, int thickness_down)
        {
            if (data == null)
            {
                return null;
            }
            // dis locates the opening's centre along the wall from wp1_, and len is its width.
            // start_ lies dis - len/2 along, using integer division: dis 1000 and len 901 give
            // len/2 = 450, so start_ is 550 along and end_ is 1451 along.
            int dis = data.dis;
            int len = data.length;
            Vector2 p0 = Vector2.zero;
            Vector2 p1 = Vector2.zero;
            p0 = wp1_;
            Vector2 dir = wp2_ - p0;
            // 归一化
            dir.Normalize();
            // dir90 is the wall normal. thickness is applied on its positive side and
            // thickness_down on its negative side, so the halves can differ: 240 and 120 put the
            // faces 120 and 60 from the centre line.
            Vector2 dir90 = GeometryHelper.Rotate(dir, 90);
            // 归一化
            dir90.Normalize();
            Vector2 start_ = p0 + dir * (dis - len / 2);
            Vector2 end_ = start_ + dir * len;
            Vector2 dir_ = dir90;
            // 墙面 1
            Vector2 w_r_p1 = start_ + dir_ * thickness * 0.5f;
            // 墙面 2
            Vector2 w_r_p2 = end_ + dir_ * thickness * 0.5f;
            Vector2 w_l_p1 = start_ - dir_ * thickness_down * 0.5f;
            Vector2 w_l_p2 = end_ - dir_ * thickness_down * 0.5f;

            DWPolygonData res = new DWPolygonData();
            res.dw_start_point = start_;
            res.dw_end_point = end_;
            // cut_start runs from the negative face to the positive face and cut_end back again,
            // matching the edge order of the rectangle pol_up_up.
            res.cut_start = new List<Vector2>() { w_l_p1, w_r_p1 };
            res.cut_end = new List<Vector2>() { w_r_p2, w_l_p2 };

            res.pol_up_up = new List<Vector2>() { w_l_p1, w_r_p1, w_r_p2, w_l_p2 };
            // No copy is made; all three polygon fields reference this one list.
            res.pol_up_down = res.pol_up_up;
            res.pol_down = res.pol_up_up;

            // left gets the positive-side (thickness) face and right the negative-side
            // (thickness_down) face, the same sides GetPcInfo uses.
            res.left = new List<List<Vector2>>() { new List<Vector2>() { w_r_p1, w_r_p2 } };
            res.right = new List<List<Vector2>>() { new List<Vector2>() { w_l_p1, w_l_p2 } };

            return res;
        }

        /// <summary>
        /// 获取窗户的 Y-Z 面信息
        /// </summary>
        public static PCPolygonData GetPCInfoYZ(CWindowPC data, WallInfo cur_belong)
        {
            if (data == null)
            {
                return null;
            }
            if (cur_belong == null || cur_belong.data == null || cur_belong.data.line == null)
            {
                return null;
            }

            // lens must hold exactly two values, used as the distance along the centre path and
            // the opening length. ws needs at least one entry, and only the first is used.
            List<int> lens = data.lens;
            List<int> ws = data.ws;
            // 长度 
            if (lens == null || lens.Count != 2)
            {
                return null;
            }
            if (ws == null || ws.Count == 0)
            {
                return null;
            }
            int len1 = lens[0];
            int len2 = lens[1];
            int w1 = ws[0];

            List<Vector2> path1 = null;
            int thickness = 0;
            int thickness_down = 0;
            // PathPC fills path1 and both thicknesses through ref. If path1 stays null or too
            // short, the overload returns null.
            PathPC.GetPCCenterPathYZ(cur_belong, data, ref path1, ref thickness, ref thickness_down);

            byte forward_type = data.forward_type;

            return GetPCInfoYZ(data, forward_type, path1, thickness, thickness_down, len1, len2, w1);
        }

        /// <summary>
        /// 获取窗户的 Y-Z 面信息
        /// </summary>
        public static PCPolygonData GetPCInfoYZ(CWindowPC data, byte forward_type, List<Vector2> path1, int thickness, int thickness_down, int temp_dis, int temp_len, int w1)
        {
            if (data == null)
            {
                return null;
            }
            if (path1 == null || path1.Count < 2)
            {
                return null;
            }
            // Any forward_type other than 1 is rebuilt as 1. The path is reversed in place, the
            // distance is mirrored to count from the new start, and the thicknesses are swapped
            // because reversing a path exchanges its sides. Example: length 3000, temp_dis 500 and
            // temp_len 1200 give 1300, so the same stretch is selected.
            if (forward_type != 1)
            {
                path1.Reverse();
                temp_dis = Mathf.RoundToInt(GeometryHelper.GetPathLength(path1) - temp_dis - temp_len);
                return GetPCInfoYZ(data, 1, path1, thickness_down, thickness, temp_dis, temp_len, w1);
            }

            // The piece selected by temp_dis and temp_len must still have two points, otherwise no
            // info is built.
            path1 = Path.GetSubPathBeginStart(path1, temp_dis, temp_len);
            if (path1.Count < 2)
            {
                return null;
            }
            PCPolygonData info = new PCPolygonData();

            // The single leg is wrapped in one-element lists so GetPcInfo treats the straight bay
            // window as a one-leg case of the L and U shapes.
            GetPcInfo(data, new List<List<Vector2>>() { path1 }, new List<List<int>>() { new List<int>() { thickness, thickness_down } }, new List<int>() { w1 }, ref info);

            return info;
        }

        /// <summary>
        /// Joins paths into one polyline, skipping null or empty ones. When the last joined point
        /// is within 1 of the next path's first point, the older point is dropped and the next
        /// path's copy kept, so [A,B] and [B,C] give [A,B,C].
        /// </summary>
        private static List<Vector2> ConnectionPath(List<List<Vector2>> list)
        {
            List<Vector2> ret = new List<Vector2>();
            if (list == null)
            {
                return ret;
            }
            for (int i = 0; i < list.Count; i++)
            {
                List<Vector2> path = list[i];
                if (path != null && path.Count > 0)
                {
                    if (ret.Count > 0 && GeometryHelper.CheckEqual(ret[ret.Count - 1], path[0], 1f))
                    {
                        // 移除最后一个
                        ret.RemoveAt(ret.Count - 1);
                    }
                    ret.AddRange(path);
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns a new list and never changes right. With fewer than two points it returns an
        /// empty list; with both offsets zero it returns a plain copy.
        /// </summary>
        private static List<Vector2> GetOffsetRight(List<Vector2> right, int offset_len, int offset_width)
        {
            List<Vector2> r = new List<Vector2>();
            if (right == null || right.Count < 2)
            {
                return r;
            }
            r.AddRange(right);
            if (offset_len == 0 && offset_width == 0)
            {
                return r;
            }
            // Width only: the copy is offset by -offset_width and bracketed by the original end
            // points, giving original start, shifted line, original end.
            if (offset_len == 0)
            {
                Vector2 tt1 = r[0];
                Vector2 tt2 = r[r.Count - 1];
                r = Path.GetOffsetPath(r, -offset_width, 1);
                r.Insert(0, tt1);
                r.Add(tt2);
                return r;
            }
            else if (offset_width == 0)
            {
                // With a length but no width the copy comes back unchanged. The end extension
                // below is applied only together with a width.
                return r;
            }
            // The original end points are kept so they can bracket the final outline.
            Vector2 tt3 = r[0];
            Vector2 tt4 = r[r.Count - 1];

            // apply 长度
            Vector2 dir;
            // Each end is pushed outward along its end segment by offset_len. For r =
            // (0,0),(1000,0) and offset_len 50, the ends become (-50,0) and (1050,0).
            dir = (r[0] - r[1]);
            dir = dir.normalized;
            r[0] += dir * offset_len;
            dir = (r[r.Count - 1] - r[r.Count - 2]);
            dir = dir.normalized;
            r[r.Count - 1] += dir * offset_len;

            Vector2 tt5 = r[0];
            Vector2 tt6 = r[r.Count - 1];

            // After the offset, the result reads original start, extended start, shifted line,
            // extended end, original end.
            r = Path.GetOffsetPath(r, -offset_width, 1);
            if (offset_width != 0)
            {
                r.Insert(0, tt5);
                r.Insert(0, tt3);
                r.Add(tt6);
                r.Add(tt4);
            }
            return r;
        }

        /// <summary>
        /// 计算交点
        /// </summary>
        /// <param name="paths"></param>
        /// <param name="xf_paths"></param>
        private static void _PathsXF(List<List<Vector2>> paths, ref List<List<Vector2>> xf_paths)
        {
            // A null paths leaves xf_paths as the caller passed it.
            if (paths == null)
            {
                return;
            }
            // The work is done on copies, so the lists inside paths are not changed.
            xf_paths = new List<List<Vector2>>();
            for (int i = 0; i < paths.Count; i++)
            {
                List<Vector2> t = new List<Vector2>();
                t.AddRange(paths[i]);
                xf_paths.Add(t);
            }
            // Adjacent pairs are trimmed in order. Pair (i, i+1) cuts the end of path i and the
            // start of path i+1 at their first intersection, and the trimmed path i+1 is then used
            // against path i+2, so a middle path can lose overhang at both ends. A pair with a
            // path of fewer than two points is left as is.
            for (int i = 0; i < xf_paths.Count; i++)
            {
                if (i < xf_paths.Count - 1)
                {
                    List<Vector2> list1 = xf_paths[i];
                    List<Vector2> list2 = xf_paths[i + 1];
                    if (list1 != null && list1.Count >= 2 && list2 != null && list2.Count >= 2)
                    {
                        _PathsXF(list1, list2, ref list1, ref list2);
                        xf_paths[i] = list1;
                        xf_paths[i + 1] = list2;
                    }
                }
            }
        }

        /// <summary>
        /// Trims two paths at their first intersection: path1 becomes list1 up to the point and
        /// path2 becomes list2 from the point, and the other halves are discarded. With no
        /// intersection, or fewer than two points in either list, both come back as the given
        /// lists.
        /// </summary>
        public static void _PathsXF(List<Vector2> list1, List<Vector2> list2, ref List<Vector2> path1, ref List<Vector2> path2)
        {
            path1 = list1;
            path2 = list2;

            if (list1.Count < 2 || list2.Count < 2)
            {
                return;
            }

            List<Vector2> temp1 = list1;
            List<Vector2> temp2 = list2;

            Vector2 inter = Vector2.zero;

            // 裁剪

            List<Vector2> list11 = new List<Vector2>();
            List<Vector2> list12 = new List<Vector2>();
            List<Vector2> list21 = new List<Vector2>();
            List<Vector2> list22 = new List<Vector2>();

            bool find = CheckPathInterPoint(temp1, temp2, ref inter, ref list11, ref list12, ref list21, ref list22);

            List<Vector2> path1_ = null;
            List<Vector2> path2_ = null;
            if (find)
            {
                path1_ = list11;
                path2_ = list22;
            }
            else
            {
                path1_ = temp1;
                path2_ = temp2;
            }

            path1 = path1_;
            path2 = path2_;
        }

        public static bool CheckPathInterPoint(List<Vector2> list1, List<Vector2> list2, ref Vector2 inter, ref List<Vector2> list11, ref List<Vector2> list12, ref List<Vector2> list21, ref List<Vector2> list22)
        {
            // Segment pairs are tried in order, every segment of list2 for each segment of list1.
            // The search stops at the first pair GeometryHelper.CheckStraightIntersect accepts
            // with tolerance 0.01, and both lists are split there. On false, the four output lists
            // are not assigned.
            for (int i = 0; i < list1.Count - 1; i++)
            {
                Vector2 p11 = list1[i];
                Vector2 p12 = list1[i + 1];
                for (int j = 0; j < list2.Count - 1; j++)
                {
                    Vector2 p21 = list2[j];
                    Vector2 p22 = list2[j + 1];
                    if (GeometryHelper.CheckStraightIntersect(p11, p12, p21, p22, ref inter, 0.01f))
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
        /// split_point is taken to lie on segment split_index to split_index + 1, which must exist.
        /// For [A,B,C], index 1 and P inside BC, the result is [A,B,P] and [P,C]. P within 1 of B
        /// gives [A,B] and [P,C]; P within 1 of C gives [A,B,P] and [C].
        /// </summary>
        public static void SplitPath(List<Vector2> list1, int split_index, Vector2 split_point, ref List<Vector2> list11, ref List<Vector2> list12)
        {
            list11 = new List<Vector2>();
            list12 = new List<Vector2>();
            for (int k = 0; k <= split_index; k++)
            {
                list11.Add(list1[k]);
            }
            if (!GeometryHelper.CheckEqual(split_point, list1[split_index], 1))
            {
                list11.Add(split_point);
            }

            if (!GeometryHelper.CheckEqual(split_point, list1[split_index + 1], 1))
            {
                list12.Add(split_point);
            }

            for (int k = split_index + 1; k < list1.Count; k++)
            {
                list12.Add(list1[k]);
            }
        }

        private static void GetPcInfo(CWindowPC data, List<List<Vector2>> paths, List<List<int>> thicknesss, List<int> ws, ref PCPolygonData info)
        {
            if (data == null)
            {
                return;
            }
            if (paths == null || thicknesss == null || ws == null)
            {
                return;
            }
            // paths, thicknesss and ws must have one entry per leg. On a count mismatch, info is
            // left as passed in.
            if (paths.Count != thicknesss.Count || paths.Count != ws.Count || ws.Count != thicknesss.Count)
            {
                return;
            }

            List<List<Vector2>> in_list = new List<List<Vector2>>();
            List<List<Vector2>> out_list = new List<List<Vector2>>();
            for (int i = 0; i < paths.Count; i++)
            {
                List<Vector2> tpath = paths[i];
                List<int> thicknesList = thicknesss[i];
                if (thicknesList == null || thicknesList.Count != 2)
                {
                    continue;
                }
                // Each leg's inner path is offset by half of thicknesList[0] and its outer path by
                // minus half of thicknesList[1], both using integer division (241 gives 120). A
                // leg whose thickness list is not a pair is skipped.
                List<Vector2> path_in = Path.GetOffsetPath(tpath, thicknesList[0] / 2, 1);
                List<Vector2> path_out = Path.GetOffsetPath(tpath, -thicknesList[1] / 2, 1);

                in_list.Add(path_in);
                out_list.Add(path_out);
            }

            // list2_path and list3_path below lie this far, and twice this far, from the sill
            // edge.
            int wide = 240 / 2;
            List<List<Vector2>> width_list = new List<List<Vector2>>();

            for (int i = 0; i < in_list.Count; i++)
            {
                List<Vector2> path = in_list[i];
                int w = ws[i];
                // Each leg's sill edge is its inner path offset a further w.
                width_list.Add(Path.GetOffsetPath(path, w, 1));
            }

            // 起点宽线
            List<Vector2> start_width = new List<Vector2>() { in_list[0][0], width_list[0][0] };
            // 终点宽线 
            List<Vector2> end_width = new List<Vector2>() { width_list[width_list.Count - 1][width_list[width_list.Count - 1].Count - 1], in_list[in_list.Count - 1][in_list[in_list.Count - 1].Count - 1] };

            List<List<Vector2>> left_path = null;
            List<List<Vector2>> right_path = null;
            // Adjacent legs' faces are trimmed against each other, so at an L or U corner the
            // faces meet at one point instead of overlapping.
            _PathsXF(in_list, ref left_path);
            _PathsXF(out_list, ref right_path);

            // 台面处理

            List<Vector2> temp_s_w = null;
            List<Vector2> temp_e_w = null;
            List<List<Vector2>> temp_m_w = null;

            // The end caps are placed around the width paths so the same trimming cuts each cap
            // where it meets the first or last width path. The trimmed caps are then taken off
            // both ends, leaving one trimmed width path per leg in temp_m_w.
            List<List<Vector2>> width_paths = new List<List<Vector2>>() { start_width };
            width_paths.AddRange(width_list);
            width_paths.Add(end_width);
            _PathsXF(width_paths, ref temp_m_w);

            temp_s_w = temp_m_w[0];
            temp_e_w = temp_m_w[temp_m_w.Count - 1];

            temp_m_w.RemoveAt(0);
            temp_m_w.RemoveAt(temp_m_w.Count - 1);

            List<List<Vector2>> list1_point = temp_m_w;

            // 台面处理

            List<List<Vector2>> list2 = new List<List<Vector2>>();
            // 起点外缩
            list2.Add(temp_s_w);
            // list2 becomes the start cap, then each leg's width path with a connector between
            // legs, then the end cap. A connector is a two-point bridge if the paths' ends are
            // more than 1 apart, else an empty list. For n legs that gives 2n+1 pieces (7 for a
            // U), and once the caps are removed the width paths sit at even indices, which the k
            // += 2 loops below rely on.
            for (int i = 0; i < list1_point.Count; i++)
            {
                List<Vector2> curr_path = list1_point[i];

                list2.Add(curr_path);

                if (i < list1_point.Count - 1)
                {
                    List<Vector2> next_path = list1_point[i + 1];
                    if (curr_path.Count == 0 || next_path.Count == 0)
                    {
                        list2.Add(new List<Vector2>());
                    }
                    else if (!GeometryHelper.CheckEqual(curr_path[curr_path.Count - 1], next_path[0], 1))
                    {
                        list2.Add(new List<Vector2>() { curr_path[curr_path.Count - 1], next_path[0] });
                    }
                    else
                    {
                        list2.Add(new List<Vector2>());
                    }
                }

            }
            // 终点外缩
            list2.Add(temp_e_w);

            // Each piece of list2 is offset by 50 and the offset pieces are trimmed pairwise again
            // into list3, keeping the same layout.
            int unit1 = 50;
            // 台面处理

            List<List<Vector2>> list2_offset = new List<List<Vector2>>();
            for (int i = 0; i < list2.Count; i++)
            {
                List<Vector2> curr_path = list2[i];

                list2_offset.Add(Path.GetOffsetPath(curr_path, unit1, 1));
            }

            List<List<Vector2>> list3 = null;

            _PathsXF(list2_offset, ref list3);

            // 射线框

            List<Vector2> list1 = ConnectionPath(list2);
            // list1 joins every piece of list2 into one polyline. list2_path is list1 offset by
            // 120, and list3_path is list2_path offset by a further 120, so 240 from list1.
            List<Vector2> list2_path = Path.GetOffsetPath(list1, wide, 1);
            List<Vector2> list3_path = Path.GetOffsetPath(list2_path, wide, 1);

            List<Vector2> list4_ = ConnectionPath(left_path);
            List<Vector2> list5_ = ConnectionPath(right_path);

            // The coat length and width from data extend and offset the joined outer face through
            // GetOffsetRight. Only pol_down and the first top surface use the result.
            int offset_len = data.GetCoatLen();
            int offset_width = data.GetCoatWidth();

            List<Vector2> new_list5_ = GetOffsetRight(list5_, offset_len, offset_width);

            if (info == null)
            {
                info = new PCPolygonData();
            }

            // The start and end points come from the untrimmed centre paths, not from the faces.
            info.dw_start_point = paths[0][0];
            info.dw_end_point = paths[paths.Count - 1][paths[paths.Count - 1].Count - 1];
            info.start_thickness = 240;
            info.end_thickness = 240;
            // cut_start runs from the outer face to the inner face at the start, and cut_end from
            // inner to outer at the end.
            info.cut_start = new List<Vector2>() { right_path[0][0], left_path[0][0] };
            info.cut_end = new List<Vector2>() { left_path[left_path.Count - 1][left_path[left_path.Count - 1].Count - 1], right_path[right_path.Count - 1][right_path[right_path.Count - 1].Count - 1] };
            info.left = left_path;
            info.right = right_path;
            // The outer-face points are removed and the rest reversed, so the ring runs from the
            // inner face's end back along list2_path to its start, then forward along the joined
            // inner face.
            info.pol_up_up = new List<Vector2>();
            info.pol_up_up.AddRange(info.cut_start);
            info.pol_up_up.AddRange(list2_path);
            info.pol_up_up.AddRange(info.cut_end);
            info.pol_up_up.RemoveAt(0);
            info.pol_up_up.RemoveAt(info.pol_up_up.Count - 1);
            info.pol_up_up.Reverse();
            info.pol_up_up.AddRange(list4_);

            // Built like pol_up_up but closed with the outer face list5_, so it spans from
            // list2_path across the whole wall.
            info.pol_up_down = new List<Vector2>();
            info.pol_up_down.AddRange(info.cut_start);
            info.pol_up_down.AddRange(list2_path);
            info.pol_up_down.AddRange(info.cut_end);
            info.pol_up_down.RemoveAt(0);
            info.pol_up_down.RemoveAt(info.pol_up_down.Count - 1);
            info.pol_up_down.Reverse();
            info.pol_up_down.AddRange(list5_);

            // Keeps the outer-face cut points: the ring runs from the outer end through the inner
            // end, back along list2_path, through the inner and outer starts, then along the
            // coated outer face.
            info.pol_down = new List<Vector2>();
            info.pol_down.AddRange(info.cut_start);
            info.pol_down.AddRange(list2_path);
            info.pol_down.AddRange(info.cut_end);
            info.pol_down.Reverse();
            info.pol_down.AddRange(new_list5_);

            // The caps are read before they are removed. Removing them from list2 does not alter
            // list1, because ConnectionPath built a new list, and the k += 2 step keeps the width
            // paths and skips the connectors.
            info.start_list_in = list2[0];
            info.end_list_in = list2[list2.Count - 1];
            list2.RemoveAt(0);
            list2.RemoveAt(list2.Count - 1);
            info.main_list_in = new List<List<Vector2>>();
            for (int k = 0; k < list2.Count; k += 2)
            {
                info.main_list_in.Add(list2[k]);
            }

            // list3 has the same layout as list2, so the same slicing yields the pieces offset by
            // 50.
            info.start_list_out = list3[0];
            info.end_list_out = list3[list3.Count - 1];
            list3.RemoveAt(0);
            list3.RemoveAt(list3.Count - 1);
            info.main_list_out = new List<List<Vector2>>();
            for (int k = 0; k < list3.Count; k += 2)
            {
                info.main_list_out.Add(list3[k]);
            }

            info.list1 = list1;
            info.list2 = list2_path;
            info.list3 = list3_path;

            // The ray box runs back along list3_path and returns along the inner faces, covering
            // the band from the inner face out to 240 beyond the sill edge.
            info.raybox = new List<Vector2>();
            info.raybox.AddRange(list3_path);
            info.raybox.Reverse();
            info.raybox.AddRange(ConnectionPath(info.left));

            // 台面

            List<Vector2> top_path1 = new List<Vector2>();

            // First top surface: the coated outer face reversed, then list1, triangulated by
            // P2tHelper with no holes.
            top_path1.AddRange(new_list5_);
            top_path1.Reverse();
            top_path1.AddRange(list1);

            TriangleInfo top_info1 = P2tHelper.GetTriangles(top_path1, new List<List<Vector2>>());

            info.vs1 = top_info1.points;
            info.trs1 = top_info1.triangles;

            List<Vector2> top_path2 = new List<Vector2>();

            // Second top surface: list1 reversed, then list3_path, the 240-wide band outside the
            // sill edge.
            top_path2.AddRange(list1);
            top_path2.Reverse();
            top_path2.AddRange(list3_path);

            TriangleInfo top_info2 = P2tHelper.GetTriangles(top_path2, new List<List<Vector2>>());

            info.vs2 = top_info2.points;
            info.trs2 = top_info2.triangles;
        }



        /// <summary>
        /// 获取L形窗户的信息
        /// </summary>
        public static PCPolygonData GetPCInfoL(CWindowPC data, WallInfo cur_belong)
        {
            if (data == null)
            {
                return null;
            }
            if (cur_belong == null || cur_belong.data == null || cur_belong.data.line == null)
            {
                return null;
            }

            if (data == null)
            {
                return null;
            }

            byte forward_type = data.forward_type;
            // lens needs exactly two values, one length per leg, and ws exactly two widths, one
            // per leg.
            List<int> lens = data.lens;
            List<int> ws = data.ws;
            // 长度 
            if (lens == null || lens.Count != 2)
            {
                return null;
            }
            if (ws == null || ws.Count != 2)
            {
                return null;
            }
            int len1 = lens[0];
            int len2 = lens[1];
            int w1 = ws[0];
            int w2 = ws[1];

            List<Vector2> path1 = null;
            List<Vector2> path2 = null;
            int thickness1 = 0;
            int thickness_down1 = 0;
            int thickness2 = 0;
            int thickness_down2 = 0;
            // PathPC fills both leg paths and each leg's thickness pair through ref.
            PathPC.GetPCCenterPathL(cur_belong, data, ref path1, ref path2, ref thickness1, ref thickness_down1, ref thickness2, ref thickness_down2);

            return GetPCInfoL(data, forward_type, path1, path2, thickness1, thickness_down1, thickness2, thickness_down2, len1, len2, w1, w2);
        }

        /// <summary>
        /// 获取L形窗户的信息
        /// </summary>
        public static PCPolygonData GetPCInfoL(CWindowPC data, byte forward_type, List<Vector2> path1, List<Vector2> path2, int thickness1, int thickness_down1, int thickness2, int thickness_down2, int len1, int len2, int w1, int w2)
        {
            if (path1 == null || path2 == null)
            {
                return null;
            }
            if (data == null)
            {
                return null;
            }
            // Each leg must be a single segment of exactly two points.
            if (path1 == null || path1.Count != 2)
            {
                return null;
            }
            if (path2 == null || path2.Count != 2)
            {
                return null;
            }
            // A reversed orientation is rebuilt as forward_type 1. The legs are swapped and
            // reversed in place, and widths and lengths are swapped. Each thickness pair moves
            // with its leg and is flipped, because reversal exchanges a leg's sides, so the new
            // first leg gets (thickness_down2, thickness2).
            if (forward_type != 1)
            {
                List<Vector2> tpath = path1;
                path1 = path2;
                path2 = tpath;
                path1.Reverse();
                path2.Reverse();
                int tw = w1;
                w1 = w2;
                w2 = tw;
                int len = len1;
                len1 = len2;
                len2 = len;
                return GetPCInfoL(data, 1, path1, path2, thickness_down2, thickness2, thickness_down1, thickness1, len1, len2, w1, w2);
            }
            // path1 is cut by GetSubPathBeginEnd and path2 by GetSubPathBeginStart, both at offset
            // 0, with len1 and len2 respectively.
            path1 = Path.GetSubPathBeginEnd(path1, 0, len1);
            path2 = Path.GetSubPathBeginStart(path2, 0, len2);

            PCPolygonData info = new PCPolygonData();
            GetPcInfo(data, new List<List<Vector2>>() { path1, path2 }, new List<List<int>>() { new List<int>() { thickness1, thickness_down1 }, new List<int>() { thickness2, thickness_down2 } }, new List<int>() { w1, w2 }, ref info);
            return info;
        }

        public static PCPolygonData GetPCInfoU(CWindowPC data, WallInfo cur_belong)
        {
            if (data == null)
            {
                return null;
            }
            if (cur_belong == null || cur_belong.data == null || cur_belong.data.line == null)
            {
                return null;
            }
            byte forward_type = data.forward_type;

            // lens needs two values as for the L shape, but ws needs three, one width per leg.
            List<int> lens = data.lens;
            List<int> ws = data.ws;
            // 长度 
            if (lens == null || lens.Count != 2)
            {
                return null;
            }
            // 三个段
            if (ws == null || ws.Count != 3)
            {
                return null;
            }
            int len1 = lens[0];
            int len2 = lens[1];
            int w1 = ws[0];
            int w2 = ws[1];
            int w3 = ws[2];

            List<Vector2> path1 = null;
            List<Vector2> path2 = null;
            List<Vector2> path3 = null;
            int thickness1 = 0;
            int thickness_down1 = 0;
            int thickness2 = 0;
            int thickness_down2 = 0;
            int thickness3 = 0;
            int thickness_down3 = 0;

            // PathPC fills the three leg paths and each leg's thickness pair through ref.
            PathPC.GetPCCenterPathU(cur_belong, data, ref path1, ref path2, ref path3, ref thickness1, ref thickness_down1, ref thickness2, ref thickness_down2, ref thickness3, ref thickness_down3);

            return GetPCInfoU(data, forward_type, path1, path2, path3, thickness1, thickness_down1, thickness2, thickness_down2, thickness3, thickness_down3, len1, len2, w1, w2, w3);
        }

        /// <summary>
        /// 获取U形窗户的信息
        /// </summary>
        public static PCPolygonData GetPCInfoU(CWindowPC data, byte forward_type, List<Vector2> path1, List<Vector2> path2, List<Vector2> path3, int thickness1, int thickness_down1, int thickness2, int thickness_down2, int thickness3, int thickness_down3, int len1, int len2, int w1, int w2, int w3)
        {
            if (path1 == null || path2 == null || path3 == null)
            {
                return null;
            }
            if (data == null)
            {
                return null;
            }
            // Each of the three legs must be a single two-point segment.
            if (path1 == null || path1.Count != 2)
            {
                return null;
            }
            if (path2 == null || path2.Count != 2)
            {
                return null;
            }
            if (path3 == null || path3.Count != 2)
            {
                return null;
            }
            // Only forward_type 2 is rewritten here; any other value is built as 1, unlike the L
            // shape, where every value other than 1 is rewritten. The outer legs swap, all three
            // reverse in place, w2 stays in the middle, and the thickness pairs are flipped and
            // taken in leg order 3, 2, 1.
            if (forward_type == 2)
            {
                List<Vector2> tpath = path1;
                path1 = path3;
                path3 = tpath;
                path1.Reverse();
                path2.Reverse();
                path3.Reverse();
                int tw = w1;
                w1 = w3;
                w3 = tw;
                int len = len1;
                len1 = len2;
                len2 = len;

                return GetPCInfoU(data, 1, path1, path2, path3, thickness_down3, thickness3, thickness_down2, thickness2, thickness_down1, thickness1, len1, len2, w1, w2, w3);
            }
            // The outer legs are cut like the L legs with len1 and len2, and the middle leg path2
            // is used whole.
            path1 = Path.GetSubPathBeginEnd(path1, 0, len1);
            path3 = Path.GetSubPathBeginStart(path3, 0, len2);

            PCPolygonData info = new PCPolygonData();
            GetPcInfo(data, new List<List<Vector2>>() { path1, path2, path3 }, new List<List<int>>() { new List<int>() { thickness1, thickness_down1 }, new List<int>() { thickness2, thickness_down2 }, new List<int>() { thickness3, thickness_down3 } }, new List<int>() { w1, w2, w3 }, ref info);
            return info;
        }
    }
}
