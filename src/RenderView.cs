/*
 * A Unity panel that collects render settings for one project, wraps either a scene or a single
 * FCL item, and sends render tasks for it. Most camera, sun and key work is handed off through
 * public Action fields that the hosting code fills in. Refreshes read values back through the
 * ActionGet* delegates. OnOpen creates the key poller and wires listeners, and Init then stores
 * the project, loads the sky defaults and redraws every control. The render button runs a chain of
 * steps: a queue-limit check, an agent refresh, the RenderRequestView dialog, and then DoRender.
 * DoRender fills the project through GetData, submits it, and plays a thumbnail animation.
 * b_adding_render and its mask block a second submission while one is still running.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using ModelClass;
using ZalreRen;
using BelraDor;

/// <summary>
/// Every Action field is invoked with ?. or after a null check, so any handler the host leaves
/// unset simply turns that feature off.
/// </summary>
public class RenderView : UIBase
{
    #region Action
    //每帧调用
    public Action ActionOnUpdate = null;
    //禁用相机事件输入
    public Action<bool> ActionEnableInputEvent = null;
    //关闭执行
    public Action<Render.RenderType> ActionClose = null;
    //抽离摄像机信息
    public Action<Render.RenderData, Render.RenderType> ActionExtractCameraInfoAndLightInfo = null;
    //摄像机出图比例改变事件
    public Action<Rect> ActionCameraRect = null;
    //摄像机显示改变事件
    public Action<bool> ActionCameraPhysical = null;
    //场景转俯视
    public Action<BasicComponent, Action> ActionRenderViewLookDown = null;
    //场景转漫游
    public Action<BasicComponent, Action> ActionRenderViewManyou = null;
    //摄像机高度改BL
    public Action<float> ActionCameraHeightBL = null;
    //摄像机视角改BL
    public Action<float> ActionCameraFOVBL = null;
    //摄像机高度改
    public Action<float> ActionCameraHeight = null;
    //摄像机视角改
    public Action<float> ActionCameraFOV = null;
    //摄像机高度初始化
    public Action<Slider, Action<int>> ActionGetCameraHeightBL = null;
    //摄像机高度初始化
    public Action<InputField> ActionGetCameraHeight = null;
    //摄像机视角初始化
    public Action<Slider> ActionGetCameraFOVBL = null;
    //选择器改变执行的事件
    public Action<List<JieTuView>, string> ActionAddViewData = null;
    //跳转摄像机视角
    public Action<JieTuView> ActionCameraJumpView = null;
    //太阳水平旋转角
    public Action<float> ActionSunHorizontalAngle = null;
    //太阳竖直旋转角
    public Action<float> ActionSunPositionAngle = null;
    //初始化太阳水平转角滚轮信息
    public Action<UICircleSlider> ActionGetSunHorizontalAngle = null;
    //初始化太阳垂直旋转角滚轮信息
    public Action<UICircleSlider> ActionGetSunPositionAngle = null;

    //上传渲染
    public Action<Render.Project, ReqCreateRenderTaskItem> ActionTopJieTuPanorama = null;

    /// <summary>
    /// Receives the saved view list as well as the project and request, unlike
    /// ActionTopJieTuPanorama, which gets only the current view.
    /// </summary>
    public Action<Render.Project, ReqCreateRenderTaskItem, List<JieTuView>> ActionTopJieTuPanoramaNew = null;

    #endregion

    #region Event

    /// <summary>
    /// The key actions are raised only through the FunActionInputKey_* relays, which drop the key
    /// press unless CheckCanInputKey passes.
    /// </summary>
    public Action ActionInputKey_A_or_LeftArrow = null;
    public Action ActionInputKey_D_or_RightArrow = null;

    public Action ActionInputKey_W_or_UpArrow = null;
    public Action ActionInputKey_S_or_DownArrow = null;

    public Action ActionInputKey_Q = null;
    public Action ActionInputKey_E = null;

    public Action ActionInputKey_Z = null;
    public Action ActionInputKey_C = null;
    #endregion

    #region Data

    /// <summary>
    /// Created fresh in Init and handed to the submit delegates as-is; GetData writes camera, sky
    /// and exposure into it just before each request.
    /// </summary>
    private Render.Project project = null;

    //天空默认,外景,白天
    private BasicComponent com_sky_wj_default = null;
    //天空默认,背景,白天
    private BasicComponent com_sky_bj_default = null;
    //当前天空
    private BasicComponent com_sky = null;
    //当前材质
    private long material_id = 0;
    //渲染类型
    private Render.RenderType render_type = Render.RenderType.标准;
    //清晰度
    private Render.LegibilityType legibity_type;
    //比例
    private Render.ResolutionyBLType bl_type = Render.ResolutionyBLType.e_equipment;

    public enum SkyWaiJingType
    {
        白天,
        夜景
    }

    /// <summary>
    /// 视野构图
    /// </summary>
    public enum SY_GT_Type
    {
        构图,
        视野,
    }
    /// <summary>
    /// Switched by tog_goutu and tog_shiye, and read back by InitUISYGTTypeTog to set the matching
    /// toggle.
    /// </summary>
    private SY_GT_Type sygt_type = SY_GT_Type.构图;

    //超清支持的显卡 list
    private List<Render.LegibilityType> legis = new List<Render.LegibilityType>()
    {
        Render.LegibilityType.标清,
        Render.LegibilityType.高清,
        Render.LegibilityType.超清
    };

    #endregion

    #region UI

    [SerializeField]
    private CanvasGroup canvasGroup = null;
    [SerializeField]
    private Toggle tog_standard = null;
    [SerializeField]
    private Toggle tog_panorama = null;
    [SerializeField]
    private Toggle tog_lookdown = null;
    [SerializeField]
    private Toggle tog_goutu = null;
    [SerializeField]
    private Toggle tog_shiye = null;
    [SerializeField]
    private Toggle tog_camera_xz = null;

    [SerializeField]
    private Button btn_qjjz = null;
    [SerializeField]
    private UICheckBox btn_qjjz_openlist = null;
    [SerializeField]
    private UIJieTuPanoramaViews list_view = null;
    [SerializeField]
    private Button btn_render = null;
    [SerializeField]
    private Button btn_photo = null;
    [SerializeField]
    private Button btn_help = null;
    [SerializeField]
    private Button btn_close = null;

    [SerializeField]
    private Button btn_renyan = null;
    [SerializeField]
    private Button btn_biaozhun = null;
    [SerializeField]
    private Button btn_guangjiao = null;
    [SerializeField]
    private Button btn_1700 = null;
    [SerializeField]
    private Button btn_exposure_1 = null;

    [SerializeField]
    private Slider slider_camera_fov = null;
    [SerializeField]
    private Slider slider_camera_height = null;
    [SerializeField]
    private Slider slider_exposure = null;

    [SerializeField]
    private UIChooseResolutionyBLGroup group_goutu = null;
    [SerializeField]
    private UIChooseLegibilityGroup group_qxd = null;

    [SerializeField]
    private UICircleSlider circle_slider_sun_horizontal_angle = null;
    [SerializeField]
    private UICircleSlider circle_slider_sun_position_angle = null;

    [SerializeField]
    private GameObject obj_adding_render_mask = null;

    //看到了
    [SerializeField]
    private RawImage image_show = null;
    //看到了移动窗口目标
    [SerializeField]
    private Transform image_show_animation_tra_target = null;

    [SerializeField]
    private GameObject obj_camera_shiye = null;
    [SerializeField]
    private GameObject obj_camera_height = null;
    [SerializeField]
    private InputField input_camera_height = null;

    [SerializeField]
    private InputField input_exposure = null;

    [SerializeField]
    private Slider slider_fill_light = null;
    [SerializeField]
    private Toggle tog_fill_light = null;
    [SerializeField]
    private GameObject obj_fill_light = null;
    [SerializeField]
    private Image image_fill_light_color = null;
    [SerializeField]
    private Button btn_fill_light_color = null;
    [SerializeField]
    private InputField input_fill_light = null;
    #endregion



    #region Internal
    /// <summary>
    /// Recreated on each OnOpen and polled every frame from Update; the key handlers are bound to
    /// the new instance each time.
    /// </summary>
    private InputKeyEvent input_key_event = null;
    /// <summary>
    /// When this list is empty, the panorama button saves only the current view; otherwise the
    /// whole list goes to ActionTopJieTuPanoramaNew.
    /// </summary>
    private List<JieTuView> jietu_views;
    #endregion

    #region 填充光
    private const float min_filllight = 0;
    private const float max_filllight = 1;
    #endregion


    #region 渲染框显示与否
    /// <summary>
    /// Flipped by the open-list checkbox, which then reruns InitUI.
    /// </summary>
    private bool b_open_viewlist_state = false;
    #endregion


    /// <summary>
    /// Source of truth for tog_camera_xz; InitCameraPhysical copies it back onto the toggle on
    /// every refresh.
    /// </summary>
    private bool b_camera_Physical = false;

    /// <summary>
    /// 第一次使用俯视
    /// </summary>
    bool b_first = true;

    //是否正在上传BC
    private bool b_adding_render = false;

    /// <summary>
    /// Same bounds as CheckExposure and as the end points of the exposure curve (expolsure_v1 and
    /// expolsure_v4).
    /// </summary>
    private const float min_exposure = 0.01f;
    private const float max_exposure = 20f;

    private void Start()
    {

    }

    /// <summary>
    /// Clearing every delegate drops the panel's references to the host handlers; the colour panel
    /// is closed too, since its callbacks write into this panel's project.
    /// </summary>
    private void OnDestroy()
    {
        ActionOnUpdate = null;
        ActionClose = null;
        ActionExtractCameraInfoAndLightInfo = null;
        ActionCameraRect = null;
        ActionCameraPhysical = null;
        ActionRenderViewLookDown = null;
        ActionRenderViewManyou = null;
        ActionCameraHeightBL = null;
        ActionCameraFOVBL = null;

        ActionCameraHeight = null;
        ActionCameraFOV = null;
        ActionGetCameraHeightBL = null;
        ActionGetCameraHeight = null;
        ActionGetCameraFOVBL = null;

        ActionSunHorizontalAngle = null;
        ActionSunPositionAngle = null;
        ActionGetSunHorizontalAngle = null;
        ActionGetSunPositionAngle = null;

        ActionEnableInputEvent = null;

        ActionTopJieTuPanorama = null;
        ActionTopJieTuPanoramaNew = null;

        ActionInputKey_A_or_LeftArrow = null;
        ActionInputKey_D_or_RightArrow = null;

        ActionInputKey_W_or_UpArrow = null;
        ActionInputKey_S_or_DownArrow = null;

        ActionInputKey_Q = null;
        ActionInputKey_E = null;

        ActionInputKey_Z = null;
        ActionInputKey_C = null;

        UIMgr.Instance?.Close(nameof(ColorPanelNewView));
    }

    /// <summary>
    /// input_key_event is null until OnOpen, so no keys are polled before the panel opens.
    /// </summary>
    private void Update()
    {
        if (input_key_event != null)
        {
            input_key_event.CheckEvents();
        }
    }

    #region 方法
    /// <summary>
    /// input_key_event must exist before InitEvent, because InitEventInputKey assigns handlers on
    /// it; jietu_views starts empty on each open.
    /// </summary>
    public override void OnOpen()
    {
        base.OnOpen();

        input_key_event = new InputKeyEvent();

        InitEvent();

        jietu_views = new List<JieTuView>();
    }

    public override void OnClose()
    {
        base.OnClose();
    }

    /// <summary>
    /// Show and Hide switch both visibility and raycast blocking, so a hidden panel does not catch
    /// clicks.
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
    #endregion


    #region 事件定义
    //UI 监听只添加一次
    private bool b_ui_event_inited = false;

    /// <summary>
    /// UI listeners go through AddListener, which would stack duplicates on each reopen, so they
    /// are added only once; the callback and key bindings are plain assignments and are redone each
    /// time, because OnOpen creates a new InputKeyEvent.
    /// </summary>
    private void InitEvent()
    {
        if (!b_ui_event_inited)
        {
            b_ui_event_inited = true;
            InitEventTog();
            InitEventButton();
            InitEventSlider();
            InitEventInput();
        }
        InitEventCallBack();

        InitEventInputKey();
    }

    /// <summary>
    /// Camera keys are active only in the 标准 and 全景 modes; in 俯视 or any other type they are
    /// ignored.
    /// </summary>
    private bool CheckCanInputKey()
    {
        if (render_type == Render.RenderType.标准 || render_type == Render.RenderType.全景)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private void InitEventInputKey()
    {
        input_key_event.ActionInputKey_A_or_LeftArrow = FunActionInputKey_A_or_LeftArrow;
        input_key_event.ActionInputKey_D_or_RightArrow = FunActionInputKey_D_or_RightArrow;

        input_key_event.ActionInputKey_W_or_UpArrow = FunActionInputKey_W_or_UpArrow;
        input_key_event.ActionInputKey_S_or_DownArrow = FunActionInputKey_S_or_DownArrow;

        input_key_event.ActionInputKey_Q = FunActionInputKey_Q;
        input_key_event.ActionInputKey_E = FunActionInputKey_E;

        input_key_event.ActionInputKey_Z = FunActionInputKey_Z;
        input_key_event.ActionInputKey_C = FunActionInputKey_C;
    }

    /// <summary>
    /// Each key relay follows the same pattern: gate on render type, then forward to the matching
    /// public Action if one is set.
    /// </summary>
    public void FunActionInputKey_A_or_LeftArrow()
    {
        if (!CheckCanInputKey())
        {
            return;
        }

        ActionInputKey_A_or_LeftArrow?.Invoke();
    }

    public void FunActionInputKey_D_or_RightArrow()
    {
        if (!CheckCanInputKey())
        {
            return;
        }

        ActionInputKey_D_or_RightArrow?.Invoke();
    }

    public void FunActionInputKey_W_or_UpArrow()
    {
        if (!CheckCanInputKey())
        {
            return;
        }

        ActionInputKey_W_or_UpArrow?.Invoke();
    }

    public void FunActionInputKey_S_or_DownArrow()
    {
        if (!CheckCanInputKey())
        {
            return;
        }

        ActionInputKey_S_or_DownArrow?.Invoke();
    }

    public void FunActionInputKey_Q()
    {
        if (!CheckCanInputKey())
        {
            return;
        }

        ActionInputKey_Q?.Invoke();
    }

    public void FunActionInputKey_E()
    {
        if (!CheckCanInputKey())
        {
            return;
        }

        ActionInputKey_E?.Invoke();
    }

    public void FunActionInputKey_Z()
    {
        if (!CheckCanInputKey())
        {
            return;
        }

        ActionInputKey_Z?.Invoke();
    }

    public void FunActionInputKey_C()
    {
        if (!CheckCanInputKey())
        {
            return;
        }

        ActionInputKey_C?.Invoke();
    }

    //渲染类型
    private void InitEventTog()
    {
        tog_standard.onValueChanged.AddListener(OnChangeValueTogStandard);
        tog_panorama.onValueChanged.AddListener(OnChangeValueTogPanorama);
        tog_lookdown.onValueChanged.AddListener(OnChangeValueTogLookDown);

        tog_goutu.onValueChanged.AddListener(FunValueChangedGouTu);
        tog_shiye.onValueChanged.AddListener(FunValueChangedShiYe);

        tog_camera_xz.onValueChanged.AddListener(FunValueChangedCameraPhysical);

        tog_fill_light.onValueChanged.AddListener(OnTogFillLightChange);
    }

    /// <summary>
    /// Turning the toggle on creates a default LightFillInfo, and turning it off removes it.
    /// InitUIFillLight runs only when that state really changes. Because InitUIFillLight sets
    /// tog_fill_light.isOn itself, any reentrant call finds the state already matching and stops.
    /// </summary>
    public void OnTogFillLightChange(bool b)
    {
        if (project == null)
        {
            return;
        }

        if (project.render == null)
        {
            return;
        }

        if (project.render.light == null)
        {
            return;
        }

        if (b)
        {
            if (project.render.light.filllight == null)
            {
                project.render.light.filllight = new Render.LightFillInfo();

                InitUIFillLight();
            }
        }
        else
        {
            if (project.render.light.filllight != null)
            {
                project.render.light.filllight = null;

                InitUIFillLight();
            }
        }
    }

    /// <summary>
    /// Passed as the completion callback to the look-down and 漫游 transitions, so input comes back
    /// only after the host's animation ends.
    /// </summary>
    public void OnViewAnimationFish()
    {
        canvasGroup.blocksRaycasts = true;
    }

    private void OnViewAnimationStart()
    {
        canvasGroup.blocksRaycasts = false;
    }

    /// <summary>
    /// A toggle group also fires false for the toggle being turned off, so only the true call acts.
    /// render_type is still the old value at the check, which lets a switch away from 俯视 restore
    /// the exterior sky default and play the 漫游 transition first.
    /// </summary>
    private void OnChangeValueTogStandard(bool b)
    {
        UIMgr.Instance?.Close(nameof(ColorPanelNewView));

        if (!b)
            return;

        if (render_type == Render.RenderType.俯视)
        {
            com_sky = com_sky_wj_default;

            if (ActionRenderViewManyou != null)
            {
                OnViewAnimationStart();
                ActionRenderViewManyou.Invoke(com_sky, (OnViewAnimationFish));
            }
        }

        render_type = Render.RenderType.标准;
        // InitUI sets tog_standard.isOn to true, which is already on, so the listener does not
        // fire again.
        InitUI();
    }

    private void OnChangeValueTogPanorama(bool b)
    {
        UIMgr.Instance?.Close(nameof(ColorPanelNewView));

        if (!b)
            return;

        if (render_type == Render.RenderType.俯视)
        {
            com_sky = com_sky_wj_default;

            if (ActionRenderViewManyou != null)
            {
                OnViewAnimationStart();
                ActionRenderViewManyou.Invoke(com_sky, (OnViewAnimationFish));
            }
        }

        render_type = Render.RenderType.全景;
        InitUI();
    }

    /// <summary>
    /// Switching into 俯视 swaps the sky to the background default and plays the look-down
    /// transition. Reselecting 俯视 while already in it skips the transition, except on the very
    /// first use.
    /// </summary>
    private void OnChangeValueTogLookDown(bool b)
    {
        UIMgr.Instance?.Close(nameof(ColorPanelNewView));

        if (!b)
            return;

        if (b_first || render_type != Render.RenderType.俯视)
        {
            com_sky = com_sky_bj_default;
            b_first = false;
            if (ActionRenderViewLookDown != null)
            {
                OnViewAnimationStart();
                ActionRenderViewLookDown.Invoke(com_sky, (OnViewAnimationFish));
            }
        }
        render_type = Render.RenderType.俯视;
        InitUI();
    }

    //视野构图
    private void FunValueChangedGouTu(bool b)
    {
        if (!b)
        {
            return;
        }

        if (sygt_type == SY_GT_Type.构图)
        {
            return;
        }

        sygt_type = SY_GT_Type.构图;
    }

    private void FunValueChangedShiYe(bool b)
    {
        if (!b)
        {
            return;
        }

        if (sygt_type == SY_GT_Type.视野)
        {
            return;
        }

        sygt_type = SY_GT_Type.视野;
    }

    //摄像机视野类型
    private void FunValueChangedCameraPhysical(bool b)
    {
        b_camera_Physical = b;
        ActionCameraPhysical?.Invoke(b_camera_Physical);
    }

    //按钮定义
    private void InitEventButton()
    {
        btn_render.onClick.AddListener(OnClickRender);
        btn_photo.onClick.AddListener(OnClickPhoto);
        btn_help.onClick.AddListener(OnClickHelp);
        btn_close.onClick.AddListener(OnClickClose);

        btn_renyan.onClick.AddListener(FunOnClickCameraFov_RY);
        btn_biaozhun.onClick.AddListener(FunOnClickCameraFov_BZ);
        btn_guangjiao.onClick.AddListener(FunOnClickCameraFov_GJ);
        btn_1700.onClick.AddListener(FunOnClickCameraHeight1700);
        btn_exposure_1.onClick.AddListener(FunOnClickExposure1);
        btn_fill_light_color.onClick.AddListener(OnClickFillLightColor);

        //全景按钮
        btn_qjjz.onClick.AddListener(FunActionTopJieTuPanorama);
        btn_qjjz_openlist.ActionClick = FunActionClickOpenList;
    }

    private void FunActionClickOpenList()
    {
        b_open_viewlist_state = !b_open_viewlist_state;

        InitUI();
    }

    /// <summary>
    /// An empty or null jietu_views takes the single-view path through the save dialog; otherwise
    /// the saved list is sent directly.
    /// </summary>
    private void FunActionTopJieTuPanorama()
    {
        if (jietu_views == null || jietu_views.Count == 0)
        {
            FunActionTopJieTuPanoramaCur();
        }
        else
        {
            FunActionTopJieTuPanoramaList();
        }
    }

    /// <summary>
    /// The request is built inside the name callback, so GetData reads the camera state at the
    /// moment the user confirms the name, not when the dialog opens.
    /// </summary>
    private void FunActionTopJieTuPanoramaCur()
    {
        //如果只有当前视角,那么弹出当前保存窗口
        UIMgr.Instance.Open(nameof(SaveViewView), false, (g) =>
        {
            if (g != null)
            {
                SaveViewView view = g.GetComponent<SaveViewView>();
                if (view != null)
                {
                    view.Init("未命名");

                    view.ActionCallName = (string s) =>
                    {
                        string name = s;

                        // The legibility is fixed at 高清 here instead of using legibity_type from
                        // the panel.
                        Render.LegibilityType _chooseType = Render.LegibilityType.高清;

                        //生成数据播放插件
                        Render.Project project = GetData();

                        // A project that CheckHaveLocalCom reports as having local components
                        // raises an alert and is not submitted.
                        if (project != null && project.CheckHaveLocalCom())
                        {
                            SceneInterfaceFunHelper.UI.AlertText(152, 2);

                            SetIsAddingRender(false);
                            return;
                        }

                        ReqCreateRenderTaskItem req = new ReqCreateRenderTaskItem();

                        req.id = 0;

                        req.name = name;

                        req.resolution = (int)_chooseType;

                        //内部用 标准渲染云端可用
                        if (App.Instance.isBeta)
                        {
                            // degree is 2 when App.Instance.isBeta is set and 0 otherwise;
                            // DoRender and the list path use the same rule.
                            req.degree = 2;
                        }
                        else
                        {
                            req.degree = 0;
                        }

                        // The request type is always 全景 here, whatever mode the panel is showing.
                        req.render_type = (int)Render.RenderType.全景;
                        req.material_id = material_id;
                        var cameraInfo = project.render.camera;
                        //动态赋值
                        req.settings = JsonHelper.ConvertJson<Render.SettingsClass>(GetSettingsClass(_chooseType, cameraInfo));

                        ActionTopJieTuPanorama?.Invoke(project, req);
                    };
                }
            }
        });
    }

    /// <summary>
    /// Same request as the single-view path, but with no name prompt; the saved views go along as
    /// the third argument.
    /// </summary>
    private void FunActionTopJieTuPanoramaList()
    {
        Render.LegibilityType _chooseType = Render.LegibilityType.高清;

        //生成数据播放插件
        Render.Project project = GetData();

        if (project != null && project.CheckHaveLocalCom())
        {
            SceneInterfaceFunHelper.UI.AlertText(152, 2);

            SetIsAddingRender(false);
            return;
        }

        ReqCreateRenderTaskItem req = new ReqCreateRenderTaskItem();

        req.id = 0;

        req.resolution = (int)_chooseType;

        //内部用 标准渲染云端可用
        if (App.Instance.isBeta)
        {
            req.degree = 2;
        }
        else
        {
            req.degree = 0;
        }

        req.render_type = (int)Render.RenderType.全景;
        req.material_id = material_id;
        var cameraInfo = project.render.camera;
        //动态赋值
        req.settings = JsonHelper.ConvertJson<Render.SettingsClass>(GetSettingsClass(_chooseType, cameraInfo));

        ActionTopJieTuPanoramaNew?.Invoke(project, req, jietu_views);
    }

    //打开填充光颜色
    private void OnClickFillLightColor()
    {
        if (project == null)
        {
            return;
        }

        if (project.render == null)
        {
            return;
        }

        if (project.render.light == null)
        {
            return;
        }

        Color _open_color = Color.white;
        if (project.render.light.filllight.color != null)
        {
            _open_color = project.render.light.filllight.color.ToUnityEngineColor();
        }

        UIMgr.Instance.Open(nameof(ColorPanelNewView), false, (obj) =>
        {
            obj.GetComponent<ColorPanelNewView>().Init(
                _open_color,
                (color) =>
                {
                    project.render.light.filllight.color = new Render.ColorInfo(color);

                    InitUIFillLight();
                },
                (b, color) =>
            {
                if (b)
                {
                    project.render.light.filllight.color = new Render.ColorInfo(color);

                    InitUIFillLight();
                }
            }, true);
        });
    }

    //渲染 
    private void OnClickRender()
    {
        UIMgr.Instance.Close("ColorPanelNewView");

        if (b_adding_render)
            return;

        if (ConfigDataManger.Instance == null || ConfigDataManger.Instance.appConfig == null)
        {
            return;
        }

        int max_render = ConfigDataManger.Instance.appConfig.user_max_render_number;

        if (max_render == 0)
        {
            // The guard and mask go up before the dialog opens, so repeat clicks are ignored until
            // some branch calls SetIsAddingRender(false).
            SetIsAddingRender(true);
            OnClickRender_();
            return;
        }


        // The flow goes ahead only when the request succeeds and the queue is below the limit:
        // with a limit of 3, a queue of 2 continues and a queue of 3 shows the alert. A failed
        // request shows the same alert as being over the limit.
        APIRequest.Instance.APIRequestForJsonNoValue<ResultQueueCount>("http://api.render.example/Render/GetUserQueueCount", (b, Result) =>
        {
            if (b && Result != null && Result.queue_count < max_render)
            {
                SetIsAddingRender(true);
                OnClickRender_();
            }
            else
            {
                //超过上传上限
                SceneInterfaceFunHelper.UI.AlertText(148, 2);
            }
        }, true);

    }

    /// <summary>
    /// A failed agent refresh only releases the guard. On success, host input is disabled while
    /// RenderRequestView is open and re-enabled in its callback, which runs before any result is
    /// handled.
    /// </summary>
    private void OnClickRender_()
    {
        APIRequest.Instance.RefreshAgentUserinfo((isOK) =>
        {
            if (isOK)
            {
                //禁用输入
                ActionEnableInputEvent?.Invoke(false);

                UIMgr.Instance.Open(nameof(RenderRequestView), this.gameObject, (obj) =>
                {
                    obj.GetComponent<RenderRequestView>().SetInit((info, _legibity_type) =>
                    {
                        //启用输入
                        ActionEnableInputEvent?.Invoke(true);

                        // A null info means the dialog was dismissed, so the guard is released and
                        // nothing is rendered.
                        if (info == null)
                        {
                            SetIsAddingRender(false);
                            return;
                        }

                        // An empty name is replaced with the default name before DoRender.
                        if (info == "")
                            info = "未命名渲染";

                        DoRender($"{info}", _legibity_type);
                    }, this.legibity_type, GetResolutionyBLType(), this.render_type, "", legis, "立即渲染", material_id);
                });

            }
            else
            {
                SetIsAddingRender(false);
            }
        });
    }

    //相册
    private void OnClickPhoto()
    {
        UIMgr.Instance.Close(nameof(ColorPanelNewView));

        UIMgr.Instance.HideAllPage();

        UIMgr.Instance.Open(nameof(RenderAlbumView), false, (obj) =>
        {
            if (obj != null)
            {
                RenderAlbumView view = obj.GetComponent<RenderAlbumView>();
                if (view != null)
                {
                    view.Init(0);

                    //禁用输入
                    ActionEnableInputEvent?.Invoke(false);

                    view.ActionOnClose = () =>
                    {
                        //启用输入
                        ActionEnableInputEvent?.Invoke(true);
                    };
                }
            }
        });
    }

    //帮助
    private void OnClickHelp()
    {
        UIMgr.Instance.Close(nameof(ColorPanelNewView));
    }

    //关闭
    private void OnClickClose()
    {
        if (ActionClose != null)
        {
            ActionClose.Invoke(render_type);
        }

        UIMgr.Instance.Close(nameof(RenderView));

        UIMgr.Instance.ShowTopHide(true);
    }

    /// <summary>
    /// The panel's own exposure value, defaulting to 1. It reaches the project only through
    /// GetDataExposure at submit time.
    /// </summary>
    private float exposure = 1;
    /// <summary>
    /// The FOV presets send 30, 60 or 120 to the host, and then redraw the slider from the host's
    /// value through ActionGetCameraFOVBL.
    /// </summary>
    private void FunOnClickCameraFov_RY()
    {
        ActionCameraFOV?.Invoke(30);

        InitUICameraFOVSlider();
    }

    private void FunOnClickCameraFov_BZ()
    {
        ActionCameraFOV?.Invoke(60);

        InitUICameraFOVSlider();
    }

    private void FunOnClickCameraFov_GJ()
    {
        ActionCameraFOV?.Invoke(120);

        InitUICameraFOVSlider();
    }

    /// <summary>
    /// 1.7 goes to ActionCameraHeight directly. The typed path divides by 1000, so an entry of 1700
    /// in the input field means the same height.
    /// </summary>
    private void FunOnClickCameraHeight1700()
    {
        ActionCameraHeight?.Invoke(1.7f);

        InitUICameraHeightSlider();
        InitUICameraHeightInput();
    }

    /// <summary>
    /// Resetting to 1 redraws the slider at 0.3, the point where the first and second curve
    /// segments meet.
    /// </summary>
    private void FunOnClickExposure1()
    {
        exposure = 1.0f;
        InitUIExposureSliderInput();
    }



    private void InitEventSlider()
    {
        slider_exposure.onValueChanged.AddListener(FunOnChangeExposure);
        slider_camera_fov.onValueChanged.AddListener(FunOnChangeCameraFOV);
        slider_camera_height.onValueChanged.AddListener(FunOnChangeCameraHeight);
        slider_fill_light.onValueChanged.AddListener(FunOnChangeFillLight);
    }

    /// <summary>
    /// Changes smaller than 0.01 are ignored; this stops the echo when InitUIFillLight writes the
    /// slider value back.
    /// </summary>
    private void FunOnChangeFillLight(float v)
    {
        if (project == null || project.render == null || project.render.light == null || project.render.light.filllight == null)
        {
            return;
        }

        if (Mathf.Abs(project.render.light.filllight.percentage - v) < 0.01f)
        {
            return;
        }

        project.render.light.filllight.percentage = v;

        InitUIFillLight();
    }

    /// <summary>
    /// The slider position goes through the piecewise curve: 0.45 lies in the 0.3–0.6 segment and
    /// maps to 1 + (0.15/0.3)·4 = 3.0. Differences under 0.01 are dropped. The write-back then
    /// snaps the slider to the stored value and shows it with two decimals.
    /// </summary>
    private void FunOnChangeExposure(float v)
    {
        float _v = GetExposureValueBySliderValue(v);

        if (Mathf.Abs(exposure - _v) < 0.01f)
        {
            return;
        }

        exposure = _v;

        InitUIExposureSliderInput();
    }

    /// <summary>
    /// The slider value goes to the host as a ratio, and the slider is then redrawn from whatever
    /// the host reports back.
    /// </summary>
    private void FunOnChangeCameraFOV(float v)
    {
        ActionCameraFOVBL?.Invoke(v);

        InitUICameraFOVSlider();
    }

    /// <summary>
    /// Both the height slider and the text field are redrawn from the host's values, so they stay
    /// in step after a drag.
    /// </summary>
    private void FunOnChangeCameraHeight(float v)
    {
        ActionCameraHeightBL?.Invoke(v);

        InitUICameraHeightSlider();
        InitUICameraHeightInput();
    }

    private void InitEventInput()
    {
        input_camera_height.onEndEdit.AddListener(OnInputCameraHeightChange);
        input_exposure.onEndEdit.AddListener(OnInputExposureChange);
        input_fill_light.onEndEdit.AddListener(OnInputFillLightChange);
    }

    /// <summary>
    /// Clamps a fill-light fraction into the range [min_filllight, max_filllight], that is 0 to 1.
    /// </summary>
    private void CheckFillLight(ref float f)
    {
        if (f < 0)
        {
            f = 0;
        }

        if (f > 1)
        {
            f = 1;
        }
    }

    /// <summary>
    /// The input is parsed, made positive and rounded to whole percent, then compared with the
    /// stored fraction rounded to percent. For example, "45%" gives 0.45, "-20" gives 0.2, and
    /// "150" gives 1.5, which is clamped to 1. Text that does not parse is ignored.
    /// </summary>
    private void OnInputFillLightChange(string s)
    {
        if (project == null || project.render == null || project.render.light == null || project.render.light.filllight == null)
        {
            return;
        }

        // A trailing "%" is dropped, then the input is cut to at most 5 characters.
        s = s.Trim().TrimEnd('%');
        StringHelper.SubString(ref s, 5);

        float temp = 0;

        if (!float.TryParse(s, out temp))
        {
            return;
        }

        temp = Mathf.Abs(temp);

        int _value = Mathf.RoundToInt(temp);

        if (Mathf.RoundToInt(project.render.light.filllight.percentage * 100) == _value)
        {
            return;
        }

        float _v = _value / 100.0f;
        CheckFillLight(ref _v);

        project.render.light.filllight.percentage = _v;
        InitUIFillLight();
    }


    /// <summary>
    /// The last height in input-field units. Typing the same value again is ignored; the host's
    /// callback in InitUICameraHeightSlider also updates it.
    /// </summary>
    private float cut_height = -1;
    /// <summary>
    /// Input is cut to 5 characters and made positive, then divided by 1000 before going to the
    /// host: "1700" becomes 1.7.
    /// </summary>
    private void OnInputCameraHeightChange(string s)
    {
        StringHelper.SubString(ref s, 5);

        float temp = 0;

        if (!float.TryParse(s, out temp))
        {
            return;
        }

        temp = Mathf.Abs(temp);

        if (cut_height == temp)
        {
            return;
        }

        cut_height = temp;

        ActionCameraHeight?.Invoke(temp / 1000f);

        InitUICameraHeightSlider();
        InitUICameraHeightInput();
    }

    /// <summary>
    /// Input is cut to 5 characters, made positive and clamped: "25" becomes 20 and "0" becomes
    /// 0.01. An unchanged value is ignored; otherwise the slider and text are redrawn.
    /// </summary>
    private void OnInputExposureChange(string s)
    {
        StringHelper.SubString(ref s, 5);

        float temp = 0;

        if (!float.TryParse(s, out temp))
        {
            return;
        }

        temp = Mathf.Abs(temp);

        CheckExposure(ref temp);

        if (exposure == temp)
        {
            return;
        }

        exposure = temp;

        InitUIExposureSliderInput();
    }



    private void CheckExposure(ref float f)
    {
        if (f < 0.01f)
        {
            f = 0.01f;
        }

        if (f > 20)
        {
            f = 20;
        }
    }

    #endregion

    #region CallBack
    /// <summary>
    /// Plain delegate assignments, so running this again on every open replaces the handlers
    /// instead of adding more.
    /// </summary>
    private void InitEventCallBack()
    {
        group_goutu.ActionOnChangeType = FunActionOnChangeTypeGouTu;
        group_qxd.ActionOnChangeType = FunActionOnChangeTypeQXD;


        circle_slider_sun_horizontal_angle.ActionOnDrag = FunActionOnDragSunHorizontalAngle;
        circle_slider_sun_horizontal_angle.ActionSetText = FunActionActionSetTextSunHorizontalAngle;
        circle_slider_sun_position_angle.ActionOnDrag = FunActionOnDragSunPositionAngle;
        circle_slider_sun_position_angle.ActionSetText = FunActionActionSetTextSunPositionAngle;
    }

    /// <summary>
    /// The sun angle text callbacks do nothing, so the circle sliders get no custom label text from
    /// this panel.
    /// </summary>
    private void FunActionActionSetTextSunHorizontalAngle(float f, Text text)
    {
    }

    private void FunActionOnDragSunHorizontalAngle(float f)
    {
        ActionSunHorizontalAngle?.Invoke(f);
    }

    private void FunActionActionSetTextSunPositionAngle(float f, Text text)
    {
    }

    private void FunActionOnDragSunPositionAngle(float f)
    {
        ActionSunPositionAngle?.Invoke(f);
    }

    /// <summary>
    /// A new ratio also changes the legibility group, which is given the ratio, and the camera
    /// frame, so all three are refreshed.
    /// </summary>
    private void FunActionOnChangeTypeGouTu(Render.ResolutionyBLType i)
    {
        bl_type = i;

        InitUIGoupGouTu();
        InitUIGoupQXD();

        InitCameraRect();
    }

    private void FunActionOnChangeTypeQXD(Render.LegibilityType i)
    {
        legibity_type = i;

        InitUIGoupQXD();
    }
    #endregion

    #region 初始化
    /// <summary>
    /// Both public Init overloads wrap their data in a new Render.Project, so each call throws away
    /// the previous project and its fill-light settings.
    /// </summary>
    public void Init(SceneData data, Render.RenderType render_type, long material_id)
    {
        Render.Project project = new Render.Project();
        project.scene = data;

        Init(project, render_type, material_id);
    }

    /// <summary>
    /// 单品
    /// </summary>
    /// <param name="data"></param>
    /// <param name="render_type"></param>
    /// <param name="material_id"></param>
    public void Init(FCL data, Render.RenderType render_type, long material_id)
    {
        Render.Project project = new Render.Project();
        project.fcl = data;

        Init(project, render_type, material_id);
    }

    /// <summary>
    /// InitData runs before InitUI because InitUI may turn on a render-type toggle, and that
    /// toggle's listener reads the sky defaults.
    /// </summary>
    private void Init(Render.Project project, Render.RenderType render_type, long material_id)
    {
        //save
        this.project = project;
        this.render_type = render_type;
        this.material_id = material_id;

        InitData();
        InitUI();
    }

    /// <summary>
    /// Loads two fixed component IDs as the exterior and background sky defaults, and uses the
    /// currently active background's component as the starting sky.
    /// </summary>
    private void InitData()
    {
        com_sky_wj_default = ConfigDataManger.Instance.GetLocalComponentDicForID(202724);
        com_sky_bj_default = ConfigDataManger.Instance.GetLocalComponentDicForID(203397);
        com_sky = ConfigDataManger.Instance.GetLocalComponentDicForID(BackgroundManage.Instance.GetCurrID);
    }
    #endregion


    #region UI 界面

    /// <summary>
    /// Redraws the whole panel from the stored state, so it can run again after any change. Several
    /// steps pull their values from the host through ActionGet* delegates and do nothing until the
    /// host has set them.
    /// </summary>
    private void InitUI()
    {
        InitUIRenderTypeTog();//渲染类型
        InitUISYGTTypeTog();//视野构图
        InitUISkyWaiJingTypeTog();//天空外景白天夜景
        InitUIRenderTypeView();
        InitCameraRect();
        InitUIGoupGouTu();
        InitUIGoupQXD();
        InitSkyWJ();
        InitSkyBJ();
        InitSkyChoose();
        InitCameraPhysical();

        InitUICameraHeightSlider();
        InitUICameraHeightInput();
        InitUICameraFOVSlider();
        InitUIExposureSliderInput();

        InitUICircleSlider();
        InitUIFillLight();

        InitUIQJT();
    }

    /// <summary>
    /// Each refresh hides the panorama button, the open-list checkbox and the view list.
    /// </summary>
    private void InitUIQJT()
    {
        btn_qjjz_openlist.gameObject.SetActive(false);
        btn_qjjz.gameObject.SetActive(false);
        list_view.gameObject.SetActive(false);
    }

    private void InitUICircleSlider()
    {
        ActionGetSunHorizontalAngle?.Invoke(circle_slider_sun_horizontal_angle);
        ActionGetSunPositionAngle?.Invoke(circle_slider_sun_position_angle);
    }

    /// <summary>
    /// The host fills the slider and reports the current height; keeping it in cut_height makes a
    /// later identical text entry a no-op.
    /// </summary>
    private void InitUICameraHeightSlider()
    {
        ActionGetCameraHeightBL?.Invoke(slider_camera_height, (c) =>
        {
            this.cut_height = c;
        });
    }

    private void InitUICameraHeightInput()
    {
        ActionGetCameraHeight?.Invoke(input_camera_height);
    }

    private void InitUICameraFOVSlider()
    {
        ActionGetCameraFOVBL?.Invoke(slider_camera_fov);
    }

    /// <summary>
    /// Both controls come from exposure: 3.0 puts the slider at 0.45 and the text at "3.00".
    /// </summary>
    private void InitUIExposureSliderInput()
    {
        slider_exposure.value = GetExposureSliderValueByValue(exposure);

        input_exposure.text = exposure.ToString("f2");
    }

    /// <summary>
    /// The fill-light section is shown only when project.render.light.filllight exists. The
    /// percentage is shown rounded, so 0.456 reads "46%". Its parent and grandparent layouts are
    /// rebuilt at once, because showing or hiding the section changes their size.
    /// </summary>
    private void InitUIFillLight()
    {
        if (project == null || project.render == null || project.render.light == null || project.render.light.filllight == null)
        {
            tog_fill_light.isOn = false;
            obj_fill_light.SetActive(false);
        }
        else
        {
            tog_fill_light.isOn = true;
            obj_fill_light.SetActive(true);

            slider_fill_light.value = project.render.light.filllight.percentage;

            Color _show_color = Color.white;
            if (project.render.light.filllight.color != null)
            {
                _show_color = project.render.light.filllight.color.ToUnityEngineColor();
            }

            image_fill_light_color.color = _show_color;

            input_fill_light.text = Mathf.RoundToInt(project.render.light.filllight.percentage * 100) + "%";
        }

        LayoutRebuilder.ForceRebuildLayoutImmediate(obj_fill_light.transform.parent.GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(obj_fill_light.transform.parent.parent.GetComponent<RectTransform>());
    }

    /// <summary>
    /// 设置渲染类型
    /// </summary>
    private void InitUIRenderTypeTog()
    {
        switch (render_type)
        {
            case Render.RenderType.标准:
                tog_standard.isOn = true;
                break;
            case Render.RenderType.俯视:
                tog_lookdown.isOn = true;
                break;
            case Render.RenderType.全景:
                tog_panorama.isOn = true;
                break;
            default:
                break;
        }
    }

    //天空外景白天夜景
    private void InitUISkyWaiJingTypeTog()
    {
    }

    private void InitUISYGTTypeTog()
    {
        switch (sygt_type)
        {
            case SY_GT_Type.构图:
                tog_goutu.isOn = true;
                break;
            case SY_GT_Type.视野:
                tog_shiye.isOn = true;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 设置渲染类型界面内容
    /// </summary>
    private void InitUIRenderTypeView()
    {
        group_goutu.gameObject.SetActive(false);
        group_qxd.gameObject.SetActive(false);

        obj_camera_height.gameObject.SetActive(false);
        obj_camera_shiye.gameObject.SetActive(false);

        switch (render_type)
        {
            case Render.RenderType.标准:
                group_goutu.gameObject.SetActive(true);
                obj_camera_height.gameObject.SetActive(true);
                obj_camera_shiye.gameObject.SetActive(true);
                break;
            case Render.RenderType.俯视:
                group_goutu.gameObject.SetActive(true);
                obj_camera_shiye.gameObject.SetActive(true);
                break;
            case Render.RenderType.仰视:
                break;
            case Render.RenderType.全景:
                obj_camera_height.gameObject.SetActive(true);
                break;
            default:
                break;
        }

        LayoutRebuilder.ForceRebuildLayoutImmediate(group_qxd.transform.parent.GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(obj_camera_shiye.transform.parent.GetComponent<RectTransform>());
    }

    /// <summary>
    /// 设置摄像机出图框
    /// </summary>
    private void InitCameraRect()
    {
        Rect local_rect = Render.Help.GetCameraRect(GetResolutionyBLType(), 100f, 0f, 418f, 0f);

        ActionCameraRect?.Invoke(local_rect);
    }

    //构图
    private void InitUIGoupGouTu()
    {
        group_goutu.Init(GetResolutionyBLType());
    }

    /// <summary>
    /// The legibility group depends on the ratio and render type as well as the chosen legibility,
    /// so it is refreshed whenever any of them changes.
    /// </summary>
    private void InitUIGoupQXD()
    {
        group_qxd.Init(legibity_type, GetResolutionyBLType(), render_type, legis);
    }

    private void InitSkyWJ()
    {
    }

    private void InitSkyBJ()
    {
    }

    private void InitSkyChoose()
    {
    }

    private void InitCameraPhysical()
    {
        tog_camera_xz.isOn = b_camera_Physical;
    }
    #endregion

    #region 上传渲染
    /// <summary>
    /// Runs after the dialog with the user's name and legibility. It refuses projects with local
    /// components, opens LoadingView, and builds the request with the current render_type. Success
    /// plays the thumbnail animation before releasing the guard; failure releases it at once.
    /// </summary>
    private void DoRender(string d_name, Render.LegibilityType _legibity_type)
    {
        //生成数据播放插件
        Render.Project project = GetData();

        if (project != null && project.CheckHaveLocalCom())
        {
            SceneInterfaceFunHelper.UI.AlertText(152, 2);

            SetIsAddingRender(false);
            return;
        }

        UIMgr.Instance.Open("LoadingView", false, null);

        ReqCreateRenderTaskItem req = new ReqCreateRenderTaskItem();

        req.id = 0;

        req.name = d_name;

        req.resolution = (int)_legibity_type;

        //内部用 标准渲染云端可用
        if (App.Instance.isBeta)
        {
            req.degree = 2;
        }
        else
        {
            req.degree = 0;
        }

        req.render_type = (int)render_type;
        req.material_id = material_id;
        // The camera is read after GetData has run, so it holds whatever
        // ActionExtractCameraInfoAndLightInfo just wrote.
        var cameraInfo = project.render.camera;//获取的元数据
        //动态赋值
        req.settings = JsonHelper.ConvertJson<Render.SettingsClass>(GetSettingsClass(_legibity_type, cameraInfo));

        Render.Help.DoRender(req, project, (b) =>
        {
            if (b)
            {
                AnimationRenderSuccessful(() =>
                {
                    SetIsAddingRender(false);
                });
            }
            else
            {
                SetIsAddingRender(false);
            }
        });
    }

    /// <summary>
    /// The mask and the flag always change together, so the blocking overlay matches the submission
    /// guard.
    /// </summary>
    private void SetIsAddingRender(bool b)
    {
        obj_adding_render_mask.gameObject.SetActive(b);
        b_adding_render = b;
    }

    /// <summary>
    /// Only alpha is cleared, so the panel is left out of the screenshot while still blocking
    /// raycasts. The frame area is captured at 256×256. Any older thumbnail texture is destroyed,
    /// and running coroutines are stopped so a previous animation cannot overlap the new one.
    /// </summary>
    private void AnimationRenderSuccessful(Action call = null)
    {
        //获取截图
        Render.ResolutionyBLType type = GetResolutionyBLType();
        Rect local_rect = Render.Help.GetCameraRect(type, 100f, 0f, 418f, 0f);

        //出图框相对屏幕的外框
        Rect screen_rect = Render.Help.CameraRectToScreenRect(local_rect);

        //上传任务中关闭 渲染页面ui
        canvasGroup.alpha = 0;

        CaptureScreenCtl.Instance.CaptureScreen(screen_rect, new Vector2(256f, 256f), (texture) =>
        {
            canvasGroup.alpha = 1;

            if (image_show.texture != null)
            {
                DestroyImmediate(image_show.texture);
            }
            image_show.texture = texture;

            StopAllCoroutines();

            Rect uiTexRect = Render.Help.CameraRectToUIRect(local_rect);
            StartCoroutine(IEImageAnimation(uiTexRect, call));
        });
    }

    /// <summary>
    /// The thumbnail is placed over the render frame with rotation and scale reset, and stays
    /// visible for 0.3 s. Over 1 s it then shrinks to zero, moves to the target transform and turns
    /// 540° (one and a half turns). After that it is hidden, its texture destroyed, and the
    /// callback invoked.
    /// </summary>
    private IEnumerator IEImageAnimation(Rect renc_sp, Action call = null)
    {
        float w = renc_sp.width;
        float h = renc_sp.height;

        image_show.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, renc_sp.y, h);
        image_show.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, renc_sp.x, w);

        image_show.transform.eulerAngles = Vector3.zero;
        image_show.transform.localScale = Vector3.one;

        image_show.gameObject.GetComponent<CanvasGroup>().alpha = 1;

        yield return new WaitForSeconds(0.3f);

        image_show.transform.DOScale(0, 1);
        image_show.transform.DOMove(image_show_animation_tra_target.transform.position, 1);
        image_show.transform.DORotate(new Vector3(0, 0, 540), 1, RotateMode.LocalAxisAdd);

        yield return new WaitForSeconds(1);

        image_show.gameObject.GetComponent<CanvasGroup>().alpha = 0;

        DestroyImmediate(image_show.texture);

        call?.Invoke();
    }
    #endregion

    #region get data
    /// <summary>
    /// The order is camera and light from the host first, then the sky ID, then exposure. The
    /// result is the stored project itself, so each call overwrites those fields in place.
    /// </summary>
    private Render.Project GetData()
    {
        GetDataCameraInfoAndLightInfo();
        GetDataSkyID();
        GetDataExposure();
        return project;
    }

    //获取各个视图摄像机 灯光数据 
    private void GetDataCameraInfoAndLightInfo()
    {
        ActionExtractCameraInfoAndLightInfo?.Invoke(project.render, render_type);
    }

    private void GetDataExposure()
    {
        if (project == null)
        {
            return;
        }

        if (project.render == null)
        {
            return;
        }

        if (project.render.light == null)
        {
            return;
        }

        project.render.light.exposure = exposure;
    }

    //获取天空ID数据
    private void GetDataSkyID()
    {
        if (project == null)
        {
            return;
        }

        if (project.render == null)
        {
            return;
        }

        //默认内容
        project.render.bgid = BackgroundManage.Instance.GetCurrID;

        //选择内容
        if (com_sky != null)
        {
            project.render.bgid = com_sky.id;
        }
    }

    /// <summary>
    /// The output resolution is chosen from legibility and render mode; only the camera position is
    /// copied into the settings, not its rotation.
    /// </summary>
    private Render.SettingsClass GetSettingsClass(Render.LegibilityType _legibity_type, Render.CameraInfo cameraInfo)
    {
        Render.SettingsClass _settings = new Render.SettingsClass();

        GetResolutiony(_legibity_type, ref _settings.resolutionx, ref _settings.resolutiony);

        _settings.cameraX = cameraInfo.pos.x;
        _settings.cameraY = cameraInfo.pos.y;
        _settings.cameraZ = cameraInfo.pos.z;

        return _settings;
    }

    /// <summary>
    /// 全景 always uses the e_2_1 ratio, ignoring bl_type. Other render types leave resolutionx and
    /// resolutiony at whatever the new SettingsClass held.
    /// </summary>
    private void GetResolutiony(Render.LegibilityType _legibity_type, ref int resolutionx, ref int resolutiony)
    {
        switch (render_type)
        {
            case Render.RenderType.标准:
                Render.Help.GetResolutiony(render_type, bl_type, _legibity_type, ref resolutionx, ref resolutiony);
                break;
            case Render.RenderType.俯视:
                Render.Help.GetResolutiony(render_type, bl_type, _legibity_type, ref resolutionx, ref resolutiony);
                break;
            case Render.RenderType.全景:
                Render.Help.GetResolutiony(render_type, Render.ResolutionyBLType.e_2_1, _legibity_type, ref resolutionx, ref resolutiony);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Mirrors GetResolutiony: the user's ratio for 标准 and 俯视, e_2_1 for 全景, and e_16_9 for any
    /// other type.
    /// </summary>
    private Render.ResolutionyBLType GetResolutionyBLType()
    {
        switch (render_type)
        {
            case Render.RenderType.标准:
                return bl_type;
            case Render.RenderType.俯视:
                return bl_type;
            case Render.RenderType.全景:
                return Render.ResolutionyBLType.e_2_1;
            default:
                return Render.ResolutionyBLType.e_16_9;
        }
    }

    /// <summary>
    /// Linear interpolation over one segment, written only when s lies inside [s1, s2]. Shared end
    /// points give the same value from both segments, so the overlap is harmless.
    /// </summary>
    private void GetExposureValueBySliderValue(float s1, float s2, float v1, float v2, float s, ref float last)
    {
        if (s >= s1 && s <= s2)
        {
            last = v1 + (s - s1) / (s2 - s1) * (v2 - v1);
        }
    }

    /// <summary>
    /// Slider values outside 0–1 match no segment and return 1.0. For example, 0.8 gives 5 +
    /// (0.2/0.4)·15 = 12.5.
    /// </summary>
    private float GetExposureValueBySliderValue(float v)
    {
        float _last = 1.0f;
        GetExposureValueBySliderValue(expolsure_s1, expolsure_s2, expolsure_v1, expolsure_v2, v, ref _last);
        GetExposureValueBySliderValue(expolsure_s2, expolsure_s3, expolsure_v2, expolsure_v3, v, ref _last);
        GetExposureValueBySliderValue(expolsure_s3, expolsure_s4, expolsure_v3, expolsure_v4, v, ref _last);
        return _last;
    }

    /// <summary>
    /// The inverse of the curve segment above; it maps an exposure inside [v1, v2] back to a slider
    /// position.
    /// </summary>
    private void GetExposureSliderValueByValue(float s1, float s2, float v1, float v2, float v, ref float last)
    {
        if (v >= v1 && v <= v2)
        {
            last = s1 + (v - v1) / (v2 - v1) * (s2 - s1);
        }
    }

    /// <summary>
    /// Exposure 12.5 maps back to 0.6 + (7.5/15)·0.4 = 0.8. A value outside 0.01–20 matches no
    /// segment and gives slider 0.
    /// </summary>
    private float GetExposureSliderValueByValue(float v)
    {
        float _last = 0;
        GetExposureSliderValueByValue(expolsure_s1, expolsure_s2, expolsure_v1, expolsure_v2, v, ref _last);
        GetExposureSliderValueByValue(expolsure_s2, expolsure_s3, expolsure_v2, expolsure_v3, v, ref _last);
        GetExposureSliderValueByValue(expolsure_s3, expolsure_s4, expolsure_v3, expolsure_v4, v, ref _last);
        return _last;
    }
    #endregion


    #region 滑动条数值曲线
    /// <summary>
    /// Three linear segments: slider 0–0.3 covers exposure 0.01–1, 0.3–0.6 covers 1–5, and 0.6–1
    /// covers 5–20. This gives fine control near 1 and coarse steps at the bright end.
    /// </summary>
    private const float expolsure_s1 = 0;
    private const float expolsure_s2 = 0.3f;
    private const float expolsure_s3 = 0.6f;
    private const float expolsure_s4 = 1f;

    private const float expolsure_v1 = 0.01f;
    private const float expolsure_v2 = 1.0f;
    private const float expolsure_v3 = 5.0f;
    private const float expolsure_v4 = 20f;
    #endregion

    /// <summary>
    /// A saved viewpoint: a name plus camera position and rotation, carried in the view list and
    /// passed to ActionAddViewData and ActionCameraJumpView handlers.
    /// </summary>
    public class JieTuView
    {
        public string jietuname;
        public Vector3 pos_m;
        public Quaternion q;
    }
}
