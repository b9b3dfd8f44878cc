/*
 * Wraps one plate data record (data) with its placement in world space, and keeps lists of view
 * objects for the sub-plates, open cut lines, open and closed cut areas and corner cuts in step
 * with that record. Init derives everything in a fixed order. It builds the world rectangle and
 * directions, then the zoom-grid bounds, then the template bounds (via DoUnTransform over those
 * zoom bounds), then the sub-plates, the cut groups and the corner cuts. Each sync step first
 * drops wrappers whose data the record no longer contains, then wraps new entries, so repeated
 * Init calls reuse existing wrappers. The editing methods compute new line pieces and area id
 * lists and write them into data through Replace and Delete; the wrapper lists follow only when
 * Init's sync steps run again.
 */
using Data.Common;
using Data.SpellPlate;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// 板材对象信息
public class SpellPlateInfo : HouseInfoBase
{
    #region Prop
    // 板材数据
    public CSpellPlate data { get; protected set; }
    // 板材切割根区域信息
    public SpellPlateAreaRootInfo root { get; protected set; }
    // 板材切割 切割线信息
    public List<SpellPlateLineCutOpenInfo> ls_open_cut { get; protected set; }
    // 板材切割 切割区域信息 开放边界
    public List<SpellPlateAreaOpenInfo> as_open_cut { get; protected set; }
    // 板材切割 切割区域信息 封闭区域
    public List<SpellPlateAreaCloseInfo> as_close_cut { get; protected set; }
    // 板材 小板材
    public List<SpellPlateSubInfo> subs { get; protected set; }
    // 板材 切割点
    public List<SpellPlatePointCutInfo> chams_cut { get; protected set; }
    // 方向(所在主板材法向量)
    public Vector3 belong_forward { get; protected set; }
    // 板材法向量
    public Vector3 forward { get; protected set; }
    // 板材法向量-取反
    public Vector3 back { get; protected set; }
    // 板材上方向
    public Vector3 up { get; protected set; }
    // 板材下方向
    public Vector3 down { get; protected set; }
    // 板材左方向
    public Vector3 left { get; protected set; }
    // 板材右方向
    public Vector3 right { get; protected set; }
    // 根板材数据板材 模板坐标系 数据点
    public List<Vector2> template_list2 { get; protected set; }
    // 根板材数据板材 模板坐标系 X轴 范围
    public float template_minx { get; protected set; }
    // 根板材数据板材 模板坐标系 X轴 范围
    public float template_maxx { get; protected set; }
    // 根板材数据板材 模板坐标系 Y轴 范围
    public float template_miny { get; protected set; }
    // 根板材数据板材 模板坐标系 Y轴 范围
    public float template_maxy { get; protected set; }
    // 开始世界坐标
    public Vector3 start { get; protected set; }
    // 结束世界坐标
    public Vector3 end { get; protected set; }
    // 平面坐标到世界坐标的偏移量
    public float d_offset { get; protected set; }
    // 根板材数据板材坐标系 数据点
    public List<Vector2> zoom_jgg_list2 { get; protected set; }
    // 根板材数据板材坐标系 数据点
    public List<Vector3> zoom_jgg_list3 { get; protected set; }
    // 根板材数据板材坐标系 X轴 范围
    public float zoom_jgg_minx { get; protected set; }
    // 根板材数据板材坐标系 X轴 范围
    public float zoom_jgg_maxx { get; protected set; }
    // 根板材数据板材坐标系 Y轴 范围
    public float zoom_jgg_miny { get; protected set; }
    // 根板材数据板材坐标系 Y轴 范围
    public float zoom_jgg_maxy { get; protected set; }
    // 小板材 模板坐标系 洞口
    public List<List<Vector2>> sub_template_holes { get; protected set; }
    /// <summary>
    /// Leaves every property at its default, so data stays null; the null-guarded helpers then
    /// return early or fall back, and DoTransform and DoUnTransform hand their input back
    /// unchanged.
    /// </summary>
    public SpellPlateInfo()
    {
       
    }

    /// <summary>
    /// Only stores the placement inputs. Directions, bounds and wrapper lists stay unset until Init
    /// runs.
    /// </summary>
    public SpellPlateInfo(CSpellPlate data, Vector3 belong_forward, Vector3 start, Vector3 end, float d_offset)
    {
        this.data = data;
        this.belong_forward = belong_forward;
        this.start = start;
        this.end = end;
        // d_offset, belong_forward, start and end are only read by __InitPlaneBase_ZoomJGG, which
        // hands them to V32Helper.GetOtherPlaneInfo to build the world rectangle.
        this.d_offset = d_offset;
    }

    /// <summary>
    /// The steps depend on one another in this order. Directions need zoom_jgg_list3. Template
    /// bounds need the zoom bounds, because DoUnTransform passes them to data. Sub-plate creation
    /// needs the template bounds for GetRect and the zoom bounds for DoTransform. The cut wrappers
    /// and corner cuts are built last, on top of all of these.
    /// </summary>
    public void Init()
    {
        // Fills zoom_jgg_list3, zoom_jgg_list2 and forward, then derives back, up, down, left and
        // right from them.
        __InitPlaneBase_ZoomJGG();
        __InitBounds_ZoomJJG();
        // Must follow the zoom bounds, since template_list2 is the zoom outline mapped back
        // through those bounds.
        __InitBounds_Template();
        // Sub-plates are placed from template rectangles, so this step needs the template bounds
        // computed just before.
        __InitSubs();
        __InitCutGroup();
        // Corner cuts are rebuilt after the cut groups, so their wrappers are created against
        // fully initialised line and area wrappers.
        __InitPointsCut();
    }

    protected void __InitPlaneBase_ZoomJGG()
    {
        // Starts as Vector3.forward and is passed by ref, so it keeps +Z unless the helper writes
        // a new normal.
        Vector3 forward = Vector3.forward;
        List<Vector3> list3 = new List<Vector3>();
        List<Vector2> list3_2d = new List<Vector2>();
        // Fills the world corners (list3), their matching 2D points (list3_2d) and the plane
        // normal from the owning plate's normal, the start and end points and the offset.
        V32Helper.GetOtherPlaneInfo(this.belong_forward, this.start, this.end, this.d_offset, ref list3, ref list3_2d, ref forward);
        this.forward = forward;
        this.zoom_jgg_list3 = list3;
        this.zoom_jgg_list2 = list3_2d;
        // The direction vectors are taken from the corners just stored, so they must be recomputed
        // whenever the rectangle is rebuilt.
        this.InitVector3();
    }
    /// <summary>
    /// back is always set. The other four directions are only updated when the rectangle has
    /// exactly four corners; otherwise they keep their previous values.
    /// </summary>
    protected void InitVector3()
    {
        this.InitVector3Back();
        this.InitVector3Up();
        this.InitVector3Down();
        this.IniteVector3Left();
        this.InitVector3Right();
    }
    protected void InitVector3Back()
    {
        this.back = -this.forward;
    }
    protected void InitVector3Up()
    {
        if (this.zoom_jgg_list3 == null || this.zoom_jgg_list3.Count != 4) return;

        // Uses the edge from corner 1 to corner 0. Example: with forward (0,0,1) and corner0 −
        // corner1 = (1,0,0), up = (0,0,1) × (1,0,0) = (0,1,0).
        Vector3 right = this.zoom_jgg_list3[0] - this.zoom_jgg_list3[1];

        this.up = Vector3.Cross(this.forward, right.normalized).normalized;
    }
    protected void InitVector3Down()
    {
        if (this.zoom_jgg_list3 == null || this.zoom_jgg_list3.Count != 4) return;

        // Same cross product with the edge reversed, so down always comes out as −up. In the
        // example above it is (0,−1,0).
        Vector3 left = this.zoom_jgg_list3[1] - this.zoom_jgg_list3[0];

        this.down = Vector3.Cross(this.forward, left.normalized).normalized;
    }
    protected void IniteVector3Left()
    {
        if (this.zoom_jgg_list3 == null || this.zoom_jgg_list3.Count != 4) return;

        // left is the unit vector pointing from corner 1 towards corner 0, and right is its exact
        // opposite.
        Vector3 right = this.zoom_jgg_list3[0] - this.zoom_jgg_list3[1];

        this.left = right.normalized;
    }
    protected void InitVector3Right()
    {
        if (this.zoom_jgg_list3 == null || this.zoom_jgg_list3.Count != 4) return;

        Vector3 left = this.zoom_jgg_list3[1] - this.zoom_jgg_list3[0];

        this.right = left.normalized;
    }

    /// <summary>
    /// Axis-aligned bounding box of the zoom-grid outline. These four values are passed to every
    /// DoTransform, DoUnTransform and Split call below.
    /// </summary>
    private void __InitBounds_ZoomJJG()
    {
        this.zoom_jgg_minx = GeometryHelper.GetMinX(this.zoom_jgg_list2);
        this.zoom_jgg_maxx = GeometryHelper.GetMaxX(this.zoom_jgg_list2);
        this.zoom_jgg_miny = GeometryHelper.GetMinY(this.zoom_jgg_list2);
        this.zoom_jgg_maxy = GeometryHelper.GetMaxY(this.zoom_jgg_list2);
    }

    private void __InitBounds_Template()
    {
        // Maps the zoom outline back into template coordinates, so template_list2 is the same
        // outline expressed in the data record's own coordinate system.
        this.template_list2 = this.DoUnTransform(this.zoom_jgg_list2);
        
        this.template_minx = GeometryHelper.GetMinX(this.template_list2);
        this.template_maxx = GeometryHelper.GetMaxX(this.template_list2);
        this.template_miny = GeometryHelper.GetMinY(this.template_list2);
        this.template_maxy = GeometryHelper.GetMaxY(this.template_list2);
    }

    private void __InitSubs()
    {
        // The list is created once and then mutated in place, so sub wrappers that survive a
        // re-Init keep their identity.
        if (this.subs == null)
        {
            this.subs = new List<SpellPlateSubInfo>();
        }

        this.__Init1SubPlanesRemoveOldInfo();
        this.__Init1SubPlanesCreateNewInfo();
        this.__InitSubPlanesInit();
        this.__InitSubPlateHoles();
    }

