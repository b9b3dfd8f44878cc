/*
 * Scales a RectTransform from startValue to targetValue on enter and back on exit, snapping to the
 * starting scale first and waiting enterDelayTime or exitDelayTime. Both vectors default to zero,
 * so unless they are set the object stays collapsed.
 */
using DG.Tweening;
using UnityEngine;

public class ChartAnim_Scale : AnimBase
{
    public Vector3 startValue = Vector3.zero;
    public Vector3 targetValue = Vector3.zero;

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
            target.localScale = startValue;
            tween = target.DOScale(targetValue, animTime).SetDelay(enterDelayTime);
        }
        else
        {
            target.localScale = targetValue;
            tween = target.DOScale(startValue, animTime).SetDelay(exitDelayTime);
        }
    }
}
