/*
 * Hosts one editing session at a time and connects its panels, input and keyboard shortcuts to
 * whichever editor controller is currently active. OnOpen creates the key poller, takes the
 * pointer-event source from the active model viewer, detaches the camera and lights, and wires
 * every panel callback into this view. Panel callbacks and input events pass through a gate check
 * and are then forwarded to the controller. Public entry points build a specific controller, make
 * it current through SwitchControl, and call SwitchView once immediately and again when loading
 * completes. Controllers call back through the delegates set in InitControlEvent, and InitUI then
 * rebuilds every panel from the controller's answers.
 */
using CommFun;
using Config;
using CustomCombination;
using Custom.Data.Board;
using Data.House.Client;
using Data.SpellPlate;
using BelraDor;
using LeTai.TrueShadow;
using ModelClass;
using NPOI.SS.Formula.Functions;
using NPOI.SS.UserModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.XR.ARFoundation;
using SuperScrollView;
using MediationHouse;

public class EditorView : UIBase
{

    /// <summary>
    /// Invoked at the end of OnClose and also by OnForceClose, which does no other cleanup.
    /// </summary>
    public Action ActionOnUIClose;

    /// <summary>
    /// The value assigned in the inspector is replaced in OnOpen by the UIInputEvent found on the
    /// active model viewer's cameraEvents object.
    /// </summary>
    [SerializeField] private UIInputEvent uievent;
    /// <summary>
    /// FunActionUIActive toggles this group to hide or show the whole view while keeping its
    /// objects active.
    /// </summary>
    [SerializeField] private CanvasGroup cancasgroup;
    [SerializeField] private UIEditorTop uitop;
    [SerializeField] private UIEditorLeft uileft;
    [SerializeField] private UIEditorRight uiright;
    [SerializeField] private UIEditorRightContentOther list_content_other;
    [SerializeField] private UIEditorWindow uiwindow;
    [SerializeField] private UIEditorMY uimy;
    [SerializeField] private UIEditorShowView ui_show_view;
    /// <summary>
    /// Shown while Tab is held down: it opens on Tab down and closes on Tab up.
    /// </summary>
    [SerializeField] private RJYSView hot_key;
    [SerializeField] private UIVideoRecord ui_record;
    [SerializeField] private UIRender ui_render;
    [SerializeField] private UIEditorObserve uiobserve;
    [SerializeField] private UIEditorSaveMask uisavemask;
    /// <summary>
    /// Watermark object, active only while the controller reports a screenshot state.
    /// </summary>
    [SerializeField] private GameObject obj_shuiyin;
    // 编辑相机
    [SerializeField] private Camera camera23;
    /// <summary>
    /// Both lights, like the camera, are unparented in OnOpen, passed to every controller this view
    /// creates, and destroyed in OnClose.
    /// </summary>
    [SerializeField] private Light _light2D;
    [SerializeField] private Light _light3DMY;
    /// <summary>
    /// Handed to each controller's CreateControl together with the camera and lights.
    /// </summary>
    [SerializeField] private Transform label_parent;
    /// <summary>
    /// The active editor controller. It stays null until an Init entry point runs, and almost every
    /// handler here forwards to it.
    /// </summary>
    private EditorControlMng control;
    /// <summary>
    /// Created in OnOpen; before that LateUpdate skips polling because the field is still null.
    /// </summary>
    private InputKeyEvent input_key_event;
    public Camera GetEditorCamera() { return camera23; }
    public EditorControlMng GetEditorControl() { return control; }

    /// <summary>
    /// Polls the shortcut keys once per frame, after Update, and dispatches them to the callbacks
    /// bound in InitEventInputKey.
    /// </summary>
    private void LateUpdate()
    {
        if (input_key_event != null)
        {
            input_key_event.CheckEvents();
        }
    }

    /// <summary>
    /// The order matters here. input_key_event and uievent must both be set before InitUIEvent
    /// runs, because InitEventInputKey and InitUIEventInput assign callbacks onto them.
    /// </summary>
    public override void OnOpen()
    {
        base.OnOpen();
        input_key_event = new InputKeyEvent();
        // Puts the model viewer into the None select mode for the whole session; OnClose sets it
        // back to Click.
        ModelViewer.ActivateModelViewer.SetModelSelectType(ModelViewer.ModelSelectType.None);
        App.Instance.EnterModelShow(false, camera23);
        uievent = ModelViewer.ActivateModelViewer.cameraEvents.GetComponent<UIInputEvent>();
        if (camera23 != null)
        {
            // worldPositionStays is true, so the camera keeps its world pose when it leaves the
            // view's hierarchy, and its scale is reset to one afterwards.
            camera23.transform.SetParent(null, true);
            camera23.transform.localScale = Vector3.one;
        }
        if (_light2D != null)
        {
            _light2D.transform.SetParent(null, true);
            _light2D.transform.localScale = Vector3.one;
        }
        if (_light3DMY != null)
        {
            _light3DMY.transform.SetParent(null, true);
            _light3DMY.transform.localScale = Vector3.one;
        }
        InitUIEvent();
        // Subscribes the label screen-size handler; OnClose removes the same subscription.
        ScreenAdaptEvent.Instance.ChangeScreenSize += UILableBase.UpdateCurentScreenSize;
    }

    /// <summary>
    /// The camera and lights are destroyed explicitly because OnOpen detached them, so they are no
    /// longer children that would go away with this view.
    /// </summary>
    public override void OnClose()
    {
        base.OnClose();
        ModelViewer.ActivateModelViewer.SetModelSelectType(ModelViewer.ModelSelectType.Click);
        ClearUIEvent();
        ClearControlEvent();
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
        ScreenAdaptEvent.Instance.ChangeScreenSize -= UILableBase.UpdateCurentScreenSize;
        ActionOnUIClose?.Invoke();
    }

    /// <summary>
    /// Runs only the close callback. It does not unhook events, restore the select type or destroy
    /// the camera and lights.
    /// </summary>
    public override void OnForceClose()
    {
        ActionOnUIClose?.Invoke();
    }

    #region 处理UI事件

    /// <summary>
    /// InitUIEventInput comes first, so pointer events are routed before any panel is hooked up.
    /// </summary>
    private void InitUIEvent()
    {
        InitUIEventInput();
        InitUIEventTop();
        InitUIEventLeft();
        InitUIEventRight();
        InitUIEventMY();
        InitUIEventWindow();
        InitUIEventSaveMask();
        InitUIEventRecord();
        InitUIEventRender();
        InitEventInputKey();
        InitEventContentAI();
    }

    #region 快捷键

