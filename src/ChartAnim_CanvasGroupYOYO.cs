using DG.Tweening;
using UnityEngine;

/// <summary>
/// Loops a CanvasGroup's alpha between startValue and endValue forever from Start. Enter and exit
/// calls do not affect it.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class ChartAnim_CanvasGroupYOYO : AnimBase
{
   

    public float endValue = 1;
    public float startValue = 0;

    private CanvasGroup target;
  

    private void Awake()
    {
        target = GetComponent<CanvasGroup>();
    }

    private void Start()
    {
        if (target == null)
        {
            return;
        }
        // The tween is not stored in tween, so the Kill in AnimBase does not stop it; SetLink
        // kills it when this object is destroyed.
        DOVirtual.Float(startValue, endValue, animTime,(float fValue) =>
        {
            target.alpha = fValue;
        }).SetLoops(-1,LoopType.Yoyo).SetLink(gameObject);
    }
}
