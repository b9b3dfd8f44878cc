/*
 * Lets a child object act as a grip that moves or resizes its parent panel inside the grandparent
 * rectangle, snapping to guide values held by a MoveAndZoomControl on the panel. Awake finds the
 * panel, its container and the control, and routes pointer events from RectDragEvents objects into
 * the handlers here. A press moves the panel's pivot to the side opposite the grip and records the
 * press point, size and position. Each drag then either moves the panel (Center) or recomputes its
 * size, snaps it, clamps it and applies it. Release restores a centred pivot and records the
 * result as the new baseline.
 */
using ZalreRen;
using UnityEngine;
using UnityEngine.EventSystems;

public class RectDrag : MonoBehaviour, IPointerDownHandler, IEventSystemHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
{
    /// <summary>
    /// Chooses the behaviour: Center drags move the panel, and every other value resizes it from
    /// that edge or corner while the opposite side stays fixed.
    /// </summary>
    public SpriteAlignment spriteAlignment = SpriteAlignment.Center;
    /// <summary>
    /// The panel that is moved or resized, which is this object's parent.
    /// </summary>
    RectTransform panelRectTransform;
    /// <summary>
    /// The panel's parent; pointer positions for moves, the maxSize limits and the MoveToWindow
    /// bounds are all measured in its rectangle.
    /// </summary>
    RectTransform parentRectTransform;

    /// <summary>
    /// 点击时候获取得坐标点1
    /// </summary>
    private Vector2 originalLocalPointerPosition;
    /// <summary>
    /// 点击时候获取得坐标点1
    /// </summary>
    private Vector2 originalworldPointerPosition;
    /// <summary>
    /// 点击时候获取得坐标点2
    /// </summary>
    private Vector2 originalLocalPointerUV;
    /// <summary>
    /// 原始位置
    /// </summary>
    Vector3 originalPanelLocalPosition;
    /// <summary>
    /// 原始大小
    /// </summary>
    Vector2 originalSizeDelta;
    /// <summary>
    /// Pointer travel since the press, in the container's space for moves and in the panel's own
    /// space for resizes.
    /// </summary>
    Vector3 offsetToOriginal;
    /// <summary>
    /// 拖动时计算出的大小
    /// </summary>
    Vector2 sizeDelta;

    /// <summary>
    /// Read from the panel; AllowDrag and the drag handlers use it without a null check, so the
    /// panel has to carry one for any pointer event to be handled.
    /// </summary>
    MoveAndZoomControl mazControl;
    StretchTexture stretchTexture;

    /// <summary>
    /// Cleared on each press and set by any OnDrag call, so OnPointerUp can tell a click from a
    /// drag.
    /// </summary>
    bool isDrag;
    /// <summary>
    /// Local switch written by SetState; AllowDrag refuses events when either this or the control's
    /// isActivateDrag is false.
    /// </summary>
    bool isActivateDrag = true;

    private void Awake()
    {
        // The grip is a child of the panel it manipulates, so the panel is the parent and the
        // container is the grandparent.
        panelRectTransform = transform.parent as RectTransform;
        parentRectTransform = panelRectTransform.parent as RectTransform;

        if (transform.parent.GetComponent<MoveAndZoomControl>() != null)
        {
            mazControl = transform.parent.GetComponent<MoveAndZoomControl>();
        }

        stretchTexture = transform.GetComponent<StretchTexture>();
        // Initial baseline, used by SetZoomToWindow if it runs before any press has recorded one.
        originalPanelLocalPosition = panelRectTransform.localPosition;
        originalSizeDelta = panelRectTransform.sizeDelta;

        //初始化鼠标事件
        var rds = transform.GetComponentsInChildren<RectDragEvents>();
        // RectDragEvents objects on this object and below it forward their pointer events to the
        // handlers here, so dragging any of them acts as dragging this grip.
        if (rds != null && rds.Length > 0)
        {
            foreach (var rde in rds)
            {
                rde.ActOnBeginDrag = OnBeginDrag;
                rde.ActOnDrag = OnDrag;
                rde.ActOnEndDrag = OnEndDrag;
                rde.ActOnPointerDown = OnPointerDown;
                rde.ActOnPointerUp = OnPointerUp;
                rde.ActOnScroll = OnScroll;
            }
        }
    }

