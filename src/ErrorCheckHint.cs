/*
 * Outlines the GameObject in red, shown only where it is occluded, with a full red overlay as soon
 * as the component wakes. Five seconds later it destroys the HighlightEffect and then this
 * component.
 */
using System;
using DG.Tweening;
using ZalreRen;
using UnityEngine;
using HighlightPlus;

public class ErrorCheckHint : MonoBehaviour
{
    public void Awake()
    {
        // The effect gets no later settings, so these are all that the hint shows.
        HighlightEffect he = base.gameObject.AddMissingComponent<HighlightEffect>();
        he.highlighted = true;
        he.outline = 1f;
        he.outlineWidth = 0.2f;
        he.outlineColor = Color.red;
        he.outlineVisibility = Visibility.OnlyWhenOccluded;
        he.glow = 0f;
        he.overlay = 1f;
        he.overlayColor = Color.red;
        // ignoreTimeScale is false, so the five-second delay follows Time.timeScale and stretches or
        // pauses with it.
        DOVirtual.DelayedCall(5f, delegate
        {
            UnityEngine.Object.Destroy(he);
            UnityEngine.Object.Destroy(this);
        }, ignoreTimeScale: false);
    }
}
