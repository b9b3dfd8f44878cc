/*
 * Handles the editable 2D floor-plan view: it takes pointer, touch and scroll input, runs it
 * through the drawstate state machine, and uses it to pan and zoom an orthographic camera or
 * record snapped pick points. CheckRayPos snaps the cursor, in screen space, to cached wall-line
 * endpoints, to guide-line crossings, to the nearest point on a wall, or to matching axis values,
 * and leaves the results in the adsorption_* properties. Command methods (delete, break, center,
 * turn) change the inherited house data in info and then call OnChangeHouseData; OnChangeDataInit
 * rebuilds the snap cache, and CheckChooseState finds the selection again among doctrl's objects.
 * SetComponents must run before Init and before any input, because the camera, label manager and
 * doctrl it stores are used everywhere else.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using UnityEngine.EventSystems;
using System;
using ModelClass;
using Data.Common;
using Data.House.Client;
using DrawObjs;

/// <summary>
/// Works on the inherited info (house data), doctrl (the 2D draw objects and their saved data) and
/// camera23D, which this class never creates itself.
/// </summary>
public class SceneController2D_ : SceneControllerBase_
{
    #region 操作

    /// <summary>
    /// Only used by InitEvent, which makes the label manager's house-data change callback run
    /// OnChangeHouseData.
    /// </summary>
    [Header("标注")]
    SceneLabelsMng2D_ label_mng;

    [Header("操作响应")]
    public System.Action<Scene2DState> OnActionChangeState;         // 状态改变
    /// <summary>
    /// Raised by SetCurentChoose on every call, including when the selection becomes null or stays
    /// the same.
    /// </summary>
    public System.Action<DrawObj2D> OnActionChooseObj;              // 选中物体

    // 吸附最大距离
    private const int max_adsorption_dis = 30;

    // 设置组件
    public void SetComponents(Camera cam, SceneLabelsMng2D_ label2, DrawObjCtrl_ doctrl, SceneGL2D_ gl2)
    {
        // These references must be set before input arrives: the pan and zoom code reads and moves
        // camera23D directly, and CheckChooseState walks doctrl's object lists without a null
        // check.
        camera23D = cam;
        label_mng = label2;
        this.doctrl = doctrl;
    }

    #endregion

    #region 基本
    // 绘图状态
    public Scene2DState drawstate { get; private set; }

    // 墙列表信息
    public int thickness { get; private set; }

    // 吸附状态
    public bool b_adsorption_x { get; private set; }
    /// <summary>
    /// Both flags are cleared at the start of each CheckRayPos and by ClearCurDrawTemp. The point,
    /// guide and line stages set both together; only the axis stage can set just one.
    /// </summary>
    public bool b_adsorption_y { get; private set; }

    // 吸附位置
    public Vector2 adsorption_sp { get; private set; }
    /// <summary>
    /// adsorption_sp is the snapped position in screen coordinates and adsorption_mm is the same
    /// point converted to plan coordinates; the two always come from the same CheckRayPos call.
    /// </summary>
    public Vector2 adsorption_mm { get; private set; }

    // 射线位置
    public Vector2 raypos_mm { get; private set; }

    // 当前拖动下击点
    public Vector2 dragdown_sp { get; private set; }

    // 临时绘制点
    public List<Vector2> temp_draw_points_mm { get; private set; }

    // 临时添加物体
    public IconDW2D add_temp_dw { get; private set; }
    /// <summary>
    /// Reset to null by ClearAddTempObj on most state changes and by OnHistory.
    /// </summary>
    public IconPC2D add_temp_pc { get; private set; }

    // 当前选中物体
    public DrawObj2D curent_choose { get; private set; }

    #endregion

    #region 生命周期

    /// <summary>
    /// Base start-up runs first, then InitVariable creates temp_draw_points_mm; the input handlers
    /// read that list, so it must exist before any pointer event.
    /// </summary>
    protected override void OnStartDo()
    {
        base.OnStartDo();
        InitVariable();
    }

    protected override void OnTickDo()
    {
        base.OnTickDo();
    }

    protected override void OnDestroyDo()
    {
        base.OnDestroyDo();
        // Drops both outgoing delegates as well as the base class's own registrations, so no
        // subscriber keeps getting called after the object is destroyed.
        UnRegisteredEvent();
    }

    // 注销事件
    protected override void UnRegisteredEvent()
    {
        base.UnRegisteredEvent();
        OnActionChooseObj = null;
        OnActionChangeState = null;
    }

    #endregion

    #region 初始化

    // 初始化自变量
    void InitVariable()
    {
        // ClearCurDrawTemp tolerates this list still being null, but CheckRayPos and
        // GetHVInterLine read it without a check, so InitVariable must have run before them.
        temp_draw_points_mm = new List<Vector2>();
        drawstate = Scene2DState.free;
        b_adsorption_x = false;
        b_adsorption_y = false;
        // Default wall thickness passed to AddCenterLinesData for newly drawn center lines until
        // SetThickness changes it.
        thickness = 200;
    }

    // 初始化吸附点捕获的数据
    List<Vector2> adsorption_w_points_mm = new List<Vector2>();
    /// <summary>
    /// Rebuilds the snap-point cache in plan coordinates by adding both endpoints of every center
    /// line in info.data.lines. Shared corners are added once per line, so three walls meeting in a
    /// chain give six entries; duplicates only repeat candidates in the nearest-point search.
    /// </summary>
    void InitAdsorption()
    {
        // 清空
        adsorption_w_points_mm.Clear();

        // With no house data the cache stays empty, so point snapping can only find the temporary
        // draw points.
        if (info == null)
            return;

        if (info.data == null)
            return;

        // info.data.lines itself is not null-checked; only its entries and their line objects are
        // skipped when null.
        for (int i = 0; i < info.data.lines.Count; i++)
        {
            CCenterLine line = info.data.lines[i];
            if (line == null)
                continue;

            if (line.line == null)
                continue;

            // 加入中心线
            adsorption_w_points_mm.Add(line.line.start.ToVector2());
            adsorption_w_points_mm.Add(line.line.end.ToVector2());
        }            
    }

    // 初始化事件
    private void InitEvent()
    {
        if(label_mng != null)
        {
            // Plain assignment, so it replaces any earlier handler on the label manager instead of
            // adding one.
            label_mng.OnActionChangeHouseData = OnChangeHouseData;
        }
    }

    // 当更新数据
    public override void OnChangeDataInit()
    {
        // Called when the house data changes, so the endpoints CheckRayPos snaps to always match
        // the current center lines.
        InitAdsorption();
    }

    #endregion

    #region 吸附捕获

    // 检查射线位置
    void CheckRayPos(bool b_check_pos)
    {
        // 位置
        Vector2 mp = new Vector2(mousePosition.x, mousePosition.y);

        // 检测位置
        CheckRayPos(mp, b_check_pos);
    }

    // 获取水平垂直线
    List<List<Vector2>> GetHVInterLine()
    {
        // Each entry is a two-point screen-space guide from an anchor p0 to p0 plus a 100-pixel
        // offset, giving a horizontal or vertical direction. Later, only the crossing's position
        // on the wall segment is checked, not its position along the guide.
        List<List<Vector2>> lines = new List<List<Vector2>>();

        // Only drawline_2d (once a first point exists) and movewall_point produce guides; every
        // other state returns an empty list, which disables the guide-intersection stage.
        switch (drawstate)
        {
            case Scene2DState.drawline_2d:
                {
                    // 判定是否为画线模式
                    if (temp_draw_points_mm.Count > 0)
                    {
                        // 水平垂直线
                        Vector2 p0 = WorldToScreenPoint_Orthographic(temp_draw_points_mm[0]);
                        // Example: a first draw point shown at screen (400,300) gives a horizontal
                        // guide to (500,300) and a vertical one to (400,400).
                        Vector2 pH = p0 + new Vector2(100, 0);
                        Vector2 pV = p0 + new Vector2(0, 100);
                        lines.Add(new List<Vector2> { p0, pH });
                        lines.Add(new List<Vector2> { p0, pV });
                    }
                }
                break;

            case Scene2DState.movewall_point:
                {
                    // 判定是否为画线模式
                    if (curent_choose != null)
                    {
                        // When moving a wall joint, each attached wall adds guides at both of its
                        // ends, so four guides per wall with valid line data.
                        if (curent_choose is WallSegmentPoint2D)
                        {
                            WallSegmentPoint2D curobj = curent_choose as WallSegmentPoint2D;
                            if(curobj != null)
                            {
                                // 水平垂直线
                                for(int i = 0; i < curobj.walls.Count; i++)
                                {
                                    WallInfo wall = curobj.walls[i];
                                    if(wall != null && wall.data != null && wall.data.line != null)
                                    {
                                        // 水平垂直线
                                        Vector2 p0 = WorldToScreenPoint_Orthographic(wall.data.line.start.ToVector2());
                                        Vector2 pH = p0 + new Vector2(100, 0);
                                        Vector2 pV = p0 + new Vector2(0, 100);
                                        lines.Add(new List<Vector2> { p0, pH });
                                        lines.Add(new List<Vector2> { p0, pV });

                                        // 水平垂直线
                                        p0 = WorldToScreenPoint_Orthographic(wall.data.line.end.ToVector2());
                                        pH = p0 + new Vector2(100, 0);
                                        pV = p0 + new Vector2(0, 100);
                                        lines.Add(new List<Vector2> { p0, pH });
                                        lines.Add(new List<Vector2> { p0, pV });
                                    }
                                    
                                }
                            }
                        }
                    }
                }
                break;

            case Scene2DState.free:
                break;
            case Scene2DState.draw_2d:
                break;
            case Scene2DState.movewall_line:
                break;
            case Scene2DState.ctrl_camera:
                break;
            case Scene2DState.fill_screen:
                break;
            case Scene2DState.move_dw:
                break;
            case Scene2DState.move_pc:
                break;
            case Scene2DState.add_dw:
                break;
            default:
                break;
        }

        return lines;
    }

    // 检查射线位置 保留旧位置
    void CheckRayPos(Vector2 mp, bool b_check_pos, bool b_point = true, bool b_hv_inter = true, bool b_line = true, bool b_xy = true)
    {
        // Without house data the method returns before changing anything, so the adsorption and
        // ray properties keep their values from the previous call.
        if (info == null)
            return;

        // 位置
        if (b_check_pos)
            mp = CheckOrthographicScreenPoint(mp);

        // 两点
        List<Vector2> points = new List<Vector2>();

        // 检测位置
        b_adsorption_x = false;
        // Every call starts unsnapped. dis_x and dis_y start at the 30-pixel limit and only
        // shrink, so a candidate must be strictly closer than the best found so far; x and y fall
        // back to the cursor when nothing wins.
        b_adsorption_y = false;
        float dis_x = max_adsorption_dis;
        float dis_y = max_adsorption_dis;
        float x = mp.x;
        float y = mp.y;

        // 吸附点 缓存
        List<Vector2> ws = WorldToScreenPoint_Orthographic(adsorption_w_points_mm);

        // 临时吸附点 缓存
        List<Vector2> ts = WorldToScreenPoint_Orthographic(temp_draw_points_mm);

        // 增加点
        points.AddRange(ws);
        // Candidate points are cached wall endpoints plus the points already placed in the current
        // drawing, all converted to screen space, so the snap radius is measured in pixels
        // whatever the zoom.
        points.AddRange(ts);

        // Once a stage succeeds, the later stages are skipped. Priority is: exact point, then
        // guide-wall crossing, then nearest point on a wall, then separate X/Y alignment.
        bool b_result = false;

        // 点
        if (!b_result && b_point)
        {
            for (int i = 0; i < points.Count; i++)
            {
                // Keeps the nearest point inside the radius. Example: candidates 12 and 20 pixels
                // away both pass the first test, but only the 12-pixel one survives, because 20 is
                // not below the updated dis_x of 12.
                float dis = Vector2.Distance(points[i], mp);
                if (dis < max_adsorption_dis && dis < dis_x && dis < dis_y)
                {
                    dis_x = dis;
                    dis_y = dis;
                    x = points[i].x;
                    y = points[i].y;
                    b_adsorption_x = true;
                    b_adsorption_y = true;
                    b_result = true;
                }
            }
        }

        // 水平垂直线交点
        if (!b_result && b_hv_inter)
        {
            // 水平垂直线
            List<List<Vector2>> hvlines = GetHVInterLine();
            // Crosses every guide from GetHVInterLine with every segment of every wall's
            // center-line path, in screen space.
            for (int i = 0; i < info.walls.Count; i++)
            {
                WallInfo wall = info.walls[i];
                if (wall == null)
                    continue;

                // 中心线
                LineOpen line = wall.l_center;
                if (line == null)
                    continue;

                // 位置列表
                List<Vector2> spoints = line.GetPaths();
                // A path needs at least two points to form one segment; shorter paths are skipped.
                if (spoints.Count < 2)
                    continue;

                // 求每相邻两个吸附点
                for (int j = 0; j < spoints.Count - 1; j++)
                {
                    Vector2 p1 = WorldToScreenPoint_Orthographic(spoints[j]);
                    Vector2 p2 = WorldToScreenPoint_Orthographic(spoints[j + 1]);

                    // 判定是否可吸附水平垂直线
                    for (int k = 0; k < hvlines.Count; k++)
                    {
                        // 双点才可以吸附
                        if (hvlines[k].Count != 2)
                            continue;

                        // 求水平垂直线与当前线段的交点
                        Vector2 jp = Vector2.zero;
                        // 0.01 is the tolerance passed to the straight-line intersection test. A
                        // crossing is accepted only if it is within the radius of the cursor and
                        // also lies on the wall segment.
                        if (GeometryHelper.CheckStraightIntersect(p1, p2, hvlines[k][0], hvlines[k][1], ref jp, 0.01f))
                        {
                            // 两点间距离
                            float dis = Vector2.Distance(jp, mp);

                            if (dis < max_adsorption_dis)
                            {
                                // 判定是否在线段上
                                if (GeometryHelper.CheckAtSegment(p1, p2, jp))
                                {
                                    // 两点
                                    if (dis < dis_x && dis < dis_y)
                                    {
                                        dis_x = dis;
                                        dis_y = dis;
                                        x = jp.x;
                                        y = jp.y;
                                        b_adsorption_x = true;
                                        b_adsorption_y = true;
                                        b_result = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        // 到线上
        if (!b_result && b_line)
        {
            // Projects the cursor onto each wall segment within 30 pixels and keeps the segment
            // with the smallest point-to-segment distance.
            for (int i = 0; i < info.walls.Count; i++)
            {
                WallInfo wall = info.walls[i];
                if (wall == null)
                    continue;

                // 中心线
                LineOpen line = wall.l_center;
                if (line == null)
                    continue;

                // 位置列表
                List<Vector2> spoints = line.GetPaths();
                if (spoints.Count < 2)
                    continue;

                // 求每相邻两个吸附点
                for (int j = 0; j < spoints.Count - 1; j++)
                {
                    Vector2 p1 = WorldToScreenPoint_Orthographic(spoints[j]);
                    Vector2 p2 = WorldToScreenPoint_Orthographic(spoints[j + 1]);

                    // 获取点到线段的距离
                    float pdis = GeometryHelper.GetDistance(p1, p2, mp);

                    // 判定是否近距离吸附
                    if (pdis > max_adsorption_dis)
                        continue;

                    // The perpendicular is dropped from mousePosition itself, while the distance
                    // test above used mp, which can differ from it when b_check_pos adjusted the
                    // point.
                    Vector2 pcur = mousePosition;

                    Vector2 dir = p2 - p1;
                    dir.Normalize();
                    // Rotating the unit segment direction by 90 degrees gives the normal, and p3
                    // is one unit along it from the cursor. The line through the cursor and p3
                    // meets the wall line at the foot of the perpendicular. Example: segment
                    // (0,0)-(100,0) and cursor (40,10) give foot (40,0) with distance 10, which
                    // snaps.
                    Vector2 ndir = GeometryHelper.Rotate(dir, 90);
                    ndir.Normalize();

                    // 另一个点
                    Vector2 p3 = pcur + ndir;

                    // 法线交点 垂线交点
                    Vector2 jp = Vector2.zero;
                    if (GeometryHelper.CheckStraightIntersect(p1, p2, pcur, p3, ref jp, 0.01f))
                    {
                        // A foot outside the segment's ends is rejected, so the cursor past a
                        // wall's end does not snap to the wall's extension.
                        if (GeometryHelper.CheckAtSegment(p1, p2, jp))
                        {
                            // 两点
                            if (pdis < dis_x && pdis < dis_y)
                            {
                                dis_x = pdis;
                                dis_y = pdis;
                                x = jp.x;
                                y = jp.y;
                                b_adsorption_x = true;
                                b_adsorption_y = true;
                                b_result = true;
                            }
                        }
                    }
                }
            }
        }

        // x y
        if (!b_result && b_xy)
        {
            // The last stage aligns X and Y independently against every candidate point; at this
            // point both limits are still 30. Example: point (100,200) and cursor (110,260) give
            // an X offset of 10, so x becomes 100, but a Y offset of 60, so y stays 260 and only
            // b_adsorption_x is set.
            for (int i = 0; i < points.Count; i++)
            {
                Vector2 vp = points[i];
                float x_offset = Mathf.Abs(vp.x - mp.x);
                float y_offset = Mathf.Abs(vp.y - mp.y);
                if (x_offset < dis_x)
                {
                    dis_x = x_offset;
                    x = vp.x;
                    b_adsorption_x = true;
                }
                if (y_offset < dis_y)
                {
                    dis_y = y_offset;
                    y = vp.y;
                    b_adsorption_y = true;
                }
            }
        }

        // 修改位置
        adsorption_sp = new Vector2(x, y);
        // Both plan positions are derived from the screen values: one from the snapped point and
        // one from mp as tested.
        adsorption_mm = ScreenToWorldPoint_Orthographic(adsorption_sp);
        raypos_mm = ScreenToWorldPoint_Orthographic(mp);
    }

    #endregion

    #region 操作1

    // 触摸单日按下
    public override void ActionTouchOneDown(PointerEventData eventData, List<int> touch_ids)
    {
        // Single-finger touch and the left mouse button go through the same three
        // OnPointerDownOne/OnDragOne/OnPointerUpOne handlers, so their behaviour is identical.
        OnPointerDownOne(touch_ids);
    }
    // 触摸单日拖动
    public override void ActionTouchOneDrag(PointerEventData eventData, List<int> touch_ids)
    {
        OnDragOne(touch_ids);
    }
    // 触摸单日松开
    public override void ActionTouchOneUp(PointerEventData eventData, List<int> touch_ids)
    {
        OnPointerUpOne(touch_ids);
    }
    // 鼠标左键按下
    public override void ActionMouseLeftDown(PointerEventData eventData, List<int> touch_ids)
    {
        OnPointerDownOne(touch_ids);
    }
    // 鼠标左键拖动
    public override void ActionMouseLeftDrag(PointerEventData eventData, List<int> touch_ids)
    {
        OnDragOne(touch_ids);
    }
    // 鼠标左键松开
    public override void ActionMouseLeftUp(PointerEventData eventData, List<int> touch_ids)
    {
        OnPointerUpOne(touch_ids);
    }
    // 鼠标中键按下
    public override void ActionMouseCenterDown(PointerEventData eventData, List<int> touch_ids)
    {

    }
    // 鼠标中键拖动
    public override void ActionMouseCenterDrag(PointerEventData eventData, List<int> touch_ids)
    {

    }
    // 鼠标中键松开
    public override void ActionMouseCenterUp(PointerEventData eventData, List<int> touch_ids)
    {

    }
    // 鼠标右键按下
    public override void ActionMouseRightDown(PointerEventData eventData, List<int> touch_ids)
    {

    }
    // 鼠标右键拖动
    public override void ActionMouseRightDrag(PointerEventData eventData, List<int> touch_ids)
    {

    }
    // 鼠标右键松开
    public override void ActionMouseRightUp(PointerEventData eventData, List<int> touch_ids)
    {

    }
    // 滚轮滑动
    public override void ActionScroll(PointerEventData eventData)
    {
        // Only the wheel zoom is handled; the middle and right mouse buttons do nothing.
        OnScroll(eventData);
    }

    // 按下一次
    void OnPointerDownOne(List<int> touch_ids)
    {
        // 旧位置
        UpdateCurOldTouchPosition(touch_ids);

        // 判定是否多触
        bool b_multi = touch_ids.Count >= 2;

        // One pointer in free mode records a snapped press point; in ctrl_camera the press handler
        // does nothing; other states ignore the press here.
        if(!b_multi)
        {
            switch (drawstate)
            {
                case Scene2DState.free:
                    {
                        OnFreeDownOne();
                    }
                    break;
                case Scene2DState.ctrl_camera:
                    {
                        OnCtrlCameraDownOne();
                    }
                    break;

                default:
                    break;
            }
        }
        // With two or more touches, free and ctrl_camera both go through camera control, so a
        // two-finger gesture never starts drawing.
        if (b_multi)
        {
            // 多状态也得加进去 不会用多状态下镜头控制
            switch (drawstate)
            {
                case Scene2DState.free:
                case Scene2DState.ctrl_camera:
                    {
                        OnCtrlCameraDownOne();
                    }
                    break;
                default:

                    break;
            }
        }

        // 每次确保更新旧的触摸位置 保证原位置稳定变化
        UpdateOldTouchPosition();
    }

    // 拖动一次
    void OnDragOne(List<int> touch_ids)
    {
        // 当前位置
        UpdateCurTouchPosition(touch_ids);

        // 当出现第二点触摸
        // 恰好子状态都一致 切换到多状态 需要重置原有触点 相当于重新开始拖动 避免位置跳动
        // 临时支持2触点单状态状态切换 应对安卓上下文响应问题
        if (old_touch_num != touch_ids.Count)
        {
            // When the number of touches changes (for example a second finger lands), the old
            // positions are reset to the current ones and this frame is skipped, so the pan or
            // zoom delta does not jump by the distance between fingers.
            old_touch_num = touch_ids.Count;
            UpdateOldTouchPosition();
            return;
        }

        // 判定是否多触
        bool b_multi = touch_ids.Count >= 2;

        // With one pointer, a drag in free mode switches to ctrl_camera without moving; the
        // following drag frames then pan through OnCtrlCameraDragOne.
        if (!b_multi)
        {
            // 单状态
            // PS：下面代码主要为了处理 2触点拖动 切换到 1触点拖动的状态
            switch (drawstate)
            {
                case Scene2DState.free:
                    {
                        OnFreeDragOne();
                    }
                    break;
                case Scene2DState.ctrl_camera:
                    {
                        OnCtrlCameraDragOne(touch_ids);
                    }
                    break;

                default:
                    break;
            }
        }
        if (b_multi)
        {
            // 多状态
            switch (drawstate)
            {
                // A two-finger drag starting in free mode only switches state on this frame; the
                // camera starts moving on the next frame.
                case Scene2DState.free:
                    {
                        SetState(Scene2DState.ctrl_camera);
                    }
                    break;
                case Scene2DState.ctrl_camera:
                    {
                        OnCtrlCameraDragOne(touch_ids);
                    }
                    break;
                default:
                    break;
            }
        }

        // 每次确保更新旧的触摸位置 保证原位置稳定变化
        UpdateOldTouchPosition();
    }

    // 松开一次
    void OnPointerUpOne(List<int> touch_ids)
    {
        // 旧位置
        UpdateCurOldTouchPosition(touch_ids);

        // 判定是否多触
        bool b_multi = touch_ids.Count >= 2;

        // Releasing in free mode goes back to free through SetState, which also clears temporary
        // drawing data and notifies listeners.
        if (!b_multi)
        {
            switch (drawstate)
            {
                case Scene2DState.free:
                    {
                        OnFreeUpOne();
                    }
                    break;
                case Scene2DState.ctrl_camera:
                    {
                        // In ctrl_camera, the state returns to free only once touch_ids is empty,
                        // so lifting one of two fingers keeps camera control.
                        OnCtrlCameraUpOne(touch_ids);
                    }
                    break;

                default:
                    break;
            }
        }
        if (b_multi)
        {            
            // 多状态也得加进去 不会用多状态下镜头控制
            switch (drawstate)
            {
                case Scene2DState.free:
                case Scene2DState.ctrl_camera:
                    {
                        OnCtrlCameraUpOne(touch_ids);
                    }
                    break;
                default:

                    break;
            }
        }

        // 每次确保更新旧的触摸位置 保证原位置稳定变化
        UpdateOldTouchPosition();
    }

    // 滚轮滑动
    void OnScroll(PointerEventData eventData)
    {
        // The amount comes from the legacy Input axis, not from eventData. Zero means no wheel
        // movement, and nothing is done.
        float scrollWheel = Input.GetAxis("Mouse ScrollWheel");
        if(scrollWheel != 0)
        {            
            // The wheel amount times 3 is subtracted from orthographicSize, so scrolling up makes
            // the view smaller (zooms in). Example: size 10 and wheel 0.1 give size 9.7, and the
            // camera is then shifted so the plan point under the mouse stays put.
            ChangeCameraSizeAndKeepPointWorldPos(scrollWheel * 3, Input.mousePosition);
        }
    }

    #endregion

    #region 自由绘制状态

    // 按下一次
    void OnFreeDownOne()
    {
        _OnDown();
    }

    // 拖动一次
    void OnFreeDragOne()
    {
        _OnDrag();
    }

    // 松开一次
    void OnFreeUpOne()
    {
        _OnUp();
    }

    /// <summary>
    /// Snaps the press position without the orthographic screen check and stores the snapped screen
    /// point as dragdown_sp.
    /// </summary>
    void _OnDown()
    {
        // 检查射线位置
        CheckRayPos(false);

        // 下击
        dragdown_sp = adsorption_sp;
    }

    /// <summary>
    /// Any single-pointer drag from free mode turns into camera panning.
    /// </summary>
    void _OnDrag()
    {
        SetState(Scene2DState.ctrl_camera);
    }

    void _OnUp()
    {        
        // 恢复自由状态
        SetState(Scene2DState.free);
    }

    #endregion

    #region 镜头控制

    // 按下一次
    void OnCtrlCameraDownOne()
    {

    }

    // 拖动一次
    void OnCtrlCameraDragOne(List<int> touch_ids)
    {
        // 鼠标拖动 直接移动
        // 双触点 轨迹方向一致时 执行 移动 方向不一致时 执行 缩放
        if (Input.touchCount == 0)
        {
            // With no touches (a mouse drag), the camera pans by the mouse movement since the last
            // frame.
            ChangeCameraPosAndKeepPointWorldPos();
        }
        else if (touch_ids.Count >= 2)
        {
            // 获取旧的触摸点位置
            Vector2 oldPos1 = oldTouchPos1.Value;
            Vector2 oldPos2 = oldTouchPos2.Value;

            // 获取当前的触摸点位置
            Vector2 curPos1 = curTouchPos1.Value;
            Vector2 curPos2 = curTouchPos2.Value;

            // 触点1轨迹
            Vector2 oldDir = curPos1 - oldPos1;

            // 触点2轨迹
            Vector2 curDir = curPos2 - oldPos2;

            // 判定轨迹 是否一致
            if (Vector2.Dot(oldDir.normalized, curDir.normalized) > 0)
            {
                // The sign of the dot product of the two fingers' unit movement vectors picks the
                // gesture. Example: (+5,0) and (+4,1) give a positive dot product, so the camera
                // pans; (+5,0) and (-5,0) give -1, so it zooms. A finger that did not move gives a
                // zero vector and a dot product of 0, which counts as zoom.
                OnMoveCamreaDragTwo();
            }
            else
            {
                OnZoomCameraDragTwo();
            }
        }
    }

    // 松开一次
    void OnCtrlCameraUpOne(List<int> touch_ids)
    {
        // 不是全部松手 跳出
        if (touch_ids.Count != 0)
            return;

        // Camera control ends only when every pointer is up.
        SetState(Scene2DState.free);
    }

    // 拖动一次 2个手指
    void OnMoveCamreaDragTwo()
    {
        // The pan uses the mouse position delta, as for a mouse drag.
        ChangeCameraPosAndKeepPointWorldPos();

        ExtractCameraInfoLocal();
    }

    // 缩放 一次 2个手指
    void OnZoomCameraDragTwo()
    {
        // 获取旧的触摸点位置
        Vector2 oldPos1 = oldTouchPos1.Value;
        Vector2 oldPos2 = oldTouchPos2.Value;

        // 获取当前的触摸点位置
        Vector2 curPos1 = curTouchPos1.Value;
        Vector2 curPos2 = curTouchPos2.Value;

        // 计算两个手指触摸点之间的距离
        float oldDistance = Vector2.Distance(oldPos1, oldPos2);
        // The ratio is old distance over new distance, and it multiplies orthographicSize.
        // Example: fingers spreading from 100 to 200 pixels give 0.5, so the size halves and the
        // view zooms in by a factor of two.
        float curDistance = Vector2.Distance(curPos1, curPos2);

        // 计算两个触摸点之间的距离变化比例
        float distanceChange = oldDistance / curDistance;

        // The zoom keeps the plan point under the midpoint of the fingers fixed: the method
        // converts it before and after resizing and moves the camera back by the difference
        // divided by 1000 on the X/Z axes.
        Vector2 cur_center_pos = (curPos1 + curPos2) * 0.5f;

        // 缩放
        ChangeCameraSizeAndKeepPointWorldPos_Zoom(distanceChange, cur_center_pos);

        // 抽取镜头信息
        ExtractCameraInfoLocal();
    }

    // 保持坐标轴的前提下 向任意方向移动 镜头
    void ChangeCameraPosAndKeepPointWorldPos()
    {
        Vector2 curmmpos = ScreenToWorldPoint_Orthographic(new Vector2(mousePosition.x, mousePosition.y));
        Vector2 oldmmpos = ScreenToWorldPoint_Orthographic(new Vector2(old_mousePosition.x, old_mousePosition.y));

        // Plan-space movement between the previous and current mouse positions, divided by 1000
        // and mapped onto the camera's X/Z axes. The camera moves by the opposite amount so the
        // content follows the pointer. Example: a plan delta of (500,-200) moves the camera by
        // (-0.5,0,0.2).
        Vector2 newpos = curmmpos - oldmmpos;
        Vector3 newpos1 = new Vector3(newpos.x / 1000, 0, newpos.y / 1000);

        // 修改位置
        Vector3 newpos2 = camera23D.transform.position - newpos1;

        // 检查镜头位置
        CheckSetOrthographicCameraPosition(newpos2);        

        // 抽取镜头信息
        ExtractCameraInfoLocal();
    }

    // 涮新2d均匀缩小放大
    void ChangeCameraSizeAndKeepPointWorldPos_Zoom(float f, Vector2 mpos)
    {
        // 先计算控制点从屏幕到真实位置
        Vector2 p1 = ScreenToWorldPoint_Orthographic(mpos);

        // 直接缩放
        float newsize = camera23D.orthographicSize * f;

        // 重设镜头size
        CheckSetOrthographicCameraSize(newsize);

        // 缩放后获取控制点再次屏幕到真实位置
        Vector2 p2 = ScreenToWorldPoint_Orthographic(mpos);

        // 距离偏差
        Vector2 vec = (p2 - p1) / 1000.0f;

        // 距离偏差1
        Vector3 vec1 = new Vector3(vec.x, 0, vec.y);

        // 偏差点
        Vector3 p3 = camera23D.transform.position - vec1;

        // 检查设定位置
        CheckSetOrthographicCameraPosition(p3);
    }

    // 涮新2d均匀缩小放大
    void ChangeCameraSizeAndKeepPointWorldPos(float f, Vector2 mpos)
    {
        // 先计算控制点从屏幕到真实位置
        Vector2 p1 = ScreenToWorldPoint_Orthographic(mpos);

        // 直接缩放
        float newsize = camera23D.orthographicSize - f;

        // 重设镜头size
        CheckSetOrthographicCameraSize(newsize);

        // 缩放后获取控制点再次屏幕到真实位置
        Vector2 p2 = ScreenToWorldPoint_Orthographic(mpos);

        // 距离偏差
        Vector2 vec = (p2 - p1) / 1000.0f;

        // 距离偏差1
        Vector3 vec1 = new Vector3(vec.x, 0, vec.y);

        // 偏差点
        Vector3 p3 = camera23D.transform.position - vec1;

        // 检查设定位置
        CheckSetOrthographicCameraPosition(p3);
    }

    #endregion

    #region 选择控制

    // 选中物体
    protected override void CheckChooseState()
    {
        // Re-finds the selection among doctrl's current objects: for the selected object's type,
        // the first object of that type whose GetPrtObjs list passes CheckContains against the old
        // one becomes the new selection. If there is no selection, nothing changes. If nothing
        // matches, the selection is cleared. Every path that gets past the null check ends in free
        // mode.
        if (curent_choose == null)
            return;

        // 墙体线段点
        if (curent_choose is WallSegmentPoint2D) 
        {
            WallSegmentPoint2D curobj = curent_choose as WallSegmentPoint2D;
            if (curobj != null)
            {
                List<object> prtobjs = curobj.GetPrtObjs();
                // Only the list that matches the old selection's type is searched, and the first
                // match in list order wins.
                for (int i = 0; i < doctrl.wallpoints2D.Count; i++)
                {
                    WallSegmentPoint2D obj = doctrl.wallpoints2D[i];
                    if (obj == null)
                        continue;

                    List<object> objs = obj.GetPrtObjs();

                    // 检查交集
                    bool b = GeometryHelper.CheckContains(prtobjs, objs);
                    if (b)
                    {
                        SetCurentChoose(obj);
                        SetState(Scene2DState.free);
                        return;
                    }
                }
            }
        }
        // 墙体线
        else if (curent_choose is WallLine2D)
        {
            WallLine2D curobj = curent_choose as WallLine2D;
            if (curobj != null)
            {
                List<object> prtobjs = curobj.GetPrtObjs();
                for (int i = 0; i < doctrl.walllines2D.Count; i++)
                {
                    WallLine2D obj = doctrl.walllines2D[i];
                    if (obj == null)
                        continue;

                    List<object> objs = obj.GetPrtObjs();

                    // 检查交集
                    bool b = GeometryHelper.CheckContains(prtobjs, objs);
                    if (b)
                    {
                        // 相同则不动
                        if(obj.b_lock_start != curobj.b_lock_start)
                        { 
                            // 镜像更换
                            obj.ChangeLockStart();
                            // For a wall line, the old b_lock_start setting carries over: if the
                            // matched object differs, ChangeLockStart flips it and InitInfo
                            // recalculates it before it is selected.
                            obj.InitInfo();
                        }
                        SetCurentChoose(obj);
                        SetState(Scene2DState.free);
                        return;
                    }
                }
            }
        }
        // 门洞
        else if (curent_choose is IconDW2D)
        {
            IconDW2D curobj = curent_choose as IconDW2D;
            if (curobj != null)
            {
                List<object> prtobjs = curobj.GetPrtObjs();
                for (int i = 0; i < doctrl.dws2D.Count; i++)
                {
                    IconDW2D obj = doctrl.dws2D[i];
                    if (obj == null)
                        continue;

                    List<object> objs = obj.GetPrtObjs();

                    // 检查交集
                    bool b = GeometryHelper.CheckContains(prtobjs, objs);
                    if (b)
                    {
                        // Door, window and bay-window icons copy both lock flags from the old
                        // selection onto the match before InitInfo, so the flip settings of the
                        // icon survive the rebuild.
                        obj.ChangeLockStartEnd(curobj.b_lock_start_end);
                        obj.ChangeLockUpDown(curobj.b_lock_up_down);
                        obj.InitInfo();
                        SetCurentChoose(obj);
                        SetState(Scene2DState.free);
                        return;
                    }
                }
            }
        }
        // 飘窗
        else if (curent_choose is IconPC2D)
        {
            IconPC2D curobj = curent_choose as IconPC2D;
            if (curobj != null)
            {
                List<object> prtobjs = curobj.GetPrtObjs();
                for (int i = 0; i < doctrl.pcs2D.Count; i++)
                {
                    IconPC2D obj = doctrl.pcs2D[i];
                    if (obj == null)
                        continue;

                    List<object> objs = obj.GetPrtObjs();

                    // 检查交集
                    bool b = GeometryHelper.CheckContains(prtobjs, objs);
                    if (b)
                    {
                        obj.ChangeLockStartEnd(curobj.b_lock_start_end);
                        obj.ChangeLockUpDown(curobj.b_lock_up_down);
                        obj.InitInfo();
                        SetCurentChoose(obj);
                        SetState(Scene2DState.free);
                        return;
                    }
                }
            }
        }
        // 房间
        else if (curent_choose is RoomObj2D)
        {
            RoomObj2D curobj = curent_choose as RoomObj2D;
            if (curobj != null)
            {
                List<object> prtobjs = curobj.GetPrtObjs();
                for (int i = 0; i < doctrl.rooms2D.Count; i++)
                {
                    RoomObj2D obj = doctrl.rooms2D[i];
                    if (obj == null)
                        continue;

                    List<object> objs = obj.GetPrtObjs();

                    // 检查交集
                    bool b = GeometryHelper.CheckContains(prtobjs, objs);
                    if (b)
                    {
                        SetCurentChoose(obj);
                        SetState(Scene2DState.free);
                        return;
                    }                  
                }
            }
        }
        // 模型
        else if(curent_choose is ModelObj2D)
        {
            ModelObj2D curobj = curent_choose as ModelObj2D;
            if (curobj != null)
            {
                List<object> prtobjs = curobj.GetPrtObjs();
                for (int i = 0; i < doctrl.modelobjs2d.Count; i++)
                {
                    ModelObj2D obj = doctrl.modelobjs2d[i];
                    if (obj == null)
                        continue;

                    List<object> objs = obj.GetPrtObjs();

                    // 检查交集
                    bool b = GeometryHelper.CheckContains(prtobjs, objs);
                    if (b)
                    {
                        SetCurentChoose(obj);
                        SetState(Scene2DState.free);
                        return;
                    }
                }
            }
        }
        // 直柱体
        else if (curent_choose is StraightPrism2D)
        {
            StraightPrism2D curobj = curent_choose as StraightPrism2D;
            if (curobj != null)
            {
                List<object> prtobjs = curobj.GetPrtObjs();
                for (int i = 0; i < doctrl.straight_prisms.Count; i++)
                {
                    StraightPrism2D obj = doctrl.straight_prisms[i];
                    if (obj == null)
                        continue;

                    List<object> objs = obj.GetPrtObjs();

                    // 检查交集
                    bool b = GeometryHelper.CheckContains(prtobjs, objs);
                    if (b)
                    {
                        SetCurentChoose(obj);
                        SetState(Scene2DState.free);
                        return;
                    }
                }
            }
        }
        // 沿线直柱体
        else if (curent_choose is StraightPrismLine2D)
        {
            StraightPrismLine2D curobj = curent_choose as StraightPrismLine2D;
            if (curobj != null)
            {
                List<object> prtobjs = curobj.GetPrtObjs();
                for (int i = 0; i < doctrl.straight_prisms_line.Count; i++)
                {
                    StraightPrismLine2D obj = doctrl.straight_prisms_line[i];
                    if (obj == null)
                        continue;

                    List<object> objs = obj.GetPrtObjs();

                    // 检查交集
                    bool b = GeometryHelper.CheckContains(prtobjs, objs);
                    if (b)
                    {
                        SetCurentChoose(obj);
                        SetState(Scene2DState.free);
                        return;
                    }
                }
            }
        }

        // Reached when the selection's type is not listed above or no object matched.
        SetCurentChoose(null);
        SetState(Scene2DState.free);
    }

    // 清理选中物体
    public override void ClearChooseObj()
    {
        SetCurentChoose(null);
    }

    void SetCurentChoose(DrawObj2D obj)
    {
        // No equality check, so listeners are notified on every call.
        curent_choose = obj;

        if (OnActionChooseObj != null)
        {
            OnActionChooseObj(curent_choose);
        }
    }

    #endregion

    #region 指令控制

    // 申请动作 增加中心线
    void ApplyAddCenterLine()
    {
        // 判定是否有信息
        if (info == null)
            return;

        // 当前镜头中心线信息
        Vector2 positionA = temp_draw_points_mm[0]; // 起点
        // Needs at least two points in temp_draw_points_mm: index 0 is the start and index 1 is
        // the end.
        Vector2 positionB = temp_draw_points_mm[1]; // 终点

        // A zero-length line is rejected before any data changes.
        if (GeometryHelper.CheckEqual(positionA, positionB))
            return;

        // 尝试添加中心线
        LineOpen centerline = LineOpen.Get(Data.Common.EnumLineType.straight, GeometryHelper.ToInt(positionA), GeometryHelper.ToInt(positionB), "");
        List<LineOpen> centerLineInfo = new List<LineOpen>() { centerline };
        // The new line is sent with the current thickness; OnChangeHouseData then refreshes
        // everything that depends on the data.
        info.AddCenterLinesData(centerLineInfo, thickness);
        OnChangeHouseData();
    }

    // 申请动作 增加中心线
    void ApplyAddCenterLines()
    {
        // 判定是否有信息
        if (info == null)
            return;

        // 当前镜头中心线信息
        Vector2 positionA = temp_draw_points_mm[0]; // 起点
        Vector2 positionB = temp_draw_points_mm[1]; // 终点

        if (GeometryHelper.CheckEqual(positionA, positionB))
            return;

        // 获取多表线 并进行取整
        List<Vector2> positions = GetPolygonByDrawWallType(positionA, positionB);
        // Shape corners come from GetPolygonByDrawWallType and are rounded to integer coordinates
        // before lines are built.
        positions = GeometryHelper.ToInt(positions);

        // 加入中心线
        List<LineOpen> centerLinesInfo = new List<LineOpen>();
        for(int i = 0; i < positions.Count; i++)
        {
            // The modulo closes the outline: for a four-corner rectangle, i = 3 connects corner 3
            // back to corner 0, giving four walls. In a drawstate that is not a shape, the corner
            // list is empty and no lines are built.
            centerLinesInfo.Add(LineOpen.Get(Data.Common.EnumLineType.straight, positions[i], positions[(i + 1) % positions.Count], ""));
        }

        // 尝试添加中心线
        info.AddCenterLinesData(centerLinesInfo, thickness);
        OnChangeHouseData();
    }

    #endregion

    #region 主要

    // 主要
    // 初始化
    public void Init()
    {
        // Must follow SetComponents, because InitEvent does nothing while label_mng is still null.
        InitEvent();
    }

    // 设置线宽
    public void SetThickness(int _thickness)
    {
        // Stored as given with no range check; it only affects lines added afterwards.
        thickness = _thickness;
    }

    // 更换铺满屏幕状态
    public override void ChangeFillScreen()
    {
        // Toggling is allowed only from free, ctrl_camera, fill_screen or fill_screen_ui; in any
        // drawing or moving state the call is ignored.
        if (drawstate != Scene2DState.free && drawstate != Scene2DState.ctrl_camera && drawstate != Scene2DState.fill_screen && drawstate != Scene2DState.fill_screen_ui)
            return;

        // free or ctrl_camera enter fill_screen; either fill-screen state goes back to free.
        if (drawstate == Scene2DState.free || drawstate == Scene2DState.ctrl_camera)
        {
            SetState(Scene2DState.fill_screen);
        }
        else
        { 
            SetState(Scene2DState.free);
        }
    }

    // 设置状态
    public void SetState(Scene2DState state)
    {
        // The new state is stored first, so the cleanup below and the OnActionChangeState
        // listeners both see it.
        drawstate = state;

        // 规避不同状态下的临时变量
        switch (drawstate)
        {
            case Scene2DState.free:
                ClearCurDrawTemp();
                ClearAddTempObj();
                break;
            case Scene2DState.drawline_2d:
                ClearCurDrawTemp();
                ClearAddTempObj();
                // Entering a line- or shape-drawing state also drops the current selection; the
                // moving and camera states keep it.
                ClearChooseObj();
                break;
            case Scene2DState.drawrect_2d:
            case Scene2DState.draw_L_wall:
            case Scene2DState.draw_tu_wall:
            case Scene2DState.draw_ao_wall:
            case Scene2DState.draw_sjx_wall:
                ClearCurDrawTemp();
                ClearAddTempObj();
                ClearChooseObj();
                break;
            case Scene2DState.movewall_point:
                ClearCurDrawTemp();
                ClearAddTempObj();
                break;
            case Scene2DState.movewall_line:
                ClearCurDrawTemp();
                ClearAddTempObj();
                break;
            case Scene2DState.ctrl_camera:
                ClearCurDrawTemp();
                ClearAddTempObj();
                break;
            case Scene2DState.move_dw:
                ClearCurDrawTemp();
                ClearAddTempObj();
                break;
            case Scene2DState.add_dw:
                ClearCurDrawTemp();
                ClearAddTempObj();
                break;

            // States not listed (such as fill_screen, draw_2d or move_pc) keep their temporary
            // points and objects.
            default:
                break;
        }

        // 响应
        if (OnActionChangeState != null)
        {
            OnActionChangeState(drawstate);
        }
    }

    // 清理当前绘制画面
    void ClearCurDrawTemp()
    {
        if (temp_draw_points_mm != null)
            temp_draw_points_mm.Clear();

        // Snap flags are cleared with the points so that no stale snap indicator remains after a
        // state change.
        b_adsorption_x = false;
        b_adsorption_y = false;
    }

    void ClearAddTempObj()
    {
        add_temp_dw = null;
        add_temp_pc = null;
    }

    // 获取多边线多边形 直线 L形 凸形
    public List<Vector2> GetPolygonByDrawWallType(Vector2 p1, Vector2 p2)
    {
        // 获取多边线多边形 直线 L形 凸形
        List<Vector2> positions = new List<Vector2>();

        // 判定为空
        if (GeometryHelper.CheckEqual(p1, p2))
            return positions;

        // 画矩形
        if (drawstate == Scene2DState.drawrect_2d)
        {
            // Rectangle corners in order around the rectangle. Example: p1 (0,0) and p2
            // (3000,2000) give (0,0),(0,2000),(3000,2000),(3000,0).
            positions.Add(p1);
            positions.Add(new Vector2(p1.x, p2.y));
            positions.Add(p2);
            positions.Add(new Vector2(p2.x, p1.y));
        }
        // 画L形墙
        else if (drawstate == Scene2DState.draw_L_wall)
        {
            // L shape: the rectangle with the p1 side's lower half-quadrant cut away. Same
            // example: (0,0),(0,2000),(3000,2000),(3000,1000),(1500,1000),(1500,0).
            positions.Add(p1);
            positions.Add(new Vector2(p1.x, p2.y));
            positions.Add(p2);
            positions.Add(new Vector2(p2.x, (p1.y + p2.y) * 0.5f));
            positions.Add(new Vector2((p1.x + p2.x) * 0.5f, (p1.y + p2.y) * 0.5f));
            positions.Add(new Vector2((p1.x + p2.x) * 0.5f, p1.y));
        }
        // 画凸形墙
        else if (drawstate == Scene2DState.draw_tu_wall)
        {
            // Convex (凸) shape: the middle third rises to p1.y from the half-height line. Same
            // example:
            // (0,1000),(1000,1000),(1000,0),(2000,0),(2000,1000),(3000,1000),(3000,2000),(0,2000).
            positions.Add(new Vector2(p1.x, (p1.y + p2.y) * 0.5f));
            positions.Add(new Vector2(p1.x + (p2.x - p1.x) / 3.0f, (p1.y + p2.y) * 0.5f));
            positions.Add(new Vector2(p1.x + (p2.x - p1.x) / 3.0f, p1.y));
            positions.Add(new Vector2(p1.x + ((p2.x - p1.x) / 3.0f) * 2.0f, p1.y));
            positions.Add(new Vector2(p1.x + ((p2.x - p1.x) / 3.0f) * 2.0f, (p1.y + p2.y) * 0.5f));
            positions.Add(new Vector2(p2.x, (p1.y + p2.y) * 0.5f));
            positions.Add(p2);
            positions.Add(new Vector2(p1.x, p2.y));
        }
        // 画凹形墙
        else if (drawstate == Scene2DState.draw_ao_wall)
        {
            // Concave (凹) shape: the middle third of the p1 edge is pushed in to half height. Same
            // example:
            // (0,0),(1000,0),(1000,1000),(2000,1000),(2000,0),(3000,0),(3000,2000),(0,2000).
            positions.Add(p1);
            positions.Add(new Vector2(p1.x + (p2.x - p1.x) / 3.0f, p1.y));
            positions.Add(new Vector2(p1.x + (p2.x - p1.x) / 3.0f, (p1.y + p2.y) * 0.5f));
            positions.Add(new Vector2(p1.x + ((p2.x - p1.x) / 3.0f) * 2.0f, (p1.y + p2.y) * 0.5f));
            positions.Add(new Vector2(p1.x + ((p2.x - p1.x) / 3.0f) * 2.0f, p1.y));
            positions.Add(new Vector2(p2.x, p1.y));
            positions.Add(p2);
            positions.Add(new Vector2(p1.x, p2.y));
        }
        // 画三角形墙
        else if (drawstate == Scene2DState.draw_sjx_wall)
        {
            // Right triangle with the right angle at (p2.x, p1.y). Same example:
            // (0,0),(3000,2000),(3000,0).
            positions.Add(p1);
            positions.Add(p2);
            positions.Add(new Vector2(p2.x, p1.y));
        }

        // Empty for any other drawstate and for identical p1 and p2.
        return positions;
    }

    #endregion

    #region 操作函数

    // 删除所有房型
    public void CtrlDeleteAllCenterLine()
    {
        if (info == null)
            return;

        // 删除所有中心线
        info.DeleteAllCenterLineData();

        // The refresh runs even if there were no lines to delete.
        OnChangeHouseData();
    }

    // 打断
    public void CtrlDaDuan()
    {
        // Only a selected wall line is broken; other selection types do nothing.
        if (curent_choose == null)
            return;

        if (info == null)
            return;

        // 墙体线
        WallLine2D curobj = curent_choose as WallLine2D;
        if (curobj != null)
        {
            WallInfo wall = curobj.wall;
            if (wall == null || wall.data == null || wall.data.line == null)
                return;

            // The break point is the midpoint of the wall's data line. Example: (0,0)-(4000,0)
            // breaks at (2000,0).
            Vector2 mp = (wall.data.line.start.ToVector2() + wall.data.line.end.ToVector2()) * 0.5f;
            Dictionary<CCenterLine, List<Vector2>> breakPoints = new Dictionary<CCenterLine, List<Vector2>>();
            // InterruptLine takes a map from each center line to its break points; only one line
            // with one point is sent here.
            breakPoints.Add(wall.data, new List<Vector2>() { mp });

            // 打断墙线
            info.InterruptLine(breakPoints);

            OnChangeHouseData();
        }
    }
   
    // 对中
    public override void CtrlJuZhong()
    {
        if (curent_choose == null)
            return;

        if (info == null)
            return;

        // Only applies to a door or window icon.
        IconDW2D curobj = curent_choose as IconDW2D;
        if (curobj != null)
        {
            WallInfo wall = curobj.cur_belong;
            if (wall == null || wall.data == null || wall.data.line == null)
                return;

            // Half the host wall's data-line length, rounded to an integer. Example: a 3000-long
            // wall gives dis 1500, so the opening sits at the wall's middle.
            int center = Mathf.RoundToInt(Vector2.Distance(wall.data.line.start.ToVector2(), wall.data.line.end.ToVector2()) * 0.5f);

            // 获取对象
            CDoorWindow temp_dw = curobj.GetApplyData();
            // The distance is written only when apply data was returned. ChangeDW then receives
            // the data together with the icon's old and current host walls.
            if (temp_dw != null)
            {
                temp_dw.dis = center;
            }

            // 修改门窗信息
            info.ChangeDW(temp_dw, curobj.old_belong, curobj.cur_belong);

            // 响应数据改变
            OnChangeHouseData();
        }
    }

    // 朝向
    public override void CtrlChaoXiang()
    {
        if (curent_choose == null)
            return;

        if (info == null)
            return;

        IconDW2D dw = curent_choose as IconDW2D;
        IconPC2D pc = curent_choose as IconPC2D;
        if (dw != null)
        {
            // 获取对象
            CDoorWindow temp_dw = dw.GetApplyData();
            if (temp_dw != null)
            {
                // The door/window orientation cycles 1→2→3→4→1; any other value, including 0,
                // resets to 1.
                switch (temp_dw.forward_type)
                {
                    case 1:
                        temp_dw.forward_type = 2;
                        break;
                    case 2:
                        temp_dw.forward_type = 3;
                        break;
                    case 3:
                        temp_dw.forward_type = 4;
                        break;
                    case 4:
                        temp_dw.forward_type = 1;
                        break;
                    default:
                        temp_dw.forward_type = 1;
                        break;
                }

                // 修改指令
                info.ChangeDW(temp_dw, dw.old_belong, dw.cur_belong);

                // 响应数据改变
                OnChangeHouseData();
            }
        }
        else if (pc != null)
        {
            // 获取对象
            CWindowPC temp_pc = pc.GetApplyData();
            // For a bay window, the icon's ChangeForward turns it, and ChangeDW then applies
            // temp_pc with the icon's old and current host walls.
            if (temp_pc == null)
                return;


            // PC窗户朝向固定
            pc.ChangeForward();

            // 修改指令
            info.ChangeDW(temp_pc, pc.old_belong, pc.cur_belong);

            // 响应数据改变
            OnChangeHouseData();
        }
    }

    // 删除
    public override void CtrlShanChu()
    {
        if (curent_choose == null)
            return;

        if (info == null)
            return;

        // Each as-cast gives null unless the selection has that type. The else-if chain below
        // tests them in a fixed order, and the first non-null one is handled.
        IconDW2D dw = curent_choose as IconDW2D;
        IconPC2D pc = curent_choose as IconPC2D;
        WallLine2D wall = curent_choose as WallLine2D;
        RoomObj2D room = curent_choose as RoomObj2D;
        WallSegmentPoint2D point = curent_choose as WallSegmentPoint2D;
        StraightPrism2D straight_prism = curent_choose as StraightPrism2D;
        ModelObj2D model = curent_choose as ModelObj2D;

        // 门窗删除
        if (dw != null)
        {
            CDoorWindow temp_dw = dw.GetApplyData();
            if (temp_dw == null)
                return;

            // 修改指令
            info.DeleteDW(temp_dw, dw.cur_belong);

            // 响应数据改变
            OnChangeHouseData();
        }
        // 飘窗删除
        else if (pc != null)
        {
            CWindowPC temp_pc = pc.GetApplyData();
            if (temp_pc == null)
                return;

            // 修改指令
            info.DeleteDW(temp_pc, pc.cur_belong);

            // 响应数据改变
            OnChangeHouseData();
        }
        // 墙体线
        else if (wall != null)
        {
            WallInfo windtemp = wall.wall;

            if (windtemp == null)
                return;

            // 删除墙线
            info.DeleteCenterLinesData(new List<LineOpen>() { windtemp.l_center});

            // 响应数据改变
            OnChangeHouseData();
        }
        // 房间
        else if (room != null)
        {
            RoomInfo tempRoom = room.room;

            // 判空
            if (tempRoom == null)
                return;

            // DeleteRoomData reports failure with false; the house data is then not refreshed, and
            // the UI alert is shown with the fixed arguments 130 and 2.
            if (info.DeleteRoomData(tempRoom))
            {
                // 响应数据改变
                OnChangeHouseData();
            }
            else
            {
                // 报错提示
                SceneInterfaceFunHelper.UI.AlertText(130, 2);
            }
        }
        // 线段点
        else if (point != null)
        {
            // Removing a wall joint first tries to merge its walls into one. Only if that fails
            // are all attached walls deleted together, skipping null entries.
            if (info.DeletePointMergeWall(point.point, point.walls))
            {
                OnChangeHouseData();
                return;
            }

            List<LineOpen> wallsTemp = new List<LineOpen>();
            for (int i = 0; i < point.walls.Count; i++)
            {
                WallInfo windtemp = point.walls[i];
                if (windtemp == null)
                    continue;

                wallsTemp.Add(windtemp.l_center);
            }

            // 删除墙线
            info.DeleteCenterLinesData(wallsTemp);

            // 响应数据改变
            OnChangeHouseData();
        }
        // 直柱体
        else if (straight_prism != null)
        {
            // Straight prisms and models delete themselves and clear the selection directly,
            // because no house-data command covers them. Models refresh through OnChangeModel
            // instead of OnChangeHouseData.
            straight_prism.Delete();
            SetCurentChoose(null);
            OnChangeHouseData();
        }
        // 模型
        else if(model != null)
        {
            model.Delete();
            SetCurentChoose(null);
            OnChangeModel();
        }
    }

    // 替换
    public override void CtrlRotate()
    {

    }

    // 复位
    public override void CtrlFuWei()
    {
        // Does nothing while the controller is inactive, so a reset cannot start during another
        // camera animation that has switched it off.
        if (b_active == false)
            return;

        // 初始化默认镜头状态
        InitDefaultCameraInfo();

        // 设定为不活跃状态
        SetControllerActive(false);

        // Input stays disabled until the animation callback saves the final camera values locally
        // and switches the controller back on.
        System.Action action = new System.Action(() =>
        {
            // 抽取镜头信息
            ExtractCameraInfoLocal();

            // 设定为活跃状态
            SetControllerActive(true);
        });

        // 开启动画
        DoCamera2D(orthographicSize, camera_pos, camera_dir, action);
    }

    #endregion

    #region 镜头事件

    // 退出
    public override void OnHistory()
    {
        // 清理临时房间
        ClearCurDrawTemp();
        // Clears the temporary drawing data and the selection but does not change drawstate or
        // raise OnActionChangeState.
        ClearAddTempObj();

        // 清空选中物体
        ClearChooseObj();
    }

    // 抽取镜头信息 给外部保存
    public override void ExtractCameraInfo()
    {
        // Nothing is saved unless the camera, doctrl and its data all exist; a missing camerainfo
        // is created.
        if (camera23D == null)
            return;

        if (doctrl == null)
            return;

        if (doctrl.data == null)
            return;

        if (doctrl.data.camerainfo == null)
            doctrl.data.camerainfo = new CameraInfo();

        // view_type 2 marks the saved camera as belonging to this 2D view; InitCameraInfo restores
        // only a value of exactly 2.
        doctrl.data.camerainfo.view_type = 2;
        doctrl.data.camerainfo.orthographicSize = camera23D.orthographicSize;
        doctrl.data.camerainfo.camera_pos = new FPoint3(camera23D.transform.position);
        doctrl.data.camerainfo.camera_dir = new FPoint3(camera23D.transform.forward);
    }

    // 抽取镜头信息 内部使用
    float orthographicSize = 0;  // 正交尺寸
    /// <summary>
    /// Copies the live camera size, position and direction into fields, which CtrlFuWei and
    /// IntoView use as animation targets. Nothing is written to doctrl's saved data.
    /// </summary>
    protected void ExtractCameraInfoLocal()
    {
        // 抽取并保存数据
        // 保存为本地 避免对原始值处理
        orthographicSize = camera23D.orthographicSize;
        camera_pos = camera23D.transform.position;
        camera_dir = camera23D.transform.forward;
    }

    // 外部通知 镜头发生修改 需要获取新镜头信息
    // 响应外部指令 场景数据发生变化 对应镜头信息 可能是有 可能是新建的空白的
    public override void OnSceneDataModelChange(bool b)
    {
        // 判定是否有信息数据
        if (b)
        {
            // 抽取数据
            ExtractCameraInfo();
        }
        else
        {
            // 初始化镜头信息
            InitDefaultCameraInfo();
        }
    }

    // 初始化镜头
    protected override void InitCameraInfo()
    {
        // 将镜头角度传入 保证进入的角度正确
        base.InitCameraInfo();

        // 判定空地方
        if (doctrl == null || doctrl.data == null || doctrl.data.camerainfo == null || doctrl.data.camerainfo.view_type < 2)
        {
            // With no usable saved 2D camera, defaults are applied only on first entry (b_first),
            // so later entries keep the previous local values.
            if (b_first)
            {
                InitDefaultCameraInfo();
            }
        }
        else
        {
            // 同类型
            if (doctrl.data.camerainfo.view_type == 2)
            {
                // Restores the saved 2D camera values as animation targets; nothing is checked or
                // clamped here.
                camera_pos = doctrl.data.camerainfo.camera_pos.ToVector3();
                camera_dir = doctrl.data.camerainfo.camera_dir.ToVector3();
                orthographicSize = doctrl.data.camerainfo.orthographicSize;
            }
            else
            {
                // A saved view_type above 2 is treated like a missing one.
                if (b_first)
                {
                    InitDefaultCameraInfo();
                }
            }
        }
    }

    // 初始化默认镜头信息
    protected override void InitDefaultCameraInfo()
    {
        base.InitDefaultCameraInfo();

        // Defaults look straight down, with position and size passed through the orthographic
        // range checks before being used.
        camera_pos = CheckOrthographicCameraPosition(GetCameraTargetPosChange());
        camera_dir = Vector3.down;
        orthographicSize = CheckOrthographicCameraSize(GetOrthographicSize());
    }

    // 镜头换动 到镜头中心位置
    public override void IntoView(System.Action action, bool b_render = false)
    {
        // 为空
        if (camera23D == null)
        {
            // Without a camera, the callback still runs at once, so callers waiting for it are not
            // left hanging.
            if (action != null)
                action.Invoke();

            return;
        }

        // 初始化参数
        InitCameraInfo();

        Vector3 curpos = camera23D.transform.position;
        // Detaching from the parent could move the camera, so its world position is read first and
        // written back afterwards.
        camera23D.transform.parent = null;
        camera23D.transform.position = curpos;

        // When the animation ends, the camera state is saved into the data before the caller's
        // callback runs. b_first is cleared right after the animation starts, not after it
        // finishes.
        System.Action action_end = new System.Action(() =>
        {
            // 抽取镜头信息
            ExtractCameraInfo();

            // 响应
            if (action != null)
                action.Invoke();
        });

        // 开启动画
        DoCamera2D(orthographicSize, camera_pos, camera_dir, action_end, b_render);

        // 第一次进入清空
        b_first = false;
    }

    #endregion
}
