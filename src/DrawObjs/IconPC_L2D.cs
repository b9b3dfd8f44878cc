/*
 * Builds and edits the 2D drawing of a window piece with two legs: one runs along its wall and the
 * other along the wall joined at that wall's end, or at its start when b_s_to_e is false. InitInfo
 * asks WallDW for the geometry, wall-based when a wall line exists and otherwise a free corner at
 * mouse_wpos. It then registers fills, outlines, a ray box and control points in both the default
 * and the choose lists. Check fills the slide bounds from DWLegal. Dragging goes through
 * ChangeStart/ChangeEnd to ChangeStart_/ChangeEnd_, which project the cursor into those bounds,
 * write lens[0] or lens[1] and redraw. Setters call CheckData first, so lens and ws hold two
 * entries before they are indexed.
 */
using System.Collections.Generic;
using UnityEngine;
using Data.House.Client;
using BLL;

namespace DrawObjs
{
    class IconPC_L2D : IconPC2D
    {
        /// <summary>
        /// Default for lens[0] when CheckData has to create data or rebuild a lens list of the
        /// wrong size.
        /// </summary>
        const int ys_len1 = 600; // 窗高度1
        /// <summary>
        /// Default for lens[1] in the same rebuild.
        /// </summary>
        const int ys_len2 = 600; // 窗高度2

        /// <summary>
        /// Default for both ws entries; ws[0] and ws[1] are passed to WallDW in the free layout.
        /// </summary>
        const int p_w = 500; // 牆厚(處於牆中時)

        // 滑动范围
        int start_min_len;
        /// <summary>
        /// start_min_len and start_max_len are written by Check through DWLegal.CheckPCInfoL;
        /// ChangeStart_ keeps lens[0] between them, measured from the far wall point.
        /// </summary>
        int start_max_len;
        /// <summary>
        /// end_min_len and end_max_len are written by the same Check; ChangeEnd_ keeps lens[1]
        /// between them, measured from the shared corner along the adjoining wall.
        /// </summary>
        int end_min_len;
        int end_max_len;

        /// <summary>
        /// The order matters: CheckData must fill data.lens and data.ws before Check and InitInfo
        /// read them, and cur_belong must be set before Check, because DWLegal bounds the legs
        /// against that wall.
        /// </summary>
        public IconPC_L2D(CWindowPC data, WallInfo belong)
        {
            this.data = data;
            CheckData();

            type = DWGJType.e_win_pc_L; // 基础异形窗

            this.old_belong = belong;
            this.cur_belong = belong;
            Check();
            InitInfo();
        }

        public override void InitInfo()
        {
            // Clear drops the previous draw info, so repeated calls rebuild the drawing instead of
            // stacking copies; on any early return below the icon stays empty.
            Clear();

            if (data == null)
                return;

            List<int> lens = data.lens;
            List<int> ws = data.ws;

            if (lens == null || lens.Count != 2)
                return;

            if (ws == null || ws.Count != 2)
                return;

            // The same value goes to the four extension arguments of the free-layout call and to
            // the width control at the end.
            int add_len = 240;
            info = null;
            // Wall-based geometry needs a wall with a line; if WallDW still returns null, the free
            // layout below is used instead.
            if (cur_belong != null && cur_belong.data != null && cur_belong.data.line != null)
            {
                info = WallDW.GetPCInfoL(data, cur_belong);
            }
            if (info == null)
            {
                // The free layout always uses forward_type 1, so ChangeStart edits lens[0] and
                // ChangeEnd edits lens[1].
                data.forward_type = 1;

                int mlen = lens[0];
                int wid = lens[1];
                // The legs meet at the cursor. For example, mouse_wpos (0,0) and lens {600,600}
                // give pos1 (600,0), pos2 (0,0) and pos3 (0,600): lens[0] runs along +x and
                // lens[1] along +y.
                Vector2 pos1 = mouse_wpos + new Vector2(mlen, 0);
                Vector2 pos2 = mouse_wpos;
                Vector2 pos3 = mouse_wpos + new Vector2(0, wid);

                info = WallDW.GetPCInfoL(data, (byte)DWGJDir.Left, new List<Vector2>() { pos1, pos2 }, new List<Vector2>() { pos2, pos3 },
                    add_len, add_len, add_len, add_len, mlen, wid, ws[0], ws[1]);

            }
            if (info == null)
                return;

            // Each fill is added to both lists with the same color; vs1 uses the translucent back
            // color and vs2 the solid one.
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

            // Every outline piece that exists is gathered into one list; info.right can hold
            // several polylines, hence AddRange.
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

            // The same outlines go to both lists and differ only in color.
            AddDrawInfoToDefault(DrawColorType.color_icon_default, lines, 20000f);
            AddDrawInfoToChoose(DrawColorType.color_icon_choose, lines, 20000f);

            if (info.raybox != null)
            {
                AddRayObj(info.raybox, new List<List<Vector2>>());
            }

            // Control points and their ray controls sit at the start and end points that WallDW
            // returned, sized by the thickness at each end.
            AddDWPoint(info.dw_start_point, info.dw_end_point, info.start_thickness, info.end_thickness);

            AddDWRayControl(info.dw_start_point, info.dw_end_point, info.start_thickness, info.end_thickness);

            // 攏寬控制点
            AddRayControlChangeWidth(add_len);
        }

