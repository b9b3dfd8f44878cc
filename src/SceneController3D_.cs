/*
 * Drives a 3D house view in which pointer, touch, mouse and scroll input go either to picking draw
 * objects under the pointer or to orbiting, panning and zooming the camera, depending on a state
 * of free or ctrl_camera. The camera is a rig made of a rotate_center, signed offsets along its
 * own forward, right and up axes, and a pitch and yaw. Direct manipulation edits those numbers,
 * and CheckCamera turns them back into a transform. Selections live in four reusable holder
 * objects, one per draw-object kind; SetCurentChoose fills or toggles them and CheckChooseState
 * widens them to related objects. Toolbar commands act on that selection and report edits through
 * OnChangeModel or OnChangeHouseData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class SceneController3D_ : SceneControllerBase_
{
    /// <summary>
    /// Raised at the end of every SetCurentChoose pass that does not return early. It carries the
    /// resulting selection, which may be null or one of the shared holder objects rather than the
    /// picked object itself.
    /// </summary>
    public System.Action<DrawObjs.DrawObjPerspective> OnActionChooseObj;
    /// <summary>
    /// Raised by SetState on every call, even when the new state equals the old one.
    /// </summary>
    public System.Action<Scene3DState> OnActionChangeState;
    private SceneLabelsMng3D_ label_mng;
    /// <summary>
    /// Object hit by the ray on pointer down in free state, or null when nothing was hit. _OnUp
    /// selects it only if the press did not turn into a drag.
    /// </summary>
    private DrawObjs.DrawObjPerspective down_obj;
    /// <summary>
    /// Plane kit detached for an orthographic capture, kept so TakeUIOnCaptureScreenAfter can
    /// reattach it under its belong transform.
    /// </summary>
    private PlaneMeshKit save_capture_kit;
    /// <summary>
    /// House center in meters at half the house height, set by InitDefaultCameraInfoBase. The orbit
    /// falls back to it when nothing is selected.
    /// </summary>
    private Vector3 house_center;
    /// <summary>
    /// Point the camera orbits around; CheckCamera places the camera relative to it.
    /// </summary>
    private Vector3 rotate_center;
    /// <summary>
    /// Default rig values written by InitDefaultCameraInfoBase; the cur_ values are seeded from
    /// them.
    /// </summary>
    private float init_dis_forward;
    private float init_dis_right;
    private float init_dis_up;
    private float init_xRotation;
    private float init_yRotation;
    /// <summary>
    /// Live rig parameters. The camera position is rotate_center minus forward*cur_dis_forward
    /// minus right*cur_dis_right minus up*cur_dis_up, so each value is the signed distance from the
    /// camera to the center along that camera axis. The two rotations are Euler pitch and yaw;
    /// CameraRotate and CheckRotationX keep the pitch within -70 to 70.
    /// </summary>
    private float cur_dis_forward;
    private float cur_dis_right;
    private float cur_dis_up;
    private float cur_xRotation;
    private float cur_yRotation;
    public Scene3DState state { get; private set; }
    /// <summary>
    /// Current selection, usually one of the temp_choose_ holders, whose subs list holds the
    /// individually picked objects.
    /// </summary>
    public DrawObjs.DrawObjPerspective curent_choose { get; private set; }
    /// <summary>
    /// Control handle of the current selection hit on pointer down, or null when the press missed
    /// every handle. _OnUp uses it to decide between toggling open/close and selecting.
    /// </summary>
    public DrawObjs.CtlObjPerspective curent_choose_ctlsub { get; private set; }

    /// <summary>
    /// Must run before input arrives, since the ray and camera methods use camera23D and doctrl
    /// directly. Detaching the camera from its parent makes its transform world-space, so the rig
    /// math in CheckCamera is not offset by a parent.
    /// </summary>
    public void SetComponents(Camera cam, SceneLabelsMng3D_ label, DrawObjCtrl_ doctrl)
    {
        camera23D = cam;
        label_mng = label;
        this.doctrl = doctrl;
        camera23D.transform.parent = null;
    }
    /// <summary>
    /// Shared entry for left mouse and touch presses. Fewer than two contacts go to the current
    /// state's single-pointer handler; two or more always go to the camera handler, in free as well
    /// as ctrl_camera. time_fill_not_input is reset first, and the positions are stored last so
    /// that the next drag's deltas are measured from this press.
    /// </summary>
    void OnPointerDownOne(List<int> touch_ids)
    {
        time_fill_not_input = 0;
        UpdateCurOldTouchPosition(touch_ids);
        if (touch_ids.Count < 2)
        {
            switch (state)
            {
                case Scene3DState.free:
                    OnFreeDownOne();
                    break;
                case Scene3DState.ctrl_camera:
                    OnCtrlCameraDownOne();
                    break;
            }
        }
        if (touch_ids.Count >= 2)
        {
            switch (state)
            {
                case Scene3DState.free:
                case Scene3DState.ctrl_camera:
                    OnCtrlCameraDownOne();
                    break;
            }
        }
        UpdateOldTouchPosition();
    }
    /// <summary>
    /// Shared entry for left mouse and touch drags. When the number of contacts differs from the
    /// last event, the positions are only rebased and the event is skipped, so a finger landing or
    /// lifting does not cause a jump in pan, rotate or zoom. In free state a single pointer reaches
    /// _OnDrag, which switches to ctrl_camera, and a multi-finger drag switches directly. Either
    /// way the camera starts responding on the next drag event.
    /// </summary>
    void OnDragOne(List<int> touch_ids)
    {
        UpdateCurTouchPosition(touch_ids);
        if (old_touch_num != touch_ids.Count)
        {
            old_touch_num = touch_ids.Count;
            UpdateOldTouchPosition();
            return;
        }
        if (touch_ids.Count < 2)
        {
            switch (state)
            {
                case Scene3DState.free:
                    OnFreeDragOne();
                    break;
                case Scene3DState.ctrl_camera:
                    OnCtrlCameraDragOne(touch_ids);
                    break;
            }
        }
        if (touch_ids.Count >= 2)
        {
            switch (state)
            {
                case Scene3DState.free:
                    SetState(Scene3DState.ctrl_camera);
                        break;
                case Scene3DState.ctrl_camera:
                    OnCtrlCameraDragOne(touch_ids);
                    break;
            }
        }
        UpdateOldTouchPosition();
    }
    /// <summary>
    /// Shared entry for releases. A single pointer in free state completes a click through _OnUp.
    /// In ctrl_camera, or with two or more contacts, OnCtrlCameraUpOne returns to free only once
    /// touch_ids is empty, so lifting one of two fingers keeps camera control.
    /// </summary>
    void OnPointerUpOne(List<int> touch_ids)
    {
        UpdateCurOldTouchPosition(touch_ids);
        if (touch_ids.Count < 2)
        {
            switch (state)
            {
                case Scene3DState.free:
                    OnFreeUpOne();
                    break;
                case Scene3DState.ctrl_camera:
                    OnCtrlCameraUpOne(touch_ids);
                    break;
            }
        }
        if (touch_ids.Count >= 2)
        {
            switch (state)
            {
                case Scene3DState.free:
                case Scene3DState.ctrl_camera:
                    OnCtrlCameraUpOne(touch_ids);
                    break;
            }
        }
        UpdateOldTouchPosition();
    }
    /// <summary>
    /// Wheel zoom: the axis value times ScrollWheel_speed (4) is subtracted from cur_dis_forward,
    /// which moves the camera toward rotate_center on a positive scroll. For example, an axis value
    /// of 0.1 shortens the distance by 0.4. CheckCamera then clamps the result to min_dis..max_dis
    /// and reapplies the transform.
    /// </summary>
    void OnScroll(PointerEventData eventData)
    {
        if (camera23D == null)
        {
            return;
        }
        float scroll = Input.GetAxis("Mouse ScrollWheel") * ScrollWheel_speed;
        if (scroll != 0)
        {
            cur_dis_forward -= scroll;
            CheckCamera();
        }
    }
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
        UnRegisteredEvent();
    }
    /// <summary>
    /// Dropping both delegates on destroy stops subscribers from being called through this
    /// controller afterwards.
    /// </summary>
    protected override void UnRegisteredEvent()
    {
        base.UnRegisteredEvent();
        OnActionChooseObj = null;
        OnActionChangeState = null;
    }
    void InitVariable()
    {

    }
    #region ray

    /// <summary>
    /// 根据2DUICanvas坐标屏幕点检测，找到DrawObjPerspective
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    public DrawObjs.DrawObjPerspective CheckRayDrawObjPerspective(Vector2 v)
    {
        // The 2D point is widened to a screen position with z 0 and then picked like a mouse
        // position through CheckRayObj.
        var temppos = new Vector3(v.x, v.y, 0f);
        return CheckRayObj(temppos);
    }
    /// <summary>
    /// 根据鼠标位置检测面片对应的房屋组件
    /// </summary>
    /// <returns></returns>
    private DrawObjs.DrawObjPerspective CheckRayMeshObj(Vector3 mouse_pos)
    {
        // Picks only colliders on the House layer within 1000 units and resolves them through
        // their CustomMesh. Unlike CheckRayObj, it does not consider models.
        var ray = camera23D.ScreenPointToRay(mouse_pos);
        RaycastHit hit;
        int layerMask = 1 << LayerMask.NameToLayer("House");
        if (Physics.Raycast(ray, out hit, 1000f, layerMask))
        {
            Transform obj = hit.transform;
            if (obj != null)
            {
                CustomMesh mesh = obj.GetComponent<CustomMesh>();
                if (mesh != null)
                {
                    var temp_hit = doctrl.FindDrawObj3D(mesh);
                    if (temp_hit != null)
                    {
                        return temp_hit;
                    }
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Picks the first collider under the screen point within 1000 units on the model viewer's
    /// mask. A ModelAttrModifier is resolved to the ModelGroupCtl that carries an ID and then to
    /// that group's draw object; if that succeeds, it wins. Otherwise a CustomMesh on the same
    /// transform is tried. Returns null when nothing maps to a draw object.
    /// </summary>
    private DrawObjs.DrawObjPerspective CheckRayObj(Vector3 mouse_pos)
    {
        var ray = camera23D.ScreenPointToRay(mouse_pos);
        RaycastHit hit;
        int layerMask = (int)ModelViewer.ActivateModelViewer.maskLayer;
        if (Physics.Raycast(ray, out hit, 1000f, layerMask))
        {
            Transform obj = hit.transform;
            if (obj != null)
            {
                ModelAttrModifier attr = obj.GetComponent<ModelAttrModifier>();
                if (attr != null)
                {
                    var group = attr.modelGroupCtl?.GetHaveIDModelGroupCtl();
                    if (group != null)
                    {
                        var temp_hit = doctrl.FindDrawObj3D(group);
                        if (temp_hit != null)
                        {
                            return temp_hit;
                        }
                    }
                }
                CustomMesh mesh = obj.GetComponent<CustomMesh>();
                if (mesh != null)
                {
                    var temp_hit = doctrl.FindDrawObj3D(mesh);
                    if (temp_hit != null)
                    {
                        return temp_hit;
                    }
                }


            }
        }
        return null;
    }
    /// <summary>
    /// Same pick as the other CheckRayObj, but it always invokes action exactly once, passing the
    /// draw object and the raw component that was hit; either may be null. The CustomMesh check
    /// runs second, so when a transform carries both components, the mesh replaces the component
    /// argument, and it also replaces the draw object if it resolves.
    /// </summary>
    private void CheckRayObj(Vector3 mouse_pos, System.Action<DrawObjs.DrawObjPerspective, object> action)
    {
        DrawObjs.DrawObjPerspective p_result_1 = null;
        object p_result = null;
        var ray = camera23D.ScreenPointToRay(mouse_pos);
        RaycastHit hit;
        int layerMask = (int)ModelViewer.ActivateModelViewer.maskLayer;
        if (Physics.Raycast(ray, out hit, 1000f, layerMask))
        {
            Transform obj = hit.transform;
            if (obj != null)
            {
                ModelAttrModifier attr = obj.GetComponent<ModelAttrModifier>();
                if (attr != null)
                {
                    p_result = attr;
                    var group = attr.modelGroupCtl?.GetHaveIDModelGroupCtl();
                    if (group != null)
                    {
                        var temp_hit = doctrl.FindDrawObj3D(group);
                        if (temp_hit != null)
                        {
                            p_result_1 = temp_hit;
                        }
                    }
                }
                CustomMesh mesh = obj.GetComponent<CustomMesh>();
                if (mesh != null)
                {
                    p_result = mesh;
                    var temp_hit = doctrl.FindDrawObj3D(mesh);
                    if (temp_hit != null)
                    {
                        p_result_1 = temp_hit;
                    }
                }
            }
        }
        action?.Invoke(p_result_1, p_result);
    }
    #endregion
    #region func

    /// <summary>
    /// Reusable holder for mesh selections. SetCurentChoose and CheckChooseState fill it and point
    /// curent_choose at it instead of at the picked object.
    /// </summary>
    DrawObjs.MeshObj3D temp_choose_mesh = new DrawObjs.MeshObj3D();

    #region state free/ctrl_camera
    void OnFreeDownOne()
    {
        _OnDown();
    }
    void OnFreeDragOne()
    {
        _OnDrag();
    }
    void OnFreeUpOne()
    {
        _OnUp();
    }
    /// <summary>
    /// Hit-testing on press. Control handles of the current selection take priority, and the object
    /// under the mouse is recorded in down_obj only when no handle was hit. As a result, pressing a
    /// handle never changes the selection on release.
    /// </summary>
    void _OnDown()
    {
        curent_choose_ctlsub = doctrl.CheckMousePosRayObjCtrl3D(curent_choose);
        if (curent_choose_ctlsub == null)
        {
            down_obj = CheckRayObj(Input.mousePosition);
        }
    }
    /// <summary>
    /// Any drag that reaches here in free state hands control to the camera, whether or not a
    /// handle was pressed. The release is then handled by OnCtrlCameraUpOne, so down_obj is not
    /// selected.
    /// </summary>
    void _OnDrag()
    {
        if (curent_choose_ctlsub != null)
        {
            if (curent_choose is DrawObjs.ModelObj3D)
            {
                SetState(Scene3DState.ctrl_camera);
            }
            else
            {
                SetState(Scene3DState.ctrl_camera);
            }
        }
        else
        {
            SetState(Scene3DState.ctrl_camera);
        }
    }
    /// <summary>
    /// Click completion. If the press hit a handle and the selection is a ModelDWObj3D holder, each
    /// sub whose ray_control_3D list contains that handle toggles its open/close state, provided
    /// the handle's type is open_close_dw. Otherwise down_obj goes to SetCurentChoose, which
    /// selects it, toggles it within a same-kind selection, or clears the selection when the click
    /// hit nothing.
    /// </summary>
    void _OnUp()
    {
        if (curent_choose_ctlsub != null)
        {
            DrawObjs.DrawObjPerspective curent_choose_temp = curent_choose;
            if (curent_choose_temp is DrawObjs.ModelDWObj3D)
            {
                var dw = curent_choose_temp as DrawObjs.ModelDWObj3D;
                if (dw != null)
                {
                    for (int i = 0; i < dw.subs.Count; i++)
                    {
                        if (dw.subs[i] != null && dw.subs[i].ray_control_3D.Contains(curent_choose_ctlsub) && curent_choose_ctlsub.type == DrawObjs.ControlPointType.open_close_dw)
                        {
                            dw.subs[i].ChangeOpenCloseState(null);
                        }
                    }
                }
            }
        }
        else
        {
            SetCurentChoose(down_obj, false);
            SetState(Scene3DState.free);
        }
    }
    #endregion

    #region state ctrl_camera

    void OnCtrlCameraDownOne()
    {
    }
    /// <summary>
    /// Camera gesture mapping. With no touches (mouse input) a drag pans, and one touch rotates.
    /// Two touches are classified by the dot product of their unit movement vectors: a positive
    /// value means both fingers move roughly the same way (under 90 degrees apart), which pans.
    /// Zero or negative is pinch zoom; this includes one finger standing still, because its
    /// normalized zero vector gives 0. Three or more touches do nothing here.
    /// </summary>
    void OnCtrlCameraDragOne(List<int> touch_ids)
    {
        if (Input.touchCount == 0)
        {
            CameraMove();
            return;
        }
        if (touch_ids.Count == 1)
        {
            CameraRotate();
            return;
        }
        else if (touch_ids.Count == 2)
        {
            Vector2 old_p_1 = oldTouchPos1.Value;
            Vector2 old_p_2 = oldTouchPos2.Value;

            Vector2 p_1 = curTouchPos1.Value;
            Vector2 p_2 = curTouchPos2.Value;

            Vector2 v_m_1 = p_1 - old_p_1;
            Vector2 v_m_2 = p_2 - old_p_2;

            float b = Vector2.Dot(v_m_1.normalized, v_m_2.normalized);
            if (b > 0)
            {
                OnMoveCamreaDragTwo();
            }
            else
            {
                OnZoomCameraDragTwo();
            }
        }
    }
    void OnMoveCamreaDragTwo()
    {
        CameraMove();
    }
    /// <summary>
    /// Pinch zoom scaled by scene depth. f is the old finger spacing divided by the new spacing, so
    /// spreading from 200 to 400 pixels gives f = 0.5. A ray through the old midpoint measures
    /// h_dis, the distance to the surface under the fingers, kept at 0.1 or more. cur_dis_forward
    /// shrinks by h_dis*(1-f) when spreading and grows by h_dis*(f-1) when pinching, so with h_dis
    /// = 4 the example moves the camera 2 units closer.
    /// </summary>
    void OnZoomCameraDragTwo()
    {
        Vector2 old_p_1 = oldTouchPos1.Value;
        Vector2 old_p_2 = oldTouchPos2.Value;

        Vector2 p_1 = curTouchPos1.Value;
        Vector2 p_2 = curTouchPos2.Value;


        float old_dis = Vector2.Distance(old_p_1, old_p_2);
        float dis = Vector2.Distance(p_1, p_2);
        float f = old_dis / dis;
        Vector2 p = (old_p_1 + old_p_2) * 0.5f;

        Ray ray = camera23D.ScreenPointToRay(p);
        RaycastHit hit;
        int layerMask = (int)ModelViewer.ActivateModelViewer.maskLayer;
        if (Physics.Raycast(ray, out hit, 1000f, layerMask))
        {
            var h_dis = Vector3.Distance(camera23D.transform.position, hit.point);
            if (h_dis < 0.1f)
            {
                h_dis = 0.1f;
            }
            if (cur_dis_forward > 0)
            {
                if (f < 1)
                {
                    cur_dis_forward -= h_dis * (1 - f);
                }
                else if (f > 1)
                {
                    cur_dis_forward += h_dis * (f - 1);
                }
            }
            else
            {
                if (f < 1)
                {
                    cur_dis_forward -= h_dis * (1 - f);
                }
                else if (f > 1)
                {
                    cur_dis_forward += h_dis * (f - 1);
                }
            }
        }
        else
        {
            // With nothing under the fingers, a fixed rate is used: move_speed*20 = 6 units per
            // unit of (f-1), so f = 0.5 moves the camera 3 units closer.
            cur_dis_forward += move_speed * 20 * (f - 1);
        }
        CheckCamera();
    }
    /// <summary>
    /// Leaves camera control only when no contacts remain, so the next press starts again in free
    /// state and can pick objects.
    /// </summary>
    void OnCtrlCameraUpOne(List<int> touch_ids)
    {
        if (touch_ids.Count == 0)
        {
            SetState(Scene3DState.free);
        }
    }

    #endregion

    /// <summary>
    /// Widens the current selection to every draw object of the same kind that shares at least one
    /// entry of GetPrtObjs with it. It then merges their meshes or model groups into the matching
    /// holder and makes that holder the selection. Any other kind of selection is cleared. Every
    /// branch resets the state to free, and this method raises no OnActionChooseObj event.
    /// </summary>
    protected override void CheckChooseState()
    {
        if (curent_choose == null)
        {
            return;
        }
        if (curent_choose is DrawObjs.MeshObj3D)
        {
            DrawObjs.MeshObj3D cc = curent_choose as DrawObjs.MeshObj3D;
            if (cc != null)
            {
                List<object> temp_lsit = cc.GetPrtObjs();
                // t_1 collects the matching draw objects without duplicates; the check of each
                // candidate stops at its first shared entry.
                List<DrawObjs.MeshObj3D> t_1 = new List<DrawObjs.MeshObj3D>();
                foreach (var t in doctrl.meshobjs3d)
                {
                    DrawObjs.MeshObj3D cc1 = t.Value;
                    if (cc1 != null)
                    {
                        if (!t_1.Contains(cc1))
                        {
                            List<object> temp_lsit_1 = cc1.GetPrtObjs();
                            for (int i = 0; i < temp_lsit_1.Count; i++)
                            {
                                if (temp_lsit.Contains(temp_lsit_1[i]))
                                {
                                    t_1.Add(cc1);
                                    break;
                                }
                            }
                        }

                    }
                }
                List<CustomMesh> t_list = new List<CustomMesh>();
                for (int i = 0; i < t_1.Count; i++)
                {
                    if (t_1[i] != null)
                    {
                        t_list.AddRange(t_1[i].meshs);
                    }
                }
                temp_choose_mesh.SetData(t_list, t_1);

                curent_choose = temp_choose_mesh;
            }
            SetState(Scene3DState.free);
        }
        else if (curent_choose is DrawObjs.ModelObj3D)
        {
            DrawObjs.ModelObj3D cc = curent_choose as DrawObjs.ModelObj3D;
            if (cc != null)
            {
                List<object> temp_lsit = cc.GetPrtObjs();
                List<DrawObjs.ModelObj3D> t_1 = new List<DrawObjs.ModelObj3D>();
                for (int j = 0; j < doctrl.modelobjs3d.Count; j++)
                {

                    DrawObjs.ModelObj3D cc1 = doctrl.modelobjs3d[j];
                    if (cc1 != null)
                    {
                        if (!t_1.Contains(cc1))
                        {
                            List<object> temp_lsit_1 = cc1.GetPrtObjs();
                            for (int i = 0; i < temp_lsit_1.Count; i++)
                            {
                                if (temp_lsit.Contains(temp_lsit_1[i]))
                                {
                                    t_1.Add(cc1);
                                    break;
                                }
                            }
                        }

                    }
                }
                List<ModelGroupCtl> t_list = new List<ModelGroupCtl>();
                for (int i = 0; i < t_1.Count; i++)
                {
                    if (t_1[i] != null)
                    {
                        t_list.AddRange(t_1[i].list);
                    }
                }
                temp_choose_model.SetData(t_list, t_1);
                curent_choose = temp_choose_model;
            }
            SetState(Scene3DState.free);
        }
        else if (curent_choose is DrawObjs.ModelDWObj3D)
        {
            DrawObjs.ModelDWObj3D cc = curent_choose as DrawObjs.ModelDWObj3D;
            if (cc != null)
            {
                List<object> temp_lsit = cc.GetPrtObjs();
                List<DrawObjs.ModelDWObj3D> t_1 = new List<DrawObjs.ModelDWObj3D>();
                foreach (var t in doctrl.modeldwobjs3d)
                {
                    DrawObjs.ModelDWObj3D cc1 = t.Value;
                    if (cc1 != null)
                    {
                        if (!t_1.Contains(cc1))
                        {
                            List<object> temp_lsit_1 = cc1.GetPrtObjs();
                            for (int i = 0; i < temp_lsit_1.Count; i++)
                            {
                                if (temp_lsit.Contains(temp_lsit_1[i]))
                                {
                                    t_1.Add(cc1);
                                    break;
                                }
                            }
                        }

                    }
                }
                temp_choose_model_dw.SetData(t_1);
                curent_choose = temp_choose_model_dw;
            }
            SetState(Scene3DState.free);
        }
        else if (curent_choose is DrawObjs.ModelPCObj3D)
        {
            DrawObjs.ModelPCObj3D cc = curent_choose as DrawObjs.ModelPCObj3D;
            if (cc != null)
            {
                List<object> temp_lsit = cc.GetPrtObjs();
                List<DrawObjs.ModelPCObj3D> t_1 = new List<DrawObjs.ModelPCObj3D>();
                for (int j = 0; j < doctrl.modelpcobjs3d.Count; j++)
                {
                    DrawObjs.ModelPCObj3D cc1 = doctrl.modelpcobjs3d[j];
                    if (cc1 != null)
                    {
                        if (!t_1.Contains(cc1))
                        {
                            List<object> temp_lsit_1 = cc1.GetPrtObjs();
                            for (int i = 0; i < temp_lsit_1.Count; i++)
                            {
                                if (temp_lsit.Contains(temp_lsit_1[i]))
                                {
                                    t_1.Add(cc1);
                                    break;
                                }
                            }
                        }

                    }
                }
                temp_choose_model_pc.SetData(t_1);
                curent_choose = temp_choose_model_pc;
            }
            SetState(Scene3DState.free);
        }
        else
        {
            SetCurentChoose(null, false);
            SetState(Scene3DState.free);
        }
    }
    public override void ClearChooseObj()
    {
        SetCurentChoose(null, false);
    }
    /// <summary>
    /// Central selection update. A null obj clears the selection. When nothing is selected, or obj
    /// differs in type from the selection, obj is loaded alone into its kind's holder and replaces
    /// the previous selection. When obj matches the selection's type, it is toggled in the holder's
    /// subs list, giving multi-select: added if absent, removed if present. If that list becomes
    /// empty, the selection is cleared. b_clear forces the replace path by clearing first. Early
    /// returns skip the re-centering and the event at the end.
    /// </summary>
    void SetCurentChoose(DrawObjs.DrawObjPerspective obj, bool b_clear = false)
    {
        if (b_clear)
        {
            curent_choose = null;
        }
        if (obj == null)
        {
            curent_choose = null;
        }
        else if (curent_choose == null || obj.GetType() != curent_choose.GetType())
        {
            if (obj is DrawObjs.ModelObj3D)
            {
                DrawObjs.ModelObj3D _o = obj as DrawObjs.ModelObj3D;
                temp_choose_model.SetData(_o.list, new List<DrawObjs.ModelObj3D>() { _o });
                curent_choose = temp_choose_model;
            }
            else if (obj is DrawObjs.MeshObj3D)
            {
                DrawObjs.MeshObj3D _o = obj as DrawObjs.MeshObj3D;
                temp_choose_mesh.SetData(_o.meshs, new List<DrawObjs.MeshObj3D>() { _o });
                curent_choose = temp_choose_mesh;
            }
            else if (obj is DrawObjs.ModelDWObj3D)
            {
                DrawObjs.ModelDWObj3D _o = obj as DrawObjs.ModelDWObj3D;
                temp_choose_model_dw.SetData(new List<DrawObjs.ModelDWObj3D>() { _o });
                curent_choose = temp_choose_model_dw;
            }
            else if (obj is DrawObjs.ModelPCObj3D)
            {
                DrawObjs.ModelPCObj3D _o = obj as DrawObjs.ModelPCObj3D;
                temp_choose_model_pc.SetData(new List<DrawObjs.ModelPCObj3D>() { _o });
                curent_choose = temp_choose_model_pc;
            }
        }
        else if (obj is DrawObjs.ModelObj3D)
        {
            DrawObjs.ModelObj3D curent_choose_model = curent_choose as DrawObjs.ModelObj3D;
            DrawObjs.ModelObj3D model = obj as DrawObjs.ModelObj3D;
            List<DrawObjs.ModelObj3D> objs = curent_choose_model.subs;
            if (objs == null)
            {
                return;
            }
            // For ModelObj3D holders, a holder whose CheckDraw fails has its subs emptied before
            // the toggle, so the clicked model ends up the only one selected.
            if (curent_choose_model != null)
            {
                if (!curent_choose_model.CheckDraw())
                {
                    objs.Clear();
                }
            }
            if (objs.Contains(model))
            {
                objs.Remove(model);
            }
            else
            {
                objs.Add(model);
            }
            // The holder's model groups are rebuilt from all remaining subs, so the combined
            // selection covers every picked model.
            if (objs.Count != 0)
            {
                List<ModelGroupCtl> t_list = new List<ModelGroupCtl>();
                for (int i = 0; i < objs.Count; i++)
                {
                    if (objs[i] != null)
                    {
                        t_list.AddRange(objs[i].list);
                    }
                }
                curent_choose_model.SetData(t_list, objs);
                curent_choose = curent_choose_model;
            }
            else
            {
                curent_choose = null;
            }
        }
        else if (obj is DrawObjs.MeshObj3D)
        {
            // Mesh selections toggle the same way, but without the CheckDraw reset.
            DrawObjs.MeshObj3D curent_choose_obj = curent_choose as DrawObjs.MeshObj3D;
            DrawObjs.MeshObj3D mesh = obj as DrawObjs.MeshObj3D;
            if (curent_choose_obj == null || mesh == null)
            {
                return;
            }
            List<DrawObjs.MeshObj3D> objs = curent_choose_obj.subs;
            if (objs == null)
            {
                return;
            }
            if (objs.Contains(mesh))
            {
                objs.Remove(mesh);
            }
            else
            {
                objs.Add(mesh);
            }
            if (objs.Count != 0)
            {
                List<CustomMesh> t_list = new List<CustomMesh>();
                for (int i = 0; i < objs.Count; i++)
                {
                    if (objs[i] != null)
                    {
                        t_list.AddRange(objs[i].meshs);
                    }
                }
                curent_choose_obj.SetData(t_list, objs);
                curent_choose = curent_choose_obj;
            }
            else
            {
                curent_choose = null;
            }
        }
        else if (obj is DrawObjs.ModelDWObj3D)
        {
            DrawObjs.ModelDWObj3D curent_choose_model = curent_choose as DrawObjs.ModelDWObj3D;
            DrawObjs.ModelDWObj3D model = obj as DrawObjs.ModelDWObj3D;
            if (curent_choose_model == null || model == null)
            {
                return;
            }
            List<DrawObjs.ModelDWObj3D> objs = curent_choose_model.subs;
            if (objs == null)
            {
                return;
            }
            if (curent_choose_model != null)
            {
                if (!curent_choose_model.CheckDraw())
                {
                    objs.Clear();
                }
            }
            if (objs.Contains(model))
            {
                objs.Remove(model);
            }
            else
            {
                objs.Add(model);
            }
            if (objs.Count != 0)
            {
                curent_choose_model.SetData(objs);
                curent_choose = curent_choose_model;
            }
            else
            {
                curent_choose = null;
            }
        }
        else if (obj is DrawObjs.ModelPCObj3D)
        {
            DrawObjs.ModelPCObj3D curent_choose_model = curent_choose as DrawObjs.ModelPCObj3D;
            DrawObjs.ModelPCObj3D model = obj as DrawObjs.ModelPCObj3D;
            if (curent_choose_model == null || model == null)
            {
                return;
            }
            List<DrawObjs.ModelPCObj3D> objs = curent_choose_model.subs;
            if (objs == null)
            {
                return;
            }
            if (curent_choose_model != null)
            {
                if (!curent_choose_model.CheckDraw())
                {
                    objs.Clear();
                }
            }
            if (objs.Contains(model))
            {
                objs.Remove(model);
            }
            else
            {
                objs.Add(model);
            }
            if (objs.Count != 0)
            {
                curent_choose_model.SetData(objs);
                curent_choose = curent_choose_model;
            }
            else
            {
                curent_choose = null;
            }
        }
        // Runs after every completed change, so the orbit pivot follows the new selection before
        // listeners are notified.
        InitChooseObjCenter();
        OnActionChooseObj?.Invoke(curent_choose);
    }
    /// <summary>
    /// Re-centers the orbit on the selection's anchor after the UI changes it, without moving the
    /// camera.
    /// </summary>
    public void OnChangeModelAnchorByUI()
    {
        InitChooseObjCenter();
    }
    /// <summary>
    /// Sets rotate_center to the selection's anchor, or to house_center when nothing is selected.
    /// It then recomputes the rig offsets from the current camera pose, so the camera stays where
    /// it is and only the orbit pivot changes.
    /// </summary>
    private void InitChooseObjCenter()
    {
        if (curent_choose == null)
        {
            rotate_center = house_center;
        }
        else
        {
            rotate_center = curent_choose.GetAnchor();
        }
        InitDiss();
    }
    #endregion
    /// <summary>
    /// Stores the state and notifies listeners; every transition is accepted.
    /// </summary>
    public void SetState(Scene3DState state)
    {
        this.state = state;
        OnActionChangeState?.Invoke(this.state);
    }
    #region ctrl event
    /// <summary>
    /// Touch and left mouse events share the same press, drag and release handlers.
    /// </summary>
    public override void ActionTouchOneDown(PointerEventData eventData, List<int> touch_ids)
    {
        OnPointerDownOne(touch_ids);
        SetRotateCenterDis();
    }
    public override void ActionTouchOneDrag(PointerEventData eventData, List<int> touch_ids)
    {
        OnDragOne(touch_ids);
    }
    public override void ActionTouchOneUp(PointerEventData eventData, List<int> touch_ids)
    {
        OnPointerUpOne(touch_ids);
    }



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

    public override void ActionMouseCenterDown(PointerEventData eventData, List<int> touch_ids)
    {
    }
    public override void ActionMouseCenterDrag(PointerEventData eventData, List<int> touch_ids)
    {
    }
    public override void ActionMouseCenterUp(PointerEventData eventData, List<int> touch_ids)
    {

    }




    /// <summary>
    /// The right button only records positions; it neither changes the state nor picks.
    /// </summary>
    public override void ActionMouseRightDown(PointerEventData eventData, List<int> touch_ids)
    {
        UpdateCurOldTouchPosition(touch_ids);
        SetRotateCenterDis();
    }
    /// <summary>
    /// Right mouse drag always orbits, regardless of state. It uses the same rule as OnDragOne of
    /// rebasing and skipping when the contact count changes.
    /// </summary>
    public override void ActionMouseRightDrag(PointerEventData eventData, List<int> touch_ids)
    {
        UpdateCurTouchPosition(touch_ids);

        if (old_touch_num != touch_ids.Count)
        {
            old_touch_num = touch_ids.Count;
            UpdateOldTouchPosition();
            return;
        }
        else
        {
            //先采用旋转
            CameraRotate();
        }
        UpdateOldTouchPosition();
    }
    public override void ActionMouseRightUp(PointerEventData eventData, List<int> touch_ids)
    {

    }
    public override void ActionScroll(PointerEventData eventData)
    {
        OnScroll(eventData);
    }
    #endregion
    #region ctrl ui
    /// <summary>
    /// Toggles full screen. free or ctrl_camera go to fill_screen, and fill_screen or
    /// fill_screen_ui return to free. Any other state leaves the call without effect.
    /// </summary>
    public override void ChangeFillScreen()
    {
        if (state != Scene3DState.free && state != Scene3DState.ctrl_camera && state != Scene3DState.fill_screen
            && state != Scene3DState.fill_screen_ui)
        {
            return;
        }
        if (state == Scene3DState.free || state == Scene3DState.ctrl_camera)
        {
            SetState(Scene3DState.fill_screen);
        }
        else
        {
            SetState(Scene3DState.free);
        }
    }
    public override void OnHistory()
    {
        ClearChooseObj();
    }

    public override void CtrlJuZhong()
    {

    }
    public override void CtrlChaoXiang()
    {

    }
    /// <summary>
    /// Deletes the selection. A model selection is cleared only when Delete reports success. For a
    /// mesh selection, every non-null mesh is asked to delete its business model, and house data is
    /// refreshed if at least one succeeded; the selection itself stays in place. Other kinds are
    /// ignored.
    /// </summary>
    public override void CtrlShanChu()
    {

        if (curent_choose == null)
        {
            return;
        }

        if (curent_choose is DrawObjs.ModelObj3D)
        {
            if (curent_choose.Delete())
            {
                SetCurentChoose(null, false);
                OnChangeModel();
            }
        }
        else if (curent_choose is DrawObjs.MeshObj3D)
        {
            DrawObjs.MeshObj3D cc = curent_choose as DrawObjs.MeshObj3D;
            if (cc == null)
            {
                return;
            }
            bool t_b = false;
            for (int i = 0; i < cc.meshs.Count; i++)
            {
                if (cc.meshs[i] == null)
                {
                    continue;
                }
                if (cc.meshs[i].DeleteBusinessModel())
                {
                    t_b = true;
                }
            }
            if (t_b)
            {
                OnChangeHouseData();

            }
        }
    }
    /// <summary>
    /// Rotates the selection. A model uses its own Rotate and reports a change only on success. A
    /// mesh selection steps each non-null mesh's rotate value and reports a change if there was at
    /// least one such mesh.
    /// </summary>
    public override void CtrlRotate()
    {
        if (curent_choose == null)
        {
            return;
        }

        if (curent_choose is DrawObjs.ModelObj3D)
        {
            DrawObjs.ModelObj3D cc = curent_choose as DrawObjs.ModelObj3D;
            if (cc != null)
            {
                if (cc.Rotate())
                {
                    OnChangeModel();
                }
            }
        }
        else if (curent_choose is DrawObjs.MeshObj3D)
        {
            bool t_b = false;
            DrawObjs.MeshObj3D cc = curent_choose as DrawObjs.MeshObj3D;
            for (int i = 0; i < cc.meshs.Count; i++)
            {
                if (cc.meshs[i] != null)
                {
                    cc.meshs[i].AddValueRotate();
                    t_b = true;
                }
            }
            if (t_b)
            {
                OnChangeHouseData();
            }
        }
    }
    public override void CtrlFuWei()
    {
        OnFuWei();
    }
    /// <summary>
    /// Mirroring applies to model selections only.
    /// </summary>
    public override void CtrlMirror()
    {
        if (curent_choose == null)
        {
            return;
        }

        if (curent_choose is DrawObjs.ModelObj3D)
        {
            DrawObjs.ModelObj3D cc = curent_choose as DrawObjs.ModelObj3D;
            if (cc != null)
            {
                if (cc.CtrlMirror())
                {
                    OnChangeModel();
                }
            }
        }
    }
    /// <summary>
    /// Duplicates the selected model next to the original. Positions are in millimeters: the bounds
    /// center is shifted along the model's right axis by its zoomWidth and then divided by 1000.
    /// For example, an 800 mm wide model centered at x = 2000 mm, with right along +X, gets a copy
    /// centered near x = 2.8 m. The copy keeps the model's facing, and a timestamp serves as
    /// json_id.
    /// </summary>
    public override void CtrlCopy()
    {
        if (curent_choose == null)
        {
            return;
        }
        if (curent_choose is DrawObjs.ModelObj3D)
        {
            DrawObjs.ModelObj3D model = curent_choose as DrawObjs.ModelObj3D;
            if (model != null)
            {
                Vector3 _pos = (model.GetBoundsCenterMM() + model.right * model.zoomWidth) / 1000f;
                Vector3 _rot = Quaternion.LookRotation(model.forward, Vector3.up).eulerAngles;
                ModelClass.FCL fcl = model.GetFCLOnEditorDZG();
                long json_id = CommFun.CommFuns.GetTimeStampForDateTime(DateTime.Now);

                JsonConvertModel.Instance.AddFCL(fcl, null, _pos, true,
                    (oldRoot, root, lists) =>
                    {
                        // Once loading yields objects, the new model is moved from its loaded
                        // center to the target point and rotated. The change is reported, and the
                        // new model becomes the sole selection before CheckChooseState widens it
                        // to related objects.
                        if (lists.Count != 0)
                        {
                            DrawObjs.ModelObj3D new_model = new DrawObjs.ModelObj3D(lists);

                            Vector3 old_center = new_model.GetBoundsCenterMM() / 1000f;
                            new_model.Adsorption(old_center, _pos - old_center, Quaternion.Euler(_rot.x, _rot.y, _rot.z));
                            OnChangeModel();
                            SetCurentChoose(new_model, true);
                            CheckChooseState();
                        }
                    },
                    false, json_id, false, null, null
                );
            }
        }
    }
    /// <summary>
    /// Asks for confirmation in a dialog before clearing custom data on a mesh selection. The
    /// selection is read when the user confirms, not when the dialog opens, so a selection change
    /// in between affects which meshes are cleared. A confirmed clear also empties the selection.
    /// </summary>
    public override void CtrlClearCustom()
    {
        UIMgr.Instance.Open("AffirmFrameView", false, (obj) =>
        {
            obj.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("139"), (b) =>
            {
                if (b)
                {
                    if (curent_choose == null)
                    {
                        return;
                    }

                    if (curent_choose is DrawObjs.MeshObj3D)
                    {
                        DrawObjs.MeshObj3D cc = curent_choose as DrawObjs.MeshObj3D;
                        if (cc != null)
                        {
                            if (cc.CtrlClearCustom(info))
                            {
                                SetCurentChoose(null, false);
                                OnChangeHouseData();
                            }
                        }
                    }
                }

            });
        });
    }
    /// <summary>
    /// Selects the sibling meshes of every selected mesh. Siblings from FindBortherMesh are merged
    /// without duplicates, and each is mapped to its draw object. The first one found replaces the
    /// selection (b_clear true), and the rest are toggled into it through SetCurentChoose.
    /// </summary>
    public override void CtrlChooseAll()
    {
        if (curent_choose == null)
        {
            return;
        }
        if (curent_choose is DrawObjs.MeshObj3D)
        {
            DrawObjs.MeshObj3D cc = curent_choose as DrawObjs.MeshObj3D;
            if (cc != null)
            {
                List<CustomMesh> t_cms = new List<CustomMesh>();
                for (int i = 0; i < cc.meshs.Count; i++)
                {
                    CustomMesh c_mesh = cc.meshs[i];
                    if (c_mesh == null)
                    {
                        continue;
                    }
                    List<CustomMesh> cms = c_mesh.FindBortherMesh();
                    for (int j = 0; j < cms.Count; j++)
                    {
                        if (!t_cms.Contains(cms[j]))
                        {
                            t_cms.Add(cms[j]);
                        }
                    }
                }
                bool b = true;
                for (int i = 0; i < t_cms.Count; i++)
                {
                    if (t_cms[i] == null)
                    {
                        continue;
                    }
                    var temp = doctrl.FindDrawObj3D(t_cms[i]);
                    if (temp != null)
                    {
                        SetCurentChoose(temp, b);
                        b = false;
                    }
                }
            }
        }
    }

    public override void CtrlCancel()
    {
        SetCurentChoose(null, false);
    }
    /// <summary>
    /// Groups the selected plane meshes for texture filling. The outer key is the owning
    /// PlaneMeshKit, the inner key is the product texture ID from GetProductTextureID(0), and the
    /// value lists the planes using it. Non-plane meshes, jigsaw planes, and planes without an
    /// owner or a texture ID are skipped, and each plane appears once per list. Returns null when
    /// the selection is not a mesh selection, and may return an empty dictionary.
    /// </summary>
    private System.Collections.Generic.Dictionary<PlaneMeshKit, System.Collections.Generic.Dictionary<long, List<CustomPlaneMesh>>> GetFillUVMeshDic()
    {
        if (curent_choose == null)
        {
            return null;
        }
        DrawObjs.MeshObj3D cc = curent_choose as DrawObjs.MeshObj3D;
        if (cc == null)
        {
            return null;
        }
        var dic = new System.Collections.Generic.Dictionary<PlaneMeshKit, System.Collections.Generic.Dictionary<long, List<CustomPlaneMesh>>>();
        for (int i = 0; i < cc.meshs.Count; i++)
        {
            if (cc.meshs[i] == null)
            {
                continue;
            }
            if (!(cc.meshs[i] is CustomPlaneMesh))
            {
                continue;
            }
            CustomPlaneMesh plane = cc.meshs[i] as CustomPlaneMesh;
            if (plane == null || plane.belong_ == null)
            {
                continue;
            }
            if (plane.CheckIsJigsaw())
            {
                continue;
            }
            var belong = plane.belong_;
            if (belong == null)
            {
                continue;
            }
            var productid = plane.GetProductTextureID(0);
            if (productid == null)
            {
                continue;
            }
            long id = productid.Value;
            if (dic.ContainsKey(belong))
            {
                if (dic[belong].ContainsKey(id))
                {
                    if (!dic[belong][id].Contains(plane))
                    {
                        dic[belong][id].Add(plane);
                    }
                }
                else
                {
                    dic[belong].Add(id, new List<CustomPlaneMesh>() { plane });
                }
            }
            else
            {
                var temp_dic_ = new System.Collections.Generic.Dictionary<long, List<CustomPlaneMesh>>();
                temp_dic_.Add(id, new List<CustomPlaneMesh>() { plane });
                dic.Add(belong, temp_dic_);
            }
        }
        return dic;
    }
    /// <summary>
    /// 产品填充选择mesh
    /// </summary>
    public override void CtrlFillUV()
    {
        var dic = GetFillUVMeshDic();
        if (dic == null)
        {
            return;
        }
        if (dic.Count == 0)
        {
            return;
        }
        // Each kit fills UV info for its own texture groups. House data is refreshed once after
        // all kits, and not at all when there was nothing to fill.
        foreach (var llss in dic)
        {
            PlaneMeshKit m = llss.Key;
            if (m == null)
            {
                continue;
            }
            m.FillUVInfo(llss.Value);
        }
        OnChangeHouseData();
    }
    /// <summary>
    /// 撤销产品填充选择mesh
    /// </summary>
    public override void CtrlUnFillUV()
    {
        var dic = GetFillUVMeshDic();
        if (dic == null)
        {
            return;
        }
        if (dic.Count == 0)
        {
            return;
        }
        // Same grouping and flow as CtrlFillUV, but each kit restores default UV info for its
        // planes.
        foreach (var llss in dic)
        {
            PlaneMeshKit m = llss.Key;
            if (m == null)
            {
                continue;
            }
            m.DefaultUVInfo(llss.Value);
        }
        OnChangeHouseData();
    }
    /// <summary>
    /// 模型组合
    /// </summary>
    public override void CtrlGroup()
    {
        if (curent_choose == null)
        {
            return;
        }
        if (curent_choose is DrawObjs.ModelObj3D)
        {
            DrawObjs.ModelObj3D cc = curent_choose as DrawObjs.ModelObj3D;
            if (cc != null)
            {
                cc.CtrlGroup();
                // After CtrlGroup, the model's draw object is removed from doctrl before the model
                // change is reported; ungrouping below follows the same order.
                doctrl.RemoveModelDrawObjs(cc);
                OnChangeModel();
            }
        }
    }
    /// <summary>
    /// 模型组合撤销
    /// </summary>
    public override void CtrlUnGroup()
    {
        if (curent_choose == null)
        {
            return;
        }
        if (curent_choose is DrawObjs.ModelObj3D)
        {
            DrawObjs.ModelObj3D cc = curent_choose as DrawObjs.ModelObj3D;
            if (cc != null)
            {
                cc.CtrlUpGroup();
                doctrl.RemoveModelDrawObjs(cc);
                OnChangeModel();
            }
        }
    }
    /// <summary>
    /// 组合保存-保存的方案
    /// </summary>
    /// <param name="UICaptureScreenBefore"></param>
    /// <param name="UICaptureScreenAfter"></param>
    public override void CtrlSaveGroup(System.Action UICaptureScreenBefore, System.Action UICaptureScreenAfter)
    {
        if (curent_choose == null)
        {
            return;
        }
        if (curent_choose is DrawObjs.ModelObj3D)
        {
            DrawObjs.ModelObj3D cc = curent_choose as DrawObjs.ModelObj3D;
            if (cc == null)
            {
                return;
            }
            // Saving stops early when the model reports it cannot be saved as a group.
            if (!cc.CheckCanSaveGroup())
            {
                return;
            }
            // Shared by both capture callbacks. It records each model group's active state before
            // the capture hides it, so capture_after can restore that state. The ContainsKey guard
            // keeps the first recorded state when a group appears under several draw objects.
            Dictionary<ModelGroupCtl, bool> dic = new Dictionary<ModelGroupCtl, bool>();
            // Before capturing, this sets b_screenshots_ing, lets the UI prepare, and hides
            // doctrl.mng. It then shows only the model groups belonging to the selection and hides
            // every other group.
            System.Action capture_before = () =>
            {
                //截图开始
                b_screenshots_ing = true;
                UICaptureScreenBefore?.Invoke();
                //房间模型
                if (doctrl != null)
                {
                    if (doctrl.mng != null)
                    {
                        doctrl.mng.gameObject.SetActive(false);
                    }

                    for (int i = 0; i < doctrl.modelobjs3d.Count; i++)
                    {
                        if (doctrl.modelobjs3d[i] != null && doctrl.modelobjs3d[i].list != null)
                        {
                            for (int j = 0; j < doctrl.modelobjs3d[i].list.Count; j++)
                            {
                                if (doctrl.modelobjs3d[i].list[j] == null)
                                {
                                    continue;
                                }
                                if (dic.ContainsKey(doctrl.modelobjs3d[i].list[j]))
                                {
                                    continue;
                                }
                                dic.Add(doctrl.modelobjs3d[i].list[j], doctrl.modelobjs3d[i].list[j].gameObject.activeSelf);
                                if (cc.list.Contains(doctrl.modelobjs3d[i].list[j]))
                                {
                                    doctrl.modelobjs3d[i].list[j].gameObject.SetActive(true);
                                }
                                else
                                {
                                    doctrl.modelobjs3d[i].list[j].gameObject.SetActive(false);
                                }
                            }
                        }
                    }
                }
            };
            // Undoes capture_before: clears the flag, restores the UI and doctrl.mng, returns
            // every recorded group to its saved active state, and empties the record.
            System.Action capture_after = () =>
            {
                b_screenshots_ing = false;
                UICaptureScreenAfter?.Invoke();
                //房间模型
                if (doctrl?.mng != null)
                {
                    doctrl?.mng.gameObject.SetActive(true);
                }

                foreach (var tt in dic)
                {
                    if (tt.Key == null)
                    {
                        continue;
                    }
                    tt.Key.gameObject.SetActive(tt.Value);
                }
                dic.Clear();
            };
            // The model's zoom dimensions are passed as the width, height and thickness of the
            // saved scheme.
            int wid = cc.zoomWidth;
            int hei = cc.zoomHigh;
            int thi = cc.zoomThick;
            UITool.SaveGroupModel.SaveScheme(camera23D, null, cc.list, capture_before, capture_after, (com) =>
            {
            }, null, wid, hei, thi);
        }
    }
    /// <summary>
    /// 截图自定义mesh获取业务数据
    /// </summary>
    /// <param name="UICaptureScreenBefore"></param>
    /// <param name="UICaptureScreenAfter"></param>
    public override void CtrlExtractCustom(System.Action UICaptureScreenBefore, System.Action UICaptureScreenAfter)
    {
        if (curent_choose == null)
        {
            return;
        }
        DrawObjs.MeshObj3D cc = curent_choose as DrawObjs.MeshObj3D;
        if (cc == null)
        {
            return;
        }
        // Only a mesh selection with no subs list, or with exactly one picked sub, is accepted.
        if (!(cc.subs == null || cc.subs.Count == 1))
        {
            return;
        }
        Data.House.Client.CPlane cp = null;
        CustomMesh temp_mesh = null;
        // Uses the first mesh of the holder, falling back to the first mesh of its single sub.
        if (cc.meshs != null && cc.meshs.Count > 0)
        {
            temp_mesh = cc.meshs[0];
        }
        else if (cc.subs != null && cc.subs.Count > 0 && cc.subs[0] != null && cc.subs[0].meshs != null && cc.subs[0].meshs.Count > 0)
        {
            temp_mesh = cc.subs[0].meshs[0];
        }
        if (temp_mesh == null)
        {
            return;
        }
        PlaneMeshKit kit = temp_mesh.GetMngByParents<PlaneMeshKit>();
        // Continues only when the mesh's parent kit has plane data with at least one custom entry
        // and its zoom_jgg_list2 outline passes the rectangle check with 4 points.
        if (kit != null && kit.data != null && kit.data.customs.Count > 0)
        {
            cp = kit.data;
            if (cp == null)
            {
                return;
            }
            //这个面要是方向的
            if (Mng.Plane.Check.CheckIsRect(kit.zoom_jgg_list2, 4))
            {
                // The caller's capture hooks are wrapped so the camera is posed in front of the
                // plane before the capture and restored after it.
                System.Action UICaptureScreenBefore_ = () =>
                {
                    UICaptureScreenBefore?.Invoke();
                    TakeUIOnCaptureScreenBefore(kit);
                };
                System.Action UICaptureScreenAfter_ = () =>
                {
                    UICaptureScreenAfter?.Invoke();
                    TakeUIOnCaptureScreenAfter();
                };
                // Width and height are the outline's bounding box, rounded to whole units;
                // thickness is 0.
                int wid = Mathf.RoundToInt(kit.zoom_jgg_maxx - kit.zoom_jgg_minx);
                int hei = Mathf.RoundToInt(kit.zoom_jgg_maxy - kit.zoom_jgg_miny);
                int thi = 0;
                UITool.SaveCustomCombinationPlaneData.SaveScheme(camera23D, null, kit.zoom_jgg_list2, CustomCombination.CustomCombinationBelongType.wall, cp,
                    UICaptureScreenBefore_, UICaptureScreenAfter_, null, OnChangeIDCallBack, wid, hei, thi);
            }
        }
    }
    /// <summary>
    /// Called by the save with the new and old IDs. It replaces oldid with newid in the house data,
    /// and returns without doing anything if doctrl, mng, info or data is missing.
    /// </summary>
    private void OnChangeIDCallBack(long newid, long oldid)
    {
        if (doctrl == null)
        {
            return;
        }
        if (doctrl.mng == null)
        {
            return;
        }
        var info = doctrl.mng.info;
        if (info == null)
        {
            return;
        }
        var data = info.data;
        if (data == null)
        {
            return;
        }
        data.ReplaceID(oldid, newid);
    }
    /// <summary>
    /// Poses the camera for a straight-on orthographic shot of one plane. It saves the current
    /// camera pose, detaches the kit from its parent, and then hides doctrl.mng.
    /// TakeUIOnCaptureScreenAfter must follow to undo each of these steps, because it relies on the
    /// saved pose and save_capture_kit.
    /// </summary>
    private void TakeUIOnCaptureScreenBefore(PlaneMeshKit kit)
    {
        if (kit == null)
        {
            return;
        }
        if (camera23D == null || camera23D.transform == null)
        {
            return;
        }
        save_capture_kit = kit;
        //正交
        camera23D.orthographic = true;
        ////正对着
        this.save_capture_camera_euler = camera23D.transform.eulerAngles;
        save_capture_camera_pos = camera23D.transform.position;
        //位置
        kit.transform.parent = null;
        doctrl?.mng?.gameObject?.SetActive(false);
        // The framed region covers the plane outline plus every cut template outline, in
        // millimeters.
        List<Vector2> list_v2 = new List<Vector2>();
        list_v2.AddRange(kit.zoom_jgg_list2);
        for (int i = 0; i < kit.zdys_cut.Count; i++)
        {
            if (kit.zdys_cut[i] == null)
            {
                continue;
            }
            list_v2.AddRange(kit.zdys_cut[i].template_outs);
        }
        int minx = Mathf.RoundToInt(GeometryHelper.GetMinX(list_v2));
        int maxx = Mathf.RoundToInt(GeometryHelper.GetMaxX(list_v2));
        int miny = Mathf.RoundToInt(GeometryHelper.GetMinY(list_v2));
        int maxy = Mathf.RoundToInt(GeometryHelper.GetMaxY(list_v2));
        //墙面范围加上一米
        float offset = 1000;
        float wid = maxx - minx + offset;
        float hei = maxy - miny + offset;
        // orthographicSize is half the visible height in meters, so the larger side is halved. For
        // example, a 4000 by 2800 mm region becomes 5000 by 3800 with the margin and gives a size
        // of 2.5. The size falls back to 5 when it comes out as zero.
        float size = Mathf.Max(wid, hei) / 1000f * 0.5f;
        if (size == 0)
        {
            size = 5f;
        }
        // The bounding-box center is mapped from the kit's 2D plane coordinates to world space and
        // scaled from millimeters to meters.
        Vector2 center_pos = new Vector2((float)(minx + maxx) * 0.5f, (float)(miny + maxy) * 0.5f);
        Vector3 center_pos_3d = kit.Vector2ToVector3(center_pos) / 1000f;
        Vector3 normal = kit.forward;
        if (camera23D == null || camera23D.transform == null)
        {
            return;
        }
        //根据面的方向求up
        Vector3 up = Vector3.up;
        var parent_belong = kit.belong?.GetMngByParents<PlaneMeshKit>();
        if (parent_belong != null)
        {
            up = parent_belong.forward;
        }
        else
        {
            // Without a parent kit, a plane facing straight up or down would make world up
            // parallel to the view direction, which leaves LookRotation without a defined roll.
            // World forward is used instead.
            if (GeometryHelper.CheckEqual(normal, Vector3.up, 1f) || GeometryHelper.CheckEqual(normal, Vector3.down, 1f))
            {
                up = Vector3.forward;
            }
        }

        // The camera sits 10 m out along the plane's normal and looks back along -normal.
        camera23D.transform.position = center_pos_3d + normal * 10f;
        camera23D.orthographicSize = size;
        camera23D.transform.eulerAngles = Quaternion.LookRotation(-normal, up).eulerAngles;
    }
    /// <summary>
    /// Restores perspective projection and the saved pose, then reattaches the kit under its belong
    /// transform and shows doctrl.mng again. The kit step is skipped when no kit was saved.
    /// </summary>
    private void TakeUIOnCaptureScreenAfter()
    {
        if (camera23D == null || camera23D.transform == null)
        {
            return;
        }

        //正交
        camera23D.orthographic = false;
        ////正对着
        camera23D.transform.eulerAngles = this.save_capture_camera_euler;
        //位置
        camera23D.transform.position = save_capture_camera_pos;



        if (save_capture_kit == null || save_capture_kit.transform == null)
        {
            return;
        }

        save_capture_kit.transform.parent = save_capture_kit.belong?.transform;
        doctrl?.mng?.gameObject?.SetActive(true);
    }
    #endregion
    #region camera
    /// <summary>
    /// 相机移动
    /// </summary>
    void CameraMove()
    {
        if (camera23D == null)
        {
            return;
        }
        float old_mouse_x = 0;
        float old_mouse_y = 0;

        // Pans from the first pointer's pixel delta. Each delta is converted to world units at the
        // pivot's depth and, when nonzero, raised to at least 0.05 in magnitude so slow drags
        // still move. The deltas are added to cur_dis_right and cur_dis_up. Because CheckCamera
        // subtracts these, the camera moves opposite to the drag and the scene appears to follow
        // the pointer.
        Vector2 old_p_1 = oldTouchPos1.Value;
        Vector2 cur_p_1 = curTouchPos1.Value;

        old_mouse_x = cur_p_1.x - old_p_1.x;
        old_mouse_y = cur_p_1.y - old_p_1.y;

        float right_dis = GetMoveDisRight(old_mouse_x);
        float right_up = GetMoveDisUp(old_mouse_y);

        if (right_dis < 0 && right_dis > -0.05f)
        {
            right_dis = -0.05f;
        }
        else if (right_dis > 0 && right_dis < 0.05f)
        {
            right_dis = 0.05f;
        }

        if (right_up < 0 && right_up > -0.05f)
        {
            right_up = -0.05f;
        }
        else if (right_up > 0 && right_up < 0.05f)
        {
            right_up = 0.05f;
        }

        cur_dis_right += (right_dis);
        cur_dis_up += right_up;

        CheckCamera();
    }
    /// <summary>
    /// Converts a pixel delta to world units at distance |cur_dis_forward|. The visible height
    /// there is 2*tan(fov/2)*distance, scaled by the delta's share of the screen height. With a 60
    /// degree field of view, a distance of 5 and a 1080 pixel screen, 100 pixels become about
    /// 100/1080*5.77 = 0.53. Returns 0 at zero distance and the raw delta when there is no camera.
    /// </summary>
    float GetMoveDisRight(float f)
    {
        if (camera23D == null)
        {
            return f;
        }
        if (cur_dis_forward == 0)
        {
            return 0;
        }
        float d = Mathf.Tan(camera23D.fieldOfView * 0.5f * Mathf.PI / 180) * Mathf.Abs(cur_dis_forward) * 2;
        f = f / Screen.height * d;
        return f;
    }
    /// <summary>
    /// Same conversion as GetMoveDisRight. Both axes use the screen height because Unity's
    /// fieldOfView is vertical.
    /// </summary>
    float GetMoveDisUp(float f)
    {
        if (camera23D == null)
        {
            return f;
        }
        if (cur_dis_forward == 0)
        {
            return 0;
        }
        float d = Mathf.Tan(camera23D.fieldOfView * 0.5f * Mathf.PI / 180) * Mathf.Abs(cur_dis_forward) * 2;
        f = f / Screen.height * d;
        return f;
    }
    /// <summary>
    /// Orbits around rotate_center. InitDiss first re-derives the offsets from the camera's actual
    /// pose, so the pivot stays fixed even after a pan or an animation. Horizontal pixels become
    /// yaw, and vertical pixels reduce pitch. Pitch is clamped to -70..70 degrees.
    /// </summary>
    void CameraRotate()
    {
        InitDiss();
        float old_mouse_x = 0;
        float old_mouse_y = 0;

        Vector2 old_p_1 = oldTouchPos1.Value;
        Vector2 cur_p_1 = curTouchPos1.Value;

        old_mouse_x = cur_p_1.x - old_p_1.x;
        old_mouse_y = cur_p_1.y - old_p_1.y;

        float d_right = GetRotateDisRight(old_mouse_x);
        float d_up = GetRotateDisUp(old_mouse_y);
        cur_xRotation -= d_up;
        cur_yRotation += d_right;
        cur_xRotation = Mathf.Clamp(cur_xRotation, -70, 70);
        CheckCamera();
    }
    /// <summary>
    /// A full screen-width drag turns 540 degrees of yaw; 192 pixels on a 1920 pixel screen give 54
    /// degrees.
    /// </summary>
    float GetRotateDisRight(float f)
    {
        if (camera23D == null)
        {
            return f;
        }
        return f / Screen.width * 540;
    }
    /// <summary>
    /// A full screen-height drag changes pitch by 180 degrees.
    /// </summary>
    float GetRotateDisUp(float f)
    {
        if (camera23D == null)
        {
            return f;
        }
        return f / Screen.height * 180;
    }

    /// <summary>
    /// Applies the rig. Each offset is first clamped to min_dis..max_dis (-100..100). The rotation
    /// must be set before the position, because the position is built from the new forward, right
    /// and up axes. Afterwards camera_pos and camera_dir are refreshed for later saves.
    /// </summary>
    void CheckCamera()
    {
        if (camera23D == null)
        {
            return;
        }
        if (cur_dis_forward < min_dis)
        {
            cur_dis_forward = min_dis;
        }
        if (cur_dis_forward > max_dis)
        {
            cur_dis_forward = max_dis;
        }
        if (cur_dis_right < min_dis)
        {
            cur_dis_right = min_dis;
        }
        if (cur_dis_right > max_dis)
        {
            cur_dis_right = max_dis;
        }
        if (cur_dis_up < min_dis)
        {
            cur_dis_up = min_dis;
        }
        if (cur_dis_up > max_dis)
        {
            cur_dis_up = max_dis;
        }
        camera23D.transform.eulerAngles = new Vector3(cur_xRotation, cur_yRotation, 0);
        camera23D.transform.position = rotate_center - camera23D.transform.forward * cur_dis_forward
            - camera23D.transform.right * cur_dis_right - camera23D.transform.up * cur_dis_up;
        ExtractCameraInfoLocal();
    }
    /// <summary>
    /// Resets the view; ignored while the controller is inactive. The default camera values are
    /// computed, and input stays disabled while DoCamera3D moves the camera. The callback caches
    /// the reached pose and re-enables input. The pivot passed along sits at the house center, 1.6
    /// above the floor, with info.center converted from millimeters.
    /// </summary>
    void OnFuWei()
    {
        if (!b_active)
        {
            return;
        }
        InitDefaultCameraInfo();
        SetControllerActive(false);
        Action call_back = () =>
        {
            ExtractCameraInfoLocal();
            SetControllerActive(true);
        };
        var p = info.center / 1000f;
        Vector3 rotate_center = new Vector3(p.x, 1.6f, p.y);

        DoCamera3D(60, camera_pos, camera_dir, rotate_center, call_back);
    }
    /// <summary>
    /// Inverse of CheckCamera's position formula. For each camera axis, it measures the distance
    /// from the camera to rotate_center along that axis and negates it when the center lies more
    /// than 90 degrees off that axis. The three values, fed back through CheckCamera, are meant to
    /// reproduce the current position, which is why this runs before any pivot change or orbit.
    /// </summary>
    void InitDiss()
    {
        cur_dis_forward = GeometryHelper.GetPlaneToPointDestance(camera23D.transform.forward, camera23D.transform.position, rotate_center);
        if (GeometryHelper.Angle((rotate_center - camera23D.transform.position).normalized, camera23D.transform.forward) > 90)
        {
            cur_dis_forward *= -1;
        }
        cur_dis_right = GeometryHelper.GetPlaneToPointDestance(camera23D.transform.right, camera23D.transform.position, rotate_center);
        if (GeometryHelper.Angle((rotate_center - camera23D.transform.position).normalized, camera23D.transform.right) > 90)
        {
            cur_dis_right *= -1;
        }
        cur_dis_up = GeometryHelper.GetPlaneToPointDestance(camera23D.transform.up, camera23D.transform.position, rotate_center);
        if (GeometryHelper.Angle((rotate_center - camera23D.transform.position).normalized, camera23D.transform.up) > 90)
        {
            cur_dis_up *= -1;
        }
    }
    void SetRotateCenterDis()
    {

    }
    /// <summary>
    /// Persists the current pose into the house data as view type 3, creating the camera record
    /// when absent. InitCameraInfo reads it back on the next entry.
    /// </summary>
    public override void ExtractCameraInfo()
    {
        if (camera23D == null)
        {
            return;
        }
        if (doctrl == null)
        {
            return;
        }
        if (doctrl.data == null)
        {
            return;
        }
        if (doctrl.data.camerainfo == null)
        {
            doctrl.data.camerainfo = new ModelClass.CameraInfo();
        }
        doctrl.data.camerainfo.view_type = 3;
        doctrl.data.camerainfo.camera_pos = new Data.Common.FPoint3(camera23D.transform.position);
        doctrl.data.camerainfo.camera_dir = new Data.Common.FPoint3(camera23D.transform.forward);
    }
    protected void ExtractCameraInfoLocal()
    {
        this.camera_pos = camera23D.transform.position;
        this.camera_dir = camera23D.transform.forward;
    }
    public void Init()
    {
    }
    /// <summary>
    /// true saves the current pose; false recomputes the default camera_pos and camera_dir.
    /// </summary>
    public override void OnSceneDataModelChange(bool b)
    {
        if (b)
        {
            ExtractCameraInfo();
        }
        else
        {
            InitDefaultCameraInfo();
        }
    }
    /// <summary>
    /// Chooses the pose that IntoView will animate to. Missing data or a view type below 2 uses the
    /// defaults, but only on the first entry, and other view types except 3 do the same. View type
    /// 3 restores the saved pose. The camera is moved there briefly so InitDiss and the Euler
    /// angles give matching rig values, then put back, leaving the visible camera unchanged until
    /// DoCamera3D runs.
    /// </summary>
    protected override void InitCameraInfo()
    {
        base.InitCameraInfo();
        if (doctrl == null || doctrl.data == null || doctrl.data.camerainfo == null || doctrl.data.camerainfo.view_type < 2)
        {
            //初始化
            if (b_first)
            {
                InitDefaultCameraInfo();
            }
        }
        else
        {
            if (doctrl.data.camerainfo.view_type == 3)
            {
                InitDefaultCameraInfoBase();
                camera_pos = doctrl.data.camerainfo.camera_pos.ToVector3();
                camera_dir = doctrl.data.camerainfo.camera_dir.ToVector3();
                //延房屋中心旋转
                Vector3 temp_old = camera23D.transform.eulerAngles;
                Vector3 temp_old_P = camera23D.transform.position;
                Vector3 temp_euler = Quaternion.LookRotation(camera_dir, Vector3.up).eulerAngles;
                camera23D.transform.eulerAngles = temp_euler;
                camera23D.transform.position = camera_pos;
                InitDiss();
                cur_xRotation = temp_euler.x;
                cur_yRotation = temp_euler.y;
                CheckRotationX();
                camera23D.transform.eulerAngles = temp_old;
                camera23D.transform.position = temp_old_P;
            }
            else
            {
                if (b_first)
                {
                    //初始化
                    InitDefaultCameraInfo();
                }
            }
        }
    }
    /// <summary>
    /// Maps a pitch read from Unity Euler angles (0 to 360) into -70..70. When out of range, it
    /// compares how far the angle and the angle minus 360 are from the limits, keeps the closer
    /// form, and then clamps. 350 becomes -10; 200 becomes -160 and is clamped to -70; 80 stays and
    /// is clamped to 70.
    /// </summary>
    void CheckRotationX()
    {
        if (!(cur_xRotation < 70 && cur_xRotation > -70))
        {
            float dis_up = Mathf.Min(Mathf.Abs(-70 - (cur_xRotation)), Mathf.Abs(70 - (cur_xRotation)));
            float dis_low = Mathf.Min(Mathf.Abs(-70 - (cur_xRotation - 360)), Mathf.Abs(70 - (cur_xRotation - 360)));
            if (dis_up > dis_low)
            {
                cur_xRotation -= 360;
            }
            if (cur_xRotation > 70)
            {
                cur_xRotation = 70;
            }
            else if (cur_xRotation < -70)
            {
                cur_xRotation = -70;
            }
        }
    }
    /// <summary>
    /// 仅以房屋大小初始化的一般化相机
    /// </summary>
    void InitDefaultCameraInfoBase()
    {

        if (info == null)
        {
            return;
        }

        // info.center and info.size are in millimeters, like info.data.height, and are divided by
        // 1000 to get meters. The default pose looks down at 60 degrees with zero yaw from 1.5
        // house widths away, for example 15 m for a 10000 mm wide house, with no sideways or
        // vertical offset.
        Vector2 house_center_pos = info.center;
        Vector2 house_size = info.size;
        house_center = new Vector3(house_center_pos.x / 1000f, info.data.height * 0.5f / 1000f, house_center_pos.y / 1000f);
        rotate_center = house_center;

        init_dis_forward = house_size.x / 1000 * 1.5f;
        init_dis_right = 0;
        init_dis_up = 0;
        init_xRotation = 60;
        init_yRotation = 0;

        cur_dis_forward = init_dis_forward;
        cur_dis_right = init_dis_right;
        cur_dis_up = init_dis_up;
        cur_xRotation = init_xRotation;
        cur_yRotation = init_yRotation;
    }
    /// <summary>
    /// Turns the default rig values into camera_pos and camera_dir. It applies the rig rotation to
    /// the camera temporarily, evaluates CheckCamera's position formula, and then restores only the
    /// Euler angles; this method never writes the camera's position.
    /// </summary>
    protected override void InitDefaultCameraInfo()
    {
        base.InitDefaultCameraInfo();
        InitDefaultCameraInfoBase();

        //延房屋中心旋转
        Vector3 temp_old = camera23D.transform.eulerAngles;
        Vector3 temp_euler = new Vector3(cur_xRotation, cur_yRotation, 0);
        camera23D.transform.eulerAngles = temp_euler;
        camera_pos = rotate_center - camera23D.transform.forward * cur_dis_forward
            - camera23D.transform.right * cur_dis_right - camera23D.transform.up * cur_dis_up;
        camera_dir = camera23D.transform.forward;
        camera23D.transform.eulerAngles = temp_old;
    }
    /// <summary>
    /// Enters the 3D view; without a camera, the action runs at once. The camera is detached while
    /// keeping its world position. In perspective, the current pose is saved as the starting point;
    /// an orthographic camera leaves the stored pose as it is. After InitCameraInfo picks the
    /// target, DoCamera3D moves there, and the callback saves the pose, runs the action and
    /// re-widens the selection. Clearing b_first stops later calls from falling back to the default
    /// pose.
    /// </summary>
    public override void IntoView(System.Action action, bool b_render = false)
    {
        if (camera23D == null)
        {
            if (action != null)
            {
                action.Invoke();
            }
            return;
        }
        Vector3 c_pos = camera23D.transform.position;
        camera23D.transform.parent = null;
        camera23D.transform.position = c_pos;
        if (!camera23D.orthographic)
        {
            ExtractCameraInfo();
            camera_pos = camera23D.transform.position;
            camera_dir = camera23D.transform.forward;
        }
        InitCameraInfo();
        Action call_back = () =>
        {
            ExtractCameraInfo();
            if (action != null)
            {
                action.Invoke();
            }
            CheckChooseState();
        };
        var p = info.center / 1000f;
        Vector3 rotate_center = new Vector3(p.x, 1.6f, p.y);
        DoCamera3D(60, camera_pos, camera_dir, rotate_center, call_back, b_render);
        b_first = false;
    }
    /// <summary>
    /// Flies the camera to a close-up of a ModelObj3D, or of a ModelDWObj3D using its last picked
    /// sub when the holder has any. For other objects, the move is skipped, the controller is
    /// marked active and the action runs right away. After the flight, the rig offsets and angles
    /// are re-derived from the reached pose, so manual orbiting continues from it without a jump.
    /// </summary>
    public void IntoViewCloseUp(DrawObjs.DrawObjPerspective obj, System.Action action)
    {
        Vector3 close_up_camera_pos = Vector3.zero;
        Vector3 close_up_camera_dir = Vector3.forward;
        Vector3 close_up_camera_rotate_center = Vector3.zero;
        bool b = false;
        if (obj is DrawObjs.ModelObj3D)
        {
            DrawObjs.ModelObj3D m = obj as DrawObjs.ModelObj3D;
            if (m != null)
            {
                m.GetCloseUp(ref close_up_camera_pos, ref close_up_camera_dir, ref close_up_camera_rotate_center);
                b = true;
            }
        }
        else if (obj is DrawObjs.ModelDWObj3D)
        {
            DrawObjs.ModelDWObj3D m = obj as DrawObjs.ModelDWObj3D;
            if (m != null)
            {
                if (m.subs != null && m.subs.Count > 0)
                {
                    m = m.subs[m.subs.Count - 1];
                }
                m.GetCloseUp(ref close_up_camera_pos, ref close_up_camera_dir, ref close_up_camera_rotate_center);
                b = true;
            }
        }
        if (!b)
        {
            b_active = true;
            if (action != null)
            {
                action();
            }
            return;
        }

        this.camera_pos = close_up_camera_pos;
        this.camera_dir = close_up_camera_dir;
        SetControllerActive(false);
        Action callback = () =>
        {
            InitDiss();
            var temp_euler = Quaternion.LookRotation(camera_dir, Vector3.up).eulerAngles;
            cur_xRotation = temp_euler.x;
            cur_yRotation = temp_euler.y;
            CheckRotationX();
            ExtractCameraInfo();
            SetControllerActive(true);
            if (action != null)
            {
                action();
            }
            CheckChooseState();
        };
        DoCamera3D(60, camera_pos, camera_dir, close_up_camera_rotate_center, callback);
    }
    /// <summary>
    /// true when the selection holds at least one plane grouped for texture filling, the same test
    /// CtrlFillUV applies before acting.
    /// </summary>
    public bool CheckShowUVFillCtrl()
    {
        var dic = GetFillUVMeshDic();
        if (dic == null)
        {
            return false;
        }
        if (dic.Count == 0)
        {
            return false;
        }
        return true;
    }
    #endregion
    #region field
    /// <summary>
    /// Reusable selection holders for the ModelObj3D, ModelDWObj3D and ModelPCObj3D kinds. After a
    /// selection, curent_choose points at one of these.
    /// </summary>
    DrawObjs.ModelObj3D temp_choose_model = new DrawObjs.ModelObj3D();
    DrawObjs.ModelDWObj3D temp_choose_model_dw = new DrawObjs.ModelDWObj3D();
    DrawObjs.ModelPCObj3D temp_choose_model_pc = new DrawObjs.ModelPCObj3D();

    /// <summary>
    /// Camera pose saved before a plane capture and restored after it.
    /// </summary>
    Vector3 save_capture_camera_euler = Vector3.zero;
    Vector3 save_capture_camera_pos = Vector3.zero;
    #endregion
    /// <summary>
    /// Bounds that CheckCamera applies to all three rig offsets.
    /// </summary>
    float min_dis = -100;
    float max_dis = 100;
    /// <summary>
    /// Used only by the pinch zoom fallback when the ray hits nothing.
    /// </summary>
    float move_speed = 0.3f;
    /// <summary>
    /// Multiplier on the scroll wheel axis in OnScroll.
    /// </summary>
    float ScrollWheel_speed = 4f;
}
