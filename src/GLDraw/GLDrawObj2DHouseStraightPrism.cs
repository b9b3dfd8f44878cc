/*
 * Draws and edits the 2D plan outline of a straight prism, a box extruded between a start height
 * and an end height. Each instance wraps a scene manager (mngbase) that owns the polygon, angle
 * and transform, and a data object (database) that holds the heights. Edits from the plan are
 * written back through that manager, followed by a call to Init. Moves and rotations follow a
 * Begin, Drag, End order, with state kept in fields between the calls. For cross beams and half
 * walls, the outline can be rebuilt from a long strip clipped against the room outline, so the
 * object follows the wall it sits on.
 */
using System.Collections.Generic;// List<>
using UnityEngine;// Vector3
using Data.House.Client; // CStraightPrism
using Data.Common; // DOpenLine
using DOpenLines = System.Collections.Generic.List<Data.Common.DOpenLine>;// List<DOpenLine> 
using Tool;
using ClipperLib;

namespace GLDraw
{
    /// <summary>
    /// 直体棱柱边框
    /// </summary>
    public class GLDrawObj2DHouseStraightPrism : GLDrawObj2DHouseBound, IGLDrawObjChooseInfoStraightPrism
    {
        /// <summary>
        /// Gathers the polygon points of every straight prism in the list, skipping other types,
        /// those without a manager and empty polygons. It returns the centre of all those points
        /// converted from millimetres to metres, or null when no point was found.
        /// </summary>
        public override System.Nullable<Vector2> GetObjCenterM2(List<GLDrawObj2D> list)
        {
            if (list == null || list.Count == 0) return null;
            List<Vector2> mmpols = new List<Vector2>();
            for (int i = 0; i < list.Count; i++)
            {
                GLDrawObj2DHouseStraightPrism obj2d = list[i] as GLDrawObj2DHouseStraightPrism;
                if (obj2d == null) continue;
                if (obj2d.mngbase == null) continue;
                List<Vector2> pol = obj2d.mngbase.GetPolygon();
                if (pol == null || pol.Count == 0) continue;
                mmpols.AddRange(pol);
            }
            if (mmpols.Count == 0) return null;
            Vector2 m_c = GeometryHelper.GetCenter(mmpols) / 1000.0f;
            mmpols.Clear(); mmpols = null;
            return m_c;
        }
        public override System.Nullable<Vector2> GetObjSizeM2(List<GLDrawObj2D> list)
        {
            // Same gathering as GetObjCenterM2, but returns the size of the bounds of the pooled
            // points in metres, for example 3000 by 240 mm giving (3.0, 0.24).
            if (list == null || list.Count == 0) return null;
            List<Vector2> mmpols = new List<Vector2>();
            for (int i = 0; i < list.Count; i++)
            {
                GLDrawObj2DHouseStraightPrism obj2d = list[i] as GLDrawObj2DHouseStraightPrism;
                if (obj2d == null) continue;
                if (obj2d.mngbase == null) continue;
                List<Vector2> pol = obj2d.mngbase.GetPolygon();
                if (pol == null || pol.Count == 0) continue;
                mmpols.AddRange(pol);
            }
            if (mmpols.Count == 0) return null;
            Vector2 m_s = GeometryHelper.GetBoundsSize(mmpols) / 1000.0f;
            mmpols.Clear(); mmpols = null;
            return m_s;
        }


        /// <summary>
        /// Scene-side manager for this prism; every geometry change below goes through it and then
        /// calls its Init to rebuild.
        /// </summary>
        public NewStraightPrismMng mngbase { get; protected set; }
        // 设计数据
        public CStraightPrism database { get; protected set; }// 准设计数据

        /// <summary>
        /// Binds the manager and takes its data reference; the data stays null when the manager
        /// fails its implicit bool test.
        /// </summary>
        protected void InitBase(NewStraightPrismMng mng)
        {
            SetIsChange(false);
            mngbase = mng;
            if (mngbase) database = mngbase.GetDataRef<CStraightPrism>();// 直接拿准数据！禁止调用 根据設計數據挪算
        }

        #region IGLDrawObjChooseInfoStraightPrism
        // 直体棱柱
        public int IGetHeight()
        {
            // Heights are read from the data object and report 0 while no data is bound.
            if (database == null) return 0;
            return database.GetStraightPrismHigh();
        }
        public int IGetStartHeight()
        {
            if (database == null) return 0;
            return database.GetStraightPrismStartHigh();
        }

