/*
 * Builds the 2D plan icons for doors and windows that sit in a wall, and lets the user resize them
 * along that wall. A factory picks a concrete subclass from the door/window type code and sets the
 * default lock modes. The wall line (wp1, wp2), the two side thicknesses, the centre distance dis
 * and the width len are shared fields that the drawing helpers and the drag handlers read. Drag
 * handlers project the cursor onto the wall, clamp the opening to the wall segment, reject widths
 * below 500 and then call InitInfo. The protected drawing helpers push filled meshes and outlines
 * into a default set and a selected set at depth 20000. Check rounds dis and len and passes them
 * through BLL.DWLegal.
 */
using System.Collections.Generic;
using UnityEngine;
using Data.House;
using Data.House.Client;
using Data;

namespace DrawObjs
{
    // IconObj2D 门窗控制模型
    public class IconDW2D : DrawObj2D
    {
        // 传过来的底层数据
        public CDoorWindow data { get; protected set; }
        // 旧的墙体信息，用于 带着门窗移动 和 判断是否首次添加门窗
        public WallInfo old_belong { get; protected set; }
        // 当前归属
        public WallInfo cur_belong { get; protected set; }
        // 门窗管理器
        public DoorWindowMng mng { get; protected set; }
        // 初始化的数据
        public DWGJType type { get; protected set; }
        // 门窗 朝向 type
        public int ftype { get; protected set; }
        // 从墙体起点到门窗中心
        public float dis { get; protected set; }
        // 宽度 两条平行线的长度
        public float len { get; protected set; }
        // 高度
        public float high { get; protected set; }
        // 起步高度
        public float start_high { get; protected set; }
        // 宽高互锁，0==没有互锁，1==高度多少就是宽度多少，2==宽度多少就是高度多少
        public int b_lock_start_end { get; private set; }
        // 上下互锁，0==没有互锁，1==2 的倍数互锁，2=上下相反
        public int b_lock_up_down { get; private set; }

        // 切分墙体，切分出 门窗开始位置
        protected float cut_len_start = 0;
        // 切分墙体，切分出 门窗结束位置
        protected float cut_len_end = 0;
        // 墙体厚度
        protected int thickness = 240;
        /// <summary>
        /// thickness is the wall side the 90-degree-rotated wall direction points to, and
        /// thickness_down is the opposite side, as GetRectCenterStartEnd applies them. Both start
        /// at 240 until CheckInfo or SetThickness replaces them.
        /// </summary>
        protected int thickness_down = 240;
        /// <summary>
        /// End points of the wall line. dis is measured from wp1 towards wp2, so swapping them
        /// mirrors the opening. CheckInfo or SetWallLineStart/End fill them, and they start at
        /// zero.
        /// </summary>
        public Vector2 wp1 = Vector2.zero;
        public Vector2 wp2 = Vector2.zero;

        // 静态创建
        static public IconDW2D Create(DoorWindowMng mng, CDoorWindow data, WallInfo belong)
        {
            // A null data yields no icon. A type code that matches none of the listed DWGJType
            // values also falls through and returns null.
            if (data == null) return null;

            IconDW2D d = null;

            // The stored type is an int, so each branch compares it with the enum value cast to
            // int. Only the first matching branch runs.
            if (data.type == (int)DWGJType.e_door_dk)
            {
                d = new IconDoorDK2D(data, belong);
            }
            else if (data.type == (int)DWGJType.e_door_sk)
            {
                d = new IconDoorSK2D(data, belong);
            }
            else if (data.type == (int)DWGJType.e_door_zm)
            {
                d = new IconDoorZM2D(data, belong);
            }
            else if (data.type == (int)DWGJType.e_door_tl)
            {
                d = new IconDoorTL2D(data, belong);

            }
            else if (data.type == (int)DWGJType.e_door_yk)
            {
                d = new IconDoorYK2D(data, belong);
            }
            else if (data.type == (int)DWGJType.e_door_hole_fx)
            {
                d = new IconDoorHoleFX2D(data, belong);
            }
            else if (data.type == (int)DWGJType.e_door_hole_gx)
            {
                d = new IconDoorHoleGX2D(data, belong);
            }
            else if (data.type == (int)DWGJType.e_win_yz)
            {
                d = new IconWindowYZ2D(data, belong);
            }
            else if (data.type == (int)DWGJType.e_win_ld)
            {
                d = new IconWindowLD2D(data, belong);
            }

            // Only a constructed icon gets the manager and the default locks: width/height lock 0
            // and up/down mode 2.
            if (d != null)
            {
                d.mng = mng;
                d.b_lock_start_end = 0;
                d.b_lock_up_down = 2;
            }

            return d;
        }

        /// <summary>
        /// Uses the same type-to-subclass dispatch as the other Create, but the icon starts with no
        /// data and no wall, and mng stays unset. CheckInfo copies nothing until data and a wall
        /// with a line are supplied, for example through SetApplyData.
        /// </summary>
        static public IconDW2D Create(DWGJType type)
        {
            IconDW2D d = null;

            if (type == DWGJType.e_door_dk)
            {
                d = new IconDoorDK2D(null, null);
            }
            else if (type == DWGJType.e_door_sk)
            {
                d = new IconDoorSK2D(null, null);
            }
            else if (type == DWGJType.e_door_zm)
            {
                d = new IconDoorZM2D(null, null);
            }
            else if (type == DWGJType.e_door_tl)
            {
                d = new IconDoorTL2D(null, null);

            }
            else if (type == DWGJType.e_door_yk)
            {
                d = new IconDoorYK2D(null, null);
            }
            else if (type == DWGJType.e_door_hole_fx)
            {
                d = new IconDoorHoleFX2D(null, null);
            }
            else if (type == DWGJType.e_door_hole_gx)
            {
                d = new IconDoorHoleGX2D(null, null);
            }
            else if (type == DWGJType.e_win_yz)
            {
                d = new IconWindowYZ2D(null, null);
            }
            else if (type == DWGJType.e_win_ld)
            {
                d = new IconWindowLD2D(null, null);
            }

            if (d != null)
            {
                d.b_lock_start_end = 0;
                d.b_lock_up_down = 2;
            }
            return d;
        }

