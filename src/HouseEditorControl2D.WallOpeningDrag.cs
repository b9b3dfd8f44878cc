/*
 * Handles single-touch input for the 2D house editor's state machine. In the free state, the
 * handler picks a follow-up state from the control handle (ctlsub) or object (down_obj) under the
 * press. Each later state's Down, Drag and Up handlers then carry out that gesture. Drag handlers
 * snap the pointer through CheckAdsorption followed by AdsorptionMousePosMM, and Up handlers
 * usually commit the result through controlmng and return to Scene2DState.free. The shared fields
 * ctrl_target, ctlsub, down_obj, curent_choose, adsorption and cur_temp_draw_list_mm carry data
 * between these calls, so a Drag or Up handler depends on the state and target chosen in
 * OnFreeDragOne.
 */
using UnityEngine;
using Data.House.Client;
using GLDraw;
using HelperClass;
using System.Collections.Generic;
using System;
using System.Linq;
using Data;
public partial class HouseEditorControl2D : EditorControl2D
{
    #region 空闲状态
    /// <summary>
    /// Runs when a drag starts while in the free state, and picks the state that will handle it.
    /// When a handle was hit (ctlsub set), the choice depends on ctrl_target's type and then on the
    /// handle type. Any unmatched combination falls back to ctrl_camera, so the drag pans the view.
    /// Without a handle, down_obj is dragged only if it is already in curent_choose. The type
    /// checks run in order, so the first matching type wins.
    /// </summary>
    void OnFreeDragOne()
    {
        if (ctlsub != null)
        {
            // DW handles map straight to their drag states with no press setup. The Drag handler
            // of the chosen state does the work.
            if (ctrl_target is GLDrawObj2DHouseDW)
            {
                if (ctlsub.type == GLDrawObjCtrlType.dw_start_move)
                {
                    SetState(Scene2DState.on_drag_dw_start);
                    return;
                }
                if (ctlsub.type == GLDrawObjCtrlType.dw_end_move)
                {
                    SetState(Scene2DState.on_drag_dw_end);
                    return;
                }
                else
                {
                    SetState(Scene2DState.ctrl_camera);
                    return;
                }
            }
            else if (ctrl_target is GLDrawObj2DHousePC)
            {
                // PC objects have five handles: start, end and three width handles, each with its
                // own state. Anything else on a PC object pans.
                if (ctlsub.type == GLDrawObjCtrlType.pc_start_move)
                {
                    SetState(Scene2DState.on_drag_pc_start);
                    return;
                }
                if (ctlsub.type == GLDrawObjCtrlType.pc_end_move)
                {
                    SetState(Scene2DState.on_drag_pc_end);
                    return;
                }
                if (ctlsub.type == GLDrawObjCtrlType.pc_change_width1)
                {
                    SetState(Scene2DState.on_drag_pc_change_width1);
                    return;
                }
                if (ctlsub.type == GLDrawObjCtrlType.pc_change_width2)
                {
                    SetState(Scene2DState.on_drag_pc_change_width2);
                    return;
                }
                if (ctlsub.type == GLDrawObjCtrlType.pc_change_width3)
                {
                    SetState(Scene2DState.on_drag_pc_change_width3);
                    return;
                }
                else
                {
                    SetState(Scene2DState.ctrl_camera);
                    return;
                }
            }
            else if (ctrl_target is GLDrawObj2DHouseStraightPrism)
            {
                var gl = ctrl_target as GLDrawObj2DHouseStraightPrism;
                if (gl != null)
                {
                    bool bound_left_up_show = false;
                    bool bound_left_down_show = false;
                    bool bound_right_up_show = false;
                    bool bound_right_down_show = false;
                    bool bound_left_center_show = false;
                    bool bound_right_center_show = false;
                    bool bound_up_center_show = false;
                    bool bound_down_center_show = false;
                    bool ctrl_rotate_show = false;
                    // CheckShowDraw reports which of the eight bound handles and the rotate handle
                    // the prism currently shows. A handle is honoured only when shown, so a hit on
                    // a hidden handle falls through to the whole-object checks below.
                    gl.CheckShowDraw(ref bound_left_up_show, ref bound_left_down_show, ref bound_right_up_show, ref bound_right_down_show, ref bound_left_center_show, ref bound_right_center_show, ref bound_up_center_show, ref bound_down_center_show, ref ctrl_rotate_show);
                    if (bound_left_down_show)
                    {
                        if (ctlsub.type == GLDrawObjCtrlType.on_ctrl_bound_left_down)
                        {
                            // For every matched handle, its ...DownOne method runs before
                            // SetState. The same order is kept for all nine prism handles and all
                            // nine model handles.
                            OnMoveStraightPrismCtrlLeftDownDownOne();
                            SetState(Scene2DState.on_ctrl_straight_prism_bound_left_down);
                            return;
                        }
                    }

                    if (bound_left_up_show)
                    {
                        if (ctlsub.type == GLDrawObjCtrlType.on_ctrl_bound_left_up)
                        {
                            OnMoveStraightPrismCtrlLeftUpDownOne();
                            SetState(Scene2DState.on_ctrl_straight_prism_bound_left_up);
                            return;
                        }
                    }

                    if (bound_right_up_show)
                    {
                        if (ctlsub.type == GLDrawObjCtrlType.on_ctrl_bound_right_up)
                        {
                            OnMoveStraightPrismCtrlRightUpDownOne();
                            SetState(Scene2DState.on_ctrl_straight_prism_bound_right_up);
                            return;
                        }
                    }


                    if (bound_right_down_show)
                    {
                        if (ctlsub.type == GLDrawObjCtrlType.on_ctrl_bound_right_down)
                        {
                            OnMoveStraightPrismCtrlRightDownDownOne();
                            SetState(Scene2DState.on_ctrl_straight_prism_bound_right_down);
                            return;
                        }
                    }

                    if (bound_left_center_show)
                    {
                        if (ctlsub.type == GLDrawObjCtrlType.on_ctrl_bound_left_center)
                        {
                            OnMoveStraightPrismCtrlLeftCenterDownOne();
                            SetState(Scene2DState.on_ctrl_straight_prism_bound_left_center);
                            return;
                        }
                    }

                    if (bound_up_center_show)
                    {
                        if (ctlsub.type == GLDrawObjCtrlType.on_ctrl_bound_up_center)
                        {
                            OnMoveStraightPrismCtrlUpCenterDownOne();
                            SetState(Scene2DState.on_ctrl_straight_prism_bound_up_center);
                            return;
                        }

                    }

                    if (bound_right_center_show)
                    {
                        if (ctlsub.type == GLDrawObjCtrlType.on_ctrl_bound_right_center)
                        {
                            OnMoveStraightPrismCtrlRightCenterDownOne();
                            SetState(Scene2DState.on_ctrl_straight_prism_bound_right_center);
                            return;
                        }

                    }

                    if (bound_down_center_show)
                    {
                        if (ctlsub.type == GLDrawObjCtrlType.on_ctrl_bound_down_center)
                        {
                            OnMoveStraightPrismCtrlDownCenterDownOne();
                            SetState(Scene2DState.on_ctrl_straight_prism_bound_down_center);
                            return;
                        }
                    }

                    if (ctrl_rotate_show)
                    {
                        if (ctlsub.type == GLDrawObjCtrlType.on_ctrl_close_rotate)
                        {
                            OnMoveStraightPrismCtrlRotateDownOne();
                            SetState(Scene2DState.on_ctrl_straight_prism_rotate);
                            return;
                        }
                    }


                    // No shown handle matched, so these prism subtypes are moved whole.
                    // OnTouchMoveDown is called before switching to the subtype's add_move state.
                    if (gl is GLDrawObj2DHouseZhuZi)
                    {
                        OnTouchMoveDown();
                        SetState(Scene2DState.add_move_zhuzi);
                        return;
                    }
                    if (gl is GLDrawObj2DHouseBaoGuan)
                    {
                        OnTouchMoveDown();
                        SetState(Scene2DState.add_move_baoguan);
                        return;
                    }
                    if (gl is GLDrawObj2DHouseYanDao)
                    {
                        OnTouchMoveDown();
                        SetState(Scene2DState.add_move_yandao);
                        return;
                    }

                    if (gl is GLDrawObj2DHouseDiTai)
                    {
                        OnTouchMoveDown();
                        SetState(Scene2DState.add_move_ditai);
                        return;
                    }
                    if (gl is GLDrawObj2DHouseHengLiang)
                    {
                        OnTouchMoveDown();
                        SetState(Scene2DState.add_move_hengliang);
                        return;
                    }
                    if (gl is GLDrawObj2DHouseHalfWall)
                    {
                        OnTouchMoveDown();
                        SetState(Scene2DState.add_move_halfwall);
                        return;
                    }

                    // A prism of any other subtype pans the camera instead of moving.
                    SetState(Scene2DState.ctrl_camera);
                    return;

                }
                SetState(Scene2DState.ctrl_camera);
                return;
            }
            else if (ctrl_target is GLDrawObj2DHouseModel)
            {
                var gl = ctrl_target as GLDrawObj2DHouseModel;
                if (gl != null)
                {
                    bool bound_left_up_show = false;
                    bool bound_left_down_show = false;
                    bool bound_right_up_show = false;
                    bool bound_right_down_show = false;
                    bool bound_left_center_show = false;
                    bool bound_right_center_show = false;
                    bool bound_up_center_show = false;
                    bool bound_down_center_show = false;
                    bool ctrl_rotate_show = false;
                    // Models use the same show-flags check as prisms, but test the handles in a
                    // different order. The order does not change the outcome, since each handle
                    // type matches only one branch.
                    gl.CheckShowDraw(ref bound_left_up_show, ref bound_left_down_show, ref bound_right_up_show, ref bound_right_down_show, ref bound_left_center_show, ref bound_right_center_show, ref bound_up_center_show, ref bound_down_center_show, ref ctrl_rotate_show);
                    if (bound_left_down_show)
                    {
                        if (ctlsub.type == GLDrawObjCtrlType.on_ctrl_bound_left_down)
                        {
                            OnMoveModelCtrlLeftDownDownOne();
                            SetState(Scene2DState.on_ctrl_model_bound_left_down);
                            return;
                        }

                    }

                    if (bound_left_center_show)
                    {
                        if (ctlsub.type == GLDrawObjCtrlType.on_ctrl_bound_left_center)
                        {
                            OnMoveModelCtrlLeftCenterDownOne();
                            SetState(Scene2DState.on_ctrl_model_bound_left_center);
                            return;
                        }

                    }

                    if (bound_left_up_show)
                    {
                        if (ctlsub.type == GLDrawObjCtrlType.on_ctrl_bound_left_up)
                        {
                            OnMoveModelCtrlLeftUpDownOne();
                            SetState(Scene2DState.on_ctrl_model_bound_left_up);
                            return;
                        }

                    }

                    if (bound_up_center_show)
                    {
                        if (ctlsub.type == GLDrawObjCtrlType.on_ctrl_bound_up_center)
                        {
                            OnMoveModelCtrlUpCenterDownOne();
                            SetState(Scene2DState.on_ctrl_model_bound_up_center);
                            return;
                        }
                    }

                    if (bound_right_up_show)
                    {
                        if (ctlsub.type == GLDrawObjCtrlType.on_ctrl_bound_right_up)
                        {
                            OnMoveModelCtrlRightUpDownOne();
                            SetState(Scene2DState.on_ctrl_model_bound_right_up);
                            return;
                        }
                    }
                    if (bound_right_center_show)
                    {
                        if (ctlsub.type == GLDrawObjCtrlType.on_ctrl_bound_right_center)
                        {
                            OnMoveModelCtrlRightCenterDownOne();
                            SetState(Scene2DState.on_ctrl_model_bound_right_center);
                            return;
                        }
                    }

                    if (bound_right_down_show)
                    {
                        if (ctlsub.type == GLDrawObjCtrlType.on_ctrl_bound_right_down)
                        {
                            OnMoveModelCtrlRightDownDownOne();
                            SetState(Scene2DState.on_ctrl_model_bound_right_down);
                            return;
                        }
                    }

                    if (bound_down_center_show)
                    {
                        if (ctlsub.type == GLDrawObjCtrlType.on_ctrl_bound_down_center)
                        {
                            OnMoveModelCtrlDownCenterDownOne();
                            SetState(Scene2DState.on_ctrl_model_bound_down_center);
                            return;
                        }
                    }



                    if (ctrl_rotate_show)
                    {
                        if (ctlsub.type == GLDrawObjCtrlType.on_ctrl_close_rotate)
                        {
                            OnMoveModelCtrlRotateDownOne();
                            SetState(Scene2DState.on_ctrl_model_rotate);
                            return;
                        }
                    }

                    // Unlike a prism, a model with no matched handle is moved whole rather than
                    // panning the view.
                    OnMoveModelDownOne();
                    SetState(Scene2DState.move_model);
                    return;
                }
                SetState(Scene2DState.ctrl_camera);
                return;
            }
            else if (ctrl_target is GLDrawObj2DHouseStraightPrismLine)
            {
                // Endpoint handles get dedicated states. The arc, bse and sin node handles reuse
                // the ctrl_openline node states that wall lines also use.
                if (ctlsub.type == GLDrawObjCtrlType.on_ctrl_straight_prism_line_start)
                {
                    SetState(Scene2DState.on_ctrl_straight_prism_line_start);
                    return;
                }
                if (ctlsub.type == GLDrawObjCtrlType.on_ctrl_straight_prism_line_end)
                {
                    SetState(Scene2DState.on_ctrl_straight_prism_line_end);
                    return;
                }

                if (ctlsub.type == GLDrawObjCtrlType.on_ctrl_straight_prism_line_arc_node)
                {
                    SetState(Scene2DState.ctrl_openline_arc_node);
                    return;
                }
                if (ctlsub.type == GLDrawObjCtrlType.on_ctrl_straight_prism_line_bse_node1)
                {
                    SetState(Scene2DState.ctrl_openline_bse_node1);
                    return;
                }
                if (ctlsub.type == GLDrawObjCtrlType.on_ctrl_straight_prism_line_bse_node2)
                {
                    SetState(Scene2DState.ctrl_openline_bse_node2);
                    return;
                }
                if (ctlsub.type == GLDrawObjCtrlType.on_ctrl_straight_prism_line_sin_node)
                {
                    SetState(Scene2DState.ctrl_openline_sin_node);
                    return;
                }

                SetState(Scene2DState.ctrl_camera);
                return;
            }
            else if (ctrl_target is GLDrawObj2DHouseWallLine)
            {
                // While controlmng.CheckIsAloneRoom() is true, every wall-line handle is ignored
                // and the drag pans the camera.
                if (!controlmng.CheckIsAloneRoom())
                {
                    if (ctlsub.type == GLDrawObjCtrlType.ctrl_openline_arc_node)
                    {
                        SetState(Scene2DState.ctrl_openline_arc_node);
                        return;
                    }
                    if (ctlsub.type == GLDrawObjCtrlType.ctrl_openline_bse_node1)
                    {
                        SetState(Scene2DState.ctrl_openline_bse_node1);
                        return;
                    }
                    if (ctlsub.type == GLDrawObjCtrlType.ctrl_openline_bse_node2)
                    {
                        SetState(Scene2DState.ctrl_openline_bse_node2);
                        return;
                    }
                    if (ctlsub.type == GLDrawObjCtrlType.ctrl_openline_sin_node)
                    {
                        SetState(Scene2DState.ctrl_openline_sin_node);
                        return;
                    }


                    // The two width handles each have their own state, which the handlers outside
                    // this file drive.
                    if (ctlsub.type == GLDrawObjCtrlType.on_dragchange_wall_width_down)
                    {
                        SetState(Scene2DState.on_dragchange_wall_width_down);
                        return;
                    }
                    if (ctlsub.type == GLDrawObjCtrlType.on_dragchange_wall_width_up)
                    {
                        SetState(Scene2DState.on_dragchange_wall_width_up);
                        return;
                    }

                    SetState(Scene2DState.ctrl_camera);
                    return;
                }
                SetState(Scene2DState.ctrl_camera);
                return;
            }
            else
            {
                SetState(Scene2DState.ctrl_camera);
                return;
            }
        }//ctlsub 无效处理
        else
        {
            if (down_obj != null)//判定选中
            {
                // Only an object that is already selected can be dragged. The first drag on an
                // unselected object pans the view, and selection is added only on release in
                // OnFreeUpOne.
                if (curent_choose != null && curent_choose.Contains(down_obj))
                {
                    if (down_obj is GLDrawObj2DHouseWallLine)
                    {
                        // No handle was hit, so ctrl_target is set here from down_obj. The later
                        // Drag and Up handlers read the dragged object from ctrl_target.
                        ctrl_target = down_obj;
                        SetState(Scene2DState.movewall_line);
                        return;
                    }
                    if (down_obj is GLDrawObj2DHouseWallPoint)
                    {
                        ctrl_target = down_obj;
                        SetState(Scene2DState.movewall_point);
                        return;
                    }
                    if (down_obj is GLDrawObj2DHouseDW)
                    {
                        ctrl_target = down_obj;
                        SetState(Scene2DState.move_dw);
                        return;
                    }
                    if (down_obj is GLDrawObj2DHousePC)
                    {
                        ctrl_target = down_obj;
                        SetState(Scene2DState.move_pc);
                        return;
                    }
                    // Models and the listed prism subtypes run their press setup here, the same
                    // way as the handle path above. Wall lines, wall points, DW and PC objects
                    // need no setup before moving.
                    if (down_obj is GLDrawObj2DHouseModel)
                    {
                        ctrl_target = down_obj;
                        OnMoveModelDownOne();
                        SetState(Scene2DState.move_model);
                        return;
                    }
                    if (down_obj is GLDrawObj2DHouseZhuZi)
                    {
                        ctrl_target = down_obj;
                        OnTouchMoveDown();
                        SetState(Scene2DState.add_move_zhuzi);
                        return;
                    }
                    if (down_obj is GLDrawObj2DHouseBaoGuan)
                    {
                        ctrl_target = down_obj;
                        OnTouchMoveDown();
                        SetState(Scene2DState.add_move_baoguan);
                        return;
                    }
                    if (down_obj is GLDrawObj2DHouseYanDao)
                    {
                        ctrl_target = down_obj;
                        OnTouchMoveDown();
                        SetState(Scene2DState.add_move_yandao);
                        return;
                    }
                    if (down_obj is GLDrawObj2DHouseDiTai)
                    {
                        ctrl_target = down_obj;
                        OnTouchMoveDown();
                        SetState(Scene2DState.add_move_ditai);
                        return;
                    }
                    if (down_obj is GLDrawObj2DHouseHengLiang)
                    {
                        ctrl_target = down_obj;
                        OnTouchMoveDown();
                        SetState(Scene2DState.add_move_hengliang);
                        return;
                    }
                    if (down_obj is GLDrawObj2DHouseHalfWall)
                    {
                        ctrl_target = down_obj;
                        OnTouchMoveDown();
                        SetState(Scene2DState.add_move_halfwall);
                        return;
                    }
                    // A selected object of any other type clears ctrl_target and pans, so later
                    // handlers see no target.
                    ctrl_target = null;
                    SetState(Scene2DState.ctrl_camera);
                    return;
                }
                else
                {
                    ctrl_target = null;
                    SetState(Scene2DState.ctrl_camera);
                    return;
                }

            }
            else//不选中
            {
                // Empty space also clears ctrl_target, so a stale target from an earlier gesture
                // is not reused.
                ctrl_target = null;
                SetState(Scene2DState.ctrl_camera);
                return;
            }
        }
    }
    /// <summary>
    /// Runs on release while the editor is still in the free state, meaning no drag changed the
    /// state. For a bound handle, MngChangeBoundsActhor gets two codes taken from the handle's
    /// name. The first code is 1 for left, 0 for center and 2 for right. The second code is 0 for
    /// center, 1 for up and 2 for down. For example, right_down passes (2, 2) and up_center passes
    /// (0, 1).
    /// </summary>
    void OnFreeUpOne()//ctrl free
    {
        if (ctlsub != null)
        {
            if (ctlsub.type == GLDrawObjCtrlType.on_ctrl_bound_left_down)
            {
                controlmng.MngChangeBoundsActhor(curent_choose, 1, 2);
            }
            else if (ctlsub.type == GLDrawObjCtrlType.on_ctrl_bound_left_center)
            {
                controlmng.MngChangeBoundsActhor(curent_choose, 1, 0);
            }
            else if (ctlsub.type == GLDrawObjCtrlType.on_ctrl_bound_left_up)
            {
                controlmng.MngChangeBoundsActhor(curent_choose, 1, 1);
            }
            else if (ctlsub.type == GLDrawObjCtrlType.on_ctrl_bound_up_center)
            {
                controlmng.MngChangeBoundsActhor(curent_choose, 0, 1);
            }
            else if (ctlsub.type == GLDrawObjCtrlType.on_ctrl_bound_right_up)
            {
                controlmng.MngChangeBoundsActhor(curent_choose, 2, 1);
            }
            else if (ctlsub.type == GLDrawObjCtrlType.on_ctrl_bound_right_center)
            {
                controlmng.MngChangeBoundsActhor(curent_choose, 2, 0);
            }
            else if (ctlsub.type == GLDrawObjCtrlType.on_ctrl_bound_right_down)
            {
                controlmng.MngChangeBoundsActhor(curent_choose, 2, 2);
            }
            else if (ctlsub.type == GLDrawObjCtrlType.on_ctrl_bound_down_center)
            {
                controlmng.MngChangeBoundsActhor(curent_choose, 0, 2);
            }
            // Rotate and other handle types only return to free, with no manager call.
            SetState(Scene2DState.free);
        }
        else
        {
            // With no handle, the pressed object joins the selection only when touch_first exists
            // and its CheckChoose() returns true.
            if (touch_first != null && touch_first.CheckChoose())
            {
                AddCurentChoose(down_obj);
            }
            SetState(Scene2DState.free);
        }
        // Both hit fields are cleared on every path, so the next press starts without a leftover
        // handle or object.
        down_obj = null;
        ctlsub = null;
    }
    #endregion

