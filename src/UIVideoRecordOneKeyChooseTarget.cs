/*
 * Acts as the input layer shown while the owning UIVideoRecordOneKey is in the e_choose_target
 * state. Mouse, touch, scroll, click and keyboard input is passed unchanged to the owner's
 * EditorControlMng. Each forward first passes CheckCanInputKey, which rechecks the owner's state
 * on every event. Keys are polled each LateUpdate through an InputKeyEvent created in Awake. A
 * left press released with no drag in between raises ActionClickMouse.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.EventSystems;

/// <summary>
/// 一键录制选择目标
/// </summary>
public class UIVideoRecordOneKeyChooseTarget : MonoBehaviour
{
    /// <summary>
    /// 点击屏幕
    /// </summary>
    public Action ActionClickMouse;
    [SerializeField] private CanvasGroup canvasGroup;
    [SerializeField] private UIInputEvent uievent;
    private EditorControlMng con;
    /// <summary>
    /// Created in Awake before InitEvent because InitEventInputKey assigns its callbacks. Swapping
    /// that order would dereference null.
    /// </summary>
    private InputKeyEvent input_key_event;
    private UIVideoRecordOneKey belong;
    /// <summary>
    /// Records whether any left-drag event came between the last left press and its release.
    /// </summary>
    private bool b_mouse_left_drag;
    void Awake()
    {
        input_key_event = new InputKeyEvent();
        InitEvent();
    }
    /// <summary>
    /// Unity calls LateUpdate only while this object is active, so no keys are polled while the
    /// panel is hidden.
    /// </summary>
    void LateUpdate()
    {
        if (input_key_event != null)
        {
            input_key_event.CheckEvents();
        }
    }
    /// <summary>
    /// Copies the owner's con, which receives all forwarded input. With a null owner, CheckShow
    /// hides the panel and CheckCanInputKey blocks every forward.
    /// </summary>
    public void Init(UIVideoRecordOneKey belong)
    {
        this.belong = belong;
        if (this.belong != null)
        {
            this.con = this.belong.con;
        }
        InitUI();
    }
    private void InitUI()
    {
        bool b = CheckShow();
        gameObject.SetActive(b);
    }
    private bool CheckShow()
    {
        if (belong == null)
        {
            return false;
        }
        if (belong.state == UIVideoRecordOneKey.OneKeyState.e_choose_target)
        {
            return true;
        }
        return false;
    }
    private void InitEvent()
    {
        InitUIEventInput();
        InitEventInputKey();
    }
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
    /// Touch and pointer handlers forward the event data and touch ids unchanged. If con is null,
    /// the event is dropped.
    /// </summary>
    private void FunActionTouchDown(PointerEventData eventData, List<int> touch_ids)
    {
        if (!CheckCanInputKey())
        {
            return;
        }
        con?.FunActionTouchDown(eventData, touch_ids);
    }
    private void FunActionTouchDrag(PointerEventData eventData, List<int> touch_ids)
    {
        if (!CheckCanInputKey())
        {
            return;
        }
        con?.FunActionTouchDrag(eventData, touch_ids);
    }
    private void FunActionTouchUp(PointerEventData eventData, List<int> touch_ids)
    {
        if (!CheckCanInputKey())
        {
            return;
        }
        con?.FunActionTouchUp(eventData, touch_ids);
    }
    /// <summary>
    /// Clears the drag flag only after a press passes the gate, so a gated press does not reset it.
    /// </summary>
    private void FunActionMouseLeftDown(PointerEventData eventData, List<int> touch_ids)
    {
        if (!CheckCanInputKey())
        {
            return;
        }
        con?.FunActionMouseLeftDown(eventData, touch_ids);
        b_mouse_left_drag = false;
    }
    private void FunActionMouseLeftDrag(PointerEventData eventData, List<int> touch_ids)
    {
        if (!CheckCanInputKey())
        {
            return;
        }
        con?.FunActionMouseLeftDrag(eventData, touch_ids);
        b_mouse_left_drag = true;
    }
    /// <summary>
    /// A press followed directly by a release counts as a click and triggers RayChooseObj. A press,
    /// one or more drag events and then a release counts as a drag and does not.
    /// </summary>
    private void FunActionMouseLeftUp(PointerEventData eventData, List<int> touch_ids)
    {
        if (!CheckCanInputKey())
        {
            return;
        }
        con?.FunActionMouseLeftUp(eventData, touch_ids);
        if (!b_mouse_left_drag)
        {
            RayChooseObj();
        }
    }
    private void FunActionMouseCenterDown(PointerEventData eventData, List<int> touch_ids)
    {
        if (!CheckCanInputKey())
        {
            return;
        }
        con?.FunActionMouseCenterDown(eventData, touch_ids);
    }
    private void FunActionMouseCenterDrag(PointerEventData eventData, List<int> touch_ids)
    {
        if (!CheckCanInputKey())
        {
            return;
        }
        con?.FunActionMouseCenterDrag(eventData, touch_ids);
    }
    private void FunActionMouseCenterUp(PointerEventData eventData, List<int> touch_ids)
    {
        if (!CheckCanInputKey())
        {
            return;
        }
        con?.FunActionMouseCenterUp(eventData, touch_ids);
    }
    private void FunActionMouseRightDown(PointerEventData eventData, List<int> touch_ids)
    {
        if (!CheckCanInputKey())
        {
            return;
        }
        con?.FunActionMouseRightDown(eventData, touch_ids);
    }
    private void FunActionMouseRightDrag(PointerEventData eventData, List<int> touch_ids)
    {
        if (!CheckCanInputKey())
        {
            return;
        }
        con?.FunActionMouseRightDrag(eventData, touch_ids);
    }
    private void FunActionMouseRightUp(PointerEventData eventData, List<int> touch_ids)
    {
        if (!CheckCanInputKey())
        {
            return;
        }
        con?.FunActionMouseRightUp(eventData, touch_ids);
    }
    private void FunActionScroll(PointerEventData eventData)
    {
        if (!CheckCanInputKey())
        {
            return;
        }
        con?.FunActionScroll(eventData);
    }
    private void FunActionClick()
    {
        if (!CheckCanInputKey())
        {
            return;
        }
        con?.FunActionClick();
    }

    /// <summary>
    /// Gates both pointer and key input. Because the state is read per event, a state change on the
    /// owner blocks input at once, even before Init hides the panel.
    /// </summary>
    private bool CheckCanInputKey()
    {
        if (belong == null)
        {
            return false;
        }
        if (belong.state != UIVideoRecordOneKey.OneKeyState.e_choose_target)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Maps each polled key, or key pair, to its matching forward method.
    /// </summary>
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
    /// These key handlers are public, but direct calls still pass through the same state gate.
    /// </summary>
    public void FunActionInputKey_A_or_LeftArrow()
    {
        if (!CheckCanInputKey())
        {
            return;
        }
        con?.FunActionInputKey_A_or_LeftArrow();
    }
    public void FunActionInputKey_D_or_RightArrow()
    {
        if (!CheckCanInputKey())
        {
            return;
        }
        con?.FunActionInputKey_D_or_RightArrow();
    }
    public void FunActionInputKey_W_or_UpArrow()
    {
        if (!CheckCanInputKey())
        {
            return;
        }
        con?.FunActionInputKey_W_or_UpArrow();
    }
    public void FunActionInputKey_S_or_DownArrow()
    {
        if (!CheckCanInputKey())
        {
            return;
        }
        con?.FunActionInputKey_S_or_DownArrow();
    }
    public void FunActionInputKey_Q()
    {
        if (!CheckCanInputKey())
        {
            return;
        }
        con?.FunActionInputKey_Q();
    }
    public void FunActionInputKey_E()
    {
        if (!CheckCanInputKey())
        {
            return;
        }
        con?.FunActionInputKey_E();
    }
    public void FunActionInputKey_Z()
    {
        if (!CheckCanInputKey())
        {
            return;
        }
        con?.FunActionInputKey_Z();
    }
    public void FunActionInputKey_C()
    {
        if (!CheckCanInputKey())
        {
            return;
        }
        con?.FunActionInputKey_C();
    }
    /// <summary>
    /// Performs no raycast itself. Selection is left to whoever subscribes to ActionClickMouse.
    /// </summary>
    private void RayChooseObj()
    {
        ActionClickMouse?.Invoke();
    }
}
