/*
 * A Slider subclass that raises four float UnityEvents for drag start, drag, drag end and pointer
 * down. Each carries the slider's current value.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ExEvent : UnityEvent<float>
{
    public ExEvent() { }
}

public class UISliderEx : Slider, IBeginDragHandler, IEndDragHandler
{
    public ExEvent EventDragStart { get; } = new ExEvent();
    public ExEvent EventDrag { get; } = new ExEvent();
    public ExEvent EventDragEnd { get; } = new ExEvent();
    public ExEvent EventPointDown { get; } = new ExEvent();

    public void OnBeginDrag(PointerEventData eventData)
    {
        EventDragStart?.Invoke(m_Value);
    }

    /// <summary>
    /// base.OnDrag runs first, so the value passed on is the one after the drag moved the handle.
    /// </summary>
    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);
        EventDrag?.Invoke(m_Value);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        EventDragEnd?.Invoke(m_Value);
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        // As with dragging, the base call first moves the handle to the pointer, so listeners see
        // the new value.
        base.OnPointerDown(eventData);
        EventPointDown?.Invoke(m_Value);
    }
}
