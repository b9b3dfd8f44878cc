/*
 * Plays every AnimBase under this object together and can call back once the longest animation
 * should be done. Each Enter or Exit call kills the pending callback tween and rescans the
 * children. It takes the largest animTime plus delay as the total, starts each child's animation,
 * and schedules the callback after that total. With AutoPlay set, the enter animation starts in
 * Start.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class ChartAnimEffectCtl : MonoBehaviour
{
    public bool AutoPlay;
    private AnimBase[] animbases;
    private float allTime;
    private Action callBack;

    private Tween tween;

    private void Awake()
    {
        Init();
    }

    public void Init()
    {
        // Killing the earlier delayed call keeps a stale callback from firing after a new
        // animation has begun.
        if (tween != null)
            tween.Kill();
        allTime = 0;
        animbases = this.gameObject.GetComponentsInChildren<AnimBase>();
    }

    private void Start()
    {
        if (AutoPlay)
        {
            EnterAnimation();
        }
    }

    public void EnterAnimation(Action _callBack = null)
    {
        this.callBack = _callBack;
        Init();
        for (int i = 0; i < animbases.Length; i++)
        {
            // For example, children with 1s plus 0s delay and 0.5s plus 0.8s delay give an allTime
            // of 1.3s.
            if (allTime < animbases[i].animTime + animbases[i].enterDelayTime)
            {
                allTime = animbases[i].animTime + animbases[i].enterDelayTime;
            }
        }

        for (int i = 0; i < animbases.Length; i++)
        {
            animbases[i].EnterAnimation();
        }

        if (this.callBack != null)
        {
            // With no children allTime stays 0, so the callback is scheduled with no delay.
            tween = DOVirtual.DelayedCall(allTime, () => { this.callBack(); });
        }
    }

    public void ExitAnimation(Action _callBack = null)
    {
        this.callBack = _callBack;
        Init();
        for (int i = 0; i < animbases.Length; i++)
        {
            if (allTime < animbases[i].animTime + animbases[i].exitDelayTime)
            {
                allTime = animbases[i].animTime + animbases[i].exitDelayTime;
            }
        }

        for (int i = 0; i < animbases.Length; i++)
        {
            animbases[i].ExitAnimation();
        }

        if (this.callBack != null)
        {
            tween = DOVirtual.DelayedCall(allTime, () => { this.callBack(); });
        }
    }
}
