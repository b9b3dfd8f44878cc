using UnityEngine;
using DG.Tweening;

public class TranAnim_LocalRotation : AnimBase
{

    #region Public Attributes

    // Target transform for animation
    Transform target;

    public void Awake()
    {
        target = transform;
    }

    #endregion

    #region IAnimation implementation

    /// <summary>
    /// Enter animation, use startRotate to targetRotate
    /// </summary>
    public override void EnterAnimation()
    { 
        base.EnterAnimation();
        PlayAnimation();

    }

    /// <summary>
    /// Exit animation, use targetRotate to startRotate
    /// </summary>
    public override void ExitAnimation()
    {
        base.ExitAnimation();
        PlayAnimation(false);
    }

    #endregion

    #region Private Functions

    /// <summary>
    /// Play rotation animation
    /// </summary>
    void PlayAnimation(bool forward = true)
    {
        if (target == null)
            return;
        if (forward)
        {
            // Snap to the start pose first so the tween always covers the full arc from
            // startRotate, even if an earlier tween stopped midway.
            target.localEulerAngles = startRotate;

            // FastBeyond360 keeps turns past 360 degrees, so going from 0 to 720 spins twice
            // instead of staying still.
            tween = target.DOLocalRotate(targetRotate, animTime, mode: RotateMode.FastBeyond360).SetDelay(enterDelayTime);
        }
        else
        {
            // Exit mirrors enter: it jumps to targetRotate and turns back to startRotate.
            target.localEulerAngles = targetRotate;

            // Tween the unwrapped angles so full turns are kept, as on enter.
            Vector3 rotate = targetRotate;
            tween = DOTween.To(() => rotate, v => { rotate = v; target.localEulerAngles = v; }, startRotate, animTime).SetDelay(exitDelayTime);
        }
    }

    #endregion

    #region Private attributes

    public Vector3 startRotate = Vector3.zero;
    public Vector3 targetRotate = Vector3.zero;

    #endregion


}
