/*
 * Builds the 2D plan drawing of one door or window on a wall and lets its width, height, sill
 * height, opening side and position be edited. The static Create methods pick a concrete subclass
 * from the door/window type code: one binds it to existing data and a wall, the other leaves it
 * unbound for placing a new item. Position along the wall is held as dis (distance from the wall
 * line start to the opening centre) and len (opening width). ChangeStart and ChangeEnd drag one
 * edge, Check writes the values back and lets CheckDWInfo adjust them, and InitInfo rebuilds the
 * curve mapping. The drawing helpers add the wall rectangle, the swing fan and the door leaf, and
 * pass each one through ApplyCurve so it bends to the wall when the wall's centre line is curved.
 */
using System.Collections.Generic;
using UnityEngine;
using Data.House.Client;
using HelperClass;
using static HelperClass.Curved;

namespace GLDraw {
    /// <summary>
    /// Shared base for every door and window plan drawing; subclasses supply the type-specific
    /// shapes and use the protected helpers below.
    /// </summary>
    public class GLDrawObj2DHouseDW: GLDrawObj2DHouseDWPC, IGLDrawObjChooseInfoDW {
        public CDoorWindow data { get; protected set; }
        public NewDoorWindowMng mng { get; protected set; }
        public DWGJType type { get; protected set; }
        public int ftype { get; protected set; }
        /// <summary>
        /// Distance along the wall centre line from wp1 to the middle of the opening; the edges are
        /// at dis - len/2 and dis + len/2.
        /// </summary>
        public float dis { get; protected set; }
        public float len { get; protected set; }
        public float high { get; protected set; }
        public float start_high { get; protected set; }
        /// <summary>
        /// Wall centre line endpoints used for straight-line placement; CheckInfo copies them from
        /// the wall's CCenterLine.
        /// </summary>
        public Vector2 wp1 = Vector2.zero;
        public Vector2 wp2 = Vector2.zero;
        /// <summary>
        /// Wall thickness on the dir2_90 side (thickness) and the opposite side (thickness_down);
        /// the rectangle helpers offset by half of each.
        /// </summary>
        protected int thickness = 240;
        protected int thickness_down = 240;

        /// <summary>
        /// Filled by CheckDWInfo during Check.
        /// </summary>
        protected float cut_len_start;
        protected float cut_len_end;

        /// <summary>
        /// Curve mapping for a curved wall, or null for a straight wall; every ApplyCurve overload
        /// does nothing while this is null.
        /// </summary>
        protected CurvedData cdata;

        /// <summary>
        /// Returns null when data is null or the type code has no case. Otherwise the lock modes
        /// are set to 0 (start/end) and 2 (up/down), which SetDWWidth and SetDWHeight later pass to
        /// the data.
        /// </summary>
        public static GLDrawObj2DHouseDW Create(EditorControl2D cam, NewDoorWindowMng mng, CDoorWindow data,
            NewWallMng belong) {
            if (data == null) {
                return null;
            }

            GLDrawObj2DHouseDW o = null;
            switch ((DWGJType)data.type) {
                case DWGJType.e_door_dk:
                    o = new GLDrawObj2DHouseDW_DoorDK(data, belong);
                    break;
                case DWGJType.e_door_sk:
                    o = new GLDrawObj2DHouseDW_DoorSK(data, belong);
                    break;
                case DWGJType.e_door_zm:
                    o = new GLDrawObj2DHouseDW_DoorZM(data, belong);
                    break;
                case DWGJType.e_door_tl:
                    o = new GLDrawObj2DHouseDW_DoorTL(data, belong);
                    break;
                case DWGJType.e_door_yk:
                    o = new GLDrawObj2DHouseDW_DoorYK(data, belong);
                    break;
                case DWGJType.e_door_hole_fx:
                    o = new GLDrawObj2DHouseDW_DoorHoleFX(data, belong);
                    break;
                case DWGJType.e_door_hole_gx:
                    o = new GLDrawObj2DHouseDW_DoorHoleGX(data, belong);
                    break;
                case DWGJType.e_win_yz:
                    o = new GLDrawObj2DHouseDW_WindowYZ(data, belong);
                    break;
                case DWGJType.e_win_ld:
                    o = new GLDrawObj2DHouseDW_WindowLD(data, belong);
                    break;
            }

            if (o != null) {
                o.cam = cam;
                o.mng = mng;
                o.b_lock_start_end = 0;
                o.b_lock_up_down = 2;
            }

            return o;
        }

