/*
 * Paged image viewer that reuses three BrowseItemCtrl slots, previous, current and next, over a
 * list of BrowseMode entries. OnOpen reads the viewport size and sizes the slots; it must run
 * before Init, because Init makes the scroll content one viewport wide per entry and SetTexture
 * places the slots from that size. When a drag ends, an item calls DecideNextStep. That call moves
 * currentIndex and rotates the slot references so the current entry is always in faceItem.
 * GoToIndex then tweens the content and refills and repositions the slots.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ZalreRen;
using CommFun;
public class BrowsingModeView : UIBase
{
    public ScrollRect scrollRect;
    public Button closeButton;
    
    public BrowseItemCtrl lastItem;
    public BrowseItemCtrl faceItem;
    public BrowseItemCtrl nextItem;
    private BrowseItemCtrl tempItem;
    private Texture2D thumbnail;
    public ItemInformation infoWin;

    private int itemCount = 0;
    /// <summary>
    /// Read by every slot's Update so that only the slot holding this index handles pinches.
    /// </summary>
    [NonSerialized]
    public int currentIndex = 0;
    /// <summary>
    /// Horizontal drag distance, in pixels, that a drag must exceed to turn the page.
    /// </summary>
    public const float DISTANCE = 200;
    private Vector2 viewSize = Vector2.zero;
    private List<BrowseMode> itemsList = new List<BrowseMode>();
    /// <summary>
    /// The first GoToIndex places the content at once without a tween; later calls animate.
    /// </summary>
    private bool isInit = true;

    private void Start()
    {
        closeButton.onClick.AddListener(Close);
    }
    private void Close()
    {
        UIMgr.Instance.Close(nameof(BrowsingModeView));
    }


    public override void OnOpen()
    {
        viewSize = scrollRect.viewport.rect.size;
        lastItem.SetScale(viewSize);
        faceItem.SetScale(viewSize);
        nextItem.SetScale(viewSize);
    }

    /// <summary>
    /// The list needs at least one texture, because the first one is read as the initial thumbnail.
    /// </summary>
    public void Init(List<ZalrerenTexture2D> list)
    {
        List<BrowseMode> fileBrowse=new List<BrowseMode>();
        foreach (var item in list)
        {
             fileBrowse.Add(new BrowseMode(item));
        }
        Init(fileBrowse,0, fileBrowse[0].zalrerenTex.texture);
    }

    /// <summary>
    /// The face slot shows the given texture at once. SetTexture then fills every slot from its
    /// entry with a null thumbnail. With 5 entries and a 1080 px viewport, the content becomes 5400
    /// wide.
    /// </summary>
    public void Init(List<BrowseMode> list,int index,Texture2D texture)
    {
        this.itemsList = list;
        this.currentIndex = index;
        itemCount = itemsList.Count;
        this.thumbnail = texture;
        scrollRect.content.sizeDelta = new Vector2(viewSize.x * itemCount, viewSize.y);
        faceItem.rawImage.texture = texture;
        
        GoToIndex();
    }
    

    private Tweener tweener;
    private void GoToIndex()
    {
        infoWin.ShowInfo(false);
        if (isInit)
        {
            SetTexture();
            isInit = false;
        }
        else
        {
            // For index 2 and a 1080 px viewport, the content slides to x = -2160 over 0.1 s, and
            // the slots are refilled only after that.
            float distance = -viewSize.x * currentIndex;
            tweener = scrollRect.content.DOAnchorPosX(distance, 0.1f).OnComplete(() => {
                SetTexture();      
            });
        }    
    }

    private void SetTexture()
    {
        // Slots are filled only for indices in range; an out-of-range slot keeps its old image but
        // is hidden below.
        if (currentIndex - 1 >= 0 && currentIndex - 1 < itemCount)
        {
            lastItem.InitItem(itemsList[currentIndex - 1], currentIndex - 1, null);
        }
        if (currentIndex >= 0 && currentIndex < itemCount)
        {
            faceItem.InitItem(itemsList[currentIndex], currentIndex,null);
        }
        if (currentIndex >= 0 && currentIndex + 1 < itemCount)
        {
            nextItem.InitItem(itemsList[currentIndex + 1], currentIndex + 1, null);
        }
        // Slot i sits at viewSize.x * i inside the content, and the content is shifted by the
        // negative of the face slot's offset, so the face slot lines up with the viewport.
        scrollRect.content.anchoredPosition = new Vector2(-viewSize.x * currentIndex, 0);
        lastItem.GetComponent<RectTransform>().anchoredPosition = new Vector2(viewSize.x * (currentIndex - 1), 0);
        faceItem.GetComponent<RectTransform>().anchoredPosition = new Vector2(viewSize.x * currentIndex, 0);
        nextItem.GetComponent<RectTransform>().anchoredPosition = new Vector2(viewSize.x * (currentIndex + 1),0);
        lastItem.gameObject.SetActive(currentIndex!=0);
        faceItem.gameObject.SetActive(true);
        nextItem.gameObject.SetActive(currentIndex!=itemCount-1);

        infoWin.Init(itemsList[currentIndex]);
    }

    /// <summary>
    /// A positive distance goes to the previous entry and a negative one to the next. A magnitude
    /// of at most DISTANCE snaps back to the current entry. The result is true only when the index
    /// changed, which is when the calling item resets its zoom.
    /// </summary>
    public bool DecideNextStep(float distance)
    {
        infoWin.ShowInfo(false);
        bool isChange = false;
        if (Math.Abs(distance) > BrowsingModeView.DISTANCE)
        {
            if (distance > 0)
            {
                isChange = GoToLast();
            }
            else
            {
                isChange = GoToNext();
            }
        }
        else
        {
            GoToIndex();
            isChange = false;
        }
        return isChange;
    }

    /// <summary>
    /// The old previous slot becomes the face, the old face becomes next, and the old next becomes
    /// previous to be refilled. The slot already showing the previous image therefore becomes the
    /// face. At index 0 it only snaps back.
    /// </summary>
    public bool GoToLast()
    {     
        if (currentIndex > 0)
        {
            currentIndex--;
            tempItem = faceItem;
            faceItem = lastItem;
            lastItem = nextItem;
            nextItem = tempItem;
            GoToIndex();
            return true;
        }
        else
        {
            GoToIndex();
            return false;
        }
    }

    /// <summary>
    /// Mirrors GoToLast. The old next slot becomes the face, and at the last index it only snaps
    /// back.
    /// </summary>
    public bool GoToNext()
    {     
        if (currentIndex < itemCount - 1)
        {
            currentIndex++;
            tempItem = faceItem;
            faceItem = nextItem;
            nextItem = lastItem;
            lastItem = tempItem;
            GoToIndex();
            return true;
        }
        else
        {
            GoToIndex();
            return false;
        }
    }
}