    private void __Init1SubPlanesRemoveOldInfo()
    {
        // Removes wrappers whose sub data the plate no longer contains. After RemoveAt the index
        // steps back so the element that shifted into slot i is checked too.
        for (int i = 0; i < this.subs.Count; i++)
        {
            // Null wrappers and wrappers with null data are kept; only a CSpellPlateSub the plate
            // no longer contains causes removal.
            if (this.subs[i] == null || this.subs[i].data == null) continue;

            CSpellPlateSub sub_data = this.subs[i].data as CSpellPlateSub;

            if (sub_data == null) continue;

            if (this.data.CheckContains(sub_data)==false)
            {
                this.subs.RemoveAt(i);
                i--;
               
            }
        }
    }
    private void __Init1SubPlanesCreateNewInfo()
    {
        if (this.data == null) return;

        if (this.data.subs == null) return;

        for (int i = 0; i < this.data.subs.Count; i++)
        {
            // Matching is by the wrapper's data reference, so only sub data without a wrapper gets
            // one; existing wrappers are left to __InitSubPlanesInit.
            if (this.CheckContains(this.data.subs[i]) == false)
            {
                List<Vector2> list_template_bl = new List<Vector2>();
                float minx_rect = 0, maxx_rect = 0, miny_rect = 0, maxy_rect = 0;

                // Fills the sub's rectangle in template coordinates from the plate's template
                // bounds. Only the four rect values are used here.
                this.data.subs[i].GetRect(
                  this.template_minx, this.template_maxx, this.template_miny, this.template_maxy,
                   ref minx_rect, ref maxx_rect, ref miny_rect, ref maxy_rect, ref list_template_bl);
                // target1 is the min corner, target2 lies along x from it and target3 along y, so
                // 1→2 is the bottom edge and 1→3 the side edge.
                Vector2 target1 = new Vector2(minx_rect, miny_rect);
                Vector2 target2 = new Vector2(maxx_rect, miny_rect);
                Vector2 target3 = new Vector2(minx_rect, maxy_rect);

                // Corners move from template to zoom-grid coordinates before the distance is
                // measured, so width is in the zoom scale.
                target1 = this.DoTransform(target1);
                target2 = this.DoTransform(target2);
                target3 = this.DoTransform(target3);

                // Length of the side edge after the transform. Example: if the transform left
                // points unchanged, rect y 100..400 gives corners (x,100) and (x,400), so width is
                // 300.
                float width = Vector2.Distance(target1, target3);

                // 转换为世界坐标
                Vector3 target1_3d = this.Vector2ToVector3(target1);
                // Only the bottom edge is lifted to world space. It is passed as start and end, in
                // the same argument shape as this class's constructor, with this plate as the
                // parent.
                Vector3 target2_3d = this.Vector2ToVector3(target2);

                // 创建平面
                SpellPlateSubInfo sgui = new SpellPlateSubInfo(this.data.subs[i], this.belong_forward, target1_3d, target2_3d, width, this);
                this.subs.Add(sgui);
            }
        }
    }

    /// <summary>
    /// Runs Init on every non-null sub wrapper, old and new, so each one recomputes against the
    /// current parent geometry.
    /// </summary>
    private void __InitSubPlanesInit()
    {
        for (int i = 0; i < this.subs.Count; i++)
        {
            if (this.subs[i] == null) continue;

            this.subs[i].Init();
        }
    }

    private void __InitSubPlateHoles()
    {
        // Rebuilt from scratch on each Init, one entry per non-null sub wrapper.
        this.sub_template_holes = new List<List<Vector2>>();
        for (int i = 0; i < this.subs.Count; i++)
        {
            if (this.subs[i] == null) continue;

            // A sub's world corners are projected into this plate's zoom grid and then mapped back
            // to template coordinates, so the holes share the frame of template_list2.
            List<Vector2> dings = this.Vector3ToVector2(this.subs[i].zoom_jgg_list3);
            if (dings == null) continue;

            dings = this.DoUnTransform(dings);

            this.sub_template_holes.Add(dings);
        }
    }
    #endregion
    #region 切割相关

    /// <summary>
    /// Syncs the wrapper lists with the data first, then runs each init phase over all wrappers of
    /// a kind before the next phase starts. The phases are line info, used cut lines, line
    /// templates, line paths, template polygons, belonging, outlines with holes, and zoom polygons.
    /// Each phase therefore sees the earlier phases already finished on every wrapper.
    /// </summary>
    private void __InitCutGroup()
    {
        this.__InitCutAllInfo();
        this.__InitCutRootAreaInfo();
        this.__InitCutOpenLinesRemoveOldInfo();
        this.__InitCutOpenLinesCreateNewInfo();
        this.__InitCutOpenAreasRemoveOldInfo();
        this.__InitCutOpenAreasCreateNewInfo();
        this.__InitCutCloseAreasRemoveOldInfo();
        this.__InitCutCloseAreasCreateNewInfo();

        //闭合的
        for (int i = 0; i < this.as_close_cut.Count; i++)
        {
            if (this.as_close_cut[i] == null ) continue;
            // Closed areas build their line info first; FindAllCutCloseLines later reads
            // lineinfo.template_line.
            this.as_close_cut[i].__InitLineInfo();
        }

        //开放的
        for (int i = 0; i < this.as_open_cut.Count; i++)
        {
            if (this.as_open_cut[i] == null) continue;
            // Open areas resolve which cut lines they use before any line template is built.
            this.as_open_cut[i].__InitUseCutLines_Template();

        }

        //开放的
        for (int i = 0; i < this.ls_open_cut.Count; i++)
        {
            if (this.ls_open_cut[i] == null) continue;
            // Template geometry for open cut lines, and below for the closed areas' lines, is
            // built before any zoom-grid line paths.
            this.ls_open_cut[i].__InitLine_Template();

        }
        //闭合的
        for (int i = 0; i < this.as_close_cut.Count; i++)
        {
            if (this.as_close_cut[i] == null) continue;
            this.as_close_cut[i].__InitLine_Template();
        }


        //开放的
        for (int i = 0; i < this.ls_open_cut.Count; i++)
        {
            if (this.ls_open_cut[i] == null) continue;
            // Zoom-grid paths are derived only after every template line exists.
            this.ls_open_cut[i].__InitLinePaths_ZoomJJG();
        }

        //闭合的
        for (int i = 0; i < this.as_close_cut.Count; i++)
        {
            if (this.as_close_cut[i] == null) continue;
            this.as_close_cut[i].__InitLinePaths_ZoomJJG();
        }

        //主区域面板信息
        this.root.__InitPolygon_Template();

        //开放的
        for (int i = 0; i < this.as_open_cut.Count; i++)
        {
            if (this.as_open_cut[i] == null) continue;
            this.as_open_cut[i].__InitPolygon_Template();
        }

        //闭合的
        for (int i = 0; i < this.as_close_cut.Count; i++)
        {
            if (this.as_close_cut[i] == null) continue;
            this.as_close_cut[i].__InitPolygon_Template();
        }


        //开放的
        for (int i = 0; i < this.as_open_cut.Count; i++)
        {
            if (this.as_open_cut[i] == null) continue;
            // Belonging is worked out only after every area has its template polygon, since it
            // relates areas to one another.
            this.as_open_cut[i].__InitBelong_Template();
        }

        //闭合的
        for (int i = 0; i < this.as_close_cut.Count; i++)
        {
            if (this.as_close_cut[i] == null) continue;
            this.as_close_cut[i].__InitBelong_Template();
        }


        //主区域面板信息
        this.root.__InitLastOutsHoles_Template();

        //开放的
        for (int i = 0; i < this.as_open_cut.Count; i++)
        {
            if (this.as_open_cut[i] == null) continue;
            this.as_open_cut[i].__InitLastOutsHoles_Template();
        }

        //闭合的
        for (int i = 0; i < this.as_close_cut.Count; i++)
        {
            if (this.as_close_cut[i] == null) continue;
            this.as_close_cut[i].__InitLastOutsHoles_Template();
        }

        //上面是初始化模板数据坐标系
        //下面是初始化缩放坐标系
        this.root.__InitPolygon_ZoomJJG();

        //开放的
        for (int i = 0; i < this.as_open_cut.Count; i++)
        {
            if (this.as_open_cut[i] == null) continue;
            this.as_open_cut[i].__InitPolygon_ZoomJJG();
        }

        //闭合的
        for (int i = 0; i < this.as_close_cut.Count; i++)
        {
            if (this.as_close_cut[i] == null) continue;
            this.as_close_cut[i].__InitPolygon_ZoomJJG();
        }
    }

    /// <summary>
    /// Each list is created only when missing; later syncs edit the same list objects.
    /// </summary>
    private void __InitCutAllInfo()
    {
        if (this.ls_open_cut == null)
        {
            this.ls_open_cut = new List<SpellPlateLineCutOpenInfo>();
        }

        if (this.as_open_cut == null)
        {
            this.as_open_cut = new List<SpellPlateAreaOpenInfo>();
        }

        if (this.as_close_cut == null)
        {
            this.as_close_cut = new List<SpellPlateAreaCloseInfo>();
        }
    }

    private void __InitCutRootAreaInfo()
    {
        if (this.data == null) return;

        // The root wrapper is reused while it still points at the same data record, and rebuilt
        // only when it is missing or the record reference has changed.
        if (this.root == null || this.root.database != this.data)
        {
            this.root = new SpellPlateAreaRootInfo(
                this.data,
                this);
        }
    }

    /// <summary>
    /// Drops open-line wrappers whose data is no longer in the plate record; null entries stay. The
    /// index steps back after each removal so no element is skipped.
    /// </summary>
    private void __InitCutOpenLinesRemoveOldInfo()
    {
        for (int i = 0; i < this.ls_open_cut.Count; i++)
        {
            if (this.ls_open_cut[i] != null && this.data.CheckContains(this.ls_open_cut[i].data) == false)
            {
                this.ls_open_cut.RemoveAt(i);
                i--;
            }
        }

    }
    /// <summary>
    /// Wraps each non-null open cut line in the data that no wrapper holds yet (reference match
    /// through CheckContains); new wrappers are appended at the end.
    /// </summary>
    private void __InitCutOpenLinesCreateNewInfo()
    {
        if (this.data == null) return;

        if (this.data.ls_open_cut == null) return;

        for (int i = 0; i < this.data.ls_open_cut.Count; i++)
        {
            if (this.data.ls_open_cut[i] == null)
                continue;

            if (this.CheckContains(this.data.ls_open_cut[i]))
                continue;


            SpellPlateLineCutOpenInfo gui = new SpellPlateLineCutOpenInfo(
                this.data.ls_open_cut[i],
                this
             );

            this.ls_open_cut.Add(gui);
        }
    }

    /// <summary>
    /// Same removal pattern for open-area wrappers.
    /// </summary>
    private void __InitCutOpenAreasRemoveOldInfo()
    {
        for (int i = 0; i < this.as_open_cut.Count; i++)
        {
            if (this.as_open_cut[i] != null && this.data.CheckContains(this.as_open_cut[i].data) == false)
            {
                this.as_open_cut.RemoveAt(i);
                i--;
            }
        }

    }
    /// <summary>
    /// Same creation pattern for open areas, matched by data reference.
    /// </summary>
    private void __InitCutOpenAreasCreateNewInfo()
    {
        if (this.data == null) return;

        if (this.data.as_open_cut == null) return;

        for (int i = 0; i < this.data.as_open_cut.Count; i++)
        {
            if (this.data.as_open_cut[i] == null)
                continue;

            if (this.CheckContains(this.data.as_open_cut[i]))
                continue;


            SpellPlateAreaOpenInfo gui = new SpellPlateAreaOpenInfo(
                this.data.as_open_cut[i],
                this
             );

            this.as_open_cut.Add(gui);
        }
    }

    /// <summary>
    /// Same removal pattern for closed-area wrappers.
    /// </summary>
    private void __InitCutCloseAreasRemoveOldInfo()
    {
        for (int i = 0; i < this.as_close_cut.Count; i++)
        {
            if (this.as_close_cut[i] != null && this.data.CheckContains(this.as_close_cut[i].data) == false)
            {
                this.as_close_cut.RemoveAt(i);
                i--;
            }
        }
    }

