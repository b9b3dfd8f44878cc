/*
 * Runs the screen for editing one custom wall plane. It connects the toolbar, the right panel, the
 * selection info panels, keyboard shortcuts and the 2D/3D toggles to a CustomWallController, and
 * it rebuilds those panels whenever the controller reports a change of state, selection or
 * history. OnOpen creates the key poller and the effect data and binds every callback. The Init
 * overloads load a house plane, a backup, saved data or a newly sized plane into the controller,
 * then refresh the UI. Most UI actions are thin forwards to the controller or to its
 * control2d/control3d parts. Exiting goes through a confirmation dialog, and screenshots swap the
 * visible UI around a guarded capture.
 */
using CustomCombination;
using static CustomCombination.Data;
using BelraDor;
using ModelClass;
using static ModelViewer;
using RP_Effect;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using ClientFrame;

public class CustomWallView : UIBase
{
    /// <summary>
    /// Show and Hide change only this group's alpha and raycast blocking. Both are also passed to
    /// the controller's save, save-as and TiQu calls.
    /// </summary>
    [SerializeField]
    private CanvasGroup canvasGroup;
    [SerializeField]
    private CustomWallController controller;
    [SerializeField]
    private UICustomWallInfo choose_info;
    [SerializeField]
    private ObjInfoViewManager choose_info_manager;
    [SerializeField]
    private CustomWallViewRight right;
    [SerializeField]
    private UICustomWallTopGroup top_group;
    [SerializeField]
    private UICustomWallCtrlGroup ctrl_grop;
    [SerializeField]
    private Toggle tog_save_open;
    [SerializeField]
    private Button btn_save_mask;
    [SerializeField]
    private Button btn_save;
    [SerializeField]
    private Button btn_saveas;
    [SerializeField]
    private Button btn_chutu;
    /// <summary>
    /// Turning either toggle on runs OnClickTog2D or OnClickTog3D. Code that sets isOn directly,
    /// such as the G key or the drawing states, goes through those same listeners.
    /// </summary>
    [SerializeField]
    private Toggle btn_2D;
    [SerializeField]
    private Toggle btn_3D;
    [SerializeField]
    private UIInputEvent D_public_icon_event;
    [SerializeField]
    private GameObject uis;
    [SerializeField]
    private GameObject uitouxiang;
    [SerializeField]
    private GameObject shuiyin;
    /// <summary>
    /// Every 2D or 3D state change first hides this button. Only the kuangxuan 2D state shows it
    /// again. Clicking it calls ChooseOK on control2d.
    /// </summary>
    [SerializeField]
    private Button btn_choose_OK;

    /// <summary>
    /// Owned by this view: OnClose destroys its GameObject and both lights. The same camera goes to
    /// EnterModelShow, to the effect data and to both screenshot routines.
    /// </summary>
    [SerializeField]
    private Camera camera23;
    [SerializeField]
    private Light _light2D;
    [SerializeField]
    private Light _light3DMY;

    /// <summary>
    /// Built in OnOpen from the camera and both lights. EffectMng uses it for the 2D/3D effect
    /// switches, and OnClose removes it from EffectMng.
    /// </summary>
    public EffectData effectdata { get; private set; }

    /// <summary>
    /// Stays null until OnOpen, so LateUpdate polls nothing before the view has been opened.
    /// </summary>
    InputKeyEvent input_key_event;

    /// <summary>
    /// Runs once per frame after Update. CheckEvents invokes whichever Action fields
    /// InitEventInputKey assigned.
    /// </summary>
    void LateUpdate()
    {
        if (input_key_event != null)
        {
            input_key_event.CheckEvents();
        }
    }

    public override void OnOpen()
    {
        base.OnOpen();
        // The poller has to exist before InitEvent runs, because InitEventInputKey writes its
        // handler fields.
        input_key_event = new InputKeyEvent();
        effectdata = new EffectData(
            EffectSceneType.plane,
            camera23,
            _light2D,
            _light3DMY,
            null
            );
        // Model selection is switched off while this editor is open. OnClose sets it back to
        // Click.
        ActivateModelViewer.SetModelSelectType(ModelSelectType.None);
        App.Instance.EnterModelShow(false, camera23);
        InitEvent();

        // The editor starts with the 2D effect setup. OnClickTog3D and OnClickTog2D swap it later.
        EffectMng.Instance.Effect2D(effectdata, true, true, true, true, true, true);

        // Turning the camera off and straight back on leaves it enabled once the model-show and
        // effect setup above has been applied.
        camera23.enabled = false;
        camera23.enabled = true;
        // Must be paired with the -= in OnClose. The handler is a static method, so a subscription
        // left in place would stay on the shared event after this view closes.
        ScreenAdaptEvent.Instance.ChangeScreenSize += UILableBase.UpdateCurentScreenSize;
    }
    public override void OnClose()
    {
        base.OnClose();
        ActivateModelViewer.SetModelSelectType(ModelSelectType.Click);
        // Closes any panels the manager opened, such as the jgg panel that InitUIChooseInfo opens
        // through Open.
        choose_info_manager?.CloseAll();

        ScreenAdaptEvent.Instance.ChangeScreenSize -= UILableBase.UpdateCurentScreenSize;

        // The effect entry is removed while the camera and lights it was built from still exist.
        // Those objects are destroyed just below.
        EffectMng.Instance?.Remove(effectdata);
        if (camera23 != null)
        {
            Destroy(camera23.gameObject);
        }
        if (_light2D != null)
        {
            Destroy(_light2D.gameObject);
        }
        if (_light3DMY != null)
        {
            Destroy(_light3DMY.gameObject);
        }
    }
    public override void OnForceClose()
    {
        // Unlike OnClose, this touches neither the camera, the lights, the effects nor the
        // screen-size subscription. It only destroys the controller's GameObject immediately.
        if (controller != null)
        {
            DestroyImmediate(controller.gameObject);
        }
    }
    /// <summary>
    /// Works through the canvas group instead of SetActive. The view's GameObject and its callbacks
    /// therefore stay alive while it is invisible and ignores clicks.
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
    /// Set true by the house-plane Init overloads and false by the saved-data and size-based
    /// overloads; InitBackup leaves it unchanged. Only InitUIRight reads it, passing it to the
    /// right panel.
    /// </summary>
    bool b_from_house = false;
    /// <summary>
    /// Set only by the seven-argument Init. When it is null, confirming a house exit opens
    /// EditorView instead of invoking a callback.
    /// </summary>
    Action<SceneData, NewPlaneMeshKit> CallbackToHouse;
    NewPlaneMeshKit target_ref;
    public void Init(CustomUndoClass undoClass, Data.House.Client.CPlane data, List<Vector2> list, Dictionary<object, List<List<Vector2>>> holes, bool b_isbelong_wall, Action<SceneData, NewPlaneMeshKit> CallbackToHouse, NewPlaneMeshKit target_ref)
    {
        // Stored before delegating, so that the exit dialog can later hand the rebuilt scene data
        // and this target_ref back to the caller.
        this.CallbackToHouse = CallbackToHouse;
        this.target_ref = target_ref;
        Init(undoClass, data, list, holes, b_isbelong_wall);
    }
    public void Init(CustomUndoClass undoClass, Data.House.Client.CPlane data, List<Vector2> list, Dictionary<object, List<List<Vector2>>> holes, bool b_isbelong_wall)
    {
        b_from_house = true;
        if (controller != null)
        {
            controller.Init(undoClass, data, list, holes, b_isbelong_wall);
        }
        // When the plane belongs to a wall, the save and save-as buttons are shown. Otherwise only
        // the ChuTu button remains.
        InitUI(b_isbelong_wall);
    }
    /// <summary>
    /// Loads from backup files. Button visibility follows the b_isbelong_wall value the controller
    /// holds after its own InitBackup, not a parameter of this method.
    /// </summary>
    public void InitBackup(CustomUndoClass undoClass, CPTData fcl, FileInfo[] infos)
    {
        if (controller != null)
        {
            controller.InitBackup(undoClass, fcl, infos);
        }
        InitUI(controller.b_isbelong_wall);
    }
    public void Init(CustomUndoClass undoClass, CustomCombinationPlaneData data) 
    {
        b_from_house = false;
        if (controller != null)
        {
            controller.Init(undoClass, data);
        }
        // Saved combination data always takes the wall layout, so save and save-as stay visible.
        InitUI(true);
    }

