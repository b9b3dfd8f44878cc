/*
 * Sets the hot-key view's opacity through its CanvasGroup, if one is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHotKey : UISubViewBase
{
    [SerializeField] CanvasGroup canvasGroup;
    public void SetAlpha(float alpha)
    {
        if (canvasGroup == null) return;
        canvasGroup.alpha = alpha;
    }
}