        /// <summary>
        /// Builds an unbound drawing with null data, belong and mng, so the data and mng setters
        /// return false until SetApplyData is called and mng is assigned.
        /// </summary>
        public static GLDrawObj2DHouseDW Create(EditorControl2D cam, DWGJType type) {
            GLDrawObj2DHouseDW o = null;
            switch (type) {
                case DWGJType.e_door_dk:
                    o = new GLDrawObj2DHouseDW_DoorDK(null, null);
                    break;
                case DWGJType.e_door_sk:
                    o = new GLDrawObj2DHouseDW_DoorSK(null, null);
                    break;
                case DWGJType.e_door_zm:
                    o = new GLDrawObj2DHouseDW_DoorZM(null, null);
                    break;
                case DWGJType.e_door_tl:
                    o = new GLDrawObj2DHouseDW_DoorTL(null, null);
                    break;
                case DWGJType.e_door_yk:
                    o = new GLDrawObj2DHouseDW_DoorYK(null, null);
                    break;
                case DWGJType.e_door_hole_fx:
                    o = new GLDrawObj2DHouseDW_DoorHoleFX(null, null);
                    break;
                case DWGJType.e_door_hole_gx:
                    o = new GLDrawObj2DHouseDW_DoorHoleGX(null, null);
                    break;
                case DWGJType.e_win_yz:
                    o = new GLDrawObj2DHouseDW_WindowYZ(null, null);
                    break;
                case DWGJType.e_win_ld:
                    o = new GLDrawObj2DHouseDW_WindowLD(null, null);
                    break;
            }

            if (o != null) {
                o.cam = cam;
                o.b_lock_start_end = 0;
                o.b_lock_up_down = 2;
            }

            return o;
        }

        /// <summary>
        /// Gathers the outline points of every door/window in the list that has a manager, a
        /// down-plane kit and a non-empty outline, and returns their centre divided by 1000. Other
        /// objects are skipped. It returns null when no points were found.
        /// </summary>
        public override Vector2? GetObjCenterM2(List<GLDrawObj2D> list) {
            if (list == null || list.Count == 0) {
                return null;
            }

            List<Vector2> v = new List<Vector2>();
            for (int i = 0; i < list.Count; i++) {
                GLDrawObj2DHouseDW f = list[i] as GLDrawObj2DHouseDW;
                if (f != null) {
                    if (f.mng == null) {
                        continue;
                    }

                    NewDWPlaneUpDownMng mng_downs = f.mng.GetDownMng();
                    if (mng_downs == null) {
                        continue;
                    }

                    NewPlaneMeshKitUpDown mng_down = mng_downs.GetKit();
                    if (mng_down == null) {
                        continue;
                    }

                    List<Vector2> l = mng_down.GetTemplateOuts2();
                    if (l == null || l.Count == 0) {
                        continue;
                    }

                    v.AddRange(l);
                }
            }

            if (v.Count == 0) {
                return null;
            }

            var center_closed = GeometryHelper.GetCenter(v) / 1000f;
            v.Clear();
            v = null;
            return center_closed;
        }

