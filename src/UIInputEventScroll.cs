/*
 * Splits drag input on a UI element between its own callbacks and a ScrollRect, depending on drag
 * direction. Pointer down records the mouse position and clears the moved flag. Each drag event
 * then checks whether the mouse has moved more than 10 pixels; once it has, the direction is fixed
 * from that first point until the next press. Movement along the axis set by is_horizontal is
 * forwarded to mScrollRect, and movement across it goes to the callbacks. With no ScrollRect
 * assigned, every drag past the threshold goes to the callbacks.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIInputEventScroll : MonoBehaviour, IPointerDownHandler, IEventSystemHandler, IPointerUpHandler, IDragHandler, IBeginDragHandler, IEndDragHandler, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private ScrollRect mScrollRect;
    [SerializeField] private bool is_horizontal;

    public Action OnTouchDown,
        OnTouchDrag,
        OnTouchUP,
        OnTouchBeginDrag,
        OnTouchEndDrag;

    public Action<Vector2> OnTouchBeginDragPos;
    public Action<Vector2> OnTouchDragPos;
    public Action OnTouchClick,
        OnEnter,
        OnExit;

    public Action<PointerEventData> OnEventDrag;
    public Action<PointerEventData> OnEventDragEnd;
    
    
    /// <summary>
    /// Screen position at pointer down; the origin for the threshold and the direction.
    /// </summary>
    private Vector2 downpos;
    /// <summary>
    /// True once the mouse has passed the threshold; it stays true until the next pointer down.
    /// </summary>
    private bool _is_qd;
    /// <summary>
    /// First position past the threshold. Later movement does not change the chosen direction.
    /// </summary>
    private Vector2 yt_end_pos;
    private bool b_isdrag;
    
    
    /// <summary>
    /// Clears every callback so the destroyed component keeps no subscribers referenced.
    /// </summary>
    private void OnDestroy()
    {
        OnTouchDown = null;
        OnTouchUP = null;
        OnTouchDrag = null;
        OnTouchBeginDrag = null;
        OnTouchEndDrag = null;
        OnTouchBeginDragPos = null;
        OnTouchDragPos = null;
        OnTouchClick = null;
        OnEnter = null;
        OnExit = null;
        OnEventDrag = null;
        OnEventDragEnd = null;
    }

    private void CheckIntentions()
    {
        if (_is_qd) return;
        Vector2 current = Input.mousePosition; //记录鼠标位置
        if (Vector2.Distance(downpos, current) > 10) //与刚才记录位置变化太小就不认为是拖拽
        {
            yt_end_pos = current;
            _is_qd = true;
        }
    }
    
    /// <summary>
    /// True means the drag goes to the callbacks; false means it goes to the ScrollRect.
    /// </summary>
    private bool  CheckDragItem()
    {
        if (_is_qd)
        {
            //一次有效滑动
            float x = yt_end_pos.x - downpos.x;
            float y = yt_end_pos.y - downpos.y;

            // The test favours horizontal: x=6, y=10 gives 12 > 10, so the drag counts as
            // horizontal.
            if (Mathf.Abs(x) * 2 > Mathf.Abs(y))
            {
                //横向移动
                if (is_horizontal)
                {
                    return false;
                }
                return true;
            }
            else //竖向
            {
                if (is_horizontal)
                {
                    return true;
                }
                return false;
            }
        }
        return false;
    }
    

    public void OnPointerDown(PointerEventData eventData)
    {
        // Reset on each press so every gesture picks its own direction.
        _is_qd = false;
        downpos = Input.mousePosition;
        if (OnTouchDown != null)
            OnTouchDown();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (OnTouchUP != null)
            OnTouchUP();
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Raised on every drag event, including those still under the threshold.
        OnEventDrag?.Invoke(eventData);
        CheckIntentions();
        // Under the threshold, nothing is forwarded, not even to the ScrollRect.
        if (!_is_qd) return;
        
        if (mScrollRect == null||CheckDragItem())
        {
            if (OnTouchDrag != null)
                OnTouchDrag();

            OnTouchDragPos?.Invoke(eventData.position);
        }
        else
        {
            if (mScrollRect != null)
                mScrollRect.OnDrag(eventData);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        b_isdrag = true;
        CheckIntentions();
        if (!_is_qd) return;
        
        if (mScrollRect == null||CheckDragItem())
        {
            if (OnTouchBeginDrag != null)
                OnTouchBeginDrag();

            OnTouchBeginDragPos?.Invoke(eventData.position);
        }
        else
        {
            if (mScrollRect != null)
                mScrollRect.OnBeginDrag(eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        OnEventDragEnd?.Invoke(eventData);
        b_isdrag = false;
        CheckIntentions();
        if (!_is_qd) return;
        
        if (mScrollRect == null||CheckDragItem())
        {
            if (OnTouchEndDrag != null)
                OnTouchEndDrag();
        }
        else
        {
            if (mScrollRect != null)
                mScrollRect.OnEndDrag(eventData);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // A click that arrives between begin drag and end drag is ignored.
        if (b_isdrag)
            return;
        if (OnTouchClick != null)
            OnTouchClick();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        OnEnter?.Invoke();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        OnExit?.Invoke();
    }

    /// <summary>
    /// Takes effect from the next drag event.
    /// </summary>
    public void SetScrollRect(ScrollRect mScrollRect)
    {
        this.mScrollRect = mScrollRect;
    }
}