        /// <summary>
        /// forward_type becomes 1 when b_s_to_e and CheckForwardPC() agree (both true or both
        /// false) and 2 when they differ. Check then runs again because the slide bounds depend on
        /// the new wall.
        /// </summary>
        public override void SetBelong(WallInfo belong, bool b_initinfo = true)
        {
            CheckData();

            this.cur_belong = belong;            

            bool cur_b_s_to_e = data.b_s_to_e;
            bool b_forward = CheckForwardPC();

            if (cur_b_s_to_e)
            {
                if (b_forward)
                {
                    data.forward_type = (byte)1;
                }
                else
                {
                    data.forward_type = (byte)2;
                }
            }
            else
            {
                if (b_forward)
                {
                    data.forward_type = (byte)2;
                }
                else
                {
                    data.forward_type = (byte)1;
                }
            }

            Check();

            if (b_initinfo)
            {
                InitInfo();
            }
        }

        /// <summary>
        /// An index other than 0 or 1 changes nothing. The length is stored unclamped; with
        /// b_checklegal false the slide bounds stay those of the last Check.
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
            {
                Check();
            }

            if (b_initinfo)
            {
                InitInfo();
            }
        }

        /// <summary>
        /// Only the orientation flag changes. Check is not run, so the slide bounds stay those
        /// computed for the previous orientation.
        /// </summary>
        public override void SetBoolS2E(bool b, bool b_initinfo = true)
        {
            CheckData();
            data.b_s_to_e = b;
            if (b_initinfo)
            {
                InitInfo();
            }
        }

        /// <summary>
        /// Creates default data when none exists and replaces lens or ws lists whose count is not
        /// exactly two, so code indexing [0] and [1] after this call does not go out of range.
        /// </summary>
        protected override void CheckData()
        {
            if (data == null)
            {
                CreateData((int)DWGJType.e_win_pc_L, (byte)DWGJDir.Left, false, new List<int> { ys_len1, ys_len2 }, new List<int> { p_w, p_w }, ys_high, 600);
            }

            if (data.lens == null || data.lens.Count != 2)
            {
                data.lens = new List<int> { ys_len1, ys_len2 };
            }
            if(data.ws == null || data.ws.Count != 2)
            {
                data.ws = new List<int> { p_w, p_w };
            }
        }

        void Check()
        {
            // The four bounds come back through ref and overwrite the fields.
            DWLegal.CheckPCInfoL(cur_belong, data, ref this.start_min_len, ref this.start_max_len, ref this.end_min_len, ref this.end_max_len);
        }

