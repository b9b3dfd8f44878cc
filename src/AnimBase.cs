/*
 * Base for the tweened UI animations. Each subclass keeps its running tween in tween. Destroying
 * the object or calling EnterAnimation or ExitAnimation first kills that tween with Kill(true),
 * which completes it before stopping it.
 */
using DG.Tweening;
using UnityEngine;

public class AnimBase : MonoBehaviour
{
    public float enterDelayTime = 0;
    public float exitDelayTime = 0;

    public Tween tween;
    protected float delay = 0.5f;
    public float animTime = 1.0f;

    public void OnDestroy()
    {
        if(tween != null)
        {
            tween.Kill(true);
        }
    }

    public virtual void EnterAnimation()
    {
        if (tween != null)
        {
            tween.Kill(true);
        }
    }

    public virtual void ExitAnimation()
    {
        if (tween != null)
        {
            tween.Kill(true);
        }
    }
}
