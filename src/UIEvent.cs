/*
 * Forwards each pointer, drag and scroll callback to a matching public action, passing the event
 * data on. Pointer ids that began a drag are remembered until their drag ends, and a click from
 * such an id is not forwarded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class UIEvent : MonoBehaviour, IPointerEnterHandler,
   IPointerExitHandler, IBeginDragHandler, IDragHandler,
   IEndDragHandler, IPointerDownHandler, IPointerUpHandler, IScrollHandler, IPointerClickHandler
{
    #region ***** 事件 *****
    /// <summary>
    /// Each action may be null; every handler uses ?.Invoke, so unassigned events are simply
    /// dropped.
    /// </summary>
    public Action<PointerEventData> ActionPointerEnter;
    public Action<PointerEventData> ActionPointerExit;
    public Action<PointerEventData> ActionBeginDrag;
    public Action<PointerEventData> ActionDrag;
    public Action<PointerEventData> ActionEndDrag;
    public Action<PointerEventData> ActionPointerDown;
    public Action<PointerEventData> ActionPointerUp;
    public Action<PointerEventData> ActionPointerClick;
    public Action<PointerEventData> ActionScroll;
    #endregion

    #region ***** 参数 *****
    /// <summary>
    /// 点击时是否来自拖拽
    /// </summary>
    List<int> draged_ids = new List<int>();
    #endregion

    #region ***** 其他 *****
    private void Awake()
    {
        // Starts with no pointer marked as dragging.
        draged_ids.Clear();
    }
    #endregion

    #region ***** 交互 *****
    public void OnPointerEnter(PointerEventData eventData)
    {
        ActionPointerEnter?.Invoke(eventData);
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        ActionPointerExit?.Invoke(eventData);
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        // Marks this pointer so its release click is swallowed. Ids are added once per BeginDrag,
        // so repeated begins leave repeated entries.
        draged_ids.Add(eventData.pointerId);
        ActionBeginDrag?.Invoke(eventData);
    }
    public void OnDrag(PointerEventData eventData)
    {
        ActionDrag?.Invoke(eventData);
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        if (draged_ids.Contains(eventData.pointerId))
        {
            // Remove takes out one entry, so each BeginDrag needs its own EndDrag to clear the id.
            draged_ids.Remove(eventData.pointerId);
        }
        ActionEndDrag?.Invoke(eventData);
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        ActionPointerDown?.Invoke(eventData);
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        ActionPointerUp?.Invoke(eventData);
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        // On release the EventSystem sends the click before EndDrag, so a dragging pointer is
        // still listed here and its click is skipped.
        if (draged_ids.Contains(eventData.pointerId))
            return;
        ActionPointerClick?.Invoke(eventData);
    }
    public void OnScroll(PointerEventData eventData)
    {
        ActionScroll?.Invoke(eventData);
    }
    #endregion
}