    #region 屏幕控制状态
    void OnCtrlCameraDownOne()
    {
    }
    /// <summary>
    /// Pans by the pointer's motion from touch_first.prvepos to its current position. Nothing
    /// happens when there is no first touch.
    /// </summary>
    void OnCtrlCameraDragOne()
    {
        if (touch_first == null) return;
        Vector2 from = touch_first.prvepos;
        Vector2 to = touch_first.GetTouchPosition();
        MoveCamera(from, to);
    }
    /// <summary>
    /// Releasing a camera pan always returns to free.
    /// </summary>
    void OnCtrlCameraUpOne()
    {
        SetState(Scene2DState.free);
    }
    void OnFillScreenDownOne()
    {
    }
    /// <summary>
    /// Both fill-screen modes pan exactly like ctrl_camera. Their Up handlers are empty, so
    /// releasing does not leave these states.
    /// </summary>
    void OnFillScreenDragOne()
    {
        OnCtrlCameraDragOne();
    }
    void OnFillScreenUpOne()
    {
    }
    void OnFillScreenUIDownOne()
    {
    }
    void OnFillScreenUIDragOne()
    {
        OnCtrlCameraDragOne();
    }
    void OnFillScreenUIUpOne()
    {
    }
    #endregion

    #region 画墙类操作
    /// <summary>
    /// Starts a new temporary segment. The snapped position is rounded by GeometryHelper.ToInt and
    /// becomes the only point in cur_temp_draw_list_mm, in millimetres.
    /// </summary>
    void DrawWallLinePointDown()
    {
        Vector2 pos = AdsorptionMousePosMM();
        pos = GeometryHelper.ToInt(pos);
        cur_temp_draw_list_mm.Clear();
        cur_temp_draw_list_mm.Add(pos);
    }
    /// <summary>
    /// Keeps the list at exactly two points: the press point, and an end that follows the snapped,
    /// rounded pointer. For example, a press at (0,0) followed by drags to (1200,3) and then
    /// (2500,0) leaves [(0,0),(2500,0)].
    /// </summary>
    void DrawWallLinePointDrag()
    {
        Vector2 pos = AdsorptionMousePosMM();
        pos = GeometryHelper.ToInt(pos);
        if (cur_temp_draw_list_mm.Count < 2)
        {
            cur_temp_draw_list_mm.Add(pos);
        }
        if (cur_temp_draw_list_mm.Count < 2)
        {
            cur_temp_draw_list_mm.Add(pos);
        }
        // If the list starts empty, the two checks above add pos twice, so index 1 exists before
        // it is overwritten.
        cur_temp_draw_list_mm[1] = pos;
    }
    void OnDrawLineDownOne()
    {
        // Every handler here calls CheckAdsorption before reading AdsorptionMousePosMM, and keeps
        // that pairing.
        CheckAdsorption();
        DrawWallLinePointDown();
        CallActionNotifyUpdateUI();
    }
    void OnDrawLineDragOne()
    {
        CheckAdsorption();
        DrawWallLinePointDrag();
    }
    /// <summary>
    /// Snap candidates and the temporary points are cleared before the null checks, so the preview
    /// disappears even when no wall is added. A valid segment is added as a one-element list using
    /// the current thickness.
    /// </summary>
    void OnDrawLineUpOne(List<int> touch_ids)
    {
        adsorption.Clear();
        LineOpen g = CurentTempToOpenLine();
        cur_temp_draw_list_mm.Clear();
        CallActionNotifyUpdateUI();
        if (g == null)
        {
            return;
        }
        if (controlmng == null)
        {
            return;
        }
        controlmng.MngAddWallLine(new List<LineOpen> { g }, thickness);
    }
    #endregion

