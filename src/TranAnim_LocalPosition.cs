/*
 * Moves this transform between two local positions. Entering snaps to startPosition and moves to
 * targetPosition after enterDelayTime; exiting snaps to targetPosition and returns after
 * exitDelayTime. It works on any Transform, UI or not, and AnimBase kills the previous tween
 * first.
 */
using DG.Tweening;
using UnityEngine;

public class TranAnim_LocalPosition : AnimBase
{
    public Vector3 startPosition = Vector3.zero;
    public Vector3 targetPosition = Vector3.zero;

    private Transform target;


    public void Awake()
    {
        target = transform;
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
            target.localPosition = startPosition;
            tween = target.DOLocalMove(targetPosition, animTime).SetDelay(enterDelayTime);
        }
        else
        {
            target.localPosition = targetPosition;
            tween = target.DOLocalMove(startPosition, animTime).SetDelay(exitDelayTime);
        }
    }
}