        // 改变锁定状态
        public void ChangeLockStartEnd(int state)
        {
            // The value is stored as given. In AddDWPoint, 0 draws plain handles, 1 and 2 add lock
            // glyphs, and any other nonzero value draws only the inner fill dots.
            b_lock_start_end = state;
        }
        
        // 改变上下互锁
        public void ChangeLockUpDown(int state)
        {
            // Stored as given, without checking it against the modes listed on the property.
            b_lock_up_down = state;
        }

        // 获得可应用的数据
        public CDoorWindow GetApplyData()
        {
            // Returns the held data object. This is null for icons made by Create(DWGJType) until
            // SetApplyData runs.
            return data;
        }
        // 设置可应用数据
        public void SetApplyData(CDoorWindow data, WallInfo belong)
        {
            // Both the old and the current wall are set to the same wall. SetBelong later moves
            // only cur_belong, so old_belong stays the wall the data came with.
            this.data = data;
            this.old_belong = belong;
            this.cur_belong = belong;
        }

        // 获得可序列化的对象，return 序列化数据列表
        public override List<object> GetPrtObjs()
        {
            // Returns an empty list, never null, when there is no data. Otherwise it returns
            // exactly one entry, the data object.
            List<object> prt_objs = new List<object>();
            if (data == null) return prt_objs;
            prt_objs.Add(this.data);
            return prt_objs;
        }
        // 设置当前归属
        public void SetBelong(WallInfo belong)
        {
            this.cur_belong = belong;
        }
        // 设置长度
        public void SetLength(int len)
        {
            // The int width is stored as a float. SetStartEnd can later give len a fractional
            // value, which Check rounds.
            this.len = len;
        }
        // 设置距离
        public void SetDis(int dis)
        {
            // dis is the distance along the wall from wp1 to the centre of the opening.
            this.dis = dis;
        }
        // 设置朝向
        public void SetForwardType(int ftype)
        {
            // ftype picks the swing side in the fan, leaf and TL drawing helpers. Values 1 to 4
            // are handled, and any other value draws like 1.
            this.ftype = ftype;
        }
        // 设置厚度
        public void SetThickness(int thickness, int thickness_down)
        {
            // How the two sides shift the drawn centre line is worked out in
            // GetRectCenterStartEnd.
            this.thickness = thickness;
            this.thickness_down = thickness_down;
        }
        /// <summary>
        /// CheckInfo overwrites wp1 and wp2 from cur_belong whenever both the wall line and the
        /// data exist.
        /// </summary>
        public void SetWallLineStart(Vector2 p)
        {
            this.wp1 = p;
        }
        public void SetWallLineEnd(Vector2 p)
        {
            this.wp2 = p;
        }

        /// <summary>
        /// Moves the start of the opening to where the cursor projects onto the wall, and keeps the
        /// far end fixed. b_change receives GeometryHelper.CheckEqual between the wall direction
        /// and the direction of the clamped opening.
        /// </summary>
        public void ChangeStart(Vector2 cur_wp, ref bool b_change)
        {
            // 修正方向
            float temp_dis = this.dis;
            // The fields are copied first because SetStartEnd overwrites len and dis.
            float temp_len = this.len;
            Vector2 temp_wp1 = this.wp1;
            Vector2 temp_wp2 = this.wp2;

            Vector2 old_dir1 = temp_wp2 - temp_wp1;
            old_dir1.Normalize();

            Vector2 old_dir1_90 = GeometryHelper.Rotate(old_dir1, 90.0f);
            old_dir1_90.Normalize();

            // Current end points come from the centre distance. With wp1 (0,0), wp2 (4000,0), dis
            // 2000 and len 1000, start1 is (1500,0) and end1 is (2500,0).
            Vector2 start1 = temp_wp1 + old_dir1 * (temp_dis - temp_len * 0.5f);
            Vector2 end1 = start1 + old_dir1 * temp_len;

            Vector2 dir1 = temp_wp2 - temp_wp1;
            dir1.Normalize();

            Vector2 dir1_90 = GeometryHelper.Rotate(dir1, 90.0f);
            dir1_90.Normalize();

            // 考虑向外扩展的距离，门窗的轴向与墙面是垂直关系
            float extern_dis = 100.0f;

            // A point 100 away from the cursor along the wall normal gives a line through the
            // cursor perpendicular to the wall. Its crossing with the wall line is the cursor's
            // foot on the wall.
            Vector2 temp_p = cur_wp + dir1_90 * extern_dis;
            // 延长
            Vector2 extern_p = Vector2.zero;
            // When CheckStraightIntersect reports no crossing, start1 keeps its current value.
            // Example: cursor (1200,300) gives (1200,0), so the opening becomes (1200,0) to
            // (2500,0), with len 1300 and dis 1850.
            if (GeometryHelper.CheckStraightIntersect(temp_wp1, temp_wp2, cur_wp, temp_p, ref extern_p))
            {
                start1 = extern_p;
            }
            Vector2 dir2 = default(Vector2);
            // The wall direction is passed in, so SetStartEnd lays the segment along the wall
            // whichever way round the two ends are.
            this.SetStartEnd(old_dir1, start1, end1, ref dir2);

            b_change = GeometryHelper.CheckEqual(old_dir1, dir2);
        }