    #region 画连续墙
    /// <summary>
    /// Chooses the shape builder from drawstate. Any other state yields null, which
    /// CurentTempToPolygonLines treats as nothing to add.
    /// </summary>
    public List<Vector2> CurentTempToPolygonLists()
    {
        if (drawstate == Scene2DState.drawrect_2d)
        {
            return CurentTempToRectList();
        }
        if (drawstate == Scene2DState.draw_L_wall)
        {
            return CurentTempToLList();
        }
        if (drawstate == Scene2DState.draw_tu_wall)
        {
            return CurentTempToTUList();
        }
        if (drawstate == Scene2DState.draw_ao_wall)
        {
            return CurentTempToAOList();
        }
        if (drawstate == Scene2DState.draw_sjx_wall)
        {
            return CurentTempToSJXList();
        }
        return null;
    }
    public List<LineOpen> CurentTempToPolygonLines()
    {
        List<Vector2> list = CurentTempToPolygonLists();
        // Fewer than three corners cannot form a closed outline, so null is returned and no walls
        // are added.
        if (list == null || list.Count < 3)
        {
            return null;
        }
        return PolygonToLineOpen(list);
    }
    void OnDrawPolygonDownOne()
    {
        CheckAdsorption();
        DrawWallLinePointDown();
        CallActionNotifyUpdateUI();
    }
    void OnDrawPolygonDragOne()
    {
        CheckAdsorption();
        DrawWallLinePointDrag();
    }
    /// <summary>
    /// g is computed while cur_temp_draw_list_mm still holds the press and drag points, before any
    /// of the clears below.
    /// </summary>
    void OnDrawPolygonUpOne(List<int> touch_ids)
    {
        adsorption.Clear();
        List<LineOpen> g = CurentTempToPolygonLines();
        if (cur_temp_draw_list_mm.Count < 2)
        {
            cur_temp_draw_list_mm.Clear();
            CallActionNotifyUpdateUI();
            return;
        }
        else
        {
            Vector2 down = cur_temp_draw_list_mm[0];
            Vector2 up = cur_temp_draw_list_mm[1];
            // A press-to-release distance under 400 in the list's millimetre units is discarded.
            // For example, (0,0) to (300,200) is about 361 and adds nothing, while (0,0) to
            // (400,300) is 500 and proceeds.
            if (Vector2.Distance(down, up) < 400)
            {
                cur_temp_draw_list_mm.Clear();
                CallActionNotifyUpdateUI();
                return;
            }
        }
        cur_temp_draw_list_mm.Clear();
        CallActionNotifyUpdateUI();
        if (g == null)
        {
            return;
        }
        // Once an outline exists the state returns to free. The walls are added only when
        // touch_ids is empty; otherwise the outline is dropped.
        SetState(Scene2DState.free);
        if (touch_ids.Count != 0)
        {
            return;
        }
        if (controlmng == null)
        {
            return;
        }
        controlmng.MngAddWallLine(g, thickness);
    }