        /// <summary>
        /// Same collection as GetObjCenterM2, but returns the bounds size of all gathered points
        /// divided by 1000, or null when none qualify.
        /// </summary>
        public override Vector2? GetObjSizeM2(List<GLDrawObj2D> list) {
            if (list == null || list.Count == 0) {
                return null;
            }

            List<Vector2> v = new List<Vector2>();
            for (int i = 0; i < list.Count; i++) {
                GLDrawObj2DHouseDW f = list[i] as GLDrawObj2DHouseDW;
                if (f != null) {
                    if (f.mng == null) {
                        continue;
                    }

                    NewDWPlaneUpDownMng mng_downs = f.mng.GetDownMng();
                    if (mng_downs == null) {
                        continue;
                    }

                    NewPlaneMeshKitUpDown mng_down = mng_downs.GetKit();
                    if (mng_down == null) {
                        continue;
                    }

                    List<Vector2> l = mng_down.GetTemplateOuts2();
                    if (l == null || l.Count == 0) {
                        continue;
                    }

                    v.AddRange(l);
                }
            }

            if (v.Count == 0) {
                return null;
            }

            var size = GeometryHelper.GetBoundsSize(v) / 1000f;
            v.Clear();
            v = null;
            return size;
        }

        #region IGLDrawObjChooseInfoDW

        public bool SetLockUpDown(int i) {
            ChangeLockUpDown(i);
            return true;
        }

        public bool SetLockStartEnd(int i) {
            ChangeLockStartEnd(i);
            return true;
        }

        /// <summary>
        /// The current up/down lock mode is passed on so that CDoorWindow.SetHeight can decide how
        /// the change is applied; the result is its result.
        /// </summary>
        public bool SetDWHeight(int l) {
            if (data == null) {
                return false;
            }

            return data.SetHeight(l, b_lock_up_down);
        }

        public bool SetDWWidth(int l) {
            if (data == null) {
                return false;
            }

            return data.SetWidth(l, b_lock_start_end);
        }

        /// <summary>
        /// Returns false when the value is unchanged, so callers can tell whether anything was
        /// modified.
        /// </summary>
        public bool SetDWLDG(int l) {
            if (data == null) {
                return false;
            }

            if (data.start_high == l) {
                return false;
            }

            data.start_high = l;
            return true;
        }

        /// <summary>
        /// Clamps the requested value to the opening width, then replaces the whole par_str.
        /// Example: length 900 and l = 1200 give "gongxing_h=900".
        /// </summary>
        public bool SetGXDoorHeight(int l) {
            if (data == null) {
                return false;
            }

            int len = data.length;
            if (l > len) {
                l = len;
            }

            data.par_str = "gongxing_h=" + l.ToString();
            return true;
        }

        public bool SetMenMeiHouH(int l) {
            if (mng == null) {
                return false;
            }

            mng.SetMenMeiHouH(l);
            return true;
        }

        public bool SetMenMeiQianH(int l) {
            if (mng == null) {
                return false;
            }

            mng.SetMenMeiQianH(l);
            return true;
        }

        public bool SetDoorLockPos(Vector2Int l) {
            if (mng == null) {
                return false;
            }

            mng.SetDoorLock(l);
            return true;
        }

        public int GetLockUpDown() {
            return b_lock_up_down;
        }

        public int GetLockStartEnd() {
            return b_lock_start_end;
        }

        public int GetDWHeight() {
            if (data == null) {
                return 0;
            }

            return data.GetHight();
        }

        public int GetDWWidth() {
            if (data == null) {
                return 0;
            }

            return data.GetLength();
        }

        public int GetDWLDG() {
            if (data == null) {
                return 0;
            }

            return data.GetStartHight();
        }

        /// <summary>
        /// Returns null at this level; a value is only given by an override.
        /// </summary>
        public virtual int? GetGXDoorHeight() {
            return null;
        }

        /// <summary>
        /// When there is no manager, b and pos keep whatever values the caller passed in.
        /// </summary>
        public void CheckCanSetDoorLock(ref bool b, ref Vector2Int pos) {
            if (mng == null) {
                return;
            }

            mng.CheckCanSetDoorLock(ref b, ref pos);
        }

