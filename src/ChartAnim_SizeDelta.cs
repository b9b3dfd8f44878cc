/*
 * Tweens the sizeDelta of the RectTransform on this object from startSizeDalta to targetSizeDalta
 * on enter and back on exit. It snaps to the starting size first and waits enterDelayTime or
 * exitDelayTime. By default it runs from zero to one unit.
 */
using DG.Tweening;
using UnityEngine;

public class ChartAnim_SizeDelta : AnimBase
{
    public Vector2 startSizeDalta = Vector2.zero;
    public Vector2 targetSizeDalta = Vector2.one;

    private RectTransform target;


    public void Awake()
    {
        target = GetComponent<RectTransform>();
    }

    public override void EnterAnimation()
    {
        base.EnterAnimation();
        PlayAnimation(true);
    }

    public override void ExitAnimation()
    {
        base.ExitAnimation();
        PlayAnimation(false);
    }


    private void PlayAnimation(bool forward = true)
    {
        if (target == null)
        {
            return;
        }

        if (forward)
        {
            target.sizeDelta = startSizeDalta;
            tween = target.DOSizeDelta(targetSizeDalta, animTime).SetDelay(enterDelayTime);
        }
        else
        {
            target.sizeDelta = targetSizeDalta;
            tween = target.DOSizeDelta(startSizeDalta, animTime).SetDelay(exitDelayTime);
        }
    }
}