        /// <summary>
        /// Length and width come from the base class bounds, not from the data.
        /// </summary>
        public int IGetLength()
        {
            return GetLength();
        }
        public int IGetWidth()
        {
            return GetWidth();
        }

        // 锚点定位参数
        public int? IGetAnchorLeftRight()
        {
            // Nullable: null means no anchor offset has been set on this axis.
            return anchor_left_right;
        }
        public int? IGetAnchorForwardBack()
        {
            return anchor_forward_back;
        }


        // 设置属性
        public bool ISetHeight(int l)
        {

            // Returns false without changing anything when the height is unchanged, or when there
            // is no data, manager or enclosing layer manager.
            if (database == null) return false;
            if (mngbase == null) return false;
            if (database.GetStraightPrismHigh() == l) return false;
            NewHouseOneLayerMng layer_mng = mngbase.FindMngByParents<NewHouseOneLayerMng>();
            if (layer_mng == null) return false;

            // A cross beam whose top lies within 5 mm of the layer top is kept hung from the
            // ceiling: its new height is capped at 5 mm below the layer top, and its start is
            // lowered so that its top stays put.
            if (database is CHengLiang)
            {
                int layer_start_height = layer_mng.GetLayerStartHeight();
                int layer_height = layer_mng.GetLayerHeight();
                int layer_end_height = layer_start_height + layer_height;
                int liang_end_height = database.GetStraightPrismStartHigh() + database.GetStraightPrismHigh();
                // Example: layer from 0 to 2800, beam starting at 2400 with height 400 ends at
                // 2800. A request for 3000 is capped to 2795, so the start becomes 5.
                if (Mathf.Abs(layer_end_height - liang_end_height) <= 5)
                {
                    if (l > layer_end_height - 5) l = layer_end_height - 5;
                    int liang_start_height = liang_end_height - l;
                    database.SetStartHeight(liang_start_height);
                }
            }

            // The manager is rebuilt only when the data accepted the new height.
            bool b = database.SetHeight(l);
            if (b) mngbase.Init();

            return b;
        }
        public bool ISetStartHeight(int l)
        {
            if (database == null) return false;
            // Mirror of ISetHeight: here the start is requested and the height is derived from it.
            if (database.GetStraightPrismStartHigh() == l) return false;
            NewHouseOneLayerMng layer_mng = mngbase.FindMngByParents<NewHouseOneLayerMng>();
            if (layer_mng == null) return false;

            if (database is CHengLiang)
            {
                int layer_start_height = layer_mng.GetLayerStartHeight();
                int layer_height = layer_mng.GetLayerHeight();
                int layer_end_height = layer_start_height + layer_height;
                int liang_end_height = database.GetStraightPrismStartHigh() + database.GetStraightPrismHigh();
                if (Mathf.Abs(layer_end_height - liang_end_height) <= 5)
                {
                    // Example: beam top at 2800 and requested start 2600 give a height of 200. A
                    // request above 2795 is first capped to 2795.
                    if (l > layer_end_height - 5) l = layer_end_height - 5;
                    int liang_height = liang_end_height - l;
                    database.SetHeight(liang_height);
                }
            }

            bool b = database.SetStartHeight(l);
            if (b) mngbase.Init();
            return b;
        }
        public bool ISetLength(int i)
        {
            if (mngbase == null) return false;
            // Lengths below 20 mm are raised to 20 before scaling.
            if (i < 20) i = 20;
            // The new length becomes an X scale factor, for example 1500 / 1000 = 1.5. The polygon
            // is zoomed about the anchor point along the object's own right and forward axes, so
            // only the length changes.
            float scale_x = i * 1.0f / GetLength();
            float scale_y = 1.0f;
            mngbase.ZoomPolygon(scale_x, scale_y, anchor2d_mm, right2.normalized, forward2.normalized);
            mngbase.Init();
            return true;
        }
        public bool ISetWidth(int i)
        {
            if (mngbase == null) return false;
            if (i < 20) i = 20;
            float scale_x = 1.0f;
            // Same as ISetLength but scales along the forward axis only.
            float scale_y = i * 1.0f / GetWidth();
            mngbase.ZoomPolygon(scale_x, scale_y, anchor2d_mm, right2.normalized, forward2.normalized);
            mngbase.Init();
            return true;
        }
        public bool ISetAnchorLeftRight(int s)
        {
            // Setting the same anchor value again reports no change. Otherwise InitInfo recomputes
            // the bounds and anchor point.
            if (anchor_left_right == s) return false;
            anchor_left_right = s;
            InitInfo();

            return true;
        }
        public bool ISetAnchorForwardBack(int s)
        {
            if (anchor_forward_back == s) return false;
            anchor_forward_back = s;
            InitInfo();
            return true;
        }