        public void CheckCanSetMenMei(ref bool b_menmei, ref int menmei_h_qian, ref int menmei_h_hou) {
            if (mng == null) {
                return;
            }

            mng.CheckCanSetMenMei(ref b_menmei, ref menmei_h_qian, ref menmei_h_hou);
        }

        public CDoorWindow GetApplyData() {
            return data;
        }

        /// <summary>
        /// Sets both old_belong and cur_belong to the same wall, so the drawing starts with no
        /// pending wall move.
        /// </summary>
        public void SetApplyData(CDoorWindow data, NewWallMng belong) {
            this.data = data;
            this.old_belong = belong;
            this.cur_belong = belong;
        }

        /// <summary>
        /// Returns an empty list, not null, for an unbound drawing.
        /// </summary>
        public override List<object> GetPrtObjs() {
            List<object> l = new List<object>();
            if (data == null) {
                return l;
            }

            l.Add(data);
            return l;
        }

        #endregion

        /// <summary>
        /// 转向切换
        /// </summary>
        public void ChangeForward() {
            if (data == null) {
                return;
            }

            data.ChangeForward();
        }

        /// <summary>
        /// Only cur_belong changes; old_belong keeps the wall the item was bound to.
        /// </summary>
        public void SetBelong(NewWallMng belong) {
            this.cur_belong = belong;
        }

        public void SetLength(int len) {
            this.len = len;
        }

        public void SetDis(int dis) {
            this.dis = dis;
        }

        public void SetForwardType(int ftype) {
            this.ftype = ftype;
        }

        public void SetThickness(int thickness, int thickness_down) {
            this.thickness = thickness;
            this.thickness_down = thickness_down;
        }

        public void SetWallLineStart(Vector2 p) {
            this.wp1 = p;
        }

        public void SetWallLineEnd(Vector2 p) {
            this.wp2 = p;
        }

        /// <summary>
        /// Moves the start edge to the cursor's projection on the wall centre line while the end
        /// edge stays fixed. Example: dis 1500, len 1000 gives d1 = 1000; a cursor at 800 gives d =
        /// -200, so len becomes 1200 and dis 1400, and the end stays at 2000. b_change is written
        /// only when the move is rejected.
        /// </summary>
        public void ChangeStart(Vector2 cur_wp, ref bool b_change) {
            float temp_dis = this.dis;
            float temp_len = this.len;
            float d1 = temp_dis - temp_len * 0.5f;
            float d2 = WallSubLine.FindPos(cur_belong.GetWallCenterSubLine(), cur_wp);
            // A move smaller than one unit is ignored.
            if (Mathf.Abs(d1 - d2) < 1) {
                b_change = false;
                return;
            }

            float d = d2 - d1;

            // Rejects a drag that would make the width less than 500.
            if (this.len - d < 500) {
                b_change = false;
                return;
            }

            this.len = this.len - d;
            this.dis = this.dis + d * 0.5f;
            InitInfo();
        }

        /// <summary>
        /// Moves the end edge while the start edge stays fixed. Example: dis 1500, len 1000 gives
        /// d1 = 2000; a cursor at 2300 gives d = 300, so len becomes 1300 and dis 1650, and the
        /// start stays at 1000.
        /// </summary>
        public void ChangeEnd(Vector2 cur_wp, ref bool b_change) {
            float temp_dis = this.dis;
            float temp_len = this.len;
            float d1 = temp_dis + temp_len * 0.5f;
            float d2 = WallSubLine.FindPos(cur_belong.GetWallCenterSubLine(), cur_wp);
            if (Mathf.Abs(d1 - d2) < 1) {
                b_change = false;
                return;
            }

            float d = d2 - d1;

            // 检查是否小于最小值
            if (this.len + d < 500) {
                b_change = false;
                return;
            }

            this.len = this.len + d;
            this.dis = this.dis + d * 0.5f;
            InitInfo();
        }

