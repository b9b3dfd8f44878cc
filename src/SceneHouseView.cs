/*
 * Runs a house-editing screen that switches between three camera views: the e_2d plan, the e_3d
 * view and the e_manyou walk view. OnOpen adds the drawing, controller, GL and label helpers to
 * camera23, links them together and wires every UI and controller callback. One of the Init
 * overloads then loads scene data through DrawObjCtrl and picks the starting view from the saved
 * camera info. User input flows from the UI groups and ditu_manager into SceneControllerMng.
 * Controller events come back to handlers that forward to DrawObjCtrl, clear labels and refresh
 * the top bar. The shared fields sj_type, temp_type_2d/3d and the chosen objects decide which
 * panels TakeUI2D and TakeUI3D show; OnOpen must run before any Init, because Init uses the doctrl
 * and controller it creates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BelraDor;
using Data.House.Client;
using CustomCombination;
using Mng;
using static Mng.Plane;
using DG.Tweening;
using MediationHouse;
using RP_Effect;
using static ModelViewer;
using Render;
using ZalreRen;
using ServerData;
using ModelClass;
using DrawObjs;

public class SceneHouseView : UIBase
{
    /// <summary>
    /// Receives camera23 and doctrl when opened, and has its Action callbacks set in InitEvent.
    /// Each view switch toggles it: OnView2D calls ShowDitu(true), while the 3D and walk views call
    /// ShowDitu(false).
    /// </summary>
    [SerializeField] private HouseDituManager ditu_manager;
    /// <summary>
    /// Initialized in InitComponents with FunShowHideOnClickBG as its background-click callback;
    /// its active state follows b_shows_ui.
    /// </summary>
    [SerializeField] private SceneShowHideCtrl show_hide_ctrl;
    [SerializeField] private UIHouseScene2D ui2d;
    [SerializeField] private UIHouseScene3D ui3d;
    [SerializeField] private CanvasGroup canvasGroup;
    /// <summary>
    /// Not serialized: OnOpen reads it from ActivateModelViewer.cameraEvents. That must happen
    /// before InitComponents, which passes it into controller.SetComponents.
    /// </summary>
    private UIInputEvent D_public_uievent_plane;
    [SerializeField] private UIInputEvent D_public_icon_event;
    [SerializeField] private UIHouseSceneChooseInfo D_public_chooseinfo;
    [SerializeField] private Toggle tog_light_camera;
    [SerializeField] private ObjInfoEnvironmentView LightCameraInfo3D;
    [SerializeField] private UIHouseSceneCtrlGroup D_public_home_ctrl_subs;
    [SerializeField] private UIHouseSceneCanChangeCtrlGroup D_public_choose_ctrl_subs;
    [SerializeField] private UIHouseSceneTopCtrlGroup D_public_top_subs;
    /// <summary>
    /// View switcher whose OnClick goes to FunOnClickCameraViewBtns; SetCurent is used both to show
    /// the new view and to roll the highlight back when a switch is refused.
    /// </summary>
    [SerializeField] private UIHouseSceneViewGroup D_public_choose_23my_subs;
    [SerializeField] private Button btn_return;
    [SerializeField] private Button D_public_btn_close;
    [SerializeField] private RectTransform D_public_rect;
    [SerializeField] private GameObject D_public_obj_home_root;
    [SerializeField] private GameObject D_public_obj_uis;
    [SerializeField] private GameObject D_public_obj_shuiyin;
    [SerializeField] private GameObject D_public_obj_info_title;
    /// <summary>
    /// Told about each view change only inside the completion actions that run after the controller
    /// finishes its camera change.
    /// </summary>
    [SerializeField] private UIHouseSceneBranchShowHile D_public_list_info_brabch;
    [SerializeField] private LightManager D_public_light_mng;
    /// <summary>
    /// Host GameObject for every scene helper component added in InitComponents; it is unparented
    /// there and destroyed in OnDestroy.
    /// </summary>
    [SerializeField] private Camera camera23;
    [SerializeField] private Light _light2D;
    [SerializeField] private Light _light3DMY;
    /// <summary>
    /// The size and text prefabs from here down to item_size_input_prefab are handed to the 2D and
    /// 3D label managers in InitComponents; this view never instantiates them itself.
    /// </summary>
    [SerializeField] private UILableextSize3D move_model_dis_prefab;
    [SerializeField] private UILableInputSize3D choose_model_dis_prefab;
    [SerializeField] private Text D_2D_item_room_info_text_prefab;
    [SerializeField] private UILableWallInputSize D_2D_item_wall_size_input_prefab;
    [SerializeField] private UILableDWInputSize D_2D_item_dw_size_input_prefab;
    [SerializeField] private UILableWallTextSize D_2D_item_wall_size_text_prefab;
    [SerializeField] private UILableWallTextSizeOut D_2D_item_wall_size_out_text_prefab;
    [SerializeField] private UILableWallPointInputSize D_2D_item_wall_point_size_input_prefab;
    [SerializeField] private UILableInputSize item_size_input_prefab;
    /// <summary>
    /// Shared parent for label instances created by both the 2D and the 3D label managers.
    /// </summary>
    [SerializeField] private Transform D_2D_lable_parent;
    [SerializeField] private Button D_2D_self_btn_draw_ok;
    [SerializeField] private GameObject D_2D_obj_list_info;
    [SerializeField] private GameObject D_2D_obj_home_tab;
    /// <summary>
    /// Passed with its UI object and RawImage to SceneController2D, and destroyed explicitly in
    /// OnDestroy.
    /// </summary>
    [SerializeField] private SceneController2DObserve D_2D_observe;
    [SerializeField] private GameObject D_2D_observe_ui;
    [SerializeField] private RawImage D_2D_observe_image;
    [SerializeField] private ModelSelectView D_3D_model_select;
    [SerializeField] private Button btnRotateUV;
    [SerializeField] private UIDragCtl dragChangeUV;
    [SerializeField] private Button btnZoomUV;
    [SerializeField] private UIDragCtl dragZoomUV;
    [SerializeField] private GameObject D_3D_obj_list_info;
    [SerializeField] private GameObject D_3D_obj_home_tab;
    /// <summary>
    /// Linked to the walk controller in InitComponents; OnViewMYUI calls SetDragFalse on it before
    /// showing it.
    /// </summary>
    [SerializeField] private SceneHouseRocker D_MY_SceneHouseRocker;
    /// <summary>
    /// Walk-view height slider whose onValueChanged feeds OnChangeHeightMY; InitPlayerHeight and
    /// the render callbacks write its value.
    /// </summary>
    [SerializeField] private Slider D_MY_Slider_my_height;

    /// <summary>
    /// These four managers are added to camera23 by InitComponents and stay null until OnOpen has
    /// run, which is why most handlers check them for null first.
    /// </summary>
    private DrawObjCtrl doctrl;
    private SceneControllerMng controller;
    private SceneLabelsMng lables_mng;
    private SceneGLMng gl_mng;
    /// <summary>
    /// Root-level object created in InitComponents on the "House" layer and given to
    /// SceneControllerMY. EnablePlayerChco toggles its CharacterController if one has been added.
    /// </summary>
    private Transform player;

    /// <summary>
    /// Current view. InitCamera sets it on load, and FunOnClickCameraViewBtns and
    /// OnRenderCameraViewChange set it on a switch. OnView2D/3D/Manyou return early unless it
    /// already matches, so it must be assigned before they are called.
    /// </summary>
    private HouseSceneViewGroupType sj_type;

    /// <summary>
    /// The last selection and state reported by the controller for each view. They are kept while
    /// another view is active, so TakeUI2D/TakeUI3D can rebuild the matching panels when the user
    /// returns.
    /// </summary>
    private DrawObj2D temp_choose_obj_2d;
    private Scene2DState temp_type_2d;
    private DrawObjPerspective temp_choose_obj_3d;
    private Scene3DState temp_type_3d;
    /// <summary>
    /// Remembers whether show_hide_ctrl should be visible; HideAll deactivates it, and TakeUI3D
    /// restores it from this flag.
    /// </summary>
    bool b_shows_ui;
    int openDoorCount;
    /// <summary>
    /// The view that was active before entering e_manyou; btn_return passes it to
    /// FunOnClickCameraViewBtns to go back there.
    /// </summary>
    private HouseSceneViewGroupType where_in_my;


    private void Start()
    {

    }

    #region 
    private void Update()
    {

    }
    #endregion

    /// <summary>
    /// camera23 is unparented in InitComponents and player is created as a root object, so neither
    /// goes away with this view's own hierarchy. They and the other scene-side objects are
    /// destroyed explicitly. The ColorPanelNewView page is closed only when a UIMgr instance still
    /// exists.
    /// </summary>
    private void OnDestroy()
    {
        if (D_public_light_mng != null)
        {
            Destroy(D_public_light_mng.gameObject);
        }
        if (camera23 != null)
        {
            Destroy(camera23.gameObject);
        }
        if (_light2D != null)
        {
            Destroy(_light2D.gameObject);
        }
        if (player != null)
        {
            Destroy(player.gameObject);
        }
        if (D_2D_observe != null)
        {
            Destroy(D_2D_observe.gameObject);
        }
        UIMgr.Instance?.Close("ColorPanelNewView");
    }

    /// <summary>
    /// Order matters here. The input plane is fetched first because InitComponents passes it to the
    /// controller. InitComponents runs before InitEvent because InitEvent dereferences
    /// doctrl.historyManager and controller. The screen-size handler added here is removed again in
    /// OnClose.
    /// </summary>
    public override void OnOpen()
    {
        base.OnOpen();
        ActivateModelViewer.SetModelSelectType(ModelSelectType.None);
        App.Instance.EnterModelShow(false, camera23);
        D_public_uievent_plane = ActivateModelViewer.cameraEvents.GetComponent<UIInputEvent>();
        this.InitComponents();
        this.InitEvent();
        ScreenAdaptEvent.Instance.ChangeScreenSize += UILableBase.UpdateCurentScreenSize;
    }
    /// <summary>
    /// Restores click selection in the model viewer, leaves model-show mode and removes the
    /// screen-size handler. Unlike OnForceClose and the confirmed close dialog, it does not destroy
    /// drawing objects or clear the model root.
    /// </summary>
    public override void OnClose()
    {
        base.OnClose();
        ActivateModelViewer.SetModelSelectType(ModelSelectType.Click);
        App.Instance.ExitModelShow();
        ScreenAdaptEvent.Instance.ChangeScreenSize -= UILableBase.UpdateCurentScreenSize;
    }
    /// <summary>
    /// Closes without a confirmation dialog. It destroys the drawing objects if they exist,
    /// restores click selection, leaves model-show mode, re-shows hidden pages and clears the model
    /// root.
    /// </summary>
    public override void OnForceClose()
    {
        if (doctrl != null) doctrl.DestroyAll();
        ActivateModelViewer.SetModelSelectType(ModelSelectType.Click);
        App.Instance.ExitModelShow();
        UIMgr.Instance.ShowAllHide();
        SceneInterfaceFunHelper.Model.ClearModelRoot();
    }


    /// <summary>
    /// Show and Hide use CanvasGroup alpha and blocksRaycasts instead of SetActive. The view keeps
    /// its objects and callbacks alive while it is invisible, and the user cannot click it.
    /// </summary>
    private void Show()
    {
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;
    }
    private void Hide()
    {
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;
    }
    


    /// <summary>
    /// Everything after the model is converted runs inside doctrl's creation callback, so
    /// controller.Init and InitUI happen only once the data exists. InitUI(true) passes
    /// b_immediately so the starting camera view is applied without a transition. The canvas
    /// reappears in doctrl.Init's completion; the wall-out display is then turned off and CheckLoop
    /// re-evaluates what is visible.
    /// </summary>
    public void InitFormModel(BasicComponent model_com, Vector3 camera_pos, Vector3 camera_dir)
    {
        doctrl.InitFromModelCreateData((fcl) =>
        {
            ui2d.Init();
            Hide();
            doctrl.Init(null,fcl, () =>
            {
                Show();
                if(show_hide_ctrl != null)
                {
                    show_hide_ctrl.SetShowWallOut(false);
                    show_hide_ctrl.CheckLoop();
                }                
            });
            controller.Init();
            this.InitUI(true);
            this.EndOperation();
        },model_com, camera_pos, camera_dir);
    }
    /// <summary>
    /// Common load sequence used by every Init overload: reset ui2d, hide the canvas while doctrl
    /// loads, then controller.Init and InitUI, which picks the starting view from the saved camera
    /// info. controller.Init runs as soon as doctrl.Init returns, not in its completion callback;
    /// only Show waits for that callback.
    /// </summary>
    public void Init(BasicComponent fclConfig, SceneData fcl)
    {
        ui2d.Init();
        Hide();
        doctrl.Init(fclConfig, fcl, () =>
        {
            Show();            
        });
        controller.Init();
        this.InitUI();
        this.EndOperation();
    }
    /// <summary>
    /// Same load sequence as Init, with doctrl loading from the given backup file list instead.
    /// </summary>
    public void InitBackup(BasicComponent fclConfig, SceneData fcl, System.IO.FileInfo[] infos)
    {
        ui2d.Init();
        Hide();
        doctrl.InitBackup(fclConfig, fcl,infos, () =>
        {
            Show();
        });
        controller.Init();
        this.InitUI();
        this.EndOperation();
    }
    /// <summary>
    /// Same load sequence as Init, with doctrl also receiving an FCL plus a position and rotation
    /// to place it.
    /// </summary>
    public void InitEditorOK(BasicComponent fclConfig,SceneData sceneData, FCL fcl,Vector3 _pos, Vector3 _rot)
    {
        ui2d.Init();
        Hide();
        doctrl.InitEditorOK(fclConfig, sceneData, fcl,_pos, _rot, () =>
        {
            Show();
        });
        controller.Init();
        this.InitUI();
        this.EndOperation();
    }

    /// <summary>
    /// Starts from an empty scene: null config and data make InitCamera fall back to the e_2d view.
    /// If a picture is given, ditu_manager is opened with it after the UI is ready, so the picture
    /// lies over the 2D view.
    /// </summary>
    public void Init(Texture2D pic)
    {
        ui2d.Init();
        Hide();
        doctrl.Init(null, null, () =>
        {
            Show();
        });
        controller.Init();
        this.InitUI();
        this.EndOperation();

        if (pic != null)
        {
            ditu_manager.Open(camera23, doctrl, pic);
        }
    }

    #region 初始化
    /// <summary>
    /// Builds the scene machinery on camera23. Each manager holds three variants (2D, 3D and MY),
    /// and each variant gets the camera, doctrl and its matching controller. All components are
    /// added first and linked afterwards, because every SetComponents call needs objects that only
    /// exist once all the AddComponent calls are done.
    /// </summary>
    private void InitComponents()
    {
        D_public_light_mng.Init();

        // Setting the parent to null keeps the world transform, so the scale is reset to one
        // explicitly.
        camera23.transform.parent = null;
        camera23.transform.localScale = Vector3.one;
        player = new GameObject().transform;
        player.gameObject.name = "player";
        player.gameObject.layer = LayerMask.NameToLayer("House");
        Camera camera = camera23;

        doctrl = camera23.gameObject.AddComponent<DrawObjCtrl>();
        controller = camera23.gameObject.AddComponent<SceneControllerMng>();
        lables_mng = camera23.gameObject.AddComponent<SceneLabelsMng>();
        gl_mng = camera23.gameObject.AddComponent<SceneGLMng>();

        // Must follow the AddComponent calls for doctrl and controller, since both are handed to
        // show_hide_ctrl here.
        show_hide_ctrl.Init(camera, doctrl, controller, FunShowHideOnClickBG);

        SceneController2D c2d = camera23.gameObject.AddComponent<SceneController2D>();
        SceneController3D c3d = camera23.gameObject.AddComponent<SceneController3D>();
        SceneControllerMY cmy = camera23.gameObject.AddComponent<SceneControllerMY>();

        SceneGL2D gl2d = camera23.gameObject.AddComponent<SceneGL2D>();
        SceneGL3D gl3d = camera23.gameObject.AddComponent<SceneGL3D>();
        SceneGLMY glmy = camera23.gameObject.AddComponent<SceneGLMY>();

        SceneLabelsMng2D l2d = camera23.gameObject.AddComponent<SceneLabelsMng2D>();
        SceneLabelsMng3D l3d = camera23.gameObject.AddComponent<SceneLabelsMng3D>();
        SceneLabelsMngMY lmy = camera23.gameObject.AddComponent<SceneLabelsMngMY>();


        doctrl.SetComponents(camera, D_public_obj_uis, D_public_obj_shuiyin, D_public_obj_info_title, controller,_light2D, _light3DMY);
        controller.SetComponents(D_public_uievent_plane, c2d, c3d, cmy);
        lables_mng.SetComponents(l2d, l3d, lmy);
        gl_mng.SetComponents(gl2d, gl3d, glmy);

        c2d.SetComponents(camera, l2d, doctrl, gl2d, D_2D_observe, D_2D_observe_ui, D_2D_observe_image);
        c3d.SetComponents(camera, l3d, doctrl);
        cmy.SetComponents(camera, player, doctrl);

        gl2d.SetComponents(camera, c2d, doctrl, ditu_manager);
        gl3d.SetComponents(camera, c3d, doctrl);
        glmy.SetComponents(camera, cmy, doctrl);


        // l2d receives the wall, door-window, room and point size prefabs plus the shared
        // chosen-model distance prefab. l3d only gets the move and chosen-model distance prefabs.
        // Both place their labels under D_2D_lable_parent.
        l2d.SetComponents(camera, D_2D_lable_parent, c2d, D_2D_item_wall_size_input_prefab, D_2D_item_dw_size_input_prefab, D_2D_item_room_info_text_prefab,
            D_2D_item_wall_size_text_prefab, D_2D_item_wall_size_out_text_prefab, D_2D_item_wall_point_size_input_prefab, item_size_input_prefab, choose_model_dis_prefab);
        l3d.SetComponents(camera, D_2D_lable_parent, c3d, move_model_dis_prefab, choose_model_dis_prefab);

        // SetComponents must come before Init so the rocker has its walk controller when it
        // initializes.
        D_MY_SceneHouseRocker.SetComponents(cmy);
        D_MY_SceneHouseRocker.Init();
        ui3d.SetComponents(doctrl);
    }
    /// <summary>
    /// Refreshes the top bar's UpdateUndoRedu state from doctrl. Every data-changing handler calls
    /// this so the top bar buttons follow doctrl's history; it does nothing if the top group is
    /// missing.
    /// </summary>
    private void InitUICheXiaoHuanYuanState()
    {
        if (D_public_top_subs == null) return;
        D_public_top_subs.UpdateUndoRedu(doctrl);
    }
    /// <summary>
    /// Called once from OnOpen after InitComponents. The btn_return lambda reads where_in_my when
    /// clicked, not when wired, so it returns to whatever view was active before the latest
    /// walk-view entry.
    /// </summary>
    private void InitEvent()
    {
        D_public_btn_close.onClick.AddListener(FunOnClickClose);

        // All three control groups share one dispatcher, so a HouseSceneCtrlGroupType value does
        // the same thing from whichever group sent it. Toggle events come only from the top and
        // home groups.
        D_public_top_subs.OnClick = FunOnClickCtrlBtns;
        D_public_home_ctrl_subs.OnClick = FunOnClickCtrlBtns;
        D_public_choose_ctrl_subs.OnClick = FunOnClickCtrlBtns;

        D_public_top_subs.OnClick_tog = FunOnClickCtrlBtns_tog;
        D_public_home_ctrl_subs.OnClick_tog = FunOnClickCtrlBtns_tog;

        D_public_choose_23my_subs.OnClick = FunOnClickCameraViewBtns;
        btn_return.onClick.AddListener(() => { FunOnClickCameraViewBtns(where_in_my); });

        // History restores come back through FunOnHistory. The ditu_manager actions link image
        // recognition, hand drawing, clearing and the observe window to the controller.
        doctrl.historyManager.OnHistory = FunOnHistory;
        ditu_manager.ActionInDiTu = FunActionInDiTu;
        ditu_manager.ActionAutoImgDistinguish = FunActionAutoImgDistinguishh;
        ditu_manager.ActionDrawByHand = FunActionDituDrawByHand;
        ditu_manager.ActionDituClearHouse = FunActionDituClearHouse;
        ditu_manager.ActionDituObserveShowHide = FunActionDituObserveShowHide;

        InitEventControl();
        InitEventUI2D();
        InitEventUI3D();
        InitEventUIMY();


        D_public_icon_event.ActionClick = OnClickIcon;

        // Two ways to set the FOV: the BL callback passes a slider value straight through, while
        // ActionCameraFOV first converts its value through GetSliderValueFOV. The getter callbacks
        // fill the panel's controls from the light manager's current sun angles and the
        // controller's current FOV.
        LightCameraInfo3D.ActionCameraFOVBL = (v) => { controller.SetSliderValueFOV(v); };
        LightCameraInfo3D.ActionCameraFOV = (v) =>
        {
            v = controller.GetSliderValueFOV(v);
            controller.SetSliderValueFOV(v);
        };
        LightCameraInfo3D.ActionSunHorizontalAngle = (f) => { D_public_light_mng.SetSunHorizontalAngle(f); };
        LightCameraInfo3D.ActionSunPositionAngle = (f) => { D_public_light_mng.SetSunPositionAngle(f); };
        LightCameraInfo3D.ActionGetSunHorizontalAngle = (uiciclider) =>
        {
            uiciclider.Init(uiciclider.GetAngelByValue(D_public_light_mng.sun_horizontal_angle));
        };
        LightCameraInfo3D.ActionGetSunPositionAngle = (uiciclider) =>
        {
            uiciclider.Init(uiciclider.GetAngelByValue(D_public_light_mng.sun_position_angle));
        };
        LightCameraInfo3D.ActionGetCameraFOVBL = (slider) =>
        {
            if (slider != null)
            {
                slider.value = controller.GetSliderValueFOV();
            }
        };

        tog_light_camera.onValueChanged.AddListener((b) =>
        {
        });
    }
    /// <summary>
    /// Most controller edit events map to a handler that forwards to the same-named doctrl method
    /// and then refreshes. Both the 3D and the 2D model-change events go to
    /// FunOnActionModelChange3D, so the two views share one refresh path.
    /// </summary>
    private void InitEventControl()
    {
        controller.OnActionChangeState2D = FunOnActionChangeState2D;
        controller.OnActionChooseObj2D = FunOnActionChooseObj2D;
        controller.OnActionChangeState3D = FunOnActionChangeState3D;
        controller.OnActionChooseObj3D = FunOnActionChooseObj3D;
        controller.OnActionModelChange3D = FunOnActionModelChange3D;
        controller.OnActionModelChange2D = FunOnActionModelChange3D;
        controller.OnActionChangeHouseData = FunActionChangeHouseData;
        controller.OnActionChangeHouseDataAndModel = FunActionChangeHouseDataAndModel;
        controller.ActionAddHistory = FunActionAddHistory;
        controller.OnActionCameraView2DChange = FunOnActionCameraView2DChange;
        controller.OnActionCameraView3DChange = FunOnActionCameraView3DChange;
        controller.ActionOnDeleteModel = FunActionOnDeleteModel;
        controller.ActionOnDeleteHQB = FunActionOnDeleteHQB;
        controller.ActionOnRotateDWModelUV = FunActionOnRotateDWModelUV;
        controller.ActionOnRotateMeshUV = FunActionOnRotateMeshUV;
        controller.ActionOnClearPlaneCustom = FunActionOnClearPlaneCustom;
        controller.ActionOnZoomCustomMeshUV = FunActionOnZoomCustomMeshUV;
        controller.ActionOnZoomDWModelUV = FunActionOnZoomDWModelUV;
        controller.ActionOnZoomModelUV = FunActionOnZoomModelUV;
        controller.ActionOnChangeJX_JieMian = FunActionOnChangeJX_JieMian;
        controller.ActionOnChangeDWOpenState = FunActionOnChangeDWOpenState;
        controller.ActionOnChangeDWModel = FunActionOnChangeDWModel;
        controller.ActionOnChangeCustomMeshTexture = FunActionOnChangeCustomMeshTexture;
        controller.ActionOnChangeDWModelTexture = FunActionOnChangeDWModelTexture;
        controller.ActionOnChangeModelTexture = FunActionOnChangeModelTexture;
        controller.ActionOnChangeCustomMeshMaterail = FunActionOnChangeCustomMeshMaterail;
        controller.ActionOnChangeDWModelMaterail = FunActionOnChangeDWModelMaterail;
        controller.ActionOnChangeModelMaterail = FunActionOnChangeModelMaterail;
        controller.ActionOnAddHQB = FunActionOnAddHQB;
        controller.ActionOnAddCustom = FunActionOnAddCustom;
        controller.ActionOnAddModel = FunActionOnAddModel;
        controller.ActionOnAddCustomGuiZe = FunActionOnAddCustomGuiZe;
    }
    /// <summary>
    /// Door-window icons and JG icons share the same four handlers; the DWGJType and arc flag
    /// arguments carry the difference to the controller.
    /// </summary>
    private void InitEventUI2D()
    {
        ui2d.ActionChangeState = FunActionChangeState2D;

        ui2d.ActionBeginDragIconDW = FunBeginDragIconDWGJ2D;
        ui2d.ActionDragIconDW = FunDragIconDWGJ2D;
        ui2d.ActionEndDragIconDW = FunEndDragIconDWGJ2D;
        ui2d.ActionClickIconDW = FunClickIconDWGJ2D;

        ui2d.ActionBeginDragIconJG = FunBeginDragIconDWGJ2D;
        ui2d.ActionDragIconDWJG = FunDragIconDWGJ2D;
        ui2d.ActionEndDragIconDWJG = FunEndDragIconDWGJ2D;
        ui2d.ActionClickIconDWJG = FunClickIconDWGJ2D;


        ui2d.ActionBeginDragIconCombinationDD = FunBeginDragIconCombinationDD2D;
        ui2d.ActionDragIconCombinationDD = FunDragIconCombinationDD2D;
        ui2d.ActionEndDragIconCombinationDD = FunEndDragIconCombinationDD2D;

        D_2D_self_btn_draw_ok.onClick.AddListener(OnClickDrawOK);
    }
    /// <summary>
    /// The color-package picker gets separate click and drag callbacks: a click applies to the
    /// current selection, a drag applies to whatever lies under the drop point. The third callback
    /// is passed as null.
    /// </summary>
    private void InitEventUI3D()
    {
        ui3d.ActionOnClickIconCom = FunActionOnClickIconCom3D;
        ui3d.ActionOnDragOkCom = FunActionOnDragOkCom3D;
        ui3d.ActionSelectModel = FunActionSelectModel;
        ui3d.ActionSclectModelType = FunActionSclectModelType;
        D_3D_model_select.colorPackageSelect.InitCallBack(ChangeColorPackageClick, ChangeColorPackageDrag, null);

        btnRotateUV.onClick.AddListener(FunOnClickRotateUV);
        btnZoomUV.onClick.AddListener(FunOnClickZoomUV);
        dragChangeUV.Init(FunOnDragRotateUV);
        dragZoomUV.Init(FunOnDragZoomUV);

    }
    private void InitEventUIMY()
    {
        D_MY_Slider_my_height.onValueChanged.AddListener(OnChangeHeightMY);
    }

    /// <summary>
    /// The observe show/hide and clear-house requests from ditu_manager are forwarded only once the
    /// controller exists.
    /// </summary>
    private void FunActionDituObserveShowHide(bool b, Vector2? sp)
    {
        if (controller == null) return;
        controller.FunActionDituObserveShowHide(b, sp);
    }
    private void FunActionDituClearHouse()
    {
        if (controller == null) return;
        controller.CtrlClearHouse();
    }
    /// <summary>
    /// After a 2D camera move, ditu_manager refreshes so the reference image stays aligned with the
    /// view.
    /// </summary>
    private void FunOnActionCameraView2DChange()
    {
        if (ditu_manager == null) return;
        ditu_manager.UpdateOnCameraChange();
    }
    private void FunOnActionCameraView3DChange()
    {
        if (show_hide_ctrl != null) show_hide_ctrl.CheckLoop();
    }
    /// <summary>
    /// Leaves ditu mode and hands the recognition result to the controller. If the house is still
    /// empty afterwards, nothing else happens. Otherwise it switches to e_3d and plays a reveal:
    /// the house is flattened and the UI hidden, then the house is tweened back to full height and
    /// the UI restored.
    /// </summary>
    private void FunActionAutoImgDistinguishh(MHouse mdata)
    {
        if (controller != null) controller.FunActionInDiTu(false);
        if (controller != null) controller.FunActionOpenImgDistinguish(mdata);
        if (!doctrl.mng.CheckIsEmpty())
        {
            FunOnClickCameraViewBtns(HouseSceneViewGroupType.e_3d);
            Action A = () =>
            {
                // A y scale of 0.1 flattens the house to a tenth of its height; MyAnimation then
                // tweens it back to (1,1,1) over 2.5 seconds.
                doctrl.mng.transform.localScale = new Vector3(1, 0.1f, 1);
                ditu_manager.ShowDitu(true);
                if (D_public_obj_uis != null)
                {
                    CanvasGroup uigroup = D_public_obj_uis.GetComponent<CanvasGroup>();
                    if (uigroup != null)
                    {
                        uigroup.alpha = 0;
                        uigroup.blocksRaycasts = false;
                    }
                }
            };
            Action B = () =>
            {
                doctrl.mng.transform.localScale = new Vector3(1, 1, 1);
                ditu_manager.ShowDitu(false);
                CanvasGroup uigroup = D_public_obj_uis.GetComponent<CanvasGroup>();
                if (uigroup != null)
                {
                    uigroup.alpha = 1;
                    uigroup.blocksRaycasts = true;
                }
            };
            MyAnimation(A, B);
        }
    }
    /// <summary>
    /// Runs action_bef synchronously, then tweens doctrl.mng's scale to one over 2.5 seconds with
    /// DOTween. action_aft runs from OnComplete, so it only fires once the tween actually
    /// completes.
    /// </summary>
    void MyAnimation(Action action_bef, Action action_aft)
    {
        if (action_bef != null)
        {
            action_bef();
        }
        doctrl.mng.transform.DOScale(new Vector3(1, 1, 1), 2.5f).OnComplete(() =>
        {
            if (action_aft != null)
            {
                action_aft();
            }
        });
    }


    /// <summary>
    /// Hand drawing from the reference image turns ditu mode off in the controller.
    /// </summary>
    private void FunActionDituDrawByHand()
    {
        if (controller != null) controller.FunActionInDiTu(false);
    }
    /// <summary>
    /// Passes the ditu mode to the controller and hides the info title while ditu mode is on.
    /// </summary>
    private void FunActionInDiTu(bool b)
    {
        if (controller != null) controller.FunActionInDiTu(b);
        if (D_public_obj_info_title != null && D_public_obj_info_title != null)
        {
            D_public_obj_info_title.SetActive(!b);
        }
    }

    /// <summary>
    /// The four UV handlers forward button clicks and drag deltas to the controller's rotate and
    /// zoom commands.
    /// </summary>
    private void FunOnClickRotateUV()
    {
        if (controller != null) controller.CtrlOnClickRotateUV();
    }
    private void FunOnClickZoomUV()
    {
        if (controller != null) controller.CtrlOnClickZoomUV();
    }
    private void FunOnDragRotateUV(Vector2 v)
    {
        if (controller != null) controller.CtrlOnDragRotateUV(v);
    }
    private void FunOnDragZoomUV(Vector2 v)
    {
        if (controller != null) controller.CtrlOnDragZoomUV(v);
    }

    /// <summary>
    /// Picks Effect2D, Effect3D or EffectMY according to sj_type and turns on all six flags at
    /// once. It does nothing when doctrl is missing or no effect manager instance exists.
    /// </summary>
    protected virtual void InitEffectQuality()
    {
        if (doctrl == null) return;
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
        }
    }
    #endregion

    /// <summary>
    /// Unlike the other change handlers, this one refreshes the controller before doctrl and does
    /// not clear labels. It then refreshes the top bar and ends the ui3d operation.
    /// </summary>
    private void FunOnActionModelChange3D()
    {
        if (controller != null)
            controller.OnSceneDataModelChange();
        if (doctrl != null)
            doctrl.FunOnActionModelChange3D();
        this.InitUICheXiaoHuanYuanState();
        this.EndOperation();
    }


    /// <summary>
    /// doctrl rebuilds from the changed house data first. Labels are then cleared so they are
    /// rebuilt from the new geometry, and the controller resyncs. Last, the top bar, the ui3d
    /// operation and show_hide_ctrl's visibility are refreshed.
    /// </summary>
    private void FunActionChangeHouseDataAndModel()
    {
        if (doctrl != null)
            doctrl.FunActionChangeHouseDataAndModel();
        if (lables_mng != null) lables_mng.Clear();
        if (controller != null)
            controller.OnSceneDataModelChange();
        this.InitUICheXiaoHuanYuanState();
        this.EndOperation();
        show_hide_ctrl.UpdateShowHide();
    }
    /// <summary>
    /// Same sequence as the data-and-model variant, but doctrl only reloads the house data.
    /// </summary>
    private void FunActionChangeHouseData()
    {
        if (doctrl != null)
            doctrl.FunActionChangeHouseData();
        if (lables_mng != null) lables_mng.Clear();
        if (controller != null)
            controller.OnSceneDataModelChange();
        this.InitUICheXiaoHuanYuanState();
        this.EndOperation();
        show_hide_ctrl.UpdateShowHide();
    }

    /// <summary>
    /// Pattern shared by every handler down to FunActionOnAddCustomGuiZe: forward to the same-named
    /// doctrl method, tell the controller the scene changed, end the ui3d operation and refresh the
    /// top bar. The null-conditional calls skip a missing doctrl or controller, but the UI refresh
    /// still runs.
    /// </summary>
    private void FunActionOnDeleteModel()
    {
        doctrl?.FunActionOnDeleteModel();
        controller?.OnSceneDataModelChange();
        this.EndOperation();
        this.InitUICheXiaoHuanYuanState();
    }
    private void FunActionOnDeleteHQB()
    {
        doctrl?.FunActionOnDeleteHQB();
        controller?.OnSceneDataModelChange();
        this.EndOperation();
        this.InitUICheXiaoHuanYuanState();
    }
    private void FunActionOnRotateDWModelUV()
    {
        doctrl?.FunActionOnRotateDWModelUV();
        controller?.OnSceneDataModelChange();
        this.EndOperation();
        this.InitUICheXiaoHuanYuanState();
    }
    private void FunActionOnRotateMeshUV()
    {
        doctrl?.FunActionOnRotateMeshUV();
        controller?.OnSceneDataModelChange();
        this.EndOperation();
        this.InitUICheXiaoHuanYuanState();
    }
    private void FunActionOnClearPlaneCustom()
    {
        doctrl?.FunActionOnClearPlaneCustom();
        controller?.OnSceneDataModelChange();
        this.EndOperation();
        this.InitUICheXiaoHuanYuanState();
    }
    private void FunActionOnZoomCustomMeshUV()
    {
        doctrl?.FunActionOnZoomCustomMeshUV();
        controller?.OnSceneDataModelChange();
        this.EndOperation();
        this.InitUICheXiaoHuanYuanState();
    }
    private void FunActionOnZoomDWModelUV()
    {
        doctrl?.FunActionOnZoomDWModelUV();
        controller?.OnSceneDataModelChange();
        this.EndOperation();
        this.InitUICheXiaoHuanYuanState();
    }
    private void FunActionOnZoomModelUV()
    {
        doctrl?.FunActionOnZoomModelUV();
        controller?.OnSceneDataModelChange();
        this.EndOperation();
        this.InitUICheXiaoHuanYuanState();
    }
    private void FunActionOnChangeJX_JieMian()
    {
        doctrl?.FunActionOnChangeJX_JieMian();
        controller?.OnSceneDataModelChange();
        this.EndOperation();
        this.InitUICheXiaoHuanYuanState();
    }
    private void FunActionOnChangeDWOpenState()
    {
        doctrl?.FunActionOnChangeDWOpenState();
        controller?.OnSceneDataModelChange();
        this.EndOperation();
        this.InitUICheXiaoHuanYuanState();
    }
    private void FunActionOnChangeDWModel()
    {
        doctrl?.FunActionOnChangeDWModel();
        controller?.OnSceneDataModelChange();
        this.EndOperation();
        this.InitUICheXiaoHuanYuanState();
    }
    private void FunActionOnChangeCustomMeshTexture()
    {
        doctrl?.FunActionOnChangeCustomMeshTexture();
        controller?.OnSceneDataModelChange();
        this.EndOperation();
        this.InitUICheXiaoHuanYuanState();
    }
    private void FunActionOnChangeDWModelTexture()
    {
        doctrl?.FunActionOnChangeDWModelTexture();
        controller?.OnSceneDataModelChange();
        this.EndOperation();
        this.InitUICheXiaoHuanYuanState();
    }
    private void FunActionOnChangeModelTexture()
    {
        doctrl?.FunActionOnChangeModelTexture();
        controller?.OnSceneDataModelChange();
        this.EndOperation();
        this.InitUICheXiaoHuanYuanState();
    }
    private void FunActionOnChangeCustomMeshMaterail()
    {
        doctrl?.FunActionOnChangeCustomMeshMaterail();
        controller?.OnSceneDataModelChange();
        this.EndOperation();
        this.InitUICheXiaoHuanYuanState();
    }
    private void FunActionOnChangeDWModelMaterail()
    {
        doctrl?.FunActionOnChangeDWModelMaterail();
        controller?.OnSceneDataModelChange();
        this.EndOperation();
        this.InitUICheXiaoHuanYuanState();
    }
    private void FunActionOnChangeModelMaterail()
    {
        doctrl?.FunActionOnChangeModelMaterail();
        controller?.OnSceneDataModelChange();
        this.EndOperation();
        this.InitUICheXiaoHuanYuanState();
    }
    private void FunActionOnAddHQB()
    {
        doctrl?.FunActionOnAddHQB();
        controller?.OnSceneDataModelChange();
        this.EndOperation();
        this.InitUICheXiaoHuanYuanState();
    }
    private void FunActionOnAddCustom()
    {
        doctrl?.FunActionOnAddCustom();
        controller?.OnSceneDataModelChange();
        this.EndOperation();
        this.InitUICheXiaoHuanYuanState();
    }
    private void FunActionOnAddModel()
    {
        doctrl?.FunActionOnAddModel();
        controller?.OnSceneDataModelChange();
        this.EndOperation();
        this.InitUICheXiaoHuanYuanState();
    }
    private void FunActionOnAddCustomGuiZe()
    {
        doctrl?.FunActionOnAddCustomGuiZe();
        controller?.OnSceneDataModelChange();
        this.EndOperation();
        this.InitUICheXiaoHuanYuanState();
    }
    /// <summary>
    /// Besides the usual refresh, it asks the controller to re-check its choose state after the
    /// data change. It is wired from D_public_chooseinfo in ShowChooseInfo3DObjUI, not from the
    /// controller.
    /// </summary>
    private void FunActionOnChangeYJX()
    {
        doctrl?.FunActionOnChangeYJX();
        controller?.OnSceneDataModelChange();
        controller?.CheckChooseState();
        this.EndOperation();
        this.InitUICheXiaoHuanYuanState();
    }
    /// <summary>
    /// Same as FunActionOnChangeYJX for the TJX change, including the choose-state re-check.
    /// </summary>
    private void FunActionOnChangeTJX()
    {
        doctrl?.FunActionOnChangeTJX();
        controller?.OnSceneDataModelChange();
        controller?.CheckChooseState();
        this.EndOperation();
        this.InitUICheXiaoHuanYuanState();
    }
    /// <summary>
    /// The controller calls this to have doctrl record an operation; the top bar is refreshed right
    /// after so it reflects the new entry.
    /// </summary>
    private void FunActionAddHistory()
    {
        if (doctrl != null) doctrl.Operation();
        this.InitUICheXiaoHuanYuanState();
    }
    /// <summary>
    /// Public so callers outside this view can end the ui3d operation too; every Init overload and
    /// each change handler calls it.
    /// </summary>
    public void EndOperation()
    {
        if (ui3d == null) return;
        ui3d.EndOperation();
    }
    /// <summary>
    /// A null snapshot is ignored. Otherwise doctrl restores the scene from temp, the controller
    /// resyncs and labels are cleared to rebuild. The top bar and show_hide_ctrl are refreshed
    /// last.
    /// </summary>
    private void FunOnHistory(SceneData temp)
    {
        if (temp == null) return;
        if (doctrl != null)
            doctrl.FunOnHistory(temp);
        if (controller != null)
            controller.OnHistory();
        if (lables_mng != null) lables_mng.Clear();
        this.InitUICheXiaoHuanYuanState();
        show_hide_ctrl.UpdateShowHide();
    }
    /// <summary>
    /// The icon click toggles the controller's fill-screen mode.
    /// </summary>
    private void OnClickIcon()
    {
        if (controller == null)
            return;
        controller.ChangeFillScreen();
    }
    /// <summary>
    /// Used as the completion callback of color-package conversion, so the controller reacts to the
    /// changed models.
    /// </summary>
    private void FunOnSetPSB()
    {
        if (controller == null)
            return;
        controller.OnChangeModelByUI();
    }
    /// <summary>
    /// Opens AffirmFrameView with text id 126; nothing changes unless the answer is true. On
    /// confirm, it restores click selection, destroys the drawing objects and their history, closes
    /// this view, leaves model-show mode, re-shows hidden pages and clears the model root.
    /// </summary>
    private void FunOnClickClose()
    {
        UIMgr.Instance.Open("AffirmFrameView", false, (obj) =>
        {
            AffirmFrameView temp = obj.GetComponent<AffirmFrameView>();
            temp.SetInit(MultilingualManage.Instance.GetLanguageValueForID("126"), (b)=> {
                if(b)
                {
                    ActivateModelViewer.SetModelSelectType(ModelSelectType.Click);
                    if (doctrl != null)
                    {
                        doctrl.DestroyAll();
                        doctrl.ClearHistory();
                    }

                    UIMgr.Instance.Close("SceneHouseView");
                    App.Instance.ExitModelShow();
                    UIMgr.Instance.ShowAllHide();
                    SceneInterfaceFunHelper.Model.ClearModelRoot();
                }
            });
        });
    }
    /// <summary>
    /// Dispatcher for the control groups. The default case and cases with empty bodies do nothing
    /// here. juzhong, chaoxiang and daduan act only in the e_2d view. jietu, chexiao, huanyuan,
    /// save and other_save call doctrl without a guard, so they need OnOpen to have run.
    /// </summary>
    private void FunOnClickCtrlBtns(HouseSceneCtrlGroupType t)
    {
        switch (t)
        {
            default:
                break;
            case HouseSceneCtrlGroupType.ditu:
                this.OnClickDitu();
                break;
            case HouseSceneCtrlGroupType.jietu:
                doctrl.ScreenShot();
                break;
            case HouseSceneCtrlGroupType.fuwei:
                if (controller != null)
                    controller.CtrlFuWei();
                break;
            case HouseSceneCtrlGroupType.jingxiang:
                break;
            case HouseSceneCtrlGroupType.chexiao:
                doctrl.CheXiao();
                break;
            case HouseSceneCtrlGroupType.huanyuan:
                doctrl.HuanYuan();
                break;
            case HouseSceneCtrlGroupType.juzhong:
                if (sj_type == HouseSceneViewGroupType.e_2d)
                {
                    if (controller != null)
                        controller.CtrlJuZhong();
                }
                break;
            case HouseSceneCtrlGroupType.chaoxiang:
                if (sj_type == HouseSceneViewGroupType.e_2d)
                {
                    if (controller != null)
                        controller.CtrlChaoXiang();
                }
                break;
            case HouseSceneCtrlGroupType.shanchu:
                if (controller != null)
                    controller.CtrlShanChu();
                break;
            case HouseSceneCtrlGroupType.rotate:
                if (controller != null)
                    controller.CtrlRotate();
                break;
            case HouseSceneCtrlGroupType.daduan:
                if (sj_type == HouseSceneViewGroupType.e_2d)
                {
                    if (controller != null)
                        controller.CtrlDaDuan();
                }
                break;
            // The camera info is extracted before SaveScheme so the saved data carries the current
            // view.
            case HouseSceneCtrlGroupType.save:
                if (controller != null)
                    controller.ExtractCameraInfo();
                doctrl.SaveScheme();
                break;
            case HouseSceneCtrlGroupType.other_save:
                doctrl.SaveAsScheme();
                break;
            case HouseSceneCtrlGroupType.chutu:
                break;
            case HouseSceneCtrlGroupType.baojia:
                FunBaoJia();
                break;
            case HouseSceneCtrlGroupType.set:
                FunCtrlSet();
                break;
            case HouseSceneCtrlGroupType.mirror:
                if (controller != null)
                    controller.CtrlMirror();
                break;
            case HouseSceneCtrlGroupType.biaochi:
                break;
            case HouseSceneCtrlGroupType.editor:
                FunCtrlEditor();
                break;
            case HouseSceneCtrlGroupType.closeup:
                FunCtrlCloseUp();
                break;
            case HouseSceneCtrlGroupType.copy:
                if (controller != null)
                    controller.CtrlCopy();
                break;
            case HouseSceneCtrlGroupType.quality:
                // Opens SetToolView and fills it with a fixed set of six show flags once the page
                // object exists.
                UIMgr.Instance.Open("SetToolView", false, (g) =>
                {
                    if(g!=null)
                    {
                        SetToolView tools = g.GetComponent<SetToolView>();
                        if(tools!=null)
                        {
                            tools.InitShow(true, true, true, false, false, true);
                        }
                    }
                });
                break;
            case HouseSceneCtrlGroupType.clearcustom:
                if (controller != null)
                    controller.CtrlClearCustom();
                break;
            case HouseSceneCtrlGroupType.choose_all:
                if (controller != null)
                    controller.CtrlChooseAll();
                break;
            case HouseSceneCtrlGroupType.cancel:
                if (controller != null)
                    controller.CtrlCancel();
                break;
            case HouseSceneCtrlGroupType.extract_custom:
                // Passes Hide and Show so the controller can hide this canvas during the
                // extraction and bring it back when done.
                if (controller != null)
                    controller.CtrlExtractCustom(Hide, Show);
                break;
            case HouseSceneCtrlGroupType.uv_fill:
                if (controller != null)
                    controller.CtrlFillUV();
                break;
            case HouseSceneCtrlGroupType.un_uv_fill:
                if (controller != null)
                    controller.CtrlUnFillUV();
                break;
            case HouseSceneCtrlGroupType.union:
                break;
            case HouseSceneCtrlGroupType.split:
                break;
            case HouseSceneCtrlGroupType.junfen:
                break;
            case HouseSceneCtrlGroupType.puman_lie:
                break;
            case HouseSceneCtrlGroupType.puman_hang:
                break;
            case HouseSceneCtrlGroupType.fan_xuan:
                break;
            case HouseSceneCtrlGroupType.group:
                if (controller != null)
                    controller.CtrlGroup();
                break;
            case HouseSceneCtrlGroupType.ungroup:
                if (controller != null)
                    controller.CtrlUnGroup();
                break;
            case HouseSceneCtrlGroupType.savegroup:
                // Like extract_custom, hands Hide and Show to the controller for the duration of
                // saving the group.
                if (controller != null)
                    controller.CtrlSaveGroup(Hide, Show);
                break;
            case HouseSceneCtrlGroupType.render:
                FunRender();
                break;
            case HouseSceneCtrlGroupType.rotate_house:
                FunRotateHouse();
                break;
            case HouseSceneCtrlGroupType.mirror_house:
                FunMirrorHouse();
                break;
            case HouseSceneCtrlGroupType.fanzhuan_house:
                FunFanZhuanHouse();
                break;
            case HouseSceneCtrlGroupType.show_shows_ui:
                break;
            case HouseSceneCtrlGroupType.junfen_sp:
                break;
            case HouseSceneCtrlGroupType.junfen_cz:
                break;
            case HouseSceneCtrlGroupType.tongkuan:
                break;
            case HouseSceneCtrlGroupType.zhenlie:
                break;
            case HouseSceneCtrlGroupType.zhenlie_dasan:
                break;
            case HouseSceneCtrlGroupType.zhenlie_delete:
                break;
            case HouseSceneCtrlGroupType.fanzhuan:
                break;
            case HouseSceneCtrlGroupType.tiqu:
                break;
        }
    }
    /// <summary>
    /// Builds the quote data. Project info comes from doctrl.fclConfig; if there is no config,
    /// empty strings are used. Decoration comes from doctrl.mng.GetBaoJiaInfo. Product counts come
    /// from every ModelGroupCtl under the model root whose component cid is a finished product. The
    /// result is handed to HouseOfferPriceView.
    /// </summary>
    private void FunBaoJia()
    {
        if (doctrl == null) return;
        if (doctrl.mng == null) return;

        OfferQuote.Systematic.HouseProjectData baojiao_data = new OfferQuote.Systematic.HouseProjectData();
        string project_name = "";
        string owner = "";
        string ownerTelep = "";
        string ownerAddress = "";
        string really_deliver = "";
        string designer = "";
        bool owneLockable = true;


        if (doctrl != null && doctrl.fclConfig != null)
        {
            project_name = doctrl.fclConfig.name;
            owner = doctrl.fclConfig.customer_name;
            ownerTelep = doctrl.fclConfig.phone;
            ownerAddress = doctrl.fclConfig.address;
            really_deliver = doctrl.fclConfig.install_date;
            designer = ConfigDataManger.Instance.userInfoStatus.info.fullname;
            owneLockable = true;
        }

        baojiao_data.ProjectInfo = new OfferQuote.ProjectInformation(project_name, owner, ownerTelep, ownerAddress, really_deliver, designer, owneLockable);
        baojiao_data.Decoration = doctrl.mng.GetBaoJiaInfo();
        baojiao_data.Product = new Dictionary<OfferQuote.Systematic.Product, long>();
        Dictionary<long, OfferQuote.Systematic.Product> _temp_product = new Dictionary<long, OfferQuote.Systematic.Product>();

        // The two boolean arguments are passed as (false, true) to collect the groups under the
        // model root.
        List<ModelGroupCtl> mgcs = SceneInterfaceFunHelper.Model.GetModelRoot().GetChildsComponent<ModelGroupCtl>(false, true);

        for (int i = 0; i < mgcs.Count; i++)
        {
            if (mgcs[i] == null) continue;
            if (mgcs[i].component == null) continue;
            if (!ConfigDataManger.Instance.IsFinishedProduct(mgcs[i].component.cid)) continue;

            OfferQuote.Systematic.Product product = null;

            long id = mgcs[i].component.id;
            string name = mgcs[i].component.name;

            // _temp_product keeps one Product instance per component id, so repeated ids increment
            // the same dictionary key. Example: three groups with id 7 and one with id 9 give {P7:
            // 3, P9: 1}.
            if (_temp_product.ContainsKey(id))
            {
                product = _temp_product[id];
            }
            else
            {
                product = new OfferQuote.Systematic.Product(id, name);
                _temp_product.Add(id, product);
            }

            if(baojiao_data.Product.ContainsKey(product))
            {
                baojiao_data.Product[product]++;
            }
            else
            {
                baojiao_data.Product.Add(product,1);
            }
        }

        _temp_product.Clear();
        _temp_product = null;
        UIMgr.Instance.Open("HouseOfferPriceView", false, (obj1) =>
        {
            obj1.GetComponent<OfferQuote.Systematic.HouseOfferPriceView>().Init(baojiao_data);
        });
    }
    /// <summary>
    /// Reopens the reference-image editor if data already exists. Otherwise it asks SDKCall for a
    /// photo and opens the editor only if a picture comes back.
    /// </summary>
    private void OnClickDitu()
    {
        if (ditu_manager == null) return;
        if (ditu_manager.CheckHaveData())
        {
            ditu_manager.Open(camera23, doctrl);
        }
        else
        {
            SDKCall.instance.CallPhoto((pic) =>
            {
                if (pic != null)
                    ditu_manager.Open(camera23, doctrl, pic);
            }, true);
        }
    }
    /// <summary>
    /// Opens LoadingView (text id 140), then waits 0.1 s with timescale ignored so the loading page
    /// can appear. Only then does it run the rotation and close the page. The same pattern is used
    /// by the mirror and FanZhuan variants.
    /// </summary>
    public void FunRotateHouse()
    {
        UIMgr.Instance.Open("LoadingView", false, (obj) =>
        {
            obj.GetComponent<LoadingView>().Init(MultilingualManage.Instance.GetLanguageValueForID("140"), true, false);
        });
        DOVirtual.DelayedCall(0.1f, () =>
        {
            if (controller != null)
                controller.CtrlRotateHouse();
            UIMgr.Instance.Close("LoadingView");
        }, true);
    }
    public void FunMirrorHouse()
    {
        UIMgr.Instance.Open("LoadingView", false, (obj) =>
        {
            obj.GetComponent<LoadingView>().Init(MultilingualManage.Instance.GetLanguageValueForID("140"), true, false);
        });
        DOVirtual.DelayedCall(0.1f, () =>
        {
            if (controller != null)
                controller.CtrlMirrorHouse();
            UIMgr.Instance.Close("LoadingView");
        }, true);
    }
    public void FunFanZhuanHouse()
    {
        UIMgr.Instance.Open("LoadingView", false, (obj) =>
        {
            obj.GetComponent<LoadingView>().Init(MultilingualManage.Instance.GetLanguageValueForID("140"), true, false);
        });
        DOVirtual.DelayedCall(0.1f, () =>
        {
            if (controller != null)
                controller.CtrlFanZhuanHouse();
            UIMgr.Instance.Close("LoadingView");
        }, true);
    }
    /// <summary>
    /// Under URP, viewport rect changes and camera extraction use ActivateModelViewer.bjCamera;
    /// under other pipelines they use camera23.
    /// </summary>
    Camera GetRectCamera() //Rect传进去的相机
    {
        if (App.Instance.renderingPipeline == ZalrerenRenderingPipeline.URP)
        {
            return ActivateModelViewer.bjCamera;
        }
        return camera23;
    }
    /// <summary>
    /// An empty house is refused: the switcher is reset to the current view and alert 151 is shown.
    /// Otherwise all pages are hidden and RenderView opens. Its callback wires RenderView's actions
    /// to this view and starts it with a SceneData made of the current house plus one FCL converted
    /// from the model root.
    /// </summary>
    public void FunRender()
    {
        if (doctrl == null || doctrl.mng == null) return;
        if (doctrl != null && doctrl.mng != null && doctrl.mng.CheckIsEmpty())
        {
            if (D_public_choose_23my_subs != null)
            {
                D_public_choose_23my_subs.SetCurent(sj_type);
            }
            SceneInterfaceFunHelper.UI.AlertText(151);
        }
        else
        {
            UIMgr.Instance.HideAllPage();
            UIMgr.Instance.Open("RenderView", false, (obj) =>
            {
                // e_3d maps to 俯视 and every other view to 标准; e_manyou additionally puts the
                // lights into render walk mode.
                RenderType rendertype = RenderType.标准;
                if (sj_type == HouseSceneViewGroupType.e_3d)
                    rendertype = RenderType.俯视;
                else if (sj_type == HouseSceneViewGroupType.e_manyou)
                {
                    rendertype = RenderType.标准;
                    D_public_light_mng.OnRenderViewMY();
                }                   

                RenderView temp = obj.GetComponent<RenderView>();
                if (temp != null)
                {
                    // Entering render mode hides this canvas and puts the controller, GL and label
                    // managers into render mode. TakeDWCollider reads the controller's render
                    // flag, so it must run after SetInRender(true).
                    this.Hide();
                    if (controller != null) controller.SetInRender(true);
                    if (gl_mng != null) gl_mng.SetInRender(true);
                    if (lables_mng != null) lables_mng.SetInRender(true);
                    this.TakeDWCollider();

                    temp.ActionOnUpdate = () => { };
                    // Reverses the render setup. It also resets the FOV to the slider value for 60
                    // degrees and the viewport to full screen, and clears the background after a
                    // 俯视 render. Lights leave render mode, and TakeDWCollider runs again now that
                    // the render flag is off, which restores walk-view colliders.
                    temp.ActionClose = (t) =>
                    {
                        this.Show();
                        if (controller != null) controller.SetInRender(false);
                        if (gl_mng != null) gl_mng.SetInRender(false);
                        if (lables_mng != null) lables_mng.SetInRender(false);

                        controller.SetSliderValueFOV(controller.GetSliderValueFOV(60));

                        Camera rect_camera = GetRectCamera();
                        if (rect_camera != null)
                            rect_camera.rect = new Rect(0, 0, 1, 1);                   

                        switch (t)
                        {
                            case RenderType.俯视:
                                BackgroundManage.Instance.SetBackground(BackgroundType.None, null, null);
                                break;
                            case RenderType.标准:
                                break;
                            case RenderType.全景:
                                break;
                        }

                        D_public_light_mng.OnExitRender();
                        TakeDWCollider();
                        InitCameraLightInfo();
                    };
                    temp.ActionExtractCameraInfoAndLightInfo = (data,t) =>
                    {
                        if (data != null)
                        {
                            Camera camera1 = camera23;
                            Camera camera2 = GetRectCamera();

                            // Camera data is taken from the rect camera together with camera23,
                            // and light data from the light manager's light.
                            data.camera.Extract(camera2, camera1);
                            data.light.Extract(D_public_light_mng.GetLight());
                        }
                    };


                    temp.ActionCameraRect = (rect) =>
                    {
                        Camera rect_camera = GetRectCamera();
                        if (rect_camera != null)
                            rect_camera.rect = rect;
                    };

                    // With b set, the fixed 60 degree FOV is converted through NromalToPhysical
                    // into a 16:9 sensor size and a vertical lens shift. The lens shift is
                    // computed from the current angles before the x rotation is zeroed, and yaw
                    // and roll are kept. With b cleared, physical properties are switched off and
                    // the FOV goes back to 60.
                    temp.ActionCameraPhysical = (b) =>
                    {
                        Camera temp_camera = this.camera23;
                        if (temp_camera != null)
                        {
                            float fov = 60;
                            if (b)
                            {
                                ResolutionyBLType bltype = ResolutionyBLType.bl_16_9;
                                Vector3 eulerAngles = temp_camera.transform.eulerAngles;
                                int w = 0; int h = 0; float lensy = 0f;
                                Render.Help.NromalToPhysical(bltype, fov, eulerAngles, ref w, ref h, ref lensy);

                                temp_camera.usePhysicalProperties = true;
                                temp_camera.sensorSize = new Vector2(w, h);
                                temp_camera.lensShift = new Vector2(0, lensy);
                                temp_camera.transform.eulerAngles = new Vector3(0, eulerAngles.y, eulerAngles.z);
                            }
                            else
                            {
                                temp_camera.usePhysicalProperties = false;
                                temp_camera.fieldOfView = fov;
                            }
                        }
                    };

                    // Switches to e_3d for rendering through OnRenderCameraViewChange.
                    // RenderView's animation callback runs when the switch completes, and
                    // CheckLoop then re-evaluates visibility.
                    temp.ActionRenderViewLookDown = (com, animationfish) =>
                    {
                        OnRenderCameraViewChange(HouseSceneViewGroupType.e_3d, com, () =>
                        {
                            if (animationfish != null)
                            {
                                animationfish();
                            }
                            if (show_hide_ctrl != null)
                            {
                                show_hide_ctrl.CheckLoop();
                            }
                        });
                    };
                    temp.ActionRenderViewManyou = (com, animationfish) =>
                    {
                        OnRenderCameraViewChange(HouseSceneViewGroupType.e_manyou, com, () =>
                        {
                            if (animationfish != null)
                            {
                                animationfish();
                            }
                        });
                    };
                    // The BL variant takes a slider value directly, while ActionCameraHeight first
                    // converts its value with GetSliderValueHeight. Both notify the controller and
                    // then move the height slider to match.
                    temp.ActionCameraHeightBL = (v) =>
                    {
                        OnChangeHeightMY(v);
                        D_MY_Slider_my_height.value = v;
                    };
                    temp.ActionCameraFOVBL = (v) => { controller.SetSliderValueFOV(v); };

                    temp.ActionCameraHeight = (v) =>
                    {
                        v = controller.GetSliderValueHeight(v);
                        OnChangeHeightMY(v);
                        D_MY_Slider_my_height.value = v;
                    };
                    temp.ActionCameraFOV = (v) =>
                    {
                        v = controller.GetSliderValueFOV(v);
                        controller.SetSliderValueFOV(v);
                    };

                    // Reports the height as the controller's height for the slider value times
                    // 1000, rounded. For example, 1.2 becomes 1200.
                    temp.ActionGetCameraHeightBL = (slider, action) =>
                    {
                        if (slider != null)
                        {
                            slider.value = D_MY_Slider_my_height.value;
                        }

                        if (action != null)
                        {
                            action(Mathf.RoundToInt(controller.GetCameraHeightBySliderValue(D_MY_Slider_my_height.value) * 1000.0f));
                        }
                    };
                    temp.ActionGetCameraHeight = (input) =>
                    {
                        if (input != null)
                        {
                            input.text = Mathf.RoundToInt(controller.GetCameraHeightBySliderValue(D_MY_Slider_my_height.value) * 1000.0f).ToString();
                        }
                    };
                    temp.ActionGetCameraFOVBL = (slider) =>
                    {
                        if (slider != null)
                        {
                            slider.value = controller.GetSliderValueFOV();
                        }
                    };

                    temp.ActionSunHorizontalAngle = (f) => { D_public_light_mng.SetSunHorizontalAngle(f); };
                    temp.ActionSunPositionAngle = (f) => { D_public_light_mng.SetSunPositionAngle(f); };
                    temp.ActionGetSunHorizontalAngle = (uiciclider) =>
                    {
                        uiciclider.Init(uiciclider.GetAngelByValue(D_public_light_mng.sun_horizontal_angle));
                    };
                    temp.ActionGetSunPositionAngle = (uiciclider) =>
                    {
                        uiciclider.Init(uiciclider.GetAngelByValue(D_public_light_mng.sun_position_angle));
                    };

                    temp.ActionEnableInputEvent = (b_input) =>
                    {
                        controller.EnableInputEvent(b_input);
                    };

                    temp.ActionTopJieTuPanorama = this.FunActionTopJieTuPanorama;
                }

                // The FCL list holds a single entry converted from the whole model root; without a
                // root, fcls stays unset.
                SceneData sceneData = new SceneData();
                sceneData.house = doctrl.data.house;
                ModelGroupCtl model_root = SceneInterfaceFunHelper.Model.GetModelRoot();
                if (model_root != null)
                {
                    sceneData.fcls = new List<FCL>();
                    sceneData.fcls.Add(ModelConvertJson.FCLConvert(model_root, null, true));
                }
                // The config id is sent only when the config both has a relevancy photo and is
                // owned; either check failing sends 0.
                Int64 fclConfig_id = 0;
                if (doctrl != null && doctrl.fclConfig != null)
                {
                    fclConfig_id = doctrl.fclConfig.id;
                    if (!doctrl.fclConfig.IsRelevancyPhoto())
                        fclConfig_id = 0;
                    if (!doctrl.fclConfig.owner)
                        fclConfig_id = 0;
                }
                obj.GetComponent<RenderView>().Init(sceneData, rendertype, fclConfig_id);
            });
        }
    }

    protected void FunActionTopJieTuPanorama(Project pro, ReqCreateRenderTaskItem render)
    {
    }

    /// <summary>
    /// In the walk view, door and window colliders go on the House layer, except while rendering.
    /// In every other view, and during a walk-view render, they go on Default.
    /// </summary>
    void TakeDWCollider()
    {
        if (sj_type == HouseSceneViewGroupType.e_manyou)
        {
            if (controller != null && controller.b_in_render)
            {
                TakeDWCollider(false);
            }
            else
            {
                TakeDWCollider(true);
            }
        }
        else
        {
            TakeDWCollider(false);
        }
    }
    /// <summary>
    /// Does nothing without doctrl or its mng. Otherwise it moves the door and window colliders to
    /// the House layer when b is true and to Default when false.
    /// </summary>
    void TakeDWCollider(bool b)
    {
        if (doctrl == null || doctrl.mng == null) return;
        if (b)     //打开门窗碰撞
        {
            int layer = LayerMask.NameToLayer("House");
            doctrl.mng.SetDoorWindowColliderLayer(layer);
        }
        else       //关闭门窗碰撞
        {
            int layer = LayerMask.NameToLayer("Default");
            doctrl.mng.SetDoorWindowColliderLayer(layer);
        }
    }

    /// <summary>
    /// A background click from show_hide_ctrl turns off the matching top bar toggle without raising
    /// it and hides show_hide_ctrl.
    /// </summary>
    private void FunShowHideOnClickBG()
    {
        D_public_top_subs.NitiUIShow(false);
        SetShowHideCtrl(false);
    }

    /// <summary>
    /// Records the choice in b_shows_ui, so TakeUI3D can restore it after HideAll, and applies it
    /// right away.
    /// </summary>
    private void SetShowHideCtrl(bool b)
    {
        b_shows_ui = b;
        if (show_hide_ctrl != null)
        {
            show_hide_ctrl.gameObject.SetActive(b_shows_ui);
        }
    }

    /// <summary>
    /// Toggle dispatcher. animation and open_door pass b_by_hand true, so the canvas hides briefly.
    /// open_door runs only when the controller exists, and show_shows_ui shows or hides
    /// show_hide_ctrl.
    /// </summary>
    private void FunOnClickCtrlBtns_tog(HouseSceneCtrlGroupType t, bool b)
    {
        switch (t)
        {
            default:
                break;
            case HouseSceneCtrlGroupType.biaochi:
                if (controller != null)
                    controller.SetControllerLableOut(b);
                break;
            case HouseSceneCtrlGroupType.animation:
                PlayAnimation(b, true);
                break;
            case HouseSceneCtrlGroupType.open_door:
                if (controller != null)
                    OpenDoorDZG(b, true);
                break;
            case HouseSceneCtrlGroupType.show_shows_ui:
                SetShowHideCtrl(b);
                break;
        }
    }


    /// <summary>
    /// When started by hand, the canvas is hidden for 2 seconds of unscaled time. When started by
    /// code, the top toggle is set to match with its event suppressed (the false argument). The
    /// animators are updated in both cases.
    /// </summary>
    private void PlayAnimation(bool b, bool b_by_hand = false)
    {
        if (b_by_hand)
        {
            Hide();
            DOVirtual.DelayedCall(2f, () =>
            {
                Show();
            }, true);
        }
        else
        {
            D_public_top_subs.SetTogAnimationIsOn(b, false);
        }

        SetAnimate(b);
    }

    /// <summary>
    /// Sets the "Play" bool on the Animator of every model group that has one with at least one
    /// parameter; animators without parameters are skipped.
    /// </summary>
    private void SetAnimate(bool arg0)
    {
        var modelGroups = ActivateModelViewer.modelCtrl.GetAllModelGroups();
        foreach (var item in modelGroups)
        {
            UnityEngine.Animator animator = item.GetComponent<Animator>();
            if (animator != null && animator.parameters.Length != 0)
            {
                animator.SetBool("Play", arg0);
            }
        }
    }

    /// <summary>
    /// Opening sets FCLComm.IsAnimation at once, while closing clears it 2 seconds later. OpenDoor
    /// receives the 外框 and 自定义模型 groups under the model root, with !b_by_hand as its third
    /// argument. By hand, the canvas hides for 2 seconds; by code, the top toggle is synced without
    /// its event. The view switches and TakeUI3D call this with false.
    /// </summary>
    private void OpenDoorDZG(bool b, bool b_by_hand = false)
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
            }, true);
        }

        ModelGroupCtl mgc = SceneInterfaceFunHelper.Model.GetModelRoot();
        List<ModelClass.ComponentType> types = new List<ModelClass.ComponentType>();
        types.Add(ModelClass.ComponentType.外框);
        types.Add(ModelClass.ComponentType.自定义模型);
        List<ModelGroupCtl> _oflist = mgc.GetMGCsForChildOnType(types, true, false, true);

        if (b_by_hand)
        {
            Hide();
            DOVirtual.DelayedCall(2f, () =>
            {
                Show();
            }, true);
            FCLComm.OpenDoor(_oflist, b, !b_by_hand);
        }
        else
        {
            FCLComm.OpenDoor(_oflist, b, !b_by_hand);
            if (!b_by_hand)
            {
                D_public_top_subs.SetTogOpenDoorIsOn(b, false);
            }
        }
    }

    #region 链接工具界面 
    /// <summary>  功能按钮 </summary>
    private void FunCtrlCloseUp()
    {
        // Ensures doctrl.data has a camera info object before anything else, then needs a 3D
        // selection to run the close-up.
        if (doctrl == null || doctrl.data == null)
        {
            return;
        }
        if (doctrl.data.camerainfo == null) doctrl.data.camerainfo = new ModelClass.CameraInfo();
        if (temp_choose_obj_3d == null) return;
        DrawObjPerspective obj = temp_choose_obj_3d;
        OnCloseUp(obj);
    }
    /// <summary>
    /// Handles only a chosen ModelObj3D that passes CheckIsDZG; otherwise it returns false so
    /// FunCtrlEditor can try the wall editor. It takes the FCL to edit and deletes the object from
    /// the scene. It then snapshots the house, the freshly extracted camera info and the remaining
    /// models, destroys the drawing objects, closes this view and opens the FCL editor with that
    /// snapshot.
    /// </summary>
    private bool FunDZGCtrlEditor()
    {
        if (temp_choose_obj_3d == null) return false;
        if (temp_choose_obj_3d as ModelObj3D == null) return false;
        ModelObj3D mobj = temp_choose_obj_3d as ModelObj3D;
        if (mobj == null) return false;
        if (mobj.CheckIsDZG() == false) return false;


        FCL fcl = mobj.GetFCLOnEditorDZG();

        // The object is deleted before the model root is converted, so the snapshot passed to the
        // editor excludes the item being edited.
        mobj.Delete();

        SceneData scenedata = new SceneData();
        if (scenedata.fcls == null) scenedata.fcls = new List<FCL>();
        else scenedata.fcls.Clear();
        if (doctrl != null)
        {
            if (doctrl.data != null)
            {
                scenedata.house = doctrl.data.house;
                if (controller != null)
                {
                    controller.ExtractCameraInfo();
                }
                scenedata.camerainfo = doctrl.data.camerainfo;
            }
        }

        ModelGroupCtl model_root = SceneInterfaceFunHelper.Model.GetModelRoot();
        if (model_root != null)
        {
            FCL mf = ModelConvertJson.FCLConvert(model_root, null, true);
            scenedata.fcls.Add(mf);
        }

        if (doctrl != null)
            doctrl.DestroyAll();

        UIMgr.Instance.Close("SceneHouseView");
        GameManager.Instance.OpenFCLForScene(fcl, scenedata, doctrl.fclConfig);

        return true;
    }
    /// <summary>
    /// Handles a chosen MeshObj3D through the root plane kit of its first mesh. The boundary comes
    /// from zoom_jgg_list2, and the holes from the kit's door-window holes. Ceiling and ground
    /// planes also get a hole for each structural prism whose polygon intersects the boundary. Once
    /// the loading page is up, it closes this view and opens CustomWallView with an undo object
    /// that holds the config, data and matching SPlane. It returns true once this is scheduled,
    /// even if the later layer lookup finds nothing.
    /// </summary>
    private bool FunWallCtrlEditor()
    {
        if (doctrl == null)
        {
            return false;
        }
        if (doctrl.data == null)
        {
            return false;
        }
        if (temp_choose_obj_3d == null) return false;
        if (temp_choose_obj_3d as MeshObj3D == null) return false;
        MeshObj3D mobj = temp_choose_obj_3d as MeshObj3D;
        if (mobj == null || mobj.meshs == null || mobj.meshs.Count == 0)
        {
            return false;
        }
        CustomMesh cms = mobj.meshs[0];
        if (cms == null) return false;
        PlaneMeshKit plane = cms.GetRootPlaneMeshKit();
        if (plane == null) return false;


        List<Vector2> boundary = plane.zoom_jgg_list2;
        Dictionary<object, List<List<Vector2>>> holes = new Dictionary<object, List<List<Vector2>>>();
        if (plane.dw_holes2 != null)
        {
            foreach (var item in plane.dw_holes2)
            {
                if (item.Value == null) continue;
                if (item.Value == null) continue;

                holes.Add(item.Key, item.Value);
            }
        }

        LayerInfo layerinfo = doctrl.GetLayerInfo();
        if (layerinfo != null)
        {
            if (plane.belong != null)
            {
                if (plane.belong.GetComponent<CeilingPlaneMng>() != null || plane.belong.GetComponent<GroundPlaneMng>() != null)
                {
                    List<StraightPrismInfo> sl = new List<StraightPrismInfo>();
                    sl.AddRange(layerinfo.zhuzis);
                    sl.AddRange(layerinfo.baoguans);
                    sl.AddRange(layerinfo.yandaos);
                    sl.AddRange(layerinfo.hengliangs);
                    sl.AddRange(layerinfo.ditais);
                    sl.AddRange(layerinfo.halfwalls);

                    for (int i = 0; i < sl.Count; i++)
                    {
                        if (sl[i] == null) continue;
                        if (sl[i].database == null) continue;
                        // A prism counts when the Clipper intersection with the boundary is
                        // non-empty. For example, a pillar overlapping the floor adds its polygon
                        // as a hole keyed by its database, while a pillar outside the floor yields
                        // no intersection and is skipped.
                        if (ClipperHelper.Intersection(boundary, sl[i].pol, 1, ClipperLib.PolyFillType.pftEvenOdd).Count > 0)
                        {
                            holes.Add(sl[i].database, new List<List<Vector2>>() { sl[i].pol });
                        }
                    }
                }
            }
        }


        // The result of this rectangle check is handed to CustomWallView as b_isbelong_wall.
        bool b_isbelong_wall = Mng.Plane.Check.CheckIsRect(boundary, 4);

        UIMgr.Instance.Open("LoadingView", false, (obj) =>
        {
            obj.GetComponent<LoadingView>().Init(MultilingualManage.Instance.GetLanguageValueForID("140"), true, false);
        });
        DOVirtual.DelayedCall(0.1f, () =>
        {
            UIMgr.Instance.Close("SceneHouseView");
            UIMgr.Instance.Open("CustomWallView", false, obj1 =>
            {
                HouseOneLayerMng onelayer = plane.GetMngByParents<HouseOneLayerMng>();
                if (onelayer != null && onelayer.info != null)
                {
                    BasicComponent fclconfig = doctrl.fclConfig;
                    SceneData data = doctrl.data;
                    COneLayerHouse onelayerdata = onelayer.info.data;
                    CPlane planedata = plane.data;
                    SPlane splane = null;
                    if (data != null)
                    {
                        splane = DAL.Find.FindSPlane(data.house, onelayerdata, planedata);
                    }

                    CustomUndoClass temp = new CustomUndoClass(fclconfig, data, splane);
                    if (doctrl != null)
                        doctrl.DestroyAll();

                    obj1.GetComponent<CustomWallView>().Init(temp, planedata, boundary, holes, b_isbelong_wall);
                }
            });

            UIMgr.Instance.Close("LoadingView");
        }, true);

        return true;
    }
    /// <summary>
    /// Tries the FCL editor first; the wall editor runs only when the selection is not a DZG model.
    /// </summary>
    private void FunCtrlEditor()
    {
        if (FunDZGCtrlEditor())
        { }
        else
        {
            FunWallCtrlEditor();
        }
    }
    /// <summary>
    /// Needs loaded data and house_client. The page starts from the current height; a non-null
    /// confirmed config changes the layer height and then pushes the house change through the
    /// controller.
    /// </summary>
    private void FunCtrlSet()
    {
        if (doctrl == null || doctrl.data == null) return;
        if (doctrl.house_client == null) return;
        UIMgr.Instance.Open("SetHouseInfoView", false, (obj1) =>
        {
            obj1.GetComponent<SetHouseInfoView>().Init(doctrl.house_client.height, (cfg) =>
            {
                if (cfg == null) return;
                doctrl.ChangeLayerHeight(cfg);
                OnChangeDataFromInfo();
            });
        });
    }

    /// <summary>
    /// Selecting the current view does nothing. Leaving 2D while the house is empty is refused: the
    /// switcher goes back to the current view and alert 151 is shown. sj_type is set before each
    /// OnViewX call because those methods return early when it does not match. Entering e_manyou
    /// stores the previous view for btn_return and seeds the player start from it.
    /// </summary>
    private void FunOnClickCameraViewBtns(HouseSceneViewGroupType t)
    {
        HouseSceneViewGroupType oldtype = sj_type;
        if (t == sj_type) return;

        if (t != HouseSceneViewGroupType.e_2d)
        {
            if (doctrl != null && doctrl.mng != null && doctrl.mng.CheckIsEmpty())
            {
                if (D_public_choose_23my_subs != null)
                {
                    D_public_choose_23my_subs.SetCurent(sj_type);
                }
                SceneInterfaceFunHelper.UI.AlertText(151);
                return;
            }
        }

        switch (t)
        {
            case HouseSceneViewGroupType.e_2d:
                sj_type = t;
                OnView2D();
                break;
            case HouseSceneViewGroupType.e_3d:
                sj_type = t;
                OnView3D();
                break;
            case HouseSceneViewGroupType.e_manyou:
                where_in_my = oldtype;
                sj_type = t;
                this.SetManYouStartPlayerPoint(oldtype);
                OnViewManyou();
                break;
        }

        if (D_public_choose_23my_subs != null)
        {
            D_public_choose_23my_subs.SetCurent(sj_type, false);
        }
    }
    /// <summary>
    /// Used by the render flow and has no empty-house check. Only e_3d and e_manyou switch the
    /// view; any other value only updates show_hide_ctrl and the switcher. where_in_my is
    /// overwritten only when coming from a non-walk view, so repeated walk requests keep the
    /// original return view.
    /// </summary>
    void OnRenderCameraViewChange(HouseSceneViewGroupType t, BasicComponent com, Action call)
    {
        HouseSceneViewGroupType oldtype = sj_type;
        show_hide_ctrl.SetHouseSceneViewGroupType(t);
        switch (t)
        {
            case HouseSceneViewGroupType.e_3d:
                sj_type = t;
                OnRenderView3D(com, call);
                break;
            case HouseSceneViewGroupType.e_manyou:
                if (oldtype != HouseSceneViewGroupType.e_manyou)
                    where_in_my = oldtype;
                sj_type = t;
                this.SetManYouStartPlayerPoint(oldtype);
                OnRenderViewMY(com, call);
                break;
        }

        if (D_public_choose_23my_subs != null)
        {
            D_public_choose_23my_subs.SetCurent(sj_type, false);
        }
    }

    void SetManYouStartPlayerPoint(HouseSceneViewGroupType oldtype)
    {
        if (controller != null)
            controller.SetManYouStartPlayerPoint(oldtype);
    }
    #endregion

    #region 链接2DMG
    /// <summary>
    /// UI state requests go to the controller. The controller reports the accepted state back
    /// through FunOnActionChangeState2D, which is where the panels are rebuilt.
    /// </summary>
    private void FunActionChangeState2D(Scene2DState t)
    {
        if (controller == null)
            return;
        controller.ChangeState(t);
    }
    private void FunOnActionChangeState2D(Scene2DState t)
    {
        if (ui2d == null) return;
        this.OnStateChange2D(t);
    }
    private void FunOnActionChangeState3D(Scene3DState t)
    {
        if (ui3d == null) return;
        this.OnStateChange3D(t);
    }
    private void FunOnActionChooseObj2D(DrawObj2D obj)
    {
        if (ui2d == null) return;
        this.OnChooseObj2D(obj);
    }
    private void FunOnActionChooseObj3D(DrawObjPerspective obj)
    {
        if (ui3d == null) return;
        this.OnChooseObj3D(obj);
    }

    /// <summary>
    /// The four DW/JG icon handlers pass the icon type and arc flag to the matching controller drag
    /// or click method, and do nothing before the controller exists.
    /// </summary>
    private void FunBeginDragIconDWGJ2D(DWGJType dwt, bool b_arc_zhuzi)
    {
        if (controller == null)
        {
            return;
        }
        controller.OnBeginDragIconDW(dwt, b_arc_zhuzi);
    }
    private void FunDragIconDWGJ2D(DWGJType dwt, bool b_arc_zhuzi)
    {
        if (controller == null)
        {
            return;
        }
        controller.OnDragIconDW(dwt, b_arc_zhuzi);
    }
    private void FunEndDragIconDWGJ2D(DWGJType dwt, bool b_arc_zhuzi)
    {
        if (controller == null)
        {
            return;
        }
        controller.OnEndDragIconDW(dwt, b_arc_zhuzi);
    }
    private void FunClickIconDWGJ2D(DWGJType dwt, bool b_arc_zhuzi)
    {
        if (controller == null)
        {
            return;
        }
        controller.OnClickIconDW(dwt, b_arc_zhuzi);
    }

    /// <summary>
    /// Custom-combination icon drags are forwarded to the controller in the same way, one handler
    /// per drag phase.
    /// </summary>
    private void FunBeginDragIconCombinationDD2D(CustomCombinationBase dwt)
    {
        if (controller == null)
        {
            return;
        }
        controller.OnBeginDragIconCustomCombination(dwt);
    }
    private void FunDragIconCombinationDD2D(CustomCombinationBase dwt)
    {
        if (controller == null)
        {
            return;
        }
        controller.OnDragIconCustomCombination(dwt);
    }
    private void FunEndDragIconCombinationDD2D(CustomCombinationBase dwt)
    {
        if (controller == null)
        {
            return;
        }
        controller.OnEndDragIconCustomCombination(dwt);
    }



    #endregion

    #region 链接3DMG
    /// <summary>
    /// A click places the component without a screen point; the drag variant passes the drop
    /// position v as well.
    /// </summary>
    private void FunActionOnClickIconCom3D(BasicComponent compontentConfig, ClassifyType classifyType, Vector3? size)
    {
        if (controller == null)
            return;
        controller.OnClickIconCom3D(compontentConfig, classifyType, size);
    }
    private void FunActionOnDragOkCom3D(BasicComponent compontentConfig, ClassifyType classifyType, Vector2 v, Vector3? size)
    {
        if (controller == null)
            return;
        controller.OnDragIconOkCom3D(compontentConfig, classifyType, v, size);
    }
    /// <summary>
    /// b_select_model decides which 3D panel may appear. The info panel needs it true and the
    /// model-select panel needs it false, so the two are never shown together; the three panels and
    /// the light toggle are re-evaluated at once.
    /// </summary>
    private void FunActionSelectModel(bool b)
    {
        b_select_model = b;
        this.ShowChooseCtl3DObjUI();
        this.ShowChooseInfo3DObjUI();
        this.ShowModelSelect3DObjUI();
        this.InitCameraLightInfo();
    }
    private void FunActionSclectModelType(ClassifyType t)
    {
        if (D_3D_model_select == null) return;
        D_3D_model_select.SetClassifyType(t);
    }
    /// <summary>
    /// Returns an empty list rather than null when doctrl is missing.
    /// </summary>
    List<ModelGroupCtl> GetCurentChooseModelGroupCtl3D()
    {
        if (doctrl == null) return new List<ModelGroupCtl>();
        return doctrl.GetCurentChooseModelGroupCtl3D();
    }
    /// <summary>
    /// Returns the distinct rooms containing the chosen mesh's parts, skipping null meshes and
    /// parts with no room; two meshes in the same room give one entry. It returns null when nothing
    /// suitable is chosen, which the room color-package path treats as "no room".
    /// </summary>
    List<RoomMng> GetCurentMeshBelongRoom()
    {
        if (doctrl == null) return null;
        MeshObj3D meshobj = doctrl.GetCurentChooseMeshObj3D();
        if (meshobj == null) return null;
        if (meshobj.meshs == null || meshobj.meshs.Count == 0) return null;

        List<RoomMng> rms = new List<RoomMng>();
        for (int i = 0; i < meshobj.meshs.Count; i++)
        {
            if (meshobj.meshs[i] == null) continue;
            RoomMng rm = meshobj.meshs[i].FindBelongRoomMng();
            if (rm == null) continue;
            if (rms.Contains(rm)) continue;
            rms.Add(rm);
        }
        return rms;
    }

    /// <summary>
    /// Casts a ray at screen point v through doctrl, which also fills hitpos. Only a ModelObj3D hit
    /// yields its group list; any other hit or a miss returns null.
    /// </summary>
    List<ModelGroupCtl> GetRayModelGroupCtl3D(Vector2 v, ref Vector3? hitpos)
    {
        if (doctrl == null) return null;
        DrawObjPerspective obj = doctrl.GetRayDrawObjPerspective(v, ref hitpos);
        if (obj == null) return null;
        if (obj as ModelObj3D != null)
        {
            ModelObj3D modelobj = obj as ModelObj3D;
            if (modelobj == null) return null;
            return modelobj.list;
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// Same ray test as GetRayModelGroupCtl3D, but for MeshObj3D hits: it collects distinct rooms
    /// the same way as GetCurentMeshBelongRoom.
    /// </summary>
    List<RoomMng> GetRayMeshBelongRoom(Vector2 v, ref Vector3? hitpos)
    {
        if (doctrl == null) return null;
        DrawObjPerspective obj = doctrl.GetRayDrawObjPerspective(v, ref hitpos);
        if (obj == null) return null;
        if (obj as MeshObj3D != null)
        {
            MeshObj3D meshobj1 = obj as MeshObj3D;
            if (meshobj1 == null) return null;
            if (meshobj1.meshs == null || meshobj1.meshs.Count == 0) return null;

            List<RoomMng> rms = new List<RoomMng>();
            for (int i = 0; i < meshobj1.meshs.Count; i++)
            {
                if (meshobj1.meshs[i] == null) continue;
                RoomMng rm = meshobj1.meshs[i].FindBelongRoomMng();
                if (rm == null) continue;
                if (rms.Contains(rm)) continue;
                rms.Add(rm);
            }
            return rms;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Returns an empty dictionary without doctrl; otherwise it extracts the texture ids from the
    /// house manager.
    /// </summary>
    public Dictionary<MatchType, List<Int64>> ExtractTextureID()
    {
        if (doctrl == null) return new Dictionary<MatchType, List<long>>();
        return Mng.StyleBage.ExtractTextureID(doctrl.mng);
    }
    /// <summary>
    /// Gathers the ModelAttrModifier components of all given groups and converts them in a single
    /// call. With no groups and if_none_all set, the package is applied to the Root group under
    /// modelParent instead. Either path ends by calling FunOnSetPSB.
    /// </summary>
    void ChangeColorPackgeZDG(BasicComponent bc, List<ModelGroupCtl> mgcList, bool if_none_all)
    {
        if (mgcList != null && mgcList.Count > 0)
        {
            List<ModelAttrModifier> list = new List<ModelAttrModifier>();
            foreach (var item in mgcList)
            {
                List<ModelAttrModifier> temp = item.GetChildsComponent<ModelAttrModifier>(true, true);
                list.AddRange(temp);
            }

            JsonConvertModel.Instance.ColorPackageConvert(bc, list, () => { FunOnSetPSB(); });
        }
        else
        {
            if ((if_none_all))
            {
                Transform thisGo = ActivateModelViewer.modelParent.Find(ModelClass.ComponentType.Root.ToString());
                if (thisGo != null)
                {
                    ModelGroupCtl curentMgc = thisGo.GetComponent<ModelGroupCtl>();

                    JsonConvertModel.Instance.ColorPackageConvert(bc, curentMgc, () => { FunOnSetPSB(); });
                }
            }
        }

    }
    /// <summary>
    /// Reads the package JSON from the component's output path and stops if it cannot be parsed.
    /// The given rooms are used; when there are none, all rooms are used only if if_none_all is
    /// set. The canvas stays hidden until the controller's SetStyleBage completion calls Show.
    /// </summary>
    void ChangeColorPackgeRoom(BasicComponent bc, List<RoomMng> room, Vector3? hitpos, bool if_none_all)
    {
        ModelClass.MatchColorPackage colorpackage = ZalreRen.JsonHelper.ConvertClass<ModelClass.MatchColorPackage>(CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(bc, true))));
        if (colorpackage == null) return;
        bool b_none_room = (room == null || room.Count == 0);
        if (b_none_room && !if_none_all) return;
        List<RoomMng> room1;
        if (!b_none_room)
        {
            room1 = room;
        }
        else
        {
            if (doctrl == null) return;
            if (doctrl.mng == null) return;
            if (doctrl.mng.rooms == null) return;
            room1 = doctrl.mng.rooms;
        }
        if (room1 == null || room1.Count == 0) return;
        Hide();
        if(controller != null)
        {
            controller.SetStyleBage(colorpackage, room1, hitpos, () => { Show(); });
        }
    }

    /// <summary>
    /// A drop applies only to what lies under the drop point. 配色包 targets the model groups hit by
    /// the ray and 风格包 the rooms hit, each with if_none_all false, so a miss applies nothing. Other
    /// types are ignored.
    /// </summary>
    void ChangeColorPackageDrag(BasicComponent temp, Vector2 v)
    {
        if (temp == null) return;
        PopupWindowManage.Instance.OpenBasicComponent(temp, (bc, isUse) =>
        {
            Vector3? hitpos = null;
            ClassifyType type = ConfigDataManger.Instance.GetClassifyTypeForCatalogueID(bc.cid);
            switch (type)
            {
                case ModelClass.ClassifyType.配色包:
                    {
                        List<ModelGroupCtl> list = GetRayModelGroupCtl3D(v, ref hitpos);
                        ChangeColorPackgeZDG(bc, list, false);
                    }
                    break;
                case ModelClass.ClassifyType.风格包:
                    {
                        List<RoomMng> list = GetRayMeshBelongRoom(v, ref hitpos);
                        ChangeColorPackgeRoom(bc, list, hitpos, false);
                    }
                    break;
                default:
                    break;
            }
        });
    }
    /// <summary>
    /// A click applies to the current selection with if_none_all true, so with nothing chosen the
    /// package falls back to the whole root or all rooms.
    /// </summary>
    void ChangeColorPackageClick(BasicComponent temp)
    {
        if (temp == null) return;
        PopupWindowManage.Instance.OpenBasicComponent(temp, (bc, isUse) =>
        {
            ClassifyType type = ConfigDataManger.Instance.GetClassifyTypeForCatalogueID(bc.cid);
            switch (type)
            {
                case ModelClass.ClassifyType.配色包:
                    {
                        List<ModelGroupCtl> list = GetCurentChooseModelGroupCtl3D();
                        ChangeColorPackgeZDG(bc, list, true);
                    }
                    break;
                case ModelClass.ClassifyType.风格包:
                    {
                        List<RoomMng> list = GetCurentMeshBelongRoom();
                        ChangeColorPackgeRoom(bc, list, null, true);
                    }
                    break;
                default:
                    break;
            }
        });
    }

    #endregion

    /// <summary>
    /// Callback for house-structure edits made in the info panel; it pushes the change through the
    /// controller.
    /// </summary>
    private void OnChangeDataFromInfo()
    {
        if (controller == null)
            return;
        controller.OnChangeHouseByUI();
    }
    /// <summary>
    /// These public forwarders serve as info-panel callbacks for prism, model and model-anchor
    /// edits.
    /// </summary>
    public void OnChangeStraightPrismByUI()
    {
        if (controller == null)
            return;
        controller.OnChangeStraightPrismByUI();
    }
    public void OnChangeModelByUI()
    {
        if (controller == null)
            return;
        controller.OnChangeModelByUI();
    }
    public void OnChangeModelAnchorByUI()
    {
        if (controller == null)
            return;
        controller.OnChangeModelAnchorByUI();
    }
    /// <summary>
    /// The draw-OK button tells ui2d that drawing is finished.
    /// </summary>
    private void OnClickDrawOK()
    {
        if (ui2d == null) return;
        ui2d.NotifiedDrawOK();
    }
    /// <summary>
    /// Receives both slider moves and programmatic height changes from the render callbacks.
    /// </summary>
    private void OnChangeHeightMY(float f)
    {
        if (controller == null)
            return;
        controller.NotifiedChangeHeightMY(f);
    }

    #region  UI
    /// <summary>
    /// The two list-info panels are collapsed with an x scale of 0 instead of being deactivated, so
    /// they stay active; every other object uses SetActive. Each call rebuilds D_public_rect's
    /// layout right away.
    /// </summary>
    void ShowObj(GameObject obj, bool b)
    {
        if (obj == D_2D_obj_list_info.gameObject || obj == D_3D_obj_list_info.gameObject)
        {
            if (b) obj.transform.localScale = Vector3.one;
            else obj.transform.localScale = new Vector3(0, 1, 1);
        }
        else
        {
            obj.SetActive(b);
        }

        LayoutRebuilder.ForceRebuildLayoutImmediate(D_public_rect);
    }

    /// <summary>
    /// Baseline for every TakeUI* and view switch. It does not touch D_3D_model_select, which the
    /// callers open or close separately.
    /// </summary>
    private void HideAll()
    {
        ShowObj(D_public_obj_shuiyin.gameObject, false);
        ShowObj(D_public_obj_info_title.gameObject, false);
        ShowObj(D_public_top_subs.gameObject, false);
        D_public_chooseinfo.Hide();
        ShowObj(D_public_choose_23my_subs.gameObject, false);
        ShowObj(btn_return.gameObject, false);

        ShowObj(D_public_obj_home_root.gameObject, false);
        ShowObj(D_public_choose_ctrl_subs.gameObject, false);


        ShowObj(D_2D_self_btn_draw_ok.gameObject, false);
        ShowObj(D_2D_obj_list_info.gameObject, false);
        ShowObj(D_2D_obj_home_tab.gameObject, false);

        ShowObj(D_3D_obj_list_info.gameObject, false);
        ShowObj(D_3D_obj_home_tab.gameObject, false);
        ShowObj(D_MY_Slider_my_height.gameObject, false);
        ShowObj(D_MY_SceneHouseRocker.gameObject, false);
        this.show_hide_ctrl.gameObject.SetActive(false);
    }



    private void OnView2DUI()
    {
        TakeUI2D();
    }
    /// <summary>
    /// Returns when the controller is missing. In free mode, the full 2D set and the selection
    /// panels are shown. The drawing states show only the draw-OK button and the list. fill_screen
    /// keeps just the title and shuiyin, and fill_screen_ui adds the top bar in its fill-screen
    /// layout. Other states keep only the title.
    /// </summary>
    private void TakeUI2D()
    {
        if (controller == null)
            return;
        HideAll();
        ShowObj(D_public_obj_info_title.gameObject, true);
        switch (temp_type_2d)
        {
            default:
                break;
            case Scene2DState.free:
                ShowObj(D_public_choose_23my_subs.gameObject, true);
                ShowObj(D_public_obj_home_root.gameObject, true);
                ShowObj(D_public_top_subs.gameObject, true);
                D_public_top_subs.OnView2D(false);
                ShowObj(D_2D_obj_home_tab.gameObject, true);
                ShowObj(D_2D_obj_list_info.gameObject, true);
                this.ShowChooseCtl2DObjUI();
                this.ShowChooseInfo2DObjUI();
                break;
            case Scene2DState.drawline_2d:
            case Scene2DState.drawrect_2d:
            case Scene2DState.draw_L_wall:
            case Scene2DState.draw_tu_wall:
            case Scene2DState.draw_ao_wall:
            case Scene2DState.draw_sjx_wall:
                ShowObj(D_2D_self_btn_draw_ok.gameObject, true);
                ShowObj(D_2D_obj_list_info.gameObject, true);
                break;
            case Scene2DState.graphics_identify:
                break;
            case Scene2DState.fill_screen:
                ShowObj(D_public_obj_info_title.gameObject, true);
                ShowObj(D_public_obj_shuiyin.gameObject, true);
                break;
            case Scene2DState.fill_screen_ui:
                ShowObj(D_public_obj_info_title.gameObject, true);
                ShowObj(D_public_obj_shuiyin.gameObject, true);
                ShowObj(D_public_top_subs.gameObject, true);
                D_public_top_subs.OnView2D(true);
                break;
            case Scene2DState.on_drag_dw_start:
            case Scene2DState.on_drag_dw_end:
            case Scene2DState.on_drag_pc_start:
            case Scene2DState.on_drag_pc_end:
            case Scene2DState.on_drag_pc_change_width1:
            case Scene2DState.on_drag_pc_change_width2:
            case Scene2DState.on_drag_pc_change_width3:
            case Scene2DState.movewall_point:
            case Scene2DState.movewall_line:
            case Scene2DState.ctrl_camera:
            case Scene2DState.move_dw:
            case Scene2DState.move_pc:
            case Scene2DState.add_dw:
            case Scene2DState.add_pc:
            case Scene2DState.add_custom_combination:
                break;
        }
    }
    private bool CheckShowChooseCtl2DObjUI()
    {
        if (sj_type != HouseSceneViewGroupType.e_2d) return false;
        if (temp_choose_obj_2d == null) return false;
        return true;
    }
    /// <summary>
    /// Picks the control-group layout by the object's runtime type, testing the branches in order;
    /// the first match wins. A type matching none of the branches leaves the panel as HideAll left
    /// it.
    /// </summary>
    private void ShowChooseCtl2DObjUI()
    {
        if (CheckShowChooseCtl2DObjUI() == false)
        {
            ShowObj(D_public_choose_ctrl_subs.gameObject, false);
            return;
        }

        DrawObj2D obj = temp_choose_obj_2d;
        if (obj as IconDW2D != null)
        {
            if (obj as IconDW2D != null)
            {
                D_public_choose_ctrl_subs.InitChooseIconDW2D();
                ShowObj(D_public_choose_ctrl_subs.gameObject, true);
                return;
            }
        }
        else if (obj as IconPC2D != null)
        {
            if (obj as IconPC2D != null)
            {
                D_public_choose_ctrl_subs.InitChooseIconPC2D();
                ShowObj(D_public_choose_ctrl_subs.gameObject, true);
                return;
            }
        }
        else if (obj as WallLine2D != null)
        {
            if (obj as WallLine2D != null)
            {
                D_public_choose_ctrl_subs.InitChooseWallLine2D();
                ShowObj(D_public_choose_ctrl_subs.gameObject, true);
                return;
            }
        }
        else if (obj as WallSegmentPoint2D != null)
        {
            if (obj as WallSegmentPoint2D != null)
            {
                D_public_choose_ctrl_subs.InitChooseWallSegmentPoint2D();
                ShowObj(D_public_choose_ctrl_subs.gameObject, true);
                return;
            }
        }
        else if (obj as RoomObj2D != null)
        {
            if (obj as RoomObj2D != null)
            {
                D_public_choose_ctrl_subs.InitChooseRoomObj2D();
                ShowObj(D_public_choose_ctrl_subs.gameObject, true);
                return;
            }
        }
        else if (obj as Zhuzi2D != null)
        {
            if (obj as Zhuzi2D != null)
            {
                D_public_choose_ctrl_subs.InitChooseZhuzi2D();
                ShowObj(D_public_choose_ctrl_subs.gameObject, true);
                return;
            }
        }
        else if (obj as BaoGuan2D != null)
        {
            if (obj as BaoGuan2D != null)
            {
                D_public_choose_ctrl_subs.InitChooseBaoGuan2D();
                ShowObj(D_public_choose_ctrl_subs.gameObject, true);
                return;
            }
        }
        else if (obj as YanDao2D != null)
        {
            if (obj as YanDao2D != null)
            {
                D_public_choose_ctrl_subs.InitChooseYanDao2D();
                ShowObj(D_public_choose_ctrl_subs.gameObject, true);
                return;
            }
        }
        else if (obj as DiTai2D != null)
        {
            if (obj as DiTai2D != null)
            {
                D_public_choose_ctrl_subs.InitChooseDiTai2D();
                ShowObj(D_public_choose_ctrl_subs.gameObject, true);
                return;
            }
        }
        else if (obj as HengLiang2D != null)
        {
            if (obj as HengLiang2D != null)
            {
                D_public_choose_ctrl_subs.InitChooseHengLiang2D();
                ShowObj(D_public_choose_ctrl_subs.gameObject, true);
                return;
            }
        }
        else if (obj as HalfWall2D != null)
        {
            if (obj as HalfWall2D != null)
            {
                D_public_choose_ctrl_subs.InitChooseHalfWall2D();
                ShowObj(D_public_choose_ctrl_subs.gameObject, true);
                return;
            }
        }
        else if (obj as ModelObj2D != null)
        {
            if (obj as ModelObj2D != null)
            {
                D_public_choose_ctrl_subs.InitChooseModelObj2D();
                ShowObj(D_public_choose_ctrl_subs.gameObject, true);
                return;
            }
        }

    }

    private bool CheckShowChooseInfo2DObjUI()
    {
        if (sj_type != HouseSceneViewGroupType.e_2d) return false;
        if (temp_choose_obj_2d == null) return false;
        return true;
    }
    /// <summary>
    /// House-structure items (icons, walls, rooms) feed edits back through OnChangeDataFromInfo.
    /// Prism items get both a prism and a model callback. A ModelObj2D appears only when it can be
    /// arranged or its light edited. Any other case leaves the panel hidden from HideAll.
    /// </summary>
    private void ShowChooseInfo2DObjUI()
    {
        if (CheckShowChooseInfo2DObjUI() == false)
        {
            D_public_chooseinfo.Hide();
            return;
        }

        DrawObj2D obj = temp_choose_obj_2d;
        if (obj as IconDW2D != null)
        {
            IconDW2D obj1 = obj as IconDW2D;
            if (obj1 != null)
            {
                D_public_chooseinfo.Show(obj1, doctrl.GetLayerInfo(), () => { OnChangeDataFromInfo(); });
                return;
            }
        }
        else if (obj as IconPC2D != null)
        {
            IconPC2D obj1 = obj as IconPC2D;
            if (obj1 != null)
            {
                D_public_chooseinfo.Show(obj1, doctrl.GetLayerInfo(), () => { OnChangeDataFromInfo(); });
                return;
            }
        }
        else if (obj as ModelObj2D != null)
        {
            ModelObj2D obj1 = obj as ModelObj2D;
            if (obj1 != null)
            {
                if (obj1.CheckCanZhenLie() || obj1.CheckCanLightEdit())
                {
                    D_public_chooseinfo.Show(obj1, () => { OnChangeModelByUI(); });
                    return;
                }
            }
        }
        else if (obj as WallLine2D != null)
        {
            WallLine2D obj1 = obj as WallLine2D;
            if (obj1 != null)
            {
                D_public_chooseinfo.Show(obj1, doctrl.GetLayerInfo(), () => { OnChangeDataFromInfo(); });
                return;
            }
        }
        else if (obj as RoomObj2D != null)
        {
            RoomObj2D obj1 = obj as RoomObj2D;
            if (obj1 != null)
            {
                D_public_chooseinfo.Show(obj1, () => { OnChangeDataFromInfo(); });
                return;
            }
        }
        else if (obj as StraightPrismLine2D != null)
        {
            StraightPrismLine2D obj1 = obj as StraightPrismLine2D;
            if (obj1 != null)
            {
                D_public_chooseinfo.Show(obj1, () => { OnChangeStraightPrismByUI(); });
                return;
            }
        }
        else if (obj as Zhuzi2D != null)
        {
            Zhuzi2D obj1 = obj as Zhuzi2D;
            if (obj1 != null)
            {
                D_public_chooseinfo.Show(obj1, () => { OnChangeStraightPrismByUI(); }, () => { OnChangeModelByUI(); });
                return;
            }
        }
        else if (obj as YanDao2D != null)
        {
            YanDao2D obj1 = obj as YanDao2D;
            if (obj1 != null)
            {
                D_public_chooseinfo.Show(obj1, () => { OnChangeStraightPrismByUI(); }, () => { OnChangeModelByUI(); });
                return;
            }
        }
        else if (obj as BaoGuan2D != null)
        {
            BaoGuan2D obj1 = obj as BaoGuan2D;
            if (obj1 != null)
            {
                D_public_chooseinfo.Show(obj1, () => { OnChangeStraightPrismByUI(); }, () => { OnChangeModelByUI(); });
                return;
            }
        }
        else if (obj as DiTai2D != null)
        {
            DiTai2D obj1 = obj as DiTai2D;
            if (obj1 != null)
            {
                D_public_chooseinfo.Show(obj1, () => { OnChangeStraightPrismByUI(); }, () => { OnChangeModelByUI(); });
                return;
            }
        }
        else if (obj as HengLiang2D != null)
        {
            HengLiang2D obj1 = obj as HengLiang2D;
            if (obj1 != null)
            {
                D_public_chooseinfo.Show(obj1, () => { OnChangeStraightPrismByUI(); }, () => { OnChangeModelByUI(); });
                return;
            }
        }
        else if (obj as HalfWall2D != null)
        {
            HalfWall2D obj1 = obj as HalfWall2D;
            if (obj1 != null)
            {
                D_public_chooseinfo.Show(obj1, () => { OnChangeStraightPrismByUI(); }, () => { OnChangeModelByUI(); });
                return;
            }
        }


    }

    /// <summary>
    /// The selection is stored even outside 2D, so the matching panels appear when the user returns
    /// to that view.
    /// </summary>
    void OnChooseObj2D(DrawObj2D obj)
    {
        temp_choose_obj_2d = obj;
        if (sj_type != HouseSceneViewGroupType.e_2d) return;
        TakeUI2D();
    }

    bool Checkddd(Scene2DState t)
    {
        if (t == Scene2DState.fill_screen)
            return true;
        if (t == Scene2DState.fill_screen_ui)
            return true;


        return false;
    }
    /// <summary>
    /// The draw-group type is sent to ui2d whatever the view; the panels are rebuilt only while the
    /// e_2d view is active.
    /// </summary>
    void OnStateChange2D(Scene2DState t)
    {
        temp_type_2d = t;
        HouseScene2DDrawWallGroupType wt = ToHouse2DDrawWallGroupType(t);
        if (ui2d != null)
            ui2d.NotifiedDrawStateChange(wt);
        if (sj_type != HouseSceneViewGroupType.e_2d) return;
        TakeUI2D();
    }

    private void OnView3DUI()
    {
        TakeUI3D();
    }
    /// <summary>
    /// In free and the move, rotate and zoom states, the full 3D set is shown, with model-select
    /// only when its check allows. Outside fill-screen, doors are closed and animations stopped
    /// through the code path, which also syncs the toggles. In those states show_hide_ctrl is
    /// restored from b_shows_ui, except in ctrl_camera.
    /// </summary>
    private void TakeUI3D()
    {
        HideAll();
        ShowObj(D_public_obj_info_title.gameObject, true);
        switch (temp_type_3d)
        {
            default:
                ShowObj(D_3D_model_select.gameObject, false);
                break;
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
                ShowObj(D_public_top_subs.gameObject, true);
                D_public_top_subs.OnView3D(false);
                ShowObj(D_public_choose_23my_subs.gameObject, true);
                ShowObj(D_public_obj_home_root.gameObject, true);
                ShowObj(D_3D_obj_home_tab.gameObject, true);
                ShowObj(D_3D_obj_list_info.gameObject, true);
                this.ShowChooseCtl3DObjUI();
                this.ShowChooseInfo3DObjUI();
                if(CheckShowModelSelect3DObjUI())
                {
                    ShowObj(D_3D_model_select.gameObject, true);
                }
                break;
            case Scene3DState.ctrl_camera:
                ShowObj(D_3D_model_select.gameObject, false);
                break;
            case Scene3DState.fill_screen:
                ShowObj(D_public_obj_info_title.gameObject, true);
                ShowObj(D_public_obj_shuiyin.gameObject, true);
                ShowObj(D_3D_model_select.gameObject, false);
                break;
            case Scene3DState.fill_screen_ui:
                ShowObj(D_public_obj_info_title.gameObject, true);
                ShowObj(D_public_obj_shuiyin.gameObject, true);
                ShowObj(D_public_top_subs.gameObject, true);
                D_public_top_subs.OnView3D(true);
                ShowObj(D_3D_model_select.gameObject, false);
                break;
        }
        if (temp_type_3d != Scene3DState.fill_screen && temp_type_3d != Scene3DState.fill_screen_ui)
        {
            OpenDoorDZG(false);
            PlayAnimation(false);
            if (temp_type_3d != Scene3DState.ctrl_camera)
                show_hide_ctrl.gameObject.SetActive(b_shows_ui);
        }
    }
    /// <summary>
    /// Hidden while a model is being moved or rotated; the zoom states are not in the list, so the
    /// panel stays during zooming.
    /// </summary>
    private bool CheckShowChooseCtl3DObjUI()
    {
        if (temp_type_3d == Scene3DState.on_move_model ||
            temp_type_3d == Scene3DState.on_move_model_x ||
            temp_type_3d == Scene3DState.on_move_model_y ||
            temp_type_3d == Scene3DState.on_move_model_z ||
            temp_type_3d == Scene3DState.on_rotate_model_x ||
            temp_type_3d == Scene3DState.on_rotate_model_y ||
            temp_type_3d == Scene3DState.on_rotate_model_z) return false;
        if (sj_type != HouseSceneViewGroupType.e_3d) return false;
        if (temp_choose_obj_3d == null) return false;
        return true;
    }
    /// <summary>
    /// For a model, DZG items get their own layout, and other models get group, ungroup, save-group
    /// and choose-all flags. For a mesh, UV rotate and zoom are offered only for a single sub whose
    /// first mesh is a CustomPlaneMesh. Clearing is offered when the root plane kit is not clear,
    /// UV fill when the controller allows it, and the business-model flag if any mesh has one.
    /// </summary>
    private void ShowChooseCtl3DObjUI()
    {
        if (CheckShowChooseCtl3DObjUI() == false)
        {
            ShowObj(D_public_choose_ctrl_subs.gameObject, false);
            return;
        }

        DrawObjPerspective obj = temp_choose_obj_3d;
        if (obj as ModelObj3D != null)
        {
            ModelObj3D obj1 = obj as ModelObj3D;
            if (obj1 != null)
            {
                if(obj1.CheckIsDZG())
                {
                    D_public_choose_ctrl_subs.InitChoosDZGObj3D();
                }
                else
                {
                    bool b_group = obj1.CheckCanGroup();
                    bool b_ungroup = obj1.CheckCanUnGroup();
                    bool b_split = obj1.CheckCanSaveGroup();
                    bool b_choose_all = obj1.CheckCanChooseAll();
                    D_public_choose_ctrl_subs.InitChooseModelObj3D(b_group, b_ungroup, b_split, b_choose_all);
                }                
                ShowObj(D_public_choose_ctrl_subs.gameObject, true);
                return;
            }
        }
        else if (obj as ModelDWObj3D != null)
        {
            if (obj as ModelDWObj3D != null)
            {
                D_public_choose_ctrl_subs.InitChooseModelDWObj3D();
                ShowObj(D_public_choose_ctrl_subs.gameObject, true);
                return;
            }
        }
        else if (obj as MeshObj3D != null)
        {
            MeshObj3D obj1 = obj as MeshObj3D;
            if (obj1 != null)
            {
                if (obj1.meshs != null)
                {
                    // A MeshObj3D with no subs list also counts as a single item.
                    bool b_is_only_one = obj1.subs == null || obj1.subs.Count == 1;
                    bool b_uv_rotate_zoom = false;
                    bool b_clear_uv_zoom_and_rotate = false;
                    if (b_is_only_one && obj1.meshs != null && obj1.meshs.Count > 0)
                    {
                        CustomMesh cms = obj1.meshs[0];
                        if (cms != null)
                        {
                            PlaneMeshKit mk = cms.GetRootPlaneMeshKit();
                            if (mk != null)
                            {
                                b_clear_uv_zoom_and_rotate = !mk.CheckIsClear();               
                            }
                            //===判断是否支持UV旋转和缩放
                            if(cms as CustomPlaneMesh != null)
                            {
                                b_uv_rotate_zoom = true;
                            }
                        }
                    }

                    bool b_uv_fill = controller.CheckShowUVFillCtrl();

                    bool b_business_model = false;
                    for (int i = 0; i < obj1.meshs.Count; i++)
                    {
                        if (obj1.meshs[i] == null) continue;
                        bool b_temp = obj1.meshs[i].CheckHaveBusinessModel();
                        if(b_temp)
                        {
                            b_business_model = b_temp;
                            break;
                        }
                    }

                    D_public_choose_ctrl_subs.InitChooseMeshObj3D(b_uv_rotate_zoom, b_clear_uv_zoom_and_rotate, b_uv_fill, b_business_model);
                    ShowObj(D_public_choose_ctrl_subs.gameObject, true);
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Same move and rotate exclusions as the control panel; the info panel additionally requires
    /// b_select_model.
    /// </summary>
    private bool CheckShowChooseInfo3DObjUI()
    {
        if (temp_type_3d == Scene3DState.on_move_model ||
    temp_type_3d == Scene3DState.on_move_model_x ||
    temp_type_3d == Scene3DState.on_move_model_y ||
    temp_type_3d == Scene3DState.on_move_model_z ||
    temp_type_3d == Scene3DState.on_rotate_model_x ||
    temp_type_3d == Scene3DState.on_rotate_model_y ||
    temp_type_3d == Scene3DState.on_rotate_model_z) return false;
        if (b_select_model == false) return false;
        if (sj_type != HouseSceneViewGroupType.e_3d) return false;
        if (temp_choose_obj_3d == null) return false;
        return true;
    }
    private void ShowChooseInfo3DObjUI()
    {
        if (CheckShowChooseInfo3DObjUI() == false)
        {
            D_public_chooseinfo.Hide();
            return;
        }

        DrawObjPerspective obj = temp_choose_obj_3d;
        if (obj as ModelObj3D != null)
        {
            ModelObj3D obj1 = obj as ModelObj3D;
            if (obj1 != null)
            {
                D_public_chooseinfo.Show(obj1, () => { OnChangeModelByUI(); }, () => { OnChangeModelAnchorByUI(); });
                return;
            }
        }
        else if (obj as MeshObj3D != null)
        {
            MeshObj3D obj1 = obj as MeshObj3D;
            if (obj1 != null)
            {
                // The YJX and TJX handlers are reassigned on each show, just before the mesh is
                // passed to the panel.
                D_public_chooseinfo.ActionOnChangeYJX = FunActionOnChangeYJX;
                D_public_chooseinfo.ActionOnChangeTJX = FunActionOnChangeTJX;
                D_public_chooseinfo.Show(obj1);
                return;
            }
        }
    }

    /// <summary>
    /// The model-select panel needs b_select_model false and the 3D view, and no chosen object is
    /// required.
    /// </summary>
    private bool CheckShowModelSelect3DObjUI()
    {
        if (temp_type_3d == Scene3DState.on_move_model ||
    temp_type_3d == Scene3DState.on_move_model_x ||
    temp_type_3d == Scene3DState.on_move_model_y ||
    temp_type_3d == Scene3DState.on_move_model_z ||
    temp_type_3d == Scene3DState.on_rotate_model_x ||
    temp_type_3d == Scene3DState.on_rotate_model_y ||
    temp_type_3d == Scene3DState.on_rotate_model_z) return false;
        if (b_select_model == true) return false;
        if (sj_type != HouseSceneViewGroupType.e_3d) return false;
        return true;
    }
    /// <summary>
    /// Closes the picker only if it is open, and opens it only if it is closed, so repeated calls
    /// do not reopen it.
    /// </summary>
    private void ShowModelSelect3DObjUI()
    {
        bool b = D_3D_model_select.gameObject.activeSelf;
        if (!CheckShowModelSelect3DObjUI())
        {
            if (b)
                D_3D_model_select.Close();
            return;
        }
        if (!b)
        {
            D_3D_model_select.Open(true, false, false, true, true, true, true);
        }

    }

    /// <summary>
    /// The selection is stored whatever the view. In 3D, the panels and light toggle are rebuilt at
    /// once.
    /// </summary>
    void OnChooseObj3D(DrawObjPerspective obj)
    {
        temp_choose_obj_3d = obj;
        if (sj_type != HouseSceneViewGroupType.e_3d) return;
        OnChooseObj3DChangeProductList(obj);
        TakeUI3D();
        this.InitCameraLightInfo();
    }

    void OnChooseObj3DChangeProductList(DrawObjPerspective obj)
    {
    }

    bool Checkddd(Scene3DState t)
    {
        if (t == Scene3DState.fill_screen)
            return true;
        if (t == Scene3DState.fill_screen_ui)
            return true;


        return false;
    }
    /// <summary>
    /// show_hide_ctrl receives every state change even outside 3D; the panels are rebuilt only in
    /// the e_3d view.
    /// </summary>
    void OnStateChange3D(Scene3DState t)
    {
        temp_type_3d = t;
        if (show_hide_ctrl != null)
            show_hide_ctrl.SetScene3DState(temp_type_3d);
        if (sj_type != HouseSceneViewGroupType.e_3d) return;
        TakeUI3D();
        this.InitCameraLightInfo();
    }

    /// <summary>
    /// Converts default_manyou_height through GetSliderValueHeight. Assigning a new value to the
    /// slider raises onValueChanged, which passes it on to OnChangeHeightMY.
    /// </summary>
    void InitPlayerHeight()
    {
        if (controller != null && D_MY_Slider_my_height != null)
        {
            D_MY_Slider_my_height.value = controller.GetSliderValueHeight(default_manyou_height);
        }
    }
    private const float default_manyou_height = 1.2f;

    /// <summary> 打开曼游的默认UI </summary>
    private void OnViewMYUI()
    {
        HideAll();
        ShowObj(D_public_obj_info_title.gameObject, true);
        D_MY_SceneHouseRocker.SetDragFalse();
        ShowObj(D_public_top_subs.gameObject, true);
        D_public_top_subs.OnViewMY(false);
        ShowObj(D_public_choose_23my_subs.gameObject, false);
        ShowObj(btn_return.gameObject, true);
        ShowObj(D_MY_Slider_my_height.gameObject, true);
        ShowObj(D_MY_SceneHouseRocker.gameObject, true);

    }

    /// <summary>
    /// Only the drawing states map to a draw-group type. Every other state, listed or not, leaves
    /// the result at none.
    /// </summary>
    HouseScene2DDrawWallGroupType ToHouse2DDrawWallGroupType(Scene2DState t)
    {
        HouseScene2DDrawWallGroupType house_2d_draw_state = HouseScene2DDrawWallGroupType.none;
        switch (t)
        {
            case Scene2DState.free:
            case Scene2DState.on_drag_dw_start:
            case Scene2DState.on_drag_dw_end:
            case Scene2DState.on_drag_pc_start:
            case Scene2DState.on_drag_pc_end:
            case Scene2DState.on_drag_pc_change_width1:
            case Scene2DState.on_drag_pc_change_width2:
            case Scene2DState.on_drag_pc_change_width3:
            case Scene2DState.movewall_point:
            case Scene2DState.movewall_line:
            case Scene2DState.fill_screen:
            case Scene2DState.fill_screen_ui:
                house_2d_draw_state = HouseScene2DDrawWallGroupType.none;
                break;
            case Scene2DState.drawline_2d:
                house_2d_draw_state = HouseScene2DDrawWallGroupType.zyhz;
                break;
            case Scene2DState.drawrect_2d:
                house_2d_draw_state = HouseScene2DDrawWallGroupType.jxhq;
                break;
            case Scene2DState.draw_L_wall:
                house_2d_draw_state = HouseScene2DDrawWallGroupType.Lxhq;
                break;
            case Scene2DState.draw_tu_wall:
                house_2d_draw_state = HouseScene2DDrawWallGroupType.txhq;
                break;
            case Scene2DState.draw_ao_wall:
                house_2d_draw_state = HouseScene2DDrawWallGroupType.axhq;
                break;
            case Scene2DState.draw_sjx_wall:
                house_2d_draw_state = HouseScene2DDrawWallGroupType.sjxhq;
                break;
            case Scene2DState.graphics_identify:
                house_2d_draw_state = HouseScene2DDrawWallGroupType.graphics_identify;
                break;
            case Scene2DState.ctrl_camera:
            case Scene2DState.move_dw:
            case Scene2DState.move_pc:
            case Scene2DState.add_dw:
            case Scene2DState.add_pc:
            case Scene2DState.add_custom_combination:
                break;
        }
        return house_2d_draw_state;
    }

    #endregion

    #region  SceneBase
    /// <summary>
    /// Applies the starting view from the camera info and refreshes the top bar.
    /// </summary>
    private void InitUI(bool b_immediately = false)
    {
        this.InitCamera(b_immediately);
        this.InitUICheXiaoHuanYuanState();

    }
    /// <summary>
    /// Maps view_type to a starting view. Missing data or values below 2 give e_2d, 2 gives e_2d, 3
    /// gives e_3d, 4 gives e_manyou, and anything else falls back to e_2d. For example, a saved
    /// view_type of 3 opens in 3D. show_hide_ctrl and the switcher are then synced to the result.
    /// </summary>
    private void InitCamera(bool b_immediately = false)
    {
        if (doctrl == null || doctrl.data == null || doctrl.data.camerainfo == null || doctrl.data.camerainfo.view_type < 2)
        {
            this.sj_type = HouseSceneViewGroupType.e_2d;
            OnView2D(b_immediately);
        }
        else if (doctrl.data.camerainfo.view_type == 2)
        {
            this.sj_type = HouseSceneViewGroupType.e_2d;
            OnView2D(b_immediately);
        }
        else if (doctrl.data.camerainfo.view_type == 3)
        {
            this.sj_type = HouseSceneViewGroupType.e_3d;
            OnView3D(b_immediately);
        }
        else if (doctrl.data.camerainfo.view_type == 4)
        {
            this.sj_type = HouseSceneViewGroupType.e_manyou;
            OnViewManyou(b_immediately);
        }
        else
        {
            this.sj_type = HouseSceneViewGroupType.e_2d;
            OnView2D(b_immediately);
        }
        show_hide_ctrl.SetHouseSceneViewGroupType(sj_type);
        D_public_choose_23my_subs.SetCurent(sj_type, false);
    }

    private bool CheckView2DFillScreen()
    {
        if (temp_type_2d == Scene2DState.fill_screen)
            return true;
        if (temp_type_2d == Scene2DState.fill_screen_ui)
            return true;

        return false;
    }
    private bool CheckView3DFillScreen()
    {
        if (temp_type_3d == Scene3DState.fill_screen)
            return true;
        if (temp_type_3d == Scene3DState.fill_screen_ui)
            return true;

        return false;
    }
    /// <summary>
    /// Does nothing if player or its CharacterController is missing.
    /// </summary>
    private void EnablePlayerChco(bool b)
    {
        if (player == null) return;
        CharacterController cho = player.GetComponent<CharacterController>();
        if (cho == null) return;
        cho.enabled = b;
    }
    /// <summary>
    /// The player controller is disabled and the reference image shown before the sj_type check, so
    /// both happen even when the call returns early. Effect flags are switched on in stages: the
    /// first two at once, the other four inside A. A runs once the controller finishes the 2D
    /// camera change, and b_immediately is passed on to the controller. The light toggle is updated
    /// right away, not in A.
    /// </summary>
    private void OnView2D(bool b_immediately = false)
    {
        EnablePlayerChco(false);
        ditu_manager.ShowDitu(true);

        if (sj_type != HouseSceneViewGroupType.e_2d) return;
        OpenDoorDZG(false);
        PlayAnimation(false);
        HideAll();
        lables_mng.Clear();
        D_3D_model_select.Close();

        RP_Effect.EffectMng.Instance.Effect2D(doctrl.effectdata, true, false, false, false, false, false);

        RP_Effect.EffectMng.Instance.Effect2D(doctrl.effectdata, false, true, false, false, false, false);
        D_public_light_mng.OnView2D();
        show_hide_ctrl.SetHouseSceneViewGroupType(sj_type);
        Action A = () =>
        {
            D_public_list_info_brabch.OnView2D();
            this.lables_mng.OnView2D();
            this.gl_mng.OnView2D();
            this.D_public_top_subs.OnView2D(CheckView2DFillScreen());
            this.OnView2DUI();

            RP_Effect.EffectMng.Instance.Effect2D(doctrl.effectdata, false, false, true, true, true, true);
            D_public_light_mng.SetEnabled(true);
            TakeDWCollider();
        };
        controller.OnView2D(A, b_immediately);
        InitCameraLightInfo();
    }
    /// <summary>
    /// Like OnView2D, but the reference image is hidden. The lights, ui3d.Init, show_hide_ctrl and
    /// the light toggle are all updated inside A, after the controller finishes the 3D camera
    /// change.
    /// </summary>
    private void OnView3D(bool b_immediately = false)
    {
        EnablePlayerChco(false);
        ditu_manager.ShowDitu(false);

        if (sj_type != HouseSceneViewGroupType.e_3d) return;
        OpenDoorDZG(false);
        PlayAnimation(false);
        HideAll();
        lables_mng.Clear();
        RP_Effect.EffectMng.Instance.Effect3D(doctrl.effectdata, true, false, false, false, false, false);
        RP_Effect.EffectMng.Instance.Effect3D(doctrl.effectdata, false, true, false, false, false, false);

        Action A = () =>
        {
            D_public_light_mng.OnView3D();
            D_public_list_info_brabch.OnView3D();
            this.lables_mng.OnView3D();
            this.gl_mng.OnView3D();
            this.D_public_top_subs.OnView3D(CheckView3DFillScreen());
            this.OnView3DUI();

            RP_Effect.EffectMng.Instance.Effect3D(doctrl.effectdata, false, false, true, true, true, true);
            D_public_light_mng.SetEnabled(true);
            this.ui3d.Init();
            TakeDWCollider();
            show_hide_ctrl.SetHouseSceneViewGroupType(sj_type);

            InitCameraLightInfo();
        };
        controller.OnView3D(A, b_immediately);
    }
    /// <summary>
    /// Enables the player's CharacterController. Unlike the 2D and 3D switches, it does not close
    /// doors or stop animations. The player height is set before the camera change, and all six
    /// walk-view effect flags are applied together inside A.
    /// </summary>
    private void OnViewManyou(bool b_immediately = false)
    {
        EnablePlayerChco(true);
        ditu_manager.ShowDitu(false);

        if (sj_type != HouseSceneViewGroupType.e_manyou) return;
        D_public_light_mng.SetEnabled(true);
        HideAll();
        lables_mng.Clear();
        D_3D_model_select.Close();
        this.InitPlayerHeight();
        show_hide_ctrl.SetHouseSceneViewGroupType(sj_type);

        Action A = () =>
        {
            D_public_list_info_brabch.OnViewMY();
            this.lables_mng.OnViewMY();
            this.gl_mng.OnViewMY();
            this.D_public_top_subs.OnViewMY(false);
            this.OnViewMYUI();

            RP_Effect.EffectMng.Instance.EffectMY(doctrl.effectdata, true, true, true, true, true, true);
            D_public_light_mng.OnViewMY();
            TakeDWCollider();
        };
        controller.OnViewMY(A, b_immediately);
        InitCameraLightInfo();
    }

    /// <summary>
    /// The light and camera toggle's parent is shown only in 3D outside the fill-screen and
    /// ctrl_camera states. In every other case the toggle is turned off, its parent hidden and
    /// LightCameraInfo3D hidden.
    /// </summary>
    private void InitCameraLightInfo()
    {
        if (sj_type == HouseSceneViewGroupType.e_3d && temp_type_3d != Scene3DState.fill_screen_ui && temp_type_3d != Scene3DState.fill_screen && temp_type_3d != Scene3DState.ctrl_camera)
        {
            tog_light_camera.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            tog_light_camera.isOn = false;
            tog_light_camera.transform.parent.gameObject.SetActive(false);
            LightCameraInfo3D.Hide();
        }
    }

    /// <summary>
    /// Render-flow version of OnView3D. If the view is not e_3d, call runs at once and nothing else
    /// happens. Otherwise the first two effect flags go on together, the lights enter render-3D
    /// mode, and call runs inside A before the colliders are updated.
    /// </summary>
    void OnRenderView3D(BasicComponent com, Action call)
    {
        EnablePlayerChco(false);
        ditu_manager.ShowDitu(false);

        if (sj_type != HouseSceneViewGroupType.e_3d)
        {
            if (call != null)
                call();
            return;
        }
        OpenDoorDZG(false);
        PlayAnimation(false);
        HideAll();
        lables_mng.Clear();
        RP_Effect.EffectMng.Instance.Effect3D(doctrl.effectdata, true, true, false, false, false, false);
        D_public_light_mng.OnRenderView3D();
        Action A = () =>
        {
            D_public_list_info_brabch.OnView3D();
            this.lables_mng.OnView3D();
            this.gl_mng.OnView3D();
            this.D_public_top_subs.OnView3D(CheckView3DFillScreen());
            this.OnView3DUI();

            RP_Effect.EffectMng.Instance.Effect3D(doctrl.effectdata, false, false, true, true, true, true);
            D_public_light_mng.SetEnabled(true);
            this.ui3d.Init();
            if (call != null)
                call();
            TakeDWCollider();
        };
        controller.OnRenderView3D(A);
    }
    /// <summary>
    /// Render-flow version of OnViewManyou. If the view is not e_manyou, it only runs call.
    /// Otherwise A applies all six flags through Effect3D rather than EffectMY and puts the lights
    /// in render walk mode before running call.
    /// </summary>
    void OnRenderViewMY(BasicComponent com, Action call)
    {
        EnablePlayerChco(true);

        ditu_manager.ShowDitu(false);

        if (sj_type != HouseSceneViewGroupType.e_manyou)
        {
            if (call != null)
                call();
            return;
        }
        D_public_light_mng.SetEnabled(true);
        HideAll();
        lables_mng.Clear();
        D_3D_model_select.Close();
        this.InitPlayerHeight();

        Action A = () =>
        {
            D_public_list_info_brabch.OnViewMY();
            this.lables_mng.OnViewMY();
            this.gl_mng.OnViewMY();
            this.D_public_top_subs.OnViewMY(false);
            this.OnViewMYUI();

            RP_Effect.EffectMng.Instance.Effect3D(doctrl.effectdata, true, true, true, true, true, true);
            D_public_light_mng.OnRenderViewMY();
            if (call != null)
                call();
            TakeDWCollider();
        };
        controller.OnRenderViewMY(A);
    }

    /// <summary>
    /// Works only in the e_3d view. It clears the 3D panels and labels, then hands obj to
    /// controller.OnCloseUp, which is given A to rebuild the 3D labels, GL, top bar and panels.
    /// </summary>
    private void OnCloseUp(DrawObjPerspective obj)
    {
        if (sj_type != HouseSceneViewGroupType.e_3d) return;
        HideAll();
        lables_mng.Clear();

        Action A = () =>
        {
            D_public_list_info_brabch.OnView3D();
            this.lables_mng.OnView3D();
            this.gl_mng.OnView3D();
            this.ui3d.Init();
            this.D_public_top_subs.OnView3D(CheckView3DFillScreen());
            this.OnView3DUI();
        };
        controller.OnCloseUp(obj, A);
    }

    #endregion

    /// <summary>
    /// Starts true, so the 3D info panel is allowed and the model-select panel stays closed until
    /// FunActionSelectModel changes it.
    /// </summary>
    bool b_select_model = true;
}