    /// <summary>
    /// Gate for keyboard shortcuts. It passes only when a controller exists, its editor type is
    /// e_editor or e_liulan, and its state is idle. For example, every shortcut is ignored while
    /// the state is load.
    /// </summary>
    private bool CheckCanInputKey()
    {
        if (control == null) { return false; }
        if (control.editor_editor_type != EditorEditorType.e_editor && control.editor_editor_type != EditorEditorType.e_liulan) { return false; }
        if (control.state != EditorState.idle) { return false; }
        return true;
    }

    /// <summary>
    /// Every key callback bound here starts with CheckCanInputKey.
    /// </summary>
    private void InitEventInputKey()
    {
        input_key_event.ActionInputKeyDown_Tab = FunActionInputKeyDown_Tab;
        input_key_event.ActionInputKeyUp_Tab = FunActionInputKeyUp_Tab;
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
        input_key_event.ActionInputKeyDown_Space = FunActionInputKeyDown_Space;
        input_key_event.ActionInputKey_Control_KeyDown_Z = FunActionInputKey_Control_KeyDown_Z;
        input_key_event.ActionInputKey_Control_KeyDown_Y = FunActionInputKey_Control_KeyDown_Y;
        input_key_event.ActionInputKey_Control_KeyDown_C = FunActionInputKey_Control_KeyDown_C;
    }

    /// <summary>
    /// The movement and Q/E/Z/C keys forward straight to the controller's method of the same name.
    /// </summary>
    public void FunActionInputKey_A_or_LeftArrow()
    {
        if (!CheckCanInputKey()) return;
        control?.FunActionInputKey_A_or_LeftArrow();
    }

    public void FunActionInputKey_D_or_RightArrow()
    {
        if (!CheckCanInputKey()) return;
        control?.FunActionInputKey_D_or_RightArrow();
    }

    public void FunActionInputKey_W_or_UpArrow()
    {
        if (!CheckCanInputKey()) return;
        control?.FunActionInputKey_W_or_UpArrow();
    }

    public void FunActionInputKey_S_or_DownArrow()
    {
        if (!CheckCanInputKey()) return;
        control?.FunActionInputKey_S_or_DownArrow();
    }

    public void FunActionInputKey_Q()
    {
        if (!CheckCanInputKey()) return;
        control?.FunActionInputKey_Q();
    }

    public void FunActionInputKey_E()
    {
        if (!CheckCanInputKey()) return;
        control?.FunActionInputKey_E();
    }

    public void FunActionInputKey_Z()
    {
        if (!CheckCanInputKey()) return;
        control?.FunActionInputKey_Z();
    }

    public void FunActionInputKey_C()
    {
        if (!CheckCanInputKey()) return;
        control?.FunActionInputKey_C();
    }

    /// <summary>
    /// R and F send e_fuwei and e_texie straight to the controller, so they skip the routing in
    /// this view's FunActionChangeData.
    /// </summary>
    public void FunActionInputKeyDown_R()
    {
        if (!CheckCanInputKey()) return;
        control?.FunActionChangeData(EditorActionType.e_fuwei, null);
    }

    public void FunActionInputKeyDown_F()
    {
        if (!CheckCanInputKey()) return;
        control?.FunActionChangeData(EditorActionType.e_texie, null);
    }

    /// <summary>
    /// G toggles between the 2D view and the view used before it; see FunActionChangeViewKeyG.
    /// </summary>
    public void FunActionInputKeyDown_G()
    {
        if (!CheckCanInputKey()) return;
        FunActionChangeViewKeyG();
    }

    /// <summary>
    /// Escape, Delete and the Ctrl shortcuts go through this view's FunActionChangeData. Their
    /// action types reach its final branch and are forwarded to the controller.
    /// </summary>
    public void FunActionInputKeyDown_Escape()
    {
        if (!CheckCanInputKey()) return;
        FunActionChangeData(EditorActionType.e_cancel);
    }

    public void FunActionInputKeyDown_Delete()
    {
        if (!CheckCanInputKey()) return;
        FunActionChangeData(EditorActionType.e_delete);
    }

    private void FunActionInputKeyDown_Space()
    {
        if (!CheckCanInputKey()) return;
        // No null-conditional is needed, because CheckCanInputKey has already returned false for a
        // null controller.
        control.FunActionInputKeyDown_Space();
    }

    public void FunActionInputKey_Control_KeyDown_Z()
    {
        if (!CheckCanInputKey()) return;
        FunActionChangeData(EditorActionType.e_chexiao);
    }

    public void FunActionInputKey_Control_KeyDown_Y()
    {
        if (!CheckCanInputKey()) return;
        FunActionChangeData(EditorActionType.e_huanyuan);
    }

    public void FunActionInputKey_Control_KeyDown_C()
    {
        if (!CheckCanInputKey()) return;
        FunActionChangeData(EditorActionType.e_copy);
    }

    /// <summary>
    /// Tab up is gated by the same check as Tab down.
    /// </summary>
    public void FunActionInputKeyDown_Tab()
    {
        if (!CheckCanInputKey()) return;
        hot_key.Open();
    }

    public void FunActionInputKeyUp_Tab()
    {
        if (!CheckCanInputKey()) return;
        hot_key.Close();
    }

    #endregion

    #region 交互

    /// <summary>
    /// A looser gate than the keyboard one. It also admits the e_ditu editor type and the load
    /// state, so pointer input still reaches the controller while loading.
    /// </summary>
    private bool CheckCanInputKeyMouse()
    {
        if (control == null) { return false; }
        if (control.editor_editor_type != EditorEditorType.e_editor && control.editor_editor_type != EditorEditorType.e_liulan && control.editor_editor_type != EditorEditorType.e_ditu) { return false; }
        if (control.state != EditorState.idle && control.state != EditorState.load) { return false; }
        return true;
    }

    /// <summary>
    /// Maps the three mouse buttons, single-touch, scroll and click onto handlers. Each handler
    /// applies CheckCanInputKeyMouse and then forwards its arguments unchanged.
    /// </summary>
    private void InitUIEventInput()
    {
        uievent.ActionMouseLeftDown = FunActionMouseLeftDown;
        uievent.ActionMouseLeftDrag = FunActionMouseLeftDrag;
        uievent.ActionMouseLeftUp = FunActionMouseLeftUp;

        uievent.ActionTouchOneDown = FunActionTouchDown;
        uievent.ActionTouchOneDrag = FunActionTouchDrag;
        uievent.ActionTouchOneUp = FunActionTouchUp;

        uievent.ActionMouseCenterDown = FunActionMouseCenterDown;
        uievent.ActionMouseCenterDrag = FunActionMouseCenterDrag;
        uievent.ActionMouseCenterUp = FunActionMouseCenterUp;

        uievent.ActionMouseRightDown = FunActionMouseRightDown;
        uievent.ActionMouseRightDrag = FunActionMouseRightDrag;
        uievent.ActionMouseRightUp = FunActionMouseRightUp;

        uievent.ActionScroll = FunActionScroll;
        uievent.ActionClick = FunActionClick;
    }

