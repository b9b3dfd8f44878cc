/*
 * Routes single-pointer input (first touch, left mouse, right mouse) of the 3D house editor
 * through the current Scene3DState to per-state down, drag and up handlers. In the free state,
 * pointer-down records either a hit control handle (ctlsub) or a hit object (down_obj). The first
 * drag turns that record into a move, zoom or rotate state, or into camera control. Pointer-up
 * opens or closes doors, selects the object, or ends the drag and returns to free. Model dragging
 * is dispatched by component type and axis type to variant handlers, one of which projects the
 * mouse onto a horizontal plane and then raycasts out from the model's bounds to snap it against
 * nearby surfaces. Shared state includes drawstate, ctlsub, down_obj, ctrl_target, touch_first,
 * curent_choose and singe_models_gl.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Linq;
using NPOI.Util;
using Model;
using ModelClass;
using UnityEngine.Events;
public partial class HouseEditorControl3D : EditorControl3D  // 编辑器控制类
{
    /// <summary>
    /// Rebuilds singe_models_gl.list from the ModelGroupCtl members of every selected
    /// GLDrawObj3DHouseModel, then reinitialises it. InitFirst gets true only when the set of
    /// members changed. The comparison is set containment in both directions, so order and
    /// duplicates are ignored: old {A,B} and new {B,A} count as unchanged. When the selection is
    /// empty, or its first entry is not a house model, the list is cleared, both flags stay false,
    /// and InitFirst(false) runs.
    /// </summary>
    private void CheckCurentUnion()
    {
        // Created once with an empty list, so later code can reach .list without a null check on
        // the holder.
        if (singe_models_gl == null)
            singe_models_gl = new GLDraw.GLDrawObj3DHouseModel(this, new List<ModelGroupCtl>());
        // different_mod becomes true when the new selection has a member the old list lacks;
        // different_un becomes true when the old list has a member the new selection lacks.
        bool different_mod = false;
        bool different_un = false;
        // The first chosen object decides the path. If it is a house model, later entries of other
        // types are skipped by the inner type test instead of clearing the list.
        if (curent_choose != null && curent_choose.Count > 0)
            if (curent_choose[0] is GLDraw.GLDrawObj3DHouseModel)
            {
                List<ModelGroupCtl> _new_models_gl = new List<ModelGroupCtl>();
                for (int i = 0; i < curent_choose.Count; i++)
                    if (curent_choose[i] is GLDraw.GLDrawObj3DHouseModel)
                    {
                        GLDraw.GLDrawObj3DHouseModel gl_hw_model = curent_choose[i] as GLDraw.GLDrawObj3DHouseModel;
                        // Selected models with a null or empty list add nothing, and null members
                        // are skipped, so _new_models_gl holds only non-null entries.
                        if (gl_hw_model != null && gl_hw_model.list != null && gl_hw_model.list.Count > 0)
                            for (int j = 0; j < gl_hw_model.list.Count; j++)
                                if (gl_hw_model.list[j] != null)
                                    _new_models_gl.Add(gl_hw_model.list[j]);
                    }
                // Example: old {A,B} and new {A,C}: C is missing from old, so different_mod is
                // true. B is missing from new, so different_un is true.
                for (int i = 0; i < _new_models_gl.Count; i++)
                    if (!singe_models_gl.list.Contains(_new_models_gl[i]))
                    {
                        different_mod = true;
                        break;
                    }
                for (int i = 0; i < singe_models_gl.list.Count; i++)
                    if (!_new_models_gl.Contains(singe_models_gl.list[i]))
                    {
                        different_un = true;
                        break;
                    }
                // Replaced only after both loops, because the second loop still has to read the
                // old list.
                singe_models_gl.list = _new_models_gl;
            }
            else
                singe_models_gl.list.Clear();
        else
            singe_models_gl.list.Clear();

        // Both branches mark the group changed and rebuild its info. Only the argument to
        // InitFirst differs, and it is true when either membership flag was raised.
        if (!different_mod && !different_un)
        {
            singe_models_gl.SetIsChange(true);
            singe_models_gl.InitFirst(false);
            singe_models_gl.InitInfo();
        }
        else
        {
            singe_models_gl.SetIsChange(true);
            singe_models_gl.InitFirst(true);
            singe_models_gl.InitInfo();
        }
    }
    //空格键
    public override void FunActionInputKeyDown_Space()
    {
        // Ignores the key entirely when CheckResponseInput refuses input.
        if (!CheckResponseInput())
            return;
        // A door under the pointer takes priority. Only when the ray hits no door are all selected
        // doors toggled. The null-conditional calls do nothing when controlmng is null.
        GLDraw.GLDrawObj3DHouseDoor ray_hit_door = CheckRayObj() as GLDraw.GLDrawObj3DHouseDoor;
        if (ray_hit_door != null)
        {
            controlmng?.MngOpenCloseDoor(ray_hit_door);
        }
        else
        {
            List<GLDraw.GLDrawObj3DHouseDoor> sel = FindChoose<GLDraw.GLDrawObj3DHouseDoor>();
            controlmng?.MngOpenCloseDoor(sel);
        }
    }

    /// <summary>
    /// The touch, left-mouse and right-mouse overrides all funnel into the three shared handlers
    /// below, tagged with a SingePointType that decides which action each state takes.
    /// </summary>
    protected override void OnFirstTouchPointerDown(List<int> touch_ids)
    {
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

    protected override void OnMouseRightPointerDown(List<int> touch_ids)
    {
        OnSingePointerDown(touch_ids, SingePointType.right_mouse);
    }
    protected override void OnMouseRightPointerDrag(List<int> touch_ids)
    {
        OnSingePointerDrag(touch_ids, SingePointType.right_mouse);
    }
    protected override void OnMouseRightPointerUp(List<int> touch_ids)
    {
        OnSingePointerUp(touch_ids, SingePointType.right_mouse);
    }
    //------------------------------------------------------------------------------------
    private void OnSingePointerDown(List<int> touch_ids, SingePointType t)
    {
        // Only the e_editor and e_liulan editor types dispatch pointer-down. For any other type,
        // pointer-down does nothing. Right mouse never starts anything here. In the free state, a
        // right drag rotates the camera directly, without a prior down.
        if (controlmng.editor_editor_type == EditorEditorType.e_editor || controlmng.editor_editor_type == EditorEditorType.e_liulan)
            switch (drawstate)
            {
                // Only touch or left mouse begins a free-state gesture, by recording the handle or
                // object under the pointer for the following drag or up.
                case Scene3DState.free:
                    {
                        if(t == SingePointType.touch || t == SingePointType.left_mouse)
                            OnFreeFirstPointerDown();
                    }
                    break;
                case Scene3DState.on_move_dw:
                    {
                        if (t == SingePointType.touch || t == SingePointType.left_mouse)
                            OnMoveDWDownOne();
                    }
                    break;
                case Scene3DState.on_move_model:
                    {
                        if (t == SingePointType.touch || t == SingePointType.left_mouse)
                            OnMoveModelDownOne();
                    }
                    break;
                case Scene3DState.on_move_model_x:
                    {
                        if (t == SingePointType.touch || t == SingePointType.left_mouse)
                            OnMoveModelXDownOne();
                    }
                    break;
                case Scene3DState.on_move_model_y:
                    {
                        if (t == SingePointType.touch || t == SingePointType.left_mouse)
                            OnMoveModelYDownOne();
                    }
                    break;
                case Scene3DState.on_zoom_model_x:
                    {
                        if (t == SingePointType.touch || t == SingePointType.left_mouse)
                            OnZoomModelXDownOne();
                    }
                    break;
                case Scene3DState.on_zoom_model_y:
                    {
                        if (t == SingePointType.touch || t == SingePointType.left_mouse)
                            OnZoomModelYDownOne();
                    }
                    break;
                case Scene3DState.on_zoom_model_z:
                    {
                        if (t == SingePointType.touch || t == SingePointType.left_mouse)
                            OnZoomModelZDownOne();
                    }
                    break;
                case Scene3DState.on_move_model_z:
                    {
                        if (t == SingePointType.touch || t == SingePointType.left_mouse)
                            OnMoveModelZDownOne();
                    }
                    break;
                case Scene3DState.on_rotate_model_x:
                    {
                        if (t == SingePointType.touch || t == SingePointType.left_mouse)
                            OnRotateXModelDownOne();
                    }
                    break;
                case Scene3DState.on_rotate_model_y:
                    {
                        if (t == SingePointType.touch || t == SingePointType.left_mouse)
                            OnRotateYModelDownOneOne();
                    }
                    break;
                case Scene3DState.on_rotate_model_z:
                    {
                        if (t == SingePointType.touch || t == SingePointType.left_mouse)
                            OnRotateYModelDownOneOne();
                    }
                    break;
                // The full-screen states and ctrl_camera have no down action. ctrl_camera falls to
                // default. Camera dragging in those states is handled by the drag and up dispatch
                // only.
                case Scene3DState.fill_screen_ui:
                case Scene3DState.fill_screen:
                default:
                    break;
            }
    }
    private void OnSingePointerDrag(List<int> touch_ids, SingePointType t)
    {
        // In the free state, touch or left-mouse drags go to OnFreeFirstPointerDrag, which
        // switches state on the first drag, so later drags reach the new state's case. A
        // right-mouse drag rotates the camera while staying in free.
        if (controlmng.editor_editor_type == EditorEditorType.e_editor || controlmng.editor_editor_type == EditorEditorType.e_liulan)
            switch (drawstate)
            {
                case Scene3DState.free:
                    {
                        if(t == SingePointType.touch || t == SingePointType.left_mouse)
                            OnFreeFirstPointerDrag();
                        else if(t == SingePointType.right_mouse)
                            OnCtrlCameraRotateDrag();
                    }
                    break;
                // In camera control and both full-screen states, touch and right mouse rotate the
                // camera and left mouse moves it.
                case Scene3DState.ctrl_camera:
                case Scene3DState.fill_screen_ui:
                case Scene3DState.fill_screen:
                    {
                        if(t == SingePointType.touch)
                            OnCtrlCameraRotateDrag();
                        else if (t == SingePointType.left_mouse)
                            OnCtrlCameraMoveDrag();
                        else if (t == SingePointType.right_mouse)
                            OnCtrlCameraRotateDrag();
                    }
                    break;
                case Scene3DState.on_move_dw:
                    {
                        if (t == SingePointType.touch || t == SingePointType.left_mouse)
                            OnMoveDWDragOne();
                    }
                    break;
                case Scene3DState.on_move_model:
                    {
                        if (t == SingePointType.touch || t == SingePointType.left_mouse)
                            OnMoveModelDragOne();
                    }
                    break;
                case Scene3DState.on_move_model_x:
                    {
                        if (t == SingePointType.touch || t == SingePointType.left_mouse)
                            OnMoveModelXDragOne();
                    }
                    break;
                case Scene3DState.on_move_model_y:
                    {
                        if (t == SingePointType.touch || t == SingePointType.left_mouse)
                            OnMoveModelYDragOne();
                    }
                    break;
                case Scene3DState.on_move_model_z:
                    {
                        if (t == SingePointType.touch || t == SingePointType.left_mouse)
                            OnMoveModelZDragOne();
                    }
                    break;
                case Scene3DState.on_zoom_model_x:
                    {
                        if (t == SingePointType.touch || t == SingePointType.left_mouse)
                            OnZoomModelXDragOne();
                    }
                    break;
                case Scene3DState.on_zoom_model_y:
                    {
                        if (t == SingePointType.touch || t == SingePointType.left_mouse)
                            OnZoomModelYDragOne();
                    }
                    break;
                case Scene3DState.on_zoom_model_z:
                    {
                        if (t == SingePointType.touch || t == SingePointType.left_mouse)
                            OnZoomModelZDragOne();
                    }
                    break;
                case Scene3DState.on_rotate_model_x:
                    {
                        if (t == SingePointType.touch || t == SingePointType.left_mouse)
                            OnRotateXModelDragOne();
                    }
                    break;
                case Scene3DState.on_rotate_model_y:
                    {
                        if (t == SingePointType.touch || t == SingePointType.left_mouse)
                            OnRotateYModelDragOne();
                    }
                    break;
                case Scene3DState.on_rotate_model_z:
                    {
                        if (t == SingePointType.touch || t == SingePointType.left_mouse)
                            OnRotateZModelDragOne();
                    }
                    break;
                default:
                    break;
            }
        else
        {
            // Editor types other than e_editor and e_liulan get camera-only dragging, whatever
            // drawstate holds.
            if (t == SingePointType.touch)
                OnCtrlCameraRotateDrag();
            else if (t == SingePointType.left_mouse)
                OnCtrlCameraMoveDrag();
            else if (t == SingePointType.right_mouse)
                OnCtrlCameraRotateDrag();
        }
    }
    private void OnSingePointerUp(List<int> touch_ids, SingePointType t)
    {
        // For editor types other than e_editor and e_liulan, pointer-up does nothing, so drawstate
        // is never reset here for them.
        if (controlmng.editor_editor_type == EditorEditorType.e_editor || controlmng.editor_editor_type == EditorEditorType.e_liulan)
            switch (drawstate)
            {
                case Scene3DState.free:
                    {
                        if(t == SingePointType.touch || t == SingePointType.left_mouse)
                            OnFreeFirstPointerUp();
                    }
                    break;
                // Full-screen states keep their state on release. Only OnClick switches between
                // them.
                case Scene3DState.fill_screen_ui:
                case Scene3DState.fill_screen:
                    break;
                // Both camera up handlers return to free, so releasing any of the three pointer
                // types ends camera control.
                case Scene3DState.ctrl_camera:
                    {
                        if(t == SingePointType.touch)
                            OnCtrlCameraRotateUp();
                        else if (t == SingePointType.left_mouse)
                            OnCtrlCameraMoveUp();
                        else if (t == SingePointType.right_mouse)
                            OnCtrlCameraRotateUp();
                    }
                    break;
                case Scene3DState.on_move_dw:
                    {
                        if (t == SingePointType.touch || t == SingePointType.left_mouse)
                            OnMoveDWUpOne();
                    }
                    break;
                case Scene3DState.on_move_model:
                    {
                        if (t == SingePointType.touch || t == SingePointType.left_mouse)
                            OnMoveModelUpOne();
                    }
                    break;
                case Scene3DState.on_move_model_x:
                    {
                        if (t == SingePointType.touch || t == SingePointType.left_mouse)
                            OnMoveModelXUpOne();
                    }
                    break;
                case Scene3DState.on_move_model_y:
                    {
                        if (t == SingePointType.touch || t == SingePointType.left_mouse)
                            OnMoveModelYUpOne();
                    }
                    break;
                case Scene3DState.on_move_model_z:
                    {
                        if (t == SingePointType.touch || t == SingePointType.left_mouse)
                            OnMoveModelZUpOne();
                    }
                    break;
                case Scene3DState.on_zoom_model_x:
                    {
                        if (t == SingePointType.touch || t == SingePointType.left_mouse)
                            OnZoomModelXUpOne();
                    }
                    break;
                case Scene3DState.on_zoom_model_y:
                    {
                        if (t == SingePointType.touch || t == SingePointType.left_mouse)
                            OnZoomModelYUpOne();
                    }
                    break;
                case Scene3DState.on_zoom_model_z:
                    {
                        if (t == SingePointType.touch || t == SingePointType.left_mouse)
                            OnZoomModelZUpOne();
                    }
                    break;
                case Scene3DState.on_rotate_model_x:
                    {
                        if (t == SingePointType.touch || t == SingePointType.left_mouse)
                            OnRotateXModelUpOne();
                    }
                    break;
                case Scene3DState.on_rotate_model_y:
                    {
                        if (t == SingePointType.touch || t == SingePointType.left_mouse)
                            OnRotateYModelUpOne();
                    }
                    break;
                case Scene3DState.on_rotate_model_z:
                    {
                        if (t == SingePointType.touch || t == SingePointType.left_mouse)
                            OnRotateZModelUpOne();
                    }
                    break;
                default:
                    break;
            }
    }
    /// <summary>
    /// A click toggles between fill_screen and fill_screen_ui. In every other state a click is
    /// ignored.
    /// </summary>
    protected override void OnClick()
    {
        if (drawstate == Scene3DState.fill_screen)
        {
            SetState(Scene3DState.fill_screen_ui);
        }
        else if (drawstate == Scene3DState.fill_screen_ui)
        {
            SetState(Scene3DState.fill_screen);
        }
    }
    //-------------------------------------------------------------------------------------
    private void OnFreeFirstPointerDown()
    {
        // Handles are tested before scene objects. down_obj is filled only when no handle was hit,
        // so at most one of the two is set by a press.
        ctlsub = CheckRayCtrlObj();
        if (ctlsub == null)
            down_obj = CheckRayObj();
    }
    /// <summary>
    /// Runs on a free-state drag. Because every branch calls SetState and returns, it normally runs
    /// once per gesture. A handle only acts when ctrl_target is a house model. Each axis-specific
    /// handle first calls its DownOne initialiser, then switches state, so the start values exist
    /// before the first state-specific drag. Any other case falls back to camera control.
    /// </summary>
    private void OnFreeFirstPointerDrag()
    {
        if (ctlsub != null)
        {
            if (ctrl_target is GLDraw.GLDrawObj3DHouseModel)
            {
                // The plain move handle switches state without an initialiser, matching the empty
                // OnMoveModelDownOne.
                if (ctlsub.type == GLDraw.GLDrawObjCtrlType.on_move_model)
                {
                    SetState(Scene3DState.on_move_model);
                    return;
                }
                else if (ctlsub.type == GLDraw.GLDrawObjCtrlType.on_move_model_x)
                {
                    OnMoveModelXDownOne();
                    SetState(Scene3DState.on_move_model_x);
                    return;
                }
                else if (ctlsub.type == GLDraw.GLDrawObjCtrlType.on_move_model_y)
                {
                    OnMoveModelYDownOne();
                    SetState(Scene3DState.on_move_model_y);
                    return;
                }
                else if (ctlsub.type == GLDraw.GLDrawObjCtrlType.on_move_model_z)
                {
                    OnMoveModelZDownOne();
                    SetState(Scene3DState.on_move_model_z);
                    return;
                }
                else if (ctlsub.type == GLDraw.GLDrawObjCtrlType.on_zoom_model_x)
                {
                    OnZoomModelXDownOne();
                    SetState(Scene3DState.on_zoom_model_x);
                    return;
                }
                else if (ctlsub.type == GLDraw.GLDrawObjCtrlType.on_zoom_model_y)
                {
                    OnZoomModelYDownOne();
                    SetState(Scene3DState.on_zoom_model_y);
                    return;
                }
                else if (ctlsub.type == GLDraw.GLDrawObjCtrlType.on_zoom_model_z)
                {
                    OnZoomModelZDownOne();
                    SetState(Scene3DState.on_zoom_model_z);
                    return;
                }
                else if (ctlsub.type == GLDraw.GLDrawObjCtrlType.on_rotate_model_x)
                {
                    OnRotateXModelDownOne();
                    SetState(Scene3DState.on_rotate_model_x);
                    return;
                }
                else if (ctlsub.type == GLDraw.GLDrawObjCtrlType.on_rotate_model_y)
                {
                    OnRotateYModelDownOneOne();
                    SetState(Scene3DState.on_rotate_model_y);
                    return;
                }
                else if (ctlsub.type == GLDraw.GLDrawObjCtrlType.on_rotate_model_z)
                {
                    OnRotateZModelDown();
                    SetState(Scene3DState.on_rotate_model_z);
                    return;
                }
                else
                {
                    SetState(Scene3DState.ctrl_camera);//控制相机
                    return;
                }
            }
            else
            {
                SetState(Scene3DState.ctrl_camera);//控制相机
                return;
            }

        }
        else
        {
            // Dragging from anything but a handle clears ctrl_target before entering camera
            // control.
            ctrl_target = null;
            SetState(Scene3DState.ctrl_camera);//控制相机
            return;
        }
    }
    /// <summary>
    /// Reached only when the press was released without a drag, because a drag moves the state out
    /// of free. An open_close_dw handle on a door, house model or HQB target toggles it through
    /// controlmng, passing the handle for the model and HQB forms. Other handles leave the state at
    /// free.
    /// </summary>
    private void OnFreeFirstPointerUp()
    {
        if (ctlsub != null)
        {
            if (ctrl_target is GLDraw.GLDrawObj3DHouseDoor)
            {
                if (ctlsub.type == GLDraw.GLDrawObjCtrlType.open_close_dw)
                {
                    GLDraw.GLDrawObj3DHouseDoor hd = ctrl_target as GLDraw.GLDrawObj3DHouseDoor;
                    controlmng.MngOpenCloseDoor(hd);
                }
                else
                {
                    SetState(Scene3DState.free);
                }
            }
            else if (ctrl_target is GLDraw.GLDrawObj3DHouseModel)
            {
                if (ctlsub.type == GLDraw.GLDrawObjCtrlType.open_close_dw)
                {
                    GLDraw.GLDrawObj3DHouseModel hd = ctrl_target as GLDraw.GLDrawObj3DHouseModel;
                    controlmng.MngOpenCloseDoor(hd, ctlsub);
                }
                else
                {
                    SetState(Scene3DState.free);
                }
            }
            else if (ctrl_target is GLDraw.GLDrawObj3DHouseHQB)
            {
                if (ctlsub.type == GLDraw.GLDrawObjCtrlType.open_close_dw)
                {
                    GLDraw.GLDrawObj3DHouseHQB hd = ctrl_target as GLDraw.GLDrawObj3DHouseHQB;
                    controlmng.MngOpenCloseDoor(hd, ctlsub);
                }
                else
                {
                    SetState(Scene3DState.free);
                }
            }
            else
            {
                SetState(Scene3DState.free);
            }
        }
        else
        {
            // A press on no handle selects the object hit on down, but only when touch_first
            // exists and its CheckChoose passes.
            if (touch_first != null && touch_first.CheckChoose())
                AddCurentChoose(down_obj);
            SetState(Scene3DState.free);
        }
        // Cleared on every path so the next press starts without a stale handle or object.
        down_obj = null;
        ctlsub = null;
    }

    /// <summary>
    /// Moves the camera by the step between touch_first's previous and current positions, so each
    /// drag event applies only the latest increment. Does nothing without touch_first.
    /// </summary>
    private void OnCtrlCameraMoveDrag()
    {
        if (touch_first == null)
            return;
        Vector2 pre_pos = touch_first.prvepos;
        Vector2 cur_pos = touch_first.GetTouchPosition();
        MoveCamera(pre_pos, cur_pos);
    }
    private void OnCtrlCameraMoveUp()
    {
        SetState(Scene3DState.free);
    }
    /// <summary>
    /// Same incremental scheme as the move drag, passed to CameraRotate instead.
    /// </summary>
    private void OnCtrlCameraRotateDrag()
    {
        if (touch_first == null)
            return;
        Vector2 pre_pos = touch_first.prvepos;
        Vector2 cur_pos = touch_first.GetTouchPosition();
        CameraRotate(pre_pos, cur_pos);
    }
    private void OnCtrlCameraRotateUp()
    {
        SetState(Scene3DState.free);
    }
    //------------------------------------------------------
    private void OnMoveDWDownOne()
    {
    }
    private void OnMoveDWDragOne()
    {
    }
    private void OnMoveDWUpOne()
    {
    }
    //------------------------------------------------------
    private void OnMoveModelDownOne()
    {

    }
    /// <summary>
    /// Acts only when the last selection holds exactly one object and it is a house model. The
    /// position comes from UnityEngine.Input.mousePosition, not from touch_first.
    /// </summary>
    private void OnMoveModelDragOne()
    {
        List<GLDraw.GLDrawObj3D> c = GetLastCurentChoose();
        if (c == null || c.Count != 1)
            return;
        GLDraw.GLDrawObj3DHouseModel m = c[0] as GLDraw.GLDrawObj3DHouseModel;
        if (m == null)
            return;
        MoveModelDrag(m, UnityEngine.Input.mousePosition);
    }
    /// <summary>
    /// Any selection other than a single object just returns to free. Otherwise the drop is
    /// finalised, then OnChangeData(false, false, true) runs and the state returns to free. If that
    /// one object is not a house model, m is null, MoveModelDragUp returns false, and OnChangeData
    /// still runs.
    /// </summary>
    private void OnMoveModelUpOne()
    {
        List<GLDraw.GLDrawObj3D> c = GetLastCurentChoose();
        if (c == null || c.Count != 1)
        {
            SetState(Scene3DState.free);
            return;
        }
        GLDraw.GLDrawObj3DHouseModel m = c[0] as GLDraw.GLDrawObj3DHouseModel;
        MoveModelDragUp(m);
        controlmng.OnChangeData(false, false, true);
        SetState(Scene3DState.free);
    }

    /// <summary>
    /// Snaps the model against surfaces along two axes of its bounds. Bounds are in millimetres and
    /// divided by 1000 for metres. Rays start at the midpoint of p1_mm and p3_mm_ and reach half an
    /// edge length. For each axis the positive direction is tried first, and the negative only when
    /// the positive misses, so each axis snaps at most once. Example: p1_mm (0,0,0) and p2_mm
    /// (2000,0,0) give dir (2,0,0) m, unit (1,0,0) and dis 1 m.
    /// </summary>
    private void CheckLast_QHZY(GLDraw.GLDrawObj3DHouseModel m)
    {
        if (m == null)
            return;
        // Layer mask used by every snapping ray, so only those layers can be snapped to.
        int layer = GetLayerOnMoveModel();
        ModelBoundPoints bounds = m.bounds;
        if (bounds == null)
            return;
        Vector3 dir = (bounds.p2_mm - bounds.p1_mm) / 1000.0f;
        Vector3 start = (bounds.p1_mm + bounds.p3_mm_) * 0.5f / 1000.0f;
        if (!CheckLast_QHZY(m, start, dir.normalized, dir.magnitude * 0.5f, layer))
            CheckLast_QHZY(m, start, -dir.normalized, dir.magnitude * 0.5f, layer);
        start = (bounds.p1_mm + bounds.p3_mm_) * 0.5f / 1000.0f;
        dir = (bounds.p4_mm - bounds.p1_mm) / 1000.0f;
        if (!CheckLast_QHZY(m, start, dir.normalized, dir.magnitude * 0.5f, layer))
            CheckLast_QHZY(m, start, -dir.normalized, dir.magnitude * 0.5f, layer);
    }

    /// <summary>
    /// Like the two-axis snap, with a third axis from p1_mm minus p1_mm_. Only the first axis uses
    /// the variant that keeps the model's rotation. The other two use CheckLast_QHZY, which also
    /// turns the model toward the hit surface.
    /// </summary>
    private void CheckLast_QHZYSX(GLDraw.GLDrawObj3DHouseModel m)
    {
        if (m == null)
            return;
        int layer = GetLayerOnMoveModel();
        ModelBoundPoints bounds = m.bounds;
        if (bounds == null)
            return;
        Vector3 dir = (bounds.p2_mm - bounds.p1_mm) / 1000.0f;
        Vector3 start = (bounds.p1_mm + bounds.p3_mm_) * 0.5f / 1000.0f;
        if (!CheckLast_QHZYSX(m, start, dir.normalized, dir.magnitude * 0.5f, layer))
            CheckLast_QHZYSX(m, start, -dir.normalized, dir.magnitude * 0.5f, layer);
        start = (bounds.p1_mm + bounds.p3_mm_) * 0.5f / 1000.0f;
        dir = (bounds.p4_mm - bounds.p1_mm) / 1000.0f;
        if (!CheckLast_QHZY(m, start, dir.normalized, dir.magnitude * 0.5f, layer))
            CheckLast_QHZY(m, start, -dir.normalized, dir.magnitude * 0.5f, layer);
        start = (bounds.p1_mm + bounds.p3_mm_) * 0.5f / 1000.0f;
        dir = (bounds.p1_mm - bounds.p1_mm_) / 1000.0f;
        if (!CheckLast_QHZY(m, start, dir.normalized, dir.magnitude * 0.5f, layer))
            CheckLast_QHZY(m, start, -dir.normalized, dir.magnitude * 0.5f, layer);
    }

    /// <summary>
    /// Casts from 0.1 m behind start along dir. The ray length is dis + t, with t = max(dis, 0.2)
    /// when dis &lt; 1 and 1 otherwise, so it reaches t - 0.1 past the face at dis. Example: dis
    /// 0.05 gives t 0.2 and a reach of 0.1 m past the face; dis 0.5 gives 0.4 m past; dis 3 gives
    /// 0.9 m past. The step back lets surfaces right at start still be hit. On a hit, the model is
    /// adsorbed and true is returned; on a miss, false, which makes the caller try the opposite
    /// direction.
    /// </summary>
    private bool CheckLast_QHZY(GLDraw.GLDrawObj3DHouseModel m, Vector3 start, Vector3 dir, float dis, int lay)
    {
        RaycastHit hit;
        float h = 0.1f;
        float t = dis;
        if (dis < 1)
        {
            t = dis;
            if (t < h * 2)
                t = h * 2;
        }
        else
            t = 1;
        if (Physics.Raycast(start - dir.normalized * h, dir, out hit, dis + t, lay))
        {
            // Picks, among ±forward, ±right and ±up, the model axis with the smallest angle to the
            // hit normal. The strict < keeps the earlier axis on ties. q then rotates that axis
            // onto the normal. Example: normal (0,0,-1) with an unrotated model chooses -forward,
            // and q is the identity.
            Vector3 normal = hit.normal;
            Vector3 dir2 = m.forward;
            float angle = Vector3.Angle(m.forward, normal);
            float angle_r = Vector3.Angle(-m.forward, normal);
            float angle_2 = Vector3.Angle(m.right, normal);
            float angle_2_r = Vector3.Angle(-m.right, normal);
            float angle_3 = Vector3.Angle(m.up, normal);
            float angle_3_r = Vector3.Angle(-m.up, normal);
            if (angle_r < angle)
            {
                dir2 = -m.forward;
                angle = angle_r;
            }
            if (angle_2 < angle)
            {
                dir2 = m.right;
                angle = angle_2;
            }
            if (angle_2_r < angle)
            {
                dir2 = -m.right;
                angle = angle_2_r;
            }
            if (angle_3 < angle)
            {
                dir2 = m.up;
                angle = angle_3;
            }
            if (angle_3_r < angle)
            {
                dir2 = -m.up;
                angle = angle_3_r;
            }
            Quaternion q = Quaternion.FromToRotation(dir2, normal);
            Vector3 contactPoint = hit.point;
            // When the hit collider carries a CustomCutLinePlaneMesh with models, the contact is
            // pushed out along the normal by the first HQB model's zoomThick. The value is rounded
            // to whole millimetres and then converted to metres: 18.4 becomes 18, then 0.018 m.
            if (hit.collider != null && hit.collider.gameObject != null)
            {
                //硬包，需要调整方向距离
                CustomCutLinePlaneMesh mesh = hit.collider.gameObject.GetComponent<CustomCutLinePlaneMesh>();
                if (mesh != null && mesh.models != null && mesh.models.Count > 0)
                {
                    List<ModelGroupCtl> l = mesh.GetModelsHQB();
                    if (l != null && l.Count > 0 && l[0] != null)
                    {
                        contactPoint += hit.normal * UnityEngine.Mathf.RoundToInt((float)l[0].zoomThick) / 1000.0f;
                    }
                }
            }
            // p is the offset from the model's face point (start + dir * dis) to the contact.
            // Example: face 0.5 m along dir and contact 0.8 m along give p = 0.3 m along dir.
            // Adsorption receives the contact, this offset and the rotation.
            Vector3 p = contactPoint - (start + dir * dis);
            m.Adsorption(contactPoint, p, q);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Same ray, hard-surface offset and adsorption as CheckLast_QHZY, but with an identity
    /// rotation, so the model only translates and keeps its orientation.
    /// </summary>
    private bool CheckLast_QHZYSX(GLDraw.GLDrawObj3DHouseModel m, Vector3 start, Vector3 dir, float dis, int lay)
    {
        RaycastHit hit;
        float h = 0.1f;
        float t = dis;
        if (dis < 1)
        {
            t = dis;
            if (t < h * 2)
                t = h * 2;
        }
        else
            t = 1;
        if (Physics.Raycast(start - dir.normalized * h, dir, out hit, dis + t, lay))
        {
            Vector3 normal = hit.normal;
            Vector3 dir2 = m.forward;
            Quaternion q = Quaternion.identity;

            Vector3 contactPoint = hit.point;
            if (hit.collider != null && hit.collider.gameObject != null)
            {
                //硬包，需要调整方向距离
                CustomCutLinePlaneMesh mesh = hit.collider.gameObject.GetComponent<CustomCutLinePlaneMesh>();
                if (mesh != null && mesh.models != null && mesh.models.Count > 0)
                {
                    List<ModelGroupCtl> l = mesh.GetModelsHQB();
                    if (l != null && l.Count > 0 && l[0] != null)
                    {
                        contactPoint += hit.normal * UnityEngine.Mathf.RoundToInt((float)l[0].zoomThick) / 1000.0f;
                    }
                }
            }
            Vector3 p = contactPoint - (start + dir * dis);
            m.Adsorption(contactPoint, p, q);
            return true;
        }
        return false;
    }
    /// <summary>
    /// The 外框 component type is checked first and overrides the axis type. Otherwise axis types 前上,
    /// 上中 and 后上 use MoveModelDrag_DD, 后中 uses MoveModelDrag_GB, and every other value, including
    /// None and unknown ones, uses MoveModelDrag_LD.
    /// </summary>
    private bool MoveModelDrag_(GLDraw.GLDrawObj3DHouseModel m, Vector3 mouse_pos)
    {
        if (m == null)
            return false;
        if (m.componentType == ModelClass.ComponentType.外框)
        {
            return MoveModelDrag_WK(m, mouse_pos);
        }
        else
        {
            switch (m._AxisType)
            {
                case ModelClass.AxisType.None:
                    {
                        return MoveModelDrag_LD(m, mouse_pos);
                    }
                case AxisType.中心:
                    {
                        return MoveModelDrag_LD(m, mouse_pos);
                    }
                case AxisType.前下:
                    {
                        return MoveModelDrag_LD(m, mouse_pos);
                    }
                case AxisType.前中:
                    {
                        return MoveModelDrag_LD(m, mouse_pos);
                    }
                case AxisType.前上:
                    {
                        return MoveModelDrag_DD(m, mouse_pos);
                    }
                case AxisType.上中:
                    {
                        return MoveModelDrag_DD(m, mouse_pos);
                    }
                case AxisType.后上:
                    {
                        return MoveModelDrag_DD(m, mouse_pos);
                    }
                case AxisType.后中:
                    {
                        return MoveModelDrag_GB(m, mouse_pos);
                    }
                case AxisType.后下:
                    {
                        return MoveModelDrag_LD(m, mouse_pos);
                    }
                case AxisType.下中:
                    {
                        return MoveModelDrag_LD(m, mouse_pos);
                    }
                default:
                    {
                        return MoveModelDrag_LD(m, mouse_pos);
                    }
            }
        }
    }
    /// <summary>
    /// Colliders are switched off through SetColliderEnableFalse before the drag step and restored
    /// from the dictionary it returns afterwards. There is no early return between the two calls,
    /// so the restore always runs.
    /// </summary>
    private bool MoveModelDrag(GLDraw.GLDrawObj3DHouseModel m, Vector3 mouse_pos)
    {
        Dictionary<Collider, bool> dd = m.SetColliderEnableFalse();
        bool zt = MoveModelDrag_(m, mouse_pos);
        m.SetColliderEnableBack(dd);
        return zt;
    }
    /// <summary>
    /// Differs from the drag dispatch: None and 中心 return true with no drop step. The 外框 check
    /// again comes first. The remaining axis types map to the same _LD, _DD and _GB suffixes as
    /// during the drag.
    /// </summary>
    private bool MoveModelDragUp(GLDraw.GLDrawObj3DHouseModel m)
    {
        if (m == null)
            return false;
        if (m.componentType == ModelClass.ComponentType.外框)
        {
            bool sfdhhd = MoveModelDragUp_WK(m);
            return sfdhhd;
        }
        switch (m._AxisType)
        {
            case AxisType.None:
                {
                    return true;
                }
            case AxisType.中心:
                {
                    return true;
                }
            case AxisType.前下:
                {
                    return MoveModelDragUp_LD(m);
                }
            case AxisType.前中:
                {
                    return MoveModelDragUp_LD(m);
                }
            case AxisType.前上:
                {
                    return MoveModelDragUp_DD(m);
                }
            case AxisType.上中:
                {
                    return MoveModelDragUp_DD(m);
                }
            case AxisType.后上:
                {
                    return MoveModelDragUp_DD(m);
                }
            case AxisType.后中:
                {
                    return MoveModelDragUp_GB(m);
                }
            case AxisType.后下:
                {
                    return MoveModelDragUp_LD(m);
                }
            case AxisType.下中:
                {
                    return MoveModelDragUp_LD(m);
                }
            default:
                {
                    return MoveModelDragUp_LD(m);
                }
        }
    }
    /// <summary>
    /// Raycasts the mouse ray up to 1000 m on all layers. Camera position and mouse world point are
    /// taken in millimetres, and the camera-to-mouse line is intersected with the horizontal plane
    /// through the hit point. The result's x and z go back to metres with the hit's own y. Example:
    /// hit (1.2, 0, 3.4) m becomes plane point (1200, 0, 3400) mm; an intersection there yields
    /// (1.2, 0, 3.4). Snapping runs only after a successful placement. A miss, or no intersection,
    /// leaves the model unmoved and returns false.
    /// </summary>
    private bool MoveModelDrag_LD(GLDraw.GLDrawObj3DHouseModel m, Vector3 mouse_pos)
    {
        if (m == null)
            return false;
        bool ok = false;
        RaycastHit hit;
        if (Physics.Raycast(camera23D.ScreenPointToRay(mouse_pos), out hit, 1000))
        {
            Vector3 cam_point = this.camera23D.transform.position * 1000;
            // Depth 1 gives a second point on the pointer's ray, in millimetres like cam_point, so
            // mouse_dir is the ray's direction.
            Vector3 mouse_worldpoint = ScreenPoint3ToWorldPoint3MM(new Vector3(mouse_pos.x, mouse_pos.y, 1));
            Vector3 mouse_dir = mouse_worldpoint - cam_point;
            Vector3 h_p1 = hit.point * 1000;
            float y = hit.point.y;
            Vector3 c1 = Vector3.zero;
            if (GeometryHelper.CalPlaneLineIntersectPoint(Vector3.up, h_p1, mouse_dir, cam_point, ref c1))
            {
                Vector3 temp_m = new Vector3(c1.x / 1000, y, c1.z / 1000);
                m.SetGroupPosition(temp_m);
                ok = true;
            }
            else
                ok = false;
        }
        if (ok)
        {
            CheckLast_QHZY(m);
        }
        return ok;
    }
    /// <summary>
    /// Deactivates the model's groups for the drop ray and restores them afterwards. The ray starts
    /// 0.02 m above anchor_m and goes straight down with no distance limit. The model is placed at
    /// the hit plus anchor_type - anchor_m. Example: anchor_m (1,0.5,2) and anchor_type (1,0.3,2)
    /// give offset (0,-0.2,0), so a floor hit at (1,0,2) becomes SetGroupPosition((1,-0.2,2)). On a
    /// miss the model stays put and false is returned.
    /// </summary>
    private bool MoveModelDragUp_LD(GLDraw.GLDrawObj3DHouseModel m)
    {
        if (m == null)
            return false;
        Dictionary<ModelGroupCtl, bool> dd = m.SetActiveFalse();
        Vector3 a = m.anchor_m;
        Vector3 y = m.anchor_type - m.anchor_m;
        RaycastHit hit;
        bool ok = false;
        if (Physics.Raycast(a + Vector3.up * 0.02f, Vector3.down, out hit))
        {
            m.SetGroupPosition(hit.point + y);
            ok = true;
        }
        else
            ok = false;
        m.SetActiveBack(dd);
        return ok;
    }
}