    public void Init(int length, int width)
    {
        // The UI is refreshed once with whatever the controller currently holds, then again inside
        // InitNew if the size dialog is confirmed.
        InitUI(true);
        b_from_house = false;
        // Cancelling the size dialog when opening this way closes the editor itself and restores
        // the hidden UI through ShowAllHide.
        InitNew(length, width, action_close: () =>
        {
            UIMgr.Instance.Close(nameof(CustomWallView));
            UIMgr.Instance.ShowAllHide();
        });
    }
    /// <summary>
    /// Opens CustomSizeView seeded with the two sizes. Its callback passes a confirm flag, then the
    /// chosen two sizes, then a fourth value that is not read here.
    /// </summary>
    void InitNew(int width, int height, Action action_close = null)
    {
        UIMgr.Instance.Open(nameof(CustomSizeView), false, obj1 =>
        {
            obj1.GetComponent<CustomSizeView>().Init((b, w, h, t) =>
            {
                // The size view is closed first, in both the confirm and the cancel branch.
                UIMgr.Instance.Close(nameof(CustomSizeView));

                if (b)
                {
                    if (controller != null)
                    {
                        controller.Init(w, h);
                    }
                    InitUI(true);
                }
                else
                {
                    // From the toolbar New button action_close is null, so cancelling keeps the
                    // current plane as it was.
                    action_close?.Invoke();
                }
            }, width, height, true);
        });
    }
    private void InitEvent()
    {
        // Controller callbacks are bound before the UI callbacks; key handlers are bound last,
        // onto the poller created in OnOpen.
        InitControllerEvent();
        InitInputEvent();
        InitUIEvent();

        InitEventInputKey();
    }
    /// <summary>
    /// Checks only that a controller is assigned. Every key handler below that does any work calls
    /// this first.
    /// </summary>
    private bool CheckCanInputKey()
    {
        if (controller == null)
        {
            return false;
        }
        return true;
    }
    private void InitEventInputKey()
    {
        // Each poller slot is filled, including slots whose handler has an empty body.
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
        // R takes the same path as the toolbar FW button, calling CtrlFuWei on the controller's
        // current control.
        FunOnClickFW();
    }
    public void FunActionInputKeyDown_F()
    {

    }
    //切换视角
    public void FunActionInputKeyDown_G()
    {
        if (!CheckCanInputKey())
        {
            return;
        }
        // Switches the view by flipping the toggles rather than calling the controller, so the
        // toggle listeners do the actual view change.
        FunActionChangeViewKeyG();
    }
    private void FunActionChangeViewKeyG()
    {
        // Example: with 3D on and control3d active, btn_2D is set on, which runs
        // OnClickTog2D(true). If the side currently shown is inactive, nothing changes.
        if (btn_3D.isOn)
        {
            if (!controller.control3d.b_active)
            {
                return;
            }
            btn_2D.isOn = true;
        }
        else
        {
            if (!controller.control2d.b_active)
            {
                return;
            }
            btn_3D.isOn = true;
        }
    }
    //退出
    public void FunActionInputKeyDown_Escape()
    {
        if (!CheckCanInputKey())
        {
            return;
        }
        // Escape cancels the controller's current operation, the same call as the cancel button in
        // the control group.
        controller?.CtrlCancel();
    }
    //删除
    public void FunActionInputKeyDown_Delete()
    {
        if (!CheckCanInputKey())
        {
            return;
        }
        controller?.CtlDelete();
    }
    //撤销
    public void FunActionInputKey_Control_KeyDown_Z()
    {
        if (!CheckCanInputKey())
        {
            return;
        }
        // Ctrl+Z and Ctrl+Y share the toolbar handlers, so keyboard and button undo/redo behave
        // the same way.
        FunOnClick_CX();
    }
    //恢复
    public void FunActionInputKey_Control_KeyDown_Y()
    {
        if (!CheckCanInputKey())
        {
            return;
        }
        FunOnClick_HY();
    }
    //复制
    public void FunActionInputKey_Control_KeyDown_C()
    {
        if (!CheckCanInputKey())
        {
            return;
        }
        // Ctrl+C copies the current selection, the same as the copy button in the control group.
        controller?.CtrlChooseCopy();
    }
    private void InitControllerEvent()
    {
        // With no controller nothing is bound, so no controller event will refresh these panels.
        if (controller == null)
        {
            return;
        }
        // Assigning with = replaces any earlier handler, so this view is the only receiver of
        // these controller events.
        controller.control2d.OnActionChangeState = FunOnActionChangeState2D;
        controller.control2d.OnActionChooseObj = FunOnActionChooseObj2D;

        controller.control3d.OnActionChooseObj = FunOnActionChooseObj3D;
        controller.control3d.OnActionChangeState = FunOnActionChangeState3D;

        controller.OnActionChangeHouseData = FunOnActionChangeHouseData;
        controller.OnActionUseHistroy = FunOnActionUseHistroy;
        controller.OnActionAddHistroy = FunOnActionAddHistroy;

        controller.OnActionChangeShowPoint2D = FunOnActionChangeShowPoint2D;
    }
    private void FunOnActionChangeShowPoint2D(bool b)
    {
        top_group?.FunOnActionChangeShowPoint2D(b);
    }