    /// <summary>
    /// The touch_ids list from UIInputEvent is passed to the controller as-is.
    /// </summary>
    private void FunActionTouchDown(PointerEventData eventData, List<int> touch_ids)
    {
        if (!CheckCanInputKeyMouse()) return;
        control?.FunActionTouchDown(eventData, touch_ids);
    }

    private void FunActionTouchDrag(PointerEventData eventData, List<int> touch_ids)
    {
        if (!CheckCanInputKeyMouse()) return;
        control?.FunActionTouchDrag(eventData, touch_ids);
    }

    private void FunActionTouchUp(PointerEventData eventData, List<int> touch_ids)
    {
        if (!CheckCanInputKeyMouse()) return;
        control?.FunActionTouchUp(eventData, touch_ids);
    }

    private void FunActionMouseLeftDown(PointerEventData eventData, List<int> touch_ids)
    {
        if (!CheckCanInputKeyMouse()) return;
        control?.FunActionMouseLeftDown(eventData, touch_ids);
    }

    private void FunActionMouseLeftDrag(PointerEventData eventData, List<int> touch_ids)
    {
        if (!CheckCanInputKeyMouse()) return;
        control?.FunActionMouseLeftDrag(eventData, touch_ids);
    }

    private void FunActionMouseLeftUp(PointerEventData eventData, List<int> touch_ids)
    {
        if (!CheckCanInputKeyMouse()) return;
        control?.FunActionMouseLeftUp(eventData, touch_ids);
    }

    private void FunActionMouseCenterDown(PointerEventData eventData, List<int> touch_ids)
    {
        if (!CheckCanInputKeyMouse()) return;
        control?.FunActionMouseCenterDown(eventData, touch_ids);
    }

    private void FunActionMouseCenterDrag(PointerEventData eventData, List<int> touch_ids)
    {
        if (!CheckCanInputKeyMouse()) return;
        control?.FunActionMouseCenterDrag(eventData, touch_ids);
    }

    private void FunActionMouseCenterUp(PointerEventData eventData, List<int> touch_ids)
    {
        if (!CheckCanInputKeyMouse()) return;
        control?.FunActionMouseCenterUp(eventData, touch_ids);
    }

    private void FunActionMouseRightDown(PointerEventData eventData, List<int> touch_ids)
    {
        if (!CheckCanInputKeyMouse()) return;
        control?.FunActionMouseRightDown(eventData, touch_ids);
    }

    private void FunActionMouseRightDrag(PointerEventData eventData, List<int> touch_ids)
    {
        if (!CheckCanInputKeyMouse()) return;
        control?.FunActionMouseRightDrag(eventData, touch_ids);
    }

    private void FunActionMouseRightUp(PointerEventData eventData, List<int> touch_ids)
    {
        if (!CheckCanInputKeyMouse()) return;
        control?.FunActionMouseRightUp(eventData, touch_ids);
    }

    /// <summary>
    /// Scroll carries only the pointer data, with no touch ids.
    /// </summary>
    private void FunActionScroll(PointerEventData eventData)
    {
        if (!CheckCanInputKeyMouse()) return;
        control?.FunActionScroll(eventData);
    }

    private void FunActionClick()
    {
        if (!CheckCanInputKeyMouse()) return;
        control?.FunActionClick();
    }

    #endregion

    #region 顶部UI事件

    /// <summary>
    /// The top and left panels both report through the shared dispatcher FunActionChangeData.
    /// </summary>
    private void InitUIEventTop()
    {
        uitop.ActionChangeData = FunActionChangeData;
    }

    #endregion

    #region 左侧UI事件

    private void InitUIEventLeft()
    {
        uileft.ActionChangeData = FunActionChangeData;
    }

    /// <summary>
    /// Central dispatcher for panel actions. Most types are forwarded to the controller, and a few
    /// are handled here. e_record first clears the recorder's model type. Because that check is a
    /// separate if, e_record then also falls through to the last else and reaches the controller.
    /// </summary>
    private void FunActionChangeData(EditorActionType t, List<object> pars = null)
    {
        if(t == EditorActionType.e_record)
        {
            ui_record?.ClearRecordModelType();
        }
        // Ditu and texture-scanning actions are handled here only for a house controller. If it
        // reports an alone room, nothing happens. Otherwise the ditu window opens, and the editor
        // type switches to e_ditu only when the window reports true. Any other controller receives
        // the action unchanged.
        if (t == EditorActionType.e_ditu || t == EditorActionType.e_common_click_tex_scanning)
        {
            if (control is HouseEditorControlMng)
            {
                HouseEditorControlMng house_control = control as HouseEditorControlMng;
                if(house_control != null)
                {
                    if (house_control.CheckIsAloneRoom())
                    {
                        return;
                    }
                }
                uiwindow.InitSub_DituWindow(control, (b) =>
                {
                    if (b)
                    {
                        control?.SetEditorEditorType(EditorEditorType.e_ditu);
                    }
                });
            }
            else
            {
                control?.FunActionChangeData(t, pars);
            }
        }
        else if (t == EditorActionType.e_common_exit_view)
        {
            FunActionClickExit();
        }
        else if (t == EditorActionType.e_common_finish_editor)
        {
            FunActionClickOK();
        }
        else
        {
            control?.FunActionChangeData(t, pars);
        }
    }

    #endregion

    #region 右侧UI事件

    /// <summary>
    /// Wires the right panel's view, selection, tab, save-menu and data callbacks into this view.
    /// </summary>
    private void InitUIEventRight()
    {
        uiright.ActionChangeView = FunActionChangeView;
        uiright.ActionKuangXuanFinish = FunActionKuangXuanFinish;
        uiright.ActionSubmit = FunActionSubmit;
        uiright.ActionClickModelType = FunActionClickModelType;
        uiright.ActionUIActive = FunActionUIActive;
        uiright.ActionClickTabType = FunActionClickTabType;
        uiright.ActionClickTabTypeOther = FunActionClickTabTypeOther;
        uiright.ActionClickOpenSaveMenu = FunActionClickOpenSaveMenu;
        uiright.ActionChangeData = FunActionChangeData;
    }

    /// <summary>
    /// Alpha 0 with blocksRaycasts false makes the view invisible and lets clicks pass through,
    /// while keeping all its objects active.
    /// </summary>
    private void FunActionUIActive(bool b)
    {
        cancasgroup.blocksRaycasts = b;
        cancasgroup.alpha = b ? 1 : 0;
    }


    /// <summary>
    /// The view that G returns to after it switched into 2D. Null means there is nothing to return
    /// to.
    /// </summary>
    private EditorViewType? old_view_G = null;