    /// <summary>
    /// Same creation pattern for closed areas.
    /// </summary>
    private void __InitCutCloseAreasCreateNewInfo()
    {
        if (this.data == null) return;

        if (this.data.as_close_cut == null) return;

        for (int i = 0; i < this.data.as_close_cut.Count; i++)
        {
            if (this.data.as_close_cut[i] == null)
                continue;

            if (this.CheckContains(this.data.as_close_cut[i]))
                continue;


            SpellPlateAreaCloseInfo gui = new SpellPlateAreaCloseInfo(
                this.data.as_close_cut[i],
                this
             );

            this.as_close_cut.Add(gui);
        }
    }

    private void __InitPointsCut()
    {
        // Unlike the other kinds, corner-cut wrappers are not reused. The list is cleared and
        // refilled on each call whenever data is set.
        if (this.chams_cut == null) this.chams_cut = new List<SpellPlatePointCutInfo>();

        if (this.data == null) return;

        // The data record brings its own corner-cut list up to date before it is read.
        this.data.CheckRemoveAddChamCut();

        this.chams_cut.Clear();

        for (int i = 0; i < this.data.chams_cut.Count; i++)
        {
            if (this.data.chams_cut[i] == null) continue;
            // Every corner cut in the data gets a new wrapper in the rebuilt list, and
            // then all wrappers are initialised.
            SpellPlatePointCutInfo obj = new SpellPlatePointCutInfo(data.chams_cut[i],this);

            this.chams_cut.Add(obj);
        }

        // Init runs in a separate pass, only after the list holds every wrapper.
        for (int i = 0; i < this.chams_cut.Count; i++)
        {
            if (this.chams_cut[i] == null) continue;
            this.chams_cut[i].Init();
        }
    }

    /// <summary>
    /// Linear search comparing each wrapper's data with item using ==. A null item or a null list
    /// gives false, and null wrappers are skipped. The three overloads below work the same way for
    /// their own lists.
    /// </summary>
    public bool CheckContains(CSpellPlateLineCutOpen item)
    {
        if (item == null) return false;
        if (this.ls_open_cut == null) return false;
        for (int i = 0; i < this.ls_open_cut.Count; i++)
        {
            if (this.ls_open_cut[i] == null) continue;

            if (this.ls_open_cut[i].data == item) return true;
        }
        return false;
    }

    public bool CheckContains(CSpellPlateAreaOpen item)
    {
        if (item == null) return false;
        if (this.as_open_cut == null) return false;
        for (int i = 0; i < this.as_open_cut.Count; i++)
        {
            if (this.as_open_cut[i] == null) continue;

            if (this.as_open_cut[i].data == item) return true;
        }
        return false;
    }

    public bool CheckContains(CSpellPlateAreaClose item)
    {
        if (item == null) return false;
        if (this.as_close_cut == null) return false;
        for (int i = 0; i < this.as_close_cut.Count; i++)
        {
            if (this.as_close_cut[i] == null) continue;

            if (this.as_close_cut[i].data == item) return true;
        }
        return false;
    }

    public bool CheckContains(CSpellPlateSub item)
    {
        if (item == null) return false;
        if (this.subs == null) return false;
        for (int i = 0; i < this.subs.Count; i++)
        {
            if (this.subs[i] == null) continue;

            if (this.subs[i].data == item) return true;
        }
        return false;
    }
    #endregion

    public bool CheckIsClear()
    {
        // A plate without data counts as clear.
        if(this.data==null) return true;

        return this.data.CheckIsClear();
    }
    
    /// <summary>
    /// 检测是否可以合并
    /// </summary>
    /// <returns></returns>
    public bool CheckHaveOneGroups(List<SpellPlateAreaOpenInfo> temp)
    {
        // True only when the areas form exactly one connected group. An empty list, or one holding
        // only nulls, gives zero groups and so false.
        List<List<SpellPlateAreaOpenInfo>> ls_temp = GetUnionAreaGroups(temp);

        if (ls_temp.Count != 1) return false;

        return true;
    }

    /// <summary>
    /// Groups areas into connected components. It takes the first remaining area, scans the rest,
    /// and pulls in any area adjacent to a group member. Example: A shares a line id with B, B
    /// shares one with C, and D shares none, giving [[A,B,C],[D]]. Null entries are never grouped.
    /// </summary>
    public static List<List<SpellPlateAreaOpenInfo>> GetUnionAreaGroups(List<SpellPlateAreaOpenInfo> temp, bool b_ontains_is_group = true)
    {
        List<SpellPlateAreaOpenInfo> ls_temp = new List<SpellPlateAreaOpenInfo>();
        // Works on a copy, so the caller's list is left untouched.
        ls_temp.AddRange(temp);
        List<List<SpellPlateAreaOpenInfo>> result2 = new List<List<SpellPlateAreaOpenInfo>>();

        for (int i = 0; i < ls_temp.Count; i++)
        {
            SpellPlateAreaOpenInfo item = ls_temp[i];
            if (item == null) continue;

            List<SpellPlateAreaOpenInfo> ss = new List<SpellPlateAreaOpenInfo>() { item };
            // The seed is taken out before the scan so it is never compared with itself.
            ls_temp.RemoveAt(i);

            for (int j = 0; j < ls_temp.Count; j++)
            {
                SpellPlateAreaOpenInfo item2 = ls_temp[j];
                if (item2 == null) continue;

                bool b_find = false;

                for (int k = 0; k < ss.Count; k++)
                {
                    if (ss[k] == null) continue;

                    if (SpellPlateInfo.CheckCustomAreaAdjacent(ss[k], item2, b_ontains_is_group))
                    {
                        b_find = true;
                        break;
                    }
                }


                if (b_find)
                {
                    ss.Add(item2);
                    ls_temp.RemoveAt(j);
                    // Setting j to −1 restarts the scan at 0, because the newly added member may
                    // be adjacent to areas already passed over.
                    j = -1;
                    continue;
                }
            }

            result2.Add(ss);
            // Steps back because the seed was removed at i, so the next remaining area now sits at
            // i.
            i--;
        }

        return result2;
    }

    /// <summary>
    /// Two areas are adjacent when their id lists share a line id. When b_ontains_is_group is set
    /// and both outlines exist, one outline lying inside the other also counts (CheckInPolygon with
    /// tolerance 1). A null wrapper, null data or data that is not a CSpellPlateAreaOpen gives
    /// false.
    /// </summary>
    private static bool CheckCustomAreaAdjacent(
        SpellPlateAreaOpenInfo zdy1, SpellPlateAreaOpenInfo zdy2,
        bool b_ontains_is_group = true)
    {
        if(zdy1==null || zdy1.data == null) return false;
        if(zdy2 == null || zdy2.data == null) return false;

        CSpellPlateAreaOpen zdy1_da = zdy1.data as CSpellPlateAreaOpen;

        if(zdy1_da == null) return false;

        CSpellPlateAreaOpen zdy2_da = zdy2.data as CSpellPlateAreaOpen;
        if (zdy2_da == null) return false;

        List<int> ids1 = zdy1_da.ids;
        List<int> ids2 = zdy2_da.ids;

        bool b = CheckCustomAreaAdjacentByIDS(ids1, ids2);
        if (b) return true;
        if (zdy1.template_outs != null && zdy2.template_outs != null)
        {
            if (b_ontains_is_group)
            {
                b = GeometryHelper.CheckInPolygon(zdy1.template_outs, zdy2.template_outs, 1f)
                             || GeometryHelper.CheckInPolygon(zdy2.template_outs, zdy1.template_outs, 1f);

            }
        }

        return b;
    }

    /// <summary>
    /// True as soon as either list holds an id found in the other; empty lists give false.
    /// </summary>
    private static bool CheckCustomAreaAdjacentByIDS(List<int> ids1, List<int> ids2)
    {
        for (int i = 0; i < ids1.Count; i++)
        {
            if (ids2.Contains(ids1[i])) return true;
        }
        for (int j = 0; j < ids2.Count; j++)
        {
            if (ids1.Contains(ids2[j])) return true;
        }
        return false;
    }