    private void FunOnActionChangeState2D(Custom2DState s)
    {
        // Hidden at the start of every state change. Only the kuangxuan case turns it back on.
        btn_choose_OK.gameObject.SetActive(false);

        switch (s)
        {
            case Custom2DState.drawline_2d:
            case Custom2DState.drawrect_2d:
            case Custom2DState.draw_L:
            case Custom2DState.draw_tu:
            case Custom2DState.draw_ao:
            case Custom2DState.draw_sjx:
            case Custom2DState.cut_regular_pol:
            case Custom2DState.cut_offset:
            case Custom2DState.cut_horizontal:
            case Custom2DState.cut_vertical:
            case Custom2DState.offset_line:
            case Custom2DState.draw_Rect_whole:
            case Custom2DState.draw_ellipse_whole:
            case Custom2DState.draw_WJX_whole:

            case Custom2DState.draw_line_px:
            case Custom2DState.draw_polygon_rect_px:
            case Custom2DState.draw_polygon_ellipse_px:
            case Custom2DState.draw_polygon_wjx_px:
                // 绘制状态 都只是2D
                uis.gameObject.SetActive(true);
                // If 3D was on, this fires OnClickTog2D, which switches the controller view and
                // the 2D effects.
                btn_2D.isOn = true;
                btn_2D.transform.parent.gameObject.SetActive(false);
                right.gameObject.SetActive(true);
                top_group.gameObject.SetActive(true);
                top_group.OnView2D(controller.CheckCanNew(), controller.CheckCanJGG());
                shuiyin.gameObject.SetActive(false);
                InitUICtrlGroup2D();
                // While drawing, the selection info panel is hidden rather than refreshed.
                choose_info.Hide();
                break;

            case Custom2DState.free:
                // Leaving a drawing state shows the 2D/3D toggles again.
                btn_2D.transform.parent.gameObject.SetActive(true);
                right.gameObject.SetActive(true);
                top_group.gameObject.SetActive(true);
                top_group.OnView2D(controller.CheckCanNew(), controller.CheckCanJGG());
                shuiyin.gameObject.SetActive(false);
                InitUICtrlGroup2D();
                InitUIChooseInfo();
                break;

            // Dragging points, lines, nodes, the camera or the UV start keeps the same layout as
            // free, with the info panel tracking the selection.
            case Custom2DState.move_point:
            case Custom2DState.move_custom_lie_line:
            case Custom2DState.move_custom_hang_line:
            case Custom2DState.move_line:
            case Custom2DState.ctrl_camera:

            case Custom2DState.on_move_arc_node:
            case Custom2DState.on_move_bse_node1:
            case Custom2DState.on_move_bse_node2:
            case Custom2DState.on_move_sin_node:

            case Custom2DState.move_area_start_uv:
                btn_2D.transform.parent.gameObject.SetActive(true);
                right.gameObject.SetActive(true);
                top_group.gameObject.SetActive(true);
                top_group.OnView2D(controller.CheckCanNew(), controller.CheckCanJGG());
                shuiyin.gameObject.SetActive(false);
                InitUICtrlGroup2D();
                InitUIChooseInfo();
                break;

            // Fill-screen hides every editing panel and shows the shuiyin object. fill_screen_ui
            // keeps the top group, switched to its fill layout.
            case Custom2DState.fill_screen:
                right.gameObject.SetActive(false);
                top_group.gameObject.SetActive(false);
                shuiyin.gameObject.SetActive(true);
                ctrl_grop.gameObject.SetActive(false);
                choose_info.Hide();
                break;

            case Custom2DState.fill_screen_ui:
                right.gameObject.SetActive(false);
                top_group.gameObject.SetActive(true);
                top_group.OnFill();
                shuiyin.gameObject.SetActive(true);
                ctrl_grop.gameObject.SetActive(false);
                choose_info.Hide();
                break;

            case Custom2DState.kuangxuan:
                // Box-select leaves only the confirm button on screen. Its click ends up in
                // control2d.ChooseOK.
                btn_choose_OK.gameObject.SetActive(true);

                right.gameObject.SetActive(false);
                top_group.gameObject.SetActive(false);
                shuiyin.gameObject.SetActive(false);
                ctrl_grop.gameObject.SetActive(false);
                choose_info.Hide();
                break;
        }

        // Runs for every state, including those not handled in the switch, so the right panel
        // always reflects the new drawstate.
        InitUIRight();
    }

    private void FunOnActionChangeState3D(Custom3DState s)
    {
        btn_choose_OK.gameObject.SetActive(false);

        switch (s)
        {
            case Custom3DState.free:
            case Custom3DState.ctrl_camera:
                right.gameObject.SetActive(true);
                top_group.gameObject.SetActive(true);
                // OnView3D receives false only when the plane came from form_freeplane.
                top_group.OnView3D(controller.from_where != EditorCustomFromIn.form_freeplane);
                shuiyin.gameObject.SetActive(false);
                InitUICtrlGroup3D();
                choose_info.Hide();
                break;

            case Custom3DState.fill_screen:
                right.gameObject.SetActive(false);
                top_group.gameObject.SetActive(false);
                shuiyin.gameObject.SetActive(true);
                ctrl_grop.gameObject.SetActive(false);
                choose_info.Hide();
                break;

            case Custom3DState.fill_screen_ui:
                right.gameObject.SetActive(false);
                top_group.gameObject.SetActive(true);
                top_group.OnFill();
                shuiyin.gameObject.SetActive(true);
                ctrl_grop.gameObject.SetActive(false);
                choose_info.Hide();
                break;
        }
    }
    //选择后更新ctrl_grop
    private void FunOnActionChooseObj2D(List<DrawObjs.DrawObj2Dnew> obj)
    {
        // Selection events from the 2D side are ignored while the 3D side is the active one.
        if (!controller.control2d.b_active)
        {
            return;
        }
        InitUICtrlGroup2D();
        InitUIChooseInfo();
    }
    private void FunOnActionChooseObj3D(List<DrawObjs.DrawObjPerspective> obj)
    {
        if (!controller.control3d.b_active)
        {
            // A 3D selection refreshes only the 3D control group. The 2D info panel is hidden.
            return;
        }
        InitUICtrlGroup3D();
        choose_info.Hide();
    }
    private void FunOnActionChangeHouseData()
    {

    }
    private void FunOnActionUseHistroy()
    {
        //撤回后更新top_group
        InitUITop();
    }
    private void FunOnActionAddHistroy()
    {
        //保存操作后更新top_group
        InitUITop();
    }
    private void InitInputEvent()
    {

    }
    private void InitUIEvent()
    {
        // Panel callbacks are bound before the info panel actions that follow.
        InitUIEventRight();
        InitUIEventTop();
        InitEventCtrlGroup();
        InitUIEventOther();

        //infoitem相关
        choose_info.ActionRectArray = FunActionRectArray;
        choose_info.ActionRingArray = FunActionRingArray;
        choose_info.ActionClose = FunActionCloseArray;
        choose_info.ActionRectArrayChange = FunActionRectArrayChange;
        choose_info.ActionRingArrayChange = FunActionRingArrayChange;

        choose_info.ActionOnChangeHoleZhenLieItemHide = FunActionOnChangeHoleZhenLieItemHide;
        choose_info.ActionOnChangeHoleZhenLieItemPosX = FunActionOnChangeHoleZhenLieItemPosX;
        choose_info.ActionOnChangeHoleZhenLieItemPosY = FunActionOnChangeHoleZhenLieItemPosY;
        choose_info.ActionOnChangeHoleZhenLieItemAngle = FunActionOnChangeHoleZhenLieItemAngle;
        choose_info.ActionOnChangeHoleZhenLieItemZoom = FunActionOnChangeHoleZhenLieItemZoom;

        choose_info.ActionChangeLineType = FunActionChangeLineType;
        choose_info.ActionChangeLineLength = FunActionChangeLineLength;
        choose_info.ActionChangeLineWidth = FunActionChangeLineWidth;
        choose_info.ActionChangeLineAngle = FunActionChangeLineAngle;
        choose_info.ActionChangeLineJX_O = FunActionChangeLineJX_O;
        choose_info.ActionChangeLineJX_ZDBX_Num = FunActionChangeLineJX_ZDBX_Num;

        choose_info.ActionChangePX_Width = FunActionChangePX_Width;
        choose_info.ActionChangePX_Height = FunActionChangePX_Height;
        choose_info.ActionChangePX_Pos = FunActionChangePX_Pos;
        choose_info.ActionChangePX_Dir = FunActionChangePX_Dir;

        // The jgg size edits come from the panel manager, not from choose_info.
        choose_info_manager.ActionChangeSizeJgg = FunActionChangeSizeJgg;
    }