    /// <summary>
    /// A view change from a panel clears the remembered view, so a later G press in 2D does nothing
    /// until G is used to leave a non-2D view again.
    /// </summary>
    private void FunActionChangeView(EditorViewType v)
    {
        if (control == null) { return; }
        control.FunActionChangeView(v);
        old_view_G = null;
    }

    /// <summary>
    /// Trace: in some non-2D view V, G stores V and switches to e_2d, and a second G switches back
    /// to V and clears the field. In 2D with nothing stored, G returns without any change.
    /// </summary>
    private void FunActionChangeViewKeyG()
    {
        if (control == null) { return; }
        EditorViewType cur_view = control.viewtype;
        if (cur_view != EditorViewType.e_2d)
        {
            old_view_G = cur_view;
            control.FunActionChangeView(EditorViewType.e_2d);
        }
        else
        {
            if (old_view_G == null || cur_view == old_view_G)
            {
                return;
            }
            control.FunActionChangeView(old_view_G.Value);
            old_view_G = null;
        }
    }

    /// <summary>
    /// These right-panel handlers forward to the controller with no gate check and do nothing while
    /// the controller is null.
    /// </summary>
    private void FunActionKuangXuanFinish()
    {
        control?.FunActionKuangXuanFinish();
    }

    private void FunActionSubmit(bool v)
    {
        control?.FunActionSubmit(v);
    }

    private void FunActionClickModelType(EditorModelType t)
    {
        control?.FunActionClickModelType(t);
    }

    private void FunActionClickTabType(EditorTabType t)
    {
        control?.FunActionClickTabType(t);
    }

    private void FunActionClickTabTypeOther(EditorTabType t)
    {
        control?.FunActionClickTabTypeOther(t);
    }

    /// <summary>
    /// A controller with no parent_node is the top-level one, so finishing closes the entire view.
    /// A nested controller only receives CallBackEditorOK.
    /// </summary>
    private void FunActionClickOK()
    {
        if (control.parent_node == null)
        {
            CloseView();
            return;
        }
        control?.CallBackEditorOK();
    }

    /// <summary>
    /// The OK callback runs before the view is closed by its registered name "EditorView".
    /// </summary>
    private void CloseView()
    {
        control?.CallBackEditorOK();
        UIMgr.Instance.Close("EditorView");
    }
    /// <summary>
    /// A save prompt (text ID 175) appears only when the type is not preview (e_liulan), the
    /// controller asks to be notified on close, and its data is unsaved. "Yes" saves first and
    /// closes only from the save's completion callback; "no" closes without saving. In every other
    /// case a plain confirmation (text ID 126) appears, and only "yes" closes.
    /// </summary>
    private void FunActionClickExit()
    {
        if (control.editor_editor_type != EditorEditorType.e_liulan && control != null && control.b_noti_save_onclose && !control.b_data_saveed)
        {
            // UIMgr.Open returns the dialog later through the callback, so the exit logic runs
            // inside that callback.
            UIMgr.Instance.Open("SaveAffirmFrameView", false, new Action<GameObject>((obj) =>
            {
                SaveAffirmFrameView save = obj.GetComponent<SaveAffirmFrameView>();
                save.SetInit(MultilingualManage.Instance.GetLanguageValueForID("175"), (isSucc) =>
                {
                    if (isSucc == true)
                    {
                        control.FunActionClickSave(() =>
                        {
                            App.Instance.ExitModelShow();
                            CloseView();
                        });
                    }
                    else
                    {
                        App.Instance.ExitModelShow();
                        CloseView();
                    }
                });
            }));
        }
        else
        {
            UIMgr.Instance.Open("AffirmFrameView", false, new Action<GameObject>((obj) =>
            {
                AffirmFrameView aff = obj.GetComponent<AffirmFrameView>();
                aff.SetInit(MultilingualManage.Instance.GetLanguageValueForID("126"), (b) =>
                {
                    if (b == true)
                    {
                        App.Instance.ExitModelShow();
                        CloseView();
                    }

                });
            }));
        }
    }
    /// <summary>
    /// Passes the save-menu request to the controller's FunActionClickOpenSaveMask.
    /// </summary>
    private void FunActionClickOpenSaveMenu()
    {
        control?.FunActionClickOpenSaveMask();
    }

    #endregion

    #region AIUI 弹出菜单


    #region 通用
    /// <summary>
    /// The list_content_other panel feeds the same dispatcher as the other panels.
    /// </summary>
    private void InitEventContentAI()
    {
        list_content_other.ActionChangeData = FunActionChangeData;
    }

    #endregion





    #endregion

    #region 右下角摇杆

    /// <summary>
    /// Wires the lower-right joystick panel: return, height change and rocker drag.
    /// </summary>
    private void InitUIEventMY()
    {
        uimy.ActionRetrurn = FunActionRetrurnMY;
        uimy.ActionChangeHeight = FunActionChangeHeightMY;
        uimy.ActionDragRocker = FunActionDragRockerMY;
    }

    /// <summary>
    /// The controller picks the view to return to and reports it back. Routing it through
    /// FunActionChangeView also clears the view remembered by G.
    /// </summary>
    private void FunActionRetrurnMY()
    {
        control?.FunActionRetrurnMY((t) =>
         {
             FunActionChangeView(t);
         });
    }

    private void FunActionChangeHeightMY(float f)
    {
        control?.FunActionChangeHeightMY(f);
    }

    private void FunActionDragRockerMY(Vector2 dir)
    {
        control?.FunActionDragRockerMY(dir);
    }



    #endregion


    #region 视频录制

    /// <summary>
    /// The recorder and render panels both report through FunActionChangeData.
    /// </summary>
    private void InitUIEventRecord()
    {
        ui_record.ActionChangeData = FunActionChangeData;
    }

    #endregion

    #region 渲染

    private void InitUIEventRender()
    {
        ui_render.ActionChangeData = FunActionChangeData;
    }

    #endregion

    #region 弹出窗口

    /// <summary>
    /// These window callbacks are not cleared in ClearUIEvent.
    /// </summary>
    private void InitUIEventWindow()
    {
        uiwindow.ActionClose = FunActionClose;
        uiwindow.ActionAutoImgDistinguish = FunActionAutoImgDistinguishh;
        uiwindow.ActionDrawByHand = FunActionDituDrawByHand;
        uiwindow.ActionDituClearHouse = FunActionDituClearHouse;
        uiwindow.ActionDituObserveShowHide = FunActionDituObserveShowHide;
    }

    private void FunActionClose()
    {
        control?.FunActionClose();
    }

    #endregion

    #region Ditu

    /// <summary>
    /// The controller gets two continuations. The first shows the ditu layer with true, the second
    /// with false, and both use an empty completion callback.
    /// </summary>
    private void FunActionAutoImgDistinguishh(MHouse mdata)
    {
        control?.FunActionAutoImgDistinguishh(mdata, () =>
        {
            ShowDitu(control, true, () => { });
        }, () =>
        {
            ShowDitu(control, false, () => { });
        });
    }