        // 切割
        public void Cut(System.Action<bool> callback)
        {
            // The callback gets false right away when there is no manager, or when the polygon has
            // fewer than 3 points and so cannot enclose an area.
            if (mngbase == null)
            {
                if (callback != null) callback(false);
                return;
            }
            List<Vector2> pol_mm = mngbase.GetPolygon();
            if (pol_mm == null || pol_mm.Count < 3)
            {
                if (callback != null) callback(false);
                return;
            }
            // Cut range runs from the start height to start plus height, in the same millimetre
            // units as the polygon.
            int start_height = mngbase.GetStraightPrismStartHigh();
            int end_height = start_height + mngbase.GetStraightPrismHigh();
            // The result of the scene cut is passed straight to the caller's callback, if one was
            // given.
            FCLComm.CutFootFunScene(pol_mm, start_height, end_height, (value) =>
            {
                if (callback != null)
                {
                    callback(value);
                }
            });
        }


        #endregion


        #region 初始信息

        public float GetAngle()
        {
            if (mngbase == null) return 0;
            return mngbase.GetAngle();
        }
        public override void InitInfo()
        {
            // Rebuilds the displayed bounds from the manager's current polygon and angle.
            Clear();
            if (mngbase == null) return;
            if (mngbase.transform == null) return;
            Vector3 tran_p = mngbase.transform.position;//横粱物理位置
            // The transform position is in metres on the x/z plane; multiplying by 1000 gives the
            // millimetre offset that is added to the polygon points.
            Vector2 dpos = new Vector2(tran_p.x, tran_p.z) * 1000.0f;
            pol = mngbase.GetPolygon();
            InitInfoBounds(dpos, pol, mngbase.GetAngle());
        }


        /// <summary>
        /// Translates the polygon by dpos and derives the object's right and forward axes from the
        /// angle. Forward is right turned by 90 degrees. It then hands the translated points to the
        /// base bounds setup.
        /// </summary>
        void InitInfoBounds(Vector2 dpos, List<Vector2> pol_mm, float f_angle, bool b_rotate = false)
        {
            if (pol_mm == null) return;
            List<Vector2> od_pol_mm = new List<Vector2>();
            for (int i = 0; i < pol_mm.Count; i++)
            {
                od_pol_mm.Add(pol_mm[i] + dpos);
            }
            right2 = GeometryHelper.Rotate(Vector2.right, f_angle);
            forward2 = GeometryHelper.Rotate(right2, 90.0f);
            InitInfoBounds(od_pol_mm, b_rotate);
        }
        #endregion


        #region override


        /// <summary>
        /// Every handle flag is switched on, so all edge, corner and rotate handles are shown for
        /// this object.
        /// </summary>
        public override void CheckShowDraw(ref bool zs, ref bool zx, ref bool ys, ref bool yx, ref bool zz, ref bool yz,
                        ref bool sz, ref bool xz, ref bool r)
        {
            zs = true; zx = true; ys = true; yx = true;
            zz = true; yz = true; sz = true; xz = true;
            r = true;
        }

        protected override bool CheckSingeObj()
        {
            return true; // 横梁永远单选
        }

        /// <summary>
        /// True only for cross-beam and half-wall managers; these are the types whose outline
        /// follows the room walls while being moved.
        /// </summary>
        bool CheckStraightPrism2DAdaptPolygon()
        {
            if (mngbase != null)
            {
                if (mngbase is NewHengLiangMng) return true;
                if (mngbase is NewHalfWallMng) return true;
            }

            return false;
        }


        public override void MoveTransformBegin()
        {
            if (mngbase == null) return;
            if (mngbase.transform == null) return;
            // Snapshot taken at drag start. The drag works from the centre, polygon and angle
            // stored here, not from the live values.
            old_center = c_mm;
            old_pol = new List<Vector2>();
            old_pol.AddRange(mngbase.GetPolygon());
            old_angel = mngbase.GetAngle();
            b_adapt_polygon = CheckStraightPrism2DAdaptPolygon();
            old_maxw = max_w_mm;
            // For wall-following types, only the shorter side of the bounds is kept. When the
            // bounds are wider than they are tall, the stored angle gains 90 degrees, which turns
            // the strip built during the drag.
            if (b_adapt_polygon)
            {
                old_maxw = Mathf.Min(max_w_mm, max_h_mm);
                if (max_w_mm > max_h_mm) old_angel += 90;
            }
        }


