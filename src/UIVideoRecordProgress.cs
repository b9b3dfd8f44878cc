/*
 * Shows export progress as a 0–1 slider with a percentage label, visible only in the exporting
 * state. A cancel button sends RecordCtrl.cancel through ActionCtrl, but only after Init has
 * finished.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIVideoRecordProgress : MonoBehaviour
{
    public Action<UIVideoRecordCustom.RecordCtrl, System.Collections.Generic.List<object>> ActionCtrl;

    [SerializeField]
    private Slider slider = null;

    [SerializeField]
    private Text text = null;

    [SerializeField]
    private Button btn_cancel = null;

    private bool b_init_ok = false;

    private void Awake()
    {
        InitEvent();
    }
    private void OnDestroy()
    {
        ActionCtrl = null;
    }

    private void InitEvent()
    {
        btn_cancel.onClick.AddListener(FunClickCancel);
    }

    /// <summary>
    /// 点击取消
    /// </summary>
    private void FunClickCancel()
    {
        // Clicks that arrive before Init completes are ignored.
        if (b_init_ok == false) return;
        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.cancel, null);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(UIVideoRecordCustom.RecordType t)
    {
        b_init_ok = false;
        if (t == UIVideoRecordCustom.RecordType.exporting)
        {
            slider.wholeNumbers = false;
            slider.minValue = 0f;
            slider.maxValue = 1f;
            slider.value = 0f;
            // Resets both the slider and the label to 0 before the panel is shown.
            SetProgress(0);
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
        b_init_ok = true;
    }

    /// <summary>
    /// 设置进度
    /// </summary>
    public void SetProgress(float f)
    {
        slider.value = f;
        // Formats the value as a percent with one decimal, so 0.425 shows as 42.5%.
        this.text.text = (f * 100f).ToString("f1") + "%";
    }
}