    /// <summary>
    /// Tests whether v lies on any edge of the template outline within 0.1. The modulo closes the
    /// loop, so with 4 points edge 3 runs from point 3 back to point 0. A null or empty outline
    /// gives false.
    /// </summary>
    public bool CheckIsAtRootOut(Vector2 v)
    {
        if (this.template_list2 == null) return false;

        for (int i = 0; i < this.template_list2.Count; i++)
        {
            Vector2 start = this.template_list2[i];
            Vector2 end = this.template_list2[(i + 1) % this.template_list2.Count];

            if (GeometryHelper.CheckAtSegment(start, end, v, 0.1f))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Same edge walk with the looser tolerance of 1. It also returns the endpoints of the first
    /// matching edge through v1 and v2, which stay unchanged when nothing matches.
    /// </summary>
    public bool CheckIsAtRootOut(Vector2 v, ref Vector2 v1, ref Vector2 v2)
    {
        if (this.template_list2 == null) return false;

        for (int i = 0; i < this.template_list2.Count; i++)
        {
            Vector2 start = this.template_list2[i];
            Vector2 end = this.template_list2[(i + 1) % this.template_list2.Count];

            if (GeometryHelper.CheckAtSegment(start, end, v, 1f))
            {
                v1 = start;
                v2 = end;
                return true;
            }
        }

        return false;
    }

    public SpellPlatePointCutInfo FindCutCham(Vector2 p)
    {
        if (this.chams_cut == null) return null;

        // Builds a rounded "x_y" key: (10.4, −3.6) becomes "10_-4". Corner cuts are matched by
        // exact string equality on key_point, and the first match is returned.
        string key_point = Mathf.RoundToInt(p.x).ToString() + "_" + Mathf.RoundToInt(p.y).ToString();

        for (int i = 0; i < this.chams_cut.Count; i++)
        {
            if (this.chams_cut[i] == null) continue;

            if (this.chams_cut[i].key_point == key_point) return this.chams_cut[i];
        }
        return null;
    }

    public float GetAtPlaneXBL(int v)
    {
        // Position of v as a fraction of the template x range. Example: range 0..2000 and v 500
        // give 0.25. Equal min and max make the divisor zero, which gives infinity or NaN rather
        // than an exception.
        return (v - this.template_minx) / (this.template_maxx - this.template_minx);
    }

    public float GetAtPlaneYBL(int v)
    {
        // Same fraction along the template y range.
        return (v - this.template_miny) / (this.template_maxy - this.template_miny);
    }

    public int GetPlateThickness()
    {
        // 0 when there is no data, otherwise the record's own thickness.
        if (this.data == null) return 0;
        return this.data.GetPlateThickness();
    }

    public int GetWidth()
    {
        if (this.data == null) return 0;

        return this.data.width;
    }
    public int GetHeight()
    {
        if (this.data == null) return 0;

        return this.data.height;
    }

    public Vector3 GetForward()
    {
        return this.forward;
    }
    public Vector3 GetBelongForward()
    {
        return this.belong_forward;
    }
    /// <summary>
    /// Midpoint of the diagonal corners 0 and 2 of the world rectangle; the zero vector when there
    /// are not exactly four corners.
    /// </summary>
    public Vector3 GetCurentWorldCenterMM()
    {
        if (this.zoom_jgg_list3 != null && this.zoom_jgg_list3.Count == 4)
        {
            return (this.zoom_jgg_list3[0] + this.zoom_jgg_list3[2]) * 0.5f;
        }

        return Vector3.zero;
    }
    public Vector3 GettCurentWorldSizeMM()
    {
        if (this.zoom_jgg_list3 != null && this.zoom_jgg_list3.Count == 4)
        {
            // x is the length of edge 0→1, y the length of edge 0→3, and z the plate thickness.
            // Example: corners 1200 and 600 apart with thickness 18 give (1200, 600, 18).
            Vector3 s = new Vector3(Vector3.Distance(this.zoom_jgg_list3[0], this.zoom_jgg_list3[1]),
                 Vector3.Distance(this.zoom_jgg_list3[0], this.zoom_jgg_list3[3]),
                 this.GetPlateThickness());
            return s;
        }
        return Vector3.zero;
    }

    /// <summary>
    /// Returns each open wrapper's template_line that casts to T, in list order. Null wrappers,
    /// null lines and lines of another type are skipped, so the result is never null.
    /// </summary>
    public List<T> FindAllCutOpenLines<T>() where T : LineOpen
    {
        List<T> result = new List<T>();

        if (this.ls_open_cut != null)
        {
            for (int i = 0; i < this.ls_open_cut.Count; i++)
            {
                if (this.ls_open_cut[i] == null || this.ls_open_cut[i].template_line == null) continue;
                T obj = ls_open_cut[i].template_line as T;
                if (obj == null) continue;
                result.Add(obj);
            }
        }

        return result;
    }
    /// <summary>
    /// Same as above for closed areas, reading the line through lineinfo.template_line.
    /// </summary>
    public List<T> FindAllCutCloseLines<T>() where T : LineClose
    {
        List<T> result = new List<T>();

        if (this.as_close_cut != null)
        {
            for (int i = 0; i < this.as_close_cut.Count; i++)
            {
                if (as_close_cut[i] == null || this.as_close_cut[i].lineinfo == null || this.as_close_cut[i].lineinfo.template_line == null) continue;
                T obj = as_close_cut[i].lineinfo.template_line as T;
                if (obj == null) continue;
                result.Add(obj);
            }
        }

        return result;
    }
    /// <summary>
    /// 通过一个线条的ID，来找到使用过这个线条的区域对象
    /// </summary>
    /// <param name="lineid"></param>
    /// <returns></returns>
    public List<SpellPlateAreaOpenInfo> FindUseLineArea(int lineid)
    {
        // Each open-area wrapper whose CheckContainsLineID accepts the id is added at most once,
        // in list order.
        List<SpellPlateAreaOpenInfo> result = new List<SpellPlateAreaOpenInfo>();

        if (this.as_open_cut == null) return result;

        for (int i = 0; i < this.as_open_cut.Count; i++)
        {
            if (this.as_open_cut[i] == null) continue;

            if (result.Contains(this.as_open_cut[i])) continue;

            if (this.as_open_cut[i].CheckContainsLineID(lineid))
            {
                result.Add(this.as_open_cut[i]);
            }
        }

        return result;
    }


    /// <summary>
    /// Gathers the ls_sort lines of all given areas into one list with no repeats, in first-seen
    /// order. A null input gives an empty list.
    /// </summary>
    public List<LineOpen> FindLinesBySpellPlateAreaOpenInfo(List<SpellPlateAreaOpenInfo> gs)
    {
        List<LineOpen> result = new List<LineOpen>();

        if (gs==null) return result;

        for (int i = 0; i < gs.Count; i++)
        {
            SpellPlateAreaOpenInfo g = gs[i];
            if (g == null) continue;

            List<LineOpen> ls_sort = g.ls_sort;

            if (ls_sort == null) continue;
            for (int j = 0; j < ls_sort.Count; j++)
            {
                if (ls_sort[j] == null) continue;

                if (result.Contains(ls_sort[j])) continue;
                result.Add(ls_sort[j]);
              
            }

        }

        return result;
    }
    /// <summary>
    /// Returns the first open wrapper whose template_line == l, or null.
    /// </summary>
    public SpellPlateLineCutOpenInfo FindCutLine(LineOpen l)
    {
        if (this.ls_open_cut == null) return null;

        for (int i = 0; i < this.ls_open_cut.Count; i++)
        {
            if (this.ls_open_cut[i] == null) continue;

            if (this.ls_open_cut[i].template_line == l) return this.ls_open_cut[i];
        }

        return null;
    }
    private Dictionary<LineOpen, CSpellPlateLineCutOpen> FindCutLineDataDic()
    {
        // Maps each wrapper's template line to its data record. Dictionary.Add throws
        // ArgumentException if the same line key appears twice.
        Dictionary<LineOpen, CSpellPlateLineCutOpen> result = new Dictionary<LineOpen, CSpellPlateLineCutOpen>();

        if (this.ls_open_cut == null) return result;

        for (int i = 0; i < this.ls_open_cut.Count; i++)
        {
            if (this.ls_open_cut[i] == null || this.ls_open_cut[i].template_line == null) continue;
            result.Add(this.ls_open_cut[i].template_line, this.ls_open_cut[i].data);
        }
        return result;
    }

    /// <summary>
    /// Finds the first top-level open area whose template outline contains p (tolerance 1), then
    /// goes deeper through its child areas. Null means no area contains p, which callers treat as
    /// the plate itself.
    /// </summary>
    private CSpellPlateAreaOpen FindCutAreaDataByPoint(Vector2 p)
    {
        if (this.as_open_cut == null) return null;

        for (int i = 0; i < this.as_open_cut.Count; i++)
        {
            if (this.as_open_cut[i] == null || this.as_open_cut[i].template_outs == null) continue;
            if (GeometryHelper.CheckInPolygon(this.as_open_cut[i].template_outs, p, 1f))
            {
                return this.FindCutAreaDataByPoint(this.as_open_cut[i], p);
            }
        }
        //没找到则是原区域
        return null;
    }
    /// <summary>
    /// Recurses into any open area whose belong_area is area and contains p. The deepest match's
    /// data is returned, and area.data when no child contains p.
    /// </summary>
    private CSpellPlateAreaOpen FindCutAreaDataByPoint(SpellPlateAreaOpenInfo area, Vector2 p)
    {
        if (area == null) return null;

        for (int i = 0; i < this.as_open_cut.Count; i++)
        {
            if (this.as_open_cut[i] == null) continue;
            if (this.as_open_cut[i].belong_area != area) continue;

            if (this.as_open_cut[i].template_outs == null) continue;
            if (GeometryHelper.CheckInPolygon(this.as_open_cut[i].template_outs, p, 1f))
            {
                return this.FindCutAreaDataByPoint(this.as_open_cut[i], p);
            }
        }
        //没找到则是原区域
        return area.data;
    }

    /// <summary>
    /// Returns the data of the first open area whose CheckContains accepts the whole list, or null.
    /// </summary>
    private CSpellPlateAreaOpen FindCutAreaDataByLines(List<LineOpen> ls)
    {
        if (this.as_open_cut == null) return null;

        for (int i = 0; i < this.as_open_cut.Count; i++)
        {
            if (this.as_open_cut[i] == null) continue;


            if (this.as_open_cut[i].CheckContains(ls))
            {
                return this.as_open_cut[i].data;
            }
        }
        //没找到则是原区域
        return null;
    }

    /// <summary>
    /// Picks the open area with the highest CheckContainsNum score for the lines. Ties keep the
    /// earlier area, and when every score is 0, null is returned because max starts at 0.
    /// </summary>
    private CSpellPlateAreaOpen FindCutAreaDataMostByLines(List<LineOpen> ls)
    {
        if (this.as_open_cut == null) return null;

        CSpellPlateAreaOpen result = null;
        int max = 0;
        for (int i = 0; i < this.as_open_cut.Count; i++)
        {
            if (this.as_open_cut[i] == null) continue;

            int num = this.as_open_cut[i].CheckContainsNum(ls);

            if (num > max)
            {
                result = this.as_open_cut[i].data;
                max = num;
            }
        }
        return result;
    }

    #region 坐标系统

    public virtual Vector2 Vector3ToVector2(Vector3 target)
    {
        // Maps a world point into the zoom grid using the matching corner lists; virtual, so a
        // subclass can swap the mapping.
        return V32Helper.Vector3ToVector2Other(this.zoom_jgg_list3, this.zoom_jgg_list2, target);
    }
    /// <summary>
    /// One output per input, in order; a null list throws on target.Count.
    /// </summary>
    public List<Vector2> Vector3ToVector2(List<Vector3> target)
    {
        List<Vector2> result = new List<Vector2>();

        for (int i = 0; i < target.Count; i++)
        {
            result.Add(this.Vector3ToVector2(target[i]));
        }
        return result;
    }

    public List<List<Vector2>> Vector3ToVector2(List<List<Vector3>> target)
    {
        List<List<Vector2>> result = new List<List<Vector2>>();

        for (int i = 0; i < target.Count; i++)
        {
            result.Add(this.Vector3ToVector2(target[i]));
        }
        return result;
    }
    public virtual Vector3 Vector2ToVector3(Vector2 target)
    {
        // Inverse of Vector3ToVector2, from zoom-grid 2D back to world space using the same corner
        // pairs.
        return V32Helper.Vector2ToVector3Other(this.zoom_jgg_list3, this.zoom_jgg_list2, target);
    }
    public List<Vector3> Vector2ToVector3(List<Vector2> target)
    {
        List<Vector3> result = new List<Vector3>();

        for (int i = 0; i < target.Count; i++)
        {
            result.Add(this.Vector2ToVector3(target[i]));
        }
        return result;
    }

    public List<List<Vector3>> Vector2ToVector3(List<List<Vector2>> target)
    {
        List<List<Vector3>> result = new List<List<Vector3>>();

        for (int i = 0; i < target.Count; i++)
        {
            result.Add(this.Vector2ToVector3(target[i]));
        }
        return result;
    }
    public Vector2 DoTransform(Vector2 template_target)
    {
        // Template to zoom-grid coordinates through the data record and the current zoom bounds.
        // Without data the input comes back unchanged; for the list overloads that is the same
        // list instance.
        if (this.data == null) return template_target;
        return this.data.DoTransform(template_target, this.zoom_jgg_minx, this.zoom_jgg_maxx, this.zoom_jgg_miny, this.zoom_jgg_maxy);
    }

    public List<Vector2> DoTransform(List<Vector2> template_target)
    {
        if (this.data == null) return template_target;
        return this.data.DoTransform(template_target, this.zoom_jgg_minx, this.zoom_jgg_maxx, this.zoom_jgg_miny, this.zoom_jgg_maxy);
    }

    public List<List<Vector2>> DoTransform(List<List<Vector2>> template_target)
    {
        if (this.data == null) return template_target;
        return this.data.DoTransform(template_target, this.zoom_jgg_minx, this.zoom_jgg_maxx, this.zoom_jgg_miny, this.zoom_jgg_maxy);
    }

    public List<List<List<Vector2>>> DoTransform(List<List<List<Vector2>>> template_target)
    {
        if (this.data == null) return template_target;
        return this.data.DoTransform(template_target, this.zoom_jgg_minx, this.zoom_jgg_maxx, this.zoom_jgg_miny, this.zoom_jgg_maxy);
    }


    public Vector2 DoUnTransform(Vector2 template_target)
    {
        // Zoom-grid to template coordinates; Init uses it for template_list2 and the sub holes.
        if (this.data == null) return template_target;
        return this.data.DoUnTransform(template_target, this.zoom_jgg_minx, this.zoom_jgg_maxx, this.zoom_jgg_miny, this.zoom_jgg_maxy);
    }

    public List<Vector2> DoUnTransform(List<Vector2> template_target)
    {
        if (this.data == null) return template_target;
        return this.data.DoUnTransform(template_target, this.zoom_jgg_minx, this.zoom_jgg_maxx, this.zoom_jgg_miny, this.zoom_jgg_maxy);
    }

    public List<List<Vector2>> DoUnTransform(List<List<Vector2>> template_target)
    {
        if (this.data == null) return template_target;
        return this.data.DoUnTransform(template_target, this.zoom_jgg_minx, this.zoom_jgg_maxx, this.zoom_jgg_miny, this.zoom_jgg_maxy);
    }

    public List<List<List<Vector2>>> DoUnTransform(List<List<List<Vector2>>> template_target)
    {
        if (this.data == null) return template_target;
        return this.data.DoUnTransform(template_target, this.zoom_jgg_minx, this.zoom_jgg_maxx, this.zoom_jgg_miny, this.zoom_jgg_maxy);
    }

    #endregion

    #region 公用方法,可能抽象

    public void SplitTemplatePolygon(List<Vector2> template_target)
    {
        // Delegates to the data record with the zoom bounds; nothing happens when data is null.
        // The other Split overloads behave the same.
        if (this.data == null) return;
        this.data.SplitTemplatePolygon(template_target, this.zoom_jgg_minx, this.zoom_jgg_maxx, this.zoom_jgg_miny, this.zoom_jgg_maxy);
    }
    public void SplitTemplatePath(List<Vector2> template_target)
    {
        if (this.data == null) return;
        this.data.SplitTemplatePath(template_target, this.zoom_jgg_minx, this.zoom_jgg_maxx, this.zoom_jgg_miny, this.zoom_jgg_maxy);
    }
    public void SplitTemplatePolygon(List<List<Vector2>> template_target)
    {
        if (this.data == null) return;
        this.data.SplitTemplatePolygon(template_target, this.zoom_jgg_minx, this.zoom_jgg_maxx, this.zoom_jgg_miny, this.zoom_jgg_maxy);
    }
    public void SplitTemplatePath(List<List<Vector2>> template_target)
    {
        if (this.data == null) return;
        this.data.SplitTemplatePath(template_target, this.zoom_jgg_minx, this.zoom_jgg_maxx, this.zoom_jgg_miny, this.zoom_jgg_maxy);
    }

    /// <summary>
    /// Removes, in place, null lines and lines with either endpoint outside the zoom outline
    /// (tolerance 1). The index steps back after each removal.
    /// </summary>
    private void RemoveOutPlateLine(List<LineOpen> new_os)
    {
        for (int i = 0; i < new_os.Count; i++)
        {
            LineOpen item = new_os[i];
            if (item == null)
            {
                new_os.RemoveAt(i);
                i--;
                continue;
            }

            if (!GeometryHelper.CheckInPolygon(this.zoom_jgg_list2, item.start, 1f)
                || !GeometryHelper.CheckInPolygon(this.zoom_jgg_list2, item.end, 1f))
            {
                new_os.RemoveAt(i);
                i--;
                continue;
            }
        }
    }

    // 添加切割线（自动切割）
    public void AddCutLine(List<LineOpen> newls, int sh = 0, int sv = 0)
    {
        // Merges new open lines with the plate border and the existing cut lines. It splits
        // everything at their crossings, gives every kept piece a fresh id, and rebuilds every
        // open area from the resulting loops. It then replaces the record's cut lines and areas
        // wholesale. sh applies to vertical new pieces and sv to horizontal ones; zero means the
        // plain Create overload is used.
        if (this.data == null) return;

        if (newls == null) return;

        // The plate outline as segments in zoom-grid coordinates, used both as split partners and
        // to recognise border pieces.
        List<LineOpen> all_p_list = Tool.Line.ToLineOpens(this.zoom_jgg_list2);

        Dictionary<LineOpen, List<Vector2>> d_ALL = new Dictionary<LineOpen, List<Vector2>>();
        // Collects the crossing points between the new lines and the outline segments in d_ALL.
        Tool.Line.GetSpirtPointsMaps(newls, all_p_list, false, false, ref d_ALL);

        Dictionary<LineOpen, List<LineOpen>> d_v_line = new Dictionary<LineOpen, List<LineOpen>>();
        // Splits at those points; d_v_line maps each original line, new or border, to its pieces.
        List<LineOpen> spirt_all_lines = Tool.Line.SpirtLines(d_ALL, ref d_v_line);

        List<LineOpen> border_lines = new List<LineOpen>();

        //寻找与底板边框线相交的线段
        for (int i = 0; i < spirt_all_lines.Count; i++)
        {
            if (spirt_all_lines[i] == null) continue;

            // A piece counts as a border piece when it came from splitting one of the outline
            // segments; such pieces are later created without sh or sv.
            foreach (var item in d_v_line)
            {
                if (item.Value != null)
                {
                    if (item.Key != null && item.Value.Contains(spirt_all_lines[i]) && all_p_list.Contains(item.Key))
                    {
                        border_lines.Add(spirt_all_lines[i]);
                        break;
                    }
                }
            }

        }

        // 去掉落在板外的线
        this.RemoveOutPlateLine(spirt_all_lines);

        // 历史切割线信息
        List<LineOpen> main_os = this.FindAllCutOpenLines<LineOpen>();

        //当前可能切割的线对应的自定义数据
        Dictionary<LineOpen, CSpellPlateLineCutOpen> os_data = this.FindCutLineDataDic();

        // 相交点对象 
        Dictionary<LineOpen, List<Vector2>> new_line_points = new Dictionary<LineOpen, List<Vector2>>();
        // Crossing points between the surviving pieces and the existing cut lines, so old and new
        // lines are split against each other.
        Tool.Line.GetSpirtPointsMaps(spirt_all_lines, main_os, false, false, ref new_line_points);

        //原始线条对应新创建的线条
        Dictionary<LineOpen, List<LineOpen>> r_line = Tool.Line.SpirtLinesDic(new_line_points);

        //原始线条对应切割后保留的线条
        Dictionary<LineOpen, List<LineOpen>> r_line2 = new Dictionary<LineOpen, List<LineOpen>>();

        //新创建的线条对应原始线条
        Dictionary<LineOpen, LineOpen> use_lss = new Dictionary<LineOpen, LineOpen>();

        //剔除需要保留的线条，创建新的切割线
        List<LineOpen> list_line_spirt_copy = new List<LineOpen>();
        //历史切割线切出来的切割线
        Dictionary<LineOpen, CSpellPlateLineCutOpen> r_os = new Dictionary<LineOpen, CSpellPlateLineCutOpen>();
        //新加切割线切出来的切割线
        Dictionary<LineOpen, CSpellPlateLineCutOpen> r_do = new Dictionary<LineOpen, CSpellPlateLineCutOpen>();
        List<CSpellPlateLineCutOpen> res_cut = new List<CSpellPlateLineCutOpen>();
        // Ids restart at 1 on every call and increase by one per kept piece. Example: three pieces
        // of existing lines get 1–3, then two new pieces get 4–5.
        int last_line_id = 0;
        //求差集
        foreach (var item in r_line)
        {
            // The first pass handles existing cut lines only, so their pieces are accepted first
            // and get the lowest ids.
            LineOpen item_origin_line = item.Key;
            List<LineOpen> item_new_lines = item.Value;
            if (main_os.Contains(item_origin_line))
            {
                //原子线条的差集
                List<LineOpen> difference_line = Tool.Line.GetDifference(list_line_spirt_copy, item_new_lines);
                // Pieces are compared with list_line_spirt_copy, which grows as each line is
                // handled, so the result for one line depends on the lines handled before it.
                Tool.Line.CheckLagel(difference_line);

                list_line_spirt_copy.AddRange(difference_line);

                //被切割数据都直接添加
                r_line2.Add(item_origin_line, difference_line);

                CSpellPlateLineCutOpen _os = null;
                // When the existing line has a data record, it is passed to Create together with
                // the new id and piece; otherwise null is passed.
                if (os_data.ContainsKey(item_origin_line))
                {
                    _os = os_data[item_origin_line];
                }

                //处理可能切出来的结果
                for (int i = 0; i < difference_line.Count; i++)
                {
                    if (difference_line[i] == null) continue;

                    last_line_id += 1;

                    //创建缩放切割数据
                    CSpellPlateLineCutOpen do_xg = CSpellPlateLineCutOpen.Create(_os,
                        last_line_id,
                        difference_line[i]);

                    //创建的结果和切割线数据相关联

                    r_os.Add(difference_line[i], do_xg);

                    res_cut.Add(do_xg);

                    // Links each piece back to its existing original line, which later picks the
                    // parent area for loops made only of old pieces.
                    use_lss.Add(difference_line[i], item_origin_line);
                }
                continue;
            }
        }

        //求差集
        foreach (var item in r_line)
        {
            LineOpen item_origin_line = item.Key;
            List<LineOpen> item_new_lines = item.Value;
            // The second pass handles lines that were not already cut lines, that is the new lines
            // and border pieces.
            if (!main_os.Contains(item_origin_line))
            {
                //原子线条的差集
                List<LineOpen> difference_line = Tool.Line.GetDifference(list_line_spirt_copy, item_new_lines);
                Tool.Line.CheckLagel(difference_line);

                list_line_spirt_copy.AddRange(difference_line);

                //被切割数据都直接添加
                r_line2.Add(item_origin_line, difference_line);

                //处理可能切出来的结果
                for (int i = 0; i < difference_line.Count; i++)
                {
                    if (difference_line[i] == null) continue;

                    last_line_id += 1;

                    //创建缩放切割数据
                    CSpellPlateLineCutOpen do_xg = null;

                    if (border_lines.Contains(difference_line[i]))
                    {
                        do_xg = CSpellPlateLineCutOpen.Create(
                           last_line_id,
                           difference_line[i]);
                    }
                    else
                    {
                        // Orientation is judged on rounded endpoints. Example: (100.2, 0)→(99.8,
                        // 500) rounds to x 100 at both ends, so it is vertical and takes sh. A
                        // diagonal piece takes neither.
                        int _start_x = Mathf.RoundToInt(difference_line[i].start.x);
                        int _start_y = Mathf.RoundToInt(difference_line[i].start.y);
                        int _end_x = Mathf.RoundToInt(difference_line[i].end.x);
                        int _end_y = Mathf.RoundToInt(difference_line[i].end.y);
                        if (_start_x == _end_x)
                        {
                            if (sh != 0)
                            {
                                do_xg = CSpellPlateLineCutOpen.Create(
                               last_line_id,
                               difference_line[i], sh, sh);
                            }
                            else
                            {
                                do_xg = CSpellPlateLineCutOpen.Create(
                               last_line_id,
                               difference_line[i]);
                            }


                        }
                        else if (_start_y == _end_y)
                        {
                            if (sv != 0)
                            {
                                do_xg = CSpellPlateLineCutOpen.Create(
                               last_line_id,
                               difference_line[i], sv, sv);
                            }
                            else
                            {
                                do_xg = CSpellPlateLineCutOpen.Create(
                              last_line_id,
                              difference_line[i]);
                            }
                        }
                        else
                        {
                            do_xg = CSpellPlateLineCutOpen.Create(
                           last_line_id,
                           difference_line[i]);
                        }
                    }

                    r_do.Add(difference_line[i], do_xg);

                    res_cut.Add(do_xg);
                }
                continue;
            }
        }

        //得到带有ID的区域数据
        List<CSpellPlateAreaOpen> areas_all = new List<CSpellPlateAreaOpen>();

        // Loops of pieces that enclose areas. Loops with fewer than two lines are skipped below.
        List<List<LineOpen>> r_ls_temp = BLL.Close.GetCustomLastAreaList(list_line_spirt_copy);
        List<LineOpen> a_need = new List<LineOpen>();
        LineOpen fmp_line = null;
        for (int m = 0; m < r_ls_temp.Count; m++)
        {
            List<LineOpen> ls_item = r_ls_temp[m];
            if (ls_item == null) continue;
            if (ls_item.Count < 2) continue;

            // Collects the new ids of the loop's pieces; a piece found in neither map adds no id.
            List<int> ids_id = new List<int>();
            for (int n = 0; n < ls_item.Count; n++)
            {
                LineOpen l_item = ls_item[n];
                if (l_item == null) continue;

                CSpellPlateLineCutOpen do_xg = null;
                if (r_os.ContainsKey(l_item))
                {
                    do_xg = r_os[l_item];
                }
                else if (r_do.ContainsKey(l_item))
                {
                    do_xg = r_do[l_item];
                }


                if (do_xg != null)
                {
                    ids_id.Add(do_xg.id);
                }
            }

            // Reset for each loop, so nothing from the previous loop leaks in.
            a_need.Clear();
            fmp_line = null;
            // Gathers the existing originals of leading old pieces and stops at the first piece
            // that came from a new line.
            for (int n = 0; n < ls_item.Count; n++)
            {
                LineOpen l_item = ls_item[n];
                if (l_item == null) continue;

                if (use_lss.ContainsKey(l_item))
                {
                    LineOpen ori_l = use_lss[l_item];

                    if (ori_l != null && main_os.Contains(ori_l))
                    {
                        a_need.Add(ori_l);
                    }
                }
                else
                {
                    fmp_line = l_item;
                    break;
                }
            }

            CSpellPlateArea da;
            if (fmp_line != null)
            {
                // A loop containing a new piece is placed by that piece's midpoint. Example:
                // (0,0)→(0,400) gives (0,200), and the deepest open area containing it becomes the
                // parent.
                Vector2 o_point = (fmp_line.start + fmp_line.end) * 0.5f;
                da = this.FindCutAreaDataByPoint(o_point);
            }
            else
            {
                // A loop made only of old pieces is matched to the area that contains all their
                // original lines.
                da = this.FindCutAreaDataByLines(a_need);
            }

            if (da == null)
            {
                // With no matching area, the new area hangs directly off the plate record.
                da = this.data;
            }

            CSpellPlateAreaOpen n_area = CSpellPlateAreaOpen.Create(da,
            ids_id);

            areas_all.Add(n_area);
        }

        // Lines and areas are replaced as complete sets, then the record drops lines it judges
        // redundant.
        this.data.Replace(res_cut);
        this.data.Replace(areas_all);
        this.data.CheckRemoveRedundantLines();
    }

    // 添加闭合切割线
    public void AddCutLine(LineClose line)
    {
        if (this.data == null) return;

        // Closed cut lines go straight to the data record without the splitting used for open
        // lines.
        this.data.AddCutLine(line);
    }

    // 添加小板材
    public CSpellPlateSub AddSubPlate(CSpellPlate sub, int minx_rect, int maxx_rect, int miny_rect, int maxy_rect)
    {
        if (this.data == null) return null;

        // Template integer bounds become fractions of the plate. Example: template x 0..2000 with
        // rect 500..1000 gives 0.25..0.5.
        float minx_bl = this.GetAtPlaneXBL(minx_rect);
        float maxx_bl = this.GetAtPlaneXBL(maxx_rect);
        float miny_bl = this.GetAtPlaneYBL(miny_rect);
        float maxy_bl = this.GetAtPlaneYBL(maxy_rect);

        return this.data.AddSubPlate(sub, minx_bl, maxx_bl, miny_bl, maxy_bl);
    }

    public bool MoveOpenLinePoint(Dictionary<SpellPlateLineCutOpenInfo, bool> dic, Vector2 last_p)
    {
        // Moves the chosen end of each listed line to last_p: true means start, false means end.
        // Null keys and wrappers without a template_line are skipped.
        if (dic == null) return false;

        foreach (var item in dic)
        {
            if (item.Key == null && item.Key == null || item.Key.template_line == null) continue;
            if (item.Value)//Start
            {
                item.Key.template_line.SetStart(last_p);
            }
            else
            {
                item.Key.template_line.SetEnd(last_p);
            }
        }

        // Every key in the dictionary is passed on as a changed line.
        List<SpellPlateLineCutOpenInfo> xg_ls_info = dic.Keys.ToList();
        this.UpdateOnChangeOpenLines(xg_ls_info);

        return true;
    }

    /// <summary>
    /// Re-splits after lines have moved. It separates the current open lines into moved (os2) and
    /// unmoved (ps2), intersects the moved against the unmoved, renumbers all pieces and rebuilds
    /// the areas. Each original line's first piece keeps its data record, and later pieces get
    /// records created from it.
    /// </summary>
    private void UpdateOnChangeOpenLines(List<SpellPlateLineCutOpenInfo> xg_ls_info)
    {
        if (xg_ls_info == null) return;
        List<LineOpen> main_s = this.FindAllCutOpenLines<LineOpen>();

        Dictionary<LineOpen, CSpellPlateLineCutOpen> os_data = this.FindCutLineDataDic();

        List<LineOpen> os2 = new List<LineOpen>();
        List<LineOpen> ps2 = new List<LineOpen>();

        for (int i = 0; i < main_s.Count; i++)
        {
            if (main_s[i] == null) continue;

            // Set when this line's wrapper is among the changed ones, which puts the line into
            // os2; otherwise it goes into ps2.
            bool b_firc = false;

            for (int j = 0; j < xg_ls_info.Count; j++)
            {
                if (xg_ls_info[j] == null) continue;
                if (xg_ls_info[j].template_line == main_s[i])
                {
                    b_firc = true;
                    break;
                }
            }

            if (b_firc)
            {
                os2.Add(main_s[i]);
            }
            else
            {
                ps2.Add(main_s[i]);
            }

        }


        // 相交点对象 
        Dictionary<LineOpen, List<Vector2>> new_line_points = new Dictionary<LineOpen, List<Vector2>>();
        Tool.Line.GetSpirtPointsMaps(os2, ps2, false, false, ref new_line_points);

        //相交线
        Dictionary<LineOpen, List<LineOpen>> r_line = Tool.Line.SpirtLinesDic(new_line_points);

        Dictionary<LineOpen, List<LineOpen>> r_line2 = new Dictionary<LineOpen, List<LineOpen>>();
        Dictionary<LineOpen, LineOpen> use_lss = new Dictionary<LineOpen, LineOpen>();

        //剔除需要保留的线条，创建新的的
        List<LineOpen> list_line_spirt_copy = new List<LineOpen>();
        //一个切割线
        Dictionary<LineOpen, CSpellPlateLineCutOpen> r_os = new Dictionary<LineOpen, CSpellPlateLineCutOpen>();
        Dictionary<LineOpen, CSpellPlateLineCutOpen> r_do = new Dictionary<LineOpen, CSpellPlateLineCutOpen>();
        List<CSpellPlateLineCutOpen> res_cut = new List<CSpellPlateLineCutOpen>();
        // Ids restart at 1 here as well, so every call renumbers all pieces consecutively.
        int last_line_id = 0;
        //求差集
        foreach (var item in r_line)
        {
            LineOpen item_origin_line = item.Key;
            List<LineOpen> item_new_lines = item.Value;

            //原子线条的差集
            List<LineOpen> difference_line = Tool.Line.GetDifference(list_line_spirt_copy, item_new_lines);
            Tool.Line.CheckLagel(difference_line);

            list_line_spirt_copy.AddRange(difference_line);

            //被切割数据都直接添加
            r_line2.Add(item_origin_line, difference_line);

            CSpellPlateLineCutOpen _os = null;
            if (os_data.ContainsKey(item_origin_line))
            {
                _os = os_data[item_origin_line];
            }

            //处理可能切出来的结果
            for (int i = 0; i < difference_line.Count; i++)
            {
                if (difference_line[i] == null) continue;

                last_line_id += 1;

                // The first piece of a line reuses the original record with its new id and
                // geometry. Example: a line split into three keeps its record for the piece
                // numbered n, and pieces n+1 and n+2 get new records made from it.
                if (!res_cut.Contains(_os))
                {
                    //第一段沿用原切割线数据
                    _os.Replace(last_line_id);
                    _os.Replace(difference_line[i]);

                    r_os.Add(difference_line[i], _os);

                    res_cut.Add(_os);
                }
                else
                {
                    //创建缩放切割数据
                    CSpellPlateLineCutOpen do_xg = CSpellPlateLineCutOpen.Create(_os,
                        last_line_id,
                        difference_line[i]);

                    r_os.Add(difference_line[i], do_xg);

                    res_cut.Add(do_xg);
                }
                // Each piece maps back to its original line so that areas can be matched
                // afterwards.
                use_lss.Add(difference_line[i], item_origin_line);
            }
        }

        //计算相交情况
        List<CSpellPlateAreaOpen> r_area_outs = new List<CSpellPlateAreaOpen>();

        // 去掉落在板外的线
        this.RemoveOutPlateLine(list_line_spirt_copy);

        // Loops are built only after pieces outside the plate have been removed.
        List<List<LineOpen>> r_ls = BLL.Close.GetCustomLastAreaList(list_line_spirt_copy);
        List<LineOpen> a_need = new List<LineOpen>();
        for (int m = 0; m < r_ls.Count; m++)
        {
            List<LineOpen> ls_item = r_ls[m];
            if (ls_item == null || ls_item.Count < 2) continue;

            List<int> temp_ls_ids = new List<int>();
            for (int l = 0; l < ls_item.Count; l++)
            {
                LineOpen item2 = ls_item[l];
                if (item2 == null) continue;

                CSpellPlateLineCutOpen do_xg = null;
                if (r_os.ContainsKey(item2))
                {
                    do_xg = r_os[item2];
                }
                else if (r_do.ContainsKey(item2))
                {
                    do_xg = r_do[item2];
                }

                if (do_xg != null)
                {
                    temp_ls_ids.Add(do_xg.id);
                }
            }


            // Collects the original existing lines behind the loop's pieces, which are used to
            // choose the area record.
            a_need.Clear();
            for (int l = 0; l < ls_item.Count; l++)
            {
                LineOpen item2 = ls_item[l];
                if (item2 == null) continue;

                if (use_lss.ContainsKey(item2))
                {
                    LineOpen ori_l = use_lss[item2];

                    if (ori_l != null && main_s.Contains(ori_l))
                    {
                        a_need.Add(ori_l);
                    }
                }
            }

            // The area sharing the most original lines is the best candidate to keep its record.
            CSpellPlateAreaOpen da = this.FindCutAreaDataMostByLines(a_need);

            if (da != null)
            {
                // The first loop matched to an area reuses that record with new ids; any later
                // loop matched to the same area gets a new area created from it. Example: an area
                // cut in two keeps its record for one half.
                if (r_area_outs.Contains(da))
                {
                    CSpellPlateAreaOpen area_new = CSpellPlateAreaOpen.Create(da, temp_ls_ids);
                    r_area_outs.Add(area_new);
                }
                else
                {
                    da.ChangeLinesIDs(temp_ls_ids);
                    r_area_outs.Add(da);
                }
            }
            else
            {
                // A loop matching no existing area becomes a new area directly under the plate
                // record.
                CSpellPlateAreaOpen area_new = CSpellPlateAreaOpen.Create(this.data, temp_ls_ids);
                r_area_outs.Add(area_new);
            }
        }

        // Lines and areas are replaced as whole sets, then redundant lines are cleared.
        this.data.Replace(res_cut);
        this.data.Replace(r_area_outs);

        this.data.CheckRemoveRedundantLines();
    }

    private void MovePointUpdateCham(string oldkey, string newkey)
    {
        if (this.chams_cut == null) return;

        for (int i = 0; i < this.chams_cut.Count; i++)
        {
            if (this.chams_cut[i] == null) continue;
        }
    }

    /// <summary>
    /// pos picks the side being dragged: 0 StretchMaxY and 1 StretchMinY use dpos.y, while 2
    /// StretchMinX and 3 StretchMaxX use dpos.x; other values stretch nothing. Closed lines only
    /// stretch. Open lines also carry along corner cuts and the endpoints of neighbouring lines,
    /// then re-split. Returns false only for a null list.
    /// </summary>
    public bool StretchArea(List<SpellPlateLineInfo> lines, float min, float max, Vector2 dpos, float pos, bool b_close)
    {
        if (lines == null) return false;

        if (b_close)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                if (lines[i] == null) continue;

                if (pos == 0)
                {
                    lines[i].StretchMaxY(min, max, dpos.y);
                }
                else if (pos == 1)
                {
                    lines[i].StretchMinY(min, max, dpos.y);
                }
                else if (pos == 2)
                {
                    lines[i].StretchMinX(min, max, dpos.x);
                }
                else if (pos == 3)
                {
                   

                    lines[i].StretchMaxX(min, max, dpos.x);
                   
                }
            }
        }
        else
        {
            // r_s_v2 maps an old rounded point key to the exact new position, r_key_list maps any
            // key to its rounded [x, y] pair, and map maps each old key to its new key.
            Dictionary<string, Vector2> r_s_v2 = new Dictionary<string, Vector2>();
            Dictionary<string, List<int>> r_key_list = new Dictionary<string, List<int>>();
            Dictionary<string, string> map = new Dictionary<string, string>();

            List<SpellPlateLineCutOpenInfo> ls_lines = new List<SpellPlateLineCutOpenInfo>();

            for (int i = 0; i < lines.Count; i++)
            {
                // In the open branch only open cut wrappers with a template line are stretched;
                // other entries are skipped entirely.
                var item = lines[i] as SpellPlateLineCutOpenInfo;
                if (item == null) continue;
                if (item.template_line == null) continue;

                Vector2 start = item.template_line.start;
                Vector2 end = item.template_line.end;

                int start_x = Mathf.RoundToInt(start.x);
                int start_y = Mathf.RoundToInt(start.y);
                int end_x = Mathf.RoundToInt(end.x);
                int end_y = Mathf.RoundToInt(end.y);

                // Keys use the same rounded "x_y" format as FindCutCham, so they line up with
                // corner-cut keys.
                string key_old_start = start_x + "_" + start_y;
                string key_old_end = end_x + "_" + end_y;

                if (!r_key_list.ContainsKey(key_old_start))
                {
                    r_key_list.Add(key_old_start,
                        new List<int>() { start_x, start_y });
                }
                if (!r_key_list.ContainsKey(key_old_end))
                {
                    r_key_list.Add(key_old_end,
                        new List<int>() { end_x, end_y });
                }

                if (pos == 0)
                {
                    lines[i].StretchMaxY(min, max, dpos.y);
                }
                else if (pos == 1)
                {
                    lines[i].StretchMinY(min, max, dpos.y);
                }
                else if (pos == 2)
                {
                    lines[i].StretchMinX(min, max, dpos.x);
                }
                else if (pos == 3)
                {
                    lines[i].StretchMaxX(min, max, dpos.x);
                }

                // The position read here is taken after the stretch. The first line to report an
                // old point decides where that point goes.
                if (!r_s_v2.ContainsKey(key_old_start))
                {
                    r_s_v2.Add(key_old_start, item.template_line.start);
                }
                if (!r_s_v2.ContainsKey(key_old_end))
                {
                    r_s_v2.Add(key_old_end, item.template_line.end);
                }

                string skey_old_1 = key_old_start;
                string skey_old_2 = key_old_end;

                // The endpoints are re-read after the stretch so the new keys can be built.
                start = item.template_line.start;
                end = item.template_line.end;

                start_x = Mathf.RoundToInt(start.x);
                start_y = Mathf.RoundToInt(start.y);
                end_x = Mathf.RoundToInt(end.x);
                end_y = Mathf.RoundToInt(end.y);

                key_old_start = start_x + "_" + start_y;
                key_old_end = end_x + "_" + end_y;

                if (!r_key_list.ContainsKey(key_old_start))
                {
                    r_key_list.Add(key_old_start,
                        new List<int>() { start_x, start_y });
                }
                if (!r_key_list.ContainsKey(key_old_end))
                {
                    r_key_list.Add(key_old_end,
                        new List<int>() { end_x, end_y });
                }

                // The first old→new pairing for a point wins.
                if (!map.ContainsKey(skey_old_1))
                {
                    map.Add(skey_old_1, key_old_start);
                }

                if (!map.ContainsKey(skey_old_2))
                {
                    map.Add(skey_old_2, key_old_end);
                }

            }

            // Moves corner cuts from each old rounded point to its new one. Example: "100_0"
            // mapped to "100_50" calls UpdatePointChamCut(100, 0, 100, 50).
            foreach (var item in map)
            {
                if (!r_key_list.ContainsKey(item.Key)) continue;
                if (!r_key_list.ContainsKey(item.Value)) continue;
                if (r_key_list[item.Key] == null || r_key_list[item.Key].Count != 2) continue;
                if (r_key_list[item.Value] == null || r_key_list[item.Value].Count != 2) continue;

                List<int> list_old = r_key_list[item.Key];
                List<int> list_new = r_key_list[item.Value];

                this.data.UpdatePointChamCut(list_old[0], list_old[1], list_new[0], list_new[1]);
            }

            // Unstretched open lines whose rounded endpoint matched an old point are snapped to
            // the new exact position and marked as changed. A line matching at both ends is added
            // twice.
            for (int i = 0; i < this.ls_open_cut.Count; i++)
            {
                SpellPlateLineCutOpenInfo item = this.ls_open_cut[i];
                if (item == null || item.template_line == null) continue;

                // Stretched lines are always part of the changed set.
                if (lines.Contains(item)) ls_lines.Add(item);
                else
                {
                    Vector2 start = item.template_line.start;
                    Vector2 end = item.template_line.end;

                    int start_x = Mathf.RoundToInt(start.x);
                    int start_y = Mathf.RoundToInt(start.y);
                    int end_x = Mathf.RoundToInt(end.x);
                    int end_y = Mathf.RoundToInt(end.y);

                    string key_old_start = start_x + "_" + start_y;
                    string key_old_end = end_x + "_" + end_y;

                    if (r_s_v2.ContainsKey(key_old_start))
                    {
                        Vector2 my_new = r_s_v2[key_old_start];
                        item.template_line.SetStart(my_new);
                        ls_lines.Add(item);
                    }
                    if (r_s_v2.ContainsKey(key_old_end))
                    {
                        Vector2 my_new = r_s_v2[key_old_end];
                        item.template_line.SetEnd(my_new);
                        ls_lines.Add(item);
                    }
                }
            }

            // Re-splits the moved lines against the rest and rebuilds the areas.
            this.UpdateOnChangeOpenLines(ls_lines);

            r_s_v2.Clear();
            r_key_list.Clear();
            map.Clear();

            r_s_v2 = null;
            r_key_list = null;
            map = null;
        }

        return true;
    }