        /// <summary>
        /// Mirrors ChangeStart: the start stays put and the end follows the cursor's foot on the
        /// wall. With the same wall and opening, cursor (3100,-200) gives end1 (3100,0), so len
        /// becomes 1600 and dis 2300.
        /// </summary>
        public void ChangeEnd(Vector2 cur_wp, ref bool b_change)
        {
            // 修正方向
            float temp_dis = this.dis;
            float temp_len = this.len;
            Vector2 temp_wp1 = this.wp1;
            Vector2 temp_wp2 = this.wp2;

            Vector2 old_dir1 = temp_wp2 - temp_wp1;
            old_dir1.Normalize();

            Vector2 old_dir1_90 = GeometryHelper.Rotate(old_dir1, 90.0f);
            old_dir1_90.Normalize();

            Vector2 start1 = temp_wp1 + old_dir1 * (temp_dis - temp_len * 0.5f);
            Vector2 end1 = start1 + old_dir1 * temp_len;

            Vector2 dir1 = temp_wp2 - temp_wp1;
            dir1.Normalize();

            Vector2 dir1_90 = GeometryHelper.Rotate(dir1, 90.0f);
            dir1_90.Normalize();


            // 考虑向外扩展的距离，门窗的轴向与墙面是垂直关系
            float extern_dis = 100.0f;

            Vector2 temp_p = cur_wp + dir1_90 * extern_dis;
            // 延长
            Vector2 extern_p = Vector2.zero;
            // Without a reported crossing, end1 keeps the opening's current end.
            if (GeometryHelper.CheckStraightIntersect(temp_wp1, temp_wp2, cur_wp, temp_p, ref  extern_p))
            {
                end1 = extern_p;
            }
            Vector2 dir2 = default(Vector2);
            this.SetStartEnd(old_dir1, start1, end1, ref dir2);
            b_change = GeometryHelper.CheckEqual(old_dir1, dir2);
        }

        // 设置起始位置和方向
        void SetStartEnd(Vector2 dir2, Vector2 start2, Vector2 end2, ref Vector2 cur_dir2)
        {
            // Rebuilds the segment symmetrically about its midpoint along dir2, so an end dragged
            // past the other still gives a start before the end. Example: (3000,0) and (2500,0)
            // become 2500 to 3000.
            Vector2 mid2 = (start2 + end2) / 2.0f;
            float temp_len = Vector2.Distance(start2, end2);
            Vector2 temp_start2 = mid2 - dir2 * temp_len / 2.0f;
            Vector2 temp_end2 = mid2 + dir2 * temp_len / 2.0f;

            // 门窗与墙体做夹角
            if (GeometryHelper.CheckAtSegment(wp1, wp2, temp_start2) == false)
            {
                // An end that GeometryHelper.CheckAtSegment reports as off the wall is pulled to
                // that wall end. For example, start (-300,0) becomes wp1, and with end (2500,0)
                // the opening spans 0 to 2500 with its centre at 1250.
                temp_start2 = wp1;
            }

            // 门窗与墙体做夹角
            if (GeometryHelper.CheckAtSegment(wp1, wp2, temp_end2) == false)
            {
                // Likewise, an end beyond the other wall end is pulled to wp2.
                temp_end2 = wp2;
            }

            // The direction is set before the length test, so callers receive it even when the
            // change is rejected.
            cur_dir2 = temp_end2 - temp_start2;
            cur_dir2.Normalize();

            start2 = (temp_start2 + temp_end2) / 2.0f;
            float temp_len2 = Vector2.Distance(temp_start2, temp_end2);

            // dis is an unsigned distance from wp1 to the new centre, taken after clamping.
            float temp_dis = Vector2.Distance(start2, wp1);

            // Widths under 500 are rejected. In that case len, dis and the drawn shape keep their
            // previous values.
            if (temp_len2 < 500) return;

            this.len = temp_len2;
            dis = temp_dis;

            // InitInfo is called only after the new len and dis are in place.
            InitInfo();
        }

        // 检查数值
        protected void CheckInfo()
        {
            // The wall, the wall data, its line and the door data must all be present. Otherwise
            // nothing is copied, and the fields keep their earlier values (240 thickness and zero
            // wall points on a fresh icon).
            bool b1 = cur_belong != null && cur_belong.data != null && cur_belong.data.line != null;
            bool b2 = data != null;
            if (b1 && b2)
            {
                wp1 = cur_belong.data.line.start.ToVector2();
                wp2 = cur_belong.data.line.end.ToVector2();
                thickness = cur_belong.data.thickness;
                thickness_down = cur_belong.data.thickness_down;
                // Width, swing type and centre distance come from the data, so any values set
                // through SetLength, SetDis or SetForwardType are replaced on each call.
                len = data.length;
                ftype = data.forward_type;
                dis = data.dis;
            }
        }

        // 构造底层形状
        // 底层矩形，需要带入中心线数据
        protected void GetWindowDrawMainRectYZ(Vector2 start2, Vector2 end2, int temp_thickness)
        {
            // Builds the plain window symbol in both the default and selected sets. It draws the
            // wall-gap rectangle in the background colour, the centre line, and the rectangle
            // outline.
            List<Vector2> vList2 = new List<Vector2>();
            List<int> idxList2 = new List<int>();
            List<Vector2> lList2 = new List<Vector2>();


            // The rectangle runs from start2 to end2 and is temp_thickness wide. Its outputs are
            // used below as a mesh (vertices plus indices) and as an outline.
            GetRect2D(start2, end2, temp_thickness,
                      ref vList2, ref idxList2, ref lList2);

            AddDrawInfoToDefault(DrawColorType.color_icon_back, vList2, idxList2, 20000.0f);
            AddDrawInfoToChoose(DrawColorType.color_icon_back, vList2, idxList2, 20000.0f);

            List<Vector2> vList1 = new List<Vector2>();
            GetLine2D(start2, end2, ref vList1);

            AddDrawInfoToDefault(DrawColorType.color_icon_default, vList1, 20000.0f);
            AddDrawInfoToChoose(DrawColorType.color_icon_choose, vList1, 20000.0f);

            AddDrawInfoToDefault(DrawColorType.color_icon_default, lList2, 20000.0f);
            AddDrawInfoToChoose(DrawColorType.color_icon_choose, lList2, 20000.0f);
        }

