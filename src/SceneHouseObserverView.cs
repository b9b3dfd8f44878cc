/*
 * Hosts a house scene viewer panel that can switch between a 2D plan, a 3D view and a walk-through
 * (manyou) view. OnOpen detaches the camera and adds every scene component to that camera's
 * GameObject. InitComponents wires those components to each other and to the panel's prefabs, and
 * InitEvent hooks up the buttons. Init must come after OnOpen: it loads the scheme and scene data
 * into doctrl and then uses the saved camera info to choose the starting view. The controller
 * reports state and selection changes back through callbacks, and TakeUI2D and TakeUI3D use the
 * cached results to decide which panels are visible. The editor actions tear this view down and
 * pass the scene data on to another view.
 */
using CommFun;
using Data.House.Client;
using DG.Tweening;
using BelraDor;
using DrawObjs;
using ModelClass;
using static ModelViewer;
using Mng;
using Newtonsoft.Json;
using RP_Effect;
using ServerData;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// UI panel that owns a camera, two lights and a player transform. All of them are moved out of its
/// hierarchy at runtime, so OnDestroy removes them explicitly.
/// </summary>
public class SceneHouseObserverView : UIBase
{
    //头部信息
    [SerializeField] InfoView InfoView_;
    /// <summary>
    /// Polled every frame by Update through CheckLoop. Its active state follows b_shows_ui, except
    /// when HideAll or a background click turns it off.
    /// </summary>
    [SerializeField] SceneShowHideCtrl_ show_hide_ctrl;
    /// <summary>
    /// Show and Hide only change alpha and raycast blocking, so the objects stay active while the
    /// panel is invisible and cannot be clicked.
    /// </summary>
    [SerializeField] CanvasGroup canvasGroup;


    //UIhouse
    [SerializeField]
    UIInputEvent D_public_uievent_plane;
    [SerializeField]
    UIInputEvent D_public_icon_event;
    [SerializeField]
    UIHouseSceneTopGroup_ D_public_top_subs;
    [SerializeField]
    UIHouseSceneViewGroup_ D_public_choose_23my_subs;

    [SerializeField]
    Button D_public_btn_close;

    [SerializeField]
    RectTransform D_public_rect;

    [SerializeField]
    GameObject D_public_obj_uis;
    [SerializeField]
    GameObject D_public_obj_shuiyin;
    [SerializeField]
    GameObject D_public_obj_info_title;

    /// <summary>
    /// Unparented in InitComponents and used as the host GameObject for every scene component added
    /// at runtime. The panel does not destroy it with its children, so OnDestroy does.
    /// </summary>
    [SerializeField]
    Camera camera23;
    [SerializeField]
    Light _light2D;
    [SerializeField]
    Light _light3DMY;

    [SerializeField]
    UILableextSize3D move_model_dis_prefab;

    [SerializeField]
    Text D_2D_item_room_info_text_prefab;
    [SerializeField]
    UILableWallInputSize D_2D_item_wall_size_input_prefab;
    [SerializeField]
    UILableDWInputSize D_2D_item_dw_size_input_prefab;
    [SerializeField]
    UILableWallTextSize D_2D_item_wall_size_text_prefab;
    [SerializeField]
    UILableWallTextSizeOut D_2D_item_wall_size_out_text_prefab;
    [SerializeField]
    UILableWallPointInputSize D_2D_item_wall_point_size_input_prefab;
    [SerializeField]
    UILableInputSize item_size_input_prefab;

    [SerializeField]
    Transform D_2D_lable_parent;

    [SerializeField]
    SceneHouseRocker_ D_MY_SceneHouseRocker;
    [SerializeField]
    Slider D_MY_Slider_my_height;

    /// <summary>
    /// Managers created in InitComponents during OnOpen. They are null before that, which is why
    /// most handlers check them first.
    /// </summary>
    DrawObjCtrl_ doctrl;

    SceneControllerMng_ controller;
    SceneLabelsMng_ lables_mng;
    SceneGLMng_ gl_mng;


    /// <summary>
    /// Created in InitComponents on the "House" layer and passed only to the walk-through
    /// controller.
    /// </summary>
    Transform player;

    /// <summary>
    /// Current view mode. It is assigned only in FunOnClickCameraViewBtns and InitCamera, each time
    /// just before the matching OnView method, because those methods return early unless sj_type
    /// already matches.
    /// </summary>
    HouseSceneViewGroupType sj_type;
    /// <summary>
    /// The last 2D selection and state reported by the controller. They are stored even while
    /// another view is active, so TakeUI2D can use them when 2D is shown again.
    /// </summary>
    DrawObj2D temp_choose_obj_2d;
    Scene2DState temp_type_2d;
    /// <summary>
    /// The last 3D selection and state. FunCtrlCloseUp and the editor actions read the selection,
    /// and TakeUI3D reads the state.
    /// </summary>
    DrawObjPerspective temp_choose_obj_3d;
    Scene3DState temp_type_3d;

    /// <summary>
    /// Whether the show/hide panel should be visible. It is set by the show_shows_ui toggle and by
    /// background clicks, and TakeUI3D reapplies it after HideAll.
    /// </summary>
    bool b_shows_ui;
    /// <summary>
    /// Passed through unchanged to controller.OnView2D, OnView3D and OnViewMY.
    /// </summary>
    bool b_render;
    public void DestroyAll()
    {
        if (doctrl != null)
        {
            doctrl.DestroyAll();
        }
    }

    private void Start()
    {
        // Unparenting moves both lights to the scene root, out of the panel's hierarchy, so they
        // outlive the panel until OnDestroy removes them.
        _light2D.transform.parent = null;
        _light3DMY.transform.parent = null;
    }

    void Update()
    {
        // Runs the show/hide controller's per-frame check while it is assigned.
        if (show_hide_ctrl != null)
        {
            show_hide_ctrl.CheckLoop();
        }
    }

