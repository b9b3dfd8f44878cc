using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VelviTra.ContourRecognitionView;
using Data.Common;
using Custom.Data.Board;
using Custom.Mng.Board;
using GLDraw;
using Custom.Helper;
using Plate;
using System.Linq;

/// <summary>
/// 商品板件编辑视图
/// </summary>
public class BoardEditorControl2D : EditorControl2D
{
    #region attribute
    /// <summary>
    /// 板子操作管理者
    /// </summary>
    private BoardEditorControlMng controlmng { get; set; }
    /// <summary>
    /// 绘制状态
    /// </summary>
    public Board2DState drawstate { get; protected set; }
    /// <summary>
    /// 吸附点距离
    /// </summary>
    private const float ad_sp = 20f;
    /// <summary>
    /// 当前临时绘制点
    /// </summary>
    public List<DataBoardAnchorPoint> curent_temp_points { get; private set; } = new List<DataBoardAnchorPoint>();
    /// <summary>
    /// 多组临时绘制点
    /// </summary>
    public List<List<DataBoardAnchorPoint>> curent_temp_points_multiple { get; private set; } = new List<List<DataBoardAnchorPoint>>();
    /// <summary>
    /// 提交用的临时点
    /// </summary>
    private List<DataBoardAnchorPoint> temp_points = new List<DataBoardAnchorPoint>();
    #endregion

    #region life cycle
    /// <summary>
    /// The view starts in the free state with five sides for the regular-polygon tool (changeable
    /// later through FunActionCmd_Common_ConfigNumZDBX) and with the free-draw tab selected; the
    /// base class runs first so its own setup is in place before these fields are set.
    /// </summary>
    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
        drawstate = Board2DState.free;
        regular_num = 5;