        // 底层矩形，需要带入中心线数据
        protected void GetWindowDrawMainRectLD(Vector2 start2, Vector2 end2,
                                               Vector2 dir2_90, Vector2 dir2,
                                               int temp_thickness)
        {
            // Draws the LD window symbol: a background rectangle, two dashed long sides, solid
            // caps 20 in from each end, short joins to the ends, and two solid inner lines.
            List<Vector2> vList2 = new List<Vector2>();
            List<int> idxList2 = new List<int>();
            List<Vector2> lList2 = new List<Vector2>();


            GetRect2D(start2, end2, temp_thickness,
                      ref vList2, ref idxList2, ref lList2);

            AddDrawInfoToDefault(DrawColorType.color_icon_back, vList2, idxList2, 20000.0f);
            AddDrawInfoToChoose(DrawColorType.color_icon_back, vList2, idxList2, 20000.0f);


            float temp_len = Vector2.Distance(start2, end2);

            // The sides sit half the thickness minus 1 from the centre line, which is 119 each
            // side for a thickness of 240. start3/end3 are the side points at start2, and
            // start4/end4 are the ones at the far end, with start4 on end3's side.
            float temp_xt_dis = (float)temp_thickness;

            // 左侧中心
            Vector2 start3 = start2 + dir2_90 * ((float)temp_xt_dis / 2.0f - 1.0f);
            // 右侧中心
            Vector2 end3 = start2 - dir2_90 * ((float)temp_xt_dis / 2.0f - 1.0f);

            // 左侧中心
            Vector2 start4 = end3 + dir2 * temp_len;
            // 右侧中心
            Vector2 end4 = start3 + dir2 * temp_len;


            // 距离线段 x 20mm 画线 20mm
            float temp_next_dis = 20.0f;

            // start5/end5 and start6/end6 are the same side points moved 20 inward from each end.
            // These pairs form the inner caps.
            Vector2 start5 = start3 + dir2 * temp_next_dis;
            Vector2 end5 = end3 + dir2 * temp_next_dis;

            Vector2 start6 = start4 - dir2 * temp_next_dis;
            Vector2 end6 = end4 - dir2 * temp_next_dis;

            // The inner lines lie 3/8 of the thickness in from each side. For 240 that is 90 in
            // from ±119, so the lines sit at ±29 from the centre line.
            float temp_next_dis1 = temp_thickness / 8.0f * 3.0f;

            Vector2 start7 = start5 - dir2_90 * temp_next_dis1;
            Vector2 end7 = end5 + dir2_90 * temp_next_dis1;
            Vector2 start8 = start6 + dir2_90 * temp_next_dis1;
            Vector2 end8 = end6 - dir2_90 * temp_next_dis1;




            float cur_dis_a = 20;
            float cur_dis_b = 20;
            // start5→end6 and end5→start6 each run along one side between the inner caps. They are
            // drawn dashed with the 20 and 20 spacing values.
            List<List<Vector2>> dottedlist1 = GetDottedLine(start5, end6, cur_dis_a, cur_dis_b);
            List<List<Vector2>> dottedlist2 = GetDottedLine(end5, start6, cur_dis_a, cur_dis_b);

            List<List<Vector2>> lList = new List<List<Vector2>>();
            lList.AddRange(dottedlist1);
            lList.AddRange(dottedlist2);
            lList.Add(new List<Vector2>() { start3, end3 });
            lList.Add(new List<Vector2>() { start4, end4 });
            lList.Add(new List<Vector2>() { start5, end5 });
            lList.Add(new List<Vector2>() { start6, end6 });

            lList.Add(new List<Vector2>() { start3, start5 });
            lList.Add(new List<Vector2>() { end3, end5 });
            lList.Add(new List<Vector2>() { start4, start6 });
            lList.Add(new List<Vector2>() { end4, end6 });

            lList.Add(new List<Vector2>() { start7, end8 });
            lList.Add(new List<Vector2>() { end7, start8 });

            // Only pieces with exactly two points are drawn. Each is copied into a new list before
            // being added to the default and selected sets.
            for (int i = 0; i < lList.Count; ++i)
            {
                var temp_list = lList[i];
                if (temp_list.Count == 2)
                {
                    List<Vector2> temp_line_list = new List<Vector2>();
                    Vector2 v1 = temp_list[0];
                    Vector2 v2 = temp_list[1];
                    temp_line_list.Add(new Vector2(v1.x, v1.y));
                    temp_line_list.Add(new Vector2(v2.x, v2.y));
                    AddDrawInfoToDefault(DrawColorType.color_icon_default, temp_line_list, 20000.0f);
                    AddDrawInfoToChoose(DrawColorType.color_icon_choose, temp_line_list, 20000.0f);
                }
            }
            // The temporary lists are emptied once their points have been copied out.
            dottedlist1.Clear();
            dottedlist2.Clear();
            lList.Clear();
        }

        // 底层矩形，需要带入中心线数据
        protected void GetDoorDrawMainRect(Vector2 start2, Vector2 end2, int temp_thickness)
        {
            // Draws the same shapes as the plain window symbol, except that the rectangle outline
            // goes to the default set only.
            List<Vector2> vList2 = new List<Vector2>();
            List<int> idxList2 = new List<int>();
            List<Vector2> lList2 = new List<Vector2>();


            GetRect2D(start2, end2, temp_thickness,
                      ref vList2, ref idxList2, ref lList2);

            AddDrawInfoToDefault(DrawColorType.color_icon_back, vList2, idxList2, 20000.0f);
            AddDrawInfoToChoose(DrawColorType.color_icon_back, vList2, idxList2, 20000.0f);

            List<Vector2> vList1 = new List<Vector2>();
            GetLine2D(start2, end2, ref vList1);

            AddDrawInfoToDefault(DrawColorType.color_icon_default, vList1, 20000.0f);
            AddDrawInfoToChoose(DrawColorType.color_icon_choose, vList1, 20000.0f);

            AddDrawInfoToDefault(DrawColorType.color_icon_default, lList2, 20000.0f);
        }