    public CSpellPlateAreaClose Copy(CSpellPlateAreaClose target, Vector2 dpos)
    {
        if (this.data == null) return null;

        // Copying is delegated to the record; it returns null without data.
        return this.data.Copy(target, dpos);
    }

    public CSpellPlateSub Copy(CSpellPlateSub target, float d_bl_x, float d_bl_y)
    {
        if (this.data == null) return null;

        return this.data.Copy(target, d_bl_x, d_bl_y);
    }



    public void DeleteLine(List<SpellPlateLineCutOpenInfo> ls)
    {
        if (this.ls_open_cut == null) return;

        if (ls == null || ls.Count == 0) return;

        // b marks that some area was deleted or merged, which triggers line cleanup at the end.
        bool b = false;
        List<SpellPlateAreaOpenInfo> gs = new List<SpellPlateAreaOpenInfo>();
        for (int j = 0; j < ls.Count; j++)
        {
            SpellPlateLineCutOpenInfo item = ls[j];

            if (item == null)
                continue;

            if (item.data == null)
            {
                continue;
            }

            // The line's record is deleted before its areas are looked up.
            this.data.Delete(item.data);

            List<SpellPlateAreaOpenInfo> fuckingAreaList = this.FindUseLineArea(item.data.id);
            // A line used by exactly two areas separated them, so both are queued for merging.
            // Areas of a line used by one area or by more than two are deleted outright.
            if (fuckingAreaList.Count == 2)
            {
                for (int i = 0; i < fuckingAreaList.Count; i++)
                {
                    if (fuckingAreaList[i] == null) continue;
                    if (gs.Contains(fuckingAreaList[i])) continue;
                    gs.Add(fuckingAreaList[i]);
                }
            }
            else
            {
                for (int i = 0; i < fuckingAreaList.Count; i++)
                {
                    if (fuckingAreaList[i] == null) continue;

                    this.data.Delete(fuckingAreaList[i].data);

                    b = true;
                }
            }
        }

        // Merging needs at least two queued areas.
        if (gs.Count >= 2)
        {
            for (int i = 0; i < gs.Count; i++)
            {
                if (gs[i] == null) continue;

                // Areas of the door kind lose that attribute before the merge.
                if (gs[i].CheckIsDoorArea())
                {
                    gs[i].SetSpellPlateAreaAttributeType(SpellPlateAreaAttributeType.e_none);
                }
            }

            // false turns off containment, so only shared line ids join areas here.
            if (this._UnionArea(gs, false))
            {
                b = true;
                this.data.CheckRemoveRedundantArea();
            }
        }

        // Redundant-line cleanup and collinear joining run only when something was deleted or
        // merged.
        if (b)
        {
            this.data.CheckRemoveRedundantLines();
            this.UnionCollinearLine();
        }
    }

