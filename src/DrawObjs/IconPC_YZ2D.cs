/*
 * Builds and edits the 2D drawing of a window piece lying on one wall. lens[0] holds the offset
 * from the wall line's start to the piece's start, lens[1] its length, and ws a single thickness.
 * InitInfo gets the geometry from WallDW, wall-based or centred on mouse_wpos, and registers
 * fills, outlines, a ray box and control points. Check obtains cut_len_start and cut_len_end from
 * DWLegal, which trim both wall ends into the segment the piece may occupy. Dragging goes through
 * ChangeStart/ChangeEnd to ChangeStart_/ChangeEnd_, which project the cursor onto that segment.
 * ChangeStartEnd then orders both points, enforces the minimum length p_w, rewrites both lens and
 * redraws.
 */
using System.Collections.Generic;
using UnityEngine;
using Data.House.Client;
using BLL;

// 異形窗 - 不對稱窗 Y Z款
namespace DrawObjs
{
    class IconPC_YZ2D : IconPC2D
    {
        /// <summary>
        /// Default for lens[1]; the default lens[0] is 600.
        /// </summary>
        const int ys_len = 1200;
        /// <summary>
        /// Passed as the last CreateData argument when data is created.
        /// </summary>
        const int ys_dis = 600; // 下窗臺高度

        /// <summary>
        /// Default for ws[0], and also the minimum length that ChangeStartEnd keeps between start
        /// and end.
        /// </summary>
        const int p_w = 500; // 牆厚(處於牆中時)

        // 牆偏移
        protected float cut_len_start;
        /// <summary>
        /// cut_len_start and cut_len_end are filled by Check. They are the distances trimmed from
        /// wall_wp1 and wall_wp2 to give the segment cut_wp1..cut_wp2 that both ends snap into.
        /// </summary>
        protected float cut_len_end;

        /// <summary>
        /// CheckData has to run before Check and InitInfo, which read data.lens, and cur_belong has
        /// to be set before Check trims against that wall.
        /// </summary>
        public IconPC_YZ2D(CWindowPC data, WallInfo belong)
        {
            this.data = data;
            CheckData();

            type = DWGJType.e_win_pc_yz;

            this.old_belong = belong;
            this.cur_belong = belong;
            Check();
            InitInfo();
        }

        public override void InitInfo()
        {
            // The drawing is rebuilt from scratch. ws only has to be non-empty here because only
            // ws[0] is read, while CheckData forces exactly one entry.
            Clear();

            if (data == null)
                return;

            List<int> lens = data.lens;
            List<int> ws = data.ws;

            if (lens == null || lens.Count != 2)
                return;

            if (ws == null || ws.Count == 0)
                return;

            int add_len = 240;
            info = null;
            if (cur_belong != null && cur_belong.data != null && cur_belong.data.line != null)
            {
                info = WallDW.GetPCInfoYZ(data, cur_belong);
            }
            if (info == null)
            {
                // The free layout centres a piece of length lens[1] on the cursor. lens[1] = 1200
                // gives pos1 = mouse - 600 and pos2 = mouse + 600 on x; integer division drops an
                // odd unit, so 1201 also gives ±600.
                int mlen = lens[1];
                Vector2 pos1 = mouse_wpos + new Vector2(-mlen / 2, 0);
                Vector2 pos2 = mouse_wpos + new Vector2(mlen / 2, 0);

                info = WallDW.GetPCInfoYZ(data, (byte)DWGJDir.Y, new List<Vector2>() { pos1, pos2 }, add_len, add_len, 0, mlen, ws[0]);
            }
            if (info == null)
                return;

            // Fills, outlines, ray box and control points are registered as in the other piece
            // types: each fill and the outline set go to both the default and the choose lists,
            // with only the outline colors differing.
            if (info.vs1 != null && info.trs1 != null)
            {
                AddDrawInfoToDefault(DrawColorType.color_icon_back_a, info.vs1, info.trs1, 20000f);
                AddDrawInfoToChoose(DrawColorType.color_icon_back_a, info.vs1, info.trs1, 20000f);
            }
            if (info.vs2 != null && info.trs2 != null)
            {
                AddDrawInfoToDefault(DrawColorType.color_icon_back, info.vs2, info.trs2, 20000f);
                AddDrawInfoToChoose(DrawColorType.color_icon_back, info.vs2, info.trs2, 20000f);
            }

            List<List<Vector2>> lines = new List<List<Vector2>>();
            if (info.cut_start != null)
                lines.Add(info.cut_start);
            if (info.cut_end != null)
                lines.Add(info.cut_end);
            if (info.right != null)
                lines.AddRange(info.right);
            if (info.list1 != null)
                lines.Add(info.list1);
            if (info.list2 != null)
                lines.Add(info.list2);
            if (info.list3 != null)
                lines.Add(info.list3);

            AddDrawInfoToDefault(DrawColorType.color_icon_default, lines, 20000f);
            AddDrawInfoToChoose(DrawColorType.color_icon_choose, lines, 20000f);

            if (info.raybox != null)
            {
                AddRayObj(info.raybox, new List<List<Vector2>>());
            }

            // Control points and their ray controls sit at WallDW's start and end points, sized by
            // the thickness at each end.
            AddDWPoint(info.dw_start_point, info.dw_end_point, info.start_thickness, info.end_thickness);

            AddDWRayControl(info.dw_start_point, info.dw_end_point, info.start_thickness, info.end_thickness);

            // 攏寬控制点
            AddRayControlChangeWidth(add_len);
        }