        // 底层矩形，需要带入中心线数据
        protected void GetDoorDrawMainRectTL(Vector2 start2, Vector2 end2,
                                             Vector2 dir2_90, Vector2 dir2,
                                             int temp_thickness, int temp_ftype)
        {
            // Draws the TL door symbol: a background rectangle, an outline in the default set
            // only, then two rounded shapes, one from each opening end.
            List<Vector2> vList2 = new List<Vector2>();
            List<int> idxList2 = new List<int>();
            List<Vector2> lList2 = new List<Vector2>();


            GetRect2D(start2, end2, temp_thickness,
                      ref vList2, ref idxList2, ref lList2);

            AddDrawInfoToDefault(DrawColorType.color_icon_back, vList2, idxList2, 20000.0f);
            AddDrawInfoToChoose(DrawColorType.color_icon_back, vList2, idxList2, 20000.0f);

            AddDrawInfoToDefault(DrawColorType.color_icon_default, lList2, 20000.0f);

            // For example, thickness 240 and width 1000 give a depth of 80 and a line length of
            // 500, half the span, for each shape.
            float temp_xt_dis = (float)temp_thickness / 3.0f;
            float temp_add_dis = Vector2.Distance(start2, end2) / 2.0f;

            int cur_dir1 = 1;
            Vector2 temp_dir2 = dir2;
            Vector2 temp_dir2_90 = dir2_90;

            // Types 1 and 3 keep the normal side and rotation sign 1, while types 2 and 4 flip
            // both. Any other value behaves like 1.
            if (temp_ftype == 1)
            {
                temp_dir2_90 = dir2_90;
            }
            else if (temp_ftype == 2)
            {
                cur_dir1 = -1;
                temp_dir2_90 = -dir2_90;
            }
            else if (temp_ftype == 3)
            {
                temp_dir2_90 = dir2_90;
            }
            else if (temp_ftype == 4)
            {
                cur_dir1 = -1;
                temp_dir2_90 = -dir2_90;
            }

            List<Vector2> vList11 = new List<Vector2>();
            List<int> idxList11 = new List<int>();
            List<Vector2> lList11 = new List<Vector2>();

            // 门轴点转动
            // start 工具点
            // dir2_90 从工具点到达左上的方向
            // dir2 一个点转动后，另外一个点的方向
            // 方向
            // len 线长度
            // defaultCount 短直线取值长度 根据 180/defaultCount 获取一个弧度制
            GetRectRound2D(start2, temp_dir2_90,
                                   temp_dir2, cur_dir1, temp_xt_dis,
                                   temp_add_dis, 10.0f, ref vList11, ref idxList11, ref lList11);

            List<Vector2> vList21 = new List<Vector2>();
            List<int> idxList21 = new List<int>();
            List<Vector2> lList21 = new List<Vector2>();

            // The second shape starts at end2 with both directions negated, mirroring the first
            // shape across the opening.
            GetRectRound2D(end2, -temp_dir2_90,
                                     -temp_dir2, cur_dir1,
                                     temp_xt_dis, temp_add_dis, 10.0f,
                                     ref vList21, ref idxList21, ref lList21);

            AddDrawInfoToDefault(DrawColorType.color_icon_default, vList11, idxList11, 20000.0f);
            AddDrawInfoToDefault(DrawColorType.color_icon_default, vList21, idxList21, 20000.0f);

            AddDrawInfoToChoose(DrawColorType.color_icon_choose, vList11, idxList11, 20000.0f);
            AddDrawInfoToChoose(DrawColorType.color_icon_choose, vList21, idxList21, 20000.0f);

        }

        // 底层矩形，需要带入中心线数据
        protected void GetDoorDrawMainRectYK(Vector2 start2, Vector2 end2,
                                             Vector2 dir2_90, Vector2 dir2,
                                             int temp_thickness, int temp_ftype)
        {
            // Draws the YK door symbol: a background rectangle, an outline in the default set
            // only, and a dashed inner rectangle.
            List<Vector2> vList2 = new List<Vector2>();
            List<int> idxList2 = new List<int>();
            List<Vector2> lList2 = new List<Vector2>();


            GetRect2D(start2, end2, temp_thickness,
                      ref vList2, ref idxList2, ref lList2);

            AddDrawInfoToDefault(DrawColorType.color_icon_back, vList2, idxList2, 20000.0f);
            AddDrawInfoToChoose(DrawColorType.color_icon_back, vList2, idxList2, 20000.0f);

            AddDrawInfoToDefault(DrawColorType.color_icon_default, lList2, 20000.0f);

            float temp_len = Vector2.Distance(start2, end2);

            // The inner rectangle is two thirds of the wall thickness wide. For 240, a1 and a2 sit
            // 80 either side of start2, and b1 and b2 are the matching points at end2.
            float temp_xt_dis = (float)temp_thickness / 3.0f;

            // 两边左侧与右侧中心点
            Vector2 a1 = start2 + dir2_90 * temp_xt_dis;
            Vector2 a2 = start2 - dir2_90 * temp_xt_dis;

            Vector2 b1 = a2 + dir2 * temp_len;
            Vector2 b2 = a1 + dir2 * temp_len;


            // 距离线段 x 的距离画线
            float cur_dis_a = 20;
            // 画线长度
            float cur_dis_b = 20;

            // The four dashed edges run a1→a2→b1→b2→a1, which closes the rectangle.
            List<List<Vector2>> dottedlist1 = GetDottedLine(a1, a2, cur_dis_a, cur_dis_b);
            List<List<Vector2>> dottedlist2 = GetDottedLine(a2, b1, cur_dis_a, cur_dis_b);
            List<List<Vector2>> dottedlist3 = GetDottedLine(b1, b2, cur_dis_a, cur_dis_b);
            List<List<Vector2>> dottedlist4 = GetDottedLine(b2, a1, cur_dis_a, cur_dis_b);

            List<List<Vector2>> lList = new List<List<Vector2>>();
            lList.AddRange(dottedlist1);
            lList.AddRange(dottedlist2);
            lList.AddRange(dottedlist3);
            lList.AddRange(dottedlist4);

            // Only two-point pieces are drawn, each copied into a fresh list for both sets.
            for (int i = 0; i < lList.Count; ++i)
            {
                var temp_list = lList[i];
                if (temp_list.Count == 2)
                {
                    List<Vector2> temp_line_list = new List<Vector2>();
                    Vector2 v1 = temp_list[0];
                    Vector2 v2 = temp_list[1];
                    temp_line_list.Add(new Vector2(v1.x, v1.y));
                    temp_line_list.Add(new Vector2(v2.x, v2.y));
                    AddDrawInfoToDefault(DrawColorType.color_icon_default, temp_line_list, 20000.0f);
                    AddDrawInfoToChoose(DrawColorType.color_icon_choose, temp_line_list, 20000.0f);
                }
            }
            dottedlist1.Clear();
            dottedlist2.Clear();
            dottedlist3.Clear();
            dottedlist4.Clear();
            lList.Clear();
        }