    private void FunActionDituDrawByHand()
    {
        control?.FunActionDituDrawByHand();
    }

    private void FunActionDituClearHouse()
    {
        control?.FunActionDituClearHouse();
    }

    /// <summary>
    /// Uses the same observe-panel update path that controllers reach through
    /// ActionNotifyUpdateObserveUI.
    /// </summary>
    private void FunActionDituObserveShowHide(bool b, float f, Vector3 pos_mm)
    {
        FunOnActionObserveUIChange(b, f, pos_mm);
    }
    #endregion

    #region 保存菜单
    /// <summary>
    /// Wires the save menu's save, save-as, close, BaoJia and ChuTu buttons straight to the
    /// controller.
    /// </summary>
    private void InitUIEventSaveMask()
    {
        uisavemask.ActionClickSave = FunActionClickSave;
        uisavemask.ActionClickSaveAs = FunActionClickSaveAs;
        uisavemask.ActionClickClose = FunActionClickCloseMask;
        uisavemask.ActionClickBaoJia = FunActionClickBaoJia;
        uisavemask.ActionClickChuTu = FunActionClickChuTu;
    }

    private void FunActionClickSave()
    {
        control?.FunActionClickSave();
    }

    private void FunActionClickSaveAs()
    {
        control?.FunActionClickSaveAs();
    }

    private void FunActionClickCloseMask()
    {
        control?.FunActionClickCloseMask();
    }

    private void FunActionClickBaoJia()
    {
        control?.FunActionClickBaoJia();
    }

    private void FunActionClickChuTu()
    {
        control?.FunActionClickChuTu();
    }

    #endregion

    /// <summary>
    /// Detaches panel callbacks so panels stop calling into this view once it is closed.
    /// </summary>
    private void ClearUIEvent()
    {
        ClearUIEventInput();
        ClearUIEventTop();
        ClearUIEventLeft();
        ClearUIEventRight();
        ClearUIEventMY();
        ClearUIEventSaveMask();
        ClearUIEventRecord();
        ClearUIEventRender();
    }

    /// <summary>
    /// Mirrors InitUIEventInput, nulling all fourteen input callbacks.
    /// </summary>
    private void ClearUIEventInput()
    {
        uievent.ActionMouseLeftDown = null;
        uievent.ActionMouseLeftDrag = null;
        uievent.ActionMouseLeftUp = null;
        uievent.ActionTouchOneDown = null;
        uievent.ActionTouchOneDrag = null;
        uievent.ActionTouchOneUp = null;
        uievent.ActionMouseCenterDown = null;
        uievent.ActionMouseCenterDrag = null;
        uievent.ActionMouseCenterUp = null;
        uievent.ActionMouseRightDown = null;
        uievent.ActionMouseRightDrag = null;
        uievent.ActionMouseRightUp = null;
        uievent.ActionScroll = null;
        uievent.ActionClick = null;
    }

    private void ClearUIEventTop()
    {
        uitop.ActionChangeData = null;
    }

    private void ClearUIEventLeft()
    {
        uileft.ActionChangeData = null;
    }

    private void ClearUIEventRight()
    {
        uiright.ActionChangeData = null;
        uiright.ActionChangeView = null;
        uiright.ActionSubmit = null;
        uiright.ActionClickModelType = null;
        uiright.ActionClickTabType = null;
        uiright.ActionClickOpenSaveMenu = null;
    }

    private void ClearUIEventMY()
    {
        uimy.ActionRetrurn = null;
        uimy.ActionChangeHeight = null;
        uimy.ActionDragRocker = null;
    }

    private void ClearUIEventRecord()
    {
        ui_record.ActionChangeData = null;
    }

    private void ClearUIEventRender()
    {
        ui_render.ActionChangeData = null;
    }

    private void ClearUIEventSaveMask()
    {
        uisavemask.ActionClickSave = null;
        uisavemask.ActionClickSaveAs = null;
        uisavemask.ActionClickClose = null;
    }

    #endregion

    #region 处理UI

    #region 初始化

    // 砖拼板

    private void InitBoard(DataBoard data, BasicComponent com, EditorWhereInType ewit, Action<DataBoard> callback, EditorEditorType editor_editor_type = EditorEditorType.e_editor, ResWebSchemeInfo liulan_icon_info = null)
    {
        // The previous controller is captured before SwitchControl overwrites the field, because
        // both SwitchView calls need it.
        EditorControlMng old_control = control;
        // The current controller is passed into the new one's CreateControl along with the camera,
        // lights and label parent.
        BoardEditorControlMng new_control = BoardEditorControlMng.CreateControl(camera23.gameObject, _light2D, _light3DMY, label_parent, control, data, com, null, ewit, null, editor_editor_type, liulan_icon_info);
        new_control.ActionEditorOK = callback;
        SwitchControl(new_control);
        // SwitchView runs twice: once right away with its last argument false, and again with true
        // when CreateMng reports completion.
        control.SwitchView(old_control, null, true, false);
        new_control.CreateMng(true, true, () =>
        {
            control.SwitchView(old_control, null, true, true);
        });
    }

    /// <summary>
    /// Opens a board in normal edit mode with no preview icon.
    /// </summary>
    public void InitBoard(DataBoard data, BasicComponent com, Action<DataBoard> callback, EditorWhereInType intype)
    {
        InitBoard(data, com, intype, callback);
    }

    // 拼花
    private void InitSpellPlate(CSpellPlate data, BasicComponent com, EditorWhereInType ewit, Action<CSpellPlate> callback, EditorEditorType editor_editor_type = EditorEditorType.e_editor, ResWebSchemeInfo liulan_icon_info = null)
    {
        // Same sequence as the board case, but with a spell-plate controller.
        EditorControlMng old_control = control;
        SpellPlateEditorControlMng new_control = SpellPlateEditorControlMng.CreateControl(camera23.gameObject, _light2D, _light3DMY, label_parent, control, data, com, null, ewit, null, editor_editor_type, liulan_icon_info);
        new_control.ActionEditorOK = callback;
        SwitchControl(new_control);
        control.SwitchView(old_control, null, true, false);
        new_control.CreateMng(true, true, () =>
        {
            control.SwitchView(old_control, null, true, true);
        });
    }

    public void InitSpellPlate(CSpellPlate data, BasicComponent com, Action<CSpellPlate> callback, EditorWhereInType intype)
    {
        InitSpellPlate(data, com, intype, callback);
    }

    /// <summary>
    /// Builds a fresh CSpellPlate from the id, material name and dimensions, then opens it for
    /// editing.
    /// </summary>
    public void InitSpellPlate(long id, string mat_name, int width, int height, int thickness,
        BasicComponent com, Action<CSpellPlate> callback, EditorWhereInType intype)
    {
        InitSpellPlate(CSpellPlate.Create(id, mat_name, width, height, thickness), com, intype, callback);
    }