    public void Clear()
    {
        if (this.data == null) return;
        this.data.Clear();
    }
    public bool Delete(CSpellPlateAreaClose target)
    {
        if (this.data == null) return false;

        return this.data.Delete(target);
    }

    public bool Delete(CSpellPlateSub data_sub)
    {
        if (this.data == null) return false;

        return this.data.Delete(data_sub);
    }

    public void MirrorX()
    {
        float minx = 0;
        float maxx = this.data.width;

        // Mirrors about the middle of the data width, rounded to a whole unit. Example: width 1200
        // gives x = 600.
        int x = Mathf.RoundToInt((minx + maxx) * 0.5f);

        this.MirrorX(x);
    }

    public void MirrorY()
    {
        float miny_rect = 0;
        float maxy_rect = this.data.height;

        // Same for height: 800 gives y = 400.
        int y = Mathf.RoundToInt((miny_rect + maxy_rect) * 0.5f);

        this.MirrorY(y);
    }

    public void MirrorX(int center)
    {
        if (this.data == null) return;

        this.data.MirrorX(center);
    }

    public void MirrorY(int center)
    {
        if (this.data == null) return;

        this.data.MirrorY(center);
    }

    /// <summary>
    /// Rotates 90 degrees about the centre of the template bounds, read before the turn.
    /// </summary>
    public void Rotate(bool keep_out_size)
    {
        if (this.data == null) return;

        float l = this.template_minx;

        float r = this.template_maxx;

        float u = this.template_miny;

        float d = this.template_maxy;

        float ox = (l + r) * 0.5f;
        float oy = (u + d) * 0.5f;

        Vector2 center = new Vector2(ox, oy);

        this.Rotate(center, 90);

        if (keep_out_size)
        {
            // Example: a template box of 0..2000 by 0..1000 has centre (1000, 500). A 90-degree
            // turn of that box covers x 500..1500 and y −500..1500; that box and then the original
            // box are passed to DoTransformData.
            float width_2 = (r - l) * 0.5f;
            float height_2 = (d - u) * 0.5f;

            this.data.DoTransformData(ox - height_2, ox + height_2, oy - width_2, oy + width_2,
                l, r, u, d);
        }
    }