        /// <summary>
        /// Copies the wall line, both thicknesses and the data's length, forward type and dis into
        /// the fields. Nothing changes when the wall, its centre line or the data is missing.
        /// </summary>
        protected void CheckInfo() {
            if (cur_belong == null) {
                return;
            }

            CCenterLine line_info = cur_belong.GetDataRef<CCenterLine>();
            if (line_info == null) {
                return;
            }

            if (line_info.line == null) {
                return;
            }

            bool b1 = cur_belong != null && line_info != null && line_info.line != null;
            bool b2 = data != null;
            if (b1 && b2) {
                wp1 = line_info.line.start.ToVector2();
                wp2 = line_info.line.end.ToVector2();
                thickness = line_info.thickness;
                thickness_down = line_info.thickness_down;

                len = data.length;
                ftype = data.forward_type;
                dis = data.dis;
            }
        }

        /// <summary>
        /// Unbound drawings round dis and len, let CheckDWInfo adjust them and keep the result.
        /// Bound drawings first write the rounded values into data, because that CheckDWInfo
        /// overload works on the data, and then read the adjusted values back.
        /// </summary>
        public void Check() {
            if (data == null) {
                int dis_int = Mathf.RoundToInt(dis);
                int len_int = Mathf.RoundToInt(len);
                GLDrawObj2DHouseDWPC.CheckDWInfo(cur_belong, ref dis_int, ref len_int, ref cut_len_start,
                    ref cut_len_end);
                dis = dis_int;
                len = len_int;
            }
            else {
                data.dis = Mathf.RoundToInt(dis);
                data.length = Mathf.RoundToInt(len);
                GLDrawObj2DHouseDWPC.CheckDWInfo(cur_belong, data, ref cut_len_start, ref cut_len_end);
                dis = data.dis;
                len = data.length;
            }
        }

        /// <summary>
        /// Integer average of the two side thicknesses; for example 241 and 240 give 240.
        /// </summary>
        protected int GetRectThickness() {
            int t = (thickness + thickness_down) / 2;
            return t;
        }

        /// <summary>
        /// Straight-line edge points measured from wp1 along the wall direction. If wp1 equals wp2,
        /// the direction normalises to zero and both points fall on wp1.
        /// </summary>
        protected void GetRectCenterStartEnd(ref Vector2 start2, ref Vector2 end2) {
            Vector2 dir = (wp2 - wp1).normalized;
            start2 = wp1 + dir * (this.dis - this.len * 0.5f);
            end2 = wp1 + dir * (this.dis + this.len * 0.5f);
        }

        /// <summary>
        /// Places the edges along dir2 from temp_wp1 and then shifts them sideways to the middle of
        /// the two wall faces. Example: thickness 240 and thickness_down 120 give (start + n*120 +
        /// start - n*60) / 2 = start + n*30 along dir2_90.
        /// </summary>
        protected void GetRectCenterStartEnd(int temp_thickness, Vector2 temp_wp1, Vector2 temp_wp2, Vector2 dir2,
            Vector2 dir2_90, float temp_dis, float temp_len, ref Vector2 start2, ref Vector2 end2) {
            start2 = temp_wp1 + dir2 * (temp_dis - temp_len / 2.0f);
            end2 = start2 + dir2 * temp_len;
            start2 = (start2 + dir2_90.normalized * this.thickness / 2.0f +
                      start2 - dir2_90.normalized * this.thickness_down / 2.0f) / 2.0f;
            end2 = (end2 + dir2_90.normalized * this.thickness / 2.0f +
                    end2 - dir2_90.normalized * this.thickness_down / 2.0f) / 2.0f;
        }

