/*
 * Routes single-pointer down, drag and up events to per-state handlers of the 2D house editor,
 * picked by the current drawstate. Each of the three routers first checks
 * controlmng.editor_editor_type: only e_on_use and e_liulan reach the state switch, and every
 * other type sends the event to the camera handler of the same phase. drawstate is read again on
 * every event, so if a handler changes the state during a gesture, the later drag and up events go
 * to the new state's handlers. OnClick flips between the two fill-screen states. OnFreeDownOne
 * records a free-state press as a plane point, together with the object and control hit-tested at
 * that point.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class HouseEditorControl2D : EditorControl2D
{
    /// <summary>
    /// Plane point of the last press handled in free state, as converted by
    /// ScreenPoint2ToPlanePoint2MM, not the raw screen position. Here it is written only by
    /// OnFreeDownOne. It keeps its old value when that method returns early because touch_first is
    /// null. Any caller can read it, while only this class and its subclasses can set it.
    /// </summary>
    public Vector2 downpos { get; protected set; }
    // 用于触摸命令
    private void OnSingePointerDown(List<int> touch_ids, EditorControl.SingePointType t)
    {
        // Press router. Only the e_on_use and e_liulan editor types reach the per-state switch.
        // Any other type goes to the else branch, which treats the press as camera control
        // whatever drawstate holds. None of the press handlers below receive touch_ids or the
        // point type, so any touch data they use comes from fields such as touch_first.
        if (controlmng.editor_editor_type == EditorEditorType.e_on_use || controlmng.editor_editor_type == EditorEditorType.e_liulan)
        {
            // The press is routed by the drawstate current at this moment. The drag and up routers
            // read drawstate again, so a press handler that calls SetState sends the rest of the
            // gesture to the new state's handlers.
            switch (drawstate)
            {
                case Scene2DState.free:
                    OnFreeDownOne();
                    break;
                case Scene2DState.ctrl_camera:
                    OnCtrlCameraDownOne();
                    break;
                // Presses in graphics_identify are dropped here, and the drag and up routers drop
                // this state as well.
                case Scene2DState.graphics_identify:
                    break;
                case Scene2DState.fill_screen_ui:
                    OnFillScreenUIDownOne();
                    break;
                case Scene2DState.fill_screen:
                    OnFillScreenDownOne();
                    break;
                case Scene2DState.drawline_2d:
                    OnDrawLineDownOne();
                    break;
                // These five drawing states share one press handler and pass it nothing. Any
                // difference between them during the press must therefore come from drawstate or
                // other fields read inside OnDrawPolygonDownOne.
                case Scene2DState.drawrect_2d:
                case Scene2DState.draw_L_wall:
                case Scene2DState.draw_tu_wall:
                case Scene2DState.draw_ao_wall:
                case Scene2DState.draw_sjx_wall:
                    OnDrawPolygonDownOne();
                    break;
                // add_dw and add_pc ignore presses, and both states are also ignored on drag and
                // up below.
                case Scene2DState.add_dw:
                    break;
                case Scene2DState.add_pc:
                    break;
                // From here on, most states map one-to-one to a press handler. The drag and up
                // routers repeat the same mapping with their DragOne and UpOne counterparts, so a
                // state added here needs matching cases in both.
                case Scene2DState.on_drag_dw_start:
                    OnDragDWStartDownOne();
                    break;
                case Scene2DState.on_drag_dw_end:
                    OnDragDWEndDownOne();
                    break;
                case Scene2DState.on_drag_pc_start:
                    OnDragPCStartDownOne();
                    break;
                case Scene2DState.on_drag_pc_end:
                    OnDragPCEndDownOne();
                    break;
                case Scene2DState.on_drag_pc_change_width1:
                    OnDragPCChangeWidth1DownOne();
                    break;
                case Scene2DState.on_drag_pc_change_width2:
                    OnDragPCChangeWidth2DownOne();
                    break;
                case Scene2DState.on_drag_pc_change_width3:
                    OnDragPCChangeWidth3DownOne();
                    break;
                case Scene2DState.move_dw:
                    OnMoveDWDownOne();
                    break;
                case Scene2DState.move_pc:
                    OnMovePCDownOne();
                    break;
                case Scene2DState.movewall_point:
                    OnMoveWallPointDownOne();
                    break;
                case Scene2DState.movewall_line:
                    OnMoveWallLineDownOne();
                    break;
                case Scene2DState.move_model:
                    OnMoveModelDownOne();
                    break;
                // on_inditu gets no touch ids on press. Its drag handler is the only drag case
                // that receives them.
                case Scene2DState.on_inditu:
                    OnInDiTuDownOne();
                    break;
                // All six add_move_* states share the single press handler OnTouchMoveDown, but
                // each has its own handler on drag and on release. Adding a kind therefore means
                // one extra label here and a separate case in each later router.
                case Scene2DState.add_move_zhuzi:
                case Scene2DState.add_move_yandao:
                case Scene2DState.add_move_baoguan:
                case Scene2DState.add_move_ditai:
                case Scene2DState.add_move_hengliang:
                case Scene2DState.add_move_halfwall:
                    OnTouchMoveDown();
                    break;
                // The straight-prism handle states pair each handle name with its own handler. The
                // model handle states further down follow the same eight names with a separate set
                // of handlers.
                case Scene2DState.on_ctrl_straight_prism_bound_left_down:
                    OnMoveStraightPrismCtrlLeftDownDownOne();
                    break;
                case Scene2DState.on_ctrl_straight_prism_bound_left_center:
                    OnMoveStraightPrismCtrlLeftCenterDownOne();
                    break;
                case Scene2DState.on_ctrl_straight_prism_bound_left_up:
                    OnMoveStraightPrismCtrlLeftUpDownOne();
                    break;
                case Scene2DState.on_ctrl_straight_prism_bound_up_center:
                    OnMoveStraightPrismCtrlUpCenterDownOne();
                    break;
                case Scene2DState.on_ctrl_straight_prism_bound_right_up:
                    OnMoveStraightPrismCtrlRightUpDownOne();
                    break;
                case Scene2DState.on_ctrl_straight_prism_bound_right_center:
                    OnMoveStraightPrismCtrlRightCenterDownOne();
                    break;
                case Scene2DState.on_ctrl_straight_prism_bound_right_down:
                    OnMoveStraightPrismCtrlRightDownDownOne();
                    break;
                case Scene2DState.on_ctrl_straight_prism_bound_down_center:
                    OnMoveStraightPrismCtrlDownCenterDownOne();
                    break;
                case Scene2DState.on_ctrl_straight_prism_rotate:
                    OnMoveStraightPrismCtrlRotateDownOne();
                    break;
                case Scene2DState.on_ctrl_model_rotate://模型旋转
                    OnMoveModelCtrlRotateDownOne();
                    break;
                case Scene2DState.on_ctrl_straight_prism_line_start:
                    OnMoveStraightPrismLineStartCtrlDownOne();
                    break;
                case Scene2DState.on_ctrl_straight_prism_line_end:
                    OnMoveStraightPrismLineEndCtrlDownOne();
                    break;
                // The four openline node states each route to their own node handler. They have
                // the same one-to-one counterparts on drag and release.
                case Scene2DState.ctrl_openline_arc_node:
                    OnMoveLineArcNodeCtrlDownOne();
                    break;
                case Scene2DState.ctrl_openline_bse_node1:
                    OnMoveLineBSENode1CtrlDownOne();
                    break;
                case Scene2DState.ctrl_openline_bse_node2:
                    OnMoveLineBSENode2CtrlDownOne();
                    break;
                case Scene2DState.ctrl_openline_sin_node:
                    OnMoveLineSinNodeCtrlDownOne();
                    break;
                case Scene2DState.on_ctrl_model_bound_left_down:
                    OnMoveModelCtrlLeftDownDownOne();
                    break;
                case Scene2DState.on_ctrl_model_bound_left_center:
                    OnMoveModelCtrlLeftCenterDownOne();
                    break;
                case Scene2DState.on_ctrl_model_bound_left_up:
                    OnMoveModelCtrlLeftUpDownOne();
                    break;
                case Scene2DState.on_ctrl_model_bound_up_center:
                    OnMoveModelCtrlUpCenterDownOne();
                    break;
                case Scene2DState.on_ctrl_model_bound_right_up:
                    OnMoveModelCtrlRightUpDownOne();
                    break;
                case Scene2DState.on_ctrl_model_bound_right_center:
                    OnMoveModelCtrlRightCenterDownOne();
                    break;
                case Scene2DState.on_ctrl_model_bound_right_down:
                    OnMoveModelCtrlRightDownDownOne();
                    break;
                case Scene2DState.on_ctrl_model_bound_down_center:
                    OnMoveModelCtrlDownCenterDownOne();
                    break;
                // The two wall-width states close the list, and the same pair closes the drag and
                // up routers.
                case Scene2DState.on_dragchange_wall_width_down:
                    OnChangeWallWidthDownDownOne();
                    break;
                case Scene2DState.on_dragchange_wall_width_up:
                    OnChangeWallWidthUpDownOne();
                    break;
                // A state not listed above falls here and the press is dropped. Unlike an
                // unsupported editor type, this path has no camera fallback.
                default:
                    {
                        break;
                    }
            }
        }
        else
        {
            // For any editor type other than e_on_use and e_liulan, every press drives the camera,
            // whatever the drawing state.
            OnCtrlCameraDownOne();
        }
    }

    /// <summary>
    /// Drag router, with the same editor-type gate and state list as the press router. It selects
    /// the handler from drawstate at the moment of each drag event, which may differ from the state
    /// at press if a press handler changed it.
    /// </summary>
    void OnSingePointerDrag(List<int> touch_ids, EditorControl.SingePointType t)
    {
        if (controlmng.editor_editor_type == EditorEditorType.e_on_use || controlmng.editor_editor_type == EditorEditorType.e_liulan)
        {
            switch (drawstate)
            {
                case Scene2DState.free:
                    OnFreeDragOne();
                    break;
                case Scene2DState.ctrl_camera:
                    OnCtrlCameraDragOne();
                    break;
                // Dragging in graphics_identify does nothing, matching its press and release.
                case Scene2DState.graphics_identify:
                    break;
                case Scene2DState.fill_screen_ui:
                    OnFillScreenUIDragOne();
                    break;
                case Scene2DState.fill_screen:
                    OnFillScreenDragOne();
                    break;
                // Line drawing gets no touch ids while dragging. Only its release handler receives
                // them.
                case Scene2DState.drawline_2d:
                    OnDrawLineDragOne();
                    break;
                // The five polygon-style states share one drag handler, just as they share one
                // press handler.
                case Scene2DState.drawrect_2d:
                case Scene2DState.draw_L_wall:
                case Scene2DState.draw_tu_wall:
                case Scene2DState.draw_ao_wall:
                case Scene2DState.draw_sjx_wall:
                    OnDrawPolygonDragOne();
                    break;
                // add_dw and add_pc stay inert during drag too.
                case Scene2DState.add_dw:
                    break;
                case Scene2DState.add_pc:
                    break;
                case Scene2DState.on_drag_dw_start:
                    OnDragDWStartDragOne();
                    break;
                case Scene2DState.on_drag_dw_end:
                    OnDragDWEndDragOne();
                    break;
                case Scene2DState.on_drag_pc_start:
                    OnDragPCStartDragOne();
                    break;
                case Scene2DState.on_drag_pc_end:
                    OnDragPCEndDragOne();
                    break;
                case Scene2DState.on_drag_pc_change_width1:
                    OnDragPCChangeWidth1DragOne();
                    break;
                case Scene2DState.on_drag_pc_change_width2:
                    OnDragPCChangeWidth2DragOne();
                    break;
                case Scene2DState.on_drag_pc_change_width3:
                    OnDragPCChangeWidth3DragOne();
                    break;
                case Scene2DState.move_dw:
                    OnMoveDWDragOne();
                    break;
                case Scene2DState.move_pc:
                    OnMovePCDragOne();
                    break;
                case Scene2DState.movewall_point:
                    OnMoveWallPointDragOne();
                    break;
                case Scene2DState.movewall_line:
                    OnMoveWallLineDragOne();
                    break;
                case Scene2DState.move_model:
                    OnMoveModelDragOne();
                    break;
                // on_inditu is the only drag case that receives touch_ids. Its press and release
                // handlers take no arguments.
                case Scene2DState.on_inditu:
                    OnInDiTuDragOne(touch_ids);
                    break;
                // The press router sends every add_move_* state to OnTouchMoveDown, but here each
                // kind has its own drag handler.
                case Scene2DState.add_move_zhuzi:
                    OnAddTouchDragZhuZi();
                    break;
                case Scene2DState.add_move_yandao:
                    OnAddTouchDragYanDao();
                    break;
                case Scene2DState.add_move_baoguan:
                    OnAddTouchDragBaoGuan();
                    break;
                case Scene2DState.add_move_ditai:
                    OnAddTouchDragDiTai();
                    break;
                case Scene2DState.add_move_hengliang:
                    OnAddTouchDragHengLiang();
                    break;
                case Scene2DState.add_move_halfwall:
                    OnAddTouchDragHalfWall();
                    break;
                // The handle-drag states below mirror the press router case by case, swapping
                // DownOne for DragOne in each handler name.
                case Scene2DState.on_ctrl_straight_prism_bound_left_down:
                    OnMoveStraightPrismCtrlLeftDownDragOne();
                    break;
                case Scene2DState.on_ctrl_straight_prism_bound_left_center:
                    OnMoveStraightPrismCtrlLeftCenterDragOne();
                    break;
                case Scene2DState.on_ctrl_straight_prism_bound_left_up:
                    OnMoveStraightPrismCtrlLeftUpDragOne();
                    break;
                case Scene2DState.on_ctrl_straight_prism_bound_up_center:
                    OnMoveStraightPrismCtrlUpCenterDragOne();
                    break;
                case Scene2DState.on_ctrl_straight_prism_bound_right_up:
                    OnMoveStraightPrismCtrlRightUpDragOne();
                    break;
                case Scene2DState.on_ctrl_straight_prism_bound_right_center:
                    OnMoveStraightPrismCtrlRightCenterDragOne();
                    break;
                case Scene2DState.on_ctrl_straight_prism_bound_right_down:
                    OnMoveStraightPrismCtrlRightDownDragOne();
                    break;
                case Scene2DState.on_ctrl_straight_prism_bound_down_center:
                    OnMoveStraightPrismCtrlDownCenterDragOne();
                    break;
                case Scene2DState.on_ctrl_straight_prism_rotate:
                    OnMoveStraightPrismCtrlRotateDragOne();
                    break;
                case Scene2DState.on_ctrl_model_rotate://模型旋转
                    OnMoveModelCtrlRotateDragOne();
                    break;
                case Scene2DState.on_ctrl_straight_prism_line_start:
                    OnMoveStraightPrismLineStartCtrlDragOne();
                    break;
                case Scene2DState.on_ctrl_straight_prism_line_end:
                    OnMoveStraightPrismLineEndCtrlDragOne();
                    break;
                case Scene2DState.ctrl_openline_arc_node:
                    OnMoveLineArcNodeCtrlDragOne();
                    break;
                case Scene2DState.ctrl_openline_bse_node1:
                    OnMoveLineBSENode1CtrlDragOne();
                    break;
                case Scene2DState.ctrl_openline_bse_node2:
                    OnMoveLineBSENode2CtrlDragOne();
                    break;
                case Scene2DState.ctrl_openline_sin_node:
                    OnMoveLineSinNodeCtrlDragOne();
                    break;
                case Scene2DState.on_ctrl_model_bound_left_down:
                    OnMoveModelCtrlLeftDownDragOne();
                    break;
                case Scene2DState.on_ctrl_model_bound_left_center:
                    OnMoveModelCtrlLeftCenterDragOne();
                    break;
                case Scene2DState.on_ctrl_model_bound_left_up:
                    OnMoveModelCtrlLeftUpDragOne();
                    break;
                case Scene2DState.on_ctrl_model_bound_up_center:
                    OnMoveModelCtrlUpCenterDragOne();
                    break;
                case Scene2DState.on_ctrl_model_bound_right_up:
                    OnMoveModelCtrlRightUpDragOne();
                    break;
                case Scene2DState.on_ctrl_model_bound_right_center:
                    OnMoveModelCtrlRightCenterDragOne();
                    break;
                case Scene2DState.on_ctrl_model_bound_right_down:
                    OnMoveModelCtrlRightDownDragOne();
                    break;
                case Scene2DState.on_ctrl_model_bound_down_center:
                    OnMoveModelCtrlDownCenterDragOne();
                    break;
                case Scene2DState.on_dragchange_wall_width_down:
                    OnChangeWallWidthDownDragOne();
                    break;
                case Scene2DState.on_dragchange_wall_width_up:
                    OnChangeWallWidthUpDragOne();
                    break;
                // Drag events in an unlisted state are dropped with no camera fallback.
                default:
                    {
                        break;
                    }
            }
        }
        else
        {
            // Outside the two gated editor types, dragging always pans through the camera handler.
            OnCtrlCameraDragOne();
        }
    }


    /// <summary>
    /// Release router, sharing the gate and state list of the two above. It routes by drawstate at
    /// release time, which can differ from the state at press if a press or drag handler called
    /// SetState.
    /// </summary>
    void OnSingePointerUp(List<int> touch_ids, EditorControl.SingePointType t)
    {
        if (controlmng.editor_editor_type == EditorEditorType.e_on_use || controlmng.editor_editor_type == EditorEditorType.e_liulan)
        {
            switch (drawstate)
            {
                case Scene2DState.free:
                    OnFreeUpOne();
                    break;
                case Scene2DState.ctrl_camera:
                    OnCtrlCameraUpOne();
                    break;
                case Scene2DState.graphics_identify:
                    break;
                case Scene2DState.fill_screen_ui:
                    OnFillScreenUIUpOne();
                    break;
                case Scene2DState.fill_screen:
                    OnFillScreenUpOne();
                    break;
                // On release, line drawing and polygon drawing both receive touch_ids. Their press
                // and drag handlers get none.
                case Scene2DState.drawline_2d:
                    OnDrawLineUpOne(touch_ids);
                    break;
                case Scene2DState.drawrect_2d:
                case Scene2DState.draw_L_wall:
                case Scene2DState.draw_tu_wall:
                case Scene2DState.draw_ao_wall:
                case Scene2DState.draw_sjx_wall:
                    OnDrawPolygonUpOne(touch_ids);
                    break;
                // add_dw and add_pc ignore release, as they ignore press and drag.
                case Scene2DState.add_dw:
                    break;
                case Scene2DState.add_pc:
                    break;
                case Scene2DState.on_drag_dw_start:
                    OnDragDWStartUpOne();
                    break;
                case Scene2DState.on_drag_dw_end:
                    OnDragDWEndUpOne();
                    break;
                case Scene2DState.on_drag_pc_start:
                    OnDragPCStartUpOne();
                    break;
                case Scene2DState.on_drag_pc_end:
                    OnDragPCEndUpOne();
                    break;
                case Scene2DState.on_drag_pc_change_width1:
                    OnDragPCChangeWidth1UpOne();
                    break;
                case Scene2DState.on_drag_pc_change_width2:
                    OnDragPCChangeWidth2UpOne();
                    break;
                case Scene2DState.on_drag_pc_change_width3:
                    OnDragPCChangeWidth3UpOne();
                    break;
                case Scene2DState.move_dw:
                    OnMoveDWUpOne();
                    break;
                case Scene2DState.move_pc:
                    OnMovePCUpOne();
                    break;
                case Scene2DState.movewall_point:
                    OnMoveWallPointUpOne();
                    break;
                case Scene2DState.movewall_line:
                    OnMoveWallLineUpOne();
                    break;
                case Scene2DState.move_model:
                    OnMoveModelUpOne();
                    break;
                // on_inditu release takes no touch ids, although its drag handler does.
                case Scene2DState.on_inditu:
                    OnInDiTuUpOne();
                    break;
                // Each add_move_* kind ends in its own release handler, paired with the drag
                // handler of the same kind. All six started from the shared OnTouchMoveDown on
                // press.
                case Scene2DState.add_move_zhuzi:
                    OnAddTouchEndDragZhuZi();
                    break;
                case Scene2DState.add_move_yandao:
                    OnAddTouchEndDragYanDao();
                    break;
                case Scene2DState.add_move_baoguan:
                    OnAddTouchEndDragBaoGuan();
                    break;
                case Scene2DState.add_move_ditai:
                    OnAddTouchEndDragDiTai();
                    break;
                case Scene2DState.add_move_hengliang:
                    OnAddTouchEndDragHengLiang();
                    break;
                case Scene2DState.add_move_halfwall:
                    OnAddTouchEndDragHalfWall();
                    break;
                // The handle-release states mirror the press and drag mappings exactly, with UpOne
                // in place of DownOne or DragOne.
                case Scene2DState.on_ctrl_straight_prism_bound_left_down:
                    OnMoveStraightPrismCtrlLeftDownUpOne();
                    break;
                case Scene2DState.on_ctrl_straight_prism_bound_left_center:
                    OnMoveStraightPrismCtrlLeftCenterUpOne();
                    break;
                case Scene2DState.on_ctrl_straight_prism_bound_left_up:
                    OnMoveStraightPrismCtrlLeftUpUpOne();
                    break;
                case Scene2DState.on_ctrl_straight_prism_bound_up_center:
                    OnMoveStraightPrismCtrlUpCenterUpOne();
                    break;
                case Scene2DState.on_ctrl_straight_prism_bound_right_up:
                    OnMoveStraightPrismCtrlRightUpUpOne();
                    break;
                case Scene2DState.on_ctrl_straight_prism_bound_right_center:
                    OnMoveStraightPrismCtrlRightCenterUpOne();
                    break;
                case Scene2DState.on_ctrl_straight_prism_bound_right_down:
                    OnMoveStraightPrismCtrlRightDownUpOne();
                    break;
                case Scene2DState.on_ctrl_straight_prism_bound_down_center:
                    OnMoveStraightPrismCtrlDownCenterUpOne();
                    break;
                case Scene2DState.on_ctrl_straight_prism_rotate:
                    OnMoveStraightPrismCtrlRotateUpOne();
                    break;
                case Scene2DState.on_ctrl_model_rotate://模型旋转
                    OnMoveModelCtrlRotateUpOne();
                    break;
                case Scene2DState.on_ctrl_straight_prism_line_start:
                    OnMoveStraightPrismLineStartCtrlUpOne();
                    break;
                case Scene2DState.on_ctrl_straight_prism_line_end:
                    OnMoveStraightPrismLineEndCtrlUpOne();
                    break;
                case Scene2DState.ctrl_openline_arc_node:
                    OnMoveLineArcNodeCtrlUpOne();
                    break;
                case Scene2DState.ctrl_openline_bse_node1:
                    OnMoveLineBSENode1CtrlUpOne();
                    break;
                case Scene2DState.ctrl_openline_bse_node2:
                    OnMoveLineBSENode2CtrlUpOne();
                    break;
                case Scene2DState.ctrl_openline_sin_node:
                    OnMoveLineSinNodeCtrlUpOne();
                    break;
                case Scene2DState.on_ctrl_model_bound_left_down:
                    OnMoveModelCtrlLeftDownUpOne();
                    break;
                case Scene2DState.on_ctrl_model_bound_left_center:
                    OnMoveModelCtrlLeftCenterUpOne();
                    break;
                case Scene2DState.on_ctrl_model_bound_left_up:
                    OnMoveModelCtrlLeftUpUpOne();
                    break;
                case Scene2DState.on_ctrl_model_bound_up_center:
                    OnMoveModelCtrlUpCenterUpOne();
                    break;
                case Scene2DState.on_ctrl_model_bound_right_up:
                    OnMoveModelCtrlRightUpUpOne();
                    break;
                case Scene2DState.on_ctrl_model_bound_right_center:
                    OnMoveModelCtrlRightCenterUpOne();
                    break;
                case Scene2DState.on_ctrl_model_bound_right_down:
                    OnMoveModelCtrlRightDownUpOne();
                    break;
                case Scene2DState.on_ctrl_model_bound_down_center:
                    OnMoveModelCtrlDownCenterUpOne();
                    break;
                case Scene2DState.on_dragchange_wall_width_down:
                    OnChangeWallWidthDownUpOne();
                    break;
                case Scene2DState.on_dragchange_wall_width_up:
                    OnChangeWallWidthUpUpOne();
                    break;
                // A release in an unlisted state is dropped with no camera fallback.
                default:
                    {
                        break;
                    }
            }
        }
        else
        {
            // For other editor types, release always goes to the camera handler, completing the
            // camera gesture begun by the press.
            OnCtrlCameraUpOne();
        }
    }

    /// <summary>
    /// Toggles between fill_screen and fill_screen_ui through SetState, and a click in any other
    /// state changes nothing. For example, a click in fill_screen moves to fill_screen_ui, and a
    /// second click moves back to fill_screen. This check does not look at the editor type.
    /// </summary>
    protected override void OnClick()
    {
        if (drawstate == Scene2DState.fill_screen)
        {
            SetState(Scene2DState.fill_screen_ui);

        }
        else if (drawstate == Scene2DState.fill_screen_ui)
        {
            SetState(Scene2DState.fill_screen);
        }
    }
    /// <summary>
    /// Press handler for the free state. It converts the first touch into a plane point, hit-tests
    /// that point once for a scene object and once for a control, and stores both results with
    /// downpos. All three fields are filled from the same point, so after this method they describe
    /// the same press.
    /// </summary>
    void OnFreeDownOne()
    {
        // With no first touch, the method returns before writing anything, so down_obj, ctlsub and
        // downpos keep their values from the previous press.
        if (touch_first == null)
            return;
        // Both hit tests and downpos use this converted plane point rather than the screen
        // position. The raw screen coordinates of the press are not stored anywhere here.
        Vector2 t = ScreenPoint2ToPlanePoint2MM(touch_first.GetTouchPosition());
        down_obj = CheckRayObj(t);
        // The control hit test runs on the same point as the object test. A press can therefore
        // set both down_obj and ctlsub at once, and later handlers have to decide which takes
        // priority.
        ctlsub = CheckRayCtrlObj(t);
        downpos = t;
    }
}