        // 底层矩形，需要带入中心线数据
        protected void GetDoorDrawMainRectHoleFX(Vector2 start2, Vector2 end2, int temp_thickness)
        {
            // Draws the FX hole symbol: a background rectangle and outline in both sets, plus two
            // cross ticks as long as the thickness.
            List<Vector2> vList2 = new List<Vector2>();
            List<int> idxList2 = new List<int>();
            List<Vector2> lList2 = new List<Vector2>();


            GetRect2D(start2, end2, temp_thickness,
                      ref vList2, ref idxList2, ref lList2);

            AddDrawInfoToDefault(DrawColorType.color_icon_back, vList2, idxList2, 20000.0f);
            AddDrawInfoToChoose(DrawColorType.color_icon_back, vList2, idxList2, 20000.0f);

            AddDrawInfoToDefault(DrawColorType.color_icon_default, lList2, 20000.0f);
            AddDrawInfoToChoose(DrawColorType.color_icon_choose, lList2, 20000.0f);

            // dir is not normalized, so dir/6 is a sixth of the opening. For a 1200 span the ticks
            // sit 200 in from each end.
            Vector2 dir = end2 - start2;
            Vector2 dir_90 = GeometryHelper.Rotate(dir, -90.0f);
            List<List<Vector2>> lList3 = new List<List<Vector2>>()
            {
                new List<Vector2>()
                {
                    start2 + dir / 6.0f + dir_90.normalized * ((float)temp_thickness / 2.0f),
                    start2 + dir / 6.0f - dir_90.normalized * ((float)temp_thickness / 2.0f),
                },
                new List<Vector2>()
                {
                    end2 - dir / 6.0f + dir_90.normalized * ((float)temp_thickness / 2.0f),
                    end2 - dir / 6.0f - dir_90.normalized * ((float)temp_thickness / 2.0f),
                },
            };

            AddDrawInfoToDefault(DrawColorType.color_icon_default, lList3, 20000.0f);
            AddDrawInfoToChoose(DrawColorType.color_icon_choose, lList3, 20000.0f);
        }

        // 底层矩形，需要带入中心线数据
        protected void GetDoorDrawMainRectHoleGX(Vector2 start2, Vector2 end2, int temp_thickness)
        {
            // Draws the same as the FX hole plus a third tick at the midpoint. For a 1200 span the
            // ticks sit at 200, 600 and 1000 from start2.
            List<Vector2> vList2 = new List<Vector2>();
            List<int> idxList2 = new List<int>();
            List<Vector2> lList2 = new List<Vector2>();


            GetRect2D(start2, end2, temp_thickness,
                      ref vList2, ref idxList2, ref lList2);

            AddDrawInfoToDefault(DrawColorType.color_icon_back, vList2, idxList2, 20000.0f);
            AddDrawInfoToChoose(DrawColorType.color_icon_back, vList2, idxList2, 20000.0f);

            AddDrawInfoToDefault(DrawColorType.color_icon_default, lList2, 20000.0f);
            AddDrawInfoToChoose(DrawColorType.color_icon_choose, lList2, 20000.0f);

            Vector2 dir = end2 - start2;
            Vector2 dir_90 = GeometryHelper.Rotate(dir, -90.0f);
            List<List<Vector2>> lList3 = new List<List<Vector2>>()
            {
                new List<Vector2>()
                {
                    start2 + dir / 6.0f + dir_90.normalized * ((float)temp_thickness / 2.0f),
                    start2 + dir / 6.0f - dir_90.normalized * ((float)temp_thickness / 2.0f),
                },
                new List<Vector2>()
                {
                    end2 - dir / 6.0f + dir_90.normalized * ((float)temp_thickness / 2.0f),
                    end2 - dir / 6.0f - dir_90.normalized * ((float)temp_thickness / 2.0f),
                },
                new List<Vector2>()
                {
                    (start2 + end2) / 2.0f + dir_90.normalized * ((float)temp_thickness / 2.0f),
                    (start2 + end2) / 2.0f - dir_90.normalized * ((float)temp_thickness / 2.0f),
                },
            };

            AddDrawInfoToDefault(DrawColorType.color_icon_default, lList3, 20000.0f);
            AddDrawInfoToChoose(DrawColorType.color_icon_choose, lList3, 20000.0f);
        }

        /// <summary>
        /// Draws both the swing fan and the leaf rectangle into the default and selected sets with
        /// the same geometry arguments.
        /// </summary>
        protected void GetDoorWindowDrawFanMB(Vector2 start2, Vector2 end2,
                                              Vector2 dir2_90, Vector2 dir2,
                                              float temp_len, int mb_hd, int temp_ftype)
        {
            GetDoorWindowDrawFan(start2, end2,
                                 dir2_90, dir2,
                                 temp_len, mb_hd, temp_ftype, true, true);
            GetDoorWindowDrawMB(start2, end2,
                                dir2_90, dir2,
                                temp_len, mb_hd, temp_ftype, true, true);
        }