        /// <summary>
        /// With forward_type 1 the start handle edits lens[0]; with any other value it edits
        /// lens[1] through ChangeEnd_.
        /// </summary>
        public override void ChangeStart(Vector2 cur_wp, ref bool b_change)
        {
            if (data == null)
                return;

            if (data.forward_type == 1)
            {
                ChangeStart_(cur_wp, ref b_change);
            }
            else
            {
                ChangeEnd_(cur_wp, ref b_change);
            }
        }

        /// <summary>
        /// This mirrors ChangeStart, so the two handles swap roles when forward_type is not 1.
        /// </summary>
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
        /// Works only on a wall with both line points. It moves lens[0] to the cursor's foot on the
        /// first leg, clamped to [start_min_len, start_max_len].
        /// </summary>
        void ChangeStart_(Vector2 cur_wp, ref bool b_change)
        {
            if (cur_belong == null || cur_belong.data == null || cur_belong.data.line == null || cur_belong.data.line.start == null || cur_belong.data.line.end == null)
                return;

            if (data == null)
                return;

            if (data.lens == null || data.lens.Count != 2)
                return;

            Vector2 wall_wp1 = cur_belong.data.line.start.ToVector2();
            Vector2 wall_wp2 = cur_belong.data.line.end.ToVector2();

            Vector2 wall_wp_s = Vector2.zero;
            Vector2 wall_wp_e = Vector2.zero;
            // When b_s_to_e is false the wall points are swapped, so wall_wp_e is always the point
            // the leg is measured from.
            if (data.b_s_to_e)
            {
                wall_wp_s = wall_wp1;
                wall_wp_e = wall_wp2;
            }
            else
            {
                wall_wp_s = wall_wp2;
                wall_wp_e = wall_wp1;
            }
            
            // dir_f points from wall_wp_e toward wall_wp_s; dir_x is perpendicular to the wall.
            Vector2 dir_f = wall_wp_s - wall_wp_e;
            dir_f.Normalize();
            Vector2 dir_x = GeometryHelper.Rotate(dir_f, 90);
            dir_x.Normalize();
            
            // start的路径 为 wall_wp_e -> wall_wp_s
            Vector2 path_start1 = wall_wp_e + dir_f.normalized * start_min_len;
            // path_start1 and path_start2 bound the allowed stretch of the leg's far end.
            Vector2 path_start2 = wall_wp_e + dir_f.normalized * start_max_len;

            // 计算 cur_wp 到 start 线段的距离
            Vector2 cur_p2 = cur_wp + dir_x * 100;
            Vector2 dis_wp = Vector2.zero;
            // Intersecting the bound line with a line through cur_wp along dir_x gives the
            // cursor's perpendicular foot on it; if they do not meet, nothing changes.
            if (GeometryHelper.CheckStraightIntersect(path_start1, path_start2, cur_wp, cur_p2, ref dis_wp))
            {
                ;
            }           
            else
            {
                return;
            }

            // A foot outside the bounds snaps to the nearer bound. With bounds 300 and 2000 and a
            // foot 2500 from wall_wp_e, it snaps to path_start2 and lens[0] becomes 2000.
            if(!GeometryHelper.CheckAtSegment(path_start1, path_start2, dis_wp))
            {
                float dis1 = Vector2.Distance(dis_wp, path_start1);
                float dis2 = Vector2.Distance(dis_wp, path_start2);
                if(dis1 < dis2)
                {
                    dis_wp = path_start1;
                }
                else
                {
                    dis_wp = path_start2;
                }
            }

            // 计算dis_wp到wall_wp_e的距离
            int len = Mathf.RoundToInt(Vector2.Distance(dis_wp, wall_wp_e));

            // Written without Check; InitInfo then redraws from the new length.
            data.lens[0] = len;

            InitInfo();
        }

