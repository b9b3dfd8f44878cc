/*
 * Routes press, drag, release and scroll input for a perspective 3D view, choosing a handler from
 * the current Scene3DState: picking and selecting objects, driving the camera, or moving, scaling
 * and rotating the chosen model through its control handles. In the free state a press first tests
 * the control handles of the current choice and otherwise raycasts for a scene object. The first
 * drag then switches to the matching handle state or to camera control, and a release without a
 * drag either toggles a door handle or commits the picked object as the choice. Raycast helpers
 * map a hit collider to its DrawObjPerspective through its model group or its custom mesh. Axis
 * moves pass mouse_down_ray_pos, mouse_down_target_position, prve_plane and the label points from
 * press to drag to release.
 */
using DrawObjs;
using static ModelViewer;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
public partial class SceneController3D : SceneControllerBase
{
    #region 
    /// <summary>
    /// Cleared together with the other two callbacks in UnRegisteredEvent, so subscribers must
    /// register again after teardown.
    /// </summary>
    public System.Action<DrawObjPerspective> OnActionChooseObj;

    public System.Action<Scene3DState> OnActionChangeState;

    public Action OnActionCameraView3DChange;
    #endregion

    #region
    /// <summary>
    /// Picks which handler the three pointer dispatchers call. It has a private setter, so the
    /// state only changes inside this class, through SetState.
    /// </summary>
    public Scene3DState state { get; private set; }
    SceneLabelsMng3D label_mng;
    /// <summary>
    /// The selected object. Handle tests on press are made against it, and it is replaced only on a
    /// release in the free state that did not start on a handle.
    /// </summary>
    public DrawObjPerspective curent_choose { get; private set; }
    /// <summary>
    /// The control handle found under the pointer at press. A non-null value makes the next
    /// free-state drag a handle operation instead of camera control.
    /// </summary>
    public CtlObjPerspective curent_choose_ctlsub { get; private set; }

    bool b_on_fill_screen_click;
    PlaneMeshKit save_capture_kit;
    Vector3 house_center;
    Vector3 rotate_center;
    float init_dis_forward;
    float init_dis_right;
    float init_dis_up;
    float init_xRotation;
    float init_yRotation;
    /// <summary>
    /// Scroll and two-finger zoom both change this value and then call CheckCamera to apply it.
    /// </summary>
    float cur_dis_forward;
    float cur_dis_right;
    float cur_dis_up;
    float cur_xRotation;
    float cur_yRotation;
    #endregion


    #region 
    /// <summary>
    /// Must run before any raycast helper, because they use camera23D and doctrl without null
    /// checks; only OnScroll checks for a missing camera.
    /// </summary>
    public void SetComponents(Camera cam,SceneLabelsMng3D label,DrawObjCtrl doctrl) 
    {
        this.camera23D = cam;
        this.label_mng = label;
        this.doctrl = doctrl;
        // Detaching the camera means later moves of its former parent no longer carry the camera
        // with them.
        camera23D.transform.parent = null;
    }
    #endregion


    #region
    /// <summary>
    /// The object hit by the press raycast when no control handle was under the pointer; _OnUp
    /// commits it as the choice on a release without a drag.
    /// </summary>
    DrawObjPerspective down_obj;

    void OnPointerDownOne(List<int> touch_ids)
    {
        // A press counts as input, so the idle counter for fill-screen mode restarts at zero.
        time_fill_not_input = 0;
        // Touch positions are refreshed before any handler runs, because the handlers read them.
        UpdateCurOldTouchPosition(touch_ids);
        // While rendering, every press goes to camera control, whatever the state.
        if (b_in_render)
        {
            OnCtrlCameraDownOne();
            UpdateOldTouchPosition();
            return;
        }
        // With two or more touches only the camera and fill-screen states respond; model-editing
        // states ignore a multi-touch press.
        bool b_drag_two = touch_ids.Count >= 2;
        if (!b_drag_two) {
            switch (state)
            {
                case Scene3DState.free:
                    OnFreeDownOne();
                    break;
                case Scene3DState.ctrl_camera:
                    OnCtrlCameraDownOne();
                    break;
                case Scene3DState.on_move_dw:
                    OnMoveDWDownOne();
                    break;
                case Scene3DState.on_move_model:
                    OnMoveModelDownOne();
                    break;
                case Scene3DState.on_move_model_x:
                    OnMoveModelXDownOne();
                    break;
                case Scene3DState.on_move_model_y:
                    OnMoveModelYDownOne();
                    break;
                case Scene3DState.on_zoom_model_x:
                    OnZoomModelXDownOne();
                    break;
                case Scene3DState.on_zoom_model_y:
                    OnZoomModelYDownOne();
                    break;
                case Scene3DState.on_zoom_model_z:
                    OnZoomModelZDownOne();
                    break;
                case Scene3DState.on_move_model_z:
                    OnMoveModelZDownOne();
                    break;
                case Scene3DState.on_rotate_model_x:
                    OnRotateXModelDownOne();
                    break;
                case Scene3DState.on_rotate_model_y:
                    // The on_rotate_model_z case below calls this same handler.
                    OnRotateYModelDownOneOne();
                    break;
                case Scene3DState.on_rotate_model_z:
                    OnRotateYModelDownOneOne();
                    break;
                case Scene3DState.fill_screen:
                    OnFillScreenDownOne();
                    break;
                case Scene3DState.fill_screen_ui:
                    OnFillScreenUIDownOne();
                    break;
            }
        }
        if (b_drag_two) {
            switch (state)
            {
                case Scene3DState.free:
                case Scene3DState.ctrl_camera:
                    OnCtrlCameraDownOne();
                    break;
                case Scene3DState.fill_screen:
                    OnFillScreenDownOne();
                    break;
                case Scene3DState.fill_screen_ui:
                    OnFillScreenUIDownOne();
                    break;
            }
        }
        // Storing the positions after the handler makes the next drag measure its deltas from this
        // press.
        UpdateOldTouchPosition();
    }