    #region 鼠标事件
    public void OnPointerDown(PointerEventData data)
    {
        // Each new press starts as a possible click; OnDrag changes this.
        isDrag = false;
        if (!AllowDrag(data))
        {
            return;
        }

        // Moves the pivot to the side opposite the grip, so resizing grows away from the fixed
        // side. It then caps maxSize at the room between that fixed point and the container's
        // half-width and half-height lines. Example for BottomRight: container 1000×800, fixed
        // top-left corner at local (100, 50), giving maxSize = (500 − 100, 400 + 50) = (400, 450).
        // Center only re-centres the pivot and leaves maxSize unchanged.
        switch (spriteAlignment)
        {
            case SpriteAlignment.Center:
                ChangePivot(0.5f, 0.5f, panelRectTransform);
                break;
            case SpriteAlignment.BottomRight:
                ChangePivot(0, 1, panelRectTransform);
                mazControl.maxSize = new Vector2((parentRectTransform.rect.width / 2) - panelRectTransform.localPosition.x, (parentRectTransform.rect.height / 2) + panelRectTransform.localPosition.y);
                break;
            case SpriteAlignment.BottomCenter:
                ChangePivot(0.5f, 1, panelRectTransform);
                mazControl.maxSize = new Vector2(parentRectTransform.rect.width, (parentRectTransform.rect.height / 2) + panelRectTransform.localPosition.y);
                break;
            case SpriteAlignment.BottomLeft:
                ChangePivot(1, 1, panelRectTransform);
                mazControl.maxSize = new Vector2((parentRectTransform.rect.width / 2) + panelRectTransform.localPosition.x, (parentRectTransform.rect.height / 2) + panelRectTransform.localPosition.y);
                break;
            case SpriteAlignment.LeftCenter:
                ChangePivot(1, 0.5f, panelRectTransform);
                mazControl.maxSize = new Vector2((parentRectTransform.rect.width / 2) + panelRectTransform.localPosition.x, parentRectTransform.rect.height);
                break;
            case SpriteAlignment.TopLeft:
                ChangePivot(1, 0, panelRectTransform);
                mazControl.maxSize = new Vector2((parentRectTransform.rect.width / 2) + panelRectTransform.localPosition.x, (parentRectTransform.rect.height / 2) - panelRectTransform.localPosition.y);
                break;
            case SpriteAlignment.TopCenter:
                ChangePivot(0.5f, 0, panelRectTransform);
                mazControl.maxSize = new Vector2(parentRectTransform.rect.width, (parentRectTransform.rect.height / 2) - panelRectTransform.localPosition.y);
                break;
            case SpriteAlignment.TopRight:
                ChangePivot(0, 0, panelRectTransform);
                mazControl.maxSize = new Vector2((parentRectTransform.rect.width / 2) - panelRectTransform.localPosition.x, (parentRectTransform.rect.height / 2) - panelRectTransform.localPosition.y);
                break;
            case SpriteAlignment.RightCenter:
                ChangePivot(0, 0.5f, panelRectTransform);
                mazControl.maxSize = new Vector2((parentRectTransform.rect.width / 2) - panelRectTransform.localPosition.x, parentRectTransform.rect.height);
                break;
        }

        // Recorded after the pivot change, so the baseline position matches the new pivot.
        originalPanelLocalPosition = panelRectTransform.localPosition;
        originalSizeDelta = panelRectTransform.sizeDelta;

        // Press point in the panel's own space, used for resizes and axis detection, and in the
        // container's space, used for moves.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(panelRectTransform, data.position, data.pressEventCamera, out originalLocalPointerPosition);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRectTransform, data.position, data.pressEventCamera, out originalworldPointerPosition);
    }

    public void OnPointerUp(PointerEventData data)
    {
        if (!AllowDrag(data)) { return; }

        // ChangePivot compensates the position, so returning to a centred pivot leaves the panel
        // where it is and gives the next press and SetZoomToWindow a centred baseline.
        ChangePivot(0.5f, 0.5f, panelRectTransform);
        originalPanelLocalPosition = panelRectTransform.localPosition;
        originalSizeDelta = panelRectTransform.sizeDelta;

        // A press and release with no OnDrag in between, on a Center grip, counts as a click and
        // calls the control's OnClickCenter.
        if (!isDrag && mazControl != null && mazControl.OnClickCenter != null && spriteAlignment == SpriteAlignment.Center) { mazControl.OnClickCenter(); }
    }

    /// <summary>
    /// 判断是否可以拖动
    /// </summary>
    /// <param name="eventData"></param>
    /// <returns></returns>
    bool AllowDrag(PointerEventData eventData)
    {
        if (!mazControl.isActivateDrag || !isActivateDrag)
        {
            return false;
        }


        // Accepts exactly one touch or the left mouse button (pointerId −1). Right or middle mouse
        // drags and multi-touch gestures are refused here.
        if (Input.touchCount != 1 && eventData.pointerId != -1)
        {
            return false;
        }

        return true;
    }

