/*
 * Base for PC-type door and window drawing objects that sit on walls: it keeps the wall the object
 * belongs to and two lock states, and draws drag handles with lock icons at the two ends. Its
 * static helpers clamp the position and length values in door/window data so the piece stays
 * within the wall's center-line length. For L- and U-shaped pieces they work out allowed ranges on
 * the neighbouring walls found at the wall's end points. Each data-level helper unpacks the data's
 * lists, calls the geometry-level overload, narrows the bounds with Check, then writes the values
 * back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GLDraw
{
    /// <summary>
    /// PC 类门窗基类
    /// </summary>
    public class GLDrawObj2DHouseDWPC : GLDrawObj2D
    {
        /// <summary>
        /// 之前的 NewWallMng 墙类
        /// </summary>
        public NewWallMng old_belong { get; protected set; }

        /// <summary>
        /// 现在的墙类
        /// </summary>
        public NewWallMng cur_belong { get; protected set; }

        /// <summary>
        /// 左右墙端点状态（0：自由，1：左锁，2：右锁）
        /// </summary>
        public int b_lock_start_end { get; protected set; }

        /// <summary>
        /// Up/down lock state, starting at 2 and set through ChangeLockUpDown or CopyTempState;
        /// AddDWPCPoint only looks at b_lock_start_end.
        /// </summary>
        public int b_lock_up_down { get; protected set; } = 2;

        /// <summary>
        /// Carries over only the two lock states from another PC object and re-runs InitInfo; any
        /// object that is not a GLDrawObj2DHouseDWPC is ignored and this one stays unchanged.
        /// </summary>
        public override void CopyTempState(GLDrawObj old)
        {
            GLDrawObj2DHouseDWPC temp = old as GLDrawObj2DHouseDWPC;
            if (temp == null) return;
            this.b_lock_start_end = temp.b_lock_start_end;
            this.b_lock_up_down = temp.b_lock_up_down;
            InitInfo();
        }

        /// <summary>
        /// Stores the end-lock state (0 free, 1 start locked, 2 end locked, as AddDWPCPoint draws
        /// it) and re-runs InitInfo so the object is set up again with the new state.
        /// </summary>
        public void ChangeLockStartEnd(int state)
        {
            b_lock_start_end = state;
            InitInfo();
        }

        /// <summary>
        /// Same as ChangeLockStartEnd, for the up/down lock state.
        /// </summary>
        public void ChangeLockUpDown(int state)
        {
            b_lock_up_down = state;
            InitInfo();
        }

        /// <summary>
        /// 绘制 PC 的拖拽点与锁灯
        /// </summary>
        protected void AddDWPCPoint(GLDrawObjCtrlType start_type, GLDrawObjCtrlType end_type, Vector2 start2, Vector2 end2)
        {
            // Both ends use a handle size of 200, passed on halved (100); the dark lock backing
            // uses 96, four less than the handle.
            int len1 = 200;
            int len2 = 200;
            int dis_two = 20;
            // 新墙面 PC 窗左右墙的拖拽点
            this.AddlCtrlFillPoint2D(start_type, start2, len1 / 2, dis_two, GLDrawObjColorType.e_color_255_128_64_100, GLDrawObjColorType.e_color_255_128_64_100, true);
            this.AddlCtrlFillPoint2D(end_type, end2, len2 / 2, dis_two, GLDrawObjColorType.e_color_255_128_64_100, GLDrawObjColorType.e_color_255_128_64_100, true);

            // Only a locked object gets the dark backing circles and icons; with state 0 just the
            // two handles are drawn.
            if (this.b_lock_start_end != 0)
            {
                this.AddlFill2DPointCircular(start2, len1 / 2 - 4, 20, GLDrawObjColorType.e_color_11_11_11_100, GLDrawObjColorType.e_color_11_11_11_100, false);
                this.AddlFill2DPointCircular(end2, len2 / 2 - 4, 20, GLDrawObjColorType.e_color_11_11_11_100, GLDrawObjColorType.e_color_11_11_11_100, false);

                // 锁灯 起点锁,终点锁
                if (this.b_lock_start_end == 1)
                {
                    // State 1 draws the start icon orange with the lock flag true and the end icon
                    // white with it false; state 2 swaps them. Any other non-zero state gets the
                    // backing circles but no icons.
                    this.AddFill2DIconLock(start2, len1 / 2, true, 0, GLDrawObjColorType.e_color_255_128_64_255, GLDrawObjColorType.e_color_255_128_64_255, false);
                    this.AddFill2DIconLock(end2, len2 / 2, false, 0, GLDrawObjColorType.e_color_white255, GLDrawObjColorType.e_color_white255, false);
                }
                else if (this.b_lock_start_end == 2)
                {
                    this.AddFill2DIconLock(start2, len1 / 2, false, 0, GLDrawObjColorType.e_color_white255, GLDrawObjColorType.e_color_white255, false);
                    this.AddFill2DIconLock(end2, len2 / 2, true, 0, GLDrawObjColorType.e_color_255_128_64_255, GLDrawObjColorType.e_color_255_128_64_255, false);
                }
            }
        }

        #region PC类门窗与墙端距离是否过近
        /// <summary>
        /// Leaves both cut lengths as passed in, so callers that zero them first keep 0 and only
        /// the wall's own length limits the piece.
        /// </summary>
        public static void CheckDWAtWallLength(NewWallMng belong, ref float cut_len_start, ref float cut_len_end)
        {
        }

        /// <summary>
        /// Clamps a piece centered at dis with length len onto the wall's center line. Both cut
        /// lengths are reset to 0 first, so on a missing wall or center line the caller gets zero
        /// cuts and dis and len stay as they were. len is capped at the path length, then dis is
        /// moved so dis - len/2 .. dis + len/2 stays inside [cut_len_start, total - cut_len_end].
        /// Example: wall 3000, len 1000, dis 200 gives 500; dis 2800 gives 2500. len/2 is integer
        /// division, so an odd len halves downward.
        /// </summary>
        protected static void CheckDWInfo(NewWallMng belong, ref int dis, ref int len, ref float cut_len_start, ref float cut_len_end)
        {
            cut_len_start = 0;
            cut_len_end = 0;
            if (belong == null)
            {
                return;
            }
            LineOpen center_line = belong.GetCenterLine();
            if (center_line == null)
            {
                return;
            }
            CheckDWAtWallLength(belong, ref cut_len_start, ref cut_len_end);
            List<Vector2> center_line_paths = center_line.GetPaths();
            float ori_len_all = GeometryHelper.GetPathLength(center_line_paths);
            if (ori_len_all < len)
            {
                len = Mathf.RoundToInt(ori_len_all);
            }
            // The start check runs before the end check, so when the piece cannot fit between both
            // cuts the end limit wins.
            if (dis - len / 2 < cut_len_start)
            {
                dis = Mathf.RoundToInt(cut_len_start + len / 2);
            }
            if (dis + len / 2 > ori_len_all - cut_len_end)
            {
                dis = Mathf.RoundToInt(ori_len_all - cut_len_end - len / 2);
            }
        }

        /// <summary>
        /// Wraps the overload above for a CDoorWindow: copies dis and length into locals, clamps
        /// them, nudges the cut lengths with Check (start +1, end -1, neither below 0) and writes
        /// the clamped values back. A null data returns without touching the cut lengths.
        /// </summary>
        protected static void CheckDWInfo(NewWallMng belong, Data.House.Client.CDoorWindow data, ref float cut_len_start, ref float cut_len_end)
        {
            if (data == null)
            {
                return;
            }

            int dis = data.dis;
            int len = data.length;

            CheckDWInfo(belong, ref dis, ref len, ref cut_len_start, ref cut_len_end);
            Check(ref cut_len_start, ref cut_len_end);
            data.dis = dis;
            data.length = len;
        }
        #endregion PC类门窗与墙端距离是否过近


        #region YZ和L类窗口的各变量关系
        /// <summary>
        /// Clamps a YZ-type piece whose span runs from dis to dis + len along the wall, so dis is
        /// the near end rather than the center as in CheckDWInfo. Cut lengths are zeroed first and
        /// stay 0 on a missing wall or center line. Example: wall 3000, len 400, dis 2700: len is
        /// raised to 500, then dis is lowered to 3000 - 0 - 500 = 2500.
        /// </summary>
        public static void CheckPCInfoYZ(NewWallMng belong,
            bool b_s_to_e,
            ref int dis, ref int len,
            ref float cut_len_start, ref float cut_len_end)
        {
            cut_len_start = 0;
            cut_len_end = 0;
            if (belong == null)
            {
                return;
            }
            LineOpen center_line = belong.GetCenterLine();
            if (center_line == null)
            {
                return;
            }

            CheckDWAtWallLength(belong, ref cut_len_start, ref cut_len_end);
            List<Vector2> center_line_paths = center_line.GetPaths();
            float ori_len_all = GeometryHelper.GetPathLength(center_line_paths);
            if (ori_len_all < len)
            {
                len = Mathf.RoundToInt(ori_len_all);
            }

            // The minimum of 500 is applied after the wall-length cap and never exceeds the wall
            // length.
            if (len < 500)
            {
                // Example: wall 300, len 800: the cap gives 300, and Min(500, 300) keeps it at
                // 300.
                len = Mathf.Min(500, Mathf.RoundToInt(ori_len_all));
            }
            // dis is first raised to the start cut and then lowered to the last start that still
            // fits len before the end cut, so the end limit wins when both apply.
            if (dis < cut_len_start)
            {
                dis = Mathf.RoundToInt(cut_len_start);
            }
            if (dis > ori_len_all - cut_len_end - len)
            {
                dis = Mathf.RoundToInt(ori_len_all - cut_len_end - len);
            }
        }

        /// <summary>
        /// Works out allowed ranges for an L-shaped piece: the start range lies along belong and
        /// the end range along the wall meeting it at the corner. Both ranges begin as the single
        /// values len1 and len2 and stay that way on a missing wall, house or center line. With
        /// b_s_to_e the corner is belong's end point and the neighbour is the wall after belong in
        /// FindWallsByPoint's list; otherwise the corner is belong's start point and the neighbour
        /// is the wall before it.
        /// </summary>
        public static void CheckPCInfoL(NewWallMng belong,
            bool b_s_to_e,
            int len1,
            int len2,
            ref int w1, ref int w2,
            ref int start_min_len, ref int start_max_len,
            ref int end_min_len, ref int end_max_len)
        {
            start_min_len = len1;
            start_max_len = len1;
            end_min_len = len2;
            end_max_len = len2;

            if (belong == null)
            {
                return;
            }
            NewHouseOneLayerMng house = belong.GetBelong<NewHouseOneLayerMng>();
            if (house == null)
            {
                return;
            }

            LineOpen center_line = belong.GetCenterLine();
            if (center_line == null)
            {
                return;
            }

            float ori_len_all = GeometryHelper.GetPathLength(center_line.GetPaths());
            float temp_s_min = 0f;
            float temp_e_min = 0f;

            CheckDWAtWallLength(belong, ref temp_s_min, ref temp_e_min);

            if (b_s_to_e)
            {
                // 起点距离需考虑起始点到墙起始端点的最小距离
                start_min_len = Mathf.RoundToInt(temp_e_min);
                start_max_len = Mathf.RoundToInt(ori_len_all - temp_s_min);

                // The list is treated as circular, so the wall after the last one wraps to index
                // 0. If belong is not in the list, or is the only wall there, the end range keeps
                // its fallback.
                List<NewWallMng> walls = house.FindWallsByPoint(belong.GetWallLineEnd());// 房间应只有唯一的墙面交汇点
                if (walls.Count == 0)
                {
                    return;
                }
                int index = walls.IndexOf(belong);
                if (index == -1)
                {
                    return;
                }
                NewWallMng next_wall = walls[(index + 1) % walls.Count];
                if (next_wall == null || next_wall == belong)
                {
                    return;
                }

                LineOpen center_line2 = next_wall.GetCenterLine();
                if (center_line2 == null)
                {
                    return;
                }

                float ori_len_all2 = GeometryHelper.GetPathLength(center_line2.GetPaths());
                float temp_s_min2 = 0f;
                float temp_e_min2 = 0f;
                CheckDWAtWallLength(next_wall, ref temp_s_min2, ref temp_e_min2);
                // The neighbour may touch the corner with either end, matched within 1 unit; the
                // end range is measured from that shared end, so the cut at that end gives the
                // minimum and the far cut reduces the maximum. If neither end matches, the end
                // range keeps len2.
                if (GeometryHelper.CheckEqual(next_wall.GetWallLineStart(), belong.GetWallLineEnd(), 1f))
                {
                    end_min_len = Mathf.RoundToInt(temp_s_min2);
                    end_max_len = Mathf.RoundToInt(ori_len_all2 - temp_e_min2);
                }
                else if (GeometryHelper.CheckEqual(next_wall.GetWallLineEnd(), belong.GetWallLineEnd(), 1f))
                {
                    end_min_len = Mathf.RoundToInt(temp_e_min2);
                    end_max_len = Mathf.RoundToInt(ori_len_all2 - temp_s_min2);
                }
            }
            else
            {
                start_min_len = Mathf.RoundToInt(temp_s_min);
                start_max_len = Mathf.RoundToInt(ori_len_all - temp_e_min);

                List<NewWallMng> walls = house.FindWallsByPoint(belong.GetWallLineStart());// 房间应只有唯一的墙面交汇点
                if (walls.Count == 0)
                {
                    return;
                }
                int index = walls.IndexOf(belong);
                if (index == -1)
                {
                    return;
                }
                // Adding walls.Count before the modulo keeps the index from going negative: with 3
                // walls and belong at 0, the previous wall is index 2.
                NewWallMng pre_wall = walls[(index - 1 + walls.Count) % walls.Count];
                if (pre_wall == null || pre_wall == belong)
                {
                    return;
                }

                LineOpen center_line2 = pre_wall.GetCenterLine();
                if (center_line2 == null)
                {
                    return;
                }

                float ori_len_all2 = GeometryHelper.GetPathLength(center_line2.GetPaths());
                float temp_s_min2 = 0f;
                float temp_e_min2 = 0f;
                CheckDWAtWallLength(pre_wall, ref temp_s_min2, ref temp_e_min2);
                if (GeometryHelper.CheckEqual(pre_wall.GetWallLineStart(), belong.GetWallLineStart(), 1f))
                {
                    end_min_len = Mathf.RoundToInt(temp_s_min2);
                    end_max_len = Mathf.RoundToInt(ori_len_all2 - temp_e_min2);
                }
                else if (GeometryHelper.CheckEqual(pre_wall.GetWallLineEnd(), belong.GetWallLineStart(), 1f))
                {
                    end_min_len = Mathf.RoundToInt(temp_e_min2);
                    end_max_len = Mathf.RoundToInt(ori_len_all2 - temp_s_min2);
                }
            }
        }

        /// <summary>
        /// Works out ranges for a U-shaped piece: the start range lies along the wall before belong
        /// at belong's start point, the end range along the wall after belong at its end point,
        /// each measured from the shared corner as in CheckPCInfoL. The start side is resolved
        /// first, so an early return there leaves both ranges at len1 and len2, while an early
        /// return on the end side keeps the computed start range. belong's own length is not used.
        /// </summary>
        public static void CheckPCInfoU(NewWallMng belong,
            bool b_s_to_e,
            int len1,
            int len2,
            ref int w1,
            ref int w2,
            ref int w3,
            ref int start_min_len, ref int start_max_len,
            ref int end_min_len, ref int end_max_len)
        {
            start_min_len = len1;
            start_max_len = len1;
            end_min_len = len2;
            end_max_len = len2;

            if (belong == null)
            {
                return;
            }

            NewHouseOneLayerMng house = belong.GetBelong<NewHouseOneLayerMng>();
            if (house == null)
            {
                return;
            }

            List<NewWallMng> walls1 = house.FindWallsByPoint(belong.GetWallLineStart());// 房间应只有唯一的墙面交汇点
            if (walls1.Count == 0)
            {
                return;
            }
            int index1 = walls1.IndexOf(belong);
            if (index1 == -1)
            {
                return;
            }
            NewWallMng pre_wall = walls1[(index1 - 1 + walls1.Count) % walls1.Count];
            if (pre_wall == null || pre_wall == belong)
            {
                return;
            }

            LineOpen center_line3 = pre_wall.GetCenterLine();
            if (center_line3 == null)
            {
                return;
            }

            float ori_len_all3 = GeometryHelper.GetPathLength(center_line3.GetPaths());
            float temp_s_min3 = 0f;
            float temp_e_min3 = 0f;

            CheckDWAtWallLength(pre_wall, ref temp_s_min3, ref temp_e_min3);

            if (GeometryHelper.CheckEqual(pre_wall.GetWallLineStart(), belong.GetWallLineStart(), 1f))
            {
                start_min_len = Mathf.RoundToInt(temp_s_min3);
                start_max_len = Mathf.RoundToInt(ori_len_all3 - temp_e_min3);
            }
            else if (GeometryHelper.CheckEqual(pre_wall.GetWallLineEnd(), belong.GetWallLineStart(), 1f))
            {
                start_min_len = Mathf.RoundToInt(temp_e_min3);
                start_max_len = Mathf.RoundToInt(ori_len_all3 - temp_s_min3);
            }

            List<NewWallMng> walls2 = house.FindWallsByPoint(belong.GetWallLineEnd());// 房间应只有唯一的墙面交汇点
            if (walls2.Count == 0)
            {
                return;
            }
            int index2 = walls2.IndexOf(belong);
            if (index2 == -1)
            {
                return;
            }
            NewWallMng next_wall = walls2[(index2 + 1) % walls2.Count];
            if (next_wall == null || next_wall == belong)
            {
                return;
            }

            LineOpen center_line4 = next_wall.GetCenterLine();
            if (center_line4 == null)
            {
                return;
            }

            float ori_len_all4 = GeometryHelper.GetPathLength(center_line4.GetPaths());
            float temp_s_min4 = 0f;
            float temp_e_min4 = 0f;
            CheckDWAtWallLength(next_wall, ref temp_s_min4, ref temp_e_min4);
            if (GeometryHelper.CheckEqual(next_wall.GetWallLineStart(), belong.GetWallLineEnd(), 1f))
            {
                end_min_len = Mathf.RoundToInt(temp_s_min4);
                end_max_len = Mathf.RoundToInt(ori_len_all4 - temp_e_min4);
            }
            else if (GeometryHelper.CheckEqual(next_wall.GetWallLineEnd(), belong.GetWallLineEnd(), 1f))
            {
                end_min_len = Mathf.RoundToInt(temp_e_min4);
                end_max_len = Mathf.RoundToInt(ori_len_all4 - temp_s_min4);
            }
        }

        /// <summary>
        /// Unpacks a YZ CWindowPC whose lens hold the start distance and the length and whose ws
        /// must hold exactly one value; any other shape returns untouched. After clamping, Check
        /// nudges the cut lengths handed back to the caller.
        /// </summary>
        public static void CheckPCInfoYZ(NewWallMng belong, Data.House.Client.CWindowPC data, ref float cut_len_start, ref float cut_len_end)
        {
            if (data == null)
            {
                return;
            }
            if (data.lens == null || data.lens.Count != 2)
            {
                return;
            }
            if (data.ws == null || data.ws.Count != 1)
            {
                return;
            }
            int dis = data.lens[0];
            int len = data.lens[1];

            CheckPCInfoYZ(belong, data.b_s_to_e, ref dis, ref len, ref cut_len_start, ref cut_len_end);
            Check(ref cut_len_start, ref cut_len_end);
            data.lens[0] = dis;
            data.lens[1] = len;
        }

        /// <summary>
        /// Unpacks an L-shaped CWindowPC (two lens, two ws), gets the ranges, narrows each by 1 at
        /// both ends with Check, then clamps lens[0] into the start range and lens[1] into the end
        /// range before writing all values back; ws go back as they were read.
        /// </summary>
        public static void CheckPCInfoL(NewWallMng belong, Data.House.Client.CWindowPC data,
            ref int start_min_len, ref int start_max_len, ref int end_min_len, ref int end_max_len)
        {
            if (data == null)
            {
                return;
            }
            if (data.lens == null || data.lens.Count != 2)
            {
                return;
            }
            if (data.ws == null || data.ws.Count != 2)
            {
                return;
            }
            int dis = data.lens[0];
            int len = data.lens[1];
            int h1 = data.ws[0];
            int h2 = data.ws[1];
            bool b_s_to_e = data.b_s_to_e;

            CheckPCInfoL(belong, b_s_to_e, dis, len, ref h1, ref h2, ref start_min_len, ref start_max_len, ref end_min_len, ref end_max_len);

            Check(ref start_min_len, ref start_max_len, ref end_min_len, ref end_max_len);

            // Min is checked before max, so a range that Check turned inside out resolves to the
            // max: 500..500 becomes 501..499 and any dis ends at 499.
            if (dis < start_min_len)
            {
                dis = start_min_len;
            }
            if (dis > start_max_len)
            {
                dis = start_max_len;
            }
            if (len < end_min_len)
            {
                len = end_min_len;
            }
            if (len > end_max_len)
            {
                len = end_max_len;
            }

            data.lens[0] = dis;
            data.lens[1] = len;
            data.ws[0] = h1;
            data.ws[1] = h2;
        }

        /// <summary>
        /// Same flow as the L overload, for a U-shaped CWindowPC with two lens and three ws.
        /// </summary>
        public static void CheckPCInfoU(NewWallMng belong, Data.House.Client.CWindowPC data,
            ref int start_min_len, ref int start_max_len, ref int end_min_len, ref int end_max_len)
        {
            if (data == null)
            {
                return;
            }
            if (data.lens == null || data.lens.Count != 2)
            {
                return;
            }
            if (data.ws == null || data.ws.Count != 3)
            {
                return;
            }

            int dis = data.lens[0];
            int len = data.lens[1];
            int h1 = data.ws[0];
            int h2 = data.ws[1];
            int h3 = data.ws[2];
            bool b_s_to_e = data.b_s_to_e;

            CheckPCInfoU(belong, b_s_to_e, dis, len, ref h1, ref h2, ref h3, ref start_min_len, ref start_max_len, ref end_min_len, ref end_max_len);

            Check(ref start_min_len, ref start_max_len, ref end_min_len, ref end_max_len);

            if (dis < start_min_len)
            {
                dis = start_min_len;
            }
            if (dis > start_max_len)
            {
                dis = start_max_len;
            }
            if (len < end_min_len)
            {
                len = end_min_len;
            }
            if (len > end_max_len)
            {
                len = end_max_len;
            }

            data.lens[0] = dis;
            data.lens[1] = len;
            data.ws[0] = h1;
            data.ws[1] = h2;
            data.ws[2] = h3;
        }

        /// <summary>
        /// Moves the start cut up by 1 and the end cut down by 1, then floors both at 0. Example:
        /// start 0 and end 0 become 1 and 0.
        /// </summary>
        private static void Check(ref float cut_len_start, ref float cut_len_end)
        {
            cut_len_start = cut_len_start + 1f;
            cut_len_end = cut_len_end - 1f;
            if (cut_len_start < 0f)
            {
                cut_len_start = 0;
            }
            if (cut_len_end < 0f)
            {
                cut_len_end = 0;
            }
        }
        /// <summary>
        /// Narrows both ranges by 1 on each side and floors all four at 0. Example: 0..2000 becomes
        /// 1..1999, and 0..0 becomes 1..0.
        /// </summary>
        private static void Check(ref int start_min_len, ref int start_max_len, ref int end_min_len, ref int end_max_len)
        {
            start_min_len = start_min_len + 1;
            start_max_len = start_max_len - 1;
            end_min_len = end_min_len + 1;
            end_max_len = end_max_len - 1;

            if (start_min_len < 0)
            {
                start_min_len = 0;
            }
            if (start_max_len < 0)
            {
                start_max_len = 0;
            }
            if (end_min_len < 0)
            {
                end_min_len = 0;
            }
            if (end_max_len < 0)
            {
                end_max_len = 0;
            }
        }
        #endregion YZ和L类门窗的各变量关系限制
    }//end GLDrawObj2DHouseDWPC
}