    #endregion

    #region 拖拽窗户起点终点
    void OnDragDWStartDownOne()
    {

    }
    /// <summary>
    /// Moves the DW object's start with the snapped pointer. ChangeStart reports through hasmoved
    /// whether anything changed, and only then is the drag state set again.
    /// </summary>
    void OnDragDWStartDragOne()
    {
        if (ctrl_target == null)
        {
            return;
        }
        GLDrawObj2DHouseDW dw = ctrl_target as GLDrawObj2DHouseDW;
        if (dw == null)
        {
            return;
        }
        CheckAdsorption();
        Vector2 pos = AdsorptionMousePosMM();
        bool hasmoved = false;
        dw.ChangeStart(pos, ref hasmoved);
        if (hasmoved)
        {
            SetState(Scene2DState.on_drag_dw_start);
        }
    }
    /// <summary>
    /// The state returns to free before the checks, so the drag ends even when ctrl_target is
    /// missing or of another type. Otherwise the new start and end are committed through
    /// MngChangeDWStartEnd.
    /// </summary>
    void OnDragDWStartUpOne()
    {
        SetState(Scene2DState.free);
        if (ctrl_target == null)
        {
            return;
        }
        GLDrawObj2DHouseDW dw = ctrl_target as GLDrawObj2DHouseDW;
        if (dw == null)
        {
            return;
        }
        controlmng.MngChangeDWStartEnd(dw);
    }
    void OnDragDWEndDownOne()
    {

    }
    /// <summary>
    /// Mirrors the start drag for the end point: ChangeEnd, with the state set again only when
    /// hasmoved is true.
    /// </summary>
    void OnDragDWEndDragOne()
    {
        if (ctrl_target == null)
        {
            return;
        }
        GLDrawObj2DHouseDW dw = ctrl_target as GLDrawObj2DHouseDW;
        if (dw == null)
        {
            return;
        }
        CheckAdsorption();
        Vector2 pos = AdsorptionMousePosMM();
        bool hasmoved = false;
        dw.ChangeEnd(pos, ref hasmoved);
        if (hasmoved)
        {
            SetState(Scene2DState.on_drag_dw_end);
        }
    }
    void OnDragDWEndUpOne()
    {
        SetState(Scene2DState.free);
        if (ctrl_target == null)
        {
            return;
        }
        GLDrawObj2DHouseDW dw = ctrl_target as GLDrawObj2DHouseDW;
        if (dw == null)
        {
            return;
        }
        controlmng.MngChangeDWStartEnd(dw);
    }
    #endregion

