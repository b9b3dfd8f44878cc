/*
 * Shows a countdown in this object's Text, driven by a DOTween float tween; Init restarts it and
 * destruction cancels it.
 */
using DG.Tweening;
using ZalreRen;
using System;
using UnityEngine;
using UnityEngine.UI;

public class CountDown : MonoBehaviour
{
    Text textCountDown;
    Tweener tween;
    private void Awake()
    {
        textCountDown = gameObject.AddMissingComponent<Text>();
    }

    public void Init(int time, Action call)
    {
        // Cancels any earlier countdown so two tweens never write the text at once.
        Kill();

        if (textCountDown != null)
        {
            tween = DOVirtual.Float(time * 1f, 0, time * 1f, f =>
             {
                 // Rounds to nearest, so with time 3 the value 2.6 at 0.4 s still shows 3.
                 textCountDown.text = Mathf.RoundToInt(f).ToString();
             }).OnComplete(() =>
             {
                 call();
             }).SetEase(Ease.Linear);
        }
    }

    void Kill()
    {
        if (tween != null)
            tween.Kill();
    }

    public void OnDestroy()
    {
        Kill();
    }

}
