/*
 * Forwards each pointer, drag and scroll event it receives to a matching delegate, so another
 * component can handle events raised on this object; RectDrag assigns all six in its Awake. An
 * event whose delegate is unassigned does nothing.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class RectDragEvents : MonoBehaviour, IPointerDownHandler, IEventSystemHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
{
    /// <summary>
    /// These are public fields rather than events, so each assignment replaces the earlier handler
    /// instead of adding to it.
    /// </summary>
    public Action<PointerEventData> ActOnBeginDrag;
    public Action<PointerEventData> ActOnDrag;
    public Action<PointerEventData> ActOnEndDrag;
    public Action<PointerEventData> ActOnPointerDown;
    public Action<PointerEventData> ActOnPointerUp;
    public Action<PointerEventData> ActOnScroll;

    #region MyRegion

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (ActOnBeginDrag != null)
        {
            ActOnBeginDrag(eventData);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (ActOnDrag != null)
        {
            ActOnDrag(eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (ActOnEndDrag != null)
        {
            ActOnEndDrag(eventData);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (ActOnPointerDown != null)
        {
            ActOnPointerDown(eventData);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (ActOnPointerUp != null)
        {
            ActOnPointerUp(eventData);
        }
    }

    public void OnScroll(PointerEventData eventData)
    {
        if (ActOnScroll != null)
        {
            ActOnScroll(eventData);
        }
    }
    #endregion
}
