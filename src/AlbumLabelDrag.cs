/*
 * Lets a UI element be dragged inside its parent rectangle and reports where it was dropped as a
 * point relative to that parent. While the drag runs, OnDrag moves rectTarget under the pointer in
 * the way the canvas render mode needs. When the drag ends, OnEndDrag passes GetPoint's result to
 * the callback stored by Init.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AlbumLabelDrag : MonoBehaviour, IDragHandler, IEventSystemHandler, IEndDragHandler
{
    private RectTransform rectParent;
    public RectTransform rectTarget;
    System.Action<Vector2> CallBack;
    public void Awake()
    {
        rectParent = rectTarget.parent as RectTransform;
    }
    public void Init(System.Action<Vector2> _CallBack)
    {
        CallBack = _CallBack;
    }
    public Vector2 GetPoint()
    {
        // Divides the anchored position by the parent size and adds 0.5, so the clamped range of
        // ±half the parent maps to 0..1; for example x=50 in a 200-wide parent gives
        // 0.25+0.5=0.75.
        return new Vector2((rectTarget.anchoredPosition.x / rectParent.rect.width), (rectTarget.anchoredPosition.y / rectParent.rect.height))+Vector2.one*0.5f;
    }
    public void OnDrag(PointerEventData eventData)
    {
        var point = Vector3.zero;
        switch (UIMgr.UICanvas.renderMode)
        {
            case RenderMode.ScreenSpaceOverlay:
                point = eventData.position;
                Debug.Log("pos="+point.ToString());
                // In overlay mode the screen position is used as the world position directly, with
                // no clamping to the parent.
                rectTarget.transform.position = point;
                break;
            case RenderMode.ScreenSpaceCamera:
                if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTarget, eventData.position, UIMgr.UICamera, out point))
                {
                    // The hit point is in world space, so it is converted to the parent's local
                    // space before it is clamped against the parent rect.
                    point = rectParent.transform.InverseTransformPoint(point);

                    point.x = Mathf.Clamp(point.x, -rectParent.rect.width / 2, rectParent.rect.width / 2);
                    point.y = Mathf.Clamp(point.y, -rectParent.rect.height / 2, rectParent.rect.height / 2);
                    rectTarget.anchoredPosition3D = point;
                }
                Debug.Log("eventData.position="+eventData.position);
                break;
        }
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        // If Init was never called, the drop is not reported.
        if (CallBack != null)
        {
            CallBack(GetPoint());
        }
    }
}