    #region 拖拽纯窗户起点终点
    void OnDragPCStartDownOne()
    {

    }
    /// <summary>
    /// Same pattern as the DW start drag, applied to a PC object and its own drag state.
    /// </summary>
    void OnDragPCStartDragOne()
    {
        if (ctrl_target == null)
        {
            return;
        }
        GLDrawObj2DHousePC dw = ctrl_target as GLDrawObj2DHousePC;
        if (dw == null)
        {
            return;
        }
        CheckAdsorption();
        Vector2 pos = AdsorptionMousePosMM();
        bool hasmoved = false;
        dw.ChangeStart(pos, ref hasmoved);
        if (hasmoved)
        {
            SetState(Scene2DState.on_drag_pc_start);
        }
    }
    /// <summary>
    /// As with DW, free is set first. The PC start and end are committed through
    /// MngChangePCStartEnd.
    /// </summary>
    void OnDragPCStartUpOne()
    {
        SetState(Scene2DState.free);
        if (ctrl_target == null)
        {
            return;
        }
        GLDrawObj2DHousePC dw = ctrl_target as GLDrawObj2DHousePC;
        if (dw == null)
        {
            return;
        }
        controlmng.MngChangePCStartEnd(dw);
    }
    void OnDragPCEndDownOne()
    {

    }
    void OnDragPCEndDragOne()
    {
        if (ctrl_target == null)
        {
            return;
        }
        GLDrawObj2DHousePC dw = ctrl_target as GLDrawObj2DHousePC;
        if (dw == null)
        {
            return;
        }
        CheckAdsorption();
        Vector2 pos = AdsorptionMousePosMM();
        bool hasmoved = false;
        dw.ChangeEnd(pos, ref hasmoved);
        if (hasmoved)
        {
            SetState(Scene2DState.on_drag_pc_end);
        }
    }

