/*
 * UISliderTwoText wraps a UISliderEx as a continuous slider with two fixed labels. Init stores the
 * range, value and label strings, then InitUI applies them. Slider events are passed on unchanged
 * as float Actions. Unlike the integer variants, the labels are not updated while the handle
 * moves.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UISliderTwoText : MonoBehaviour
{
    [SerializeField] UISliderEx slider;
    [SerializeField] Text text1;
    [SerializeField] Text text2;

    bool b_initok = true;
    public System.Action<float> ActionDragStart;
    public System.Action<float> ActionDrag;
    public System.Action<float> ActionDragEnd;
    public System.Action<float> ActionPointDown;

    float value;
    float min;
    float max;
    string info1 = "";
    string info2 = "";

    void Awake()
    {
        InitEvent();
    }

    /// <summary>
    /// min should not exceed max for the slider to keep value in range; info1 and info2 are only
    /// shown, never parsed.
    /// </summary>
    public void Init(string info1, string info2, float value, float min, float max)
    {
        this.info1 = info1;
        this.info2 = info2;
        this.value = value;
        this.min = min;
        this.max = max;
        InitUI();
    }


    void InitUI()
    {
        b_initok = false;
        // Fractional values are allowed, so callers receive raw floats.
        slider.wholeNumbers = false;
        slider.minValue = min;
        slider.maxValue = max;
        slider.value = value;
        text1.text = info1;
        text2.text = info2;

        b_initok = true;
    }

    private void InitEvent()
    {
        slider.EventDragStart.AddListener(FunEventDragStart);
        slider.EventDrag.AddListener(FunEventDrag);
        slider.EventDragEnd.AddListener(FunEventDragEnd);
        slider.EventPointDown.AddListener(FunEventPointDown);
    }

    /// <summary>
    /// The handlers do nothing while InitUI is applying settings.
    /// </summary>
    void FunEventDragStart(float f)
    {
        if (!b_initok)
        {
            return;
        }
        ActionDragStart?.Invoke(f);
    }

    void FunEventDrag(float f)
    {
        if (!b_initok)
        {
            return;
        }

        ActionDrag?.Invoke(f);
    }

    void FunEventDragEnd(float f)
    {
        if (!b_initok)
        {
            return;
        }

        ActionDragEnd?.Invoke(f);

    }

    void FunEventPointDown(float f)
    {
        if (!b_initok)
        {
            return;
        }
        ActionPointDown?.Invoke(f);
    }

    /// <summary>
    /// The slider's current value, which may differ from the value given to Init if that was
    /// outside the range.
    /// </summary>
    public float GetValue()
    {
        return slider.value;
    }
}