    private void FunActionChangeSizeJgg(int v, byte pos)
    {
        // Each forwarder in this group uses a null-conditional call, so edits made with no
        // controller assigned are dropped.
        controller?.FunActionChangeSizeJgg(v, pos);
    }

    private void FunActionChangePX_Width(int i)
    {
        controller?.FunActionChangePX_Width(i);
    }
    private void FunActionChangePX_Height(int i)
    {
        controller?.FunActionChangePX_Height(i);
    }
    private void FunActionChangePX_Pos(int i)
    {
        controller?.FunActionChangePX_Pos(i);
    }
    private void FunActionChangePX_Dir(bool b)
    {
        controller?.FunActionChangePX_Dir(b);
    }

    private void FunActionChangeLineType(Data.Common.EnumLineType t)
    {
        controller?.FunActionChangeLineType(t);
    }
    private void FunActionChangeLineLength(int i)
    {
        controller?.FunActionChangeLineLength(i);
    }
    private void FunActionChangeLineWidth(int i)
    {
        controller?.FunActionChangeLineWidth(i);
    }
    private void FunActionChangeLineAngle(int i)
    {
        controller?.FunActionChangeLineAngle(i);
    }
    private void FunActionChangeLineJX_O(int i)
    {
        controller?.FunActionChangeLineJX_O(i);
    }
    private void FunActionChangeLineJX_ZDBX_Num(int i)
    {
        controller?.FunActionChangeLineJX_ZDBX_Num(i);
    }

    private void FunActionOnChangeHoleZhenLieItemHide(bool b)
    {
        controller?.FunActionOnChangeHoleZhenLieItemHide(b);
    }

    private void FunActionOnChangeHoleZhenLieItemPosX(int i)
    {
        controller?.FunActionOnChangeHoleZhenLieItemPosX(i);
    }
    private void FunActionOnChangeHoleZhenLieItemPosY(int i)
    {
        controller?.FunActionOnChangeHoleZhenLieItemPosY(i);
    }
    private void FunActionOnChangeHoleZhenLieItemAngle(int i)
    {
        controller?.FunActionOnChangeHoleZhenLieItemAngle(i);
    }
    private void FunActionOnChangeHoleZhenLieItemZoom(int i)
    {
        controller?.FunActionOnChangeHoleZhenLieItemZoom(i);
    }

    private void FunActionRectArray(int mirror, int lie, int hang, int lie_magin, int hang_magin)
    {
        // mirror, column count, row count and the two margins are passed through unchanged.
        controller?.FunActionRectArray(mirror, lie, hang, lie_magin, hang_magin);
    }
    private void FunActionRingArray(int mirror, int r, int n)
    {
        controller?.FunFunActionRingArray(mirror, r, n);
    }
    private void FunActionCloseArray()
    {
        controller?.FunActionCloseArray();
    }
    private void FunActionRectArrayChange(int mirror, int lie, int hang, int lie_magin, int hang_magin)
    {
        controller?.FunActionRectArrayChange(mirror, lie, hang, lie_magin, hang_magin);
    }
    private void FunActionRingArrayChange(int mirror, int r, int n)
    {
        controller?.FunActionRingArrayChange(mirror, r, n);
    }
    //Right
    private void InitUIEventRight()
    {
        // With no right panel, none of its callbacks are bound, including product click and drag.
        if (right == null)
        {
            return;
        }
        right.ActionChangeState = FunRightActionChangeState;
        right.ActionChangeNumZDBX = FunRightActionChangeNumZDBX;
        right.ActionChangeOffsetMagon = FunRightActionChangeOffsetMagon;
        right.ActionChangeOffsetLineMagon = FunRightActionChangeOffsetLineMagon;
        right.ActionDrawCancel = FunRightActionDrawCancel;
        right.ActionExit = FunRightActionExit;

        right.ActionClickProduct = FunActionClickProduct;
        right.ActionDragProductEnd = FunActionDragProductEnd;
    }

    private void FunActionClickProduct(BasicComponent arg1, ClassifyType arg2, Vector3? size)
    {
        if (controller == null)
        {
            return;
        }
        // The click path passes no drop position. The drag path below adds the Vector2 where the
        // drag ended.
        controller.ApplyComponentClick(arg1, arg2, size);
    }