        public override void MoveTransformDrag(List<Vector2> room_pol, List<List<Vector2>> ps, Vector2 w_point_mm, Vector2 move_down_pos_mm)
        {
            // Candidate centre is the start centre moved by the mouse travel since the button went
            // down.
            Vector2 offset = w_point_mm - move_down_pos_mm;
            Vector2 dc = old_center + offset;
            bool inroom = false;
            // Without a room, a 4000 mm square centred on the candidate centre and aligned with
            // the start angle stands in as the room. With it, the point-in-room test still has an
            // outline to use.
            if (room_pol == null)
            {
                // 增加个横向大墙
                Vector2 right = GeometryHelper.Rotate(Vector2.right, old_angel);
                Vector2 forward = GeometryHelper.Rotate(right, 90);
                Vector2 lf = dc + forward.normalized * 2000;
                Vector2 lb = dc - forward.normalized * 2000;
                room_pol = new List<Vector2>()
                {
                    lf - right.normalized * 2000, lf + right.normalized * 2000,
                    lb + right.normalized * 2000, lb - right.normalized * 2000,
                };
            }
            if (room_pol != null)
            {
                inroom = GeometryHelper.CheckInPolygon(room_pol, w_point_mm, 1.0f); // 点在房间内
            }

            // The room outline is never null here, so wall following happens only for adapting
            // types whose mouse point lies inside the room.
            b_not_adapt_polygon = !(b_adapt_polygon && room_pol != null && inroom);
            if (b_not_adapt_polygon)//不在跟随墙上
            {
                // The base class computes dpos and dangel; only the transform is moved here, and
                // the data is written in MoveTransformEnd.
                base.MoveTransformDrag(room_pol, ps, w_point_mm, move_down_pos_mm);
                if (mngbase == null) return;
                MoveObj(mngbase.transform, old_center, dpos, dangel); // 鼠标移动有误差 
            }
            else//在跟随墙上
            {
                Vector2 right = GeometryHelper.Rotate(Vector2.right, old_angel);
                Vector2 forward = GeometryHelper.Rotate(right, 90);
                if (mngbase != null)
                {
                    // Builds a strip centred on the candidate centre, reaching old_maxw to each
                    // side and 20000 mm along the right axis. For example, with old_maxw = 240 the
                    // strip is 480 mm wide and 40000 mm long.
                    Vector2 lf = dc + forward.normalized * old_maxw;
                    Vector2 lb = dc - forward.normalized * old_maxw;
                    List<Vector2> obj_pol = new List<Vector2>()
                    {
                        lf - right.normalized * 20000, lf + right.normalized * 20000,
                        lb + right.normalized * 20000, lb - right.normalized * 20000,
                    };
                    List<List<Vector2>> sub = new List<List<Vector2>>() { room_pol };
                    // The room outline is passed through ClipperHelper.Offset and then intersected
                    // with the strip using even-odd fill. The resulting pieces are the stretches
                    // of the strip that fall within that outline.
                    List<List<Vector2>> offset_polss = ClipperHelper.Offset(sub, 2.0f, 1.0f);
                    List<List<Vector2>> polss = ClipperHelper.Intersection(offset_polss, new List<List<Vector2>>() { obj_pol }, 1, PolyFillType.pftEvenOdd);
                    if (polss == null || polss.Count == 0) return;
                    List<Vector2> pp = polss[0];
                    // When several pieces result, the one whose centre lies closest to the mouse
                    // point is kept.
                    float min_d = float.MaxValue;
                    for (int i = 0; i < polss.Count; i++)
                    {
                        float d = Vector2.Distance(GeometryHelper.GetCenter(polss[i]), w_point_mm);
                        if (d < min_d) { pp = polss[i]; min_d = d; }
                    }

                    // The kept piece replaces the displayed bounds directly, unlike the
                    // non-following branch, which only moves the transform.
                    Clear();
                    InitInfoBounds(pp, false);
                    last_inter_liang_wall = pp;// 记录上次横梁与房间交集
                    /*------ 更新数据 ------*/
                    DOpenLines lines = new DOpenLines();
                    // Turns the closed ring into straight edges; the modulo joins the last point
                    // back to the first.
                    for (int i = 0; i < last_inter_liang_wall.Count; i++)
                    {
                        Vector2 from = last_inter_liang_wall[i];
                        Vector2 to = last_inter_liang_wall[(i + 1) % last_inter_liang_wall.Count];
                        lines.Add(new DOpenLine((int)Data.Common.EnumLineType.straight, from, to));
                    }
                    // Data is rewritten during the drag itself, keeping the current start and
                    // height, so MoveTransformEnd has no data to write for this branch.
                    database.InitDefault(database.start_high, database.high, lines);
                    mngbase.Init();
                }
            }

        }
        // 是否跟随多边形
        bool b_not_adapt_polygon = false;// 不自动重新组织为矩形数据
        /// <summary>
        /// Last clipped piece produced while following a wall.
        /// </summary>
        List<Vector2> last_inter_liang_wall = null;// 上次横梁与房间交集
        /// <summary>
        /// Writes the pending move only for the non-following case. It then clears the transform,
        /// because the move now lives in the data and a leftover transform would shift the rebuilt
        /// object a second time.
        /// </summary>
        public override void MoveTransformEnd()
        {
            if (mngbase == null) return;
            /*---- 更新数据 ----*/
            if (b_not_adapt_polygon)
            {
                // Rotation and move use the start angle and centre plus the deltas the base class
                // computed during the drag.
                mngbase.SetRotateData(old_angel + dangel, old_center, null);
                mngbase.MoveDataOnly(new Vector3(dpos.x, 0, dpos.y));
                base.MoveTransformEnd(); // 数据矩形化
            }
            /*------------------*/
            mngbase.transform.position = Vector3.zero;
            mngbase.transform.eulerAngles = Vector3.zero;
            mngbase.Init();
        }


