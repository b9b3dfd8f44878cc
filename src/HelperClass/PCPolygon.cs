/*
 * Builds the outline polygons of a window PC piece around a wall opening. The constructor picks
 * segments on the wall's two faces, and for the L and U types on the neighbouring walls' faces,
 * and turns each into a WallSubLineGroupDWPC kept in downs_plane or ups_plane. InitPCInfo then
 * builds offset paths from those lists. The forward type of dwpc decides which list is the up
 * group and which is the down group. The up group is offset by the widths; the down group is
 * lengthened by the coat length and offset by the coat width. The public Find methods join the
 * stored end points, offset points and paths into point lists and Vector2 outlines, so they return
 * partial or empty results when the constructor exited early.
 */
using Data.House.Client;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace HelperClass
{
    /// <summary>
    /// Holds the segment groups and the four offset builders for one window PC; all of it is
    /// computed in the constructor and read afterwards by the Find methods.
    /// </summary>
    public class PCPolygon:DWPCPolygon,IPCPolygon
    {
        /// <summary>
        /// Supplies the PC type, lengths, widths, forward type, direction flag and coat length and
        /// width that are read throughout the class.
        /// </summary>
        private CWindowPC dwpc;

        /// <summary>
        /// Down-side segment groups in outline order: a neighbour reached through the previous
        /// plane is inserted at index 0, and one reached through the next plane is appended.
        /// Assigned before any early return, so it is empty rather than null when construction
        /// stops.
        /// </summary>
        public List<WallSubLineGroupDWPC> downs_plane { get; private set; }
        /// <summary>
        /// Up-side segment groups, ordered by the same rule: the previous neighbour goes to the
        /// front and the next neighbour to the back.
        /// </summary>
        public List<WallSubLineGroupDWPC> ups_plane { get; private set; }

        public List<NewWallPlaneMng> zj_planes;

        /// <summary>
        /// Offsets each group of the up line group by its own width; it is the base for
        /// line_offset2, line_offset3 and GetModelPath.
        /// </summary>
        WallLineListOffset line_offset1;
        /// <summary>
        /// The single combined path built in InitWallLineListOffset, offset by 120; the plate
        /// outlines start from it.
        /// </summary>
        WallLineListOffset line_offset2;
        /// <summary>
        /// The same combined path offset by 240; FindPCMaxPolygon starts from it.
        /// </summary>
        WallLineListOffset line_offset3;
        /// <summary>
        /// The down line group with both outer ends lengthened by the coat length, offset by the
        /// coat width. All four offsets stay null when InitPCInfo or its helpers return early.
        /// </summary>
        WallLineListOffset line_offset_coat;

        /// <summary>
        /// Validates the inputs, builds the segment groups for the PC type, then calls InitPCInfo.
        /// A null argument, a missing face plane or lens not holding exactly two values returns
        /// before InitPCInfo, leaving both lists empty and every offset null. An unrecognised PC
        /// type skips every branch and reaches InitPCInfo with empty lists.
        /// </summary>
        public PCPolygon(NewHouseOneLayerMng house, NewWallMng wall, CWindowPC dwpc)
        {
            this.dwpc = dwpc;
            downs_plane = new List<WallSubLineGroupDWPC>();
            ups_plane = new List<WallSubLineGroupDWPC>();
            //参数合法性检测
            if (dwpc == null) return;
            if (house == null) return;
            if (wall == null) return;
            NewWallPlaneMng plane_up = wall.GetPlaneUp();
            NewWallPlaneMng plane_down = wall.GetPlaneDown();
            if (plane_up == null || plane_down == null) return;
            List<int> lens = dwpc.GetLens();
            List<int> widths = dwpc.GetWidths();
            byte forward_type = dwpc.GetForwardType();
            bool b_s_to_e = dwpc.GetIsStartToEnd();

            DWGJType pc_type = dwpc.GetPCType();
            // Straight type: lens[0] is a start position and lens[1] a run length, so {300, 1500}
            // gives positions 300 to 1800 on both faces, with no corner snapping and no mirroring.
            if (pc_type == DWGJType.e_win_pc_yz)
            {
                //参数长度检测
                if (lens == null || lens.Count != 2) return;
                int len1 = lens[0];
                int len2 = lens[1];
                //编号朝向,直边矩形,始终从小到大
                int _len1 = len1;
                int _len2 = _len1 + len2;
                WallSubLineGroupDWPC plane_down_line = CreateDWPCLine(house, wall, plane_down, _len1, _len2, false, false, true);
                WallSubLineGroupDWPC plane_up_line = CreateDWPCLine(house, wall, plane_up, _len1, _len2, false, false, true);
                if (plane_down_line != null) downs_plane.Add(plane_down_line);
                if (plane_up_line != null) ups_plane.Add(plane_up_line);
                zj_planes = null;
            }
            else if (pc_type == DWGJType.e_win_pc_L)
            {
                // L type: lens[0] is the run on this wall and lens[1] the run on the neighbouring
                // wall. With the direction flag set, the main run 0..len1 is passed as not
                // start-to-end, so CreateDWPCLine mirrors it. On a 3000 wall with len1 1200 it
                // becomes 1800..3000, and because the corner flags swap, its end snaps to the
                // plane's maximum.
                if (lens == null || lens.Count != 2) return;
                int len1 = lens[0];
                int len2 = lens[1];
                //编号朝向,直边矩形,始终从小到大  
                if (b_s_to_e)
                {
                    //create下侧面
                    WallSubLineGroupDWPC plane_down_line = CreateDWPCLine(
                        house, wall, plane_down,
                        0, len1,
                        true, false, false);
                    if (plane_down_line != null) downs_plane.Add(plane_down_line);
                    //create上侧面
                    WallSubLineGroupDWPC plane_up_line = CreateDWPCLine(
                        house, wall, plane_up,
                        0, len1,
                        true, false, false);
                    if (plane_up_line != null) ups_plane.Add(plane_up_line);
                    //create下侧面附属
                    NewWallPlaneMng plane_down_right = plane_down.FindUpDownWallPlanesGroupsNext();
                    //create上侧面附属
                    NewWallPlaneMng plane_up_prve = plane_up.FindUpDownWallPlanesGroupsPrve();
                    //判断
                    if (plane_down_right != null && plane_up_prve != null)
                    {
                        NewWallMng wall_down_next = plane_down_right.GetBelong<NewWallMng>();
                        NewWallMng wall_up_prve = plane_up_prve.GetBelong<NewWallMng>();
                        // The last argument keeps the neighbour's run unmirrored only when that
                        // plane is its own wall's down plane. b_zj_1 then snaps the start to the
                        // plane's minimum, or, after mirroring, the swapped flag snaps the end to
                        // its maximum.
                        WallSubLineGroupDWPC plane_down_next_line = CreateDWPCLine(
                            house, wall_down_next, plane_down_right,
                            0, len2,
                            true, false,
                            wall_down_next.GetPlaneDown() == plane_down_right);
                        WallSubLineGroupDWPC plane_up_prve_line = CreateDWPCLine(
                            house, wall_up_prve, plane_up_prve,
                            0, len2,
                            true, false,
                            wall_up_prve.GetPlaneUp() == plane_up_prve);
                        if (plane_down_next_line != null) downs_plane.Add(plane_down_next_line);
                        // The previous neighbour's group is put ahead of the main group so
                        // ups_plane stays in outline order.
                        if (plane_up_prve_line != null) ups_plane.Insert(0, plane_up_prve_line); //反向处理
                    }
                }
                else
                {
                    //create下侧面
                    WallSubLineGroupDWPC plane_down_line = CreateDWPCLine(
                        house, wall, plane_down,
                        0, len1,
                        true, false, true);
                    //create上侧面
                    WallSubLineGroupDWPC plane_up_line = CreateDWPCLine(
                        house, wall, plane_up,
                        0, len1,
                        true, false, true);
                    // Without the direction flag the main runs stay unmirrored at 0..len1, and
                    // their start snaps to each plane's minimum position.
                    if (plane_down_line != null) downs_plane.Add(plane_down_line);
                    if (plane_up_line != null) ups_plane.Add(plane_up_line);
                    //create下侧面附属
                    NewWallPlaneMng plane_down_prve = plane_down.FindUpDownWallPlanesGroupsPrve();
                    //create上侧面附属
                    NewWallPlaneMng plane_up_next = plane_up.FindUpDownWallPlanesGroupsNext();
                    if (plane_down_prve != null && plane_up_next != null)
                    {
                        // In this branch the down-side previous neighbour stays unmirrored when it
                        // is its wall's up plane, and the up-side next neighbour when it is its
                        // wall's down plane.
                        NewWallMng wall_down_prve = plane_down_prve.GetBelong<NewWallMng>();
                        NewWallMng wall_up_next = plane_up_next.GetBelong<NewWallMng>();
                        //create下侧面附属
                        WallSubLineGroupDWPC plane_down_prve_line = CreateDWPCLine(
                            house, wall_down_prve, plane_down_prve,
                            0, len2,
                            true, false,
                            wall_down_prve.GetPlaneUp() == plane_down_prve);
                        //create上侧面附属
                        WallSubLineGroupDWPC plane_up_next_line = CreateDWPCLine(
                            house, wall_up_next, plane_up_next,
                            0, len2,
                            true, false,
                            wall_up_next.GetPlaneDown() == plane_up_next);
                        // The down-side previous group goes to index 0 and the up-side next group
                        // to the end, matching the ordering rule of the two lists.
                        if (plane_down_prve_line != null) downs_plane.Insert(0, plane_down_prve_line);//反向处理
                        if (plane_up_next_line != null) ups_plane.Add(plane_up_next_line);
                    }
                }
            }
            else if (pc_type == DWGJType.e_win_pc_U)
            {
                // U type: the main runs pass 0..0 with both corner flags, so after clamping each
                // snaps to the full min..max span of its face. lens[1] is used on the down-next
                // and up-previous neighbours, and lens[0] on the down-previous and up-next ones.
                // When all neighbours exist, downs_plane is [down-prev(len1), main,
                // down-next(len2)] and ups_plane is [up-prev(len2), main, up-next(len1)].
                if (lens == null || lens.Count != 2) return;
                int len1 = lens[0];
                int len2 = lens[1];
                //编号朝向左下 | 右上
                //create下侧面=》left                
                //编号朝向,直边矩形,始终从小到大  
                //create下侧面
                WallSubLineGroupDWPC plane_down_line = CreateDWPCLine(
                    house, wall, plane_down,
                    0, 0,
                    true, true, true);
                //create上侧面
                WallSubLineGroupDWPC plane_up_line = CreateDWPCLine(
                    house, wall, plane_up,
                    0, 0,
                    true, true, true);
                if (plane_down_line != null) downs_plane.Add(plane_down_line);
                if (plane_up_line != null) ups_plane.Add(plane_up_line);
                //create下侧面附属
                NewWallPlaneMng plane_down_next = plane_down.FindUpDownWallPlanesGroupsNext();
                //create上侧面附属
                NewWallPlaneMng plane_up_prve = plane_up.FindUpDownWallPlanesGroupsPrve();
                // Each neighbour pair is built only when both the down-side and the up-side
                // neighbour are found.
                if (plane_down_next != null && plane_up_prve != null)
                {
                    NewWallMng wall_down_next = plane_down_next.GetBelong<NewWallMng>();
                    NewWallMng wall_up_prve = plane_up_prve.GetBelong<NewWallMng>();
                    //create下侧面附属
                    WallSubLineGroupDWPC plane_down_next_line = CreateDWPCLine(
                        house, wall_down_next, plane_down_next,
                        0, len2,
                        true, false,
                        wall_down_next.GetPlaneDown() == plane_down_next);
                    //create上侧面附属
                    WallSubLineGroupDWPC plane_up_prve_line = CreateDWPCLine(
                        house, wall_up_prve, plane_up_prve,
                        0, len2,
                        true, false,
                        wall_up_prve.GetPlaneUp() == plane_up_prve);
                    if (plane_down_next_line != null) downs_plane.Add(plane_down_next_line);
                    if (plane_up_prve_line != null) ups_plane.Insert(0, plane_up_prve_line); //反向处理
                }
                //create下侧面=》Right  
                //create下侧面附属
                NewWallPlaneMng plane_down_prve = plane_down.FindUpDownWallPlanesGroupsPrve();
                //create上侧面附属
                NewWallPlaneMng plane_up_next = plane_up.FindUpDownWallPlanesGroupsNext();
                if (plane_down_prve != null && plane_up_next != null)
                {
                    NewWallMng wall_down_prve = plane_down_prve.GetBelong<NewWallMng>();
                    NewWallMng wall_up_next = plane_up_next.GetBelong<NewWallMng>();
                    //create下侧面附属
                    WallSubLineGroupDWPC plane_down_prve_line = CreateDWPCLine(
                        house, wall_down_prve, plane_down_prve,
                        0, len1,
                        true, false,
                        wall_down_prve.GetPlaneUp() == plane_down_prve);
                    //create上侧面附属
                    WallSubLineGroupDWPC plane_up_next_line = CreateDWPCLine(
                        house, wall_up_next, plane_up_next,
                        0, len1,
                        true, false,
                        wall_up_next.GetPlaneDown() == plane_up_next);
                    if (plane_down_prve_line != null) downs_plane.Insert(0, plane_down_prve_line);//反向处理
                    if (plane_up_next_line != null) ups_plane.Add(plane_up_next_line);
                }
            }

            // Reached only when no check above returned; the offsets built here depend on the
            // group order set up by the branches.
            InitPCInfo();
        }

        //创建窗线组
        static WallSubLineGroupDWPC CreateDWPCLine(
            NewHouseOneLayerMng house,
            NewWallMng wall,
            NewWallPlaneMng plane,
            int len1, int len2,
            bool b_zj_1,
            bool b_zj_2,
            bool b_start_to_end
            )
        {
            // Creates the segment group for positions len1..len2 on plane. It optionally mirrors
            // the range, clamps it into the plane's position range, and snaps flagged ends to that
            // range's limits. Any null input returns null, and the callers skip null groups.
            if (house == null) return null;
            if (wall == null) return null;
            if (plane == null) return null;
            // Mirroring measures from the wall's other end using the rounded centre-line length
            // and swaps the corner flags along with the ends. On a 3000 wall, range 0..1200 with
            // b_zj_1 becomes 1800..3000 with b_zj_2; a missing centre line returns null.
            if (b_start_to_end == false)
            {
                //定义朝向右侧
                LineOpen ling_center = wall.GetCenterLine();
                if (ling_center == null) return null;
                List<Vector2> paths_center = ling_center.GetPaths();
                if (paths_center == null) return null;
                int len_wall = Mathf.RoundToInt(GeometryHelper.GetPathLength(paths_center));
                int _len1 = len1;
                len1 = len_wall - len2;
                len2 = len_wall - _len1;
                bool temp = b_zj_1;
                b_zj_1 = b_zj_2;
                b_zj_2 = temp;
            }
            // When FindMinMaxPos finds no sub lines the sentinels remain, min_pos exceeds max_pos,
            // clamping is skipped, and the snapping checks below also leave len1 and len2 as
            // passed.
            int min_pos = int.MaxValue;
            int max_pos = int.MinValue;
            FindMinMaxPos(wall, plane, ref min_pos, ref max_pos);

            // Both ends are clamped into the plane's own position range before the corner
            // snapping, when sub-lines were found.
            if (min_pos <= max_pos)
            {
                if (len1 < min_pos) len1 = min_pos;
                if (len1 > max_pos) len1 = max_pos;

                if (len2 < min_pos) len2 = min_pos;
                if (len2 > max_pos) len2 = max_pos;
            }

            // Snapping comes after clamping, so a flagged end lands on the plane's extreme
            // whatever value was passed, as with the U type's 0..0.
            if (b_zj_1 && min_pos != int.MaxValue) len1 = min_pos;
            if (b_zj_2 && max_pos != int.MinValue) len2 = max_pos;
            return new WallSubLineGroupDWPC(house, wall, plane, len1, len2);
        }
        //查找最大最小pos
        static void FindMinMaxPos(NewWallMng wall, NewWallPlaneMng plane, ref int min_pos, ref int max_pos)
        {
            // Takes the repair sub lines of plane on wall and writes the lowest and highest
            // position found at either end of any line. With no plane or a null list, the caller's
            // sentinel values are left unchanged.
            if (plane == null) return;
            List<WallSubLine> lines = wall.FindWallSubLineRepair(plane);
            if (lines == null) return;
            min_pos = lines.Min(l => Mathf.Min(l.start.pos, l.end.pos));
            max_pos = lines.Max(l => Mathf.Max(l.start.pos, l.end.pos));
        }

        //初始化PC信息
        void InitPCInfo()
        {
            // With forward type 1 the widths are reversed in a new list rather than in the list
            // GetWidths returned. The up group then receives the width offsets and the down group
            // the coat offset; which raw list each group is also depends on the forward type.
            if (dwpc == null) return;
            byte forword = dwpc.GetForwardType();
            List<int> ws = dwpc.GetWidths();
            if (forword == 1) //反向
            {
                List<int> ws_inver = new List<int>();
                ws_inver.AddRange(ws);
                ws_inver.Reverse();
                ws = ws_inver;
            }
            InitWallLineListOffset(FindUpLineGroup(), ws);
            InitWallLineListOffsetCoat(FindDownLineGroup());
        }

        //修正偏移Path（关闭）
        void InitWallLineListOffset(List<WallSubLineGroupDWPC> lines, List<int> ws)
        {
            //基本合法性
            if (lines == null || ws == null) return;
            // Needs exactly one width per group; an empty list or a count mismatch leaves
            // line_offset1, line_offset2 and line_offset3 all null.
            if (lines.Count == 0 || lines.Count != ws.Count) return;
            WallSubLineGroupDWPC up_start_line = lines[0];
            WallSubLineGroupDWPC up_end_line = lines[ws.Count - 1];
            if (up_start_line == null) return;
            if (up_end_line == null) return;
            List<WallSubPoint> up_start_points = up_start_line.GetUsePoints();
            List<WallSubPoint> up_end_points = up_end_line.GetUsePoints();
            if (up_start_points == null || up_start_points.Count == 0) return;
            if (up_end_points == null || up_end_points.Count == 0) return;
            List<WallSubLineGroupBase> ls = new List<WallSubLineGroupBase>();
            ls.AddRange(lines);
            // Set before the end-point checks below, so line_offset1 can exist while line_offset2
            // and line_offset3 stay null.
            line_offset1 = new WallLineListOffset(ls, ws, false);
            //查找偏移的起始点
            List<WallSubPoint> offset1_start = line_offset1.FindOffsetPoints(ls[0]);
            List<WallSubPoint> offset1_end = line_offset1.FindOffsetPoints(ls[ls.Count - 1]);
            if (offset1_start == null || offset1_start.Count == 0) return;
            if (offset1_end == null || offset1_end.Count == 0) return;
            //newpath1
            int step_len = 240 / 2;
            // Both lists run: the first group's first use point, the first group's first offset
            // point, every offset point, the last group's last offset point, then the last group's
            // last use point. This gives one open path from original line through the offset band
            // and back. Two identical lists are built so each new offset gets its own.
            List<WallSubPoint> new_list1_0 = new List<WallSubPoint>();
            List<WallSubPoint> new_list1_1 = new List<WallSubPoint>();
            new_list1_0.Add(up_start_points[0]);
            new_list1_0.Add(offset1_start[0]);//上端起始点
            new_list1_0.AddRange(line_offset1.FindOffsetPoints());
            new_list1_0.Add(offset1_end[offset1_end.Count - 1]);
            new_list1_0.Add(up_end_points[up_end_points.Count - 1]);//下端结束点
            new_list1_1.Add(up_start_points[0]);
            new_list1_1.Add(offset1_start[0]);//上端起始点
            new_list1_1.AddRange(line_offset1.FindOffsetPoints());
            new_list1_1.Add(offset1_end[offset1_end.Count - 1]);
            new_list1_1.Add(up_end_points[up_end_points.Count - 1]);//下端结束点
            List<WallSubLineGroupBase> new_list2 = new List<WallSubLineGroupBase>();
            List<WallSubLineGroupBase> new_list3 = new List<WallSubLineGroupBase>();
            List<int> new_ts2 = new List<int>();
            List<int> new_ts3 = new List<int>();
            //修复G反连接
            WallSubPoint.CheckRemoveCF(ref new_list1_0);
            WallSubPoint.CheckRemoveCF(ref new_list1_1);
            new_list2.Add(new WallSubLineGroupOther(new_list1_0));
            new_list3.Add(new WallSubLineGroupOther(new_list1_1));
            new_ts2.Add(step_len);
            new_ts3.Add(step_len * 2);
            //newPath2,newPath3
            line_offset2 = new WallLineListOffset(new_list2, new_ts2, false);
            line_offset3 = new WallLineListOffset(new_list3, new_ts3, false);            
        }

        //修正偏移Path（打底）
        void InitWallLineListOffsetCoat(List<WallSubLineGroupDWPC> lines)
        {
            // Copies each down group's use points, pushes the outer ends of the first and last
            // group out by the coat length, and offsets the result by the coat width. Null groups
            // and groups with fewer than two points are left out.
            if (dwpc == null) return;
            int zk_len = dwpc.GetCoctOffsetLen();
            int zk_width = dwpc.GetCoctOffsetWidth();
            if(lines == null || lines.Count == 0) return;            
            List<WallSubLineGroupBase> line_offsets = new List<WallSubLineGroupBase>();
            for (int i = 0;i<lines.Count;i++)
            {
                WallSubLineGroupDWPC line_old = lines[i];
                if (line_old == null) continue;
                List<WallSubPoint> line_old_use = line_old.GetUsePoints();
                if (line_old_use == null || line_old_use.Count < 2) continue;
                List<WallSubPoint> line_new_path = new List<WallSubPoint>();
                line_new_path.AddRange(line_old_use);
                //减掉转角长度
                if (i == 0)
                {
                    // The start moves away from its neighbour along the first segment: points
                    // (0,0),(100,0) with length 50 give (-50,0). A zero length, or coincident
                    // points whose normalized direction is zero, leaves the point in place.
                    Vector2 start_p = line_new_path[0].v;
                    Vector2 start_p_next  = line_new_path[1].v;
                    Vector2 new_start_p = start_p + (start_p - start_p_next).normalized * zk_len;
                    line_new_path[0] = WallSubPoint.CreatePoint(line_new_path[0], line_new_path[1], new_start_p);
                }
                // Tested separately from i == 0, so a single group has both its ends lengthened.
                if(i == lines.Count -1)
                {
                    Vector2 end_p_prve = line_new_path[line_new_path.Count - 2].v;
                    Vector2 end_p = line_new_path[line_new_path.Count - 1].v;                    
                    Vector2 new_end_p = end_p + (end_p - end_p_prve).normalized * zk_len;
                    line_new_path[line_new_path.Count - 1] = WallSubPoint.CreatePoint(line_new_path[line_new_path.Count - 2], line_new_path[line_new_path.Count - 1], new_end_p);
                }
                WallSubLineGroupOther line_new = new WallSubLineGroupOther(line_new_path);
                line_offsets.Add(line_new);
            }
            // One coat width is passed for all the groups.
            line_offset_coat = new WallLineListOffset(line_offsets, new List<int>() { zk_width }, false);           
        }

        /// <summary>
        /// Asks the base class with downs_plane first and tries ups_plane only when that search
        /// returns false.
        /// </summary>
        public void FindHoleStartEndX(NewWallPlaneMng target, ref float start_x, ref float end_x)
        {
            if (DWPCPolygon.FindHoleStartEndX(downs_plane, target, ref start_x, ref end_x))
                return;
            if (DWPCPolygon.FindHoleStartEndX(ups_plane, target, ref start_x, ref end_x))
                return;
        }

        //>>查找多边形最左边的线
        public void FindLeftLine(ref Vector2 p1, ref Vector2 p2)
        {
            // Reads the raw lists regardless of forward type: p1 is the first path point of the
            // first down-side group and p2 the last point of the last up-side group. A ref
            // argument keeps its incoming value when its group or path is missing.
            if (downs_plane != null && downs_plane.Count > 0)
            {
                WallSubLineGroupDWPC line = downs_plane[0];
                if (line != null)
                {
                    List<Vector2> paths = line.GetUsePaths();
                    if (paths != null && paths.Count > 0)
                        p1 = paths[0];
                }
            }
            if (ups_plane != null && ups_plane.Count > 0)
            {
                WallSubLineGroupDWPC line = ups_plane[ups_plane.Count - 1];
                if (line != null)
                {
                    List<Vector2> paths = line.GetUsePaths();
                    if (paths != null && paths.Count > 0)
                        p2 = paths[paths.Count - 1];
                }
            }
        }
        //>>查找多边形最右边的线
        public void FindRightLine(ref Vector2 p1, ref Vector2 p2)
        {
            // Mirror of FindLeftLine: p1 comes from the start of the first up-side group and p2
            // from the end of the last down-side group.
            if (ups_plane != null && ups_plane.Count > 0)
            {
                WallSubLineGroupDWPC line = ups_plane[0];
                if (line != null)
                {
                    List<Vector2> paths = line.GetUsePaths();
                    if (paths != null && paths.Count > 0)
                        p1 = paths[0];
                }
            }
            if (downs_plane != null && downs_plane.Count > 0)
            {
                WallSubLineGroupDWPC line = downs_plane[downs_plane.Count - 1];
                if (line != null)
                {
                    List<Vector2> paths = line.GetUsePaths();
                    if (paths != null && paths.Count > 0)
                        p2 = paths[paths.Count - 1];
                }
            }
        }

        //---->>>创建整窗pc<<<----   
        public List<Vector2> FindPCMaxPolygon()
        {
            // Traces the outer outline in this order: line_offset3's points, the up group's end,
            // the down group's start, the lengthened coat start, the coat offset points, the
            // lengthened coat end, the down group's end and the up group's start. Missing pieces
            // are skipped rather than failing, so a partial construction yields a shorter or open
            // outline.
            List<WallSubPoint> points = new List<WallSubPoint>();
            if (line_offset3 != null)
            {
                List<WallSubPoint> first_offsets = line_offset3.FindOffsetPoints();
                if (first_offsets != null) points.AddRange(first_offsets);
            }
            WallSubPoint? up_end = FindUpEnd();
            if (up_end != null) points.Add(up_end.Value);
            WallSubPoint? down_start = FindDownStart();
            if (down_start != null) points.Add(down_start.Value);
            WallSubPoint? coat_offset_start = FindCoatOffsetStart();
            if (coat_offset_start != null) points.Add(coat_offset_start.Value);
            if (line_offset_coat != null)
            {
                List<WallSubPoint> coat_offsets = line_offset_coat.FindOffsetPoints();
                if (coat_offsets != null) points.AddRange(coat_offsets);
            }
            WallSubPoint? coat_offset_end = FindCoatOffsetEnd();
            if (coat_offset_end != null) points.Add(coat_offset_end.Value);
            WallSubPoint? down_end = FindDownEnd();
            if (down_end != null) points.Add(down_end.Value);
            WallSubPoint? up_start = FindUpStart();
            if (up_start != null) points.Add(up_start.Value);
            //转化为paths
            return WallSubPoint.ToPaths(points);
        }
        //---->>>创拼板库pc(下侧)<<<---- 
        public List<Vector2> FindPCPlateDown()
        {
            // Same order as FindPCMaxPolygon, but it starts from line_offset2, the 120 offset,
            // instead of the 240 one.
            List<WallSubPoint> points = new List<WallSubPoint>();
            if (line_offset2 != null)
            {
                List<WallSubPoint> first_offsets = line_offset2.FindOffsetPoints();
                if (first_offsets != null) points.AddRange(first_offsets);
            }
            WallSubPoint? up_end = FindUpEnd();
            if (up_end != null) points.Add(up_end.Value);
            WallSubPoint? down_start = FindDownStart();
            if (down_start != null) points.Add(down_start.Value);
            WallSubPoint? coat_offset_start = FindCoatOffsetStart();
            if (coat_offset_start != null) points.Add(coat_offset_start.Value);
            if (line_offset_coat != null)
            {
                List<WallSubPoint> coat_offsets = line_offset_coat.FindOffsetPoints();
                if (coat_offsets != null) points.AddRange(coat_offsets);
            }
            WallSubPoint? coat_offset_end = FindCoatOffsetEnd();
            if (coat_offset_end != null) points.Add(coat_offset_end.Value);
            WallSubPoint? down_end = FindDownEnd();
            if (down_end != null) points.Add(down_end.Value);
            WallSubPoint? up_start = FindUpStart();
            if (up_start != null) points.Add(up_start.Value);
            return WallSubPoint.ToPaths(points);
        }
        //---->>>创拼板库pc(从上向下 => 上侧)<<<---- 
        public List<Vector2> FindPCPlateUpUp()
        {
            // line_offset2's points followed by the up path, which FindUpPath returns reversed so
            // the outline walks back toward its start.
            List<WallSubPoint> points = new List<WallSubPoint>();
            if (line_offset2 != null)
            {
                List<WallSubPoint> first_offsets = line_offset2.FindOffsetPoints();
                if (first_offsets != null) points.AddRange(first_offsets);
            }
            List<WallSubPoint> path = FindUpPath();
            if (path != null)
                points.AddRange(path);
            return WallSubPoint.ToPaths(points);
        }
        //---->>>创拼板库pc(从上向下 => 下侧)<<<----  
        public List<Vector2> FindPCPlateUpDown()
        {
            // line_offset2's points, then the up group's end, the whole down path in forward order
            // and the up group's start; the coat lengthening is not used here.
            List<WallSubPoint> points = new List<WallSubPoint>();
            if (line_offset2 != null)
            {
                List<WallSubPoint> first_offsets = line_offset2.FindOffsetPoints();
                if (first_offsets != null) points.AddRange(first_offsets);
            }
            WallSubPoint? up_end = FindUpEnd();
            List<WallSubPoint> path = FindDownPath();
            WallSubPoint? up_start = FindUpStart();
            if (up_end != null)
                points.Add(up_end.Value);
            if (path != null)
                points.AddRange(path);
            if (up_start != null)
                points.Add(up_start.Value);
            return WallSubPoint.ToPaths(points);
        }

        //查找偏移路线1
        public List<Vector2> FindOffsetPath1()
        {
            // Each of these three accessors returns null until InitPCInfo has built the matching
            // offset.
            if (line_offset1 != null)
                return line_offset1.FindOffsetPath();
            return null;
        }
        //查找偏移路线2
        public List<Vector2> FindOffsetPath2()
        {
            if (line_offset2 != null)
                return line_offset2.FindOffsetPath();
            return null;
        }
        //查找老线路2
        public List<Vector2> FindOldPath2()
        {
            if (line_offset2 != null)
                return line_offset2.FindOldPaths();
            return null;
        }

        //查找线开洞1所使用线段的中点和法线
        public bool FindOffset1OldCenterAndNormal(int index, ref Vector2 point, ref Vector2 normal)
        {
            // Finds the point and normal at the middle of one original, unoffset group of
            // line_offset1. The index counts in dwpc's width order, so with forward type 1 it is
            // mirrored to match the reversed widths: with 3 groups, index 0 becomes 2.
            if (dwpc == null) return false;
            if (line_offset1 == null) return false;
            if (dwpc.GetForwardType() == 1)
            {
                List<WallSubLineGroupBase> lines = line_offset1.GetOldLines();
                if (lines == null) return false;
                index = lines.Count - 1 - index;
            }
            if (line_offset1 == null) return false;
            List<WallSubPoint> points = line_offset1.FindOldPoints(index);
            if (points == null) return false;
            if (points.Count < 2) return false;
            bool b_revert_points = false;
            // The lookup runs on points in ascending pos order, and the normal found on reversed
            // points is negated. Positions 1000..0 are reversed and searched at (0+1000)/2 = 500;
            // integer division rounds an odd sum down.
            if (points[0].pos > points[points.Count - 1].pos)
            {
                List<WallSubPoint> new_points2 = new List<WallSubPoint>();
                new_points2.AddRange(points);
                new_points2.Reverse();//Reserve Points
                points = new_points2;
                b_revert_points = true;
            }
            int min_pos = points.Min(p => p.pos);
            int max_pos = points.Max(p => p.pos);
            bool b = WallSubPoint.FindLastPointAndNormal(points, (min_pos + max_pos) / 2, ref point, ref normal);
            if (b_revert_points)
                normal = -normal;//反转法线
            return b;
        }

        /// <summary>
        /// 查找拼板pc的开始点
        /// 目标是查序号出第一个点
        /// 点序是：
        /// 4--->3--->2--->1--->0--->5
        /// 起始点是：4---->5
        /// </summary>
        /// <returns></returns>
        public Vector2? FindPCStartPoint()
        {
            // Non-L types always use the start side; the L type picks the side given by its
            // direction flag, and FindPCEndPoint takes the opposite side.
            if (dwpc.GetPCType() != DWGJType.e_win_pc_L)
            {
                return FindPCStartEndPoint(true);
            }
            bool b_s_to_e = dwpc.GetIsStartToEnd();
            return FindPCStartEndPoint(b_s_to_e);
        }
        /// <summary>
        /// 查找拼板pc的结束点
        /// 目标是查序号出第二个点
        /// 点序是：
        /// 4--->3--->2--->1--->0--->5
        /// 结束点是：0--->1
        /// </summary>
        /// <returns></returns>
        public Vector2? FindPCEndPoint()
        {
            if (dwpc.GetPCType() != DWGJType.e_win_pc_L)
            {
                return FindPCStartEndPoint(false);
            }
            bool b_s_to_e = dwpc.GetIsStartToEnd();
            return FindPCStartEndPoint(!b_s_to_e);
        }
        //查找开始结束点，需要区分类型
        Vector2? FindPCStartEndPoint(bool b_s_to_e)//bool:true = start; false = end;
        {
            // The start is the midpoint of the down group's first point and the up group's last
            // point; the end is the midpoint of the down group's last point and the up group's
            // first point. For example, (0,0) and (0,200) give (0,100). Null when either point is
            // missing.
            if (b_s_to_e)
            {
                WallSubPoint? down_start = FindDownStart();
                WallSubPoint? up_end = FindUpEnd();
                if (down_start == null || up_end == null)
                    return null;
                return (down_start.Value.v + up_end.Value.v) * 0.5f;
            }
            WallSubPoint? down_end = FindDownEnd();
            WallSubPoint? up_start = FindUpStart();
            if (down_end == null || up_start == null)
                return null;
            return (down_end.Value.v + up_start.Value.v) * 0.5f;
        }

        //主要:获取相对编号工具=>>>获取偏移路径
        public List<Vector2> GetModelPath(int index_bian)
        {
            // Returns one edge of the width-offset outline. -1 and -2 join the original and offset
            // lines at the last and the first up group. 0 to 2 give that group's offset path
            // reversed. 3 and 4 join groups 0 and 1, and groups 1 and 2. Any other index, or
            // missing data, gives null.
            if (line_offset1 == null) return null;
            List<WallSubLineGroupDWPC> ups = FindUpLineGroup();
            if (ups == null || ups.Count == 0) return null;
            if (index_bian == -1)//最右侧直
            {
                List<WallSubPoint> pts_old = line_offset1.FindOldPoints(ups.Count - 1);
                List<WallSubPoint> pts_off = line_offset1.FindOffsetPoints(ups.Count - 1);
                if (pts_old == null || pts_old.Count == 0) return null;
                if (pts_off == null || pts_off.Count == 0) return null;
                return new List<Vector2>() {
                    pts_old[pts_old.Count - 1].v,
                    pts_off[pts_off.Count - 1].v
                };
            }
            else if (index_bian == -2)//最左侧直
            {
                List<WallSubPoint> pts_old = line_offset1.FindOldPoints(0);
                List<WallSubPoint> pts_off = line_offset1.FindOffsetPoints(0);
                if (pts_old == null || pts_old.Count == 0) return null;
                if (pts_off == null || pts_off.Count == 0) return null;
                return new List<Vector2>() {
                    pts_off[0].v,
                    pts_old[0].v
                };
            }
            else if (index_bian >= 0 && index_bian <= 2)//最右侧直=》cm
            {
                List<Vector2> paths = WallSubPoint.ToPaths(line_offset1.FindOffsetPoints(index_bian));
                if (paths == null) return null;
                paths.Reverse();
                return paths;//反序排序
            }
            else if (index_bian >= 3 && index_bian <= 4)
            {
                List<Vector2> paths = new List<Vector2>();
                if (index_bian == 3)
                {
                    // Edge from the last point of group 1's reversed path, which is its first
                    // offset point, to the first point of group 0's reversed path, which is its
                    // last offset point.
                    List<Vector2> paths_right = GetModelPath(1);
                    List<Vector2> paths_left = GetModelPath(0);
                    if (paths_right == null || paths_right.Count == 0) return null;
                    if (paths_left == null || paths_left.Count == 0) return null;
                    paths.Add(paths_right[paths_right.Count - 1]);
                    paths.Add(paths_left[0]);
                }
                else if (index_bian == 4)
                {
                    List<Vector2> paths_right = GetModelPath(2);
                    List<Vector2> paths_left = GetModelPath(1);
                    if (paths_right == null || paths_right.Count == 0) return null;
                    if (paths_left == null || paths_left.Count == 0) return null;
                    paths.Add(paths_right[paths_right.Count - 1]);
                    paths.Add(paths_left[0]);
                }
                return paths;
            }
            return null;
        }

        //查找下部线组
        public List<WallSubLineGroupDWPC> FindDownLineGroup()
        {
            // Forward type 1 keeps the names, so the down group is downs_plane; any other value
            // swaps the lists. FindUpLineGroup applies the same rule, and every start, end and
            // path finder below goes through these two.
            if (dwpc == null) return null;
            byte forword = dwpc.GetForwardType();
            List<WallSubLineGroupDWPC> downs = null;
            if (forword == 1) //反向
            {
                downs = this.downs_plane;
            }
            else //正向
            {
                downs = this.ups_plane;
            }
            return downs;
        }
        //查找上部线组
        public List<WallSubLineGroupDWPC> FindUpLineGroup()
        {
            if (dwpc == null) return null;
            byte forword = dwpc.GetForwardType();
            List<WallSubLineGroupDWPC> ups = null;
            if (forword == 1) //反向
            {
                ups = this.ups_plane;
            }
            else //正向
            {
                ups = this.downs_plane;
            }
            return ups;
        }

        //>>查找下部point列表
        public List<WallSubPoint> FindDownPath()
        {
            //<<获取下侧组列表
            List<WallSubLineGroupDWPC> downs = FindDownLineGroup();
            // Joins the use points of all down groups in list order, keeping any point repeated
            // where two groups meet.
            if (downs == null || downs.Count == 0) return null;
            List<WallSubPoint> result = new List<WallSubPoint>();
            //>>遍历构建列表
            for (int i = 0; i < downs.Count; i++)
            {
                WallSubLineGroupDWPC dwpc_line = downs[i];
                if (dwpc_line != null)
                {
                    List<WallSubPoint> pts = dwpc_line.GetUsePoints();
                    if (pts != null) result.AddRange(pts);
                }
            }
            return result;
        }
        //>>查找上部point列表
        public List<WallSubPoint> FindUpPath()
        {
            //<<获取上侧组列表
            List<WallSubLineGroupDWPC> ups = FindUpLineGroup();
            if (ups == null || ups.Count == 0) return null;
            List<WallSubPoint> result = new List<WallSubPoint>();
            //>>遍历构建列表
            for (int i = 0; i < ups.Count; i++)
            {
                WallSubLineGroupDWPC dwpc_line = ups[i];
                if (dwpc_line != null)
                {
                    List<WallSubPoint> pts = dwpc_line.GetUsePoints();
                    if (pts != null) result.AddRange(pts);
                }
            }
            // Reversing the whole joined list walks the up side backwards, as FindPCPlateUpUp
            // needs after the offset points.
            result.Reverse();//从上往下反序
            return result;
        }
        //>>查找下部start
        public WallSubPoint? FindDownStart()
        {
            //<<获取下侧组列表
            List<WallSubLineGroupDWPC> downs = FindDownLineGroup();
            // Each of the four end finders returns the first or last use point of the first or
            // last group, or null when that group or its points are missing.
            if (downs == null || downs.Count == 0) return null;
            WallSubLineGroupDWPC dwpc_line = downs[0];
            if (dwpc_line == null) return null;
            List<WallSubPoint> pts = dwpc_line.GetUsePoints();
            if (pts == null || pts.Count == 0) return null;
            return pts[0];
        }
        //>>查找下部end
        public WallSubPoint? FindDownEnd()
        {
            //<<获取下侧组列表
            List<WallSubLineGroupDWPC> downs = FindDownLineGroup();
            if (downs == null || downs.Count == 0) return null;
            WallSubLineGroupDWPC dwpc_line = downs[downs.Count - 1];
            if (dwpc_line == null) return null;
            List<WallSubPoint> pts = dwpc_line.GetUsePoints();
            if (pts == null || pts.Count == 0) return null;
            return pts[pts.Count - 1];
        }
        //>>查找上部start
        public WallSubPoint? FindUpStart()
        {
            //<<获取上侧组列表
            List<WallSubLineGroupDWPC> ups = FindUpLineGroup();
            if (ups == null || ups.Count == 0) return null;
            WallSubLineGroupDWPC dwpc_line = ups[0];
            if (dwpc_line == null) return null;
            List<WallSubPoint> pts = dwpc_line.GetUsePoints();
            if (pts == null || pts.Count == 0) return null;
            return pts[0];
        }
        //>>查找上部end
        public WallSubPoint? FindUpEnd()
        {
            //<<获取上侧组列表
            List<WallSubLineGroupDWPC> ups = FindUpLineGroup();
            if (ups == null || ups.Count == 0) return null;
            WallSubLineGroupDWPC dwpc_line = ups[ups.Count - 1];
            if (dwpc_line == null) return null;
            List<WallSubPoint> pts = dwpc_line.GetUsePoints();
            if (pts == null || pts.Count == 0) return null;
            return pts[pts.Count - 1];
        }
        //>>查找打底上部
        public WallSubPoint? FindCoatOffsetStart()
        {
            //<<获取下侧组列表
            List<WallSubLineGroupDWPC> downs = FindDownLineGroup();
            // Repeats the start lengthening of InitWallLineListOffsetCoat, pushed back by the coat
            // length along the first segment, but without the width offset. The outline finders
            // place it between the down start and the coat offset points. Needs at least two
            // points.
            if (downs == null || downs.Count == 0) return null;
            WallSubLineGroupDWPC dwpc_line = downs[0];
            if (dwpc_line == null) return null;
            List<WallSubPoint> pts = dwpc_line.GetUsePoints();
            if (pts == null || pts.Count < 2) return null;
            WallSubPoint p1 = pts[0];
            WallSubPoint p2 = pts[1];
            int zk_len = dwpc.GetCoctOffsetLen();
            Vector2 new_v = p1.v + (p1.v - p2.v).normalized * zk_len;
            return WallSubPoint.CreatePoint(p1, p2, new_v);
        }
        //>>查找打底下部
        public WallSubPoint? FindCoatOffsetEnd()
        {
            //<<获取下侧组列表
            List<WallSubLineGroupDWPC> downs = FindDownLineGroup();
            // End counterpart, pushed forward along the last segment; CreatePoint receives the
            // last two points in path order, followed by the new position.
            if (downs == null || downs.Count == 0) return null;
            WallSubLineGroupDWPC dwpc_line = downs[downs.Count - 1];
            if (dwpc_line == null) return null;
            List<WallSubPoint> pts = dwpc_line.GetUsePoints();
            if (pts == null || pts.Count < 2) return null;
            WallSubPoint pe = pts[pts.Count - 1];
            WallSubPoint pe_prve = pts[pts.Count - 2];
            int zk_len = dwpc.GetCoctOffsetLen();
            Vector2 new_v = pe.v + (pe.v - pe_prve.v).normalized * zk_len;
            return WallSubPoint.CreatePoint(pe_prve, pe, new_v);
        }

        public void DrawDebug()
        {
            // Draws the down group in red and the up group in blue, using the forward-type mapping
            // rather than the raw lists.
            List<WallSubLineGroupDWPC> ups = FindUpLineGroup();
            List<WallSubLineGroupDWPC> downs = FindDownLineGroup();
            if (downs != null)
            {
                for (int i = 0; i < downs.Count; i++)
                    downs[i]?.DrawDebug(Color.red);
            }
            if (ups != null)
            {
                for (int i = 0; i < ups.Count; i++)
                    ups[i]?.DrawDebug(Color.blue);
            }
        }
    }
}