        /// <summary>
        /// 画门的基础矩形，用于画出门在墙上的大概位置
        /// </summary>
        protected void GetDoorDrawMainRect(Vector2 start2, Vector2 end2, int temp_thickness) {
            // 画一个矩形；
            var fills = AddFillAndOutLines2DRect(start2, end2,
                temp_thickness, GLDrawObjColorType.e_color_white255,
                GLDrawObjColorType.e_color_white255,
                true,
                GLDrawObjColorType.e_color_153_153_153_255,
                GLDrawObjColorType.e_color_255_128_64_255,
                null, 2);

            // Adds the line along the opening on top of the filled rectangle.
            var line = AddPathLine2D(new List<Vector2>() { start2, end2 },
                GLDrawObjColorType.e_color_153_153_153_255,
                GLDrawObjColorType.e_color_255_128_64_255,
                null, 2);

            // The curve is applied to the sub-objects after they are added, bending them in place
            // to follow the wall.
            ApplyCurve(fills);
            ApplyCurve(line);
        }

        /// <summary>
        /// 根据参数绘制（折叠）门窗
        /// </summary>
        /// <param name="mb_hd">门板的厚度</param>
        /// <param name="temp_ftype">开启类型：1 顺时针打开；2 逆时针打开；3 顺时针折叠；4 逆时针折叠</param>
        protected void GetDoorWindowDrawFanMB(Vector2 start2, Vector2 end2, int mb_hd, int temp_ftype) {
            // The swing fan is added before the leaf, and both use the same hinge and angle rules
            // for each opening type.
            GetDoorWindowDrawFan(start2, end2, temp_ftype);
            GetDoorWindowDrawMB(start2, end2, mb_hd, temp_ftype);
        }

        /// <summary>
        /// Builds the swing area as one polygon: the two curved edge points, nine intermediate
        /// points on an arc around the pivot point "other", and the rotated free edge. The polygon
        /// is then triangulated, filled and outlined.
        /// </summary>
        protected void GetDoorWindowDrawFan(Vector2 start2, Vector2 end2, int temp_ftype) {
            var vs = new List<Vector2>() { start2, end2 };
            vs = ApplyCurve(vs);

            // By default the pivot is the first point and the arc starts at the last point. The
            // nishizhen cases swap them, and the zhedie cases flip the sweep direction.
            Vector2 center = vs[vs.Count - 1];
            Vector2 other = vs[0];
            float angle = 90;
            bool b_start = true; //扇对应起点 or 终点
            List<Vector2> ds = new List<Vector2>();
            // Ten steps of a ±90 degree sweep give 9 degree increments; i runs from 1 to 9, so the
            // arc excludes both ends.
            int split = 10;
            if (temp_ftype == NewDoorWindowMng.f_forward_shunshizhen_fan) {
            }
            else if (temp_ftype == NewDoorWindowMng.f_forward_nishizhen_fan) {
                // 逆时针开门，换个绘制顺序
                center = vs[0];
                other = vs[vs.Count - 1];
                angle = -90;
                b_start = false;
            }
            else if (temp_ftype == NewDoorWindowMng.f_forward_shunshizhen_zhedie) {
                angle = -90;
            }
            else if (temp_ftype == NewDoorWindowMng.f_forward_nishizhen_zhedie) {
                // 逆时针折叠，换个绘制顺序
                center = vs[0];
                other = vs[vs.Count - 1];
                b_start = false;
            }

            float angle_temp = angle / split;
            for (int i = 1; i < split; i++) {
                Vector2 dir = center - other;
                Vector2 temp_dir = GeometryHelper.Rotate(dir, angle_temp * i);
                Vector2 d = other + temp_dir;
                ds.Add(d);
            }

            // Rotating both edge points about the pivot leaves the pivot itself unchanged, so that
            // duplicate is removed: index 0 when the pivot is first, the last index otherwise.
            var orginPoints = GeometryHelper.RotateByAngel(vs, other, angle);
            if (b_start) {
                orginPoints.RemoveAt(0);
            }
            else {
                orginPoints.RemoveAt(orginPoints.Count - 1);
                // The arc is reversed when the pivot is last, so the points still run in order
                // around the outline.
                ds.Reverse();
            }

            orginPoints.Reverse();
            // Orders the polygon so the arc and the rotated edge join the original edge without
            // crossing. For the fan and zhedie clockwise cases, the arc goes first.
            if (temp_ftype == NewDoorWindowMng.f_forward_shunshizhen_fan) {
                vs.AddRange(ds);
                vs.AddRange(orginPoints);
            }
            else if (temp_ftype == NewDoorWindowMng.f_forward_nishizhen_fan) {
                vs.AddRange(orginPoints);
                vs.AddRange(ds);
            }
            else if (temp_ftype == NewDoorWindowMng.f_forward_shunshizhen_zhedie) {
                vs.AddRange(ds);
                vs.AddRange(orginPoints);
            }
            else if (temp_ftype == NewDoorWindowMng.f_forward_nishizhen_zhedie) {
                vs.AddRange(orginPoints);
                vs.AddRange(ds);
            }

            // Triangulates the outline with an empty hole list.
            TriangleInfo ti = P2tHelper.GetTriangles(vs, new List<List<Vector2>>(), 1f);
            AddFill2D(ti.points, ti.triangles, GLDrawObjColorType.e_color_white150, GLDrawObjColorType.e_color_white150);
            AddPolygonLine2D(vs,
                GLDrawObjColorType.e_color_153_153_153_255,
                GLDrawObjColorType.e_color_255_128_64_255,
                null, 2);
        }

