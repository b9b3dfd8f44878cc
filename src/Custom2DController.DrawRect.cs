/*
 * Handles press, drag and release for many states of a 2D wall-editing controller. It covers
 * choosing an edit state when a drag begins in the free state, panning and pinch-zooming the
 * camera, toggling fill-screen, and drawing single lines and preset polygon outlines. It also
 * covers custom contour polygons, whole closed shapes and box selection. Each state has Down, Drag
 * and Up handlers that share fields: a Down handler usually snaps the pointer with
 * CheckRayPos(true) and stores a start point in temp_down_draw_pol or temp_list, a Drag handler
 * rebuilds a preview in cur_temp_draw_line_mm or temp_list, and an Up handler commits it into
 * temp_draw_line_mm or parent.kit and often returns to free through SetState. The Down handler
 * must run first, because the Drag and Up handlers read what it set up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DrawObjs;
using UnityEngine;
using Debug = UnityEngine.Debug;

public partial class CustomWallController2D : CustomWallControllerBase
{
    #region drag free state

    /// <summary>
    /// Chooses which edit state a drag in the free state switches to. If a control handle (ctlsub)
    /// was hit, the choice depends only on the runtime type of the first selected object and
    /// ctlsub.type. Without a handle, it depends on down_obj and the current selection. Handle
    /// types that don't match any listed case leave the state unchanged.
    /// </summary>
    private void OnFreeDragOne()
    {
        if (ctlsub != null)
        {
            // Only curent_choose[0] is examined here, so handles always act on the first selected
            // object even when several are selected.
            if (curent_choose.Count > 0 && curent_choose[0] != null)
            {
                var _t = curent_choose[0];
                if (_t is CustomLine2D)
                {
                    var t = _t as CustomLine2D;
                    if (t == null)
                        return;

                    // Line node handles map one to one onto the node-move states of the same name.
                    if (ctlsub.type == ControlPointType.on_move_arc_node)
                    {
                        SetState(Custom2DState.on_move_arc_node);
                    }
                    else if (ctlsub.type == ControlPointType.on_move_bse_node1)
                    {
                        SetState(Custom2DState.on_move_bse_node1);
                    }
                    else if (ctlsub.type == ControlPointType.on_move_bse_node2)
                    {
                        SetState(Custom2DState.on_move_bse_node2);
                    }
                    else if (ctlsub.type == ControlPointType.on_move_sin_node)
                    {
                        SetState(Custom2DState.on_move_sin_node);
                    }
                }
                else if (_t is CustomArea2D)
                {
                    var t = _t as CustomArea2D;
                    if (t == null)
                        return;

                    // Area handles cover start uv, width, length, jx_o, rotate and anchor, each
                    // with its own area state.
                    if (ctlsub.type == ControlPointType.on_move_plane_start_uv)
                    {
                        SetState(Custom2DState.move_area_start_uv);
                    }
                    else if (ctlsub.type == ControlPointType.on_ctrl_close_width)
                    {
                        SetState(Custom2DState.on_ctrl_close_area_width);
                    }
                    else if (ctlsub.type == ControlPointType.on_ctrl_close_length)
                    {
                        SetState(Custom2DState.on_ctrl_close_area_length);
                    }
                    else if (ctlsub.type == ControlPointType.on_ctrl_close_jx_o)
                    {
                        SetState(Custom2DState.on_ctrl_close_area_jx_o);
                    }
                    else if (ctlsub.type == ControlPointType.on_ctrl_close_rotate)
                    {
                        // The rotate setup runs before the state switch, so it is in place when
                        // the rotate state begins handling input.
                        OnRotateCloseAreaDownOne();
                        SetState(Custom2DState.on_ctrl_close_area_rotate);
                    }
                    else if (ctlsub.type == ControlPointType.on_ctrl_close_anchor)
                    {
                        SetState(Custom2DState.on_ctrl_close_area_anchor);
                    }
                }
                else if (_t is CustomPXLineClose2D)
                {
                    var t = _t as CustomPXLineClose2D;
                    if (t == null)
                        return;

                    // Closed PX lines use the same handle types as areas (except start uv) but
                    // enter the px_ variants of each state.
                    if (ctlsub.type == ControlPointType.on_ctrl_close_width)
                    {
                        SetState(Custom2DState.on_ctrl_close_px_width);
                    }
                    else if (ctlsub.type == ControlPointType.on_ctrl_close_length)
                    {
                        SetState(Custom2DState.on_ctrl_close_px_length);
                    }
                    else if (ctlsub.type == ControlPointType.on_ctrl_close_jx_o)
                    {
                        SetState(Custom2DState.on_ctrl_close_px_jx_o);
                    }
                    else if (ctlsub.type == ControlPointType.on_ctrl_close_rotate)
                    {
                        OnRotateClosePXDownOne();
                        SetState(Custom2DState.on_ctrl_close_px_rotate);
                    }
                    else if (ctlsub.type == ControlPointType.on_ctrl_close_anchor)
                    {
                        SetState(Custom2DState.on_ctrl_close_px_anchor);
                    }
                }
                else if (_t is CustomPXLineOpen2D)
                {
                    var t = _t as CustomPXLineOpen2D;
                    if (t == null)
                        return;

                    // Open PX lines accept the line node handles and also the anchor handle, which
                    // shares the closed-PX anchor state.
                    if (ctlsub.type == ControlPointType.on_move_arc_node)
                    {
                        SetState(Custom2DState.on_move_arc_node);
                    }
                    else if (ctlsub.type == ControlPointType.on_move_bse_node1)
                    {
                        SetState(Custom2DState.on_move_bse_node1);
                    }
                    else if (ctlsub.type == ControlPointType.on_move_bse_node2)
                    {
                        SetState(Custom2DState.on_move_bse_node2);
                    }
                    else if (ctlsub.type == ControlPointType.on_move_sin_node)
                    {
                        SetState(Custom2DState.on_move_sin_node);
                    }
                    else if (ctlsub.type == ControlPointType.on_ctrl_close_anchor)
                    {
                        SetState(Custom2DState.on_ctrl_close_px_anchor);
                    }
                }
                else if (_t is PlaneJGG)
                {
                    var t = _t as PlaneJGG;
                    if (t == null)
                        return;

                    // Each of the four PlaneJGG edge handles moves the matching edge line state.
                    if (ctlsub.type == ControlPointType.move_jgg_top_line)
                    {
                        SetState(Custom2DState.move_jgg_top_line);
                    }
                    else if (ctlsub.type == ControlPointType.move_jgg_bottom_line)
                    {
                        SetState(Custom2DState.move_jgg_bottom_line);
                    }
                    else if (ctlsub.type == ControlPointType.move_jgg_left_line)
                    {
                        SetState(Custom2DState.move_jgg_left_line);
                    }
                    else if (ctlsub.type == ControlPointType.move_jgg_right_line)
                    {
                        SetState(Custom2DState.move_jgg_right_line);
                    }
                }
            }
        }
        else
        {
            // With no handle hit, the drag edits something only when the pressed object is already
            // selected. A PlateHoleZhenLieItem2D is the exception, since it can drag its owner.
            // Every other case, including an empty selection, pans the camera.
            if (curent_choose != null && curent_choose.Count > 0)
            {
                if (curent_choose.Contains(down_obj))
                {
                    // Dragging a selected CustomLine2D changes no state here; only down_obj is
                    // cleared below.
                    if (!(down_obj is CustomLine2D))
                    {
                        if (down_obj is CustomPoint2D)
                        {
                            SetState(Custom2DState.move_point);
                        }
                        else if (down_obj is CustomLieLine)
                        {
                            SetState(Custom2DState.move_custom_lie_line);
                        }
                        else if (down_obj is CustomHangLine)
                        {
                            SetState(Custom2DState.move_custom_hang_line);
                        }
                        else if (down_obj is CustomArea2D)
                        {
                            // A selected area moves only if CheckCanMoveCustomArea allows it.
                            // Otherwise the state stays free.
                            if (CheckCanMoveCustomArea(down_obj as CustomArea2D))
                            {
                                OnMoveCloseAreaDownOne();
                                SetState(Custom2DState.on_move_close_area);
                            }
                        }
                        else if (down_obj is CustomPXLineClose2D)
                        {
                            // Closed and open PX lines both use the same move-close-px setup and
                            // state.
                            OnMoveClosePXDownOne();
                            SetState(Custom2DState.on_move_close_px);
                        }
                        else if (down_obj is CustomPXLineOpen2D)
                        {
                            OnMoveClosePXDownOne();
                            SetState(Custom2DState.on_move_close_px);
                        }
                        else if (down_obj is PXOpenLinePoint2D)
                        {
                            // A PXOpenLinePoint2D runs its point-move setup before entering
                            // move_point_px.
                            OnMovePXPointDownOne();
                            SetState(Custom2DState.move_point_px);
                        }
                        else
                        {
                            SetState(Custom2DState.ctrl_camera);
                        }
                    }
                }
                else if (down_obj is PlateHoleZhenLieItem2D)
                {
                    // Pressing an unselected array item drags the selected object that owns it.
                    // The owner is found by comparing the item's zl with the zl in that object's
                    // data.
                    var t = down_obj as PlateHoleZhenLieItem2D;
                    if (t != null)
                    {
                        bool isArea = false;
                        bool isPX = false;
                        // The scan stops at the first match, so at most one of isArea and isPX
                        // becomes true. Selected objects with missing links in their chain are
                        // skipped.
                        for (int i = 0; i < curent_choose.Count; i++)
                        {
                            if (curent_choose[i] is CustomArea2D)
                            {
                                var c = curent_choose[i] as CustomArea2D;
                                if (c == null || c.mng == null)
                                    continue;

                                var mng = c.mng as CustomCloseLineAreaMesh;
                                if (mng == null || mng.info == null || mng.info.data == null || mng.info.data.zl == null)
                                    continue;

                                if (t.zl == mng.info.data.zl)
                                {
                                    isArea = true;
                                    break;
                                }
                            }
                            else if (curent_choose[i] is CustomPXLineClose2D)
                            {
                                var c = curent_choose[i] as CustomPXLineClose2D;
                                if (c == null || c.line == null || c.line.parent == null || c.line.parent.data == null || c.line.parent.data.zl == null)
                                    continue;

                                if (t.zl == c.line.parent.data.zl)
                                {
                                    isPX = true;
                                    break;
                                }
                            }
                            else if (curent_choose[i] is CustomPXLineOpen2D)
                            {
                                // An open PX line reaches its data three parent levels above its
                                // line, so every link in that chain is checked first.
                                var c = curent_choose[i] as CustomPXLineOpen2D;
                                if (c == null || c.line == null || c.line.parent == null || c.line.parent.parent == null || c.line.parent.parent.parent == null || c.line.parent.parent.parent.data == null || c.line.parent.parent.parent.data.zl == null)
                                    continue;

                                if (t.zl == c.line.parent.parent.parent.data.zl)
                                {
                                    isPX = true;
                                    break;
                                }
                            }
                        }

                        // For example, if the selection holds an area whose mng.info.data.zl
                        // equals t.zl, the drag moves that whole area. If no selected object
                        // matches, the camera is panned instead.
                        if (isArea)
                        {
                            OnMoveCloseAreaDownOne();
                            SetState(Custom2DState.on_move_close_area);
                        }
                        else if (isPX)
                        {
                            OnMoveClosePXDownOne();
                            SetState(Custom2DState.on_move_close_px);
                        }
                        else
                        {
                            SetState(Custom2DState.ctrl_camera);
                        }
                    }
                    else
                    {
                        SetState(Custom2DState.ctrl_camera);
                    }
                }
                else
                {
                    SetState(Custom2DState.ctrl_camera);
                }
            }
            else
            {
                SetState(Custom2DState.ctrl_camera);
            }

            // down_obj is cleared once the drag decision is made in this branch, so later handlers
            // do not reuse the press target.
            down_obj = null;
        }
    }
    #endregion

    /// <summary>
    /// Handles a release in the free state. With a handle, only a rotate handle is dropped by
    /// clearing ctlsub; other handles keep ctlsub set. Without a handle, the release counts as a
    /// click.
    /// </summary>
    private void OnFreeUpOne()
    {
        if (ctlsub != null)
        {
            if (ctlsub.type == ControlPointType.on_ctrl_close_rotate)
            {
                ctlsub = null;
            }
        }
        else
        {
            // The object under the release point is hit-tested again. It is added to the selection
            // only if it is the same object that was pressed, so pressing on one object and
            // releasing over another selects nothing.
            Vector2 mm = ScreenToWorldPoint_Orthographic(mousePosition);
            DrawObjs.DrawObj2Dnew checkObj = CheckRayObj(mm);
            if (down_obj == checkObj)
            {
                AddCurentChoose(down_obj);
            }

            SetState(Custom2DState.free);
        }

        down_obj = null;

    }

    #region ctrl or move camera
    private void OnCtrlCameraDownOne()
    {
    }

    /// <summary>
    /// With no touches (mouse input), any drag pans the camera while keeping a point's world
    /// position. A single touch does nothing. With two or more touches, only the first two tracked
    /// positions are compared to decide between pan and zoom.
    /// </summary>
    private void OnCtrlCameraDragOne(List<int> touch_ids)
    {
        if (Input.touchCount == 0)
        {
            ChangeCameraPosAndKeepPointWorldPos();
        }
        else
        {
            if (touch_ids.Count == 1)
            {

            }
            else if (touch_ids.Count >= 2)
            {
                // These old and current positions of the first two touches must already be
                // recorded before a two-finger drag reaches this point.
                var pos1 = oldTouchPos1.Value;
                var pos2 = oldTouchPos2.Value;
                var _pos1 = curTouchPos1.Value;
                var _pos2 = curTouchPos2.Value;

                Vector2 v11 = (_pos1 - pos1);
                Vector2 v22 = (_pos2 - pos2);

                // Normalized displacements give a direction-only comparison. Both fingers moving
                // right gives a dot of 1, which pans; fingers moving apart gives -1, which zooms.
                // A finger that doesn't move normalizes to a zero vector, so the dot is 0 and the
                // gesture zooms.
                float dot = Vector2.Dot(v11.normalized, v22.normalized);
                //方向近似则移动 ，否则 缩放
                if (dot > 0)
                {
                    OnMoveCamreaDragTwo();
                }
                else
                {
                    OnZoomCameraDragTwo();
                }
            }
        }
    }

    /// <summary>
    /// Camera control ends only once touch_ids is empty, so lifting one of two fingers keeps the
    /// state.
    /// </summary>
    private void OnCtrlCameraUpOne(List<int> touch_ids)
    {
        if (touch_ids.Count != 0)
        {
            return;
        }

        SetState(Custom2DState.free);
    }

    #endregion

    private void OnMoveCamreaDragTwo()
    {
        ChangeCameraPosAndKeepPointWorldPos();
    }

    /// <summary>
    /// Zooms around the midpoint of the current touches by the ratio of old to current finger
    /// distance. Spreading from 100 to 200 pixels gives a scale of 0.5; pinching from 200 to 100
    /// gives 2.
    /// </summary>
    private void OnZoomCameraDragTwo()
    {

        Vector2 oldPos1 = oldTouchPos1.Value;
        Vector2 oldPos2 = oldTouchPos2.Value;
        Vector2 curPos1 = curTouchPos1.Value;
        Vector2 curPos2 = curTouchPos2.Value;

        float x22 = (Vector2.Distance(oldPos1, oldPos2));
        float x1 = (Vector2.Distance(curPos1, curPos2));

        float scale = (x22 / x1);
        var zoomCenter = (curPos1 + curPos2) * 0.5f;
        ChangeCameraSizeAndKeepPointWorldPos_Zoom(scale, zoomCenter);
    }

    /// <summary>
    /// The fill-screen pair works like a tap toggle. A press arms b_on_fill_screen_click and any
    /// drag disarms it while moving the camera. A release then switches state only if no drag
    /// happened.
    /// </summary>
    private void OnFillScreenUIDownOne()
    {
        b_on_fill_screen_click = true;
    }
    private void OnFillScreenUIDragOne(List<int> touch_ids)
    {
        b_on_fill_screen_click = false;
        OnCtrlCameraDragOne(touch_ids);
    }

    private void OnFillScreenUIUpOne()
    {
        // From the UI variant, a tap switches to fill_screen; the mirror handlers below switch
        // back to fill_screen_ui.
        if (b_on_fill_screen_click)
        {
            SetState(Custom2DState.fill_screen);
        }
    }

    private void OnFillScreenDownOne()
    {
        b_on_fill_screen_click = true;
    }
    private void OnFillScreenDragOne(List<int> touch_ids)
    {
        b_on_fill_screen_click = false;
        OnCtrlCameraDragOne(touch_ids);
    }

    private void OnFillScreenUpOne()
    {
        if (b_on_fill_screen_click)
        {
            SetState(Custom2DState.fill_screen_ui);
        }
    }

    /// <summary>
    /// Starts a single straight line as a zero-length segment from the snapped press point to
    /// itself, rounded with GeometryHelper.ToInt. Dragging then moves only its end.
    /// </summary>
    private void OnDrawLineDownOne()
    {
        CheckRayPos(true);
        temp_down_draw_pol = adsorption_mm;
        var line = LineOpen.Get(Data.Common.EnumLineType.straight, GeometryHelper.ToInt(temp_down_draw_pol), GeometryHelper.ToInt(temp_down_draw_pol));
        cur_temp_draw_line_mm.Add(line);
    }

    private void OnDrawLineDragOne()
    {
        if (cur_temp_draw_line_mm == null)
            return;

        if (cur_temp_draw_line_mm.Count == 0)
            return;

        // Only the first preview line is updated; later entries, if any, are left as they are.
        var line = cur_temp_draw_line_mm[0];
        if (line == null)
            return;

        CheckRayPos(true);
        var adsorption = GeometryHelper.ToInt(adsorption_mm);
        // The snapped end is rounded to integers before use, so the preview matches what is
        // committed.
        line.SetEnd(adsorption);

        LoopTakeObserve();
    }
    /// <summary>
    /// Moves the preview lines into temp_draw_line_mm and clears the preview. The whole list is
    /// then passed through Tool.Line.SpirtLines and replaced by its result before the parent is
    /// notified.
    /// </summary>
    private void OnDrawLineUpOne()
    {
        temp_draw_line_mm.AddRange(cur_temp_draw_line_mm);
        cur_temp_draw_line_mm.Clear();
        temp_draw_line_mm = Tool.Line.SpirtLines(temp_draw_line_mm);
        parent.OnChangeTempLine();
    }

    #region draw polygon

    /// <summary>
    /// Polygon drawing only records the snapped start corner on press; the outline is built during
    /// the drag.
    /// </summary>
    private void OnDrawPolygonDownOne()
    {
        CheckRayPos(true);
        temp_down_draw_pol = adsorption_mm;
    }

    /// <summary>
    /// On each drag event, the preview is rebuilt from scratch from the outline between the start
    /// and the current snapped point. Each vertex connects to the next, and the modulo closes the
    /// last one back to the first: a rectangle gives 4 lines, the last joining list[3] to list[0].
    /// An empty outline gives no lines.
    /// </summary>
    private void OnDrawPolygonDragOne()
    {
        CheckRayPos(true);
        var adsorption = adsorption_mm;
        List<Vector2> list = GetPolygonByDrawWallType(temp_down_draw_pol, adsorption);
        list = GeometryHelper.ToInt(list);
        cur_temp_draw_line_mm = new List<LineOpen>();
        for (int i = 0; i < list.Count; i++)
        {
            cur_temp_draw_line_mm.Add(LineOpen.Get(Data.Common.EnumLineType.straight, list[i], list[(i + 1) % list.Count]));
        }

        LoopTakeObserve();
    }

    /// <summary>
    /// Commits exactly as a line does: the preview is appended, the list is passed through
    /// SpirtLines, and the parent is notified.
    /// </summary>
    private void OnDrawPolygonUpOne()
    {
        temp_draw_line_mm.AddRange(cur_temp_draw_line_mm);
        cur_temp_draw_line_mm.Clear();
        temp_draw_line_mm = Tool.Line.SpirtLines(temp_draw_line_mm);
        parent.OnChangeTempLine();
    }

    /// <summary>
    /// Returns the vertices, in drawing order, of a preset outline spanned by corners p1 and p2,
    /// chosen by drawstate. The list is empty when the corners are equal or drawstate is none of
    /// the five shapes.
    /// </summary>
    public List<Vector2> GetPolygonByDrawWallType(Vector2 p1, Vector2 p2)
    {

        List<Vector2> list = new List<Vector2>();

        if (GeometryHelper.CheckEqual(p1, p2))
            return list;

        switch (drawstate)
        {
            // With p1=(0,0) and p2=(6,4), the rectangle is (0,0),(0,4),(6,4),(6,0).
            case Custom2DState.drawrect_2d:
                list.Add(p1);
                list.Add(new Vector2(p1.x, p2.y));
                list.Add(p2);
                list.Add(new Vector2(p2.x, p1.y));
                break;
            // With p1=(0,0) and p2=(6,4), the L shape is (0,0),(0,4),(6,4),(6,2),(3,2),(3,0),
            // which removes the quarter between the midpoint and corner (6,0).
            case Custom2DState.draw_L:

                list.Add(p1);
                list.Add(new Vector2(p1.x, p2.y));
                list.Add(p2);
                list.Add(new Vector2(p2.x, (p1.y + p2.y) * 0.5f));

                list.Add(new Vector2((p1.x + p2.x) * 0.5f, (p1.y + p2.y) * 0.5f));
                list.Add(new Vector2((p1.x + p2.x) * 0.5f, p1.y));

                break;
            // With p1=(0,0) and p2=(6,4), this gives
            // (0,2),(2,2),(2,0),(4,0),(4,2),(6,2),(6,4),(0,4). The middle third reaches from half
            // height down to p1.y, while the outer thirds stop at half height.
            case Custom2DState.draw_tu:
                list.Add(new Vector2(p1.x, (p1.y + p2.y) * 0.5f));

                list.Add(new Vector2((p1.x + ((p2.x - p1.x) / 3)), (p1.y + p2.y) * 0.5f));
                list.Add(new Vector2((p1.x + ((p2.x - p1.x) / 3)), p1.y));
                list.Add(new Vector2((p1.x + ((p2.x - p1.x) / 3) * 2), p1.y));
                list.Add(new Vector2((p1.x + ((p2.x - p1.x) / 3) * 2), (p1.y + p2.y) * 0.5f));


                list.Add(new Vector2(p2.x, (p1.y + p2.y) * 0.5f));
                list.Add(p2);
                list.Add(new Vector2(p1.x, p2.y));
                break;
            // With p1=(0,0) and p2=(6,4), this gives
            // (0,0),(2,0),(2,2),(4,2),(4,0),(6,0),(6,4),(0,4). The middle third is notched from
            // p1.y up to half height.
            case Custom2DState.draw_ao:
                list.Add(p1);
                list.Add(new Vector2((p1.x + ((p2.x - p1.x) / 3)), p1.y));
                list.Add(new Vector2((p1.x + ((p2.x - p1.x) / 3)), (p1.y + p2.y) * 0.5f));
                list.Add(new Vector2((p1.x + ((p2.x - p1.x) / 3) * 2), (p1.y + p2.y) * 0.5f));
                list.Add(new Vector2((p1.x + ((p2.x - p1.x) / 3) * 2), p1.y));
                list.Add(new Vector2(p2.x, p1.y));
                list.Add(p2);
                list.Add(new Vector2(p1.x, p2.y));
                break;
            // A right triangle with its right angle at (p2.x, p1.y); for p1=(0,0) and p2=(6,4) it
            // is (0,0),(6,4),(6,0).
            case Custom2DState.draw_sjx:
                list.Add(p1);
                list.Add(p2);
                list.Add(new Vector2(p2.x, p1.y));
                break;
        }

        return list;
    }


    #endregion

    #region draw custom polygon
    /// <summary>
    /// Filled asynchronously by the contour view's callback. It stays null until that callback runs
    /// with a non-empty result.
    /// </summary>
    public List<List<Vector2>> custom_polygons { get; private set; }
    /// <summary>
    /// 绘制自定义画布
    /// </summary>
    private void OnSetStateDrawCustomPolygon()
    {
        // The view is opened asynchronously, so the callback may run after this method returns.
        // temp_list is reset straight away, without waiting for the callback.
        custom_polygons = null;
        UIMgr.Instance.Open("ContourRecognitionView", false, obj2 =>
        {
            obj2.GetComponent<VelviTra.ContourRecognitionView.ContourRecognitionView>().Init(v =>
            {
                // A null or empty result cancels drawing and returns to free.
                if (v == null || v.Count == 0)
                {
                    SetState(Custom2DState.free);
                    return;
                }

                custom_polygons = new List<List<Vector2>>();
                for (int i = 0; i < v.Count; i++)
                {
                    if (v[i] != null)
                    {
                        // Each contour is offset outward by 10 and then inward by 10. The result
                        // can hold several polygons, and all of them are kept.
                        var k = ClipperHelper.Offset(new List<List<Vector2>>() { v[i] }, 10, 1f);
                        k = ClipperHelper.Offset(k, -10, 1f);

                        for (int t = 0; t < k.Count; t++)
                        {
                            for (int l = 0; l < k[t].Count; l++)
                            {
                                var _v = k[t][l];
                                // Each vertex is scaled by 100, has its y sign flipped, and is
                                // rounded. For example, (1.234, 0.5) becomes (123, -50).
                                k[t][l] = new Vector2(Mathf.RoundToInt(_v.x * 100), Mathf.RoundToInt(-_v.y * 100));
                            }
                        }


                        custom_polygons.AddRange(k);
                    }
                }
            });
        });

        temp_list = new List<Vector2>();
    }

    public List<Vector2> temp_list { get; set; }

    /// <summary>
    /// Returns the snapped point that CheckRayPos(true) leaves in adsorption_mm.
    /// </summary>
    private Vector2 CheckDrawCustomPolygonPoint(Vector2 v)
    {
        CheckRayPos(true);
        return adsorption_mm;
    }

    /// <summary>
    /// Appends the snapped press point. temp_list must have been created by
    /// OnSetStateDrawCustomPolygon first.
    /// </summary>
    private void OnDrawCustomPolygonDownOne()
    {
        Vector2 mm = ScreenToWorldPoint_Orthographic(mousePosition);
        mm = CheckDrawCustomPolygonPoint(mm);
        temp_list.Add(mm);
    }

    private void OnDrawCustomPolygonDragOne()
    {
        LoopTakeObserve();
        Vector2 mm = ScreenToWorldPoint_Orthographic(mousePosition);
        mm = CheckDrawCustomPolygonPoint(mm);

        // temp_list never grows past two points: the first drag adds the second point, and later
        // drags overwrite it.
        if (temp_list.Count == 1)
        {
            temp_list.Add(mm);
        }
        else if (temp_list.Count == 2)
        {
            temp_list[temp_list.Count - 1] = mm;
        }
    }

    /// <summary>
    /// Returns to free before handing the two points and the contours to the parent.
    /// custom_polygons can still be null if the view has not answered yet.
    /// </summary>
    private void OnDrawCustomPolygonUpOne()
    {
        SetState(Custom2DState.free);
        if (parent == null)
            return;

        parent.ApplyComponentZaoXing(this, temp_list, custom_polygons);
    }
    #endregion
    #region draw custom ellipse rect shapes
    /// <summary>
    /// Whole shapes start a fresh two-point list holding the snapped press corner.
    /// </summary>
    private void OnDrawPolygonWholeDownOne()
    {
        CheckRayPos(true);

        temp_down_draw_pol = adsorption_mm;

        temp_list = new List<Vector2>();
        temp_list.Add(adsorption_mm);
    }

    private void OnDrawPolygonWholeDragOne()
    {
        CheckRayPos(true);
        var adsorption = adsorption_mm;

        LoopTakeObserve();

        // As with custom polygons, the second entry is added once and then overwritten on each
        // drag.
        if (temp_list.Count == 1)
        {
            temp_list.Add(adsorption);
        }
        else if (temp_list.Count == 2)
        {
            temp_list[temp_list.Count - 1] = adsorption;
        }
    }

    /// <summary>
    /// Fits a closed shape of type t to the axis-aligned box of the two points. The shape is
    /// centred in the box, with rotation 0, and is added to parent.kit. Nothing is added when the
    /// list is missing, does not hold exactly two points, has points equal within a tolerance of 2,
    /// or rounds to zero width or length.
    /// </summary>
    private void OnDrawPolygonWholeUpOne(Data.Common.EnumLineType t)
    {
        SetState(Custom2DState.free);

        if (temp_list == null)
            return;

        if (temp_list.Count != 2)
        {
            temp_list = null;
            return;
        }

        if (GeometryHelper.CheckEqual(temp_list[0], temp_list[1], 2))
            return;

        // For points (10.4,20) and (50.6,5), the bounds round to minx 10, maxx 51, miny 5 and maxy
        // 20. That gives width 41, length 15 and centre (30.5,12.5).
        int minx = Mathf.RoundToInt(GeometryHelper.GetMinX(temp_list));
        int maxx = Mathf.RoundToInt(GeometryHelper.GetMaxX(temp_list));
        int miny = Mathf.RoundToInt(GeometryHelper.GetMinY(temp_list));
        int maxy = Mathf.RoundToInt(GeometryHelper.GetMaxY(temp_list));
        // temp_list is dropped once the bounds are read, so the next shape starts clean.
        temp_list = null;

        if (parent == null || parent.kit == null)
            return;

        int width = maxx - minx;
        int length = maxy - miny;

        if (width == 0 || length == 0)
            return;

        var _pos = new Vector2((minx + maxx) * 0.5f, (miny + maxy) * 0.5f);
        int ro = 0;
        byte lu = 0;

        LineClose _line = null;

        switch (t)
        {
            case Data.Common.EnumLineType.lineclose_ellipse:
                _line = LineClose.Get(Data.Common.EnumLineType.lineclose_ellipse, LineClose.CconversionParameterString(_pos, ro, width, length, lu));
                break;
            case Data.Common.EnumLineType.lineclose_rect:
                // The rectangle passes 4 as an extra parameter after the shared position,
                // rotation, size and lu values.
                _line = LineClose.Get(Data.Common.EnumLineType.lineclose_rect, LineCloseRect.CconversionParameterString(_pos, ro, width, length, lu, 4));
                break;
            case Data.Common.EnumLineType.lineclose_wjx:

                // cos(2π/10) is about 0.809, so a length of 100 gives xx of about 55.28. Divided
                // by 2.61803 that is about 21.11, which rounds to 21 and is passed after the count
                // 5.
                var xx = (length / (1 + Mathf.Cos(2 * Mathf.PI / 10)));
                var hh = 2.61803f;
                _line = LineClose.Get(Data.Common.EnumLineType.lineclose_wjx, LineCloseWJX.CconversionParameterString(_pos, ro, width, length, lu, 5, Mathf.RoundToInt(xx / hh)));

                break;
            // lineclose_max and any other type leave _line null, so the method returns without
            // changing the kit.
            case Data.Common.EnumLineType.lineclose_max:
                break;
            default:
                break;
        }

        if (_line == null)
            return;

        // After the line is added, info is re-initialized if present, then the kit itself, and
        // only then is the parent notified.
        parent.kit.AddCustomAreaCloseLine(_line);
        if (parent.kit.info != null)
        {
            parent.kit.info.Init();
        }
        parent.kit.Init();
        parent.OnChange();
    }

    /// <summary>
    /// The ellipse, rectangle and wjx tools share the whole-shape press and drag handlers; only the
    /// type passed on release differs.
    /// </summary>
    private void OnDrawEllipseDownOne()
    {
        OnDrawPolygonWholeDownOne();
    }

    private void OnDrawEllipseDragOne()
    {
        OnDrawPolygonWholeDragOne();
    }

    private void OnDrawEllipseUpOne()
    {
        OnDrawPolygonWholeUpOne(Data.Common.EnumLineType.lineclose_ellipse);
    }

    private void OnDrawRectDownOne()
    {
        OnDrawPolygonWholeDownOne();
    }

    private void OnDrawRectDragOne()
    {
        OnDrawPolygonWholeDragOne();
    }

    private void OnDrawRectUpOne()
    {
        OnDrawPolygonWholeUpOne(Data.Common.EnumLineType.lineclose_rect);
    }

    private void OnDrawWJXDownOne()
    {
        OnDrawPolygonWholeDownOne();
    }

    private void OnDrawWJXDragOne()
    {
        OnDrawPolygonWholeDragOne();
    }

    private void OnDrawWJXUpOne()
    {
        OnDrawPolygonWholeUpOne(Data.Common.EnumLineType.lineclose_wjx);
    }

    #endregion

    #region kuangxuan

    /// <summary>
    /// A snapshot of the selection taken when box selection changes.
    /// </summary>
    public List<DrawObjs.DrawObj2Dnew> temp_choose { get; private set; }

    /// <summary>
    /// Copies the current selection into temp_choose and records the runtime type of its first
    /// object in t_kuangxuan. With an empty selection, temp_choose ends up empty and t_kuangxuan
    /// keeps its previous value.
    /// </summary>
    private void OnChangeKuangXuanDo()
    {
        if (temp_choose == null)
        {
            temp_choose = new List<DrawObjs.DrawObj2Dnew>();
        }

        temp_choose.Clear();
        if (curent_choose != null && curent_choose.Count > 0 && curent_choose[0] != null)
        {
            t_kuangxuan = curent_choose[0].GetType();
            temp_choose.AddRange(curent_choose);
        }
    }

    /// <summary>
    /// A box-selection press records the pointer without snapping. The screen position goes into
    /// adsorption_sp, and its world conversion goes into adsorption_mm, raypos_mm and the start
    /// point. b_drag is reset to false.
    /// </summary>
    private void OnKuangXuanDownOne()
    {
        Vector2 vec3 = new Vector2(mousePosition.x, mousePosition.y);

        adsorption_sp = vec3;
        adsorption_mm = ScreenToWorldPoint_Orthographic(adsorption_sp);
        raypos_mm = (ScreenToWorldPoint_Orthographic(vec3));

        temp_down_draw_pol = adsorption_mm;
        b_drag = false;
    }

    #endregion
}