        public override void SetBelong(WallInfo belong, bool b_initinfo = true)
        {
            CheckData();

            this.cur_belong = belong;
            
            // Y Z款 再转换以后无法知道原来是s2e or e2s 默认
            if (CheckForwardPC())
            {
                data.forward_type = (byte)1;
            }
            else
            {
                data.forward_type = (byte)2;
            }

            Check();

            if (b_initinfo)
            {
                InitInfo();
            }
        }

        /// <summary>
        /// A negative length is stored as 0, and there is no upper bound here; with b_checklegal
        /// false, cut_len_start and cut_len_end keep their last values.
        /// </summary>
        public override void SetLens(int length, int index, bool b_initinfo = true, bool b_checklegal = true)
        {
            if (length < 0)
            {
                length = 0;
            }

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
            {
                Check();
            }

            if (b_initinfo)
            {
                InitInfo();
            }
        }

        /// <summary>
        /// Calls leave data and the drawing unchanged.
        /// </summary>
        public override void SetBoolS2E(bool b, bool b_initinfo = true)
        {
        }

        /// <summary>
        /// Creates default data when none exists, and resets lens to {600, ys_len} and ws to {p_w}
        /// whenever their counts are not 2 and 1.
        /// </summary>
        protected override void CheckData()
        {
            if (data == null)
            {
                CreateData((int)DWGJType.e_win_pc_yz, (byte)DWGJDir.Y, false, new List<int> { 600, ys_len }, new List<int> { p_w }, ys_high, ys_dis);
            }

            if (data.lens == null || data.lens.Count != 2)
            {
                data.lens = new List<int> { 600, ys_len };
            }
            if (data.ws == null || data.ws.Count != 1)
            {
                data.ws = new List<int> { p_w };
            }
        }

        void Check()
        {
            // Both trim lengths come back through ref and overwrite the fields.
            DWLegal.CheckPCInfoYZ(cur_belong, data, ref this.cut_len_start, ref this.cut_len_end);
        }

        public override void ChangeStart(Vector2 cur_wp, ref bool b_change)
        {
            if (data == null)
                return;

            // With forward_type 1 the start handle moves the start; with any other value it moves
            // the end instead.
            if (data.forward_type == 1)
            {
                ChangeStart_(cur_wp, ref b_change);
            }
            else
            {
                ChangeEnd_(cur_wp, ref b_change);
            }
        }

        public override void ChangeEnd(Vector2 cur_wp, ref bool b_change)
        {
            if (data == null)
                return;

            if (data.forward_type == 1)
            {
                ChangeEnd_(cur_wp, ref b_change);
            }
            else
            {
                ChangeStart_(cur_wp, ref b_change);
            }
        }

