/*
 * Drives a 3D orbit camera from touch and mouse input, through a four-value state (free,
 * ctrl_camera, fill_screen, fill_screen_ui). Touch and left-mouse events share OnPointerDownOne,
 * OnDragOne and OnPointerUpOne. These pick a handler from the state and from whether two or more
 * pointers are listed. Drag handlers turn screen deltas into changes of the cur_* offsets along
 * the camera's forward, right and up axes and of two angles. CheckCamera clamps these and rebuilds
 * the camera pose around rotate_center, caching it in camera_pos and camera_dir. IntoView uses
 * that cache as the target it hands to DoCamera3D, and SetState reports each new state to
 * plateController.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class PlateController3D : PlateControllerBase
{
    /// <summary>
    /// Bounds that CheckCamera applies to cur_dis_forward, cur_dis_right and cur_dis_up, so each
    /// offset stays within [-100, 100].
    /// </summary>
    float min_dis = -100;
    float max_dis = 100;
    /// <summary>
    /// Only read by the pinch-zoom path when the raycast misses, where it gives a step of 0.3 * 20
    /// = 6 per unit of spacing-ratio change.
    /// </summary>
    float move_speed = 0.3f;
    /// <summary>
    /// Scales the scroll axis, e.g. an axis value of 0.1 gives 0.4, which OnScroll turns into a 4%
    /// change of cur_dis_forward.
    /// </summary>
    float ScrollWheel_speed = 4;

    /// <summary>
    /// Last pose built by CheckCamera, or read from the camera in IntoView on later calls; IntoView
    /// passes it to DoCamera3D as the target.
    /// </summary>
    Vector3 camera_pos = Vector3.zero;
    Vector3 camera_dir = Vector3.zero;

    /// <summary>
    /// True until IntoView has computed the initial view from the plate data; OnFuWei sets it again
    /// so a reset recomputes that view.
    /// </summary>
    bool b_first = true;

    public PlateState3D state { get; protected set; }
    /// <summary>
    /// Set on press in the two fill-screen states and cleared by any drag, so a release toggles
    /// between them only after a tap without movement.
    /// </summary>
    bool b_on_fill_screen_click;

    #region Câ€¦cle Methodâ€¦

    protected override void OnStartDo() 
    {
        base.OnStartDo();
    }

    protected override void OnTickDo()
    {
        base.OnTickDo();
    }

    protected override void OnDestroyDo()
    {
        base.OnDestroyDo();
    }

    #endregion Câ€¦cle Methodâ€¦

    #region Touch

    /// <summary>
    /// Positions are refreshed before dispatch. With two or more pointers, free is routed like
    /// ctrl_camera. The free and ctrl_camera down handlers are empty, so only the fill-screen
    /// states react here.
    /// </summary>
    private void OnPointerDownOne(List<int> touch_ids)
    {
        UpdateCurOldTouchPosition(touch_ids);
        bool b_zoom = (touch_ids.Count >= 2);
        if (!b_zoom)
        {
            switch (state)
            {
                case PlateState3D.free:
                    {
                        OnFreeDownOne();
                    }
                    break;
                case PlateState3D.ctrl_camera:
                    {
                        OnCtrlCameraDownOne();
                    }
                    break;
                case PlateState3D.fill_screen:
                    {
                        OnFillScreenDownOne();
                    }
                    break;
                case PlateState3D.fill_screen_ui:
                    {
                        OnFillScreenUIDownOne();
                    }
                    break;
            }
        }

        if (b_zoom)
        {
            switch (state)
            {
                case PlateState3D.free:
                case PlateState3D.ctrl_camera:
                    {
                        OnCtrlCameraDownOne();
                    }
                    break;
                case PlateState3D.fill_screen:
                    {
                        OnFillScreenDownOne();
                    }
                    break;
                case PlateState3D.fill_screen_ui:
                    {
                        OnFillScreenUIDownOne();
                    }
                    break;
            }
        }

        // Makes the next drag measure its delta from this press.
        UpdateOldTouchPosition();
    }

    /// <summary>
    /// Dispatches a drag by state and pointer count; in free it only switches to ctrl_camera, so
    /// the camera first moves on the following drag event.
    /// </summary>
    private void OnDragOne(List<int> touch_ids)
    {
        UpdateCurTouchPosition(touch_ids);
        // When a finger is added or lifted, the stored baseline no longer matches. Resetting it
        // and skipping this event prevents a jump in the camera.
        if (old_touch_num != touch_ids.Count)
        {
            old_touch_num = touch_ids.Count;
            UpdateOldTouchPosition();
            return;
        }
        bool b_zoom = (touch_ids.Count >= 2);
        if (!b_zoom)
        {
            switch (state)
            {
                case PlateState3D.free:
                    {
                        OnFreeDragOne();
                    }
                    break;
                case PlateState3D.ctrl_camera:
                    {
                        OnCtrlCameraDragOne(touch_ids);
                    }
                    break;
                case PlateState3D.fill_screen:
                    {
                        OnFillScreenDragOne(touch_ids);
                    }
                    break;
                case PlateState3D.fill_screen_ui:
                    {
                        OnFillScreenUIDragOne(touch_ids);
                    }
                    break;
            }
        }

        if (b_zoom)
        {
            switch (state)
            {
                case PlateState3D.free:
                    {
                        SetState(PlateState3D.ctrl_camera);
                    }
                    break;
                case PlateState3D.ctrl_camera:
                    {
                        OnCtrlCameraDragOne(touch_ids);
                    }
                    break;
                case PlateState3D.fill_screen:
                    {
                        OnFillScreenDragOne(touch_ids);
                    }
                    break;
                case PlateState3D.fill_screen_ui:
                    {
                        OnFillScreenUIDragOne(touch_ids);
                    }
                    break;
            }
        }

        // Storing the current positions as old makes every delta per event rather than since the
        // press.
        UpdateOldTouchPosition();
    }

    /// <summary>
    /// In ctrl_camera, and in free with two or more pointers, the state returns to free only once
    /// touch_ids is empty. A release in free sets free again, which still notifies plateController.
    /// </summary>
    private void OnPointerUpOne(List<int> touch_ids)
    {
        UpdateCurOldTouchPosition(touch_ids);
        bool b_zoom = (touch_ids.Count >= 2);
        if (!b_zoom)
        {
            switch (state)
            {
                case PlateState3D.free:
                    {
                        OnFreeUpOne();
                    }
                    break;
                case PlateState3D.ctrl_camera:
                    {
                        OnCtrlCameraUpOne(touch_ids);
                    }
                    break;
                case PlateState3D.fill_screen:
                    {
                        OnFillScreenUpOne();
                    }
                    break;
                case PlateState3D.fill_screen_ui:
                    {
                        OnFillScreenUIUpOne();
                    }
                    break;
            }
        }

        if (b_zoom)
        {
            switch (state)
            {
                case PlateState3D.free:
                case PlateState3D.ctrl_camera:
                    {
                        OnCtrlCameraUpOne(touch_ids);
                    }
                    break;
                case PlateState3D.fill_screen:
                    {
                        OnFillScreenUpOne();
                    }
                    break;
                case PlateState3D.fill_screen_ui:
                    {
                        OnFillScreenUIUpOne();
                    }
                    break;
            }
        }

        UpdateOldTouchPosition();
    }

    /// <summary>
    /// Zoom is proportional to the current distance, e.g. cur_dis_forward 10 with f_dir 0.4 becomes
    /// 10 - 0.4 = 9.6. It uses the axis from Input rather than eventData.
    /// </summary>
    private void OnScroll(PointerEventData eventData)
    {
        if (camera23D == null) return;
        float f_dir = Input.GetAxis("Mouse ScrollWheel") * ScrollWheel_speed;
        if (f_dir != 0)
        {
            cur_dis_forward -= f_dir * cur_dis_forward * 0.1f;
            CheckCamera();
        }
    }

    #region  Touch Free

    private void OnFreeDownOne() {}

    private void OnFreeDragOne()
    {
        SetState(PlateState3D.ctrl_camera);
    }

    private void OnFreeUpOne()
    {
        SetState(PlateState3D.free);
    }

    #endregion  Touch Free

    #region  Touch Ctrl_camera

    private void OnCtrlCameraDownOne() {}

    /// <summary>
    /// Without any hardware touch, which is the mouse case, a left drag pans. One touch rotates.
    /// With two touches, the motions of each finger since the last event are compared: a positive
    /// dot means both move the same way and pans, otherwise it pinch-zooms. Three or more touches
    /// do nothing.
    /// </summary>
    private void OnCtrlCameraDragOne(List<int> touch_ids)
    {
        bool b_touch_have = (Input.touchCount > 0);
        if (!b_touch_have)
        {
            CameraMove();
            return;
        }
        bool b_only_one = (touch_ids.Count == 1);
        if (b_only_one)
        {
            CameraRotate();
            return;
        }
        bool b_two = (touch_ids.Count == 2);
        if(b_two)
        {
            Vector2 pos_cur_down = oldTouchPos1.Value;
            Vector2 pos_other_down = oldTouchPos2.Value;
            Vector2 pos_cur_cur = curTouchPos1.Value;
            Vector2 pos_other_cur = curTouchPos2.Value;
            Vector2 dirDown = pos_cur_cur - pos_cur_down;
            Vector2 dirCur = pos_other_cur - pos_other_down;
            // Vector2.normalized of a zero vector is zero, so a finger that did not move gives a
            // dot of 0 and the gesture is treated as a zoom.
            float f_dot = Vector2.Dot(dirDown.normalized, dirCur.normalized);
            bool b_move = (f_dot > 0);
            if(b_move)
            {
                OnMoveCamreaDragTwo();
            }
            else
            {
                OnZoomCameraDragTwo();
            }
        }
    }

    private void OnMoveCamreaDragTwo()
    {
        CameraMove();
    }

    /// <summary>
    /// f_dis is the previous spacing over the current spacing, so spreading the fingers gives a
    /// value below 1 and reduces cur_dis_forward.
    /// </summary>
    private void OnZoomCameraDragTwo()
    {
        Vector2 pos_down1 = oldTouchPos1.Value;
        Vector2 pos_down2 = oldTouchPos2.Value;
        Vector2 pos_cur1 = curTouchPos1.Value;
        Vector2 pos_cur2 = curTouchPos2.Value;
        float f_dis_down = Vector2.Distance(pos_down1, pos_down2);
        float f_dis_cur = Vector2.Distance(pos_cur1, pos_cur2);
        float f_dis = f_dis_down / f_dis_cur;
        
        // The ray runs from the midpoint of the previous finger positions, up to 1000 units,
        // against the model viewer's layer mask.
        Ray ray = camera23D.ScreenPointToRay((pos_down1 + pos_down2) * 0.5f);
        RaycastHit hit;
        if(Physics.Raycast(ray, out hit, 1000, ModelViewer.ActivateModelViewer.maskLayer))
        {
            // Scaling the step by the distance to the hit point, floored at 0.1, slows the zoom
            // near a surface. E.g. spacing 100 to 125 gives f_dis 0.8; with a hit at 5 the step is
            // 5 * 0.2 = 1.
            float f_dis_hit = Vector3.Distance(camera23D.transform.position, hit.point);
            const float f_dis_min = 0.1f;
            if(f_dis_hit < f_dis_min)
            {
                f_dis_hit = f_dis_min;
            }
            if(cur_dis_forward > 0)
            {
                if(f_dis < 1f)
                {
                    cur_dis_forward -= f_dis_hit * (1f - f_dis);
                }
                else if(f_dis > 1f)
                {
                    cur_dis_forward += f_dis_hit * (f_dis - 1f);
                }
            }
            else
            {
                if(f_dis < 1f)
                {
                   cur_dis_forward -= f_dis_hit * (1f - f_dis);
                }
                else if(f_dis > 1f)
                {
                    cur_dis_forward += f_dis_hit * (f_dis - 1f);
                }
            }
        }
        else
        {
            // On a miss the same 0.8 ratio gives 6 * (0.8 - 1) = -1.2.
            cur_dis_forward += move_speed * 20f * (f_dis - 1f);
        }
        CheckCamera();
    }
    
    private void OnCtrlCameraUpOne(List<int> touch_ids)
    {
        if(touch_ids.Count > 0) return;
        SetState(PlateState3D.free);
    }

    #endregion  Touch Ctrl_camera

    #region  Touch Fill_screen

    /// <summary>
    /// In fill_screen_ui a drag moves the camera like ctrl_camera without leaving the state, and a
    /// tap switches to fill_screen.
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
        if(b_on_fill_screen_click)
        {
            SetState(PlateState3D.fill_screen);
        }
    }

    /// <summary>
    /// In fill_screen a tap switches to fill_screen_ui, and a drag moves the camera as in
    /// ctrl_camera.
    /// </summary>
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
        if(b_on_fill_screen_click)
        {
            SetState(PlateState3D.fill_screen_ui);
        }
    }

    #endregion  Touch Fill_screen

    /// <summary>
    /// The touch entry points ignore eventData and share the pointer handlers with the left mouse
    /// button.
    /// </summary>
    public override void ActionTouchOneDown(PointerEventData eventData, List<int> touch_ids)
    {
        OnPointerDownOne(touch_ids);
    }

    public override void ActionTouchOneDrag(PointerEventData eventData, List<int> touch_ids)
    {
        OnDragOne(touch_ids);
    }

    public override void ActionTouchOneUp(PointerEventData eventData, List<int> touch_ids)
    {
        OnPointerUpOne(touch_ids);
    }
    #endregion  Touch

    #region Mouse

    public override void ActionMouseLeftDown(PointerEventData eventData, List<int> touch_ids)
    {
        OnPointerDownOne(touch_ids);
    }

    public override void ActionMouseLeftDrag(PointerEventData eventData, List<int> touch_ids)
    {
        OnDragOne(touch_ids);
    }

    public override void ActionMouseLeftUp(PointerEventData eventData, List<int> touch_ids)
    {
        OnPointerUpOne(touch_ids);
    }

    public override void ActionMouseCenterDown(PointerEventData eventData, List<int> touch_ids){ }

    public override void ActionMouseCenterDrag(PointerEventData eventData, List<int> touch_ids){ }

    public override void ActionMouseCenterUp(PointerEventData eventData, List<int> touch_ids){ }

    /// <summary>
    /// The right button only sets the baseline on press and rotates on drag, using the same
    /// pointer-count reset as OnDragOne; it never changes state.
    /// </summary>
    public override void ActionMouseRightDown(PointerEventData eventData, List<int> touch_ids)
    {
        UpdateCurOldTouchPosition(touch_ids);
    }

    public override void ActionMouseRightDrag(PointerEventData eventData, List<int> touch_ids)
    {
        UpdateCurTouchPosition(touch_ids);
        if (old_touch_num != touch_ids.Count)
        {
            old_touch_num = touch_ids.Count;
            UpdateOldTouchPosition();
            return;
        }
        CameraRotate();
        UpdateOldTouchPosition();
    }

    public override void ActionMouseRightUp(PointerEventData eventData, List<int> touch_ids){ }

    public override void ActionScroll(PointerEventData eventData)
    {
        OnScroll(eventData);
    }

    #endregion  Mouse

    /// <summary>
    /// Forwards the current state with a null second argument; it does nothing while
    /// plateController is null.
    /// </summary>
    public void OnChangeStateChoose3D()
    {
        if (plateController != null)
        {
            plateController.OnChangeStateChoose3D(state, null);
        }
    }

    /// <summary>
    /// These forwarders, like OnChangeStateChoose3D, are no-ops while plateController is null.
    /// </summary>
    public void OnChangeData()
    {
        if (plateController != null)
        {
            plateController.OnChangeData();
        }
    }

    public void OnChangeDataOnlyAddHistory()
    {
        if (plateController != null)
        {
            plateController.OnChangeDataOnlyAddHistory();
        }
    }

    public void OnChangeDataOnlyRefreshMng()
    {
        if (plateController != null)
        {
            plateController.OnChangeDataOnlyRefreshMng();
        }
    }

    /// <summary>
    /// Notifies plateController even when the new state equals the old one.
    /// </summary>
    public void SetState(PlateState3D state)
    {
        this.state = state;
        OnChangeStateChoose3D();
    }

    #region Camera

    /// <summary>
    /// Toggles full screen: free or ctrl_camera go to fill_screen, and either fill-screen state
    /// goes back to free.
    /// </summary>
    public override void ChangeFillScreen()
    {
        bool b_3d = (state == PlateState3D.free 
            || state == PlateState3D.ctrl_camera 
            || state == PlateState3D.fill_screen 
            || state == PlateState3D.fill_screen_ui);
        if(!b_3d) return;
        bool b_free_ctrl = (state == PlateState3D.free || state == PlateState3D.ctrl_camera);
        if(b_free_ctrl)
        {
            SetState(PlateState3D.fill_screen);
        }
        else
        {
            SetState(PlateState3D.free);
        }
    }

    /// <summary>
    /// Pans by the pointer delta converted to world units at the current forward distance. Unlike
    /// CameraRotate it does not call InitDiss, so it builds on the stored offsets.
    /// </summary>
    void CameraMove()
    {
        if (camera23D == null) return;
        float width = 0;
        float height = 0;
        float f_cur_dis_right = 0;
        float f_cur_dis_up = 0;
        Vector2 pos_down = oldTouchPos1.Value;
        Vector2 pos_cur = curTouchPos1.Value;
        width = pos_cur.x - pos_down.x;
        height = pos_cur.y - pos_down.y;
        f_cur_dis_right = GetMoveDisRight(width);
        f_cur_dis_up = GetMoveDisUp(height);
        // Nonzero steps smaller than 0.05 in magnitude are raised to ±0.05 so slow drags still
        // pan; a zero step stays zero.
        if(f_cur_dis_right < 0 && f_cur_dis_right > - 0.05f)
        {
            f_cur_dis_right = -0.05f;
        }
        else if(f_cur_dis_right > 0 && f_cur_dis_right < 0.05f)
        {
            f_cur_dis_right = 0.05f;
        }
        if(f_cur_dis_up < 0 && f_cur_dis_up > - 0.05f)
        {
            f_cur_dis_up = -0.05f;
        }
        else if(f_cur_dis_up > 0 && f_cur_dis_up < 0.05f)
        {
            f_cur_dis_up = 0.05f;
        }
        
        // CheckCamera subtracts right * cur_dis_right from the position, so a rightward drag moves
        // the camera left and the scene follows the pointer.
        cur_dis_right = cur_dis_right + f_cur_dis_right;
        cur_dis_up = cur_dis_up + f_cur_dis_up;
        CheckCamera();
    }

    /// <summary>
    /// tan(fov / 2) * |distance| * 2 is the visible height at that distance, and dividing by
    /// Screen.height gives world units per pixel. E.g. fov 60 at distance 10 is about 11.55 units;
    /// on 1080 pixels, 100 pixels is about 1.07 units. It returns 0 when the distance is 0 and the
    /// raw value when there is no camera.
    /// </summary>
    float GetMoveDisRight(float f)
    {
        if (camera23D == null) return f;
        if(cur_dis_forward == 0) return 0;
        float f_fov = Mathf.Tan((camera23D.fieldOfView * 0.5f) * 3.1415927f / 180.0f) * Mathf.Abs(cur_dis_forward) * 2; 
        return f / Screen.height * f_fov;
    }
    /// <summary>
    /// Matches GetMoveDisRight; both divide by Screen.height because fieldOfView is the vertical
    /// angle, so both axes share one scale.
    /// </summary>
    float GetMoveDisUp(float f)
    {
        if (camera23D == null) return f;
        if(cur_dis_forward == 0) return 0;
        float f_fov = Mathf.Tan((camera23D.fieldOfView * 0.5f) * 3.1415927f / 180.0f) * Mathf.Abs(cur_dis_forward) * 2; 
        return f / Screen.height * f_fov;
    }
    
    /// <summary>
    /// InitDiss first re-derives the three offsets from the camera's actual transform, so rotation
    /// pivots on rotate_center even after another path moved the camera. The angles are kept from
    /// the last CheckCamera or IntoView.
    /// </summary>
    void CameraRotate()
    {
        InitDiss();
        float width = 0;
        float height = 0;
        Vector2 pos_down = oldTouchPos1.Value;
        Vector2 pos_cur = curTouchPos1.Value;
        width = pos_cur.x - pos_down.x;
        height = pos_cur.y - pos_down.y;
        width = GetRotateDisRight(width);
        height = GetRotateDisUp(height);
        // Subtracting the vertical delta makes an upward drag lower the pitch; the clamp keeps the
        // pitch between -70 and 70 degrees.
        cur_xRotation = cur_xRotation - height;
        cur_yRotation = cur_yRotation + width;
        { 
            cur_xRotation = Mathf.Clamp(cur_xRotation, -70, 70);
        }
        CheckCamera();
    }

    /// <summary>
    /// The full screen width maps to 540 degrees of yaw, e.g. 100 pixels on 1920 gives about 28.1
    /// degrees. The full height maps to 180 degrees of pitch.
    /// </summary>
    float GetRotateDisRight(float f)
    {
        if (camera23D == null) return f;
        return f / Screen.width * 180 * 3;
    }
    float GetRotateDisUp(float f)
    {
        if (camera23D == null) return f;
        return f / Screen.height * 180;
    }

    /// <summary>
    /// Without plateController, mng or info the camera is left untouched. Otherwise the offsets are
    /// clamped, the pitch and yaw are set with no roll, and the camera is placed so rotate_center
    /// lies cur_dis_forward ahead, shifted by the right and up offsets.
    /// </summary>
    void CheckCamera()
    {
        if (camera23D == null) return;
        if (camera23D == null || plateController == null || plateController.mng == null || plateController.mng.info == null) return;
        if(cur_dis_forward < min_dis)
        {
            cur_dis_forward = min_dis;
        }
        if(cur_dis_forward > max_dis)
        {
            cur_dis_forward = max_dis;
        }
        if(cur_dis_right < min_dis)
        {
            cur_dis_right = min_dis;
        }
        if(cur_dis_right > max_dis)
        {
            cur_dis_right = max_dis;
        }
        if(cur_dis_up < min_dis)
        {
            cur_dis_up = min_dis;
        }
        if(cur_dis_up > max_dis)
        {
            cur_dis_up = max_dis;
        }
        camera23D.transform.eulerAngles = new Vector3(cur_xRotation, cur_yRotation, 0);
        // E.g. center at the origin, pitch 60, yaw 0 and forward distance 10 give forward (0,
        // -0.866, 0.5), so the position is (0, 8.66, -5).
        camera23D.transform.position = rotate_center - camera23D.transform.forward * cur_dis_forward - camera23D.transform.right * cur_dis_right - camera23D.transform.up * cur_dis_up;
        camera_pos = camera23D.transform.position;
        camera_dir = camera23D.transform.forward;
    }

    /// <summary>
    /// Acts only while b_active. It forces IntoView to recompute the initial view and re-enables
    /// the controller once the camera move's callback runs.
    /// </summary>
    private void OnFuWei()
    {
        if(!b_active) return;
        b_first = true;
        System.Action action = delegate
        {
            SetControllerActive(true);
        };
        IntoView(action);
    }

    /// <summary>
    /// rotate_center is the pivot for every pose CheckCamera builds. IntoView sets it to
    /// house_center, which comes from the plate info divided by 1000.
    /// </summary>
    Vector3 house_center;
    Vector3 rotate_center;
    float init_dis_forward;
    float init_dis_right;
    float init_dis_up;
    float init_xRotation;
    float init_yRotation;

    /// <summary>
    /// Pan, zoom and scroll edit these values directly, and CheckCamera builds the pose only from
    /// them.
    /// </summary>
    float cur_dis_forward;
    float cur_dis_right;
    float cur_dis_up;
    float cur_xRotation;
    float cur_yRotation;
    /// <summary>
    /// For each camera axis, this takes the distance from the plane through the camera with that
    /// normal to rotate_center. It negates the distance when the center lies more than 90 degrees
    /// off that axis. For a pose built by CheckCamera, center minus position equals forward*f +
    /// right*r + up*u, so this recovers f, r and u.
    /// </summary>
    void InitDiss()
    {
        cur_dis_forward = GeometryHelper.GetPlaneToPointDestance(camera23D.transform.forward, camera23D.transform.position, rotate_center);
        if(GeometryHelper.Angle((rotate_center - camera23D.transform.position).normalized, camera23D.transform.forward) > 90)
        {
            cur_dis_forward = -1 * cur_dis_forward;
        }
        cur_dis_right = GeometryHelper.GetPlaneToPointDestance(camera23D.transform.right, camera23D.transform.position, rotate_center);
        if(GeometryHelper.Angle((rotate_center - camera23D.transform.position).normalized, camera23D.transform.right) > 90)
        {
            cur_dis_right = -1 * cur_dis_right;
        }
        cur_dis_up = GeometryHelper.GetPlaneToPointDestance(camera23D.transform.up, camera23D.transform.position, rotate_center);
        if(GeometryHelper.Angle((rotate_center - camera23D.transform.position).normalized, camera23D.transform.up) > 90)
        {
            cur_dis_up = -1 * cur_dis_up;
        }
    }

    /// <summary>
    /// Without a camera or plate data, the callback runs at once. The camera is moved out of its
    /// parent while its world position is kept.
    /// </summary>
    public override void IntoView(Action action)
    {
        if (camera23D == null || plateController == null || plateController.mng == null || plateController.mng.info == null) 
        {
            if(action != null)
            {
                action();
            }
            return;
        }

        Vector3 old_pos = camera23D.transform.position;
        camera23D.transform.parent = null;
        camera23D.transform.position = old_pos;
        Vector3 old_eulerAngles = camera23D.transform.eulerAngles;
        Vector3 old_pos1 = camera23D.transform.position;
        // On the first call, the center is taken from GetCenter on the x/z plane, at half the
        // thickness as height, all divided by 1000. The distance is 1.5 times length / 1000, e.g.
        // 4000 gives 6 units, with pitch 60 and yaw 0.
        if(b_first)
        {
            Vector2 v2_center = plateController.mng.info.GetCenter();
            int length = plateController.mng.info.GetLength();
            int thickness = plateController.mng.info.GetThickness();
            house_center = new Vector3(v2_center.x, thickness * 0.5f, v2_center.y) / 1000;
            rotate_center = house_center;
            init_dis_forward = length / 1000f * 1.5f;

            init_dis_right = 0;
            init_dis_up = 0;
            init_xRotation = 60;
            init_yRotation = 0;

            cur_dis_forward = init_dis_forward;
            cur_dis_right = init_dis_right;
            cur_dis_up = init_dis_up;
            cur_xRotation = init_xRotation;
            cur_yRotation = init_yRotation;

            // CheckCamera runs here only to fill camera_pos and camera_dir; the old transform is
            // then restored so DoCamera3D moves from the current pose.
            CheckCamera();

            b_first = false;

            camera23D.transform.position = old_pos1;
            camera23D.transform.eulerAngles = old_eulerAngles;
        }
        else
        {
            // On later calls a perspective camera's current pose becomes the target, while an
            // orthographic camera keeps the previously cached one.
            if (!camera23D.orthographic)
            {
                camera_pos = camera23D.transform.position;
                camera_dir = camera23D.transform.forward;
            }
        }
        
        System.Action act = delegate 
        {
            if(action != null)
            {
                action();
            }
        };
        DoCamera3D(60, camera_pos, camera_dir, act);
    }

    Vector3 old_pos = Vector3.zero;
    Vector3 old_eulerAngles = Vector3.zero;
    /// <summary>
    /// Saves the current pose into these fields and places the camera looking straight down over
    /// the center of the data's length by width rectangle. TakeCameraOnSaveAfter restores the saved
    /// pose.
    /// </summary>
    public override void TakeCameraOnSaveBefore()
    {
        old_pos = camera23D.transform.position;
        old_eulerAngles = camera23D.transform.eulerAngles;

        float f_min_x = 0;
        float f_max_x = plateController.mng.info.data.length;
        float f_min_z = 0;
        float f_max_z = plateController.mng.info.data.width;
        float x = f_max_x - f_min_x;
        float z = f_max_z - f_min_z;
        float tan = Mathf.Tan(30 * Mathf.Deg2Rad);
        // E.g. length 6000 and width 4000 give dis 4320 and a height of 4320 / tan 30° ≈ 7482.
        // Dividing by 1000 gives the position (3, 7.48, 2). A 30° half-angle at that height spans
        // 1.44 times the larger side.
        float dis = Mathf.Max(x, z) * 0.6f;
        dis *= 1.2f;
        Vector3 pos = new Vector3((f_min_x + f_max_x) * 0.5f, dis / tan, (f_min_z + f_max_z) * 0.5f) / 1000;
        camera23D.transform.eulerAngles = Vector3.zero;
        camera23D.transform.forward = Vector3.down;
        camera23D.transform.position = pos;
    }

    public override void TakeCameraOnSaveAfter()
    {
        camera23D.transform.position = old_pos;
        camera23D.transform.eulerAngles = old_eulerAngles;
    }

    #endregion Camera

    #region Ctrls

    /// <summary>
    /// Only CtrlFuWei has behavior here; the other control commands are empty.
    /// </summary>
    public override void CtrlDelete(){}

    public override void CtrlCancel(){}

    public override void CtrlRotate(){}

    public override void CtrlCopy(){}

    public override void CtrlFillUV(){}

    public override void CtrlUnFillUV(){}

    public override void CtrlFuWei()
    {
        OnFuWei();
    }

    #endregion Ctrls
}