    private void OnDestroy()
    {
        // Each detached object is checked separately, because the camera and player exist only
        // after OnOpen.
        if (camera23 != null)
        {
            Destroy(camera23.gameObject);
        }
        if (_light3DMY != null)
        {
            Destroy(_light3DMY.gameObject);
        }
        if (_light2D != null)
        {
            Destroy(_light2D.gameObject);
        }
        if (player != null)
        {
            Destroy(player.gameObject);
        }
    }
    public override void OnOpen()
    {
        base.OnOpen();
        // Enters model display with camera23 while it is still parented. InitComponents detaches
        // it afterwards.
        App.Instance.EnterModelShow(false, camera23);
        // InitComponents must run before InitEvent, because InitEventControl assigns callbacks on
        // the controller that InitComponents creates.
        InitComponents();
        InitEvent();
        // Static label-size handler. Each OnOpen adds one subscription and the matching OnClose
        // removes one.
        ScreenAdaptEvent.Instance.ChangeScreenSize += UILableBase.UpdateCurentScreenSize;
    }
    public override void OnClose()
    {
        base.OnClose();
        // The close-confirmation path also calls ExitModelShow before closing this view.
        App.Instance.ExitModelShow();
        ScreenAdaptEvent.Instance.ChangeScreenSize -= UILableBase.UpdateCurentScreenSize;
    }
    void Show()
    {
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;
    }
    void Hide()
    {
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;
    }
    /// <summary>
    /// Loads a scheme and scene into the viewer. When info is null the header stays empty and
    /// doctrl receives a null scheme component. The order matters: doctrl.Init fills the data,
    /// controller.Init follows, and InitUI then reads doctrl.data.camerainfo to choose the view.
    /// </summary>
    public void Init(BelraDor.ResWebSchemeInfo info,ModelClass.SceneData fcl, bool b_render = false)
    {
        this.b_render = b_render;
        BelraDor.BasicComponent fcl_info = null;
        if (info != null)
        {
            fcl_info = info.data;
            InfoView_.Init(info.fullname, info.store_phone, info.address, info.avatar);
        }
        doctrl.Init(fcl_info,fcl);

        controller.Init();

        InitUI();

        EndOperation();
    }
    void InitComponents()
    {
        // Setting the parent to null keeps the world transform. Resetting localScale afterwards
        // drops any scale the camera had picked up from the canvas hierarchy.
        camera23.transform.parent = null;
        camera23.transform.localScale = Vector3.one;

        // Fresh GameObject at the scene root, used as the walk-through player's transform.
        player = new GameObject().transform;
        player.gameObject.name = "player";
        player.gameObject.layer = LayerMask.NameToLayer("House");

        Camera camera = camera23.GetComponent<Camera>();

        // All managers live on the camera's GameObject, so they share its lifetime and are removed
        // when OnDestroy destroys camera23.
        doctrl = camera23.gameObject.AddComponent<DrawObjCtrl_>();
        controller = camera23.gameObject.AddComponent<SceneControllerMng_>();
        lables_mng = camera23.gameObject.AddComponent<SceneLabelsMng_>();
        gl_mng = camera23.gameObject.AddComponent<SceneGLMng_>();

        // Initialised before the per-mode parts are added. It receives the background-click
        // callback that hides the top UI.
        show_hide_ctrl.Init(camera, doctrl, controller, FunShowHideOnClickBG);

        // One controller, one GL drawer and one label manager for each of the three modes. All
        // nine are added before any SetComponents call, because the controllers and drawers
        // reference one another.
        SceneController2D_ controller2D = camera23.gameObject.AddComponent<SceneController2D_>();
        SceneController3D_ controller3D = camera23.gameObject.AddComponent<SceneController3D_>();
        SceneControllerMY_ controllerMY = camera23.gameObject.AddComponent<SceneControllerMY_>();

        SceneGL2D_ gl2d = camera23.gameObject.AddComponent<SceneGL2D_>();
        SceneGL3D_ gl3d = camera23.gameObject.AddComponent<SceneGL3D_>();
        SceneGLMY_ glmy = camera23.gameObject.AddComponent<SceneGLMY_>();

        SceneLabelsMng2D_ lable2d_mng = camera23.gameObject.AddComponent<SceneLabelsMng2D_>();
        SceneLabelsMng3D_ lable3d_mng = camera23.gameObject.AddComponent<SceneLabelsMng3D_>();
        SceneLabelsMngMY_ lablemy_mng = camera23.gameObject.AddComponent<SceneLabelsMngMY_>();

        // Wiring order: the top-level managers first receive their per-mode children, then each
        // per-mode part receives the camera plus its matching controller, label manager or doctrl.
        doctrl.SetComponents(camera, D_public_obj_uis, D_public_obj_shuiyin, D_public_obj_info_title, controller, _light2D, _light3DMY);

        controller.SetComponents(D_public_uievent_plane, controller2D, controller3D, controllerMY);

        lables_mng.SetComponents(lable2d_mng, lable3d_mng, lablemy_mng);

        gl_mng.SetComponents(gl2d, gl3d, glmy);

        controller2D.SetComponents(camera, lable2d_mng, doctrl, gl2d);
        controller3D.SetComponents(camera, lable3d_mng, doctrl);
        controllerMY.SetComponents(camera, player, doctrl);

        gl2d.SetComponents(camera, controller2D, doctrl);
        gl3d.SetComponents(camera, controller3D, doctrl);
        glmy.SetComponents(camera, controllerMY, doctrl);

        // The 2D label manager receives every 2D label prefab and the shared label parent.
        lable2d_mng.SetComponents(camera
            , D_2D_lable_parent
            , controller2D
            , D_2D_item_wall_size_input_prefab
            , D_2D_item_dw_size_input_prefab
            , D_2D_item_room_info_text_prefab
            , D_2D_item_wall_size_text_prefab
            , D_2D_item_wall_size_out_text_prefab
            , D_2D_item_wall_point_size_input_prefab, item_size_input_prefab);

        lable3d_mng.SetComponents(camera
            , D_2D_lable_parent
            , controller3D, move_model_dis_prefab);

        // The on-screen rocker drives the walk-through controller and is initialised here, once
        // per OnOpen.
        D_MY_SceneHouseRocker.SetComponents(controllerMY);

        D_MY_SceneHouseRocker.Init();
    }
    void InitUICheXiaoHuanYuanState()
    {
    }
    void InitEvent()
    {
        D_public_btn_close.onClick.AddListener(FunOnClickClose);

        // The top group reports plain buttons through OnClick and toggle buttons, with their new
        // value, through OnClick_tog.
        D_public_top_subs.OnClick = FunOnClickCtrlBtns;
        D_public_top_subs.OnClick_tog = FunOnClickCtrlBtns_tog;


        D_public_choose_23my_subs.OnClick = FunOnClickCameraViewBtns;
        InitEventControl();
        InitEventUI2D();
        InitEventUI3D();
        InitEventUIMY();
        // Clicking the icon asks the controller to toggle fill-screen mode. The controller reports
        // that back as a state change.
        D_public_icon_event.ActionClick = OnClickIcon;
    }
    void InitEventControl()
    {
        // Controller-to-panel callbacks. The 2D and 3D model-change events both go to
        // FunOnActionModelChange3D.
        controller.OnActionChangeState2D = FunOnActionChangeState2D;
        controller.OnActionChooseObj2D = FunOnActionChooseObj2D;
        controller.OnActionChangeState3D = FunOnActionChangeState3D;
        controller.OnActionChooseObj3D = FunOnActionChooseObj3D;
        controller.OnActionModelChange3D = FunOnActionModelChange3D;
        controller.OnActionModelChange2D = FunOnActionModelChange3D;
        controller.OnActionChangeHouseData = FunActionChangeHouseData;
    }
    void InitEventUI2D()
    {
    }
    void InitEventUI3D()
    {
    }
    void InitEventUIMY()
    {
        // Every slider change is forwarded to the walk-through controller as the new player
        // height.
        D_MY_Slider_my_height.onValueChanged.AddListener(OnChangeHeightMY);
	}
    /// <summary>
    /// Applies all six effect flags at once for the current mode. It does nothing without doctrl,
    /// and the null-conditional skips the call when EffectMng has no instance.
    /// </summary>
    protected virtual void InitEffectQuality()
    {
        if (doctrl == null)
        {
            return;
        }
        switch (sj_type)
        {
            case HouseSceneViewGroupType.e_2d:
                EffectMng.Instance?.Effect2D(doctrl.effectdata, true, true, true, true, true, true);
                break;
            case HouseSceneViewGroupType.e_3d:
                EffectMng.Instance?.Effect3D(doctrl.effectdata, true, true, true, true, true, true);
                break;
            case HouseSceneViewGroupType.e_manyou:
                EffectMng.Instance?.EffectMY(doctrl.effectdata, true, true, true, true, true, true);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// On a model change the controller is notified before doctrl updates its draw objects.
    /// </summary>
    void FunOnActionModelChange3D()
    {
        if (controller != null)
        {
            controller.OnSceneDataModelChange();
        }

        if (doctrl != null)
        {
            doctrl.FunOnActionModelChange3D();
        }
        InitUICheXiaoHuanYuanState();

        EndOperation();

    }
    /// <summary>
    /// On a house data change doctrl rebuilds first, then the labels are cleared so no labels for
    /// the old geometry remain, and only then is the controller notified.
    /// </summary>
    void FunActionChangeHouseData()
    {
        if (doctrl != null)
        {
            doctrl.FunActionChangeHouseData();
        }
        if (lables_mng != null)
        {
            lables_mng.Clear();
        }
        if (controller != null)
        {
            controller.OnSceneDataModelChange();
        }

        InitUICheXiaoHuanYuanState();

        EndOperation();
    }

    public void EndOperation()
    {

    }
    void OnClickIcon()
    {
        if (controller == null)
        {
            return;
        }
        controller.ChangeFillScreen();
    }
    /// <summary>
    /// Used as the completion callback after a colour package is applied to model groups.
    /// </summary>
    void FunOnSetPSB()
    {
        if (controller == null)
        {
            return;
        }

        controller.OnChangeModelByUI();
    }
    /// <summary>
    /// Used as the completion callback after a style package is applied to rooms.
    /// </summary>
    void FunOnSetFGB()
    {
        if (controller == null)
        {
            return;
        }
        controller.OnChangeHouseByUI();
    }
    /// <summary>
    /// Opens a confirmation dialog whose text comes from multilingual entry "135". Teardown runs
    /// only when the callback receives true. Draw objects are destroyed and their history cleared
    /// before this view closes, then model display ends, hidden UI is restored and the model root
    /// is cleared. Answering false leaves the scene untouched.
    /// </summary>
    void FunOnClickClose()
    {
        UIMgr.Instance.Open("AffirmFrameView", false, (GameObject obj) =>
        {
            obj.GetComponent<AffirmFrameView>().SetInit(
              MultilingualManage.Instance.GetLanguageValueForID("135")
              , (b) =>
              {
                  if (b)
                  {
                      if (doctrl != null)
                      {
                          doctrl.DestroyAll();
                          doctrl.ClearHistory();
                      }
                      UIMgr.Instance.Close("SceneHouseObserverView");
                      App.Instance.ExitModelShow();
                      UIMgr.Instance.ShowAllHide();
                      SceneInterfaceFunHelper.Model.ClearModelRoot();
                  }
              });
        });
    }

    /// <summary>
    /// Dispatches toolbar button presses. Nothing runs after the switch, so the early returns in
    /// the 2D-only cases behave the same as a break.
    /// </summary>
    void FunOnClickCtrlBtns(HouseSceneCtrlGroupType t)
    {
        switch (t)
        {
            case HouseSceneCtrlGroupType.none:
                break;
            case HouseSceneCtrlGroupType.jietu:
                {
                    // Calls doctrl.ScreenShot directly.
                    doctrl.ScreenShot();
                }
                break;
            case HouseSceneCtrlGroupType.fuwei:
                {
                    if (controller != null)
                    {
                        controller.CtrlFuWei();
                    }
                }
                break;
            case HouseSceneCtrlGroupType.jingxiang:
                {

                }
                break;
            case HouseSceneCtrlGroupType.chexiao:
                {
                    doctrl.CheXiao();
                }
                break;
            case HouseSceneCtrlGroupType.huanyuan:
                {
                    doctrl.HuanYuan();
                }
                break;
            case HouseSceneCtrlGroupType.juzhong:
                {
                    // juzhong acts only in the 2D view; in 3D or walk-through the press is
                    // ignored.
                    if (sj_type != HouseSceneViewGroupType.e_2d)
                    {
                        return;
                    }
                    if (controller != null)
                    {
                        controller.CtrlJuZhong();
                    }

                }
                break;
            case HouseSceneCtrlGroupType.chaoxiang:
                {
                    // chaoxiang likewise acts only in the 2D view.
                    if (sj_type != HouseSceneViewGroupType.e_2d)
                    {
                        return;
                    }
                    if (controller != null)
                    {
                        controller.CtrlChaoXiang();
                    }
                }
                break;
            case HouseSceneCtrlGroupType.shanchu:
                {
                    if (controller != null)
                    {
                        controller.CtrlShanChu();
                    }
                }
                break;
            case HouseSceneCtrlGroupType.rotate:
                {
                    if (controller != null)
                    {
                        controller.CtrlRotate();
                    }
                }
                break;
            case HouseSceneCtrlGroupType.daduan:
                {
                    // daduan likewise acts only in the 2D view.
                    if (sj_type != HouseSceneViewGroupType.e_2d)
                    {
                        return;
                    }
                    if (controller != null)
                    {
                        controller.CtrlDaDuan();
                    }

                }
                break;
            case HouseSceneCtrlGroupType.save:
                {

                }
                break;
            case HouseSceneCtrlGroupType.other_save:
                {

                }
                break;
            case HouseSceneCtrlGroupType.chutu:
                {

                }
                break;
            case HouseSceneCtrlGroupType.baojia:
                {

                }
                break;
            case HouseSceneCtrlGroupType.set:
                {
                    FunCtrlSet();
                }
                break;
            case HouseSceneCtrlGroupType.mirror:
                {
                    if (controller != null)
                    {
                        controller.CtrlMirror();
                    }
                }
                break;
            case HouseSceneCtrlGroupType.editor:
                {
                    FunCtrlEditor();
                }
                break;
            case HouseSceneCtrlGroupType.closeup:
                {
                    FunCtrlCloseUp();
                }
                break;
            case HouseSceneCtrlGroupType.copy:
                {
                    if (controller != null)
                    {
                        controller.CtrlCopy();
                    }
                }
                break;
            case HouseSceneCtrlGroupType.quality:
                {
                    // Opens SetToolView and, if the loaded object has the component, calls
                    // InitShow with three true flags.
                    UIMgr.Instance.Open("SetToolView", false, (GameObject g) =>
                    {
                        if (g != null)
                        {
                            SetToolView tt = g.GetComponent<SetToolView>();
                            if (tt != null)
                            {
                                tt.InitShow(true, true, true);
                            }
                        }
                    });
                }
                break;
            case HouseSceneCtrlGroupType.clearcustom:
                {
                    if (controller != null)
                    {
                        controller.CtrlClearCustom();
                    }
                }
                break;
            case HouseSceneCtrlGroupType.choose_all:
                {
                    if (controller != null)
                    {
                        controller.CtrlChooseAll();
                    }
                }
                break;
            case HouseSceneCtrlGroupType.cancel:
                {
                    if (controller != null)
                    {
                        controller.CtrlCancel();
                    }
                }
                break;
            case HouseSceneCtrlGroupType.extract_custom:
                {
                    if (controller != null)
                    {
                        // Passes this panel's Hide and Show to the controller as callbacks it can
                        // call around the extraction.
                        controller.CtrlExtractCustom(Hide, Show);
                    }
                }
                break;
            case HouseSceneCtrlGroupType.uv_fill:
                {
                    if (controller != null)
                    {
                        controller.CtrlFillUV();
                    }
                }
                break;
            case HouseSceneCtrlGroupType.un_uv_fill:
                {
                    if (controller != null)
                    {
                        controller.CtrlUnFillUV();
                    }
                }
                break;
            case HouseSceneCtrlGroupType.group:
                {
                    if (controller != null)
                    {
                        controller.CtrlGroup();
                    }
                }
                break;
            case HouseSceneCtrlGroupType.ungroup:
                {
                    if (controller != null)
                    {
                        controller.CtrlUnGroup();
                    }
                }
                break;
            case HouseSceneCtrlGroupType.savegroup:
                {
                    if (controller != null)
                    {
                        // Passes Hide and Show to the controller in the same way for saving a
                        // group.
                        controller.CtrlSaveGroup(Hide, Show);
                    }
                }
                break;
            default:

                break;
        }
    }
    /// <summary>
    /// A background click turns off the top group's UI-show toggle and hides the show/hide panel,
    /// recording false in b_shows_ui.
    /// </summary>
    void FunShowHideOnClickBG()
    {
        D_public_top_subs.NitiUIShow(false);
        SetShowHideCtrl(false);
    }
    void SetShowHideCtrl(bool b)
    {
        b_shows_ui = b;
        if (show_hide_ctrl != null)
        {
            show_hide_ctrl.gameObject.SetActive(b_shows_ui);
        }
    }
    /// <summary>
    /// Handles toolbar toggles; b is the toggle's new value.
    /// </summary>
    void FunOnClickCtrlBtns_tog(HouseSceneCtrlGroupType t, bool b)
    {
        switch (t)
        {
            case HouseSceneCtrlGroupType.none:
                break;
            case HouseSceneCtrlGroupType.biaochi:
                {
                    if (controller != null)
                    {
                        controller.SetControllerLableOut(b);
                    }
                }
                break;
            case HouseSceneCtrlGroupType.animation:
                {
                    // A toggle press counts as by hand, so the panel is hidden for two seconds
                    // while the animation plays.
                    PlayAnimation(b, true);
                }
                break;
            case HouseSceneCtrlGroupType.open_door:
                {
                    if (controller != null)
                    {
                        OpenDoorDZG(b, true);
                    }
                }
                break;

            case HouseSceneCtrlGroupType.show_shows_ui:
                {
                    SetShowHideCtrl(b);
                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// A by-hand call hides the panel and shows it again after 2 seconds. A call from code instead
    /// updates the animation toggle to b, passing false as its second argument. Both paths then set
    /// the animator flag.
    /// </summary>
    private void PlayAnimation(bool b, bool b_by_hand = false)
    {
        if (b_by_hand)
        {
            Hide();
            DOVirtual.DelayedCall(2f, () =>
            {
                Show();
            });
        }
        else
        {
            D_public_top_subs.SetTogAnimationIsOn(b, false);
        }
        SetAnimate(b);
    }
    private void SetAnimate(bool arg0)
    {
        // Sets the "Play" bool on the Animator of every model group from the active viewer. Groups
        // without an Animator are skipped.
        List<ModelGroupCtl> cs = ActivateModelViewer.modelCtrl.GetAllModelGroups();
        foreach (var item in cs)
        {
            Animator t = item.GetComponent<Animator>();
            if (t != null)
            {
                t.SetBool("Play", arg0);
            }
        }
    }
    /// <summary>
    /// Opening sets FCLComm.IsAnimation at once. Closing clears it only after a 2-second delay. The
    /// doors are collected from the model root's children of types 外框 and 自定义模型. OpenDoor receives
    /// !b_by_hand as its third argument, so it gets true only for calls made from code.
    /// </summary>
    void OpenDoorDZG(bool b, bool b_by_hand = false)
    {
        if (b)
        {
            FCLComm.IsAnimation = true;
        }
        else
        {
            DOVirtual.DelayedCall(2f, () =>
            {
                FCLComm.IsAnimation = false;
            });
        }

        ModelGroupCtl root = SceneInterfaceFunHelper.Model.GetModelRoot();
        List<ModelClass.ComponentType> ct = new List<ModelClass.ComponentType>();
        ct.Add(ModelClass.ComponentType.外框);
        ct.Add(ModelClass.ComponentType.自定义模型);
        List<ModelGroupCtl> lsList = root.GetMGCsForChildOnType(ct, true, false, true);
        // By hand: the panel is hidden for 2 seconds while the doors move. From code: the
        // open-door toggle is updated to match instead.
        if (b_by_hand)
        {
            Hide();
            DOVirtual.DelayedCall(2f, () =>
            {
                Show();
            });
            FCLComm.OpenDoor(lsList, b,!b_by_hand);
        }
        else
        {
            FCLComm.OpenDoor(lsList, b, !b_by_hand);
            
            if (!b_by_hand)
            {
                D_public_top_subs.SetTogOpenDoorIsOn(b,false);
			}
        }
    }
    /// <summary>
    /// Creates empty camera info if none exists, then needs a 3D selection. OnCloseUp still does
    /// nothing outside the 3D view.
    /// </summary>
    void FunCtrlCloseUp()
    {

        if (doctrl == null || doctrl.data == null)
        {
            return;
        }
        if (doctrl.data.camerainfo == null)
        {
            doctrl.data.camerainfo = new CameraInfo();
        }
        if (temp_choose_obj_3d == null)
        {
            return;
        }
        DrawObjPerspective p = temp_choose_obj_3d;
        OnCloseUp(p);
    }
    /// <summary>
    /// Returns false unless the 3D selection is a ModelObj3D that passes CheckIsDZG. On success it
    /// extracts the object's FCL, deletes the object and snapshots the rest of the scene. It then
    /// destroys the draw objects, closes this view and opens the FCL editor with the extracted FCL
    /// and the snapshot.
    /// </summary>
    bool FunDZGCtrlEditor()
    {
        if (temp_choose_obj_3d == null)
        {
            return false;
        }
        if (!(temp_choose_obj_3d is ModelObj3D))
        {
            return false;
        }
        ModelObj3D obj3d = temp_choose_obj_3d as ModelObj3D;
        if (obj3d == null)
        {
            return false;
        }
        if (!obj3d.CheckIsDZG())
        {
            return false;
        }

        // The FCL is read before Delete, and Delete runs before the model root is converted below,
        // so the conversion sees the scene after the deletion.
        FCL fcl = obj3d.GetFCLOnEditorDZG();
        obj3d.Delete();

        SceneData scene_data = new SceneData();
        // Handles both outcomes of the SceneData constructor, so fcls is an empty list either way
        // before the root is added.
        if (scene_data.fcls == null)
        {
            scene_data.fcls = new List<FCL>();
        }
        else
        {
            scene_data.fcls.Clear();
        }
        if (doctrl != null && doctrl.data != null)
        {
            scene_data.house = doctrl.data.house;
            if (controller != null)
            {
                // Refreshes doctrl.data.camerainfo from the live camera before it is copied into
                // the snapshot.
                controller.ExtractCameraInfo();
            }
            scene_data.camerainfo = doctrl.data.camerainfo;
        }

        ModelGroupCtl model_root = SceneInterfaceFunHelper.Model.GetModelRoot();

        if (model_root != null)
        {
            FCL fcl2 = ModelConvertJson.FCLConvert(model_root);
            scene_data.fcls.Add(fcl2);
        }

        if (doctrl != null)
        {
            doctrl.DestroyAll();
        }
        UIMgr.Instance.Close("SceneHouseObserverView");

        // doctrl.fclConfig is read after DestroyAll. DestroyAll clears draw objects but does not
        // null doctrl itself.
        GameManager.Instance.OpenFCLForScene(fcl, scene_data, doctrl.fclConfig);
        return true;
    }
    /// <summary>
    /// Returns false unless the 3D selection is a MeshObj3D whose first mesh belongs to a
    /// PlaneMeshKit. The plane's outline points and holes are captured now. b_isbelong_wall is true
    /// when CheckIsRect accepts the outline with argument 4. Returns true once the delayed switch
    /// is scheduled, before the wall editor has opened.
    /// </summary>
    bool FunWallCtrlEditor()
    {
        if (doctrl == null)
        {
            return false;
        }
        if (doctrl.data == null)
        {
            return false;
        }
        if (temp_choose_obj_3d == null)
        {
            return false;
        }
        if (!(temp_choose_obj_3d is MeshObj3D))
        {
            return false;
        }
        MeshObj3D mesh = temp_choose_obj_3d as MeshObj3D;
        if (mesh == null || mesh.meshs == null || mesh.meshs.Count == 0)
        {
            return false;
        }
        CustomMesh cm = mesh.meshs[0];
        if (cm == null)
        {
            return false;
        }
        PlaneMeshKit plane = cm.GetMngByParents<PlaneMeshKit>();
        if (plane == null)
        {
            return false;
        }
        List<Vector2> list = plane.zoom_jgg_list2;
        var holes = plane.dw_holes2;
        bool b_isbelong_wall = Mng.Plane.Check.CheckIsRect(list, 4);

        // Shows a loading view with multilingual entry "140" before the delayed switch.
        UIMgr.Instance.Open("LoadingView", false, (obj) =>
        {
            obj.GetComponent<LoadingView>().Init(MultilingualManage.Instance.GetLanguageValueForID("140") 
            , true,false);
        });

        // The 0.1-second delay lets the loading view appear first. The trailing true is DOTween's
        // ignoreTimeScale, so the delay runs even when timeScale is 0.
        DOVirtual.DelayedCall(0.1f, () =>
        {
            UIMgr.Instance.Close("SceneHouseObserverView");
            UIMgr.Instance.Open("CustomWallView", false, (obj1) =>
            {
                // CustomWallView.Init runs only when the plane's layer manager and its info exist.
                // The SPlane is looked up only when scene data is present, otherwise it is passed
                // as null.
                HouseOneLayerMng hol = plane.GetMngByParents<HouseOneLayerMng>();
                if (hol != null && hol.info != null)
                {
                    BasicComponent fclconfig = doctrl.fclConfig;
                    SceneData house = doctrl.data;
                    COneLayerHouse onelayer = hol.info.data;
                    CPlane cPlane = plane.data;
                    SPlane sp = null;
                    if (house != null)
                    {
                        sp = DAL.Find.FindSPlane(house.house, onelayer, cPlane);
                    }
                    CustomUndoClass customUndo = new CustomUndoClass(fclconfig, house, sp
                        );
                    if (doctrl != null)
                    {
                        // Draw objects are destroyed after the undo object has captured the
                        // config, the scene data and the SPlane.
                        doctrl.DestroyAll();
                    }
                    obj1.GetComponent<CustomWallView>().Init(customUndo, cPlane,
                   list, holes, b_isbelong_wall);
                }
            });
            UIMgr.Instance.Close("LoadingView");
        }, true);

        return true;
    }
    /// <summary>
    /// Tries the FCL editor first. The wall editor runs only when the selection is not an editable
    /// model.
    /// </summary>
    void FunCtrlEditor()
    {
        if (FunDZGCtrlEditor())
        {
            return;
        }
        FunWallCtrlEditor();
    }
    /// <summary>
    /// Needs scene data and house_client. Opens SetHouseInfoView with the current height. A null
    /// config from the dialog changes nothing. A real one updates the layer height and then has the
    /// controller rebuild the house.
    /// </summary>
    void FunCtrlSet()
    {
        if (doctrl == null || doctrl.data == null || doctrl.house_client == null)
        {
            return;
        }

        UIMgr.Instance.Open("SetHouseInfoView", false, (obj1) =>
        {
            obj1.GetComponent<SetHouseInfoView>().Init(doctrl.house_client.height, (SceneConfig cfg) =>
            {
                if (cfg == null)
                {
                    return;
                }

                doctrl.ChangeLayerHeight(cfg);

                OnChangeDataFromInfo();
            });
        });
    }

    /// <summary>
    /// Ignores a click on the current view. oldtype is captured before sj_type changes, so the
    /// walk-through start point can depend on the previous view. show_hide_ctrl is told the new
    /// type before the switch, so a type not handled here updates it while sj_type and the picker
    /// keep the old value.
    /// </summary>
    void FunOnClickCameraViewBtns(HouseSceneViewGroupType t)
    {
        var oldtype = sj_type;
        if (t == sj_type)
        {
            return;
        }
        show_hide_ctrl.SetHouseSceneViewGroupType(t);
        switch (t)
        {
            case HouseSceneViewGroupType.e_2d:
                {
                    sj_type = t;
                    OnView2D();
                }
                break;
            case HouseSceneViewGroupType.e_3d:
                {
                    sj_type = t;
                    OnView3D();
                }
                break;
            case HouseSceneViewGroupType.e_manyou:
                {
                    sj_type = t;
                    SetManYouStartPlayerPoint(oldtype);
                    OnViewManyou();
                }
                break;
            default:
                break;
        }
        if (D_public_choose_23my_subs != null)
        {
            D_public_choose_23my_subs.SetCurent(sj_type);
        }
    }

    void SetManYouStartPlayerPoint(HouseSceneViewGroupType oldtype)
    {
        if (controller != null)
        {
            controller.SetManYouStartPlayerPoint(oldtype);
        }
    }

    /// <summary>
    /// Forwards a 2D state request to the controller when one exists.
    /// </summary>
    void FunActionChangeState2D(Scene2DState t)
    {
        if (controller == null)
        {
            return;
        }

        controller.ChangeState(t);
    }
    void FunOnActionChangeState2D(Scene2DState t)
    {
        OnStateChange2D(t);
    }
    void FunOnActionChangeState3D(Scene3DState t)
    {
        OnStateChange3D(t);
    }
    void FunOnActionChooseObj2D(DrawObj2D obj)
    {
        OnChooseObj2D(obj);
    }
    void FunOnActionChooseObj3D(DrawObjPerspective obj)
    {
        OnChooseObj3D(obj);
    }


    /// <summary>
    /// Returns an empty list rather than null when doctrl is missing.
    /// </summary>
    List<ModelGroupCtl> GetCurentChooseModelGroupCtl3D()
    {
        if (doctrl == null)
        {
            return new List<ModelGroupCtl>();
        }
        return doctrl.GetCurentChooseModelGroupCtl3D();
    }
    /// <summary>
    /// Collects the distinct rooms that own the meshes of the current 3D mesh selection. For
    /// example, meshes [m1 in room A, null, m2 in room A, m3 in room B] give [A, B]. It returns
    /// null when nothing is selected and an empty list when no mesh finds a room.
    /// </summary>
    List<RoomMng> GetCurentMeshBelongRoom()
    {
        if (doctrl == null)
        {
            return null;
        }

        MeshObj3D t = doctrl.GetCurentChooseMeshObj3D();
        if (t == null)
        {
            return null;
        }
        if (t.meshs == null || t.meshs.Count == 0)
        {
            return null;
        }
        List<RoomMng> ls = new List<RoomMng>();
        for (int i = 0; i < t.meshs.Count; i++)
        {
            if (t.meshs[i] == null)
            {
                continue;
            }
            RoomMng rm = t.meshs[i].FindBelongRoomMng();
            if (rm == null)
            {
                continue;
            }
            if (!ls.Contains(rm))
            {
                ls.Add(rm);
            }
        }
        return ls;
    }
    /// <summary>
    /// Casts a ray at screen point v. It returns the hit model's group list, or null for no hit or
    /// a hit that is not a ModelObj3D.
    /// </summary>
    List<ModelGroupCtl> GetRayModelGroupCtl3D(Vector2 v)
    {
        if (doctrl == null)
        {
            return null;
        }
        DrawObjPerspective t = doctrl.GetRayDrawObjPerspective(v);
        if (t == null)
        {
            return null;
        }
        if (t is ModelObj3D)
        {
            ModelObj3D mesh = t as ModelObj3D;
            if (mesh == null)
            {
                return null;
            }
            return mesh.list;
        }
        return null;
    }
    /// <summary>
    /// Same room collection as GetCurentMeshBelongRoom, but for the mesh hit by a ray at screen
    /// point v. It returns null when the hit is missing or is not a MeshObj3D.
    /// </summary>
    List<RoomMng> GetRayMeshBelongRoom(Vector2 v)
    {
        if (doctrl == null)
        {
            return null;
        }
        DrawObjPerspective t = doctrl.GetRayDrawObjPerspective(v);
        if (t == null)
        {
            return null;
        }
        if (t is MeshObj3D)
        {
            MeshObj3D mesh = t as MeshObj3D;
            if (mesh == null)
            {
                return null;
            }
            if (mesh.meshs == null || mesh.meshs.Count == 0)
            {
                return null;
            }
            List<RoomMng> ls = new List<RoomMng>();
            for (int i = 0; i < mesh.meshs.Count; i++)
            {
                if (mesh.meshs[i] == null)
                {
                    continue;
                }
                RoomMng rm = mesh.meshs[i].FindBelongRoomMng();
                if (rm == null)
                {
                    continue;
                }
                if (!ls.Contains(rm))
                {
                    ls.Add(rm);
                }
            }
            return ls;
        }
        return null;
    }


    /// <summary>
    /// Returns texture IDs grouped by MatchType from doctrl.mng, or an empty dictionary without
    /// doctrl.
    /// </summary>
    public Dictionary<MatchType, List<long>> ExtractTextureID()
    {
        if (doctrl == null)
        {
            return new Dictionary<MatchType, List<long>>();
        }

        return StyleBage.ExtractTextureID(doctrl.mng);
    }

    /// <summary>
    /// Gathers every ModelAttrModifier under the given groups and applies the colour package to
    /// them. Only when the list is null or empty and if_none_all is true does it fall back to the
    /// Root group. An empty list with if_none_all false changes nothing. Either path finishes
    /// through FunOnSetPSB.
    /// </summary>
    void ChangeColorPackgeZDG(BasicComponent bc, List<ModelGroupCtl> mgcList, bool if_none_all)
    {
        if (mgcList != null && mgcList.Count > 0)
        {
            List<ModelAttrModifier> tt = new List<ModelAttrModifier>();
            foreach (var mgc in mgcList)
            {
                tt.AddRange(mgc.GetChildsComponent<ModelAttrModifier>(true, true));
            }

            JsonConvertModel.Instance.ColorPackageConvert(bc, tt, () =>
            {
                FunOnSetPSB();
            });
            return;
        }
        if (if_none_all)
        {
            // Transform.Find with a plain name searches only the direct children of modelParent
            // for the object named after ComponentType.Root.
            Transform root = ActivateModelViewer.modelParent.Find(ModelClass.ComponentType.Root.ToString());
            if (root != null)
            {
                ModelGroupCtl modelGroupCtl_Root = root.GetComponent<ModelGroupCtl>();

                JsonConvertModel.Instance.ColorPackageConvert(bc
                    , modelGroupCtl_Root
                    , () =>
                    {
                        FunOnSetPSB();
                    });
            }
        }
    }

    /// <summary>
    /// Loads the package's JSON file and parses it as a MatchColorPackage, stopping if parsing
    /// yields null. Target rooms are the given rooms when there are any, otherwise every room in
    /// doctrl.mng if if_none_all is set. The textures are then applied and FunOnSetFGB runs on
    /// completion.
    /// </summary>
    void ChangeColorPackgeRoom(BasicComponent bc, List<RoomMng> room, bool if_none_all)
    {
        MatchColorPackage t = ZalreRen.JsonHelper.ConvertClass<MatchColorPackage>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(bc, true))));

        if (t == null)
        {
            return;
        }

        // b0 marks a missing or empty room list. With b0 true and if_none_all false the method
        // returns; for example, a drag over empty space changes nothing.
        bool b0 = room == null || room.Count == 0;
        if (b0 && (if_none_all == false))
        {
            return;
        }

        List<RoomMng> rm = null;

        if (!b0)
        {
            rm = room;
        }
        else
        {
            if (doctrl == null || doctrl.mng == null)
            {
                return;
            }
            if (doctrl.mng.rooms == null)
            {
                return;
            }
            rm = doctrl.mng.rooms;
        }
        if (rm == null || rm.Count == 0)
        {
            return;
        }
        StyleBage.ApplyTextureID(t, rm, null, () =>
        {
            FunOnSetFGB();
        });
    }

    /// <summary>
    /// Drag variant: after the popup returns a component, its catalogue id chooses the branch. 配色包
    /// targets the model groups under the ray at v, and 风格包 targets the rooms under it. Both pass
    /// if_none_all as false, so a miss applies nothing. isUse is not read.
    /// </summary>
    void ChangeColorPackageDrag(BasicComponent temp, Vector2 v)
    {
        if (temp == null)
        {
            return;
        }

        PopupWindowManage.Instance.OpenBasicComponent(temp, (bc, isUse) =>
        {
            ClassifyType ct = ConfigDataManger.Instance.GetClassifyTypeForCatalogueID(bc.cid);
            switch (ct)
            {
                case ClassifyType.配色包:
                    {
                        List<ModelGroupCtl> mgcList = GetRayModelGroupCtl3D(v);
                        ChangeColorPackgeZDG(bc, mgcList, false);
                    }
                    break;
                case ClassifyType.风格包:
                    {
                        List<RoomMng> rm = GetRayMeshBelongRoom(v);
                        ChangeColorPackgeRoom(bc, rm, false);
                    }
                    break;
                default:
                    break;
            }
        });
    }
    /// <summary>
    /// Click variant: it targets the current 3D selection and passes if_none_all as true, so with
    /// no selection the package applies to the whole root or to all rooms.
    /// </summary>
    void ChangeColorPackageClick(BasicComponent temp)
    {
        if (temp == null)
        {
            return;
        }

        PopupWindowManage.Instance.OpenBasicComponent(temp, (bc, isUse) =>
        {
            ClassifyType ct = ConfigDataManger.Instance.GetClassifyTypeForCatalogueID(bc.cid);
            switch (ct)
            {
                case ClassifyType.配色包:
                    {
                        List<ModelGroupCtl> mgcList = GetCurentChooseModelGroupCtl3D();
                        ChangeColorPackgeZDG(bc, mgcList, true);
                    }
                    break;
                case ClassifyType.风格包:
                    {
                        List<RoomMng> rm = GetCurentMeshBelongRoom();
                        ChangeColorPackgeRoom(bc, rm, true);
                    }
                    break;
                default:
                    break;
            }
        });

    }
    /// <summary>
    /// Applies house info changes by having the controller rebuild the house from the UI values.
    /// </summary>
    void OnChangeDataFromInfo()
    {
        if (controller == null)
        {
            return;
        }
        controller.OnChangeHouseByUI();
    }
    /// <summary>
    /// Public entry points that forward to the controller and do nothing before OnOpen has created
    /// it.
    /// </summary>
    public void OnChangeModelByUI()
    {
        if (controller == null)
        {
            return;
        }
        controller.OnChangeModelByUI();
    }
    public void OnChangeModelAnchorByUI()
    {
        if (controller == null)
        {
            return;
        }
        controller.OnChangeModelAnchorByUI();
    }
    void OnClickDrawOK()
    {

    }
    /// <summary>
    /// Receives the height slider's value, including changes made through InitPlayerHeight.
    /// </summary>
    void OnChangeHeightMY(float f)
    {
        if (controller == null)
        {
            return;
        }
        controller.NotifiedChangeHeightMY(f);
    }
    //ui@@@@@@@@@@@@
    void ShowObj(GameObject obj, bool b)
    {
        // The layout under D_public_rect is rebuilt immediately after each visibility change, so
        // siblings reposition in the same frame. HideAll therefore triggers one rebuild per
        // ShowObj call.
        obj.SetActive(b);
        RectTransform rt = D_public_rect;
        LayoutRebuilder.ForceRebuildLayoutImmediate(rt);
    }
    /// <summary>
    /// Resets every mode-specific UI piece to hidden; each view then shows only what it needs.
    /// </summary>
    void HideAll()
    {
        ShowObj(D_public_obj_shuiyin.gameObject, false);
        ShowObj(D_public_obj_info_title.gameObject, false);
        ShowObj(D_public_top_subs.gameObject, false);
        ShowObj(D_public_choose_23my_subs.gameObject, false);
        ShowObj(D_MY_Slider_my_height.gameObject, false);
        ShowObj(D_MY_SceneHouseRocker.gameObject, false);
        // Deactivated directly without a layout rebuild. TakeUI3D may turn it back on from
        // b_shows_ui.
        show_hide_ctrl.gameObject.SetActive(false);
    }
    void OnView2DUI()
    {
        TakeUI2D();
    }
    /// <summary>
    /// Rebuilds the 2D UI from the cached temp_type_2d and needs the controller. The free state
    /// shows the view picker and the toolbar in normal mode. fill_screen shows the title and
    /// watermark object only. fill_screen_ui also shows the toolbar with the fill-screen flag.
    /// Every other state leaves just the title.
    /// </summary>
    void TakeUI2D()
    {
        if (controller == null)
        {
            return;
        }
        HideAll();
        ShowObj(D_public_obj_info_title.gameObject, true);
        switch (temp_type_2d)
        {
            case Scene2DState.free:
                {
                    ShowObj(D_public_choose_23my_subs.gameObject, true);
                    ShowObj(D_public_top_subs.gameObject, true);

                    D_public_top_subs.OnView2D(false);
                }
                break;
            case Scene2DState.drawline_2d:
                break;
            case Scene2DState.drawrect_2d:
                break;
            case Scene2DState.draw_L_wall:
                break;
            case Scene2DState.draw_tu_wall:
                break;
            case Scene2DState.draw_ao_wall:
                break;
            case Scene2DState.draw_sjx_wall:
                break;
            case Scene2DState.fill_screen:
                {
                    ShowObj(D_public_obj_info_title.gameObject, true);
                    ShowObj(D_public_obj_shuiyin.gameObject, true);
                }
                break;
            case Scene2DState.fill_screen_ui:
                {
                    ShowObj(D_public_obj_info_title.gameObject, true);
                    ShowObj(D_public_obj_shuiyin.gameObject, true);

                    ShowObj(D_public_top_subs.gameObject, true);
                    D_public_top_subs.OnView2D(true);
                }
                break;
            case Scene2DState.graphics_identify:
                break;
            case Scene2DState.on_drag_dw_start:
                break;
            case Scene2DState.on_drag_dw_end:
                break;
            case Scene2DState.on_drag_pc_start:
                break;
            case Scene2DState.on_drag_pc_end:
                break;
            case Scene2DState.on_drag_pc_change_width1:
                break;
            case Scene2DState.on_drag_pc_change_width2:
                break;
            case Scene2DState.on_drag_pc_change_width3:
                break;
            case Scene2DState.movewall_point:
                break;
            case Scene2DState.movewall_line:
                break;
            case Scene2DState.ctrl_camera:
                break;
            case Scene2DState.move_dw:
                break;
            case Scene2DState.move_pc:
                break;
            case Scene2DState.add_dw:
                break;
            case Scene2DState.add_pc:
                break;
            case Scene2DState.add_custom_combination:
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// The selection is stored in every mode, but the UI refreshes only while the 2D view is
    /// active.
    /// </summary>
    void OnChooseObj2D(DrawObj2D obj)
    {
        temp_choose_obj_2d = obj;
        if (sj_type != HouseSceneViewGroupType.e_2d)
        {
            return;
        }
        TakeUI2D();
    }
    /// <summary>
    /// True only for the two fill-screen 2D states.
    /// </summary>
    bool Checkddd(Scene2DState t)
    {
        if (t == Scene2DState.fill_screen)
        {
            return true;
        }
        if (t == Scene2DState.fill_screen_ui)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// The drawing-group mapping is computed here but its result is not used.
    /// </summary>
    void OnStateChange2D(Scene2DState t)
    {
        temp_type_2d = t;
        ToHouse2DDrawWallGroupType(t);
        if (sj_type != HouseSceneViewGroupType.e_2d)
        {
            return;
        }
        TakeUI2D();
    }
    void OnView3DUI()
    {
        TakeUI3D();
    }
    /// <summary>
    /// Rebuilds the 3D UI. The free, move, rotate and zoom states show the toolbar and the picker.
    /// After the switch, any state except the two fill-screen ones stops animations from code
    /// (which updates the toggle). Those states also restore the show/hide panel from b_shows_ui,
    /// except ctrl_camera: that state falls to default, so the panel stays hidden while the camera
    /// is being controlled.
    /// </summary>
    void TakeUI3D()
    {
        HideAll();
        ShowObj(D_public_obj_info_title.gameObject, true);
        switch (temp_type_3d)
        {
            case Scene3DState.free:
            case Scene3DState.on_move_dw:
            case Scene3DState.on_move_model:
            case Scene3DState.on_move_model_x:
            case Scene3DState.on_move_model_y:
            case Scene3DState.on_move_model_z:
            case Scene3DState.on_rotate_model_x:
            case Scene3DState.on_rotate_model_y:
            case Scene3DState.on_rotate_model_z:
            case Scene3DState.on_zoom_model_x:
            case Scene3DState.on_zoom_model_y:
            case Scene3DState.on_zoom_model_z:
                {
                    ShowObj(D_public_top_subs.gameObject, true);
                    D_public_top_subs.OnView3D(false);
                    ShowObj(D_public_choose_23my_subs.gameObject, true);
                }
                break;
            case Scene3DState.fill_screen:
                {
                    ShowObj(D_public_obj_info_title.gameObject, true);
                    ShowObj(D_public_obj_shuiyin.gameObject, true);
                }
                break;
            case Scene3DState.fill_screen_ui:
                {
                    ShowObj(D_public_obj_info_title.gameObject, true);
                    ShowObj(D_public_obj_shuiyin.gameObject, true);

                    ShowObj(D_public_top_subs.gameObject, true);
                    D_public_top_subs.OnView3D(true);
                }
                break;
            default:
                {

                }
                break;
        }
        if ((temp_type_3d != Scene3DState.fill_screen) && (temp_type_3d != Scene3DState.fill_screen_ui))
        {
            PlayAnimation(false, false);
            if (temp_type_3d != Scene3DState.ctrl_camera)
            {
                show_hide_ctrl.gameObject.SetActive(b_shows_ui);
            }
        }
    }
    /// <summary>
    /// As in 2D, the selection is stored in any mode but the UI refreshes only in 3D. The stored
    /// value is what FunCtrlCloseUp and the editors read.
    /// </summary>
    void OnChooseObj3D(DrawObjPerspective obj)
    {
        temp_choose_obj_3d = obj;
        if (sj_type != HouseSceneViewGroupType.e_3d)
        {
            return;
        }
        TakeUI3D();
    }
    /// <summary>
    /// True only for the two fill-screen 3D states.
    /// </summary>
    bool Checkddd(Scene3DState t)
    {
        if (t == Scene3DState.fill_screen)
        {
            return true;
        }
        if (t == Scene3DState.fill_screen_ui)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// The state goes to show_hide_ctrl even outside the 3D view. Only the panel UI refresh depends
    /// on the current mode.
    /// </summary>
    void OnStateChange3D(Scene3DState t)
    {
        temp_type_3d = t;
        if (show_hide_ctrl != null)
        {
            show_hide_ctrl.SetScene3DState(temp_type_3d);
        }
        if (sj_type != HouseSceneViewGroupType.e_3d)
        {
            return;
        }
        TakeUI3D();
    }
    /// <summary>
    /// Setting Slider.value to a new value fires onValueChanged, so this also sends the height to
    /// the controller through OnChangeHeightMY.
    /// </summary>
    void InitPlayerHeight()
    {
        if (controller != null && D_MY_Slider_my_height != null)
        {
            D_MY_Slider_my_height.value = controller.GetSliderValue(1.5f);
        }
    }
    /// <summary>
    /// The walk-through UI shows the title, the toolbar in normal mode, the picker, the height
    /// slider and the rocker. The rocker's drag state is reset first.
    /// </summary>
    void OnViewMYUI()
    {
        HideAll();
        ShowObj(D_public_obj_info_title.gameObject, true);
        D_MY_SceneHouseRocker.SetDragFalse();
        ShowObj(D_public_top_subs.gameObject, true);
        D_public_top_subs.OnViewMY(false);
        ShowObj(D_public_choose_23my_subs.gameObject, true);
        ShowObj(D_MY_Slider_my_height.gameObject, true);
        ShowObj(D_MY_SceneHouseRocker.gameObject, true);
    }
    /// <summary>
    /// Maps drawing states to wall group types. For example drawrect_2d gives jxhq, and any state
    /// not listed, such as fill_screen, gives none.
    /// </summary>
    HouseScene2DDrawWallGroupType ToHouse2DDrawWallGroupType(Scene2DState t)
    {
        HouseScene2DDrawWallGroupType c = HouseScene2DDrawWallGroupType.none;
        switch (t)
        {
            case Scene2DState.free:
                {
                    c = HouseScene2DDrawWallGroupType.none;
                }
                break;
            case Scene2DState.drawline_2d:
                {
                    c = HouseScene2DDrawWallGroupType.zyhz;
                }
                break;
            case Scene2DState.drawrect_2d:
                {
                    c = HouseScene2DDrawWallGroupType.jxhq;
                }
                break;
            case Scene2DState.draw_L_wall:
                {
                    c = HouseScene2DDrawWallGroupType.Lxhq;
                }
                break;
            case Scene2DState.draw_tu_wall:
                {
                    c = HouseScene2DDrawWallGroupType.txhq;
                }
                break;
            case Scene2DState.draw_ao_wall:
                {
                    c = HouseScene2DDrawWallGroupType.axhq;
                }
                break;
            case Scene2DState.draw_sjx_wall:
                {
                    c = HouseScene2DDrawWallGroupType.sjxhq;
                }
                break;
        }
        return c;
    }
    void InitUI()
    {
        InitCamera();
        InitUICheXiaoHuanYuanState();
    }
    /// <summary>
    /// Chooses the start view from the saved view_type. Values below 2 and exactly 2 give 2D, 3
    /// gives 3D, 4 gives walk-through, and anything else gives 2D. Missing data or camera info also
    /// gives 2D. For example, view_type 3 sets e_3d and runs OnView3D; afterwards the show/hide
    /// panel and the picker are synced.
    /// </summary>
    void InitCamera()
    {
        if (doctrl == null || doctrl.data == null || doctrl.data.camerainfo == null)
        {
            sj_type = HouseSceneViewGroupType.e_2d;
            OnView2D();
        }
        else
        {
            if (doctrl.data.camerainfo.view_type < 2)
            {
                sj_type = HouseSceneViewGroupType.e_2d;
                OnView2D();
            }
            else
            {
                if (doctrl.data.camerainfo.view_type == 2)
                {
                    sj_type = HouseSceneViewGroupType.e_2d;
                    OnView2D();
                }
                else if (doctrl.data.camerainfo.view_type == 3)
                {
                    sj_type = HouseSceneViewGroupType.e_3d;
                    OnView3D();
                }
                else if (doctrl.data.camerainfo.view_type == 4)
                {
                    sj_type = HouseSceneViewGroupType.e_manyou;
                    OnViewManyou();
                }
                else
                {
                    sj_type = HouseSceneViewGroupType.e_2d;
                    OnView2D();
                }
            }
        }
        show_hide_ctrl.SetHouseSceneViewGroupType(sj_type);
        D_public_choose_23my_subs.SetCurent(sj_type);
    }
    bool CheckView2DFillScreen()
    {
        if (temp_type_2d == Scene2DState.fill_screen)
        {
            return true;
        }
        if (temp_type_2d == Scene2DState.fill_screen_ui)
        {
            return true;
        }

        return false;
    }
    bool CheckView3DFillScreen()
    {
        if (temp_type_3d == Scene3DState.fill_screen)
        {
            return true;
        }
        if (temp_type_3d == Scene3DState.fill_screen_ui)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Applies only while sj_type is e_2d. From code, it closes doors and stops animations, which
    /// also updates their toggles. It then hides the UI and clears labels. The first two 2D effect
    /// flags are applied immediately, one call each. The controller runs the callback once its view
    /// switch completes. The callback rebuilds labels, GL lines and the toolbar, then applies the
    /// last four flags. It relies on lables_mng, doctrl and controller from InitComponents.
    /// </summary>
    void OnView2D()
    {
        if (sj_type != HouseSceneViewGroupType.e_2d)
        {
            return;
        }
        OpenDoorDZG(false, false);
        PlayAnimation(false, false);
        HideAll();
        lables_mng.Clear();

        EffectMng.Instance.Effect2D(doctrl.effectdata, true, false, false, false, false, false);
        EffectMng.Instance.Effect2D(doctrl.effectdata, false, true, false, false, false, false);

        Action action = () =>
        {
            lables_mng.OnView2D();
            gl_mng.OnView2D();
            D_public_top_subs.OnView2D(CheckView2DFillScreen());
            OnView2DUI();

            EffectMng.Instance.Effect2D(doctrl.effectdata, false, false, true, true, true, true);
        };

        controller.OnView2D(action, b_render);
    }
    /// <summary>
    /// The 3D counterpart of OnView2D, with the same order: reset doors and animation, clear the
    /// UI, apply two effect flags now and the other four in the callback.
    /// </summary>
    void OnView3D()
    {
        if (sj_type != HouseSceneViewGroupType.e_3d)
        {
            return;
        }
        OpenDoorDZG(false, false);
        PlayAnimation(false, false);
        HideAll();
        lables_mng.Clear();

        EffectMng.Instance.Effect3D(doctrl.effectdata, true, false, false, false, false, false);
        EffectMng.Instance.Effect3D(doctrl.effectdata, false, true, false, false, false, false);

        Action action = () =>
        {
            lables_mng.OnView3D();
            gl_mng.OnView3D();
            D_public_top_subs.OnView3D(CheckView3DFillScreen());
            OnView3DUI();

            EffectMng.Instance.Effect3D(doctrl.effectdata, false, false, true, true, true, true);
        };

        controller.OnView3D(action, b_render);
    }
    /// <summary>
    /// Unlike 2D and 3D, it does not reset doors or animation. The player height is pushed from the
    /// slider before the effects start, and the toolbar is always shown in normal mode.
    /// </summary>
    void OnViewManyou()
    {
        if (sj_type != HouseSceneViewGroupType.e_manyou)
        {
            return;
        }
        HideAll();
        lables_mng.Clear();

        InitPlayerHeight();

        EffectMng.Instance.EffectMY(doctrl.effectdata, true, false, false, false, false, false);
        EffectMng.Instance.EffectMY(doctrl.effectdata, false, true, false, false, false, false);

        Action action = () =>
        {
            lables_mng.OnViewMY();
            gl_mng.OnViewMY();
            D_public_top_subs.OnViewMY(false);
            OnViewMYUI();

            EffectMng.Instance.EffectMY(doctrl.effectdata, false, false, true, true, true, true);
        };

        controller.OnViewMY(action, b_render);
    }
    /// <summary>
    /// Acts only in the 3D view. The controller moves the camera to the object and then runs the
    /// callback, which rebuilds the 3D labels, GL lines and UI without changing any effects.
    /// </summary>
    void OnCloseUp(DrawObjPerspective obj)
    {
        if (sj_type != HouseSceneViewGroupType.e_3d)
        {
            return;
        }
        HideAll();
        lables_mng.Clear();

        Action action = () =>
        {
            lables_mng.OnView3D();
            gl_mng.OnView3D();
            D_public_top_subs.OnView3D(CheckView3DFillScreen());
            OnView3DUI();
        };

        controller.OnCloseUp(obj, action);
    }
}