        /// <summary>
        /// Also set by RotateBegin; the rotate drag uses it as the strip half-width in the same way
        /// as a move.
        /// </summary>
        float old_maxw;// 鼠标拖动开始时 最大边长(不旋转)

        // 删除
        public virtual void Delete()
        {
            // Deletion is left entirely to the manager.
            if (mngbase == null) return;
            mngbase.Delete();
        }
        #endregion


        #region 拖动边线(显示)


        // 鼠标拖动 边线改变长宽
        public void InitInfoOnZoomPolygonDrag(Vector2 cur_mm, bool b_x, bool by)
        {
            // Preview only: the bounds are redrawn from a zoomed copy of the polygon, and the
            // manager's data is left unchanged.
            Clear();
            float scale_x = 1.0f;
            float scale_y = 1.0f;
            // GetBL fills both scale factors from the cursor position; an axis whose flag is false
            // is reset to 1 so it keeps its size.
            GetBL(cur_mm, ref scale_x, ref scale_y);
            if (!b_x) scale_x = 1.0f;
            if (!by) scale_y = 1.0f;
            if (mngbase == null) return;
            if (mngbase.transform == null) return;
            Vector3 p3d = mngbase.transform.position;
            Vector2 dpos = new Vector2(p3d.x, p3d.z) * 1000;
            // -------------------------
            List<Vector2> new_pol_mm = Math.ZoomPoint(mngbase.GetPolygon(), scale_x, scale_y, bound_point_target_dm, bound_dir_x.normalized, bound_dir_y.normalized);
            // The zoomed copy is shown with the same position offset and angle as InitInfo uses.
            InitInfoBounds(dpos, new_pol_mm, mngbase.GetAngle());
            // -------------------------
        }

        // 鼠标拖动 边线 执行
        public void DragBoundLeftDownEnd(Vector2 cur_mm, bool b_x, bool by)
        {
            // 准备 填充数据
            float scale_x = 1.0f;
            float scale_y = 1.0f;
            // Recomputes the same factors as the preview, so the committed size matches what was
            // last shown.
            GetBL(cur_mm, ref scale_x, ref scale_y);
            if (!b_x) scale_x = 1.0f;
            if (!by) scale_y = 1.0f;
            // 更新数据
            mngbase.ZoomPolygon(scale_x, scale_y, bound_point_target_dm, bound_dir_x.normalized, bound_dir_y.normalized);
            // 边界缩放参数 归零
            old_dx = 0;
            // The base class's stored edge-drag offsets are reset so the next edge drag starts
            // from zero.
            old_dy = 0;
            // Rebuilds the manager after the zoom has changed its polygon.
            mngbase.Init();
        }
        #endregion

