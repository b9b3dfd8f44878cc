/*
 * Swipeable image browser over the static AlbumView.albumImages. It uses only three PictureItemCtl
 * pages, which are rotated and repositioned as the current index moves. The ScrollRect content is
 * one viewport width per image, and SetCurrent places the content and the three pages so the
 * current image fills the view. Pointer events choose between snapping back, moving by one image,
 * a delayed single-click action and a double-click zoom. Init sets the start index and the
 * callbacks, and the index callback fires each time a page settles.
 */
using System;
using DG.Tweening;
using ZalreRen;
using BelraDor;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PictrueBrowseCtl : MonoBehaviour,
     IDragHandler,
    IPointerDownHandler,
    IPointerUpHandler,
    IPointerClickHandler
{

    #region 控件
    public ScrollRect scrollRect;
    private RectTransform rectScroll;

    public PictureItemCtl lastPicture;

    public PictureItemCtl currentPicture;

    public PictureItemCtl nextPicture;
    /// <summary>
    /// Temporary holder used while rotating the three page references.
    /// </summary>
    private PictureItemCtl middlePicTure;
    #endregion

    #region 逻辑
    public int currentID;
    private Vector2 downPoint;
    private Vector2 upPoint;
    /// <summary>
    /// The last drag delta, used on release as the flick velocity.
    /// </summary>
    private Vector2 endDrag;
    private Tweener tweener;

    private bool isDrag = false;
    #endregion

    public void Awake()
    {
        // thisRect is set here because it is hidden from the Inspector.
        thisRect = GetComponent<RectTransform>();
    }

    public void Open()
    {
        InitConfig();
    }
    /// <summary>
    /// 初始化配置
    /// </summary>
    public void InitConfig()
    {
        // Each page is sized to the scroll viewport so that one image fills the visible area.
        rectScroll = scrollRect.GetComponent<RectTransform>();
        lastPicture.Init(rectScroll.rect.size);
        currentPicture.Init(rectScroll.rect.size);
        nextPicture.Init(rectScroll.rect.size);
        if (AlbumView.albumImages != null)
        {
            scrollRect.content.sizeDelta = new Vector2(rectScroll.rect.width * AlbumView.albumImages.Count, rectScroll.rect.height);
            GoToCurrent(true);
        }
    }

    /// <summary>
    /// 初始化加载
    /// </summary>
    /// <param name="defaultID">默认示例图片</param>
    public void Init( int defaultID = 0,Action<int> _CallBack = null,Action _ActOnclik = null)
    {
        // With no images, the callbacks and index are left unchanged.
        if (AlbumView.albumImages.Count < 1)
        {
            return;
        }

        CallBack = _CallBack;
        ActOnClik = _ActOnclik;
        currentID = defaultID;
        // The start index is clamped into range: with 5 images, 7 becomes 4 and -1 becomes 0.
        if (currentID >= AlbumView.albumImages.Count)
        {
            currentID = AlbumView.albumImages.Count - 1;
        }
        if (currentID < 0)
        {
            currentID = 0;
        }
        // rectScroll is set in InitConfig, so Open must run before Init. The content width is the
        // viewport width times the image count, for example 1080 × 5 = 5400.
        scrollRect.content.sizeDelta = new Vector2(rectScroll.rect.width * AlbumView.albumImages.Count, rectScroll.rect.height);
        GoToCurrent(true);

    }
    #region 动画

    private void GoToCurrent(bool immediate = false)
    {
        if (immediate)
        {
            SetCurrent();
            return;
        }

        // This is the content x that centres page currentID. With a view 1080 wide and index 2 it
        // is -540 - 2160 = -2700. SetCurrent runs when the 0.1 s tween completes.
        float desX = -rectScroll.rect.width / 2 - rectScroll.rect.width * currentID;

        tweener = scrollRect.content.DOAnchorPosX(desX, 0.1f).SetEase(Ease.Linear).OnComplete(() =>
        {
            SetCurrent();
        });
    }


    void SetCurrent()
    {
        // Each page is loaded only when its index is in range, and out-of-range neighbours are
        // hidden further down.
        if (currentID < AlbumView.albumImages.Count && currentID >= 0)
        {
            currentPicture.SetPicture(null, AlbumView.albumImages[currentID]);
        }

        if (currentID -1  < AlbumView.albumImages.Count && currentID - 1 >= 0)
        {
            lastPicture.SetPicture(null, AlbumView.albumImages[currentID - 1]);
        }

        if (currentID + 1 < AlbumView.albumImages.Count && currentID + 1 >= 0)
        {
            nextPicture.SetPicture(null, AlbumView.albumImages[currentID + 1]);
        }


        scrollRect.content.anchoredPosition = new Vector2(-rectScroll.rect.width / 2 - rectScroll.rect.width * currentID, 0);
        // Pages sit at multiples of the viewport width, so the page for index i lines up with the
        // content offset for i.
        lastPicture.rectTran.anchoredPosition = new Vector2(rectScroll.rect.width * (currentID - 1), 0);
        currentPicture.rectTran.anchoredPosition = new Vector2(rectScroll.rect.width * (currentID), 0);
        nextPicture.rectTran.anchoredPosition = new Vector2(rectScroll.rect.width * (currentID + 1), 0);

        lastPicture.gameObject.SetActive(currentID != 0);
        currentPicture.gameObject.SetActive(true);
        nextPicture.gameObject.SetActive(currentID != AlbumView.albumImages.Count - 1);


        // CallBack receives the index after every settle, including immediate ones.
        if (CallBack != null)
        {
            CallBack(currentID);
        }

    }
    #endregion

    #region 允许操作图片


    private bool isActivate = true;
    public bool IsActivate
    {
        get
        {
            return isActivate;
        }
        set
        {
            isActivate = value;
            // Disabling the ScrollRect stops dragging, and OnPointerUp ignores releases while the
            // control is inactive.
            scrollRect.enabled = isActivate;
        }

    }

    #endregion

    #region 触摸事件
    private float Interval = 0.5f;
    private float firstClicked;
    private float secondClicked;
    private Tween tween;
    [HideInInspector]
    public RectTransform thisRect;
    private Action<int> CallBack;
    private Action ActOnClik;
    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicks that end a drag are ignored.
        if (!isDrag)
        {
            secondClicked = Time.realtimeSinceStartup;
            // A second click within 0.5 s cancels the pending single-click action and zooms the
            // current picture at the click point.
            if ((secondClicked - firstClicked) < Interval)
            {
                if (tween != null)
                {
                    tween.Kill();
                }

                currentPicture.ZoomTexture(eventData);
                return;
            }
            firstClicked = secondClicked;
            // The single-click action fires only after 0.5 s pass without a second click.
            tween = DOVirtual.DelayedCall(0.5f, () =>
            {
                if (ActOnClik != null)
                {
                    ActOnClik();
                }
            });

        }

    }

    public void GoTo(int num)
    {
        if (num == currentID)
        {
            return;
        }

        if (num < AlbumView.albumImages.Count && num >= 0)
        {
            currentID = num;
            // The pages rotate in the same order as in GoToNext. SetCurrent then reloads all three
            // for the new index, so a jump works in either direction.
            middlePicTure = currentPicture;
            currentPicture = nextPicture;
            nextPicture = lastPicture;
            lastPicture = middlePicTure;
            GoToCurrent(true);
        }
    }

    //返回上一个
    private void GoToLast()
    {
        // At the first image no rotation happens, but GoToCurrent still animates the content back
        // into place; GoToNext does the same at the last image.
        if (currentID > 0)
        {
            currentID--;

            middlePicTure = currentPicture;
            currentPicture = lastPicture;
            lastPicture = nextPicture;
            nextPicture = middlePicTure;
        }
        GoToCurrent();
    }

    //进入下一个
    private void GoToNext()
    {
        if (currentID < AlbumView.albumImages.Count - 1)
        {
            currentID++;
            middlePicTure = currentPicture;
            currentPicture = nextPicture;
            nextPicture = lastPicture;
            lastPicture = middlePicTure;
        }
        GoToCurrent();
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        isDrag = false;
        if (tweener != null)
        {
            // Kill(true) completes a running page tween first, so its SetCurrent runs before the
            // new touch is handled.
            tweener.Kill(true);
        }
        downPoint = eventData.position;
    }

    public void OnPointerUp(PointerEventData eventData)
    {

        if (!IsActivate)
        {
            return;
        }

        if (!isDrag)
        {
            return;
        }

        upPoint = eventData.position;

        // This is a flick: both the last drag delta and the total movement exceed 10 px. A
        // positive delta, moving right, goes back one image, and any other delta goes forward.
        if (Mathf.Abs(endDrag.x) > 10 && Mathf.Abs(upPoint.x - downPoint.x) > 10)
        {
            if (endDrag.x > 10)
            {
                GoToLast();
            }
            else
            {
                GoToNext();
            }
            return;
        }

        // Without a flick, only a drag past half the screen width changes the image. On a 1080 px
        // screen, a 600 px drag to the right goes back, and shorter drags snap back.
        if (Mathf.Abs(upPoint.x - downPoint.x) > Screen.width / 2f)
        {
            if (upPoint.x - downPoint.x > Screen.width / 2f)
            {
                GoToLast();
            }
            else
            {
                GoToNext();
            }
        }
        else
        {
            GoToCurrent();
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        isDrag = true;
        endDrag = eventData.delta;
    }

    #endregion

}
