/*
 * Forwards pointer, touch and keyboard input to an EditorControlMng, but only while the record
 * state is free. Awake creates the key poller and binds every UIInputEvent and InputKeyEvent
 * callback, and LateUpdate polls the keys each frame. Init then supplies the state and the
 * controller; until it runs, con is null and forwarded calls do nothing. A left press released
 * without any drag raycasts from the controller's camera and reports click_gameobject through
 * ActionCtrl. Space, Ctrl+Z and Ctrl+Y also go out through ActionCtrl rather than to the
 * controller.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class UIVideoRecordCenterUp : MonoBehaviour
{
    /// <summary>
    /// Commands raised to the owner; the object list is null for the key commands and for a click
    /// that hit nothing.
    /// </summary>
    public System.Action<UIVideoRecordCustom.RecordCtrl, List<object>> ActionCtrl;

    /// <summary>
    /// Its blocksRaycasts flag follows the record state (see InitUI).
    /// </summary>
    [SerializeField] private CanvasGroup canvasGroup;
    [SerializeField] private UIInputEvent uievent;

    /// <summary>
    /// Receives all forwarded input and also supplies the Camera used by RayChooseObj, so it must
    /// sit on a GameObject with a Camera for clicks to select anything.
    /// </summary>
    private EditorControlMng con;
    private InputKeyEvent input_key_event;
    /// <summary>
    /// Gates input: CheckCanInputKey passes only for free, and Space is refused only for exporting.
    /// </summary>
    private UIVideoRecordCustom.RecordType state;

    private void Awake()
    {
        // Must be created before InitEvent, because InitEventInputKey assigns callbacks on this
        // instance and would throw on null.
        input_key_event = new InputKeyEvent();
        InitEvent();
    }

    private void LateUpdate()
    {
        if (input_key_event != null)
        {
            // Key callbacks fire from inside this poll, once per frame after Update.
            input_key_event.CheckEvents();
        }
    }

    public void Init(UIVideoRecordCustom.RecordType state, EditorControlMng con)
    {
        this.state = state;
        this.con = con;
        InitUI();
    }

    private void InitUI()
    {
        // Outside the free state the graphics under this CanvasGroup stop receiving UI raycasts,
        // so pointer input is blocked twice: here and in CheckCanInputKey.
        canvasGroup.blocksRaycasts = state == UIVideoRecordCustom.RecordType.free;
    }

    private void InitEvent()
    {
        InitUIEventInput();
        InitEventInputKey();
    }

    #region 事件输入
    private void InitUIEventInput()
    {
        // Plain assignment replaces any handler already set on uievent, so this component owns
        // these callbacks.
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
    /// Tells a click from a drag: cleared on left down, set on any left drag, read on left up.
    /// </summary>
    private bool b_mouse_left_drag;
    private void FunActionMouseLeftDown(PointerEventData eventData, List<int> touch_ids)
    {
        if (!CheckCanInputKey())
        {
            return;
        }
        con?.FunActionMouseLeftDown(eventData, touch_ids);

        // Cleared only after the down event passes the state gate; a refused down leaves the
        // previous value in place.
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

    private void FunActionMouseLeftUp(PointerEventData eventData, List<int> touch_ids)
    {
        if (!CheckCanInputKey())
        {
            return;
        }
        con?.FunActionMouseLeftUp(eventData, touch_ids);

        // Down then up selects via raycast; down, drag, up does not, because the drag set the
        // flag.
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
    /// Shared gate for every pointer, touch and key handler except Space; true only when state is
    /// free.
    /// </summary>
    private bool CheckCanInputKey()
    {
        if (state != UIVideoRecordCustom.RecordType.free)
        {
            return false;
        }
        return true;
    }
	#endregion

	#region 键盘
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

        input_key_event.ActionInputKeyDown_Delete = FunActionInputKeyDown_Delete;
        input_key_event.ActionInputKeyDown_Space = FunActionInputKeyDown_Space;
        input_key_event.ActionInputKey_Control_KeyDown_Z = FunActionInputKey_Control_KeyDown_Z;
        input_key_event.ActionInputKey_Control_KeyDown_Y = FunActionInputKey_Control_KeyDown_Y;
    }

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
    /// Space uses a looser gate than the other keys: it works in every state except exporting, so
    /// playback can be toggled even when editing input is blocked.
    /// </summary>
    private void FunActionInputKeyDown_Space()
    {
        if(state == UIVideoRecordCustom.RecordType.exporting)
        {
            return;
        }
        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.play, null);
	}

    public void FunActionInputKeyDown_Delete()
    {
        if (!CheckCanInputKey())
        {
            return;
        }
    }

    public void FunActionInputKey_Control_KeyDown_Z()
    {
        if (!CheckCanInputKey())
        {
            return;
        }
        // Sent to the owner through ActionCtrl, not to con, with no parameters.
        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.chexiao, null);
    }

    public void FunActionInputKey_Control_KeyDown_Y()
    {
        if (!CheckCanInputKey())
        {
            return;
        }
        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.huanyuan, null);
    }
	#endregion

	#region 射线检测
	/// <summary>
	/// 射线检测
	/// </summary>
	private void RayChooseObj()
    {
        if (con == null)
        {
            return;
        }

        // Camera comes from the controller's own GameObject; without one no click_gameobject event
        // is raised at all.
        Camera cam = con.GetComponent<Camera>();
        if (cam == null)
        {
            return;
        }

        // Uses the live mouse position at release time, not the position stored in the pointer
        // event.
        Ray ray = cam.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        // Ray range is capped at 1000 units; anything farther counts as no hit and sends null.
        if(Physics.Raycast(ray,out hit, 1000))
		{
            if(hit.collider != null)
			{
                // Payload is a one-element list holding the hit collider's GameObject; return
                // stops the null event below from also firing.
                ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.click_gameobject, new List<object>() { hit.collider.gameObject });

                return;
            }
            ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.click_gameobject, null);
        }
        else
        {
            ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.click_gameobject, null);
        }
    } 
	#endregion
}
