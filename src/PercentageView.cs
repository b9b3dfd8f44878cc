/*
 * Lets the user pick a value with a slider and a linked text field. Each slider move is reported
 * live through CallChanged. On close, CallEnd is called only if the rounded slider value differs
 * from the starting value. SetInit sets the range and callbacks, and chooses which of the two
 * close buttons is visible. isInit blocks the slider from writing back into the text field while
 * code is setting the values itself.
 */
using System;
using CommFun;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PercentageView : UIBase
{
    public Button closeBtn;
    public Button closeBtn1;
    public InputField inputPreValue;
    public Slider slider;
    public Action<float> CallChanged;
    public Action<float> CallEnd;
    /// <summary>
    /// Set only while code assigns slider.value, so that SetSlider leaves the text field as the
    /// code set it.
    /// </summary>
    bool isInit = false;
    int defaultValue;
    public override void OnOpen()
    {
        inputPreValue.onEndEdit.AddListener(SetPreValue);

        closeBtn.onClick.AddListener(Close);
        closeBtn1.onClick.AddListener(Close);
        slider.onValueChanged.AddListener(SetSlider);
    }


    public void SetInit(int value, Action<float> _Call, Action<float> _CallEnd, float _minValue = 0, float _maxValue = 100, bool isResident = false)
    {
        closeBtn.gameObject.SetActive(!isResident);
        closeBtn1.gameObject.SetActive(isResident);
        slider.minValue = _minValue;
        slider.maxValue = _maxValue;
        defaultValue = value;
        isInit = true;
        CallChanged = _Call;
        CallEnd = _CallEnd;
        inputPreValue.text = value.ToString();
        slider.value = value;
        isInit = false;
    }
    private void SetSlider(float arg0)
    {
        if (!isInit)
        {
            // The shown text is rounded up, so a slider at 42.1 shows "43".
            inputPreValue.text = Mathf.CeilToInt(arg0).ToString();
        }
        if (CallChanged != null)
        {
            CallChanged(arg0);
        }
    }
    void Close()
    {
        // Rounding avoids reporting drift that is too small to matter. For example, with a default
        // of 50 and the slider at 50.4, the rounded value is 50 and CallEnd is skipped.
        if (CallEnd != null && defaultValue != Mathf.RoundToInt(slider.value))
        {
            CallEnd(slider.value);
        }
        UIMgr.Instance.Close(GetType().Name);
    }

    private void SetPreValue(string arg0)
    {
        isInit = true;
        // Typed text is checked against a fixed 0 to 100 whatever the slider range is, with
        // defaultValue as the last argument.
        int val = CommFuns.InputValueRange(arg0, 0, 100, defaultValue);
        inputPreValue.text = val.ToString();
        slider.value = val;
        isInit = false;
    }
    public override void OnClose()
    {
    }
}
