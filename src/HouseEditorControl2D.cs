/*
 * Implements the 2D house editor view: it bounds camera zoom, tracks the current drawing state and
 * wall thickness, and turns the house data manager into lists of GL draw objects (wall lines, wall
 * points, door/window and PC icons, rooms, straight prisms with their lines, and scene models).
 * Init must run first because it stores the manager that every refresh and hit test reads.
 * RefreshDrawObjs rebuilds all the lists after the manager's data has changed.
 * CheckRayFirstObjByChoose then tests a point against the list that holds the first selected
 * object, and CheckObserve shows or hides the observe UI depending on drawstate.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class HouseEditorControl2D : EditorControl2D
{
    public override float min_orthographic
    {
        get
        {
            // Fixed lower zoom bound; the orthographic size can never go below 1.
            return 1f;
        }
    }
    public override float max_orthographic
    {
        get
        {
            // Caps the orthographic size at 50, lowered on wide screens so the visible width stays
            // limited too. Example: 1920x1080 gives 50 / (1920 / 1080) = 28.125, so the cap is
            // 28.125; portrait 1080x1920 gives about 88.9, so the cap stays 50.
            float height = 50;
            // Screen.width is read as a float, so width / height1 is a float division and the
            // aspect ratio keeps its fraction.
            float width = Screen.width;
            float height1 = Screen.height;
            float width1 = height / (width / height1);
            return Mathf.Min(height, width1);
        }
    }
    /// <summary>
    /// 获取最后一次的相机位置和朝向（转换到YZJ朝向）
    /// </summary>
    public override void GetCameraLastPosAndLookPointToMY(ref Vector2 player_pos, ref Vector2 lookat_point)
    {
        // Delegates to the manager and passes the current selection typed as plain GLDrawObj2D.
        // controlmng must already be set by Init, or this call dereferences null.
        controlmng.GetCameraLastPosAndLookPointToMY
            <GLDraw.GLDrawObj2D>
            (curent_choose,
            ref player_pos, ref lookat_point);
    }
    /// <summary>
    /// 独一无二的数据管理
    /// </summary>
    HouseEditorControlMng controlmng { get; set; }
    /// <summary>
    /// 2D状态
    /// </summary>
    public Scene2DState drawstate { get; private set; }
    /// <summary>
    /// 线段厚度
    /// </summary>
    public int thickness { get; private set; }
    /// <summary>
    /// Runs the base awake first, then sets the starting values: free drawing state, thickness 200,
    /// and the wall tab of the 2D house editor.
    /// </summary>
    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
        drawstate = Scene2DState.free;
        thickness = 200;

        tab_type = EditorTabType.e_house_2d_wall;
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
    /// <summary>
    /// The manager is stored through an as cast, so a manager of any other type leaves controlmng
    /// null. The Refresh methods then produce empty lists, but the hit test and the camera query
    /// will dereference null.
    /// </summary>
    public override void Init(EditorControlMng p)
    {
        base.Init(p);
        controlmng = p as HouseEditorControlMng;
    }
    /// <summary>
    /// 数据转多步操作记录
    /// </summary>
    public HouseDataHistory ToHistoryData(HouseDataClient data)
    {
        // Pairs the house data with the current camera info, so each history entry also records
        // the camera.
        return HouseDataHistory.ToHistoryData(data, curent_camera_info);
    }
    /// <summary>
    /// 解析多步操作
    /// </summary>
    public void ParsingHistoryData(HouseDataHistory data)
    {

    }
    /// <summary>
    /// 检查/add_dw/pc等多种状态,可以没有触点的状态检查如果屏幕落在模型上的话
    /// </summary>
    private bool CheckObserve_(bool b_can_no_touch = false)
    {
        // Vector3.zero is converted implicitly to a Vector2 start value; it is overwritten on
        // every path that returns true.
        Vector2 tpos = Vector3.zero;
        if (touch_first != null)
        {
            tpos = touch_first.GetTouchPosition();
        }
        else
        {
            // The mouse position is only a fallback when the caller allows it. Without a touch and
            // without that flag, no position exists and the method reports false.
            if (b_can_no_touch)
            {
                tpos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            }
            else
            {
                return false;
            }
        }
        // Screen pixels are mapped to millimetre plane coordinates and then lifted to 3D, because
        // the observe UI is notified with a world position.
        Vector2 lpos = ScreenPoint2ToPlanePoint2MM(tpos);
        Vector3 wpos = Vector2ToVector3(lpos);
        // Reports the UI as visible with the value 2 at that point; a true return means the UI was
        // shown.
        CallActionNotifyUpdateObserveUI(true, 2f, wpos);
        return true;
    }
    protected override void CheckObserve()
    {
        // Every listed state tries to show the observe UI at the touch point; on failure it jumps
        // to default, which hides the UI. Only add_dw, add_pc and the add_* prism states pass true
        // and fall back to the mouse when there is no touch. The other states need an active
        // touch.
        switch (drawstate)
        {
            case Scene2DState.drawline_2d:
            case Scene2DState.drawrect_2d:
            case Scene2DState.draw_L_wall:
            case Scene2DState.draw_tu_wall:
            case Scene2DState.draw_ao_wall:
            case Scene2DState.draw_sjx_wall:
                if (!CheckObserve_()) goto default;
                break;
            case Scene2DState.on_drag_dw_start:
            case Scene2DState.on_drag_dw_end:
            case Scene2DState.on_drag_pc_start:
            case Scene2DState.on_drag_pc_end:
            case Scene2DState.on_drag_pc_change_width1:
            case Scene2DState.on_drag_pc_change_width2:
            case Scene2DState.on_drag_pc_change_width3:
            case Scene2DState.movewall_point:
            case Scene2DState.movewall_line:
                if (!CheckObserve_()) goto default;
                break;
            case Scene2DState.move_dw:
            case Scene2DState.move_pc:
                if (!CheckObserve_()) goto default;
                break;
            case Scene2DState.add_dw:
            case Scene2DState.add_pc:
                // These add states allow the mouse fallback, so the UI can follow the pointer
                // without a touch.
                if (!CheckObserve_(true)) goto default;
                break;
            case Scene2DState.move_model:
                if (!CheckObserve_()) goto default;
                break;
            case Scene2DState.add_straight_prisms:
            case Scene2DState.add_move_zhuzi:
            case Scene2DState.add_move_yandao:
            case Scene2DState.add_move_baoguan:
            case Scene2DState.add_move_ditai:
            case Scene2DState.add_move_hengliang:
            case Scene2DState.add_move_halfwall:
                // The add/move states for the straight-prism kinds use the same mouse fallback as
                // add_dw and add_pc.
                if (!CheckObserve_(true)) goto default;
                break;
            case Scene2DState.on_ctrl_straight_prism_bound_left_down:
            case Scene2DState.on_ctrl_straight_prism_bound_left_center:
            case Scene2DState.on_ctrl_straight_prism_bound_left_up:
            case Scene2DState.on_ctrl_straight_prism_bound_up_center:
            case Scene2DState.on_ctrl_straight_prism_bound_right_up:
            case Scene2DState.on_ctrl_straight_prism_bound_right_center:
            case Scene2DState.on_ctrl_straight_prism_bound_right_down:
            case Scene2DState.on_ctrl_straight_prism_bound_down_center:
                if (!CheckObserve_()) goto default;
                break;
            case Scene2DState.on_ctrl_straight_prism_line_start:
            case Scene2DState.on_ctrl_straight_prism_line_end:
            case Scene2DState.ctrl_openline_arc_node:
            case Scene2DState.ctrl_openline_bse_node1:
            case Scene2DState.ctrl_openline_bse_node2:
            case Scene2DState.ctrl_openline_sin_node:
                if (!CheckObserve_()) goto default;
                break;
            case Scene2DState.on_ctrl_model_bound_left_down:
            case Scene2DState.on_ctrl_model_bound_left_center:
            case Scene2DState.on_ctrl_model_bound_left_up:
            case Scene2DState.on_ctrl_model_bound_up_center:
            case Scene2DState.on_ctrl_model_bound_right_up:
            case Scene2DState.on_ctrl_model_bound_right_center:
            case Scene2DState.on_ctrl_model_bound_right_down:
            case Scene2DState.on_ctrl_model_bound_down_center:
                if (!CheckObserve_()) goto default;
                break;

            case Scene2DState.on_dragchange_wall_width_down:
            case Scene2DState.on_dragchange_wall_width_up:
                if (!CheckObserve_()) goto default;
                break;
            // free, and any state not listed above, hides the observe UI with zero values.
            case Scene2DState.free:
            default:
                CallActionNotifyUpdateObserveUI(false, 0, Vector3.zero);
                break;
        }
    }
    #region 获取图元绘制列表
    /// <summary>
    /// 墙端点
    /// </summary>
    public List<GLDraw.GLDrawObj2DHouseWallPoint> wallpoints2D { get; private set; }
    /// <summary>
    /// 墙线
    /// </summary>
    public List<GLDraw.GLDrawObj2DHouseWallLine> walllines2D { get; private set; }
    /// <summary>
    /// 门窗
    /// </summary>
    public List<GLDraw.GLDrawObj2DHouseDW> dws2D { get; private set; }
    /// <summary>
    /// 窗户飘窗
    /// </summary>
    public List<GLDraw.GLDrawObj2DHousePC> pcs2D { get; private set; }
    /// <summary>
    /// 房间
    /// </summary>
    public List<GLDraw.GLDrawObj2DHouseRoom> rooms2D { get; private set; }
    /// <summary>
    /// 包管、延道、柱子
    /// </summary>
    public List<GLDraw.GLDrawObj2DHouseStraightPrism> straight_prisms { get; private set; }
    /// <summary>
    /// 包管、延道、柱子点
    /// </summary>
    public List<GLDraw.GLDrawObj2DHouseStraightPrismLine> straight_prisms_line { get; private set; }
    /// <summary>
    /// 模型
    /// </summary>
    public List<GLDraw.GLDrawObj2DHouseModel> modelobjs2d { get; private set; }
    /// <summary>
    /// 刷新所有绘制管理对象
    /// 需要先更新数据mng
    /// </summary>
    public override void RefreshDrawObjs()
    {
        // Each step clears or creates its own list and then fills it from controlmng.mng, so this
        // must run after the data manager is updated. None of these steps reads a list built by
        // another step.
        RefreshDoorWindowDrawIcon();
        RefreshWindowPCDrawIcon();
        RefreshWallLinesDrawObjs();
        RefreshWallSegmentDrawPoints();
        RefreshRoomsDrawObjs();
        RefreshStraightPrismDrawObjs();
        RefreshStraightPrismLineDrawObjs();
        RefreshModelDrawObjs2D();
    }
    /// <summary>
    /// 刷新门窗绘制对象，需要先更新数据mng
    /// </summary>
    private void RefreshDoorWindowDrawIcon()
    {
        // The list is emptied before the null guard, so a missing manager leaves an empty list and
        // never stale icons from the previous refresh.
        if (dws2D == null)
        {
            dws2D = new List<GLDraw.GLDrawObj2DHouseDW>();
        }
        else
        {
            dws2D.Clear();
        }
        if (controlmng == null || controlmng.mng == null)
        {
            return;
        }

        // Only the walls returned by FindAloneWalls are scanned, so openings on other walls get no
        // icon. Entries that are not NewWallMng are skipped.
        List<NewDataMng> wall_alones = controlmng.FindAloneWalls();
        for (int i = 0; i < wall_alones.Count; i++)
        {
            NewWallMng wall = wall_alones[i] as NewWallMng;
            if (wall == null)
            {
                continue;
            }
            List<NewDoorWindowMng> ndws = wall.GetDWMngs();
            for (int j = 0; j < ndws.Count; j++)
            {
                if (ndws[j] == null)
                {
                    continue;
                }
                // Each icon receives its manager, that manager's CDoorWindow data and the owning
                // wall, so the draw object can place itself along that wall.
                GLDraw.GLDrawObj2DHouseDW gldw = GLDraw.GLDrawObj2DHouseDW.Create(this, ndws[j], ndws[j].GetDataRef<Data.House.Client.CDoorWindow>(), wall);
                dws2D.Add(gldw);
            }
        }
    }
    /// <summary>
    /// 刷新窗户飘窗，需要先更新数据
    /// </summary>
    private void RefreshWindowPCDrawIcon()
    {
        // Same clear-then-guard pattern as the door/window refresh, so a missing manager leaves an
        // empty list.
        if (pcs2D == null)
        {
            pcs2D = new List<GLDraw.GLDrawObj2DHousePC>();
        }
        else
        {
            pcs2D.Clear();
        }
        if (controlmng == null || controlmng.mng == null)
        {
            return;
        }

        List<NewDataMng> wall_alones = controlmng.FindAloneWalls();
        for (int i = 0; i < wall_alones.Count; i++)
        {
            NewWallMng wall = wall_alones[i] as NewWallMng;
            if (wall == null)
            {
                continue;
            }
            // Uses the same alone-wall scan as the door/window icons, but reads the wall's PC
            // managers and their CWindowPC data.
            List<NewWindowPCMng> ndws = wall.GetPCMngs();
            for (int j = 0; j < ndws.Count; j++)
            {
                if (ndws[j] == null)
                {
                    continue;
                }
                GLDraw.GLDrawObj2DHousePC gldw = GLDraw.GLDrawObj2DHousePC.Create(this, ndws[j], ndws[j].GetDataRef<Data.House.Client.CWindowPC>(), wall);
                pcs2D.Add(gldw);
            }
        }
    }
    /// <summary>
    /// 刷新墙端点，需要先更新数据mng
    /// </summary>
    private void RefreshWallSegmentDrawPoints()
    {
        // Same clear-then-guard pattern as the other refresh methods; it also returns with an
        // empty list when either point dictionary is missing.
        if (wallpoints2D == null)
        {
            wallpoints2D = new List<GLDraw.GLDrawObj2DHouseWallPoint>();
        }
        else
        {
            wallpoints2D.Clear();
        }
        if (controlmng == null || controlmng.mng == null)
        {
            return;
        }

        // Maps a point key to its [x, y] coordinates as integers. The second dictionary maps the
        // same key to the walls that meet at that point.
        Dictionary<string, List<int>> allpoints_mm = controlmng.mng.GetPointsDic();
        Dictionary<string, Dictionary<NewWallMng, bool>> pointwallstartdic = controlmng.mng.GetPointWallStartDic();
        if (allpoints_mm == null || pointwallstartdic == null)
        {
            return;
        }
        List<NewDataMng> aloneWalls = controlmng.FindAloneWalls();
        foreach (KeyValuePair<string, List<int>> item in allpoints_mm)
        {
            string key = item.Key;
            List<int> pt = item.Value;
            // Entries that do not hold exactly two coordinates are skipped, so a point is never
            // built from partial data.
            if (pt != null && pt.Count == 2)
            {
                Vector2 vec = new Vector2(pt[0], pt[1]);

                // A point with wall entries is drawn only if at least one of those walls is among
                // the alone walls. checkok stays true only when none is found, and then the point
                // is dropped. Example: point k joins W1 and W2; if only W2 is alone, the point is
                // drawn and gets both walls.
                if (pointwallstartdic.ContainsKey(key))
                {
                    Dictionary<NewWallMng, bool> wallstars = pointwallstartdic[key];
                    bool checkok = true;
                    foreach (var item2 in wallstars)
                    {
                        NewWallMng aloneWall = item2.Key;
                        if (aloneWalls.Contains(aloneWall))
                        {
                            checkok = false;
                            break;
                        }
                    }
                    GLDraw.GLDrawObj2DHouseWallPoint gldw;
                    if (!checkok)
                    {
                        gldw = new GLDraw.GLDrawObj2DHouseWallPoint(this, vec, wallstars);
                        wallpoints2D.Add(gldw);
                    }
                }
                else
                {
                    // A point with no wall entry at all is still drawn, with an empty wall
                    // dictionary.
                    GLDraw.GLDrawObj2DHouseWallPoint gldw = new GLDraw.GLDrawObj2DHouseWallPoint(this, vec, new Dictionary<NewWallMng, bool>());
                    wallpoints2D.Add(gldw);
                }
            }
        }
    }
    /// <summary>
    /// 刷新墙线,需要先更新数据mng
    /// </summary>
    private void RefreshWallLinesDrawObjs()
    {
        if (walllines2D == null)
        {
            walllines2D = new List<GLDraw.GLDrawObj2DHouseWallLine>();
        }
        else
        {
            walllines2D.Clear();
        }
        if (controlmng == null || controlmng.mng == null)
        {
            return;
        }

        // The first pass builds one line per alone wall with empty start and end lists. The second
        // pass fills the neighbour lists, because every line must exist before it can be linked.
        List<NewDataMng> aloneWalls = controlmng.FindAloneWalls();
        if (aloneWalls == null) { return; }
        for (int i = 0; i < aloneWalls.Count; i++)
        {
            NewWallMng aloneWall = aloneWalls[i] as NewWallMng;
            if (aloneWall == null)
            {
                continue;
            }
            List<GLDraw.GLDrawObj2DHouseWallLine> starts = new List<GLDraw.GLDrawObj2DHouseWallLine>();
            List<GLDraw.GLDrawObj2DHouseWallLine> ends = new List<GLDraw.GLDrawObj2DHouseWallLine>();

            GLDraw.GLDrawObj2DHouseWallLine gldata = new GLDraw.GLDrawObj2DHouseWallLine(this, aloneWall, starts, ends);
            walllines2D.Add(gldata);
        }

        // Compares every pair in both orders, O(n²), and each pass fills only a's lists. Example:
        // A runs (0,0)→(1000,0) and B runs (1000,0)→(1000,800), so A.end_walls gets B and
        // B.start_walls gets A.
        for (int i = 0; i < walllines2D.Count; i++)
        {
            GLDraw.GLDrawObj2DHouseWallLine a = walllines2D[i];
            if (a == null) { continue; }
            NewWallMng awall = a.wall;
            if (awall == null) { continue; }

            for (int j = 0; j < walllines2D.Count; j++)
            {
                if (i != j)
                {
                    GLDraw.GLDrawObj2DHouseWallLine b = walllines2D[j];
                    if (b == null) { continue; }
                    //如果相同直接不用考虑了
                    if (b == a) { continue; }
                    NewWallMng bwall = b.wall;
                    if (bwall == null) { continue; }

                    // Equality goes through GeometryHelper.CheckEqual, not exact ==. A wall that
                    // shares both endpoints with b gets b in both its start and end lists.
                    if (GeometryHelper.CheckEqual(awall.GetWallLineStart(), bwall.GetWallLineStart()) ||
                        GeometryHelper.CheckEqual(awall.GetWallLineStart(), bwall.GetWallLineEnd()))
                    {
                        a.start_walls.Add(b);
                    }
                    if (GeometryHelper.CheckEqual(awall.GetWallLineEnd(), bwall.GetWallLineStart()) ||
                        GeometryHelper.CheckEqual(awall.GetWallLineEnd(), bwall.GetWallLineEnd()))
                    {
                        a.end_walls.Add(b);
                    }

                }
            }
        }
    }
    /// <summary>
    /// 刷新房间
    /// </summary>
    private void RefreshRoomsDrawObjs()
    {
        // Same clear-then-guard pattern; it fills the list from FindAloneRooms and skips entries
        // that are not NewRoomMng.
        if (rooms2D == null)
        {
            rooms2D = new List<GLDraw.GLDrawObj2DHouseRoom>();
        }
        else
        {
            rooms2D.Clear();
        }
        if (controlmng == null || controlmng.mng == null)
        {
            return;
        }

        List<NewDataMng> aloneRooms = controlmng.FindAloneRooms();
        if (aloneRooms == null) { return; }

        for (int i = 0; i < aloneRooms.Count; i++)
        {
            NewRoomMng aloneRoom = aloneRooms[i] as NewRoomMng;
            if (aloneRoom == null)
            {
                continue;
            }
            GLDraw.GLDrawObj2DHouseRoom gldata = new GLDraw.GLDrawObj2DHouseRoom(this, aloneRoom);
            rooms2D.Add(gldata);
        }
    }
    /// <summary>
    /// 刷新柱子包管延道
    /// </summary>
    private void RefreshStraightPrismDrawObjs()
    {
        // Collects the six kinds in a fixed order (zhuzi, baoguan, yandao, ditai, hengliang,
        // halfwall). Each comes from its alone list and is wrapped in its own
        // GLDrawObj2DHouseStraightPrism subclass, which lets them share one list.
        if (straight_prisms == null)
        {
            straight_prisms = new List<GLDraw.GLDrawObj2DHouseStraightPrism>();
        }
        else
        {
            straight_prisms.Clear();
        }
        if (controlmng == null || controlmng.mng == null)
        {
            return;
        }
        //柱子
        List<NewDataMng> zhuzi_alones = controlmng.FindAloneZhuzis();
        for (int i = 0; i < zhuzi_alones.Count; i++)
        {
            NewZhuziMng zz = zhuzi_alones[i] as NewZhuziMng;
            if (zz == null)
            {
                continue;
            }
            GLDraw.GLDrawObj2DHouseZhuZi gldata = new GLDraw.GLDrawObj2DHouseZhuZi(this, zz);
            straight_prisms.Add(gldata);
        }
        //包管
        List<NewDataMng> baoguan_alones = controlmng.FindAloneBaoGuans();
        for (int i = 0; i < baoguan_alones.Count; i++)
        {
            NewBaoGuanMng bg = baoguan_alones[i] as NewBaoGuanMng;
            if (bg == null)
            {
                continue;
            }
            GLDraw.GLDrawObj2DHouseBaoGuan gldata = new GLDraw.GLDrawObj2DHouseBaoGuan(this, bg);
            straight_prisms.Add(gldata);
        }
        //延道
        List<NewDataMng> yandao_alones = controlmng.FindAloneYanDaos();
        for (int i = 0; i < yandao_alones.Count; i++)
        {
            NewYanDaoMng yd = yandao_alones[i] as NewYanDaoMng;
            if (yd == null)
            {
                continue;
            }
            GLDraw.GLDrawObj2DHouseYanDao gldata = new GLDraw.GLDrawObj2DHouseYanDao(this, yd);
            straight_prisms.Add(gldata);
        }
        //低台
        List<NewDataMng> ditai_alones = controlmng.FindAloneDiTais();
        for (int i = 0; i < ditai_alones.Count; i++)
        {
            NewDiTaiMng nditai = ditai_alones[i] as NewDiTaiMng;
            if (nditai == null)
            {
                continue;
            }
            GLDraw.GLDrawObj2DHouseDiTai gldata = new GLDraw.GLDrawObj2DHouseDiTai(this, nditai);
            straight_prisms.Add(gldata);
        }
        //横梁
        List<NewDataMng> hengliang_alones = controlmng.FindAloneHengLiangs();
        for (int i = 0; i < hengliang_alones.Count; i++)
        {
            NewHengLiangMng nhengliang = hengliang_alones[i] as NewHengLiangMng;
            if (nhengliang == null)
            {
                continue;
            }
            GLDraw.GLDrawObj2DHouseHengLiang gldata = new GLDraw.GLDrawObj2DHouseHengLiang(this, nhengliang);
            straight_prisms.Add(gldata);
        }
        //半墙
        List<NewDataMng> halfwall_alones = controlmng.FindAloneHalfWalls();
        for (int i = 0; i < halfwall_alones.Count; i++)
        {
            NewHalfWallMng hw = halfwall_alones[i] as NewHalfWallMng;
            if (hw == null)
            {
                continue;
            }
            GLDraw.GLDrawObj2DHouseHalfWall gldata = new GLDraw.GLDrawObj2DHouseHalfWall(this, hw);
            straight_prisms.Add(gldata);
        }

        // Sorts by area_mm, ascending. OrderBy is stable, so equal areas keep the kind order
        // above. This assigns a new list, so any reference held to the old straight_prisms list
        // goes stale after a refresh.
        straight_prisms = straight_prisms.OrderBy(x => x.area_mm).ToList();
    }
    /// <summary>
    /// 刷新柱子包管延道物品
    /// </summary>
    private void RefreshStraightPrismLineDrawObjs()
    {
        // Lines are built from the manager's full Get* lists, not from the alone lists that
        // straight_prisms uses, so lines may exist for prisms that have no body draw object.
        if (straight_prisms_line == null)
        {
            straight_prisms_line = new List<GLDraw.GLDrawObj2DHouseStraightPrismLine>();
        }
        else
        {
            straight_prisms_line.Clear();
        }
        if (controlmng == null || controlmng.mng == null)
        {
            return;
        }

        //柱子
        RefreshStraightPrismLineDrawObjs(controlmng.mng.GetZhuzis(), straight_prisms_line);
        //包管
        RefreshStraightPrismLineDrawObjs(controlmng.mng.GetBaoGuans(), straight_prisms_line);
        //延道
        RefreshStraightPrismLineDrawObjs(controlmng.mng.GetYanDaos(), straight_prisms_line);
        //低台
        RefreshStraightPrismLineDrawObjs(controlmng.mng.GetDiTais(), straight_prisms_line);
        //横梁
        RefreshStraightPrismLineDrawObjs(controlmng.mng.GetHengLiangs(), straight_prisms_line);
        //半墙
        RefreshStraightPrismLineDrawObjs(controlmng.mng.GetHalfWalls(), straight_prisms_line);
    }
    /// <summary>
    /// 刷新柱子包管延道物品
    /// </summary>
    private void RefreshStraightPrismLineDrawObjs<T>(List<T> list, List<GLDraw.GLDrawObj2DHouseStraightPrismLine> lines)
        where T : NewStraightPrismMng
    {
        // Both a null input list and a null output list make this a no-op. Null entries are
        // skipped, and each non-null prism is passed to the single-target overload.
        if (list == null)
        {
            return;
        }

        if (lines == null)
        {
            return;
        }

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null)
            {
                continue;
            }
            RefreshStraightPrismLineDrawObjs(list[i], lines);
        }
    }
    /// <summary>
    /// 刷新柱子包管延道物品
    /// </summary>
    private void RefreshStraightPrismLineDrawObjs<T>(T target, List<GLDraw.GLDrawObj2DHouseStraightPrismLine> lines)
        where T : NewStraightPrismMng
    {
        // Produces one line draw object per line manager of the prism, in the order GetLinesMng
        // returns them. Entries here are not null-checked.
        if (target == null)
        {
            return;
        }
        if (lines == null)
        {
            return;
        }

        List<NewStraightPrismLineMng> list = target.GetLinesMng();
        if (list == null)
        {
            return;
        }
        // One starts list is shared by all lines of this prism. At each construction it holds the
        // earlier lines of the prism, and after the loop it holds all of them.
        List<GLDraw.GLDrawObj2DHouseStraightPrismLine> starts = new List<GLDraw.GLDrawObj2DHouseStraightPrismLine>();
        for (int i = 0; i < list.Count; i++)
        {
            GLDraw.GLDrawObj2DHouseStraightPrismLine gldata = new GLDraw.GLDrawObj2DHouseStraightPrismLine(this, list[i], starts);
            lines.Add(gldata);
            starts.Add(gldata);
        }
    }
    /// <summary>
    /// 刷新模型
    /// </summary>
    private void RefreshModelDrawObjs2D()
    {
        // Unlike the other refreshes, this one does not use controlmng. It reads models from the
        // scene's model root, and when no root exists it leaves the list empty.
        if (modelobjs2d == null)
        {
            modelobjs2d = new List<GLDraw.GLDrawObj2DHouseModel>();
        }
        modelobjs2d.Clear();

        ModelGroupCtl model_root = SceneInterfaceFunHelper.Model.GetModelRoot();
        if (model_root == null)
        {
            return;
        }
        List<ModelGroupCtl> list = model_root.GetChildsComponent<ModelGroupCtl>(false, true);
        // Groups the models by groupID. Nulls and entries whose transform is null are skipped.
        Dictionary<long, List<ModelGroupCtl>> group = new Dictionary<long, List<ModelGroupCtl>>();
        for (int i = 0; i < list.Count; i++)
        {
            ModelGroupCtl m = list[i];
            if (m == null || m.transform == null)
            {
                continue;
            }
            long id = m.groupID;
            if (group.ContainsKey(id))
            {
                group[id].Add(m);
            }
            else
            {
                group.Add(id, new List<ModelGroupCtl>() { m });
            }
        }
        foreach (var item in group)
        {
            long key = item.Key;
            List<ModelGroupCtl> value = item.Value;
            // A groupID of 0 or less gives one draw object per model, with the flag set to
            // !IsDeformed(). A positive id gives one object for the whole group with the flag
            // true. Example: ids 0, 0, 7, 7, 7 yield two single objects and one object of three.
            if (key <= 0)
            {
                for (int i = 0; i < value.Count; i++)
                {
                    if (value[i] == null)
                        continue;
                    List<ModelGroupCtl> ms = new List<ModelGroupCtl>() { value[i] };
                    GLDraw.GLDrawObj2DHouseModel cm = new GLDraw.GLDrawObj2DHouseModel(this, ms, !value[i].IsDeformed());//变形构件只能拉伸变形方向
                    modelobjs2d.Add(cm);
                }
            }
            else
            {
                GLDraw.GLDrawObj2DHouseModel cm = new GLDraw.GLDrawObj2DHouseModel(this, value, true);
                modelobjs2d.Add(cm);
            }
        }
        // Sorts by area_mm, ascending, and replaces the list reference, as straight_prisms does.
        modelobjs2d = modelobjs2d.OrderBy(x => x.area_mm).ToList();
    }
    #endregion
    /// <summary>
    /// 获取包管延道柱子的所有线条
    /// </summary>
    private List<GLDraw.GLDrawObj2DHouseStraightPrismLine> GetGLDrawObj2DHouseStraightPrismLineByChoose(List<GLDraw.GLDrawObj2D> curent_choose)
    {
        // Returns an empty list when nothing is selected or the first selected item is not a
        // straight prism. Otherwise it keeps every line whose owning prism, found through
        // GetBelong, is the mngbase of any selected prism. Example: with P1 and P2 selected, the
        // lines of both are returned. Non-prism entries after the first are skipped, and
        // straight_prisms_line must already be built by a refresh.
        List<GLDraw.GLDrawObj2DHouseStraightPrismLine> allline_g = new List<GLDraw.GLDrawObj2DHouseStraightPrismLine>();
        if (curent_choose == null || curent_choose.Count == 0)
        {
            return allline_g;
        }
        if (!(curent_choose[0] is GLDraw.GLDrawObj2DHouseStraightPrism))
        {
            return allline_g;
        }
        for (int i = 0; i < straight_prisms_line.Count; i++)
        {
            GLDraw.GLDrawObj2DHouseStraightPrismLine item = straight_prisms_line[i];
            if (item == null)
            {
                continue;
            }
            if (item.mng == null)
            {
                continue;
            }
            NewStraightPrismMng bl = item.mng.GetBelong<NewStraightPrismMng>();
            bool b = false;
            for (int j = 0; j < curent_choose.Count; j++)
            {
                GLDraw.GLDrawObj2DHouseStraightPrism prism = curent_choose[j] as GLDraw.GLDrawObj2DHouseStraightPrism;
                if (prism == null)
                {
                    continue;
                }
                if (prism.mngbase == null)
                {
                    continue;
                }
                if (prism.mngbase == bl)
                {
                    b = true;
                    break;
                }
            }
            if (b)
            {
                allline_g.Add(item);
            }
        }
        return allline_g;
    }
    /// <summary>
    /// 检查射线已经是第一个对象
    /// </summary>
    protected override GLDraw.GLDrawObj2D CheckRayFirstObjByChoose(List<GLDraw.GLDrawObj2D> curent_choose, Vector2 w_point_mm)
    {
        // The kind of the first selected object decides which list is tested, checked in this
        // order: wall points, doors/windows, wall lines, PCs, prisms, models, rooms. If no list
        // matches, the result is null.
        if (curent_choose == null || curent_choose.Count == 0)
        {
            return null;
        }
        // Wall points and wall lines are testable only when the manager is not in alone-room mode.
        // For any other kind, the as cast yields null, so the Contains test fails unless the list
        // holds a null entry.
        if (!controlmng.CheckIsAloneRoom() &&
            wallpoints2D != null && wallpoints2D.Contains(curent_choose[0] as GLDraw.GLDrawObj2DHouseWallPoint))
        {
            return CheckRayObj(wallpoints2D, curent_choose, w_point_mm);
        }
        if (dws2D != null && dws2D.Contains(curent_choose[0] as GLDraw.GLDrawObj2DHouseDW))
        {
            return CheckRayObj(dws2D, curent_choose, w_point_mm);
        }
        if (!controlmng.CheckIsAloneRoom() &&
            walllines2D != null && walllines2D.Contains(curent_choose[0] as GLDraw.GLDrawObj2DHouseWallLine))
        {
            return CheckRayObj(walllines2D, curent_choose, w_point_mm);
        }
        if (pcs2D != null && pcs2D.Contains(curent_choose[0] as GLDraw.GLDrawObj2DHousePC))
        {
            return CheckRayObj(pcs2D, curent_choose, w_point_mm);
        }
        if (straight_prisms != null && straight_prisms.Contains(curent_choose[0] as GLDraw.GLDrawObj2DHouseStraightPrism))
        {
            // The lines of the selected prisms are tested first, with no selection passed. A hit
            // on a line is returned before the prism bodies are tested.
            List<GLDraw.GLDrawObj2DHouseStraightPrismLine> allline_g = GetGLDrawObj2DHouseStraightPrismLineByChoose(curent_choose);
            GLDraw.GLDrawObj2D tmp1 = CheckRayObj(allline_g, null, w_point_mm);
            allline_g.Clear();
            allline_g = null;
            if (tmp1 != null)
            {
                return tmp1;
            }
            GLDraw.GLDrawObj2D tmp = CheckRayObj(straight_prisms, curent_choose, w_point_mm);
            return tmp;
        }
        if (modelobjs2d != null && modelobjs2d.Contains(curent_choose[0] as GLDraw.GLDrawObj2DHouseModel))
        {
            // A model hit is then filtered. It becomes null if its kind is hidden by
            // b_show_dzg_models or b_show_other_models, or if any model in the hit is missing from
            // FindCurentModels. With both flags false, every model hit becomes null.
            GLDraw.GLDrawObj2D tmp = CheckRayObj(modelobjs2d, curent_choose, w_point_mm);
            GLDraw.GLDrawObj2DHouseModel ggg = tmp as GLDraw.GLDrawObj2DHouseModel;
            if (ggg != null)
            {
                if (!controlmng.b_show_dzg_models)
                {
                    if (ggg.CheckIsDZG())
                    {//不能选择打钻柜
                        tmp = null;
                    }
                }
                if (!controlmng.b_show_other_models)
                {
                    if (!ggg.CheckIsDZG())
                    {//不能选择除了打钻柜 的模型
                        tmp = null;
                    }
                }

                List<ModelGroupCtl> cur_models = controlmng.FindCurentModels();
                for (int i = 0; i < ggg.list.Count; i++)
                {
                    ModelGroupCtl mmm = ggg.list[i];
                    if (mmm == null)
                    {
                        continue;
                    }
                    if (!cur_models.Contains(mmm))
                    {
                        tmp = null;
                        break;
                    }
                }
            }
            return tmp;
        }
        if (rooms2D != null && rooms2D.Contains(curent_choose[0] as GLDraw.GLDrawObj2DHouseRoom))
        {
            // Rooms are the last kind tested; they get the plain hit result with no extra
            // filtering.
            GLDraw.GLDrawObj2D tmp = CheckRayObj(rooms2D, curent_choose, w_point_mm);
            return tmp;
        }

        return null;
    }
}