    public void OnBeginDrag(PointerEventData data)
    {
        // Right-button drags with no touches, and two-finger gestures, go to the control's
        // callbacks. AllowDrag then rejects them, so they never move or resize this panel.
        if (Input.touchCount == 0 && data.pointerId == -2 || Input.touchCount == 2) { mazControl.OnBeginDrag?.Invoke(data); }
        if (!AllowDrag(data)) { return; }

        // Picks the dominant axis from the pointer travel between the press and the start of the
        // drag. Example: press at (10, 10), drag starts at (25, 12), difference (−15, −2); |x| is
        // larger, so only x_aXisMove is set.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(panelRectTransform, data.position, data.pressEventCamera, out originalLocalPointerUV);

        Vector2 vec2 = originalLocalPointerPosition - originalLocalPointerUV;
        if (Mathf.Abs(vec2.x) > Mathf.Abs(vec2.y))
        {
            mazControl.x_aXisMove = true;
            mazControl.y_aXisMove = false;
        }
        else
        {
            mazControl.x_aXisMove = false;
            mazControl.y_aXisMove = true;
        }
    }

    public void OnDrag(PointerEventData data)
    {
        // Set before the permission check, so even a rejected drag suppresses the click on
        // release.
        isDrag = true;
        if (Input.touchCount == 0 && data.pointerId == -2 || Input.touchCount == 2) { mazControl.OnDrag?.Invoke(data); }
        if (!AllowDrag(data)) { return; }

        switch (spriteAlignment)
        {
            // Move: the new position is the press-time position plus the pointer's travel in
            // container space, and with aXisLimit on, travel on the non-dominant axis is dropped.
            // JudgeMoveAdsorb snaps the result, using this frame's delta for direction. The z
            // value is kept, and MoveToWindow then clamps the panel into the container.
            case SpriteAlignment.Center:
                if (RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRectTransform, data.position, data.pressEventCamera, out Vector2 localPointerPosition))
                {
                    offsetToOriginal = localPointerPosition - originalworldPointerPosition;

                    Vector3 move = data.delta;
                    if (mazControl.aXisLimit && !mazControl.x_aXisMove)
                    {
                        offsetToOriginal.x = 0f;
                        move.x = 0f;
                    }
                    if (mazControl.aXisLimit && !mazControl.y_aXisMove)
                    {
                        offsetToOriginal.y = 0f;
                        move.y = 0f;
                    }

                    Vector3 pos = JudgeMoveAdsorb(originalPanelLocalPosition + offsetToOriginal, mazControl.thisTran.sizeDelta, move);
                    pos.z = panelRectTransform.anchoredPosition3D.z;
                    panelRectTransform.anchoredPosition3D = pos;
                }
                MoveToWindow();
                break;
            // Resize: travel is measured in the panel's own space, which stays put because the
            // pivot sits on the fixed side. Each handle adds that travel with signs that make
            // outward motion grow the size. Example for BottomRight: travel (30, −20) gives size +
            // (30, 20). Edge handles ignore the other axis.
            case SpriteAlignment.BottomRight:
                if (RectTransformUtility.ScreenPointToLocalPointInRectangle(panelRectTransform, data.position, data.pressEventCamera, out Vector2 lt))
                {
                    offsetToOriginal = lt - originalLocalPointerPosition;
                    sizeDelta = originalSizeDelta + new Vector2(offsetToOriginal.x, -offsetToOriginal.y);
                }
                // Snaps, clamps and applies the size. It runs even if the point conversion failed,
                // reusing the previous sizeDelta.
                StretchToWindow();
                break;
            case SpriteAlignment.BottomCenter:
                if (RectTransformUtility.ScreenPointToLocalPointInRectangle(panelRectTransform, data.position, data.pressEventCamera, out Vector2 tc))
                {
                    offsetToOriginal = tc - originalLocalPointerPosition;
                    sizeDelta = originalSizeDelta + new Vector2(0, -offsetToOriginal.y);
                }
                StretchToWindow();
                break;
            case SpriteAlignment.BottomLeft:
                if (RectTransformUtility.ScreenPointToLocalPointInRectangle(panelRectTransform, data.position, data.pressEventCamera, out Vector2 rt))
                {
                    offsetToOriginal = rt - originalLocalPointerPosition;
                    sizeDelta = originalSizeDelta + new Vector2(-offsetToOriginal.x, -offsetToOriginal.y);
                }
                StretchToWindow();
                break;
            case SpriteAlignment.LeftCenter:
                if (RectTransformUtility.ScreenPointToLocalPointInRectangle(panelRectTransform, data.position, data.pressEventCamera, out Vector2 rc))
                {
                    offsetToOriginal = rc - originalLocalPointerPosition;
                    sizeDelta = originalSizeDelta + new Vector2(-offsetToOriginal.x, 0);
                }
                StretchToWindow();
                break;
            case SpriteAlignment.TopLeft:
                if (RectTransformUtility.ScreenPointToLocalPointInRectangle(panelRectTransform, data.position, data.pressEventCamera, out Vector2 br))
                {
                    offsetToOriginal = br - originalLocalPointerPosition;
                    sizeDelta = originalSizeDelta + new Vector2(-offsetToOriginal.x, offsetToOriginal.y);
                }
                StretchToWindow();
                break;
            case SpriteAlignment.TopCenter:
                if (RectTransformUtility.ScreenPointToLocalPointInRectangle(panelRectTransform, data.position, data.pressEventCamera, out Vector2 bc))
                {
                    offsetToOriginal = bc - originalLocalPointerPosition;
                    sizeDelta = originalSizeDelta + new Vector2(0, offsetToOriginal.y);
                }
                StretchToWindow();
                break;
            case SpriteAlignment.TopRight:
                if (RectTransformUtility.ScreenPointToLocalPointInRectangle(panelRectTransform, data.position, data.pressEventCamera, out Vector2 bl))
                {
                    offsetToOriginal = bl - originalLocalPointerPosition;
                    sizeDelta = originalSizeDelta + new Vector2(offsetToOriginal.x, offsetToOriginal.y);
                }
                StretchToWindow();
                break;
            case SpriteAlignment.RightCenter:
                if (RectTransformUtility.ScreenPointToLocalPointInRectangle(panelRectTransform, data.position, data.pressEventCamera, out Vector2 lc))
                {
                    offsetToOriginal = lc - originalLocalPointerPosition;
                    sizeDelta = originalSizeDelta + new Vector2(offsetToOriginal.x, 0);
                }
                StretchToWindow();
                break;
        }

