/*
 * Draws and edits the e_win_pc_L window, whose data holds exactly two lens and two ws entries.
 * Construction and every setter follow one sequence. CheckData repairs or creates data, Check
 * refreshes the allowed start and end length ranges through CheckPCInfoL, and InitInfo rebuilds
 * info and the drawn shapes. InitInfo uses PCPolygon when the window sits on a wall, and otherwise
 * uses PCPolygonNotBelong at mouse_wpos. Start and end drags go, according to forward_type and
 * b_s_to_e, to the base helpers on the manager polygon's down or up wall group, with start and end
 * swapped when forward_type is not 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using TMPro;
using Data.House;
using Data.House.Client;
using UnityEngine.UI;
using GLDraw;
using UnityEngine.Events;
using static EditorControl3D;

namespace GLDraw
{
    /// <summary>
    /// 飘窗绘制
    /// </summary>
    public class GLDrawObj2DHousePC_L : GLDrawObj2DHousePC
    {
        /// <summary>
        /// 墙方向长度
        /// </summary>
        private const int ys_len1 = 600;
        /// <summary>
        /// Default second length; CheckData resets lens to {600, 600} whenever the list is missing
        /// or does not have two entries.
        /// </summary>
        private const int ys_len2 = 600;
        private const int p_w = 500;//定值

        //起点线宽
        private int start_min_len;
        /// <summary>
        /// Range filled by Check; ChangeStart_ snaps the start length into [start_min_len,
        /// start_max_len].
        /// </summary>
        private int start_max_len;
        //终点线宽
        private int end_min_len;
        /// <summary>
        /// Range filled by Check for the end length, which ChangeEnd_ snaps into [end_min_len,
        /// end_max_len].
        /// </summary>
        private int end_max_len;

        /// <summary>
        /// Accepts null data, in which case CheckData builds defaults. belong is stored before
        /// Check because CheckPCInfoL reads cur_belong, and InitInfo runs last so that it sees the
        /// repaired data and fresh ranges.
        /// </summary>
        public GLDrawObj2DHousePC_L(CWindowPC data, NewWallMng belong)
        {
            this.data = data;
            CheckData();

            type = DWGJType.e_win_pc_L;
            old_belong = belong;
            cur_belong = belong;

            Check();

            InitInfo();
        }

        public override void InitInfo()
        {
            // Clear comes first so that a redraw replaces the previous shapes; when data has the
            // wrong shape, the object stays empty.
            Clear();

            if (data == null)
            {
                return;
            }

            List<int> lens = data.lens;
            List<int> ws = data.ws;
            if (lens == null || lens.Count != 2)
            {
                return;
            }
            if (ws == null || ws.Count != 2)
            {
                return;
            }

            int ray_width = 240;

            info = null;
            // On a wall, the polygon is derived from the floor and wall managers; otherwise it is
            // placed at the cursor with the stored coat, lens and ws.
            if (cur_belong != null)
            {
                info = new HelperClass.PCPolygon(cur_belong.FindMngByParents<NewHouseOneLayerMng>(), cur_belong.FindMngByParents<NewWallMng>(), data);
            }
            else
            {
                info = new HelperClass.PCPolygonNotBelong(DWGJType.e_win_pc_L, data.coat, mouse_wpos, lens, ws);
            }

            AddPCBaseDraw();
            AddPCPoint();
            AddRayControlChangeWidth(ray_width);
        }
        /// <summary>
        /// When b_auto_change_forward is set, a new wall gets forward_type from CheckForwardPC: 1
        /// when the wall's down plane belongs to a room, 2 otherwise. Detaching (belong null) keeps
        /// forward_type. Check then recomputes the length ranges for the new wall.
        /// </summary>
        public override void SetBelong(NewWallMng belong, bool b_initinfo = true, bool b_auto_change_forward = true)
        {
            CheckData();

            cur_belong = belong;
            bool b_s_to_e = data.b_s_to_e;
            bool check_forward_pc = CheckForwardPC();
            if (cur_belong != null && b_auto_change_forward)
            {
                if (check_forward_pc)
                {
                    data.forward_type = 1;
                }
                else
                {
                    data.forward_type = 2;
                }
            }
            Check();
            if (b_initinfo)
                InitInfo();
        }
        /// <summary>
        /// Index 0 or 1 overwrites that length as given. Any other index changes nothing, but Check
        /// and InitInfo still run when their flags are set.
        /// </summary>
        public override void SetLens(int length, int index, bool b_initinfo = true, bool b_checklegal = true)
        {
            CheckData();
            if (index == 0)
            {
                data.lens[0] = length;
            }
            else if (index == 1)
            {
                data.lens[1] = length;
            }

            if (b_checklegal)
                Check();
            if (b_initinfo)
                InitInfo();
        }
        /// <summary>
        /// Only flips the direction flag and redraws; Check is not rerun, so the ranges from the
        /// last Check stay in effect.
        /// </summary>
        public override void SetBoolS2E(bool b, bool b_initinfo = true)
        {
            CheckData();
            data.b_s_to_e = b;
            if (b_initinfo)
                InitInfo();
        }

        /// <summary>
        /// New data defaults to forward_type 1, b_s_to_e false, lens {600, 600}, ws {500, 500},
        /// height 1800 and start height 600. Each list is repaired on its own, so a valid ws
        /// survives a broken lens.
        /// </summary>
        protected override void CheckData()
        {
            if (data == null)
            {
                CreateData((int)DWGJType.e_win_pc_L, 1, false, new List<int>() { ys_len1, ys_len2 }, new List<int>() { p_w, p_w }, ys_high, ys_start_high);
            }

            if (data.lens == null || data.lens.Count != 2)
            {
                data.lens = new List<int>() { ys_len1, ys_len2 };
            }
            if (data.ws == null || data.ws.Count != 2)
            {
                data.ws = new List<int>() { p_w, p_w };
            }
        }

        private void Check()
        {
            CheckPCInfoL(cur_belong, data,
                ref start_min_len, ref start_max_len,
                ref end_min_len, ref end_max_len);
        }

        /// <summary>
        /// With forward_type 1, the start handle edits lens[0], on the down group when b_s_to_e is
        /// set and on the up group otherwise. With any other forward_type, it edits lens[1] through
        /// the base ChangeEnd, on the up group when b_s_to_e is set and on the down group
        /// otherwise. Nothing happens without data or a manager.
        /// </summary>
        public override void ChangeStart(Vector2 cur_wp, ref bool b_change)
        {
            if (data == null)
            {
                return;
            }

            if (mng == null)
            {
                return;
            }

            HelperClass.PCPolygon polygon = mng.GetPCPolygon();
            if (polygon == null)
            {
                return;
            }

            if (data.forward_type == 1)
            {
                if (data.b_s_to_e)
                {
                    ChangeStart(cur_wp, ref b_change, polygon.FindDownLineGroup());
                }
                else
                {
                    ChangeStart(cur_wp, ref b_change, polygon.FindUpLineGroup());
                }
            }
            else
            {
                if (data.b_s_to_e)
                {
                    ChangeEnd(cur_wp, ref b_change, polygon.FindUpLineGroup());
                }
                else
                {
                    ChangeEnd(cur_wp, ref b_change, polygon.FindDownLineGroup());
                }
            }
        }
        /// <summary>
        /// Mirror of ChangeStart: forward_type 1 writes lens[1], and any other value writes lens[0]
        /// through the base ChangeStart.
        /// </summary>
        public override void ChangeEnd(Vector2 cur_wp, ref bool b_change)
        {
            if (data == null)
            {
                return;
            }

            if (mng == null)
            {
                return;
            }

            HelperClass.PCPolygon polygon = mng.GetPCPolygon();
            if (polygon == null)
            {
                return;
            }

            if (data.forward_type == 1)
            {
                if (data.b_s_to_e)
                {
                    ChangeEnd(cur_wp, ref b_change, polygon.FindDownLineGroup());
                }
                else
                {
                    ChangeEnd(cur_wp, ref b_change, polygon.FindUpLineGroup());
                }
            }
            else
            {
                if (data.b_s_to_e)
                {
                    ChangeStart(cur_wp, ref b_change, polygon.FindUpLineGroup());
                }
                else
                {
                    ChangeStart(cur_wp, ref b_change, polygon.FindDownLineGroup());
                }
            }
        }

        /// <summary>
        /// Sets lens[0] from the cursor. p1_2 is the wall end when b_s_to_e and the wall start
        /// otherwise, and nn points along the wall away from it. The line through cur_wp along the
        /// perpendicular dd is intersected with the segment from start_min_len to start_max_len
        /// along nn, and a hit outside is snapped to the nearer end. For example, a range of 100 to
        /// 2000 and a cursor that projects to 2500 give lens[0] = 2000.
        /// </summary>
        private void ChangeStart_(Vector2 cur_wp, ref bool b_change)
        {
            if (cur_belong == null)
            {
                return;
            }
            if (data == null)
            {
                return;
            }
            if (data.lens == null || data.lens.Count != 2)
            {
                return;
            }

            //求出最重要的两个点(基准点)，开口处为第一个注意的点，垂直处为第二个注意的点
            Vector2 s_16 = cur_belong.GetWallLineStart();
            Vector2 e_16 = cur_belong.GetWallLineEnd();

            Vector2 p1_1 = Vector2.zero;
            Vector2 p1_2 = Vector2.zero;
            if (data.b_s_to_e)
            {
                p1_1 = s_16;
                p1_2 = e_16;
            }
            else
            {
                p1_1 = e_16;
                p1_2 = s_16;
            }

            Vector2 nn = (p1_1 - p1_2);
            nn.Normalize();
            Vector2 dd = GeometryHelper.Rotate(nn, 90.0f);
            dd.Normalize();



            Vector2 new_p1_1 = p1_2 + nn.normalized * start_min_len;
            Vector2 new_p1_2 = p1_2 + nn.normalized * start_max_len;

            Vector2 new_p2_1 = cur_wp + dd * 100.0f;
            Vector2 new_p2_2 = cur_wp;

            Vector2 result = Vector2.zero;
            // When no intersection is found, data stays untouched and nothing is redrawn.
            if (!GeometryHelper.CheckStraightIntersect(new_p1_1, new_p1_2, new_p2_2, new_p2_1, ref result, 0.01f))
            {
                return;
            }
            if (!GeometryHelper.CheckAtSegment(new_p1_1, new_p1_2, result, 1.0f))
            {//分配处理。不给出null
                float l1 = Vector2.Distance(result, new_p1_1);
                float l2 = Vector2.Distance(result, new_p1_2);
                if (l1 < l2)
                {
                    result = new_p1_1;
                }
                else
                {
                    result = new_p1_2;
                }
            }

            // The length is the distance from p1_2, rounded to an int.
            int length = Mathf.RoundToInt(Vector2.Distance(result, p1_2));
            data.lens[0] = length;

            InitInfo();
        }
        /// <summary>
        /// Sets lens[1] in the same way, but along the neighbouring wall at the shared point p2_2.
        /// The walls meeting at that point are looked up, and the one after cur_belong (when
        /// b_s_to_e) or before it (otherwise) in that list is used, wrapping around.
        /// </summary>
        private void ChangeEnd_(Vector2 cur_wp, ref bool b_change)
        {
            if (cur_belong == null)
            {
                return;
            }
            NewHouseOneLayerMng oneLayerMng = cur_belong.FindMngByParents<NewHouseOneLayerMng>();
            if (oneLayerMng == null)
            {
                return;
            }
            if (data == null)
            {
                return;
            }
            if (data.lens == null || data.lens.Count != 2)
            {
                return;
            }

            //求出最重要的两个点(基准点)，开口处为第一个注意的点，垂直处为第二个注意的点
            Vector2 s_16 = cur_belong.GetWallLineStart();
            Vector2 e_16 = cur_belong.GetWallLineEnd();

            Vector2 p2_1 = Vector2.zero;
            Vector2 p2_2 = Vector2.zero;
            if (data.b_s_to_e)
            {
                p2_2 = e_16;
                //找到p1_2后面的排在后的墙的线（因此数据中不能有穿插，例如1和3连成的线不能和2和4连城的线相交）
                List<NewWallMng> ws16 = oneLayerMng.FindWallsByPoint(cur_belong.GetWallLineEnd());
                if (ws16.Count == 0)
                {
                    return;
                }

                int first_index = ws16.IndexOf(cur_belong);
                if (first_index == -1)
                {
                    return;
                }

                NewWallMng forward_16 = ws16[(first_index + 1) % ws16.Count];//顺时针后面的墙
                Vector2 wp_start = forward_16.GetWallLineStart();
                Vector2 wp_end = forward_16.GetWallLineEnd();
                // The neighbour's far end p2_1 is whichever of its ends does not match p2_2 within
                // 1.0.
                if (GeometryHelper.CheckEqual(wp_start, p2_2, 1.0f))
                {
                    p2_1 = wp_end;
                }
                else if (GeometryHelper.CheckEqual(wp_end, p2_2, 1.0f))
                {
                    p2_1 = wp_start;
                }
            }
            else
            {
                p2_2 = s_16;

                List<NewWallMng> ws16 = oneLayerMng.FindWallsByPoint(cur_belong.GetWallLineStart());
                if (ws16.Count == 0)
                {
                    return;
                }

                int first_index = ws16.IndexOf(cur_belong);
                if (first_index == -1)
                {
                    return;
                }
                // Wraps backwards: with three walls and cur_belong at index 0, the neighbour is
                // index 2.
                NewWallMng forward_16 = ws16[(first_index - 1 + ws16.Count) % ws16.Count];//顺时针后面的墙
                Vector2 wp_start = forward_16.GetWallLineStart();
                Vector2 wp_end = forward_16.GetWallLineEnd();
                if (GeometryHelper.CheckEqual(wp_start, p2_2, 1.0f))
                {
                    p2_1 = wp_end;
                }
                else if (GeometryHelper.CheckEqual(wp_end, p2_2, 1.0f))
                {
                    p2_1 = wp_start;
                }
            }

            Vector2 nn = (p2_1 - p2_2);
            nn.Normalize();
            Vector2 dd = GeometryHelper.Rotate(nn, 90.0f);
            dd.Normalize();

            // The allowed range runs from end_min_len to end_max_len along the neighbour wall,
            // measured from p2_2.
            Vector2 new_p1_1 = p2_2 + nn.normalized * end_min_len;
            Vector2 new_p1_2 = p2_2 + nn.normalized * end_max_len;

            Vector2 new_p2_1 = cur_wp + dd * 100.0f;
            Vector2 new_p2_2 = cur_wp;

            Vector2 result = Vector2.zero;
            if (!GeometryHelper.CheckStraightIntersect(new_p1_1, new_p1_2, new_p2_2, new_p2_1, ref result, 0.01f))
            {
                return;
            }
            if (!GeometryHelper.CheckAtSegment(new_p1_1, new_p1_2, result, 1.0f))
            {//分配处理。不给出null
                float l1 = Vector2.Distance(result, new_p1_1);
                float l2 = Vector2.Distance(result, new_p1_2);
                if (l1 < l2)
                {
                    result = new_p1_1;
                }
                else
                {
                    result = new_p1_2;
                }
            }

            int length = Mathf.RoundToInt(Vector2.Distance(result, p2_2));
            data.lens[1] = length;
            InitInfo();
        }
    }
}