    /// <summary>
    /// Preview mode: no component, root entry, no OK callback, and the preview icon info is passed
    /// through.
    /// </summary>
    public void InitSpellPlateLiuLan(CSpellPlate data, ResWebSchemeInfo liulan_icon_info)
    {
        InitSpellPlate(data, null, EditorWhereInType.e_root, null, EditorEditorType.e_liulan, liulan_icon_info);
    }

    // 场景
    private void InitScene(SceneData data, BasicComponent com, bool b_immediately, bool b_show, bool b_add_his, EditorEditorType editor_editor_type = EditorEditorType.e_editor,
        FileInfo[] infos = null, FCL fcl = null, Vector3? _pos = null, Vector3? _rot = null, ResWebSchemeInfo liulan_icon_info = null, List<ModelGroupCtl> mgcs = null)
    {
        EditorControlMng old_control = control;
        HouseEditorControlMng new_control = HouseEditorControlMng.CreateControl(camera23.gameObject, _light2D, _light3DMY, label_parent, control, data, com, editor_editor_type, infos, liulan_icon_info);
        SwitchControl(new_control);
        control.SwitchView(old_control, null, true, false);
        // b_immediately and b_show control how CreateMng loads. fcl, the camera position and
        // rotation, and mgcs are passed after the completion callback. The second SwitchView uses
        // b_add_his.
        new_control.CreateMng(b_immediately, b_show, () =>
        {
            control.SwitchView(old_control, null, true, b_add_his);
        }, fcl, _pos, _rot, mgcs);
    }

    /// <summary>
    /// Same as the SceneData overload, but the house controller is built from a HouseDataHistory
    /// record.
    /// </summary>
    private void InitScene(HouseDataHistory data, BasicComponent com, bool b_immediately, bool b_show, bool b_add_his, EditorEditorType editor_editor_type = EditorEditorType.e_editor,
        FileInfo[] infos = null, FCL fcl = null, Vector3? _pos = null, Vector3? _rot = null, ResWebSchemeInfo liulan_icon_info = null, List<ModelGroupCtl> mgcs = null)
    {
        EditorControlMng old_control = control;
        HouseEditorControlMng new_control = HouseEditorControlMng.CreateControl(camera23.gameObject, _light2D, _light3DMY, label_parent, control, data, com, editor_editor_type, infos, liulan_icon_info);
        SwitchControl(new_control);
        control.SwitchView(old_control, null, true, false);
        new_control.CreateMng(b_immediately, b_show, () =>
        {
            control.SwitchView(old_control, null, true, b_add_his);
        }, fcl, _pos, _rot, mgcs);
    }

    /// <summary>
    /// Preview opens without history, uses the preview icon, and reads no files.
    /// </summary>
    public void InitSceneLiuLan(SceneData data, ResWebSchemeInfo liulan_icon_info)
    {
        InitScene(data, null, false, true, false, EditorEditorType.e_liulan, null, null, null, null, liulan_icon_info, null);
    }

    /// <summary>
    /// Normal scene editing; b_add_his is true.
    /// </summary>
    public void InitScene(SceneData data, BasicComponent com)
    {
        InitScene(data, com, false, true, true);
    }

    public void InitSceneEditorOK(SceneData data, BasicComponent com, FCL fcl, Vector3 _pos, Vector3 _rot, List<ModelGroupCtl> mgcs)
    {
        // Collects the files in the ConfigInfo.SceneUndoPath directory, sorted by name, and passes
        // them to the new controller. GetFiles throws DirectoryNotFoundException if that directory
        // is missing.
        FileInfo[] infos_arr = new DirectoryInfo(CommFuns.GetFileLoadOutPath(ConfigInfo.SceneUndoPath)).GetFiles().OrderBy(x => x.Name).ToArray();
        InitScene(data, com, false, true, true, EditorEditorType.e_editor, infos_arr, fcl, _pos, _rot, null, mgcs);
    }

    public void InitSceneFormModel(BasicComponent model_com, Vector3 camera_pos, Vector3 camera_dir)
    {
        // The scene data is built by HouseEditorControlMng from the component and camera pose. The
        // scene opens only inside the callback, with history recorded.
        HouseEditorControlMng.InitFromModelCreateData((data) =>
        {
            InitScene(data, null, false, true, true);
        }, model_com, camera_pos, camera_dir);
    }

    /// <summary>
    /// Reopens from a history record with the given files; b_add_his is false.
    /// </summary>
    public void InitSceneBackup(HouseDataHistory data, BasicComponent com, FileInfo[] infos)
    {
        InitScene(data, com, false, true, false, EditorEditorType.e_editor, infos, null, null, null, null);
    }

    public void InitScenePic(Texture2D pic)//切图
    {
        // The controller is built by the static EditorControlMng.InitScenePic. Unlike the other
        // entry points, it becomes current through SetCurentControlMng, which opens the ditu
        // window with the picture, and SwitchView is not called.
        EditorControlMng.InitScenePic(camera23.gameObject, _light2D, _light3DMY, label_parent, control, (c) =>
        {
            c.ActionResetEventUI = TempFunActionResetEventUI;
            SetCurentControlMng(c, pic);
        }, false, false);
    }

    #region 墙板

