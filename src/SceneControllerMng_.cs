/*
 * Keeps three scene controllers (2D, 3D and the one held in controllermy) and treats one of them
 * as the current controller, sending UI input, toolbar commands and queries to it. SetComponents
 * must run before Init. Init hooks the UIInputEvent callbacks and the 2D and 3D controllers'
 * callbacks to this class, then initialises each controller. A view switch (OnView2D, OnView3D,
 * OnViewMY) stops and deactivates every controller, exits the old one, enters the new one and
 * makes it current; the new controller is reactivated only when its IntoView callback runs. Input
 * reaches a controller only while it is active, and controller notifications are passed outward
 * through public Action fields that OnDestroy clears.
 */
using DrawObjs;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class SceneControllerMng_ : MonoBehaviour
{
    /// <summary>
    /// Source of pointer, touch and scroll events. InitInputEvent assigns its callbacks with plain
    /// assignment, which replaces any handler already set on it.
    /// </summary>
    UIInputEvent uievent;
    SceneController2D_ controller2d;
    SceneController3D_ controller3d;
    SceneControllerMY_ controllermy;
    
    /// <summary>
    /// Null until the first OnView* call. While it is null, most public methods below return
    /// without doing anything. The mode checks compare it by reference against controller2d,
    /// controller3d and controllermy.
    /// </summary>
    public SceneControllerBase_ curent_controller;

    /// <summary>
    /// These outward relays are assigned by outside code and invoked by the Fun* methods. Each
    /// relay is checked for null first, so one left unassigned is simply skipped.
    /// </summary>
    public Action<Scene2DState>    OnActionChangeState2D ;
    public Action<Scene3DState>    OnActionChangeState3D ;
    public Action<DrawObj2D>         OnActionChooseObj2D   ;
    public Action<DrawObjPerspective>          OnActionChooseObj3D ;
    public Action OnActionModelChange3D ;
    public Action OnActionModelChange2D ;

    public Action OnActionChangeHouseData;

    /// <summary>
    /// Must be called before Init, SetActiveFalse or the OnView* methods, because those use all
    /// four references without null checks.
    /// </summary>
    public void SetComponents(UIInputEvent uievent ,
                              SceneController2D_ controller2d , 
                              SceneController3D_ controller3d ,
                              SceneControllerMY_ controllermy) {

        this.uievent      = uievent;
        this.controller2d = controller2d;
        this.controller3d = controller3d;
        this.controllermy = controllermy;
    }

    /// <summary>
    /// Clears the outward relays so destroyed-scene subscribers are no longer referenced or called.
    /// </summary>
    private void OnDestroy()
    {
        UnRegisteredEvent();
    }
    protected void UnRegisteredEvent()
    {
        OnActionChangeState2D    = null;
        OnActionChangeState3D    = null;
        OnActionChooseObj2D     = null;
        OnActionChooseObj3D      = null;
        OnActionModelChange3D    = null;
        OnActionChangeHouseData  = null;
        OnActionModelChange2D    = null;
    }

    /// <summary>
    /// Called before every view switch, so no controller handles input until the new one's IntoView
    /// callback reactivates it.
    /// </summary>
    void SetActiveFalse() {
        controller2d.SetControllerActive(false);
        controller3d.SetControllerActive(false);
        controllermy.SetControllerActive(false);
    }

    /// <summary>
    /// Only the current controller gets the flag. The others keep whatever value they had when they
    /// become current later.
    /// </summary>
    public void SetControllerScreenShoting(bool b)
    {
        if (null != curent_controller) {
            curent_controller.SetControllerScreenShoting(b);
        }
    }
    public void SetControllerLableOut(bool b) {
        if (null != curent_controller)
        {
            curent_controller.SetControllerLableOut(b);
        }
    }

    /// <summary>
    /// 数据更改
    /// </summary>
    public void OnSceneDataModelChange() {
        // Each controller is told whether it is current. For example, in the 3D view controller3d
        // receives true and the other two receive false.
        controller2d.OnSceneDataModelChange(curent_controller == controller2d);
        controller3d.OnSceneDataModelChange(curent_controller == controller3d);
        controllermy.OnSceneDataModelChange(curent_controller == controllermy);
    }
    /// <summary>
    /// 预期进入
    /// </summary>
    void OnEnter(SceneControllerBase_ c) {
       
        // With a null argument nothing happens, so the first switch, made while curent_controller
        // is still null, exits nothing.
        if (null == c)
        {
            return;
        }
        c.OnEnter();
    }
    /// <summary>
    /// 预期退出
    /// </summary>
    void OnExit(SceneControllerBase_ c) {
        if (null == c)
        {
            return;
        }
        c.OnExit();
    }
    
    public void OnView2D(Action callback , bool b_render = false)
    {
        // Coroutines are stopped on every controller, not only the current one. Nothing started
        // under an earlier view keeps running after the switch.
        controller2d.StopAllCoroutines();
        controller3d.StopAllCoroutines();
        controllermy.StopAllCoroutines();
        // While every controller is inactive, the input handlers below drop events. That lasts
        // until IntoView calls back.
        SetActiveFalse();
        OnExit(curent_controller);
        OnEnter(controller2d);
        var cache = curent_controller;
        // The field is set before IntoView. The lambda reads curent_controller when it runs, not
        // when it is created, so it activates whichever controller is current at that moment.
        curent_controller = controller2d;
        // b_render is passed straight to IntoView. The caller's callback runs only after the
        // controller has been reactivated.
        controller2d.IntoView(() => {
            curent_controller.SetControllerActive(true);
            callback?.Invoke();
        } , b_render);

    }
    /// <summary>
    /// Same sequence as OnView2D, with controller3d as the target.
    /// </summary>
    public void OnView3D(Action callback, bool b_render = false)
    {
        controller2d.StopAllCoroutines();
        controller3d.StopAllCoroutines();
        controllermy.StopAllCoroutines();
        SetActiveFalse();
        OnExit(curent_controller);
        OnEnter(controller3d);
        var cache = curent_controller;
        curent_controller = controller3d;
        controller3d.IntoView(() => {
            curent_controller.SetControllerActive(true);
            callback?.Invoke();
        }, b_render);

    }
    /// <summary>
    /// Same sequence as OnView2D, with controllermy as the target.
    /// </summary>
    public void OnViewMY(Action callback, bool b_render = false)
    {
        controller2d.StopAllCoroutines();
        controller3d.StopAllCoroutines();
        controllermy.StopAllCoroutines();
        SetActiveFalse();
        OnExit(curent_controller);
        OnEnter(controllermy);
        var cache = curent_controller;
        curent_controller = controllermy;
        controllermy.IntoView(() => {
            curent_controller.SetControllerActive(true);
            callback?.Invoke();
        }, b_render);
    }
    /// <summary>
    /// 切换近景
    /// </summary>
    public void OnCloseUp(DrawObjPerspective obj , Action callback)
    {
        // Close-up works only in the 3D view. In any other state the callback is still invoked at
        // once, so a caller waiting on it is not left hanging.
        if (curent_controller != controller3d || null == controller3d)
        {
            callback?.Invoke();
            return;
        }

        controller3d.IntoViewCloseUp(obj, callback);
    }
    /// <summary>
    /// Passes the selection of the view being left (curent_choose of the 2D or 3D controller) to
    /// controllermy as its starting point. Leaving e_manyou, or any other value, changes nothing.
    /// </summary>
    public void SetManYouStartPlayerPoint(HouseSceneViewGroupType oldtype) {
        switch (oldtype) {
            case HouseSceneViewGroupType.e_2d:
                if (null != controller2d && null != controllermy) {
                    controllermy.SetManYouStartPlayerPoint(controller2d.curent_choose);
                }
            break;
            case HouseSceneViewGroupType.e_3d:
                if (null != controller3d && null != controllermy)
                {
                    controllermy.SetManYouStartPlayerPoint(controller3d.curent_choose);
                }
                break;
            case HouseSceneViewGroupType.e_manyou:
             
                break;
        }
    }

    public void ExtractCameraInfo() {
        if (null == curent_controller) {
            return;
        }
        curent_controller.ExtractCameraInfo();
    }

    /// <summary>
    /// When the 3D selection is a ModelObj3D, returns that model's own list object, so changes made
    /// by the caller affect the model. In every other case it returns a new empty list.
    /// </summary>
    public List<ModelGroupCtl> GetCurentChooseModelGroupCtl3D() {
        if (controller3d == null) {
            return new List<ModelGroupCtl>();
        }
        var obj = controller3d.curent_choose;
        if (null == obj) {
            return new List<ModelGroupCtl>();
        }
        if (obj is ModelObj3D)
        {
            var model = obj as ModelObj3D;
            return model.list;
        }
        return new List<ModelGroupCtl>();
    }

    /// <summary>
    /// Returns null unless the 3D controller exists and its current selection is a MeshObj3D.
    /// </summary>
    public MeshObj3D GetCurentChooseMeshObj3D()
    {
        if (controller3d == null)
        {
            return null;
        }
        var obj = controller3d.curent_choose;
        if (null == obj)
        {
            return null;
        }
        if (obj is MeshObj3D)
        {
            return obj as MeshObj3D;
        }
        return null;
    }
    /// <summary>
    /// Asks controller3d whatever the current view is. It returns null only when there is no 3D
    /// controller.
    /// </summary>
    public DrawObjPerspective GetRayDrawObjPerspective(Vector2 v)
    {
        if (controller3d == null)
        {
            return null;
        }
       return  controller3d.CheckRayDrawObjPerspective(v);
    }

    #region 输入事件注册
    private void InitVariable()
    {
      
    }
    /// <summary>
    /// Wires the UIInputEvent handlers and the callbacks of the 2D and 3D controllers.
    /// controllermy's callbacks are not assigned here, so its notifications do not reach the
    /// relays. Both the 2D and 3D controllers report house-data changes through the same
    /// FunOnActionChangeHouseData.
    /// </summary>
    private void InitInputEvent()
    {
        uievent.ActionMouseLeftDown   = ActionMouseLeftDown;
        uievent.ActionMouseLeftDrag   = ActionMouseLeftDrag;
        uievent.ActionMouseLeftUp     = ActionMouseLeftUp;

        uievent.ActionTouchOneDown   = ActionTouchOneDown;
        uievent.ActionTouchOneDrag   = ActionTouchOneDrag;
        uievent.ActionTouchOneUp     = ActionTouchOneUp;

        uievent.ActionMouseCenterDown = ActionMouseCenterDown;
        uievent.ActionMouseCenterDrag = ActionMouseCenterDrag;
        uievent.ActionMouseCenterUp   = ActionMouseCenterUp;

        uievent.ActionMouseRightDown  = ActionMouseRightDown;
        uievent.ActionMouseRightDrag  = ActionMouseRightDrag;
        uievent.ActionMouseRightUp    = ActionMouseRightUp;

        uievent.ActionScroll          = ActionScroll;

        controller2d.OnActionChangeState = FunOnActionChangeState2D;
        controller2d.OnActionChooseObj   = FunOnActionChooseObj2D;
        controller2d.OnActionChangeHouseData = FunOnActionChangeHouseData;
        controller2d.OnActionModelChange = FunOnActionModelChange2D;

        controller3d.OnActionChangeHouseData = FunOnActionChangeHouseData;
        controller3d.OnActionChooseObj = FunOnActionChooseObj3D;
        controller3d.OnActionChangeState = FunOnActionChangeState3D;
        controller3d.OnActionModelChange = FunOnActionModelChange3D;
    }
    /// <summary>
    /// All input handlers follow this pattern. The event is dropped when there is no current
    /// controller or while it is inactive, for example between SetActiveFalse and the IntoView
    /// callback.
    /// </summary>
    private void ActionTouchOneDown(PointerEventData eventData, List<int> touch_ids)
    {
        if (null == curent_controller) {
            return;
        }
        if (!curent_controller.b_active) {
            return;
        }
        curent_controller.ActionTouchOneDown(eventData, touch_ids);
    }
    private void ActionTouchOneDrag(PointerEventData eventData, List<int> touch_ids)
    {
        if (null == curent_controller)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ActionTouchOneDrag(eventData, touch_ids);
    }
    private void ActionTouchOneUp(PointerEventData eventData, List<int> touch_ids)
    {
        if (null == curent_controller)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ActionTouchOneUp(eventData, touch_ids);
    }
    private void ActionMouseLeftDown(PointerEventData eventData, List<int> touch_ids)
    {
        if (null == curent_controller) {
            return;
        }
        if (!curent_controller.b_active) {
            return;
        }
        curent_controller.ActionMouseLeftDown(eventData, touch_ids);
    }
    private void ActionMouseLeftDrag(PointerEventData eventData, List<int> touch_ids)
    {
        if (null == curent_controller)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ActionMouseLeftDrag(eventData, touch_ids);
    }
    private void ActionMouseLeftUp(PointerEventData eventData, List<int> touch_ids)
    {
        if (null == curent_controller)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ActionMouseLeftUp(eventData, touch_ids);
    }
    private void ActionMouseCenterDown(PointerEventData eventData, List<int> touch_ids)
    {
        if (null == curent_controller)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ActionMouseCenterDown(eventData, touch_ids);
    }
    private void ActionMouseCenterDrag(PointerEventData eventData, List<int> touch_ids)
    {
        if (null == curent_controller)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ActionMouseCenterDrag(eventData, touch_ids);
    }
    private void ActionMouseCenterUp(PointerEventData eventData, List<int> touch_ids)
    {
        if (null == curent_controller)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ActionMouseCenterUp(eventData, touch_ids);
    }
    private void ActionMouseRightDown(PointerEventData eventData, List<int> touch_ids)
    {
        if (null == curent_controller)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ActionMouseRightDown(eventData, touch_ids);
    }
    private void ActionMouseRightDrag(PointerEventData eventData, List<int> touch_ids)
    {
        if (null == curent_controller)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ActionMouseRightDrag(eventData, touch_ids);
    }
    private void ActionMouseRightUp(PointerEventData eventData , List<int> touch_ids )
    {
        if (null == curent_controller)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ActionMouseRightUp(eventData, touch_ids);
    }
    /// <summary>
    /// Scroll uses the same guards, but it carries no touch id list.
    /// </summary>
    private void ActionScroll(PointerEventData eventData)
    {
        if (null == curent_controller)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ActionScroll(eventData);
    }

    /// <summary>
    /// Only the current controller is told about the UI change. The others are not updated here.
    /// </summary>
    public void OnChangeHouseByUI()
    {
        if (null == curent_controller)
        {
            return;
        }
        curent_controller.OnChangeHouseByUI();
    }
    public void OnChangeModelByUI()
    {
        if (null == curent_controller)
        {
            return;
        }
        curent_controller.OnChangeModelByUI();
    }
    /// <summary>
    /// Anchor changes always go to controller3d, whichever view is current.
    /// </summary>
    public void OnChangeModelAnchorByUI() {
        if (null == controller3d)
        {
            return;
        }
        controller3d.OnChangeModelAnchorByUI();
    }

    public void ChangeFillScreen() {
        if (null == curent_controller)
        {
            return;
        }
        curent_controller.ChangeFillScreen();
    }

    public void ClearChooseObj() {
        if (null == curent_controller)
        {
            return;
        }
        curent_controller.ClearChooseObj();
    }

    /// <summary>
    /// Relays a 2D state change outward. When no subscriber is set, it is ignored.
    /// </summary>
    private void FunOnActionChangeState2D(Scene2DState t) {
        if (null != OnActionChangeState2D) {
            OnActionChangeState2D(t);
        }
    }
    private void FunOnActionChangeState3D(Scene3DState t)
    {
        if (null != OnActionChangeState3D)
        {
            OnActionChangeState3D(t);
        }
    }

    /// <summary>
    /// Relays the 2D selection, which may be whatever object the controller passes, including null,
    /// unchanged to the outward action.
    /// </summary>
    private void FunOnActionChooseObj2D(DrawObj2D obj)
    {
        if (null != OnActionChooseObj2D)
        {
            OnActionChooseObj2D(obj);
        }
    }
    /// <summary>
    /// Receives house-data changes from both the 2D and 3D controllers. Subscribers cannot tell
    /// which view raised the change.
    /// </summary>
    private void FunOnActionChangeHouseData() {
        if (null != OnActionChangeHouseData) {
            OnActionChangeHouseData();
        }
    }
    /// <summary>
    /// Relays the 3D selection outward, unchanged.
    /// </summary>
    private void FunOnActionChooseObj3D(DrawObjPerspective obj)
    {
        if (null != OnActionChooseObj3D)
        {
            OnActionChooseObj3D(obj);
        }
    }
    /// <summary>
    /// Model-change notifications from the 3D controller. The separate 2D relay below lets
    /// subscribers tell the two views apart.
    /// </summary>
    private void FunOnActionModelChange3D()
    {
        if (null != OnActionModelChange3D) {
            OnActionModelChange3D();
        }
    }
    private void FunOnActionModelChange2D()
    {
        if (null != OnActionModelChange2D)
        {
            OnActionModelChange2D();
        }
    }
    #endregion

    /// <summary>
    /// The height change applies only while controllermy is the current view. In any other view it
    /// is ignored.
    /// </summary>
    public void NotifiedChangeHeightMY(float f) {
        if (curent_controller != controllermy)
        {
            return;
        }
        if (null == controllermy) {
            return;
        }
        controllermy.NotifiedChangeHeightMY(f);
    }

    /// <summary>
    /// When controllermy is missing, the result defaults to 1f. Otherwise the result does not
    /// depend on which view is current.
    /// </summary>
    public float GetSliderValue(float h) {
        if (null == controllermy) {
            return  1f;
        }
        return controllermy.GetSliderValue(h);
    }

    /// <summary>
    /// Resets all three controllers, not just the current one. There are no null checks, so
    /// SetComponents must have supplied all three.
    /// </summary>
    public void OnChangeDataInit() {
        controller2d.OnChangeDataInit();
        controller3d.OnChangeDataInit();
        controllermy.OnChangeDataInit();
    }

    /// <summary>
    /// InitInputEvent runs before InitController, so a notification raised during a controller's
    /// own Init already reaches the relays.
    /// </summary>
    public void Init() {
        InitVariable();
        InitInputEvent();
        InitController();
    }

    public void InitController() {
        controller2d.Init();
        controller3d.Init();
        controllermy.Init();
    }

    /// <summary>
    /// Only applies while the 2D view is current. Otherwise the requested state is discarded rather
    /// than stored for later.
    /// </summary>
    public void ChangeState(Scene2DState state)
    {
        if (curent_controller != controller2d)
        {
            return;
        }
        if (null != controller2d) {
            controller2d.SetState(state);
        }
        
    }
    /// <summary>
    /// 切换到2D大端
    /// </summary>
    public void CtrlDaDuan() {
        if (curent_controller != controller2d)
        {
            return;
        }
        if (null != controller2d) {
            controller2d.CtrlDaDuan();
        }
    }
    /// <summary>
    /// History is sent to every controller that exists, whichever view is current, so all three
    /// stay in step.
    /// </summary>
    public void OnHistory() {

        if (null != controller2d) {
            controller2d.OnHistory();
        }
        if (null != controller3d)
        {
            controller3d.OnHistory();
        }
        if (null != controllermy)
        {
            controllermy.OnHistory();
        }
    }

    /// <summary>
    /// This and the following Ctrl* commands act only on the current controller. Before the first
    /// view switch they do nothing.
    /// </summary>
    public void CtrlJuZhong() {
        if (null != curent_controller)
        {
            curent_controller.CtrlJuZhong();
        }
    }
    public void CtrlChaoXiang() {
        if (null != curent_controller)
        {
            curent_controller.CtrlChaoXiang();
        }
    }
    public void CtrlShanChu() {
        if (null != curent_controller)
        {
            curent_controller.CtrlShanChu();
        }
    }
    public void CtrlRotate()
    {
        if (null != curent_controller)
        {
            curent_controller.CtrlRotate();
        }
    }
    public void CtrlFuWei() {
        if (null != curent_controller)
        {
            curent_controller.CtrlFuWei();
        }
    }

    /// <summary>
    /// Mirroring goes to the current controller only. Each controller decides for itself whether
    /// its selection supports it.
    /// </summary>
    public void CtrlMirror()
    {
        if (null == curent_controller) {
            return;
        }

        curent_controller.CtrlMirror();
    }

    public void CtrlCopy() {
        if (null == curent_controller) {
            return;
        }
        curent_controller.CtrlCopy();
    }
    public void CtrlClearCustom() {
        if (null == curent_controller)
        {
            return;
        }
        curent_controller.CtrlClearCustom();
    }
    public void CtrlChooseAll() {
        if (null == curent_controller)
        {
            return;
        }
        curent_controller.CtrlChooseAll();
    }
    public void CtrlCancel() {
        if (null == curent_controller)
        {
            return;
        }
        curent_controller.CtrlCancel();
    }
    /// <summary>
    /// The two capture callbacks are passed through unchanged. When and whether they run is up to
    /// the current controller.
    /// </summary>
    public void CtrlExtractCustom(Action UICaptureScreenBefore, Action UICaptureScreenAfter) {
        if (null == curent_controller)
        {
            return;
        }
        curent_controller.CtrlExtractCustom(UICaptureScreenBefore , UICaptureScreenAfter);
    }
    public void CtrlFillUV() {
        if (null == curent_controller)
        {
            return;
        }
        curent_controller.CtrlFillUV();
    }
    public void CtrlUnFillUV()
    {
        if (null == curent_controller)
        {
            return;
        }
        curent_controller.CtrlUnFillUV();
    }
    public void CtrlGroup() {
        if (null == curent_controller)
        {
            return;
        }
        curent_controller.CtrlGroup();
    }
    public void CtrlUnGroup() {
        if (null == curent_controller)
        {
            return;
        }
        curent_controller.CtrlUnGroup();
    }
    /// <summary>
    /// Same pass-through of the capture callbacks as CtrlExtractCustom.
    /// </summary>
    public void CtrlSaveGroup(Action UICaptureScreenBefore, Action UICaptureScreenAfter)
    {
        if (null == curent_controller)
        {
            return;
        }
        curent_controller.CtrlSaveGroup(UICaptureScreenBefore, UICaptureScreenAfter);
    }
    /// <summary>
    /// Returns false in the 2D and MY views. Only the 3D controller is asked whether the UV fill
    /// control should show.
    /// </summary>
    public bool CheckShowUVFillCtrl() {
        if (curent_controller != controller3d) {
            return false;
        }
        return controller3d.CheckShowUVFillCtrl();
    }
}