    void OnDragOne(List<int> touch_ids)
    {
        UpdateCurTouchPosition(touch_ids);
        // When the finger count changes mid-gesture, for example a second finger landing, the
        // frame is only used to re-base old positions. Without this, the first two-finger delta
        // would compare positions of different fingers and the view would jump.
        if (old_touch_num != touch_ids.Count)
        {
            old_touch_num = touch_ids.Count;
            UpdateOldTouchPosition();
            return;
        }
        if (b_in_render)
        {
            OnCtrlCameraDragOne(touch_ids);
            UpdateOldTouchPosition();
            return;
        }
        bool b_drag_two = touch_ids.Count >= 2;
        if (!b_drag_two)
        {
            switch (state)
            {
                case Scene3DState.free:
                    OnFreeDragOne();
                    break;
                case Scene3DState.ctrl_camera:
                    OnCtrlCameraDragOne(touch_ids);
                    break;
                case Scene3DState.on_move_dw:
                    OnMoveDWDragOne();
                    break;
                case Scene3DState.on_move_model:
                    OnMoveModelDragOne();
                    break;
                case Scene3DState.on_move_model_x:
                    OnMoveModelXDragOne();
                    break;
                case Scene3DState.on_move_model_y:
                    OnMoveModelYDragOne();
                    break;
                case Scene3DState.on_move_model_z:
                    OnMoveModelZDragOne();
                    break;
                case Scene3DState.on_zoom_model_x:
                    OnZoomModelXDragOne();
                    break;
                case Scene3DState.on_zoom_model_y:
                    OnZoomModelYDragOne();
                    break;
                case Scene3DState.on_zoom_model_z:
                    OnZoomModelZDragOne();
                    break;
                case Scene3DState.on_rotate_model_x:
                    OnRotateXModelDragOne();
                    break;
                case Scene3DState.on_rotate_model_y:
                    OnRotateYModelDragOne();
                    break;
                case Scene3DState.on_rotate_model_z:
                    OnRotateZModelDragOne();
                    break;
                case Scene3DState.fill_screen:
                    OnFillScreenDragOne(touch_ids);
                    break;
                case Scene3DState.fill_screen_ui:
                    OnFillScreenUIDragOne(touch_ids);
                    break;
            }
        }
        // A second finger in the free state only switches to ctrl_camera on this frame; the next
        // drag frame is then handled by OnCtrlCameraDragOne.
        if (b_drag_two) {
            switch (state)
            {
                case Scene3DState.free:
                    SetState(Scene3DState.ctrl_camera);
                    break;
                case Scene3DState.ctrl_camera:
                    OnCtrlCameraDragOne(touch_ids);
                    break;
                case Scene3DState.fill_screen:
                    OnFillScreenDragOne(touch_ids);
                    break;
                case Scene3DState.fill_screen_ui:
                    OnFillScreenUIDragOne(touch_ids);
                    break;
            }
        }
        UpdateOldTouchPosition();
    }

