/*
 * Slides a RectTransform between two anchored 3D positions. Entering snaps to startPosition and
 * moves to targetPosition after enterDelayTime; exiting does the reverse after exitDelayTime. On
 * an object without a RectTransform, target stays null and both directions do nothing. AnimBase
 * kills the earlier tween before each start.
 */
using DG.Tweening;
using UnityEngine;

public class ChartAnim_Position : AnimBase
{
    public Vector3 startPosition = Vector3.zero;
    public Vector3 targetPosition = Vector3.zero;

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
            target.anchoredPosition3D = startPosition;
            tween = target.DOAnchorPos3D(targetPosition, animTime).SetDelay(enterDelayTime);
        }
        else
        {
            target.anchoredPosition3D = targetPosition;
            tween = target.DOAnchorPos3D(startPosition, animTime).SetDelay(exitDelayTime);
        }
    }
}
