/*
 * Drives two tween-based UI behaviours through real player-loop frames and checks the state they
 * end in. RunFramesUntil fixes each frame at a tenth of a second, so tweens advance by set steps
 * however fast the machine is. It stops after ten seconds of wall time and leaves the assertions
 * to report a tween that never finished.
 */
using System.Diagnostics;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// xUnit runs the tests of one collection one after another, so these tests never run frames or
/// change Time alongside the others in PlayerLoop.
/// </summary>
[Collection("PlayerLoop")]
public class DOTweenTests
{
    static void RunFramesUntil(System.Func<bool> done)
    {
        float step = Time.captureDeltaTime;
        Time.captureDeltaTime = 0.1f;
        var clock = Stopwatch.StartNew();
        while (!done() && clock.Elapsed.TotalSeconds < 10) PlayerLoop.RunFrame();
        // The previous step is put back, so later tests in the collection keep their own frame
        // timing.
        Time.captureDeltaTime = step;
    }

    [Fact]
    public void CarouselItemEntersAndItsTweenCallsBackTheCarousel()
    {
        var root = new GameObject("Carousel", typeof(RectTransform));
        ((RectTransform)root.transform).sizeDelta = new Vector2(800, 400);
        var scroll = new GameObject("Scroll", typeof(RectTransform)).AddComponent<ScrollRect>();
        scroll.transform.SetParent(root.transform, false);
        scroll.content = (RectTransform)new GameObject("Content", typeof(RectTransform)).transform;
        scroll.content.SetParent(scroll.transform, false);
        var slide = new GameObject("Slide", typeof(RectTransform), typeof(CanvasGroup)).AddComponent<CarouseItem>();
        slide.transform.SetParent(scroll.content, false);
        var carousel = root.AddComponent<CarouselControl>();
        carousel.direction = CarouselControl.Direction.RightToLeft;
        int completed = -1;
        carousel.EVT_Complete = i => completed = i;

        carousel.Init();
        var rect = (RectTransform)slide.transform;
        RunFramesUntil(() => completed >= 0);

        Assert.Equal(0, completed);
        Assert.Equal(Vector2.zero, rect.anchoredPosition);
        Assert.Equal(1f, slide.GetComponent<CanvasGroup>().alpha);
        Object.DestroyImmediate(root);
    }

    [Fact]
    public void DestroyingAnAnimationKillsItsTweenAtTheEndValue()
    {
        var go = new GameObject("Chart", typeof(RectTransform));
        var anim = go.AddComponent<ChartAnim_Scale>();
        anim.startValue = Vector3.zero;
        anim.targetValue = new Vector3(2, 2, 2);
        anim.animTime = 100f;

        anim.EnterAnimation();
        Transform transform = go.transform;
        RunFramesUntil(() => transform.localScale.x > 0);
        // With 100 seconds of animation and 0.1 s frames the scale is still near zero, which
        // proves the tween was mid-way when the object is destroyed.
        Assert.True(transform.localScale.x < 1);
        Object.DestroyImmediate(go);

        Assert.Equal(new Vector3(2, 2, 2), transform.localScale);
        Assert.False(anim.tween.active);
    }
}