    public void Rotate(Vector2 c, int angle)
    {
        if (this.data == null) return;

        // Delegated to the record; nothing happens without data.
        this.data.Rotate(c, angle);
    }
    /// <summary>
    /// 以其中心线左右镜像
    /// </summary>
    /// <param name="ps"></param>
    public void MirrorXSubPlanes(List<SpellPlateSubInfo> ps)
    {
        // Finds the combined x extent of the selected subs in plate-fraction terms and mirrors
        // each about its middle. Example: extents 0.1–0.3 and 0.5–0.6 give 0.35. Each sub flips
        // its rectangle first, then its own content.
        if (ps == null || ps.Count == 0) return;

        float minx = float.MaxValue;
        float maxx = float.MinValue;

        for (int i = 0; i < ps.Count; i++)
        {
            if (ps[i] == null) continue;
            float minx_1 = ps[i].GetRectBLMinX();
            if (minx_1 < minx)
            {
                minx = minx_1;
            }

            float maxx_1 = ps[i].GetRectBLMaxX();
            if (maxx_1 > maxx)
            {
                maxx = maxx_1;
            }
        }

        float x = (minx + maxx) * 0.5f;
        for (int i = 0; i < ps.Count; i++)
        {
            if (ps[i] == null) continue;


            ps[i].MirrorXSubPlateRectBL(x);
            ps[i].MirrorX();

        }

    }
    public void MirrorYSubPlanes(List<SpellPlateSubInfo> ps)
    {
        // Same along y, using the combined y extent.
        if (ps == null || ps.Count == 0) return;

        float miny = float.MaxValue;
        float maxy = float.MinValue;

        for (int i = 0; i < ps.Count; i++)
        {
            if (ps[i] == null) continue;
            float miny_1 = ps[i].GetRectBLMinY();
            if (miny_1 < miny)
            {
                miny = miny_1;
            }

            float maxy_1 = ps[i].GetRectBLMaxY();
            if (maxy_1 > maxy)
            {
                maxy = maxy_1;
            }
        }

        float y = (miny + maxy) * 0.5f;
        for (int i = 0; i < ps.Count; i++)
        {
            if (ps[i] == null) continue;


            ps[i].MirrorYSubPlateRectBL(y);
            ps[i].MirrorY();

        }


    }