    /// <summary>
    /// Unlike the other endpoint releases, free is set only after a successful commit. With a
    /// missing or non-PC ctrl_target, the current state is kept.
    /// </summary>
    void OnDragPCEndUpOne()
    {
        if (ctrl_target == null)
        {
            return;
        }
        GLDrawObj2DHousePC dw = ctrl_target as GLDrawObj2DHousePC;
        if (dw == null)
        {
            return;
        }
        controlmng.MngChangePCStartEnd(dw);
        SetState(Scene2DState.free);
    }
    /// <summary>
    /// Shared by the three width handles. Index 0, 1 or 2 selects which width ChangeWidth alters.
    /// The position is read without a CheckAdsorption call first, unlike the endpoint drags.
    /// </summary>
    void OnDragPCChangeWidthDragOne(int index)
    {
        if (ctrl_target == null)
        {
            return;
        }
        GLDrawObj2DHousePC dw = ctrl_target as GLDrawObj2DHousePC;
        if (dw == null)
        {
            return;
        }
        Vector2 pos = AdsorptionMousePosMM();
        dw.ChangeWidth(index, pos);
    }
    /// <summary>
    /// Commits whichever width changed through MngChangePCWidth and returns to free only when
    /// ctrl_target is a PC object.
    /// </summary>
    void OnDragPCChangeWidthUpOne()
    {
        if (ctrl_target == null)
        {
            return;
        }
        GLDrawObj2DHousePC dw = ctrl_target as GLDrawObj2DHousePC;
        if (dw == null)
        {
            return;
        }
        controlmng.MngChangePCWidth(dw);
        SetState(Scene2DState.free);
    }
    void OnDragPCChangeWidth1DownOne()
    {

    }
    /// <summary>
    /// Handle 1 maps to index 0, handle 2 to 1 and handle 3 to 2. All three share one release
    /// handler.
    /// </summary>
    void OnDragPCChangeWidth1DragOne()
    {
        OnDragPCChangeWidthDragOne(0);
    }
    void OnDragPCChangeWidth1UpOne()
    {
        OnDragPCChangeWidthUpOne();
    }
    void OnDragPCChangeWidth2DownOne()
    {

    }
    void OnDragPCChangeWidth2DragOne()
    {
        OnDragPCChangeWidthDragOne(1);
    }
    void OnDragPCChangeWidth2UpOne()
    {
        OnDragPCChangeWidthUpOne();
    }
    void OnDragPCChangeWidth3DownOne()
    {

    }
    void OnDragPCChangeWidth3DragOne()
    {
        OnDragPCChangeWidthDragOne(2);
    }
    void OnDragPCChangeWidth3UpOne()
    {
        OnDragPCChangeWidthUpOne();
    }
    #endregion