        #region 旋转
        /// <summary>
        /// 旋转开始时 保存数据
        /// </summary> 
        public override void RotateBegin()
        {
            base.RotateBegin();
            // Like MoveTransformBegin, this keeps only the shorter side of the box as the strip
            // width.
            old_maxw = Mathf.Min(max_w_mm, max_h_mm);
        }




        // 旋转拖动
        public void RotateDrag(Vector2 cur_mm, List<Vector2> room_pol)
        {
            // The local c_mm is the rotation centre r_c from the base class and shadows the field
            // of the same name.
            Clear();
            Vector2 c_mm = r_c;
            if (mngbase == null) return;
            if (mngbase.transform == null) return;
            Vector3 p3d = mngbase.transform.position;
            Vector2 dpos = new Vector2(p3d.x, p3d.z) * 1000;
            Vector2 d_mm = cur_mm - c_mm;
            // 0. 计算鼠标到中心的角度
            int i_angle = Mathf.RoundToInt(GeometryHelper.TakeAngle(GeometryHelper.AngleFromTo(Vector2.right, d_mm.normalized)));
            // Snaps to a multiple of 45 degrees when within 10 degrees of one. Example: 52 becomes
            // 45 and 80 becomes 90, but 60 stays 60 because its remainder of 15 lies between the
            // two thresholds.
            int i45 = i_angle % 45;// 四十五取整
            int i_n = i_angle / 45;
            if (i45 < 10) i_angle = i_n * 45;
            else if (i45 >= 35) i_angle = (i_n + 1) * 45;
            // 1.计算旋转点 将原始数据旋转
            int pivotx_mm = Mathf.RoundToInt(c_mm.x);
            int pivoty_mm = Mathf.RoundToInt(c_mm.y);
            // The polygon is turned by the difference between the snapped angle and the current
            // angle, about the rounded rotation centre.
            List<Vector2> p = Math.RotatePoint(mngbase.GetPolygon(), i_angle - this.mngbase.GetAngle(), pivotx_mm, pivoty_mm);
            List<Vector2> od_pol_mm = p;
            // Cross beams and half walls drop the rotated polygon and use a strip built like the
            // one in MoveTransformDrag, but aligned with the snapped angle and centred on the
            // rotation centre.
            if (this is GLDrawObj2DHouseHengLiang || this is GLDrawObj2DHouseHalfWall)//自动适应跟随墙体
            {
                Vector2 right = GeometryHelper.Rotate(Vector2.right, i_angle);
                Vector2 forward = GeometryHelper.Rotate(right, 90);
                if (mngbase != null)
                {
                    Vector2 lf = c_mm + forward.normalized * old_maxw;
                    Vector2 lb = c_mm - forward.normalized * old_maxw;
                    p = new List<Vector2>()
                    {
                        lf - right.normalized * 20000, lf + right.normalized * 20000,
                        lb + right.normalized * 20000, lb - right.normalized * 20000,
                    };

                }
                // The strip is clipped to the room. Without a room or an intersection, the
                // unclipped strip is kept.
                od_pol_mm = GetAdsorptionRoom(p, room_pol);
            }
            // 2.计算吸附房间 出结果polygon集
            InitInfoBounds(dpos, od_pol_mm, i_angle, true);
        }
        // 旋转终止
        public void RotateEnd(Vector2 cur_mm, List<Vector2> room_pol)
        {
            Vector2 c_mm = r_c;
            Vector2 d_mm = cur_mm - c_mm;
            // 0. 计算鼠标到中心的角度
            int i_angle = Mathf.RoundToInt(GeometryHelper.TakeAngle(GeometryHelper.AngleFromTo(Vector2.right, d_mm.normalized)));
            // Same angle snapping as RotateDrag, so the committed angle matches the preview.
            int i45 = i_angle % 45;// 四十五取整
            int i_n = i_angle / 45;
            if (i45 < 10) i_angle = i_n * 45;
            else if (i45 >= 35) i_angle = (i_n + 1) * 45;
            if (mngbase == null) return;
            // 1.计算旋转点 将原始数据旋转
            int pivotx_mm = Mathf.RoundToInt(c_mm.x);
            int pivoty_mm = Mathf.RoundToInt(c_mm.y);
            // Repeats the preview geometry, then writes it to the data instead of just drawing it.
            List<Vector2> p = Math.RotatePoint(mngbase.GetPolygon(), i_angle - this.mngbase.GetAngle(), pivotx_mm, pivoty_mm);
            List<Vector2> od_pol_mm = p;
            if (this is GLDrawObj2DHouseHengLiang || this is GLDrawObj2DHouseHalfWall)//自动适应跟随墙体
            {
                Vector2 right = GeometryHelper.Rotate(Vector2.right, i_angle);
                Vector2 forward = GeometryHelper.Rotate(right, 90);
                if (mngbase != null)
                {
                    Vector2 lf = c_mm + forward.normalized * old_maxw;
                    Vector2 lb = c_mm - forward.normalized * old_maxw;
                    p = new List<Vector2>()
                    {
                        lf - right.normalized * 20000, lf + right.normalized * 20000,
                        lb + right.normalized * 20000, lb - right.normalized * 20000,
                    };
                }
                od_pol_mm = GetAdsorptionRoom(p, room_pol);
            }
            // 2.计算吸附房间 出结果
            database.InitDefault(od_pol_mm, i_angle);
            mngbase.Init();
            // Rebuild the manager from the new outline and angle, then refresh the bounds shown.
            InitInfo();
        }

