/*
 * Resizes a panel by dragging one of its edges. The panel is this object's parent RectTransform,
 * and child RectDragEvents components send their pointer events here once Awake has wired them. A
 * press records the panel's size and the pointer's position in panel-local space. Each drag event
 * then adds the pointer's offset from that start to the recorded size, along the one axis picked
 * by spriteAlignment. Release stores the new size as the baseline, and every handler first goes
 * through the single-pointer check in AllowDrag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class RectDragPanel : MonoBehaviour
{
    public SpriteAlignment spriteAlignment;
    private RectTransform panelRectTransform;
    private RectTransform parentRectTransform;
    private Vector2 originalLocalPointerPosition;
    private Vector2 originalworldPointerPosition;
    private Vector3 originalPanelLocalPosition;
    /// <summary>
    /// This is the size at press. OnDrag adds the offset to this fixed value rather than to the
    /// current size, so repeated drag events do not compound.
    /// </summary>
    private Vector2 originalSizeDelta;
    private Vector3 offsetToOriginal;
    private Vector2 sizeDelta;
    private bool isActivateDrag = true;
    private bool isDrag = false;


    void Awake()
    {
        // The resized panel is the parent, not this object, and the grandparent supplies the
        // second coordinate space. Both ancestors must be RectTransforms.
        panelRectTransform = transform.parent as RectTransform;
        parentRectTransform = panelRectTransform.parent as RectTransform;

        RectDragEvents[] rectDragEvents = GetComponentsInChildren<RectDragEvents>();
        if (rectDragEvents != null && rectDragEvents.Length > 0)
        {
            foreach (RectDragEvents events in rectDragEvents)
            {
                // Plain assignment replaces any callbacks the child already held, so each
                // RectDragEvents reports to this panel alone.
                events.ActOnBeginDrag = OnBeginDrag;
                events.ActOnDrag = OnDrag;
                events.ActOnPointerDown = OnPointerDown;
                events.ActOnPointerUp = OnPointerUp;
            }
        }
    }


    public void OnPointerDown(PointerEventData data)
    {
        isDrag = false;

        if (AllowDrag(data) == false)
        {
            return;
        }

        switch (spriteAlignment)
        {
            case SpriteAlignment.BottomCenter:
                break;
            case SpriteAlignment.BottomLeft:
                break;
            case SpriteAlignment.BottomRight:
                break;
            case SpriteAlignment.Center:
                break;
            case SpriteAlignment.LeftCenter:
                break;
            case SpriteAlignment.RightCenter:
                break;
            case SpriteAlignment.TopCenter:
                break;
            case SpriteAlignment.TopLeft:
                break;
            case SpriteAlignment.TopRight:
                break;
            default:
                break;
        }

        originalPanelLocalPosition = panelRectTransform.localPosition;

        originalSizeDelta = panelRectTransform.sizeDelta;

        RectTransformUtility.ScreenPointToLocalPointInRectangle(panelRectTransform, data.position, data.pressEventCamera, out originalLocalPointerPosition);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRectTransform, data.position, data.pressEventCamera, out originalworldPointerPosition);

    }


    public void OnBeginDrag(PointerEventData data)
    {
        if (AllowDrag(data) == false)
        {
            return;
        }
    }


    public void OnDrag(PointerEventData data)
    {
        isDrag = true;

        if (AllowDrag(data) == false)
        {
            return;
        }

        Vector2 itemLocalPos;

        Debug.Log("delta=" + data.delta.ToString());



        switch (spriteAlignment)
        {
            case SpriteAlignment.BottomCenter:
                // The panel's local space depends on its position, rotation and scale, not its
                // size, so resizing mid-drag does not move the frame the offset is measured in.
                // Example: the pointer starts at y -50 and is now at y -80, so offset.y is -30.
                // With an original height of 100, the new height is 130, because dragging the
                // bottom edge down grows the panel.
                if (RectTransformUtility.ScreenPointToLocalPointInRectangle(panelRectTransform, data.position, data.pressEventCamera, out itemLocalPos))
                {
                    offsetToOriginal = itemLocalPos - originalLocalPointerPosition;

                    sizeDelta = originalSizeDelta + new Vector2(0f, -offsetToOriginal.y);
                    panelRectTransform.sizeDelta = sizeDelta;
                }
                break;
            // For the left edge, moving left gives a negative x offset, which is negated so the
            // width grows.
            case SpriteAlignment.LeftCenter:
                if (RectTransformUtility.ScreenPointToLocalPointInRectangle(panelRectTransform, data.position, data.pressEventCamera, out itemLocalPos))
                {
                    offsetToOriginal = itemLocalPos - originalLocalPointerPosition;

                    sizeDelta = originalSizeDelta + new Vector2(-offsetToOriginal.x, 0f);
                    panelRectTransform.sizeDelta = sizeDelta;
                }
                break;
            // The top and right edges grow with positive offsets, so their offsets are added
            // unchanged.
            case SpriteAlignment.TopCenter:
                if (RectTransformUtility.ScreenPointToLocalPointInRectangle(panelRectTransform, data.position, data.pressEventCamera, out itemLocalPos))
                {
                    offsetToOriginal = itemLocalPos - originalLocalPointerPosition;

                    sizeDelta = originalSizeDelta + new Vector2(0f, offsetToOriginal.y);
                    panelRectTransform.sizeDelta = sizeDelta;
                }
                break;
            case SpriteAlignment.RightCenter:
                if (RectTransformUtility.ScreenPointToLocalPointInRectangle(panelRectTransform, data.position, data.pressEventCamera, out itemLocalPos))
                {
                    offsetToOriginal = itemLocalPos - originalLocalPointerPosition;

                    sizeDelta = originalSizeDelta + new Vector2(offsetToOriginal.x, 0f);
                    panelRectTransform.sizeDelta = sizeDelta;
                }
                break;
            case SpriteAlignment.BottomLeft:
                break;
            case SpriteAlignment.BottomRight:
                break;
            case SpriteAlignment.Center:
                break;
            case SpriteAlignment.TopLeft:
                break;
            case SpriteAlignment.TopRight:
                break;
            default:
                break;
        }

        Debug.Log("offsetToOriginal=" + offsetToOriginal);

    }


    public void OnPointerUp(PointerEventData data)
    {
        if (AllowDrag(data) == false)
        {
            return;
        }

        originalPanelLocalPosition = panelRectTransform.localPosition;
        originalSizeDelta = panelRectTransform.sizeDelta;
    }


    /// <summary>
    /// 是否允许多点拖拽
    /// </summary>
    private bool AllowDrag(PointerEventData eventData)
    {
        // A pointerId of -1 is the left mouse button. Input passes only for that button or when
        // exactly one touch is active. Two fingers give touchCount 2 with a touch id, so they are
        // refused. A right click (id -2, with no touches) is refused too.
        if (Input.touchCount != 1 && eventData.pointerId != -1)
            return false;
        return true;
    }


    /// <summary>
    /// Moves the pivot while keeping the rectangle in place: localPosition shifts by the pivot
    /// change times the rect size. Example at unit scale: width 200 and pivot x going from 0.5 to 0
    /// shift localPosition.x by -100.
    /// </summary>
    private void ChangePivot(float pivotX, float pivotY, RectTransform rectTransform)
    {
        Vector2 preivot = rectTransform.pivot;
        rectTransform.pivot = new Vector2(pivotX, pivotY);
        rectTransform.localPosition += new Vector3(rectTransform.rect.width * (rectTransform.pivot - preivot).x, rectTransform.rect.height * (rectTransform.pivot - preivot).y);
    }



}
