/*
 * Tweens the fillAmount of the Image on this object. Entering snaps it to startValue and fills
 * toward targetValue after enterDelayTime. Exiting snaps it to targetValue and empties toward
 * startValue after exitDelayTime. The fill is only visible when the Image type is Filled, and
 * AnimBase kills the previous tween first.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ChartAnim_ImageFill : AnimBase
{
    public float targetValue = 1;
    public float startValue = 0;

    private Image target;


    public void Awake()
    {
        target = GetComponent<Image>();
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
            target.fillAmount = startValue;
            tween = target.DOFillAmount(targetValue, animTime).SetDelay(enterDelayTime);
        }
        else
        {
            target.fillAmount = targetValue;
            tween = target.DOFillAmount(startValue, animTime).SetDelay(exitDelayTime);
        }
    }
}
