/*
 * Base for upload panels built from UIAIToolLocalImage slots: subclasses report and set their slot
 * textures and subscribe OnValueChangedEvent to each slot's change event. That handler recounts
 * the filled slots and forwards the full array. OnNotEdit and OnHavEdit dim and lock the panel
 * through its CanvasGroup.
 */
using System;
using TMPro;
using UnityEngine;

public abstract class UIAIToolUpload : MonoBehaviour
{
    [SerializeField] private CanvasGroup canvasGroup;
    [SerializeField] private TextMeshProUGUI numberTxt;
    public Action<Texture2D[]> onValueChanged;

    internal Action OnDelete;

    internal virtual void OnNotEdit()
    {
        canvasGroup.alpha = 0.5f;
        canvasGroup.interactable = false;
    }

    internal virtual void OnHavEdit()
    {
        canvasGroup.alpha = 1f;
        canvasGroup.interactable = true;
    }

    internal void OnValueChangedEvent(Texture2D texture)
    {
        // The count shows filled slots over total slots, so three slots holding two images give
        // "2/3"; the forwarded array keeps nulls for empty slots.
        var texs = GetTexture2Ds();
        if (numberTxt)
        {
            var n = 0;
            foreach (var t in texs)
            {
                if (t != null)
                {
                    n++;
                }
            }

            numberTxt.text = $"{n}/{texs.Length}";
        }

        onValueChanged?.Invoke(texs);
    }

    /// <summary>
    /// The layout is rebuilt on every physics step while this object is active.
    /// </summary>
    private void FixedUpdate()
    {
        gameObject.ForceRefreshLayout();
    }

    internal abstract void ResetData();

    internal abstract Texture2D[] GetTexture2Ds();

    /// <summary>
    /// 设置本地路径或网络路径
    /// </summary>
    internal abstract void SetTexture2Ds(string[] urls);

    /// <summary>
    /// 设置图片
    /// </summary>
    internal abstract void SetTexture2Ds(Texture2D[] texs);

    internal abstract bool CheckNeedTexture2Ds();
}