    private void FunActionDragProductEnd(BasicComponent arg1, ClassifyType arg2, Vector2 arg3, Vector3? size)
    {
        if (controller == null)
        {
            return;
        }
        controller.ApplyComponentDrag(arg1, arg2, arg3, size);
    }
    //--------------------事件-------------
    private void FunRightActionChangeState(Custom2DState t, bool b)
    {
        if (controller == null)
        {
            return;
        }
        // The bool from the right panel is handed straight to DrawChangeState along with the
        // requested 2D state.
        controller.control2d.DrawChangeState(t, b);
    }
    private void FunRightActionChangeNumZDBX(int i)
    {
        if (controller == null)
        {
            return;
        }
        controller.control2d.SetRegularNum(i);
    }
    private void FunRightActionChangeOffsetMagon(int i)
    {
        if (controller == null)
        {
            return;
        }
        controller.control2d.SetOffsetMagin(i);
    }
    private void FunRightActionChangeOffsetLineMagon(int i)
    {
        if (controller == null)
        {
            return;
        }
        controller.control2d.SetOffsetLineMagin(i);
    }
    private void FunRightActionDrawCancel()
    {
        if (controller == null)
        {
            return;
        }
        controller.control2d.DrawCancel();
    }
    private void FunRightActionChooseOK()
    {
        if (controller == null)
        {
            return;
        }
        // Bound to btn_choose_OK in InitUIEventOther, not to the right panel.
        controller.control2d.ChooseOK();
    }
    private void FunRightActionExit()
    {
        if (controller == null)
        {
            return;
        }
        if (controller != null)
        {
            // History is cleared before any confirmation dialog opens, so it is gone whether or
            // not the user confirms the exit.
            controller.ClearHistory();
        }

        // Without an undoClass no dialog appears and the view stays open.
        if (controller.undoClass == null)
        {
            return;
        }

        // A server_scene means the plane came from a house scene and must be written back.
        // Otherwise the exit only closes the editor.
        if (controller.undoClass.server_scene != null)
        {
            EditorCustomFromHouseExit();
        }
        else
        {
            EditorCustomFromSaveExit();
        }
    }
    private void EditorCustomFromHouseExit()
    {
        UIMgr.Instance.Open(nameof(AffirmFrameView), false, objater =>
        {
            // A language ID passed to MultilingualManage for the confirmation text.
            string info = "144";

            objater.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID(info), r =>
            {
                // Declining the dialog leaves the editor open and unchanged.
                if (!r)
                {
                    return;
                }
                // If the house or the edited plane data is missing, the editor closes and is torn
                // down without writing anything back.
                if (controller.undoClass.server_scene.house == null || controller.data == null || controller.data.data == null)
                {
                    UIMgr.Instance.Close(nameof(CustomWallView));
                    if (controller != null)
                    {
                        DestroyImmediate(controller.gameObject);
                    }
                    UIMgr.Instance.ShowAllHide();
                    return;
                }

                UIMgr.Instance.Close(nameof(CustomWallView));
                // The server house is converted to the client form so that the matching plane can
                // be located and edited.
                var house = DAL.Conversion.ToClient(controller.undoClass.server_scene.house);
                // The plane is looked up by the undoClass's server_plane inside the converted
                // house.
                var find_plane = DAL.Find.FindCPlane(house, controller.undoClass.server_scene.house, controller.undoClass.server_plane);
                if (find_plane != null)
                {
                    // Only these seven fields are copied from the edited plane onto the found one.
                    // Every other field of the house plane keeps its current value.
                    find_plane.ls = controller.data.data.ls;
                    find_plane.close = controller.data.data.close;
                    find_plane.customs = controller.data.data.customs;
                    find_plane.pxs = controller.data.data.pxs;
                    find_plane.subs = controller.data.data.subs;
                    find_plane.jgg = controller.data.data.jgg;

                    find_plane.mb = controller.data.data.mb;
                }

                SceneData temp_scene_data = controller.undoClass.server_scene;
                // The edited client house is converted back and stored in the scene data, which is
                // then handed to EditorView or to the callback.
                temp_scene_data.house = DAL.Conversion.ToServer(house);

                if (controller != null)
                {
                    DestroyImmediate(controller.gameObject);
                }
                // The seven-argument Init sets a callback. Without one, EditorView is reopened
                // with the rebuilt scene and the undoClass's house_fclConfig.
                if (CallbackToHouse == null)
                {
                    UIMgr.Instance.Open(nameof(EditorView), false, obj1 =>
                    {
                        obj1.GetComponent<EditorView>().InitScene(temp_scene_data, controller.undoClass.house_fclConfig);
                    });
                }
                else
                {
                    // The callback receives the rebuilt scene data together with the target_ref
                    // given to Init.
                    CallbackToHouse?.Invoke(temp_scene_data, target_ref);
                }
            });
        });
    }
    private void EditorCustomFromSaveExit()
    {
        // The prompt ID follows where the editor was entered from: "126" for form_new, "145" for
        // form_save, otherwise "135".
        string langaugeid = "135";
        if (controller.from_where == EditorCustomFromIn.form_new)
        {
            langaugeid = "126";
        }
        else if (controller.from_where == EditorCustomFromIn.form_save)
        {
            langaugeid = "145";
        }

        UIMgr.Instance.Open(nameof(AffirmFrameView), false, obj =>
        {
            obj.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID(langaugeid), r =>
            {
                if (!r)
                {
                    return;
                }
                // On confirm, the editor closes, the controller is destroyed immediately and
                // hidden UI is restored through ShowAllHide. Nothing is saved on this path.
                UIMgr.Instance.Close(nameof(CustomWallView));
                if (controller != null)
                {
                    DestroyImmediate(controller.gameObject);
                }
                UIMgr.Instance.ShowAllHide();
            });
        });
    }
    //top
    private void InitUIEventTop()
    {
        if (top_group != null)
        {
            // Binds only when the top group exists. Otherwise toolbar clicks have no effect.
            top_group.OnClick_New = FunOnClickNew;
            top_group.OnClick_FW = FunOnClickFW;
            top_group.OnClick_CX = FunOnClick_CX;
            top_group.OnClick_HY = FunOnClick_HY;
            top_group.OnClick_Clear = FunOnClick_Clear;
            top_group.OnChange_BC = FunOnChange_BC;
            top_group.OnChangeShowPoint = FunOnChangeShowPoint;
            top_group.OnClick_Mirror = FunOnClickMirror;
            top_group.OnClick_FanZhuan = FunOnClickFanZhuan;
            top_group.OnClick_JieTu = FunOnClickJietu;
        }
    }
    private void FunOnClickJietu()
    {
        ScreenShot();
    }
    private void FunOnClickNew()
    {
        // New passes fixed sizes 4000 and 2800 to the size dialog, with no close action, so
        // cancelling keeps the current plane.
        InitNew(4000, 2800);
    }
    private void FunOnClickMirror()
    {
        if (controller == null)
        {
            return;
        }
        // Toolbar mirror and FanZhuan act on the whole plane. The control-group versions act on
        // the current selection.
        controller.CtrlPlaneMirrorX();
    }
    private void FunOnClickFanZhuan()
    {
        if (controller == null)
        {
            return;
        }
        controller.CtrlPlaneMirrorY();
    }
    private void FunOnClickFW()
    {
        if (controller == null)
        {
            return;
        }
        // Goes to whichever of the 2D or 3D controls is current, and does nothing if none is set.
        controller.curent_control?.CtrlFuWei();
    }
    private void FunOnClick_CX()
    {
        if (controller == null)
        {
            return;
        }
        controller.CtrlCheXiao();
    }
    private void FunOnClick_HY()
    {
        if (controller == null)
        {
            return;
        }
        controller.CtrlHuanYuan();
    }
    private void FunOnClick_Clear()
    {
        if (controller == null)
        {
            return;
        }
        controller.CtrlClear();
    }
    private void FunOnChange_BC(bool b)
    {
        if (controller == null)
        {
            return;
        }
        // Both toggles change only display settings on control2d, even while the 3D view is
        // active.
        controller.control2d.SetLableShow(b);
    }
    private void FunOnChangeShowPoint(bool b)
    {
        if (controller == null)
        {
            return;
        }
        controller.control2d.SetShowPoint(b);
    }
    //ctrlgroup
    private void InitEventCtrlGroup()
    {
        if (ctrl_grop != null)
        {
            // Assigned with =, so this is the control group's only click handler.
            ctrl_grop.OnClick = FunOnClickCtrl;
        }
    }
    private void FunOnClickCtrl(HouseSceneCtrlGroupType t)
    {
        // Most cases null-check the controller themselves. The jietu, kuangxuan and tiqu branches
        // call methods that guard on their own or need no controller. Unlisted types do nothing.
        switch (t)
        {
            case HouseSceneCtrlGroupType.shanchu:
                if (controller != null)
                {
                    controller.CtlDelete();
                }
                break;
            case HouseSceneCtrlGroupType.jietu:
                ScreenShot();
                break;
            case HouseSceneCtrlGroupType.rotate:
                if (controller != null)
                {
                    controller.CtrlChooseRotate();
                }
                break;
            case HouseSceneCtrlGroupType.mirror:
                if (controller != null)
                {
                    controller.CtrlChooseMirrorX();
                }
                break;
            case HouseSceneCtrlGroupType.fanzhuan:
                if (controller != null)
                {
                    controller.CtrlChooseMirrorY();
                }
                break;
            case HouseSceneCtrlGroupType.copy:
                if (controller != null)
                {
                    controller.CtrlChooseCopy();
                }
                break;
            case HouseSceneCtrlGroupType.union:
                if (controller != null)
                {
                    controller.CtrlUnion();
                }
                break;
            case HouseSceneCtrlGroupType.split:
                if (controller != null)
                {
                    controller.CtrlSplit();
                }
                break;
            case HouseSceneCtrlGroupType.junfen_sp:
                if (controller != null)
                {
                    controller.CtrlJunFenSP();
                }
                break;
            case HouseSceneCtrlGroupType.junfen_cz:
                if (controller != null)
                {
                    controller.CtrlJunFenCZ();
                }
                break;
            case HouseSceneCtrlGroupType.choose_all:
                if (controller != null)
                {
                    controller.CtrlChooseAll();
                }
                break;
            case HouseSceneCtrlGroupType.fan_xuan:
                if (controller != null)
                {
                    controller.CtrlFanXuan();
                }
                break;
            case HouseSceneCtrlGroupType.puman_lie:
                if (controller != null)
                {
                    controller.CtrlChangeLieEqualWidthAotuWall();
                }
                break;

            case HouseSceneCtrlGroupType.puman_hang:
                if (controller != null)
                {
                    controller.CtrlChangeHangEqualHeightAotuWall();
                }
                break;
            case HouseSceneCtrlGroupType.uv_fill:
                if (controller != null)
                {
                    controller.CtrlFillUV();
                }
                break;
            case HouseSceneCtrlGroupType.un_uv_fill:
                if (controller != null)
                {
                    controller.CtrlUnFillUV();
                }
                break;
            case HouseSceneCtrlGroupType.tongkuan:
                if (controller != null)
                {
                    controller.CtrlTongKuan();
                }
                break;
            case HouseSceneCtrlGroupType.cancel:
                if (controller != null)
                {
                    controller.CtrlCancel();
                }
                break;
            case HouseSceneCtrlGroupType.kuangxuan:
                FunCtrlKuangXuan();
                break;

            case HouseSceneCtrlGroupType.tiqu:
                OnClickTiQu();
                break;
            default:
                break;
        }
    }

    private void FunCtrlKuangXuan()
    {
        if (controller != null)
        {
            // After entering box-select, the 2D control group and the info panel are rebuilt for
            // the new selection.
            controller.CtrlKuangXuan();
            InitUICtrlGroup2D();
            InitUIChooseInfo();
        }
    }

    //other
    private void InitUIEventOther()
    {
        // These use AddListener, which appends, so each extra run of InitEvent adds another copy
        // of every listener.
        tog_save_open.onValueChanged.AddListener(OnValueChangedSaveOpen);
        btn_save_mask.onClick.AddListener(OnClickSaveMask);
        btn_save.onClick.AddListener(OnClickSave);
        btn_saveas.onClick.AddListener(OnClickSaveAs);
        btn_chutu.onClick.AddListener(OnClickChuTu);

        btn_2D.onValueChanged.AddListener(OnClickTog2D);
        btn_3D.onValueChanged.AddListener(OnClickTog3D);
        D_public_icon_event.ActionClick = OnClickIcon;

        btn_choose_OK.onClick.AddListener(FunRightActionChooseOK);
    }
    private void OnClickIcon()
    {
        if (controller == null)
        {
            return;
        }
        // The icon click toggles fill-screen through the controller, which then reports a fill
        // state back through FunOnActionChangeState2D or 3D.
        controller.ChangeFillScreen();
    }
    private void OnClickTog2D(bool b)
    {
        // Toggles fire for both on and off. Only the one turned on acts, so a switch does not run
        // twice.
        if (!b)
        {
            return;
        }
        if (controller == null)
        {
            return;
        }
        controller.SetEditorCustomViewType(EditorCustomViewType.e_2d);
        // The top group and control group are rebuilt for 2D before the 2D effect setup is
        // applied.
        top_group.OnView2D(controller.CheckCanNew(), controller.CheckCanJGG());
        InitUICtrlGroup2D();

        EffectMng.Instance.Effect2D(effectdata, true, true, true, true, true, true);
    }
    private void OnClickTog3D(bool b)
    {
        if (!b)
        {
            return;
        }
        if (controller == null)
        {
            return;
        }
        controller.SetEditorCustomViewType(EditorCustomViewType.e_3d);
        top_group.OnView3D(controller.from_where != EditorCustomFromIn.form_freeplane);
        InitUICtrlGroup3D();
        // The 2D info panel does not apply in 3D, so it is hidden.
        choose_info.Hide();

        EffectMng.Instance.Effect3D(effectdata, true, true, true, true, true, true);
    }

    private void OnValueChangedSaveOpen(bool b)
    {
        // The mask appears while the save menu is open. Clicking it closes the menu through
        // OnClickSaveMask.
        btn_save_mask.gameObject.SetActive(b);
    }
    private void OnClickSaveMask()
    {
        tog_save_open.isOn = false;
    }
    private void OnClickSave()
    {
        // Each save-menu action closes the menu first, even when no controller is assigned.
        tog_save_open.isOn = false;
        if (controller == null)
        {
            return;
        }
        // The controller gets Hide and Show so it can hide this view around the save and show it
        // again afterwards.
        controller.Save(Hide, Show);
    }
    private void OnClickSaveAs()
    {
        tog_save_open.isOn = false;
        if (controller == null)
        {
            return;
        }
        controller.SaveAs(Hide, Show);
    }
    public void OnClickChuTu()
    {
        tog_save_open.isOn = false;
        if (controller == null)
        {
            return;
        }
        // The two lambdas hide uis and uitouxiang for the ChuTu work and then restore both. The
        // canvas group is left alone.
        controller.ChuTu(() =>
        {
            uis.gameObject.SetActive(false);
            uitouxiang.SetActive(false);
        }, () =>
        {
            uis.gameObject.SetActive(true);
            uitouxiang.gameObject.SetActive(true);
        });
    }
    private void OnClickTiQu()
    {
        tog_save_open.isOn = false;
        if (controller == null)
        {
            return;
        }
        // TiQu receives the same Hide and Show pair as save, and is reached from the control
        // group, not from the save menu.
        controller.CtrlTiQu(Hide, Show);
    }
    //UI
    private void InitUI(bool b_isbelong_wall)
    {
        // Rebuilds top, right, control group and info panel from the controller's current state,
        // then resets the fixed widgets below.
        InitUITop();
        InitUIRight();
        InitUICtrlGroup2D();
        InitUIChooseInfo();

        shuiyin.gameObject.SetActive(false);
        tog_save_open.gameObject.SetActive(true);

        btn_save_mask.gameObject.SetActive(false);

        // Example: InitBackup on a non-wall plane passes false, so save and save-as are hidden but
        // ChuTu stays visible.
        if (b_isbelong_wall)
        {
            btn_save.gameObject.SetActive(true);
            btn_saveas.gameObject.SetActive(true);
            btn_chutu.gameObject.SetActive(true);
        }
        else
        {
            btn_save.gameObject.SetActive(false);
            btn_saveas.gameObject.SetActive(false);
            btn_chutu.gameObject.SetActive(true);
        }

        // The top group layout follows the controller's view type. Other view types leave it as it
        // is.
        if (controller != null)
        {
            if (controller.view_type == EditorCustomViewType.e_2d)
            {
                top_group.OnView2D(controller.CheckCanNew(), controller.CheckCanJGG());
            }
            else if (controller.view_type == EditorCustomViewType.e_3d)
            {
                top_group.OnView3D(controller.from_where != EditorCustomFromIn.form_freeplane);
            }
        }
    }
    private void InitUITop()
    {
        if (controller == null)
        {
            return;
        }
        if (top_group == null)
        {
            return;
        }
        // Enables undo and redo from the controller's historyManager.
        top_group.UpdateUndoRedu(controller.historyManager);
    }
    private void InitUIRight()
    {
        if (controller == null)
        {
            return;
        }
        if (right != null)
        {
            bool from_house = false;
            from_house = b_from_house;

            // The right panel is seeded with control2d's regular polygon count, both offset
            // margins, the current draw state and whether the plane came from a house.
            right.Init(controller.control2d.regular_num, controller.control2d.offset_magin, controller.control2d.offset_line_magin, controller.control2d.drawstate, from_house);
        }
    }
    private void InitUICtrlGroup2D()
    {
        // When the 2D side is inactive the method returns before hiding, so the control group
        // stays as it is.
        if (controller == null || controller.control2d == null || !controller.control2d.b_active)
        {
            return;
        }
        // Hidden first, then shown again only when the first selected object matches one of the
        // types below.
        ctrl_grop.gameObject.SetActive(false);
        if (controller.control2d.curent_choose == null || controller.control2d.curent_choose.Count == 0)
        {
            return;
        }
        // Only the first selected object picks the layout. A mixed selection is laid out by
        // whatever comes first.
        var temp = controller.control2d.curent_choose[0];
        if (temp == null)
        {
            return;
        }
        // Lines and areas show controls only when CheckShowKuangXuan allows it. The other types
        // show regardless.
        bool show_kuangxuan = controller.control2d.CheckShowKuangXuan();
        if (temp is DrawObjs.CustomLine2D)
        {
            if (show_kuangxuan)
            {
                ctrl_grop.InitChooseCustomLine2D();
                ctrl_grop.gameObject.SetActive(true);
            }
        }
        else if (temp is DrawObjs.CustomArea2D)
        {
            if (show_kuangxuan)
            {
                bool u = controller.control2d.CheckCanUnion();
                bool s = controller.control2d.CheckCanSplit();
                // CheckCanJunFen returns a code: 1 enables junfen_sp, 2 enables junfen_cz, and any
                // other value enables neither.
                int j = controller.control2d.CheckCanJunFen();
                bool jsp = false;
                bool jcz = false;
                if (j == 1)
                {
                    jsp = true;
                }
                else if (j == 2)
                {
                    jcz = true;
                }
                bool shanchu = controller.control2d.CheckCanShowDelete();
                bool tongkuan = controller.control2d.CheckCanTongkuan();
                bool tiqu = controller.control2d.CheckCanTiqu();
                bool c_m = controller.control2d.CheckCanMirror();
                bool c_f = controller.control2d.CheckCanFanZhuan();

                bool ccopy = controller.control2d.CheckCanCopy();
                bool c_uv = controller.control2d.CheckCanZoomUV();

                // The flags are passed in this exact order; the 3D call below takes a different
                // set and order.
                ctrl_grop.InitChooseCustom2D(u, s, jsp, jcz, shanchu, tongkuan, tiqu, c_m, c_f, ccopy, c_uv);
                ctrl_grop.gameObject.SetActive(true);
            }
        }
        else if (temp is DrawObjs.CustomPXLineClose2D)
        {
            // PX lines, Lie, Hang, zhenlie items and sub-planes each have a fixed layout with no
            // capability checks.
            ctrl_grop.InitChooseCloseLinePX2D();
            ctrl_grop.gameObject.SetActive(true);
        }
        else if (temp is DrawObjs.CustomPXLineOpen2D)
        {
            ctrl_grop.InitChooseOpenLinePX2D();
            ctrl_grop.gameObject.SetActive(true);
        }
        else if (temp is DrawObjs.CustomLie)
        {
            ctrl_grop.InitChooseLie2D();
            ctrl_grop.gameObject.SetActive(true);
        }
        else if (temp is DrawObjs.CustomHang)
        {
            ctrl_grop.InitChooseHang2D();
            ctrl_grop.gameObject.SetActive(true);
        }
        else if (temp is DrawObjs.PlateHoleZhenLieItem2D)
        {
            ctrl_grop.InitPolygonZhenLieItem2D();
            ctrl_grop.gameObject.SetActive(true);
        }
        else if (temp is DrawObjs.CustomSubPlane2D)
        {
            ctrl_grop.InitSubPlane2D();
            ctrl_grop.gameObject.SetActive(true);
        }
    }
    private void InitUICtrlGroup3D()
    {
        if (controller == null || controller.control3d == null || !controller.control3d.b_active)
        {
            return;
        }
        ctrl_grop.gameObject.SetActive(false);
        if (controller.control3d.curent_choose == null || controller.control3d.curent_choose.Count == 0)
        {
            return;
        }
        ctrl_grop.gameObject.SetActive(false);
        var temp = controller.control3d.curent_choose[0];
        if (temp == null)
        {
            return;
        }
        // In 3D, only a MeshObj3D selection shows the control group. Any other type leaves it
        // hidden.
        if (temp is DrawObjs.MeshObj3D)
        {
            bool u = controller.control3d.CheckCanUnion();
            bool s = controller.control3d.CheckCanSplit();
            int j = controller.control3d.CheckCanJunFen();
            bool jsp = false;
            bool jcz = false;
            if (j == 1)
            {
                jsp = true;
            }
            else if (j == 2)
            {
                jcz = true;
            }
            bool si = controller.control3d.CheckCanFillUV();
            bool shanchu = controller.control3d.CheckCanShowDelete();
            bool tongkuan = controller.control3d.CheckCanTongkuan();
            // The 3D layout puts the UV fill flag before tongkuan, unlike the 2D call's order.
            ctrl_grop.InitChooseCustom3D(u, s, jsp, jcz, shanchu, si, tongkuan);
            ctrl_grop.gameObject.SetActive(true);
        }

    }
    private void InitUIChooseInfo()
    {
        // Records whether any info panel ended up shown. If none did, the cleanup at the end
        // closes everything.
        bool b = false;
        // Unlike the control-group refresh, this reads control2d without checking b_active.
        if (controller == null || controller.control2d.curent_choose == null || controller.control2d.curent_choose.Count == 0)
        {
            b = false;
        }
        else
        {
            var temp = controller.control2d.curent_choose[0];
            bool show_kuangxuan = controller.control2d.CheckShowKuangXuan();
            if (temp is DrawObjs.CustomArea2D)
            {
                // Each branch closes the manager's panels before using choose_info, so only one
                // kind of info panel is open at a time. The PlaneJGG branch instead hides
                // choose_info and opens the manager.
                choose_info_manager.CloseAll();
                if (show_kuangxuan)
                {
                    var alist = controller.control2d.ChooseToListObj<DrawObjs.CustomArea2D>();
                    if (alist.Count > 0)
                    {
                        // A single selected area with null data counts as nothing to show. For
                        // example, one area with data == null sets b to false and the cleanup
                        // runs.
                        if (alist.Count == 1 && alist[0] != null && alist[0].data == null)
                        {
                            b = false;
                        }
                        else
                        {
                            // Areas also get the UI change callback and the root offset callback.
                            // PX lines are shown without callbacks.
                            choose_info.Show(alist, OnChangeDataByUI, OnChangeRootOffsetNewCut);
                            b = true;
                        }
                    }
                }
            }
            else if (temp is DrawObjs.CustomPXLineClose2D)
            {
                choose_info_manager.CloseAll();
                if (show_kuangxuan)
                {
                    var pxline_list_close = controller.control2d.ChooseToListObj<DrawObjs.CustomPXLineClose2D>();
                    if (pxline_list_close.Count > 0)
                    {
                        if (pxline_list_close.Count == 1 && pxline_list_close[0] != null && pxline_list_close[0].data == null)
                        {
                            b = false;
                        }
                        else
                        {
                            choose_info.Show(pxline_list_close);
                            b = true;
                        }
                    }
                }
            }
            else if (temp is DrawObjs.CustomPXLineOpen2D)
            {
                choose_info_manager.CloseAll();
                if (show_kuangxuan)
                {
                    var pxline_list_open = controller.control2d.ChooseToListObj<DrawObjs.CustomPXLineOpen2D>();
                    if (pxline_list_open.Count > 0)
                    {
                        if (pxline_list_open.Count == 1 && pxline_list_open[0] != null && pxline_list_open[0].data == null)
                        {
                            b = false;
                        }
                        else
                        {
                            choose_info.Show(pxline_list_open);
                            b = true;
                        }
                    }
                }
            }
            else if (temp is DrawObjs.PlateHoleZhenLieItem2D)
            {
                choose_info_manager.CloseAll();
                // Zhenlie items are shown without the kuangxuan check and without a count check.
                var list_M = controller.control2d.ChooseToListObj<DrawObjs.PlateHoleZhenLieItem2D>();
                choose_info.Show(list_M);

                b = true;
            }
            else if (temp is DrawObjs.CustomLine2D)
            {
                choose_info_manager.CloseAll();
                if (show_kuangxuan)
                {
                    var lslist = controller.control2d.ChooseToListObj<DrawObjs.CustomLine2D>();
                    if (lslist.Count > 0)
                    {
                        choose_info.Show(lslist, OnChangeDataByUI);
                        b = true;
                    }
                }
            }
            else if (temp is DrawObjs.CustomLie)
            {
                choose_info_manager.CloseAll();
                // Only the CustomLie entries are collected, so a mixed selection shows just the
                // columns. Hang below does the same.
                List<DrawObjs.CustomLie> list_L = new List<DrawObjs.CustomLie>();
                for (int i = 0; i < controller.control2d.curent_choose.Count; i++)
                {
                    if (controller.control2d.curent_choose[i] != null && controller.control2d.curent_choose[i] is DrawObjs.CustomLie)
                    {
                        DrawObjs.CustomLie temp_lie = controller.control2d.curent_choose[i] as DrawObjs.CustomLie;
                        if (temp_lie != null)
                        {
                            list_L.Add(temp_lie);
                        }
                    }
                }
                // The panel writes width edits straight into control2d.UIChangeLieWidth.
                choose_info.Show(list_L, controller.control2d.UIChangeLieWidth);
                b = true;
            }
            else if (temp is DrawObjs.CustomHang)
            {
                choose_info_manager.CloseAll();
                List<DrawObjs.CustomHang> list_H = new List<DrawObjs.CustomHang>();
                for (int i = 0; i < controller.control2d.curent_choose.Count; i++)
                {
                    if (controller.control2d.curent_choose[i] != null && controller.control2d.curent_choose[i] is DrawObjs.CustomHang)
                    {
                        DrawObjs.CustomHang temp_h = controller.control2d.curent_choose[i] as DrawObjs.CustomHang;
                        if (temp_h != null)
                        {
                            list_H.Add(temp_h);
                        }
                    }
                }
                choose_info.Show(list_H, controller.control2d.UIChangeHangHeight);
                b = true;
            }
            else if (temp is DrawObjs.PlaneJGG)
            {
                // Jgg uses the manager's panel, so choose_info is hidden instead.
                choose_info.Hide();
                var v_jgg = temp as DrawObjs.PlaneJGG;

                if (v_jgg != null)
                {
                    choose_info_manager.Open(v_jgg);
                    b = true;
                }
            }
            else
            {
                b = false;
            }
        }
        // Cleanup also tells the controller to close any array in progress, then hides both kinds
        // of panel.
        if (!b)
        {
            FunActionCloseArray();
            choose_info.Hide();

            choose_info_manager.CloseAll();
        }

    }

    private void OnChangeDataByUI()
    {
        if (controller == null)
        {
            return;
        }
        // Called back by the info panel after area or line edits, so that control2d can apply the
        // new values.
        controller.control2d.OnChangeDataByUI();
    }
    private void OnChangeRootOffsetNewCut(int offset)
    {
        if (controller == null)
        {
            return;
        }
        if (controller.control2d == null)
        {
            return;
        }
        controller.control2d.OnChangeRootOffsetNewCut(offset);
    }

    private void TakeUIOnCaptureScreenBefore()
    {
        if (uis != null)
        {
            // Before a capture, the editing UI is hidden and shuiyin is shown with the alpha that
            // SetAlphaOnShot applies.
            uis.SetActive(false);
        }
        if (shuiyin != null)
        {
            shuiyin.SetActive(true);
            ShotScreen.ShuiYinCanvasGroupAlpha.SetAlphaOnShot(shuiyin);
        }
       
        if (uitouxiang != null)
        {
            // uitouxiang is visible in the shot only when the quality settings allow the logo.
            uitouxiang.SetActive(QualityManage.Instance.screenshotsShowLogo);
        }
        if (controller != null)
        {
            // The controller is put into screenshot mode for the capture. The After method turns
            // it off again.
            controller.SetControllerScreenShoting(true);
        }
    }

    private void TakeUIOnCaptureScreenAfter()
    {
        if (uis != null)
        {
            uis.SetActive(true);
        }
        if (shuiyin != null)
        {
            shuiyin.SetActive(false);
        }
        if (uitouxiang != null)
        {
            // After the capture uitouxiang is always switched on, whatever the Before step set.
            uitouxiang.SetActive(true);
        }
        if (controller != null)
        {
            controller.SetControllerScreenShoting(false);
        }
    }
    public void ScreenShot()
    {
        Debug.Log("editor || windowsPlayer model");
        // Asks the SDK for a save path with a jpg extension and stores it on NativeManager. An
        // empty or null result means no path was chosen, and no shot is taken.
        ClientFrame.NativeManager.windowsSavePath = SDKCall.instance.SavePNGWindows("jpg");
        if (string.IsNullOrEmpty(ClientFrame.NativeManager.windowsSavePath))
        {
            return;
        }
        if (QualityManage.Instance != null)
        {
            // With no QualityManage instance, or a quality other than K2 or K4, nothing is
            // captured.
            switch (QualityManage.Instance.currentScreenshotsQuality)
            {
                case ScreenshotsQuality.K2:
                    ScreenShot2K();
                    break;
                case ScreenshotsQuality.K4:
                    // K4 falls back to 2K while AR is active.
                    if (ARManager.Instance.isAR)
                    {
                        ScreenShot2K();
                    }
                    else
                    {
                        ScreenShot4K();
                    }
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// Guards against overlapping captures. It is set before capturing and cleared only in the
    /// completion callback, so a callback that never fires blocks every later shot.
    /// </summary>
    bool b_temp_shorstate = false;
    private void ScreenShot2K( )
    {
        if (b_temp_shorstate)
        {
            return;
        }
        b_temp_shorstate = true;
        TakeUIOnCaptureScreenBefore();

        // The UI and the flag are restored in the completion callback, not after this call
        // returns, so the UI stays swapped until ShotScreen finishes.
        ShotScreen.ShotScreen2KSave(this, camera23, () =>
        {
            TakeUIOnCaptureScreenAfter();
            b_temp_shorstate = false;
        }
        );
    }
    private void ScreenShot4K( )
    {

        if (b_temp_shorstate)
        {
            return;
        }
        b_temp_shorstate = true;
        TakeUIOnCaptureScreenBefore();

        // Follows the same sequence as the 2K path, using the 4K save routine.
        ShotScreen.ShotScreen4KSave(this, camera23, () =>
        {
            TakeUIOnCaptureScreenAfter();
            b_temp_shorstate = false;
        }
        );
    }

}