        /// <summary>
        /// ftype places the swing. 1 spans start2 to end2, 2 runs from end2 to end2 plus temp_len
        /// along the normal, 3 from start2 to start2 minus temp_len along the normal, and 4 from
        /// end2 to start2. Values outside 1 to 4 act as 1.
        /// </summary>
        protected void GetDoorWindowDrawFan(Vector2 start2, Vector2 end2,
                                            Vector2 dir2_90, Vector2 dir2,
                                            float temp_len, int mb_hd, int temp_ftype,
                                            bool b_default, bool b_choose)
        {
            // 方向预置起点与终点
            Vector2 temp_start1 = end2;
            Vector2 temp_end1 = start2;
            // 内外，左右
            if (temp_ftype == 1)
            {
                temp_start1 = end2;
                temp_end1 = start2;
            }
            else if (temp_ftype == 2)
            {
                temp_start1 = end2 + dir2_90 * temp_len;
                temp_end1 = end2;
            }
            else if (temp_ftype == 3)
            {
                temp_start1 = start2 - dir2_90 * temp_len;
                temp_end1 = start2;
            }
            else if (temp_ftype == 4)
            {
                temp_start1 = start2;
                temp_end1 = end2;
            }

            List<Vector2> vList2 = new List<Vector2>();
            List<int> idxList2 = new List<int>();
            List<Vector2> lList2 = new List<Vector2>();

            // The first point passed is always an opening end. The fan angle is fixed at 90,
            // filled in color_icon_back_a with its outline in the line colour of each set.
            GetFan2D(temp_end1, temp_start1, 90, ref vList2, ref idxList2, ref lList2);
            if (b_default)
            {
                AddDrawInfoToDefault(DrawColorType.color_icon_back_a, vList2, idxList2, 20000.0f);
                AddDrawInfoToDefault(DrawColorType.color_icon_default, lList2, 20000.0f);
            }
            if (b_choose)
            {
                AddDrawInfoToChoose(DrawColorType.color_icon_back_a, vList2, idxList2, 20000.0f);
                AddDrawInfoToChoose(DrawColorType.color_icon_choose, lList2, 20000.0f);
            }
        }

        /// <summary>
        /// Draws the leaf as a rectangle mb_hd wide and temp_len long, standing on the normal at
        /// one opening end. Its centre line is mb_hd/2 inside that end, so its outer edge lines up
        /// with the end; for mb_hd 40 the centre is 20 in.
        /// </summary>
        protected void GetDoorWindowDrawMB(Vector2 start2, Vector2 end2,
                                           Vector2 dir2_90, Vector2 dir2,
                                           float temp_len, int mb_hd, int temp_ftype,
                                           bool b_default, bool b_choose)
        {
            // 门插：矩形，起点 中心点y偏移 门窗厚度*0.5，长度 用于展现轴向，宽度 门插厚度 门打开限制范围
            // 方向预置起点与终点
            Vector2 temp_start1 = start2 + dir2 * ((float)mb_hd * 0.5f);
            Vector2 temp_end1 = temp_start1 + dir2_90 * temp_len;

            // Types 1 and 3 use start2 and types 2 and 4 use end2. Types 1 and 2 point along
            // +dir2_90, and 3 and 4 along -dir2_90, which matches the fan for types 2 and 3.
            if (temp_ftype == 1)
            {
                temp_start1 = start2 + dir2 * ((float)mb_hd * 0.5f);
                temp_end1 = temp_start1 + dir2_90 * temp_len;
            }
            else if (temp_ftype == 2)
            {
                temp_start1 = end2 - dir2 * ((float)mb_hd * 0.5f);
                temp_end1 = temp_start1 + dir2_90 * temp_len;
            }
            else if (temp_ftype == 3)
            {
                temp_start1 = start2 + dir2 * ((float)mb_hd * 0.5f);
                temp_end1 = temp_start1 - dir2_90 * temp_len;
            }
            else if (temp_ftype == 4)
            {
                temp_start1 = end2 - dir2 * ((float)mb_hd * 0.5f);
                temp_end1 = temp_start1 - dir2_90 * temp_len;
            }

            List<Vector2> vList2 = new List<Vector2>();
            List<int> idxList2 = new List<int>();
            List<Vector2> lList2 = new List<Vector2>();

            // Only the filled mesh is drawn, in the line colour of each set.
            GetRect2D(temp_start1, temp_end1, mb_hd, ref vList2, ref idxList2, ref lList2);

            if (b_default)
            {
                AddDrawInfoToDefault(DrawColorType.color_icon_default, vList2, idxList2, 20000.0f);
            }
            if (b_choose)
            {
                AddDrawInfoToChoose(DrawColorType.color_icon_choose, vList2, idxList2, 20000.0f);
            }
        }
        // 绘制点
        protected void GetDoorWindowDrawPoint2D(Vector2 point, int r, bool b_default, bool b_choose)
        {
            // Adds a dot of radius r in color_icon_choose_a to the selected set when b_choose is
            // set.
            List<Vector2> vList = new List<Vector2>();
            List<int> index = new List<int>();

            GetPoint2D(point, r, ref vList, ref index);
            if (b_choose)
            {
                AddDrawInfoToChoose(DrawColorType.color_icon_choose_a, vList, index, 20000.0f);
            }
        }

        // 设置射线交互方式
        protected void AddDWRayControl(Vector2 start2, Vector2 end2, float temp_thickness)
        {
            // The given thickness is replaced by 200, so the hit area is 100 either side whatever
            // the wall thickness. The body is registered along the segment, then dw_start_move and
            // dw_end_move control points each get their own ray obj at their end, all with ray_r
            // 25.
            temp_thickness = 200;
            // 射线注册
            float ray_r = 25;
            // 射线注册
            this.AddRayObj(start2, end2, temp_thickness / 2.0f, ray_r);
            // 起始位置
            this.AddCtlObjOrthographic(ControlPointType.dw_start_move, 0)
                .AddRayObj(start2, temp_thickness / 2.0f, ray_r);
            // 结束位置
            this.AddCtlObjOrthographic(ControlPointType.dw_end_move, 0)
                .AddRayObj(end2, temp_thickness / 2.0f, ray_r);
        }

