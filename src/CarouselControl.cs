/*
 * Cycles through the CarouseItem children of a ScrollRect's content, one page at a time. Init
 * activates the object, Reset collects and initialises the pages, and Carousel starts the first
 * page entering. Each finished entry calls OnComplete. That call reports the index, records the
 * page as current and advances the index with wrap-around. After stayTime seconds it calls
 * Carousel again, which exits the current page and enters the next.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

public class CarouselControl : MonoBehaviour
{
    public enum Direction
    {
        LeftToRight,
        RightToLeft,
        BottomToTop,
        TopToBottom
    }

    [Header("轮播的方向")] public Direction direction;

    public Ease ease = Ease.Linear;

    [Header("进入动画时间")] public float enterTime = 1;

    [Header("退出动画时间")] public float exitTime = 1;

    [Header("中间等待时间")] public float stayTime = 3;

    private List<CarouseItem> carouseItems = new List<CarouseItem>();

    private ScrollRect scrollRect;

    private RectTransform rectCarousel;

    private RectTransform thisRect;

    private CarouseItem currentCarouseItem;

    private int current;

    private bool isActive = true;

    public Action<int> EVT_Complete;

    protected void Awake()
    {
    }


    /// <summary>
    /// 初始化信息
    /// </summary>
    public void Init()
    {
        this.gameObject.SetActive(true);
        this.Reset();
        this.Carousel();
    }

    /// <summary>
    /// 重置信息
    /// </summary>
    public void Reset()
    {
        rectCarousel = GetComponent<RectTransform>();
        thisRect = transform as RectTransform;
        // Centres the pivot while leaving the rect where it is on screen, so page offsets can be
        // measured from the middle.
        ChangePivot(0.5f, 0.5f, rectCarousel);
        rectCarousel.sizeDelta = new Vector2(thisRect.rect.width, thisRect.rect.height);
        scrollRect = gameObject.GetComponentInChildren<ScrollRect>();

        // The list overload refills carouseItems and includes inactive children, so calling Reset
        // again does not add duplicate entries.
        scrollRect.content.GetComponentsInChildren(true, carouseItems);
        for (int i = 0; i < carouseItems.Count; i++)
        {
            carouseItems[i].Init(this);
        }
    }


    private void Carousel()
    {
        // With a single page the index wraps back to the page already shown, so cycling stops
        // after the first entry. With no pages, indexing carouseItems throws
        // ArgumentOutOfRangeException.
        if (currentCarouseItem == carouseItems[current])
        {
            return;
        }

        if (currentCarouseItem != null)
        {
            currentCarouseItem.Exit();
        }

        carouseItems[current].Enter();
    }

    public void OnComplete()
    {
        if (EVT_Complete != null)
        {
            EVT_Complete(current);
        }

        currentCarouseItem = carouseItems[current];
        // With three pages the index runs 0, 1, 2, 0 and so on.
        current += 1;
        if (current >= carouseItems.Count)
        {
            current = 0;
        }

        // The wait is a coroutine on this object, so deactivating the object stops the cycle.
        StartCoroutine(WaitCarousel(stayTime, Carousel));
    }

    IEnumerator WaitCarousel(float waitTime, Action callBack)
    {
        yield return new WaitForSeconds(waitTime);
        callBack();
    }

    /// <summary>
    /// Moves the pivot without moving the rect on screen by shifting localPosition by the pivot
    /// change times the size. For example, a 200x100 rect moving from pivot (0,0) to (0.5,0.5)
    /// shifts by (100,50).
    /// </summary>
    public static void ChangePivot(float pivotX, float pivotY, RectTransform rectTransform)
    {
        var pivot = rectTransform.pivot;
        rectTransform.pivot = new Vector2(pivotX, pivotY);
        rectTransform.localPosition +=
            new Vector3(rectTransform.rect.width * (rectTransform.pivot - pivot).x,
                rectTransform.rect.height * (rectTransform.pivot - pivot).y);
    }
}