        // Called after every accepted drag step, for moves and resizes alike.
        mazControl.SetWidthAndHeight();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Same routing as in OnBeginDrag: gestures meant for the control are forwarded to it and
        // then refused here.
        if (Input.touchCount == 0 && eventData.pointerId == -2 || Input.touchCount == 2) { mazControl.OnEndDrag?.Invoke(eventData); }
        if (!AllowDrag(eventData)) { return; }
        // Tells the control that an accepted drag has ended.
        mazControl.SetWidthAndHeightEnd();
    }

    /// <summary>
    /// Scrolling goes straight to the control with no AllowDrag check.
    /// </summary>
    public void OnScroll(PointerEventData data) { mazControl.OnScroll?.Invoke(data); }
    #endregion 鼠标事件

    /// <summary>
    /// 根据鼠标滚轮设置缩放
    /// </summary>
    /// <param name="data"></param>
    public void SetZoomToWindow(float data)
    {
        Debug.Log(" " + originalSizeDelta);
        // Scales the baseline size by a percentage, clamps it, applies it and makes it the new
        // baseline, so successive calls compound. Example: baseline (200, 100) with data 10 gives
        // (220, 110); another call with 10 gives (242, 121), both before clamping.
        sizeDelta = originalSizeDelta + originalSizeDelta * data / 100f;
        sizeDelta = new Vector2(Mathf.Clamp(sizeDelta.x, mazControl.minSize.x, mazControl.maxSize.x), Mathf.Clamp(sizeDelta.y, mazControl.minSize.y, mazControl.maxSize.y));
        panelRectTransform.sizeDelta = sizeDelta;
        Debug.Log(sizeDelta + " " + originalSizeDelta);
        mazControl.SetWidthAndHeight();
        originalSizeDelta = panelRectTransform.sizeDelta;
        Debug.Log(" originalSizeDelta=" + originalSizeDelta);
    }

    /// <summary>
    /// Changes the pivot without moving the rectangle by shifting localPosition by the pivot change
    /// times the rect size. Example: width 200, pivot x from 0.5 to 0 shifts x by 200 × (−0.5) =
    /// −100, so the position now marks the left edge where the centre used to be.
    /// </summary>
    void ChangePivot(float pivotX, float pivotY, RectTransform rectTransform)
    {
        Vector2 lastPivot = rectTransform.pivot;
        rectTransform.pivot = new Vector2(pivotX, pivotY);
        rectTransform.localPosition = rectTransform.localPosition + new Vector3(rectTransform.rect.width * (rectTransform.pivot - lastPivot).x, rectTransform.rect.height * (rectTransform.pivot - lastPivot).y);
    }

    /// <summary>
    /// Snaps a proposed size so the moving edge lands on a guide. In each adsorbVector4 entry, x
    /// and z are horizontal guide values and y and w are vertical ones. The pivot of
    /// mazControl.thisTran decides the direction: pivot 0 measures guide minus position, and pivot
    /// 1 measures position minus guide. A guide is a hit when the size differs from that distance
    /// by less than adsorbValue. Across all entries and sides the smallest difference wins, and
    /// only that axis is replaced.
    /// </summary>
    Vector2 JudgeStretchAdsorb(Vector2 sizeDelta)
    {
        Vector2 newSizeDelta = sizeDelta;

        Vector2 pos = mazControl.thisTran.anchoredPosition;
        Vector2? newPos = null;
        float? minValue = null;

        foreach (Vector4 v4 in mazControl.adsorbVector4)
        {
            //左侧的指标尖刻度值
            float leftArrowPointLidianJudgeLeft = v4.x + mazControl.intCorner[0] - pos.x - sizeDelta.x;
            float leftArrowPointWendianJudgeLeft = v4.z + mazControl.intCorner[0] - pos.x - sizeDelta.x;
            //左侧的指标尖吸附
            if (mazControl.thisTran.pivot.x == 0 && ((Mathf.Abs(leftArrowPointLidianJudgeLeft) < mazControl.adsorbValue) || (Mathf.Abs(leftArrowPointWendianJudgeLeft) < mazControl.adsorbValue)))
            {
                // Of this entry's two values the nearer one is taken, and it replaces the current
                // best only if it is strictly closer. Example: pos.x 100, intCorner[0] 5, guide
                // 400, proposed width 300 gives 400 + 5 − 100 − 300 = 5; with adsorbValue 8 that
                // is a hit, and the width becomes 305.
                if (Mathf.Abs(leftArrowPointLidianJudgeLeft) < Mathf.Abs(leftArrowPointWendianJudgeLeft))
                {
                    if (minValue == null || minValue > Mathf.Abs(leftArrowPointLidianJudgeLeft))
                    {
                        newPos = new Vector2(v4.x + mazControl.intCorner[0] - pos.x, newSizeDelta.y);
                        minValue = Mathf.Abs(leftArrowPointLidianJudgeLeft);
                    }
                }
                else
                {
                    if (minValue == null || minValue > Mathf.Abs(leftArrowPointWendianJudgeLeft))
                    {
                        newPos = new Vector2(v4.z + mazControl.intCorner[0] - pos.x, newSizeDelta.y);
                        minValue = Mathf.Abs(leftArrowPointWendianJudgeLeft);
                    }
                }
            }

            //右侧的指标尖刻度值
            float rightArrowPointLidianJudgeLeft = pos.x - (v4.x - mazControl.intCorner[0]) - sizeDelta.x;
            float rightArrowPointWendianJudgeLeft = pos.x - (v4.z - mazControl.intCorner[0]) - sizeDelta.x;
            //右侧的指标尖吸附
            if (mazControl.thisTran.pivot.x == 1 && ((Mathf.Abs(rightArrowPointLidianJudgeLeft) < mazControl.adsorbValue) || (Mathf.Abs(rightArrowPointWendianJudgeLeft) < mazControl.adsorbValue)))
            {
                if (Mathf.Abs(rightArrowPointLidianJudgeLeft) < Mathf.Abs(rightArrowPointWendianJudgeLeft))
                {
                    if (minValue == null || minValue > Mathf.Abs(rightArrowPointLidianJudgeLeft))
                    {
                        newPos = new Vector2(pos.x - (v4.x - mazControl.intCorner[0]), newSizeDelta.y);
                        minValue = Mathf.Abs(rightArrowPointLidianJudgeLeft);
                    }
                }
                else
                {
                    if (minValue == null || minValue > Mathf.Abs(rightArrowPointWendianJudgeLeft))
                    {
                        newPos = new Vector2(pos.x - (v4.z - mazControl.intCorner[0]), newSizeDelta.y);
                        minValue = Mathf.Abs(rightArrowPointWendianJudgeLeft);
                    }
                }
            }

            //底部的指标尖刻度值
            float downArrowPointLidianJudgeLeft = v4.y + mazControl.intCorner[0] - pos.y + mazControl.offset.y - sizeDelta.y;
            // Vertical tests also add mazControl.offset.y to the guide value before comparing.
            float downArrowPointWendianJudgeLeft = v4.w + mazControl.intCorner[0] - pos.y + mazControl.offset.y - sizeDelta.y;
            //底部的指标尖吸附
            if (mazControl.thisTran.pivot.y == 0 && ((Mathf.Abs(downArrowPointLidianJudgeLeft) < mazControl.adsorbValue) || (Mathf.Abs(downArrowPointWendianJudgeLeft) < mazControl.adsorbValue)))
            {
                if (Mathf.Abs(downArrowPointLidianJudgeLeft) < Mathf.Abs(downArrowPointWendianJudgeLeft))
                {
                    if (minValue == null || minValue > Mathf.Abs(downArrowPointLidianJudgeLeft))
                    {
                        newPos = new Vector2(newSizeDelta.x, v4.y + mazControl.intCorner[0] - pos.y + mazControl.offset.y);
                        minValue = Mathf.Abs(downArrowPointLidianJudgeLeft);
                    }
                }
                else
                {
                    if (minValue == null || minValue > Mathf.Abs(downArrowPointWendianJudgeLeft))
                    {
                        newPos = new Vector2(newSizeDelta.x, v4.w + mazControl.intCorner[0] - pos.y + mazControl.offset.y);
                        minValue = Mathf.Abs(downArrowPointWendianJudgeLeft);
                    }
                }
            }

            //顶部的指标尖刻度值
            float topArrowPointLidianJudgeLeft = pos.y - v4.y + (mazControl.intCorner[0] - mazControl.offset.y) - sizeDelta.y;
            float topArrowPointWendianJudgeLeft = pos.y - v4.w + (mazControl.intCorner[0] - mazControl.offset.y) - sizeDelta.y;
            //顶部的指标尖吸附
            if (mazControl.thisTran.pivot.y == 1 && ((Mathf.Abs(topArrowPointLidianJudgeLeft) < mazControl.adsorbValue) || (Mathf.Abs(topArrowPointWendianJudgeLeft) < mazControl.adsorbValue)))
            {
                if (Mathf.Abs(topArrowPointLidianJudgeLeft) < Mathf.Abs(topArrowPointWendianJudgeLeft))
                {
                    if (minValue == null || minValue > Mathf.Abs(topArrowPointLidianJudgeLeft))
                    {
                        newPos = new Vector2(newSizeDelta.x, pos.y - v4.y + (mazControl.intCorner[0] - mazControl.offset.y));
                        minValue = Mathf.Abs(topArrowPointLidianJudgeLeft);
                    }
                }
                else
                {
                    if (minValue == null || minValue > Mathf.Abs(topArrowPointWendianJudgeLeft))
                    {
                        newPos = new Vector2(newSizeDelta.x, pos.y - v4.w + (mazControl.intCorner[0] - mazControl.offset.y));
                        minValue = Mathf.Abs(topArrowPointWendianJudgeLeft);
                    }
                }
            }
        }

        // With no guide in range, the proposed size is returned unchanged.
        if (newPos != null) newSizeDelta = (Vector2)newPos;
        return newSizeDelta;
    }

    /// <summary>
    /// 拉伸窗口
    /// </summary>
    void StretchToWindow()
    {
        // Snapping first and clamping after keeps the final size within minSize and maxSize, even
        // when a guide lies outside that range.
        sizeDelta = JudgeStretchAdsorb(sizeDelta);
        sizeDelta = new Vector2(Mathf.Clamp(sizeDelta.x, mazControl.minSize.x, mazControl.maxSize.x), Mathf.Clamp(sizeDelta.y, mazControl.minSize.y, mazControl.maxSize.y));
        panelRectTransform.sizeDelta = sizeDelta;
    }

    /// <summary>
    /// 将窗口移动到能完整显示的位置
    /// </summary>
    void MoveToWindow()
    {
        // Position limits that keep the panel inside the container: the container's min corner
        // minus the panel's min corner measured from its pivot. Example: container min (−500,
        // −400) and panel min (−100, −50) give a lowest allowed position of (−400, −350). Each
        // axis is clamped only when the control disallows going outside on it.
        Vector3 minLocalPosition = parentRectTransform.rect.min - panelRectTransform.rect.min;
        Vector3 maxLocalPosition = parentRectTransform.rect.max - panelRectTransform.rect.max;
        Vector3 localPosition = panelRectTransform.localPosition;
        if (mazControl.allowedOutX == false) { localPosition.x = Mathf.Clamp(panelRectTransform.localPosition.x, minLocalPosition.x, maxLocalPosition.x); }
        if (mazControl.allowedOutY == false) { localPosition.y = Mathf.Clamp(panelRectTransform.localPosition.y, minLocalPosition.y, maxLocalPosition.y); }
        panelRectTransform.localPosition = localPosition;
    }

    /// <summary>
    /// Snaps a proposed centre position for a move, checking only the axes the control marks as
    /// moving. On each axis it tests only the edge facing the direction of _move: right for
    /// positive x, left for negative x, bottom for negative y and top for positive y. A zero
    /// component of _move means no snapping on that axis.
    /// </summary>
    Vector2 JudgeMoveAdsorb(Vector2 _pos, Vector2 _size, Vector2 _move)
    {
        Vector2 newPos = _pos;

        if (mazControl.x_aXisMove)
        {
            Vector2? newPosX = null;
            float? minValueX = null;

            foreach (Vector4 v4 in mazControl.adsorbVector4)
            {
                // Rightward: the right edge is compared with each guide, and the closest hit
                // across all entries is kept. Example: centre x 0, width 200, intCorner[0] 5,
                // guide 100 gives 0 + 100 − 5 − 100 = −5, within 8, so the centre becomes 100 −
                // 100 + 5 = 5.
                if (_move.x > 0) //向右拉动时
                {
                    float leftArrowPointLidianJudgeRightX = (newPos.x + (_size.x / 2)) - mazControl.intCorner[0] - v4.x;
                    float leftArrowPointWendianJudgeRightX = (newPos.x + (_size.x / 2)) - mazControl.intCorner[0] - v4.z;
                    if ((Mathf.Abs(leftArrowPointLidianJudgeRightX) < mazControl.adsorbValue) || (Mathf.Abs(leftArrowPointWendianJudgeRightX) < mazControl.adsorbValue))
                    {
                        if (Mathf.Abs(leftArrowPointLidianJudgeRightX) < Mathf.Abs(leftArrowPointWendianJudgeRightX))
                        {
                            if (minValueX != null && minValueX.Value <= Mathf.Abs(leftArrowPointLidianJudgeRightX)) { continue; }
                            newPosX = new Vector2(v4.x - (_size.x / 2) + mazControl.intCorner[0], newPos.y);
                            minValueX = Mathf.Abs(leftArrowPointLidianJudgeRightX);
                        }
                        else
                        {
                            if (minValueX != null && minValueX.Value <= Mathf.Abs(leftArrowPointWendianJudgeRightX)) { continue; }
                            newPosX = new Vector2(v4.z - (_size.x / 2) + mazControl.intCorner[0], newPos.y);
                            minValueX = Mathf.Abs(leftArrowPointWendianJudgeRightX);
                        }
                    }
                }
                // Leftward: the loop ends at the first entry found within range, so later entries
                // are not compared.
                if (_move.x < 0) //向左拉动时
                {
                    float leftArrowPointLidianJudgeLeftX = (newPos.x - (_size.x / 2)) + mazControl.intCorner[0] - v4.x;
                    float leftArrowPointWendianJudgeLeftX = (newPos.x - (_size.x / 2)) + mazControl.intCorner[0] - v4.z;
                    if ((Mathf.Abs(leftArrowPointLidianJudgeLeftX) < mazControl.adsorbValue) || (Mathf.Abs(leftArrowPointWendianJudgeLeftX) < mazControl.adsorbValue))
                    {
                        if (Mathf.Abs(leftArrowPointLidianJudgeLeftX) < Mathf.Abs(leftArrowPointWendianJudgeLeftX))
                        {
                            if (minValueX != null && minValueX.Value <= Mathf.Abs(leftArrowPointLidianJudgeLeftX)) { break; }
                            newPosX = new Vector2(v4.x + (_size.x / 2) - mazControl.intCorner[0], newPos.y);
                            minValueX = Mathf.Abs(leftArrowPointLidianJudgeLeftX);
                            break;
                        }
                        else
                        {
                            if (minValueX != null && minValueX.Value <= Mathf.Abs(leftArrowPointWendianJudgeLeftX)) { break; }
                            newPosX = new Vector2(v4.z + (_size.x / 2) - mazControl.intCorner[0], newPos.y);
                            minValueX = Mathf.Abs(leftArrowPointWendianJudgeLeftX);
                            break;
                        }
                    }
                }
            }
            if (newPosX != null) newPos = (Vector2)newPosX;
        }

        
        // Runs on newPos, so a y snap keeps any x snap just made.
        if (mazControl.y_aXisMove)
        {
            Vector2? newPosY = null;
            float? minValueY = null;

            foreach (Vector4 v4 in mazControl.adsorbVector4)
            {
                // Downward and upward checks mirror the x case for the bottom and top edges,
                // shifting guides by intCorner[0] and offset.y, and keep the closest hit across
                // all entries.
                if (_move.y < 0) //向下拉动时
                {
                    float downArrowPointLidianJudgeDownY = (newPos.y - (_size.y / 2)) - v4.y + (mazControl.intCorner[0] - mazControl.offset.y);
                    float downArrowPointWendianJudgeDownY = (newPos.y - (_size.y / 2)) - v4.w + (mazControl.intCorner[0] - mazControl.offset.y);
                    if ((Mathf.Abs(downArrowPointLidianJudgeDownY) < mazControl.adsorbValue) || (Mathf.Abs(downArrowPointWendianJudgeDownY) < mazControl.adsorbValue))
                    {
                        if (Mathf.Abs(downArrowPointLidianJudgeDownY) < Mathf.Abs(downArrowPointWendianJudgeDownY))
                        {
                            if (minValueY != null && minValueY.Value <= Mathf.Abs(downArrowPointLidianJudgeDownY)) { continue; }
                            newPosY = new Vector2(newPos.x, v4.y + (_size.y / 2) - (mazControl.intCorner[0] - mazControl.offset.y));
                            minValueY = Mathf.Abs(downArrowPointLidianJudgeDownY);
                        }
                        else
                        {
                            if (minValueY != null && minValueY.Value <= Mathf.Abs(downArrowPointWendianJudgeDownY)) { continue; }
                            newPosY = new Vector2(newPos.x, v4.w + (_size.y / 2) - (mazControl.intCorner[0] - mazControl.offset.y));
                            minValueY = Mathf.Abs(downArrowPointWendianJudgeDownY);
                        }
                    }
                }
                if (_move.y > 0) //向上拉动时
                {
                    float topArrowPointLidianJudgeUpY = (newPos.y + (_size.y / 2)) - v4.y - (mazControl.intCorner[0] + mazControl.offset.y);
                    float topArrowPointWendianJudgeUpY = (newPos.y + (_size.y / 2)) - v4.w - (mazControl.intCorner[0] + mazControl.offset.y);
                    if ((Mathf.Abs(topArrowPointLidianJudgeUpY) < mazControl.adsorbValue) || (Mathf.Abs(topArrowPointWendianJudgeUpY) < mazControl.adsorbValue))
                    {
                        if (Mathf.Abs(topArrowPointLidianJudgeUpY) < Mathf.Abs(topArrowPointWendianJudgeUpY))
                        {
                            if (minValueY != null && minValueY.Value <= Mathf.Abs(topArrowPointLidianJudgeUpY)) { continue; }
                            newPosY = new Vector2(newPos.x, v4.y - (_size.y / 2) + (mazControl.intCorner[0] + mazControl.offset.y));
                            minValueY = Mathf.Abs(topArrowPointLidianJudgeUpY);
                        }
                        else
                        {
                            if (minValueY != null && minValueY.Value <= Mathf.Abs(topArrowPointWendianJudgeUpY)) { continue; }
                            newPosY = new Vector2(newPos.x, v4.w - (_size.y / 2) + (mazControl.intCorner[0] + mazControl.offset.y));
                            minValueY = Mathf.Abs(topArrowPointWendianJudgeUpY);
                        }
                    }
                }
            }
            if (newPosY != null) newPos = (Vector2)newPosY;
        }

        return newPos;
    }

    /// <summary>
    /// Shows or hides the grip through a CanvasGroup on this object and sets the local drag switch,
    /// with the two arguments independent. A hidden grip also stops catching raycasts, so it
    /// receives no pointer events.
    /// </summary>
    public void SetState(bool isShow = true, bool activate = true)
    {
        isActivateDrag = activate;

        CanvasGroup cg = gameObject.AddMissingComponent<CanvasGroup>();
        if (isShow)
        {
            cg.alpha = 1f;
            cg.blocksRaycasts = true;
        }
        else
        {
            cg.alpha = 0f;
            cg.blocksRaycasts = false;
        }
    }
}
