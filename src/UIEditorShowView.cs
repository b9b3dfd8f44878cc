/*
 * Preview panel that shows the render texture from the editor controller's ShowViewData in a
 * RawImage and forwards pointer input on it back to that data. InitUI stores the controller and
 * sets the texture. Every input handler first asks CheckCanInputKeyMouse_ShowView, then fetches
 * the current ShowViewData and invokes its matching callback if both exist. Touch, the three mouse
 * buttons, scroll and click are each relayed one to one, with only the PointerEventData passed on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 预览画面UI
/// </summary>
public class UIEditorShowView : MonoBehaviour
{
    [SerializeField] private UIInputEvent uievent_show_view;
    [SerializeField] private RawImage iamge;

    // ------------------------------------------------------- 成员
    
    private bool b_show;
    private bool b_init_ok = true;

    /// <summary>
    /// Held so the input handlers can read the controller's state and ShowViewData again on every
    /// event.
    /// </summary>
    private EditorControlMng con;

    private void Awake()
    {
        // Input is wired at awake, before any controller is set, and the check rejects all input
        // until InitUI supplies a non-null con.
        InitUIEventInput_ShowView();
    }

    // ------------------------------------------------------- 显示

    public void InitUI(EditorControlMng con)
    {
        this.con = con;
        b_init_ok = false;
        InitUIView(con);
        b_init_ok = true;
    }

    private void InitUIView(EditorControlMng con)
    {
        // A null controller or null ShowViewData returns early and leaves the previous texture on
        // the image.
        if (con == null)
        {
            return;
        }
        ShowViewData data = con.GetShowViewData();
        if (data == null)
        {
            return;
        }
        iamge.texture = data.view_rt;
    }

    private bool CheckCanInputKeyMouse_ShowView()
    {
        if (con == null)
        {
            return false;
        }
        // Input is allowed only in the normal or e_liulan editor type and the normal or load
        // state; e_liulan with state load passes, while normal with any other state is rejected.
        if (con.editor_editor_type != EditorEditorType.normal && con.editor_editor_type != EditorEditorType.e_liulan)
        {
            return false;
        }
        if (con.state != EditorState.normal && con.state != EditorState.load)
        {
            return false;
        }

        return true;
    }

    private void InitUIEventInput_ShowView()
    {
        // Each input event gets exactly one relay, and assignment replaces earlier handlers on
        // those fields.
        uievent_show_view.ActionMouseLeftDown = FunActionMouseLeftDown_ShowView;
        uievent_show_view.ActionMouseLeftDrag = FunActionMouseLeftDrag_ShowView;
        uievent_show_view.ActionMouseLeftUp = FunActionMouseLeftUp_ShowView;
        uievent_show_view.ActionTouchOneDown = FunActionTouchDown_ShowView;
        uievent_show_view.ActionTouchOneDrag = FunActionTouchDrag_ShowView;
        uievent_show_view.ActionTouchOneUp = FunActionTouchUp_ShowView;
        uievent_show_view.ActionMouseCenterDown = FunActionMouseCenterDown_ShowView;
        uievent_show_view.ActionMouseCenterDrag = FunActionMouseCenterDrag_ShowView;
        uievent_show_view.ActionMouseCenterUp = FunActionMouseCenterUp_ShowView;
        uievent_show_view.ActionMouseRightDown = FunActionMouseRightDown_ShowView;
        uievent_show_view.ActionMouseRightDrag = FunActionMouseRightDrag_ShowView;
        uievent_show_view.ActionMouseRightUp = FunActionMouseRightUp_ShowView;
        uievent_show_view.ActionScroll = FunActionScroll_ShowView;
        uievent_show_view.ActionClick = FunActionClick_ShowView;
    }

    private ShowViewData GetShowViewData()
    {
        if (con == null)
        {
            return null;
        }
        // Fetched per event rather than cached, so a new ShowViewData from the controller is
        // picked up without calling InitUI again.
        return con.GetShowViewData();
    }

    // ------------------------------------------------------- 触摸
    
    #region 触摸事件
    private void FunActionTouchDown_ShowView(PointerEventData eventData, List<int> touch_ids)
    {
        if (!CheckCanInputKeyMouse_ShowView())
        {
            return;
        }
        // touch_ids is ignored and only the pointer data goes on; a missing ShowViewData or
        // callback makes this a no-op.
        GetShowViewData()?.ActionTouchOneDown?.Invoke(eventData);
    }

    private void FunActionTouchDrag_ShowView(PointerEventData eventData, List<int> touch_ids)
    {
        if (!CheckCanInputKeyMouse_ShowView())
        {
            return;
        }
        GetShowViewData()?.ActionTouchOneDrag?.Invoke(eventData);
    }

    private void FunActionTouchUp_ShowView(PointerEventData eventData, List<int> touch_ids)
    {
        if (!CheckCanInputKeyMouse_ShowView())
        {
            return;
        }
        GetShowViewData()?.ActionTouchOneUp?.Invoke(eventData);
    }

    private void FunActionMouseLeftDown_ShowView(PointerEventData eventData, List<int> touch_ids)
    {
        if (!CheckCanInputKeyMouse_ShowView())
        {
            return;
        }
        // Left-button relays follow the same check-then-forward shape as the touch ones.
        GetShowViewData()?.ActionMouseLeftDown?.Invoke(eventData);
    }

    private void FunActionMouseLeftDrag_ShowView(PointerEventData eventData, List<int> touch_ids)
    {
        if (!CheckCanInputKeyMouse_ShowView())
        {
            return;
        }
        GetShowViewData()?.ActionMouseLeftDrag?.Invoke(eventData);
    }

    private void FunActionMouseLeftUp_ShowView(PointerEventData eventData, List<int> touch_ids)
    {
        if (!CheckCanInputKeyMouse_ShowView())
        {
            return;
        }
        GetShowViewData()?.ActionMouseLeftUp?.Invoke(eventData);
    }
    
    private void FunActionMouseCenterDown_ShowView(PointerEventData eventData, List<int> touch_ids)
    {
        if (!CheckCanInputKeyMouse_ShowView())
        {
            return;
        }
        // Middle-button events map to the Center callbacks.
        GetShowViewData()?.ActionMouseCenterDown?.Invoke(eventData);
    }
    
    private void FunActionMouseCenterDrag_ShowView(PointerEventData eventData, List<int> touch_ids)
    {
        if (!CheckCanInputKeyMouse_ShowView())
        {
            return;
        }
        GetShowViewData()?.ActionMouseCenterDrag?.Invoke(eventData);
    }
    
    private void FunActionMouseCenterUp_ShowView(PointerEventData eventData, List<int> touch_ids)
    {
        if (!CheckCanInputKeyMouse_ShowView())
        {
            return;
        }
        GetShowViewData()?.ActionMouseCenterUp?.Invoke(eventData);
    }
    
    private void FunActionMouseRightDown_ShowView(PointerEventData eventData, List<int> touch_ids)
    {
        if (!CheckCanInputKeyMouse_ShowView())
        {
            return;
        }
        // Right-button events follow the same pattern.
        GetShowViewData()?.ActionMouseRightDown?.Invoke(eventData);
    }
    
    private void FunActionMouseRightDrag_ShowView(PointerEventData eventData, List<int> touch_ids)
    {
        if (!CheckCanInputKeyMouse_ShowView())
        {
            return;
        }
        GetShowViewData()?.ActionMouseRightDrag?.Invoke(eventData);
    }
    
    private void FunActionMouseRightUp_ShowView(PointerEventData eventData, List<int> touch_ids)
    {
        if (!CheckCanInputKeyMouse_ShowView())
        {
            return;
        }
        GetShowViewData()?.ActionMouseRightUp?.Invoke(eventData);
    }
    
    private void FunActionScroll_ShowView(PointerEventData eventData)
    {
        if (!CheckCanInputKeyMouse_ShowView())
        {
            return;
        }
        // Scroll carries no touch id list, only the pointer data.
        GetShowViewData()?.ActionScroll?.Invoke(eventData);
    }

    private void FunActionClick_ShowView()
    {
        if (!CheckCanInputKeyMouse_ShowView())
        {
            return;
        }
        // Click passes no event data at all.
        GetShowViewData()?.ActionClick?.Invoke();
    }
    #endregion 触摸事件
}
