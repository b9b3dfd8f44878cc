/*
 * One page of a carousel run by CarouselControl. Init sizes the page to the carousel rect and
 * parks it one full width or height off-screen, on the side the carousel direction names. Enter
 * fades the page in while sliding it to the centre, then returns control to
 * CarouselControl.OnComplete. Exit fades it out while sliding it off the opposite side, then parks
 * it again. EVT_Enter and EVT_Exit fire before each animation, so listeners such as chart
 * animations start in step with the slide.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public class CarouseItem : MonoBehaviour
{
    public Action EVT_Enter;

    public Action EVT_Exit;

    private CarouselControl carouselCtl;

    private RectTransform rectCarousel;

    private RectTransform thisRect;

    private CanvasGroup cancasGroup;

    private Vector2 initPosition;


    public void Init(CarouselControl carousel)
    {
        cancasGroup = GetComponent<CanvasGroup>() ?? gameObject.AddComponent<CanvasGroup>();
        carouselCtl = carousel;
        rectCarousel = carousel.GetComponent<RectTransform>();
        thisRect = GetComponent<RectTransform>();
        InitPosition();
    }

    private void OnDestroy()
    {
        var image = thisRect.GetComponent<Image>();
        if (image != null)
        {
            image.sprite = null;
        }
    }

    private void InitPosition()
    {
        //重置位置
        thisRect.anchorMin = Vector2.one * 0.5f;
        thisRect.anchorMax = Vector2.one * 0.5f;
        thisRect.pivot = Vector2.one * 0.5f;
        //满足ScrollRect的rect大小
        thisRect.sizeDelta = new Vector2(rectCarousel.rect.width, rectCarousel.rect.height);
        switch (carouselCtl.direction)
        {
            case CarouselControl.Direction.BottomToTop:
                // For BottomToTop the page waits one height below the centre; a height of 400 puts
                // it at (0,-400).
                thisRect.anchoredPosition = new Vector2(0, -rectCarousel.rect.height);
                break;
            case CarouselControl.Direction.LeftToRight:
                thisRect.anchoredPosition = new Vector2(-rectCarousel.rect.width, 0);
                break;
            case CarouselControl.Direction.RightToLeft:
                thisRect.anchoredPosition = new Vector2(rectCarousel.rect.width, 0);
                break;
            case CarouselControl.Direction.TopToBottom:
                thisRect.anchoredPosition = new Vector2(0, rectCarousel.rect.height);
                break;
            default:
                Debug.LogError("目前不支持该类型！");
                break;
        }

        // Stored so ExitAnimation can leave through the mirror position on the far side.
        initPosition = thisRect.anchoredPosition;
    }

    public void Enter()
    {
        if (EVT_Enter != null)
        {
            EVT_Enter();
        }

        EnterAnimation();
    }

    private void EnterAnimation()
    {
        cancasGroup.alpha = 0;
        cancasGroup.DOFade(1, carouselCtl.enterTime).SetEase(carouselCtl.ease);
        // Only the move tween reports completion, so the carousel's next step waits for the slide
        // rather than the fade.
        thisRect.DOAnchorPos(Vector2.zero, carouselCtl.enterTime).SetEase(carouselCtl.ease)
            .OnComplete(carouselCtl.OnComplete);
    }

    public void Exit()
    {
        if (EVT_Exit != null)
        {
            EVT_Exit();
        }

        ExitAnimation();
    }

    private void ExitAnimation()
    {
        cancasGroup.alpha = 1;
        cancasGroup.DOFade(0, carouselCtl.exitTime).SetEase(carouselCtl.ease);
        // The exit target is the negated start: a LeftToRight page parked at (-width,0) leaves
        // toward (width,0), and InitPosition then snaps it back to (-width,0) for its next turn.
        thisRect.DOAnchorPos(-initPosition, carouselCtl.exitTime).SetEase(carouselCtl.ease)
            .OnComplete(InitPosition);
    }
}
