/*
 * Acts as the input surface under the render view. Pointer, touch, scroll and click events from a
 * UIInputEvent, and key events polled each frame through an InputKeyEvent, are passed one-to-one
 * to the editor control manager. Each pointer and movement-key forward first passes
 * CheckCanInputKey, so nothing reaches the manager until Init has supplied a manager that is in
 * the free state and a render state of e_ok. Init also sizes the scene camera: it measures the
 * four surrounding panels, picks an aspect ratio from the render type and the ratio choice, and
 * hands the resulting viewport rect to the manager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class UIRenderCustomDownCenter : MonoBehaviour
{
    #region 衴腔

    public Action<UIRenderCustom.RenderCtrl, List<object>> ActionCtrl;

    /// <summary>
    /// InitUI switches its blocksRaycasts, so this surface only catches pointer events while a
    /// manager exists and is free.
    /// </summary>
    [SerializeField] private CanvasGroup canvasGroup;
    [SerializeField] private UIInputEvent uievent;
    /// <summary>
    /// The four edge panels whose sizes are carved out of the camera viewport; any that is left
    /// unassigned counts as zero.
    /// </summary>
    [SerializeField] private RectTransform rect_left;
    [SerializeField] private RectTransform rect_right;
    [SerializeField] private RectTransform rect_top;
    [SerializeField] private RectTransform rect_down;

    #endregion

    #region деⅫ

    /// <summary>
    /// Set only by Init. Until then every input handler is blocked and no camera rect is recorded.
    /// </summary>
    private EditorControlMng con;
    InputKeyEvent input_key_event;
    private Render.RenderType render_type;
    /// <summary>
    /// Aspect-ratio choice, e_equipment until Init, which follows the screen's own size. The
    /// panoramic render types replace it with 2:1 in InitCameraRectFree without changing this
    /// field.
    /// </summary>
    Render.ResolutionyBLType bl_type = Render.ResolutionyBLType.e_equipment;
    /// <summary>
    /// Copied from Init; input is forwarded only while it is e_ok.
    /// </summary>
    private UIRenderCustom.RenderState state;
    /// <summary>
    /// Cleared on each gated left press and set once a gated left drag has been forwarded, so it
    /// tells whether the current left press has moved.
    /// </summary>
    private bool b_mouse_left_drag;

    #endregion

    private void Awake()
    {
        // Must exist before InitEvent, because InitEventInputKey assigns its callbacks. Creating
        // it in Awake means keys are wired before Init ever runs.
        input_key_event = new InputKeyEvent();
        InitEvent();
    }


    private void LateUpdate()
    {
        // Polls the key state once per frame after all Update calls. Matching keys call back into
        // the FunActionInputKey handlers below.
        if (input_key_event != null)
        {
            input_key_event.CheckEvents();
        }
    }

    /// <summary>
    /// Called by the owner after Awake, and may be called again to refresh. It overwrites the
    /// manager, render type, ratio and state, then redoes raycast blocking and the camera rect.
    /// Handlers read these fields at event time, so a new state applies to the very next event.
    /// </summary>
    public void Init(HouseEditorControlMng con, Render.RenderType render_type, Render.ResolutionyBLType bl_type, UIRenderCustom.RenderState state)
    {
        this.con = con;
        this.render_type = render_type;
        this.bl_type = bl_type;
        this.state = state;
        InitUI();
    }

    void InitUI()
    {        
        // Without a manager, or while the manager is not free, clicks pass through this surface to
        // whatever is beneath it.
        canvasGroup.blocksRaycasts = con != null && con.state == EditorState.free;
        // Heights of the top and bottom panels and widths of the side panels, measured from their
        // current rects.
        float top = rect_top == null ? 0 : rect_top.rect.height;
        float down = rect_down == null ? 0 : rect_down.rect.height;
        float left = rect_left == null ? 0 : rect_left.rect.width;
        float right = rect_right == null ? 0 : rect_right.rect.width;
        InitCameraRectFree(top, down, left, right);
    }

    private void InitCameraRectFree(float top, float down, float left, float right)
    {
        // Without a manager there is nobody to receive the rect, so the layout pass stops here.
        if (con == null)
        {
            return;
        }
        // Full viewport in normalized coordinates; it is sent unchanged if the ratio falls to the
        // default case.
        Rect rect = new Rect(0, 0, 1, 1);
        Render.ResolutionyBLType type = bl_type;

        // 全景, 全景截图 and AI全景 all force a 2:1 frame whatever ratio was chosen; every other render
        // type keeps bl_type.
        switch (render_type)
        {
            case Render.RenderType.全景:
                type = Render.ResolutionyBLType.e_2_1;
                break;
            case Render.RenderType.全景截图:
                type = Render.ResolutionyBLType.e_2_1;
                break;
            case Render.RenderType.AI全景:
                type = Render.ResolutionyBLType.e_2_1;
                break;
            default:
                break;
        }

        // Each case passes the ratio as a width and height pair together with the four panel
        // sizes. For example, e_9_16 passes 9 and 16 for a portrait frame, and e_2_1 passes 2 and
        // 1 for the panoramic types.
        switch (type)
        {
            case Render.ResolutionyBLType.e_16_9:
                rect = Render.Help.GetCameraRect(16, 9, top, down, left, right);
                break;
            case Render.ResolutionyBLType.e_9_16:
                rect = Render.Help.GetCameraRect(9, 16, top, down, left, right);
                break;
            case Render.ResolutionyBLType.e_4_3:
                rect = Render.Help.GetCameraRect(4, 3, top, down, left, right);
                break;
            case Render.ResolutionyBLType.e_3_4:
                rect = Render.Help.GetCameraRect(3, 4, top, down, left, right);
                break;
            case Render.ResolutionyBLType.e_1_1:
                rect = Render.Help.GetCameraRect(1, 1, top, down, left, right);
                break;
            case Render.ResolutionyBLType.e_2_1:
                rect = Render.Help.GetCameraRect(2, 1, top, down, left, right);
                break;
            case Render.ResolutionyBLType.e_equipment:
                // Passes the screen's pixel size as the pair, so a 1920×1080 screen gives 1920 and
                // 1080 rather than a reduced 16 and 9.
                rect = Render.Help.GetCameraRect(Screen.width, Screen.height, top, down, left, right);
                break;
            default:
                break;
        }
        // The computed rect goes to the manager; this call is the only result of the layout pass.
        con.FunRecordActionUpdatCameraRect(rect);
    }

    private void InitEvent()
    {
        // Both kinds of input are wired once in Awake; later Init calls only change the fields the
        // handlers check.
        InitUIEventInput();
        InitEventInputKey();
    }

    private void InitUIEventInput()
    {
        // Left mouse and single touch map to separate manager calls. Middle and right buttons,
        // scroll and click follow the same scheme below.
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
    /// Each pointer handler follows one pattern. It drops the event when CheckCanInputKey fails;
    /// otherwise it passes eventData and the touch ids unchanged to the manager method of the same
    /// name.
    /// </summary>
    private void FunActionTouchDown(UnityEngine.EventSystems.PointerEventData eventData, List<int> touch_ids)
    {
        if (CheckCanInputKey() == false)
        {
            return;
        }
        con?.FunActionTouchDown(eventData, touch_ids);
    }
    private void FunActionTouchDrag(UnityEngine.EventSystems.PointerEventData eventData, List<int> touch_ids)
    {
        if (CheckCanInputKey() == false)
        {
            return;
        }
        con?.FunActionTouchDrag(eventData, touch_ids);
    }
    private void FunActionTouchUp(UnityEngine.EventSystems.PointerEventData eventData, List<int> touch_ids)
    {
        if (CheckCanInputKey() == false)
        {
            return;
        }
        con?.FunActionTouchUp(eventData, touch_ids);
    }

    private void FunActionMouseLeftDown(UnityEngine.EventSystems.PointerEventData eventData, List<int> touch_ids)
    {
        if (CheckCanInputKey() == false)
        {
            return;
        }
        con?.FunActionMouseLeftDown(eventData, touch_ids);
        b_mouse_left_drag = false;
    }
    private void FunActionMouseLeftDrag(UnityEngine.EventSystems.PointerEventData eventData, List<int> touch_ids)
    {
        if (CheckCanInputKey() == false)
        {
            return;
        }
        con?.FunActionMouseLeftDrag(eventData, touch_ids);
        b_mouse_left_drag = true;
    }
    private void FunActionMouseLeftUp(UnityEngine.EventSystems.PointerEventData eventData, List<int> touch_ids)
    {
        if (CheckCanInputKey() == false)
        {
            return;
        }
        con?.FunActionMouseLeftUp(eventData, touch_ids);
    }

    private void FunActionMouseCenterDown(UnityEngine.EventSystems.PointerEventData eventData, List<int> touch_ids)
    {
        if (CheckCanInputKey() == false)
        {
            return;
        }
        con?.FunActionMouseCenterDown(eventData, touch_ids);
    }
    private void FunActionMouseCenterDrag(UnityEngine.EventSystems.PointerEventData eventData, List<int> touch_ids)
    {
        if (CheckCanInputKey() == false)
        {
            return;
        }
        con?.FunActionMouseCenterDrag(eventData, touch_ids);
    }
    private void FunActionMouseCenterUp(UnityEngine.EventSystems.PointerEventData eventData, List<int> touch_ids)
    {
        if (CheckCanInputKey() == false)
        {
            return;
        }
        con?.FunActionMouseCenterUp(eventData, touch_ids);
    }
    private void FunActionMouseRightDown(UnityEngine.EventSystems.PointerEventData eventData, List<int> touch_ids)
    {
        if (CheckCanInputKey() == false)
        {
            return;
        }
        con?.FunActionMouseRightDown(eventData, touch_ids);
    }
    private void FunActionMouseRightDrag(UnityEngine.EventSystems.PointerEventData eventData, List<int> touch_ids)
    {
        if (CheckCanInputKey() == false)
        {
            return;
        }
        con?.FunActionMouseRightDrag(eventData, touch_ids);
    }
    private void FunActionMouseRightUp(UnityEngine.EventSystems.PointerEventData eventData, List<int> touch_ids)
    {
        if (CheckCanInputKey() == false)
        {
            return;
        }
        con?.FunActionMouseRightUp(eventData, touch_ids);
    }

    private void FunActionScroll(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (CheckCanInputKey() == false)
        {
            return;
        }
        con?.FunActionScroll(eventData);
    }
    private void FunActionClick()
    {
        if (CheckCanInputKey() == false)
        {
            return;
        }
        con?.FunActionClick();
    }

    /// <summary>
    /// Three gates in order: a manager must be set, it must be in EditorState.free, and the render
    /// state given to Init must be e_ok. Any failing gate blocks pointer and key forwarding alike.
    /// </summary>
    private bool CheckCanInputKey()
    {
        if (con == null)
        {
            return false;
        }
        if (con.state != EditorState.free)
        {
            return false;
        }
        if (state != UIRenderCustom.RenderState.e_ok)
        {
            return false;
        }
        return true;
    }

    private void InitEventInputKey()
    {
        // Callbacks are assigned rather than added, so each key action has exactly this one
        // handler on this InputKeyEvent.
        input_key_event.ActionInputKey_A_or_LeftArrow = FunActionInputKey_A_or_LeftArrow;
        input_key_event.ActionInputKey_D_or_RightArrow = FunActionInputKey_D_or_RightArrow;
        input_key_event.ActionInputKey_W_or_UpArrow = FunActionInputKey_W_or_UpArrow;
        input_key_event.ActionInputKey_S_or_DownArrow = FunActionInputKey_S_or_DownArrow;
        input_key_event.ActionInputKey_Q = FunActionInputKey_Q;
        input_key_event.ActionInputKey_E = FunActionInputKey_E;
        input_key_event.ActionInputKey_Z = FunActionInputKey_Z;
        input_key_event.ActionInputKey_C = FunActionInputKey_C;
        input_key_event.ActionInputKeyDown_Delete = FunActionInputKeyDown_Delete;
        input_key_event.ActionInputKeyDown_Space = FunActionInputKeyDown_Space;
        input_key_event.ActionInputKey_Control_KeyDown_Z = FunActionInputKey_Control_KeyDown_Z;
        input_key_event.ActionInputKey_Control_KeyDown_Y = FunActionInputKey_Control_KeyDown_Y;
    }

    /// <summary>
    /// A或者<-
    /// </summary>
    public void FunActionInputKey_A_or_LeftArrow()
    {
        if (CheckCanInputKey() == false)
        {
            return;
        }
        con?.FunActionInputKey_A_or_LeftArrow();
    }

    /// <summary>
    /// D或者->
    /// </summary>
    public void FunActionInputKey_D_or_RightArrow()
    {
        if (CheckCanInputKey() == false)
        {
            return;
        }
        con?.FunActionInputKey_D_or_RightArrow();
    }

    /// <summary>
    /// W或者^
    /// </summary>
    public void FunActionInputKey_W_or_UpArrow()
    {
        if (CheckCanInputKey() == false)
        {
            return;
        }
        con?.FunActionInputKey_W_or_UpArrow();
    }

    /// <summary>
    /// S或者⌄
    /// </summary>
    public void FunActionInputKey_S_or_DownArrow()
    {
        if (CheckCanInputKey() == false)
        {
            return;
        }
        con?.FunActionInputKey_S_or_DownArrow();
    }

    /// <summary>
    /// Q, E, Z and C forward through the same gate as the movement keys.
    /// </summary>
    public void FunActionInputKey_Q()
    {
        if (CheckCanInputKey() == false)
        {
            return;
        }
        con?.FunActionInputKey_Q();
    }

    public void FunActionInputKey_E()
    {
        if (CheckCanInputKey() == false)
        {
            return;
        }
        con?.FunActionInputKey_E();
    }

    public void FunActionInputKey_Z()
    {
        if (CheckCanInputKey() == false)
        {
            return;
        }
        con?.FunActionInputKey_Z();
    }
    public void FunActionInputKey_C()
    {
        if (CheckCanInputKey() == false)
        {
            return;
        }
        con?.FunActionInputKey_C();
    }
    /// <summary>
    /// 按下SPACE
    /// </summary>
    private void FunActionInputKeyDown_Space()
    {
        bool ret = CheckCanInputKey();
    }
    /// <summary>
    /// 按下delete
    /// </summary>
    public void FunActionInputKeyDown_Delete()
    {
        bool ret = CheckCanInputKey();
    }
    /// <summary>
    /// 回退
    /// </summary>
    public void FunActionInputKey_Control_KeyDown_Z()
    {
        bool ret = CheckCanInputKey();
    }
    /// <summary>
    /// 恢复
    /// </summary>
    public void FunActionInputKey_Control_KeyDown_Y()
    {
        bool ret = CheckCanInputKey();
    }

}