    public bool UnionArea(List<SpellPlateAreaOpenInfo> list)
    {
        // Returns false when no two areas could be grouped; otherwise cleans up redundant lines
        // and joins collinear ones.
        if (!this._UnionArea(list))
        {
            return false;
        }

        this.data.CheckRemoveRedundantLines();

        this.UnionCollinearLine();

        return true;
    }

    /// <summary>
    /// 开放区域求并集
    /// </summary>
    /// <param name="list"></param>
    private bool _UnionArea(List<SpellPlateAreaOpenInfo> list, bool b_ontains_is_group = true)
    {
        // Groups the areas into connected sets and keeps only sets of two or more. For each set
        // whose combined lines form exactly one outer loop, the loop's line ids go to the first
        // area and the other areas' data is deleted. Returns true whenever a set of two or more
        // exists.
        if (list == null || list.Count < 2) return false;

        List<List<SpellPlateAreaOpenInfo>> result2 = GetUnionAreaGroups(list, b_ontains_is_group);

        for (int i = 0; i < result2.Count; i++)
        {
            // A single area has nothing to merge with.
            if (result2[i].Count <= 1)
            {
                result2.RemoveAt(i);
                i--;
            }
        }

        if (result2.Count == 0) return false;

        for (int i = 0; i < result2.Count; i++)
        {
            List<SpellPlateAreaOpenInfo> item_area_temp = result2[i];

            SpellPlateAreaOpenInfo item_0 = item_area_temp[0];

            if (item_0 == null) continue;

            List<List<LineOpen>> r_out_open = BLL.Close.GetCustomOutAreaList(this.FindLinesBySpellPlateAreaOpenInfo(item_area_temp));

            // A set whose lines give no outer loop, or several, is left unchanged.
            if (r_out_open.Count == 1)
            {
                //根据区域组的外轮廓切割线找线条ID，更新到第一个区域
                List<LineOpen> ls_temp_line = r_out_open[0];
                List<int> ids = new List<int>();
                for (int j = 0; j < ls_temp_line.Count; j++)
                {
                    LineOpen item2 = ls_temp_line[j];
                    if (item2 == null) continue;

                    SpellPlateLineCutOpenInfo as_temp_dxx = this.FindCutLine(item2);
                    if (as_temp_dxx == null || as_temp_dxx.data == null) continue;

                    // Each line id is recorded once, even if several pieces of the loop map to the
                    // same cut line.
                    if (!ids.Contains(as_temp_dxx.data.id))
                        ids.Add(as_temp_dxx.data.id);
                }

                //删除原数据

                for (int j = 1; j < item_area_temp.Count; j++)
                {
                    SpellPlateAreaOpenInfo item1 = item_area_temp[j];
                    if (item1 == null || item1.data == null) continue;

                    CSpellPlateAreaOpen fmp = item1.data as CSpellPlateAreaOpen;
                    if (fmp != null)
                    {
                        this.data.Delete(fmp);
                    }
                }
                // The first area takes the merged outline's ids, covering the areas just deleted.
                item_0.ChangeLinesIDs(ids);

            }
        }

        return true;
    }

    /// <summary>
    /// Indexes every open cut line's endpoints by an exact coordinate key. When exactly two type-1
    /// lines meet at a point lying on the segment between their far ends (tolerance 1), the first
    /// is extended over the second and the second is removed. Example: (0,0)–(100,0) and
    /// (100,0)–(300,0) become (0,0)–(300,0).
    /// </summary>
    public void UnionCollinearLine()
    {
        if (this.data == null) return;

        Dictionary<string, List<CSpellPlateLineCutOpen>> sss = new Dictionary<string, List<CSpellPlateLineCutOpen>>();

        for (int i = 0; i < this.data.ls_open_cut.Count; i++)
        {
            CSpellPlateLineCutOpen item = this.data.ls_open_cut[i];

            if (item == null || item.line == null) continue;

            AddPointDic(item.line.start, item, sss);
            AddPointDic(item.line.end, item, sss);
        }


        bool b = false;

        foreach (var s in sss)
        {
            // Points shared by three or more lines, or touched by a single line, are not merged.
            if (s.Value == null || s.Value.Count != 2) continue;

            CSpellPlateLineCutOpen xs = s.Value[0];
            CSpellPlateLineCutOpen xe = s.Value[1];

            // Both entries are the same line when its start and end give the same key.
            if (xs == xe) continue;

            if (xs == null || xs.line == null || xs.line.start == null || xs.line.end == null) continue;
            if (xe == null || xe.line == null || xe.line.start == null || xe.line.end == null) continue;

            if (xs.line.type != 1 || xe.line.type != 1) continue;

            if (DPoint2.CheckEqual(xs.line.start, xe.line.start))
            {
                
                if (!GeometryHelper.CheckAtSegment(xs.line.end.ToVector2(), xe.line.end.ToVector2(), xs.line.start.ToVector2(), 1f))
                {
                    continue;
                }
                xs.line.start = xe.line.end;

                this.data.RemoveCutAreaLineID(xe.id);

                this.data.Delete(xe);

                b = true;
                // Stops after one merge because the index describes the lines before that merge.
                // The recursive call rebuilds it, so the depth equals the number of merges.
                break;
            }

            if (DPoint2.CheckEqual(xs.line.start, xe.line.end))
            {
                if (!GeometryHelper.CheckAtSegment(xs.line.end.ToVector2(), xe.line.start.ToVector2(), xs.line.start.ToVector2(), 1f))
                {
                    continue;
                }
                xs.line.start = xe.line.start;

                this.data.RemoveCutAreaLineID(xe.id);

                this.data.Delete(xe);

                b = true;
                break;
            }

            if (DPoint2.CheckEqual(xs.line.end, xe.line.start))
            {
                if (!GeometryHelper.CheckAtSegment(xs.line.start.ToVector2(), xe.line.end.ToVector2(), xs.line.end.ToVector2(), 1f))
                {
                    continue;
                }
                xs.line.end = xe.line.end;

                this.data.RemoveCutAreaLineID(xe.id);

                this.data.Delete(xe);

                b = true;
                break;
            }

            if (DPoint2.CheckEqual(xs.line.end, xe.line.end))
            {
                if (!GeometryHelper.CheckAtSegment(xs.line.start.ToVector2(), xe.line.start.ToVector2(), xs.line.end.ToVector2(), 1f))
                {
                    continue;
                }
                xs.line.end = xe.line.start;

                this.data.RemoveCutAreaLineID(xe.id);

                this.data.Delete(xe);

                b = true;
                break;
            }
        }

        if (b)
        {
            this.UnionCollinearLine();
        }
    }
    private static void AddPointDic(DPoint2 p, CSpellPlateLineCutOpen item, Dictionary<string, List<CSpellPlateLineCutOpen>> dic)
    {
        if (p == null) return;
        if (dic == null) return;
        if (item == null) return;

        // The key uses the raw coordinates without rounding, so only points with identical text
        // for x and y share a key, unlike the rounded keys used elsewhere.
        string key = p.x + "_" + p.y;

        if (dic.ContainsKey(key))
        {
            dic[key].Add(item);
        }
        else
        {
            dic.Add(key, new List<CSpellPlateLineCutOpen>() { item });
        }
    }
    #endregion
}
