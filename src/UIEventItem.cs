/*
 * Generic list item that takes events from a UIInputEventScroll and re-raises its drag, click,
 * hover and raw drag events as public actions. Hover toggles the showForEnter and showForExit
 * groups. Init sets the selected and unchecked groups and then resets the item to the exit state.
 * With b_hide_drag, the item leaves its parent during a drag and returns to the parent recorded at
 * Awake. Subclasses extend AwakeDo and DestroyDo instead of Awake and OnDestroy.
 */
using System.Collections.Generic;
using ZalreRen;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIEventItem : MonoBehaviour
{
    public System.Action OnBeginDragIcon;
    public System.Action OnDragIcon;
    public System.Action OnEndDragIcon;
    public System.Action OnClickIcon;
    public System.Action<PointerEventData> OnEventDrag;
    public System.Action<PointerEventData> OnEventDragEnd;

    [SerializeField] UIInputEventScroll event_ui;

    [SerializeField] private List<GameObject> showForEnter;
    [SerializeField] List<GameObject> showForExit;
    [SerializeField] List<GameObject> showForSelected;
    [SerializeField] List<GameObject> showForUncheck;

    [SerializeField] private bool b_hide_drag = false;
    /// <summary>
    /// Captured in AwakeDo. If the item is reparented later, a drag still puts it back under this
    /// original parent.
    /// </summary>
    private Transform old_parent;

    private void Awake()
    {
        AwakeDo();
    }
    private void OnDestroy()
    {
        DestroyDo();
    }
    protected virtual void AwakeDo()
    {
        InitEvent();
        old_parent = transform.parent;
    }
    /// <summary>
    /// Only the public actions are cleared; the handlers set on event_ui stay in place.
    /// </summary>
    protected  virtual void DestroyDo() 
    {
        OnBeginDragIcon = null;
        OnDragIcon = null;
        OnEndDragIcon = null;
        OnClickIcon = null;
        OnEventDrag = null;
        OnEventDragEnd = null;
    }

    /// <summary>
    /// Forwards the ScrollRect to event_ui, and skips the call when no event_ui is assigned.
    /// </summary>
    public void SetScrollRect(ScrollRect mScrollRect)
    {
        if(event_ui == null)
        {
            return;
        }
        event_ui.SetScrollRect(mScrollRect);
    }

    public void Init(bool b_selected)
    {
        foreach (var item in showForSelected)
        {
            item.SetActive(b_selected);
        }
        foreach (var item in showForUncheck)
        {
            item.SetActive(!b_selected);
        }
        // Ends in the exit state, so a reused item does not keep an earlier hover highlight.
        OnPointerExit();
    }

    private void InitEvent()
    {
        event_ui.OnTouchBeginDrag = TouchBeginDrag;
        event_ui.OnTouchEndDrag = TouchEndDrag;
        event_ui.OnTouchDrag = TouchDrag;
        event_ui.OnTouchClick = TouchClick;
        event_ui.OnEnter = OnPointerEnter;
        event_ui.OnExit = OnPointerExit;
        event_ui.OnEventDrag = FunOnEventDrag;
        event_ui.OnEventDragEnd = FunOnEventDragEnd;
    }
    private void FunOnEventDrag(PointerEventData eventData)
    {
        OnEventDrag?.Invoke(eventData);
    }

    private void FunOnEventDragEnd(PointerEventData eventData)
    {
        OnEventDragEnd?.Invoke(eventData);
    }

    private void TouchBeginDrag()
    {
        if (b_hide_drag)
        {
            // With a null parent, the item moves to the scene root for the length of the drag.
            transform.SetParent(null);
        }
        OnBeginDragIcon?.Invoke();
    }
    private void TouchDrag()
    {
        OnDragIcon?.Invoke();
    }
    private void TouchEndDrag()
    {
        if (b_hide_drag)
        {
            transform.SetParent(old_parent);
        }
        OnEndDragIcon?.Invoke();
    }
    private void TouchClick()
    {
        OnClickIcon?.Invoke();
    }

    private void OnPointerEnter()
    {
        foreach (var item in showForEnter)
        {
            item.SetActive(true);
        }
        foreach (var item in showForExit)
        {
            item.SetActive(false);
        }
    }
    private void OnPointerExit()
    {
        foreach (var item in showForEnter)
        {
            item.SetActive(false);
        }
        foreach (var item in showForExit)
        {
            item.SetActive(true);
        }
    }

    /// <summary>
    /// Disabled items are dimmed to 0.3 alpha and stop receiving raycasts; enabled items return to
    /// full alpha and blocking.
    /// </summary>
    public void SetBlocksRayCasts(bool b)
    {
        var cg = UITools.AddMissingComponent<CanvasGroup>(transform);
        if(cg == null)
        {
            return;
        }
        if (b)
        {
            cg.alpha = 1;
            cg.blocksRaycasts = true;
        }
        else
        {
            cg.alpha = 0.3f;
            cg.blocksRaycasts = false;
        }
    }

}