        /// <summary>
        /// Always measures from the wall line's start point, whatever b_s_to_e is. The current
        /// start is replaced by the cursor's foot on the trimmed segment, and ChangeStartEnd
        /// settles both ends.
        /// </summary>
        void ChangeStart_(Vector2 cur_wp, ref bool b_change)
        {
            if(cur_belong == null || cur_belong.data == null || cur_belong.data.line == null || cur_belong.data.line.start == null || cur_belong.data.line.end == null)
                return;

            if (data == null)
                return;

            if (data.lens == null || data.lens.Count != 2)
                return;

            float len1 = data.lens[0];
            float len2 = data.lens[1];

            Vector2 wall_wp1 = cur_belong.data.line.start.ToVector2();
            Vector2 wall_wp2 = cur_belong.data.line.end.ToVector2();

            int wall_len = Mathf.RoundToInt(Mathf.RoundToInt(Vector2.Distance(wall_wp1, wall_wp2)) - cut_len_start - cut_len_end);

            Vector2 dir_f = wall_wp2 - wall_wp1;
            dir_f.Normalize();
            Vector2 dir_x = GeometryHelper.Rotate(dir_f, 90);
            dir_x.Normalize();

            // These are the current ends. A wall from (0,0) to (4000,0) with lens {600,1200} gives
            // start (600,0) and end (1800,0).
            Vector2 start = wall_wp1 + dir_f * len1;
            Vector2 end = start + dir_f * len2;

            // With cut_len_start 240 and cut_len_end 240 on that wall, the trimmed segment runs
            // from (240,0) to (3760,0).
            Vector2 cut_wp1 = wall_wp1 + dir_f.normalized * cut_len_start;
            Vector2 cut_wp2 = wall_wp2 - dir_f.normalized * cut_len_end;

            // 计算 cur_wp 到 start 线段的距离
            Vector2 cur_p2 = cur_wp + dir_x * 100;
            Vector2 dis_wp = Vector2.zero;
            // The line through cur_wp along dir_x meets the wall line at the cursor's
            // perpendicular foot; if they do not meet, nothing changes.
            if (GeometryHelper.CheckStraightIntersect(cut_wp1, cut_wp2, cur_wp, cur_p2, ref dis_wp))
            {
                start = dis_wp;
            }           
            else
            {
                return;
            }

            // A foot outside the trimmed segment snaps to the nearer trimmed end.
            if (!GeometryHelper.CheckAtSegment(cut_wp1, cut_wp2, start))
            {
                float dis1 = Vector2.Distance(start, cut_wp1);
                float dis2 = Vector2.Distance(start, cut_wp2);
                if (dis1 < dis2)
                {
                    start = cut_wp1;
                }
                else
                {
                    start = cut_wp2;
                }
            }

            // b_start true makes the start the anchor side when ChangeStartEnd has to fall back to
            // a trimmed end.
            ChangeStartEnd(wall_wp1, wall_wp2,
                cut_wp1, cut_wp2,
                start, end, true);
        }

        /// <summary>
        /// Same steps as ChangeStart_, but the cursor's foot replaces the end point, and b_start
        /// false anchors any fallback at cut_wp2.
        /// </summary>
        void ChangeEnd_(Vector2 cur_wp, ref bool b_change)
        {
            if (cur_belong == null || cur_belong.data == null || cur_belong.data.line == null || cur_belong.data.line.start == null || cur_belong.data.line.end == null)
                return;

            if (data == null)
                return;

            if (data.lens == null || data.lens.Count != 2)
                return;

            float len1 = data.lens[0];
            float len2 = data.lens[1];

            Vector2 wall_wp1 = cur_belong.data.line.start.ToVector2();
            Vector2 wall_wp2 = cur_belong.data.line.end.ToVector2();

            int wall_len = Mathf.RoundToInt(Mathf.RoundToInt(Vector2.Distance(wall_wp1, wall_wp2)) - cut_len_start - cut_len_end);

            Vector2 dir_f = wall_wp2 - wall_wp1;

            dir_f.Normalize();
            Vector2 dir_x = GeometryHelper.Rotate(dir_f, 90);
            dir_x.Normalize();

            Vector2 start = wall_wp1 + dir_f * len1;
            Vector2 end = start + dir_f * len2;

            Vector2 cut_wp1 = wall_wp1 + dir_f.normalized * cut_len_start;
            Vector2 cut_wp2 = wall_wp2 - dir_f.normalized * cut_len_end;

            // 计算 cur_wp 到 start 线段的距离
            Vector2 cur_p2 = cur_wp + dir_x * 100;
            Vector2 dis_wp = Vector2.zero;
            if (GeometryHelper.CheckStraightIntersect(cut_wp1, cut_wp2, cur_wp, cur_p2, ref dis_wp))
            {
                end = dis_wp;
            }
            else
            {
                return;
            }

            if (!GeometryHelper.CheckAtSegment(cut_wp1, cut_wp2, end))
            {
                float dis1 = Vector2.Distance(end, cut_wp1);
                float dis2 = Vector2.Distance(end, cut_wp2);
                if (dis1 < dis2)
                {
                    end = cut_wp1;
                }
                else
                {
                    end = cut_wp2;
                }
            }

            ChangeStartEnd(wall_wp1, wall_wp2,
                cut_wp1, cut_wp2,
                start, end, false);
        }