    #region 拖拽墙相关
    /// <summary>
    /// No press position is captured for wall points. The new position is taken only on release.
    /// </summary>
    void OnMoveWallPointDownOne()//拖拽点按下
    {
        if (controlmng.CheckIsAloneRoom())
        {
            return;
        }
    }
    /// <summary>
    /// Dragging only refreshes snapping. The wall point itself moves only in OnMoveWallPointUpOne.
    /// </summary>
    void OnMoveWallPointDragOne()//拖拽点拖拽中
    {
        if (controlmng.CheckIsAloneRoom())//此房间已经封闭并且被布局
        {
            return;
        }
        CheckAdsorption();
    }
    /// <summary>
    /// Both paths that reach SetState return to free before any check on the target. Snap
    /// candidates are cleared after the final snapped position has been read.
    /// </summary>
    void OnMoveWallPointUpOne()
    {
        if (controlmng.CheckIsAloneRoom())//此房间已经封闭并且被布局
        {
            SetState(Scene2DState.free);
            return;
        }
        CheckAdsorption();
        Vector2 pos = AdsorptionMousePosMM();
        SetState(Scene2DState.free);
        adsorption.Clear();
        //墙体按点拖拽
        GLDrawObj2DHouseWallPoint wp = ctrl_target as GLDrawObj2DHouseWallPoint;
        if (wp == null)
        {
            return;
        }
        // The point moves only when ctrl_target is a wall point and CheckPoint accepts the snapped
        // position. Otherwise the release just ends the drag.
        if (!CheckPoint(pos))
        {
            return;
        }
        controlmng.MngMoveWallPoint(wp, pos);
    }
    /// <summary>
    /// Snapped pointer position at the press of a wall-line drag, in millimetres. MngDragWallLine
    /// receives it together with the release position. It is set only when the room check passes,
    /// so otherwise it keeps the value from an earlier drag.
    /// </summary>
    public Vector2 drag_wall_line_down_mm { get; private set; }
    void OnMoveWallLineDownOne()//拖拽边按下
    {

        if (controlmng.CheckIsAloneRoom())//此房间已经封闭并且被布局
        {
            return;
        }
        CheckAdsorption();
        drag_wall_line_down_mm = AdsorptionMousePosMM();
    }
    /// <summary>
    /// As with points, dragging only validates the target and refreshes snapping. The wall line
    /// changes only on release.
    /// </summary>
    void OnMoveWallLineDragOne()//拖拽边拖拽中
    {
        if (controlmng.CheckIsAloneRoom())//此房间已经封闭并且被布局
        {
            return;
        }
        if (ctrl_target == null)
        {
            return;
        }
        GLDrawObj2DHouseWallLine wl = ctrl_target as GLDrawObj2DHouseWallLine;
        if (wl == null || wl.wall == null)
        {
            return;
        }
        CheckAdsorption();
    }
    /// <summary>
    /// Release mirrors the wall-point case: state returns to free, snapping is cleared, and the
    /// target is validated before committing.
    /// </summary>
    void OnMoveWallLineUpOne()
    {
        if (controlmng.CheckIsAloneRoom())//此房间已经封闭并且被布局
        {
            SetState(Scene2DState.free);
            return;
        }
        CheckAdsorption();
        Vector2 pos = AdsorptionMousePosMM();
        SetState(Scene2DState.free);
        adsorption.Clear();
        //墙体按线拖拽
        if (ctrl_target == null)
        {
            return;
        }
        GLDrawObj2DHouseWallLine wl = ctrl_target as GLDrawObj2DHouseWallLine;
        if (wl == null || wl.wall == null)
        {
            return;
        }
        // Passes the editor itself, the release and press positions, and the current thickness to
        // the manager in one call.
        controlmng.MngDragWallLine(wl, this, pos, drag_wall_line_down_mm, thickness);
    }
    #endregion