    /// <summary>
    /// Chooses a ground, ceiling or wall plane editor and sets a matching catalogue ID. It then
    /// follows the same controller switch as the other entry points. For the wall type, list must
    /// be non-empty, because Min throws InvalidOperationException on an empty sequence.
    /// </summary>
    private void InitPlane(CPlane data, List<Vector2> list, BasicComponent com, bool b_immediately, bool b_show, bool b_add_his, Dictionary<object, List<List<Vector2>>> reference_holes, EditorWhereInType intype,
        FileInfo[] infos = null, EditorEditorType editor_editor_type = EditorEditorType.e_editor, ResWebSchemeInfo liulan_icon_info = null
         , CustomCombinationBelongType type = CustomCombinationBelongType.wall)
    {
        EditorControlMng old_control = control;
        EditorControlMng editor_control = null;
        long id = 499;

        if (type == CustomCombinationBelongType.wall)
        {

            // A wall outline whose rounded minimum x or y is not zero is treated as a ceiling. For
            // example, a minimum x of 0.4 rounds to 0 and stays a wall, while 0.6 rounds to 1 and
            // becomes a ceiling.
            int min_a = Mathf.RoundToInt(list.Min(v => v.x));
            int min_b = Mathf.RoundToInt(list.Min(v => v.y));
            if (min_a != 0 || min_b != 0)
            {
                type = CustomCombinationBelongType.ceiling;
                //天花板
            }
        }

        id = 499;
        if (type == CustomCombinationBelongType.ground)
        {
            // Ground and ceiling controllers take lists of planes and outlines, so the single
            // plane and outline are wrapped. The wall controller takes them directly.
            id = 744;
            editor_control = PlaneEditorControlGroundMng.CreateControl(camera23.gameObject, _light2D, _light3DMY, label_parent, control, new List<CPlane>() { data },
            new List<List<Vector2>>() { list }, com, reference_holes, intype, infos, editor_editor_type, liulan_icon_info);
        }
        else if (type == CustomCombinationBelongType.ceiling)
        {
            id = 665;
            editor_control = PlaneEditorControlCeilingMng.CreateControl(camera23.gameObject, _light2D, _light3DMY, label_parent, control, new List<CPlane>() { data },
            new List<List<Vector2>>() { list }, com, reference_holes, intype, infos, editor_editor_type, liulan_icon_info);
        }
        else
        {
            id = 499;
            editor_control = PlaneEditorControlWallMng.CreateControl(camera23.gameObject, _light2D, _light3DMY, label_parent, control, data, list, com, reference_holes, intype, infos, editor_editor_type, liulan_icon_info);
        }
        // Outside preview mode, the global current catalogue is replaced when its id differs from
        // the one chosen above.
        if(editor_editor_type != EditorEditorType.e_liulan && ConfigDataManger.Instance.curCustomCatalogue.id != id)
        {
            ConfigDataManger.Instance.curCustomCatalogue = ConfigDataManger.Instance.GetCatalogueForID(id);
        }
        SwitchControl(editor_control);
        control.SwitchView(old_control, null, true, false);
        editor_control.CreateMng(b_immediately, b_show, () =>
         {
             control.SwitchView(old_control, null, true, b_add_his);
         });
    }

    /// <summary>
    /// Preview of a plane, with history enabled and the given belong type.
    /// </summary>
    public void InitPlaneLiuLan(CPlane data, List<Vector2> list, ResWebSchemeInfo liulan_icon_info,
        CustomCombinationBelongType type)
    {
        InitPlane(data, list, null, true, true, true, null, EditorWhereInType.e_root, null, EditorEditorType.e_liulan, liulan_icon_info, type);
    }

    public void InitPlane(CPlane data, List<Vector2> list, BasicComponent com,
        CustomCombinationBelongType type)
    {
        InitPlane(data, list, com, true, true, true, null, EditorWhereInType.e_root, null, EditorEditorType.e_editor, null, type);
    }

    public void InitPlane(int length, int width,
        CustomCombinationBelongType type)
    {
        // A length by width rectangle with one corner at the origin. Its minimum x and y are both
        // 0, so a wall type stays a wall.
        CPlane data = new CPlane();
        List<Vector2> list = new List<Vector2>()
        {
            new Vector2(0,0),
            new Vector2(length,0),
            new Vector2(length,width),
            new Vector2(0,width),
        };

        InitPlane(data, list, null, true, true, true, null, EditorWhereInType.e_root, null, EditorEditorType.e_editor, null, type);
    }

    #endregion

    #endregion

    #region

    /// <summary>
    /// Redoes OnOpen's input setup: None select mode, pointer callbacks rebound, and model show
    /// entered with the editor camera. Controllers reach it through ActionResetEventUI.
    /// </summary>
    private void TempFunActionResetEventUI()
    {
        ModelViewer.ActivateModelViewer.SetModelSelectType(ModelViewer.ModelSelectType.None);
        InitUIEventInput();
        App.Instance.EnterModelShow(false, camera23);
    }

    /// <summary>
    /// Unlike SwitchControl, this also hides the old target manager, shows the new one, and starts
    /// OperationHistory before opening the ditu window with the picture. It switches the type to
    /// e_ditu only when the window reports true.
    /// </summary>
    private void SetCurentControlMng(EditorControlMng c, Texture2D pic)
    {
        // A null controller is ignored, and the current controller stays active.
        if (c == null) { return; }
        control?.SetControlActive(false);
        control?.ShowHideTargetMng(false);
        control = c;
        control?.SetControlActive(true);
        control?.ShowHideTargetMng(true);
        InitControlEvent();
        control?.OperationHistory(true);
        uiwindow.InitSub_DituWindow(control, pic, (b) =>
        {
            if (b)
            {
                control?.SetEditorEditorType(EditorEditorType.e_ditu);
            }
        });
    }

    /// <summary>
    /// Deactivates the current controller, activates the new one and rebinds its callbacks. The old
    /// controller is kept only in whatever reference the caller holds. Controllers can call this
    /// through ActionSwitchControl.
    /// </summary>
    private void SwitchControl(EditorControlMng c)
    {
        if (c == null) { return; }
        control?.SetControlActive(false);
        control = c;
        control?.SetControlActive(true);
        InitControlEvent();
    }

    /// <summary>
    /// Routes controller notifications into this view. Later InitUI calls, panel updates and
    /// controller switches all arrive through these delegates.
    /// </summary>
    private void InitControlEvent()
    {
        control.ActionNotifyCheckLoopShowOutWall = FunOnActionCheckLoop;
        control.ActionNotifyUpdateObserveUI = FunOnActionObserveUIChange;
        control.ActionNotifyUpdateUI = FunActionNotifyUpdateUI;
        control.ActionAddCurrentUsed = AddCurrentUsed;
        control.ActionResetEventUI = TempFunActionResetEventUI;
        control.ActionSwitchControl = SwitchControl;
        control.ActionCallUI = FunActionCallUI;
    }


    private void FunActionCallUI(EditorActionUIType a, List<object> b)
    {
        uiright?.FunActionCallUI(a,b);
    }

    private void FunOnActionCheckLoop()
    {
        uiright.CheckLoop();
    }

    private void FunOnActionObserveUIChange(bool b, float f, Vector3 v)
    {
        uiobserve?.InitUI(b, f, v);
    }



    /// <summary>
    /// Any controller notification that the UI is stale rebuilds every panel.
    /// </summary>
    private void FunActionNotifyUpdateUI()
    {
        InitUI();
    }

    private void AddCurrentUsed(EditorControlMng c)
    {
        if (uiright == null) { return; }
        uiright.AddCurrentUsed(c);
    }

    /// <summary>
    /// Most panels follow one pattern: ask the controller whether to show the panel, set it active
    /// or inactive, and initialise it only when shown. With a null controller, every such panel is
    /// hidden.
    /// </summary>
    private void InitUI()
    {
        InitUITop();
        InitUILeft();
        InitUIRight();
        InitUIWindows();
        InitUIMY();
        InitUIShowView();
        InitUIObserve();
        InitUISaveMask();
        InitUIScreenShotShuiYin();
        InitUIRecord();
        InitUIRender();
        InitUIContentOther();
    }