        /// <summary>
        /// Draws the end handles seen when the icon is selected. The thickness is again forced to
        /// 200, which gives dots of radius 100 at both ends.
        /// </summary>
        protected void AddDWPoint(Vector2 start2, Vector2 end2, float temp_thickness)
        {
            temp_thickness = 200;

            List<Vector2> vL1 = new List<Vector2>();
            List<int> indexL1 = new List<int>();
            GetPoint2D(start2, (int)(temp_thickness / 2.0f), ref vL1, ref indexL1);
            AddDrawInfoToChoose(DrawColorType.color_icon_choose, vL1, indexL1, 20000.0f);

            List<Vector2> vL2 = new List<Vector2>();
            List<int> indexL2 = new List<int>();
            GetPoint2D(end2, (int)(temp_thickness / 2.0f), ref vL2, ref indexL2);
            AddDrawInfoToChoose(DrawColorType.color_icon_choose, vL2, indexL2, 20000.0f);

            // With any nonzero lock mode, smaller fill dots of radius 96 sit inside the handles.
            if (b_lock_start_end != 0)
            {
                List<Vector2> vL3 = new List<Vector2>();
                List<int> indexL3 = new List<int>();
                GetPoint2D(start2, (int)(temp_thickness / 2.0f) - 4, ref vL3, ref indexL3);
                AddDrawInfoToChoose(DrawColorType.color_wall_point_fill_default, vL3, indexL3, 20000.0f);

                List<Vector2> vL4 = new List<Vector2>();
                List<int> indexL4 = new List<int>();
                GetPoint2D(end2, (int)(temp_thickness / 2.0f) - 4, ref vL4, ref indexL4);
                AddDrawInfoToChoose(DrawColorType.color_wall_point_fill_default, vL4, indexL4, 20000.0f);

                // Mode 1 puts the lock glyph at start2 and the unlock glyph at end2, and mode 2
                // swaps them.
                if (b_lock_start_end == 1)
                {
                    List<Vector2> vL5 = new List<Vector2>();
                    List<int> indexL5 = new List<int>();
                    List<List<Vector2>> f_list5 = new List<List<Vector2>>();
                    GetLock2D(start2, (int)(temp_thickness / 2.0f), ref vL5, ref indexL5, ref f_list5);
                    AddDrawInfoToChoose(DrawColorType.color_icon_choose, vL5, indexL5, 20000.0f);

                    List<Vector2> vL6 = new List<Vector2>();
                    List<int> indexL6 = new List<int>();
                    List<List<Vector2>> f_list6 = new List<List<Vector2>>();
                    GetUnLock2D(end2, (int)(temp_thickness / 2.0f), ref vL6, ref indexL6, ref f_list6);
                    AddDrawInfoToChoose(DrawColorType.color_white255, vL6, indexL6, 20000.0f);
                }
                else if (b_lock_start_end == 2)
                {
                    List<Vector2> vL5 = new List<Vector2>();
                    List<int> indexL5 = new List<int>();
                    List<List<Vector2>> f_list5 = new List<List<Vector2>>();
                    GetUnLock2D(start2, (int)(temp_thickness / 2.0f), ref vL5, ref indexL5, ref f_list5);
                    AddDrawInfoToChoose(DrawColorType.color_white255, vL5, indexL5, 20000.0f);

                    List<Vector2> vL6 = new List<Vector2>();
                    List<int> indexL6 = new List<int>();
                    List<List<Vector2>> f_list6 = new List<List<Vector2>>();
                    GetLock2D(end2, (int)(temp_thickness / 2.0f), ref vL6, ref indexL6, ref f_list6);
                    AddDrawInfoToChoose(DrawColorType.color_icon_choose, vL6, indexL6, 20000.0f);
                }
            }
        }

        /// <summary>
        /// Rounds dis and len to whole numbers and lets BLL.DWLegal.CheckDWInfo adjust them against
        /// cur_belong, which also updates cut_len_start and cut_len_end. The adjusted values are
        /// read back into dis and len.
        /// </summary>
        public void Check()
        {
            // Without data, the check works on local ints. With data, the rounded values are
            // written into data, data is checked, and the results are copied back, so data keeps
            // the checked values. Example: dis 1850.6 becomes 1851 before the check.
            if (data == null)
            {
                int temp_dis = Mathf.RoundToInt(this.dis);
                int temp_len = Mathf.RoundToInt(this.len);
                BLL.DWLegal.CheckDWInfo(cur_belong, ref temp_dis, ref temp_len, ref cut_len_start, ref cut_len_end);
                dis = temp_dis;
                len = temp_len;
                return;
            }

            data.dis = Mathf.RoundToInt(this.dis);
            data.length = Mathf.RoundToInt(this.len);
            BLL.DWLegal.CheckDWInfo(cur_belong, data, ref cut_len_start, ref cut_len_end);
            dis = data.dis;
            len = data.length;
        }

        /// <summary>
        /// Returns the integer average of the two side thicknesses, truncated: 240 and 120 give
        /// 180, and 241 and 120 also give 180.
        /// </summary>
        protected int GetRectThickness()
        {
            return (this.thickness + this.thickness_down) / 2;
        }

        /// <summary>
        /// Finds the opening's end points on the wall line, then moves both to the middle between
        /// the wall faces. The faces lie thickness/2 on the +dir2_90 side and thickness_down/2 on
        /// the other side.
        /// </summary>
        protected void GetRectCenterStartEnd(int temp_thickness,
                                             Vector2 temp_wp1, Vector2 temp_wp2,
                                             Vector2 dir2, Vector2 dir2_90,
                                             float temp_dis, float temp_len,
                                             ref Vector2 start2, ref Vector2 end2)
        {
            // dis marks the centre, so start2 lies half the width before it. With dis 2000 and len
            // 1000, start2 is 1500 from wp1.
            start2 = temp_wp1 + dir2 * (temp_dis - temp_len / 2.0f);
            end2 = start2 + dir2 * temp_len;

            // The averaging shifts the points by (thickness - thickness_down)/4 along the normal.
            // For 240 and 120 that is 30 towards the thickness side, and equal thicknesses leave
            // the points on the wall line.
            start2 = (start2 + dir2_90.normalized * (float)(this.thickness) / 2.0f
                      + start2 - dir2_90.normalized * (float)(this.thickness_down) / 2.0f) / 2.0f;
            end2 = (end2 + dir2_90.normalized * (float)(this.thickness) / 2.0f
                    + end2 - dir2_90.normalized * (float)(this.thickness_down) / 2.0f) / 2.0f;
        }
    }
}
