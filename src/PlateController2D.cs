/*
 * Turns pointer, touch and mouse-wheel input over a top-down orthographic view of a plate into
 * edits of the plate's holes, points, lines and chamfers, and into camera pans and zooms. Every
 * press, drag and release goes through one shared mode value, drawstate. The handler that runs
 * depends on that mode and on whether two or more pointers are down. Free-mode handlers switch the
 * mode on the first drag, so the rest of the gesture reaches a dedicated mover. Drag handlers
 * convert the pointer to plate millimetres, snap it to nearby geometry measured in screen pixels,
 * apply it to the selection with a light refresh, and the release commits once through
 * OnChangeData. Drawing modes collect vertices in temp_list and build new hole data on release,
 * while the public Change, Set and Ctrl methods apply panel edits to the current selection and
 * report them to plateController.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Plate;
using Tool;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the editing mode machine for the 2D plate view. The selection lives in curent_choose and
/// the mode in drawstate. Both are changed through SetCurentChoose and SetState, so plateController
/// is told about every change.
/// </summary>
public class PlateController2D : PlateControllerBase
{
    /// <summary>
    /// Follows the pointer during drags through LoopTakeObserve and is shown or hidden every tick
    /// by CheckOnDragObserve. It is destroyed together with this controller.
    /// </summary>
    [SerializeField] CustomPlateGLObserve2D observe;

    /// <summary>
    /// Object hit under the pointer at a free-mode press. A following drag moves it only if it is
    /// already the selection. A release without a control-point hit makes it the new selection, and
    /// a null hit clears the selection.
    /// </summary>
    DrawObjs.DrawObj2Dnew downobj = null;

    /// <summary>
    /// No extra start-up work here; the base class does it all.
    /// </summary>
    protected override void OnStartDo()
    {
        base.OnStartDo();
    }
    protected override void OnTickDo()
    {
        // Base tick work runs first, then the observe view's visibility is brought in line with
        // the current drawstate and b_draw_drag.
        base.OnTickDo();

        CheckOnDragObserve();
    }
    protected override void OnDestroyDo()
    {
        base.OnDestroyDo();

        // The observe object is a separate scene object, so its whole GameObject is removed here
        // rather than left in the scene after this controller goes away.
        if (observe != null)
            Destroy(observe.gameObject);
    }



    /// <summary>
    /// One-finger touch and the left mouse button feed the same three handlers. touch_ids carries
    /// the active pointers, and its count alone separates editing from two-finger camera control.
    /// </summary>
    public override void ActionTouchOneDown(UnityEngine.EventSystems.PointerEventData eventData, List<int> touch_ids)
    {
        OnPointerDownOne(touch_ids);
    }
    /// <summary>
    /// Touch drags share the left-button drag path, including the guard that drops the event in
    /// which the finger count changes.
    /// </summary>
    public override void ActionTouchOneDrag(UnityEngine.EventSystems.PointerEventData eventData, List<int> touch_ids)
    {
        OnDragOne(touch_ids);
    }
    public override void ActionTouchOneUp(UnityEngine.EventSystems.PointerEventData eventData, List<int> touch_ids)
    {
        OnPointerUpOne(touch_ids);
    }

    /// <summary>
    /// Mouse presses reach the same press handler as touches; with a mouse, touch_ids holds a
    /// single id, so the editing branch is taken.
    /// </summary>
    public override void ActionMouseLeftDown(UnityEngine.EventSystems.PointerEventData eventData, List<int> touch_ids)
    {
        OnPointerDownOne(touch_ids);
    }
    public override void ActionMouseLeftDrag(UnityEngine.EventSystems.PointerEventData eventData, List<int> touch_ids)
    {
        OnDragOne(touch_ids);
    }
    public override void ActionMouseLeftUp(UnityEngine.EventSystems.PointerEventData eventData, List<int> touch_ids)
    {
        OnPointerUpOne(touch_ids);
    }

    /// <summary>
    /// The middle and right mouse buttons are accepted but do nothing in the 2D view; all six
    /// handlers below are empty.
    /// </summary>
    public override void ActionMouseCenterDown(UnityEngine.EventSystems.PointerEventData eventData, List<int> touch_ids)
    {

    }
    public override void ActionMouseCenterDrag(UnityEngine.EventSystems.PointerEventData eventData, List<int> touch_ids)
    {

    }
    public override void ActionMouseCenterUp(UnityEngine.EventSystems.PointerEventData eventData, List<int> touch_ids)
    {

    }

    public override void ActionMouseRightDown(UnityEngine.EventSystems.PointerEventData eventData, List<int> touch_ids)
    {

    }
    public override void ActionMouseRightDrag(UnityEngine.EventSystems.PointerEventData eventData, List<int> touch_ids)
    {

    }
    public override void ActionMouseRightUp(UnityEngine.EventSystems.PointerEventData eventData, List<int> touch_ids)
    {

    }

    /// <summary>
    /// The wheel is handled apart from the press/drag/release machine, so it zooms in any
    /// drawstate, including while drawing.
    /// </summary>
    public override void ActionScroll(UnityEngine.EventSystems.PointerEventData eventData)
    {
        OnScroll(eventData);
    }

    /// <summary>
    /// Handles every press. It refreshes the tracked pointer data, runs the press handler for the
    /// current drawstate, then stores the positions as the previous ones for the next drag.
    /// </summary>
    void OnPointerDownOne(List<int> touch_ids)
    {
        // Runs before dispatch so the handlers read this event's pointer data.
        UpdateCurOldTouchPosition(touch_ids);

        // Two or more active pointers mean a camera gesture. The per-mode editing handlers are
        // then skipped, and only the camera-capable modes react in the second switch.
        var b_move_camera = touch_ids.Count >= 2;
        if (!b_move_camera)
        {
            // Each editing mode has its own press handler. Most of them record the press position
            // or clear a per-gesture "changed" flag. A mode without a case here ignores the press.
            switch (drawstate)
            {
                // A free-mode press only hit-tests; what the gesture becomes is decided on the
                // first drag.
                case PlateState2D.free://
                    OnFreeDownOne();
                    break;
                case PlateState2D.draw_line://
                    OnDrawLineDownOne();
                    break;
                case PlateState2D.draw_rect://
                    OnDrawRectDownOne();
                    break;
                case PlateState2D.draw_wjx://
                    OnDrawWJXDownOne();
                    break;
                case PlateState2D.draw_ellipse://
                    OnDrawEllipseDownOne();
                    break;
                case PlateState2D.draw_custom_polygon://
                    OnDrawCustomPolygonDownOne();
                    break;
                case PlateState2D.cut_line://
                    OnCutLineDownOne();
                    break;
                // The camera press handler is empty, but the case keeps the mode from falling
                // through to nothing-at-all.
                case PlateState2D.ctrl_camera://
                    OnCtrlCameraDownOne();
                    break;
                case PlateState2D.fill_screen://
                    OnFillScreenDownOne();
                    break;
                case PlateState2D.fill_screen_ui://
                    OnFillScreenUIDownOne();
                    break;

                case PlateState2D.move_point://
                    OnMovePointDownOne();
                    break;
                case PlateState2D.on_ctrl_plate_line_arc_node://
                    OnMoveLineArcNodeDownOne();
                    break;
                case PlateState2D.on_ctrl_plate_line_bse_node1://
                    OnMoveLineBSENode1DownOne();
                    break;
                case PlateState2D.on_ctrl_plate_line_bse_node2://
                    OnMoveLineBSENode2DownOne();
                    break;
                case PlateState2D.on_ctrl_plate_line_sin_node://
                    OnMoveLineSinNodeDownOne();
                    break;
                case PlateState2D.move_hole://
                    OnMoveHoleDownOne();
                    break;
                case PlateState2D.move_hole_zhenlie_item://
                    OnMoveHoleZhenLieItemDownOne();
                    break;
                case PlateState2D.move_hole_whole://
                    OnMoveHoleWholeDownOne();
                    break;
                case PlateState2D.move_hole_anchor_leftup://
                    OnMoveHoleAnchorLeftUpDownOne();
                    break;
                case PlateState2D.move_hole_anchor_leftdown://
                    OnMoveHoleAnchorLeftDownDownOne();
                    break;
                case PlateState2D.move_hole_anchor_rightup://
                    OnMoveHoleAnchorRightUpDownOne();
                    break;
                case PlateState2D.move_hole_anchor_rightdown://
                    OnMoveHoleAnchorRightDownDownOne();
                    break;
                case PlateState2D.move_hole_pivot://
                    OnMoveHolePivotDownOne();
                    break;
                case PlateState2D.move_hole_whole_anchor://
                    OnChangeHoleWholeAnchorDownOne();
                    break;
                case PlateState2D.ctrl_hole_whole_length://
                    OnChangeHoleWholeLengthDownOne();
                    break;
                case PlateState2D.ctrl_hole_whole_width://
                    OnChangeHoleWholeWidthDownOne();
                    break;
                case PlateState2D.ctrl_hole_whole_jx_o://
                    OnChangeHoleWholeJXODownOne();
                    break;
                case PlateState2D.on_ctrl_cham_arc_r://
                    Onon_ctrl_cham_arc_rDownOne();
                    break;
                case PlateState2D.on_ctrl_cham_un_arc_r://
                    Onon_ctrl_cham_un_arc_rDownOne();
                    break;
                case PlateState2D.on_ctrl_cham_cut_pl://
                    Onon_ctrl_cham_cut_plDownOne();
                    break;
                case PlateState2D.on_ctrl_cham_cut_nl://
                    Onon_ctrl_cham_cut_nlDownOne();
                    break;
                case PlateState2D.on_ctrl_cham_orthogonal_pl://
                    Onon_ctrl_cham_orthogonal_plDownOne();
                    break;
                case PlateState2D.on_ctrl_cham_orthogonal_nl://
                    Onon_ctrl_cham_orthogonal_nlDownOne();
                    break;
            }
        }
        // With several fingers down, free and ctrl_camera share the camera press handler, and both
        // fill-screen modes keep their own click tracking. Every other mode ignores the press
        // until fingers are lifted.
        if (b_move_camera)
        {
            switch (drawstate)
            {
                case PlateState2D.free://
                case PlateState2D.ctrl_camera://
                    OnCtrlCameraDownOne();
                    break;
                case PlateState2D.fill_screen://
                    OnFillScreenDownOne();
                    break;
                case PlateState2D.fill_screen_ui://
                    OnFillScreenUIDownOne();
                    break;
            }
        }

        // Recorded last so the next drag compares against where the pointers were at this press.
        UpdateOldTouchPosition();
    }

    /// <summary>
    /// Handles every drag event. It uses the same mode dispatch as a press, plus a guard that
    /// throws away the event in which the number of pointers changed.
    /// </summary>
    void OnDragOne(List<int> touch_ids)
    {
        // Only the current positions are refreshed here; the previous ones stay as the last event
        // left them, which is what the deltas are measured against.
        UpdateCurTouchPosition(touch_ids);
        // When a finger is added or lifted mid-gesture, the stored previous positions belong to a
        // different set of touches. Going from one to two fingers would read as a large jump, so
        // the count and old positions are reset and this event does nothing else.
        if (old_touch_num != touch_ids.Count)
        {
            old_touch_num = touch_ids.Count;
            UpdateOldTouchPosition();
            return;
        }

        // Same pointer-count rule as on press: below two pointers the editing handlers run,
        // otherwise only the camera and fill-screen modes respond.
        var b_move_camera = touch_ids.Count >= 2;
        if (!b_move_camera)
        {
            switch (drawstate)
            {
                case PlateState2D.free://
                    // The first drag in free mode picks the real mode (control-point edit, object
                    // move or camera) and switches to it.
                    OnFreeDragOne();
                    break;
                case PlateState2D.draw_line://
                    OnDrawLineDragOne();
                    break;
                case PlateState2D.draw_rect://
                    OnDrawRectDragOne();
                    break;
                case PlateState2D.draw_wjx://
                    OnDrawWJXDragOne();
                    break;
                case PlateState2D.draw_ellipse://
                    OnDrawEllipseDragOne();
                    break;
                case PlateState2D.draw_custom_polygon://
                    OnDrawCustomPolygonDragOne();
                    break;
                case PlateState2D.cut_line://
                    OnCutLineDragOne();
                    break;
                // ctrl_camera receives the pointer list because it must tell a pan from a pinch.
                // The fill-screen modes reuse the same camera drag after cancelling their click.
                case PlateState2D.ctrl_camera://
                    OnCtrlCameraDragOne(touch_ids);
                    break;
                case PlateState2D.fill_screen://
                    OnFillScreenDragOne(touch_ids);
                    break;
                case PlateState2D.fill_screen_ui://
                    OnFillScreenUIDragOne(touch_ids);
                    break;

                // Every move and control-point handler below snaps or measures the pointer,
                // applies it to the selection, and refreshes without committing.
                case PlateState2D.move_point://
                    OnMovePointDragOne();
                    break;
                case PlateState2D.on_ctrl_plate_line_arc_node://
                    OnMoveLineArcNodeDragOne();
                    break;
                case PlateState2D.on_ctrl_plate_line_bse_node1://
                    OnMoveLineBSENode1DragOne();
                    break;
                case PlateState2D.on_ctrl_plate_line_bse_node2://
                    OnMoveLineBSENode2DragOne();
                    break;
                case PlateState2D.on_ctrl_plate_line_sin_node://
                    OnMoveLineSinNodeDragOne();
                    break;
                case PlateState2D.move_hole://
                    OnMoveHoleDragOne();
                    break;
                case PlateState2D.move_hole_zhenlie_item://
                    OnMoveHoleZhenLieItemDragOne();
                    break;
                case PlateState2D.move_hole_whole://
                    OnMoveHoleWholeDragOne();
                    break;
                case PlateState2D.move_hole_anchor_leftup://
                    OnMoveHoleAnchorLeftUpDragOne();
                    break;
                case PlateState2D.move_hole_anchor_leftdown://
                    OnMoveHoleAnchorLeftDownDragOne();
                    break;
                case PlateState2D.move_hole_anchor_rightup://
                    OnMoveHoleAnchorRightUpDragOne();
                    break;
                case PlateState2D.move_hole_anchor_rightdown://
                    OnMoveHoleAnchorRightDownDragOne();
                    break;
                case PlateState2D.move_hole_pivot://
                    OnMoveHolePivotDragOne();
                    break;
                case PlateState2D.move_hole_whole_anchor://
                    OnChangeHoleWholeAnchorDragOne();
                    break;
                case PlateState2D.ctrl_hole_whole_length://
                    OnChangeHoleWholeLengthDragOne();
                    break;
                case PlateState2D.ctrl_hole_whole_width://
                    OnChangeHoleWholeWidthDragOne();
                    break;
                case PlateState2D.ctrl_hole_whole_jx_o://
                    OnChangeHoleWholeJXODragOne();
                    break;
                case PlateState2D.on_ctrl_cham_arc_r://
                    Onon_ctrl_cham_arc_rDragOne();
                    break;
                case PlateState2D.on_ctrl_cham_un_arc_r://
                    Onon_ctrl_cham_un_arc_rDragOne();
                    break;
                case PlateState2D.on_ctrl_cham_cut_pl://
                    Onon_ctrl_cham_cut_plDragOne();
                    break;
                case PlateState2D.on_ctrl_cham_cut_nl://
                    Onon_ctrl_cham_cut_nlDragOne();
                    break;
                case PlateState2D.on_ctrl_cham_orthogonal_pl://
                    Onon_ctrl_cham_orthogonal_plDragOne();
                    break;
                case PlateState2D.on_ctrl_cham_orthogonal_nl://
                    Onon_ctrl_cham_orthogonal_nlDragOne();
                    break;
            }
        }
        if (b_move_camera)
        {
            // A two-finger drag that starts in free mode only switches to ctrl_camera here. The
            // camera moves from the next drag event on.
            switch (drawstate)
            {
                case PlateState2D.free://
                    SetState(PlateState2D.ctrl_camera);
                    break;
                case PlateState2D.ctrl_camera://
                    OnCtrlCameraDragOne(touch_ids);
                    break;
                case PlateState2D.fill_screen://
                    OnFillScreenDragOne(touch_ids);
                    break;
                case PlateState2D.fill_screen_ui://
                    OnFillScreenUIDragOne(touch_ids);
                    break;
            }
        }

        // Stored after dispatch so every handler in this event saw the same old and current
        // positions.
        UpdateOldTouchPosition();
    }

    /// <summary>
    /// Handles every release. touch_ids here already excludes the lifted pointer, so lifting one of
    /// three fingers still leaves two and takes the camera branch.
    /// </summary>
    void OnPointerUpOne(List<int> touch_ids)
    {
        // Both current and previous positions are refreshed, so a release never produces a
        // movement delta of its own.
        UpdateCurOldTouchPosition(touch_ids);

        var b_move_camera = touch_ids.Count >= 2;
        if (!b_move_camera)
        {
            switch (drawstate)
            {
                // A release in free mode happens only when no drag changed the mode; this is where
                // a plain tap selects or clears.
                case PlateState2D.free://
                    OnFreeUpOne();
                    break;
                case PlateState2D.draw_line://
                    OnDrawLineUpOne();
                    break;
                case PlateState2D.draw_rect://
                    OnDrawRectUpOne();
                    break;
                case PlateState2D.draw_wjx://
                    OnDrawWJXUpOne();
                    break;
                case PlateState2D.draw_ellipse://
                    OnDrawEllipseUpOne();
                    break;
                case PlateState2D.draw_custom_polygon://
                    OnDrawCustomPolygonUpOne();
                    break;
                case PlateState2D.cut_line://
                    OnCutLineUpOne();
                    break;
                // Returns to free only when no pointer is left, so lifting one finger of a pinch
                // keeps the camera mode.
                case PlateState2D.ctrl_camera://
                    OnCtrlCameraUpOne(touch_ids);
                    break;
                case PlateState2D.fill_screen://
                    OnFillScreenUpOne();
                    break;
                case PlateState2D.fill_screen_ui://
                    OnFillScreenUIUpOne();
                    break;

                // Every move and control-point release clears the snap flags where used, returns
                // to free, and commits through OnChangeData only if the drag changed something.
                case PlateState2D.move_point://
                    OnMovePointUpOne();
                    break;
                case PlateState2D.on_ctrl_plate_line_arc_node://
                    OnMoveLineArcNodeUpOne();
                    break;
                case PlateState2D.on_ctrl_plate_line_bse_node1://
                    OnMoveLineBSENode1UpOne();
                    break;
                case PlateState2D.on_ctrl_plate_line_bse_node2://
                    OnMoveLineBSENode2UpOne();
                    break;
                case PlateState2D.on_ctrl_plate_line_sin_node://
                    OnMoveLineSinNodeUpOne();
                    break;
                case PlateState2D.move_hole://
                    OnMoveHoleUpOne();
                    break;
                case PlateState2D.move_hole_zhenlie_item://
                    OnMoveHoleZhenLieItemUpOne();
                    break;
                case PlateState2D.move_hole_whole://
                    OnMoveHoleWholeUpOne();
                    break;
                case PlateState2D.move_hole_anchor_leftup://
                    OnMoveHoleAnchorLeftUpUpOne();
                    break;
                case PlateState2D.move_hole_anchor_leftdown://
                    OnMoveHoleAnchorLeftDownUpOne();
                    break;
                case PlateState2D.move_hole_anchor_rightup://
                    OnMoveHoleAnchorRightUpUpOne();
                    break;
                case PlateState2D.move_hole_anchor_rightdown://
                    OnMoveHoleAnchorRightDownUpOne();
                    break;
                case PlateState2D.move_hole_pivot://
                    OnMoveHolePivotUpOne();
                    break;
                case PlateState2D.move_hole_whole_anchor://
                    OnChangeHoleWholeAnchorUpOne();
                    break;
                case PlateState2D.ctrl_hole_whole_length://
                    OnChangeHoleWholeLengthUpOne();
                    break;
                case PlateState2D.ctrl_hole_whole_width://
                    OnChangeHoleWholeWidthUpOne();
                    break;
                case PlateState2D.ctrl_hole_whole_jx_o://
                    OnChangeHoleWholeJXOUpOne();
                    break;
                case PlateState2D.on_ctrl_cham_arc_r://
                    Onon_ctrl_cham_arc_rUpOne();
                    break;
                case PlateState2D.on_ctrl_cham_un_arc_r://
                    Onon_ctrl_cham_un_arc_rUpOne();
                    break;
                case PlateState2D.on_ctrl_cham_cut_pl://
                    Onon_ctrl_cham_cut_plUpOne();
                    break;
                case PlateState2D.on_ctrl_cham_cut_nl://
                    Onon_ctrl_cham_cut_nlUpOne();
                    break;
                case PlateState2D.on_ctrl_cham_orthogonal_pl://
                    Onon_ctrl_cham_orthogonal_plUpOne();
                    break;
                case PlateState2D.on_ctrl_cham_orthogonal_nl://
                    Onon_ctrl_cham_orthogonal_nlUpOne();
                    break;
            }
        }
        // A release with two or more pointers still down can only end camera or fill-screen
        // handling. Editing modes wait for the last pointer.
        if (b_move_camera)
        {
            switch (drawstate)
            {
                case PlateState2D.free://
                case PlateState2D.ctrl_camera://
                    OnCtrlCameraUpOne(touch_ids);
                    break;
                case PlateState2D.fill_screen://
                    OnFillScreenUpOne();
                    break;
                case PlateState2D.fill_screen_ui://
                    OnFillScreenUIUpOne();
                    break;
            }
        }

        // Keeps the previous positions current even after a release, so a following drag of the
        // remaining fingers starts from here.
        UpdateOldTouchPosition();
    }

    #region Scroll
    /// <summary>
    /// Reads the legacy Input wheel axis and mouse position rather than the event data, and zooms
    /// around the cursor.
    /// </summary>
    void OnScroll(UnityEngine.EventSystems.PointerEventData eventData)
    {
        float mouseWheelInput = Input.GetAxis("Mouse ScrollWheel");
        if (mouseWheelInput != 0)
        {
            // The step scales with the current size so zooming feels proportional. Wheel 0.1 at
            // size 5 gives 0.1 × 5 × 0.9 = 0.45, and ChangeCameraSizeAndKeepPointWorldPos
            // subtracts it for a new size of 4.55. A negative wheel value grows the size instead.
            ChangeCameraSizeAndKeepPointWorldPos(mouseWheelInput * orthographicSize * 0.9f, (Vector2)Input.mousePosition);
        }
    }
    #endregion

    #region CameraObserve
    /// <summary>
    /// Places the observe object above the plate point under the pointer. Plate millimetres become
    /// world units by dividing by 1000, plate x maps to world x and plate y to world z, and the
    /// height copies the camera's.
    /// </summary>
    void LoopTakeObserve()
    {
        // With no camera or no observe object it does nothing, so drag handlers may call it
        // unconditionally.
        if (camera23D == null || observe == null)
            return;
        var ssp = new Vector2(mousePosition.x, mousePosition.y);
        var mouse_mm = ScreenToWorldPoint_Orthographic(ssp);

        // Example: a pointer over plate point (1200, 800) mm puts the object at (1.2, camera
        // height, 0.8).
        observe.transform.position = new Vector3(mouse_mm.x / 1000f, camera23D.transform.position.y, mouse_mm.y / 1000f);
    }
    /// <summary>
    /// Null-safe switch for the observe view, called every tick from CheckOnDragObserve.
    /// </summary>
    void ShowObserve(bool b)
    {
        if (observe != null)
            observe.ShowObserve(b);
    }
    /// <summary>
    /// Runs every tick. Drawing modes show the view only while a drag is in progress. Move and
    /// control-point modes show it for as long as the mode lasts. Free, camera and fill-screen
    /// modes hide it. Custom polygon, cut line and array-item moves have no case, so they leave the
    /// view as it was.
    /// </summary>
    void CheckOnDragObserve()
    {
        switch (drawstate)
        {
            case PlateState2D.free:
                ShowObserve(false);
                break;

            // For these four drawing modes b_draw_drag decides visibility: a press alone keeps it
            // hidden, and the first drag shows it until release.
            case PlateState2D.draw_line:
            case PlateState2D.draw_rect:
            case PlateState2D.draw_wjx:
            case PlateState2D.draw_ellipse:
                ShowObserve(b_draw_drag);
                break;

            case PlateState2D.ctrl_camera:
                ShowObserve(false);
                break;

            case PlateState2D.move_point:
                ShowObserve(true);
                break;
            case PlateState2D.on_ctrl_plate_line_arc_node:
                ShowObserve(true);
                break;
            case PlateState2D.on_ctrl_plate_line_bse_node1:
                ShowObserve(true);
                break;
            case PlateState2D.on_ctrl_plate_line_bse_node2:
                ShowObserve(true);
                break;
            case PlateState2D.on_ctrl_plate_line_sin_node:
                ShowObserve(true);
                break;
            case PlateState2D.move_hole:
                ShowObserve(true);
                break;
            case PlateState2D.move_hole_whole:
                ShowObserve(true);
                break;
            case PlateState2D.move_hole_pivot:
                ShowObserve(true);
                break;
            case PlateState2D.move_hole_anchor_leftup:
                ShowObserve(true);
                break;
            case PlateState2D.move_hole_anchor_leftdown:
                ShowObserve(true);
                break;
            case PlateState2D.move_hole_anchor_rightup:
                ShowObserve(true);
                break;
            case PlateState2D.move_hole_anchor_rightdown:
                ShowObserve(true);
                break;

            case PlateState2D.fill_screen:
                ShowObserve(false);
                break;
            case PlateState2D.fill_screen_ui:
                ShowObserve(false);
                break;

            case PlateState2D.move_hole_whole_anchor:
                ShowObserve(true);
                break;
            case PlateState2D.ctrl_hole_whole_length:
                ShowObserve(true);
                break;
            case PlateState2D.ctrl_hole_whole_width:
                ShowObserve(true);
                break;
            case PlateState2D.ctrl_hole_whole_jx_o:
                ShowObserve(true);
                break;
            case PlateState2D.on_ctrl_cham_arc_r:
                ShowObserve(true);
                break;
            case PlateState2D.on_ctrl_cham_un_arc_r:
                ShowObserve(true);
                break;
            case PlateState2D.on_ctrl_cham_cut_pl:
                ShowObserve(true);
                break;
            case PlateState2D.on_ctrl_cham_cut_nl:
                ShowObserve(true);
                break;
            case PlateState2D.on_ctrl_cham_orthogonal_pl:
                ShowObserve(true);
                break;
            case PlateState2D.on_ctrl_cham_orthogonal_nl:
                ShowObserve(true);
                break;
        }
    }

    /// <summary>
    /// Snaps the screen point sp to nearby geometry, all in pixels. It tries three tiers in
    /// priority order: points (plus derived intersections), then the perpendicular foot on a
    /// segment, then separate x and y alignment with points. mind, minx and miny are in/out best
    /// distances, so a caller can score the result. dis is the pixel radius inside which a snap is
    /// accepted.
    /// </summary>
    Vector2 CheckPointAdsorptionSP(Vector2 sp,
        List<Vector2> points_sp, List<List<Vector2>> lines_sp,
        ref float mind, ref float minx, ref float miny, ref bool b_adsorption_x, ref bool b_adsorption_y, float dis)
    {
        // The flags are cleared on entry, so after the call they describe only this snap. The
        // caller's distance values are not reset here.
        b_adsorption_x = false;
        b_adsorption_y = false;

        // Without any snap, the pointer's own coordinates are returned unchanged.
        float retx = sp.x;
        float rety = sp.y;
        bool b_ret = false;

        // 吸附直线与射线平行线的交点
        List<Vector2> vs_add = new List<Vector2>();
        // Receives each crossing from CheckSegmentIntersect through ref and is copied into vs_add
        // when a hit is reported.
        Vector2 v_int = Vector2.zero;
        for (int i = 0; i < points_sp.Count; i++)
        {
            var p = points_sp[i];
            for (int j = 0; j < lines_sp.Count; j++)
            {
                // Entries that are null or do not hold exactly two points are not treated as
                // segments.
                if (lines_sp[j] != null && lines_sp[j].Count == 2)
                {
                    if (GeometryHelper.CheckSegmentIntersect(lines_sp[j][0], lines_sp[j][1], p + new Vector2(50000, 0), p + new Vector2(-50000, 0), ref v_int, 1))
                        vs_add.Add(v_int);
                    if (GeometryHelper.CheckSegmentIntersect(lines_sp[j][0], lines_sp[j][1], p + new Vector2(0, 50000), p + new Vector2(0, -50000), ref v_int, 1))
                        vs_add.Add(v_int);
                }
            }
        }
        // Builds a new combined list and rebinds the parameter to it, so the caller's list is left
        // as it was.
        List<Vector2> list_pv = new List<Vector2>();
        list_pv.AddRange(points_sp);
        list_pv.AddRange(vs_add);
        points_sp = list_pv;
        if (points_sp != null)
        {
            for (int i = 0; i < points_sp.Count; i++)
            {
                var p = points_sp[i];
                var dd = Vector2.Distance(p, sp);
                // Strict comparisons mean a point must lie inside dis and beat the best distance
                // so far; equal distances keep the earlier point. Example with dis 35: candidates
                // at 20 and 12 pixels end with mind 12 and the second point returned.
                if (dd < dis && dd < mind)
                {
                    mind = dd;
                    b_adsorption_x = true;
                    b_adsorption_y = true;
                    retx = p.x;
                    rety = p.y;
                    b_ret = true;
                }
            }
        }
        // A point snap wins outright and sets both flags. The segment and axis tiers are not
        // tried.
        if (b_ret)
            return new Vector2(retx, rety);

        // 吸附垂线
        if (lines_sp != null)
        {
            // Second tier: for each segment close enough to sp, the foot of the perpendicular is
            // found. The segment's line is intersected with a line through sp turned 90 degrees
            // from the segment direction.
            for (int i = 0; i < lines_sp.Count; i++)
            {
                if (lines_sp[i] != null && lines_sp[i].Count == 2)
                {
                    var p1 = lines_sp[i][0];
                    var p2 = lines_sp[i][1];
                    // GetDistance from sp to the p1–p2 pair filters segments first; whether the
                    // foot lies between the ends is checked afterwards.
                    var mdd = GeometryHelper.GetDistance(p1, p2, sp);
                    if (mdd < dis)
                    {
                        var p12 = p2 - p1;
                        p12.Normalize();
                        var p12_r = GeometryHelper.Rotate(p12, 90);
                        p12_r.Normalize();
                        var p_end = sp;
                        var p_rt = p_end + p12_r;
                        Vector2 vt = new Vector2();
                        // Intersects the two lines. The result only counts when CheckAtSegment,
                        // given 1 pixel, accepts it as on the segment, so a pointer beyond a
                        // segment's end does not snap to its extension.
                        if (GeometryHelper.CheckStraightIntersect(p1, p2, p_end, p_rt, ref vt, 0.01f))
                        {
                            if (GeometryHelper.CheckAtSegment(p1, p2, vt, 1))
                            {
                                // mind still holds the caller's value here because the point tier
                                // found nothing, so the foot must also beat any distance the
                                // caller passed in.
                                if (mdd < mind)
                                {
                                    mind = mdd;
                                    retx = vt.x;
                                    rety = vt.y;
                                    b_adsorption_x = true;
                                    b_adsorption_y = true;
                                    b_ret = true;
                                }
                            }
                        }
                    }
                }
            }
        }
        if (b_ret)
            return new Vector2(retx, rety);

        // 吸附竖线辅助线
        if (points_sp != null)
        {
            // Third tier, per axis. x takes the x of the nearest point whose horizontal gap is
            // under dis, and y likewise, so one axis can snap without the other. Example: sp (103,
            // 250), point (100, 400), dis 35 gives (100, 250) with only b_adsorption_x set.
            for (int i = 0; i < points_sp.Count; i++)
            {
                var p = points_sp[i];
                var dd1 = Mathf.Abs(p.x - sp.x);
                var dd2 = Mathf.Abs(p.y - sp.y);
                // The target list still includes the intersection points added in the first tier,
                // so alignment can also lock onto where a point's guide line meets a segment.
                if (dd1 < dis && dd1 < minx)
                {
                    minx = dd1;
                    retx = p.x;
                    b_adsorption_x = true;
                }
                if (dd2 < dis && dd2 < miny)
                {
                    miny = dd2;
                    rety = p.y;
                    b_adsorption_y = true;
                }
            }
        }
        return new Vector2(retx, rety);
    }

    /// <summary>
    /// Appends the default snap targets in screen pixels: the plate's four corners and centre, its
    /// four edges, and, for every hole other than a selected PlateHole2D, the four corners and four
    /// edges of its array bounds. Unlike CheckMoveHolePoint, it adds no hole centres and nothing
    /// from holewholes.
    /// </summary>
    void GetAdsorptionTargetPointsLines(ref List<Vector2> points_sp, ref List<List<Vector2>> lines_sp, DrawObjs.DrawObj2Dnew paichu)
    {
        var obj = curent_choose;

        var hole = obj as DrawObjs.PlateHole2D;
        // Plate corners come in millimetres and are converted through the current camera, so a
        // caller's 35-pixel snap radius stays constant on screen at any zoom.
        var p_ld = WorldToScreenPoint_Orthographic(plateController.mng.info.leftdown);
        var p_lu = WorldToScreenPoint_Orthographic(plateController.mng.info.leftup);
        var p_rd = WorldToScreenPoint_Orthographic(plateController.mng.info.rightdown);
        var p_ru = WorldToScreenPoint_Orthographic(plateController.mng.info.rightup);
        // The centre target is the midpoint of the right-up and left-down corners.
        var p_ruld = WorldToScreenPoint_Orthographic((plateController.mng.info.rightup + plateController.mng.info.leftdown) * 0.5f);
        points_sp.Add(p_ld);
        points_sp.Add(p_lu);
        points_sp.Add(p_rd);
        points_sp.Add(p_ru);
        points_sp.Add(p_ruld);
        // Edges run left, top, right and bottom, each as a two-point list as
        // CheckPointAdsorptionSP expects.
        lines_sp.Add(new List<Vector2> { p_ld, p_lu });
        lines_sp.Add(new List<Vector2> { p_lu, p_ru });
        lines_sp.Add(new List<Vector2> { p_ru, p_rd });
        lines_sp.Add(new List<Vector2> { p_rd, p_ld });
        for (int i = 0; i < plateController.mng.info.holes.Count; i++)
        {
            if (plateController.mng.info.holes[i] != null)
            {
                // Comparison is by reference to the hole data, which keeps a selected hole from
                // snapping to its own outline.
                if (hole == null || plateController.mng.info.holes[i] != hole.data)
                {
                    var zl_ld = WorldToScreenPoint_Orthographic(plateController.mng.info.holes[i].leftdown_zhenlie);
                    var zl_lu = WorldToScreenPoint_Orthographic(plateController.mng.info.holes[i].leftup_zhenlie);
                    var zl_rd = WorldToScreenPoint_Orthographic(plateController.mng.info.holes[i].rightdown_zhenlie);
                    var zl_ru = WorldToScreenPoint_Orthographic(plateController.mng.info.holes[i].rightup_zhenlie);
                    points_sp.Add(zl_ld);
                    points_sp.Add(zl_lu);
                    points_sp.Add(zl_rd);
                    points_sp.Add(zl_ru);
                    lines_sp.Add(new List<Vector2> { zl_ld, zl_lu });
                    lines_sp.Add(new List<Vector2> { zl_lu, zl_ru });
                    lines_sp.Add(new List<Vector2> { zl_ru, zl_rd });
                    lines_sp.Add(new List<Vector2> { zl_rd, zl_ld });
                }
            }
        }
    }


    /// <summary>
    /// Writes the clamped position to the camera and caches it in camera_pos, which IntoView uses
    /// as the view to return to.
    /// </summary>
    protected void CheckSetOrthographicCameraPosition(Vector3 pos)
    {
        camera23D.transform.position = CheckOrthographicCameraPosition(pos);
        camera_pos = camera23D.transform.position;
    }
    /// <summary>
    /// Keeps the camera's visible area inside ±canvas_width_max on x and ±canvas_height_max on z.
    /// The half-height is the orthographic size and the half-width is that times the screen aspect.
    /// </summary>
    protected Vector3 CheckOrthographicCameraPosition(Vector3 pos)
    {
        var w = Screen.width;
        var h = Screen.height;

        float ss = camera23D.orthographicSize;
        // Example: a 1920 × 1080 screen at size 5 gives a half-width of 8.89, so x is limited to
        // −41.11…41.11 and z to −45…45. CheckOrthographicCameraSize caps the size so the
        // half-width never exceeds 50, which keeps these bounds from crossing.
        float widthss = w / (float)h * ss;

        float xx = pos.x;
        float zz = pos.z;

        if (xx < -canvas_width_max + widthss)
            xx = -canvas_width_max + widthss;
        if (xx > canvas_width_max - widthss)
            xx = canvas_width_max - widthss;

        if (zz < -canvas_height_max + ss)
            zz = -canvas_height_max + ss;
        if (zz > canvas_height_max - ss)
            zz = canvas_height_max - ss;

        // Height is passed through untouched; only the ground-plane position is limited.
        return new Vector3(xx, pos.y, zz);
    }
    #endregion

    #region 自由模式
    /// <summary>
    /// Control point of the selection found at a free-mode press. While it is non-null, the first
    /// drag turns into that control point's editing mode, and the release does not change the
    /// selection.
    /// </summary>
    public DrawObjs.OrthographicCtrlObj ctrlsub_new { get; private set; } = null;
    /// <summary>
    /// Hit-tests in plate millimetres. RayObj finds the object under the pointer, and
    /// CheckRayObjCtrlPoint finds a control point of the current selection; both receive the
    /// current selection.
    /// </summary>
    void OnFreeDownOne()
    {
        var ssp = new Vector2(mousePosition.x, mousePosition.y);
        var mouse_mm = ScreenToWorldPoint_Orthographic(ssp);
        downobj = plateController.RayObj(curent_choose, mouse_mm, this);
        ctrlsub_new = plateController.CheckRayObjCtrlPoint(curent_choose, mouse_mm, this);
    }
    /// <summary>
    /// Runs on the first drag after a free-mode press and decides what the gesture becomes; it
    /// moves nothing itself. Each branch first calls the target mode's press handler, because the
    /// real press already went through free mode, then switches mode so later drag and release
    /// events reach that handler.
    /// </summary>
    void OnFreeDragOne()
    {
        if (ctrlsub_new != null)
        {
            // The selection's type picks which control-point kinds are valid. A kind without a
            // case for that type leaves the mode as free, so the rest of the drag does nothing.
            switch (curent_choose)
            {
                case DrawObjs.PlateHole2D p:
                    {
                        switch (ctrlsub_new.type)
                        {
                            case DrawObjs.ControlPointType.on_ctrl_hole_anchor_leftdown://
                                // Calling the press handler before SetState clears the per-gesture
                                // flag that the matching release reads.
                                OnMoveHoleAnchorLeftDownDownOne();
                                SetState(PlateState2D.move_hole_anchor_leftdown);
                                break;
                            case DrawObjs.ControlPointType.on_ctrl_hole_anchor_leftup://
                                OnMoveHoleAnchorLeftUpDownOne();
                                SetState(PlateState2D.move_hole_anchor_leftup);
                                break;
                            case DrawObjs.ControlPointType.on_ctrl_hole_anchor_rightdown://
                                OnMoveHoleAnchorRightDownDownOne();
                                SetState(PlateState2D.move_hole_anchor_rightdown);
                                break;
                            case DrawObjs.ControlPointType.on_ctrl_hole_anchor_rightup://
                                OnMoveHoleAnchorRightUpDownOne();
                                SetState(PlateState2D.move_hole_anchor_rightup);
                                break;
                            case DrawObjs.ControlPointType.on_ctrl_hole_pivot://
                                OnMoveHolePivotDownOne();
                                SetState(PlateState2D.move_hole_pivot);
                                break;
                        }
                    }
                    break;
                // Whole holes expose anchor, width, length and jx_o handles, each with its own
                // mode.
                case DrawObjs.PlateHoleWhole2D p:
                    {
                        switch (ctrlsub_new.type)
                        {
                            case DrawObjs.ControlPointType.on_ctrl_close_anchor://
                                OnChangeHoleWholeAnchorDownOne();
                                SetState(PlateState2D.move_hole_whole_anchor);
                                break;
                            case DrawObjs.ControlPointType.on_ctrl_hole_whole_width://
                                OnChangeHoleWholeWidthDownOne();
                                SetState(PlateState2D.ctrl_hole_whole_width);
                                break;
                            case DrawObjs.ControlPointType.on_ctrl_hole_whole_length://
                                OnChangeHoleWholeLengthDownOne();
                                SetState(PlateState2D.ctrl_hole_whole_length);
                                break;
                            case DrawObjs.ControlPointType.on_ctrl_hole_whole_jx_o://
                                OnChangeHoleWholeJXODownOne();
                                SetState(PlateState2D.ctrl_hole_whole_jx_o);
                                break;
                        }
                    }
                    break;

                // PlateRootPointCham2D and PlatePoint2D expose the same six chamfer control kinds
                // and share the same handlers, which read the selection as Chamfer2D.
                case DrawObjs.PlateRootPointCham2D p:
                    {
                        switch (ctrlsub_new.type)
                        {
                            case DrawObjs.ControlPointType.on_ctrl_cham_arc_r://
                                Onon_ctrl_cham_arc_rDownOne();
                                SetState(PlateState2D.on_ctrl_cham_arc_r);
                                break;
                            case DrawObjs.ControlPointType.on_ctrl_cham_un_arc_r://
                                Onon_ctrl_cham_un_arc_rDownOne();
                                SetState(PlateState2D.on_ctrl_cham_un_arc_r);
                                break;
                            case DrawObjs.ControlPointType.on_ctrl_cham_cut_pl://
                                Onon_ctrl_cham_cut_plDownOne();
                                SetState(PlateState2D.on_ctrl_cham_cut_pl);
                                break;
                            case DrawObjs.ControlPointType.on_ctrl_cham_cut_nl://
                                Onon_ctrl_cham_cut_nlDownOne();
                                SetState(PlateState2D.on_ctrl_cham_cut_nl);
                                break;
                            case DrawObjs.ControlPointType.on_ctrl_cham_orthogonal_pl://
                                Onon_ctrl_cham_orthogonal_plDownOne();
                                SetState(PlateState2D.on_ctrl_cham_orthogonal_pl);
                                break;
                            case DrawObjs.ControlPointType.on_ctrl_cham_orthogonal_nl://
                                Onon_ctrl_cham_orthogonal_nlDownOne();
                                SetState(PlateState2D.on_ctrl_cham_orthogonal_nl);
                                break;
                        }
                    }
                    break;

                case DrawObjs.PlatePoint2D p:
                    {
                        switch (ctrlsub_new.type)
                        {
                            case DrawObjs.ControlPointType.on_ctrl_cham_arc_r://
                                Onon_ctrl_cham_arc_rDownOne();
                                SetState(PlateState2D.on_ctrl_cham_arc_r);
                                break;
                            case DrawObjs.ControlPointType.on_ctrl_cham_un_arc_r://
                                Onon_ctrl_cham_un_arc_rDownOne();
                                SetState(PlateState2D.on_ctrl_cham_un_arc_r);
                                break;
                            case DrawObjs.ControlPointType.on_ctrl_cham_cut_pl://
                                Onon_ctrl_cham_cut_plDownOne();
                                SetState(PlateState2D.on_ctrl_cham_cut_pl);
                                break;
                            case DrawObjs.ControlPointType.on_ctrl_cham_cut_nl://
                                Onon_ctrl_cham_cut_nlDownOne();
                                SetState(PlateState2D.on_ctrl_cham_cut_nl);
                                break;
                            case DrawObjs.ControlPointType.on_ctrl_cham_orthogonal_pl://
                                Onon_ctrl_cham_orthogonal_plDownOne();
                                SetState(PlateState2D.on_ctrl_cham_orthogonal_pl);
                                break;
                            case DrawObjs.ControlPointType.on_ctrl_cham_orthogonal_nl://
                                Onon_ctrl_cham_orthogonal_nlDownOne();
                                SetState(PlateState2D.on_ctrl_cham_orthogonal_nl);
                                break;
                        }
                    }
                    break;

                // Lines expose arc, two BSE and sin nodes; all four reuse b_point_move_ok for the
                // commit decision.
                case DrawObjs.PlateLine2D p:
                    {
                        switch (ctrlsub_new.type)
                        {
                            case DrawObjs.ControlPointType.on_ctrl_plate_line_arc_node://
                                OnMoveLineArcNodeDownOne();
                                SetState(PlateState2D.on_ctrl_plate_line_arc_node);
                                break;
                            case DrawObjs.ControlPointType.on_ctrl_plate_line_bse_node1://
                                OnMoveLineBSENode1DownOne();
                                SetState(PlateState2D.on_ctrl_plate_line_bse_node1);
                                break;
                            case DrawObjs.ControlPointType.on_ctrl_plate_line_bse_node2://
                                OnMoveLineBSENode2DownOne();
                                SetState(PlateState2D.on_ctrl_plate_line_bse_node2);
                                break;
                            case DrawObjs.ControlPointType.on_ctrl_plate_line_sin_node://
                                OnMoveLineSinNodeDownOne();
                                SetState(PlateState2D.on_ctrl_plate_line_sin_node);
                                break;
                        }
                    }
                    break;

                // A control point on a selection type without control-point editing turns the drag
                // into a camera pan.
                default:
                    SetState(PlateState2D.ctrl_camera);
                    break;
            }
            // Returns so the plain object-move logic below is not also applied.
            return;
        }
        else
        {
            // Pressing the object that is already selected starts moving it. Pressing any other
            // object or empty space pans the camera, so selecting and moving take two separate
            // gestures.
            if (downobj != null && curent_choose == downobj)
            {
                switch (curent_choose)
                {
                    case DrawObjs.PlateHole2D _:
                        // The press handler captures the press position and the hole's corners,
                        // which CheckMoveHolePoint needs for snapping.
                        OnMoveHoleDownOne();
                        SetState(PlateState2D.move_hole);
                        break;
                    case DrawObjs.PlateHoleWhole2D _:
                        OnMoveHoleWholeDownOne();
                        SetState(PlateState2D.move_hole_whole);
                        break;
                    case DrawObjs.PlatePoint2D _:
                        OnMovePointDownOne();
                        SetState(PlateState2D.move_point);
                        break;
                    case DrawObjs.PlateHoleZhenLieItem2D _:
                        OnMoveHoleZhenLieItemDownOne();
                        SetState(PlateState2D.move_hole_zhenlie_item);
                        break;
                    // Other selected types, such as Plate2D or PlateLine2D, cannot be dragged as a
                    // whole and pan instead.
                    default:
                        SetState(PlateState2D.ctrl_camera);
                        break;
                }
            }
            else
            {
                SetState(PlateState2D.ctrl_camera);
            }
        }
    }
    /// <summary>
    /// Reached only by a press and release with no drag, because a drag leaves free mode. Without a
    /// control-point hit, the pressed object becomes the selection and empty space clears it; with
    /// one, the selection is kept.
    /// </summary>
    void OnFreeUpOne()
    {
        if (ctrlsub_new == null)
        {
            SetCurentChoose(downobj);
            // Setting free again sends one more notification with the new selection.
            SetState(PlateState2D.free);
        }

        // Cleared so a later drag cannot reuse this press's hit.
        downobj = null;
    }
    #endregion

    #region 摄像机移动和放大缩小模式
    /// <summary>
    /// Pressing in camera mode needs no setup; movement comes from the stored old and current
    /// pointer positions.
    /// </summary>
    void OnCtrlCameraDownOne()
    {

    }
    /// <summary>
    /// With the mouse (no touches) it pans by the cursor movement. With two or more touches it
    /// compares the two fingers' movement directions: the same way pans, otherwise it pinch-zooms.
    /// A single finger on a touch screen does nothing here.
    /// </summary>
    void OnCtrlCameraDragOne(List<int> touch_ids)
    {
        if (Input.touchCount == 0)
        {
            ChangeCameraPosAndKeepPointWorldPos();
            return;
        }
        if (touch_ids.Count >= 2)
        {
            // Reads the first two tracked touches through Value, so both the current and old
            // positions of both must be set by this point.
            var old_pos0 = oldTouchPos1.Value;
            var old_pos1 = oldTouchPos2.Value;
            var cur_pos0 = curTouchPos1.Value;
            var cur_pos1 = curTouchPos2.Value;

            var dir1 = cur_pos0 - old_pos0;
            var dir2 = cur_pos1 - old_pos1;

            // Example: finger moves of (5, 0) and (4, 1) give a positive dot product and pan; (5,
            // 0) and (−5, 0) give −1 and zoom. A finger that has not moved normalises to zero,
            // gives 0, and so picks zoom.
            if (Vector2.Dot(dir1.normalized, dir2.normalized) > 0)//同方向
            {
                OnMoveCamreaDragTwo();
            }
            else
            {
                OnZoomCameraDragTwo();
            }
        }

    }
    /// <summary>
    /// Leaves camera mode for free once the last pointer is lifted.
    /// </summary>
    void OnCtrlCameraUpOne(List<int> touch_ids)
    {
        if (touch_ids.Count == 0)
        {
            SetState(PlateState2D.free);
        }
    }
    #endregion



    #region 屏幕填充模式

    /// <summary>
    /// Tells a click from a drag in the two fill-screen modes. It is set on press, cleared by any
    /// drag, and read on release to decide whether to toggle between fill_screen and
    /// fill_screen_ui.
    /// </summary>
    bool b_on_fill_screen_click = false;
    void OnFillScreenUIDownOne()
    {
        b_on_fill_screen_click = true;
    }
    /// <summary>
    /// Dragging in this mode cancels the click and pans or zooms as in camera mode.
    /// </summary>
    void OnFillScreenUIDragOne(List<int> touch_ids)
    {
        b_on_fill_screen_click = false;

        OnCtrlCameraDragOne(touch_ids);
    }
    /// <summary>
    /// A press and release without a drag switches fill_screen_ui to fill_screen.
    /// </summary>
    void OnFillScreenUIUpOne()
    {
        if (b_on_fill_screen_click)
        {
            SetState(PlateState2D.fill_screen);
        }
    }
    void OnFillScreenDownOne()
    {
        b_on_fill_screen_click = true;
    }
    void OnFillScreenDragOne(List<int> touch_ids)
    {
        b_on_fill_screen_click = false;

        OnCtrlCameraDragOne(touch_ids);
    }
    /// <summary>
    /// The reverse of OnFillScreenUIUpOne, so successive clicks toggle between the two fill-screen
    /// modes.
    /// </summary>
    void OnFillScreenUpOne()
    {
        if (b_on_fill_screen_click)
        {
            SetState(PlateState2D.fill_screen_ui);
        }
    }
    #endregion

    #region 移动点模式
    // 所有参与吸附的点（单位：毫米）
    Vector2 CheckMovePointPoint(Vector2 v)
    {
        // Turns a pointer in millimetres into the position for a dragged plate point. It rounds to
        // whole millimetres, clamps into the plate, then snaps in screen space against the default
        // targets with a 35-pixel radius. Example on a 1000 × 500 plate: (−3.4, 120.6) becomes (0,
        // 121) before snapping.
        b_adsorption_x = false;
        b_adsorption_y = false;
        // Without plate data there is nothing to clamp or snap to, so the raw pointer is used.
        if (plateController == null || plateController.mng == null || plateController.mng.info == null || plateController.mng.info.data == null)
            return v;
        // Only a selected PlatePoint2D is processed; any other selection gets the pointer back
        // unchanged.
        var obj = curent_choose as DrawObjs.PlatePoint2D;
        if (obj == null)
            return v;
        // 限制坐标弧度：1毫米
        int x_int = Mathf.RoundToInt(v.x);
        int y_int = Mathf.RoundToInt(v.y);
        if (x_int < 0)
            x_int = 0;
        if (y_int < 0)
            y_int = 0;
        // The plate's length bounds x and its width bounds y.
        if (x_int > plateController.mng.info.data.length)
            x_int = plateController.mng.info.data.length;
        if (y_int > plateController.mng.info.data.width)
            y_int = plateController.mng.info.data.width;
        v = new Vector2(x_int, y_int);
        // Snapping is done in pixels, so the clamped millimetre point is converted through the
        // current camera first.
        var sp = WorldToScreenPoint_Orthographic(v);
        List<Vector2> points_sp = new List<Vector2>();
        List<List<Vector2>> lines_sp = new List<List<Vector2>>();
        GetAdsorptionTargetPointsLines(ref points_sp, ref lines_sp, obj);
        float mind = float.MaxValue;
        float minx = float.MaxValue;
        float miny = float.MaxValue;
        bool badsorptionx = false;
        bool badsorptiony = false;
        // The 35 is in screen pixels, so the snap distance in millimetres shrinks as the view
        // zooms in.
        var sp_new = CheckPointAdsorptionSP(sp, points_sp, lines_sp, ref mind, ref minx, ref miny, ref badsorptionx, ref badsorptiony, 35f);
        b_adsorption_x = badsorptionx;
        b_adsorption_y = badsorptiony;
        // The snapped point and its millimetre form are kept in the public adsorption properties
        // together with the flags. The millimetre form is what the drag applies.
        adsorption_sp = sp_new;
        adsorption_mm = ScreenToWorldPoint_Orthographic(adsorption_sp);
        return adsorption_mm;
    }

    /// <summary>
    /// Set once a drag has really changed something. The release calls OnChangeData only when it is
    /// set, so a press without movement commits nothing. The line-node modes share this flag.
    /// </summary>
    bool b_point_move_ok = false;
    /// <summary>
    /// Records the press position in millimetres and clears the moved flag for the new gesture.
    /// </summary>
    void OnMovePointDownOne()
    {
        var ssp = new Vector2(mousePosition.x, mousePosition.y);
        var mouse_mm = ScreenToWorldPoint_Orthographic(ssp);
        down_pos_mm = mouse_mm;
        b_point_move_ok = false;
    }
    /// <summary>
    /// Applies the snapped pointer position to the selected point on each drag event. Successful
    /// moves only refresh through OnChangeDataOnlyRefreshMng; the full OnChangeData runs once at
    /// release.
    /// </summary>
    void OnMovePointDragOne()
    {
        // Runs before the selection checks, so the observe view follows the pointer even when
        // there is nothing to move.
        LoopTakeObserve();

        if (curent_choose == null)
            return;
        var cp = curent_choose as DrawObjs.PlatePoint2D;
        if (cp == null)
            return;

        var ssp = new Vector2(mousePosition.x, mousePosition.y);
        var mouse_mm = ScreenToWorldPoint_Orthographic(ssp);
        mouse_mm = CheckMovePointPoint(mouse_mm);
        // MovePlatePoint reports whether it accepted the position, and InitInfo runs either way.
        var f = cp.MovePlatePoint(mouse_mm);
        cp.InitInfo();
        if (f)
        {
            OnChangeDataOnlyRefreshMng();
            b_point_move_ok = true;
        }
    }
    /// <summary>
    /// Clears the snap flags, returns to free, then commits once if the drag moved the point.
    /// </summary>
    void OnMovePointUpOne()
    {
        b_adsorption_x = false;
        b_adsorption_y = false;
        SetState(PlateState2D.free);
        if (b_point_move_ok)
            OnChangeData();
    }
    #endregion

    #region 移动整孔模式

    /// <summary>
    /// Set by any accepted move of a hole, a whole hole or an array item, and read at release to
    /// decide whether to commit.
    /// </summary>
    bool b_hole_move_ok = false;

    /// <summary>
    /// Merges the two axis snap distances into one score; float.MaxValue marks an axis that did not
    /// snap. Examples: 3 and 4 give 5; 3 and MaxValue give 3; MaxValue and MaxValue give MaxValue.
    /// </summary>
    float GetAxisAdsorptionDistance(float minx, float miny)
    {
        if (minx == float.MaxValue)
            return miny;
        if (miny == float.MaxValue)
            return minx;
        return Mathf.Sqrt(minx * minx + miny * miny);
    }

    /// <summary>
    /// Snaps a hole drag by its outline rather than by the pointer. The array-bound corners and
    /// centre of the hole are placed where the drag would put them, each is snapped, and the one
    /// needing the smallest correction shifts the pointer by that same pixel offset. The first pass
    /// tries points and axis alignment only; if nothing came within 35 pixels, a second pass tries
    /// only the perpendicular snap to edges.
    /// </summary>
    Vector2 CheckMoveHolePoint(Vector2 v)
    {
        b_adsorption_x = false;
        b_adsorption_y = false;

        // Unlike the point helpers, this needs no plate data, only plateController.mng.info.
        if (plateController == null || plateController.mng == null || plateController.mng.info == null)
            return v;

        // Screen form of the raw pointer, to which the winning correction is added at the end.
        var sp = WorldToScreenPoint_Orthographic(v);

        // Total movement since the press: down_pos_mm_ keeps the press position and target_hole_*
        // hold the corners from the press. Example: corner (100, 100), press at (500, 300),
        // pointer now (520, 290) gives the corner at (120, 90).
        var mousemove_mm = v - down_pos_mm_;
        var tld = WorldToScreenPoint_Orthographic(target_hole_leftdown + mousemove_mm);
        var tlu = WorldToScreenPoint_Orthographic(target_hole_leftup + mousemove_mm);
        var trd = WorldToScreenPoint_Orthographic(target_hole_rightdown + mousemove_mm);
        var tru = WorldToScreenPoint_Orthographic(target_hole_rightup + mousemove_mm);
        // The centre is the midpoint of the left-down and right-up corners, taken in screen space.
        var truld = (tld + tru) * 0.5f;

        List<Vector2> points_sp = new List<Vector2>();
        List<List<Vector2>> lines_sp = new List<List<Vector2>>();
        float mind = float.MaxValue;
        float minx = float.MaxValue;
        float miny = float.MaxValue;
        bool badsorptionx = false;
        bool badsorptiony = false;

        // Plate corners, centre and edges are the first targets.
        var p_ld = WorldToScreenPoint_Orthographic(plateController.mng.info.leftdown);
        var p_lu = WorldToScreenPoint_Orthographic(plateController.mng.info.leftup);
        var p_rd = WorldToScreenPoint_Orthographic(plateController.mng.info.rightdown);
        var p_ru = WorldToScreenPoint_Orthographic(plateController.mng.info.rightup);
        var p_ruld = WorldToScreenPoint_Orthographic((plateController.mng.info.rightup + plateController.mng.info.leftdown) * 0.5f);
        points_sp.Add(p_ld);
        points_sp.Add(p_lu);
        points_sp.Add(p_rd);
        points_sp.Add(p_ru);
        points_sp.Add(p_ruld);
        lines_sp.Add(new List<Vector2> { p_ld, p_lu });
        lines_sp.Add(new List<Vector2> { p_lu, p_ru });
        lines_sp.Add(new List<Vector2> { p_ru, p_rd });
        lines_sp.Add(new List<Vector2> { p_rd, p_ld });

        // Other holes add their array-bound corners, centre and edges. The selected PlateHole2D is
        // skipped by data reference so it cannot snap to itself.
        DrawObjs.PlateHole2D skipobj1 = curent_choose as DrawObjs.PlateHole2D;
        for (int i = 0; i < plateController.mng.info.holes.Count; i++)
        {
            if (plateController.mng.info.holes[i] != null)
            {
                if (skipobj1 == null || plateController.mng.info.holes[i] != skipobj1.data)
                {
                    var zl_ld = WorldToScreenPoint_Orthographic(plateController.mng.info.holes[i].leftdown_zhenlie);
                    var zl_lu = WorldToScreenPoint_Orthographic(plateController.mng.info.holes[i].leftup_zhenlie);
                    var zl_rd = WorldToScreenPoint_Orthographic(plateController.mng.info.holes[i].rightdown_zhenlie);
                    var zl_ru = WorldToScreenPoint_Orthographic(plateController.mng.info.holes[i].rightup_zhenlie);
                    var zl_ruld = WorldToScreenPoint_Orthographic((plateController.mng.info.holes[i].rightup_zhenlie + plateController.mng.info.holes[i].leftdown_zhenlie) * 0.5f);
                    points_sp.Add(zl_ld);
                    points_sp.Add(zl_lu);
                    points_sp.Add(zl_rd);
                    points_sp.Add(zl_ru);
                    points_sp.Add(zl_ruld);
                    lines_sp.Add(new List<Vector2> { zl_ld, zl_lu });
                    lines_sp.Add(new List<Vector2> { zl_lu, zl_ru });
                    lines_sp.Add(new List<Vector2> { zl_ru, zl_rd });
                    lines_sp.Add(new List<Vector2> { zl_rd, zl_ld });
                }
            }
        }

        // Whole holes are added the same way, skipping the selected PlateHoleWhole2D.
        DrawObjs.PlateHoleWhole2D skipobj2 = curent_choose as DrawObjs.PlateHoleWhole2D;
        for (int i = 0; i < plateController.mng.info.holewholes.Count; i++)
        {
            if (plateController.mng.info.holewholes[i] != null)
            {
                if (skipobj2 == null || plateController.mng.info.holewholes[i] != skipobj2.data)
                {
                    var zl_ld = WorldToScreenPoint_Orthographic(plateController.mng.info.holewholes[i].leftdown_zhenlie);
                    var zl_lu = WorldToScreenPoint_Orthographic(plateController.mng.info.holewholes[i].leftup_zhenlie);
                    var zl_rd = WorldToScreenPoint_Orthographic(plateController.mng.info.holewholes[i].rightdown_zhenlie);
                    var zl_ru = WorldToScreenPoint_Orthographic(plateController.mng.info.holewholes[i].rightup_zhenlie);
                    var zl_ruld = WorldToScreenPoint_Orthographic((plateController.mng.info.holewholes[i].rightup_zhenlie + plateController.mng.info.holewholes[i].leftdown_zhenlie) * 0.5f);
                    points_sp.Add(zl_ld);
                    points_sp.Add(zl_lu);
                    points_sp.Add(zl_rd);
                    points_sp.Add(zl_ru);
                    points_sp.Add(zl_ruld);
                    lines_sp.Add(new List<Vector2> { zl_ld, zl_lu });
                    lines_sp.Add(new List<Vector2> { zl_lu, zl_ru });
                    lines_sp.Add(new List<Vector2> { zl_ru, zl_rd });
                    lines_sp.Add(new List<Vector2> { zl_rd, zl_ld });
                }
            }
        }


        // p_d_new is the winning correction in pixels and p_d_mind its score. With no winner the
        // correction stays zero and the pointer is used as is.
        Vector2 p_d_new = Vector2.zero;
        float p_d_mind = float.MaxValue;
        // An empty line list keeps the first pass free of segment crossings and perpendicular
        // snaps.
        List<List<Vector2>> lines_sp2 = new List<List<Vector2>>();
        var ret_tld = CheckPointAdsorptionSP(tld, points_sp, lines_sp2, ref mind, ref minx, ref miny, ref badsorptionx, ref badsorptiony, 35f);
        // A candidate's score is the smaller of its point distance and its combined axis distance.
        // A candidate that snapped nowhere scores MaxValue and cannot win, because the comparison
        // is strict.
        var p_d = Mathf.Min(mind, GetAxisAdsorptionDistance(minx, miny));
        if (p_d < p_d_mind)
        {
            p_d_mind = p_d;
            // The correction is the candidate's snapped position minus its projected position, so
            // applying it to the pointer lands that corner exactly on its target.
            p_d_new = ret_tld - tld;
            b_adsorption_x = badsorptionx;
            b_adsorption_y = badsorptiony;
            adsorption_sp = ret_tld;
        }
        // The distances are in/out parameters, so they are reset before each corner to score it on
        // its own.
        mind = float.MaxValue;
        minx = float.MaxValue;
        miny = float.MaxValue;
        var ret_tlu = CheckPointAdsorptionSP(tlu, points_sp, lines_sp2, ref mind, ref minx, ref miny, ref badsorptionx, ref badsorptiony, 35f);
        var p_u = Mathf.Min(mind, GetAxisAdsorptionDistance(minx, miny));
        if (p_u < p_d_mind)
        {
            p_d_mind = p_u;
            p_d_new = ret_tlu - tlu;
            b_adsorption_x = badsorptionx;
            b_adsorption_y = badsorptiony;
            adsorption_sp = ret_tlu;
        }
        mind = float.MaxValue;
        minx = float.MaxValue;
        miny = float.MaxValue;
        var ret_trd = CheckPointAdsorptionSP(trd, points_sp, lines_sp2, ref mind, ref minx, ref miny, ref badsorptionx, ref badsorptiony, 35f);
        var p_rd_d = Mathf.Min(mind, GetAxisAdsorptionDistance(minx, miny));
        if (p_rd_d < p_d_mind)
        {
            p_d_mind = p_rd_d;
            p_d_new = ret_trd - trd;
            b_adsorption_x = badsorptionx;
            b_adsorption_y = badsorptiony;
            adsorption_sp = ret_trd;
        }
        mind = float.MaxValue;
        minx = float.MaxValue;
        miny = float.MaxValue;
        var ret_tru = CheckPointAdsorptionSP(tru, points_sp, lines_sp2, ref mind, ref minx, ref miny, ref badsorptionx, ref badsorptiony, 35f);
        var p_ru_d = Mathf.Min(mind, GetAxisAdsorptionDistance(minx, miny));
        if (p_ru_d < p_d_mind)
        {
            p_d_mind = p_ru_d;
            p_d_new = ret_tru - tru;
            b_adsorption_x = badsorptionx;
            b_adsorption_y = badsorptiony;
            adsorption_sp = ret_tru;
        }
        mind = float.MaxValue;
        minx = float.MaxValue;
        miny = float.MaxValue;
        var ret_truld = CheckPointAdsorptionSP(truld, points_sp, lines_sp2, ref mind, ref minx, ref miny, ref badsorptionx, ref badsorptiony, 35f);
        var p_ruld_d = Mathf.Min(mind, GetAxisAdsorptionDistance(minx, miny));
        if (p_ruld_d < p_d_mind)
        {
            p_d_mind = p_ruld_d;
            p_d_new = ret_truld - truld;
            b_adsorption_x = badsorptionx;
            b_adsorption_y = badsorptiony;
            adsorption_sp = ret_truld;
        }
        // Fallback when the best score is above 35 pixels, including when nothing snapped. The
        // same five candidates are retried against the edges with no points, so only the
        // perpendicular tier can act. Example: axis gaps of 30 and 30 combine to 42.4 and trigger
        // this pass.
        if (35f < p_d_mind)
        {
            List<Vector2> blk_points_sp = new List<Vector2>();
            ret_tld = CheckPointAdsorptionSP(tld, blk_points_sp, lines_sp, ref mind, ref minx, ref miny, ref badsorptionx, ref badsorptiony, 35f);
            p_d = Mathf.Min(mind, GetAxisAdsorptionDistance(minx, miny));
            if (p_d < p_d_mind)
            {
                p_d_mind = p_d;
                p_d_new = ret_tld - tld;
                b_adsorption_x = badsorptionx;
                b_adsorption_y = badsorptiony;
                adsorption_sp = ret_tld;
            }
            mind = float.MaxValue;
            minx = float.MaxValue;
            miny = float.MaxValue;
            ret_tlu = CheckPointAdsorptionSP(tlu, blk_points_sp, lines_sp, ref mind, ref minx, ref miny, ref badsorptionx, ref badsorptiony, 35f);
            p_u = Mathf.Min(mind, GetAxisAdsorptionDistance(minx, miny));
            if (p_u < p_d_mind)
            {
                p_d_mind = p_u;
                p_d_new = ret_tlu - tlu;
                b_adsorption_x = badsorptionx;
                b_adsorption_y = badsorptiony;
                adsorption_sp = ret_tlu;
            }
            mind = float.MaxValue;
            minx = float.MaxValue;
            miny = float.MaxValue;
            ret_trd = CheckPointAdsorptionSP(trd, blk_points_sp, lines_sp, ref mind, ref minx, ref miny, ref badsorptionx, ref badsorptiony, 35f);
            p_rd_d = Mathf.Min(mind, GetAxisAdsorptionDistance(minx, miny));
            if (p_rd_d < p_d_mind)
            {
                p_d_mind = p_rd_d;
                p_d_new = ret_trd - trd;
                b_adsorption_x = badsorptionx;
                b_adsorption_y = badsorptiony;
                adsorption_sp = ret_trd;
            }
            mind = float.MaxValue;
            minx = float.MaxValue;
            miny = float.MaxValue;
            ret_tru = CheckPointAdsorptionSP(tru, blk_points_sp, lines_sp, ref mind, ref minx, ref miny, ref badsorptionx, ref badsorptiony, 35f);
            p_ru_d = Mathf.Min(mind, GetAxisAdsorptionDistance(minx, miny));
            if (p_ru_d < p_d_mind)
            {
                p_d_mind = p_ru_d;
                p_d_new = ret_tru - tru;
                b_adsorption_x = badsorptionx;
                b_adsorption_y = badsorptiony;
                adsorption_sp = ret_tru;
            }
            mind = float.MaxValue;
            minx = float.MaxValue;
            miny = float.MaxValue;
            ret_truld = CheckPointAdsorptionSP(truld, blk_points_sp, lines_sp, ref mind, ref minx, ref miny, ref badsorptionx, ref badsorptiony, 35f);
            p_ruld_d = Mathf.Min(mind, GetAxisAdsorptionDistance(minx, miny));
            if (p_ruld_d < p_d_mind)
            {
                p_d_mind = p_ruld_d;
                p_d_new = ret_truld - truld;
                b_adsorption_x = badsorptionx;
                b_adsorption_y = badsorptiony;
                adsorption_sp = ret_truld;
            }
        }
        // adsorption_sp holds the winning candidate's snapped position, converted here for the
        // public millimetre property.
        adsorption_mm = ScreenToWorldPoint_Orthographic(adsorption_sp);
        // Example: the left-down corner at (400, 300) px snaps to (410, 300), giving an offset of
        // (10, 0); the pointer at (600, 500) is then used as (610, 500).
        var newSP = sp + p_d_new;
        return ScreenToWorldPoint_Orthographic(newSP);
    }

    /// <summary>
    /// Starts a hole move. down_pos_mm advances with every drag event to give the step size, while
    /// down_pos_mm_ and the four target corners stay at their press values for the snapping in
    /// CheckMoveHolePoint.
    /// </summary>
    void OnMoveHoleDownOne()
    {
        var ssp = new Vector2(mousePosition.x, mousePosition.y);
        var mouse_mm = ScreenToWorldPoint_Orthographic(ssp);
        down_pos_mm = mouse_mm;
        down_pos_mm_ = mouse_mm;
        b_hole_move_ok = false;

        if (curent_choose == null)
            return;
        var hole = curent_choose as DrawObjs.PlateHole2D;
        // Without hole data the target corners keep their values from an earlier gesture.
        if (hole == null || hole.data == null)
            return;
        target_hole_leftdown = hole.data.leftdown_zhenlie;
        target_hole_leftup = hole.data.leftup_zhenlie;
        target_hole_rightdown = hole.data.rightdown_zhenlie;
        target_hole_rightup = hole.data.rightup_zhenlie;
    }
    /// <summary>
    /// Moves the selected hole by the step between the last two snapped positions, so snapping
    /// corrections carry into the hole position.
    /// </summary>
    void OnMoveHoleDragOne()
    {
        LoopTakeObserve();

        if (curent_choose == null)
            return;
        var hole = curent_choose as DrawObjs.PlateHole2D;
        if (hole == null)
            return;
        var ssp = new Vector2(mousePosition.x, mousePosition.y);
        var mouse_mm = ScreenToWorldPoint_Orthographic(ssp);
        // The snapped position, not the raw pointer, becomes the reference for the step.
        mouse_mm = CheckMoveHolePoint(mouse_mm);
        var dis_new = mouse_mm - down_pos_mm;
        // The reference advances even when MovePlateHole returns false, so the next step starts
        // from the current pointer.
        down_pos_mm = mouse_mm;
        var f = hole.MovePlateHole(dis_new);
        hole.InitInfo();// 不要移到前面
        if (f)
        {
            // Refresh only; the commit waits for release.
            OnChangeDataOnlyRefreshMng();
            b_hole_move_ok = true;
        }
    }
    /// <summary>
    /// Same commit rule as the point mode: free first, then OnChangeData if any step was accepted.
    /// </summary>
    void OnMoveHoleUpOne()
    {
        b_adsorption_x = false;
        b_adsorption_y = false;
        SetState(PlateState2D.free);
        if (b_hole_move_ok)
            OnChangeData();
    }
    #endregion

    #region 移动阵列子项
    /// <summary>
    /// Starts an array-item move from the raw press position; this mode uses no snapping.
    /// </summary>
    void OnMoveHoleZhenLieItemDownOne()
    {
        var ssp = new Vector2(mousePosition.x, mousePosition.y);
        var mouse_mm = ScreenToWorldPoint_Orthographic(ssp);
        down_pos_mm = mouse_mm;
        b_hole_move_ok = false;
    }
    /// <summary>
    /// Moves the selected array item by the raw pointer step. Move returns nothing, so every drag
    /// event refreshes and marks the gesture as changed.
    /// </summary>
    void OnMoveHoleZhenLieItemDragOne()
    {
        LoopTakeObserve();

        if (curent_choose == null)
            return;
        var hole = curent_choose as DrawObjs.PlateHoleZhenLieItem2D;
        if (hole == null)
            return;
        var ssp = new Vector2(mousePosition.x, mousePosition.y);
        var mouse_mm = ScreenToWorldPoint_Orthographic(ssp);
        var dis_new = mouse_mm - down_pos_mm;
        down_pos_mm = mouse_mm;
        hole.Move(dis_new);
        hole.InitInfo();// 不要移到前面
        OnChangeDataOnlyRefreshMng();
        b_hole_move_ok = true;
    }
    /// <summary>
    /// Commits once if any drag step ran.
    /// </summary>
    void OnMoveHoleZhenLieItemUpOne()
    {
        b_adsorption_x = false;
        b_adsorption_y = false;
        SetState(PlateState2D.free);
        if (b_hole_move_ok)
            OnChangeData();
    }
    #endregion

    #region 移动直线模式
    /// <summary>
    /// Press setup for dragging a line's arc node; it shares b_point_move_ok with point moves.
    /// </summary>
    void OnMoveLineArcNodeDownOne()
    {
        var ssp = new Vector2(mousePosition.x, mousePosition.y);
        var mouse_mm = ScreenToWorldPoint_Orthographic(ssp);
        down_pos_mm = mouse_mm;
        b_point_move_ok = false;
    }
    /// <summary>
    /// Snaps the arc node to 30 points on the circle whose diameter is the line's last segment,
    /// then moves the node there.
    /// </summary>
    void OnMoveLineArcNodeDragOne()
    {
        LoopTakeObserve();

        if (curent_choose == null)
            return;
        var line = curent_choose as DrawObjs.PlateLine2D;
        if (line == null)
            return;
        var ssp = new Vector2(mousePosition.x, mousePosition.y);
        var mouse_mm = ScreenToWorldPoint_Orthographic(ssp);
        var mouse_sp = WorldToScreenPoint_Orthographic(mouse_mm);
        List<Vector2> points_sp = new List<Vector2>();
        // Without line data or a last segment the target list stays empty and only axis alignment
        // can happen, which also has nothing to align to, so the raw pointer is used.
        if (line != null && line.data != null)
        {
            var last = line.data.line_last;
            if (last != null)
            {
                // Example: a segment from (0, 0) to (100, 0) gives centre (50, 0) and radius 100 ×
                // 0.5 = 50. Turning the direction by 0, 12, … 348 degrees places points every 12
                // degrees, with 0° at the end (100, 0) and 180° at the start.
                var point_center = (last.end + last.start) * 0.5f;
                float r = Vector2.Distance(last.end, last.start);
                Vector2 v = last.end - last.start;
                for (int i = 0; i < 30; i++)
                {
                    var rv = GeometryHelper.Rotate(v, i * 12);
                    var pt = point_center + rv.normalized * r * 0.5f;
                    points_sp.Add(WorldToScreenPoint_Orthographic(pt));
                }
            }
        }
        float mind = float.MaxValue;
        float minx = float.MaxValue;
        float miny = float.MaxValue;
        bool badsorptionx = false;
        bool badsorptiony = false;
        // No lines are passed, so only the point and axis tiers can snap.
        var sp_new = CheckPointAdsorptionSP(mouse_sp, points_sp, new List<List<Vector2>>(), ref mind, ref minx, ref miny, ref badsorptionx, ref badsorptiony, 35f);
        b_adsorption_x = badsorptionx;
        b_adsorption_y = badsorptiony;
        adsorption_sp = sp_new;
        adsorption_mm = ScreenToWorldPoint_Orthographic(adsorption_sp);
        // The snapped position replaces the pointer before the move.
        mouse_mm = adsorption_mm;
        // Unlike hole moves, InitInfo and the refresh run only when the node move is accepted.
        if (line.MoveArcNode(mouse_mm))
        {
            line.InitInfo();// 不要移到前面
            OnChangeDataOnlyRefreshMng();
            b_point_move_ok = true;
        }
    }
    /// <summary>
    /// Commits once if any node move was accepted.
    /// </summary>
    void OnMoveLineArcNodeUpOne()
    {
        b_adsorption_x = false;
        b_adsorption_y = false;
        SetState(PlateState2D.free);
        if (b_point_move_ok)
            OnChangeData();
    }

    /// <summary>
    /// Press setup for the first BSE node; its drag uses the raw pointer with no snapping.
    /// </summary>
    void OnMoveLineBSENode1DownOne()
    {
        var ssp = new Vector2(mousePosition.x, mousePosition.y);
        var mouse_mm = ScreenToWorldPoint_Orthographic(ssp);
        down_pos_mm = mouse_mm;
        b_point_move_ok = false;
    }
    /// <summary>
    /// Moves the first BSE node to the pointer. The refresh and the moved flag follow only an
    /// accepted move.
    /// </summary>
    void OnMoveLineBSENode1DragOne()
    {
        LoopTakeObserve();

        if (curent_choose == null)
            return;
        var line = curent_choose as DrawObjs.PlateLine2D;
        if (line == null)
            return;
        var ssp = new Vector2(mousePosition.x, mousePosition.y);
        var mouse_mm = ScreenToWorldPoint_Orthographic(ssp);
        if (line.MoveBSENode1(mouse_mm))
        {
            line.InitInfo();// 不要移到前面
            OnChangeDataOnlyRefreshMng();
            b_point_move_ok = true;
        }
    }
    void OnMoveLineBSENode1UpOne()
    {
        b_adsorption_x = false;
        b_adsorption_y = false;
        SetState(PlateState2D.free);
        if (b_point_move_ok)
            OnChangeData();
    }

    /// <summary>
    /// Press setup for the second BSE node, the same as the first node's.
    /// </summary>
    void OnMoveLineBSENode2DownOne()
    {
        var ssp = new Vector2(mousePosition.x, mousePosition.y);
        var mouse_mm = ScreenToWorldPoint_Orthographic(ssp);
        down_pos_mm = mouse_mm;
        b_point_move_ok = false;
    }
    /// <summary>
    /// Moves the second BSE node to the raw pointer; nothing is snapped.
    /// </summary>
    void OnMoveLineBSENode2DragOne()
    {
        LoopTakeObserve();

        if (curent_choose == null)
            return;
        var line = curent_choose as DrawObjs.PlateLine2D;
        if (line == null)
            return;
        var ssp = new Vector2(mousePosition.x, mousePosition.y);
        var mouse_mm = ScreenToWorldPoint_Orthographic(ssp);
        if (line.MoveBSENode2(mouse_mm))
        {
            line.InitInfo();// 不要移到前面
            OnChangeDataOnlyRefreshMng();
            b_point_move_ok = true;
        }
    }
    void OnMoveLineBSENode2UpOne()
    {
        b_adsorption_x = false;
        b_adsorption_y = false;
        SetState(PlateState2D.free);
        if (b_point_move_ok)
            OnChangeData();
    }

    /// <summary>
    /// Press setup for the sin node drag.
    /// </summary>
    void OnMoveLineSinNodeDownOne()
    {
        var ssp = new Vector2(mousePosition.x, mousePosition.y);
        var mouse_mm = ScreenToWorldPoint_Orthographic(ssp);
        down_pos_mm = mouse_mm;
        b_point_move_ok = false;
    }
    /// <summary>
    /// Moves the sin node to the raw pointer, refreshing only when MoveSinNode accepts it.
    /// </summary>
    void OnMoveLineSinNodeDragOne()
    {
        LoopTakeObserve();

        if (curent_choose == null)
            return;
        var line = curent_choose as DrawObjs.PlateLine2D;
        if (line == null)
            return;
        var ssp = new Vector2(mousePosition.x, mousePosition.y);
        var mouse_mm = ScreenToWorldPoint_Orthographic(ssp);
        if (line.MoveSinNode(mouse_mm))
        {
            line.InitInfo();// 不要移到前面
            OnChangeDataOnlyRefreshMng();
            b_point_move_ok = true;
        }
    }
    void OnMoveLineSinNodeUpOne()
    {
        b_adsorption_x = false;
        b_adsorption_y = false;
        SetState(PlateState2D.free);
        if (b_point_move_ok)
            OnChangeData();
    }
    #endregion

    #region 移动整孔的角锚点
    /// <summary>
    /// Shared "something changed" flag for the hole anchor corners, the whole-hole anchor, length,
    /// width and jx_o handles, and all chamfer handles. Each press clears it and the release
    /// commits only when it is set.
    /// </summary>
    bool b_hole_anchor_drag = false;
    /// <summary>
    /// Press setup for the left-up anchor handle; only the change flag needs resetting.
    /// </summary>
    void OnMoveHoleAnchorLeftUpDownOne()
    {
        b_hole_anchor_drag = false;
    }
    /// <summary>
    /// Sets the left-up anchor from the raw pointer on every drag event. SetAnchorLeftUp returns
    /// nothing, so the change is always recorded, and only the labels are updated during the drag.
    /// </summary>
    void OnMoveHoleAnchorLeftUpDragOne()
    {
        LoopTakeObserve();

        if (curent_choose == null)
            return;
        var hole = curent_choose as DrawObjs.PlateHole2D;
        if (hole == null)
            return;
        var ssp = new Vector2(mousePosition.x, mousePosition.y);
        var mouse_mm = ScreenToWorldPoint_Orthographic(ssp);
        hole.SetAnchorLeftUp(mouse_mm);
        b_hole_anchor_drag = true;
        UpdateLabels();
    }
    /// <summary>
    /// Returns to free, then commits if any drag happened. No snap flags were set in this mode, so
    /// none are cleared.
    /// </summary>
    void OnMoveHoleAnchorLeftUpUpOne()
    {
        SetState(PlateState2D.free);
        if (b_hole_anchor_drag)
            OnChangeData();
    }

    void OnMoveHoleAnchorLeftDownDownOne()
    {
        b_hole_anchor_drag = false;
    }
    /// <summary>
    /// Same as the left-up handle, through SetAnchorLeftDown.
    /// </summary>
    void OnMoveHoleAnchorLeftDownDragOne()
    {
        LoopTakeObserve();

        if (curent_choose == null)
            return;
        var hole = curent_choose as DrawObjs.PlateHole2D;
        if (hole == null)
            return;
        var ssp = new Vector2(mousePosition.x, mousePosition.y);
        var mouse_mm = ScreenToWorldPoint_Orthographic(ssp);
        hole.SetAnchorLeftDown(mouse_mm);
        b_hole_anchor_drag = true;
        UpdateLabels();
    }
    void OnMoveHoleAnchorLeftDownUpOne()
    {
        SetState(PlateState2D.free);
        if (b_hole_anchor_drag)
            OnChangeData();
    }

    void OnMoveHoleAnchorRightUpDownOne()
    {
        b_hole_anchor_drag = false;
    }
    /// <summary>
    /// Same as the left-up handle, through SetAnchorRightUp.
    /// </summary>
    void OnMoveHoleAnchorRightUpDragOne()
    {
        LoopTakeObserve();

        if (curent_choose == null)
            return;
        var hole = curent_choose as DrawObjs.PlateHole2D;
        if (hole == null)
            return;
        var ssp = new Vector2(mousePosition.x, mousePosition.y);
        var mouse_mm = ScreenToWorldPoint_Orthographic(ssp);
        hole.SetAnchorRightUp(mouse_mm);
        b_hole_anchor_drag = true;
        UpdateLabels();
    }
    void OnMoveHoleAnchorRightUpUpOne()
    {
        SetState(PlateState2D.free);
        if (b_hole_anchor_drag)
            OnChangeData();
    }

    void OnMoveHoleAnchorRightDownDownOne()
    {
        b_hole_anchor_drag = false;
    }
    /// <summary>
    /// Same as the left-up handle, through SetAnchorRightDown.
    /// </summary>
    void OnMoveHoleAnchorRightDownDragOne()
    {
        LoopTakeObserve();

        if (curent_choose == null)
            return;
        var hole = curent_choose as DrawObjs.PlateHole2D;
        if (hole == null)
            return;
        var ssp = new Vector2(mousePosition.x, mousePosition.y);
        var mouse_mm = ScreenToWorldPoint_Orthographic(ssp);
        hole.SetAnchorRightDown(mouse_mm);
        b_hole_anchor_drag = true;
        UpdateLabels();
    }
    void OnMoveHoleAnchorRightDownUpOne()
    {
        SetState(PlateState2D.free);
        if (b_hole_anchor_drag)
            OnChangeData();
    }
    #endregion

    #region 移动整孔的PIVOT锚点
    /// <summary>
    /// Snaps a pivot drag inside the selected hole's own outline. Targets are its four data corners
    /// (not the array bounds), its centre, the midpoints of its four edges, and six segments. No
    /// rounding or plate clamp is applied.
    /// </summary>
    Vector2 CheckPointMoveHolePivotMM(Vector2 v, DrawObjs.PlateHole2D h)
    {
        b_adsorption_x = false;
        b_adsorption_y = false;
        if (h == null || h.data == null)
            return v;
        // 计算对象
        var sp = WorldToScreenPoint_Orthographic(v);
        var p_ld = h.data.leftdown;
        var p_lu = h.data.leftup;
        var p_rd = h.data.rightdown;
        var p_ru = h.data.rightup;
        // The centre is the midpoint of the left-down and right-up corners. The next four values
        // are the midpoints of the ld–lu, rd–ru, lu–ru and ld–rd edges, in that order.
        var p_ruld = (p_ld + p_ru) * 0.5f;
        var p_ru_lu = (p_ld + p_lu) * 0.5f;
        var p_ru_rd = (p_rd + p_ru) * 0.5f;
        var p_ld_lu = (p_lu + p_ru) * 0.5f;
        var p_ld_rd = (p_ld + p_rd) * 0.5f;
        var sp_ld = WorldToScreenPoint_Orthographic(p_ld);
        var sp_lu = WorldToScreenPoint_Orthographic(p_lu);
        var sp_rd = WorldToScreenPoint_Orthographic(p_rd);
        var sp_ru = WorldToScreenPoint_Orthographic(p_ru);
        var sp_ruld = WorldToScreenPoint_Orthographic(p_ruld);
        var sp_ru_lu = WorldToScreenPoint_Orthographic(p_ru_lu);
        var sp_ru_rd = WorldToScreenPoint_Orthographic(p_ru_rd);
        var sp_ld_lu = WorldToScreenPoint_Orthographic(p_ld_lu);
        var sp_ld_rd = WorldToScreenPoint_Orthographic(p_ld_rd);
        List<Vector2> points_sp = new List<Vector2> { sp_ld, sp_lu, sp_rd, sp_ru, sp_ruld, sp_ru_lu, sp_ru_rd, sp_ld_lu, sp_ld_rd };
        // Segments: the ld–lu and rd–ru sides, the lu–rd and ru–ld diagonals, and the two lines
        // joining opposite edge midpoints.
        List<List<Vector2>> lines_sp = new List<List<Vector2>> { new List<Vector2>{ sp_ld, sp_lu }, new List<Vector2>{ sp_lu, sp_rd },
            new List<Vector2>{ sp_rd, sp_ru },new List<Vector2>{ sp_ru, sp_ld },
            new List<Vector2>{ sp_ru_lu, sp_ru_rd },new List<Vector2>{ sp_ld_lu, sp_ld_rd }, };
        float mind = float.MaxValue;
        float minx = float.MaxValue;
        float miny = float.MaxValue;
        bool badsorptionx = false;
        bool badsorptiony = false;

        // Same 35-pixel radius as the other snaps.
        var sp_new = CheckPointAdsorptionSP(sp, points_sp, lines_sp, ref mind, ref minx, ref miny, ref badsorptionx, ref badsorptiony, 35f);
        b_adsorption_x = badsorptionx;
        b_adsorption_y = badsorptiony;
        adsorption_sp = sp_new;
        adsorption_mm = ScreenToWorldPoint_Orthographic(adsorption_sp);
        return adsorption_mm;
    }

    /// <summary>
    /// Set by any pivot drag; the release commits only when it is set.
    /// </summary>
    bool b_hole_pivot_drag = false;
    void OnMoveHolePivotDownOne()
    {
        b_hole_pivot_drag = false;
    }
    /// <summary>
    /// Places the pivot at the snapped pointer on every drag event and updates the labels.
    /// </summary>
    void OnMoveHolePivotDragOne()
    {
        LoopTakeObserve();

        if (curent_choose == null)
            return;
        var hole = curent_choose as DrawObjs.PlateHole2D;
        if (hole == null)
            return;
        var ssp = new Vector2(mousePosition.x, mousePosition.y);
        var mouse_mm = ScreenToWorldPoint_Orthographic(ssp);
        mouse_mm = CheckPointMoveHolePivotMM(mouse_mm, hole);
        hole.SetPivot(mouse_mm);
        b_hole_pivot_drag = true;
        UpdateLabels();
    }
    /// <summary>
    /// Clears the snap flags set by CheckPointMoveHolePivotMM before returning to free.
    /// </summary>
    void OnMoveHolePivotUpOne()
    {
        b_adsorption_x = false;
        b_adsorption_y = false;
        SetState(PlateState2D.free);
        if (b_hole_pivot_drag)
            OnChangeData();
    }
    #endregion

    #region 移动整孔模式
    /// <summary>
    /// Whole-hole version of the hole-move setup; the four target corners come from the whole
    /// hole's array bounds.
    /// </summary>
    void OnMoveHoleWholeDownOne()
    {
        var ssp = new Vector2(mousePosition.x, mousePosition.y);
        var mouse_mm = ScreenToWorldPoint_Orthographic(ssp);
        down_pos_mm = mouse_mm;
        down_pos_mm_ = mouse_mm;
        b_hole_move_ok = false;

        if (curent_choose == null)
            return;
        var hole = curent_choose as DrawObjs.PlateHoleWhole2D;
        if (hole == null || hole.data == null)
            return;
        target_hole_leftdown = hole.data.leftdown_zhenlie;
        target_hole_leftup = hole.data.leftup_zhenlie;
        target_hole_rightdown = hole.data.rightdown_zhenlie;
        target_hole_rightup = hole.data.rightup_zhenlie;
    }
    /// <summary>
    /// Moves a whole hole by the step between snapped positions. CheckMoveHolePoint skips this
    /// whole hole as a target because it is the selection.
    /// </summary>
    void OnMoveHoleWholeDragOne()
    {
        LoopTakeObserve();

        if (curent_choose == null)
            return;
        var hole = curent_choose as DrawObjs.PlateHoleWhole2D;
        if (hole == null)
            return;
        var ssp = new Vector2(mousePosition.x, mousePosition.y);
        var mouse_mm = ScreenToWorldPoint_Orthographic(ssp);
        mouse_mm = CheckMoveHolePoint(mouse_mm);
        var dis_new = mouse_mm - down_pos_mm;
        down_pos_mm = mouse_mm;
        var f = hole.MovePlateWholeHole(dis_new);
        hole.InitInfo();// 不要移到前面
        if (f)
        {
            OnChangeDataOnlyRefreshMng();
            b_hole_move_ok = true;
        }
    }
    /// <summary>
    /// Same commit rule as the hole move.
    /// </summary>
    void OnMoveHoleWholeUpOne()
    {
        b_adsorption_x = false;
        b_adsorption_y = false;
        SetState(PlateState2D.free);
        if (b_hole_move_ok)
            OnChangeData();
    }
    #endregion

    #region 整孔基础
    /// <summary>
    /// Press setup for the whole-hole anchor handle.
    /// </summary>
    void OnChangeHoleWholeAnchorDownOne()
    {
        b_hole_anchor_drag = false;
    }
    /// <summary>
    /// Moves the whole hole's anchor to the raw pointer on each drag event. Labels update before
    /// InitInfo here, and the change is recorded without checking a result.
    /// </summary>
    void OnChangeHoleWholeAnchorDragOne()
    {
        LoopTakeObserve();

        if (curent_choose == null)
            return;
        var hole = curent_choose as DrawObjs.PlateHoleWhole2D;
        if (hole == null)
            return;
        var ssp = new Vector2(mousePosition.x, mousePosition.y);
        var mouse_mm = ScreenToWorldPoint_Orthographic(ssp);
        hole.SetPlateWholeHoleAnchor(mouse_mm);
        b_hole_anchor_drag = true;
        UpdateLabels();
        hole.InitInfo();// 不要移到前面
    }
    void OnChangeHoleWholeAnchorUpOne()
    {
        SetState(PlateState2D.free);
        if (b_hole_anchor_drag)
            OnChangeData();
    }

    void OnChangeHoleWholeLengthDownOne()
    {
        b_hole_anchor_drag = false;
    }
    /// <summary>
    /// Sets the whole hole's length to twice the distance GetDistance reports from the pointer to
    /// the line.up–line.down pair, so the shape grows evenly on both sides. Example: a distance of
    /// 40 mm gives 80.
    /// </summary>
    void OnChangeHoleWholeLengthDragOne()
    {
        LoopTakeObserve();

        if (curent_choose == null)
            return;
        var hole = curent_choose as DrawObjs.PlateHoleWhole2D;
        if (hole == null || hole.data == null || hole.data.line == null)
            return;
        // Despite its name, sp holds plate millimetres.
        var sp = ScreenToWorldPoint_Orthographic(new Vector2(mousePosition.x, mousePosition.y));
        var v0 = hole.data.line.up;
        var v1 = hole.data.line.down;
        var l = GeometryHelper.GetDistance(v0, v1, sp) * 2.0f;
        // Rounded to whole millimetres; the change is recorded only if the setter accepts it.
        var f = hole.SetPlateHoleWholeLength(Mathf.RoundToInt(l));
        if (f)
        {
            b_hole_anchor_drag = true;

            OnChangeDataOnlyRefreshMng();

            UpdateLabels();
        }
    }
    void OnChangeHoleWholeLengthUpOne()
    {
        SetState(PlateState2D.free);
        if (b_hole_anchor_drag)
            OnChangeData();
    }

    void OnChangeHoleWholeWidthDownOne()
    {
        b_hole_anchor_drag = false;
    }
    /// <summary>
    /// Same as the length handle, measured against the line.left–line.right pair and applied as the
    /// width.
    /// </summary>
    void OnChangeHoleWholeWidthDragOne()
    {
        LoopTakeObserve();

        if (curent_choose == null)
            return;
        var hole = curent_choose as DrawObjs.PlateHoleWhole2D;
        if (hole == null || hole.data == null || hole.data.line == null)
            return;
        var sp = ScreenToWorldPoint_Orthographic(new Vector2(mousePosition.x, mousePosition.y));
        var v0 = hole.data.line.left;
        var v1 = hole.data.line.right;
        var l = GeometryHelper.GetDistance(v0, v1, sp) * 2.0f;
        var f = hole.SetPlateHoleWholeWidth(Mathf.RoundToInt(l));
        if (f)
        {
            b_hole_anchor_drag = true;

            OnChangeDataOnlyRefreshMng();

            UpdateLabels();
        }
    }
    void OnChangeHoleWholeWidthUpOne()
    {
        SetState(PlateState2D.free);
        if (b_hole_anchor_drag)
            OnChangeData();
    }

    void OnChangeHoleWholeJXODownOne()
    {
        b_hole_anchor_drag = false;
    }
    /// <summary>
    /// Sets jx_o to the pointer's distance from the whole hole's centre, rounded. Example: centre
    /// (100, 100), pointer (130, 140) gives 50.
    /// </summary>
    void OnChangeHoleWholeJXODragOne()
    {
        LoopTakeObserve();

        if (curent_choose == null)
            return;
        var hole = curent_choose as DrawObjs.PlateHoleWhole2D;
        if (hole == null || hole.data == null || hole.data.line == null)
            return;
        var sp = ScreenToWorldPoint_Orthographic(new Vector2(mousePosition.x, mousePosition.y));
        var l = Vector2.Distance(hole.data.center, sp);
        var f = hole.SetPlateHoleWholeJX_O(Mathf.RoundToInt(l));
        if (f)
        {
            b_hole_anchor_drag = true;

            OnChangeDataOnlyRefreshMng();

            UpdateLabels();
        }
    }
    void OnChangeHoleWholeJXOUpOne()
    {
        SetState(PlateState2D.free);
        if (b_hole_anchor_drag)
            OnChangeData();
    }
    #endregion

    #region 拖拽倒角控制点
    /// <summary>
    /// Press setup shared by all six chamfer handles: only the change flag is cleared.
    /// </summary>
    void Onon_ctrl_cham_arc_rDownOne()
    {
        b_hole_anchor_drag = false;
    }
    /// <summary>
    /// Sets the chamfer's arc value to the pointer's rounded distance from the chamfer point
    /// p.point. Example: point (0, 0), pointer (6, 8) gives 10.
    /// </summary>
    void Onon_ctrl_cham_arc_rDragOne()
    {
        LoopTakeObserve();

        if (curent_choose == null)
            return;
        var p = curent_choose as DrawObjs.Chamfer2D;
        if (p == null || p.database == null)
            return;
        var ssp = new Vector2(mousePosition.x, mousePosition.y);
        var mouse_mm = ScreenToWorldPoint_Orthographic(ssp);
        var dis = Mathf.RoundToInt(Vector2.Distance(mouse_mm, p.point));
        var f = p.database.SetArcQieJu(dis);
        p.InitInfo();// 不要移到前面
        if (f)
        {
            b_hole_anchor_drag = true;
            OnChangeDataOnlyRefreshMng();
            UpdateLabels();
        }
    }
    void Onon_ctrl_cham_arc_rUpOne()
    {
        SetState(PlateState2D.free);
        if (b_hole_anchor_drag)
            OnChangeData();
    }

    void Onon_ctrl_cham_un_arc_rDownOne()
    {
        b_hole_anchor_drag = false;
    }
    /// <summary>
    /// Same distance rule, passed to SetUnArcQieJu.
    /// </summary>
    void Onon_ctrl_cham_un_arc_rDragOne()
    {
        LoopTakeObserve();

        if (curent_choose == null)
            return;
        var p = curent_choose as DrawObjs.Chamfer2D;
        if (p == null || p.database == null)
            return;
        var ssp = new Vector2(mousePosition.x, mousePosition.y);
        var mouse_mm = ScreenToWorldPoint_Orthographic(ssp);
        var dis = Mathf.RoundToInt(Vector2.Distance(mouse_mm, p.point));
        var f = p.database.SetUnArcQieJu(dis);
        p.InitInfo();// 不要移到前面
        if (f)
        {
            b_hole_anchor_drag = true;
            OnChangeDataOnlyRefreshMng();
            UpdateLabels();
        }
    }
    void Onon_ctrl_cham_un_arc_rUpOne()
    {
        SetState(PlateState2D.free);
        if (b_hole_anchor_drag)
            OnChangeData();
    }

    void Onon_ctrl_cham_cut_plDownOne()
    {
        b_hole_anchor_drag = false;
    }
    /// <summary>
    /// Same distance rule, passed to SetCutPL.
    /// </summary>
    void Onon_ctrl_cham_cut_plDragOne()
    {
        LoopTakeObserve();

        if (curent_choose == null)
            return;
        var p = curent_choose as DrawObjs.Chamfer2D;
        if (p == null || p.database == null)
            return;
        var ssp = new Vector2(mousePosition.x, mousePosition.y);
        var mouse_mm = ScreenToWorldPoint_Orthographic(ssp);
        var dis = Mathf.RoundToInt(Vector2.Distance(mouse_mm, p.point));
        var f = p.database.SetCutPL(dis);
        p.InitInfo();// 不要移到前面
        if (f)
        {
            b_hole_anchor_drag = true;
            OnChangeDataOnlyRefreshMng();
            UpdateLabels();
        }
    }
    void Onon_ctrl_cham_cut_plUpOne()
    {
        SetState(PlateState2D.free);
        if (b_hole_anchor_drag)
            OnChangeData();
    }

    void Onon_ctrl_cham_cut_nlDownOne()
    {
        b_hole_anchor_drag = false;
    }
    /// <summary>
    /// Same distance rule, passed to SetCutNL.
    /// </summary>
    void Onon_ctrl_cham_cut_nlDragOne()
    {
        LoopTakeObserve();

        if (curent_choose == null)
            return;
        var p = curent_choose as DrawObjs.Chamfer2D;
        if (p == null || p.database == null)
            return;
        var ssp = new Vector2(mousePosition.x, mousePosition.y);
        var mouse_mm = ScreenToWorldPoint_Orthographic(ssp);
        var dis = Mathf.RoundToInt(Vector2.Distance(mouse_mm, p.point));
        var f = p.database.SetCutNL(dis);
        p.InitInfo();// 不要移到前面
        if (f)
        {
            b_hole_anchor_drag = true;
            OnChangeDataOnlyRefreshMng();
            UpdateLabels();
        }
    }
    void Onon_ctrl_cham_cut_nlUpOne()
    {
        SetState(PlateState2D.free);
        if (b_hole_anchor_drag)
            OnChangeData();
    }

    void Onon_ctrl_cham_orthogonal_plDownOne()
    {
        b_hole_anchor_drag = false;
    }
    /// <summary>
    /// Same distance rule, passed to SetOrthogonalPL.
    /// </summary>
    void Onon_ctrl_cham_orthogonal_plDragOne()
    {
        LoopTakeObserve();

        if (curent_choose == null)
            return;
        var p = curent_choose as DrawObjs.Chamfer2D;
        if (p == null || p.database == null)
            return;
        var ssp = new Vector2(mousePosition.x, mousePosition.y);
        var mouse_mm = ScreenToWorldPoint_Orthographic(ssp);
        var dis = Mathf.RoundToInt(Vector2.Distance(mouse_mm, p.point));
        var f = p.database.SetOrthogonalPL(dis);
        p.InitInfo();// 不要移到前面
        if (f)
        {
            b_hole_anchor_drag = true;
            OnChangeDataOnlyRefreshMng();
            UpdateLabels();
        }
    }
    void Onon_ctrl_cham_orthogonal_plUpOne()
    {
        SetState(PlateState2D.free);
        if (b_hole_anchor_drag)
            OnChangeData();
    }

    void Onon_ctrl_cham_orthogonal_nlDownOne()
    {
        b_hole_anchor_drag = false;
    }
    /// <summary>
    /// Same distance rule, passed to SetOrthogonalNL.
    /// </summary>
    void Onon_ctrl_cham_orthogonal_nlDragOne()
    {
        LoopTakeObserve();

        if (curent_choose == null)
            return;
        var p = curent_choose as DrawObjs.Chamfer2D;
        if (p == null || p.database == null)
            return;
        var ssp = new Vector2(mousePosition.x, mousePosition.y);
        var mouse_mm = ScreenToWorldPoint_Orthographic(ssp);
        var dis = Mathf.RoundToInt(Vector2.Distance(mouse_mm, p.point));
        var f = p.database.SetOrthogonalNL(dis);
        p.InitInfo();// 不要移到前面
        if (f)
        {
            b_hole_anchor_drag = true;
            OnChangeDataOnlyRefreshMng();
            UpdateLabels();
        }
    }
    void Onon_ctrl_cham_orthogonal_nlUpOne()
    {
        SetState(PlateState2D.free);
        if (b_hole_anchor_drag)
            OnChangeData();
    }
    #endregion

    #region 线段绘制模式
    /// <summary>
    /// 单位：毫米
    /// </summary>
    public List<Vector2> temp_list { get; set; } = new List<Vector2>();
    /// <summary>
    /// Starts a polyline hole with an empty vertex list and cleared snap and drag flags. SetState
    /// calls this for draw_line.
    /// </summary>
    void OnSetStateDrawLine()
    {
        temp_list = new List<Vector2>();
        b_adsorption_x = false;
        b_adsorption_y = false;
        b_draw_drag = false;
    }

    /// <summary>
    /// 检测点坐标位置
    /// </summary>
    /// <param name="v">世界坐标</param>
    /// <returns></returns>
    Vector2 CheckDrawLinePoint(Vector2 v)
    {
        // Places a polyline vertex. It closes onto the first vertex when close to it; otherwise it
        // rounds to whole millimetres, clamps into the plate, and snaps in screen space to the
        // default targets and to the vertices already placed.
        b_adsorption_x = false;
        b_adsorption_y = false;
        if (plateController == null || plateController.mng == null || plateController.mng.info == null || plateController.mng.info.data == null)
            return v;
        // 靠近起点时闭合
        if (temp_list.Count >= 2 && GeometryHelper.CheckEqual(temp_list[0], v, 70f))
        {
            // The closing test passes 70 plate millimetres to CheckEqual, unlike the 35-pixel
            // screen radius below. It returns the first vertex exactly, so OnDrawLineUpOne can
            // recognise the closed shape. The test needs two or more entries, counting the vertex
            // being dragged.
            v = temp_list[0];
            return v;
        }
        // 限制坐标弧度：1毫米
        int x_int = Mathf.RoundToInt(v.x);
        int y_int = Mathf.RoundToInt(v.y);
        if (x_int < 0)
            x_int = 0;
        if (y_int < 0)
            y_int = 0;
        if (x_int > plateController.mng.info.data.length)
            x_int = plateController.mng.info.data.length;
        if (y_int > plateController.mng.info.data.width)
            y_int = plateController.mng.info.data.width;
        v = new Vector2(x_int, y_int);
        var sp = WorldToScreenPoint_Orthographic(v);
        List<Vector2> points_sp = new List<Vector2>();
        List<List<Vector2>> lines_sp = new List<List<Vector2>>();
        GetAdsorptionTargetPointsLines(ref points_sp, ref lines_sp, null);
        // Every vertex except the last is a target. The last is the one being dragged, and would
        // otherwise snap to itself.
        for (int i = 0; i < temp_list.Count - 1; i++)
        {
            points_sp.Add(WorldToScreenPoint_Orthographic(temp_list[i]));
        }
        float mind = float.MaxValue;
        float minx = float.MaxValue;
        float miny = float.MaxValue;
        bool badsorptionx = false;
        bool badsorptiony = false;
        var sp_new = CheckPointAdsorptionSP(sp, points_sp, lines_sp, ref mind, ref minx, ref miny, ref badsorptionx, ref badsorptiony, 35f);
        b_adsorption_x = badsorptionx;
        b_adsorption_y = badsorptiony;
        adsorption_sp = sp_new;
        adsorption_mm = ScreenToWorldPoint_Orthographic(adsorption_sp);
        return adsorption_mm;
    }

    /// <summary>
    /// Each press adds a new vertex at the snapped position; the first press starts the polyline.
    /// </summary>
    void OnDrawLineDownOne()
    {
        b_draw_drag = false;
        var sp = new Vector2(mousePosition.x, mousePosition.y);
        var mouse_mm = ScreenToWorldPoint_Orthographic(sp);
        mouse_mm = CheckDrawLinePoint(mouse_mm);
        temp_list.Add(mouse_mm);
    }
    /// <summary>
    /// Moves the newest vertex with the pointer.
    /// </summary>
    void OnDrawLineDragOne()
    {
        b_draw_drag = true;
        LoopTakeObserve();

        if (temp_list.Count > 0)
        {
            var ssp = new Vector2(mousePosition.x, mousePosition.y);
            var mouse_mm = ScreenToWorldPoint_Orthographic(ssp);
            mouse_mm = CheckDrawLinePoint(mouse_mm);
            temp_list[temp_list.Count - 1] = mouse_mm;
        }
    }
    /// <summary>
    /// Finishes the polyline only when there are at least three entries and the last one landed on
    /// the first within 1 mm, which the 70 mm closing snap produces. Any other release keeps
    /// drawing.
    /// </summary>
    void OnDrawLineUpOne()
    {
        b_adsorption_x = false;
        b_adsorption_y = false;
        b_draw_drag = false;
        if (temp_list.Count >= 3 && GeometryHelper.CheckEqual(temp_list[0], temp_list[temp_list.Count - 1], 1.0f))
        {
            // Drops the closing vertex, which duplicates the first.
            temp_list.RemoveAt(temp_list.Count - 1);
            // The mode ends here, before the plate checks, so a closed shape without plate data is
            // discarded.
            SetState(PlateState2D.free);
            if (plateController == null || plateController.mng == null || plateController.mng.info == null || plateController.mng.info.data == null)
                return;
            // Points get ids 0..n−1 with rounded coordinates, and each line joins i to (i + 1) mod
            // n so the last closes onto the first. Example: four vertices give 0→1, 1→2, 2→3, 3→0.
            Data.Plate.CHole d = new Data.Plate.CHole();
            for (int i = 0; i < temp_list.Count; i++)
            {
                var p = temp_list[i];
                var px = Mathf.RoundToInt(p.x);
                var py = Mathf.RoundToInt(p.y);
                Data.Plate.CPlatePoint2 cp = new Data.Plate.CPlatePoint2(i, px, py, null);
                d.ps.Add(cp);
            }
            for (int i = 0; i < temp_list.Count; i++)
            {
                Data.Plate.CPolygonLine l = new Data.Plate.CPolygonLine(new List<Data.Common.DParameterInt>
                {
                    new Data.Common.DParameterInt("t", 1),
                    new Data.Common.DParameterInt("s", i),
                    new Data.Common.DParameterInt("e", (i + 1) % temp_list.Count),
                });
                d.ls.Add(l);
            }

            //变形
            float x_min = Mathf.RoundToInt(GeometryHelper.GetMinX(temp_list));
            float x_max = Mathf.RoundToInt(GeometryHelper.GetMaxX(temp_list));
            float y_min = Mathf.RoundToInt(GeometryHelper.GetMinY(temp_list));
            float y_max = Mathf.RoundToInt(GeometryHelper.GetMaxY(temp_list));
            var point_center = new Vector2((x_min + x_max) * 0.5f, (y_min + y_max) * 0.5f);
            var width = x_max - x_min;
            var length = y_max - y_min;
            // A shape with zero width or height after rounding is dropped without creating a hole.
            if (width == 0 || length == 0)
                return;
            // The box centre is stored as a fraction of the plate: centre (250, 100) on a 1000 ×
            // 500 plate gives xs 0.25 and ys 0.2.
            var xs = point_center.x / plateController.mng.info.data.length;
            var ys = point_center.y / plateController.mng.info.data.width;
            // Start and end fractions are equal and dx and dy are 0. le receives the x extent held
            // in width, wi the y extent held in length, and the anchor is the box centre (0.5,
            // 0.5).
            d.pars = new List<Data.Common.DParameterFloat>()
            {
                new Data.Common.DParameterFloat("xs", xs),
                new Data.Common.DParameterFloat("xe", xs),
                new Data.Common.DParameterFloat("ys", ys),
                new Data.Common.DParameterFloat("ye", ys),
                new Data.Common.DParameterFloat("dx", 0),
                new Data.Common.DParameterFloat("dy", 0),
                new Data.Common.DParameterFloat("le", width),
                new Data.Common.DParameterFloat("wi", length),
                new Data.Common.DParameterFloat("ax", 0.5f),
                new Data.Common.DParameterFloat("ay", 0.5f),
            };

            Plate.Hole h = new Plate.Hole(plateController.mng.info, plateController.mng.info.data, d);
            h.MovePlateHole(Vector2.zero);
            var holeobj = new DrawObjs.PlateHole2D(h);
            // The new hole is selected, its data added to the plate info, and the change
            // committed, in that order.
            SetCurentChoose(holeobj);
            plateController.mng.info.AddHole(d);
            OnChangeData();
        }
    }
    #endregion

    #region 矩形绘制模式
    /// <summary>
    /// Resets the two-corner list when rectangle mode starts or after a discarded attempt.
    /// </summary>
    void OnSetStateDrawRect()
    {
        temp_list = new List<Vector2>();
        b_draw_drag = false;
    }
    Vector2 CheckDrawRectPoint(Vector2 v)
    {
        // Same rounding, clamping and 35-pixel snapping as the point helpers, with no closing test
        // and no drawn vertices among the targets.
        b_adsorption_x = false;
        b_adsorption_y = false;
        if (plateController == null || plateController.mng == null || plateController.mng.info == null || plateController.mng.info.data == null)
            return v;
        // 限制坐标弧度：1毫米
        int x_int = Mathf.RoundToInt(v.x);
        int y_int = Mathf.RoundToInt(v.y);
        if (x_int < 0)
            x_int = 0;
        if (y_int < 0)
            y_int = 0;
        if (x_int > plateController.mng.info.data.length)
            x_int = plateController.mng.info.data.length;
        if (y_int > plateController.mng.info.data.width)
            y_int = plateController.mng.info.data.width;
        v = new Vector2(x_int, y_int);
        var sp = WorldToScreenPoint_Orthographic(v);
        List<Vector2> points_sp = new List<Vector2>();
        List<List<Vector2>> lines_sp = new List<List<Vector2>>();
        GetAdsorptionTargetPointsLines(ref points_sp, ref lines_sp, null);
        float mind = float.MaxValue;
        float minx = float.MaxValue;
        float miny = float.MaxValue;
        bool badsorptionx = false;
        bool badsorptiony = false;
        var sp_new = CheckPointAdsorptionSP(sp, points_sp, lines_sp, ref mind, ref minx, ref miny, ref badsorptionx, ref badsorptiony, 35f);
        b_adsorption_x = badsorptionx;
        b_adsorption_y = badsorptiony;
        adsorption_sp = sp_new;
        adsorption_mm = ScreenToWorldPoint_Orthographic(adsorption_sp);
        return adsorption_mm;
    }

    /// <summary>
    /// True while a drawing drag is in progress. CheckOnDragObserve reads it to show the observe
    /// view only during the drag.
    /// </summary>
    bool b_draw_drag = false;
    /// <summary>
    /// Adds the first corner at the snapped press position.
    /// </summary>
    void OnDrawRectDownOne()
    {
        b_draw_drag = false;
        var sp = new Vector2(mousePosition.x, mousePosition.y);
        var mouse_mm = ScreenToWorldPoint_Orthographic(sp);
        mouse_mm = CheckDrawRectPoint(mouse_mm);
        temp_list.Add(mouse_mm);
    }
    /// <summary>
    /// The first drag event adds the opposite corner and later ones move it, so the list holds at
    /// most two points here.
    /// </summary>
    void OnDrawRectDragOne()
    {
        b_draw_drag = true;
        LoopTakeObserve();

        var ssp = new Vector2(mousePosition.x, mousePosition.y);
        var mouse_mm = ScreenToWorldPoint_Orthographic(ssp);
        mouse_mm = CheckDrawRectPoint(mouse_mm);
        if (temp_list.Count == 1)
        {
            temp_list.Add(mouse_mm);
        }
        else if (temp_list.Count == 2)
        {
            temp_list[temp_list.Count - 1] = mouse_mm;
        }
    }
    /// <summary>
    /// Builds a rectangular hole from the two dragged corners. A click without a drag, corners
    /// within 2 mm of each other, or a zero rounded extent reset the list and stay in rectangle
    /// mode.
    /// </summary>
    void OnDrawRectUpOne()
    {
        b_adsorption_x = false;
        b_adsorption_y = false;
        b_draw_drag = false;
        if (temp_list.Count == 2)
        {
            if (plateController == null || plateController.mng == null || plateController.mng.info == null || plateController.mng.info.data == null)
            {
                OnSetStateDrawRect();
                return;
            }
            if (GeometryHelper.CheckEqual(temp_list[0], temp_list[1], 2.0f))
            {
                OnSetStateDrawRect();
                return;
            }
            // Example: corners (10.4, 20.6) and (110, 70) round to x 10..110 and y 21..70, giving
            // the corners (10, 21), (10, 70), (110, 70), (110, 21) in that order.
            float l_min = Mathf.RoundToInt(GeometryHelper.GetMinX(temp_list));
            float l_max = Mathf.RoundToInt(GeometryHelper.GetMaxX(temp_list));
            float w_min = Mathf.RoundToInt(GeometryHelper.GetMinY(temp_list));
            float w_max = Mathf.RoundToInt(GeometryHelper.GetMaxY(temp_list));
            temp_list.Clear();
            temp_list.Add(new Vector2(l_min, w_min));
            temp_list.Add(new Vector2(l_min, w_max));
            temp_list.Add(new Vector2(l_max, w_max));
            temp_list.Add(new Vector2(l_max, w_min));

            // Points and closing lines are built the same way as for the polyline.
            Data.Plate.CHole d = new Data.Plate.CHole();
            for (int i = 0; i < temp_list.Count; i++)
            {
                var p = temp_list[i];
                var px = Mathf.RoundToInt(p.x);
                var py = Mathf.RoundToInt(p.y);
                Data.Plate.CPlatePoint2 cp = new Data.Plate.CPlatePoint2(i, px, py, null);
                d.ps.Add(cp);
            }
            for (int i = 0; i < temp_list.Count; i++)
            {
                Data.Plate.CPolygonLine l = new Data.Plate.CPolygonLine(new List<Data.Common.DParameterInt>
                {
                    new Data.Common.DParameterInt("t", 1),
                    new Data.Common.DParameterInt("s", i),
                    new Data.Common.DParameterInt("e", (i + 1) % temp_list.Count),
                });
                d.ls.Add(l);
            }

            //变形
            var point_center = new Vector2((l_min + l_max) * 0.5f, (w_min + w_max) * 0.5f);
            var width = l_max - l_min;
            var length = w_max - w_min;
            if (width == 0 || length == 0)
            {
                OnSetStateDrawRect();
                return;
            }
            // Centre fractions and size parameters follow the same layout as the polyline hole.
            var xs = point_center.x / plateController.mng.info.data.length;
            var ys = point_center.y / plateController.mng.info.data.width;
            d.pars = new List<Data.Common.DParameterFloat>()
            {
                new Data.Common.DParameterFloat("xs", xs),
                new Data.Common.DParameterFloat("xe", xs),
                new Data.Common.DParameterFloat("ys", ys),
                new Data.Common.DParameterFloat("ye", ys),
                new Data.Common.DParameterFloat("dx", 0),
                new Data.Common.DParameterFloat("dy", 0),
                new Data.Common.DParameterFloat("le", width),
                new Data.Common.DParameterFloat("wi", length),
                new Data.Common.DParameterFloat("ax", 0.5f),
                new Data.Common.DParameterFloat("ay", 0.5f),
            };

            Plate.Hole h = new Plate.Hole(plateController.mng.info, plateController.mng.info.data, d);
            h.MovePlateHole(Vector2.zero);
            var holeobj = new DrawObjs.PlateHole2D(h);
            SetCurentChoose(holeobj);
            plateController.mng.info.AddHole(d);
            OnChangeData();

            // Only a completed rectangle leaves the mode; failed attempts stay in draw_rect with a
            // fresh list.
            SetState(PlateState2D.free);
        }
        else
        {
            OnSetStateDrawRect();
            return;
        }
    }
    #endregion

    #region 五角星绘制模式
    /// <summary>
    /// Resets the two-corner list for jx_o shape drawing.
    /// </summary>
    void OnSetStateDrawWJX()
    {
        temp_list = new List<Vector2>();
        b_draw_drag = false;
    }
    /// <summary>
    /// Same rounding, clamping and snapping as CheckDrawRectPoint.
    /// </summary>
    Vector2 CheckDrawWJXPoint(Vector2 v)
    {
        b_adsorption_x = false;
        b_adsorption_y = false;
        if (plateController == null || plateController.mng == null || plateController.mng.info == null || plateController.mng.info.data == null)
            return v;
        // 限制坐标弧度：1毫米
        int x_int = Mathf.RoundToInt(v.x);
        int y_int = Mathf.RoundToInt(v.y);
        if (x_int < 0)
            x_int = 0;
        if (y_int < 0)
            y_int = 0;
        if (x_int > plateController.mng.info.data.length)
            x_int = plateController.mng.info.data.length;
        if (y_int > plateController.mng.info.data.width)
            y_int = plateController.mng.info.data.width;
        v = new Vector2(x_int, y_int);
        var sp = WorldToScreenPoint_Orthographic(v);
        List<Vector2> points_sp = new List<Vector2>();
        List<List<Vector2>> lines_sp = new List<List<Vector2>>();
        GetAdsorptionTargetPointsLines(ref points_sp, ref lines_sp, null);
        float mind = float.MaxValue;
        float minx = float.MaxValue;
        float miny = float.MaxValue;
        bool badsorptionx = false;
        bool badsorptiony = false;
        var sp_new = CheckPointAdsorptionSP(sp, points_sp, lines_sp, ref mind, ref minx, ref miny, ref badsorptionx, ref badsorptiony, 35f);
        b_adsorption_x = badsorptionx;
        b_adsorption_y = badsorptiony;
        adsorption_sp = sp_new;
        adsorption_mm = ScreenToWorldPoint_Orthographic(adsorption_sp);
        return adsorption_mm;
    }

    /// <summary>
    /// Adds the first box corner at the snapped press position.
    /// </summary>
    void OnDrawWJXDownOne()
    {
        b_draw_drag = false;
        var sp = new Vector2(mousePosition.x, mousePosition.y);
        var mouse_mm = ScreenToWorldPoint_Orthographic(sp);
        mouse_mm = CheckDrawWJXPoint(mouse_mm);
        temp_list.Add(mouse_mm);
    }
    /// <summary>
    /// Adds and then moves the opposite corner, as in rectangle mode.
    /// </summary>
    void OnDrawWJXDragOne()
    {
        b_draw_drag = true;
        LoopTakeObserve();

        var ssp = new Vector2(mousePosition.x, mousePosition.y);
        var mouse_mm = ScreenToWorldPoint_Orthographic(ssp);
        mouse_mm = CheckDrawWJXPoint(mouse_mm);
        if (temp_list.Count == 1)
        {
            temp_list.Add(mouse_mm);
        }
        else if (temp_list.Count == 2)
        {
            temp_list[temp_list.Count - 1] = mouse_mm;
        }
    }
    /// <summary>
    /// Builds a CHoleWhole of line type JX_O fitted to the dragged box. The same click, 2 mm and
    /// zero-size checks apply, and a valid shape ends the mode.
    /// </summary>
    void OnDrawWJXUpOne()
    {
        b_adsorption_x = false;
        b_adsorption_y = false;
        b_draw_drag = false;
        if (temp_list.Count == 2)
        {
            if (plateController == null || plateController.mng == null || plateController.mng.info == null || plateController.mng.info.data == null)
            {
                OnSetStateDrawWJX();
                return;
            }
            if (GeometryHelper.CheckEqual(temp_list[0], temp_list[1], 2.0f))
            {
                OnSetStateDrawWJX();
                return;
            }
            // Unlike the rectangle, the box is not rounded here; only l, w and the o parameter
            // are.
            var l_min = GeometryHelper.GetMinX(temp_list);
            var l_max = GeometryHelper.GetMaxX(temp_list);
            var w_min = GeometryHelper.GetMinY(temp_list);
            var w_max = GeometryHelper.GetMaxY(temp_list);
            temp_list.Clear();
            temp_list.Add(new Vector2(l_min, w_min));
            temp_list.Add(new Vector2(l_min, w_max));
            temp_list.Add(new Vector2(l_max, w_max));
            temp_list.Add(new Vector2(l_max, w_min));

            var point_center = new Vector2((l_min + l_max) * 0.5f, (w_min + w_max) * 0.5f);
            var width = l_max - l_min;
            var length = w_max - w_min;
            if (width == 0 || length == 0)
            {
                OnSetStateDrawWJX();
                return;
            }
            var xs = point_center.x / plateController.mng.info.data.length;
            var ys = point_center.y / plateController.mng.info.data.width;
            Data.Plate.CHoleWhole d = new Data.Plate.CHoleWhole();
            d.t = (int)Data.Common.EnumLineType.JX_O;
            d.l = Mathf.RoundToInt(width);
            d.w = Mathf.RoundToInt(length);
            d.a = 0;
            // Example with w = 100: cos(π/5) ≈ 0.809, so r ≈ 100 / 1.809 ≈ 55.28 and o =
            // round(55.28 / 2.61803) = 21.
            var r = d.w / (1 + Mathf.Cos(Mathf.PI / 5));
            var a_arg = 2.61803f;
            d.psi = new List<Data.Common.DParameterInt>{ new Data.Common.DParameterInt("o", Mathf.RoundToInt(r / a_arg)) };
            // Whole holes store the centre fractions as x and y, rather than the start/end pairs
            // used for CHole.
            d.psf = new List<Data.Common.DParameterFloat>
            {
                new Data.Common.DParameterFloat("x", xs),
                new Data.Common.DParameterFloat("y", ys),
                new Data.Common.DParameterFloat("dx", 0),
                new Data.Common.DParameterFloat("dy", 0),
                new Data.Common.DParameterFloat("le", width),
                new Data.Common.DParameterFloat("wi", length),
            };

            Plate.HoleWhole h = new Plate.HoleWhole(plateController.mng.info, plateController.mng.info.data, d);
            // The new whole hole is selected, added and committed in the same order as the other
            // shapes.
            h.MovePlateWholeHole(Vector2.zero);
            var holeobj = new DrawObjs.PlateHoleWhole2D(h);
            SetCurentChoose(holeobj);
            plateController.mng.info.AddHole(d);
            OnChangeData();

            SetState(PlateState2D.free);
        }
        else
        {
            OnSetStateDrawWJX();
            return;
        }
    }
    #endregion

    #region 椭圆绘制模式
    /// <summary>
    /// Resets the list for ellipse drawing.
    /// </summary>
    void OnSetStateDrawEllipse()
    {
        temp_list = new List<Vector2>();
        b_draw_drag = false;
    }
    /// <summary>
    /// Same rounding, clamping and snapping as CheckDrawRectPoint.
    /// </summary>
    Vector2 CheckDrawEllipsePoint(Vector2 v)
    {
        b_adsorption_x = false;
        b_adsorption_y = false;
        if (plateController == null || plateController.mng == null || plateController.mng.info == null || plateController.mng.info.data == null)
            return v;
        // 限制坐标弧度：1毫米
        int x_int = Mathf.RoundToInt(v.x);
        int y_int = Mathf.RoundToInt(v.y);
        if (x_int < 0)
            x_int = 0;
        if (y_int < 0)
            y_int = 0;
        if (x_int > plateController.mng.info.data.length)
            x_int = plateController.mng.info.data.length;
        if (y_int > plateController.mng.info.data.width)
            y_int = plateController.mng.info.data.width;
        v = new Vector2(x_int, y_int);
        var sp = WorldToScreenPoint_Orthographic(v);
        List<Vector2> points_sp = new List<Vector2>();
        List<List<Vector2>> lines_sp = new List<List<Vector2>>();
        GetAdsorptionTargetPointsLines(ref points_sp, ref lines_sp, null);
        float mind = float.MaxValue;
        float minx = float.MaxValue;
        float miny = float.MaxValue;
        bool badsorptionx = false;
        bool badsorptiony = false;
        var sp_new = CheckPointAdsorptionSP(sp, points_sp, lines_sp, ref mind, ref minx, ref miny, ref badsorptionx, ref badsorptiony, 35f);
        b_adsorption_x = badsorptionx;
        b_adsorption_y = badsorptiony;
        adsorption_sp = sp_new;
        adsorption_mm = ScreenToWorldPoint_Orthographic(adsorption_sp);
        return adsorption_mm;
    }

    /// <summary>
    /// Adds the first box corner.
    /// </summary>
    void OnDrawEllipseDownOne()
    {
        b_draw_drag = false;
        var sp = new Vector2(mousePosition.x, mousePosition.y);
        var mouse_mm = ScreenToWorldPoint_Orthographic(sp);
        mouse_mm = CheckDrawEllipsePoint(mouse_mm);
        temp_list.Add(mouse_mm);
    }
    /// <summary>
    /// Adds and then moves the opposite corner.
    /// </summary>
    void OnDrawEllipseDragOne()
    {
        b_draw_drag = true;
        LoopTakeObserve();

        var ssp = new Vector2(mousePosition.x, mousePosition.y);
        var mouse_mm = ScreenToWorldPoint_Orthographic(ssp);
        mouse_mm = CheckDrawEllipsePoint(mouse_mm);
        if (temp_list.Count == 1)
        {
            temp_list.Add(mouse_mm);
        }
        else if (temp_list.Count == 2)
        {
            temp_list[temp_list.Count - 1] = mouse_mm;
        }
    }
    /// <summary>
    /// Builds a CHoleWhole of type Ellipse, with l and w taken from the box extents and no integer
    /// parameters. The same checks apply, and a valid shape ends the mode.
    /// </summary>
    void OnDrawEllipseUpOne()
    {
        b_adsorption_x = false;
        b_adsorption_y = false;
        b_draw_drag = false;
        if (temp_list.Count == 2)
        {
            if (plateController == null || plateController.mng == null || plateController.mng.info == null || plateController.mng.info.data == null)
            {
                OnSetStateDrawEllipse();
                return;
            }
            if (GeometryHelper.CheckEqual(temp_list[0], temp_list[1], 2.0f))
            {
                OnSetStateDrawEllipse();
                return;
            }
            var l_min = GeometryHelper.GetMinX(temp_list);
            var l_max = GeometryHelper.GetMaxX(temp_list);
            var w_min = GeometryHelper.GetMinY(temp_list);
            var w_max = GeometryHelper.GetMaxY(temp_list);
            temp_list.Clear();
            temp_list.Add(new Vector2(l_min, w_min));
            temp_list.Add(new Vector2(l_min, w_max));
            temp_list.Add(new Vector2(l_max, w_max));
            temp_list.Add(new Vector2(l_max, w_min));

            var point_center = new Vector2((l_min + l_max) * 0.5f, (w_min + w_max) * 0.5f);
            var width = l_max - l_min;
            var length = w_max - w_min;
            if (width == 0 || length == 0)
            {
                OnSetStateDrawEllipse();
                return;
            }
            var xs = point_center.x / plateController.mng.info.data.length;
            var ys = point_center.y / plateController.mng.info.data.width;
            Data.Plate.CHoleWhole d = new Data.Plate.CHoleWhole();
            d.t = (int)Data.Common.EnumLineType.Ellipse;
            d.l = Mathf.RoundToInt(width);
            d.w = Mathf.RoundToInt(length);
            d.a = 0;
            d.psf = new List<Data.Common.DParameterFloat>
            {
                new Data.Common.DParameterFloat("x", xs),
                new Data.Common.DParameterFloat("y", ys),
                new Data.Common.DParameterFloat("dx", 0),
                new Data.Common.DParameterFloat("dy", 0),
                new Data.Common.DParameterFloat("le", width),
                new Data.Common.DParameterFloat("wi", length),
            };

            Plate.HoleWhole h = new Plate.HoleWhole(plateController.mng.info, plateController.mng.info.data, d);
            h.MovePlateWholeHole(Vector2.zero);
            var holeobj = new DrawObjs.PlateHoleWhole2D(h);
            SetCurentChoose(holeobj);
            plateController.mng.info.AddHole(d);
            OnChangeData();

            SetState(PlateState2D.free);
        }
        else
        {
            OnSetStateDrawEllipse();
            return;
        }
    }
    #endregion

    #region 自定义轮廓绘制模式

    /// <summary>
    /// Outlines delivered by the ContourRecognitionView callback. It is null until then, and
    /// cleared each time custom-polygon mode starts.
    /// </summary>
    public List<List<Vector2>> custom_polygons { get; private set; } = null;
    /// <summary>
    /// Opens the view with a callback and resets the drawing list at once. The outlines arrive only
    /// when the view calls back, and a null or empty result returns to free mode.
    /// </summary>
    void OnSetStateDrawCustomPolygon()
    {
        custom_polygons = null;

        UIMgr.Instance.Open("ContourRecognitionView", false, (obj2) =>
        {
            obj2.GetComponent<VelviTra.ContourRecognitionView.ContourRecognitionView>().Init((List<List<Vector2>> v) =>
            {
                if (v == null || v.Count == 0)
                {
                    SetState(PlateState2D.free);
                    return;
                }
                custom_polygons = v;
            });
        });

        temp_list = new List<Vector2>();
        b_draw_drag = false;
    }
    /// <summary>
    /// Same snapping as the rectangle, used for the box the outlines are fitted into.
    /// </summary>
    Vector2 CheckDrawCustomPolygonPoint(Vector2 v)
    {
        b_adsorption_x = false;
        b_adsorption_y = false;
        if (plateController == null || plateController.mng == null || plateController.mng.info == null || plateController.mng.info.data == null)
            return v;
        // 限制坐标弧度：1毫米
        int x_int = Mathf.RoundToInt(v.x);
        int y_int = Mathf.RoundToInt(v.y);
        if (x_int < 0)
            x_int = 0;
        if (y_int < 0)
            y_int = 0;
        if (x_int > plateController.mng.info.data.length)
            x_int = plateController.mng.info.data.length;
        if (y_int > plateController.mng.info.data.width)
            y_int = plateController.mng.info.data.width;
        v = new Vector2(x_int, y_int);
        var sp = WorldToScreenPoint_Orthographic(v);
        List<Vector2> points_sp = new List<Vector2>();
        List<List<Vector2>> lines_sp = new List<List<Vector2>>();
        GetAdsorptionTargetPointsLines(ref points_sp, ref lines_sp, null);
        float mind = float.MaxValue;
        float minx = float.MaxValue;
        float miny = float.MaxValue;
        bool badsorptionx = false;
        bool badsorptiony = false;
        var sp_new = CheckPointAdsorptionSP(sp, points_sp, lines_sp, ref mind, ref minx, ref miny, ref badsorptionx, ref badsorptiony, 35f);
        b_adsorption_x = badsorptionx;
        b_adsorption_y = badsorptiony;
        adsorption_sp = sp_new;
        adsorption_mm = ScreenToWorldPoint_Orthographic(adsorption_sp);
        return adsorption_mm;
    }

    /// <summary>
    /// Adds the first corner of the box.
    /// </summary>
    void OnDrawCustomPolygonDownOne()
    {
        b_draw_drag = false;
        var sp = new Vector2(mousePosition.x, mousePosition.y);
        var mouse_mm = ScreenToWorldPoint_Orthographic(sp);
        mouse_mm = CheckDrawCustomPolygonPoint(mouse_mm);
        temp_list.Add(mouse_mm);
    }
    /// <summary>
    /// Adds and then moves the opposite corner.
    /// </summary>
    void OnDrawCustomPolygonDragOne()
    {
        b_draw_drag = true;
        LoopTakeObserve();

        var ssp = new Vector2(mousePosition.x, mousePosition.y);
        var mouse_mm = ScreenToWorldPoint_Orthographic(ssp);
        mouse_mm = CheckDrawCustomPolygonPoint(mouse_mm);
        if (temp_list.Count == 1)
        {
            temp_list.Add(mouse_mm);
        }
        else if (temp_list.Count == 2)
        {
            temp_list[temp_list.Count - 1] = mouse_mm;
        }
    }
    /// <summary>
    /// Fits the stored outlines into the dragged box and adds them as one hole. The mode returns to
    /// free first, so every release, valid or not, ends custom drawing.
    /// </summary>
    void OnDrawCustomPolygonUpOne()
    {
        b_adsorption_x = false;
        b_adsorption_y = false;
        SetState(PlateState2D.free);
        b_draw_drag = false;
        if (plateController == null || plateController.mng == null || plateController.mng.info == null || plateController.mng.info.data == null)
            return;
        if (temp_list.Count != 2)
            return;
        if (GeometryHelper.CheckEqual(temp_list[0], temp_list[1], 2.0f))
            return;
        // A box drawn before the view has delivered outlines produces nothing.
        if (custom_polygons == null || custom_polygons.Count == 0)
            return;
        List<List<Vector2>> result = new List<List<Vector2>>();
        // Copies each outline into a new list of Vector2 values, so later changes do not touch
        // custom_polygons.
        for (int i = 0; i < custom_polygons.Count; i++)
        {
            List<Vector2> v2s = new List<Vector2>();
            v2s.AddRange(custom_polygons[i]);
            result.Add(v2s);
        }

        for (int i = 0; i < result.Count; i++)
        {
            if (result[i] != null)
            {
                for (int j = 0; j < result[i].Count; j++)
                {
                    // Negates every y before fitting.
                    result[i][j] = new Vector2(result[i][j].x, -result[i][j].y);
                }
            }
        }

        //变形
        List<Vector2> points = new List<Vector2>();
        for (int i = 0; i < result.Count; i++)
        {
            points.AddRange(result[i]);
        }
        // Bounding box of all outlines together, and of the dragged corners (the values ending in
        // n). ZoomLast receives the drawn box first and the outline box second for each point.
        float l_min = GeometryHelper.GetMinX(points);
        float l_max = GeometryHelper.GetMaxX(points);
        float w_min = GeometryHelper.GetMinY(points);
        float w_max = GeometryHelper.GetMaxY(points);
        float l_minn = GeometryHelper.GetMinX(temp_list);
        float l_maxn = GeometryHelper.GetMaxX(temp_list);
        float w_minn = GeometryHelper.GetMinY(temp_list);
        float w_maxn = GeometryHelper.GetMaxY(temp_list);
        for (int i = 0; i < result.Count; i++)
        {
            if (result[i] != null)
            {
                for (int j = 0; j < result[i].Count; j++)
                {
                    result[i][j] = Plate.Point.ZoomLast(result[i][j], l_minn, l_maxn, w_minn, w_maxn, l_min, l_max, w_min, w_max);
                }
            }
        }
        // 转换为逆时针
        for (int i = 0; i < result.Count; i++)
        {
            if (GeometryHelper.CheckWiwse(result[i]))
                result[i].Reverse();
        }

        // Unions the outlines with Clipper using the NonZero fill rule, so overlapping outlines
        // merge into the resulting loops.
        result = ClipperHelper.Union(result, 1.0f, ClipperLib.PolyFillType.pftNonZero);
        points.Clear();
        bool b_is_ok = false;
        Data.Plate.CHole cholee = new Data.Plate.CHole();
        int index = 0;
        // index offsets ids so every point id is unique across loops, and each line also records
        // its loop number i. Example: loops of 4 and 3 points use ids 0–3 and 4–6, the second
        // closing with 6→4.
        for (int i = 0; i < result.Count; i++)
        {
            points = result[i];
            for (int j = 0; j < points.Count; j++)
            {
                var p = points[j];
                var px = Mathf.RoundToInt(p.x);
                var py = Mathf.RoundToInt(p.y);
                Data.Plate.CPlatePoint2 cp = new Data.Plate.CPlatePoint2(j + index, px, py, null);
                cholee.ps.Add(cp);
            }
            for (int j = 0; j < points.Count; j++)
            {
                Data.Plate.CPolygonLine l = new Data.Plate.CPolygonLine(new List<Data.Common.DParameterInt>
                {
                    new Data.Common.DParameterInt("t", 1),
                    new Data.Common.DParameterInt("s", j + index),
                    new Data.Common.DParameterInt("e", (j + 1) % points.Count + index),
                    new Data.Common.DParameterInt("i", i)
                });
                cholee.ls.Add(l);
            }
            b_is_ok = true;
            index += points.Count;
        }
        // If the union produced no loops, no hole is added.
        if (!b_is_ok)
            return;
        // Position and size come from the dragged box, not from the outlines.
        var point_center = new Vector2((l_minn + l_maxn) * 0.5f, (w_minn + w_maxn) * 0.5f);
        var width = l_maxn - l_minn;
        var length = w_maxn - w_minn;
        if (width == 0 || length == 0)
            return;
        var xs = point_center.x / plateController.mng.info.data.length;
        var ys = point_center.y / plateController.mng.info.data.width;
        cholee.pars = new List<Data.Common.DParameterFloat>()
        {
            new Data.Common.DParameterFloat("xs", xs),
            new Data.Common.DParameterFloat("xe", xs),
            new Data.Common.DParameterFloat("ys", ys),
            new Data.Common.DParameterFloat("ye", ys),
            new Data.Common.DParameterFloat("dx", 0),
            new Data.Common.DParameterFloat("dy", 0),
            new Data.Common.DParameterFloat("le", width),
            new Data.Common.DParameterFloat("wi", length),
            new Data.Common.DParameterFloat("ax", 0.5f),
            new Data.Common.DParameterFloat("ay", 0.5f),
        };

        // Selected, added and committed as for the other drawn holes.
        Plate.Hole h = new Plate.Hole(plateController.mng.info, plateController.mng.info.data, cholee);
        h.MovePlateHole(Vector2.zero);
        var holeobj = new DrawObjs.PlateHole2D(h);
        SetCurentChoose(holeobj);
        plateController.mng.info.AddHole(cholee);
        OnChangeData();
    }
    #endregion

    #region 切割线绘制模式
    /// <summary>
    /// Resets the vertex list and flags for a cut line.
    /// </summary>
    void OnSetStateCutLine()
    {
        temp_list = new List<Vector2>();
        b_adsorption_x = false;
        b_adsorption_y = false;
        b_draw_drag = false;
    }
    /// <summary>
    /// Same rules as CheckDrawLinePoint: it closes onto the first vertex within 70 mm, and
    /// otherwise rounds, clamps and snaps within 35 pixels against the plate, the holes and the
    /// placed vertices.
    /// </summary>
    Vector2 CheckCutLinePoint(Vector2 v)
    {
        b_adsorption_x = false;
        b_adsorption_y = false;
        if (plateController == null || plateController.mng == null || plateController.mng.info == null || plateController.mng.info.data == null)
            return v;
        // 靠近起点时闭合
        if (temp_list.Count >= 2 && GeometryHelper.CheckEqual(temp_list[0], v, 70f))
        {
            v = temp_list[0];
            return v;
        }
        // 限制坐标弧度：1毫米
        int x_int = Mathf.RoundToInt(v.x);
        int y_int = Mathf.RoundToInt(v.y);
        if (x_int < 0)
            x_int = 0;
        if (y_int < 0)
            y_int = 0;
        if (x_int > plateController.mng.info.data.length)
            x_int = plateController.mng.info.data.length;
        if (y_int > plateController.mng.info.data.width)
            y_int = plateController.mng.info.data.width;
        v = new Vector2(x_int, y_int);
        var sp = WorldToScreenPoint_Orthographic(v);
        List<Vector2> points_sp = new List<Vector2>();
        List<List<Vector2>> lines_sp = new List<List<Vector2>>();
        GetAdsorptionTargetPointsLines(ref points_sp, ref lines_sp, null);
        for (int i = 0; i < temp_list.Count - 1; i++)
        {
            points_sp.Add(WorldToScreenPoint_Orthographic(temp_list[i]));
        }
        float mind = float.MaxValue;
        float minx = float.MaxValue;
        float miny = float.MaxValue;
        bool badsorptionx = false;
        bool badsorptiony = false;
        var sp_new = CheckPointAdsorptionSP(sp, points_sp, lines_sp, ref mind, ref minx, ref miny, ref badsorptionx, ref badsorptiony, 35f);
        b_adsorption_x = badsorptionx;
        b_adsorption_y = badsorptiony;
        adsorption_sp = sp_new;
        adsorption_mm = ScreenToWorldPoint_Orthographic(adsorption_sp);
        return adsorption_mm;
    }

    /// <summary>
    /// Adds a vertex snapped through CheckDrawLinePoint.
    /// </summary>
    void OnCutLineDownOne()
    {
        b_draw_drag = false;
        var sp = new Vector2(mousePosition.x, mousePosition.y);
        var mouse_mm = ScreenToWorldPoint_Orthographic(sp);
        mouse_mm = CheckDrawLinePoint(mouse_mm);
        temp_list.Add(mouse_mm);
    }
    /// <summary>
    /// Moves the newest vertex through the same helper.
    /// </summary>
    void OnCutLineDragOne()
    {
        b_draw_drag = true;
        LoopTakeObserve();

        if (temp_list.Count > 0)
        {
            var ssp = new Vector2(mousePosition.x, mousePosition.y);
            var mouse_mm = ScreenToWorldPoint_Orthographic(ssp);
            mouse_mm = CheckDrawLinePoint(mouse_mm);
            temp_list[temp_list.Count - 1] = mouse_mm;
        }
    }
    /// <summary>
    /// Finishes like the polyline: a closed loop of three or more vertices becomes a CHole, and the
    /// mode returns to free.
    /// </summary>
    void OnCutLineUpOne()
    {
        b_adsorption_x = false;
        b_adsorption_y = false;
        b_draw_drag = false;
        if (temp_list.Count >= 3 && GeometryHelper.CheckEqual(temp_list[0], temp_list[temp_list.Count - 1], 1.0f))
        {
            temp_list.RemoveAt(temp_list.Count - 1);
            SetState(PlateState2D.free);
            if (plateController == null || plateController.mng == null || plateController.mng.info == null || plateController.mng.info.data == null)
                return;
            Data.Plate.CHole d = new Data.Plate.CHole();
            for (int i = 0; i < temp_list.Count; i++)
            {
                var p = temp_list[i];
                var px = Mathf.RoundToInt(p.x);
                var py = Mathf.RoundToInt(p.y);
                Data.Plate.CPlatePoint2 cp = new Data.Plate.CPlatePoint2(i, px, py, null);
                d.ps.Add(cp);
            }
            for (int i = 0; i < temp_list.Count; i++)
            {
                Data.Plate.CPolygonLine l = new Data.Plate.CPolygonLine(new List<Data.Common.DParameterInt>
                {
                    new Data.Common.DParameterInt("t", 1),
                    new Data.Common.DParameterInt("s", i),
                    new Data.Common.DParameterInt("e", (i + 1) % temp_list.Count),
                });
                d.ls.Add(l);
            }

            //变形
            float x_min = Mathf.RoundToInt(GeometryHelper.GetMinX(temp_list));
            float x_max = Mathf.RoundToInt(GeometryHelper.GetMaxX(temp_list));
            float y_min = Mathf.RoundToInt(GeometryHelper.GetMinY(temp_list));
            float y_max = Mathf.RoundToInt(GeometryHelper.GetMaxY(temp_list));
            var point_center = new Vector2((x_min + x_max) * 0.5f, (y_min + y_max) * 0.5f);
            var width = x_max - x_min;
            var length = y_max - y_min;
            if (width == 0 || length == 0)
                return;
            var xs = point_center.x / plateController.mng.info.data.length;
            var ys = point_center.y / plateController.mng.info.data.width;
            d.pars = new List<Data.Common.DParameterFloat>()
            {
                new Data.Common.DParameterFloat("xs", xs),
                new Data.Common.DParameterFloat("xe", xs),
                new Data.Common.DParameterFloat("ys", ys),
                new Data.Common.DParameterFloat("ye", ys),
                new Data.Common.DParameterFloat("dx", 0),
                new Data.Common.DParameterFloat("dy", 0),
                new Data.Common.DParameterFloat("le", width),
                new Data.Common.DParameterFloat("wi", length),
                new Data.Common.DParameterFloat("ax", 0.5f),
                new Data.Common.DParameterFloat("ay", 0.5f),
            };

            Plate.Hole h = new Plate.Hole(plateController.mng.info, plateController.mng.info.data, d);
            h.MovePlateHole(Vector2.zero);
            var holeobj = new DrawObjs.PlateHole2D(h);
            SetCurentChoose(holeobj);
            plateController.mng.info.AddHole(d);
            OnChangeData();
        }
    }
    #endregion

    #region 设置绘制状态
    /// <summary>
    /// Smallest orthographic size the camera is allowed.
    /// </summary>
    const float min_orthographicSize = 0.01f;
    public const float canvas_width = 25;
    public const float canvas_height = 25;
    /// <summary>
    /// Half the extent the camera may show on each axis, in world units.
    /// CheckOrthographicCameraPosition uses these two values.
    /// </summary>
    public const float canvas_width_max = canvas_width * 2.0f;
    public const float canvas_height_max = canvas_height * 2.0f;

    /// <summary>
    /// Cached camera size. It is updated whenever the size is set through
    /// CheckSetOrthographicCameraSize, and IntoView animates to it.
    /// </summary>
    float orthographicSize = 5;
    /// <summary>
    /// Position and direction IntoView animates to. camera_pos follows every clamped camera move.
    /// </summary>
    Vector3 camera_pos = Vector3.zero;
    Vector3 camera_dir = Vector3.zero;
    /// <summary>
    /// When true, IntoView recomputes the home view from the plate instead of reusing the last one;
    /// CtrlFuWei sets it again.
    /// </summary>
    bool b_first = true;
    /// <summary>
    /// Camera position and size saved by the capture or save setup and restored by the matching
    /// After method.
    /// </summary>
    Vector3 save_capture_camera_pos = Vector3.zero;
    float save_capture_camera_size;

    public Vector2 adsorption_sp { get; private set; } = Vector2.zero; // 横坐标吸附射线坐标，屏幕像素坐标

    /// <summary>
    /// 单位：毫米
    /// </summary>
    public Vector2 adsorption_mm { get; private set; }

    /// <summary>
    /// 单位：毫米
    /// </summary>
    public Vector2 raypos_mm { get; private set; }

    public Vector2 dragdown_sp { get; private set; } = Vector2.zero; // 拖拽最开始坐标，屏幕像素坐标

    /// <summary>
    /// 单位：毫米
    /// </summary>
    Vector2 down_pos_mm = Vector2.zero;

    /// <summary>
    /// 单位：毫米
    /// </summary>
    Vector2 down_pos_mm_ = Vector2.zero;

    /// <summary>
    /// 单位：毫米
    /// </summary>
    Vector2 target_hole_leftdown = Vector2.zero;

    /// <summary>
    /// 单位：毫米
    /// </summary>
    Vector2 target_hole_leftup = Vector2.zero;

    /// <summary>
    /// 单位：毫米
    /// </summary>
    Vector2 target_hole_rightdown = Vector2.zero;

    /// <summary>
    /// 单位：毫米
    /// </summary>
    Vector2 target_hole_rightup = Vector2.zero;

    /// <summary>
    /// 两个方向上的吸附结果，如果没有吸附则为false；
    /// </summary>
    public bool b_adsorption_x { get; private set; } = false;
    /// <summary>
    /// Set together with b_adsorption_x by each snapping helper and cleared at the end of every
    /// drag.
    /// </summary>
    public bool b_adsorption_y { get; private set; } = false;
    /// <summary>
    /// Changed through SetCurentChoose, which also clears ctrlsub_new on null and notifies
    /// plateController.
    /// </summary>
    public DrawObjs.DrawObj2Dnew curent_choose { get; protected set; } = null;
    /// <summary>
    /// Changed through SetState, which runs the mode's setup and notifies plateController.
    /// </summary>
    public PlateState2D drawstate { get; protected set; } = PlateState2D.free;

    /// <summary>
    /// Last accepted arc or non-arc segment count. It is passed to SetChamType so a chamfer type
    /// change reuses it, and it starts at 5.
    /// </summary>
    int prve_num = 5;

    /// <summary>
    /// Sets the mode and tells plateController. Drawing modes also drop the selection and reset
    /// their drawing data; every other mode only changes drawstate.
    /// </summary>
    public void SetState(PlateState2D state)
    {
        drawstate = state;
        switch (drawstate)
        {
            case PlateState2D.draw_line:
                SetCurentChoose(null);
                OnSetStateDrawLine();
                break;
            case PlateState2D.draw_rect:
                SetCurentChoose(null);
                OnSetStateDrawRect();
                break;
            case PlateState2D.draw_wjx:
                SetCurentChoose(null);
                OnSetStateDrawWJX();
                break;
            case PlateState2D.draw_ellipse:
                SetCurentChoose(null);
                OnSetStateDrawEllipse();
                break;
            case PlateState2D.draw_custom_polygon:
                SetCurentChoose(null);
                OnSetStateDrawCustomPolygon();
                break;

            case PlateState2D.free:
                break;
            case PlateState2D.cut_line:
                break;
            case PlateState2D.ctrl_camera:
                break;
            case PlateState2D.move_point:
                break;
            case PlateState2D.move_hole:
                break;
            case PlateState2D.move_hole_whole:
                break;
            case PlateState2D.move_hole_whole_anchor:
                break;
            case PlateState2D.move_hole_zhenlie_item:
                break;
            case PlateState2D.move_hole_pivot:
                break;
            case PlateState2D.move_hole_anchor_leftup:
                break;
            case PlateState2D.move_hole_anchor_leftdown:
                break;
            case PlateState2D.move_hole_anchor_rightup:
                break;
            case PlateState2D.move_hole_anchor_rightdown:
                break;
            case PlateState2D.ctrl_hole_whole_width:
                break;
            case PlateState2D.ctrl_hole_whole_length:
                break;
            case PlateState2D.ctrl_hole_whole_jx_o:
                break;
            case PlateState2D.on_ctrl_cham_arc_r:
                break;
            case PlateState2D.on_ctrl_cham_un_arc_r:
                break;
            case PlateState2D.on_ctrl_cham_cut_pl:
                break;
            case PlateState2D.on_ctrl_cham_cut_nl:
                break;
            case PlateState2D.on_ctrl_cham_orthogonal_pl:
                break;
            case PlateState2D.on_ctrl_cham_orthogonal_nl:
                break;
            case PlateState2D.on_ctrl_plate_line_arc_node:
                break;
            case PlateState2D.on_ctrl_plate_line_bse_node1:
                break;
            case PlateState2D.on_ctrl_plate_line_bse_node2:
                break;
            case PlateState2D.on_ctrl_plate_line_sin_node:
                break;

            case PlateState2D.fill_screen:
                break;
            case PlateState2D.fill_screen_ui:
                break;
        }
        // drawstate is set before SetCurentChoose runs, so a drawing mode sends two notifications
        // that both carry the new mode.
        OnChangeStateChoose2D();
    }
    /// <summary>
    /// Sets the selection and notifies. A null selection also forgets the control point; a non-null
    /// one keeps it.
    /// </summary>
    void SetCurentChoose(DrawObjs.DrawObj2Dnew obj)
    {
        curent_choose = obj;
        if (curent_choose == null)
        {
            ctrlsub_new = null;
        }
        OnChangeStateChoose2D();
    }
    /// <summary>
    /// Re-resolves the selection after the drawn objects are rebuilt. It looks up the object with
    /// the same GetPrtObjs list through plateController and selects it, which clears the selection
    /// if none is found.
    /// </summary>
    public override void CheckChooseState()
    {
        //确定存在于物体中，不存在，则设为空
        if (curent_choose == null)
        {
            SetCurentChoose(null);
        }
        else
        {
            var l = curent_choose.GetPrtObjs();
            var obj = plateController.FindObjByPrtObjs(l);
            SetCurentChoose(obj);
        }
    }
    /// <summary>
    /// Toggles fill-screen: free or ctrl_camera enter fill_screen, either fill-screen mode returns
    /// to free, and other modes ignore the request.
    /// </summary>
    public override void ChangeFillScreen()
    {
        switch (drawstate)
        {
            case PlateState2D.free:
            case PlateState2D.ctrl_camera:
            case PlateState2D.fill_screen:
            case PlateState2D.fill_screen_ui:
                {
                    if (drawstate == PlateState2D.free || drawstate == PlateState2D.ctrl_camera)
                    {
                        SetState(PlateState2D.fill_screen);
                    }
                    else
                    {
                        SetState(PlateState2D.free);
                    }
                }
                break;
        }
    }
    /// <summary>
    /// Null-safe forwarder; with no plateController these notification methods do nothing.
    /// </summary>
    public void OnChangeStateChoose2D()
    {
        if (plateController != null)
            plateController.OnChangeStateChoose2D(drawstate, curent_choose);
    }
    /// <summary>
    /// Full commit, used once at the end of each gesture and after every panel edit.
    /// </summary>
    public void OnChangeData()
    {
        if (plateController != null)
            plateController.OnChangeData();
    }
    public void OnChangeDataOnlyAddHistory()
    {
        if (plateController != null)
            plateController.OnChangeDataOnlyAddHistory();
    }
    /// <summary>
    /// Light refresh used on each drag event, while OnChangeData is the full commit made at
    /// release.
    /// </summary>
    public void OnChangeDataOnlyRefreshMng()
    {
        if (plateController != null)
            plateController.OnChangeDataOnlyRefreshMng();
    }

    void UpdateLabels()
    {
        if (plateController != null)
            plateController.UpdateLabels();
    }
    #endregion

    #region 功能
    /// <summary>
    /// Applies a chamfer type to the selection: one point, one root chamfer point, every point of a
    /// hole, or the plate's four corner chamfers. OnChangeData runs once if at least one target
    /// accepted the change, and prve_num is passed as the segment count.
    /// </summary>
    public override void ChangeChooseObjChamferingType(Data.Common.ChamferingType t)
    {
        if (curent_choose == null)
            return;
        if (curent_choose is DrawObjs.PlatePoint2D)
        {
            var gp = curent_choose as DrawObjs.PlatePoint2D;
            if (gp == null || gp.data == null)
                return;
            if (gp.data.SetChamType(t, prve_num))
            {
                OnChangeData();
            }
        }
        else if (curent_choose is DrawObjs.PlateRootPointCham2D)
        {
            var gp = curent_choose as DrawObjs.PlateRootPointCham2D;
            if (gp == null || gp.data == null)
                return;
            if (gp.data.SetChamType(t, prve_num))
            {
                OnChangeData();
                return;
            }
        }
        else if (curent_choose is DrawObjs.PlateHole2D)
        {
            var gp = curent_choose as DrawObjs.PlateHole2D;
            if (gp == null || gp.data == null)
                return;
            bool bok = false;
            // Null entries are skipped, and every other point is still tried after one accepts.
            for (int i = 0; i < gp.data.points.Count; i++)
            {
                if (gp.data.points[i] != null)
                {
                    var bb = gp.data.points[i].SetChamType(t, prve_num);
                    if (bb)
                        bok = true;
                }
            }
            if (bok)
            {
                OnChangeData();
            }
        }
        else if (curent_choose is DrawObjs.Plate2D)
        {
            // Corner chamfers that are null are skipped; each of the four is tried on its own.
            var gp = curent_choose as DrawObjs.Plate2D;
            if (gp == null || gp.info == null)
                return;
            bool bok = false;
            if (gp.info.cham_leftup != null)
            {
                var bb = gp.info.cham_leftup.SetChamType(t, prve_num);
                if (bb)
                    bok = true;
            }
            if (gp.info.cham_leftdown != null)
            {
                var bb = gp.info.cham_leftdown.SetChamType(t, prve_num);
                if (bb)
                    bok = true;
            }
            if (gp.info.cham_rightdown != null)
            {
                var bb = gp.info.cham_rightdown.SetChamType(t, prve_num);
                if (bb)
                    bok = true;
            }
            if (gp.info.cham_rightup != null)
            {
                var bb = gp.info.cham_rightup.SetChamType(t, prve_num);
                if (bb)
                    bok = true;
            }
            if (bok)
            {
                OnChangeData();
            }
        }
    }
    /// <summary>
    /// Sets the arc value on the same targets as ChangeChooseObjChamferingType, committing once if
    /// any accepted it.
    /// </summary>
    public override void ChangeChooseObjChamferingArcR(int v)
    {
        if (curent_choose == null)
            return;
        if (curent_choose is DrawObjs.PlatePoint2D)
        {
            var gp = curent_choose as DrawObjs.PlatePoint2D;
            if (gp == null || gp.data == null)
                return;
            if (gp.data.SetArcR(v))
            {
                OnChangeData();
            }
        }
        else if (curent_choose is DrawObjs.PlateRootPointCham2D)
        {
            var gp = curent_choose as DrawObjs.PlateRootPointCham2D;
            if (gp == null || gp.data == null)
                return;
            if (gp.data.SetArcR(v))
            {
                OnChangeData();
                return;
            }
        }
        else if (curent_choose is DrawObjs.PlateHole2D)
        {
            var gp = curent_choose as DrawObjs.PlateHole2D;
            if (gp == null || gp.data == null)
                return;
            bool bok = false;
            for (int i = 0; i < gp.data.points.Count; i++)
            {
                if (gp.data.points[i] != null)
                {
                    var bb = gp.data.points[i].SetArcR(v);
                    if (bb)
                        bok = true;
                }
            }
            if (bok)
            {
                OnChangeData();
            }
        }
        else if (curent_choose is DrawObjs.Plate2D)
        {
            var gp = curent_choose as DrawObjs.Plate2D;
            if (gp == null || gp.info == null)
                return;
            bool bok = false;
            if (gp.info.cham_leftup != null)
            {
                var bb = gp.info.cham_leftup.SetArcR(v);
                if (bb)
                    bok = true;
            }
            if (gp.info.cham_leftdown != null)
            {
                var bb = gp.info.cham_leftdown.SetArcR(v);
                if (bb)
                    bok = true;
            }
            if (gp.info.cham_rightdown != null)
            {
                var bb = gp.info.cham_rightdown.SetArcR(v);
                if (bb)
                    bok = true;
            }
            if (gp.info.cham_rightup != null)
            {
                var bb = gp.info.cham_rightup.SetArcR(v);
                if (bb)
                    bok = true;
            }
            if (bok)
            {
                OnChangeData();
            }
        }
    }
    /// <summary>
    /// Sets the arc segment count. On any acceptance, prve_num takes the new value before the
    /// commit.
    /// </summary>
    public override void ChangeChooseObjChamferingArcNum(int v)
    {
        if (curent_choose == null)
            return;
        if (curent_choose is DrawObjs.PlatePoint2D)
        {
            var gp = curent_choose as DrawObjs.PlatePoint2D;
            if (gp == null || gp.data == null)
                return;
            if (gp.data.SetArcNum(v))
            {
                prve_num = v;
                OnChangeData();
            }
        }
        else if (curent_choose is DrawObjs.PlateRootPointCham2D)
        {
            var gp = curent_choose as DrawObjs.PlateRootPointCham2D;
            if (gp == null || gp.data == null)
                return;
            if (gp.data.SetArcNum(v))
            {
                prve_num = v;
                OnChangeData();
                return;
            }
        }
        else if (curent_choose is DrawObjs.PlateHole2D)
        {
            var gp = curent_choose as DrawObjs.PlateHole2D;
            if (gp == null || gp.data == null)
                return;
            bool bok = false;
            for (int i = 0; i < gp.data.points.Count; i++)
            {
                if (gp.data.points[i] != null)
                {
                    var bb = gp.data.points[i].SetArcNum(v);
                    if (bb)
                        bok = true;
                }
            }
            if (bok)
            {
                prve_num = v;
                OnChangeData();
            }
        }
        else if (curent_choose is DrawObjs.Plate2D)
        {
            var gp = curent_choose as DrawObjs.Plate2D;
            if (gp == null || gp.info == null)
                return;
            bool bok = false;
            if (gp.info.cham_leftup != null)
            {
                var bb = gp.info.cham_leftup.SetArcNum(v);
                if (bb)
                    bok = true;
            }
            if (gp.info.cham_leftdown != null)
            {
                var bb = gp.info.cham_leftdown.SetArcNum(v);
                if (bb)
                    bok = true;
            }
            if (gp.info.cham_rightdown != null)
            {
                var bb = gp.info.cham_rightdown.SetArcNum(v);
                if (bb)
                    bok = true;
            }
            if (gp.info.cham_rightup != null)
            {
                var bb = gp.info.cham_rightup.SetArcNum(v);
                if (bb)
                    bok = true;
            }
            if (bok)
            {
                prve_num = v;
                OnChangeData();
            }
        }
    }
    /// <summary>
    /// Sets the non-arc value on the same targets, committing once if any accepted it.
    /// </summary>
    public override void ChangeChooseObjChamferingUnArcR(int v)
    {
        if (curent_choose == null)
            return;
        if (curent_choose is DrawObjs.PlatePoint2D)
        {
            var gp = curent_choose as DrawObjs.PlatePoint2D;
            if (gp == null || gp.data == null)
                return;
            if (gp.data.SetUnArcR(v))
            {
                OnChangeData();
            }
        }
        else if (curent_choose is DrawObjs.PlateRootPointCham2D)
        {
            var gp = curent_choose as DrawObjs.PlateRootPointCham2D;
            if (gp == null || gp.data == null)
                return;
            if (gp.data.SetUnArcR(v))
            {
                OnChangeData();
                return;
            }
        }
        else if (curent_choose is DrawObjs.PlateHole2D)
        {
            var gp = curent_choose as DrawObjs.PlateHole2D;
            if (gp == null || gp.data == null)
                return;
            bool bok = false;
            for (int i = 0; i < gp.data.points.Count; i++)
            {
                if (gp.data.points[i] != null)
                {
                    var bb = gp.data.points[i].SetUnArcR(v);
                    if (bb)
                        bok = true;
                }
            }
            if (bok)
            {
                OnChangeData();
            }
        }
        else if (curent_choose is DrawObjs.Plate2D)
        {
            var gp = curent_choose as DrawObjs.Plate2D;
            if (gp == null || gp.info == null)
                return;
            bool bok = false;
            if (gp.info.cham_leftup != null)
            {
                var bb = gp.info.cham_leftup.SetUnArcR(v);
                if (bb)
                    bok = true;
            }
            if (gp.info.cham_leftdown != null)
            {
                var bb = gp.info.cham_leftdown.SetUnArcR(v);
                if (bb)
                    bok = true;
            }
            if (gp.info.cham_rightdown != null)
            {
                var bb = gp.info.cham_rightdown.SetUnArcR(v);
                if (bb)
                    bok = true;
            }
            if (gp.info.cham_rightup != null)
            {
                var bb = gp.info.cham_rightup.SetUnArcR(v);
                if (bb)
                    bok = true;
            }
            if (bok)
            {
                OnChangeData();
            }
        }
    }
    /// <summary>
    /// Sets the non-arc segment count. It updates the same prve_num as the arc count.
    /// </summary>
    public override void ChangeChooseObjChamferingUnArcNum(int v)
    {
        if (curent_choose == null)
            return;
        if (curent_choose is DrawObjs.PlatePoint2D)
        {
            var gp = curent_choose as DrawObjs.PlatePoint2D;
            if (gp == null || gp.data == null)
                return;
            if (gp.data.SetUnArcNum(v))
            {
                prve_num = v;
                OnChangeData();
            }
        }
        else if (curent_choose is DrawObjs.PlateRootPointCham2D)
        {
            var gp = curent_choose as DrawObjs.PlateRootPointCham2D;
            if (gp == null || gp.data == null)
                return;
            if (gp.data.SetUnArcNum(v))
            {
                prve_num = v;
                OnChangeData();
                return;
            }
        }
        else if (curent_choose is DrawObjs.PlateHole2D)
        {
            var gp = curent_choose as DrawObjs.PlateHole2D;
            if (gp == null || gp.data == null)
                return;
            bool bok = false;
            for (int i = 0; i < gp.data.points.Count; i++)
            {
                if (gp.data.points[i] != null)
                {
                    var bb = gp.data.points[i].SetUnArcNum(v);
                    if (bb)
                        bok = true;
                }
            }
            if (bok)
            {
                prve_num = v;
                OnChangeData();
            }
        }
        else if (curent_choose is DrawObjs.Plate2D)
        {
            var gp = curent_choose as DrawObjs.Plate2D;
            if (gp == null || gp.info == null)
                return;
            bool bok = false;
            if (gp.info.cham_leftup != null)
            {
                var bb = gp.info.cham_leftup.SetUnArcNum(v);
                if (bb)
                    bok = true;
            }
            if (gp.info.cham_leftdown != null)
            {
                var bb = gp.info.cham_leftdown.SetUnArcNum(v);
                if (bb)
                    bok = true;
            }
            if (gp.info.cham_rightdown != null)
            {
                var bb = gp.info.cham_rightdown.SetUnArcNum(v);
                if (bb)
                    bok = true;
            }
            if (gp.info.cham_rightup != null)
            {
                var bb = gp.info.cham_rightup.SetUnArcNum(v);
                if (bb)
                    bok = true;
            }
            if (bok)
            {
                prve_num = v;
                OnChangeData();
            }
        }
    }
    /// <summary>
    /// Sets CutPL on the same targets, committing once if any accepted it.
    /// </summary>
    public override void ChangeChooseObjChamferingCutPL(int v)
    {
        if (curent_choose == null)
            return;
        if (curent_choose is DrawObjs.PlatePoint2D)
        {
            var gp = curent_choose as DrawObjs.PlatePoint2D;
            if (gp == null || gp.data == null)
                return;
            if (gp.data.SetCutPL(v))
            {
                OnChangeData();
            }
        }
        else if (curent_choose is DrawObjs.PlateRootPointCham2D)
        {
            var gp = curent_choose as DrawObjs.PlateRootPointCham2D;
            if (gp == null || gp.data == null)
                return;
            if (gp.data.SetCutPL(v))
            {
                OnChangeData();
                return;
            }
        }
        else if (curent_choose is DrawObjs.PlateHole2D)
        {
            var gp = curent_choose as DrawObjs.PlateHole2D;
            if (gp == null || gp.data == null)
                return;
            bool bok = false;
            for (int i = 0; i < gp.data.points.Count; i++)
            {
                if (gp.data.points[i] != null)
                {
                    var bb = gp.data.points[i].SetCutPL(v);
                    if (bb)
                        bok = true;
                }
            }
            if (bok)
            {
                OnChangeData();
            }
        }
        else if (curent_choose is DrawObjs.Plate2D)
        {
            var gp = curent_choose as DrawObjs.Plate2D;
            if (gp == null || gp.info == null)
                return;
            bool bok = false;
            if (gp.info.cham_leftup != null)
            {
                var bb = gp.info.cham_leftup.SetCutPL(v);
                if (bb)
                    bok = true;
            }
            if (gp.info.cham_leftdown != null)
            {
                var bb = gp.info.cham_leftdown.SetCutPL(v);
                if (bb)
                    bok = true;
            }
            if (gp.info.cham_rightdown != null)
            {
                var bb = gp.info.cham_rightdown.SetCutPL(v);
                if (bb)
                    bok = true;
            }
            if (gp.info.cham_rightup != null)
            {
                var bb = gp.info.cham_rightup.SetCutPL(v);
                if (bb)
                    bok = true;
            }
            if (bok)
            {
                OnChangeData();
            }
        }
    }
    /// <summary>
    /// Sets CutNL on the same targets, committing once if any accepted it.
    /// </summary>
    public override void ChangeChooseObjChamferingCutNL(int v)
    {
        if (curent_choose == null)
            return;
        if (curent_choose is DrawObjs.PlatePoint2D)
        {
            var gp = curent_choose as DrawObjs.PlatePoint2D;
            if (gp == null || gp.data == null)
                return;
            if (gp.data.SetCutNL(v))
            {
                OnChangeData();
            }
        }
        else if (curent_choose is DrawObjs.PlateRootPointCham2D)
        {
            var gp = curent_choose as DrawObjs.PlateRootPointCham2D;
            if (gp == null || gp.data == null)
                return;
            if (gp.data.SetCutNL(v))
            {
                OnChangeData();
                return;
            }
        }
        else if (curent_choose is DrawObjs.PlateHole2D)
        {
            var gp = curent_choose as DrawObjs.PlateHole2D;
            if (gp == null || gp.data == null)
                return;
            bool bok = false;
            for (int i = 0; i < gp.data.points.Count; i++)
            {
                if (gp.data.points[i] != null)
                {
                    var bb = gp.data.points[i].SetCutNL(v);
                    if (bb)
                        bok = true;
                }
            }
            if (bok)
            {
                OnChangeData();
            }
        }
        else if (curent_choose is DrawObjs.Plate2D)
        {
            var gp = curent_choose as DrawObjs.Plate2D;
            if (gp == null || gp.info == null)
                return;
            bool bok = false;
            if (gp.info.cham_leftup != null)
            {
                var bb = gp.info.cham_leftup.SetCutNL(v);
                if (bb)
                    bok = true;
            }
            if (gp.info.cham_leftdown != null)
            {
                var bb = gp.info.cham_leftdown.SetCutNL(v);
                if (bb)
                    bok = true;
            }
            if (gp.info.cham_rightdown != null)
            {
                var bb = gp.info.cham_rightdown.SetCutNL(v);
                if (bb)
                    bok = true;
            }
            if (gp.info.cham_rightup != null)
            {
                var bb = gp.info.cham_rightup.SetCutNL(v);
                if (bb)
                    bok = true;
            }
            if (bok)
            {
                OnChangeData();
            }
        }
    }
    /// <summary>
    /// Sets OrthogonalPL on the same targets, committing once if any accepted it.
    /// </summary>
    public override void ChangeChooseObjChamferingOrthogonalPL(int v)
    {
        if (curent_choose == null)
            return;
        if (curent_choose is DrawObjs.PlatePoint2D)
        {
            var gp = curent_choose as DrawObjs.PlatePoint2D;
            if (gp == null || gp.data == null)
                return;
            if (gp.data.SetOrthogonalPL(v))
            {
                OnChangeData();
            }
        }
        else if (curent_choose is DrawObjs.PlateRootPointCham2D)
        {
            var gp = curent_choose as DrawObjs.PlateRootPointCham2D;
            if (gp == null || gp.data == null)
                return;
            if (gp.data.SetOrthogonalPL(v))
            {
                OnChangeData();
                return;
            }
        }
        else if (curent_choose is DrawObjs.PlateHole2D)
        {
            var gp = curent_choose as DrawObjs.PlateHole2D;
            if (gp == null || gp.data == null)
                return;
            bool bok = false;
            for (int i = 0; i < gp.data.points.Count; i++)
            {
                if (gp.data.points[i] != null)
                {
                    var bb = gp.data.points[i].SetOrthogonalPL(v);
                    if (bb)
                        bok = true;
                }
            }
            if (bok)
            {
                OnChangeData();
            }
        }
        else if (curent_choose is DrawObjs.Plate2D)
        {
            var gp = curent_choose as DrawObjs.Plate2D;
            if (gp == null || gp.info == null)
                return;
            bool bok = false;
            if (gp.info.cham_leftup != null)
            {
                var bb = gp.info.cham_leftup.SetOrthogonalPL(v);
                if (bb)
                    bok = true;
            }
            if (gp.info.cham_leftdown != null)
            {
                var bb = gp.info.cham_leftdown.SetOrthogonalPL(v);
                if (bb)
                    bok = true;
            }
            if (gp.info.cham_rightdown != null)
            {
                var bb = gp.info.cham_rightdown.SetOrthogonalPL(v);
                if (bb)
                    bok = true;
            }
            if (gp.info.cham_rightup != null)
            {
                var bb = gp.info.cham_rightup.SetOrthogonalPL(v);
                if (bb)
                    bok = true;
            }
            if (bok)
            {
                OnChangeData();
            }
        }
    }
    /// <summary>
    /// Sets OrthogonalNL on the same targets, committing once if any accepted it.
    /// </summary>
    public override void ChangeChooseObjChamferingOrthogonalNL(int v)
    {
        if (curent_choose == null)
            return;
        if (curent_choose is DrawObjs.PlatePoint2D)
        {
            var gp = curent_choose as DrawObjs.PlatePoint2D;
            if (gp == null || gp.data == null)
                return;
            if (gp.data.SetOrthogonalNL(v))
            {
                OnChangeData();
            }
        }
        else if (curent_choose is DrawObjs.PlateRootPointCham2D)
        {
            var gp = curent_choose as DrawObjs.PlateRootPointCham2D;
            if (gp == null || gp.data == null)
                return;
            if (gp.data.SetOrthogonalNL(v))
            {
                OnChangeData();
                return;
            }
        }
        else if (curent_choose is DrawObjs.PlateHole2D)
        {
            var gp = curent_choose as DrawObjs.PlateHole2D;
            if (gp == null || gp.data == null)
                return;
            bool bok = false;
            for (int i = 0; i < gp.data.points.Count; i++)
            {
                if (gp.data.points[i] != null)
                {
                    var bb = gp.data.points[i].SetOrthogonalNL(v);
                    if (bb)
                        bok = true;
                }
            }
            if (bok)
            {
                OnChangeData();
            }
        }
        else if (curent_choose is DrawObjs.Plate2D)
        {
            var gp = curent_choose as DrawObjs.Plate2D;
            if (gp == null || gp.info == null)
                return;
            bool bok = false;
            if (gp.info.cham_leftup != null)
            {
                var bb = gp.info.cham_leftup.SetOrthogonalNL(v);
                if (bb)
                    bok = true;
            }
            if (gp.info.cham_leftdown != null)
            {
                var bb = gp.info.cham_leftdown.SetOrthogonalNL(v);
                if (bb)
                    bok = true;
            }
            if (gp.info.cham_rightdown != null)
            {
                var bb = gp.info.cham_rightdown.SetOrthogonalNL(v);
                if (bb)
                    bok = true;
            }
            if (gp.info.cham_rightup != null)
            {
                var bb = gp.info.cham_rightup.SetOrthogonalNL(v);
                if (bb)
                    bok = true;
            }
            if (bok)
            {
                OnChangeData();
            }
        }
    }
    /// <summary>
    /// Sends the four anchor values to a selected PlateHole2D; other selections ignore the call.
    /// </summary>
    public override void FunActionOnChangeAnchor(float minx, float maxx, float miny, float maxy)
    {
        if (curent_choose == null)
            return;
        if (curent_choose is DrawObjs.PlateHole2D)
        {
            var p = curent_choose as DrawObjs.PlateHole2D;
            if (p != null && p.data != null)
            {
                var b = p.ChangeAnchor(minx, maxx, miny, maxy);
                if (b)
                    OnChangeData();
            }
        }
    }
    /// <summary>
    /// Point anchor for a selected PlateHole2D, committed only if accepted.
    /// </summary>
    public override void FunActionOnChangePointAnchor(float x, float y)
    {
        if (curent_choose == null)
            return;
        if (curent_choose is DrawObjs.PlateHole2D)
        {
            var p = curent_choose as DrawObjs.PlateHole2D;
            if (p != null && p.data != null)
            {
                var b = p.ChangePointAnchor(x, y);
                if (b)
                    OnChangeData();
            }
        }
    }
    /// <summary>
    /// Plate length, applied only when the plate itself is selected; commits if accepted.
    /// </summary>
    public override void SetPlateLenth(int v)
    {
        if (curent_choose == null)
            return;
        var p = curent_choose as DrawObjs.Plate2D;
        if (p == null)
            return;
        var t = p.SetLenth(v);
        if (t)
            OnChangeData();
    }
    /// <summary>
    /// Plate width, same rule as the length.
    /// </summary>
    public override void SetPlateWidth(int v)
    {
        if (curent_choose == null)
            return;
        var p = curent_choose as DrawObjs.Plate2D;
        if (p == null)
            return;
        var t = p.SetWidth(v);
        if (t)
            OnChangeData();
    }
    /// <summary>
    /// Plate thickness, same rule as the length.
    /// </summary>
    public override void SetPlateThickness(int v)
    {
        if (curent_choose == null)
            return;
        var p = curent_choose as DrawObjs.Plate2D;
        if (p == null)
            return;
        var t = p.SetThickness(v);
        if (t)
            OnChangeData();
    }
    /// <summary>
    /// The start/end fraction setters commit through OnChangeDataOnlyAddHistory rather than
    /// OnChangeData, as do the pivot setters further down.
    /// </summary>
    public override void SetPlateHoleStartX(float f)
    {
        if (curent_choose == null)
            return;
        var v = curent_choose as DrawObjs.PlateHole2D;
        if (v == null)
            return;
        var b = v.SetPlateHoleStartX(f);
        if (b)
            OnChangeDataOnlyAddHistory();
    }
    public override void SetPlateHoleEndX(float f)
    {
        if (curent_choose == null)
            return;
        var v = curent_choose as DrawObjs.PlateHole2D;
        if (v == null)
            return;
        var b = v.SetPlateHoleEndX(f);
        if (b)
            OnChangeDataOnlyAddHistory();
    }
    public override void SetPlateHoleStartY(float f)
    {
        if (curent_choose == null)
            return;
        var v = curent_choose as DrawObjs.PlateHole2D;
        if (v == null)
            return;
        var b = v.SetPlateHoleStartY(f);
        if (b)
            OnChangeDataOnlyAddHistory();
    }
    public override void SetPlateHoleEndY(float f)
    {
        if (curent_choose == null)
            return;
        var v = curent_choose as DrawObjs.PlateHole2D;
        if (v == null)
            return;
        var b = v.SetPlateHoleEndY(f);
        if (b)
            OnChangeDataOnlyAddHistory();
    }
    /// <summary>
    /// The position, size and edge setters commit through the full OnChangeData when accepted.
    /// </summary>
    public override void SetPlateHolePosX(float f)
    {
        if (curent_choose == null)
            return;
        var v = curent_choose as DrawObjs.PlateHole2D;
        if (v == null)
            return;
        var b = v.SetPlateHolePosX(f);
        if (b)
            OnChangeData();
    }
    public override void SetPlateHolePosY(float f)
    {
        if (curent_choose == null)
            return;
        var v = curent_choose as DrawObjs.PlateHole2D;
        if (v == null)
            return;
        var b = v.SetPlateHolePosY(f);
        if (b)
            OnChangeData();
    }
    public override void SetPlateHoleLength(float f)
    {
        if (curent_choose == null)
            return;
        var v = curent_choose as DrawObjs.PlateHole2D;
        if (v == null)
            return;
        var b = v.SetPlateHoleLength(f);
        if (b)
            OnChangeData();
    }
    public override void SetPlateHoleWidth(float f)
    {
        if (curent_choose == null)
            return;
        var v = curent_choose as DrawObjs.PlateHole2D;
        if (v == null)
            return;
        var b = v.SetPlateHoleWidth(f);
        if (b)
            OnChangeData();
    }
    /// <summary>
    /// Pivot X commits through OnChangeDataOnlyAddHistory, like the start/end setters.
    /// </summary>
    public override void SetPlateHolePivotX(float f)
    {
        if (curent_choose == null)
            return;
        var v = curent_choose as DrawObjs.PlateHole2D;
        if (v == null)
            return;
        var b = v.SetPlateHolePivotX(f);
        if (b)
            OnChangeDataOnlyAddHistory();
    }
    public override void SetPlateHolePivotY(float f)
    {
        if (curent_choose == null)
            return;
        var v = curent_choose as DrawObjs.PlateHole2D;
        if (v == null)
            return;
        var b = v.SetPlateHolePivotY(f);
        if (b)
            OnChangeDataOnlyAddHistory();
    }

    /// <summary>
    /// The top, bottom, left and right edge setters each commit through OnChangeData if the hole
    /// accepts the value.
    /// </summary>
    public override void SetPlateHoleTop(float f)
    {
        if (curent_choose == null)
            return;
        var v = curent_choose as DrawObjs.PlateHole2D;
        if (v == null)
            return;
        var b = v.SetPlateHoleTop(f);
        if (b)
            OnChangeData();
    }
    public override void SetPlateHoleBottom(float f)
    {
        if (curent_choose == null)
            return;
        var v = curent_choose as DrawObjs.PlateHole2D;
        if (v == null)
            return;
        var b = v.SetPlateHoleBottom(f);
        if (b)
            OnChangeData();
    }
    public override void SetPlateHoleLeft(float f)
    {
        if (curent_choose == null)
            return;
        var v = curent_choose as DrawObjs.PlateHole2D;
        if (v == null)
            return;
        var b = v.SetPlateHoleLeft(f);
        if (b)
            OnChangeData();
    }
    public override void SetPlateHoleRight(float f)
    {
        if (curent_choose == null)
            return;
        var v = curent_choose as DrawObjs.PlateHole2D;
        if (v == null)
            return;
        var b = v.SetPlateHoleRight(f);
        if (b)
            OnChangeData();
    }
    /// <summary>
    /// Whole-hole anchor X. The whole-hole setters all commit through OnChangeData when accepted,
    /// and ignore any other selection.
    /// </summary>
    public override void FunActionOnChangeHoleWholeBLX(float f)
    {
        if (curent_choose == null)
            return;
        var v = curent_choose as DrawObjs.PlateHoleWhole2D;
        if (v == null)
            return;
        var b = v.SetPlateWholeHoleAnchorX(f);
        if (b)
            OnChangeData();
    }
    public override void FunActionOnChangeHoleWholeBLY(float f)
    {
        if (curent_choose == null)
            return;
        var v = curent_choose as DrawObjs.PlateHoleWhole2D;
        if (v == null)
            return;
        var b = v.SetPlateWholeHoleAnchorY(f);
        if (b)
            OnChangeData();
    }
    public override void FunActionOnChangeHoleWholePosX(float f)
    {
        if (curent_choose == null)
            return;
        var v = curent_choose as DrawObjs.PlateHoleWhole2D;
        if (v == null)
            return;
        var b = v.SetPlateHoleWholePosX(f);
        if (b)
            OnChangeData();
    }
    public override void FunActionOnChangeHoleWholePosY(float f)
    {
        if (curent_choose == null)
            return;
        var v = curent_choose as DrawObjs.PlateHoleWhole2D;
        if (v == null)
            return;
        var b = v.SetPlateHoleWholePosY(f);
        if (b)
            OnChangeData();
    }
    public override void FunActionOnChangeHoleWholeLength(int f)
    {
        if (curent_choose == null)
            return;
        var v = curent_choose as DrawObjs.PlateHoleWhole2D;
        if (v == null)
            return;
        var b = v.SetPlateHoleWholeLength(f);
        if (b)
            OnChangeData();
    }
    public override void FunActionOnChangeHoleWholeWidth(int f)
    {
        if (curent_choose == null)
            return;
        var v = curent_choose as DrawObjs.PlateHoleWhole2D;
        if (v == null)
            return;
        var b = v.SetPlateHoleWholeWidth(f);
        if (b)
            OnChangeData();
    }
    public override void FunActionOnChangeHoleWholeAngel(int f)
    {
        if (curent_choose == null)
            return;
        var v = curent_choose as DrawObjs.PlateHoleWhole2D;
        if (v == null)
            return;
        var b = v.SetPlateHoleWholeAngel(f);
        if (b)
            OnChangeData();
    }
    /// <summary>
    /// jx_o from the panel, applied through the same setter the drag handle uses.
    /// </summary>
    public override void FunActionOnChangeHoleWholeWJX_O(int f)
    {
        if (curent_choose == null)
            return;
        var v = curent_choose as DrawObjs.PlateHoleWhole2D;
        if (v == null)
            return;
        var b = v.SetPlateHoleWholeJX_O(f);
        if (b)
            OnChangeData();
    }
    public override void FunActionOnChangeHoleWholeJX_ZDBX_Num(int f)
    {
        if (curent_choose == null)
            return;
        var v = curent_choose as DrawObjs.PlateHoleWhole2D;
        if (v == null)
            return;
        var b = v.SetPlateHoleWholeJX_ZDBX_Num(f);
        if (b)
            OnChangeData();
    }
    public override void FunActionOnChangeHoleWholeLineType(Data.Common.EnumLineType t)
    {
        if (curent_choose == null)
            return;
        var v = curent_choose as DrawObjs.PlateHoleWhole2D;
        if (v == null)
            return;
        var b = v.SetPlateHoleWholeLineType(t);
        if (b)
            OnChangeData();
    }
    public override void FunActionOnChangeHoleWholeAnchor(float ax, float ay)
    {
        if (curent_choose == null)
            return;
        var v = curent_choose as DrawObjs.PlateHoleWhole2D;
        if (v == null)
            return;
        var b = v.SetPlateWholeHoleAnchorBL(ax, ay);
        if (b)
            OnChangeData();
    }
    #endregion

    #region 视野控制
    /// <summary>
    /// Pans so the plate point under the pointer stays with it. The pointer's movement in
    /// millimetres, divided by 1000 into world units, is taken off the camera position. Example: a
    /// move of +50 mm in plate x shifts the camera by −0.05 on x before clamping.
    /// </summary>
    void ChangeCameraPosAndKeepPointWorldPos()
    {
        var tt_mm = (ScreenToWorldPoint_Orthographic(new Vector2(mousePosition.x, mousePosition.y))
            - ScreenToWorldPoint_Orthographic(new Vector2(old_mousePosition.x, old_mousePosition.y)));
        Vector3 c_dis = new Vector3(tt_mm.x / 1000f, 0, tt_mm.y / 1000f);
        Vector3 c_pos = camera23D.transform.position - c_dis;
        CheckSetOrthographicCameraPosition(c_pos);
    }
    void OnMoveCamreaDragTwo()
    {
        ChangeCameraPosAndKeepPointWorldPos();
    }

    /// <summary>
    /// Pinch zoom: the size is multiplied by the old finger distance over the current one, around
    /// the midpoint of the fingers. Example: spreading from 100 to 200 pixels gives 0.5 and halves
    /// the size.
    /// </summary>
    void OnZoomCameraDragTwo()
    {
        Vector2 old_pos0 = oldTouchPos1.Value;
        Vector2 old_pos1 = oldTouchPos2.Value;
        Vector2 cur_pos0 = curTouchPos1.Value;
        Vector2 cur_pos1 = curTouchPos2.Value;

        var len_old = Vector2.Distance(old_pos0, old_pos1);
        var len_cur = Vector2.Distance(cur_pos0, cur_pos1);

        var mult = len_old / len_cur;
        var mpos = (cur_pos0 + cur_pos1) * 0.5f;
        ChangeCameraSizeAndKeepPointWorldPos_Zoom(mult, mpos);
    }
    /// <summary>
    /// Keeps the point under mpos fixed while zooming. It finds that point's plate position before
    /// and after the size change and moves the camera by the difference. Example: a point that read
    /// 1000 mm before and 800 mm after gives −0.2 and moves the camera +0.2 on x. Clamping of size
    /// or position can leave the point slightly off.
    /// </summary>
    void ChangeCameraSizeAndKeepPointWorldPos_Zoom(float f, Vector2 mpos)
    {
        Vector2 mouse_mm_old_p = ScreenToWorldPoint_Orthographic(mpos);
        float size = camera23D.orthographicSize * f;
        CheckSetOrthographicCameraSize(size);
        var tt_mm = (ScreenToWorldPoint_Orthographic(mpos) - mouse_mm_old_p) / 1000.0f;
        Vector3 c_dis = new Vector3(tt_mm.x, 0, tt_mm.y);
        Vector3 pos = camera23D.transform.position - c_dis;
        CheckSetOrthographicCameraPosition(pos);
    }

    /// <summary>
    /// Same as the pinch version, but subtracts f from the size instead of multiplying.
    /// </summary>
    void ChangeCameraSizeAndKeepPointWorldPos(float f, Vector2 mpos)
    {
        Vector2 mouse_mm_old_p = ScreenToWorldPoint_Orthographic(mpos);
        float size = camera23D.orthographicSize - f;
        CheckSetOrthographicCameraSize(size);
        var tt_mm = (ScreenToWorldPoint_Orthographic(mpos) - mouse_mm_old_p) / 1000.0f;
        Vector3 c_dis = new Vector3(tt_mm.x, 0, tt_mm.y);
        Vector3 pos = camera23D.transform.position - c_dis;
        CheckSetOrthographicCameraPosition(pos);
    }
    /// <summary>
    /// Writes the clamped size to the camera and caches it in orthographicSize.
    /// </summary>
    protected void CheckSetOrthographicCameraSize(float size)
    {
        camera23D.orthographicSize = CheckOrthographicCameraSize(size);
        orthographicSize = camera23D.orthographicSize;
    }
    /// <summary>
    /// Clamps the size between min_orthographicSize and the smaller of 50 and 50 × height / width.
    /// Example: 1920 × 1080 gives 28.125, whose half-width 1.778 × 28.125 = 50 matches the position
    /// clamp.
    /// </summary>
    protected float CheckOrthographicCameraSize(float size)
    {
        float w = Screen.width;
        float h = Screen.height;
        float height = 50;
        float width = height / (w / h);
        float ls = Mathf.Min(height, width);
        if (size < min_orthographicSize)
        {
            size = min_orthographicSize;
        }
        else if (size > ls)
        {
            size = ls;
        }
        return size;
    }
    #endregion

    #region 自动视野
    /// <summary>
    /// Home camera position: above the plate centre, with plate millimetres turned into world units
    /// by 1000. The height is where a 60° field of view would cover the home size, plus the plate
    /// thickness.
    /// </summary>
    protected Vector3 GetCameraTargetPosChange()
    {
        Vector3 pos_new = Vector3.zero;
        if (plateController == null || plateController.mng == null || plateController.mng.info == null)
            return pos_new;
        Vector2 center = plateController.mng.info.GetCenter();
        int thickness = plateController.mng.info.GetThickness();
        float hfov_tan = Mathf.Tan((60 / 2) * Mathf.PI / 180);
        // Example: size 0.6 and thickness 10 give 0.6 / tan(30°) + 0.01 ≈ 1.049.
        float y = (GetOrthographicSize() / hfov_tan) + (thickness / 1000f);
        pos_new = new Vector3(center.x / 1000f, y, center.y / 1000f);
        return pos_new;
    }

    /// <summary>
    /// Home size is 0.6 × the larger plate side in metres. Example: 2000 × 1000 mm gives 1.2. A
    /// plate with no size falls back to 5, and the result is clamped.
    /// </summary>
    protected float GetOrthographicSize()
    {
        if (plateController == null || plateController.mng == null || plateController.mng.info == null)
            return 5;
        int l = plateController.mng.info.GetLength();
        int w = plateController.mng.info.GetWidth();
        float size = (Mathf.Max(l, w) / 1000f) * 0.6f;
        if (size == 0)
            size = 5;
        return CheckOrthographicCameraSize(size);
    }
    #endregion

    #region 归位动画

    /// <summary>
    /// Animates the camera to its 2D view and then runs action; without camera or plate data,
    /// action runs at once. The first call, or the first after CtrlFuWei, computes the home view
    /// from the plate. Later calls reuse camera_pos and orthographicSize, which hold the last
    /// clamped view.
    /// </summary>
    public override void IntoView(System.Action action)
    {
        if (camera23D == null || plateController == null || plateController.mng == null || plateController.mng.info == null)
        {
            if (action != null)
                action();
            return;
        }

        if (b_first)
        {
            camera_pos = CheckOrthographicCameraPosition(GetCameraTargetPosChange());
            camera_dir = Vector3.down;
            orthographicSize = CheckOrthographicCameraSize(GetOrthographicSize());

            b_first = false;
        }

        // Detaches the camera from its parent while keeping its world position, so the animation
        // works in world space.
        Vector3 pos = camera23D.transform.position;
        camera23D.transform.parent = null;
        camera23D.transform.position = pos;

        // Wraps action so a null callback is allowed when DoCamera2D finishes.
        var a = new System.Action(() => { if (action != null) action(); });
        // 缩放
        DoCamera2D(orthographicSize, camera_pos, camera_dir, a);
    }
    #endregion

    #region 截图和保存前调整视野
    /// <summary>
    /// Frames the whole plate for a screenshot. It saves the current size and position, then
    /// centres the camera over the plate at height 10 with a size of half the larger side plus 10%,
    /// in metres. Example: 1000 × 500 mm gives 0.55.
    /// </summary>
    public override void TakeUIOnCaptureScreenBefore()
    {
        if (plateController == null || plateController.mng == null || plateController.mng.info == null || plateController.mng.info.data == null)
            return;
        if (camera23D == null || camera23D.transform == null)
            return;
        save_capture_camera_size = camera23D.orthographicSize;
        save_capture_camera_pos = camera23D.transform.position;
        float xmin = 0;
        float xmax = plateController.mng.info.data.length;
        float zmin = 0;
        float zmax = plateController.mng.info.data.width;
        float xd = xmax - xmin;
        float zd = zmax - zmin;
        var xd_new = xd * 1.1f;
        var zd_new = zd * 1.1f;
        var sss = (Mathf.Max(xd_new, zd_new) / 1000f) * 0.5f;
        if (sss == 0)
            sss = 5;
        Vector3 pos = new Vector3(((xmin + xmax) * 0.5f), 10000, ((zmin + zmax) * 0.5f)) / 1000;
        if (camera23D == null || camera23D.transform == null)
            return;
        camera23D.transform.position = pos;
        camera23D.orthographicSize = sss;
    }
    /// <summary>
    /// Restores the camera saved by TakeUIOnCaptureScreenBefore, under the same guards as the
    /// setup.
    /// </summary>
    public override void TakeUIOnCaptureScreenAfter()
    {
        if (plateController == null || plateController.mng == null || plateController.mng.info == null || plateController.mng.info.data == null)
            return;
        if (camera23D == null || camera23D.transform == null)
            return;
        camera23D.orthographicSize = save_capture_camera_size;
        camera23D.transform.position = save_capture_camera_pos;
    }

    /// <summary>
    /// Same framing for saving, with a size of 0.72 × the larger side in metres. Example: 1000 mm
    /// gives 0.72.
    /// </summary>
    public override void TakeCameraOnSaveBefore()
    {
        if (plateController == null || plateController.mng == null || plateController.mng.info == null || plateController.mng.info.data == null)
            return;
        if (camera23D == null || camera23D.transform == null)
            return;
        save_capture_camera_size = camera23D.orthographicSize;
        save_capture_camera_pos = camera23D.transform.position;
        float xmin = 0;
        float xmax = plateController.mng.info.data.length;
        float zmin = 0;
        float zmax = plateController.mng.info.data.width;
        float xd = xmax - xmin;
        float zd = zmax - zmin;
        var xd_new = xd;
        var zd_new = zd;
        var sss = (Mathf.Max(xd_new, zd_new) / 1000f) * 0.6f * 1.2f;
        if (sss == 0)
            sss = 5;
        Vector3 pos = new Vector3(((xmin + xmax) * 0.5f), 10000, ((zmin + zmax) * 0.5f)) / 1000;
        if (camera23D == null || camera23D.transform == null)
            return;
        camera23D.transform.position = pos;
        camera23D.orthographicSize = sss;
    }
    /// <summary>
    /// Restores the camera saved by TakeCameraOnSaveBefore.
    /// </summary>
    public override void TakeCameraOnSaveAfter()
    {
        if (plateController == null || plateController.mng == null || plateController.mng.info == null || plateController.mng.info.data == null)
            return;
        if (camera23D == null || camera23D.transform == null)
            return;
        camera23D.orthographicSize = save_capture_camera_size;
        camera23D.transform.position = save_capture_camera_pos;
    }
    #endregion

    #region 控制孔
    /// <summary>
    /// Applies a rectangular array to the selected hole or whole hole, committing only when that
    /// selection and its data exist.
    /// </summary>
    public override void FunActionRectArray(int mirror, int lie, int hang, int lie_magin, int hang_magin)
    {
        if (curent_choose is DrawObjs.PlateHole2D)
        {
            var gp = curent_choose as DrawObjs.PlateHole2D;
            if (gp != null && gp.data != null && gp.data.data != null)
            {
                gp.data.SetRectArray(mirror, lie, hang, lie_magin, hang_magin);
                OnChangeData();
                return;
            }
        }
        else if (curent_choose is DrawObjs.PlateHoleWhole2D)
        {
            var gp = curent_choose as DrawObjs.PlateHoleWhole2D;
            if (gp != null && gp.data != null && gp.data.data != null)
            {
                gp.data.SetRectArray(mirror, lie, hang, lie_magin, hang_magin);
                OnChangeData();
                return;
            }
        }
    }
    /// <summary>
    /// Ring array, with the same rules as the rectangular array.
    /// </summary>
    public override void FunFunActionRingArray(int mirror, int r, int n)
    {
        if (curent_choose is DrawObjs.PlateHole2D)
        {
            var gp = curent_choose as DrawObjs.PlateHole2D;
            if (gp != null && gp.data != null && gp.data.data != null)
            {
                gp.data.SetRingArray(mirror, r, n);
                OnChangeData();
                return;
            }
        }
        else if (curent_choose is DrawObjs.PlateHoleWhole2D)
        {
            var gp = curent_choose as DrawObjs.PlateHoleWhole2D;
            if (gp != null && gp.data != null && gp.data.data != null)
            {
                gp.data.SetRingArray(mirror, r, n);
                OnChangeData();
                return;
            }
        }
    }
    #endregion

    #region 阵列特殊
    /// <summary>
    /// Opens the array panel for any selection. Its three callbacks close the panel first, then
    /// apply a rectangular array, a ring array, or nothing.
    /// </summary>
    public override void CtrlZhenLie()
    {
        if (curent_choose == null)
            return;
        UIMgr.Instance.Open("PlateArrayView", false, (obj1) =>
        {
            // 初始化
            obj1.GetComponent<PlateArrayView>().Init(
            (int mirror, int lie, int hang, int lie_magin, int hang_magin) =>
            {
                UIMgr.Instance.Close("PlateArrayView");
                FunActionRectArray(mirror, lie, hang, lie_magin, hang_magin);
            },
            (int mirror, int r, int n) =>
            {
                UIMgr.Instance.Close("PlateArrayView");
                FunFunActionRingArray(mirror, r, n);
            },
            () =>
            {
                UIMgr.Instance.Close("PlateArrayView");
            });
        });
    }
    /// <summary>
    /// Hides or shows a selected array item and commits without checking a result.
    /// </summary>
    public override void FunActionOnChangeHoleZhenLieItemHide(bool b)
    {
        if (curent_choose == null)
            return;
        if (curent_choose is DrawObjs.PlateHoleZhenLieItem2D)
        {
            var gp = curent_choose as DrawObjs.PlateHoleZhenLieItem2D;
            if (gp == null)
                return;
            gp.SetHide(b);
            OnChangeData();
        }
    }
    /// <summary>
    /// Array item X offset; commits unconditionally for a selected item.
    /// </summary>
    public override void FunActionOnChangeHoleZhenLieItemPosX(int i)
    {
        if (curent_choose == null)
            return;
        if (curent_choose is DrawObjs.PlateHoleZhenLieItem2D)
        {
            var gp = curent_choose as DrawObjs.PlateHoleZhenLieItem2D;
            if (gp == null)
                return;
            gp.SetDposX(i);
            OnChangeData();
        }
    }
    /// <summary>
    /// Array item Y offset, same rule.
    /// </summary>
    public override void FunActionOnChangeHoleZhenLieItemPosY(int i)
    {
        if (curent_choose == null)
            return;
        if (curent_choose is DrawObjs.PlateHoleZhenLieItem2D)
        {
            var gp = curent_choose as DrawObjs.PlateHoleZhenLieItem2D;
            if (gp == null)
                return;
            gp.SetDposY(i);
            OnChangeData();
        }
    }
    /// <summary>
    /// Array item angle, same rule.
    /// </summary>
    public override void FunActionOnChangeHoleZhenLieItemAngle(int i)
    {
        if (curent_choose == null)
            return;
        if (curent_choose is DrawObjs.PlateHoleZhenLieItem2D)
        {
            var gp = curent_choose as DrawObjs.PlateHoleZhenLieItem2D;
            if (gp == null)
                return;
            gp.Angel(i);
            OnChangeData();
        }
    }
    /// <summary>
    /// Array item zoom, same rule.
    /// </summary>
    public override void FunActionOnChangeHoleZhenLieItemZoom(int i)
    {
        if (curent_choose == null)
            return;
        if (curent_choose is DrawObjs.PlateHoleZhenLieItem2D)
        {
            var gp = curent_choose as DrawObjs.PlateHoleZhenLieItem2D;
            if (gp == null)
                return;
            gp.Zoom(i);
            OnChangeData();
        }
    }

    /// <summary>
    /// Line type of a selected PlateLine2D; commits without checking a result.
    /// </summary>
    public override void FunActionOnChangeLineType(Data.Common.EnumLineType i)
    {
        if (curent_choose == null)
            return;
        if (curent_choose is DrawObjs.PlateLine2D)
        {
            var gp = curent_choose as DrawObjs.PlateLine2D;
            if (gp == null)
                return;
            gp.ChangeLineType(i);
            OnChangeData();
        }
    }    
    /// <summary>
    /// Applies CtrlZhenLieDaSan to a selected hole or whole hole and commits.
    /// </summary>
    public override void CtrlZhenLieDaSan()
    {
        if (curent_choose == null)
            return;
        if (curent_choose is DrawObjs.PlateHole2D)
        {
            var gp = curent_choose as DrawObjs.PlateHole2D;
            if (gp == null)
                return;
            gp.CtrlZhenLieDaSan();
            OnChangeData();
        }
        else if (curent_choose is DrawObjs.PlateHoleWhole2D)
        {
            var gp = curent_choose as DrawObjs.PlateHoleWhole2D;
            if (gp == null)
                return;
            gp.CtrlZhenLieDaSan();
            OnChangeData();
        }
    }
    /// <summary>
    /// Removes the array of a selected hole or whole hole and commits.
    /// </summary>
    public override void CtrlDeleteZhenLie()
    {
        if (curent_choose == null)
            return;
        if (curent_choose is DrawObjs.PlateHole2D)
        {
            var gp = curent_choose as DrawObjs.PlateHole2D;
            if (gp == null)
                return;
            gp.CtrlDeleteZhenLie();
            OnChangeData();
        }
        else if (curent_choose is DrawObjs.PlateHoleWhole2D)
        {
            var gp = curent_choose as DrawObjs.PlateHoleWhole2D;
            if (gp == null)
                return;
            gp.CtrlDeleteZhenLie();
            OnChangeData();
        }
    }
    #endregion

    #region 镜面反转
    /// <summary>
    /// Mirrors a selected hole or whole hole and commits.
    /// </summary>
    public override void CtrlMirrorSelf()
    {
        if (curent_choose == null)
            return;
        if (curent_choose is DrawObjs.PlateHole2D)
        {
            var gp = curent_choose as DrawObjs.PlateHole2D;
            if (gp == null)
                return;
            gp.CtrlMirrorSelf();
            OnChangeData();
        }
        else if (curent_choose is DrawObjs.PlateHoleWhole2D)
        {
            var gp = curent_choose as DrawObjs.PlateHoleWhole2D;
            if (gp == null)
                return;
            gp.CtrlMirrorSelf();
            OnChangeData();
        }
    }
    /// <summary>
    /// Applies CtrlFanZhuanSelf to a selected hole or whole hole and commits.
    /// </summary>
    public override void CtrlFanZhuanSelf()
    {
        if (curent_choose == null)
            return;
        if (curent_choose is DrawObjs.PlateHole2D)
        {
            var gp = curent_choose as DrawObjs.PlateHole2D;
            if (gp == null)
                return;
            gp.CtrlFanZhuanSelf();
            OnChangeData();
        }
        else if (curent_choose is DrawObjs.PlateHoleWhole2D)
        {
            var gp = curent_choose as DrawObjs.PlateHoleWhole2D;
            if (gp == null)
                return;
            gp.CtrlFanZhuanSelf();
            OnChangeData();
        }
    }
    #endregion

    #region 删除选择的孔 取消选择 复制
    /// <summary>
    /// Deletes a selected hole, whole hole or point, committing only when the object reports
    /// success. The selection itself is not cleared here.
    /// </summary>
    public override void CtrlDelete()
    {
        if (curent_choose == null)
            return;
        if (curent_choose is DrawObjs.PlateHole2D)
        {
            var gp = curent_choose as DrawObjs.PlateHole2D;
            if (gp == null)
                return;
            var b = gp.CtrlDelete();
            if (b)
                OnChangeData();
        }
        else if (curent_choose is DrawObjs.PlateHoleWhole2D)
        {
            var gp = curent_choose as DrawObjs.PlateHoleWhole2D;
            if (gp == null)
                return;
            var b = gp.CtrlDelete();
            if (b)
                OnChangeData();
        }
        else if (curent_choose is DrawObjs.PlatePoint2D)
        {
            var gp = curent_choose as DrawObjs.PlatePoint2D;
            if (gp == null)
                return;
            var b = gp.CtrlDelete();
            if (b)
                OnChangeData();
        }
    }

    /// <summary>
    /// Clears the selection, which also forgets the control point.
    /// </summary>
    public override void CtrlCancel()
    {
        SetCurentChoose(null);
    }

    /// <summary>
    /// Applies CtrlDaDuan to a selected line, committing if it reports success.
    /// </summary>
    public override void CtrlDaDuan()
    {
        if (curent_choose == null)
            return;
        if (curent_choose is DrawObjs.PlateLine2D)
        {
            var gp = curent_choose as DrawObjs.PlateLine2D;
            if (gp == null)
                return;
            var b = gp.CtrlDaDuan();
            if (b)
                OnChangeData();
        }
    }

    /// <summary>
    /// Rotation by selection type: Plate2D rotates its UV, while holes, whole holes and array items
    /// rotate themselves; each commits.
    /// </summary>
    public override void CtrlRotate()
    {
        if (curent_choose == null)
            return;
        if (curent_choose is DrawObjs.Plate2D)
        {
            var gp = curent_choose as DrawObjs.Plate2D;
            if (gp == null)
                return;
            gp.RoateUV();
            OnChangeData();
        }
        else if (curent_choose is DrawObjs.PlateHole2D)
        {
            var gp = curent_choose as DrawObjs.PlateHole2D;
            if (gp == null)
                return;
            gp.CtrlRotate();
            OnChangeData();
        }
        else if (curent_choose is DrawObjs.PlateHoleWhole2D)
        {
            var gp = curent_choose as DrawObjs.PlateHoleWhole2D;
            if (gp == null)
                return;
            gp.CtrlRotate();
            OnChangeData();
        }
        else if (curent_choose is DrawObjs.PlateHoleZhenLieItem2D)
        {
            var gp = curent_choose as DrawObjs.PlateHoleZhenLieItem2D;
            if (gp == null)
                return;
            gp.Rotate();
            OnChangeData();
        }
    }

    /// <summary>
    /// Duplicates the selected hole or whole hole beside the original, adds the copy to the plate
    /// info, selects it and commits.
    /// </summary>
    public override void CtrlCopy()
    {
        if (curent_choose == null)
            return;
        if (curent_choose is DrawObjs.PlateHole2D)
        {
            var gp = curent_choose as DrawObjs.PlateHole2D;
            if (gp == null || gp.data == null || gp.data.data == null)
                return;
            // The copied data is what gets added to the plate, so the new Hole object and the
            // stored data are the same instance.
            var json = Tool.Copy.CopyData<Data.Plate.CHole>(gp.data.data);
            Plate.Hole hh = new Plate.Hole(gp.data.plateinfo, gp.data.plate, json);
            var v_x = hh.blx_start;
            var v_y = hh.blx_end;
            var v_z = hh.bly_start;
            var v_w = hh.bly_end;
            // The four anchor values are saved, zeroed while the position is shifted, and restored
            // after Init.
            hh.SetParameterAnchor(0, 0, 0, 0);
            var pos_x = hh.posx;
            var pos_y = hh.posy;
            // Shifts the copy right by the length of the array bounds' bottom edge. For example,
            // bounds 120 mm wide move the copy 120 mm along x.
            var b1 = hh.SetPlateHolePosX(pos_x + Vector2.Distance(hh.leftdown_zhenlie, hh.rightdown_zhenlie));
            var b2 = hh.SetPlateHolePosY(pos_y + 0);
            hh.Init();
            hh.SetParameterAnchor(v_x, v_y, v_z, v_w);
            gp.data.plateinfo.AddHole(json);
            var v = new DrawObjs.PlateHole2D(hh);
            SetCurentChoose(v);
            OnChangeData();
        }
        else if (curent_choose is DrawObjs.PlateHoleWhole2D)
        {
            var gp = curent_choose as DrawObjs.PlateHoleWhole2D;
            if (gp == null || gp.data == null || gp.data.data == null)
                return;
            // Whole holes are shifted the same way, but without the anchor save/restore or Init.
            var json = Tool.Copy.CopyData<Data.Plate.CHoleWhole>(gp.data.data);
            Plate.HoleWhole hh = new Plate.HoleWhole(gp.data.plateinfo, gp.data.plate, json);
            var pos_x = hh.posx;
            var pos_y = hh.posy;
            var b1 = hh.SetPlateHoleWholePosX(pos_x + Vector2.Distance(hh.leftdown_zhenlie, hh.rightdown_zhenlie));
            var b2 = hh.SetPlateHoleWholePosY(pos_y + 0);
            gp.data.plateinfo.AddHole(json);
            var v = new DrawObjs.PlateHoleWhole2D(hh);
            SetCurentChoose(v);
            OnChangeData();
        }
    }
    /// <summary>
    /// Empty in the 2D view, as is CtrlUnFillUV below.
    /// </summary>
    public override void CtrlFillUV()
    {

    }

    public override void CtrlUnFillUV()
    {

    }

    // 复位
    public override void CtrlFuWei()
    {
        // Runs only while active. It requests the home view again by setting b_first, and
        // reactivates the controller once the animation has finished.
        if (!b_active)
            return;
        b_first = true;
        System.Action action = () =>
           {
               // 设置active为true 
               SetControllerActive(true);
           };
        IntoView(action);
    }
    #endregion

    #region 引导检测
    /// <summary>
    /// Guide checks report whether a given drawing mode is the current one.
    /// </summary>
    public bool GuideHouse_Check_2DIsDrawLine()
    {
        return drawstate == PlateState2D.draw_line;
    }
    public bool GuideHouse_Check_2DIsDrawRect()
    {
        return drawstate == PlateState2D.draw_rect;
    }
    public bool GuideHouse_Check_2DIsDrawWJX()
    {
        return drawstate == PlateState2D.draw_wjx;
    }
    public bool GuideHouse_Check_2DIsDrawEllipse()
    {
        return drawstate == PlateState2D.draw_ellipse;
    }
    #endregion
}
