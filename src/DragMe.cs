/*
 * Makes a UI element draggable. On drag start it reparents the element to the root UI canvas and
 * stops it blocking raycasts, moves it with the pointer, and on drop reports the DragMe under the
 * pointer (or null) to DragTarget. Callbacks set by InitDrag receive every raw pointer event even
 * when canDrag is false; Init sets the drop and start callbacks.
 */
using ZalreRen;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class DragMe : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private Transform parentTarget;
    private RectTransform dragTarget;
    private CanvasGroup group;
    public Action StartDrag;
    public Action<DragMe> DragTarget;
    private Action<PointerEventData> ActOnBeginDrag;
    private Action<PointerEventData> ActOnDrag;
    private Action<PointerEventData> ActOnEndDrag;
    /// <summary>
    /// Records whether OnStartDrag has run for the current gesture. If canDrag was off at begin and
    /// turns on mid-gesture, OnDrag or OnEndDrag can then start the drag themselves.
    /// </summary>
    private bool isStart = false;
    public bool canDrag = true;

    public void Awake()
    {
        dragTarget = this.GetComponent<RectTransform>();
        parentTarget = dragTarget.transform.parent;
        group = UITools.AddMissingComponent<CanvasGroup>(dragTarget.gameObject);
    }

    public void Start()
    {
    }

    public void InitDrag(Action<PointerEventData> _ActOnBeginDrag, Action<PointerEventData> _ActOnDrag, Action<PointerEventData> _ActOnEndDrag)
    {
        ActOnBeginDrag = _ActOnBeginDrag;
        ActOnDrag = _ActOnDrag;
        ActOnEndDrag = _ActOnEndDrag;
    }

    public void Init(Action<DragMe> _DragTarget, Action _StartDrag = null)
    {
        DragTarget = _DragTarget;
        StartDrag = _StartDrag;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        ActOnBeginDrag?.Invoke(eventData);
        if (!canDrag)
        {
            return;
        }
        OnStartDrag();
    }

    public void OnStartDrag()
    {
        isStart = true;
        StartDrag?.Invoke();
        // Passing true for worldPositionStays keeps the element at the same screen spot after it
        // moves under the canvas.
        dragTarget.transform.SetParent(UIMgr.UICanvas.transform, true);
        // With raycasts off on the dragged element, the drop raycast hits whatever lies beneath it
        // rather than the element itself.
        group.blocksRaycasts = false;
        group.interactable = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        ActOnDrag?.Invoke(eventData);
        if (!canDrag)
        {
            return;
        }
        if (!isStart)
        {
            OnStartDrag();
        }
        Vector3 pos = Vector3.zero;
        // An overlay canvas uses the screen position directly. A camera canvas projects the
        // position onto the element's plane and skips the move if the projection fails. Any other
        // render mode leaves the element where it is.
        switch (UIMgr.UICanvas.renderMode)
        {
            case RenderMode.ScreenSpaceOverlay:
                pos = eventData.position;
                dragTarget.transform.position = pos;
                break;
            case RenderMode.ScreenSpaceCamera:
                if (RectTransformUtility.ScreenPointToWorldPointInRectangle(dragTarget, eventData.position, UIMgr.UICamera, out pos))
                {
                    dragTarget.transform.position = pos;
                }
                break;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        ActOnEndDrag?.Invoke(eventData);
        if (!canDrag)
        {
            return;
        }
        if (!isStart)
        {
            OnStartDrag();
        }
        isStart = false;
        GameObject target = eventData.pointerCurrentRaycast.gameObject;
        if (target == null)
        {
            DragTarget?.Invoke(null);
            group.blocksRaycasts = true;
            group.interactable = true;
            return;
        }
        // A hit on any child of another DragMe counts as a drop on that DragMe, because the lookup
        // walks up through the parents.
        DragMe dragMe = target.GetComponentInParent<DragMe>();
        if (dragMe != null)
        {
            DragTarget?.Invoke(dragMe);
            group.blocksRaycasts = true;
            group.interactable = true;
            return;
        }
        DragTarget?.Invoke(null);
        group.blocksRaycasts = true;
        group.interactable = true;
    }
}
