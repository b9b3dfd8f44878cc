/*
 * Passes pointer, drag, enter/exit and scroll events that reach this UI object on to one object
 * beneath it. Each handler hands its ExecuteEvents function to PassEvent. PassEvent raycasts
 * everything under the pointer and skips results equal to the object the event data already
 * registers as hit. It then runs the handler on the first other result only. A click sends submit
 * first, then click, to that same object.
 */
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine;


public class EventDownpass : MonoBehaviour,IPointerClickHandler,IPointerDownHandler,IPointerUpHandler,IBeginDragHandler,IDragHandler,IEndDragHandler,IPointerEnterHandler,IPointerExitHandler,IScrollHandler
{
    #region 滚轮事件
    public void OnScroll(PointerEventData eventData)
    {
        PassEvent(eventData, ExecuteEvents.scrollHandler);
    }
    #endregion

    #region 指针和挷动事件
    public void OnPointerDown(PointerEventData eventData)
    {
        PassEvent(eventData, ExecuteEvents.pointerDownHandler);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        PassEvent(eventData, ExecuteEvents.pointerUpHandler);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        PassEvent(eventData, ExecuteEvents.submitHandler);
        PassEvent(eventData, ExecuteEvents.pointerClickHandler);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        PassEvent(eventData, ExecuteEvents.beginDragHandler);
    }

    public void OnDrag(PointerEventData eventData)
    {
        PassEvent(eventData, ExecuteEvents.dragHandler);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        PassEvent(eventData, ExecuteEvents.endDragHandler);
    }
    #endregion

    #region 指针进入退出
    public void OnPointerEnter(PointerEventData eventData)
    {
        PassEvent(eventData, ExecuteEvents.pointerEnterHandler);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        PassEvent(eventData, ExecuteEvents.pointerExitHandler);
    }

    #endregion

    /// <summary>
    /// Builds a fresh hit list on each call and needs EventSystem.current to be set.
    /// ExecuteEvents.Execute runs only the handlers on that exact GameObject and does not climb to
    /// its parents. So if the first other hit lacks the matching handler, nothing receives the
    /// event, because the loop stops after that one attempt. If nothing is hit, or every hit equals
    /// the current object, nothing is sent.
    /// </summary>
    public void PassEvent<T>(PointerEventData data, ExecuteEvents.EventFunction<T> function) where T : IEventSystemHandler
    {
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(data, results);
        GameObject current = data.pointerCurrentRaycast.gameObject;
        for (int i = 0; i < results.Count; i++)
        {
            if (current != results[i].gameObject)
            {
                ExecuteEvents.Execute(results[i].gameObject, data, function);
                //RaycastAll后ugui会自己排序，如果你只想响应透下去的最近的一个响应，这里ExecuteEvents.Execute后直接break就行。
                break;
            }
        }
    }
}