        /// <summary>
        /// Draws the leaf as a rectangle of thickness mb_hd along the opening. It bends the
        /// rectangle to the wall, then turns it 90 degrees about the same hinge the fan uses, so
        /// the leaf stands at the open edge of the fan.
        /// </summary>
        protected void GetDoorWindowDrawMB(Vector2 start2, Vector2 end2, int mb_hd, int temp_ftype) {
            List<Vector2> vs = null;
            List<int> ts = null;
            List<Vector2> old_vs = null;
            GLDrawObjPolygon.Get2D_Rect(start2, end2, mb_hd, ref vs, ref ts, ref old_vs);
            // The curve is applied before the rotation, so the bent leaf is turned as a rigid
            // shape; the fill and its outline are both transformed.
            ApplyCurve(ref vs, ref ts);
            old_vs = ApplyCurve(old_vs);

            var vs2 = new List<Vector2>() { start2, end2 };
            vs2 = ApplyCurve(vs2);
            Vector2 center = vs2[0];

            float angle = 90;
            if (temp_ftype == NewDoorWindowMng.f_forward_shunshizhen_fan) {
            }
            else if (temp_ftype == NewDoorWindowMng.f_forward_nishizhen_fan) {
                center = vs2[vs2.Count - 1];
                angle = -90;
            }
            else if (temp_ftype == NewDoorWindowMng.f_forward_shunshizhen_zhedie) {
                angle = -90;
            }
            else if (temp_ftype == NewDoorWindowMng.f_forward_nishizhen_zhedie) {
                center = vs2[vs2.Count - 1];
            }

            vs = GeometryHelper.RotateByAngel(vs, center, angle);
            old_vs = GeometryHelper.RotateByAngel(old_vs, center, angle);

            AddFill2D(vs, ts,
                GLDrawObjColorType.e_color_153_153_153_255,
                GLDrawObjColorType.e_color_255_128_64_255);
            AddPolygonLine2D(old_vs,
                GLDrawObjColorType.e_color_153_153_153_255,
                GLDrawObjColorType.e_color_255_128_64_255,
                null, 2);
        }

