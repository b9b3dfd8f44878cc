/*
 * Shows one image of the paged browser and turns pointer input into zoom, info-panel toggles and
 * page changes. InitItem picks the texture source and stores the entry's index. SetScale, called
 * from BrowsingModeView.OnOpen, is the only place browseModeView is found, so it must run before
 * input reaches the item. The scroll wheel and two-finger pinch change currentScale within 1 to 3
 * and apply it to the image's local scale. A click schedules a delayed single-click that a second
 * click within INTERVAL cancels and replaces with a double-click zoom toggle. When a drag ends,
 * its distance, duration and the zoomed image's position decide whether to ask the view to page.
 */
using System;
using DG.Tweening;
using ZalreRen;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class BrowseItemCtrl : MonoBehaviour, IScrollHandler, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Its RectTransform is what gets scaled and re-pivoted; SetTexture2D adds an AspectRatioFitter
    /// to its object.
    /// </summary>
    public RawImage rawImage;
    /// <summary>
    /// The ScrollRect on this item's own object, fetched in InitItem; SetScrollRect switches its
    /// vertical scrolling on and off.
    /// </summary>
    private ScrollRect itemScrollRect;
    private RectTransform rawImageRect;
    private RectTransform itemRect;
    private BrowsingModeView browseModeView;

    /// <summary>
    /// Current zoom, kept between MINSCALE and MAXSCALE by scroll and pinch; a double-click sets it
    /// to 3 or 1 only once its tween completes.
    /// </summary>
    private float currentScale = 1;
    /// <summary>
    /// Picks the double-click direction; GetPictureState rederives it from currentScale on each
    /// pointer down and pinch frame.
    /// </summary>
    private bool isNormal=true;
    /// <summary>
    /// Stays -1 until InitItem; Update compares it with the view's currentIndex so that only the
    /// visible slot reacts to pinches.
    /// </summary>
    private int id = -1;
    private bool isSingleClick = true;
    private float _1stClickTime;
    private float _2ndClickTime;
    /// <summary>
    /// Serves both as the double-click window and as the delay before a single click takes effect.
    /// </summary>
    const float INTERVAL = 0.5f;
    /// <summary>
    /// The pending single-click call; a double click, a finger lifting during a pinch and every
    /// drag end that is not a pinch kill it.
    /// </summary>
    private Tween tween;

    /// <summary>
    /// Press and release times and positions are compared in OnEndDrag to tell a quick flick from a
    /// slow drag.
    /// </summary>
    private float pressedTime;
    private float releaseTime;
    private Vector2 pressedPosition = Vector2.zero;
    private Vector2 releasePosition = Vector2.zero;
    private Vector2 pointerOneDownPosition = Vector2.zero;
    private Vector2 pointerTwoDownPosition = Vector2.zero;
    private Vector2 pointerOneDragPosition = Vector2.zero;
    private Vector2 pointerTwoDragPosition = Vector2.zero;

    /// <summary>
    /// Set by OnDrag and by pinching; while true, clicks, single clicks and double clicks are
    /// ignored.
    /// </summary>
    private bool isDrag;
    /// <summary>
    /// True while two fingers are down, so that the drag end a pinch produces does not turn the
    /// page.
    /// </summary>
    private bool isZoom;
    private bool initOver;

    private const float MINSCALE = 1;
    private const float MAXSCALE = 3;
    /// <summary>
    /// Change in finger distance, in pixels, that adds 1.0 to the scale; fingers moving 50 px
    /// further apart add 0.5.
    /// </summary>
    private const float DRAGZOOMSPEED = 100;

    /// <summary>
    /// Sets the texture before storing id and setting initOver, so Update starts handling touches
    /// only for a filled slot.
    /// </summary>
    public void InitItem(BrowseMode bm, int index, Texture2D thumbnail)
    {
        SetTexture2D(bm, thumbnail);
        id = index;
        initOver = true;
        itemScrollRect = GetComponent<ScrollRect>();
    }

    /// <summary>
    /// Sizes the slot to the given viewport size and finds the owning view.
    /// </summary>
    public void SetScale(Vector2 size)
    {
        itemRect = GetComponent<RectTransform>();
        itemRect.sizeDelta = size;
        
        browseModeView = GetComponentInParent<BrowsingModeView>();
    }

    /// <summary>
    /// Texture source is chosen in order: the entry's ready texture, then the thumbnail argument,
    /// else an asynchronous load from paths built from bm.basicCom. The 1f factor forces float
    /// division, e.g. 1920 by 1080 gives about 1.78, which FitInParent uses to fit the image inside
    /// the slot.
    /// </summary>
    private void SetTexture2D(BrowseMode bm,Texture2D thumbnail=null)
    {
        var aspectRatioFitter = UITools.AddMissingComponent<AspectRatioFitter>(rawImage.gameObject);
        aspectRatioFitter.aspectMode = AspectRatioFitter.AspectMode.FitInParent;
        rawImageRect = rawImage.GetComponent<RectTransform>();
        if (bm.zalrerenTex != null)
        {
            rawImage.texture = bm.zalrerenTex.texture;
            aspectRatioFitter.aspectRatio = 1f * bm.zalrerenTex.width / bm.zalrerenTex.height;
        }else if (thumbnail != null)
        {
            rawImage.texture = thumbnail;
            aspectRatioFitter.aspectRatio = 1f * thumbnail.width / thumbnail.height;
        }
        else
        {
            // In the load callback the ratio comes from the component's declared width when it is
            // above 0, else from the loaded texture; if neither exists the previous ratio stays.
            UITools.AddMissingComponent<ImageLoadVisible>(rawImage.gameObject).Add(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(bm.basicCom, true)), CommFun.CommFuns.GetUrlForFileName(bm.basicCom.storage_path), (texture) =>
            {
                if (texture == null)
                {
                    Debug.Log("该组件不是图片不能被展示！");
                }
                if (bm.basicCom != null && bm.basicCom.width > 0)
                {
                    aspectRatioFitter.aspectRatio = 1f * bm.basicCom.width / bm.basicCom.height;
                }
                else if (texture != null)
                {
                    aspectRatioFitter.aspectRatio = 1f * texture.width / texture.height;
                }
            }, true, false, false);
        }
    }

    /// 鼠标滑轮操作放大缩小
    public void OnScroll(PointerEventData eventData)
    {
        // Each wheel step of 1 changes the scale by 0.1, e.g. 2.95 plus one step gives 3.05,
        // clamped to 3. isNormal is not updated here but on the next pointer down.
        if (eventData.scrollDelta.y != 0)
        {
            SetRawPivot(eventData.position);
            currentScale += 0.1f * eventData.scrollDelta.y;
            currentScale = Mathf.Clamp(currentScale, MINSCALE, MAXSCALE);
            rawImageRect.localScale = Vector3.one * currentScale;
        }
    }

    ///单双击操作
    public void OnPointerClick(PointerEventData eventData)
    {
        // A click that ends a drag is dropped.
        if (isDrag)
        {
            return;
        }
        _2ndClickTime = Time.realtimeSinceStartup;
        // A second click within INTERVAL of the stored first click counts as a double click. The
        // early return leaves _1stClickTime at the first click, so a third click still within
        // INTERVAL of it also counts as a double click.
        if ((_2ndClickTime - _1stClickTime) < INTERVAL)  ///生成双击操作
        {
            if (tween != null)
            {
                tween.Kill();
            }
            DoubleClick(eventData);
            return;
        }
        else
        {
            // A single click only takes effect after INTERVAL, so that a second click can still
            // cancel it.
            tween = DOVirtual.DelayedCall(INTERVAL, () => { SingleClick(); });
        }
        _1stClickTime = _2ndClickTime;
        
    }

    /// <summary>
    /// isDrag is checked again because a drag may have started during the delay; the info panel's
    /// visibility is flipped.
    /// </summary>
    private void SingleClick()
    {
        if (isDrag)
        {
            return;
        }
        browseModeView.infoWin.ShowInfo(!browseModeView.infoWin.gameObject.activeSelf);
    }

    /// <summary>
    /// Zoom is animated over 0.2 s, and isNormal and currentScale change only on completion, so a
    /// click during the animation still sees the old state. Zooming out also tweens the pivot back
    /// to the centre once the scale reaches 1.
    /// </summary>
    private void DoubleClick(PointerEventData eventData)
    {
        if (isDrag)
        {
            return;
        }
        browseModeView.infoWin.ShowInfo(false);
        if (isNormal)
        {
            SetRawPivot(eventData.position);
            rawImageRect.DOScale(Vector3.one * 3,0.2f).SetEase(Ease.Linear).OnComplete(()=> {
                isNormal = false;
                currentScale = 3;
            });        
        }
        else
        {
            rawImageRect.DOScale(Vector3.one * 1, 0.2f).SetEase(Ease.Linear).OnComplete(() => {
                isNormal = true;
                currentScale = 1;
                rawImageRect.DOPivot(Vector2.one * 0.5f, 0.1f);
            });
            
        }
    }

    private void SetRawPivot(Vector2 inputPosition)
    {
    }

    /// <summary>
    /// isNormal is true only when currentScale is exactly 1, the value the clamp and the reset
    /// assign.
    /// </summary>
    private void GetPictureState()
    {
        if (currentScale == 1)
        {
            isNormal = true;
        }
        else
        {
            isNormal = false;
        }
    }

    /// <summary>
    /// Tweens the image back to a centred pivot, zero offset and scale 1 after a page change;
    /// currentScale is set at once, before the tweens finish.
    /// </summary>
    private void InitState()
    {
        rawImageRect.DOPivot(Vector2.one * 0.5f, 0.1f);
        rawImageRect.DOAnchorPos(Vector2.zero, 0.2f);
        rawImageRect.DOScale(Vector3.one, 0.2f);
        currentScale = 1;
    }

    /// <summary>
    /// Vertical scrolling is on only when the scaled image exceeds the viewport on either axis,
    /// e.g. 1000x800 at scale 1.5 gives 1500x1200, which is wider than a 1080 px viewport.
    /// </summary>
    private void SetScrollRect()
    {
        Vector2 size = rawImageRect.rect.size * currentScale;
        Vector2 view = browseModeView.scrollRect.viewport.rect.size;
        if (size.y <= view.y && size.x <= view.x)
        {
            itemScrollRect.vertical = false;
        }
        else
        {
            itemScrollRect.vertical = true;
        }
    }

    /// <summary>
    /// Records the press for OnEndDrag and refreshes the zoom state first; with two touches on
    /// mobile it also seeds the pinch baseline.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        GetPictureState();
        SetScrollRect();
        pressedTime = Time.realtimeSinceStartup;
        pressedPosition = eventData.position;

        if (Application.isMobilePlatform)
        {
            if (Input.touchCount == 2)
            {
                pointerOneDownPosition = Input.touches[0].position;
                pointerTwoDownPosition = Input.touches[1].position;
            }
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
    }

    /// <summary>
    /// Pinch zoom runs here from raw touches because a two-finger gesture arrives as separate
    /// pointer events.
    /// </summary>
    private void Update()
    {
        if (!initOver)
        {
            return;
        }
        if (id != browseModeView.currentIndex)
        {
            return;
        }
        if (Application.isMobilePlatform)
        {
            if (Input.touchCount == 2)
            {
                // A pinch hides the info panel and marks the gesture as a drag and a zoom, which
                // blocks clicks and stops OnEndDrag from paging.
                browseModeView.infoWin.ShowInfo(false);

                isDrag = true;
                isZoom = true;

                GetPictureState();

                // When both fingers touch down in the same frame, the baseline restarts from their
                // positions.
                if (Input.touches[0].phase == TouchPhase.Began && Input.touches[1].phase == TouchPhase.Began)
                {
                    pointerOneDownPosition = Input.touches[0].position;
                    pointerTwoDownPosition = Input.touches[1].position;
                }
                pointerOneDragPosition = Input.touches[0].position;
                pointerTwoDragPosition = Input.touches[1].position;
                // The multiplication is component-wise; the zoom step is skipped only when that
                // product is the zero vector.
                if (pointerOneDragPosition * pointerTwoDragPosition != Vector2.zero)
                {
                    // The scale grows by the change in finger distance over DRAGZOOMSPEED, e.g. a
                    // distance of 300 becoming 400 adds 1.0. The baseline then moves to the
                    // current positions, so each frame adds only its own change.
                    float oldDistance = (pointerTwoDownPosition - pointerOneDownPosition).magnitude;
                    float disX = ((pointerTwoDragPosition - pointerOneDragPosition).magnitude - oldDistance) / DRAGZOOMSPEED;
                    if (disX > 0)
                    {
                        SetRawPivot((pointerOneDownPosition + pointerTwoDownPosition) / 2);
                    }
                    currentScale += disX;
                    currentScale = Mathf.Clamp(currentScale, MINSCALE, MAXSCALE);
                    rawImageRect.localScale = Vector3.one * currentScale;
                    pointerOneDownPosition = pointerOneDragPosition;
                    pointerTwoDownPosition = pointerTwoDragPosition;
                }
                if (Input.touches[0].phase == TouchPhase.Ended || Input.touches[1].phase == TouchPhase.Ended ||
                    Input.touches[0].phase == TouchPhase.Canceled || Input.touches[1].phase == TouchPhase.Canceled)
                {
                    tween.Kill();
                    return;
                }
            }
            else
            {
                // Fewer than two touches clears both pinch flags.
                isZoom = false;
                isDrag = false;
            }
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
    }

    /// <summary>
    /// Any drag movement marks the gesture as a drag, so clicks are ignored until OnEndDrag.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        isDrag = true;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        isDrag = false;
        // isDrag was cleared above, but the rest of the handler, including the tween kill and the
        // pinch reset, is skipped.
        if (isZoom)
        {
            return;
        }

        releaseTime = Time.realtimeSinceStartup;
        releasePosition = eventData.position;
        // A positive value means the pointer moved right, which DecideNextStep treats as going to
        // the previous entry.
        float disX = releasePosition.x - pressedPosition.x;
        var rect = rawImageRect.rect;
        Vector2 size = rect.size * currentScale;
        Vector2 view = browseModeView.scrollRect.viewport.rect.size;
        if (size.x <= view.x)
        {
            // A flick lasts at most 0.25 s and its horizontal travel is more than three times its
            // vertical travel. For 80 px right and 20 px up, 60 is less than 80, so selfDis
            // becomes +300. That passes DISTANCE 200, so a short fast swipe still pages.
            if (releaseTime - pressedTime <= 0.25f)
            {
                // The strict comparison is false when disX is 0, so the sign division below never
                // divides by zero.
                if ((Math.Abs(releasePosition.y - pressedPosition.y) * 3 < Math.Abs(disX)))
                {
                    float selfDis = 200 * 1.5f * disX / Math.Abs(disX);
                    if (browseModeView.DecideNextStep(selfDis))
                    {
                        InitState();
                    }
                }
            }
            else
            {
                // A slow drag pages only when its own horizontal distance exceeds DISTANCE;
                // otherwise the view snaps back to the current entry.
                if ((browseModeView.DecideNextStep(disX)))
                {
                    InitState();
                }
            }
        }
        else
        {
            var pivot = rawImageRect.pivot;
            // The overhang beyond the viewport is split by the pivot. With a width of 3000, a
            // viewport of 1000 and pivot 0.5, leftOver is 1000 and rightOver is -1000. Paging is
            // then considered only when posX is below -1200 or above 1200.
            float leftOver = (size.x - view.x) * pivot.x;
            float rightOver = (size.x - view.x) * (pivot.x-1);
            float posX = rawImageRect.anchoredPosition.x;
            if (posX - rightOver < -200)
            {
                if ((browseModeView.DecideNextStep(disX)))
                {
                    InitState();
                }
            }
            if (posX - leftOver > 200)
            {
                if ((browseModeView.DecideNextStep(disX)))
                {
                    InitState();
                }
            }
        }

        // The pinch positions are cleared so that the next gesture builds its baseline afresh.
        tween.Kill();
        pointerOneDownPosition = Vector2.zero;
        pointerTwoDownPosition = Vector2.zero;
        pointerOneDragPosition = Vector2.zero;
        pointerTwoDragPosition = Vector2.zero;
    }
}
