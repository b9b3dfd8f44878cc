/*
 * Gives one spell plate area, held by its manager mng, a presence in the 3D editor. It draws the
 * area's outline loops and, for door areas, lock handles, and it answers selection tests. Nearly
 * every query and edit is passed to mng, or to the close, open or root manager kind reached by a
 * cast, with a fixed default returned when mng is null or of the wrong kind. Move, rotate and drag
 * edits call InitInfo afterwards so the drawing follows the new geometry. Edge-bar and light
 * settings are written to every line of the area, while the matching reads use the first line
 * only.
 */
using Data.SpellPlate;
using ModelClass;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GLDraw
{
    /// <summary>
    /// mng is set once, in the constructor, and every drawing and pass-through reads it from then
    /// on. In this class only the constructor assigns area and data, so later edits through the
    /// manager do not change them here.
    /// </summary>
    public class GLDrawObj3DSpellPlateAre : GLDrawObj3D, IGLDrawObjChooseInfoSpellPlateAre
    {
        /// <summary>
        /// Area of the template outline from GeometryHelper.GetArea. It stays 0 when the manager or
        /// its infobase is missing at construction.
        /// </summary>
        public float area { get; protected set; }
        public SpellPlateAreaMng mng { get; protected set; }
        /// <summary>
        /// The infobase database record, handed to the property side through GetPrtObjs. It stays
        /// null when the manager or infobase was missing at construction.
        /// </summary>
        public CSpellPlateArea data { get; protected set; }

        /// <summary>
        /// cam and mng are assigned before InitInfo runs, and that order matters because InitInfo
        /// reads mng. A null mng still gives a usable object; it just has nothing drawn and reports
        /// defaults everywhere.
        /// </summary>
        public GLDrawObj3DSpellPlateAre(EditorControl3D cam, SpellPlateAreaMng mng) : base()
        {
            this.cam = cam;
            this.mng = mng;
            if (this.mng != null && this.mng.infobase != null)
            {
                this.area = GeometryHelper.GetArea(this.mng.infobase.template_outs);
                this.data = this.mng.infobase.database;
            }
            InitInfo();
        }


        /// <summary>
        /// Uses the renderer's bounds centre. It returns null rather than Vector3.zero when there
        /// is no manager or renderer, so callers can tell "no centre" apart from the origin.
        /// </summary>
        public override Vector3? GetObjCenterM()
        {
            if (mng == null || mng.meshr == null)
            {
                return null;
            }
            return mng.meshr.bounds.center;
        }

        /// <summary>
        /// The manager's forward is negated here. The reported forward therefore points opposite to
        /// the direction InitInfo uses when it shifts the outline copies.
        /// </summary>
        public override Vector3? GetObjForward()
        {
            if (mng == null)
            {
                return null;
            }
            return -mng.GetForward();
        }

        /// <summary>
        /// The 2D template outline is lifted into 3D by the manager before scaling. The result is
        /// null when either the manager or its outline is missing.
        /// </summary>
        public override List<Vector3> GetObjBoundsPointsM()
        {
            if (mng == null) return null;
            var _list_2d = mng.GetTemplateOuts();
            if (_list_2d == null) return null;
            var list = mng.Vector2ToVector3(_list_2d);
            //方便在编辑器中显示
            list = GeometryHelper.Zoom(list, 0.001f);//缩小模型，仅仅方便在编辑器中显示选择物体的包围盒
            return list;
        }

        /// <summary>
        /// Public rebuild used after every geometry edit in this class, with both drag offsets
        /// zero.
        /// </summary>
        public override void InitInfo()
        {
            InitInfo(Vector3.zero, Vector3.zero);
        }

        /// <summary>
        /// 因为绘图的图形是自己画出来的，不同于其它的3D物体依附于自动创建的矩形类，所以必须要override，更多的功能以便于扩展
        /// </summary>
        void InitInfo(Vector3 dpos, Vector3 dpos_xf)
        {
            // Clear runs first, so each rebuild replaces the shapes from the previous call instead
            // of adding to them. With no manager or infobase the object is left empty after Clear.
            Clear();
            if (mng == null || mng.infobase == null)
            {
                return;
            }

            //绘制面的边缘
            var _outvs = mng.Vector2ToVector3(mng.last_outvs);
            // Both lists hold loops, and each loop is handed to AddPolygonLine3D as its own
            // polygon line. Holes are drawn exactly like outer loops.
            var _holesvs = mng.Vector2ToVector3(mng.last_holesvs);

            // Two shifts along the manager's forward, scaled by its minimum and maximum offsets.
            // Drawing each loop once at each shift frames the span between them. For example, a
            // min of -9 and a max of 9 would put the two copies 18 units apart along forward.
            Vector3 p_minoffset = mng.GetForward() * mng.GetMinOffset();
            Vector3 p_maxoffset = mng.GetForward() * mng.GetMaxOffset();

            // Every loop is drawn twice with the same colour and width 4, so n outer loops and m
            // hole loops give 2n + 2m lines.
            for (int i = 0; i < _outvs.Count; i++)
            {
                AddPolygonLine3D(_outvs[i],
                    
                                null, GLDrawObjColorType.e_color_white_255_128_64_change, null, 4, p_minoffset);
                AddPolygonLine3D(_outvs[i],
                    
                                null, GLDrawObjColorType.e_color_white_255_128_64_change, null, 4, p_maxoffset);
            }

            for (int i = 0; i < _holesvs.Count; i++)
            {

                AddPolygonLine3D(_holesvs[i],
                    null, GLDrawObjColorType.e_color_white_255_128_64_change, null, 4, p_minoffset);
                AddPolygonLine3D(_holesvs[i],
                    null, GLDrawObjColorType.e_color_white_255_128_64_change, null, 4, p_maxoffset);
            }

            // Door areas add a lock toggle at the template centre. When a lock position is found,
            // they also add direction wedges and a draggable lock pad.
            if (mng.CheckIsDoorArea())
            {
                //门锁布置
                float minx = mng.infobase.template_minx;
                float maxx = mng.infobase.template_maxx;
                float miny = mng.infobase.template_miny;
                float maxy = mng.infobase.template_maxy;
                // Template width and height in template units, taken from the infobase extents
                // rather than from the drawn loops.
                float www = maxx - minx;
                float hhh = maxy - miny;

                // The icon radius is 20 percent of the shorter template side, rounded to an int.
                // For example, a 600 by 2000 template gives 120, and a zero-width template gives
                // 0.
                int header_radius = Mathf.RoundToInt(Mathf.Abs(Mathf.Min(www, hhh)) * 0.2f);
                bool is_doorlock_open = mng.GetSpellDoorOpenState();
                // The icon's plane normal and its horizontal and vertical axes come from the
                // manager's transform, so the icon turns with the area.
                Vector3 n_planenormal = mng.transform.forward;
                Vector3 n_h_x_forward = mng.transform.right;
                Vector3 n_v_y_up = mng.transform.up;

                // The world position is multiplied by 1000 and then moved to the template's middle
                // along right and up. For example, position x 1 with right along x, minx 0 and
                // maxx 600 puts the centre at 1000 + 300 = 1300 on x.
                Vector3 ctrl_center = (mng.transform.position * 1000)
                    + n_h_x_forward * (minx + www * 0.5f)
                    + n_v_y_up * (miny + hhh * 0.5f);
                // Control type open_close_dw lets a click on this icon be told apart from the
                // other handles. The icon receives the inverse of the door's open state and the
                // rounded radius.
                AddCtrlFillAndOutLines3DIconLock(GLDrawObjCtrlType.open_close_dw, ctrl_center, header_radius,
                    !is_doorlock_open, n_planenormal, n_h_x_forward, GLDrawObjColorType.e_color_white_change,
                    GLDrawObjColorType.e_color_yellow100, true, 
                    GLDrawObjColorType.e_color_white200,                    GLDrawObjColorType.e_color_yellow200, null, 2);

                // Both values are written by FindDoorLockPos. When it returns false they stay
                // zero, and no wedges or pad are drawn.
                Vector2 _lockpos = Vector2.zero;
                Vector2 offset_pos = Vector2.zero;
                if (mng.FindDoorLockPos(ref _lockpos, ref offset_pos))
                {
                    // Rotation keeps the unit length of Vector2.right, so each wedge ray ends up
                    // 100 units long after this factor.
                    float check_length_zoom = 100; //放大倍数
                    float angle = 10f;//10度为1组
                    // r_angle is 90 minus two steps, which is 70. A 70 wedge plus a 20 gap covers
                    // 90, and four of these close the full turn.
                    float r_angle = 90f - angle * 2;
                    // Each rotation starts from the previous vector, so the summed arguments from
                    // Vector2.right are 10, 80, 100, 170, 190, 260, 280 and 350. Pairs
                    // check1/check2 through check7/check8 bound four 70-wide wedges centred on the
                    // diagonals, leaving 20-wide gaps across each axis.
                    var check1 = GeometryHelper.Rotate(Vector2.right, angle);
                    var check2 = GeometryHelper.Rotate(check1, r_angle);
                    var check3 = GeometryHelper.Rotate(check2, angle * 2);
                    var check4 = GeometryHelper.Rotate(check3, r_angle);
                    var check5 = GeometryHelper.Rotate(check4, angle * 2);
                    var check6 = GeometryHelper.Rotate(check5, r_angle);
                    var check7 = GeometryHelper.Rotate(check6, angle * 2);
                    var check8 = GeometryHelper.Rotate(check7, r_angle);
                    // The int round-trip yields change_door_makeup again. Both the wedge fill and
                    // the wedge outline carry this type, so picks on them differ from picks on the
                    // lock pad.
                    int x_type = (int)GLDrawObjCtrlType.change_door_makeup;
                    // Index 0 is the lock position and indices 1 to 8 are the ray tips. The
                    // triangle list that follows joins 0 with each consecutive pair, giving one
                    // triangle per wedge.
                    var check_points = mng.Vector2ToVector3(new List<Vector2>() {
                                    _lockpos,
                                    _lockpos+ check1 * check_length_zoom,
                                    _lockpos + check2 * check_length_zoom,
                                    _lockpos + check3 * check_length_zoom,
                                    _lockpos + check4 * check_length_zoom,
                                    _lockpos + check5 * check_length_zoom,
                                    _lockpos + check6 * check_length_zoom,
                                    _lockpos + check7 * check_length_zoom,
                                    _lockpos + check8 * check_length_zoom,});

                    //单独划线：警告锁，需要锁住的方向
                    AddCtrlFill3D((GLDrawObjCtrlType)x_type, check_points
                    , new List<int>() {
                                        0,1,2,
                                        0,3,4,
                                        0,5,6,
                                        0,7,8,
                    }, GLDrawObjColorType.e_color_white100, GLDrawObjColorType.e_color_yellow100, true, null, null, false);

                    // Outline path for the same four wedges. It returns to the lock position
                    // before each new pair, so one 12-point polyline traces all four triangles
                    // without a separate call per wedge.
                    var check_line_points = mng.Vector2ToVector3(new List<Vector2>() {
                                    _lockpos,
                                    _lockpos + check1 * check_length_zoom,
                                    _lockpos + check2 * check_length_zoom,
                                    _lockpos,
                                    _lockpos + check3 * check_length_zoom,
                                    _lockpos + check4 * check_length_zoom,
                                    _lockpos,
                                    _lockpos + check5 * check_length_zoom,
                                    _lockpos + check6 * check_length_zoom,
                                    _lockpos,
                                    _lockpos + check7 * check_length_zoom,
                                    _lockpos + check8 * check_length_zoom,});

                    //单独划线：警告锁，需要锁住的方向
                    AddCtrlPolygonLine3D((GLDrawObjCtrlType)x_type, check_line_points, GLDrawObjColorType.e_color_green100,
                        GLDrawObjColorType.e_color_green200, null, 2, null, null, false);




                    //绘制锁的底盘和锁，可以通过这个有面的锁，来拖动底盘
                    Vector2 drag_center_pos = _lockpos + offset_pos;

                    // A square pad centred on the lock position plus offset_pos. Subtracting the
                    // signed vectors places the corners at (+100,+100), (+100,-100), (-100,-100)
                    // and (-100,+100) from the centre, a 200 by 200 square listed in order around
                    // its edge.
                    var lock_points = new List<Vector2>()
                    {
                        drag_center_pos-new Vector2(-check_length_zoom,-check_length_zoom),
                        drag_center_pos-new Vector2(-check_length_zoom,check_length_zoom),
                        drag_center_pos-new Vector2(check_length_zoom,check_length_zoom),
                        drag_center_pos-new Vector2(check_length_zoom,-check_length_zoom),
                    };
                    var lock_3dpoints = mng.Vector2ToVector3(lock_points);

                    // Triangles 0,1,2 and 0,2,3 split the square along one diagonal. Fill and
                    // outline both use change_door_lock, so the filled pad is what gets picked for
                    // dragging.
                    AddCtrlFill3D(GLDrawObjCtrlType.change_door_lock,
                                                lock_3dpoints,
                                                new List<int>() {
                                        0,1,2,
                                        0,2,3,
                                                }, GLDrawObjColorType.e_color_white100, GLDrawObjColorType.e_color_yellow100, true, null, null, false);

                    AddCtrlPolygonLine3D(GLDrawObjCtrlType.change_door_lock,
                                                lock_3dpoints,
                                                 GLDrawObjColorType.e_color_green100, GLDrawObjColorType.e_color_green200, null, 2, null, null, false);



                }
            }
        }

        /// <summary>
        /// 检测是否围合方形的图形
        /// </summary>
        /// <returns></returns>
        public bool CheckIsCloseAre()
        {
            // True only when the manager is the close kind. A null manager or any other kind gives
            // false.
            if (mng == null) return false;
            if (mng as SpellPlateAreaCloseMng == null) return false;
            return true;
        }
        /// <summary>
        /// 获取自定义的光属性
        /// </summary>
        /// <returns></returns>
        public LightZALREREN GetCustomLight()
        {
            // Returns whatever light the manager holds, or null without a manager.
            // CheckCustomLight below turns this into a yes or no.
            if (mng == null) return null;
            return mng.GetCustomLight();
        }

        /// <summary>
        ///     获取板块切割的相关信息
        /// </summary>
        /// <returns></returns>
        public List<SpellPlatePointCutInfo> GetSpellPlatePointCutInfo()
        {
            // Open managers are tested before root managers. Any other kind, including close
            // managers, or no manager at all, gives null.
            if (mng is SpellPlateAreaOpenMng)
            {
                var m = mng as SpellPlateAreaOpenMng;
                if (m != null)
                {
                    return m.FindPointCutInfos();
                }
            }
            else if (mng is SpellPlateAreaRootMng)
            {
                var m = mng as SpellPlateAreaRootMng;
                if (m != null)
                {
                    return m.FindPointCutInfos();
                }
            }
            return null;
        }

        /// <summary>
        /// 获取控制线
        /// </summary>
        /// <returns></returns>
        public LineClose GetLineClose()
        {
            // The template line is reached only through a close manager whose info and lineinfo
            // are both set. In every other case this returns null.
            var m = mng as SpellPlateAreaCloseMng;
            if (m != null && m.info != null && m.info.lineinfo != null)
            {
                return m.info.lineinfo.template_line;
            }
            return null;
        }

        /// <summary>
        /// 获取控制线的类型
        /// </summary>
        /// <returns></returns>
        public Data.Common.EnumLineType GetLineCloseType()
        {
            // Defaults to lineclose_rect when the manager is not the close kind or any link down
            // to the template line is missing, so callers always receive a type.
            var result = Data.Common.EnumLineType.lineclose_rect;
            var m = mng as SpellPlateAreaCloseMng;
            if (m != null && m.info != null && m.info.lineinfo != null && m.info.lineinfo.template_line != null)
            {
                result = m.info.lineinfo.template_line.type;
            }
            return result;
        }

        /// <summary>
        /// The fill getters below fall back to fixed values when there is no manager: 0, an empty
        /// string, e_none, v_left_info or e_fill_not. Those values are indistinguishable from real
        /// settings that happen to match them.
        /// </summary>
        public Int64 GetFillWayType()
        {
            if (this.mng == null) return 0;
            return this.mng.GetFillWayType();
        }

        public string GetFillWayParString()
        {
            if (this.mng == null) return "";
            return this.mng.GetFillWayParString();
        }
        public int GetFillWayRotate()
        {
            if (this.mng == null) return 0;
            return this.mng.GetFillWayRotate();
        }
        public SpellPlateAreaAttributeType GetSpellPlateAreaAttributeType()
        {
            if (this.mng == null) return SpellPlateAreaAttributeType.e_none;
            return this.mng.GetSpellPlateAreaAttributeType();
        }
        public string GetSpellPlateAreaAttributeString()
        {
            if (this.mng == null) return "";
            return this.mng.GetSpellPlateAreaAttributeString();
        }
        public SpellOpenDoorFunTypeTemp GetSpellOpenDoorFunType()
        {
            if (this.mng == null) return SpellOpenDoorFunTypeTemp.v_left_info;
            return this.mng.GetSpellOpenDoorFunType();
        }
        public CSpellPlateAreaFillType GetFillType()
        {
            if (this.mng == null) return CSpellPlateAreaFillType.e_fill_not;
            return this.mng.GetFillType();
        }
        /// <summary>
        /// 获取平板向前偏移
        /// </summary>
        /// <returns></returns>
        public int GetPlateOffsetForward()
        {
            // Forward and back plate offsets both read 0 without a manager.
            if (this.mng == null) return 0;
            return this.mng.GetPlateOffsetForward();
        }
        /// <summary>
        /// 获取平板向后偏移
        /// </summary>
        /// <returns></returns>
        public int GetPlateOffsetBack()
        {
            if (this.mng == null) return 0;
            return this.mng.GetPlateOffsetBack();
        }

        /// <summary>
        /// 获取平板厚度
        /// </summary>
        /// <returns></returns>
        public int GetPlateAllThick()
        {
            // Thickness comes from the owning manager belong, not from this area. It is 0 when
            // either this manager or belong is missing.
            if (this.mng == null || this.mng.belong == null) return 0;
            return this.mng.belong.GetPlateThickness();
        }

        public override bool CheckCtrlObjIsChoose(GLRayCtrlObj target, GLRayCtrlObj choose)
        {
            // Chosen means the very same control instance. A null on either side gives false.
            if (target == null || choose == null) return false;
            return target.type == choose.type && target == choose;
        }

        public override bool CheckSelf(Transform m)
        {
            // Matches the manager's own transform directly. Any other transform is passed with the
            // manager's transform to CheckSelfOrChild.
            if (m == null || mng == null) return false;
            if (m == mng.transform) return true;

            return CheckSelfOrChild(m.transform, mng.transform);
        }

        /// <static_def>是否有锁模型</static_def>
        /// <static_param name="">参数</static_param>
        /// <static_return></static_return>
        public bool CheckHaveLockModel()
        {
            // False without a manager; otherwise the manager decides whether a lock model exists.
            if (this.mng == null) return false;
            return this.mng.CheckHaveLockModel();
        }

        /// <static_def>是否根区域</static_def>
        /// <static_param name="">参数</static_param>
        /// <static_return></static_return>
        public bool CheckIsRoot()
        {
            if (this.mng == null) return false;
            // Root means the manager casts to the root manager kind. Close and open managers
            // answer false.
            if ((this.mng as SpellPlateAreaRootMng) == null) return false;
            return true;
        }

        /// <static_def>是否是矩形</static_def>
        /// <static_param name="">参数</static_param>
        /// <static_return></static_return>
        public bool CheckIsRect()
        {
            if (this.mng == null) return false;
            return this.mng.CheckIsRect();
        }

        public bool CheckNotHaveChild()
        {
            if (this.mng == null) return false;
            return this.mng.CheckNotHaveChild();
        }

        /// <summary>
        /// 检测是否有自定义的台面光
        /// </summary>
        /// <returns></returns>
        public bool CheckCustomLight()
        {
            if (this.mng == null) return false;
            // A presence test only: it is true whenever the manager returns a non-null custom
            // light, whatever that light's settings are.
            return this.mng.GetCustomLight() != null;
        }

        /// <summary>
        /// 检测当前的开放区域的边线是否在ID列表内
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool CheckOpenAreaContains(int id)
        {
            // Only open managers keep edge line ids. Every other kind, and no manager, answers
            // false.
            if (mng == null) return false;
            var m = mng as SpellPlateAreaOpenMng;
            if (m == null) return false;
            return m.CheckContainsLineID(id);
        }

        public override List<object> GetPrtObjs()
        {
            // The list always has exactly one entry. That entry is null when data was never set in
            // the constructor.
            return new List<object>() { data };
        }



        //拖动模式相关
        public bool CheckIsDoorArea()
        {
            // The same check that InitInfo uses to decide whether to draw the lock handles.
            if (this.mng == null) return false;
            return this.mng.CheckIsDoorArea();
        }
        /// <summary>
        /// The length, width and JX_O drags act only on close managers. After the manager moves its
        /// line to the given point, InitInfo redraws the loops from the manager's updated outline.
        /// Without a close manager, nothing is redrawn.
        /// </summary>
        public void MngMoveCloseLineLength(Vector2 w_point_mm)
        {
            if (this.mng == null) return;
            var m = this.mng as SpellPlateAreaCloseMng;
            if (m == null) return;
            m.MoveCloseLineLength(w_point_mm);
            InitInfo();

        }
        public void MngMoveCloseLineWidth(Vector2 w_point_mm)
        {
            if (this.mng == null) return;
            var m = this.mng as SpellPlateAreaCloseMng;
            if (m == null) return;
            m.MoveCloseLineWidth(w_point_mm);
            InitInfo();
        }
        public void MngMoveCloseLineJX_O(Vector2 w_point_mm)
        {
            if (this.mng == null) return;
            var m = this.mng as SpellPlateAreaCloseMng;
            if (m == null) return;
            m.MoveCloseLineJX_O(w_point_mm);
            InitInfo();
        }
        #region 拖拽
        /// <summary>
        /// 拖拽绘制
        /// </summary>
        /// <param name="dpos"></param>
        /// <param name="dpos_xf"></param>

        public void MoveDraw(Vector3 dpos, Vector3 dpos_xf)
        {
            // Drag preview for close areas only. Other kinds keep their current drawing during the
            // drag.
            if ((this.mng as SpellPlateAreaCloseMng) == null) return;
            InitInfo(dpos, dpos_xf);
        }

        public void Move(Vector2 dpos)
        {
            // Only close areas move. The manager shifts by dpos, then the outline is rebuilt.
            if (!this.CheckIsCloseAre()) return;
            if (this.mng == null) return;

            this.mng.Move(dpos);
            InitInfo();
        }

        public void RotateByCtrlPoint(Vector2 w_point_mm)
        {
            // Rotation follows the control point given in world millimetre coordinates, then the
            // object redraws. The call is ignored for anything but a close manager.
            var m = mng as SpellPlateAreaCloseMng;
            if (m == null) return;
            m.RotateByCtrlPoint(w_point_mm);
            InitInfo();
        }

        public bool Delete()
        {
            // Only close areas can be deleted. The returned bool is the manager's own result, and
            // false for any other kind.
            if (this.mng == null) return false;
            SpellPlateAreaCloseMng m = this.mng as SpellPlateAreaCloseMng;
            if (m == null) return false;
            return m.Delete();
        }

        public bool RotateUV45()
        {
            // UV rotation works on any manager kind, unlike Rotate below, which needs a close
            // manager.
            if (mng == null) return false;
            return mng.RotateUV45();
        }
        #endregion
        public bool Rotate()
        {
            // Geometric rotation is limited to close managers. The result comes from the manager,
            // and InitInfo is not called here.
            var m = this.mng as SpellPlateAreaCloseMng;
            if (m == null) return false;
            return m.Rotate();
        }

        /// <summary>
        /// The template size and extent getters below all read 0 without a manager. Otherwise they
        /// return the manager's int values.
        /// </summary>
        public int GetTemplateX()
        {
            if (mng == null) return 0;
            return mng.GetTemplateX();
        }

        public int GetTemplateY()
        {
            if (mng == null) return 0;
            return mng.GetTemplateY();
        }

        public int GetTemplateMinX()
        {
            if (mng == null) return 0;
            return mng.GetTemplateMinX();
        }

        public int GetTemplateMaxX()
        {
            if (mng == null) return 0;
            return mng.GetTemplateMaxX();
        }

        public int GetTemplateMinY()
        {
            if (mng == null) return 0;
            return mng.GetTemplateMinY();
        }

        public int GetTemplateMaxY()
        {
            if (mng == null) return 0;
            return mng.GetTemplateMaxY();
        }

        public List<Vector2> GetTemplateOuts()
        {
            // Returns null without a manager. This is the same outline that GetObjBoundsPointsM
            // scales down.
            if (this.mng == null) return null;
            return this.mng.GetTemplateOuts();
        }

        /// <summary>
        /// The plain setters below forward straight to the manager. Those returning bool report the
        /// manager's result, or false without a manager, and none of them redraw.
        /// </summary>
        public void SetFillType(CSpellPlateAreaFillType t)
        {
            if (mng == null) return;
            mng.SetFillType(t);
        }

        public bool SetFillWayType(Int64 id)
        {
            if (this.mng == null) return false;
            return this.mng.SetFillWayType(id);
        }

        /// <summary>
        /// 设置平板向前偏移
        /// </summary>
        /// <param name="v"></param>
        public void SetPlateOffsetForward(int v)
        {
            if (this.mng == null) return;
            this.mng.SetPlateOffsetForward(v);

        }

        /// <summary>
        /// 设置平板向后偏移
        /// </summary>
        /// <param name="v"></param>
        public void SetPlateOffsetBack(int v)
        {
            if (this.mng == null) return;
            this.mng.SetPlateOffsetBack(v);

        }

        public bool SetTextureID(long tid)
        {
            if (this.mng == null) return false;
            return this.mng.SetTextureID(tid);
        }

        public bool SetMaterialName(string mat_name)
        {
            if (this.mng == null) return false;
            return this.mng.SetMaterialName(mat_name);
        }

        /// <summary>
        /// 设置围合区域线框是板材还是方管
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public bool ChangeCloseLineType(Data.Common.EnumLineType t)
        {
            // True only means the call reached a close manager. ChangeCloseLineType returns
            // nothing, so whether the change took effect is not reported. The four Change methods
            // below follow the same rule.
            if (mng == null) return false;

            var m = this.mng as SpellPlateAreaCloseMng;
            if (m == null) return false;
            m.ChangeCloseLineType(t);

            return true;
        }

        /// <summary>
        /// 设置正方形长度
        /// </summary>
        /// <param name="v"></param>
        public bool ChangeCloseLineLength(int v)
        {
            if (mng == null) return false;
            var m = this.mng as SpellPlateAreaCloseMng;
            if (m == null) return false;
            // The new length goes to the close manager as given. The drawing is not rebuilt by
            // this call.
            m.ChangeCloseLineLength(v);

            return true;
        }

        /// <summary>
        /// 设置正方形宽度
        /// </summary>
        /// <param name="v"></param>
        public bool ChangeCloseLineWidth(int v)
        {
            if (mng == null) return false;
            var m = this.mng as SpellPlateAreaCloseMng;
            if (m == null) return false;
            m.ChangeCloseLineWidth(v);

            return true;
        }
        /// <summary>
        /// 设置正方形角度
        /// </summary>
        /// <param name="v"></param>
        public bool ChangeCloseLineAngle(int v)
        {
            if (mng == null) return false;
            var m = this.mng as SpellPlateAreaCloseMng;
            if (m == null) return false;
            // The angle value is passed unchanged to the close manager.
            m.ChangeCloseLineAngle(v);

            return true;
        }
        /// <summary>
        /// 设置交线与鸠尾的偏移位置
        /// </summary>
        /// <param name="v"></param>
        public bool ChangeCloseLineJX_O(int v)
        {
            if (mng == null) return false;
            var m = this.mng as SpellPlateAreaCloseMng;
            if (m == null) return false;
            m.ChangeCloseLineJX_O(v);

            return true;

        }

        /// <summary>
        /// 设置指榫鸠尾连接方式的数量
        /// </summary>
        /// <param name="v"></param>
        public bool ChangeCloseLineJX_ZDBX_Num(int v)
        {
            if (mng == null) return false;
            var m = this.mng as SpellPlateAreaCloseMng;
            if (m == null) return false;
            // The count is passed to the close manager without range checks here.
            m.ChangeCloseLineJX_ZDBX_Num(v);

            return true;
        }


        /// <summary>
        /// Each custom light setter is followed by InitNotMesh on the manager, so the change is
        /// applied right after the value is stored.
        /// </summary>
        public void SetCustomLightPlaneColor(Color _color)
        {
            if (mng == null) return;
            mng.SetCustomLightColor(_color);
            mng.InitNotMesh();
        }
        public void SetCustomLightPlaneIntensity(int _intensity)
        {
            if (mng == null) return;
            mng.SetCustomLightIntensity(_intensity);
            mng.InitNotMesh();
        }

        public void SetCustomLightPlaneRange(int _range)
        {
            if (mng == null) return;
            mng.SetCustomLightRange(_range);
            mng.InitNotMesh();
        }

        /// <summary>
        /// 设置是否开启自定义光
        /// </summary>
        /// <param name="b"></param>
        public void SetCustomLightPlaneState(bool b)
        {
            if (mng == null) return;

            // true opens the light and false closes it. InitNotMesh runs in both cases.
            if (b)
            {
                mng.SetOpenLight();
            }
            else
            {
                mng.SetCloseLight();
            }
            mng.InitNotMesh();
        }

        #region 旋转angle参数调整和UV旋转45度相关
        /// <summary>
        /// 设置自定义参数
        /// </summary>
        /// <param name="key"></param>
        /// <param name="v"></param>
        public bool SetSpellPlateAreaParameter(string key, int v)
        {
            // The key goes to the manager's fill-way parameter setter, not to the attribute
            // parameter setter used further down.
            if (this.mng == null) return false;
            return this.mng.SetSpellPlateAreaWayParameter(key, v);
        }
        /// <summary>
        /// 设置旋转具体数值
        /// </summary>
        /// <param name="v"></param>
        public bool SetFillWayRotate(int v)
        {
            if (this.mng == null) return false;
            // The rotation value is stored by the manager. The result is false only without a
            // manager, or when the manager itself refuses.
            return this.mng.SetFillWayRotate(v);
        }
        public bool SetFillWayUsePingBan()
        {
            if (this.mng == null) return false;
            return this.mng.SetFillWayUsePingBan();
        }
        #endregion

        #region
        /// <summary>
        /// 设置区域特性类型
        /// </summary>
        /// <param name="t"></param>
        public bool SetSpellPlateAreaAttributeType(SpellPlateAreaAttributeType t)
        {
            if (this.mng == null) return false;
            // InitDoorLock(null) runs even when the set returns false, so the door lock is rebuilt
            // after every attempt. The two setters below do the same.
            var result = this.mng.SetSpellPlateAreaAttributeType(t);
            this.mng.InitDoorLock(null);
            return result;
        }

        public bool SetSpellPlateAreaAttributeParameter(string key, int v)
        {
            if (this.mng == null) return false;
            var result = this.mng.SetSpellPlateAreaAttributeParameter(key, v);
            this.mng.InitDoorLock(null);
            return result;
        }

        public bool SetSpellOpenDoorFunType(SpellOpenDoorFunTypeTemp t)
        {
            if (this.mng == null) return false;
            var result = this.mng.SetSpellOpenDoorFunType(t);
            this.mng.InitDoorLock(null);
            return result;
        }
        #endregion

        /// <summary>
        /// 设置免拆锁模型
        /// </summary>
        /// <param name="coms"></param>
        public bool SetSpellPlateAreaAttributeDoorLockModel(ComponentModel coms)
        {
            if (this.mng == null) return false;
            // The lock model is handed over without InitDoorLock, unlike the attribute setters
            // above.
            return this.mng.SetSpellPlateAreaAttributeDoorLockModel(coms);
        }

        /// <static_def>修改锁锚点位置</static_def>
        /// <static_param name="t"></static_param>
        /// <static_return></static_return>
        public bool SetSpellPlateAreaAttributeDoorLockAnchorType(DoorLockAnchor t)
        {
            if (this.mng == null) return false;
            return this.mng.SetSpellPlateAreaAttributeDoorLockAnchorType(t);
        }

        /// <static_def>修改锁偏移插入位置</static_def>
        /// <static_param name="dpos"></static_param>
        /// <static_return></static_return>
        public bool SetSpellPlateAreaAttributeDoorLockDpos(Vector2 dpos)
        {
            if (this.mng == null) return false;
            // The lock insertion offset is passed as a 2D shift. The bool is the manager's result.
            return this.mng.SetSpellPlateAreaAttributeDoorLockDpos(dpos);
        }

        /// <static_def>修改门的开合状态</static_def>
        /// <static_param name="b"></static_param>
        /// <static_return></static_return>
        public bool SetSpellDoorOpenState(bool b)
        {
            if (this.mng == null) return false;
            // Only the manager's stored state changes here; the animated transition is in
            // PlayOpenDoorBackPlay.
            return this.mng.SetSpellDoorOpenState(b);
        }


        /// <summary>
        /// 设置台面隔条切割绕线区域，自定义台面光颜色
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public bool SetGTCustomLightColor(Color c)
        {
            if (this.mng == null) return false;
            // Each edge-bar and light setter first finds the parent SpellPlateMng, because that is
            // where the product for each line is looked up. Without it nothing changes and the
            // result is false. The six setters after this one repeat the same loop with a
            // different per-line call.
            var mainmng = this.mng.GetMngByParent<SpellPlateMng>();
            if (mainmng == null) return false;
            var _list = GetLineInfos();
            if (_list == null || _list.Count == 0) return false;
            bool _is_change = false;
            for (int i = 0; i < _list.Count; i++)
            {
                var item = _list[i];
                // A null entry, or one without database, ends the call with false at once. Lines
                // handled before it keep any change and refresh already made.
                if (item == null || item.database == null) return false;
                //开放的每条线
                var _result = item.database.SetGTCustomLightColor(c);
                if (_result)
                {
                    _is_change = true;
                    //刷新它的产品
                    var gtmng = mainmng.FindGTByLine(item);
                    if (gtmng != null)
                    {
                        gtmng.Init(null);
                    }
                }
            }
            return _is_change;
        }

        /// <summary>
        /// 设置台面隔条切割绕线区域，自定义台面光强度
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public bool SetGTCustomLightIntensity(int v)
        {
            if (this.mng == null) return false;
            var mainmng = this.mng.GetMngByParent<SpellPlateMng>();
            if (mainmng == null) return false;
            var _list = GetLineInfos();
            if (_list == null || _list.Count == 0) return false;
            bool _is_change = false;
            for (int i = 0; i < _list.Count; i++)
            {
                var item = _list[i];
                if (item == null || item.database == null) return false;
                //开放的每条线
                var _result = item.database.SetGTCustomLightIntensity(v);
                if (_result)
                {
                    _is_change = true;
                    //刷新它的产品
                    var gtmng = mainmng.FindGTByLine(item);
                    if (gtmng != null)
                    {
                        gtmng.Init(null);
                    }
                }
            }
            return _is_change;
        }

        /// <summary>
        /// 设置台面隔条切割绕线区域，自定义台面光的范围
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public bool SetGTCustomLightRange(int v)
        {
            if (this.mng == null) return false;
            var mainmng = this.mng.GetMngByParent<SpellPlateMng>();
            if (mainmng == null) return false;
            var _list = GetLineInfos();
            if (_list == null || _list.Count == 0) return false;
            bool _is_change = false;
            for (int i = 0; i < _list.Count; i++)
            {
                var item = _list[i];
                if (item == null || item.database == null) return false;
                //开放的每条线
                var _result = item.database.SetGTCustomLightRange(v);
                if (_result)
                {
                    _is_change = true;
                    //刷新它的产品
                    var gtmng = mainmng.FindGTByLine(item);
                    if (gtmng != null)
                    {
                        gtmng.Init(null);
                    }
                }
            }
            return _is_change;
        }

        /// <summary>
        /// 设置台面隔条切割绕线区域，关闭台面灯
        /// </summary>
        /// <returns></returns>
        public bool SetGTCloseLight()
        {
            if (this.mng == null) return false;
            var mainmng = this.mng.GetMngByParent<SpellPlateMng>();
            if (mainmng == null) return false;
            var _list = GetLineInfos();
            if (_list == null || _list.Count == 0) return false;
            bool _is_change = false;
            for (int i = 0; i < _list.Count; i++)
            {
                var item = _list[i];
                if (item == null || item.database == null) return false;
                //开放的每条线
                var _result = item.database.SetGTCloseLight();
                if (_result)
                {
                    _is_change = true;
                    //刷新它的产品
                    var gtmng = mainmng.FindGTByLine(item);
                    if (gtmng != null)
                    {
                        gtmng.Init(null);
                    }
                }
            }
            return _is_change;
        }

        /// <summary>
        /// 设置台面隔条切割绕线区域，打开台面灯
        /// </summary>
        /// <returns></returns>
        public bool SetGTOpenLight()
        {
            if (this.mng == null) return false;
            var mainmng = this.mng.GetMngByParent<SpellPlateMng>();
            if (mainmng == null) return false;
            var _list = GetLineInfos();
            if (_list == null || _list.Count == 0) return false;
            bool _is_change = false;
            for (int i = 0; i < _list.Count; i++)
            {
                var item = _list[i];
                if (item == null || item.database == null) return false;
                //开放的每条线
                var _result = item.database.SetGTOpenLight();
                if (_result)
                {
                    _is_change = true;
                    //刷新它的产品
                    var gtmng = mainmng.FindGTByLine(item);
                    if (gtmng != null)
                    {
                        gtmng.Init(null);
                    }
                }
            }
            return _is_change;
        }


        /// <summary>
        /// 设置台面隔条切割绕线区域，边缘型材类型
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public bool SetEdgeBarProfileType(EdgeBarProfileType t)
        {
            if (this.mng == null) return false;
            var mainmng = this.mng.GetMngByParent<SpellPlateMng>();
            if (mainmng == null) return false;
            var _list = GetLineInfos();
            if (_list == null || _list.Count == 0) return false;
            bool _is_change = false;
            for (int i = 0; i < _list.Count; i++)
            {
                var item = _list[i];
                if (item == null || item.database == null) return false;
                //开放的每条线
                var _result = item.database.SetGTProfileType(t);
                if (_result)
                {
                    _is_change = true;
                    //刷新它的产品
                    var gtmng = mainmng.FindGTByLine(item);

                    if (gtmng != null)
                    {
                        gtmng.Init(null);
                    }
                }
            }
            return _is_change;
        }

        /// <summary>
        /// 设置台面隔条切割绕线区域，边缘型材参数类型
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public bool SetEdgeBarProfileParString(string s)
        {
            if (this.mng == null) return false;
            var mainmng = this.mng.GetMngByParent<SpellPlateMng>();
            if (mainmng == null) return false;
            var _list = GetLineInfos();
            if (_list == null || _list.Count == 0) return false;
            bool _is_change = false;
            for (int i = 0; i < _list.Count; i++)
            {
                var item = _list[i];
                if (item == null || item.database == null) return false;
                //开放的每条线
                var _result = item.database.SetGTProfileParString(s);
                if (_result)
                {
                    _is_change = true;
                    //刷新它的产品
                    var gtmng = mainmng.FindGTByLine(item);

                    if (gtmng != null)
                    {
                        gtmng.Init(null);
                    }
                }
            }
            return _is_change;
        }

        /// <summary>
        /// 设置台面隔条切割绕线区域，边缘型材宽度
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public bool ChangeEdgeBarWidth(int v)
        {
            if (this.mng == null) return false;
            var mainmng = this.mng.GetMngByParent<SpellPlateMng>();
            if (mainmng == null) return false;
            var _list = GetLineInfos();
            if (_list == null || _list.Count == 0) return false;
            bool _is_change = false;
            for (int i = 0; i < _list.Count; i++)
            {
                var item = _list[i];
                if (item == null || item.database == null) return false;
                //开放的每条线
                var _result = item.database.SetGTProfileWidth(v);
                if (_result)
                {
                    _is_change = true;
                    //刷新它的产品
                    var gtmng = mainmng.FindGTByLine(item);

                    if (gtmng != null)
                    {
                        gtmng.Init(null);
                    }
                }
            }
            return _is_change;
        }

        /// <summary>
        /// 设置台面隔条切割绕线区域，边缘型材高度
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public bool ChangeEdgeBarHight(int v)
        {

            if (this.mng == null) return false;
            var mainmng = this.mng.GetMngByParent<SpellPlateMng>();
            if (mainmng == null) return false;
            var _list = GetLineInfos();
            if (_list == null || _list.Count == 0) return false;
            bool _is_change = false;
            for (int i = 0; i < _list.Count; i++)
            {
                var item = _list[i];
                if (item == null || item.database == null) return false;
                //开放的每条线
                var _result = item.database.SetGTProfileHight(v);
                if (_result)
                {
                    _is_change = true;
                    //刷新它的产品
                    var gtmng = mainmng.FindGTByLine(item);

                    if (gtmng != null)
                    {
                        gtmng.Init(null);
                    }
                }
            }
            return _is_change;
        }

        /// <summary>
        /// 镜像X设置
        /// </summary>
        /// <param name="center"></param>
        public void MirrorX(int center)
        {
            // Mirroring acts only on close managers, about the given centre coordinate. No redraw
            // happens here.
            if (mng == null) return;
            var m = mng as SpellPlateAreaCloseMng;
            if (m == null) return;
            m.MirrorX(center);
        }

        public void MirrorY(int center)
        {
            // Same as MirrorX for the other axis. Non-close managers ignore it.
            if (mng == null) return;
            var m = mng as SpellPlateAreaCloseMng;
            if (m == null) return;
            m.MirrorY(center);
        }

        /// <summary>
        /// Returns the new close area produced by the manager, offset by dpos. The result is null
        /// for no manager or for any other kind.
        /// </summary>
        public CSpellPlateAreaClose Copy(Vector2 dpos)
        {
            if (this.mng == null) return null;
            var m = this.mng as SpellPlateAreaCloseMng;
            if (m == null) return null;
            return m.Copy(dpos);
        }

        #region 台面切割与台面隔条的自定义台面光
        /// <summary>
        /// 获取所有的台面隔条线
        /// </summary>
        /// <returns></returns>
        public List<SpellPlateLineInfo> GetLineInfos()
        {
            // Null without a manager. Every edge-bar and light method in this class starts from
            // this list.
            if (this.mng == null) return null;
            return this.mng.GetLineInfos();
        }

        /// <summary>
        /// 获取绕线型材类型
        /// </summary>
        /// <returns></returns>
        public EdgeBarProfileType GetGTType()
        {
            // Reads the profile type from the first line only, since the setters above write the
            // same value to every line. It returns none for an empty list or a first line without
            // data.
            var _list = GetLineInfos();
            if (_list == null || _list.Count == 0) return EdgeBarProfileType.none;
            var _one = _list[0];
            if (_one == null || _one.database == null) return EdgeBarProfileType.none;
            return _one.database.GetGTType();
        }

        /// <summary>
        /// 获取绕线型材输入参数
        /// </summary>
        /// <returns></returns>
        public string GetGTString()
        {
            // An empty string stands for no lines, or a first line without data.
            var _list = GetLineInfos();
            if (_list == null || _list.Count == 0) return "";
            var _one = _list[0];
            if (_one == null || _one.database == null) return "";
            return _one.database.GetGTString();
        }

        /// <summary>
        /// 检测绕线型材的台面光是否有效
        /// </summary>
        /// <returns></returns>
        public bool CheckHaveCustomLight()
        {
            // Only the first line is checked. False for an empty list or a first line without
            // data.
            var _list = GetLineInfos();
            if (_list == null || _list.Count == 0) return false;
            var _one = _list[0];
            if (_one == null || _one.database == null) return false;

            return _one.database.CheckHaveCustomLight();
        }

        /// <summary>
        /// 获取绕线型材台面光数据
        /// </summary>
        /// <returns></returns>
        public LightZALREREN GetGTCustomLight()
        {
            // Light data comes from the first line's database, or null when that is missing.
            var _list = GetLineInfos();
            if (_list == null || _list.Count == 0) return null;
            var _one = _list[0];
            if (_one == null || _one.database == null) return null;
            return _one.database.GetGTCustomLight();
        }
        #endregion
        public void PlayOpenDoorBackPlay(Action OnComplete, float time = 1f)
        {
            // Without a manager the completion fires at once, so a caller waiting on it still
            // continues.
            if (this.mng == null)
            {
                OnComplete?.Invoke();
                return;
            }
            // The manager receives OnComplete plus a second callback that rebuilds this object's
            // drawing through InitInfo.
            mng.PlayOpenDoorBackPlay(OnComplete, () => { InitInfo(); }, time);
        }

        public static void PlayOpenDoorBackPlay<T>(List<T> list, Action OnComplete, float time = 1f) where T : GLDrawObj3DSpellPlateAre
        {
            // An empty or null list completes at once, so callers never wait on nothing.
            if (list == null || list.Count == 0)
            {
                OnComplete?.Invoke();
                return;
            }
            // cur_n is shared by every callback closure below. OnComplete fires once, when the
            // count reaches all_n. For example, with three items of which one is null, the null
            // entry counts immediately and the two animations bring the count to 3.
            int all_n = list.Count; int cur_n = 0;
            for (int i = 0; i < list.Count; i++)
            {
                var item = list[i];
                if (item == null)
                {
                    // Null entries count as finished right away so they cannot hold back
                    // OnComplete. If the last entry is null and all others have finished, this is
                    // where OnComplete fires.
                    if (++cur_n == all_n)
                    {
                        OnComplete?.Invoke();
                    }
                    continue;
                }
                // Each item's own completion bumps the shared counter. An item with no manager
                // completes synchronously inside this loop.
                item.PlayOpenDoorBackPlay(() =>
                {
                    if (++cur_n == all_n)
                    {
                        OnComplete?.Invoke();
                    }

                }, time);
            }
        }
    }
}
