/*
 * Builds the 2D drawable for a U-shaped window icon on a wall, keeping two side lengths in
 * data.lens and three widths in data.ws. The constructor and setters first repair the data with
 * CheckData, then refresh the allowed side-length ranges with Check, then rebuild all geometry
 * with InitInfo. InitInfo gets its outlines from BLL.WallDW.GetPCInfoU, using the owning wall if
 * there is one and otherwise a shape laid around mouse_wpos. Dragging a handle goes through
 * ChangeStart or ChangeEnd, which project the pointer onto the neighbouring wall and store the
 * clamped distance back into lens before redrawing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



namespace DrawObjs
{
    /// <summary>
    /// u 型图标
    /// </summary>
    class IconPC_U2D : IconPC2D
    {
        //固定宽度
        const int ys_len1 = 600;
        const int ys_len2 = 600;
        const int p_w = 500;

        /// <summary>
        /// Allowed ranges for the two side lengths, filled by reference in Check and used by
        /// ChangeStart_ and ChangeEnd_ to clamp drags; they stay 0 until Check has run.
        /// </summary>
        int start_min_len = 0;
        int start_max_len = 0;
        int end_min_len = 0;
        int end_max_len = 0;

        public IconPC_U2D(Data.House.Client.CWindowPC data, WallInfo belong)
        {
            this.data = data;
            // CheckData must come first so a null data gets defaults; Check and InitInfo read
            // cur_belong, so they run only after it is set.
            this.CheckData();
            this.type = Data.House.Client.DWGJType.e_win_pc_U;
            this.old_belong = belong;
            this.cur_belong = belong;
            this.Check();
            this.InitInfo();
        }

        public override void InitInfo()
        {
            Clear();

            if (data == null) { return; }
            List<int> lens = data.lens;
            List<int> ws = data.ws;
            // Clear has already run, so wrong counts leave the icon with no geometry at all.
            if (lens == null || lens.Count != 2) { return; }
            if (ws == null || ws.Count != 3) { return; }
            // The same t is passed for all six thickness arguments of the fallback shape and to
            // AddRayControlChangeWidth.
            int t = 240;
            

            info = null;
            if(cur_belong != null && cur_belong.data != null && cur_belong.data.line != null)
            {
                info = BLL.WallDW.GetPCInfoU(data, cur_belong);
            }
            // Without a wall, or when the wall-based call returns null, a free-standing U is built
            // around mouse_wpos: legs at ±max_width on x, the left one lens[0] long and the right
            // one lens[1] long. With max_width 100 and lens {600, 600}, the points are start1 =
            // (-100, 600), start2 = (-100, 0), end1 = (100, 0) and end2 = (100, 600), all offset
            // by mouse_wpos.
            if (info == null)
            {
                int xlen = lens[0];
                int ylen = lens[1];
                int h = max_width;
                Vector2 start1 = mouse_wpos + new Vector2(-h, xlen);
                Vector2 start2 = mouse_wpos + new Vector2(-h, 0);
                Vector2 end1 = mouse_wpos + new Vector2(h, 0);
                Vector2 end2 = mouse_wpos + new Vector2(h, ylen);
                info = BLL.WallDW.GetPCInfoU(data, 1, new List<Vector2>() { end2, end1 }, new List<Vector2>() { end1, start2 },
                    new List<Vector2>() { start2, start1 }, t, t, t, t, t, t, xlen, ylen,
                    ws[0], ws[1], ws[2]);
            }
            

            // Both attempts can return null; the icon then stays empty.
            if (info == null) { return; }
                        
            // Each fill is added to both the default and chosen states in the same colour, so the
            // fills look the same when selected.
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


            // Outline parts that are null are skipped; the rest are drawn together, with only the
            // colour differing between default and chosen.
            List<List<Vector2>> vs = new List<List<Vector2>>() ;
            if (info.cut_start != null) { vs.Add(info.cut_start); }
            if (info.cut_end != null) { vs.Add(info.cut_end); }
            if (info.right != null) { vs.AddRange(info.right); }
            if (info.list1 != null) { vs.Add(info.list1); }
            if (info.list2 != null) { vs.Add(info.list2); }
            if (info.list3 != null) { vs.Add(info.list3); }
            AddDrawInfoToDefault(DrawColorType.color_icon_default, vs, 20000f);
            AddDrawInfoToChoose(DrawColorType.color_icon_choose, vs, 20000f);


            if (info.raybox != null)
            {
                AddRayObj(info.raybox, new List<List<Vector2>>() { });
            }

            // End points and drag controls are placed from the computed end points and
            // thicknesses.
            AddDWPoint(info.dw_start_point, info.dw_end_point, info.start_thickness, info.end_thickness);
            AddDWRayControl(info.dw_start_point, info.dw_end_point, info.start_thickness, info.end_thickness);
            AddRayControlChangeWidth(t);
        }

        public override void SetBelong(WallInfo belong, bool b_initinfo = true)
        {
            this.CheckData();
            this.cur_belong = belong;
            // forward_type decides which side ChangeStart and ChangeEnd edit, so it is recomputed
            // whenever the owning wall changes, before Check recomputes the ranges for that wall.
            if (this.CheckForwardPC()) { data.forward_type = 1; }
            else { data.forward_type = 2; }
            this.Check();
            if (b_initinfo) { this.InitInfo(); }
        }

        public override void SetLens(int length, int index, bool b_initinfo = true, bool b_checklegal = true)
        {
            
            CheckData();
            // An index other than 0 or 1 changes no length but still checks and redraws.
            if (index == 0) { data.lens[0] = length; }
            else if (index == 1) { data.lens[1] = length; }
            // With b_checklegal false the ranges from the last Check are kept.
            if (b_checklegal) { Check(); }
            
            if (b_initinfo) { InitInfo(); }
        }

        public override void SetBoolS2E(bool b, bool b_initinfo = true)
        {
            CheckData();
            data.b_s_to_e = b;
            if (b_initinfo) { InitInfo(); }
        }

        protected override void CheckData()
        {
            // After this, lens always holds two entries and ws three, so the count checks in
            // InitInfo pass.
            if (this.data == null)
            {
                this.CreateData(104, 1, false, new List<int>() { ys_len1, ys_len2 }, new List<int>() { p_w, p_w, p_w }, ys_high, 600);
            }
            if (this.data.lens == null || this.data.lens.Count != 2) { data.lens = new List<int>() { ys_len1, ys_len2 }; }
            if (this.data.ws == null || this.data.ws.Count != 3) { data.ws = new List<int>() { p_w, p_w, p_w }; }
        }

        private void Check()
        {
            BLL.DWLegal.CheckPCInfoU(cur_belong, this.data, 
                ref start_min_len, ref start_max_len, 
                ref end_min_len, ref end_max_len);
            
        }

        

        public override void ChangeStart(Vector2 cur_wp, ref bool b_change)
        {
            if (data == null) { return; }
            // When forward_type is not 1 the start handle edits lens[1] through ChangeEnd_, and
            // ChangeEnd does the reverse.
            if (data.forward_type == 1)
            {
                this.ChangeStart_(cur_wp, ref b_change);
            }
            else
            {
                this.ChangeEnd_(cur_wp, ref b_change);
            }
        }

        public override void ChangeEnd(Vector2 cur_wp, ref bool b_change)
        {
            if (data == null) { return; }
            if (data.forward_type == 1)
            {
                this.ChangeEnd_(cur_wp, ref b_change);
            }
            else
            {
                this.ChangeStart_(cur_wp, ref b_change);
            }
        }

        /// <summary>
        /// Uses the first wall connected at the owning wall's start; v1 points along it from the
        /// shared corner wa. The allowed range becomes segment sa–sb on that wall, and the pointer
        /// is projected onto it along v2, which is perpendicular. A hit outside the segment snaps
        /// to the nearer end, and the distance from wa becomes lens[0]. With wa = (0,0), the
        /// neighbour along +y, range 200..1000 and the pointer at (300, 1500), the hit is (0,
        /// 1500), snaps to (0, 1000), and lens[0] = 1000.
        /// </summary>
        private void ChangeStart_(Vector2 cur_wp, ref bool b_change)
        {
            if (cur_belong == null || cur_belong.data == null || cur_belong.data.line == null
                    || cur_belong.data.line.start == null || cur_belong.data.line.end == null)
            {
                return;
            }
            if (data == null) { return; }
            if (data.lens == null || data.lens.Count != 2) { return; }

            Vector2 ws = cur_belong.data.line.start.ToVector2();
            Vector2 we = Vector2.zero;
            Vector2 wa = ws;
            List<WallInfo> start_ws = cur_belong.GetWallsConnectionStart();
            if(start_ws.Count == 0){ return; }

            WallInfo wall = start_ws[0];
            Vector2 sp = wall.data.line.start.ToVector2();
            Vector2 ep = wall.data.line.end.ToVector2();
            if (GeometryHelper.CheckEqual(sp, wa, 1f)) { we = ep; }
            else if (GeometryHelper.CheckEqual(ep, wa, 1f)) { we = sp; }
            Vector2 v1 = we - wa;
            v1.Normalize();
            Vector2 v2 = GeometryHelper.Rotate(v1, 90);
            v2.Normalize();

            Vector2 sa = wa + v1.normalized * (float)start_min_len;
            Vector2 sb = wa + v1.normalized * (float)start_max_len;
            Vector2 sc = cur_wp + v2 * 100;
            Vector2 inter = Vector2.zero;
            bool b_intersect = GeometryHelper.CheckStraightIntersect(sa, sb, cur_wp, sc, 
                ref inter, 0.01f);
            // If the two lines do not meet within tolerance, the length is left unchanged.
            if (!b_intersect) { return; }
            if (!GeometryHelper.CheckAtSegment(sa, sb, inter, 1f))
            {
                float sbl = Vector2.Distance(inter, sa);
                float sel = Vector2.Distance(inter, sb);
                if (sbl < sel)
                {
                    inter = sa;
                }
                else
                {
                    inter = sb;
                }
            }

            int start_left = Mathf.RoundToInt(Vector2.Distance(inter, wa));
            data.lens[0] = start_left;
            this.InitInfo();
        }

        /// <summary>
        /// Same projection as ChangeStart_, but it uses the first wall connected at the owning
        /// wall's end and the end ranges, and writes lens[1].
        /// </summary>
        private void ChangeEnd_(Vector2 cur_wp, ref bool b_change)
        {
            if (cur_belong == null || cur_belong.data == null || cur_belong.data.line == null
                    || cur_belong.data.line.start == null || cur_belong.data.line.end == null)
            {
                return;
            }
            if (data == null) { return; }
            if (data.lens == null || data.lens.Count != 2) { return; }

            Vector2 ws = cur_belong.data.line.start.ToVector2();
            Vector2 we = cur_belong.data.line.end.ToVector2();
            Vector2 ws1 = Vector2.zero;
            Vector2 we1 = we;
            List<WallInfo> end_ws = cur_belong.GetWallsConnectionEnd();
            if (end_ws.Count == 0) { return; }

            WallInfo wall = end_ws[0];
            Vector2 sp = wall.data.line.start.ToVector2();
            Vector2 ep = wall.data.line.end.ToVector2();
            if (GeometryHelper.CheckEqual(sp, we1, 1f)) { ws1 = ep; }
            else if (GeometryHelper.CheckEqual(ep, we1, 1f)) { ws1 = sp; }
            Vector2 v1 = ws1 - we1;
            v1.Normalize();
            Vector2 v2 = GeometryHelper.Rotate(v1, 90);
            v2.Normalize();

            Vector2 sa = we1 + v1.normalized * (float)end_min_len;
            Vector2 sb = we1 + v1.normalized * (float)end_max_len;
            Vector2 sc = cur_wp + v2 * 100;
            Vector2 inter = Vector2.zero;
            bool b_intersect = GeometryHelper.CheckStraightIntersect(sa, sb, cur_wp, sc,
                ref inter, 0.01f);
            if (!b_intersect) { return; }
            if (!GeometryHelper.CheckAtSegment(sa, sb, inter, 1f))
            {
                float sbl = Vector2.Distance(inter, sa);
                float sel = Vector2.Distance(inter, sb);
                if (sbl < sel)
                {
                    inter = sa;
                }
                else
                {
                    inter = sb;
                }
            }

            int end_right = Mathf.RoundToInt(Vector2.Distance(inter, we1));
            data.lens[1] = end_right;
            this.InitInfo();
        }
    }
}
