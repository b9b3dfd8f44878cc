/*
 * Routes pointer, touch, scroll and key input, and UI commands, to one of three scene controllers:
 * controller2d, controller3d and controllermy. The one in use is held in curent_controller.
 * SetComponents must supply the input source and the three controllers before Init. Init turns
 * input on, wires uievent's delegates to guarded forwarding methods, and points each controller's
 * callbacks at this manager's public Action fields, so outside code subscribes in one place. The
 * OnView and OnRender methods stop, deactivate and exit the old controller, enter the new one, and
 * reactivate it in the transition's callback. Most commands are forwarded either to the current
 * controller or, after a mode check, to one specific controller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using ModelClass;
using UnityEngine.UI;
using DG.Tweening;
using Data;
using Data.House.Client;
using MediationHouse;
using TMPro;
using CustomCombination;
using Data.House;
using BelraDor;

public class SceneControllerMng : MonoBehaviour
{
    //所有输入事件
    private UIInputEvent uievent;

    private SceneController2D controller2d;
    private SceneController3D controller3d;
    private SceneControllerMY controllermy;
    /// <summary>
    /// Receives input and most commands. It is null until the first OnView or OnRender call, and
    /// every forwarder here checks for that. It is compared by reference with the three controller
    /// fields to decide which mode is active.
    /// </summary>
    public SceneControllerBase curent_controller;

    /// <summary>
    /// These outward events are raised through the private Fun* relays and the public Call*
    /// methods. Each relay reads the field at call time, so subscribers added after Init are still
    /// reached.
    /// </summary>
    public Action<Scene2DState> OnActionChangeState2D;//当平面 状态改变
    public Action<Scene3DState> OnActionChangeState3D;//当三维空间的状态改变
    public Action<DrawObjs.DrawObj2D> OnActionChooseObj2D;//当平面 选择了个别的元素
    public Action<DrawObjs.DrawObjPerspective> OnActionChooseObj3D;//当三维空间   选择了个别的元素
    public Action OnActionModelChange3D;
    public Action OnActionModelChange2D;
    public Action OnActionChangeHouseData;
    public Action OnActionChangeHouseDataAndModel;//同时改变了房子数据和模型数据(创建和读取的时候调用)
    public Action ActionAddHistory;
    public Action OnActionCameraView2DChange;
    public Action OnActionCameraView3DChange;

    /// <summary>
    /// These are relayed from controller2d and controller3d by lambdas set up in InitInputEvent.
    /// controllermy relays only ActionOnChangeDWOpenState.
    /// </summary>
    public Action ActionOnDeleteModel;
    public Action ActionOnDeleteHQB;
    public Action ActionOnRotateDWModelUV;
    public Action ActionOnRotateMeshUV;
    public Action ActionOnClearPlaneCustom;
    public Action ActionOnZoomCustomMeshUV;
    public Action ActionOnZoomDWModelUV;
    public Action ActionOnZoomModelUV;
    public Action ActionOnChangeJX_JieMian;
    public Action ActionOnChangeDWOpenState;
    public Action ActionOnChangeDWModel;
    public Action ActionOnChangeCustomMeshTexture;
    public Action ActionOnChangeDWModelTexture;
    public Action ActionOnChangeModelTexture;
    public Action ActionOnChangeCustomMeshMaterail;
    public Action ActionOnChangeDWModelMaterail;
    public Action ActionOnChangeModelMaterail;
    public Action ActionOnAddHQB;//拉伸壁纸
    public Action ActionOnAddCustom;
    public Action ActionOnAddModel;
    public Action ActionOnAddCustomGuiZe;


    /// <summary>
    /// Must run before Init, because InitInputEvent and InitController dereference all four
    /// references without null checks.
    /// </summary>
    public void SetComponents(UIInputEvent uievent, SceneController2D controller2d, SceneController3D controller3d, SceneControllerMY controllermy)
    {
        this.uievent = uievent;
        this.controller2d = controller2d;
        this.controller3d = controller3d;
        this.controllermy = controllermy;
    }

    /// <summary>
    /// Polls held keys every frame, after all Update calls. The four checks are separate ifs, so
    /// holding A and W together sends two moves in one frame, and A with D sends both opposite
    /// moves. Each wrapper applies its own gates, so nothing moves unless controllermy is current
    /// and active.
    /// </summary>
    private void LateUpdate()
    {
        if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
        {
            ActionGetKey_A_LeftArrowMY();
        }
        if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
        {
            ActionGetKey_D_RightArrowMY();
        }
        if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
        {
            ActionGetKey_W_UpArrowMY();
        }
        if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
        {
            ActionGetKey_S_DownArrowMY();
        }
    }

    private void OnDestroy()
    {
        // Clears only this manager's outward event fields. The delegates assigned onto uievent and
        // the controllers stay in place; the relay lambdas then find null fields and do nothing.
        UnRegisteredEvent();
    }


    //注销所有事件
    protected void UnRegisteredEvent()
    {
        OnActionChangeState2D = null;
        OnActionChangeState3D = null;
        OnActionChooseObj2D = null;
        OnActionChooseObj3D = null;
        OnActionModelChange3D = null;
        OnActionChangeHouseData = null;
        OnActionChangeHouseDataAndModel = null;
        OnActionModelChange2D = null;
        ActionAddHistory = null;
        OnActionCameraView2DChange = null;
        OnActionCameraView3DChange = null;

        ActionOnDeleteModel = null;
            ActionOnDeleteHQB = null;
            ActionOnRotateDWModelUV = null;
            ActionOnRotateMeshUV = null;
            ActionOnClearPlaneCustom = null;
            ActionOnZoomCustomMeshUV = null;
            ActionOnZoomDWModelUV = null;
            ActionOnZoomModelUV = null;
            ActionOnChangeJX_JieMian = null;
            ActionOnChangeDWOpenState = null;
            ActionOnChangeDWModel = null;
            ActionOnChangeCustomMeshTexture = null;
            ActionOnChangeDWModelTexture = null;
            ActionOnChangeModelTexture = null;
            ActionOnChangeCustomMeshMaterail = null;
            ActionOnChangeDWModelMaterail = null;
            ActionOnChangeModelMaterail = null;
            ActionOnAddHQB = null;
            ActionOnAddCustom = null;
            ActionOnAddModel = null;
            ActionOnAddCustomGuiZe = null;

        }

    /// <summary>
    /// Deactivating all three controllers makes every pointer and key forwarder drop input until an
    /// IntoView or OnFuWei callback sets b_active on the chosen controller.
    /// </summary>
    void SetActiveFalse()
    {
        controller2d.SetControllerActive(false);
        controller3d.SetControllerActive(false);
        controllermy.SetControllerActive(false);
    }

    public void SetControllerScreenShoting(bool b)
    {
        if (curent_controller != null)
        {
            curent_controller.SetControllerScreenShoting(b);
        }
    }
    public void SetControllerLableOut(bool b)
    {
        if (curent_controller != null)
        {
            curent_controller.SetControllerLableOut(b);
        }
    }

    /// <summary>
    /// Notifies every controller and passes true only to the current one, so the visible view can
    /// react differently from hidden ones. When curent_controller is null, all three receive false.
    /// </summary>
    public void OnSceneDataModelChange()
    {
        controller2d.OnSceneDataModelChange(curent_controller == controller2d);
        controller3d.OnSceneDataModelChange(curent_controller == controller3d);
        controllermy.OnSceneDataModelChange(curent_controller == controllermy);
    }

    /// <summary>
    /// These wrappers tolerate null, so the very first view switch, made while curent_controller is
    /// still null, simply skips OnExit.
    /// </summary>
    void OnEnter(SceneControllerBase c)
    {
        if (c == null)
        {
            return;
        }
        c.OnEnter();
    }
    void OnExit(SceneControllerBase c)
    {
        if (c == null)
        {
            return;
        }
        c.OnExit();
    }
    /// <summary>
    /// Order matters here. Coroutines on all three controllers are stopped first, so an earlier
    /// transition that is still running cannot finish later. All controllers are then deactivated,
    /// so input is ignored during the transition. The old controller exits before the new one
    /// enters. OnExit and OnEnter both run even when controller2d is already current. The lambda
    /// reads curent_controller when it runs, not when it is created, and b_immediately is passed
    /// straight to IntoView.
    /// </summary>
    public void OnView2D(Action callback,bool b_immediately=false)
    {
        controller2d.StopAllCoroutines();
        controller3d.StopAllCoroutines();
        controllermy.StopAllCoroutines();
        SetActiveFalse();
        OnExit(curent_controller);
        OnEnter(controller2d);
        curent_controller = controller2d;
        // The selection state is checked after curent_controller is reassigned, so the check runs
        // on the controller being entered.
        curent_controller.CheckChooseState();
        controller2d.IntoView(() =>
        {
            // The controller is reactivated only here, so pointer input stays blocked until
            // IntoView invokes this callback.
            curent_controller.SetControllerActive(true);
            if (callback!=null)
            {
                callback();
            }
        },b_immediately);
    }
    /// <summary>
    /// Follows the same stop, deactivate, exit, enter and IntoView sequence as OnView2D, with
    /// controller3d as the target.
    /// </summary>
    public void OnView3D(Action callback,bool b_immediately=false)
    {
        controller2d.StopAllCoroutines();
        controller3d.StopAllCoroutines();
        controllermy.StopAllCoroutines();
        SetActiveFalse();
        OnExit(curent_controller);
        OnEnter(controller3d);
        curent_controller = controller3d;
        curent_controller.CheckChooseState();
        controller3d.IntoView(() =>
        {
            curent_controller.SetControllerActive(true);

            if (callback != null)
            {
                callback();
            }
        },b_immediately);
    }
    /// <summary>
    /// Follows the same sequence as OnView2D, with controllermy as the target and its IntoView as
    /// the transition.
    /// </summary>
    public void OnViewMY(Action callback, bool b_immediately = false)
    {
        controller2d.StopAllCoroutines();
        controller3d.StopAllCoroutines();
        controllermy.StopAllCoroutines();
        SetActiveFalse();
        OnExit(curent_controller);
        OnEnter(controllermy);
        curent_controller = controllermy;
        curent_controller.CheckChooseState();
        controllermy.IntoView(() =>
        {
            curent_controller.SetControllerActive(true);

            if (callback != null)
            {
                callback();
            }
        }, b_immediately);
    }


    /// <summary>
    /// Works like OnView3D, but the camera transition is controller3d.OnFuWei instead of IntoView.
    /// The activation callback and b_immediately are handed over the same way.
    /// </summary>
    public void OnRenderView3D(Action callback, bool b_immediately = false)
    {
        controller2d.StopAllCoroutines();
        controller3d.StopAllCoroutines();
        controllermy.StopAllCoroutines();
        SetActiveFalse();
        OnExit(curent_controller);
        OnEnter(controller3d);
        curent_controller = controller3d;
        curent_controller.CheckChooseState();
        controller3d.OnFuWei(() =>
        {
            curent_controller.SetControllerActive(true);
            if (callback != null)
            {
                callback();
            }
        }, b_immediately);
    }

    /// <summary>
    /// Performs the same steps and the same IntoView call as OnViewMY.
    /// </summary>
    public void OnRenderViewMY(Action callback, bool b_immediately = false)
    {
        controller2d.StopAllCoroutines();
        controller3d.StopAllCoroutines();
        controllermy.StopAllCoroutines();
        SetActiveFalse();
        OnExit(curent_controller);
        OnEnter(controllermy);

        curent_controller = controllermy;

        curent_controller.CheckChooseState();
        controllermy.IntoView(() =>
        {
            curent_controller.SetControllerActive(true);
            if (callback != null)
            {
                callback();
            }
        }, b_immediately);
    }

    /// <summary>
    /// The callback runs at once, with no close-up, when controller3d is not current or is null.
    /// Otherwise controller3d.IntoViewCloseUp receives it. For example, in the 2D view the first
    /// guard fires and the callback runs synchronously before this method returns.
    /// </summary>
    public void OnCloseUp(DrawObjs.DrawObjPerspective obj, Action callback)
    {
        if (curent_controller != controller3d)
        {
            if (callback != null)
            {
                callback();
            }
            return;
        }
        // This is reached only when curent_controller equals controller3d, so it fires only when
        // both are null.
        if (controller3d == null)
        {
            if (callback != null)
            {
                callback();
            }
            return;
        }
        controller3d.IntoViewCloseUp(obj,callback);
    }

    /// <summary>
    /// Passes the selection made in the view being left, named by oldtype, to
    /// controllermy.SetManYouStartPlayerPoint. Any other view type, or a missing controller, leaves
    /// controllermy untouched.
    /// </summary>
    public void SetManYouStartPlayerPoint(HouseSceneViewGroupType oldtype)
    {
        
        switch (oldtype)
        {
            case HouseSceneViewGroupType.e_2d:
                {
                    if (controller2d!= null&& controllermy != null)
                    {
                        controllermy.SetManYouStartPlayerPoint(controller2d.curent_choose);
                    }
                    break;
                }
            case HouseSceneViewGroupType.e_3d:
                {
                    if (controller3d != null && controllermy != null)
                    {
                        controllermy.SetManYouStartPlayerPoint(controller3d.curent_choose);
                    }
                    break;
                }
            default:
                {
                    break;
                }
        }
       

    }

    public void ExtractCameraInfo()
    {
        if (curent_controller == null)
        {
            return;
        }
        curent_controller.ExtractCameraInfo();
    }

    /// <summary>
    /// Returns the list held by the object selected in 3D when that object is a ModelObj3D. No
    /// controller, no selection, or a selection of another kind each yield a new empty list.
    /// </summary>
    public List<ModelGroupCtl> GetCurentChooseModelGroupCtl3D()
    {
        if (controller3d == null)
        {
            return new List<ModelGroupCtl>();
        }
        DrawObjs.DrawObjPerspective c = controller3d.curent_choose;
        if (c == null)
        {
            return new List<ModelGroupCtl>(); 
        }
        if (c is DrawObjs.ModelObj3D)
        {
            DrawObjs.ModelObj3D m = c as DrawObjs.ModelObj3D;
            // This is always true after the is check above; the final return handles every other
            // type.
            if (m!=null)
            {
                return m.list;
            }
        }
        return new List<ModelGroupCtl>();
    }


    /// <summary>
    /// Returns null for a missing controller, no selection, or a selected object that is not a
    /// MeshObj3D.
    /// </summary>
    public DrawObjs.MeshObj3D GetCurentChooseMeshObj3D()
    {
        if (controller3d == null)
        {
            return null;
        }
        DrawObjs.DrawObjPerspective c = controller3d.curent_choose;
        if (c == null)
        {
            return null;
        }
        if (c is DrawObjs.MeshObj3D)
        {
            return c as DrawObjs.MeshObj3D;
        }
        return null;
    }

    /// <summary>
    /// Queries controller3d whichever view is current. hitpos is passed by ref to the controller's
    /// ray test, and it is left as the caller gave it when controller3d is null.
    /// </summary>
    public DrawObjs.DrawObjPerspective GetRayDrawObjPerspective(Vector2 v, ref Vector3? hitpos)
    {
        if (controller3d == null)
        {
            return null;
        }
        DrawObjs.DrawObjPerspective c = controller3d.CheckRayDrawObjPerspective(v, ref hitpos);
        return c;
    }
    //初始化变量
    void InitVariable()
    {
        //只初始化
        b_enable_input =true;
    }
    //初始化所有输入事件的 委托
    void InitInputEvent()
    {
        // Plain assignment replaces any delegate already on uievent, so a second Init rewires the
        // same handlers rather than stacking them.
        uievent.ActionMouseLeftDown = ActionMouseLeftDown;
        uievent.ActionMouseLeftDrag = ActionMouseLeftDrag;
        uievent.ActionMouseLeftUp = ActionMouseLeftUp;

        uievent.ActionTouchOneDown = ActionTouchOneDown;
        uievent.ActionTouchOneDrag = ActionTouchOneDrag;
        uievent.ActionTouchOneUp = ActionTouchOneUp;


        uievent.ActionMouseCenterDown = ActionMouseCenterDown;
        uievent.ActionMouseCenterDrag = ActionMouseCenterDrag;
        uievent.ActionMouseCenterUp = ActionMouseCenterUp;

        uievent.ActionMouseRightDown = ActionMouseRightDown;
        uievent.ActionMouseRightDrag = ActionMouseRightDrag;
        uievent.ActionMouseRightUp = ActionMouseRightUp;
        uievent.ActionScroll = ActionScroll;



        // Controller callbacks go to the private relays, which check the outward event for null at
        // call time. In this block controllermy reports only house-data changes and history
        // additions.
        controller2d.OnActionChangeState = FunOnActionChangeState2D;
        controller2d.OnActionChooseObj = FunOnActionChooseObj2D;
        controller2d.OnActionChangeHouseData = FunOnActionChangeHouseData;
        controller2d.OnActionChangeHouseDataAndModel = FunOnActionChangeHouseDataAndModel;
        controller2d.OnActionModelChange = FunOnActionModelChange2D;
        controller2d.ActionAddHistory = FunActionAddHistory;
        controller2d.OnActionCameraView2DChange = CallOnActionCameraView2DChange;
        controller3d.OnActionChangeHouseData = FunOnActionChangeHouseData;
        controller3d.OnActionChangeHouseDataAndModel = FunOnActionChangeHouseDataAndModel;
        controller3d.OnActionChooseObj = FunOnActionChooseObj3D;
        controller3d.OnActionChangeState = FunOnActionChangeState3D;
        controller3d.OnActionModelChange = FunOnActionModelChange3D;
        controller3d.ActionAddHistory = FunActionAddHistory;
        controller3d.OnActionCameraView3DChange = CallOnActionCameraView3DChange;
        controllermy.OnActionChangeHouseData = FunOnActionChangeHouseData;
        controllermy.ActionAddHistory = FunActionAddHistory;

        //controller2d
        controller2d.ActionOnDeleteModel = ()=> { ActionOnDeleteModel?.Invoke(); };
        // Each lambda captures this manager, not the event's current value. It forwards to
        // whatever subscriber is on the field when it is invoked, and does nothing once the field
        // is null.
        controller2d.ActionOnDeleteHQB = () => { ActionOnDeleteHQB?.Invoke(); };
        controller2d.ActionOnRotateDWModelUV = () => { ActionOnRotateDWModelUV?.Invoke(); };
        controller2d.ActionOnRotateMeshUV = () => { ActionOnRotateMeshUV?.Invoke(); };
        controller2d.ActionOnClearPlaneCustom = () => { ActionOnClearPlaneCustom?.Invoke(); };
        controller2d.ActionOnZoomCustomMeshUV = () => { ActionOnZoomCustomMeshUV?.Invoke(); };
        controller2d.ActionOnZoomDWModelUV = () => { ActionOnZoomDWModelUV?.Invoke(); };
        controller2d.ActionOnZoomModelUV = () => { ActionOnZoomModelUV?.Invoke(); };
        controller2d.ActionOnChangeJX_JieMian = () => { ActionOnChangeJX_JieMian?.Invoke(); };
        controller2d.ActionOnChangeDWOpenState = () => { ActionOnChangeDWOpenState?.Invoke(); };
        controller2d.ActionOnChangeDWModel = () => { ActionOnChangeDWModel?.Invoke(); };
        controller2d.ActionOnChangeCustomMeshTexture = () => { ActionOnChangeCustomMeshTexture?.Invoke(); };
        controller2d.ActionOnChangeDWModelTexture = () => { ActionOnChangeDWModelTexture?.Invoke(); };
        controller2d.ActionOnChangeModelTexture = () => { ActionOnChangeModelTexture?.Invoke(); };
        controller2d.ActionOnChangeCustomMeshMaterail = () => { ActionOnChangeCustomMeshMaterail?.Invoke(); };
        controller2d.ActionOnChangeDWModelMaterail = () => { ActionOnChangeDWModelMaterail?.Invoke(); };
        controller2d.ActionOnChangeModelMaterail = () => { ActionOnChangeModelMaterail?.Invoke(); };
        controller2d.ActionOnAddHQB = () => { ActionOnAddHQB?.Invoke(); };
        controller2d.ActionOnAddCustom = () => { ActionOnAddCustom?.Invoke(); };
        controller2d.ActionOnAddModel = () => { ActionOnAddModel?.Invoke(); };
        controller2d.ActionOnAddCustomGuiZe = () => { ActionOnAddCustomGuiZe?.Invoke(); };

        //controller3d
        controller3d.ActionOnDeleteModel = () => { ActionOnDeleteModel?.Invoke(); };
        controller3d.ActionOnDeleteHQB = () => { ActionOnDeleteHQB?.Invoke(); };
        controller3d.ActionOnRotateDWModelUV = () => { ActionOnRotateDWModelUV?.Invoke(); };
        controller3d.ActionOnRotateMeshUV = () => { ActionOnRotateMeshUV?.Invoke(); };
        controller3d.ActionOnClearPlaneCustom = () => { ActionOnClearPlaneCustom?.Invoke(); };
        controller3d.ActionOnZoomCustomMeshUV = () => { ActionOnZoomCustomMeshUV?.Invoke(); };
        controller3d.ActionOnZoomDWModelUV = () => { ActionOnZoomDWModelUV?.Invoke(); };
        controller3d.ActionOnZoomModelUV = () => { ActionOnZoomModelUV?.Invoke(); };
        controller3d.ActionOnChangeJX_JieMian = () => { ActionOnChangeJX_JieMian?.Invoke(); };
        controller3d.ActionOnChangeDWOpenState = () => { ActionOnChangeDWOpenState?.Invoke(); };
        controller3d.ActionOnChangeDWModel = () => { ActionOnChangeDWModel?.Invoke(); };
        controller3d.ActionOnChangeCustomMeshTexture = () => { ActionOnChangeCustomMeshTexture?.Invoke(); };
        controller3d.ActionOnChangeDWModelTexture = () => { ActionOnChangeDWModelTexture?.Invoke(); };
        controller3d.ActionOnChangeModelTexture = () => { ActionOnChangeModelTexture?.Invoke(); };
        controller3d.ActionOnChangeCustomMeshMaterail = () => { ActionOnChangeCustomMeshMaterail?.Invoke(); };
        controller3d.ActionOnChangeDWModelMaterail = () => { ActionOnChangeDWModelMaterail?.Invoke(); };
        controller3d.ActionOnChangeModelMaterail = () => { ActionOnChangeModelMaterail?.Invoke(); };
        controller3d.ActionOnAddHQB = () => { ActionOnAddHQB?.Invoke(); };
        controller3d.ActionOnAddCustom = () => { ActionOnAddCustom?.Invoke(); };
        controller3d.ActionOnAddModel = () => { ActionOnAddModel?.Invoke(); };
        controller3d.ActionOnAddCustomGuiZe = () => { ActionOnAddCustomGuiZe?.Invoke(); };


        //controllermy
        controllermy.ActionOnChangeDWOpenState = () => { ActionOnChangeDWOpenState?.Invoke(); };

    }

    /// <summary>
    /// Key moves must pass three gates: input enabled, controllermy current, and controllermy
    /// active. The null test comes first, so a null controllermy never passes, even when
    /// curent_controller is also null.
    /// </summary>
    public void ActionGetKey_A_LeftArrowMY()
    {
        if (!b_enable_input)
        {
            return;
        }
        if (controllermy == null || curent_controller != controllermy)
        {
            return;
        }
        if (!controllermy.b_active)
        {
            return;
        }
        controllermy.ActionGetKey_A_LeftArrow();
    }

    public void ActionGetKey_D_RightArrowMY()
    {
        if (!b_enable_input)
        {
            return;
        }
        if (controllermy == null || curent_controller != controllermy)
        {
            return;
        }
        if (!controllermy.b_active)
        {
            return;
        }
        controllermy.ActionGetKey_D_RightArrow();
    }
    public void ActionGetKey_W_UpArrowMY()
    {
        if (!b_enable_input)
        {
            return;
        }
        if (controllermy == null || curent_controller != controllermy)
        {
            return;
        }
        if (!controllermy.b_active)
        {
            return;
        }
        controllermy.ActionGetKey_W_UpArrow();
    }
    public void ActionGetKey_S_DownArrowMY()
    {
        if (!b_enable_input)
        {
            return;
        }
        if (controllermy == null || curent_controller != controllermy)
        {
            return;
        }
        if (!controllermy.b_active)
        {
            return;
        }
        controllermy.ActionGetKey_S_DownArrow();
    }

    /// <summary>
    /// All pointer and touch forwarders share one guard chain. Input must be enabled, a controller
    /// must be current, and that controller's b_active must be true; b_active is false from a view
    /// switch until the transition callback runs. Before Init, b_enable_input keeps its default of
    /// false, so all input is dropped.
    /// </summary>
    void ActionTouchOneDown(PointerEventData eventData,List<int> touch_ids)
    {
        if (!b_enable_input)
        {
            return;
        }
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ActionTouchOneDown(eventData, touch_ids);
    }
    void ActionTouchOneDrag(PointerEventData eventData, List<int> touch_ids)
    {
        if (!b_enable_input)
        {
            return;
        }
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ActionTouchOneDrag(eventData, touch_ids);
    }
    void ActionTouchOneUp(PointerEventData eventData, List<int> touch_ids)
    {
        if (!b_enable_input)
        {
            return;
        }
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ActionTouchOneUp(eventData, touch_ids);
    }

    void ActionMouseLeftDown(PointerEventData eventData, List<int> touch_ids)
    {
        if (!b_enable_input)
        {
            return;
        }
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ActionMouseLeftDown(eventData, touch_ids);
    }
    void ActionMouseLeftDrag(PointerEventData eventData, List<int> touch_ids)
    {
        if (!b_enable_input)
        {
            return;
        }
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ActionMouseLeftDrag(eventData, touch_ids);
    }
    void ActionMouseLeftUp(PointerEventData eventData, List<int> touch_ids)
    {
        if (!b_enable_input)
        {
            return;
        }
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ActionMouseLeftUp(eventData, touch_ids);
    }
    void ActionMouseCenterDown(PointerEventData eventData, List<int> touch_ids)
    {
        if (!b_enable_input)
        {
            return;
        }
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ActionMouseCenterDown(eventData, touch_ids);
    }
    void ActionMouseCenterDrag(PointerEventData eventData, List<int> touch_ids)
    {
        if (!b_enable_input)
        {
            return;
        }
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ActionMouseCenterDrag(eventData, touch_ids);
    }
    void ActionMouseCenterUp(PointerEventData eventData, List<int> touch_ids)
    {
        if (!b_enable_input)
        {
            return;
        }
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ActionMouseCenterUp(eventData, touch_ids);
    }
    void ActionMouseRightDown(PointerEventData eventData, List<int> touch_ids)
    {
        if (!b_enable_input)
        {
            return;
        }
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ActionMouseRightDown(eventData, touch_ids);
    }
    void ActionMouseRightDrag(PointerEventData eventData, List<int> touch_ids)
    {
        if (!b_enable_input)
        {
            return;
        }
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ActionMouseRightDrag(eventData, touch_ids);
    }
    void ActionMouseRightUp(PointerEventData eventData, List<int> touch_ids)
    {
        if (!b_enable_input)
        {
            return;
        }
        if (curent_controller == null)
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
    /// Scroll passes the same three gates, but it carries no touch id list.
    /// </summary>
    void ActionScroll(PointerEventData eventData)
    {
        if (!b_enable_input)
        {
            return;
        }
        if (curent_controller == null)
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
    /// These UI edit notifications reach the current controller only; the other two controllers are
    /// not told.
    /// </summary>
    public void OnChangeStraightPrismByUI()
    {
        if (curent_controller == null)
        {
            return;
        }
        curent_controller.OnChangeStraightPrismByUI();
    }
    public void OnChangeHouseByUI()
    {
        if (curent_controller == null)
        {
            return;
        }
        curent_controller.OnChangeHouseByUI();
    }
    public void OnChangeModelByUI()
    {
        if (curent_controller == null)
        {
            return;
        }
        curent_controller.OnChangeModelByUI();
    }
    /// <summary>
    /// Unlike its neighbours, this goes to controller3d whichever view is current.
    /// </summary>
    public void OnChangeModelAnchorByUI()
    {
        if (controller3d == null)
        {
            return;
        }
        controller3d.OnChangeModelAnchorByUI();
    }

    /// <summary>
    /// With no current controller, the callback still runs here, so the caller's continuation
    /// happens in every mode. Otherwise the controller receives the callback along with the colour
    /// package, the rooms and the optional hit point.
    /// </summary>
    public void SetStyleBage(ModelClass.MatchColorPackage colorPackage, List<RoomMng> rs, Vector3? hitpos,Action callback)
    {
        if (curent_controller == null)
        {
            if (callback != null)
            {
                callback();
            }
            return;
        }
        curent_controller.SetStyleBage(colorPackage,rs, hitpos, callback);
    }
    public void ChangeFillScreen()
    {
        if (curent_controller == null)
        {
            return;
        }
        curent_controller.ChangeFillScreen();
    }

    public void ClearChooseObj()
    {
        if (curent_controller == null)
        {
            return;
        }
        curent_controller.ClearChooseObj();
    }

    /// <summary>
    /// Public so that InitInputEvent can assign it as a controller callback. It raises the outward
    /// event only when something is subscribed.
    /// </summary>
    public void CallOnActionCameraView2DChange()
    {
        OnActionCameraView2DChange?.Invoke();
    }
    public void CallOnActionCameraView3DChange()
    {
        OnActionCameraView3DChange?.Invoke();
    }

    /// <summary>
    /// Relays controller callbacks to the outward events. The null check runs at call time, so the
    /// subscribers may change after Init.
    /// </summary>
    void FunOnActionChangeState2D(Scene2DState t)
    {
        if (OnActionChangeState2D != null)
        {
            OnActionChangeState2D(t);
        }
    }
    void FunOnActionChangeState3D(Scene3DState t)
    {
        if (OnActionChangeState3D != null)
        {
            OnActionChangeState3D(t);
        }
    }
    void FunOnActionChooseObj2D(DrawObjs.DrawObj2D obj)
    {
        if (OnActionChooseObj2D != null)
        {
            OnActionChooseObj2D(obj);
        }
    }
    void FunOnActionChangeHouseData()
    {
        if (OnActionChangeHouseData != null)
        {
            OnActionChangeHouseData();
        }
    }

    void FunOnActionChangeHouseDataAndModel()
    {
        if (OnActionChangeHouseDataAndModel != null)
        {
            OnActionChangeHouseDataAndModel();
        }
    }

    void FunActionAddHistory()
    {
        if (ActionAddHistory != null)
        {
            ActionAddHistory();
        }
    }
    void FunOnActionChooseObj3D(DrawObjs.DrawObjPerspective obj)
    {
        if (OnActionChooseObj3D != null)
        {
            OnActionChooseObj3D(obj);
        }
    }
    void FunOnActionModelChange3D()
    {
        if (OnActionModelChange3D != null)
        {
            OnActionModelChange3D();
        }
    }
    void FunOnActionModelChange2D()
    {
        if (OnActionModelChange2D != null)
        {
            OnActionModelChange2D();
        }
    }

    /// 输入随着y轴高度变化的值(1-3)
    public void NotifiedChangeHeightMY(float f)
    {
        // Ignored outside controllermy's view. If both controllermy and curent_controller are
        // null, this check passes because null equals null, and the next check stops the call.
        if (curent_controller != controllermy)
        {
            return;
        }
        if (controllermy == null)
        {
            return;
        }
        controllermy.NotifiedChangeHeightMY(f);
    }

    /// <summary>
    /// The 2D view has no field-of-view slider, so the value is dropped there.
    /// </summary>
    public void SetSliderValueFOV(float v)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (curent_controller == controller2d)
        {
            return;
        }
        curent_controller.SetSliderValueFOV(v);
    }
    //返回0-1
    public float GetSliderValueFOV(float fov)
    {
        // Here 0 also stands for "no controller" and for the 2D view, so a returned 0 does not
        // always come from a 3D camera.
        if (curent_controller == null)
        {
            return 0;
        }
        if (curent_controller == controller2d)
        {
            return 0;
        }
        return curent_controller.GetSliderValueFOV(fov);
    }

    //返回0-1
    public float GetSliderValueFOV()
    {
        // Same fallbacks as the overload above, but the controller supplies its own current field
        // of view instead of taking one.
        if (curent_controller == null)
        {
            return 0;
        }
        if (curent_controller == controller2d)
        {
            return 0;
        }
        return curent_controller.GetSliderValueFOV();
    }
    /// <summary>
    /// 根据人的高度获取滑动条的的数据（0-1）
    /// </summary>
    /// <param name="h"></param>
    /// <returns></returns>
    public float GetSliderValueHeight(float h)
    {
        // Queries controllermy even when another view is current. Without controllermy the result
        // is 1, the top of the 0–1 range stated above.
        if (controllermy == null)
        {
            return 1;
        }
        return controllermy.GetSliderValueHeight(h);
    }

    /// <summary>
    /// Maps a slider value to a camera height through controllermy, whichever view is current. It
    /// falls back to 1.5 when controllermy is missing.
    /// </summary>
    public float GetCameraHeightBySliderValue(float bl)
    {
        if (controllermy == null)
        {
            return 1.5f;
        }
        return controllermy.GetCameraHeightBySliderValue(bl);
    }

    /// <summary>
    /// Sent to all three controllers regardless of which is current, with no null checks.
    /// </summary>
    public void OnChangeDataInit()
    {
        controller2d.OnChangeDataInit();
        controller3d.OnChangeDataInit();
        controllermy.OnChangeDataInit();
    }

    /// <summary>
    /// Every controller re-checks its selection, not just the visible one.
    /// </summary>
    public void CheckChooseState()
    {
        controller2d.CheckChooseState();
        controller3d.CheckChooseState();
        controllermy.CheckChooseState();
    }

    /// <summary>
    /// InitVariable turns input on, InitInputEvent wires the delegates, and then each controller's
    /// own Init runs; SetComponents must come before all of this. Events from uievent can arrive
    /// once the wiring is done, but curent_controller stays null until a view is entered, so the
    /// forwarders return early.
    /// </summary>
    public void Init()
    {
        InitVariable();
        InitInputEvent();
        InitController();
    }
    public void InitController()
    {
        controller2d.Init();
        controller3d.Init();
        controllermy.Init();
    }

    /// <summary>
    /// Icon drags for DWGJType items work only while controller2d is current. If controller2d and
    /// curent_controller are both null, the first check passes and the null check stops the call.
    /// </summary>
    public void OnBeginDragIconDW(DWGJType dwt,bool b_arc_zhuzi)
    {
        if (curent_controller != controller2d)
        {
            return;
        }
        if (controller2d == null)
        {
            return;
        }
        // Begin, drag and end arrive as three separate calls. Each one re-checks the mode, so
        // switching view mid-drag drops the remaining steps.
        controller2d.OnAddDWTouchBeginDrag(dwt,b_arc_zhuzi);
    }
    public void OnDragIconDW(DWGJType dwt, bool b_arc_zhuzi)
    {
        if (curent_controller != controller2d)
        {
            return;
        }
        if (controller2d == null)
        {
            return;
        }
        controller2d.OnAddDWTouchDrag(dwt, b_arc_zhuzi);
    }
    public void OnEndDragIconDW(DWGJType dwt, bool b_arc_zhuzi)
    {
        if (curent_controller != controller2d)
        {
            return;
        }
        if (controller2d == null)
        {
            return;
        }
        controller2d.OnAddDwTouchEndDrag(dwt, b_arc_zhuzi);
    }

    /// <summary>
    /// A click uses the same 2D-only guard as the drag sequence and hands dwt and b_arc_zhuzi to
    /// controller2d.OnClickDWDrag.
    /// </summary>
    public void OnClickIconDW(DWGJType dwt, bool b_arc_zhuzi)
    {
        if (curent_controller != controller2d)
        {
            return;
        }
        if (controller2d == null)
        {
           
            return;
        }
        controller2d.OnClickDWDrag(dwt, b_arc_zhuzi);
    }




    /// <summary>
    /// Custom-combination icon drags follow the same 2D-only begin, drag and end sequence, passing
    /// the same dwt object to each step.
    /// </summary>
    public void OnBeginDragIconCustomCombination(CustomCombinationBase dwt)
    {
        if (curent_controller != controller2d)
        {
            return;
        }
        if (controller2d == null)
        {
            return;
        }
        controller2d.OnTouchBeginDragCustomCombination(dwt);
    }
    public void OnDragIconCustomCombination(CustomCombinationBase dwt)
    {
        if (curent_controller != controller2d)
        {
            return;
        }
        if (controller2d == null)
        {
            return;
        }
        controller2d.OnTouchDragCustomCombination(dwt);
    }
    public void OnEndDragIconCustomCombination(CustomCombinationBase dwt)
    {
        if (curent_controller != controller2d)
        {
            return;
        }
        if (controller2d == null)
        {
            return;
        }
        controller2d.OnTouchEndDragCustomCombination(dwt);
    }

    /// <summary>
    /// Passes mdata to controller2d only while the 2D view is current; in other views the call has
    /// no effect.
    /// </summary>
    public void FunActionOpenImgDistinguish(MHouse mdata)
    {
        if (curent_controller != controller2d)
        {
            return;
        }
        if (controller2d != null)
        {
            controller2d.OpenImgDistinguish(mdata);
        }
    }

    /// <summary>
    /// true sets Scene2DState.on_inditu and false sets Scene2DState.free. Either way, whatever
    /// state controller2d had before is overwritten.
    /// </summary>
    public void FunActionInDiTu(bool b)
    {
        if (curent_controller != controller2d)
        {
            return;
        }
        if (controller2d != null)
        {
            if (b)
            {
                controller2d.SetState(Scene2DState.on_inditu);
            }
            else
            {
                controller2d.SetState(Scene2DState.free);
            }
        }
    }

    /// <summary>
    /// Applies the given 2D state only while controller2d is current.
    /// </summary>
    public void ChangeState(Scene2DState state)
    {
        if (curent_controller != controller2d)
        {
            return;
        }
        if (controller2d != null)
        {
            controller2d.SetState(state);
        }
    } 
    /// <summary>
    /// Works only in the 3D view. size is optional and is passed on unchanged.
    /// </summary>
    public void OnClickIconCom3D(BasicComponent compontentConfig, ClassifyType classifyType, Vector3? size)
    {
        if (curent_controller != controller3d)
        {
            return;
        }
        if (controller3d != null)
        {
            controller3d.OnClickIconCom(compontentConfig,classifyType,size);
        }
    }

    /// <summary>
    /// Works only in the 3D view. v and the optional size are passed on with the component.
    /// </summary>
    public void OnDragIconOkCom3D(BasicComponent compontentConfig, ClassifyType classifyType, Vector2 v, Vector3? size)
    {
        if (curent_controller != controller3d)
        {
            return;
        }
        if (controller3d != null)
        {
            controller3d.OnDragIconOkCom3D(compontentConfig, classifyType, v, size);
        }
    }

    public void CtrlDaDuan()
    {
        if (curent_controller != controller2d)
        {
            return;
        }
        if (controller2d != null)
        {
            controller2d.CtrlDaDuan();
        }
    }
    /// <summary>
    /// A history change reaches all three controllers, not just the current one, so each handles it
    /// regardless of the active view.
    /// </summary>
    public void OnHistory()
    {
        if (controller2d != null)
        {
            controller2d.OnHistory();
        }
        if (controller3d != null)
        {
            controller3d.OnHistory();
        }
        if (controllermy != null)
        {
            controllermy.OnHistory();
        }
    }

    /// <summary>
    /// These edit commands are forwarded to whichever controller is current and are ignored when
    /// there is none.
    /// </summary>
    public void CtrlJuZhong()
    {
        if (curent_controller != null)
        {
            curent_controller.CtrlJuZhong();
        }
    }
    public void CtrlChaoXiang()
    {
        if (curent_controller != null)
        {
            curent_controller.CtrlChaoXiang();
        }
    }
    public void CtrlShanChu()
    {
        if (curent_controller != null)
        {
            curent_controller.CtrlShanChu();
        }
    }
    public void CtrlRotate()
    {
        if (curent_controller != null)
        {
            curent_controller.CtrlRotate();
        }
    }
    public void CtrlFuWei()
    {
        if (curent_controller != null)
        {
            curent_controller.CtrlFuWei();
        }
    }
    public void CtrlMirror()
    {
        if (curent_controller == null)
        {
            return;
        }
        curent_controller.CtrlMirror();
    }
    public void CtrlCopy()
    {
        if (curent_controller == null)
        {
            return;
        }
        curent_controller.CtrlCopy();
    }

    /// <summary>
    /// Outside the 2D view the overlay is hidden with a null position regardless of b. A call made
    /// while another view is current therefore hides the overlay instead of showing it.
    /// </summary>
    public void FunActionDituObserveShowHide(bool b, Vector2? sp)
    {
        if (curent_controller != controller2d)
        {
            controller2d.SetDituObserveShowHide(false, null);
            return;
        }
        controller2d.SetDituObserveShowHide(b, sp);
    }



    public void CtrlClearHouse()
    {
        if (curent_controller == null)
        {
            return;
        }
        curent_controller.CtrlClearHouse();
    }
    public void CtrlClearCustom()
    {
        if (curent_controller == null)
        {
            return;
        }
        curent_controller.CtrlClearCustom();
    }

    public void CtrlChooseAll()
    {
        if (curent_controller == null)
        {
            return;
        }
        curent_controller.CtrlChooseAll();
    }
    public void CtrlCancel()
    {
        if (curent_controller == null)
        {
            return;
        }
        curent_controller.CtrlCancel();
    }

    /// <summary>
    /// The two capture actions are passed unchanged to the current controller; nothing here calls
    /// them.
    /// </summary>
    public void CtrlExtractCustom(Action UICaptureScreenBefore, Action UICaptureScreenAfter)
    {
        if (curent_controller == null)
        {
            return;
        }
        curent_controller.CtrlExtractCustom(UICaptureScreenBefore, UICaptureScreenAfter);
    }


    public void CtrlFillUV()
    {
        if (curent_controller == null)
        {
            return;
        }
        curent_controller.CtrlFillUV();
    }
    public void CtrlUnFillUV()
    {
        if (curent_controller == null)
        {
            return;
        }
        curent_controller.CtrlUnFillUV();
    }

    public void CtrlGroup()
    {
        if (curent_controller == null)
        {
            return;
        }
        curent_controller.CtrlGroup();
    }
    public void CtrlUnGroup()
    {
        if (curent_controller == null)
        {
            return;
        }
        curent_controller.CtrlUnGroup();
    }

    /// <summary>
    /// As with CtrlExtractCustom, the before and after actions are only handed to the current
    /// controller.
    /// </summary>
    public void CtrlSaveGroup(Action UICaptureScreenBefore, Action UICaptureScreenAfter)
    {
        if (curent_controller == null)
        {
            return;
        }
        curent_controller.CtrlSaveGroup(UICaptureScreenBefore, UICaptureScreenAfter);
    }

    public void CtrlOnClickRotateUV()
    {
        if (curent_controller == null)
        {
            return;
        }
        curent_controller.CtrlOnClickRotateUV();
    }
    public void CtrlOnClickZoomUV()
    {
        if (curent_controller == null)
        {
            return;
        }
        curent_controller.CtrlOnClickZoomUV();
    }
    public void CtrlOnDragRotateUV(Vector2 v)
    {
        if (curent_controller == null)
        {
            return;
        }
        curent_controller.CtrlOnDragRotateUV(v);
    }
    public void CtrlOnDragZoomUV(Vector2 v)
    {
        if (curent_controller == null)
        {
            return;
        }
        curent_controller.CtrlOnDragZoomUV(v);
    }


    public void CtrlRotateHouse()
    {
        if (curent_controller == null)
        {
            return;
        }
        curent_controller.CtrlRotateHouse();
    }
    public void CtrlMirrorHouse()
    {
        if (curent_controller == null)
        {
            return;
        }
        curent_controller.CtrlMirrorHouse();
    }

    public void CtrlFanZhuanHouse()
    {
        if (curent_controller == null)
        {
            return;
        }
        curent_controller.CtrlFanZhuanHouse();
    }


    /// <summary>
    /// Returns false outside the 3D view; in the 3D view controller3d decides.
    /// </summary>
    public bool CheckShowUVFillCtrl()
    {
        if (curent_controller != controller3d)
        {
            return false;
        }
        return controller3d.CheckShowUVFillCtrl();
    }

    /// <summary>
    /// Set only through SetInRender, which also pushes the flag to every controller that is not
    /// null.
    /// </summary>
    public bool b_in_render { get; protected set; }
    public void SetInRender(bool b)
    {
        b_in_render = b;

        controller2d?.SetInRender(b);
        controller3d?.SetInRender(b);
        controllermy?.SetInRender(b);
    }
   
    /// <summary>
    /// Gates pointer, touch, scroll and key forwarding only; Ctrl* commands and view switches
    /// ignore it. It defaults to false until Init calls InitVariable.
    /// </summary>
    public bool b_enable_input { get; protected set; }

    public void EnableInputEvent(bool b)
    {
        b_enable_input = b;
    }

    /// <summary>
    /// Always targets controller3d, whatever view is current. The callback receives a SceneData
    /// from the controller.
    /// </summary>
    public void InitFromModelCreateData(Action<SceneData>callback,BasicComponent model_com,Vector3 camera_pos, Vector3 camera_dir)
    {
        controller3d.InitFromModelCreateData(callback,model_com,camera_pos, camera_dir);
    }

    /// <summary>
    /// Before and After are separate calls, and each reaches whichever controller is current at
    /// that moment. Switching view between them sends the two calls to different controllers.
    /// </summary>
    public void TakeCameraOnSaveBefore()
    {
        if (curent_controller == null)
        {
            return;
        }
         curent_controller.TakeCameraOnSaveBefore();
    }
    public void TakeCameraOnSaveAfter()
    {
        if (curent_controller == null)
        {
            return;
        }
         curent_controller.TakeCameraOnSaveAfter();
    }
}