    /// <summary>
    /// Each single-touch editing state ends its gesture in its own up handler, which returns the
    /// state to free.
    /// </summary>
    void OnPointerUpOne(List<int> touch_ids)
    {
        UpdateCurOldTouchPosition(touch_ids);
        if (b_in_render)
        {
            OnCtrlCameraUpOne(touch_ids);
            UpdateOldTouchPosition();
            return;
        }
        bool b_drag_two = touch_ids.Count >= 2;
        if (!b_drag_two)
        {
            switch (state)
            {
                case Scene3DState.free:
                    OnFreeUpOne();
                    break;
                case Scene3DState.ctrl_camera:
                    OnCtrlCameraUpOne(touch_ids);
                    break;
                case Scene3DState.on_move_dw:
                    OnMoveDWUpOne();
                    break;
                case Scene3DState.on_move_model:
                    OnMoveModelUpOne();
                    break;
                case Scene3DState.on_move_model_x:
                    OnMoveModelXUpOne();
                    break;
                case Scene3DState.on_move_model_y:
                    OnMoveModelYUpOne();
                    break;
                case Scene3DState.on_move_model_z:
                    OnMoveModelZUpOne();
                    break;
                case Scene3DState.on_zoom_model_x:
                    OnZoomModelXUpOne();
                    break;
                case Scene3DState.on_zoom_model_y:
                    OnZoomModelYUpOne();
                    break;
                case Scene3DState.on_zoom_model_z:
                    OnZoomModelZUpOne();
                    break;
                case Scene3DState.on_rotate_model_x:
                    OnRotateXModelUpOne();
                    break;
                case Scene3DState.on_rotate_model_y:
                    OnRotateYModelUpOne();
                    break;
                case Scene3DState.on_rotate_model_z:
                    OnRotateZModelUpOne();
                    break;
                case Scene3DState.fill_screen:
                    OnFillScreenUpOne();
                    break;
                case Scene3DState.fill_screen_ui:
                    OnFillScreenUIUpOne();
                    break;
            }
        }
        // With two or more ids listed, OnCtrlCameraUpOne keeps the camera state, so lifting one of
        // several fingers does not end camera control.
        if (b_drag_two)
        {
            switch (state)
            {
                case Scene3DState.free:
                case Scene3DState.ctrl_camera:
                    OnCtrlCameraUpOne(touch_ids);
                    break;
                case Scene3DState.fill_screen:
                    OnFillScreenUpOne();
                    break;
                case Scene3DState.fill_screen_ui:
                    OnFillScreenUIUpOne();
                    break;
            }
        }
        UpdateOldTouchPosition();
    }

    /// <summary>
    /// Reads the legacy input axis rather than eventData. A positive wheel value lowers
    /// cur_dis_forward. For example, an axis of 0.1 with a speed of 5 lowers it by 0.5 before
    /// CheckCamera applies it.
    /// </summary>
    void OnScroll(PointerEventData eventData)
    {
        if (camera23D == null)
            return;
        float ScrollWheel = Input.GetAxis("Mouse ScrollWheel");
        ScrollWheel *= ScrollWheel_speed;
        if (ScrollWheel != 0f)
        {
            cur_dis_forward -= ScrollWheel;
            this.CheckCamera();
        }
    }
    #endregion



    protected override void OnStartDo()
    {
        base.OnStartDo();
        InitVariable();
    }
    protected override void OnTickDo()
    {
        base.OnTickDo();
    }
    /// <summary>
    /// Delegates are cleared on destroy so this controller no longer holds its subscribers.
    /// </summary>
    protected override void OnDestroyDo()
    {
        base.OnDestroyDo();
        UnRegisteredEvent();
    }

    #region
    protected override void UnRegisteredEvent()
    {
        base.UnRegisteredEvent();
        this.OnActionChooseObj = null;
        this.OnActionChangeState = null;
        OnActionCameraView3DChange = null;
    }
    void InitVariable()
    {
    }

    /// <summary>
    /// Assignment rather than += replaces any handler already on the label manager. Nothing is
    /// hooked when label_mng has not been set yet.
    /// </summary>
    void InitEvent()
    {
        if (label_mng != null)
        {
            label_mng.OnActionChangeModel = FunActionChangeModelByUILable;
        }
    }

    void FunActionChangeModelByUILable()
    {
        this.OnChangeModel();
    }
    #endregion




    #region
    //检查射线碰撞体，获取Obj3d控制对象
    public DrawObjPerspective CheckRayDrawObjPerspective(Vector2 v, ref Vector3? hitpos) 
    {
        // The z of 0 does not matter, because ScreenPointToRay uses only the screen x and y.
        Vector3 pos = new Vector3(v.x, v.y, 0);
        return CheckRayObj(pos, ref hitpos);
    }

    //检查物体碰撞体，获取CustomMesh网格对象
    DrawObjPerspective CheckRayMeshObj(Vector3 mouse_pos) 
    {
        // Only the first collider within 1000 units on the custom-mesh layer is considered, and
        // model groups are not checked here, unlike CheckRayObj.
        Ray ray = camera23D.ScreenPointToRay(mouse_pos);
        RaycastHit hit;
        int maskLayer = GetLayerOnRayCustomMesh();
        if (Physics.Raycast(ray, out hit, 1000f, maskLayer))
        {
            Transform tmp_trans = hit.transform;
            if (tmp_trans != null)
            {
                CustomMesh mesh = tmp_trans.GetComponent<CustomMesh>();
                if (mesh == null)
                {
                    // A plane brick piece has no CustomMesh of its own, so it resolves to the mesh
                    // it belongs to through belong_.
                    var planebrickmesh = tmp_trans.GetComponent<CustomPlaneBrickMesh>();
                    if(planebrickmesh!=null)
                    {
                        mesh = planebrickmesh.belong_;
                    }
                }
                if (mesh != null)
                {
                    // Returns null when the mesh has no draw object registered in doctrl.
                    DrawObjPerspective t = doctrl.FindDrawObj3D(mesh);
                    if (t!=null)
                    {
                        return t;
                    }
                }
            }
        }
        return null;
    }


