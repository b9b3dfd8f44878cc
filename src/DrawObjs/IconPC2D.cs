/*
 * Holds the shared state and helpers for the 2D icon of a window kept as a CWindowPC record with
 * the int lists lens and ws. The static Create methods pick a subclass by type. For an icon with a
 * record, Create snapshots lens into old_lens so BackOld can restore it, and sets the lock states
 * to 0 and 2. ChangeWidth and SetWidthS clamp a value, write it into ws and rebuild through
 * InitInfo. ChangeForward flips forward_type, which also changes which end of ws an index counts
 * from. The protected helpers add end-point markers, lock glyphs and control objects for drawing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Data.House.Client;
using static BLL.WallDW;
using Newtonsoft.Json;

namespace DrawObjs
{
    public class IconPC2D : DrawObj2D
    {
        // 凹窗
        protected const int ys_high = 1800;
        protected const int ys_start_high = 600;
        /// <summary>
        /// min_width and max_width bound every value SetWidthS writes into ws, so a stored value
        /// always lands in the range 1 to 1000.
        /// </summary>
        protected const int min_width = 1;
        protected const int max_width = 1000;
        public CWindowPC data
        {
            get;
            protected set;
        }
        public WallInfo old_belong
        {
            get;
            protected set;
        }
        public WallInfo cur_belong
        {
            get;
            protected set;
        }
        /// <summary>
        /// Polygon data read by ChangeWidth and AddRayControlChangeWidth; both return early when it
        /// is null.
        /// </summary>
        public PCPolygonData info
        {
            get;
            protected set;

        }
        public DWGJType type
        {
            get;
            protected set;
        }
        /// <summary>
        /// 0 shows no lock markers. 1 draws the lock glyph at the start and the unlock glyph at the
        /// end, and 2 does the reverse; AddDWPoint shows them only for e_win_pc_yz.
        /// </summary>
        public int b_lock_start_end
        {
            get;
            private set;
        }
        /// <summary>
        /// Create sets this to 2, and ChangeLockUpDown overwrites it with any value it is given.
        /// </summary>
        public int b_lock_up_down
        {
            get;
            private set;
        }
        public Vector2 mouse_wpos
        {
            get;
            protected set;
        }
        /// <summary>
        /// Copy of data.lens taken when Create builds the icon; BackOld puts it back into the
        /// record.
        /// </summary>
        public List<int> old_lens
        {
            get;
            protected set;
        }
        /// <summary>
        /// Returns null for a null record or a type other than the three handled kinds. The
        /// snapshot and lock defaults are applied only when the new icon holds a record.
        /// </summary>
        public static IconPC2D Create(CWindowPC data, WallInfo belong)
        {
            if (data == null)
            {
                return null;
            }
            IconPC2D target = null;
            DWGJType t = (DWGJType)data.type;
            switch (t)
            {
                case DWGJType.e_win_pc_yz:
                    target = new IconPC_YZ2D(data, belong);
                    break;
                case DWGJType.e_win_pc_L:
                    target = new IconPC_L2D(data, belong);
                    break;
                case DWGJType.e_win_pc_U:
                    target = new IconPC_U2D(data, belong);
                    break;
            }
            if (target != null && target.data != null)
            {
                target.old_lens = new List<int>();
                // AddRange copies the values, so editing data.lens later leaves old_lens
                // unchanged; a null lens list makes AddRange throw.
                target.old_lens.AddRange(target.data.lens);
                target.b_lock_start_end = 0;
                target.b_lock_up_down = 2;
            }
            return target;
        }
        /// <summary>
        /// Builds an icon with no record and no wall; the setup block below runs only if the
        /// subclass constructor created a record on its own.
        /// </summary>
        public static IconPC2D Create(DWGJType type)
        {
            IconPC2D target = null;
            switch (type)
            {
                case DWGJType.e_win_pc_yz:
                    target = new IconPC_YZ2D(null, null);
                    break;
                case DWGJType.e_win_pc_L:
                    target = new IconPC_L2D(null, null);
                    break;
                case DWGJType.e_win_pc_U:
                    target = new IconPC_U2D(null, null);
                    break;
            }
            if (target != null && target.data != null)
            {
                target.old_lens = new List<int>();
                target.old_lens.AddRange(target.data.lens);
                target.b_lock_start_end = 0;
                target.b_lock_up_down = 2;
            }
            return target;
        }

        public void BackOld()
        {
            if (data == null)
            {
                return;
            }
            // Assigns a copy of the snapshot list, so edits made after this leave old_lens as it
            // is.
            data.lens = this.old_lens == null ? null : new List<int>(this.old_lens);
        }

        public void SetMouseWorldPos(Vector2 mouse_wpos)
        {
            this.mouse_wpos = mouse_wpos;
        }

        public CWindowPC GetApplyData()
        {
            return this.data;
        }
        /// <summary>
        /// Replaces the record without touching old_lens, info or the drawing; nothing is rebuilt
        /// here.
        /// </summary>
        public void SetApplyData(CWindowPC data)
        {
            this.data = data;
        }
        public void ChangeLockStartEnd(int state)
        {
            this.b_lock_start_end = state;
        }

        public void ChangeLockUpDown(int state)
        {
            this.b_lock_up_down = state;
        }

        /// <summary>
        /// Returns a list holding only the record, or an empty list when there is none.
        /// </summary>
        public override List<object> GetPrtObjs()
        {
            List<object> ret = new List<object>();
            if (data == null)
            {
                return ret;
            }
            ret.Add(this.data);
            return ret;
        }
        /// <summary>
        /// Does nothing in this class and leaves b_change as it was.
        /// </summary>
        public virtual void ChangeStart(Vector2 cur_wp, ref bool b_change)
        {
            return;
        }
        public virtual void ChangeEnd(Vector2 cur_wp, ref bool b_change)
        {
            return; ;
        }

        /// <summary>
        /// Sets the value at index from the cursor. The distance that GeometryHelper.GetDistance
        /// gives from cur_wp to the first and last point of info.left[index] becomes that value,
        /// rounded to an int.
        /// </summary>
        public void ChangeWidth(int index, Vector2 cur_wp)
        {
            if (info == null)
            {
                return;
            }
            if (info.left == null)
            {
                return;
            }
            // An out-of-range index skips the change but still rebuilds through InitInfo below; a
            // polyline with fewer than two points returns without rebuilding.
            if (info.left.Count > index)
            {
                List<Vector2> points = info.left[index];
                if (points.Count < 2)
                {
                    return;
                }
                Vector2 start = points[0];
                Vector2 end = points[points.Count - 1];
                Vector2 start_end = end - start;

                float cand = GeometryHelper.GetDistance(start, end, cur_wp);
                // A result above 180 from AngleFromTo puts the cursor on the other side of the
                // line, and the value becomes 0. Example: a distance of 120.4 on the allowed side
                // stores 120; on the other side it stores 0, which SetWidthS raises to 1.
                float angle_st = GeometryHelper.AngleFromTo(start_end, cur_wp - start);
                if (angle_st > 180)
                {
                    cand = 0;
                }
                this.SetWidthS(Mathf.RoundToInt(cand), index, false);//注意这里不需要InitInfo,因为后面会进行一次InitInfo
            }

            this.InitInfo();
        }
        /// <summary>
        /// Flips forward_type between 1 and 2; any other value, including 0, becomes 1. The drawing
        /// is not rebuilt here.
        /// </summary>
        public void ChangeForward()
        {
            if (this.data == null)
            {
                return;
            }
            if (this.data.forward_type == 1)
            {
                this.data.forward_type = 2;
            }
            else if (this.data.forward_type == 2)
            {
                this.data.forward_type = 1;
            }
            else
            {
                this.data.forward_type = 1;
            }
        }
        protected virtual void CheckData()
        {
            return;
        }
        /// <summary>
        /// Does nothing in this class, and so never calls InitInfo, whatever b_initinfo is.
        /// </summary>
        public virtual void SetBelong(WallInfo belong, bool b_initinfo = true)
        {
            return;
        }
        public virtual void SetLens(int length, int index, bool b_initinfo = true, bool b_checklegal = true)
        {
            return;
        }
        /// <summary>
        /// Clamps w to the range 1 to 1000 and stores it in ws; for example, 1500 becomes 1000 and
        /// -5 becomes 1. A null record or a null ws returns before any rebuild. An out-of-range
        /// index writes nothing but still rebuilds when b_initinfo is true.
        /// </summary>
        public void SetWidthS(int w, int index, bool b_initinfo = true)
        {
            if (data == null)
            {
                return;
            }
            if (data.ws == null)
            {
                return;
            }
            if (w < min_width)
            {
                w = min_width;
            }
            if (w > max_width)
            {
                w = max_width;
            }
            // When forward_type is not 1, index counts from the end: for ws [10, 20, 30] and index
            // 0, the list is reversed to [30, 20, 10], becomes [w, 20, 10], and is reversed back
            // to [10, 20, w].
            if (data.ws.Count > index)
            {
                //需要修改前和修改后都反转,这样就可以通过index确定是修改前面的值还是后面的值
                if (data.forward_type != 1)
                {
                    data.ws.Reverse();
                }
                data.ws[index] = Mathf.RoundToInt(w);
                if (data.forward_type != 1)
                {
                    data.ws.Reverse();
                }
            }
            if (b_initinfo)
            {
                this.InitInfo();
            }
        }

        public virtual void SetBoolS2E(bool b, bool b_initinfo = true)
        {
        }

        /// <summary>
        /// True when the line that GetShowLineDown returns for the current wall is found in the
        /// pol_in of any room on the wall's parent. Null rooms are skipped, and a missing wall or
        /// parent gives false.
        /// </summary>
        protected bool CheckForwardPC()
        {
            if (cur_belong == null)
            {
                return false;
            }
            if (cur_belong.parent == null)
            {
                return false;
            }
            for (int room_i = 0; room_i < cur_belong.parent.rooms.Count; room_i++)
            {
                RoomInfo room = cur_belong.parent.rooms[room_i];
                if (room != null)
                {
                    if (room.pol_in.Contains(cur_belong.GetShowLineDown()))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Replaces data with a new record. The lens and ws lists are stored by reference, so the
        /// caller's lists and the record's lists are the same objects afterwards.
        /// </summary>
        protected void CreateData(int t,
            byte forward_type,
            bool b_s_to_e,
            List<int> lens,
            List<int> ws,
            int high,
            int start_high)
        {
            this.data = new CWindowPC();
            this.data.type = t;
            this.data.forward_type = forward_type;
            this.data.b_s_to_e = b_s_to_e;
            this.data.lens = lens;
            this.data.ws = ws;
            this.data.high = high;
            this.data.start_high = start_high;

        }
        /// <summary>
        /// Draws a marker at each end with a radius of half that end's thickness, cast to int, so a
        /// thickness of 50 gives 25. For e_win_pc_yz with a lock state set, a fill-colored marker 4
        /// smaller (21 in that case) goes on each end; states other than 1 or 2 get only this fill.
        /// </summary>
        protected void AddDWPoint(
            Vector2 start2,
            Vector2 end2,
            float start_thickness,
            float end_thickness)
        {
            List<Vector2> start_line_points = new List<Vector2>();
            List<int> start_line_triangles = new List<int>();
            GetPoint2D(start2, (int)(start_thickness / 2), ref start_line_points, ref start_line_triangles);
            AddDrawInfoToChoose(DrawColorType.color_icon_choose, start_line_points, start_line_triangles, 20000.0f);

            List<Vector2> end_line_points = new List<Vector2>();
            List<int> end_line_triangles = new List<int>();

            GetPoint2D(end2, (int)(end_thickness / 2), ref end_line_points, ref end_line_triangles);
            AddDrawInfoToChoose(DrawColorType.color_icon_choose, end_line_points, end_line_triangles, 20000.0f);
            if (this.b_lock_start_end != 0 && type == DWGJType.e_win_pc_yz)
            {
                List<Vector2> start_line_points_fill = new List<Vector2>();
                List<int> start_line_triangles_fill = new List<int>();
                GetPoint2D(start2, (int)(start_thickness / 2) - 4, ref start_line_points_fill, ref start_line_triangles_fill);
                AddDrawInfoToChoose(DrawColorType.color_wall_point_fill_default, start_line_points_fill, start_line_triangles_fill, 20000.0f);

                List<Vector2> end_line_points_fill = new List<Vector2>();
                List<int> end_line_triangles_fill = new List<int>();

                GetPoint2D(end2, (int)(end_thickness / 2) - 4, ref end_line_points_fill, ref end_line_triangles_fill);
                AddDrawInfoToChoose(DrawColorType.color_wall_point_fill_default, end_line_points_fill, end_line_triangles_fill, 20000.0f);


                // State 1 puts the lock glyph, in the choose color, at start2 and the white unlock
                // glyph at end2; state 2 swaps the two ends.
                if (this.b_lock_start_end == 1)
                {
                    List<Vector2> start_line_points_lock = new List<Vector2>();
                    List<int> start_line_triangles_lock = new List<int>();
                    List<List<Vector2>> segments = new List<List<Vector2>>();
                    GetLock2D(start2, (int)(start_thickness / 2), ref start_line_points_lock, ref start_line_triangles_lock, ref segments);
                    AddDrawInfoToChoose(DrawColorType.color_icon_choose, start_line_points_lock, start_line_triangles_lock, 20000.0f);
                    List<Vector2> end_line_points_unlock = new List<Vector2>();
                    List<int> end_line_triangles_unlock = new List<int>();
                    List<List<Vector2>> end_segments = new List<List<Vector2>>();
                    GetUnLock2D(end2, (int)(end_thickness / 2), ref end_line_points_unlock, ref end_line_triangles_unlock, ref end_segments);
                    AddDrawInfoToChoose(DrawColorType.color_white255, end_line_points_unlock, end_line_triangles_unlock, 20000.0f);
                }
                else if (this.b_lock_start_end == 2)
                {
                    List<Vector2> start_line_points_unlock = new List<Vector2>();
                    List<int> start_line_triangles_unlock = new List<int>();
                    List<List<Vector2>> start_segments = new List<List<Vector2>>();
                    GetUnLock2D(start2, (int)(start_thickness / 2), ref start_line_points_unlock, ref start_line_triangles_unlock, ref start_segments);
                    AddDrawInfoToChoose(DrawColorType.color_white255, start_line_points_unlock, start_line_triangles_unlock, 20000.0f);

                    List<Vector2> end_line_points_unlock = new List<Vector2>();
                    List<int> end_line_triangles_unlock = new List<int>();
                    List<List<Vector2>> end_segments = new List<List<Vector2>>();
                    GetLock2D(end2, (int)(end_thickness / 2), ref end_line_points_unlock, ref end_line_triangles_unlock, ref end_segments);
                    AddDrawInfoToChoose(DrawColorType.color_icon_choose, end_line_points_unlock, end_line_triangles_unlock, 20000.0f);

                }
            }
        }
        /// <summary>
        /// Adds the two end-move controls, pc_start_move and pc_end_move, each at its end point
        /// with half that end's thickness and a ray width of 25.
        /// </summary>
        protected void AddDWRayControl(
            Vector2 start2,
            Vector2 end2,
            float start_thickness,
            float end_thickness)
        {
            int ray_width = 25;
            AddCtlObjOrthographic(ControlPointType.pc_start_move, 0).AddRayObj(start2, start_thickness / 2, ray_width);
            AddCtlObjOrthographic(ControlPointType.pc_end_move, 0).AddRayObj(end2, end_thickness / 2, ray_width);
        }

        /// <summary>
        /// Adds one handle at the midpoint between the first and last point of each polyline in
        /// info.main_list_out; lists that are null or shorter than two points are skipped.
        /// </summary>
        protected void AddRayControlChangeWidth(int ray_width)
        {
            if (info == null)
            {
                return;
            }
            if (info.main_list_out == null)
            {
                return;
            }
            int change_point_width = 25;
            for (int sub_i = 0; sub_i < info.main_list_out.Count; sub_i++)
            {
                List<Vector2> list = info.main_list_out[sub_i];
                if (list == null)
                {
                    continue;
                }
                if (list.Count < 2)
                {
                    continue;
                }
                Vector2 start_point = list[0];
                Vector2 end_point = list[list.Count - 1];
                // The polyline's position picks pc_change_width1, 2 or 3; a fourth or later
                // polyline keeps pc_change_width1.
                ControlPointType control_type = ControlPointType.pc_change_width1;
                if (sub_i == 0)
                {
                    control_type = ControlPointType.pc_change_width1;
                }
                else if (sub_i == 1)
                {
                    control_type = ControlPointType.pc_change_width2;
                }
                else if (sub_i == 2)
                {
                    control_type = ControlPointType.pc_change_width3;
                }

                Vector2 mid = (start_point + end_point) / 2;
                List<Vector2> start_line_points = new List<Vector2>();
                List<int> start_line_triangles = new List<int>();
                // Integer division: a ray_width of 25 gives a marker radius of 12, and the same 12
                // is passed to AddRayObj.
                int point_width = ray_width / 2;
                GetPoint2D(mid, point_width, ref start_line_points, ref start_line_triangles);
                AddDrawInfoToChoose(DrawColorType.color_icon_choose, start_line_points, start_line_triangles, 20000.0f);
                AddCtlObjOrthographic(control_type, 0).AddRayObj(mid, ray_width / 2, change_point_width);
            }
        }
    }
}