        /// <summary>
        /// Moves lens[1] along the first wall joined at the far corner. It uses the wall at
        /// cur_belong's end when b_s_to_e is true and at its start otherwise; when no wall is
        /// joined, nothing changes.
        /// </summary>
        void ChangeEnd_(Vector2 cur_wp, ref bool b_change)
        {
            if (cur_belong == null || cur_belong.data == null || cur_belong.data.line == null || cur_belong.data.line.start == null || cur_belong.data.line.end == null)
                return;

            if (data == null)
                return;

            if (data.lens == null || data.lens.Count != 2)
                return;

            Vector2 wall_wp1 = cur_belong.data.line.start.ToVector2();
            Vector2 wall_wp2 = cur_belong.data.line.end.ToVector2();


            Vector2 wall_wp_s = Vector2.zero;
            Vector2 wall_wp_e = Vector2.zero;

            Vector2 y_wp_s;
            Vector2 y_wp_e;

            if (data.b_s_to_e)
            {
                wall_wp_s = wall_wp2;
                List<WallInfo> walls = cur_belong.GetWallsConnectionEnd();
                if (walls.Count == 0)
                    return;
                WallInfo wall1 = walls[0];

                Vector2 wall1_wp1 = wall1.data.line.start.ToVector2();
                Vector2 wall1_wp2 = wall1.data.line.end.ToVector2();
                // The joined wall's endpoint that coincides with the corner is the shared point;
                // its other endpoint gives the direction of the second leg.
                if (GeometryHelper.CheckEqual(wall1_wp1, wall_wp_s))
                {
                    wall_wp_e = wall1_wp2;
                }
                else if (GeometryHelper.CheckEqual(wall1_wp2, wall_wp_s))
                {
                    wall_wp_e = wall1_wp1;
                }
                y_wp_s = wall_wp_s;
                y_wp_e = wall_wp_e;
            }
            else
            {
                wall_wp_s = wall_wp1;
                List<WallInfo> walls = cur_belong.GetWallsConnectionStart();
                if (walls.Count == 0)
                    return;
                WallInfo wall1 = walls[0];

                Vector2 wall1_wp1 = wall1.data.line.start.ToVector2();
                Vector2 wall1_wp2 = wall1.data.line.end.ToVector2();
                if (GeometryHelper.CheckEqual(wall1_wp1, wall_wp_s))
                {
                    wall_wp_e = wall1_wp2;
                }
                else if (GeometryHelper.CheckEqual(wall1_wp2, wall_wp_s))
                {
                    wall_wp_e = wall1_wp1;
                }
                y_wp_s = wall_wp_s;
                y_wp_e = wall_wp_e;
            }

            // dir_f runs from the corner along the adjoining wall, and the bounds are measured
            // from the corner y_wp_s.
            Vector2 dir_f = y_wp_e - y_wp_s;
            dir_f.Normalize();
            Vector2 dir_x = GeometryHelper.Rotate(dir_f, 90);
            dir_x.Normalize();

            Vector2 path_start1 = y_wp_s + dir_f.normalized * end_min_len;
            Vector2 path_start2 = y_wp_s + dir_f.normalized * end_max_len;

            // 计算 cur_wp 到 start 线段的距离
            Vector2 cur_p2 = cur_wp + dir_x * 100;
            Vector2 dis_wp = Vector2.zero;
            // This uses the same perpendicular-foot projection as ChangeStart_; if the lines do
            // not meet, nothing changes.
            if (GeometryHelper.CheckStraightIntersect(path_start1, path_start2, cur_wp, cur_p2, ref dis_wp))
            {
                ;
            }
            else
            {
                return;
            }

            // The foot snaps to the nearer of path_start1 or path_start2 when it lies outside
            // [end_min_len, end_max_len].
            if (!GeometryHelper.CheckAtSegment(path_start1, path_start2, dis_wp))
            {
                float dis1 = Vector2.Distance(dis_wp, path_start1);
                float dis2 = Vector2.Distance(dis_wp, path_start2);
                if (dis1 < dis2)
                {
                    dis_wp = path_start1;
                }
                else
                {
                    dis_wp = path_start2;
                }
            }

            // 计算dis_wp到y_wp_s的距离
            int len = Mathf.RoundToInt(Vector2.Distance(dis_wp, y_wp_s));

            // lens[1] is the distance from the corner; it is written without Check, then redrawn.
            data.lens[1] = len;

            InitInfo();
        }
    }
}