    //检查物体碰撞体，获取Obj3d控制对象
    DrawObjPerspective CheckRayObj(Vector3 mouse_pos) 
    {
        // The hit point is discarded; callers that need it use the ref overload.
        Vector3? hitpos = null;
        return CheckRayObj(mouse_pos,ref hitpos);
    }

    //检查物体碰撞体，获取Obj3d控制对象
    DrawObjPerspective CheckRayObj(Vector3 mouse_pos,ref Vector3? hitpos)
    {
        Ray ray = camera23D.ScreenPointToRay(mouse_pos);
        RaycastHit hit;
        int maskLayer = (int)ActivateModelViewer.maskLayer;
        if (Physics.Raycast(ray, out hit, 1000f, maskLayer))
        {
            Transform tmp_trans = hit.transform;
            if (tmp_trans != null)
            {
                hitpos = hit.point;
                ModelAttrModifier model_mod = tmp_trans.GetComponent<ModelAttrModifier>();
                if (model_mod != null)
                {
                    ModelGroupCtl model_grp = null;  
                    // Components that carry a group controller are mapped to the group that has an
                    // ID, so a click on a wall or a trim piece selects the whole module.
                    if (model_mod.modelGroupCtl!= null)//墙体，柱子，外墙皮，隔板，隔板配件，抗震带，踢脚线，压顶线，内墙面，模块底部覆盖元素部件
                    {
                        model_grp = model_mod.modelGroupCtl.GetHaveIDModelGroupCtl();
                    } 
                    else
                    {
                        SpellPlateAreaMng fhmask = model_mod.gameObject.GetComponent<SpellPlateAreaMng>();
                        if (fhmask != null) //封板片模型
                        {
                            // A panel piece without a group controller is mapped by searching its
                            // parents for the first ModelGroupCtl.
                            model_grp = this.GetFirstMngByParent<ModelGroupCtl>(fhmask.transform);
                        }
                    }
                    if (model_grp != null) 
                    {
                        DrawObjPerspective t = doctrl.FindDrawObj3D(model_grp);
                        if (t != null)
                        {
                            return t;
                        }
                    }
                }


                //不是模块或模块控制器没设置
                CustomMesh mesh = tmp_trans.GetComponent<CustomMesh>();
                // Reached also when a ModelAttrModifier was found but no draw object matched its
                // group.
                if (mesh == null)
                {
                    var planebrickmesh = tmp_trans.GetComponent<CustomPlaneBrickMesh>();
                    if (planebrickmesh != null)
                    {
                        mesh = planebrickmesh.belong_;
                    }
                }
                if (mesh != null)
                {
                    DrawObjPerspective t = doctrl.FindDrawObj3D(mesh);
                    if (t != null)
                    {
                        return t;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Adapter that drops the hit point for callers that only need the object and its modifier.
    /// </summary>
    void CheckRayObj(Vector3 mouse_pos, Action<DrawObjPerspective,ModelAttrModifier> action) 
    {
        CheckRayObj(mouse_pos, (DrawObjPerspective a, ModelAttrModifier b, Vector3? c) => {
            action?.Invoke(a, b);
        });
    }

    /// <summary>
    /// Uses the same lookup as CheckRayObj, but reports all three results through the callback. The
    /// modifier is reported even when no draw object matches it. The callback also runs when
    /// nothing is hit, with all three values null.
    /// </summary>
    void CheckRayObj(Vector3 mouse_pos, Action<DrawObjPerspective,ModelAttrModifier,Vector3?> action)
    {
        DrawObjPerspective result1 = null;
        ModelAttrModifier result2 = null;
        Vector3? result3 = null;
        Ray ray = camera23D.ScreenPointToRay(mouse_pos);
        RaycastHit hit;
        int maskLayer = (int)ActivateModelViewer.maskLayer;
        if (Physics.Raycast(ray, out hit, 1000f, maskLayer))
        {
            Transform tmp_trans = hit.transform;
            if (tmp_trans != null)
            {
                result3 = hit.point;
                ModelAttrModifier model_mod = tmp_trans.GetComponent<ModelAttrModifier>();
                if (model_mod != null)
                {
                    result2 = model_mod;
                    ModelGroupCtl model_grp = null;
                    if (model_mod.modelGroupCtl != null)//墙体，柱子，外墙皮，隔板，隔板配件，抗震带，踢脚线，压顶线，内墙面，模块底部覆盖元素部件
                    {
                        model_grp = model_mod.modelGroupCtl.GetHaveIDModelGroupCtl();
                    }
                    else
                    {
                        SpellPlateAreaMng fhmask = model_mod.gameObject.GetComponent<SpellPlateAreaMng>();
                        if (fhmask != null) //封板片模型
                        {
                            model_grp = this.GetFirstMngByParent<ModelGroupCtl>(fhmask.transform);
                        }
                    }
                    if (model_grp != null)
                    {
                        DrawObjPerspective t = doctrl.FindDrawObj3D(model_grp);
                        if (t != null)
                        {
                            result1 = t;
                        }
                    }
                }
                // The mesh lookup runs only when the model-group path found no draw object, which
                // keeps the same priority as the returning overload.
                if (result1 == null)
                {
                    //不是模块或模块控制器没设置
                    CustomMesh mesh = tmp_trans.GetComponent<CustomMesh>();
                    if (mesh == null)
                    {
                        var planebrickmesh = tmp_trans.GetComponent<CustomPlaneBrickMesh>();
                        if (planebrickmesh != null)
                        {
                            mesh = planebrickmesh.belong_;
                        }
                    }
                    if (mesh != null)
                    {
                        DrawObjPerspective t = doctrl.FindDrawObj3D(mesh);
                        if (t != null)
                        {
                            result1 = t;
                        }
                    }
                }
            }
        }


        

        action?.Invoke(result1, result2, result3);
    }
    #endregion



    /// <summary>
    /// Fired after every camera drag frame, so listeners can refresh anything that depends on the
    /// view.
    /// </summary>
    public void CallOnActionCameraView3DChange()
    {
        OnActionCameraView3DChange?.Invoke();
    }

    #region
    void OnFreeDownOne() {
        if (b_in_render)
            return;
        _OnDown();
    }

    void OnFreeDragOne() {
        if (b_in_render)
            return;
        _OnDrag();
    }

    void OnFreeUpOne()
    {
        if (b_in_render)
            return;
        _OnUp();
    }

    /// <summary>
    /// Handles take priority: the object raycast runs only when no control handle of the current
    /// choice is under the pointer.
    /// </summary>
    void _OnDown() {
        curent_choose_ctlsub = this.doctrl.CheckMousePosRayObjCtrl3D(curent_choose);
        if (curent_choose_ctlsub == null) {
            this.down_obj = CheckRayObj(Input.mousePosition);
        }
    }
    /// <summary>
    /// Runs on every free-state drag frame, but the first one leaves the free state. The
    /// XDown-style calls are made here because the press went through OnFreeDownOne, so the
    /// state-specific press setup never ran. on_move_model needs no setup call because its press
    /// handler does nothing. Any other handle type, a choice that is not a ModelObj3D, or no handle
    /// at all gives camera control.
    /// </summary>
    void _OnDrag() {
        if (curent_choose_ctlsub != null)
        {
            if (curent_choose is ModelObj3D)
            {
                if (curent_choose_ctlsub.type == ControlPointType.on_move_model)
                {
                    SetState(Scene3DState.on_move_model);
                }
                else if (curent_choose_ctlsub.type == ControlPointType.on_move_model_x)
                {
                    OnMoveModelXDownOne();
                    SetState(Scene3DState.on_move_model_x);
                }
                else if (curent_choose_ctlsub.type == ControlPointType.on_move_model_y)
                {
                    OnMoveModelYDownOne();
                    SetState(Scene3DState.on_move_model_y);
                }
                else if (curent_choose_ctlsub.type == ControlPointType.on_move_model_z)
                {
                    OnMoveModelZDownOne();
                    SetState(Scene3DState.on_move_model_z);
                }
                else if (curent_choose_ctlsub.type == ControlPointType.on_zoom_model_x)
                {
                    OnZoomModelXDownOne();
                    SetState(Scene3DState.on_zoom_model_x);
                }
                else if (curent_choose_ctlsub.type == ControlPointType.on_zoom_model_y)
                {
                    OnZoomModelYDownOne();
                    SetState(Scene3DState.on_zoom_model_y);
                }
                else if (curent_choose_ctlsub.type == ControlPointType.on_zoom_model_z)
                {
                    OnZoomModelZDownOne();
                    SetState(Scene3DState.on_zoom_model_z);
                }
                else if (curent_choose_ctlsub.type == ControlPointType.on_rotate_model_x)
                {
                    OnRotateXModelDownOne();
                    SetState(Scene3DState.on_rotate_model_x);
                }
                else if (curent_choose_ctlsub.type == ControlPointType.on_rotate_model_y)
                {
                    OnRotateYModelDownOneOne();
                    SetState(Scene3DState.on_rotate_model_y);
                }
                else if (curent_choose_ctlsub.type == ControlPointType.on_rotate_model_z)
                {
                    // OnRotateZModelDown and OnRotateYModelDownOneOne are the press setups for
                    // their handle states.
                    OnRotateZModelDown();
                    SetState(Scene3DState.on_rotate_model_z);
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
        else
        {
            SetState(Scene3DState.ctrl_camera);
        }
    }
    /// <summary>
    /// Reached only on a release in the free state, that is, a tap without a drag. With a handle
    /// pressed, only the open_close_dw handle of a ModelDWObj3D sub acts. Without a handle, the
    /// object picked at press becomes the choice.
    /// </summary>
    void _OnUp() {
        if (curent_choose_ctlsub != null)
        {
            if (curent_choose is ModelDWObj3D)
            {
                ModelDWObj3D model = curent_choose as ModelDWObj3D;
                if (model != null)
                {
                    // Every sub whose ray_control_3D contains the pressed handle is toggled, not
                    // just the first match.
                    for (int i = 0; i < model.subs.Count; i++)
                    {
                        if (model.subs[i] != null)
                        {
                            if (model.subs[i].ray_control_3D.Contains(curent_choose_ctlsub))
                            {
                                //单门体
                                if (curent_choose_ctlsub.type == ControlPointType.open_close_dw)
                                {
                                    // The door-open callback fires only when the toggle reports
                                    // true.
                                    model.subs[i].ChangeOpenCloseState((b) => {
                                        if (b)
                                            CallActionOnChangeDWOpenState();
                                    });
                                }
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // down_obj may be null when the press hit nothing, and it is passed on as the new
            // choice.
            SetCurentChoose(down_obj);
            SetState(Scene3DState.free);
        }
    }
    #endregion


    #region ############################################################################# 摄像机
    void OnCtrlCameraDownOne()
    {
    }

    /// <summary>
    /// Input.touchCount of 0 means a mouse drag, which pans. A single touch rotates. With two
    /// touches the normalized frame deltas are compared: for example (10,0) and (8,2) give a
    /// positive dot, so both fingers move the same way and the view pans. (10,0) and (-10,0) give
    /// -1, which counts as a pinch zoom. A finger that did not move gives a zero vector and a dot
    /// of 0, so that also counts as a zoom.
    /// </summary>
    void OnCtrlCameraDragOne(List<int> touch_ids)
    {
        if (Input.touchCount == 0)
        {
            CameraMove();
        }
        else if (touch_ids.Count == 1)
        {
            CameraRotate();
        }
        else if (touch_ids.Count == 2)
        {
            Vector2 tmp_old_touch_pos1 = oldTouchPos1.Value;
            Vector2 tmp_old_touch_pos2 = oldTouchPos2.Value;
            Vector2 tmp_cur_touch_pos1 = curTouchPos1.Value;
            Vector2 tmp_cur_touch_pos2 = curTouchPos2.Value;
            Vector2 diff1 = tmp_cur_touch_pos1 - tmp_old_touch_pos1;
            Vector2 diff2 = tmp_cur_touch_pos2 - tmp_old_touch_pos2;
            float cosDis = Vector2.Dot(diff1.normalized, diff2.normalized);
            if (cosDis > 0)
            {
                //方向基本一致
                OnMoveCamreaDragTwo();
            }
            else
            {
                OnZoomCameraDragTwo();
            }
        }
        CallOnActionCameraView3DChange();
    }

    void OnMoveCamreaDragTwo()
    {
        CameraMove();
    }

    //视野拉近拉远
    void OnZoomCameraDragTwo()
    {
        Vector2 tmp_old_touch_pos1 = oldTouchPos1.Value;
        Vector2 tmp_old_touch_pos2 = oldTouchPos2.Value;
        Vector2 tmp_cur_touch_pos1 = curTouchPos1.Value;
        Vector2 tmp_cur_touch_pos2 = curTouchPos2.Value;
        float old_dis = Vector2.Distance(tmp_old_touch_pos1, tmp_old_touch_pos2);
        float cur_dis = Vector2.Distance(tmp_cur_touch_pos1, tmp_cur_touch_pos2);

        // The ratio is below 1 when the fingers spread: old 100 and current 125 give 0.8.
        float ratio = old_dis / cur_dis;

        //如果比较靠近中心点时
        if (Mathf.Abs(cur_dis_forward) < 0.2)
        {
            if (ratio < 1f)
            {
                cur_dis_forward -= 0.1f;
            }
            else if (ratio > 1f)
            {
                cur_dis_forward += 0.1f;
            }
        }
        else
        {
            //正值则是倍数相乘，如果是负数则相除
            if (cur_dis_forward > 0f)
            {
                // With ratio 0.8, a value of 10 becomes 8 and a value of -10 becomes -12.5.
                // Spreading the fingers therefore always lowers cur_dis_forward, in the same
                // direction as scrolling the wheel up.
                cur_dis_forward *= ratio;
            }
            else if (cur_dis_forward < 0f)
            {
                cur_dis_forward /= ratio;
            }
        }
        this.CheckCamera();
    }

    /// <summary>
    /// Leaves camera control only once no touch id remains.
    /// </summary>
    void OnCtrlCameraUpOne(List<int> touch_ids)
    {
        if (touch_ids.Count == 0)
        {
            SetState(Scene3DState.free);
        }
    }
    #endregion

    #region ##################################################################################### 选中控制的模型
    void OnMoveModelDownOne() {
        if (b_in_render)
            return;

    }
    /// <summary>
    /// The actual move is delegated to MoveModelDrag; any choice that is not a ModelObj3D is
    /// ignored.
    /// </summary>
    void OnMoveModelDragOne() {
        if (b_in_render)
            return;
        if (curent_choose == null)
            return;
        ModelObj3D model = curent_choose as ModelObj3D;
        if (model == null)
            return;
        MoveModelDrag(model);
    }
    void OnMoveModelUpOne() {
        if (b_in_render)
            return;
        if (curent_choose != null)
        {
            ModelObj3D model = curent_choose as ModelObj3D;
            if (model != null)
            {
                MoveModelDragUp(model);
            }
        }
        // The choice center is recomputed and the change is reported, then the state returns to
        // free. These three steps run even when no model could be committed.
        this.InitChooseObjCenter();
        OnChangeModel();
        SetState(Scene3DState.free);
    }
    #endregion


    /// <summary>
    /// Projects the mouse ray onto the line through axis_start along move_axis and returns the
    /// signed distance along the axis in last_d. The constraint plane contains the axis and has
    /// other_axis1 or other_axis2 as its normal. A prve_plane of -1 picks the normal closer to the
    /// view ray, and the choice is stored so later drag frames keep the same plane. For example, an
    /// X move seen from above has a ray near -up: its angle to up is about 0 and to forward about
    /// 90, so plane 2, the one with normal up, is used. Returns false when the ray and plane do not
    /// intersect.
    /// </summary>
    bool GetMoveAxisPoint(Vector3 axis_start, Vector3 move_axis, Vector3 other_axis1, Vector3 other_axis2, int prve_plane, ref float last_d)
    {
        Vector3 mouse_pos = Input.mousePosition;
        // The camera position is scaled by 1000 to match the scaled axis_start that callers pass.
        Vector3 cam_pos = camera23D.transform.position * 1000f;
        Vector3 ray_dir = ScreenToWorldPoint_Perspective(new Vector3(mouse_pos.x, mouse_pos.y, 1f)) - cam_pos;
        if (prve_plane == -1)
        {
            float angle1 = Mathf.Min(GeometryHelper.Angle(-ray_dir, other_axis1), GeometryHelper.Angle(-ray_dir, -other_axis1));
            float angle2 = Mathf.Min(GeometryHelper.Angle(-ray_dir, other_axis2), GeometryHelper.Angle(-ray_dir, -other_axis2));
            prve_plane = angle1 < angle2 ? 1 : 2;
        }
        this.prve_plane = prve_plane;

        Vector3 plane_normal;
        if (this.prve_plane == 1)
            plane_normal = other_axis1;
        else if (this.prve_plane == 2)
            plane_normal = other_axis2;
        else
            return true;

        Vector3 cross_point = Vector3.zero;
        if (!GeometryHelper.CalPlaneLineIntersectPoint(plane_normal, axis_start, ray_dir, cam_pos, ref cross_point))
            return false;
        // The distance is measured from the plane through axis_start with move_axis as its normal,
        // so it is the cursor's offset along the axis. The next check gives it a sign, negative
        // when the point lies behind axis_start.
        last_d = GeometryHelper.GetPlaneToPointDestance(move_axis, axis_start, cross_point);
        if (GeometryHelper.Angle((cross_point - axis_start).normalized, move_axis) > 90f)
        {
            last_d = -last_d;
        }
        return true;
    }

    /// <summary>
    /// Endpoints of the move-distance label, in the same 1000-scaled space. move_lable1 and
    /// move_lable1_r are the centers of the two faces across the move axis, and move_lable2 is the
    /// chosen face center moved by the current offset.
    /// </summary>
    public Vector3? move_lable1 { get; private set; }
    public Vector3? move_lable2 { get; private set; }
    public Vector3? move_lable1_r { get; private set; }
    /// <summary>
    /// True when the net offset points against the move axis. The label then starts from the face
    /// on the positive side.
    /// </summary>
    public bool b_move_reverse { get; private set; }

    /// <summary>
    /// Stores the point on the axis under the cursor at press and the model's anchor at press. Each
    /// drag frame measures from these two values. The ray point is stored only when the axis
    /// projection succeeds.
    /// </summary>
    void OnMoveModelXYZDown(Vector3 pos , Vector3 dir1, Vector3 dir2, Vector3 dir3) {
        if (b_in_render)
            return;
        if (curent_choose == null)
            return;
        ModelObj3D model = curent_choose as ModelObj3D;
        if (model == null)
            return;
        float last_d = 0f;
        if (GetMoveAxisPoint(pos * 1000f, dir1, dir2, dir3, -1, ref last_d))
        {
            // The press point is kept unsnapped; snapping happens on the offset computed in each
            // drag frame.
            this.mouse_down_ray_pos = (pos * 1000f) + dir1 * last_d;
        }
        this.mouse_down_target_position = model.anchor_type;
    }
    void OnMoveModelXYZDrag(Vector3 pos, Vector3 dir1, Vector3 dir2, Vector3 dir3)
    {
        if (b_in_render)
            return;
        if (curent_choose == null)
            return;
        ModelObj3D model = curent_choose as ModelObj3D;
        if (model == null)
            return;
        float last_d = 0f;
        // Reusing prve_plane from the press keeps the constraint plane from flipping mid-drag when
        // the view angle crosses between the two normals.
        if (!GetMoveAxisPoint(pos*1000f, dir1, dir2, dir3, this.prve_plane, ref last_d))
            return;
        //位移增量取整10
        int dis = Mathf.RoundToInt(last_d);
        // Integer division truncates toward zero: 1237 becomes 1230 and -1237 becomes -1230.
        dis = (dis / 10) * 10;
        // For example, a press point at axis distance 200 and a snapped current distance of 1230
        // give an offset of 1030 scaled units along the axis.
        Vector3 new_ray_pos_dif = (pos * 1000f + dir1 * dis) - this.mouse_down_ray_pos;
        int dis_x = Mathf.RoundToInt(new_ray_pos_dif.magnitude);
        dis_x = (dis_x / 10) * 10;
        // The offset length is capped at 100000 scaled units, which is 100 world units after the
        // division below.
        if (dis_x > 10000 * 10)
        {
            dis_x = 10000 * 10;
        }
        new_ray_pos_dif = new_ray_pos_dif.normalized * dis_x;
        // The offset is scaled back to world units, so 1030 becomes 1.03, and applied to the
        // anchor recorded at press, not to the model's current position.
        new_ray_pos_dif /= 1000f;
        float angle = GeometryHelper.Angle(dir1.normalized, new_ray_pos_dif.normalized);
        this.b_move_reverse = angle > 90f;
        model.SetGroupPosition(this.mouse_down_target_position + new_ray_pos_dif);
        if (this.b_move_reverse)
        {
            this.move_lable2 = this.move_lable1_r + new_ray_pos_dif * 1000f;
        }
        else
        {
            this.move_lable2 = this.move_lable1 + new_ray_pos_dif * 1000f;
        }
    }


    #region ##################################################################################### 控制模型沿x轴移动
    void OnMoveModelXDownOne() {
        if (b_in_render)
            return;
        if (curent_choose == null)
            return;
        ModelObj3D model = curent_choose as ModelObj3D;
        if (model == null)
            return;
        if (model.bounds == null)
            return;

        // The label ends are the centers of the left and right faces: bounds center minus or plus
        // half the scaled width along right.
        this.move_lable1 = model.bounds.Center() - model.right * model.zoomWidth * 0.5f;
        this.move_lable1_r = model.bounds.Center() + model.right * model.zoomWidth * 0.5f;

        // Moves along right, with the constraint plane normal chosen from forward or up.
        OnMoveModelXYZDown(model.anchor_type, model.right, model.forward, model.up);
    }
    void OnMoveModelXDragOne() {
        if (b_in_render)
            return;
        if (curent_choose == null)
            return;
        ModelObj3D model = curent_choose as ModelObj3D;
        if (model == null)
            return;
        OnMoveModelXYZDrag(model.anchor_type, model.right, model.forward, model.up);
    }
    void OnMoveModelXUpOne() {
        if (b_in_render)
            return;
        if (curent_choose != null)
        {
            ModelObj3D model = curent_choose as ModelObj3D;
            if (model != null)
            {
                MoveModelDragUp(model);
            }
        }
        this.InitChooseObjCenter();
        OnChangeModel();
        SetState(Scene3DState.free);

        // Label points are cleared after the move is committed, so nothing keeps showing a
        // distance once the drag ends.
        this.move_lable1 = null;
        this.move_lable2 = null;
        this.move_lable1_r = null;
    }
    #endregion

    #region ######################################################################################## 控制模型沿y轴移动
    void OnMoveModelYDownOne()
    {
        if (b_in_render)
            return;
        if (curent_choose == null)
            return;
        ModelObj3D model = curent_choose as ModelObj3D;
        if (model == null)
            return;
        // The label ends are the bottom and top face centers, offset by half the scaled height
        // along up. The move runs along up, with the constraint plane normal chosen from right or
        // forward.
        this.move_lable1 = model.bounds.Center() - model.up * model.zoomHigh * 0.5f;
        this.move_lable1_r = model.bounds.Center() + model.up * model.zoomHigh * 0.5f;
        OnMoveModelXYZDown(model.anchor_type, model.up, model.right, model.forward);
    }
    #endregion


}
