/*
 * Fades the CanvasGroup on this object. Entering snaps the alpha to startValue and fades it to
 * targetValue after enterDelayTime. Exiting snaps it to targetValue and fades it back to
 * startValue after exitDelayTime. AnimBase kills the previous tween before each start.
 */
using DG.Tweening;
using UnityEngine;


[RequireComponent(typeof(CanvasGroup))]
public class ChartAnim_CanvasGroup : AnimBase
{
    public float targetValue = 1;
    public float startValue = 0;

    private CanvasGroup target;


    public void Awake()
    {
        target = GetComponent<CanvasGroup>();
    }

    public void Start()
    {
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
            target.alpha = startValue;
            tween = target.DOFade(targetValue, animTime).SetDelay(enterDelayTime);
        }
        else
        {
            target.alpha = targetValue;
            tween = target.DOFade(startValue, animTime).SetDelay(exitDelayTime);
        }
    }
}