    private void InitUITop()
    {
        bool b = false;
        if (control != null)
        {
            b = control.CheckShowUI_Top();
        }
        uitop.gameObject.SetActive(b);
        if (b)
        {
            uitop?.InitUI(control);
        }
    }

    private void InitUILeft()
    {
        bool b = false;
        if (control != null)
        {
            b = control.CheckShowUI_Left();
        }
        uileft.gameObject.SetActive(b);
        if (b)
        {
            uileft?.InitUI(control);
        }
    }

    private void InitUIRight()
    {
        bool b = false;
        if (control != null)
        {
            b = control.CheckShowUI_Right();
        }
        // The panel is activated before InitUI runs, so it initialises while active.
        uiright.gameObject.SetActive(b);
        if (b)
        {
            uiright?.InitUI(control);
        }
    }

    private void InitUIMY()
    {
        bool b = false;
        if (control != null)
        {
            b = control.CheckShowUI_MY();
        }
        uimy.gameObject.SetActive(b);
        if (b)
        {
            uimy?.InitUI(control);
        }
    }

    private void InitUIShowView()
    {
        bool b = false;
        if (control != null)
        {
            b = control.CheckShowUI_ShowView();
        }
        ui_show_view.gameObject.SetActive(b);
        if (b)
        {
            ui_show_view?.InitUI(control);
        }
    }

    private void InitUIRecord()
    {
        // The recorder is initialised on every refresh, even with a null controller.
        ui_record?.InitUI(control);
    }
    private void InitUIRender()
    {
        // Only a house controller drives the render panel; for any other controller, the panel is
        // left unchanged.
        HouseEditorControlMng house_c = control as HouseEditorControlMng;
        if (house_c == null) { return; }
        ui_render?.InitUI(house_c);
    }

    private void InitUIContentOther()
    {
        bool b = false;
        if(control != null)
        {
            // Uses the right panel's visibility check, so this list always shows and hides
            // together with the right panel.
            b = control.CheckShowUI_Right();
        }
        list_content_other.gameObject.SetActive(b);
        if (b)
        {
            list_content_other.InitUI(control);
        }
    }

    private void InitUIWindows()
    {
        bool b = false;
        if (control != null)
        {
            b = control.CheckShowUI_Windown();
        }
        uiwindow.gameObject.SetActive(b);
        if (b)
        {
            uiwindow?.InitUI(control);
        }
        else
        {
            // When hidden, the window still receives the controller through HideSetData instead of
            // InitUI.
            uiwindow?.HideSetData(control);
        }
    }

    private void ShowDitu(EditorControlMng con, bool b, Action callback)
    {
        uiwindow?.ShowDitu(con, b, callback);
    }

    private void InitUIObserve()
    {
    }

    private void InitUISaveMask()
    {
        bool b = false;
        if (control != null)
        {
            b = control.CheckShowUI_SaveMask();
        }
        uisavemask.gameObject.SetActive(b);
        if (b)
        {
            uisavemask?.InitUI(control);
        }
    }


    private void InitUIScreenShotShuiYin()
    {
        bool b = false;
        // The watermark is shown only when a controller exists and reports a screenshot state. Its
        // alpha is then set for the shot.
        if (control != null && control.CheckStateIsScreenShot())
        {
            b = true;
        }
        obj_shuiyin?.SetActive(b);
        if (b)
        {
            ShotScreen.ShuiYinCanvasGroupAlpha.SetAlphaOnShot(obj_shuiyin);
        }
    }

    /// <summary>
    /// Nulls five of the controller's callbacks; it runs from OnClose.
    /// </summary>
    private void ClearControlEvent()
    {
        control.ActionNotifyUpdateObserveUI = null;
        control.ActionNotifyCheckLoopShowOutWall = null;
        control.ActionNotifyUpdateUI = null;
        control.ActionAddCurrentUsed = null;
        control.ActionCallUI = null;
    }

    #endregion
    #endregion

    #region 小白教学 - 门 - 二级菜单 - 滑柱掉落

    /// <summary>
    /// @ 小白教学 - 门 - 二级菜单 - 滑柱掉落
    /// </summary>

    // 获得数据 - 户型

    public NewHouseOneLayerMng GuideHouse_Get_HouseMng()
    {
        // Each guide helper returns null, or does nothing, unless the active controller is a house
        // controller. Otherwise it delegates to the method of the same name.
        if (control == null) { return null; }
        HouseEditorControlMng h_control = control as HouseEditorControlMng;
        if (h_control == null) { return null; }
        return h_control.GuideHouse_Get_HouseMng();
    }

    public NewWallMng GuideHouse_Get_NewWallMng_Top()
    {
        if (control == null) { return null; }
        HouseEditorControlMng h_control = control as HouseEditorControlMng;
        if (h_control == null) { return null; }
        return h_control.GuideHouse_Get_NewWallMng_Top();
    }

    public NewWallMng GuideHouse_Get_NewWallMng_Down()
    {
        if (control == null) { return null; }
        HouseEditorControlMng h_control = control as HouseEditorControlMng;
        if (h_control == null) { return null; }
        return h_control.GuideHouse_Get_NewWallMng_Down();
    }

    public NewWallMng GuideHouse_Get_NewWallMng_Left()
    {
        if (control == null) { return null; }
        HouseEditorControlMng h_control = control as HouseEditorControlMng;
        if (h_control == null) { return null; }
        return h_control.GuideHouse_Get_NewWallMng_Left();
    }

    public NewWallMng GuideHouse_Get_NewWallMng_Right()
    {
        if (control == null) { return null; }
        HouseEditorControlMng h_control = control as HouseEditorControlMng;
        if (h_control == null) { return null; }
        return h_control.GuideHouse_Get_NewWallMng_Right();
    }

    // 2D 选择其中某一面
    public void GuideHouse_Set_2DChoose_NewWallMng(NewWallMng mng)
    {
        if (control == null) { return; }
        HouseEditorControlMng h_control = control as HouseEditorControlMng;
        if (h_control == null) { return; }
        h_control.GuideHouse_Set_2DChoose_NewWallMng(mng);
    }

    public void GuideHouse_Set_3DChoose_Door(ModelGroupCtl model)
    {
        if (control == null) { return; }
        HouseEditorControlMng h_control = control as HouseEditorControlMng;
        if (h_control == null) { return; }
        h_control.GuideHouse_Set_3DChoose_Door(model);
    }

    /// <summary>
    /// Without a house controller, the method returns without ever invoking OnComplete.
    /// </summary>
    public void GuideHouse_Ctrl_3DChoose_Door_ChangeOpenDoor(ModelGroupCtl model, Action OnComplete)
    {
        if (control == null) { return; }
        HouseEditorControlMng h_control = control as HouseEditorControlMng;
        if (h_control == null) { return; }
        h_control.GuideHouse_Ctrl_3DChoose_Door_ChangeOpenDoor(model, OnComplete);
    }

    #endregion
}
