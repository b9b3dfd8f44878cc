/*
 * Runs the plate editor screen. It sits between the on-screen widgets and a PlateController: panel
 * edits, toolbar clicks and keyboard shortcuts go to the controller, and the panels are rebuilt
 * whenever the controller reports a new selection state. OnOpen sets up rendering, the key poller
 * and every event binding. One of the Init overloads then loads a plate and decides which close
 * button appears. The view keeps the current 2D/3D mode plus the latest 2D and 3D state and
 * selected object, and InitUI redraws the panels from those stored values. Closing either hands
 * the edited plate to the caller's callback or leaves model show, and OnClose and OnDestroy undo
 * the rendering and scene setup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BelraDor;
using DG.Tweening;
using DrawObjs;
using Data.Common;
using Data.House;
using ModelClass;

public class PlateEditorView : UIBase
{
    #region 属性
    /// <summary>
    /// Set by every Init overload. The two overloads that take callbacks store the caller's
    /// delegate, and the two without callbacks set it to null. While it is null, both close buttons
    /// exit model show and restore hidden UI instead of returning a plate.
    /// </summary>
    private System.Action<Data.Plate.CPlate> ActionOnClose;
    [SerializeField] GameObject obj_ios_hide;
    #endregion

    #region 字段
    /// <summary>
    /// 编辑器控制器
    /// </summary>
    [SerializeField] PlateController controller;
    /// <summary>
    /// Receives the array preview callbacks (close, rect change, ring change) and the 2D/3D view
    /// switch directly, without going through the controller.
    /// </summary>
    [SerializeField] CustomPlateGLMng gl;
    /// <summary>
    /// Used by Show and Hide, which change visibility and click handling while the GameObject stays
    /// active.
    /// </summary>
    [SerializeField] CanvasGroup canvasGroup;
    /// <summary>
    /// Right-hand panel holding the draw tools, the 2D/3D view toggle and the product list whose
    /// click and drag-end events are forwarded to the controller.
    /// </summary>
    [SerializeField] UIPlateRight right;
    [SerializeField] UIPlateTopCtrlGroup topgroup;
    /// <summary>
    /// Command group for the current selection. Its button presses arrive in OnClickChooseGroup,
    /// and InitChooseObjInfo chooses which commands it offers for each object type.
    /// </summary>
    [SerializeField] UIPlateChooseCtrlGroup choosegroup;
    /// <summary>
    /// Info panel that shows and edits the values of the selected 2D object. Each of its change
    /// callbacks is bound in InitEvent to a forwarding method below.
    /// </summary>
    [SerializeField] PlateObjInfo chooseInfo;

    /// <summary>
    /// Its click is routed to OnClickIcon, which asks the controller to change fill-screen mode.
    /// </summary>
    [SerializeField] UIInputEvent uievent_icon;

    #region 渲染相关
    /// <summary>
    /// Only one of the two close buttons is active at a time; InitClose chooses it from the Init
    /// overload that was used.
    /// </summary>
    [SerializeField] UnityEngine.UI.Button btn_close_gou;
    [SerializeField] UnityEngine.UI.Button btn_close_cha;
    /// <summary>
    /// The save, save-as and ChuTu buttons are bound straight to controller methods in InitEvent,
    /// with no wrapper in this view.
    /// </summary>
    [SerializeField] UnityEngine.UI.Button btn_save;
    [SerializeField] UnityEngine.UI.Button btn_save_as;
    [SerializeField] UnityEngine.UI.Button btn_chutu;
    //渲染相机
    [SerializeField] UnityEngine.Camera camera23;
    //渲染灯光
    [SerializeField] UnityEngine.Light _light2D;
    /// <summary>
    /// Both lights go into effectdata together with camera23, and DestroyObjs destroys all three.
    /// </summary>
    [SerializeField] UnityEngine.Light _light3DMY;
    /// <summary>
    /// Created in OnOpen and polled in every LateUpdate. It is null until the view has been opened,
    /// which is why LateUpdate checks it first.
    /// </summary>
    private InputKeyEvent input_key_event;
    /// <summary>
    /// Current camera mode. FunActionView2D and FunActionView3D act only when it differs from the
    /// request, and InitUI chooses the 2D or 3D panel rebuild from it.
    /// </summary>
    private PlateViewType viewType;
    /// <summary>
    /// Last 2D state and selected object reported by the controller. They are kept so the 2D panels
    /// can be rebuilt from them after switching back from the 3D view.
    /// </summary>
    private PlateState2D state2d;
    private DrawObjs.DrawObj2Dnew obj2d;
    /// <summary>
    /// Last 3D state and object reported by the controller, read by InitUI3D.
    /// </summary>
    private PlateState3D state3d;
    private DrawObjs.DrawObj obj3d;
    /// <summary>
    /// Rendering setup built in OnOpen around camera23 and both lights. It is passed to Effect2D or
    /// Effect3D on every view switch and removed from EffectMng in OnClose.
    /// </summary>
    public RP_Effect.EffectData effectdata { get; private set; }
    #endregion
    #endregion

    #region 方法
    void Start()
    {

    }

    /// <summary>
    /// Clearing the close callback first means this view can no longer call back into its caller
    /// during or after teardown.
    /// </summary>
    void OnDestroy()
    {
        ActionOnClose = null;
        // Removes the detached camera, both lights and the controller's managers.
        DestroyObjs();
    }

    //键盘检测事件
    void LateUpdate()
    {
        // Null until OnOpen runs, so key polling only starts once the view has been opened.
        if (input_key_event != null)
        {
            input_key_event.CheckEvents();
        }
    }

    /// <summary>
    /// 编辑界面相关被动态申请出来的对象，需要在这里释放掉资源
    /// </summary>
    private void DestroyObjs()
    {
        //显示UI的摄像机删除
        if (camera23 != null)
        {
            // InitComponents unparents this camera, so destroying the view's own hierarchy would
            // not remove it; it has to be destroyed explicitly here.
            Destroy(camera23.gameObject);
        }
        //显示UI的灯光删除
        if (_light2D != null)
        {
            // Destroying the light's GameObject rather than the component removes the whole object
            // along with any children.
            Destroy(_light2D.gameObject);
        }
        //显示UI的灯光删除
        if (_light3DMY != null)
        {
            Destroy(_light3DMY.gameObject);
        }
        //经理类的释放
        DestroyMng();
    }

    /// <summary>
    /// 经理类释放
    /// </summary>
    private void DestroyMng()
    {
        // Guarded because the serialized reference may be unassigned.
        if (controller != null)
        {
            controller.DestroyMng();
        }
    }

    #region ooverride
    /// <summary>
    /// Order matters here: input_key_event has to exist before InitEvent runs, because InitEvent
    /// ends by filling that object's key callbacks.
    /// </summary>
    public override void OnOpen()
    {
        base.OnOpen();
        input_key_event = new InputKeyEvent();
        //渲染设置
        effectdata = new RP_Effect.EffectData(RP_Effect.EffectSceneType.plate, camera23, _light2D, _light3DMY, null);
        // Starts in the 2D rendering setup with the same six flags FunActionView2D uses, so a
        // later switch back to 2D restores the same look.
        RP_Effect.EffectMng.Instance.Effect2D(effectdata, true, true, true, true, true, true);
        // Selection in the shared model viewer is switched off while the editor is open; OnClose
        // sets it back to Click.
        ModelViewer.ActivateModelViewer.SetModelSelectType(ModelViewer.ModelSelectType.None);
        // Model show is entered with this view's camera. The close handlers call ExitModelShow
        // only when no close callback was supplied.
        App.Instance.EnterModelShow(false, camera23);
        InitComponents();
        InitEvent();

        // Subscribed here and removed in OnClose, so the handler count on ChangeScreenSize stays
        // balanced only when each open is followed by a close.
        ScreenAdaptEvent.Instance.ChangeScreenSize += UILableBase.UpdateCurentScreenSize;
    }

    /// <summary>
    /// Reverses the global changes made in OnOpen. The effect removal uses ?. so a missing
    /// EffectMng instance does not stop the close.
    /// </summary>
    public override void OnClose()
    {
        base.OnClose();
        ModelViewer.ActivateModelViewer.SetModelSelectType(ModelViewer.ModelSelectType.Click);
        ScreenAdaptEvent.Instance.ChangeScreenSize -= UILableBase.UpdateCurentScreenSize;
        RP_Effect.EffectMng.Instance?.Remove(effectdata);
    }

    public override void OnForceClose()
    {

    }
    #endregion

    #region UIView的方法
    /// <summary>
    /// 显示界面
    /// </summary>
    private void Show()
    {
        // Changing alpha alone would leave the invisible panel still catching clicks, so
        // blocksRaycasts is toggled together with it.
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;
    }

    /// <summary>
    /// 隐藏界面
    /// </summary>
    private void Hide()
    {
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;
    }

    /// <summary>
    /// 初始化界面
    /// </summary>
    /// <param name="length">长</param>
    /// <param name="width">宽</param>
    /// <param name="thickness">厚</param>
    public void Init(int length, int width, int thickness, System.Action<Data.Plate.CPlate> ActionOnChange, System.Action<Data.Plate.CPlate> ActionOnClose, long? tid = null)
    {
        // Caller-supplied variant: the close callback is kept, and ActionOnChange plus the
        // optional tid go to the controller with the new dimensions.
        this.ActionOnClose = ActionOnClose;
        if (controller != null)
        {
            controller.Init(length, width, thickness, ActionOnChange, tid);
        }

        // Undo and redo buttons are refreshed right after loading so they match the controller's
        // history for the plate just loaded.
        topgroup?.UpdateUndoRedu(controller.CheckCanChexiao(), controller.CheckCanHuanyuan());
        // true shows btn_close_gou, which closes without a prompt and passes the result to
        // ActionOnClose.
        InitClose(true);
    }

    /// <summary>
    /// Same flow as the dimension overload above, but starts from an existing plate object instead
    /// of new dimensions.
    /// </summary>
    public void Init(Data.Plate.CPlate data, System.Action<Data.Plate.CPlate> ActionOnChange, System.Action<Data.Plate.CPlate> ActionOnClose, long? tid = null)
    {
        this.ActionOnClose = ActionOnClose;
        if (controller != null)
        {
            controller.Init(data, ActionOnChange, tid);
        }

        topgroup?.UpdateUndoRedu(controller.CheckCanChexiao(), controller.CheckCanHuanyuan());
        InitClose(true);

    }

    /// <summary>
    /// Standalone variant without callbacks. Closing then exits model show instead of returning a
    /// plate, and the cha button with its confirmation dialog is shown.
    /// </summary>
    public void Init(int length, int width, int thickness)
    {
        this.ActionOnClose = null;
        if (controller != null)
        {
            controller.Init(length, width, thickness);
        }

        topgroup?.UpdateUndoRedu(controller.CheckCanChexiao(), controller.CheckCanHuanyuan());
        InitClose(false);
    }


    /// <summary>
    /// Loads from a BasicComponent configuration, with the same standalone close behaviour as the
    /// overload above.
    /// </summary>
    public void Init(BasicComponent fclConfig)
    {
        this.ActionOnClose = null;
        if (controller != null)
        {
            controller.Init(fclConfig);
        }

        topgroup?.UpdateUndoRedu(controller.CheckCanChexiao(), controller.CheckCanHuanyuan());
        InitClose(false);
    }
    #endregion

    #region 初始化
    /// <summary>
    /// 初始化需要的组件
    /// </summary>
    private void InitComponents()
    {
        // Detaching the camera from the UI hierarchy frees its transform from the view's parent.
        // Its scale is then reset to one so it carries no scale left over from that parent.
        camera23.transform.parent = null;
        camera23.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// An assigned controller is the only condition for shortcuts; the handlers still use ?. on the
    /// controller after this check.
    /// </summary>
    private bool CheckCanInputKey()
    {
        if (controller == null)
        {
            return false;
        }

        return true;
    }

    //初始化按键
    private void InitEventInputKey()
    {
        // Every slot of the InputKeyEvent is overwritten, so any handler bound there earlier is
        // replaced rather than added to.
        input_key_event.ActionInputKey_A_or_LeftArrow = FunActionInputKey_A_or_LeftArrow;
        input_key_event.ActionInputKey_D_or_RightArrow = FunActionInputKey_D_or_RightArrow;
        input_key_event.ActionInputKey_W_or_UpArrow = FunActionInputKey_W_or_UpArrow;
        input_key_event.ActionInputKey_S_or_DownArrow = FunActionInputKey_S_or_DownArrow;
        input_key_event.ActionInputKey_Q = FunActionInputKey_Q;
        input_key_event.ActionInputKey_E = FunActionInputKey_E;
        input_key_event.ActionInputKey_Z = FunActionInputKey_Z;
        input_key_event.ActionInputKey_C = FunActionInputKey_C;
        input_key_event.ActionInputKeyDown_R = FunActionInputKeyDown_R;
        input_key_event.ActionInputKeyDown_F = FunActionInputKeyDown_F;
        input_key_event.ActionInputKeyDown_G = FunActionInputKeyDown_G;
        input_key_event.ActionInputKeyDown_Escape = FunActionInputKeyDown_Escape;
        input_key_event.ActionInputKeyDown_Delete = FunActionInputKeyDown_Delete;
        input_key_event.ActionInputKey_Control_KeyDown_Z = FunActionInputKey_Control_KeyDown_Z;
        input_key_event.ActionInputKey_Control_KeyDown_Y = FunActionInputKey_Control_KeyDown_Y;
        input_key_event.ActionInputKey_Control_KeyDown_C = FunActionInputKey_Control_KeyDown_C;

    }
    public void FunActionInputKey_A_or_LeftArrow()
    {


    }
    public void FunActionInputKey_D_or_RightArrow()
    {

    }
    public void FunActionInputKey_W_or_UpArrow()
    {

    }
    public void FunActionInputKey_S_or_DownArrow()
    {

    }
    public void FunActionInputKey_Q()
    {

    }
    public void FunActionInputKey_E()
    {

    }
    public void FunActionInputKey_Z()
    {

    }
    public void FunActionInputKey_C()
    {

    }
    public void FunActionInputKeyDown_R()
    {
        if (!CheckCanInputKey())
        {
            return;
        }
        // R runs CtrlFuWei, the same command as the top group's FW button.
        controller?.CtrlFuWei();
    }
    public void FunActionInputKeyDown_F()
    {

    }
    public void FunActionInputKeyDown_G()
    {
        if (!CheckCanInputKey())
        {
            return;
        }
        // G toggles between the 2D and 3D views.
        FunActionChangeViewKeyG();
    }

    //独立成方法
    void FunActionChangeViewKeyG()
    {
        // The switch is refused while the controller for the current view reports b_active false.
        // The change is requested through right.SetView, not through FunActionView2D or
        // FunActionView3D directly.
        if (viewType == PlateViewType.e_3d)
        {
            if (!controller.GetPlateController3D().b_active)
            {
                return;
            }
            right.SetView(PlateViewType.e_2d);
        }
        else
        {
            if (!controller.GetPlateController2D().b_active)
            {
                return;
            }
            right.SetView(PlateViewType.e_3d);
        }
    }

    public void FunActionInputKeyDown_Escape()
    {
        if (!CheckCanInputKey())
        {
            return;
        }
        // Escape asks the controller to cancel the current operation.
        controller?.CtrlCancel();
    }

    public void FunActionInputKeyDown_Delete()
    {
        if (!CheckCanInputKey())
        {
            return;
        }
        // Delete runs the same controller command as the choose group's shanchu entry.
        controller?.CtrlDelete();
    }

    public void FunActionInputKey_Control_KeyDown_Z()
    {
        if (!CheckCanInputKey())
        {
            return;
        }
        // Ctrl+Z and Ctrl+Y run the same CtrlCheXiao and CtrlHuanYuan commands as the top group's
        // CX and HY buttons.
        controller?.CtrlCheXiao();
    }
    public void FunActionInputKey_Control_KeyDown_Y()
    {
        if (!CheckCanInputKey())
        {
            return;
        }
        controller?.CtrlHuanYuan();
    }
    public void FunActionInputKey_Control_KeyDown_C()
    {
        if (!CheckCanInputKey())
        {
            return;
        }
        // Ctrl+C runs the same CtrlCopy as the choose group's copy entry.
        controller?.CtrlCopy();
    }

    /// <summary>
    /// 初始化按钮事件
    /// </summary>
    private void InitEvent()
    {
        // Expects every serialized reference used below to be assigned. AddListener appends, so
        // each call adds another listener per button, whereas the Action fields below are replaced
        // outright.
        btn_save.onClick.AddListener(controller.SaveScheme);
        btn_save_as.onClick.AddListener(controller.SaveAsScheme);
        btn_chutu.onClick.AddListener(controller.ChuTu);

        // The right panel reports draw-tool choices, view-toggle clicks and product clicks or
        // drops; each is sent on to a method of this view.
        right.Action2DStateDraw = FunAction2DStateDraw;
        right.ActionView2D = FunActionView2D;
        right.ActionView3D = FunActionView3D;
        right.ActionDragProductEnd = FunActionDragProductEnd;
        right.ActionClickProduct = FunActionClickProduct;
        //事件绑定
        controller.OnActionChangeHouseData = FunOnActionChangeHouseData;
        controller.OnActionChangeStateChoose2D = FunOnActionChangeStateChoose2D;
        controller.OnActionChangeStateChoose3D = FunOnActionChangeStateChoose3D;

        // Chamfer settings and plate size edits from the info panel go to the controller's
        // matching setters.
        chooseInfo.ActionOnChangeChamferingType = FunActionOnChangeChamferingType;
        chooseInfo.ActionOnChangeChamferingArcR = FunActionOnChangeChamferingArcR;
        chooseInfo.ActionOnChangeChamferingArcNum = FunActionOnChangeChamferingArcNum;
        chooseInfo.ActionOnChangeChamferingUnArcR = FunActionOnChangeChamferingUnArcR;
        chooseInfo.ActionOnChangeChamferingUnArcNum = FunActionOnChangeChamferingUnArcNum;
        chooseInfo.ActionOnChangeChamferingCutPL = FunActionOnChangeChamferingCutPL;
        chooseInfo.ActionOnChangeChamferingCutNL = FunActionOnChangeChamferingCutNL;
        chooseInfo.ActionOnChangeChamferingOrthogonalPL = FunActionOnChangeChamferingOrthogonalPL;
        chooseInfo.ActionOnChangeChamferingOrthogonalNL = FunActionOnChangeChamferingOrthogonalNL;
        chooseInfo.ActionOnChangePlateLength = FunActionOnChangePlateLength;
        chooseInfo.ActionOnChangePlateWidth = FunActionOnChangePlateWidth;
        chooseInfo.ActionOnChangePlateThickness = FunActionOnChangePlateThickness;

        // Edits for a single hole: start/end extents, position, size, pivot, side offsets and
        // anchors.
        chooseInfo.ActionOnChangeHoleStartX = FunActionOnChangeHoleStartX;
        chooseInfo.ActionOnChangeHoleEndX = FunActionOnChangeHoleEndX;
        chooseInfo.ActionOnChangeHoleStartY = FunActionOnChangeHoleStartY;
        chooseInfo.ActionOnChangeHoleEndY = FunActionOnChangeHoleEndY;
        chooseInfo.ActionOnChangeHolePosX = FunActionOnChangeHolePosX;
        chooseInfo.ActionOnChangeHolePosY = FunActionOnChangeHolePosY;
        chooseInfo.ActionOnChangeHoleLength = FunActionOnChangeHoleLength;
        chooseInfo.ActionOnChangeHoleWidth = FunActionOnChangeHoleWidth;
        chooseInfo.ActionOnChangeHolePivotX = FunActionOnChangeHolePivotX;
        chooseInfo.ActionOnChangeHolePivotY = FunActionOnChangeHolePivotY;
        chooseInfo.ActionOnChangeHoleTop = FunActionOnChangeHoleTop;
        chooseInfo.ActionOnChangeHoleBottom = FunActionOnChangeHoleBottom;
        chooseInfo.ActionOnChangeHoleLeft = FunActionOnChangeHoleLeft;
        chooseInfo.ActionOnChangeHoleRight = FunActionOnChangeHoleRight;
        chooseInfo.ActionOnChangeAnchor = FunActionOnChangeAnchor;
        chooseInfo.ActionOnChangePointAnchor = FunActionOnChangePointAnchor;
        //孔阵列
        chooseInfo.ActionOnChangeHoleWholeBLX = FunActionOnChangeHoleWholeBLX;
        chooseInfo.ActionOnChangeHoleWholeBLY = FunActionOnChangeHoleWholeBLY;
        chooseInfo.ActionOnChangeHoleWholePosX = FunActionOnChangeHoleWholePosX;
        chooseInfo.ActionOnChangeHoleWholePosY = FunActionOnChangeHoleWholePosY;
        chooseInfo.ActionOnChangeHoleWholeLength = FunActionOnChangeHoleWholeLength;
        chooseInfo.ActionOnChangeHoleWholeWidth = FunActionOnChangeHoleWholeWidth;
        chooseInfo.ActionOnChangeHoleWholeAngel = FunActionOnChangeHoleWholeAngel;
        chooseInfo.ActionOnChangeHoleWholeJX_O = FunActionOnChangeHoleWholeJX_O;
        chooseInfo.ActionOnChangeHoleWholeJX_ZDBX_Num = FunActionOnChangeHoleWholeJX_ZDBX_Num;
        chooseInfo.ActionOnChangeHoleWholeLineType = FunActionOnChangeHoleWholeLineType;
        chooseInfo.ActionOnChangeHoleWholeAnchor = FunActionOnChangeHoleWholeAnchor;
        // Rect and ring array creation go to the controller, while the array close and change
        // callbacks go to gl.
        chooseInfo.ActionRectArray = FunActionRectArray;
        chooseInfo.ActionRingArray = FunActionRingArray;
        chooseInfo.ActionClose = FunActionCloseArray;
        chooseInfo.ActionRectArrayChange = FunActionRectArrayChange;
        chooseInfo.ActionRingArrayChange = FunActionRingArrayChange;
        chooseInfo.ActionOnChangeHoleZhenLieItemHide = FunActionOnChangeHoleZhenLieItemHide;
        chooseInfo.ActionOnChangeHoleZhenLieItemPosX = FunActionOnChangeHoleZhenLieItemPosX;
        chooseInfo.ActionOnChangeHoleZhenLieItemPosY = FunActionOnChangeHoleZhenLieItemPosY;
        chooseInfo.ActionOnChangeHoleZhenLieItemAngle = FunActionOnChangeHoleZhenLieItemAngle;
        chooseInfo.ActionOnChangeHoleZhenLieItemZoom = FunActionOnChangeHoleZhenLieItemZoom;

        chooseInfo.ActionOnChangeLineType = FunActionOnChangeLineType;

        // Top group buttons are bound directly to controller methods, so unlike the keyboard
        // shortcuts they do not pass through CheckCanInputKey.
        topgroup.OnClick_FW = controller.CtrlFuWei;
        topgroup.OnClick_CX = controller.CtrlCheXiao;
        topgroup.OnClick_HY = controller.CtrlHuanYuan;
        topgroup.OnChange_BC = controller.CtrlBiaoChi;
        topgroup.OnClick_Mirror = controller.CtrlMirror;
        topgroup.OnClick_FanZhuan = controller.CtrlFanZhuan;
        topgroup.OnClick_JieTu = controller.CtrlJieTu;
        topgroup.OnClick_Clear = controller.CtrlClear;

        choosegroup.OnClick = OnClickChooseGroup;

        controller.OnHistory = FunOnHistory;

        uievent_icon.ActionClick = OnClickIcon;
        btn_close_gou.onClick.AddListener(FunOnClickCloseGou);
        btn_close_cha.onClick.AddListener(FunOnClickCloseCha);

        // Runs last because it fills the InputKeyEvent created in OnOpen.
        InitEventInputKey();
    }

    /// <summary>
    /// Hole-array edits from the info panel pass straight through to the controller; the ?. makes
    /// each one a no-op without a controller.
    /// </summary>
    void FunActionOnChangeHoleWholeBLX(float f)
    {
        controller?.FunActionOnChangeHoleWholeBLX(f);
    }

    void FunActionOnChangeHoleWholeBLY(float f)
    {
        controller?.FunActionOnChangeHoleWholeBLY(f);
    }

    void FunActionOnChangeHoleWholePosX(float f)
    {
        controller?.FunActionOnChangeHoleWholePosX(f);
    }

    void FunActionOnChangeHoleWholePosY(float f)
    {
        controller?.FunActionOnChangeHoleWholePosY(f);
    }

    /// <summary>
    /// Length, width and angle arrive as int, unlike the float BLX, BLY and position values above.
    /// </summary>
    void FunActionOnChangeHoleWholeLength(int f)
    {
        controller?.FunActionOnChangeHoleWholeLength(f);
    }

    void FunActionOnChangeHoleWholeWidth(int f)
    {
        controller?.FunActionOnChangeHoleWholeWidth(f);
    }
    void FunActionOnChangeHoleWholeAngel(int f)
    {
        controller?.FunActionOnChangeHoleWholeAngel(f);
    }

    void FunActionOnChangeHoleWholeJX_O(int f)
    {
        // Forwards to the controller's FunActionOnChangeHoleWholeWJX_O.
        controller?.FunActionOnChangeHoleWholeWJX_O(f);
    }
    void FunActionOnChangeHoleWholeJX_ZDBX_Num(int f)
    {
        controller?.FunActionOnChangeHoleWholeJX_ZDBX_Num(f);
    }
    void FunActionOnChangeHoleWholeLineType(EnumLineType t)
    {
        controller?.FunActionOnChangeHoleWholeLineType(t);
    }
    /// <summary>
    /// Both anchor coordinates arrive together and are forwarded in one call.
    /// </summary>
    void FunActionOnChangeHoleWholeAnchor(float ax, float ay)
    {
        controller?.FunActionOnChangeHoleWholeAnchor(ax, ay);
    }

    /// <summary>
    /// Passes mirror, lie, hang and the two margins to the controller unchanged.
    /// </summary>
    void FunActionRectArray(int mirror, int lie, int hang, int lie_magin, int hang_magin)
    {
        controller?.FunActionRectArray(mirror, lie, hang, lie_magin, hang_magin);
    }
    /// <summary>
    /// Forwards to the controller's FunFunActionRingArray with mirror, r and n unchanged.
    /// </summary>
    void FunActionRingArray(int mirror, int r, int n)
    {
        controller?.FunFunActionRingArray(mirror, r, n);
    }
    /// <summary>
    /// Per-item edits for a single member of an array: hide flag, position, angle and zoom.
    /// </summary>
    void FunActionOnChangeHoleZhenLieItemHide(bool b)
    {
        controller?.FunActionOnChangeHoleZhenLieItemHide(b);
    }
    void FunActionOnChangeHoleZhenLieItemPosX(int i)
    {
        controller?.FunActionOnChangeHoleZhenLieItemPosX(i);
    }
    void FunActionOnChangeHoleZhenLieItemPosY(int i)
    {
        controller?.FunActionOnChangeHoleZhenLieItemPosY(i);
    }
    void FunActionOnChangeHoleZhenLieItemAngle(int i)
    {
        controller?.FunActionOnChangeHoleZhenLieItemAngle(i);
    }
    void FunActionOnChangeHoleZhenLieItemZoom(int i)
    {
        controller?.FunActionOnChangeHoleZhenLieItemZoom(i);
    }

    /// <summary>
    /// Line type edit for the selected line, forwarded as given.
    /// </summary>
    void FunActionOnChangeLineType(EnumLineType i)
    {
        controller?.FunActionOnChangeLineType(i);
    }
    
    /// <summary>
    /// These three array callbacks go to gl instead of the controller.
    /// </summary>
    void FunActionCloseArray()
    {
        gl.FunActionCloseArray();
    }
    void FunActionRectArrayChange(int mirror, int lie, int hang, int lie_magin, int hang_magin)
    {
        gl.FunActionRectArrayChange(mirror, lie, hang, lie_magin, hang_magin);
    }
    void FunActionRingArrayChange(int mirror, int r, int n)
    {
        gl.FunActionRingArrayChange(mirror, r, n);
    }

    /// <summary>
    /// The anchor is given as min/max bounds on both axes, while the point anchor below is a single
    /// x/y pair.
    /// </summary>
    void FunActionOnChangeAnchor(float minx, float maxx, float miny, float maxy)
    {
        controller?.FunActionOnChangeAnchor(minx, maxx, miny, maxy);
    }

    void FunActionOnChangePointAnchor(float x, float y)
    {
        controller?.FunActionOnChangePointAnchor(x, y);
    }


    /// <summary>
    /// 界面中点击关闭按钮
    /// </summary>
    private void FunOnClickCloseGou()
    {
        // With a caller callback, the edited plate is returned. The callback gets null when there
        // is no plate or when CheckIsClear reports it empty, so the caller can tell an empty
        // result from a real plate. Without a callback, the editor leaves model show and shows the
        // hidden UI again.
        if (ActionOnClose != null)
        {
            Data.Plate.CPlate p = null;
            // Each link of controller.mng.info is checked, so a partly set-up controller yields
            // null rather than an exception.
            if (controller != null && controller.mng != null && controller.mng.info != null)
            {
                p = controller.mng.info.data;
            }
            if (p == null || p.CheckIsClear())
            {
                ActionOnClose?.Invoke(null);
            }
            else
            {
                ActionOnClose?.Invoke(p);
            }
        }
        else
        {
            App.Instance.ExitModelShow();
            UIMgr.Instance.ShowAllHide();
        }
        // The view is closed by name in both branches, after the callback or the model-show exit
        // has run.
        UIMgr.Instance.Close("PlateEditorView");
    }

    void FunOnClickCloseCha()
    {
        // Asks for confirmation first, with the dialog text taken from language entry "126";
        // nothing happens until the user answers.
        UIMgr.Instance.Open("AffirmFrameView", false, (obj) =>
        {
            AffirmFrameView affirmFrameView = obj.GetComponent<AffirmFrameView>();
            affirmFrameView.SetInit(MultilingualManage.Instance.GetLanguageValueForID("126"), (bool b) =>
            {
                // Only a true answer closes. A false answer leaves the editor open with nothing
                // changed.
                if (b)
                {
                    if (ActionOnClose != null)
                    {
                        Data.Plate.CPlate p = null;
                        if (controller != null && controller.mng != null && controller.mng.info != null)
                        {
                            p = controller.mng.info.data;
                        }
                        // Unlike the gou button, the plate is passed as found here, without the
                        // CheckIsClear test.
                        ActionOnClose?.Invoke(p);
                    }
                    else
                    {
                        App.Instance.ExitModelShow();
                        UIMgr.Instance.ShowAllHide();
                    }

                    UIMgr.Instance.Close("PlateEditorView");
                }
            });

        });
    }
    private void OnClickIcon()
    {
        if (controller == null)
        {
            return;
        }
        // Without a controller the click is ignored; otherwise the controller changes its
        // fill-screen mode.
        controller.ChangeFillScreen();

    }

    private void FunOnHistory(Data.Plate.CPlate temp)
    {
        // A null snapshot is ignored. Otherwise the controller restores it and the undo/redo
        // buttons are refreshed from the controller's updated history.
        if (temp == null)
        {
            return;
        }
        if (controller == null)
        {
            return;
        }

        controller?.ReturnHistory(temp);

        if (topgroup == null)
        {
            return;
        }
        topgroup?.UpdateUndoRedu(controller.CheckCanChexiao(), controller.CheckCanHuanyuan());

    }

    /// <summary>
    /// 选择集组的点击
    /// </summary>
    /// <param name="t"></param>
    private void OnClickChooseGroup(HouseSceneCtrlGroupType t)
    {
        if (controller == null)
        {
            return;
        }
        // Each listed enum value maps to one controller command; values not listed here are
        // ignored.
        switch (t)
        {
            case HouseSceneCtrlGroupType.shanchu:
                controller.CtrlDelete();
                break;
            case HouseSceneCtrlGroupType.rotate:
                controller.CtrlRotate();
                break;
            case HouseSceneCtrlGroupType.copy:
                controller.CtrlCopy();
                break;
            case HouseSceneCtrlGroupType.uv_fill:
                controller.CtrlFillUV();
                break;
            case HouseSceneCtrlGroupType.un_uv_fill:
                controller.CtrlUnFillUV();
                break;
            case HouseSceneCtrlGroupType.zhenlie:
                controller.CtrlZhenLie();
                break;
            case HouseSceneCtrlGroupType.zhenlie_dasan:
                controller.CtrlZhenLieDaSan();
                break;
            case HouseSceneCtrlGroupType.zhenlie_delete:
                controller.CtrlDeleteZhenLie();
                break;
            case HouseSceneCtrlGroupType.mirror:
                controller.CtrlMirrorSelf();
                break;
            case HouseSceneCtrlGroupType.fanzhuan:
                controller.CtrlFanZhuanSelf();
                break;
            case HouseSceneCtrlGroupType.daduan:
                controller.CtrlDaDuan();
                break;
        }
    }

    /// <summary>
    /// Single-hole edits from the info panel, each forwarded as a float to the controller's
    /// matching setter.
    /// </summary>
    void FunActionOnChangeHoleStartX(float f)
    {
        controller?.SetPlateHoleStartX(f);
    }
    void FunActionOnChangeHoleEndX(float f)
    {
        controller?.SetPlateHoleEndX(f);
    }
    void FunActionOnChangeHoleStartY(float f)
    {
        controller?.SetPlateHoleStartY(f);
    }
    void FunActionOnChangeHoleEndY(float f)
    {
        controller?.SetPlateHoleEndY(f);
    }
    void FunActionOnChangeHolePosX(float f)
    {
        controller?.SetPlateHolePosX(f);
    }
    void FunActionOnChangeHolePosY(float f)
    {
        controller?.SetPlateHolePosY(f);
    }
    void FunActionOnChangeHoleLength(float f)
    {
        controller?.SetPlateHoleLength(f);
    }
    void FunActionOnChangeHoleWidth(float f)
    {
        controller?.SetPlateHoleWidth(f);
    }
    void FunActionOnChangeHolePivotX(float f)
    {
        controller?.SetPlateHolePivotX(f);
    }
    void FunActionOnChangeHolePivotY(float f)
    {
        controller?.SetPlateHolePivotY(f);
    }

    void FunActionOnChangeHoleTop(float f)
    {
        controller?.SetPlateHoleTop(f);
    }
    void FunActionOnChangeHoleBottom(float f)
    {
        controller?.SetPlateHoleBottom(f);
    }
    void FunActionOnChangeHoleLeft(float f)
    {
        controller?.SetPlateHoleLeft(f);
    }
    void FunActionOnChangeHoleRight(float f)
    {
        controller?.SetPlateHoleRight(f);
    }

    /// <summary>
    /// Chamfer edits for the selected object: the type as an enum, then radii, counts and lengths
    /// as ints.
    /// </summary>
    void FunActionOnChangeChamferingType(Data.Common.ChamferingType t)
    {
        controller?.ChangeChooseObjChamferingType(t);
    }
    void FunActionOnChangeChamferingArcR(int v)
    {
        controller?.ChangeChooseObjChamferingArcR(v);
    }
    void FunActionOnChangeChamferingArcNum(int v)
    {
        controller?.ChangeChooseObjChamferingArcNum(v);
    }
    void FunActionOnChangeChamferingUnArcR(int v)
    {
        controller?.ChangeChooseObjChamferingUnArcR(v);
    }
    void FunActionOnChangeChamferingUnArcNum(int v)
    {
        controller?.ChangeChooseObjChamferingUnArcNum(v);
    }
    void FunActionOnChangeChamferingCutPL(int v)
    {
        controller?.ChangeChooseObjChamferingCutPL(v);
    }
    void FunActionOnChangeChamferingCutNL(int v)
    {
        controller?.ChangeChooseObjChamferingCutNL(v);
    }
    void FunActionOnChangeChamferingOrthogonalPL(int v)
    {
        controller?.ChangeChooseObjChamferingOrthogonalPL(v);
    }
    void FunActionOnChangeChamferingOrthogonalNL(int v)
    {
        controller?.ChangeChooseObjChamferingOrthogonalNL(v);
    }
    /// <summary>
    /// Plate dimension edits from the info panel, forwarded as ints.
    /// </summary>
    void FunActionOnChangePlateLength(int v)
    {
        controller?.SetPlateLenth(v);
    }
    void FunActionOnChangePlateWidth(int v)
    {
        controller?.SetPlateWidth(v);
    }
    void FunActionOnChangePlateThickness(int v)
    {
        controller?.SetPlateThickness(v);
    }

    #region controller事件

    /// <summary>
    /// controller事件，房屋改变，撤销还原根据情况来启动
    /// </summary>
    private void FunOnActionChangeHouseData()
    {
        // Called by the controller after its data changes. Both flags are read again on every
        // call, so the buttons always reflect the current history.
        topgroup?.UpdateUndoRedu(controller.CheckCanChexiao(), controller.CheckCanHuanyuan());
    }
    /// <summary>
    /// 2D选择改变
    /// </summary>
    /// <param name="s"></param>
    private void FunOnActionChangeStateChoose2D(PlateState2D s, DrawObjs.DrawObj2Dnew obj)
    {
        // The 2D state is stored even while the 3D view is shown, so a later switch back to 2D
        // rebuilds from it. InitUI itself rebuilds only the panels of the current view.
        state2d = s;
        obj2d = obj;
        InitUI();
    }

    /// <summary>
    /// 3D物体集合选择改变
    /// </summary>
    /// <param name="s"></param>
    private void FunOnActionChangeStateChoose3D(PlateState3D s, DrawObjs.DrawObj obj)
    {
        // Same pattern for the 3D state and object, which InitUI3D reads.
        state3d = s;
        obj3d = obj;
        InitUI();
    }
    #endregion
    /// <summary>
    /// 2D绘制点击按钮
    /// </summary>
    /// <param name="t"></param>
    private void FunAction2DStateDraw(PlateGroupType t)
    {
        // Each draw tool maps to one controller state setter, with draw_none returning to free
        // drawing; unlisted values are ignored.
        switch (t)
        {
            case PlateGroupType.draw_none:
                controller?.SetStateDrawFree2D();
                break;
            case PlateGroupType.draw_zyhz:
                controller?.SetStateDrawZYHZ2D();
                break;
            case PlateGroupType.draw_rect:
                controller?.SetStateDrawRect2D();
                break;
            case PlateGroupType.draw_wjx:
                controller?.SetStateDrawWJX2D();
                break;
            case PlateGroupType.draw_ellipse:
                controller?.SetStateDrawEllipse();
                break;
            case PlateGroupType.draw_custom_polygon:
                controller?.SetStateDrawCustomPolygon();
                break;
            case PlateGroupType.cut_zx:
                controller?.SetStateCutZhixian();
                break;
        }
    }

    /// <summary>
    /// 相机2D点击了
    /// </summary>
    private void FunActionView2D()
    {
        // Repeated requests for the current view are ignored. viewType is set before the
        // controller check, so it changes even when no controller is assigned.
        if (viewType == PlateViewType.e_2d)
        {
            return;
        }
        viewType = PlateViewType.e_2d;
        if (controller == null)
        {
            return;
        }
        // Panels are rebuilt from the stored state2d before the controller switches views, and the
        // completion callback passed to the controller is empty.
        InitUI();
        controller.OnView2D(() =>
        {
        });
        // Rendering switches to the 2D setup last, with the same flags OnOpen used.
        RP_Effect.EffectMng.Instance.Effect2D(effectdata, true, true, true, true, true, true);
    }
    /// <summary>
    /// 相机3D点击了
    /// </summary>
    private void FunActionView3D()
    {
        // Mirror of FunActionView2D: the view type changes first, then the panels are rebuilt from
        // state3d, then the controller switches, then the 3D rendering setup is applied.
        if (viewType == PlateViewType.e_3d)
        {
            return;
        }
        viewType = PlateViewType.e_3d;
        if (controller == null)
        {
            return;
        }
        InitUI();
        controller.OnView3D(() =>
        {
        });
        RP_Effect.EffectMng.Instance.Effect3D(effectdata, true, true, true, true, true, true);
    }

    /// <summary>
    /// 右边拖拽部分栏放手
    /// </summary>
    private void FunActionDragProductEnd(BasicComponent arg1, ModelClass.ClassifyType arg2, Vector2 arg3, Vector3? size)
    {
        if (controller == null)
        {
            return;
        }
        // Passes the dropped component, its classification, the drop position and the optional
        // size to the controller unchanged.
        controller.ApplyComponentDrag(arg1, arg2, arg3, size);
    }

    /// <summary>
    /// 右边部分栏点击
    /// </summary>
    private void FunActionClickProduct(BasicComponent arg1, ModelClass.ClassifyType arg2, Vector3? size)
    {
        if (controller == null)
        {
            return;
        }
        // Same as the drop handler but without a position.
        controller.ApplyComponentClick(arg1, arg2, size);
    }

    #region UI方法
    /// <summary>
    /// 初始化关闭X的样式
    /// </summary>
    /// <param name="b_dzg"></param>
    private void InitClose(bool b_dzg)
    {
        // Exactly one close button is visible. true suits callers that want the plate back (no
        // prompt); false suits standalone use (confirmation dialog).
        btn_close_gou.gameObject.SetActive(b_dzg);
        btn_close_cha.gameObject.SetActive(!b_dzg);
    }

    private void InitUI()
    {
        // Only the two view types are handled; any other value leaves the panels as they are.
        switch (viewType)
        {
            case PlateViewType.e_2d:
                InitUI2D();
                break;
            case PlateViewType.e_3d:
                InitUI3D();
                break;
        }
    }

    private void InitUI2D()
    {
        // All panels are hidden first and the state below reopens what it needs. States without a
        // case, and the grouped drag and control states further down, leave everything hidden.
        gl?.OnView2D();
        right?.Hide();
        topgroup?.Hide();
        choosegroup?.Hide();
        chooseInfo?.Hide();
        // The view toggle on the right panel is hidden by default and shown again only in the free
        // state.
        right.SetViewShowHide(false);
        switch (state2d)
        {
            // Free state shows the full set: draw list, view toggle, the non-fullscreen top group
            // and the info for the selected object.
            case PlateState2D.free:
                right.Show();
                right.SetDrawListStateFree();
                right.SetViewShowHide(true);
                topgroup.InitView2D(false);
                InitChooseObjInfo(obj2d);
                break;
            // While a shape is being drawn or cut, only the right panel is visible.
            case PlateState2D.draw_line:
            case PlateState2D.draw_rect:
            case PlateState2D.draw_wjx:
            case PlateState2D.draw_ellipse:
            case PlateState2D.draw_custom_polygon:
            case PlateState2D.cut_line:
                right.Show();
                break;
            // The fill_screen_ui state shows just the top group, in its full-screen layout.
            case PlateState2D.fill_screen_ui:
                topgroup?.InitView2D(true);
                break;
            case PlateState2D.ctrl_camera:
            case PlateState2D.move_point:
            case PlateState2D.move_hole:
            case PlateState2D.move_hole_whole:
            case PlateState2D.move_hole_whole_anchor:
            case PlateState2D.move_hole_zhenlie_item:
            case PlateState2D.move_hole_pivot:
            case PlateState2D.move_hole_anchor_leftup:
            case PlateState2D.move_hole_anchor_leftdown:
            case PlateState2D.move_hole_anchor_rightup:
            case PlateState2D.move_hole_anchor_rightdown:
            case PlateState2D.ctrl_hole_whole_width:
            case PlateState2D.ctrl_hole_whole_length:
            case PlateState2D.ctrl_hole_whole_jx_o:
            case PlateState2D.on_ctrl_cham_arc_r:
            case PlateState2D.on_ctrl_cham_un_arc_r:
            case PlateState2D.on_ctrl_cham_cut_pl:
            case PlateState2D.on_ctrl_cham_cut_nl:
            case PlateState2D.on_ctrl_cham_orthogonal_pl:
            case PlateState2D.on_ctrl_cham_orthogonal_nl:
            case PlateState2D.on_ctrl_plate_line_arc_node:
            case PlateState2D.on_ctrl_plate_line_bse_node1:
            case PlateState2D.on_ctrl_plate_line_bse_node2:
            case PlateState2D.on_ctrl_plate_line_sin_node:
            case PlateState2D.fill_screen:
                break;
        }
    }

    private void InitChooseObjInfo(DrawObjs.DrawObj2Dnew obj)
    {
        // With nothing selected, every info section and the command group are hidden.
        if (obj == null)
        {
            chooseInfo.HideOnChooseNullHole();
            chooseInfo.HideOnChooseNullHoleWhole();
            chooseInfo.Hide();
            choosegroup.Hide();
            return;
        }
        // The hole and hole-array sections are cleared unless the object is of that kind, so the
        // section for a previous selection does not stay on screen.
        if (!(obj is PlateHole2D))
        {
            chooseInfo.HideOnChooseNullHole();
        }
        if (!(obj is PlateHoleWhole2D))
        {
            chooseInfo.HideOnChooseNullHoleWhole();
        }
        // The type checks run in order and the first match wins, so an object matching several of
        // these types through inheritance takes the earliest branch.
        if (obj is PlatePoint2D)
        {
            var p = obj as PlatePoint2D;
            if (p != null && p.data != null)
            {
                // Passes b_At_AngularPoint along with the point data.
                chooseInfo.Show(p.data, p.data.b_At_AngularPoint);
                choosegroup.InitPlatePoint2D();
            }
        }
        else if (obj is PlateRootPointCham2D)
        {
            // Chamfer root points show the same info panel as plain points but leave the command
            // group as it is.
            var p = obj as PlateRootPointCham2D;
            if (p != null && p.data != null)
            {
                chooseInfo.Show(p.data, p.data.b_At_AngularPoint);
            }
        }
        else if (obj is PlateHole2D)
        {
            chooseInfo.Show(obj as PlateHole2D);
            // b holds CheckHaveZhenLie's answer and stays false when the hole has no data; the
            // command group is set up from it.
            bool b = false;
            var p = obj as PlateHole2D;
            if (p != null && p.data != null)
            {
                b = p.data.CheckHaveZhenLie();
            }
            choosegroup.InitPlateHole2D(b);
        }
        else if (obj is PlateHoleWhole2D)
        {
            chooseInfo.Show(obj as PlateHoleWhole2D);
            bool b = false;
            var p = obj as PlateHoleWhole2D;
            if (p != null && p.data != null)
            {
                b = p.data.CheckHaveZhenLie();
            }
            choosegroup.InitPlateHoleWhole2D(b);
        }
        else if (obj is PlateHoleZhenLieItem2D)
        {
            var p = obj as PlateHoleZhenLieItem2D;
            if (p != null)
            {
                // The item is wrapped in a one-element list because this Show overload takes a
                // list of array items.
                chooseInfo.Show(new List<PlateHoleZhenLieItem2D> { p });
            }
            choosegroup.InitPlateHoleZhenLieItem2D();
        }
        else if (obj is Plate2D)
        {
            // The plate itself gets only the info panel; the command group is left as it is.
            chooseInfo.Show(obj as Plate2D);

        }
        else if (obj is PlateLine2D)
        {
            chooseInfo.Show(obj as PlateLine2D);
            choosegroup.InitPlateLine2D();
        }
    }

    private void InitUI3D()
    {
        // Uses the same hide-then-show pattern as the 2D view but with fewer states. In the 3D
        // view, chooseInfo and choosegroup stay hidden in every state.
        gl?.OnView3D();
        right?.Hide();
        topgroup?.Hide();
        choosegroup?.Hide();
        chooseInfo?.Hide();
        switch (state3d)
        {
            // Free state shows the right panel and the non-fullscreen top group.
            case PlateState3D.free:
                right?.Show();
                topgroup?.InitView3D(false);
                break;
            case PlateState3D.fill_screen_ui:
                topgroup?.InitView3D(true);
                break;
            // Camera control and plain fill-screen keep every panel hidden.
            case PlateState3D.ctrl_camera:
            case PlateState3D.fill_screen:
                break;
        }
    }
    #endregion

    #region GuideHouse相关
    /// <summary>
    /// Checks used by the guide flow. Each returns false without a controller and otherwise
    /// forwards to the controller's check of the same name.
    /// </summary>
    public bool GuideHouse_Check_2DIsDraw()
    {
        if (controller == null)
        {
            return false;
        }
        return controller.GuideHouse_Check_2DIsDraw();
    }
    public bool GuideHouse_Check_2DIsDrawLine()
    {
        if (controller == null)
        {
            return false;
        }
        return controller.GuideHouse_Check_2DIsDrawLine();
    }
    public bool GuideHouse_Check_2DIsDrawRect()
    {
        if (controller == null)
        {
            return false;
        }
        return controller.GuideHouse_Check_2DIsDrawRect();
    }
    public bool GuideHouse_Check_2DIsDrawWJX()
    {
        if (controller == null)
        {
            return false;
        }
        return controller.GuideHouse_Check_2DIsDrawWJX();
    }
    public bool GuideHouse_Check_2DIsDrawEllipse()
    {
        if (controller == null)
        {
            return false;
        }
        return controller.GuideHouse_Check_2DIsDrawEllipse();
    }
    #endregion

    #endregion

    #endregion
}