        List<Vector2> GetAdsorptionRoom(List<Vector2> target, List<Vector2> room_pol)
        {
            // Returns the target unchanged when there is no target, no room or no overlap.
            if (target == null) return target;
            if (room_pol == null) return target;
            List<List<Vector2>> sub = new List<List<Vector2>>() { room_pol };
            List<List<Vector2>> offset_polss = ClipperHelper.Offset(sub, 2.0f, 1.0f);
            // Offsets the room outline and intersects it with the target polygon, as in
            // MoveTransformDrag.
            List<List<Vector2>> polss = ClipperHelper.Intersection(offset_polss, new List<List<Vector2>>() { target }, 1, PolyFillType.pftEvenOdd);
            if (polss == null || polss.Count == 0) return target;
            List<Vector2> pp = polss[0];
            float min_d = float.MaxValue;
            for (int i = 0; i < polss.Count; i++)
            {
                // c_mm here is the class field, the object's current centre, not the
                // rotation-centre local of the callers. The piece kept is the one whose centre is
                // nearest the object.
                float d = Vector2.Distance(GeometryHelper.GetCenter(polss[i]), c_mm);
                if (d < min_d) { pp = polss[i]; min_d = d; }
            }
            return pp;
        }
        #endregion

        #region 标签
        // 负责改变组位置
        public override bool LableSetGroupPosition(Vector2 pos)
        {
            // NaN or infinite coordinates are rejected before anything is moved.
            if (float.IsNaN(pos.x) || float.IsInfinity(pos.x)) return false;
            if (float.IsNaN(pos.y) || float.IsInfinity(pos.y)) return false;
            // pos is in metres; the difference from the current centre in millimetres is the move.
            // Example: pos (2.5, 1.0) with centre (2000, 1000) moves by (500, 0).
            Vector2 ds = pos * 1000.0f - c_mm;
            this.mngbase.MoveDataOnly(new Vector3(ds.x, 0, ds.y));
            this.mngbase.Init();
            this.InitInfo();
            return true;
        }
        #endregion

        #region 立面图功能的旋转 和 x y 镜像
        public bool CtrlRotate(int angle)
        {
            if (mngbase == null) return false;
            // The manager rotates itself. Unlike SetRotate, the bounds are not refreshed here.
            mngbase.CtrlRotate(angle);
            mngbase.Init();
            return true;
        }
        public bool SetRotate(int angle)
        {
            if (mngbase == null) return false;
            mngbase.SetRotate(angle);
            mngbase.Init();
            // SetRotate also refreshes the displayed bounds through InitInfo after the rebuild.
            InitInfo();
            return true;
        }
        public bool CtrlMirrorX()
        {
            if (mngbase == null) return false;
            // Mirroring is done by the manager and then rebuilt, without refreshing the bounds.
            mngbase.CtrlMirrorX();
            mngbase.Init();
            return true;
        }
        public bool CtrlMirrorY()
        {
            if (mngbase == null) return false;
            mngbase.CtrlMirrorY();
            mngbase.Init();
            return true;
        }
        #endregion
    }
}
