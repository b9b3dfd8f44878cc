/*
 * A horizontal photo pager that shows a list of RenderTask items using only three reusable
 * PhotosItemCtl cells: previous, current and next. Open makes the scroll content one viewport
 * width per photo and jumps to the starting index. On pointer release, the handlers decide whether
 * the gesture goes back, forward or snaps back. GoToLast and GoToNext rotate the three cell
 * references, tween the content and then rebind the cells in SetCurrent. The ScrollRect is enabled
 * only between pointer down and up. IsActivate switches gesture handling off, which PhotosItemCtl
 * does while an image is zoomed.
 */
using System.Collections.Generic;
using CommFun;
using DG.Tweening;
using BelraDor;
using ZalreRen;
using NPOI.POIFS.FileSystem;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.XR.ARFoundation;

public class PhotosCtl : MonoBehaviour, IDragHandler, IEventSystemHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    public ScrollRect scrollRect;
    [HideInInspector]
    public RectTransform rectTran;
    RectTransform rectScroll;
    public GameObject objPanoramaHint;
    public GameObject objSetCover;
    public PhotosItemCtl lastPicture;
    public PhotosItemCtl currentPicture;
    public PhotosItemCtl nextPicture;
    PhotosItemCtl middlePicTure;
    public int allNum;
    public int currentID = 0;
    private float Interval = 0.5f;
    Vector2 downPoint;
    Vector2 upPoint;
    Vector2 endDrag;
    Tweener tweener;//滑动后自动补齐当前选择的子物体
    public List<RenderTask> photos = new List<RenderTask>();
    /// <summary>
    /// When false, the pointer down and pointer up handlers return at once, so no page change
    /// happens.
    /// </summary>
    private bool isAction = true;
    public bool IsActivate
    {
        get
        {
            return isAction;
        }
        set
        {
            isAction = value;
            scrollRect.enabled = isAction;
        }
    }
    bool isDrag;
    float firstClicked = 0;
    float secondClicked = 0;
    public void Open(List<RenderTask> _renderTasks, System.Action<PhotosItemCtl> _OnClick_Act = null, int _currentID = 0)
    {
        OnClick_Act = _OnClick_Act;
        // With an empty list only the click callback is stored, and the panel keeps its previous
        // state.
        if (_renderTasks.Count < 1)
            return;
        photos = _renderTasks;
        allNum = photos.Count;
        this.scrollRect = this.GetComponent<ScrollRect>();
        this.scrollRect.enabled = false;
        rectTran = this.transform as RectTransform;
        rectScroll = this.scrollRect.transform as RectTransform;
        lastPicture.Init(rectScroll.rect.size);
        currentPicture.Init(rectScroll.rect.size);
        nextPicture.Init(rectScroll.rect.size);
        this.gameObject.SetActive(true);
        // A starting index past the end falls back to the first photo.
        if(_renderTasks.Count <= _currentID)
        {
            _currentID = 0;
        }
        currentID = _currentID;
        // The content is as wide as all photos side by side. For example, a 1000 px viewport with
        // 5 photos gives 5000 px.
        scrollRect.content.sizeDelta = new Vector2(rectScroll.rect.width * _renderTasks.Count, rectScroll.rect.height);
        GoToCurrent(true);
    }
    public void Close()
    {
        Debug.Log("关闭窗口！");
        this.gameObject.SetActive(false);
    }
    void GoToCurrent(bool immediate = false)
    {
        if (immediate)
        {
            SetCurrent();
            return;
        }
        // Uses the same offset that SetCurrent applies. For example, with width 1000 and currentID
        // 2, the target is -500 - 2000 = -2500.
        float target = -rectScroll.rect.width / 2 - rectScroll.rect.width * currentID;
        // After the 0.1 s slide, SetCurrent rebinds the cells and sets the exact position.
        tweener = scrollRect.content.DOAnchorPosX(target, 0.1f).SetEase(Ease.Linear).OnComplete(() => { SetCurrent(); });
    }
    void SetCurrent()
    {

        // The bounds checks skip neighbours that do not exist at either end. Those cells keep
        // their old task but are hidden further down.
        if (currentID < allNum && currentID >= 0)
        {
            // SetPicture returns early for a task it already shows, so after a rotation only cells
            // whose task changed are reloaded.
            currentPicture.SetPicture(null, photos[currentID]);
        }
        if (currentID - 1 < allNum && currentID - 1 >= 0)
        {
            lastPicture.SetPicture(null, photos[currentID - 1]);
        }
        if (currentID + 1 < allNum && currentID + 1 >= 0)
        {
            nextPicture.SetPicture(null, photos[currentID + 1]);
        }
        scrollRect.content.anchoredPosition = new Vector2(-rectScroll.rect.width / 2 - rectScroll.rect.width * currentID, 0);
        // Each cell sits at width times its index inside the content, which puts the current cell
        // under the viewport after the content offset above.
        lastPicture.rectTran.anchoredPosition = new Vector2(rectScroll.rect.width * (currentID - 1), 0);
        currentPicture.rectTran.anchoredPosition = new Vector2(rectScroll.rect.width * (currentID), 0);
        nextPicture.rectTran.anchoredPosition = new Vector2(rectScroll.rect.width * (currentID + 1), 0);
        // The previous cell is hidden on the first photo and the next cell on the last.
        lastPicture.gameObject.SetActive(currentID != 0);
        currentPicture.gameObject.SetActive(true);
        nextPicture.gameObject.SetActive(currentID != allNum - 1);
        // A render_type of 2 shows the panorama hint in place of the cover control.
        objPanoramaHint.gameObject.SetActive(photos[currentID].render_type == 2);
        objSetCover.gameObject.SetActive(photos[currentID].render_type != 2);

        textAll.text = photos.Count.ToString();
        textCurrent.text = (currentID + 1).ToString();

    }

    public Text textAll;
    public Text textCurrent;
    void GoToLast()
    {
        if (currentID > 0)
        {
            currentID -= 1;
            // The cell now showing the previous photo becomes current and keeps its picture. The
            // old current cell becomes next. The old next cell is recycled as the new previous
            // cell and reloaded in SetCurrent.
            middlePicTure = currentPicture;
            currentPicture = lastPicture;
            lastPicture = nextPicture;
            nextPicture = middlePicTure;
        }

        // Also runs when already on the first photo, so the content slides back into place.
        GoToCurrent(false);
    }

    void GoToNext()
    {
        if (currentID < allNum - 1)
        {
            // Mirror of GoToLast: the old previous cell is recycled as the new next cell.
            currentID += 1;
            middlePicTure = currentPicture;
            currentPicture = nextPicture;
            nextPicture = lastPicture;
            lastPicture = middlePicTure;
        }

        GoToCurrent(false);
    }

    /// <summary> 接口方法 拖拽事件  </summary>
    public void OnDrag(PointerEventData eventData)
    {
        isDrag = true;
        // Only the last frame's delta is kept, and OnPointerUp uses its sign as the flick
        // direction.
        endDrag = eventData.delta;
    }


    /// <summary> 接口方法  指针点击事件  </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        // A press that moved is not treated as a tap. For any tap, the current cell is passed to
        // OnClick_Act.
        if (!isDrag)
        {
            secondClicked = Time.realtimeSinceStartup;
            // A second tap within Interval (0.5 s) of the recorded first tap does not reset
            // firstClicked.
            if (secondClicked - firstClicked < Interval)
            {
                if (tween != null)
                {
                    tween.Kill();
                }
            }
            else
            {
                firstClicked = secondClicked;
            }
            if (photos.Count > currentID)
            {
                Debug.Log("点击！");
                OnClick_Act?.Invoke(currentPicture);
            }
        }
    }
    private System.Action<PhotosItemCtl> OnClick_Act;
    Tween tween;


    /// <summary> 接口方法  指针放下事件  </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        isDrag = false;
        if (!isAction)
            return;
        if (tweener != null)
        {
            // Stops any running snap tween so the drag continues from where the content is now.
            tweener.Kill();
        }
        // Enabling the ScrollRect only while the pointer is down means the content follows the
        // finger only during a gesture.
        scrollRect.enabled = true;
        downPoint = eventData.position;
    }

    /// <summary> 接口方法  指针抬起事件  </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (!isAction)
            return;
        scrollRect.enabled = false;
        upPoint = eventData.position;
        // A flick needs a last-frame delta over 10 px and an overall movement over 10 px. A
        // positive delta, meaning the finger moved right, goes to the previous photo. For example,
        // down at x 500, up at x 380 with a last delta of -15 goes to the next photo.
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
        }
        else
        {
            // Without a flick, the drag must be longer than half the screen width. On a 1080 px
            // screen, moving +600 goes back, while moving +300 snaps back to the current photo.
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
                GoToCurrent(false);
            }
        }
    }
}