        // start2为left end2为right
        void ChangeStartEnd(Vector2 wp1, Vector2 wp2, Vector2 cut_wp1, Vector2 cut_wp2, Vector2 start2, Vector2 end2, bool b_start)
        {
            // 保证start到cut_wp1更近
            float dis_cut1 = Vector2.Distance(start2, cut_wp1);
            // Swapping keeps start2 nearer cut_wp1, so dragging one end past the other swaps roles
            // instead of giving a reversed piece. On the example wall, dragging the end to (300,0)
            // while the start is at (600,0) swaps them: start2 (300,0), end2 (600,0).
            float dis_cut2 = Vector2.Distance(end2, cut_wp1);
            if (dis_cut1 > dis_cut2)
            {
                Vector2 tmp = start2;
                start2 = end2;
                end2 = tmp;
            }

            // p_w is the minimum length between start2 and end2.
            int lens2 = p_w; // 小洞口长度 = 牆厚
            int wall_len = Mathf.RoundToInt(Vector2.Distance(cut_wp1, cut_wp2));
            int lens_all = Mathf.RoundToInt(Vector2.Distance(start2, end2));

            // A trimmed segment shorter than p_w is filled completely. For example, a 400-long
            // segment gives start2 = cut_wp1, end2 = cut_wp2 and lens[1] = 400.
            if (lens2 > wall_len) // 超过牆厚
            {
                lens2 = wall_len;
                start2 = cut_wp1;
                end2 = cut_wp2;
            }
            else if (lens_all < lens2)
            {
                // A piece shorter than p_w is first widened forward from start2. If that leaves
                // the trimmed segment, it is widened backward from end2. In the swap example, 300
                // < 500, so end2 becomes (800,0), which is inside (240..3760).
                Vector2 end2_t = start2 + (wp2 - wp1).normalized * lens2;
                if (GeometryHelper.CheckAtSegment(cut_wp1, cut_wp2, end2_t))
                {
                    end2 = end2_t;
                }
                else
                {
                    Vector2 start2_t = end2 + (wp1 - wp2).normalized * lens2;
                    if (GeometryHelper.CheckAtSegment(cut_wp1, cut_wp2, start2_t))
                    {
                        start2 = start2_t;
                    }
                    else
                    {
                        // When neither widening fits, the piece is pinned at cut_wp1 for a start
                        // drag or at cut_wp2 for an end drag, with length p_w.
                        if (b_start)
                        {
                            start2 = cut_wp1;
                            end2 = start2 + (cut_wp2 - cut_wp1).normalized * lens2;
                        }
                        else
                        {
                            end2 = cut_wp2;
                            start2 = end2 - (cut_wp2 - cut_wp1).normalized * lens2;
                        }
                    }
                }
            }

            // 计算
            data.lens[0] = Mathf.RoundToInt(Vector2.Distance(wp1, start2));
            // lens[0] is measured from the wall line's start wp1, not from cut_wp1, so the swap
            // example stores lens {300,500}. The values are written without Check, and InitInfo
            // redraws from them.
            data.lens[1] = Mathf.RoundToInt(Vector2.Distance(start2, end2));

            InitInfo();
        }
    }
}