        tab_type = EditorTabType.e_board_draw_free;
    }

    protected override void OnUpdateDo()
    {
        base.OnUpdateDo();
    }

    protected override void OnDestroyDo()
    {
        base.OnDestroyDo();
    }

    protected override void OnPostRenderDo()
    {
        base.OnPostRenderDo();
        
    }
    #endregion

    #region Init
    /// <summary>
    /// Keeps the manager typed as BoardEditorControlMng because nearly every drawing, snapping and
    /// command routine below goes through controlmng; if the manager passed in is of another type
    /// the field stays null and RefreshDrawObjs leaves all wrapper lists empty.
    /// </summary>
    public override void Init(EditorControlMng p)
    {
        base.Init(p);
        controlmng = p as BoardEditorControlMng;
    }
    #endregion

    #region data history
    /// <summary>
    /// 转换为历史数据  
    /// </summary>
    /// <param name="m_type"></param>
    /// <param name="data">板材数据</param>
    /// <returns></returns>
    public BoardDataHistory ToHistoryData(EditorModelType m_type, DataBoard data)
    {
        // Bundles the current state, tab, camera and in-progress line points together with the
        // board data, so restoring an entry can put the view back in the middle of a line drawing,
        // not only back to the committed board.
        return BoardDataHistory.ToHistoryData(EditorViewType.e_2d, m_type, tab_type, drawstate, data, curent_camera_info,curent_temp_points);
    }

    /// <summary>
    /// 解析历史数据
    /// </summary>
    /// <param name="data"></param>
    public void ParsingHistoryData(BoardDataHistory data)
    {
        // Entries recorded by another view type are ignored, so only snapshots taken by this 2D
        // view change its state.
        if (data == null) return;
        //如果 不是当前的视图类型 
        //不处理
        if (data.view != EditorViewType.e_2d) return;
        
        // SetState runs before the points are restored because it clears curent_temp_points
        // whenever the state is not drawline_2d; restoring first would have the points wiped
        // straight away.
        SetState((Board2DState)data.drawstate);

        // The list is cleared and refilled in place rather than replaced, so callers holding the
        // public list keep seeing the restored points; a null list in the entry simply leaves it
        // empty.
        curent_temp_points.Clear();
        if (data.curent_temp_points != null)
        {
            curent_temp_points.AddRange(data.curent_temp_points);
        }
    }
    #endregion
    
    #region  Refresh OBJS

    #region objs
    /// <summary>
    /// 显示对象-Areas
    /// </summary>
    public List<GLDrawObj2DBoardAre> obj_areas { get; private set; }
    /// <summary>
    /// 显示对象-Lines
    /// </summary>
    public List<GLDrawObj2DBoardLine> obj_lines { get; private set; }
    /// <summary>
    /// 显示对象-Points
    /// </summary>
    public List<GLDrawObj2DBoardPoint> obj_points { get; private set; }
    #endregion

    /// <summary>
    /// 刷新3d绘制物体
    /// </summary>
    public override void RefreshDrawObjs()
    {
        // Rebuilds all three wrapper lists from the manager's current data, points first, then
        // lines, then areas; each call discards the previous wrappers, so any held reference to an
        // old wrapper no longer matches the lists until CheckChooseState remaps the selection.
        InitBoardPoints();
        InitBoardLines();
        InitBoardAreas();
    }

    /// <summary>
    /// 初始化板子的点
    /// </summary>
    private void InitBoardPoints()
    {
        // The list object is created once and then only cleared, so its reference stays stable
        // across refreshes.
        if (obj_points == null)
        {
            obj_points = new List<GLDrawObj2DBoardPoint>();
        }
        else
        {
            obj_points.Clear();
        }

        // Without a manager or board data the list is left empty rather than null. Points come
        // from the root area first and then from every open area, so root nodes precede opening
        // nodes in obj_points.
        if (controlmng == null || controlmng.mng == null) return;
        //板
        InitBoardPoints(controlmng.mng.GetAreaRoot());
        //开孔
        InitBoardPoints(controlmng.mng.GetAreaOpens());
    }

    private void InitBoardPoints(MngBoardAreaSingleOpen target)
    {
        if (target == null) return;
        // Areas that report a clip relation via CheckHaveAreaCli contribute no point wrappers, so
        // their nodes cannot be hit, selected or used as snap candidates.
        if (target.CheckHaveAreaCli()) return;
        var point_mngs = target.GetNodes();
        if (point_mngs == null) return;
        for (int i = 0; i < point_mngs.Count; i++)
        {
            MngBoardNode item = point_mngs[i];
            if (item == null)
            {
                return;
            }

            // Each node manager gets its own wrapper that keeps a reference back to this view.
            obj_points.Add(new GLDrawObj2DBoardPoint(this, item));
        }
    }

    /// <summary>
    /// Overload for the list of open areas; a null list adds nothing and each element goes through
    /// the single-area overload above.
    /// </summary>
    private void InitBoardPoints(List<MngBoardAreaSingleOpen> target)
    {
        if (target == null) return;
        for (int i = 0; i < target.Count; i++)
        {
            InitBoardPoints(target[i]);
        }
    }

    /// <summary>
    /// 初始化板子的线
    /// </summary>
    private void InitBoardLines()
    {
        if (obj_lines == null)
        {
            obj_lines = new List<GLDrawObj2DBoardLine>();
        }
        else
        {
            obj_lines.Clear();
        }

        // Lines are collected from the same sources as points, root first and then each opening.
        if (controlmng == null || controlmng.mng == null) return;
        //板
        InitBoardLines(controlmng.mng.GetAreaRoot());
        //开孔；
        InitBoardLines(controlmng.mng.GetAreaOpens());
    }

    private void InitBoardLines(MngBoardAreaSingleOpen target)
    {
        if (target == null) return;
        // As with points, areas that have a clip relation produce no line wrappers.
        if (target.CheckHaveAreaCli()) return;
        var line_mngs = target.GetLines();
        if (line_mngs == null) return;
        for (int i = 0; i < line_mngs.Count; i++)
        {
            MngBoardLineOpen item = line_mngs[i];
            if (item == null)
            {
                return;
            }

            // Each open line manager is wrapped; Find below locates a wrapper again by comparing
            // its mng reference.
            obj_lines.Add(new GLDrawObj2DBoardLine(this, item));
        }
    }

    private void InitBoardLines(List<MngBoardAreaSingleOpen> target)
    {
        if (target == null) return;
        for (int i = 0; i < target.Count; i++)
        {
            InitBoardLines(target[i]);
        }
    }

    private void InitBoardAreas()
    {
        if (obj_areas == null)
        {
            obj_areas = new List<GLDrawObj2DBoardAre>();
        }
        else
        {
            obj_areas.Clear();
        }

        // Unlike points and lines, areas come from the root, the open areas and the closed areas,
        // and none is skipped for clipping. Afterwards the list is ordered by each wrapper's area
        // value in ascending order; OrderBy plus ToList builds a new list, so obj_areas then
        // refers to a different object than the one cleared above.
        if (controlmng == null || controlmng.mng == null) return;
        //板
        InitBoardAreas(controlmng.mng.GetAreaRoot());
        //开孔；
        InitBoardAreas(controlmng.mng.GetAreaOpens());
        //闭孔
        InitBoardAreas(controlmng.mng.GetAreaCloses());

        //排序
        obj_areas = obj_areas.OrderBy(x => x.area).ToList();
    }

    private void InitBoardAreas(MngBoardAreaSingle target)
    {
        if (target == null) return;
        // Every non-null area manager, the root included, gets a wrapper; the root is filtered out
        // later where it must not be moved or clipped.
        obj_areas.Add(new GLDrawObj2DBoardAre(this, target));
    }

    /// <summary>
    /// Generic so the same loop accepts the list of open areas and the list of closed areas, both
    /// of which derive from MngBoardAreaSingle.
    /// </summary>
    private void InitBoardAreas<T>(List<T> target) where T : MngBoardAreaSingle
    {
        if (target == null) return;
        for (int i = 0; i < target.Count; i++)
        {
            InitBoardAreas(target[i]);
        }
    }
    #endregion

    #region  Check Ray Obj
    /// <summary>
    /// 优先检测已选择的对象
    /// </summary>
    /// <param name="curent_choose"></param>
    /// <param name="w_point_mm"></param>
    /// <returns></returns>
    protected override GLDrawObj2D CheckRayFirstObjByChoose(List<GLDrawObj2D> curent_choose, Vector2 w_point_mm)
    {
        // Hit-test pass that favours the object that is already selected: with an empty selection
        // nothing is preferred and the caller falls back to the general search.
        if (curent_choose == null || curent_choose.Count == 0) return null;

        // Only the first selected object decides which list is searched. A point is only
        // considered while points are shown; a cast that fails yields null, which Contains does
        // not find, so the check moves on to lines and then areas.
        if (b_show_point && obj_points != null && obj_points.Contains(curent_choose[0] as GLDrawObj2DBoardPoint))
            return CheckRayObj<GLDrawObj2DBoardPoint>(obj_points, curent_choose, w_point_mm);

        if (obj_lines != null && obj_lines.Contains(curent_choose[0] as GLDrawObj2DBoardLine))
            return CheckRayObj<GLDrawObj2DBoardLine>(obj_lines, curent_choose, w_point_mm);

        if (obj_areas != null && obj_areas.Contains(curent_choose[0] as GLDrawObj2DBoardAre))
            return CheckRayObj<GLDrawObj2DBoardAre>(obj_areas, curent_choose, w_point_mm);
        return null;
    }

    /// <summary>
    /// 射线检测物体
    /// </summary>
    /// <param name="w_point_mm">射线检测点</param>
    /// <returns></returns>
    protected override GLDrawObj2D CheckRayObj(List<GLDrawObj2D> curent_choose, Vector2 w_point_mm)
    {
        // Hit testing is limited to the e_editor editor type, so in other modes pointer presses
        // never pick any object.
        if (controlmng.editor_editor_type != EditorEditorType.e_editor) return null;

        //最先选择的对象
        var last = CheckRayFirstObjByChoose(curent_choose, w_point_mm);
        // Order of preference: whatever the selection-first pass returns, then points while they
        // are shown, then lines, then areas. Example: a press on a node lying on a line returns
        // the point while b_show_point is true, and the line when points are hidden.
        if (last != null) return last;

        if (controlmng == null) return null;
        // Points are skipped entirely when they are hidden, so hidden nodes cannot be picked.
        if (b_show_point)
            last = CheckRayLastObjByChoose<GLDrawObj2DBoardPoint>(obj_points, curent_choose, w_point_mm);
        if (last != null) return last;

        last = CheckRayLastObjByChoose<GLDrawObj2DBoardLine>(obj_lines, curent_choose, w_point_mm);
        if (last != null) return last;

        // Areas are tried last, so an area is returned only when no point or line lies under the
        // pointer.
        last = CheckRayLastObjByChoose<GLDrawObj2DBoardAre>(obj_areas, curent_choose, w_point_mm);
       
        return last;
    }
    #endregion

    #region check choose
    /// <summary>
    /// 检测选择状态
    /// </summary>
    /// <param name="b_init_ui"></param>
    public override void CheckChooseState(bool b_init_ui)
    {
        // After a refresh the old wrappers are gone, so each previously selected wrapper is looked
        // up in the rebuilt lists and the counterpart found there replaces it; entries that find
        // no counterpart are dropped from the selection.
        List<GLDrawObj2D> old_new = null;

        if (curent_choose != null)
        {
            old_new = new List<GLDrawObj2D>();
            for (int i = 0; i < curent_choose.Count; i++)
            {
                GLDrawObj2D item = curent_choose[i];
                if (item != null)
                {
                    GLDrawObj2D fd = null;
                    // Each lookup is tried as area, then line, then point; a failed cast passes
                    // null to FindOldChoose, and the first non-null result wins.
                    if(fd == null) fd = FindOldChoose<GLDrawObj2DBoardAre>(obj_areas, item as GLDrawObj2DBoardAre);
                    if(fd == null) fd = FindOldChoose<GLDrawObj2DBoardLine>(obj_lines, item as GLDrawObj2DBoardLine);
                    if(fd == null) fd = FindOldChoose<GLDrawObj2DBoardPoint>(obj_points, item as GLDrawObj2DBoardPoint);
                    if (fd != null) old_new.Add(fd);
                }
            }
        }

        // A null selection stays null instead of becoming an empty list; OnChangeChoose then lets
        // the base class react to the new selection, with b_init_ui passed through.
        curent_choose = old_new;
        OnChangeChoose(b_init_ui);
    }

    private void FindChooseByDataObj(List<DBase> copys)
    {
        // Used as the completion callback of add, copy and clip commands: only area wrappers whose
        // data matches the returned copies are selected, so newly created areas become the current
        // selection.
        List<GLDrawObj2D> set_choose = new List<GLDrawObj2D>();
        FindChooseByDataObj<GLDrawObj2DBoardAre, GLDrawObj2D>(copys, obj_areas, ref set_choose);
        SetCurentChoose(set_choose);
    }

    private GLDrawObj2DBoardLine Find(MngBoardLineOpen target)
    {
        // Linear search comparing each wrapper's mng reference with the given line manager; null
        // input or no match returns null.
        if (obj_lines == null || target == null) return null;
        for (int i = 0; i < obj_lines.Count; i++)
        {
            if (obj_lines[i] != null && obj_lines[i].mng == target)
            {
                return obj_lines[i];
            }
        }

        return null;
    }
    
    /// <summary>
    /// 查找对象对应的管理类
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public List<T> FindChooseMng<T>() where T : MngBoardAreaSingle
    {
        // Returns the managers of the selected area wrappers that are of type T; wrappers of other
        // types are skipped, and an empty list, never null, is returned when nothing matches.
        List<T> rst = new List<T>();
        List<GLDrawObj2DBoardAre> finds = FindChoose<GLDrawObj2DBoardAre>();
        if (finds == null) return rst;
        for (int i = 0; i < finds.Count; i++)
        {
            var item = finds[i].mng as T;
            if (item == null) continue;
            rst.Add(item);
        }

        return rst;
    }
    #endregion

    #region state
    public void SetState(Board2DState state)
    {
        // Changing state discards in-progress data that belongs to other states: the line points
        // survive only in drawline_2d and the rectangle corners only in drawrect_2d.
        drawstate = state;

        if (drawstate != Board2DState.drawline_2d)
        {
            curent_temp_points.Clear();
        }

        if (drawstate != Board2DState.drawrect_2d)
        {
            temp_rect_point1 = null;
            temp_rect_point2 = null;
        }

        if (drawstate != Board2DState.cut_regular_pol)
        {
            temp_rect_point1 = null;
            temp_Regular_point2 = null;
        }

        // Every state change ends with a UI refresh request, so the toolbars and panels checked by
        // the CheckShowUI_* overrides are re-evaluated.
        CallActionNotifyUpdateUI();
    }
    #endregion


    #region  吸附
    /// <summary>
    /// 检测鼠标览
    /// </summary>
    protected override void CheckObserve()
    {
        // Shows the observation marker at the pointer while a drawing or handle-dragging state is
        // active and a touch is present; in every other state, including free, it is hidden.
        switch (drawstate)
        {
            case Board2DState.drawline_2d:
            case Board2DState.drawrect_2d:
            case Board2DState.cut_regular_pol:
            case Board2DState.cut_offset:
            case Board2DState.draw_Rect_whole:
            case Board2DState.draw_ellipse_whole:
            case Board2DState.draw_WJX_whole:
            case Board2DState.draw_auto_tex:
            case Board2DState.ctrl_closeline_length:
            case Board2DState.ctrl_closeline_width:
            case Board2DState.ctrl_closeline_jx_o:
            case Board2DState.ctrl_openline_arc_node:
            case Board2DState.ctrl_openline_bse_node1:
            case Board2DState.ctrl_openline_bse_node2:
            case Board2DState.ctrl_openline_sin_node:
            case Board2DState.ctrl_cham_arc_r:
            case Board2DState.ctrl_cham_un_arc_r:
            case Board2DState.ctrl_cham_cut_pl:
            case Board2DState.ctrl_cham_cut_nl:
            case Board2DState.ctrl_cham_orthogonal_pl:
            case Board2DState.ctrl_cham_orthogonal_nl:
            case Board2DState.move_openline_cut_point:
            case Board2DState.on_ctrl_point_anchor:
                // touch_first is null between gestures, so the marker is hidden as soon as the
                // pointer is released.
                if (touch_first != null)
                {
                    Vector2 screen_pos = touch_first.GetTouchPosition();
                    Vector2 w_mm = ScreenPoint2ToPlanePoint2MM(screen_pos);
                    //世界坐标
                    Vector3 w_pos = Vector2ToVector3(w_mm);

                    // The pointer's screen position is converted to plane millimetres and then to
                    // a 3D world position before being sent, with the visible flag and the size
                    // value 2f as written.
                    CallActionNotifyUpdateObserveUI(true, 2f, w_pos);
                }
                else
                {
                    CallActionNotifyUpdateObserveUI(false, 0f, Vector3.zero);
                }
                break;
            case Board2DState.free:
            default:
                // Free and any unlisted state, such as fill_screen or kuangxuan, always hide the
                // marker.
                CallActionNotifyUpdateObserveUI(false, 0f, Vector3.zero);
                break;
        }
    }
    #endregion

    #region  吸附

    /// <summary>
    /// x吸附参考
    /// </summary>
    public DataBoardValueFloatDescribeGroup ad_x { get; private set; }
    /// <summary>
    /// y吸附参考
    /// </summary>
    public DataBoardValueFloatDescribeGroup ad_y { get; private set; }
    /// <summary>
    /// 锚点吸附参考x
    /// </summary>
    public DataBoardValueFloatDescribeGroup ad_anchor_x { get; private set; }
    /// <summary>
    /// 锚点吸附参考y
    /// </summary>
    public DataBoardValueFloatDescribeGroup ad_anchor_y { get; private set; }

    /// <summary>
    /// 可用的x吸附特征
    /// </summary>
    private List<DataBoardValueFloatDescribeGroup> ad_xs = new List<DataBoardValueFloatDescribeGroup>();
    /// <summary>
    /// 可用的y吸附特征
    /// </summary>
    private List<DataBoardValueFloatDescribeGroup> ad_ys = new List<DataBoardValueFloatDescribeGroup>();
    /// <summary>
    /// 吸附特征对应的mm位置
    /// </summary>
    private Dictionary<DataBoardValueFloatDescribeGroup, float> ad_dic_point_x_mm = new Dictionary<DataBoardValueFloatDescribeGroup, float>();
    /// <summary>
    /// The mm and screen dictionaries below are keyed by the same feature objects that appear in
    /// ad_xs and ad_ys; they are cleared and refilled on every snap query, so their contents only
    /// describe the latest pointer position.
    /// </summary>
    private Dictionary<DataBoardValueFloatDescribeGroup, float> ad_dic_point_y_mm = new Dictionary<DataBoardValueFloatDescribeGroup, float>();
    /// <summary>
    /// 吸附特征对应的屏幕位置
    /// </summary>
    private Dictionary<DataBoardValueFloatDescribeGroup, float> ad_dic_screen_x = new Dictionary<DataBoardValueFloatDescribeGroup, float>();
    /// <summary>
    /// Screen-space coordinates per feature; these, not the millimetre values, are what the ad_sp
    /// threshold is measured against.
    /// </summary>
    private Dictionary<DataBoardValueFloatDescribeGroup, float> ad_dic_screen_y = new Dictionary<DataBoardValueFloatDescribeGroup, float>();
    /// <summary>
    /// 临时中间点特征
    /// </summary>
    private List<DataBoardValueFloatDescribeGroup> temp_des = new List<DataBoardValueFloatDescribeGroup>();

    /// <summary>
    /// Clears the shared adsorption collection on each check and stops early when there is no
    /// pointer; the snap features themselves are gathered on demand by CheckGetAdsorption.
    /// </summary>
    protected override void CheckAdsorption()
    {
        adsorption.Clear();

        Vector2? mouse = GetTouchFirstPos();
        if (!mouse.HasValue)
        {
            return;
        }

        ScreenPoint2ToPlanePoint2MM(mouse.Value);
    }

    private DataBoardAnchorPoint CheckGetAdsorption()
    {
        // Snaps the current pointer position and publishes the chosen features in ad_x, ad_y,
        // ad_anchor_x and ad_anchor_y for drawing guides; returns null when no pointer is present.
        DataBoardValueFloatDescribeGroup t_ad_x = null;
        DataBoardValueFloatDescribeGroup t_ad_y = null;
        DataBoardValueFloatDescribeGroup t_ad_anchor_x = null;
        DataBoardValueFloatDescribeGroup t_ad_anchor_y = null;
        //计算位置是指上的最近距离
        float min_sp_x = float.MaxValue;
        float min_sp_y = float.MaxValue;
        //检测mouse上
        var mouse = GetTouchFirstPos();
        if (!mouse.HasValue)
        {
            //未检测到鼠标
            return null;
        }
        // The pointer goes screen to plane millimetres here, then through controlmng into data
        // millimetres, and is projected back to screen pixels, so the snap query below works in
        // the same pixel space as the stored candidates.
        Vector2 mouse_pos_mm = ScreenPoint2ToPlanePoint2MM(mouse.Value);

        //获得首次编辑器Point的世界坐标mm 
        Vector2 w_mm = controlmng.LastPoint2ToDataPoint2MM(mouse_pos_mm);
        // This value is a screen position despite its name; CheckGetAdsorption converts it back to
        // millimetres itself.
        Vector2 mouse_target_pos_mm = PlanePoint2MMToScreenPoint2(w_mm);
        var t_anchor = CheckGetAdsorption(mouse_target_pos_mm, ref t_ad_x, ref t_ad_y, ref t_ad_anchor_x, ref t_ad_anchor_y, ref min_sp_x, ref min_sp_y);
        // The guide fields are overwritten with whatever this query found, including null, so a
        // stale guide from an earlier query does not stay visible.
        ad_x = t_ad_x;
        ad_y = t_ad_y;
        ad_anchor_x = t_ad_anchor_x;
        ad_anchor_y = t_ad_anchor_y;
        return t_anchor;
    }

    /// <summary>
    /// 获得吸附
    /// 一定是鼠标移动吸附
    /// </summary>
    /// <param name="data_dpos_mm"></param>
    /// <returns></returns>
    private Vector2 CheckGetAdsorptionMoveArea(Vector2 data_dpos_mm)
    {
        // Computes a correction to add to an area drag offset so that the selection's box snaps to
        // nearby features; with no selection the correction is zero and the guide fields are left
        // untouched.
        if (curent_choose == null || curent_choose.Count == 0) return Vector2.zero;
        //最终的吸附特征
        ad_x = null;
        ad_y = null;
        ad_anchor_x = null;
        ad_anchor_y = null;
        //吸附特征
        //先按照吸附特征进行计算，在据此计算偏移量
        //吸附所有选择Area;
        //min
        float min_x = int.MaxValue;
        float max_x = int.MinValue;
        float min_y = int.MaxValue;
        float max_y = int.MinValue;
        // Builds one bounding box over every selected area wrapper except the root board; wrappers
        // of other types and areas without outline rings are skipped.
        for (int i = 0; i < curent_choose.Count; i++)
        {
            GLDrawObj2DBoardAre item = curent_choose[i] as GLDrawObj2DBoardAre;
            if (item == null) continue;
            //跳过板子
            if (item.mng is MngBoardAreaSingleRoot) continue;
            // GetLastOutsMM returns one or more rings, so the minimum and maximum are taken over
            // every vertex of every ring.
            var item_target_point_mm = item.mng.GetLastOutsMM();
            if (item_target_point_mm == null || item_target_point_mm.Count == 0) continue;
            float cur_min_x = item_target_point_mm.Min(v => v.Min(vv => vv.x));
            float cur_max_x = item_target_point_mm.Max(v => v.Max(vv => vv.x));
            float cur_min_y = item_target_point_mm.Min(v => v.Min(vv => vv.y));
            float cur_max_y = item_target_point_mm.Max(v => v.Max(vv => vv.y));

            if (cur_min_x < min_x) min_x = cur_min_x;
            if (cur_max_x > max_x) max_x = cur_max_x;
            if (cur_min_y < min_y) min_y = cur_min_y;
            if (cur_max_y > max_y) max_y = cur_max_y;
        }

        // Five reference points of the combined box are tested: its centre and its four corners,
        // each as a plain numeric describe value.
        DataBoardAnchorPoint middle = new DataBoardAnchorPoint(new DataBoardValueFloatDescribeGroup((min_x + max_x) / 2), new DataBoardValueFloatDescribeGroup((min_y + max_y) / 2));

        DataBoardAnchorPoint lu = new DataBoardAnchorPoint(new DataBoardValueFloatDescribeGroup(min_x), new DataBoardValueFloatDescribeGroup(min_y));
        DataBoardAnchorPoint lb = new DataBoardAnchorPoint(new DataBoardValueFloatDescribeGroup(min_x), new DataBoardValueFloatDescribeGroup(max_y));

        DataBoardAnchorPoint rb = new DataBoardAnchorPoint(new DataBoardValueFloatDescribeGroup(max_x), new DataBoardValueFloatDescribeGroup(max_y));
        DataBoardAnchorPoint ru = new DataBoardAnchorPoint(new DataBoardValueFloatDescribeGroup(max_x), new DataBoardValueFloatDescribeGroup(min_y));

        //计算位置是指上的最近距离
        float min_sp_x = float.MaxValue;
        // Best screen distance found so far on each axis; only a candidate closer than this and
        // within ad_sp replaces the current correction.
        float min_sp_y = float.MaxValue;

        // Per-axis corrections in millimetres; an axis that never snaps keeps zero, so the drag on
        // that axis is left as the pointer moved it.
        float dpos_x_mm = 0;
        float dpos_y_mm = 0;

        // Evaluates one reference point: it is shifted by the current drag offset, projected to
        // the screen and run through the full snap query, then each axis is accepted on its own if
        // close enough.
        Action<DataBoardAnchorPoint> temp_goto1 = (DataBoardAnchorPoint target) =>
        {
            if (target != null)
            {
                float t_min_x = float.MaxValue;
                float t_min_y = float.MaxValue;

                DataBoardValueFloatDescribeGroup t_ad_x = null;
                DataBoardValueFloatDescribeGroup t_ad_y = null;
                DataBoardValueFloatDescribeGroup t_ad_anchor_x = null;
                DataBoardValueFloatDescribeGroup t_ad_anchor_y = null;
                //检测mouse上
                Vector2 mouse_pos_mm = controlmng.GetDescribeVector2MM(target) + data_dpos_mm;
                // The shifted point is converted to screen pixels because CheckGetAdsorption takes
                // a screen position and measures its threshold in pixels.
                Vector2 mouse_target_pos_mm = PlanePoint2MMToScreenPoint2(mouse_pos_mm);

                // The query also fills ad_xs and the dictionaries for this reference point,
                // replacing the candidates gathered for the previous one.
                var ad_p = CheckGetAdsorption(mouse_target_pos_mm, ref t_ad_x, ref t_ad_y, ref t_ad_anchor_x, ref t_ad_anchor_y, ref t_min_x, ref t_min_y);
                //计算距离目标阈值
                if (t_min_x <= ad_sp && t_min_x < min_sp_x ||
                    t_min_y <= ad_sp && t_min_y < min_sp_y)
                {
                    // The snapped anchor is converted back to millimetres so the correction can be
                    // taken as a millimetre difference from the shifted point.
                    Vector2 ad_p2_mm = controlmng.GetDescribeVector2MM(ad_p);
                    if (t_min_x <= ad_sp && t_min_x < min_sp_x)
                    {
                        min_sp_x = t_min_x;
                        ad_x = t_ad_x;
                        // Worked example: a corner at x 50 mm dragged by 12 mm sits at 62 mm; if
                        // the nearest feature is at 60 mm and within threshold, the correction is
                        // 60 - 62 = -2 mm, so the final drag becomes 10 mm.
                        dpos_x_mm = ad_p2_mm.x - mouse_pos_mm.x;
                    }

                    if (t_min_y <= ad_sp && t_min_y < min_sp_y)
                    {
                        min_sp_y = t_min_y;
                        // The y guide is replaced together with the y correction, so the published
                        // guide always belongs to the correction actually applied.
                        ad_y = t_ad_y;
                        dpos_y_mm = ad_p2_mm.y - mouse_pos_mm.y;
                    }
                }
            }
        };

        // The centre is tested before the corners; because the comparison is strictly smaller, a
        // later corner with an equal distance does not replace an earlier result.
        temp_goto1?.Invoke(middle);
        temp_goto1?.Invoke(lu);
        temp_goto1?.Invoke(lb);
        temp_goto1?.Invoke(rb);
        temp_goto1?.Invoke(ru);


        // The caller adds this to the raw offset; a zero vector means no reference point came
        // within ad_sp on either axis.
        return new Vector2(dpos_x_mm, dpos_y_mm);
    }

    /// <summary>
    /// 检测获得吸附
    /// 
    /// 根据指定屏幕坐标获得吸附 x,y
    /// </summary>
    /// <param name="data_pos_sp">屏幕坐标</param>
    /// <param name="out_ad_x">如果检测到的吸附点</param>
    /// <param name="out_ad_y">如果检测到的吸附点</param>
    /// <returns></returns>
    private DataBoardAnchorPoint CheckGetAdsorption(Vector2? data_pos_sp,
        ref DataBoardValueFloatDescribeGroup out_ad_x, ref DataBoardValueFloatDescribeGroup out_ad_y,
        ref DataBoardValueFloatDescribeGroup out_ad_anchor_x, ref DataBoardValueFloatDescribeGroup out_ad_anchor_y,
        ref float min_sp_x, ref float min_sp_y)
    {
        // Candidate lists and dictionaries are reset before every query, so features from a
        // previous pointer position never leak into this one.
        ad_xs.Clear();
        ad_ys.Clear();
        ad_dic_point_x_mm.Clear();
        ad_dic_point_y_mm.Clear();
        ad_dic_screen_x.Clear();
        ad_dic_screen_y.Clear();


        // Null input returns null after the reset, so the candidate lists are left empty.
        if (!data_pos_sp.HasValue)
        {
            return null;
        }

        // The screen position is converted back to plane millimetres; the area lookups and the
        // follow-the-pointer offset below both use this value.
        Vector2 mouse_pos_mm = ScreenPoint2ToPlanePoint2MM(data_pos_sp.Value);

        bool b_mirror_x = false;
        bool b_mirror_y = false;
        // The mirror flags are fetched from the manager and passed into each nearest-feature
        // search.
        controlmng.GetMirror(ref b_mirror_x, ref b_mirror_y);
        switch (drawstate)
        {
            // Line, rectangle and regular-polygon drawing snap to the already placed points of the
            // current line and to nodes of the area under the pointer and its child areas.
            case Board2DState.drawline_2d:
            case Board2DState.drawrect_2d:
            case Board2DState.cut_regular_pol:
                //检测存在的吸附点
                CheckAdsortionPointTempDraw();
                //吸附存在区域线点吸附
                CheckAdsortionPointExistOpenArea(mouse_pos_mm);
                break;
            // The whole-shape and auto-texture tools use the same candidate sources as the line
            // and rectangle tools.
            case Board2DState.draw_Rect_whole:
            case Board2DState.draw_ellipse_whole:
            case Board2DState.draw_WJX_whole:
            case Board2DState.draw_auto_tex:
                //检测存在的吸附点
                CheckAdsortionPointTempDraw();
                //吸附存在区域线点吸附
                CheckAdsortionPointExistOpenArea(mouse_pos_mm);
                break;
            // Dragging a node snaps only to nodes of the area under the pointer and its children;
            // in-progress points play no part here.
            case Board2DState.move_openline_cut_point:
                //吸附存在区域线点吸附
                CheckAdsortionPointExistOpenArea(mouse_pos_mm);
                break;
            // Moving areas adds closed-area centres and box corners on top of node candidates; the
            // closed-area pass resets care_areas itself, so the order of the two calls does not
            // mix their filters.
            case Board2DState.move_close_area:
                //吸附存在区域线点吸附
                CheckAdsortionPointExistOpenArea(mouse_pos_mm);
                //吸附存在区域线点吸附
                CheckAdsortionPointExistCloseArea(mouse_pos_mm);
                break;
        }

        // Midpoints between neighbouring candidates are added before any search, so the pointer
        // can lock onto the centre between two nodes as well as onto the nodes.
        Ad_AddCenter();

        DataBoardValueFloatDescribeGroup ad_x;
        DataBoardValueFloatDescribeGroup ad_y;
        DataBoardValueFloatDescribeGroup ad_anchor_x;
        DataBoardValueFloatDescribeGroup ad_anchor_y;
        // Each axis is searched on its own, so x may lock to one feature while y locks to an
        // unrelated one.
        CheckAdsorptionNear(ad_xs, ad_dic_screen_x, ad_dic_point_x_mm, mouse_pos_mm.x, data_pos_sp.Value.x, b_mirror_x, out ad_x, out ad_anchor_x, ref min_sp_x);
        CheckAdsorptionNear(ad_ys, ad_dic_screen_y, ad_dic_point_y_mm, mouse_pos_mm.y, data_pos_sp.Value.y, b_mirror_y, out ad_y, out ad_anchor_y, ref min_sp_y);

        // Only when an axis found no candidate at all are the fixed board anchors added and that
        // axis searched again; the fixed anchors join the existing list, so the second search
        // picks the nearest among all of them.
        if (ad_x == null || ad_y == null)
        {
            //检测固定点吸附
            CheckAdsortionPointGuanJian();

            if (ad_x == null)
            {
                // The repeated search also overwrites min_sp_x, so the threshold test below uses
                // the distance from whichever search ran last.
                CheckAdsorptionNear(ad_xs, ad_dic_screen_x, ad_dic_point_x_mm, mouse_pos_mm.x, data_pos_sp.Value.x, b_mirror_x, out ad_x, out ad_anchor_x, ref min_sp_x);
            }

            if (ad_y == null)
            {
                CheckAdsorptionNear(ad_ys, ad_dic_screen_y, ad_dic_point_y_mm, mouse_pos_mm.y, data_pos_sp.Value.y, b_mirror_y, out ad_y, out ad_anchor_y, ref min_sp_y);
            }
        }
        //设置吸附特征
        out_ad_anchor_x = ad_anchor_x;
        out_ad_anchor_y = ad_anchor_y;
        // Within ad_sp (20 screen units) the axis takes an exact copy of the feature, so the point
        // sits on it; beyond that it keeps the pointer-following copy from CheckAdsorptionNear.
        // Example: a feature 12 px away snaps, one 30 px away is only used as a reference while
        // the point follows the pointer.
        if (min_sp_x <= ad_sp)
        {
            ad_x = Tool.Copy.CopyData(out_ad_anchor_x);
            out_ad_x = out_ad_anchor_x;
        }

        if (min_sp_y <= ad_sp)
        {
            ad_y = Tool.Copy.CopyData(out_ad_anchor_y);
            // The out guide is written only when the axis snapped; otherwise the caller's value,
            // null in every caller here, stays as it was.
            out_ad_y = out_ad_anchor_y;
        }

        // Either axis may be null when no candidate existed on it at all, so callers receive an
        // anchor point with a missing coordinate in that case.
        return new DataBoardAnchorPoint(ad_x, ad_y);
    }

    /// <summary>
    /// 检测附近点
    /// </summary>
    /// <param name="ad_xys">吸附点列表</param>
    /// <param name="ad_dic_screen_xy"></param>
    /// <param name="ad_dic_point_xy_mm"></param>
    /// <param name="mouse_pos_mm_xy"></param>
    /// <param name="pos_xy">evevnt点</param>
    /// <param name="b_mirror_xy"></param>
    /// <param name="xy">吸附点</param>
    /// <param name="ad_anchor_xy">最近的吸附锚点</param>
    /// <param name="min_sp">最小值距离</param>
    private static void CheckAdsorptionNear(List<DataBoardValueFloatDescribeGroup> ad_xys,
        Dictionary<DataBoardValueFloatDescribeGroup, float> ad_dic_screen_xy,
        Dictionary<DataBoardValueFloatDescribeGroup, float> ad_dic_point_xy_mm,
        float mouse_pos_mm_xy, float pos_xy, bool b_mirror_xy,
        out DataBoardValueFloatDescribeGroup xy, out DataBoardValueFloatDescribeGroup ad_anchor_xy,
        ref float min_sp)
    {
        // The nearest candidate is found with no distance cap, so any candidate with a screen
        // position wins, however far away; the ad_sp threshold is applied later by the caller.
        xy = CheckAdsorption(ad_xys, ad_dic_screen_xy, pos_xy, float.MaxValue, ref min_sp);
        ad_anchor_xy = xy;
        // Without a millimetre position for the nearest candidate no pointer-following value can
        // be built, so the axis result becomes null.
        if (xy != null && ad_dic_point_xy_mm.ContainsKey(xy))
        {
            float mouse_planep2_sp_mm_xy = ad_dic_point_xy_mm[xy];
            //鼠标距离差
            float sp_mm_xy = mouse_pos_mm_xy - mouse_planep2_sp_mm_xy;
            // The copy keeps the candidate's describe terms and adds the pointer's millimetre
            // distance from it to d. Example: a feature at 100 mm with the pointer at 103 mm gives
            // a copy with d raised by 3, landing at the pointer while still referring to the
            // feature.
            xy = Tool.Copy.CopyData(xy);
            xy.SetD(xy.d + sp_mm_xy);
        }
        else
        {
            // ad_anchor_xy still holds the raw nearest candidate even when xy is cleared here.
            xy = null;
        }
    }

    /// <summary>
    /// 检测吸附 通过固定屏幕的XY坐标
    /// </summary>
    /// <param name="target">需要吸附的对象集合</param>
    /// <param name="ad_dic_screen"></param>
    /// <param name="xy"></param>
    /// <param name="ad_sp"></param>
    /// <returns></returns>
    private static DataBoardValueFloatDescribeGroup CheckAdsorption(List<DataBoardValueFloatDescribeGroup> target, Dictionary<DataBoardValueFloatDescribeGroup, float> ad_dic_screen, float xy, float ad_sp, ref float min_sp)
    {
        // Returns the candidate whose screen coordinate on one axis is nearest to xy, or null for
        // an empty list or missing dictionary.
        if (target == null || target.Count == 0 || ad_dic_screen == null)
        {
            return null;
        }

        // The search starts from the given limit; callers here pass float.MaxValue, so the limit
        // never excludes a candidate.
        float cur_min_sp = ad_sp;
        DataBoardValueFloatDescribeGroup rst = null;
        for (int i = 0; i < target.Count; i++)
        {
            var item = target[i];
            if (item == null) continue;
            // Candidates without a screen position are skipped rather than treated as distance
            // zero.
            if (!ad_dic_screen.ContainsKey(item)) continue;
            var sp = Mathf.Abs(ad_dic_screen[item] - xy);
            // Strictly smaller, so among equal distances the candidate earliest in the list wins;
            // after the sort in Ad_AddCenter that is the one with the smallest millimetre value.
            if (sp < cur_min_sp)
            {
                cur_min_sp = sp;
                rst = item;
            }
        }

        // min_sp is always written; with no usable candidate it receives the starting limit, which
        // keeps the caller's threshold test from passing.
        min_sp = cur_min_sp;
        return rst;
    }

    #region 计算可用吸附特征
    private void Ad_TargetXY(GLDrawObj2DBoardPoint p)
    {
        // Adds a node's x and y describe objects as candidates; Contains prevents the same object
        // being listed twice when nodes share a coordinate value.
        if (p == null || p.mng == null || p.data == null) return;
        if (p.data.x != null && !ad_xs.Contains(p.data.x)) ad_xs.Add(p.data.x);
        if (p.data.y != null && !ad_ys.Contains(p.data.y)) ad_ys.Add(p.data.y);
    }

    private void Ad_TargetXY(DataBoardAnchorPoint p)
    {
        // Anchor-point version of the same rule; it also requires controlmng because the paired
        // dictionary call needs it to resolve millimetres.
        if (p == null || controlmng == null) return;
        if (p.x != null && !ad_xs.Contains(p.x)) ad_xs.Add(p.x);
        if (p.y != null && !ad_ys.Contains(p.y)) ad_ys.Add(p.y);
    }

    /// <summary>
    /// 添加字典 通过板子点
    /// </summary>
    /// <param name="p"></param>
    private void Ad_AddDicScreenAndWorld(GLDrawObj2DBoardPoint p)
    {
        // Records where a node's features lie, in screen pixels and in plane millimetres, computed
        // from the node's current position; each Ad_TargetXY call is paired with this one so every
        // listed candidate has entries.
        if (p == null || p.mng == null || p.data == null) return;
        Vector2 w_mm = p.mng.GetPointMM();
        Vector2 s_pos = PlanePoint2MMToScreenPoint2(w_mm);

        // The first recorded position for a feature is kept; a later node sharing the same
        // describe object does not overwrite it.
        if (p.data.x != null && !ad_dic_screen_x.ContainsKey(p.data.x)) ad_dic_screen_x.Add(p.data.x, s_pos.x);
        if (p.data.y != null && !ad_dic_screen_y.ContainsKey(p.data.y)) ad_dic_screen_y.Add(p.data.y, s_pos.y);

        //mm
        if (p.data.x != null && !ad_dic_point_x_mm.ContainsKey(p.data.x)) ad_dic_point_x_mm.Add(p.data.x, w_mm.x);
        if (p.data.y != null && !ad_dic_point_y_mm.ContainsKey(p.data.y)) ad_dic_point_y_mm.Add(p.data.y, w_mm.y);
    }

    /// <summary>
    /// 添加字典 通过锚点
    /// </summary>
    /// <param name="p"></param>
    private void Ad_AddDicScreenAndWorld(DataBoardAnchorPoint p)
    {
        if (p == null || controlmng == null) return;
        // The anchor point is resolved to millimetres by the manager and then projected to the
        // screen for the pixel dictionaries.
        Vector2 w_mm = controlmng.GetDescribeVector2MM(p);
        Vector2 s_pos = PlanePoint2MMToScreenPoint2(w_mm);

        if (p.x != null && !ad_dic_screen_x.ContainsKey(p.x)) ad_dic_screen_x.Add(p.x, s_pos.x);
        if (p.y != null && !ad_dic_screen_y.ContainsKey(p.y)) ad_dic_screen_y.Add(p.y, s_pos.y);

        //mm
        if (p.x != null && !ad_dic_point_x_mm.ContainsKey(p.x)) ad_dic_point_x_mm.Add(p.x, w_mm.x);
        if (p.y != null && !ad_dic_point_y_mm.ContainsKey(p.y)) ad_dic_point_y_mm.Add(p.y, w_mm.y);
    }

    /// <summary>
    /// 添加中间点
    /// 
    /// 矩形阵列数按照孔位置摆放
    /// </summary>
    private void Ad_AddCenter()
    {
        // Requires two or more candidates per axis; the list is sorted by millimetre position and
        // a midpoint feature is created for each neighbouring pair, so n candidates gain n - 1
        // midpoints.
        if (controlmng == null) return;
        if (ad_xs.Count >= 2)
        {
            // The sort reads ad_dic_point_x_mm for every candidate, so each candidate must have
            // been recorded by Ad_AddDicScreenAndWorld before this runs; the OrderBy result
            // replaces the list object.
            ad_xs = ad_xs.OrderBy(v => ad_dic_point_x_mm[v]).ToList();
            temp_des.Clear();
            for (int i = 0; i < ad_xs.Count - 1; i++)
            {
                var first = ad_xs[i];
                var end = ad_xs[i + 1];
                // The manager combines the two describe values with weights 0.5 and 0.5, giving a
                // feature that stays halfway between them when either side changes.
                var t = controlmng.UnionValueIntDescribeGroup(first, end, 0.5f, 0.5f);
                temp_des.Add(t);
                //需要计算好屏幕位置和mm的位置  
                //就是数值2个点的中间
                ad_dic_screen_x.Add(t, (ad_dic_screen_x[first] + ad_dic_screen_x[end]) * 0.5f);
                // Both the screen and millimetre positions of the midpoint are averages of its
                // neighbours. Example: nodes at 0 mm and 100 mm, drawn at 200 px and 600 px, give
                // a midpoint at 50 mm and 400 px.
                ad_dic_point_x_mm.Add(t, (ad_dic_point_x_mm[first] + ad_dic_point_x_mm[end]) * 0.5f);
            }

            // Midpoints are appended after the loop, so they are not paired again with each other
            // or with the originals in the same pass.
            ad_xs.AddRange(temp_des);
        }
        // Same midpoint construction for the y axis, using the y dictionaries.
        if (ad_ys.Count >= 2)
        {
            ad_ys = ad_ys.OrderBy(v => ad_dic_point_y_mm[v]).ToList();
            temp_des.Clear();
            for (int i = 0; i < ad_ys.Count - 1; i++)
            {
                var first = ad_ys[i];
                var end = ad_ys[i + 1];
                var t = controlmng.UnionValueIntDescribeGroup(first, end, 0.5f, 0.5f);
                temp_des.Add(t);
                //需要计算好屏幕位置和mm的位置
                //就是数值2个点的中间
                ad_dic_screen_y.Add(t, (ad_dic_screen_y[first] + ad_dic_screen_y[end]) * 0.5f);
                ad_dic_point_y_mm.Add(t, (ad_dic_point_y_mm[first] + ad_dic_point_y_mm[end]) * 0.5f);
            }
            ad_ys.AddRange(temp_des);
        }
    }
    #endregion

    /// <summary>
    /// 吸附存在区域点吸附
    /// </summary>
    private List<MngBoardAreaSingle> care_areas = new List<MngBoardAreaSingle>();
    /// <summary>
    /// Collects node candidates from the area under the pointer and its child areas; when the
    /// pointer is over no area the set stays empty and no nodes are added.
    /// </summary>
    private void CheckAdsortionPointExistOpenArea(Vector2 mouse_pos_mm)
    {
        care_areas.Clear();
        //查找位置对应的mng
        MngBoardAreaSingle at_area_mng = controlmng?.mng?.FindAtAreaByCurentPoint(mouse_pos_mm);
        // The child areas are added so that nodes of openings inside the area under the pointer
        // are candidates as well.
        if (at_area_mng != null)
        {
            care_areas.Add(at_area_mng);
            //添加子级区域
            care_areas.AddRange(at_area_mng.FindChildAreas());
        }

        //开孔查找
        //只吸附整孔的线点
        if (obj_points != null)
        {
            for (int i = 0; i < obj_points.Count; i++)
            {
                GLDrawObj2DBoardPoint item = obj_points[i];
                // Wrappers without manager or data are skipped, so a partially built wrapper never
                // becomes a candidate.
                if (item == null || item.mng == null || item.data == null) continue;
                //必须是首吸附的父级区域的孔才吸附
                MngBoardAreaSingleOpen finded = item.mng.GetBelong<MngBoardAreaSingleOpen>();
                // Only nodes belonging to an open area are considered, and only when that area is
                // in care_areas.
                if (finded == null) continue;
                if (!care_areas.Contains(finded)) continue;
                Ad_AddDicScreenAndWorld(item);
                Ad_TargetXY(item);
            }
        }
    }

    /// <summary>
    /// 吸附存在区域闭合区域点吸附
    /// </summary>
    private void CheckAdsortionPointExistCloseArea(Vector2 mouse_pos_mm)
    {
        // Unlike the open-area pass, care_areas is reset to only the area under the pointer,
        // without its children.
        care_areas.Clear();
        //查找位置对应的mng
        MngBoardAreaSingle at_area_mng = controlmng?.mng?.FindAtAreaByCurentPoint(mouse_pos_mm);
        if (at_area_mng != null)
        {
            care_areas.Add(at_area_mng);
        }

        //开孔查找
        //只吸附整孔的线点
        if (obj_areas != null)
        {
            for (int i = 0; i < obj_areas.Count; i++)
            {
                GLDrawObj2DBoardAre item = obj_areas[i];
                if (item == null || item.mng == null) continue;
                MngBoardAreaSingleClose fd = item.mng as MngBoardAreaSingleClose;
                // Only closed areas contribute, and only the one that is itself the area under the
                // pointer.
                if (fd == null) continue;
                //必须是首吸附的父级区域的孔才吸附
                if (!care_areas.Contains(item.mng)) continue;
                // The closed area's centre node is the first candidate; an area without a centre
                // or without its data contributes nothing, not even its corners.
                MngBoardNodeNoChamfer center = fd.GetMngCenter();
                if (center == null) continue;
                DataBoardNodeNoChamfer data_center = center.GetDataRef<DataBoardNodeNoChamfer>();
                if (data_center == null)
                {
                    continue;
                }
                // Centre data is passed as an anchor point, so its millimetres come from the
                // manager rather than from a drawn node.
                Ad_AddDicScreenAndWorld(data_center);
                Ad_TargetXY(data_center);

                //将包围盒的4个角点加入吸附点
                var outs = fd.GetLastOutsMM();
                // Areas without outline rings stop after the centre; otherwise the box is taken
                // over all vertices of all rings.
                if (outs == null || outs.Count == 0) continue;
                //获得点的包围盒
                float min_x = outs.Min(v => v.Min(vv => vv.x));
                float max_x = outs.Max(v => v.Max(vv => vv.x));
                float min_y = outs.Min(v => v.Min(vv => vv.y));
                float max_y = outs.Max(v => v.Max(vv => vv.y));
                // The four box corners use plain numeric describe values: (min x, min y), (min x,
                // max y), (max x, max y) and (max x, min y).
                DataBoardAnchorPoint lu = new DataBoardAnchorPoint(new DataBoardValueFloatDescribeGroup(min_x), new DataBoardValueFloatDescribeGroup(min_y));
                DataBoardAnchorPoint mt = new DataBoardAnchorPoint(new DataBoardValueFloatDescribeGroup(min_x), new DataBoardValueFloatDescribeGroup(max_y));
                DataBoardAnchorPoint ru = new DataBoardAnchorPoint(new DataBoardValueFloatDescribeGroup(max_x), new DataBoardValueFloatDescribeGroup(max_y));
                DataBoardAnchorPoint rt = new DataBoardAnchorPoint(new DataBoardValueFloatDescribeGroup(max_x), new DataBoardValueFloatDescribeGroup(min_y));
                // Each corner is recorded and listed as a candidate like any other anchor point,
                // so corners also take part in midpoint generation.
                Ad_AddDicScreenAndWorld(lu);
                Ad_TargetXY(lu);
                Ad_AddDicScreenAndWorld(mt);
                Ad_TargetXY(mt);
                Ad_AddDicScreenAndWorld(ru);
                Ad_TargetXY(ru);
                Ad_AddDicScreenAndWorld(rt);
                Ad_TargetXY(rt);
            }
        }
    }

    /// <summary>
    /// 检测临时绘制物体的点
    /// </summary>
    private void CheckAdsortionPointTempDraw()
    {
        // Offers the points already placed in the current line as candidates.
        if (curent_temp_points != null)
        {
            // The loop stops before the last point because that point is the one following the
            // pointer during a drag; including it would let the pointer snap to itself.
            for (int i = 0; i < curent_temp_points.Count - 1; i++)
            {
                DataBoardAnchorPoint p = curent_temp_points[i];
                if (p == null) continue;

                Ad_AddDicScreenAndWorld(p);
                Ad_TargetXY(p);
            }
        }
    }

    /// <summary>
    /// Fixed anchor set, built on first use and reused by every later query.
    /// </summary>
    private List<DataBoardAnchorPoint> temp_guanjian_point;
    /// <summary>
    /// 检查固定吸附点
    /// </summary>
    private void CheckAdsortionPointGuanJian()
    {
        // Six anchors are created once: the origin and points on the two axes whose other
        // coordinate is described by the "L" and "W" terms at scale 0.5 and at full value.
        if (temp_guanjian_point == null)
        {
            temp_guanjian_point = new List<DataBoardAnchorPoint>();
            var x = new DataBoardValueFloatDescribeGroup(0);
            // A describe group with value 0 and a zoom term on "L" at 0.5, alongside the
            // same-value term below; these terms are resolved by the manager when positions are
            // computed.
            var x1 = new DataBoardValueFloatDescribeGroup(0, new DataBoardValueFloatDescribe(EnumDescribe.e_zoom, "L", 0.5f));
            var x2 = new DataBoardValueFloatDescribeGroup(0, new DataBoardValueFloatDescribe(EnumDescribe.e_same, "L"));
            var y = new DataBoardValueFloatDescribeGroup(0);
            var y1 = new DataBoardValueFloatDescribeGroup(0, new DataBoardValueFloatDescribe(EnumDescribe.e_zoom, "W", 0.5f));
            var y2 = new DataBoardValueFloatDescribeGroup(0, new DataBoardValueFloatDescribe(EnumDescribe.e_same, "W"));
            // p00 and p20 share the same x and y objects, so the Contains checks keep their
            // features from being listed twice.
            DataBoardAnchorPoint p00 = new DataBoardAnchorPoint(x, y);
            DataBoardAnchorPoint p11 = new DataBoardAnchorPoint(x, y1);
            DataBoardAnchorPoint p12 = new DataBoardAnchorPoint(x, y2);
            DataBoardAnchorPoint p20 = new DataBoardAnchorPoint(x, y);
            DataBoardAnchorPoint p21 = new DataBoardAnchorPoint(x1, y);
            DataBoardAnchorPoint p22 = new DataBoardAnchorPoint(x2, y);
            temp_guanjian_point.Add(p00);
            temp_guanjian_point.Add(p11);
            temp_guanjian_point.Add(p12);
            temp_guanjian_point.Add(p20);
            temp_guanjian_point.Add(p21);
            temp_guanjian_point.Add(p22);
        }

        // Each fixed anchor is recorded and offered as a candidate on every fallback, with
        // positions recomputed from the current board values.
        for (int i = 0; i < temp_guanjian_point.Count; i++)
        {
            var item = temp_guanjian_point[i];
            if (item != null)
            {
                Ad_AddDicScreenAndWorld(item);
                Ad_TargetXY(item);
            }
        }
    }
    #endregion

    /// <summary>
    /// 获得鼠标世界坐标系点
    /// </summary>
    /// <returns></returns>
    public Vector2 GetMousePosMMDataPoint()
    {
        // Pointer position converted into the manager's data millimetres without any snapping; the
        // handle drags and area moves below use this directly.
        Vector2 w_mm = MousePosMM();
        return controlmng.LastPoint2ToDataPoint2MM(w_mm);
    }

    #region input
    protected override void OnFirstTouchPointerDown(List<int> touch_ids)
    {
        // Touch and left mouse share the same handlers; the pointer type is passed on so the drag
        // handler can tell them apart.
        OnSingePointerDown(touch_ids, SingePointType.touch);
    }
    protected override void OnFirstTouchPointerDrag(List<int> touch_ids)
    {
        OnSingePointerDrag(touch_ids, SingePointType.touch);
    }
    protected override void OnFirstTouchPointerUp(List<int> touch_ids)
    {
        OnSingePointerUp(touch_ids, SingePointType.touch);
    }

    protected override void OnMouseLeftPointerDown(List<int> touch_ids)
    {
        OnSingePointerDown(touch_ids, SingePointType.left_mouse);
    }
    protected override void OnMouseLeftPointerDrag(List<int> touch_ids)
    {
        OnSingePointerDrag(touch_ids, SingePointType.left_mouse);
    }
    protected override void OnMouseLeftPointerUp(List<int> touch_ids)
    {
        OnSingePointerUp(touch_ids, SingePointType.left_mouse);
    }

    /// <summary>
    /// Right mouse buttons are not handled in this view.
    /// </summary>
    protected override void OnMouseRightPointerDown(List<int> touch_ids)
    {
    }
    protected override void OnMouseRightPointerDrag(List<int> touch_ids)
    {
    }
    protected override void OnMouseRightPointerUp(List<int> touch_ids)
    {
    }

    /// <summary>
    /// 响应单指TouchDown
    /// </summary>
    /// <param name="touch_ids"></param>
    private void OnSingePointerDown(List<int> touch_ids, SingePointType t)
    {
        // Press dispatch by state; states without a case here, such as move_close_area's
        // camera-less variants not listed, do nothing on press.
        switch (drawstate)
        {
            case Board2DState.free:
                OnFreeDownOne();
                break;
            case Board2DState.ctrl_camera:
                OnCtrlCameraDownOne();
                break;
            case Board2DState.drawline_2d:
                OnDrawLineDownOne();
                break;
            case Board2DState.drawrect_2d:
                OnDrawPolygonDownOne();
                break;
            case Board2DState.cut_regular_pol:
                OnDrawCutRegularPolDownOne();
                break;
            case Board2DState.cut_offset:
                OnDrawCutOffsetDownOne();
                break;
            case Board2DState.fill_screen_ui:
                OnFillScreenUIDownOne();
                break;
            case Board2DState.fill_screen:
                OnFillScreenDownOne();
                break;
            case Board2DState.draw_Rect_whole:
                OnDrawRectDownOne();
                break;
            case Board2DState.draw_ellipse_whole:
                OnDrawEllipseDownOne();
                break;
            case Board2DState.draw_WJX_whole:
                OnDrawWJXDownOne();
                break;
            case Board2DState.draw_auto_tex:
                OnDrawAutoTexDownOne();
                break;
            case Board2DState.kuangxuan:
                OnKuangXuanDownOne();
                break;
            case Board2DState.ctrl_openline_arc_node:
                OnMoveArcNodeDownOne();
                break;
            case Board2DState.ctrl_openline_bse_node1:
                OnMoveBSENode1DownOne();
                break;
            case Board2DState.ctrl_openline_bse_node2:
                OnMoveBSENode2DownOne();
                break;
            case Board2DState.ctrl_openline_sin_node:
                OnMoveSinNodeDownOne();
                break;
            case Board2DState.ctrl_closeline_width:
                OnMoveClosePlygonWidthDownOne();
                break;
            case Board2DState.ctrl_closeline_length:
                OnMoveClosePlygonLengthDownOne();
                break;
            case Board2DState.ctrl_closeline_jx_o:
                OnMoveClosePlygonJX_ODownOne();
                break;
            case Board2DState.ctrl_cham_arc_r:
                Onon_ctrl_cham_arc_rDownOne();
                break;
            case Board2DState.ctrl_cham_un_arc_r:
                Onon_ctrl_cham_un_arc_rDownOne();
                break;
            case Board2DState.ctrl_cham_cut_pl:
                Onon_ctrl_cham_cut_plDownOne();
                break;
            case Board2DState.ctrl_cham_cut_nl:
                Onon_ctrl_cham_cut_nlDownOne();
                break;
            case Board2DState.ctrl_cham_orthogonal_pl:
                Onon_ctrl_cham_orthogonal_plDownOne();
                break;
            case Board2DState.ctrl_cham_orthogonal_nl:
                Onon_ctrl_cham_orthogonal_nlDownOne();
                break;
            case Board2DState.move_openline_cut_point:
                OnMoveOpenLineCutPointDownOne();
                break;
            case Board2DState.move_close_area:
                OnMoveCloseAreaDownOne();
                break;
            case Board2DState.on_ctrl_point_anchor:
                OnCtrlPointAnchorDownOne();
                break;
        }
    }

    /// <summary>
    /// 响应单指TouchDrag
    /// </summary>
    /// <param name="touch_ids"></param>
    private void OnSingePointerDrag(List<int> touch_ids, SingePointType t)
    {
        // Drag dispatch by state; a state change made during a drag takes effect on the next drag
        // event, since the switch reads drawstate once per event.
        switch (drawstate)
        {
            case Board2DState.free:
                OnFreeDragOne();
                break;
            case Board2DState.ctrl_camera:
                // In the camera state only the left mouse pans; a touch drag in ctrl_camera does
                // nothing.
                if (t == SingePointType.left_mouse)
                {
                    OnCtrlCameraDragOne();
                }
                break;
            case Board2DState.drawline_2d:
                OnDrawLineDragOne();
                break;
            case Board2DState.drawrect_2d:
                OnDrawPolygonDragOne();
                break;
            case Board2DState.cut_regular_pol:
                OnDrawCutRegularPolDragOne();
                break;
            case Board2DState.cut_offset:
                OnDrawCutOffsetDragOne();
                break;
            case Board2DState.fill_screen_ui:
                OnFillScreenUIDragOne();
                break;
            case Board2DState.fill_screen:
                OnFillScreenDragOne();
                break;
            case Board2DState.draw_Rect_whole:
                OnDrawRectDragOne();
                break;
            case Board2DState.draw_ellipse_whole:
                OnDrawEllipseDragOne();
                break;
            case Board2DState.draw_WJX_whole:
                OnDrawWJXDragOne();
                break;
            case Board2DState.draw_auto_tex:
                OnDrawAutoTexDragOne();
                break;
            case Board2DState.kuangxuan:
                OnKuangXuanDragOne();
                break;
            case Board2DState.ctrl_openline_arc_node:
                OnMoveArcNodeDragOne();
                break;
            case Board2DState.ctrl_openline_bse_node1:
                OnMoveBSENode1DragOne();
                break;
            case Board2DState.ctrl_openline_bse_node2:
                OnMoveBSENode2DragOne();
                break;
            case Board2DState.ctrl_openline_sin_node:
                OnMoveSinNodeDragOne();
                break;
            case Board2DState.ctrl_closeline_width:
                OnMoveClosePlygonWidthDragOne();
                break;
            case Board2DState.ctrl_closeline_length:
                OnMoveClosePlygonLengthDragOne();
                break;
            case Board2DState.ctrl_closeline_jx_o:
                OnMoveClosePlygonJX_ODragOne();
                break;
            case Board2DState.ctrl_cham_arc_r:
                Onon_ctrl_cham_arc_rDragOne();
                break;
            case Board2DState.ctrl_cham_un_arc_r:
                Onon_ctrl_cham_un_arc_rDragOne();
                break;
            case Board2DState.ctrl_cham_cut_pl:
                Onon_ctrl_cham_cut_plDragOne();
                break;
            case Board2DState.ctrl_cham_cut_nl:
                Onon_ctrl_cham_cut_nlDragOne();
                break;
            case Board2DState.ctrl_cham_orthogonal_pl:
                Onon_ctrl_cham_orthogonal_plDragOne();
                break;
            case Board2DState.ctrl_cham_orthogonal_nl:
                Onon_ctrl_cham_orthogonal_nlDragOne();
                break;
            case Board2DState.move_openline_cut_point:
                OnMoveOpenLineCutPointDragOne();
                break;
            case Board2DState.move_close_area:
                OnMoveCloseAreaDragOne();
                break;
            case Board2DState.on_ctrl_point_anchor:
                OnCtrlPointAnchorDragOne();
                break;
        }
    }

    /// <summary>
    /// 响应单指TouchUp
    /// </summary>
    /// <param name="touch_ids"></param>
    private void OnSingePointerUp(List<int> touch_ids, SingePointType t)
    {
        // Release dispatch by state; most handlers here commit the edit and return the view to
        // free.
        switch (drawstate)
        {
            case Board2DState.free:
                OnFreeUpOne();
                break;
            case Board2DState.ctrl_camera:
                OnCtrlCameraUpOne();
                break;
            case Board2DState.drawline_2d:
                OnDrawLineUpOne();
                break;
            case Board2DState.drawrect_2d:
                OnDrawPolygonUpOne();
                break;
            case Board2DState.cut_regular_pol:
                OnDrawCutRegularPolUpOne();
                break;
            case Board2DState.cut_offset:
                OnDrawCutOffsetUpOne();
                break;
            case Board2DState.fill_screen_ui:
                OnFillScreenUIUpOne();
                break;
            case Board2DState.fill_screen:
                OnFillScreenUpOne();
                break;
            case Board2DState.draw_Rect_whole:
                OnDrawRectUpOne();
                break;
            case Board2DState.draw_ellipse_whole:
                OnDrawEllipseUpOne();
                break;
            case Board2DState.draw_WJX_whole:
                OnDrawWJXUpOne();
                break;
            case Board2DState.draw_auto_tex:
                OnDrawAutoTexUpOne();
                break;
            case Board2DState.kuangxuan:
                OnKuangXuanUpOne();
                break;
            case Board2DState.ctrl_openline_arc_node:
                OnMoveArcNodeUpOne();
                break;
            case Board2DState.ctrl_openline_bse_node1:
                OnMoveBSENode1UpOne();
                break;
            case Board2DState.ctrl_openline_bse_node2:
                OnMoveBSENode2UpOne();
                break;
            case Board2DState.ctrl_openline_sin_node:
                OnMoveSinNodeUpOne();
                break;
            case Board2DState.ctrl_closeline_width:
                OnMoveClosePlygonWidthUpOne();
                break;
            case Board2DState.ctrl_closeline_length:
                OnMoveClosePlygonLengthUpOne();
                break;
            case Board2DState.ctrl_closeline_jx_o:
                OnMoveClosePlygonJX_OUpOne();
                break;
            case Board2DState.ctrl_cham_arc_r:
                Onon_ctrl_cham_arc_rUpOne();
                break;
            case Board2DState.ctrl_cham_un_arc_r:
                Onon_ctrl_cham_un_arc_rUpOne();
                break;
            case Board2DState.ctrl_cham_cut_pl:
                Onon_ctrl_cham_cut_plUpOne();
                break;
            case Board2DState.ctrl_cham_cut_nl:
                Onon_ctrl_cham_cut_nlUpOne();
                break;
            case Board2DState.ctrl_cham_orthogonal_pl:
                Onon_ctrl_cham_orthogonal_plUpOne();
                break;
            case Board2DState.ctrl_cham_orthogonal_nl:
                Onon_ctrl_cham_orthogonal_nlUpOne();
                break;
            case Board2DState.move_openline_cut_point:
                OnMoveOpenLineCutPointUpOne();
                break;
            case Board2DState.move_close_area:
                OnMoveCloseAreaUpOne();
                break;
            case Board2DState.on_ctrl_point_anchor:
                OnCtrlPointAnchorUpOne();
                break;
        }
    }

    /// <summary>
    /// 响应单击 不改变模型项目
    /// </summary>
    protected override void OnClick()
    {
        // A click flips between the two fill-screen states and does nothing in any other state.
        if (drawstate == Board2DState.fill_screen)
        {
            SetState(Board2DState.fill_screen_ui);
        }
        else if (drawstate == Board2DState.fill_screen_ui)
        {
            SetState(Board2DState.fill_screen);
        }
    }
    #endregion

    #region  input state
    /// <summary>
    /// 按下的位置
    /// </summary>
    public Vector2 downpos { get; protected set; }


    /// <summary>
    /// Records what lies under the press: an object hit, a control handle hit and the press
    /// position in plane millimetres; the drag and release handlers decide what these mean.
    /// </summary>
    private void OnFreeDownOne()
    {
        if (touch_first == null) return;
        Vector2 p2_mm = ScreenPoint2ToPlanePoint2MM(touch_first.GetTouchPosition());
        // down_obj stays set until release in the free state, and the point-move state uses it as
        // the node being moved.
        down_obj = CheckRayObj(p2_mm);
        ctlsub = CheckRayCtrlObj(p2_mm);
        downpos = p2_mm;
    }


    private void OnFreeDragOne()
    {
        // The first drag in free state picks the real gesture: a pressed handle selects the
        // matching control state, an unknown handle type pans the camera.
        if (this.ctlsub != null)
        {
            if (this.ctlsub.type == GLDrawObjCtrlType.ctrl_closeline_length)
            {
                SetState(Board2DState.ctrl_closeline_length);
            }
            else if (this.ctlsub.type == GLDrawObjCtrlType.ctrl_closeline_width)
            {
                SetState(Board2DState.ctrl_closeline_width);
            }
            else if (this.ctlsub.type == GLDrawObjCtrlType.ctrl_closeline_jx_o)
            {
                SetState(Board2DState.ctrl_closeline_jx_o);
            }
            else if (this.ctlsub.type == GLDrawObjCtrlType.ctrl_openline_arc_node)
            {
                SetState(Board2DState.ctrl_openline_arc_node);
            }
            else if (this.ctlsub.type == GLDrawObjCtrlType.ctrl_openline_bse_node1)
            {
                SetState(Board2DState.ctrl_openline_bse_node1);
            }
            else if (this.ctlsub.type == GLDrawObjCtrlType.ctrl_openline_bse_node2)
            {
                SetState(Board2DState.ctrl_openline_bse_node2);
            }
            else if (this.ctlsub.type == GLDrawObjCtrlType.ctrl_openline_sin_node)
            {
                SetState(Board2DState.ctrl_openline_sin_node);
            }
            else if (this.ctlsub.type == GLDrawObjCtrlType.ctrl_cham_arc_r)
            {
                SetState(Board2DState.ctrl_cham_arc_r);
            }
            else if (this.ctlsub.type == GLDrawObjCtrlType.ctrl_cham_un_arc_r)
            {
                SetState(Board2DState.ctrl_cham_un_arc_r);
            }
            else if (this.ctlsub.type == GLDrawObjCtrlType.ctrl_cham_cut_pl)
            {
                SetState(Board2DState.ctrl_cham_cut_pl);
            }
            else if (this.ctlsub.type == GLDrawObjCtrlType.ctrl_cham_cut_nl)
            {
                SetState(Board2DState.ctrl_cham_cut_nl);
            }
            else if (this.ctlsub.type == GLDrawObjCtrlType.ctrl_cham_orthogonal_pl)
            {
                SetState(Board2DState.ctrl_cham_orthogonal_pl);
            }
            else if (this.ctlsub.type == GLDrawObjCtrlType.ctrl_cham_orthogonal_nl)
            {
                SetState(Board2DState.ctrl_cham_orthogonal_nl);
            }
            else if (this.ctlsub.type == GLDrawObjCtrlType.on_ctrl_point_anchor)
            {
                SetState(Board2DState.on_ctrl_point_anchor);
            }
            else
                SetState(Board2DState.ctrl_camera);
        }
        else
        {
            //空白处点击
            if (down_obj == null)
            {
                // A drag that started on empty space pans the camera.
                SetState(Board2DState.ctrl_camera);
            }
            else
            {
                // An object is moved only when it is movable and already selected; dragging an
                // unselected object pans the camera instead, so a drag never moves something the
                // user had not chosen.
                if (down_obj.CheckCanMove() && curent_choose != null && curent_choose.Contains(down_obj))
                {
                    //防止编辑的时候拖蓝的时候移动开了
                    if (down_obj is GLDrawObj2DBoardAre)
                    {
                        // The move state starts during a drag, so its press handler is called here
                        // by hand to record the starting position; otherwise the offset would be
                        // taken from a stale start.
                        OnMoveCloseAreaDownOne();
                        SetState(Board2DState.move_close_area);
                    }
                    else if (down_obj is GLDrawObj2DBoardPoint)
                    {
                        //点移动估计
                        SetState(Board2DState.move_openline_cut_point);
                    }
                    else
                    {
                        SetState(Board2DState.ctrl_camera);
                    }
                }
                else
                {
                    SetState(Board2DState.ctrl_camera);
                }
            }
        }
    }

    private void OnFreeUpOne()
    {
        // Releasing after a handle press just returns to free; without a handle, the pressed
        // object is added to the selection when the touch counts as a choose, which the base touch
        // object decides.
        if (ctlsub != null)
        {
            //回归自由
            SetState(Board2DState.free);
        }
        else
        {
            //没有控制
            if (touch_first != null && touch_first.CheckChoose())
            {
                AddCurentChoose(down_obj);
            }
            //回归自由
            SetState(Board2DState.free);
        }
        // Both press results are cleared at the end so the next gesture starts without them.
        down_obj = null;
        ctlsub = null;
    }

    private void OnCtrlCameraDownOne()
    {
    }

    private void OnCtrlCameraDragOne()
    {
        // Pans by the pointer's movement since its previous position, as tracked by the touch
        // object.
        if (touch_first == null) return;
        base.MoveCamera(touch_first.prvepos, touch_first.GetTouchPosition());
    }

    private void OnCtrlCameraUpOne()
    {
        SetState(Board2DState.free);
    }


    private void OnFillScreenDownOne()
    {
    }

    private void OnFillScreenDragOne()
    {
        // Both fill-screen states allow panning by dragging; press and release do nothing there.
        OnCtrlCameraDragOne();
    }


    private void OnFillScreenUpOne()
    {
    }

    private void OnFillScreenUIDownOne()
    {
    }

    private void OnFillScreenUIDragOne()
    {
        OnCtrlCameraDragOne();
    }

    private void OnFillScreenUIUpOne()
    {
    }

    /// <summary>
    /// 按下
    /// </summary>
    private void OnDrawLineDownOne()
    {
        //添加一个临时位置点
        var anchor_point = CheckGetAdsorption();
        // Each press appends one snapped point; the same point is then moved by the drag, so a
        // press-drag-release places a single vertex.
        curent_temp_points.Add(anchor_point);
    }

    /// <summary>
    /// 拖动
    /// </summary>
    private void OnDrawLineDragOne()
    {
        // A drag with no points yet is ignored, so a drag that began before any press in this
        // state does nothing.
        if (curent_temp_points.Count == 0) return;
        //更新最后一个位置点
        var anchor_point = CheckGetAdsorption();
        // Replacing the last entry lets the newest vertex follow the pointer with snapping until
        // release.
        curent_temp_points[curent_temp_points.Count - 1] = anchor_point;
    }

    /// <summary>
    /// 抬起
    /// </summary>
    private void OnDrawLineUpOne()
    {
        //如果点小于3个，或距离大于阈值。不形成闭合区域，添加nulllayout
        if (curent_temp_points.Count <= 3)
        {
            // With three points or fewer, removing the closing duplicate would leave two vertices
            // or fewer, so nothing is committed; the step is only recorded in history and drawing
            // continues.
            CallActionAddHistory();
            return;
        }
        else
        {
            //否则删除最后一个点
            //检测距离
            Vector2 screen_p1 = PlanePoint2MMToScreenPoint2(controlmng.GetDescribeVector2MM(curent_temp_points[0]));
            Vector2 screen_p2 = PlanePoint2MMToScreenPoint2(controlmng.GetDescribeVector2MM(curent_temp_points[curent_temp_points.Count - 1]));
            //距离大于，则闭合2个点，就是添加nulllayout
            if (Vector2.Distance(screen_p1, screen_p2) > ad_sp)
            {
                // The line closes only when its last point lies within ad_sp screen units of its
                // first; farther away the step is recorded and drawing continues.
                CallActionAddHistory();
                return;
            }

            // The last point duplicates the first once closed, so it is dropped. Example: five
            // points with the fifth 12 px from the first become a four-vertex open area.
            curent_temp_points.RemoveAt(curent_temp_points.Count - 1);
            // A separate list is handed to the manager, so the commit does not share
            // curent_temp_points, which SetState clears next.
            temp_points.Clear();
            temp_points.AddRange(curent_temp_points);
            // Leaving the drawing state before the commit clears the in-progress points; the
            // callback then selects the area that was created.
            SetState(Board2DState.free);
            //添加板
            controlmng.CtrlAddAreaSingleOpen(temp_points, (List<DBase> copys) =>
            {
                FindChooseByDataObj(copys);
            });
        }
    }

    #region 矩形绘制孔
    /// <summary>
    /// 左击的位置
    /// </summary>
    public DataBoardAnchorPoint temp_rect_point1 { get; private set; }
    /// <summary>
    /// Second corner set by dragging; press resets it to null so a release without drag commits
    /// nothing.
    /// </summary>
    public DataBoardAnchorPoint temp_rect_point2 { get; private set; }

    private void OnDrawPolygonDownOne()
    {
        // The first corner is snapped on press and the second is cleared, so each new rectangle
        // starts from scratch.
        temp_rect_point1 = CheckGetAdsorption();
        temp_rect_point2 = null;
    }

    private void OnDrawPolygonDragOne()
    {
        temp_rect_point2 = CheckGetAdsorption();
    }

    private void OnDrawPolygonUpOne()
    {
        // A release without both corners, or without a manager, only returns to free.
        if (controlmng == null || temp_rect_point1 == null || temp_rect_point2 == null)
        {
            SetState(Board2DState.free);
            return;
        }

        Vector2 v1 = controlmng.GetDescribeVector2MM(temp_rect_point1);
        Vector2 v2 = controlmng.GetDescribeVector2MM(temp_rect_point2);
        // Rectangles whose corners are less than 2 mm apart are discarded, which filters out plain
        // clicks.
        if (Vector2.Distance(v1, v2) < 2f)
        {
            SetState(Board2DState.free);
            return;
        }
        var temp1_x = temp_rect_point1.x;
        var temp1_y = temp_rect_point1.y;

        var temp2_x = temp_rect_point2.x;
        var temp2_y = temp_rect_point2.y;
        //以1为基准修改
        //1 to 4
        temp_points.Clear();
        // Four corners are built by pairing the x and y of both points, in the order (1x,1y),
        // (1x,2y), (2x,2y), (2x,1y); each value is copied so the new area owns its describe
        // objects.
        temp_points.Add(new DataBoardAnchorPoint(Tool.Copy.CopyData(temp1_x), Tool.Copy.CopyData(temp1_y)));
        temp_points.Add(new DataBoardAnchorPoint(Tool.Copy.CopyData(temp1_x), Tool.Copy.CopyData(temp2_y)));
        temp_points.Add(new DataBoardAnchorPoint(Tool.Copy.CopyData(temp2_x), Tool.Copy.CopyData(temp2_y)));
        temp_points.Add(new DataBoardAnchorPoint(Tool.Copy.CopyData(temp2_x), Tool.Copy.CopyData(temp1_y)));

        // State returns to free before the commit, and the callback selects the new area.
        SetState(Board2DState.free);
        controlmng.CtrlAddAreaSingleOpen(temp_points, (List<DBase> copys) =>
        {
            FindChooseByDataObj(copys);
        });
    }
    #endregion

    #region 创建正n变形
    /// <summary>
    /// 左击的位置
    /// </summary>
    public DataBoardAnchorPoint temp_Regular_point1 { get; private set; }
    /// <summary>
    /// Second point of the regular polygon tool; with the first point it sets the size and
    /// placement passed to GetRegularPolByTwoPoint.
    /// </summary>
    public DataBoardAnchorPoint temp_Regular_point2 { get; private set; }
    /// <summary>
    /// 边数
    /// </summary>
    public int regular_num { get; private set; }
    /// <summary>
    /// Unlike the rectangle tool, press does not reset the second point, so it is only set once a
    /// drag happens.
    /// </summary>
    private void OnDrawCutRegularPolDownOne()
    {
        temp_Regular_point1 = CheckGetAdsorption();
    }

    private void OnDrawCutRegularPolDragOne()
    {
        temp_Regular_point2 = CheckGetAdsorption();
    }

    private void OnDrawCutRegularPolUpOne()
    {
        if (controlmng == null || temp_Regular_point1 == null || temp_Regular_point2 == null)
        {
            SetState(Board2DState.free);
            return;
        }

        Vector2 v1 = controlmng.GetDescribeVector2MM(temp_Regular_point1);
        Vector2 v2 = controlmng.GetDescribeVector2MM(temp_Regular_point2);

        // The distance between the points is rounded to whole millimetres and passed on as a size;
        // under 2 mm nothing is drawn. Example: points 7.6 mm apart give 8.
        int m = Mathf.RoundToInt(Vector2.Distance(v1, v2));
        if (m < 2)
        {
            SetState(Board2DState.free);
            return;
        }

        // The base class builds the vertices from the side count and the two points; fewer than
        // three vertices is treated as no shape.
        List<Vector2> positions = EditorControl2D.GetRegularPolByTwoPoint(regular_num, m, v1, v2);
        if (positions == null || positions.Count < 3)
        {
            SetState(Board2DState.free);
            return;
        }

        temp_points.Clear();
        var temp1_x = temp_Regular_point1.x;
        var temp1_y = temp_Regular_point1.y;

        // Each vertex is written as a copy of the first point's describe values shifted by the
        // vertex's offset from it. Example: first point at (100, 50) and a vertex at (130, 50)
        // give x with d raised by 30 and y unchanged, so the polygon keeps the first point's
        // snapping relation.
        for (int i = 0; i < positions.Count; i++)
        {
            Vector2 p = positions[i];
            //过去temp
            var temp_x = Tool.Copy.CopyData(temp1_x);
            var temp_y = Tool.Copy.CopyData(temp1_y);

            //修改x偏移
            temp_x.SetD(temp_x.d + p.x - v1.x);

            //修改y偏移
            temp_y.SetD(temp_y.d + p.y - v1.y);
            temp_points.Add(new DataBoardAnchorPoint(temp_x, temp_y));
        }

        // The vertices go to the manager as an open area, and the callback selects the result.
        SetState(Board2DState.free);
        controlmng.CtrlAddAreaSingleOpen(temp_points, (List<DBase> copys) =>
        {
            FindChooseByDataObj(copys);
        });
    }

    #endregion

    #region 整孔
    /// <summary>
    /// Ellipse, rectangle, WJX and auto-texture tools capture two corners the same way: snap on
    /// press, snap again on each drag.
    /// </summary>
    private void OnDrawEllipseDownOne()
    {
        temp_rect_point1 = CheckGetAdsorption();
        temp_rect_point2 = null;
    }
    private void OnDrawEllipseDragOne()
    {
        temp_rect_point2 = CheckGetAdsorption();
    }

    private void OnDrawEllipseUpOne()
    {
        OnDrawPolygonWholeUpOne(EnumLineType.lineclose_ellipse);
    }


    /// <summary>
    /// Shared release handler for closed whole shapes; the line type passed in chooses the shape
    /// the manager builds.
    /// </summary>
    private void OnDrawPolygonWholeUpOne(EnumLineType t)
    {
        if (controlmng == null || temp_rect_point1 == null || temp_rect_point2 == null)
        {
            SetState(Board2DState.free);
            return;
        }

        Vector2 v1 = controlmng.GetDescribeVector2MM(temp_rect_point1);
        Vector2 v2 = controlmng.GetDescribeVector2MM(temp_rect_point2);
        // A box under 2 mm diagonal is dropped so a click does not create a shape.
        if (Vector2.Distance(v1, v2) < 2f)
        {
            SetState(Board2DState.free);
            return;
        }

        var temp1_x = temp_rect_point1.x;
        var temp1_y = temp_rect_point1.y;

        var temp2_x = temp_rect_point2.x;
        var temp2_y = temp_rect_point2.y;

        // The describe values are ordered by their millimetre coordinates so the manager always
        // receives minimum and maximum. Example: v1 = (80, 20) and v2 = (30, 60) give min x from
        // point 2, max x from point 1, min y from point 1 and max y from point 2.
        var min_x = v1.x > v2.x ? temp2_x : temp1_x;
        var min_y = v1.y > v2.y ? temp2_y : temp1_y;
        var max_x = v1.x > v2.x ? temp1_x : temp2_x;
        var max_y = v1.y > v2.y ? temp1_y : temp2_y;

        SetState(Board2DState.free);
        // The state returns to free first, then the manager creates the closed area and the
        // callback selects it.
        controlmng.CtrlAddAreaSingleClose(t, min_x, min_y, max_x, max_y, (List<DBase> copys) =>
        {
            FindChooseByDataObj(copys);
        });
    }

    private void OnDrawRectDownOne()
    {
        temp_rect_point1 = CheckGetAdsorption();
        temp_rect_point2 = null;
    }

    private void OnDrawRectDragOne()
    {
        temp_rect_point2 = CheckGetAdsorption();
    }

    private void OnDrawRectUpOne()
    {
        OnDrawPolygonWholeUpOne(EnumLineType.lineclose_rect);
    }

    private void OnDrawWJXDownOne()
    {
        temp_rect_point1 = CheckGetAdsorption();
        temp_rect_point2 = null;
    }

    private void OnDrawWJXDragOne()
    {
        temp_rect_point2 = CheckGetAdsorption();
    }

    private void OnDrawWJXUpOne()
    {
        OnDrawPolygonWholeUpOne(EnumLineType.lineclose_wjx);
    }
    #endregion

    #region 自动纹理识别绘制

    /// <summary>
    /// Polygons produced by the contour recognition view, set asynchronously in its callback; null
    /// until a recognition result arrives.
    /// </summary>
    public List<List<Vector2>> auto_tex_polygons { get; private set; }

    /// <summary>
    /// 打开轮廓识别界面并获取识别出的多边形
    /// </summary>
    private void OpenDrawAutoTex()
    {
        // Any earlier result is dropped before the view opens, so a cancelled recognition leaves
        // nothing to draw.
        auto_tex_polygons = null;

        // The view is opened through the UI manager and reports its polygons through the callback
        // passed to Init, so the code inside runs later, not during this call.
        UIMgr.Instance.Open("ContourRecognitionView", false, (UnityEngine.GameObject obj2) =>
        {
            var ui2 = obj2.GetComponent<ContourRecognitionView>();
            ui2.Init((List<List<UnityEngine.Vector2>> v) =>
            {
                // An empty or null result returns the view to free and leaves auto_tex_polygons
                // null.
                if (v == null || v.Count == 0)
                {
                    SetState(Board2DState.free);
                    return;
                }
                
                auto_tex_polygons = v;
                //简化为最小单元
                for (int i = 0; i < auto_tex_polygons.Count; i++)
                {
                    // Each polygon is simplified with a tolerance of 1 before merging, which
                    // reduces the vertex count the later clip operations work on.
                    auto_tex_polygons[i] = HelperGeo.SimplifyPolygon(auto_tex_polygons[i], 1);
                }


                //合并相交多边形
                List<List<UnityEngine.Vector2>> rs = new List<List<UnityEngine.Vector2>>();
                for (int i = 0; i < auto_tex_polygons.Count; i++)
                {
                    List<UnityEngine.Vector2> p1 = auto_tex_polygons[i];
                    // Polygons with fewer than three points are skipped here and never reach the
                    // result list.
                    if (p1 == null || p1.Count < 3) continue;
                    //2个循环匹配
                    //偶奇原则
                    for (int j = i; j < auto_tex_polygons.Count; j++)
                    {
                        // Starting j at i and skipping equality means each polygon is only
                        // compared with the ones after it.
                        if (j == i) continue;
                        List<UnityEngine.Vector2> p2 = auto_tex_polygons[j];
                        if (p2 == null || p2.Count < 3) continue;
                        // Only partial overlaps are merged; polygons nested inside one another or
                        // equal are kept apart by CheckPolIntersection.
                        if (CheckPolIntersection(p1, p2))
                        {
                            //合并
                            var unions = Custom.Helper.HelperCli.UnionEvenOdd(p1, p2);
                            if (unions != null && unions.Count > 0)
                            {
                                if (unions[0] != null && unions[0].Count >= 3)
                                {
                                    // The first ring of the union replaces p1 and the absorbed
                                    // polygon is removed; j steps back so the element that moved
                                    // into slot j is still checked, and later polygons are
                                    // compared against the grown p1.
                                    p1 = unions[0];
                                    auto_tex_polygons.RemoveAt(j);
                                    j--;
                                }
                            }
                        }
                    }

                    // Each surviving polygon, merged or not, goes to the result list once;
                    // polygons already added are not compared again with later merges.
                    rs.Add(p1);
                }

                // The merged list replaces the simplified one; it is read only when the user
                // releases the drawing drag.
                auto_tex_polygons = rs;

            });
        });
    }

    /// <summary>
    /// Two polygons count as crossing only when they overlap and each has a part outside the other.
    /// Example: a square half overlapping another returns true, while a small square fully inside a
    /// larger one returns false because one difference is empty.
    /// </summary>
    private static bool CheckPolIntersection(List<UnityEngine.Vector2> p1, List<UnityEngine.Vector2> p2)
    {
        //目前是IfIntersec
        //注意鼠标选取的方向。会影响裁剪的单元
        var t1 = Custom.Helper.HelperCli.IntersectionEvenOdd(p1, p2);
        if (t1 != null && t1.Count > 0)
        {
            //P1 减 P2
            var t2 = Custom.Helper.HelperCli.DifferenceEvenOdd(p1, p2);
            //P2 减 P1
            var t3 = Custom.Helper.HelperCli.DifferenceEvenOdd(p2, p1);
            //判定相交  当存在差集的2个系列都不相等的时候
            bool b1 = t2 != null && t2.Count > 0;
            bool b2 = t3 != null && t3.Count > 0;
            // Both differences must be non-empty; an empty one means containment or equality, not
            // a crossing.
            if (b1 && b2)
            {
                return true;
            }
        }
        return false;
    }

    private static bool CheckAPolLineOverlappingBPol(List<UnityEngine.Vector2> A, List<UnityEngine.Vector2> B)
    {
        // Tests whether the open path A touches polygon B, first along the path itself and then
        // along the segment joining its two ends; inputs with fewer than three points return
        // false.
        if (A == null || A.Count < 3 || B == null || B.Count < 3) return false;
        //交接部分与原本一致说明是完全重合
        //注意，这儿的重合不会重复保留下鼠标画的部分
        //如果与本身B交接，则最短长度会保留和p2一致长度的线段。需要检测本身与本身的交集
        var intersect1 = Custom.Helper.HelperCli.IntersectionPath(new List<List<UnityEngine.Vector2>>() { A }, new List<List<UnityEngine.Vector2>>() { B });
        if (intersect1 != null && intersect1.Count > 0)
        {
            return true;
        }
        else
        {
            // The closing segment from A's first to last point is tested separately, so a path
            // whose own segments miss B still counts if closing it would cross B.
            var intersect2 = Custom.Helper.HelperCli.IntersectionPath(new List<List<UnityEngine.Vector2>>() { new List<UnityEngine.Vector2>() {A[0],A[A.Count-1] } }, new List<List<UnityEngine.Vector2>>() { B });
            if (intersect2 != null && intersect2.Count > 0)
            {
                return true;
            }
        }

        return false;
    }

    private void OnDrawAutoTexDownOne()
    {
        // The drag box sets where the recognised polygons will be placed on the board.
        temp_rect_point1 = CheckGetAdsorption();
        temp_rect_point2 = null;
    }

    private void OnDrawAutoTexDragOne()
    {
        temp_rect_point2 = CheckGetAdsorption();
    }

    private void OnDrawAutoTexUpOne()
    {
        // A local copy is taken so a recognition callback arriving during this release cannot swap
        // the list being processed.
        var t_auto_tex_polygons = auto_tex_polygons;
        if (t_auto_tex_polygons == null || t_auto_tex_polygons.Count == 0 || controlmng == null || temp_rect_point1 == null || temp_rect_point2 == null)
        {
            SetState(Board2DState.free);
            return;
        }

        Vector2 v1 = controlmng.GetDescribeVector2MM(temp_rect_point1);
        Vector2 v2 = controlmng.GetDescribeVector2MM(temp_rect_point2);
        // Boxes under 2 mm are rejected like the other two-point tools.
        if (Vector2.Distance(v1, v2) < 2f)
        {
            SetState(Board2DState.free);
            return;
        }
        // The polygons are mapped into data millimetres through the manager before their bounding
        // box is taken.
        t_auto_tex_polygons = controlmng.LastPoint2ToDataPoint2MM(t_auto_tex_polygons);
        //获得包围盒的数据位置
        float temp_dfx_tex = t_auto_tex_polygons.Min(v => v.Min(vv => vv.x));
        // The polygons' bounds and the drag box bounds are both needed to map every vertex from
        // one box into the other.
        float temp_dlx_tex = t_auto_tex_polygons.Max(v => v.Max(vv => vv.x));
        float temp_dfy_tex = t_auto_tex_polygons.Min(v => v.Min(vv => vv.y));
        float temp_dly_tex = t_auto_tex_polygons.Max(v => v.Max(vv => vv.y));


        //获得画布的数据位置
        float temp_dfx_canvas = Mathf.Min(v1.x, v2.x);
        // The drag box is normalised with Min and Max so the mapping does not depend on the
        // direction of the drag.
        float temp_dlx_canvas = Mathf.Max(v1.x, v2.x);
        float temp_dfy_canvas = Mathf.Min(v1.y, v2.y);
        float temp_dly_canvas = Mathf.Max(v1.y, v2.y);

        // The shared multiple-polygon list is refilled on every successful release; it is also
        // cleared whenever the tool is toggled.
        curent_temp_points_multiple.Clear();

        //完成转换模型的 
        //包围盒的数据坐标到画布的数据坐标转换
        for (int i = 0; i < t_auto_tex_polygons.Count; i++)
        {
            List<Vector2> polygon = t_auto_tex_polygons[i];
            if (polygon == null) continue;

            List<DataBoardAnchorPoint> cpolygon = new List<DataBoardAnchorPoint>();
            for (int j = 0; j < polygon.Count; j++)
            {
                // Point.ZoomLast receives the canvas bounds followed by the polygon bounds and
                // returns the vertex in canvas coordinates.
                Vector2 last = Point.ZoomLast(polygon[j], temp_dfx_canvas, temp_dlx_canvas, temp_dfy_canvas, temp_dly_canvas, temp_dfx_tex, temp_dlx_tex, temp_dfy_tex, temp_dly_tex);
                // The y value is mirrored inside the canvas box. Example: with the box spanning 0
                // to 200 mm, a vertex at y 30 becomes 170.
                last.y = temp_dfy_canvas + (temp_dly_canvas - last.y);
                // Vertices are stored as plain numeric describe values, so the created area has no
                // snapping relation to other features.
                cpolygon.Add(new DataBoardAnchorPoint(new DataBoardValueFloatDescribeGroup(last.x), new DataBoardValueFloatDescribeGroup(last.y)));
            }
            curent_temp_points_multiple.Add(cpolygon);
        }

        SetState(Board2DState.free);
        // All polygons are committed in a single call as open areas, and the callback selects
        // whatever was created.
        controlmng.CtrlAddAreaSingleOpen(curent_temp_points_multiple, (List<DBase> copys) =>
        {
            FindChooseByDataObj(copys);
        });
    }
    #endregion

    #region 偏移裁剪
    //偏移量
    private void OnDrawCutOffsetDownOne()
    {
    }

    private void OnDrawCutOffsetDragOne()
    {
    }

    private void OnDrawCutOffsetUpOne()
    {
    }
    #endregion

    #region 框选
    protected override void KuangXuanCheckAddAtInOrIntersect(List<Vector2> list, ref List<GLDrawObj2D> choose)
    {
        // Box selection works on areas and lines; points are never added by a box.
        KuangXuanCheckAddAtInOrIntersect<GLDrawObj2DBoardAre>(list, obj_areas, ref choose);
        KuangXuanCheckAddAtInOrIntersect<GLDrawObj2DBoardLine>(list, obj_lines, ref choose);
    }
    protected override void KuangXuanCheckAddAtIn(List<Vector2> list, ref List<GLDrawObj2D> choose)
    {
        KuangXuanCheckAddAtIn<GLDrawObj2DBoardAre>(list, obj_areas, ref choose);
        KuangXuanCheckAddAtIn<GLDrawObj2DBoardLine>(list, obj_lines, ref choose);
    }
    #endregion

    #region 移动开口线节点
    /// <summary>
    /// Last snapped position of the dragged line node, kept public so the view can draw it while
    /// dragging.
    /// </summary>
    public DataBoardAnchorPoint cur_move_openline_node { get; private set; }
    private void OnMoveArcNodeDownOne()
    {
    }

    /// <summary>
    /// Each drag snaps the pointer and sends a preview move with commit false; the handle target
    /// itself is the base class's ctrl_target.
    /// </summary>
    private void OnMoveArcNodeDragOne()
    {
        //更新最后一个位置点
        cur_move_openline_node = CheckGetAdsorption();
        controlmng.MngMoveArcLineNode(ctrl_target, cur_move_openline_node, false);
    }

    /// <summary>
    /// On release the pointer is snapped once more so the committed position matches where the
    /// finger or mouse was lifted, then the move is committed with true.
    /// </summary>
    private void OnMoveArcNodeUpOne()
    {
        //更新最后一个位置点
        cur_move_openline_node = CheckGetAdsorption();
        // The state returns to free before the commit, the order used by every release handler in
        // this group.
        SetState(Board2DState.free);
        controlmng.MngMoveArcLineNode(ctrl_target, cur_move_openline_node, true);
    }

    //node 1
    private void OnMoveBSENode1DownOne()
    {
    }

    /// <summary>
    /// The two bezier handles and the sin node follow the same preview-then-commit pattern as the
    /// arc node, each with its own manager call.
    /// </summary>
    private void OnMoveBSENode1DragOne()
    {
        //更新最后一个位置点
        cur_move_openline_node = CheckGetAdsorption();
        controlmng.MngMoveBezierLineNode1(ctrl_target, cur_move_openline_node, false);
    }

    private void OnMoveBSENode1UpOne()
    {
        //更新最后一个位置点
        cur_move_openline_node = CheckGetAdsorption();
        SetState(Board2DState.free);
        controlmng.MngMoveBezierLineNode1(ctrl_target, cur_move_openline_node, true);
    }
    private void OnMoveBSENode2DownOne()
    {
    }

    private void OnMoveBSENode2DragOne()
    {
        //更新最后一个位置点
        cur_move_openline_node = CheckGetAdsorption();
        controlmng.MngMoveBezierLineNode2(ctrl_target, cur_move_openline_node, false);
    }

    private void OnMoveBSENode2UpOne()
    {
        //更新最后一个位置点
        cur_move_openline_node = CheckGetAdsorption();
        SetState(Board2DState.free);
        controlmng.MngMoveBezierLineNode2(ctrl_target, cur_move_openline_node, true);
    }

    private void OnMoveSinNodeDownOne()
    {
    }

    private void OnMoveSinNodeDragOne()
    {
        //更新最后一个位置点
        cur_move_openline_node = CheckGetAdsorption();
        controlmng.MngMoveSinLineNode(ctrl_target, cur_move_openline_node, false);
    }

    private void OnMoveSinNodeUpOne()
    {
        //更新最后一个位置点
        cur_move_openline_node = CheckGetAdsorption();
        SetState(Board2DState.free);
        controlmng.MngMoveSinLineNode(ctrl_target, cur_move_openline_node, true);
    }
    #endregion

    #region 移动闭合线节点


    //mm
    private void OnMoveClosePlygonWidthDownOne()
    {
    }

    private void OnMoveClosePlygonWidthDragOne()
    {
        // Close line handles use the raw pointer position in data millimetres with no snapping,
        // previewed on each drag.
        controlmng.MngMoveCloseLineWidth(ctrl_target, GetMousePosMMDataPoint(), false);
    }

    private void OnMoveClosePlygonWidthUpOne()
    {
        SetState(Board2DState.free);
        controlmng.MngMoveCloseLineWidth(ctrl_target, GetMousePosMMDataPoint(), true);
        // After committing, the adsorption collection is cleared so no snap indicator remains from
        // the drag.
        this.adsorption.Clear();
    }

    private void OnMoveClosePlygonLengthDownOne()
    {
    }

    private void OnMoveClosePlygonLengthDragOne()
    {
        controlmng.MngMoveCloseLineLength(ctrl_target, GetMousePosMMDataPoint(), false);
    }

    private void OnMoveClosePlygonLengthUpOne()
    {
        SetState(Board2DState.free);
        controlmng.MngMoveCloseLineLength(ctrl_target, GetMousePosMMDataPoint(), true);
        this.adsorption.Clear();
    }

    private void OnMoveClosePlygonJX_ODownOne()
    {
    }

    private void OnMoveClosePlygonJX_ODragOne()
    {
        controlmng.MngMoveCloseLineJX_O(ctrl_target, GetMousePosMMDataPoint(), false);
    }

    private void OnMoveClosePlygonJX_OUpOne()
    {
        SetState(Board2DState.free);

        controlmng.MngMoveCloseLineJX_O(ctrl_target, GetMousePosMMDataPoint(), true);
        this.adsorption.Clear();
    }

    private void Onon_ctrl_cham_arc_rDownOne()
    {
    }

    private void Onon_ctrl_cham_arc_rDragOne()
    {
        // Chamfer handles follow the same raw-position pattern: preview with false on drag, commit
        // with true on release, then clear adsorption.
        controlmng.MngMoveCutPointChamArcR(ctrl_target, GetMousePosMMDataPoint(), false);
    }

    private void Onon_ctrl_cham_arc_rUpOne()
    {
        SetState(Board2DState.free);

        controlmng.MngMoveCutPointChamArcR(ctrl_target, GetMousePosMMDataPoint(), true);
        this.adsorption.Clear();
    }
    private void Onon_ctrl_cham_un_arc_rDownOne()
    {
    }

    private void Onon_ctrl_cham_un_arc_rDragOne()
    {
        controlmng.MngMoveCutPointChamUnArcR(ctrl_target, GetMousePosMMDataPoint(), false);
    }

    private void Onon_ctrl_cham_un_arc_rUpOne()
    {
        SetState(Board2DState.free);

        controlmng.MngMoveCutPointChamUnArcR(ctrl_target, GetMousePosMMDataPoint(), true);
        this.adsorption.Clear();
    }
    private void Onon_ctrl_cham_cut_plDownOne()
    {
    }

    private void Onon_ctrl_cham_cut_plDragOne()
    {
        controlmng.MngMoveCutPointChamCutPL(ctrl_target, GetMousePosMMDataPoint(), false);
    }

    private void Onon_ctrl_cham_cut_plUpOne()
    {
        SetState(Board2DState.free);
        controlmng.MngMoveCutPointChamCutPL(ctrl_target, GetMousePosMMDataPoint(), true);
        this.adsorption.Clear();
    }
    private void Onon_ctrl_cham_cut_nlDownOne()
    {
    }

    private void Onon_ctrl_cham_cut_nlDragOne()
    {
        controlmng.MngMoveCutPointChamCutNL(ctrl_target, GetMousePosMMDataPoint(), false);
    }

    private void Onon_ctrl_cham_cut_nlUpOne()
    {
        SetState(Board2DState.free);

        controlmng.MngMoveCutPointChamCutNL(ctrl_target, GetMousePosMMDataPoint(), true);
        this.adsorption.Clear();
    }

    private void Onon_ctrl_cham_orthogonal_plDownOne()
    {
    }

    private void Onon_ctrl_cham_orthogonal_plDragOne()
    {
        controlmng.MngMoveCutPointChamOrthogonalPL(ctrl_target, GetMousePosMMDataPoint(), false);
    }

    private void Onon_ctrl_cham_orthogonal_plUpOne()
    {
        SetState(Board2DState.free);

        controlmng.MngMoveCutPointChamOrthogonalPL(ctrl_target, GetMousePosMMDataPoint(), true);
        this.adsorption.Clear();
    }
    private void Onon_ctrl_cham_orthogonal_nlDownOne()
    {
    }
    private void Onon_ctrl_cham_orthogonal_nlDragOne()
    {
        controlmng.MngMoveCutPointChamOrthogonalNL(ctrl_target, GetMousePosMMDataPoint(), false);
    }

    private void Onon_ctrl_cham_orthogonal_nlUpOne()
    {
        SetState(Board2DState.free);

        controlmng.MngMoveCutPointChamOrthogonalNL(ctrl_target, GetMousePosMMDataPoint(), true);
        this.adsorption.Clear();
    }
    #endregion

    #region 板子中点的移动
    /// <summary>
    /// Last snapped position of the node being moved; the node itself is down_obj from the
    /// free-state press.
    /// </summary>
    public DataBoardAnchorPoint cur_move_point { get; private set; }
    private void OnMoveOpenLineCutPointDownOne()
    {
    }

    /// <summary>
    /// down_obj still holds the pressed point because the free release handler that clears it has
    /// not run during this gesture.
    /// </summary>
    private void OnMoveOpenLineCutPointDragOne()
    {
        //更新最后一个位置点
        cur_move_point = CheckGetAdsorption();
        controlmng.MoveOpenLinePoint(down_obj, cur_move_point, false);
    }

    private void OnMoveOpenLineCutPointUpOne()
    {
        //更新最后一个位置点
        cur_move_point = CheckGetAdsorption();
        SetState(Board2DState.free);
        controlmng.MoveOpenLinePoint(down_obj, cur_move_point, true);
    }
    #endregion

    #region 开闭孔移动
    /// <summary>
    /// Press position in data millimetres; every drag offset for an area move is measured from
    /// here.
    /// </summary>
    private Vector2 move_area_down_pos_mm = Vector2.zero;
    /// <summary>
    /// Only the press position is stored; nothing moves until the first drag.
    /// </summary>
    private void OnMoveCloseAreaDownOne()
    {
        //只记录按下的位置点
        move_area_down_pos_mm= GetMousePosMMDataPoint();
        
    }

    /// <summary>
    /// The offset is the pointer's travel since the press plus the snap correction. Example: travel
    /// of (12, 0) mm with a correction of (-2, 0) moves the selection by (10, 0).
    /// </summary>
    private void OnMoveCloseAreaDragOne()
    {
        //更新最后一个位置点
        Vector2 dpos = GetMousePosMMDataPoint() - move_area_down_pos_mm;
        //初步计算偏移量
        Vector2 dpos_target = dpos + CheckGetAdsorptionMoveArea(dpos);
        // The whole selection is passed to the manager as a preview with commit false, so all
        // selected areas move together.
        controlmng.MoveCloseLineArea(curent_choose, dpos_target, false);
    }

    private void OnMoveCloseAreaUpOne()
    {
        //更新最后一个位置点
        Vector2 dpos = GetMousePosMMDataPoint() - move_area_down_pos_mm;
        //初步计算偏移量
        Vector2 dpos_target = dpos + CheckGetAdsorptionMoveArea(dpos);

        // The release recomputes the same offset from the final pointer position and commits it
        // after returning to free.
        SetState(Board2DState.free);
        controlmng.MoveCloseLineArea(curent_choose, dpos_target, true);
    }
    #endregion


    #region 锚点修改
    private void OnCtrlPointAnchorDownOne()
    {
    }

    /// <summary>
    /// Anchor editing snaps the pointer, previews on drag and commits on release, using the base
    /// class's ctrl_target.
    /// </summary>
    private void OnCtrlPointAnchorDragOne()
    {
        //更新最后一个位置点
        var anchor_point = CheckGetAdsorption();
        controlmng.SetPointAnchor(ctrl_target, anchor_point, false);
    }

    private void OnCtrlPointAnchorUpOne()
    {
        //更新最后一个位置点
        var anchor_point = CheckGetAdsorption();
        SetState(Board2DState.free);
        controlmng.SetPointAnchor(ctrl_target, anchor_point, true);
    }
    #endregion

    #endregion
    #region function cmd

    #region action
    /// <summary>
    /// 执行命令  新建
    /// </summary>
    /// <param name="obj"></param>
    protected override void FunActionCmd_New(List<object> pars)
    {
    }

    /// <summary>
    /// 执行命令  清空
    /// </summary>
    /// <param name="obj"></param>
    protected override void FunActionCmd_Clear(List<object> pars)
    {
        // Clearing is delegated to the manager; nothing happens when there is no manager.
        this.controlmng?.FunActionCmd_Clear();
    }

    /// <summary>
    /// 执行命令  XY镜像
    /// </summary>
    /// <param name="obj"></param>
    protected override void FunActionCmd_MirrorX(List<object> pars)
    {
        // Mirroring passes the current selection, which may be null or empty, and leaves the
        // decision to the manager.
        this.controlmng?.FunActionCmd_MirrorX(curent_choose);
    }

    protected override void FunActionCmd_MirrorY(List<object> pars)
    {
        this.controlmng?.FunActionCmd_MirrorY(curent_choose);
    }

    protected override void FunActionCmd_KuangXuan(List<object> pars)
    {
        // Entering box selection switches the base mode, clears the selection and empties the
        // temporary box candidates.
        this.SetState(Board2DState.kuangxuan);

        OnChangeKuangXuanDo();//切换框选模式
        AddCurentChoose(null);//清空选择
        this.temp_choose.Clear();//临时物体清空
    }

    /// <summary>
    /// 取消选中
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Cancel(List<object> pars)
    {
        // Cancel clears the selection by passing null.
        this.AddCurentChoose(null);
    }
    /// <summary>
    /// 当前视图全选
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_AllChoose(List<object> pars)
    {
    }

    /// <summary>
    /// 执行命令  反选
    /// </summary>
    /// <param name="obj"></param>
    protected override void FunActionCmd_OtherChoose(List<object> pars)
    {
    }

    protected override void FunActionCmd_Delete(List<object> pars)
    {
        // Delete does nothing without a manager or a non-empty selection.
        if (this.controlmng == null) return;
        //判定是否存在选择
        if (this.curent_choose == null || curent_choose.Count == 0) return;
        controlmng.FunActionCmd_Delete(curent_choose);
    }

    /// <summary>
    /// 执行命令  旋转
    /// </summary>
    /// <param name="obj"></param>
    protected override void FunActionCmd_Rotate(List<object> pars)
    {
        // Rotation runs only when the first selected object is an area, and then every selected
        // area is passed to the manager; a selection that starts with a line or point does
        // nothing.
        if (this.controlmng == null) return;
        //判定是否存在选择
        if (this.curent_choose == null || curent_choose.Count == 0) return;
        //area only 可以一个个旋转
        if (curent_choose[0] is GLDrawObj2DBoardAre)
        {
            List<GLDrawObj2DBoardAre> target = FindChoose<GLDrawObj2DBoardAre>();
            controlmng.FunActionCmd_Rotate(target);
        }
    }

    protected override void FunActionCmd_Copy(List<object> pars)
    {
        // The copy callback selects the copies, so after copying the new objects are the current
        // selection.
        controlmng?.FunActionCmd_Copy(curent_choose, (List<DBase> copys) =>
        {
            FindChooseByDataObj(copys);
        });
    }

    /// <summary>
    /// 执行命令  质量
    /// </summary>
    /// <param name="obj"></param>
    protected override void FunActionCmd_Quality(List<object> pars)
    {
    }

    /// <summary>
    /// 执行命令  置灰
    /// </summary>
    /// <param name="obj"></param>
    protected override void FunActionCmd_Set(List<object> pars)
    {
    }

    /// <summary>
    /// 执行命令  渲染
    /// </summary>
    /// <param name="obj"></param>
    protected override void FunActionCmd_Render(List<object> pars)
    {
    }

    /// <summary>
    /// 执行命令  底图选择
    /// </summary>
    /// <param name="obj"></param>
    protected override void FunActionCmd_DiTu(List<object> pars)
    {
    }
    /// <summary>
    /// 执行命令  编辑
    /// </summary>
    /// <param name="obj"></param>
    protected override void FunActionCmd_Editor(List<object> pars)
    {
    }

    /// <summary>
    /// 执行命令  局中
    /// </summary>
    /// <param name="obj"></param>
    protected override void FunActionCmd_JuZhong(List<object> pars)
    {
    }

    /// <summary>
    /// 执行命令  大断
    /// </summary>
    /// <param name="obj"></param>
    protected override void FunActionCmd_DaDuan(List<object> pars)
    {
    }

    /// <summary>
    /// 执行命令  草稿
    /// </summary>
    /// <param name="obj"></param>
    protected override void FunActionCmd_CaoXiang(List<object> pars)
    {
    }

    /// <summary>
    /// 执行命令  组合
    /// </summary>
    /// <param name="obj"></param>
    protected override void FunActionCmd_Group(List<object> pars)
    {
    }
    /// <summary>
    /// 执行命令  反组合
    /// </summary>
    /// <param name="obj"></param>
    protected override void FunActionCmd_UnGroup(List<object> pars)
    {
    }

    /// <summary>
    /// 执行命令  保存组合
    /// </summary>
    /// <param name="obj"></param>
    protected override void FunActionCmd_SaveGroup(List<object> pars)
    {
    }

    protected override void FunActionCmd_CliUnion(List<object> pars)
    {
        // The clip commands (union, intersection, difference, uncli) all hand the selection to the
        // manager and select the resulting areas through the same callback.
        controlmng?.FunActionCmd_CliUnion(curent_choose, (List<DBase> copys) =>
        {
            FindChooseByDataObj(copys);
        });
    }

    protected override void FunActionCmd_CliIntersection(List<object> pars)
    {
        controlmng?.FunActionCmd_CliIntersection(curent_choose,(List<DBase> copys) =>
        {
            FindChooseByDataObj(copys);
        });
    }

    protected override void FunActionCmd_CliDifference(List<object> pars)
    {
        controlmng?.FunActionCmd_CliDifference(curent_choose,(List<DBase> copys) =>
        {
            FindChooseByDataObj(copys);
        });
    }
    protected override void FunActionCmd_UnCli(List<object> pars)
    {
        controlmng?.FunActionCmd_UnCli(curent_choose, (List<DBase> copys) =>
        {
            FindChooseByDataObj(copys);
        });
    }

    /// <summary>
    /// 系统命令  贴图
    /// </summary>
    /// <param name="obj"></param>
    protected override void FunActionCmd_TeXie(List<object> pars)
    {
    }

    /// <summary>
    /// 系统命令  录制
    /// </summary>
    /// <param name="obj"></param>
    protected override void FunActionCmd_Record(List<object> pars)
    {
    }

    /// <summary>
    /// 显示标尺
    /// </summary>
    /// <param name="pars">true or false</param>
    protected override void FunActionCmd_ShowLable(List<object> pars)
    {
        // pars[0] is cast to bool, so the caller must send a boxed bool; an empty list is ignored.
        if (pars == null || pars.Count == 0) return;
        bool b = (bool)pars[0];
        SetShowLable(b);
    }

    /// <summary>
    /// 显示节点
    /// </summary>
    /// <param name="pars">true or false</param>
    protected override void FunActionCmd_ShowPoint(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        bool b = (bool)pars[0];
        SetShowPoint(b);
    }

    /// <summary>
    /// 执行命令 动画
    /// </summary>
    /// <param name="obj"></param>
    protected override void FunActionCmd_Animation(List<object> pars)
    {
    }

    /// <summary>
    /// 执行命令 开关门
    /// </summary>
    /// <param name="obj"></param>
    protected override void FunActionCmd_OpenDoor(List<object> pars)
    {
    }
    #endregion

    #region common

    /// <summary>
    /// 执行命令 单机铺满按钮
    /// </summary>
    /// <param name="obj"></param>
    protected override void FunActionCmd_Common_ClickIcon(List<object> pars)
    {
        // The fill-screen icon toggles: from either fill-screen state it returns to free, from
        // free it enters fill_screen, and from any other state it does nothing.
        if (drawstate == Board2DState.fill_screen || drawstate == Board2DState.fill_screen_ui)
        {
            SetState(Board2DState.free);
        }
        else if (drawstate == Board2DState.free)
        {
            SetState(Board2DState.fill_screen);
        }
    }

    /// <summary>
    /// 执行命令 输入框 修改正变形数量
    /// </summary>
    /// <param name="obj"></param>
    protected override void FunActionCmd_Common_ConfigNumZDBX(List<object> pars)
    {
        // Expects exactly one string argument holding the new side count.
        if (pars == null || pars.Count != 1) return;
        string c = pars[0] as string;
        if (c == null) return;
        int rst = 0;
        // The text must pass StringToInt with bounds 3 and 30; an unchanged value is ignored so
        // the UI is only refreshed when the count actually changes.
        if (!StringToInt(c, 3, 30, ref rst)) return;
        if (rst == regular_num) return;
        regular_num = rst;
        CallActionNotifyUpdateUI();
    }

    /// <summary>
    /// 执行命令 单击 开启关闭 正片 整孔绘制
    /// </summary>
    /// <param name="obj"></param>
    protected override void FunActionCmd_Common_ClickPolygonRectCut(List<object> pars)
    {
        // The whole-shape icons toggle their drawing state through FunActionClickDrawState.
        FunActionClickDrawState(Board2DState.draw_Rect_whole);
    }

    /// <summary>
    /// 执行命令 单击 开启关闭 正片 整孔绘制
    /// </summary>
    /// <param name="obj"></param>
    protected override void FunActionCmd_Common_ClickPolygonEllipseCut(List<object> pars)
    {
        FunActionClickDrawState(Board2DState.draw_ellipse_whole);
    }

    /// <summary>
    /// 执行命令 单击 开启关闭 正片 整孔绘制
    /// </summary>
    /// <param name="obj"></param>
    protected override void FunActionCmd_Common_ClickPolygonWJXCut(List<object> pars)
    {
        FunActionClickDrawState(Board2DState.draw_WJX_whole);
    }

    /// <summary>
    /// 执行命令 单击 开启关闭 正片 整孔绘制
    /// </summary>
    /// <param name="obj"></param>
    protected override void FunActionCmd_Common_ClickTexScanning(List<object> pars)
    {
        FunActionClickDrawState(Board2DState.draw_auto_tex);
    }

    /// <summary>
    /// 执行命令 单击 开启关闭 绘制状态
    /// </summary>
    /// <param name="t"></param>
    private void FunActionClickDrawState(Board2DState t)
    {
        // Clicking the active tool turns it off, any other tool is switched on; SetState then
        // clears in-progress data belonging to other states.
        if (drawstate == t)
        {
            //回归自由
            SetState(Board2DState.free);
        }
        else
        {
            SetState(t);
        }
        // The switch uses the requested tool, not the resulting state, so in-progress points and
        // the selection are cleared whether the tool was turned on or off.
        switch (t)
        {
            //状态类
            case Board2DState.drawline_2d:
            case Board2DState.drawrect_2d:
            case Board2DState.cut_regular_pol:
            case Board2DState.cut_offset:
            case Board2DState.draw_Rect_whole:
            case Board2DState.draw_ellipse_whole:
            case Board2DState.draw_WJX_whole:
                curent_temp_points_multiple.Clear();//不要保存选择
                curent_temp_points.Clear();//不要保存选择
                AddCurentChoose(null);//不要保存选择
                break;

            //功能类
            case Board2DState.draw_auto_tex:
                
                curent_temp_points.Clear();//不要保存选择
                curent_temp_points_multiple.Clear();//不要保存选择
                AddCurentChoose(null);//不要保存选择
                // The recognition view opens only when the click turned the auto-texture tool on,
                // not when it turned it off.
                if (drawstate == t) OpenDrawAutoTex();
                break;
            //状态类
            case Board2DState.fill_screen_ui:
            case Board2DState.fill_screen:
                break;
        }
    }

    protected override void FunActionCmd_Common_ClickCutLine(List<object> pars)
    {
        FunActionClickDrawState(Board2DState.drawline_2d);
    }

    protected override void FunActionCmd_Common_ClickCutRect(List<object> pars)
    {
        FunActionClickDrawState(Board2DState.drawrect_2d);
    }
    /// <summary>
    /// 执行命令 单击 开启关闭 裁切 正N边形绘制
    /// </summary>
    /// <param name="obj"></param>
    protected override void FunActionCmd_Common_ClickCutZDBX(List<object> pars)
    {
        FunActionClickDrawState(Board2DState.cut_regular_pol);
    }

    /// <summary>
    /// 执行命令 单击 开启关闭 裁切 偏移裁剪
    /// </summary>
    /// <param name="obj"></param>
    protected override void FunActionCmd_Common_ClickCutOffset(List<object> pars)
    {
        FunActionClickDrawState(Board2DState.cut_offset);
    }

    /// <summary>
    /// 执行命令 单击 开启关闭 裁切 偏移 开孔闭孔
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Board_ChangeFillType(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        // pars[0] must be a boxed int; it is cast to the fill-type enumeration and applied to the
        // selection.
        var e = (Custom.Data.Board.CustomBoradAreaFillType)((int)pars[0]);
        controlmng?.FunActionCmd_Board_ChangeFillType(curent_choose, e);
    }

    /// <summary>
    /// 执行命令 单击 开启关闭 裁切 偏移 开孔闭孔
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Board_ChangeFillPars(List<object> pars)
    {
        // Expects a name, a describe value and a flag; the flag is passed on and, when false, the
        // UI is refreshed afterwards.
        if (pars == null || pars.Count != 3) return;
        //检测是否通过
        string name = pars[0] as string;
        DataBoardValueFloatDescribeGroup data = pars[1] as DataBoardValueFloatDescribeGroup;
        bool b = (bool)pars[2];

        controlmng?.FunActionCmd_Board_ChangeFillPars(curent_choose, name, data, b);
        if (!b) CallActionNotifyUpdateUI();
    }
    #endregion

    #region line
    /// <summary>
    /// 执行命令 改变开闭孔状态
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Common_ChangeLineType(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        // pars[0] must be a boxed int naming the line type; the change applies to the current
        // selection.
        EnumLineType t = (EnumLineType)((int)pars[0]);
        controlmng?.FunActionCmd_Common_ChangeLineType(curent_choose, t);
    }
    protected override void FunActionCmd_Board_ChangeLineClosePars(List<object> pars)
    {
        // Same three-argument form as the fill parameters, for closed lines; line-open and chamfer
        // parameters below follow it too.
        if (pars == null || pars.Count != 3) return;
        //检测是否通过
        string name = pars[0] as string;
        DataBoardValueFloatDescribeGroup data = pars[1] as DataBoardValueFloatDescribeGroup;
        bool b = (bool)pars[2];
        controlmng?.FunActionCmd_Board_ChangeLineClosePars(curent_choose, name, data, b);
        if (!b) CallActionNotifyUpdateUI();
    }

    protected override void FunActionCmd_Board_ChangeLineOpenPars(List<object> pars)
    {
        if (pars == null || pars.Count != 3) return;
        //检测是否通过
        string name = pars[0] as string;
        DataBoardValueFloatDescribeGroup data = pars[1] as DataBoardValueFloatDescribeGroup;
        bool b = (bool)pars[2];
        controlmng?.FunActionCmd_Board_ChangeLineOpenPars(curent_choose, name, data, b);
        if (!b) CallActionNotifyUpdateUI();
    }
    #endregion

    #region  cham
    /// <summary>
    /// 执行命令 改变开闭孔状态
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Common_ChangeChamferingType(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        // pars[0] must be a boxed int naming the chamfering type, applied to the selection through
        // the manager.
        ChamferingType t = (ChamferingType)((int)pars[0]);
        controlmng?.FunActionCmd_Common_ChangeChamferingType(curent_choose, t);
    }

    protected override void FunActionCmd_Board_ChangeChamPars(List<object> pars)
    {
        if (pars == null || pars.Count != 3) return;
        //检测是否通过
        string name = pars[0] as string;
        DataBoardValueFloatDescribeGroup data = pars[1] as DataBoardValueFloatDescribeGroup;
        bool b = (bool)pars[2];
        controlmng?.FunActionCmd_Board_ChangeChamPars(curent_choose, name, data, b);
        if (!b) CallActionNotifyUpdateUI();
    }
    #endregion

    /// <summary>
    /// 执行命令 绕Z轴旋转UV的结束位置
    /// </summary>
    /// <param name="v"></param>
    protected override void FunActionCmd_House_DragEndRotateUV(Vector2 v)
    {
        base.FunActionCmd_House_DragEndRotateUV(v);

        // After the base handling, the final UV rotation vector is passed to the manager.
        controlmng?.MngDragRotateMeshUV(v);
    }

    /// <summary>
    /// 执行命令 选择组件
    /// </summary>
    /// <param name="arg1"></param>
    /// <param name="arg2"></param>
    protected override void FunActionCmd_Common_ClickComponent(BelraDor.BasicComponent arg1, ModelClass.ClassifyType arg2, Vector3? arg3)
    {
        // After the base handling, only the 新异形板件 component type applies a template click; other
        // component types are ignored here.
        base.FunActionCmd_Common_ClickComponent(arg1, arg2, arg3);
        // 点击组件处理
        switch (arg2)
        {
            case ModelClass.ClassifyType.新异形板件:
                controlmng.ApplyComponentClick_Template(arg1, null);
                break;
        }
    }

    /// <summary>
    /// 执行命令 拖动组件放开 处理
    /// </summary>
    /// <param name="arg1"></param>
    /// <param name="arg2"></param>
    /// <param name="arg3"></param>
    protected override void FunActionCmd_Common_DragEndComponent(BelraDor.BasicComponent arg1, ModelClass.ClassifyType arg2, Vector2 arg3, Vector3? arg4)
    {
        base.FunActionCmd_Common_DragEndComponent(arg1, arg2, arg3, arg4);

        // Dropped components are dispatched by type to texture, material or template handling,
        // each with the drop position arg3.
        switch (arg2)
        {
            //板材纹理
            case ModelClass.ClassifyType.纹理:
                controlmng.ApplyComponentDrag_Texture(arg1, arg3);
                break;
            //模型材质
            case ModelClass.ClassifyType.材质:
                controlmng.ApplyComponentDrag_Material(arg1, arg3);
                break;
            //异形板件
            case ModelClass.ClassifyType.新异形板件:
                controlmng.ApplyComponentDrag_Template(arg1, arg3, null);
                break;
        }
    }
    #endregion

    #region abandon
    public override void FunActionKuangXuanFinish()
    {
        // Finishing a box selection moves the temporary candidates into the selection, clears them
        // and returns to free.
        curent_choose = temp_choose;
        temp_choose = null;
        SetState(Board2DState.free);
        CallActionNotifyUpdateUI();
    }

    public override void FunActionSubmit(bool v)
    {
        // Only a false submit acts: in box selection it clears the box, otherwise it empties the
        // temporary draw lists.
        if (!v)
        {
            if (drawstate == Board2DState.kuangxuan)
            {
                ClearTempKuangXuan();
            }
            else
            {
                cur_temp_draw_list_mm.Clear();
                temp_draw_line_mm.Clear();
            }
        }
    }
    #endregion

    #region check ui top

    #region state

    /// <summary>
    /// 质量
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_Quality(ref Dictionary<EditorActionType, byte> last)
    {
    }

    /// <summary>
    /// 置灰
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_Set(ref Dictionary<EditorActionType, byte> last)
    {
    }
    #endregion

    #region editor
    /// <summary>
    /// 快照
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_JieTu(ref Dictionary<EditorActionType, byte> last)
    {
        //播放的时候快照开
        if (controlmng.editor_editor_type == EditorEditorType.e_liulan)
        {
            // In the e_liulan editor type the snapshot button is not offered at all while a
            // fill-screen state is active.
            if (drawstate == Board2DState.fill_screen || drawstate == Board2DState.fill_screen_ui)
            {
                return;
            }
        }

        EditorActionType t = EditorActionType.e_jietu;
        // Each CheckShowUI_Top_* method adds its button only if no earlier check has, so the first
        // entry for a button wins.
        if (last.ContainsKey(t)) return;

        // Snapshot is enabled in free and in fill_screen_ui, disabled in the free-drawing states,
        // and not listed in any other state.
        if (drawstate == Board2DState.free)
        {
            last.Add(t, EditorControl.ToTopCtrlState(true));
        }
        else if (drawstate == Board2DState.fill_screen_ui)
        {
            last.Add(t, EditorControl.ToTopCtrlState(true));
        }
        else if (CheckIsDrawFree())
        {
            last.Add(t, EditorControl.ToTopCtrlState(false));
        }
    }

    /// <summary>
    /// 渲染
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_Render(ref Dictionary<EditorActionType, byte> last)
    {
    }

    /// <summary>
    /// 底图
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_DiTu(ref Dictionary<EditorActionType, byte> last)
    {
    }

    /// <summary>
    /// 录制
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_Record(ref Dictionary<EditorActionType, byte> last)
    {
    }
    #endregion

    #region 公共
    /// <summary>
    /// 撤销
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_CheXiao(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_chexiao;
        //可有可无
        if (last.ContainsKey(t)) return;

        // Undo is offered in free and in the free-drawing states, enabled when the manager reports
        // an undo is possible.
        if (drawstate == Board2DState.free)
        {
            last.Add(t, EditorControl.ToTopCtrlState(controlmng.CheckCanChexiao()));
        }
        else if (CheckIsDrawFree())
        {
            last.Add(t, EditorControl.ToTopCtrlState(controlmng.CheckCanChexiao()));
        }
    }

    /// <summary>
    /// 还原
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_HuanYuan(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_huanyuan;
        if (last.ContainsKey(t)) return;

        if (drawstate == Board2DState.free)
        {
            last.Add(t, EditorControl.ToTopCtrlState(controlmng.CheckCanHuanyuan()));
        }
        else if (CheckIsDrawFree())
        {
            last.Add(t, EditorControl.ToTopCtrlState(controlmng.CheckCanHuanyuan()));
        }
    }

    /// <summary>
    /// 显示镜像X
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_MirrorX(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_mirror_x;
        if (last.ContainsKey(t)) return;

        if (drawstate == Board2DState.free)
        {
            // Mirror is enabled with an empty selection; with a selection it depends on
            // CheckChooseCanMirrorX.
            if (curent_choose == null || curent_choose.Count == 0)
            {
                last.Add(t, EditorControl.ToTopCtrlState(true));
            }
            else
            {
                // CheckChooseCanMirrorX reduces to CheckChooseCanMirrorXAre, which returns false
                // as written, so any selection disables the mirror buttons.
                if (CheckChooseCanMirrorX())
                {
                    last.Add(t, EditorControl.ToTopCtrlState(true));
                }
                else
                {
                    last.Add(t, EditorControl.ToTopCtrlState(false));
                }
            }
        }
        else if (CheckIsDrawFree())
        {
            last.Add(t, EditorControl.ToTopCtrlState(false));
        }
    }

    private bool CheckChooseCanMirrorX()
    {
        if (CheckChooseCanMirrorXAre())
        {
            return true;
        }
        return false;
    }

    private bool CheckChooseCanMirrorXAre()
    {
        return false;
    }

    /// <summary>
    /// 显示镜像Y
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_MirrorY(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_mirror_y;
        if (last.ContainsKey(t)) return;

        if (drawstate == Board2DState.free)
        {
            if (curent_choose == null || curent_choose.Count == 0)
            {
                last.Add(t, EditorControl.ToTopCtrlState(true));
            }
            else
            {
                if (CheckChooseCanMirrorY())
                {
                    last.Add(t, EditorControl.ToTopCtrlState(true));
                }
                else
                {
                    last.Add(t, EditorControl.ToTopCtrlState(false));
                }
            }
        }
        else if (CheckIsDrawFree())
        {
            last.Add(t, EditorControl.ToTopCtrlState(false));
        }
    }

    private bool CheckChooseCanMirrorY()
    {
        if (CheckChooseCanMirrorYAre())
        {
            return true;
        }
        return false;
    }

    private bool CheckChooseCanMirrorYAre()
    {
        return false;
    }
    /// <summary>
    /// 旋转
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_Rotate(ref Dictionary<EditorActionType, byte> last)
    {
        //board家具暂时不开放旋转
    }

    /// <summary>
    /// 框选
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_KuangXuan(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_kuangxuan;
        if (last.ContainsKey(t)) return;

        // Box selection is offered only in free with a selection whose first object is not a
        // point.
        if (drawstate == Board2DState.free && CheckChooseCanMulti())
        {
            last.Add(t, EditorControl.ToTopCtrlState(true));
        }
    }

    private bool CheckChooseCanMulti()
    {
        // A selection that starts with a point rules out box selection, whatever else is selected.
        if (curent_choose == null || curent_choose.Count == 0) return false;
        if (curent_choose[0] is GLDrawObj2DBoardPoint)
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// 等宽
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_TongKuan(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_tongkuan;
        if (last.ContainsKey(t)) return;

        // CheckChooseCanTongKuan returns false as written, so the equal-width button is never
        // added.
        if (drawstate == Board2DState.free && CheckChooseCanTongKuan())
        {
            last.Add(t, EditorControl.ToTopCtrlState(true));
        }
    }
    private bool CheckChooseCanTongKuan()
    {
        return false;
    }

    /// <summary>
    /// 展开UV
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_FillUV(ref Dictionary<EditorActionType, byte> last)
    {
    }

    /// <summary>
    /// 还原UV
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_UnFillUV(ref Dictionary<EditorActionType, byte> last)
    {
    }

    /// <summary>
    /// 全选
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_AllChoose(ref Dictionary<EditorActionType, byte> last)
    {
    }

    /// <summary>
    /// 反选
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_OtherChoose(ref Dictionary<EditorActionType, byte> last)
    {
    }

    /// <summary>
    /// 列铺
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_LieFill(ref Dictionary<EditorActionType, byte> last)
    {
    }

    /// <summary>
    /// 行铺
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_HangFill(ref Dictionary<EditorActionType, byte> last)
    {
    }

    /// <summary>
    /// 布局组合
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_Union(ref Dictionary<EditorActionType, byte> last)
    {
    }

    /// <summary>
    /// 布局拆组
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_Split(ref Dictionary<EditorActionType, byte> last)
    {
    }

    /// <summary>
    /// 删除
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_Delete(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_delete;
        if (last.ContainsKey(t)) return;

        // Delete is added only in free and only when the selection passes the checks below;
        // otherwise no entry is added at all.
        if (drawstate == Board2DState.free)
        {
            if (CheckChooseCanDelete())
            {
                last.Add(t, EditorControl.ToTopCtrlState(true));
            }
        }
    }

    private bool CheckChooseCanDelete()
    {
        // Areas are checked first, then lines, then points; the first type that is present and
        // fully deletable enables delete.
        if (CheckChooseCanDeleteArea())
        {
            return true;
        }
        if (CheckChooseCanDeleteLine())
        {
            return true;
        }
        if (CheckChooseCanDeletePoint())
        {
            return true;
        }
        return false;
    }

    private bool CheckChooseCanDeleteArea()
    {
        // With no areas selected this returns false so lines are checked next; null entries are
        // skipped, and a single non-deletable area blocks the whole type.
        List<GLDrawObj2DBoardAre> finds = FindChoose<GLDrawObj2DBoardAre>();
        if (finds == null || finds.Count == 0) return false;
        for (int i = 0; i < finds.Count; i++)
        {
            if (finds[i] != null && !finds[i].CheckCanDelete()) return false;
        }

        return true;
    }
    private bool CheckChooseCanDeleteLine()
    {
        List<GLDrawObj2DBoardLine> finds = FindChoose<GLDrawObj2DBoardLine>();
        if (finds == null || finds.Count == 0) return false;
        for (int i = 0; i < finds.Count; i++)
        {
            if (finds[i] != null && !finds[i].CheckCanDelete()) return false;
        }

        return true;
    }
    private bool CheckChooseCanDeletePoint()
    {
        List<GLDrawObj2DBoardPoint> finds = FindChoose<GLDrawObj2DBoardPoint>();
        if (finds == null || finds.Count == 0) return false;
        for (int i = 0; i < finds.Count; i++)
        {
            if (finds[i] != null && !finds[i].CheckCanDelete()) return false;
        }
        return true;
    }

    /// <summary>
    /// 复制
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_Copy(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_copy;
        if (last.ContainsKey(t)) return;

        // Copy is added in free only when every selected area can be copied; lines and points
        // alone never enable it.
        if (drawstate == Board2DState.free)
        {
            if (CheckChooseCanCopy())
            {
                last.Add(t, EditorControl.ToTopCtrlState(true));
            }
        }
    }

    private bool CheckChooseCanCopy()
    {
        if (CheckChooseCanCopyArea())
        {
            return true;
        }
        return false;
    }

    private bool CheckChooseCanCopyArea()
    {
        List<GLDrawObj2DBoardAre> finds = FindChoose<GLDrawObj2DBoardAre>();
        if (finds == null || finds.Count == 0) return false;
        for (int i = 0; i < finds.Count; i++)
        {
            if (finds[i] != null && !finds[i].CheckCanCopy()) return false;
        }

        return true;
    }
    #endregion

    #region room
    #endregion

    #region 家具
    #endregion

    #region clipper
    /// <summary>
    /// 2D裁剪 联合
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_CliUnion(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_cli_union;
        if (last.ContainsKey(t)) return;

        if (drawstate == Board2DState.free)
        {
            if (CheckChooseCanCliUnion())
            {
                last.Add(t, EditorControl.ToTopCtrlState(true));
            }
        }
    }

    /// <summary>
    /// Union needs exactly two selected areas, and the second must not be the root board.
    /// </summary>
    private bool CheckChooseCanCliUnion()
    {
        List<GLDrawObj2DBoardAre> finds = FindChoose<GLDrawObj2DBoardAre>();
        // Only area wrappers are counted, so a selection of two areas plus lines still counts two
        // here.
        if (finds == null || finds.Count != 2) return false;
        if (finds[1] == null) return false;
        if (finds[1].mng is MngBoardAreaSingleRoot) return false;

        return true;
    }

    /// <summary>
    /// 2D裁剪 相交
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_CliIntersection(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_cli_intersection;
        if (last.ContainsKey(t)) return;

        if (drawstate == Board2DState.free)
        {
            if (CheckChooseCanCliIntersection())
            {
                last.Add(t, EditorControl.ToTopCtrlState(true));
            }
        }
    }

    /// <summary>
    /// Intersection adds to the union rules that both managers exist and their outlines actually
    /// overlap.
    /// </summary>
    private bool CheckChooseCanCliIntersection()
    {
        List<GLDrawObj2DBoardAre> finds = FindChoose<GLDrawObj2DBoardAre>();
        if (finds == null || finds.Count != 2) return false;
        if (finds[1] == null) return false;
        if (finds[1].mng is MngBoardAreaSingleRoot) return false;

        if (finds[0].mng == null || finds[1].mng == null) return false;

        var out1 = finds[0].mng.GetLastOutsMM();
        var out2 = finds[1].mng.GetLastOutsMM();

        // The even-odd intersection is computed just to enable the button; an empty result
        // disables it.
        var rst = HelperCli.IntersectionEvenOdd(out1, out2);
        if (rst == null || rst.Count == 0) return false;

        return true;
    }

    /// <summary>
    /// 2D裁剪 区分 由第一个选择决定
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_CliDifference(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_cli_difference;
        if (last.ContainsKey(t)) return;

        if (drawstate == Board2DState.free)
        {
            if (CheckChooseCanCliDifference())
            {
                last.Add(t, EditorControl.ToTopCtrlState(true));
            }
        }
    }

    /// <summary>
    /// Difference is decided by selection order: the first area's outline is subtracted from the
    /// second's, and an empty remainder disables the button.
    /// </summary>
    private bool CheckChooseCanCliDifference()
    {
        List<GLDrawObj2DBoardAre> finds = FindChoose<GLDrawObj2DBoardAre>();
        if (finds == null || finds.Count != 2) return false;
        if (finds[1] == null) return false;
        if (finds[1].mng is MngBoardAreaSingleRoot) return false;
        //不能破环父级联动关系
        //储存避免重复计算
        var out1 = finds[0].mng.GetLastOutsMM();
        // The first outline is fetched once and reused, so it is not computed twice.
        var out2 = HelperCli.DifferenceEvenOdd(finds[1].mng.GetLastOutsMM(), out1);
        if (out2 == null || out2.Count == 0) return false;

        return true;
    }

    /// <summary>
    /// 2D裁剪 拆分
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_UnCli(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_un_cli;
        if (last.ContainsKey(t)) return;

        if (drawstate == Board2DState.free)
        {
            if (CheckChooseCanUnCli())
            {
                last.Add(t, EditorControl.ToTopCtrlState(true));
            }
        }
    }

    /// <summary>
    /// Uncli is enabled when any selected area reports a clip relation; null entries are skipped.
    /// </summary>
    private bool CheckChooseCanUnCli()
    {
        List<GLDrawObj2DBoardAre> finds = FindChoose<GLDrawObj2DBoardAre>();
        if (finds == null || finds.Count == 0) return false;
        for (int i = 0; i < finds.Count; i++)
        {
            GLDrawObj2DBoardAre item = finds[i];
            if (item != null)
            {
                if (item.CheckHaveAreaCli()) return true;
            }
        }
        return false;
    }

    #endregion

    #region history
    /// <summary>
    /// 编辑
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_Editor(ref Dictionary<EditorActionType, byte> last)
    {
    }

    /// <summary>
    /// 局中
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_JuZhong(ref Dictionary<EditorActionType, byte> last)
    {
    }

    /// <summary>
    /// 大断
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_DaDuan(ref Dictionary<EditorActionType, byte> last)
    {
    }

    /// <summary>
    /// 草稿
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_CaoXiang(ref Dictionary<EditorActionType, byte> last)
    {
    }
    #endregion

    #region group
    /// <summary>
    /// 组合
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_Group(ref Dictionary<EditorActionType, byte> last)
    {
    }

    /// <summary>
    /// 反组合
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_UnGroup(ref Dictionary<EditorActionType, byte> last)
    {
    }

    /// <summary>
    /// 保存组合
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_SaveGroup(ref Dictionary<EditorActionType, byte> last)
    {
    }

    /// <summary>
    /// 贴图
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_TeXie(ref Dictionary<EditorActionType, byte> last)
    {
    }

    /// <summary>
    /// 提取
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_TiQu(ref Dictionary<EditorActionType, byte> last)
    {
    }
    #endregion

    #region file
    /// <summary>
    /// 新建
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_New(ref Dictionary<EditorActionType, byte> last)
    {
    }

    /// <summary>
    /// 清空
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_Clear(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_clear;
        if (last.ContainsKey(t)) return;

        if (drawstate == Board2DState.free)
        {
            // With nothing selected, clear is enabled unless the manager reports the board already
            // clear; with a selection, CheckChooseCanClear returns false as written, so clear is
            // disabled.
            if (curent_choose == null || curent_choose.Count == 0)
            {
                last.Add(t, EditorControl.ToTopCtrlState(!controlmng.CheckIsClear()));
            }
            else
            {
                if (CheckChooseCanClear())
                {
                    last.Add(t, EditorControl.ToTopCtrlState(true));
                }
                else
                {
                    last.Add(t, EditorControl.ToTopCtrlState(false));
                }
            }

        }
        else if (CheckIsDrawFree())
        {
            last.Add(t, EditorControl.ToTopCtrlState(false));
        }
    }

    private bool CheckChooseCanClear()
    {
        return false;
    }
    #endregion

    #region public
    /// <summary>
    /// 取消
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_Cancel(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_cancel;
        if (last.ContainsKey(t)) return;

        if (drawstate == Board2DState.free)
        {
            // Cancel appears only in free with a non-empty selection, and is then always enabled.
            if (curent_choose == null || curent_choose.Count == 0) return;

            last.Add(t, EditorControl.ToTopCtrlState(true));
        }
    }

    /// <summary>
    /// 显示标尺
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_ShowLable(ref Dictionary<EditorActionType, byte> last)
    {
        //播放的时候快照开
        if (controlmng.editor_editor_type == EditorEditorType.e_liulan)
        {
            // As with snapshots, the ruler toggle is hidden in e_liulan mode while a fill-screen
            // state is active.
            if (drawstate == Board2DState.fill_screen || drawstate == Board2DState.fill_screen_ui)
            {
                return;
            }
        }

        EditorActionType t = EditorActionType.e_show_biaochi_bool;
        if (last.ContainsKey(t)) return;

        // In free and fill_screen_ui the toggle is enabled and carries the current b_show_label
        // value; in the free-drawing states it is disabled.
        if (drawstate == Board2DState.free)
        {
            //播放模式下快照开隐藏
            last.Add(t, EditorControl.ToTopCtrlState(true, b_show_label));
        }
        else if (drawstate == Board2DState.fill_screen_ui)
        {
            last.Add(t, EditorControl.ToTopCtrlState(true, b_show_label));
        }
        else if (CheckIsDrawFree())
        {
            last.Add(t, EditorControl.ToTopCtrlState(false));
        }
    }

    /// <summary>
    /// 显示点位节点
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_ShowPoint(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_show_point_bool;
        if (last.ContainsKey(t)) return;

        // The point toggle carries b_show_point in free and is disabled while free-drawing; it is
        // not offered in fill-screen states.
        if (drawstate == Board2DState.free)
        {
            //播放模式下快照开隐藏
            last.Add(t, EditorControl.ToTopCtrlState(true, b_show_point));
        }
        else if (CheckIsDrawFree())
        {
            last.Add(t, EditorControl.ToTopCtrlState(false));
        }
    }

    /// <summary>
    /// 显示动画
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_Animation(ref Dictionary<EditorActionType, byte> last)
    {
    }

    /// <summary>
    /// 开关门
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_OpenDoor(ref Dictionary<EditorActionType, byte> last)
    {
    }

    /// <summary>
    /// 显示
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_Show(ref Dictionary<EditorActionType, byte> last)
    {
    }
    #endregion
    #endregion

    #region 检测屏幕左右是否显示
    /// <summary>
    /// True in either fill-screen state; used to hide panels while the view is filling the screen.
    /// </summary>
    private bool CheckFillScreen()
    {
        if (drawstate == Board2DState.fill_screen || drawstate == Board2DState.fill_screen_ui)
        {
            return true;
        }
        return false;
    }

    private bool CheckCtrling()
    {
        // States in which a gesture is under way: box selection, camera panning, handle drags and
        // object moves. Panels that would get in the way are hidden in these.
        if (drawstate == Board2DState.kuangxuan ||
          drawstate == Board2DState.ctrl_camera ||
          drawstate == Board2DState.ctrl_closeline_length ||
          drawstate == Board2DState.ctrl_closeline_width ||
          drawstate == Board2DState.ctrl_closeline_jx_o ||
          drawstate == Board2DState.ctrl_openline_arc_node ||
          drawstate == Board2DState.ctrl_openline_bse_node1 ||
          drawstate == Board2DState.ctrl_openline_bse_node2 ||
          drawstate == Board2DState.ctrl_openline_sin_node ||
          drawstate == Board2DState.ctrl_cham_arc_r ||
          drawstate == Board2DState.ctrl_cham_un_arc_r ||
          drawstate == Board2DState.ctrl_cham_cut_pl ||
          drawstate == Board2DState.ctrl_cham_cut_nl ||
          drawstate == Board2DState.ctrl_cham_orthogonal_pl ||
          drawstate == Board2DState.ctrl_cham_orthogonal_nl ||
          drawstate == Board2DState.move_openline_cut_point ||
          drawstate == Board2DState.move_close_area)
        {
            return true;
        }
        return false;
    }

    private bool CheckIsDrawFree()
    {
        // The free-drawing tools; several toolbar checks disable buttons rather than hide them in
        // these states.
        if (drawstate == Board2DState.drawline_2d ||
          drawstate == Board2DState.drawrect_2d ||
          drawstate == Board2DState.cut_regular_pol ||
          drawstate == Board2DState.cut_offset ||
          drawstate == Board2DState.draw_auto_tex)
        {
            return true;
        }
        return false;
    }

    private bool CheckIsDrawPolygon()
    {
        // The closed whole-shape tools, kept apart from free drawing so the mobile view check can
        // exclude them too.
        if (drawstate == Board2DState.draw_Rect_whole ||
          drawstate == Board2DState.draw_ellipse_whole ||
          drawstate == Board2DState.draw_WJX_whole)
        {
            return true;
        }
        return false;
    }

    public override bool CheckShowUI_Left()
    {
        // The left UI is hidden while two touches are active and shown otherwise.
        if (CheckTwoTouch()) return false;
        return true;
    }

    public override bool CheckShowUI_Left_Down_LightGroup()
    {
        return false;
    }

    /// <summary>
    /// 显示截图简易视图设置按钮
    /// </summary>
    /// <returns></returns>
    public override bool CheckShowUI_Left_Down_TexRotateGroup()
    {
        // The texture rotate group is shown only in free with a single touch.
        if (CheckTwoTouch()) return false;
        if (drawstate != Board2DState.free) return false;
        return true;
    }

    public override bool CheckShowUI_Left_Down_TexZoomGroup()
    {
        return false;
    }

    /// <summary>
    /// 显示选中信息
    /// </summary>
    /// <returns></returns>
    public override bool CheckShowUI_Left_Content_ChooseInfoGroup()
    {
        // Selection info is shown only with a single touch, outside fill-screen and control
        // states, and when the first selected object is an area, line or point wrapper.
        if (CheckShowUI_Left_Content_SunCameraGroup()) return false;
        if (CheckTwoTouch()) return false;

        if (CheckFillScreen()) return false;
        if (CheckCtrling()) return false;
        if (curent_choose == null || curent_choose.Count == 0) return false;
        if (curent_choose[0] is GLDrawObj2DBoardAre)
            return true;
        if (curent_choose[0] is GLDrawObj2DBoardLine)
            return true;
        if (curent_choose[0] is GLDrawObj2DBoardPoint)
            return true;
        return false;
    }

    public override bool CheckShowUI_Left_Content_OtherGroup()
    {
        // The sun-camera check runs but its result is ignored; this group is never shown.
        CheckShowUI_Left_Content_SunCameraGroup();
        return false;
    }

    public override bool CheckShowUI_Left_Content_SunCameraGroup()
    {
        return false;
    }

    public override bool CheckShowUI_Left_CtrlInfo_OffsetGroup()
    {
        if (CheckTwoTouch()) return false;
        // The offset panel appears only in the cut_offset state.
        if (drawstate != Board2DState.cut_offset) return false;
        return true;
    }

    /// <summary>
    /// 正多边形
    /// </summary>
    /// <returns></returns>
    public override bool CheckShowUI_Left_CtrlInfo_ZDBXNumGroup()
    {
        if (CheckTwoTouch()) return false;
        // The side-count panel appears only in the regular polygon state.
        if (drawstate != Board2DState.cut_regular_pol) return false;
        return true;
    }

    /// <summary>
    /// 显示标尺设置
    /// 显示点位设置
    /// </summary>
    /// <returns></returns>
    public override bool CheckShowUI_Left_CtrlInfo_LableSet()
    {
        if (CheckTwoTouch()) return false;
        if (drawstate != Board2DState.free) return false;
        // Label settings show only in free with nothing selected, and then follow b_show_label.
        if (curent_choose != null && curent_choose.Count > 0) return false;
        return this.b_show_label;
    }
    #endregion

    #region check ui right
    public override bool CheckShowUI_Right()
    {
        if (CheckTwoTouch()) return false;
        // The right UI is hidden while filling the screen or panning the camera.
        if (drawstate == Board2DState.fill_screen ||
            drawstate == Board2DState.fill_screen_ui ||
            drawstate == Board2DState.ctrl_camera)
            return false;
        return true;
    }

    /// <summary>
    /// 仅编辑模式可以看到
    /// </summary>
    /// <returns></returns>
    public override bool CheckShowUI_Right_TabGroup()
    {
        if (CheckTwoTouch()) return false;
        // The tab group is limited to free.
        if (drawstate == Board2DState.free)
            return true;
        return false;
    }

    /// <summary>
    /// 是否显示子目录展开列表
    /// </summary>
    /// <returns></returns>
    public override bool CheckShowUI_Right_CatalogueListGroup()
    {
        if (CheckTwoTouch()) return false;
        if (CheckFillScreen()) return false;
        if (CheckCtrling()) return false;

        // The catalogue list is shown only for the board template tab, outside fill-screen and
        // control states.
        if (tab_type == EditorTabType.e_board_template)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 是否显示状态列表
    /// </summary>
    /// <returns></returns>
    public override bool CheckShowUI_Right_StateListGroup()
    {
        if (CheckTwoTouch()) return false;
        if (CheckFillScreen()) return false;
        // The state list is shown in free and in the free-drawing states so the user can switch
        // tools.
        if (drawstate == Board2DState.free || CheckIsDrawFree())
            return true;
        return false;
    }

    public override void CheckShowUI_Right_DrawSubmitGroup(ref List<EditorSibmitType> show_ts)
    {
        if (CheckTwoTouch()) return;
        // During box selection the finish and clear buttons are offered; any other state sets the
        // list to null.
        if (drawstate == Board2DState.kuangxuan)
        {
            show_ts = new List<EditorSibmitType> { EditorSibmitType.e_kuangxuan_finish, EditorSibmitType.e_draw_clear_temp };
        }
        else
        {
            show_ts = null;
        }
    }

    public override bool CheckShowUI_Right_ViewGroup()
    {
        if (CheckTwoTouch()) return false;
        // The view group and the lower right UI are limited to free.
        if (drawstate == Board2DState.free) return true;
        return false;
    }

    public override bool CheckShowUI_Right_Down()
    {
        if (CheckTwoTouch()) return false;
        if (drawstate == Board2DState.free) return true;
        return false;
    }

    /// <summary>
    /// 返回手机端用的
    /// </summary>
    /// <returns></returns>
    public override bool CheckShowUI_ShowView()
    {
        // The mobile view toggle is excluded in all drawing states and allowed only in free and
        // ctrl_camera.
        if (CheckIsDrawFree()) return false;
        if (CheckIsDrawPolygon()) return false;
        if (drawstate == Board2DState.free || drawstate == Board2DState.ctrl_camera) return true;
        return false;
    }
    #endregion

    #region common
    public override bool CheckCanDrawChoose()
    {
        // Selection drawing requires this control to be the manager's current one, the manager to
        // be free, and no fill-screen state.
        if (controlmng == null) return false;
        if (controlmng.curent_control != this) return false;
        if (controlmng.state != EditorState.free) return false;

        if (drawstate == Board2DState.fill_screen_ui || drawstate == Board2DState.fill_screen) return false;
        return true;
    }
    #endregion

    #region Screenshot
    /// <summary>
    /// Camera position and size saved before a screenshot; TakeCameraOnSaveAfter restores them, so
    /// it must follow TakeCameraOnSaveBefore or it restores these initial values.
    /// </summary>
    private Vector3 old_pos = Vector3.zero;
    private float old_orthographicSize = 5f;
    /// <summary>
    /// Before saving, the camera is moved to its default position and size so every saved image
    /// uses the same framing.
    /// </summary>
    public override void TakeCameraOnSaveBefore()
    {
        base.TakeCameraOnSaveBefore();
        //复位相机镜头
        old_pos = camera23D.transform.position;
        old_orthographicSize = camera23D.orthographicSize;
        // The defaults come from default_camera_info; the position is converted with ToVector3
        // before being applied.
        camera23D.transform.position = default_camera_info.camera_pos.ToVector3();
        camera23D.orthographicSize = default_camera_info.orthographicSize;
    }
    /// <summary>
    /// Restores the position and orthographic size saved by the matching Before call.
    /// </summary>
    public override void TakeCameraOnSaveAfter()
    {
        base.TakeCameraOnSaveAfter();
        //复位相机镜头
        camera23D.transform.position = old_pos;
        camera23D.orthographicSize = old_orthographicSize;
    }
    #endregion
}
