/*
 * Sweeps the assigned ScrollRect's horizontal position back and forth between startValue and
 * endValue without end, one leg per animTime seconds. The tween is kept in tween, so AnimBase's
 * OnDestroy kills it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ChartAnim_ScrollRectYOYO : AnimBase
{
    public float endValue = 1;
    public float startValue = 0;

    public ScrollRect scrollRect;


    private void Start()
    {
        if (scrollRect == null)
        {
            return;
        }


        tween = DOVirtual.Float(startValue, endValue, animTime, (float fValue) =>
        {
            scrollRect.horizontalNormalizedPosition = fValue;
        }).SetLoops(-1, LoopType.Yoyo);
    }
}
