/*
 * Turns a RectTransform between two local Euler angles. Each direction first snaps to its starting
 * angles, then tweens after enterDelayTime or exitDelayTime. AnimBase kills the previous tween
 * first.
 */
using DG.Tweening;
using UnityEngine;

public class ChartAnim_Rotate : AnimBase
{
    public Vector3 startRotate = Vector3.zero;
    public Vector3 targetRotate = Vector3.zero;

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
            target.localEulerAngles = startRotate;
            // FastBeyond360 allows turns past a full circle, so going from (0,0,0) to (0,0,720)
            // spins twice instead of staying still.
            tween = target.DOLocalRotate(targetRotate, animTime, RotateMode.FastBeyond360).SetDelay(enterDelayTime);
        }
        else
        {
            target.localEulerAngles = targetRotate;
            tween = target.DOLocalRotate(startRotate, animTime, RotateMode.FastBeyond360).SetDelay(exitDelayTime);
        }
    }
}