        /// <summary>
        /// Delegates to the four-argument overload with the same edge points, leaf thickness and
        /// opening type.
        /// </summary>
        protected void GetDoorWindowDrawFanMB(Vector2 start2, Vector2 end2,
            Vector2 dir2_90, Vector2 dir2, float temp_len, int mb_hd, int temp_ftype) {
            GetDoorWindowDrawFanMB(start2, end2, mb_hd, temp_ftype);
        }

        /// <summary>
        /// Registers the curved edge points as the start and end drag handles used by ChangeStart
        /// and ChangeEnd.
        /// </summary>
        protected void AddDWPoint(Vector2 start2, Vector2 end2, int temp_thickness_start, int temp_thickness_end) {
            start2 = ApplyCurve(start2);
            end2 = ApplyCurve(end2);
            AddDWPCPoint(GLDrawObjCtrlType.dw_start_move, GLDrawObjCtrlType.dw_end_move, start2, end2);
        }

        /// <summary>
        /// Rebuilds the curve data after the base refresh, so the drawing follows the wall's
        /// current centre line.
        /// </summary>
        public override void InitInfo() {
            base.InitInfo();
            InitCurvedData();
        }

        /// <summary>
        /// A curve is set up only when the wall's centre line has more than two path points and is
        /// not a LineOpenStraight. The paths are scaled by 0.001 first, matching the scaling every
        /// ApplyCurve overload uses.
        /// </summary>
        protected void InitCurvedData() {
            if (cur_belong != null && cur_belong.GetCenterLine() != null &&
                cur_belong.GetCenterLine().GetPaths() != null &&
                cur_belong.GetCenterLine().GetPaths().Count > 2 &&
                (cur_belong.GetCenterLine() is LineOpenStraight) == false) {
                cdata = new CurvedData(
                    GeometryHelper.Zoom(cur_belong.GetCenterLine().GetPaths(), 0.001f),
                    0, 0.04f);
            }
            else {
                cdata = null;
            }
        }

        /// <summary>
        /// Bends each sub-object in place; null entries are handled by the single-object overload.
        /// </summary>
        protected void ApplyCurve(List<GLDrawObjSubBase> o) {
            if (cdata == null) {
                return;
            }

            if (o == null) {
                return;
            }

            for (int i = 0; i < o.Count; i++) {
                ApplyCurve(o[i]);
            }
        }

        protected void ApplyCurve(GLDrawObjSubBase o) {
            if (cdata == null) {
                return;
            }

            if (o == null) {
                return;
            }

            o.Curved(cdata);
        }

        /// <summary>
        /// Returns the same list when there is no curve; otherwise returns a new list scaled down,
        /// bent and scaled back by 1000.
        /// </summary>
        List<Vector2> ApplyCurve(List<Vector2> target) {
            if (cdata == null) {
                return target;
            }

            if (target == null) {
                return target;
            }

            var vs = GeometryHelper.Zoom(target, 0.001f);
            cdata.CurvedLine(ref vs);
            return GeometryHelper.Zoom(vs, 1000f);
        }

        /// <summary>
        /// Same 1/1000 and ×1000 scaling as the list overload, for a single point.
        /// </summary>
        Vector2 ApplyCurve(Vector2 target) {
            if (cdata == null) {
                return target;
            }

            var vs = target / 1000f;
            vs = cdata.CurvedPoint(vs);
            return vs * 1000f;
        }

        /// <summary>
        /// Both vertices and triangle indices are passed by ref because CurvedFill may change both;
        /// the vertices come back at the original scale.
        /// </summary>
        void ApplyCurve(ref List<Vector2> old_vs_mm, ref List<int> old_ts) {
            if (cdata == null) {
                return;
            }

            if (old_vs_mm == null || old_ts == null) {
                return;
            }

            var vs = GeometryHelper.Zoom(old_vs_mm, 0.001f);
            cdata.CurvedFill(ref vs, ref old_ts);
            old_vs_mm = GeometryHelper.Zoom(vs, 1000f);
        }
    }
}
