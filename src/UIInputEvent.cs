/*
 * Receives pointer events from Unity's EventSystem on its GameObject and routes them to callbacks
 * by button or touch. Unity's standard input module gives the left, right and middle mouse buttons
 * the pointer ids -1, -2 and -3, and any other id is treated as a touch. touch_ids holds the ids
 * currently pressed on this object and is passed live to every down, drag and up callback. Scroll
 * and click have their own callbacks, and OnDestroy clears them all.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class UIInputEvent : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler, IScrollHandler, IPointerClickHandler
{
    public Action<PointerEventData, List<int>> ActionMouseLeftDown = null;
    public Action<PointerEventData, List<int>> ActionMouseCenterDown = null;
    public Action<PointerEventData, List<int>> ActionMouseRightDown = null;
    public Action<PointerEventData, List<int>> ActionTouchOneDown = null;

    public Action<PointerEventData, List<int>> ActionMouseLeftUp = null;
    public Action<PointerEventData, List<int>> ActionMouseCenterUp = null;
    public Action<PointerEventData, List<int>> ActionMouseRightUp = null;
    public Action<PointerEventData, List<int>> ActionTouchOneUp = null;

    public Action<PointerEventData, List<int>> ActionMouseLeftDrag = null;
    public Action<PointerEventData, List<int>> ActionMouseCenterDrag = null;
    public Action<PointerEventData, List<int>> ActionMouseRightDrag = null;
    public Action<PointerEventData, List<int>> ActionTouchOneDrag = null;

    public Action ActionClick = null;
    public Action<PointerEventData> ActionScroll = null;

    /// <summary>
    /// Created in Awake. Handlers receive this same list, not a copy, so a stored reference keeps
    /// changing with later presses and releases.
    /// </summary>
    public List<int> touch_ids { get; protected set; } = null;

    public void OnPointerDown(PointerEventData eventData)
    {
        // The id is added before the callback runs, so the handler sees the new press counted. The
        // Contains check keeps a repeated down from adding a duplicate.
        if (!touch_ids.Contains(eventData.pointerId))
        {
            touch_ids.Add(eventData.pointerId);
        }
        if (eventData.pointerId == -1)
        {
            if (ActionMouseLeftDown != null)
            {
                ActionMouseLeftDown.Invoke(eventData, touch_ids);
            }
        }
        else if (eventData.pointerId == -2)
        {
            if (ActionMouseRightDown != null)
            {
                ActionMouseRightDown.Invoke(eventData, touch_ids);
            }
        }
        else if (eventData.pointerId == -3)
        {
            if (ActionMouseCenterDown != null)
            {
                ActionMouseCenterDown.Invoke(eventData, touch_ids);
            }
        }
        else
        {
            if (ActionTouchOneDown != null)
            {
                ActionTouchOneDown.Invoke(eventData, touch_ids);
            }
        }
    }
    /// <summary>
    /// Drag leaves touch_ids unchanged and routes by the same id mapping as OnPointerDown.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        if (eventData.pointerId == -1)
        {
            if (ActionMouseLeftDrag != null)
            {
                ActionMouseLeftDrag.Invoke(eventData, touch_ids);
            }
        }
        else if (eventData.pointerId == -2)
        {
            if (ActionMouseRightDrag != null)
            {
                ActionMouseRightDrag.Invoke(eventData, touch_ids);
            }
        }
        else if (eventData.pointerId == -3)
        {
            if (ActionMouseCenterDrag != null)
            {
                ActionMouseCenterDrag.Invoke(eventData, touch_ids);
            }
        }
        else
        {
            if (ActionTouchOneDrag != null)
            {
                ActionTouchOneDrag.Invoke(eventData, touch_ids);
            }
        }
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        // The id is removed before the callback, so an up handler sees only the pointers still
        // pressed. For example, releasing one of two touches passes a list holding the other id.
        if(touch_ids.Contains(eventData.pointerId))
        {
            touch_ids.Remove(eventData.pointerId);
        }
        if (eventData.pointerId == -1)
        {
            if (ActionMouseLeftUp != null)
            {
                ActionMouseLeftUp.Invoke(eventData, touch_ids);
            }
        }
        else if (eventData.pointerId == -2)
        {
            if (ActionMouseRightUp != null)
            {
                ActionMouseRightUp.Invoke(eventData, touch_ids);
            }
        }
        else if (eventData.pointerId == -3)
        {
            if (ActionMouseCenterUp != null)
            {
                ActionMouseCenterUp.Invoke(eventData, touch_ids);
            }
        }
        else
        {
            if (ActionTouchOneUp != null)
            {
                ActionTouchOneUp.Invoke(eventData, touch_ids);
            }
        }
    }
    public void OnScroll(PointerEventData eventData)
    {
        if (ActionScroll != null)
        {
            ActionScroll.Invoke(eventData);
        }
    }

    /// <summary>
    /// Fires for any button or touch, and the event data is not forwarded, so handlers can't tell
    /// which one it was.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (ActionClick != null)
        {
            ActionClick.Invoke();
        }
    }

    /// <summary>
    /// touch_ids must exist before the first pointer event, since the handlers call Contains on it
    /// without a null check.
    /// </summary>
    private void Awake()
    {
        touch_ids = new List<int>();
    }

    private void OnDestroy()
    {
        // Dropping every callback releases this component's references to its subscribers once it
        // is destroyed.
        ActionMouseLeftDown = null;
        ActionMouseCenterDown = null;
        ActionMouseRightDown = null;
        ActionTouchOneDown = null;

        ActionMouseLeftUp = null;
        ActionMouseCenterUp = null;
        ActionMouseRightUp = null;
        ActionTouchOneUp = null;

        ActionMouseLeftDrag = null;
        ActionMouseCenterDrag = null;
        ActionMouseRightDrag = null;
        ActionTouchOneDrag = null;

        ActionClick = null;
        ActionScroll = null;
    }
}