    #region 拖拽窗户
    void OnMoveDWDownOne()
    {

    }
    /// <summary>
    /// Attaches the DW object to the wall line that CheckRayObjWallLine finds under the snapped
    /// pointer, updating it on every drag frame.
    /// </summary>
    void OnMoveDWDragOne()
    {
        if (ctrl_target == null)
        {
            return;
        }
        GLDrawObj2DHouseDW dw = ctrl_target as GLDrawObj2DHouseDW;
        if (dw == null)
        {
            return;
        }
        CheckAdsorption();
        Vector2 pos = AdsorptionMousePosMM();
        GLDrawObj2DHouseWallLine wl = CheckRayObjWallLine(pos);
        // Off any wall, the object has no owner and gets a 1000-wide base line along x through the
        // pointer, with distance 500. For example, a pointer at (2000,300) gives start (1500,300)
        // and end (2500,300).
        if (wl == null)
        {
            dw.SetBelong(null);
            Vector2 start = pos + new Vector2(-500, 0);
            Vector2 end = pos + new Vector2(500, 0);
            dw.SetWallLineStart(start);
            dw.SetWallLineEnd(end);
            dw.SetDis(500);
            dw.InitInfo();
            return;
        }
        else
        {
            if (wl.wall == null)
            {
                return;
            }
            // The distance is the pointer's position along the wall's centre sub-line from
            // WallSubLine.FindPos, rounded to an integer. The object then takes the wall's
            // endpoints and both thicknesses before Check and MngChangeDWBelongIng run. InitInfo
            // runs last, as in the off-wall branch.
            int dis = Mathf.RoundToInt(HelperClass.WallSubLine.FindPos(wl.wall.GetWallCenterSubLine(), pos));
            dw.SetBelong(wl.wall);
            dw.SetWallLineStart(wl.wall.GetWallLineStart());
            dw.SetWallLineEnd(wl.wall.GetWallLineEnd());
            dw.SetThickness(wl.wall.GetWallThicknessUp(), wl.wall.GetWallThicknessDown());
            dw.SetDis(dis);
            dw.Check();
            controlmng.MngChangeDWBelongIng(dw);
            dw.InitInfo();
        }
    }
    /// <summary>
    /// On release with no owner wall, the manager only redraws and rechecks the selection state.
    /// With an owner, the applied data gets the rounded dis and len (for example, 1234.6 becomes
    /// 1235) before MngChangeDWBelong commits.
    /// </summary>
    void OnMoveDWUpOne()
    {
        SetState(Scene2DState.free);
        if (ctrl_target == null)
        {
            return;
        }
        GLDrawObj2DHouseDW dw = ctrl_target as GLDrawObj2DHouseDW;
        if (dw == null)
        {
            return;
        }
        if (dw.cur_belong == null)
        {
            controlmng.RefreshDrawObjs();
            controlmng.CheckChooseState();
        }
        else
        {
            CDoorWindow data = dw.GetApplyData();
            // Without applied data, nothing is committed, but the state has already returned to
            // free above.
            if (data == null)
            {
                return;
            }
            data.dis = Mathf.RoundToInt(dw.dis);
            data.length = Mathf.RoundToInt(dw.len);
            controlmng.MngChangeDWBelong(dw);
        }
    }
    #endregion

    #region 拖拽纯窗户
    void OnMovePCDownOne()
    {

    }
    /// <summary>
    /// Dispatches by the PC object's DWGJType to a shape-specific drag. Types other than
    /// e_win_pc_yz, e_win_pc_L and e_win_pc_U do nothing. A null ctrl_target also returns early,
    /// because the as-cast yields null.
    /// </summary>
    void OnMovePCDragOne()
    {
        GLDrawObj2DHousePC dw = ctrl_target as GLDrawObj2DHousePC;
        if (dw == null)
        {
            return;
        }
        switch (dw.type)
        {
            case DWGJType.e_win_pc_yz:
                OnMovePCDragOneYZ();
                break;
            case DWGJType.e_win_pc_L:
                OnMovePCDragOneL();
                break;
            case DWGJType.e_win_pc_U:
                OnMovePCDragOneU();
                break;
            default:
                break;
        }
    }
    #endregion


}
