/*
 * Shows and edits the recording settings: aspect mode, width, height, zoom, frame rate and total
 * time. The panel is shown only while the owning UIVideoRecordOneKey is in the
 * e_choose_template_set_resolutiony state. Awake wires the control events once, and each Init call
 * stores the owner and refills every control from belong.data. Each control handler writes its
 * value into belong.data and then raises ActionOnChangeResolutiony or ActionChangeFramerate. Total
 * time is the exception: it is never stored here and is only passed on through
 * ActionChangeAllTime. Until Init has supplied an owner, every handler returns without effect.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

/// <summary>
/// 分辨率选择器
/// </summary>
public class UIVideoRecordOneKeyChooseResolutiony : MonoBehaviour
{
    /// <summary>
    /// 改变分辨率
    /// </summary>
    public Action ActionOnChangeResolutiony;
    /// <summary>
    /// 修改帧率
    /// </summary>
    public Action<int> ActionChangeFramerate;
    /// <summary>
    /// 修改播放时间
    /// </summary>
    public Action<int> ActionChangeAllTime;
    /// <summary>
    /// Layout roots that are rebuilt at once after InitUI changes the input texts.
    /// </summary>
    [SerializeField] private RectTransform rect;
    [SerializeField] private RectTransform rect_fbl;
    [SerializeField] private UICheckBox ui_auto;
    [SerializeField] private UICheckBox ui_16x9;
    [SerializeField] private UICheckBox ui_9x16;
    [SerializeField] private UICheckBox ui_4x3;
    [SerializeField] private UICheckBox ui_3x4;
    [SerializeField] private UICheckBox ui_1x1;
    [SerializeField] private UICheckBox ui_2x1;
    [SerializeField] private UICheckBox ui_custom;

    [SerializeField] private UIInputField input_width;
    [SerializeField] private UIInputField input_height;
    [SerializeField] private UIInputField input_framerate;
    [SerializeField] private UISliderEx slider_zoom;
    [SerializeField] private UIInputField input_alltime;
    [SerializeField] private Button btn_reset;
    private UIVideoRecordOneKey belong;
    private EditorControlMng con;
    /// <summary>
    /// Is false while InitUI writes values into the controls, so any handler reached during that
    /// refill returns without touching belong.data. When the panel is hidden, InitUI returns before
    /// this is reset, so the flag keeps its earlier value.
    /// </summary>
    private bool b_init_ok;

    void Awake()
    {
        InitEvent();
    }
    /// <summary>
    /// Drops all subscribers so that the destroyed panel no longer holds references to them.
    /// </summary>
    private void OnDestroy()
    {
        ActionOnChangeResolutiony = null;
        ActionChangeFramerate = null;
        ActionChangeAllTime = null;
    }

    /// <summary>
    /// A null owner leaves con unset, and CheckShow then hides the panel.
    /// </summary>
    public void Init(UIVideoRecordOneKey belong)
    {
        this.belong = belong;
        if (this.belong != null)
        {
            this.con = this.belong.con;
        }
        InitUI();
    }
    /// <summary>
    /// If belong.data is null, the controls are left as they were, but b_init_ok still ends up
    /// true.
    /// </summary>
    private void InitUI()
    {
        bool b = CheckShow();
        gameObject.SetActive(b);
        if (!b)
        {
            return;
        }

        b_init_ok = false;

        if (belong != null)
        {
            if (belong.data != null)
            {
                VideoRecord.RecordResolutionyBLType t = belong.data.GetRecordResolutionyBLType();

                // Each checkbox is selected only when the stored mode matches its own value; for
                // example, t == e_4_3 selects ui_4x3 alone.
                ui_auto.Init(t == VideoRecord.RecordResolutionyBLType.e_equipment ? CheckBoxType.e_select : CheckBoxType.e_none_select);
                ui_16x9.Init(t == VideoRecord.RecordResolutionyBLType.e_16_9 ? CheckBoxType.e_select : CheckBoxType.e_none_select);
                ui_9x16.Init(t == VideoRecord.RecordResolutionyBLType.e_9_16 ? CheckBoxType.e_select : CheckBoxType.e_none_select);
                ui_4x3.Init(t == VideoRecord.RecordResolutionyBLType.e_4_3 ? CheckBoxType.e_select : CheckBoxType.e_none_select);
                ui_3x4.Init(t == VideoRecord.RecordResolutionyBLType.e_3_4 ? CheckBoxType.e_select : CheckBoxType.e_none_select);
                ui_1x1.Init(t == VideoRecord.RecordResolutionyBLType.e_1_1 ? CheckBoxType.e_select : CheckBoxType.e_none_select);
                ui_2x1.Init(t == VideoRecord.RecordResolutionyBLType.e_2_1 ? CheckBoxType.e_select : CheckBoxType.e_none_select);
                ui_custom.Init(t == VideoRecord.RecordResolutionyBLType.e_custom ? CheckBoxType.e_select : CheckBoxType.e_none_select);

                // Custom mode makes width and height editable and hides the zoom slider's parent.
                // Every other mode locks the two inputs and shows the slider.
                bool b_0 = t == VideoRecord.RecordResolutionyBLType.e_custom;
                input_width.SetInteractable(b_0);
                input_height.SetInteractable(b_0);
                bool b_open_slider_zoom = !b_0;
                slider_zoom.transform.parent.gameObject.SetActive(b_open_slider_zoom);
                if (b_open_slider_zoom)
                {
                    // The range is set before the stored zoom is assigned, so the value is applied
                    // against the 0.1–2 range.
                    slider_zoom.wholeNumbers = false;
                    slider_zoom.minValue = 0.1f;
                    slider_zoom.maxValue = 2f;
                    slider_zoom.value = belong.data.GetResolutionyZoom();
                }

                // Total time is read from belong.all_time, while every other field here comes from
                // belong.data.
                input_alltime.Init("总时间", belong.all_time.ToString());
                input_width.Init("宽度", belong.data.GetResolutionyWidth().ToString());
                input_height.Init("高度", belong.data.GetResolutionyHeight().ToString());
                input_framerate.Init("帧率", belong.data.framerate.ToString());
                // Reset can be clicked only while the data does not already report itself as
                // reset.
                btn_reset.interactable = !belong.data.CheckIsReset();
                // The inner layout is rebuilt before the outer one, so the outer rect measures the
                // updated child sizes.
                LayoutRebuilder.ForceRebuildLayoutImmediate(rect_fbl);
                LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
            }
        }
        b_init_ok = true;
    }
    private bool CheckShow()
    {
        if (belong == null)
        {
            return false;
        }
        if (belong.state == UIVideoRecordOneKey.OneKeyState.e_choose_template_set_resolutiony)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Runs once from Awake. Pointer-down and drag-end share one handler, so both apply the slider
    /// value at that moment; EventDrag applies the value on every drag step.
    /// </summary>
    private void InitEvent()
    {
        ui_auto.ActionClick = FunActionClickAuto;
        ui_16x9.ActionClick = FunActionClick16x9;
        ui_9x16.ActionClick = FunActionClick9x16;
        ui_4x3.ActionClick = FunActionClick4x3;
        ui_3x4.ActionClick = FunActionClick3x4;
        ui_1x1.ActionClick = FunActionClick1x1;
        ui_2x1.ActionClick = FunActionClick2x1;
        ui_custom.ActionClick = FunActionClickCustom;

        input_width.ActionEndChangeInt = FunActionEndChangeIntWidth;
        input_height.ActionEndChangeInt = FunActionEndChangeIntHeight;
        input_framerate.ActionEndChangeInt = FunActionEndChangeIntFramerate;
        slider_zoom.EventDragEnd.AddListener(FunChangeSliderZoomEnd);
        slider_zoom.EventPointDown.AddListener(FunChangeSliderZoomEnd);
        slider_zoom.EventDrag.AddListener(FunChangeSliderZoomDrag);
        input_alltime.ActionEndChangeInt = FunActionEndChangeIntAllTime;
        btn_reset.onClick.AddListener(FunClickReset);
    }
    /// <summary>
    /// Resets the data and notifies listeners. This method does not redraw the panel's controls;
    /// that is left to whoever handles ActionOnChangeResolutiony.
    /// </summary>
    private void FunClickReset()
    {
        if (!b_init_ok)
        {
            return;
        }

        if (belong == null || belong.data == null)
        {
            return;
        }
        belong.data.Reset();
        ActionOnChangeResolutiony?.Invoke();
    }
    /// <summary>
    /// Fires on each drag event, so listeners run many times during a single drag.
    /// </summary>
    private void FunChangeSliderZoomDrag(float f)
    {
        if (!b_init_ok)
        {
            return;
        }

        if (belong == null || belong.data == null)
        {
            return;
        }
        belong.data.SetResolutionyZoom(f);
        ActionOnChangeResolutiony?.Invoke();
    }
    /// <summary>
    /// Handles both pointer-down and drag-end, so a plain press on the slider also stores its
    /// current value.
    /// </summary>
    private void FunChangeSliderZoomEnd(float f)
    {
        if (!b_init_ok)
        {
            return;
        }

        if (belong == null || belong.data == null)
        {
            return;
        }
        belong.data.SetResolutionyZoom(f);
        ActionOnChangeResolutiony?.Invoke();
    }
    /// <summary>
    /// The aspect handlers differ only in the enum value they store. Checkbox states and input
    /// interactability are recomputed only on a later InitUI.
    /// </summary>
    private void FunActionClickAuto()
    {
        if (!b_init_ok)
        {
            return;
        }

        if (belong == null || belong.data == null)
        {
            return;
        }
        belong.data.SetRecordResolutionyBLType(VideoRecord.RecordResolutionyBLType.e_equipment);
        ActionOnChangeResolutiony?.Invoke();
    }
    private void FunActionClick16x9()
    {
        if (!b_init_ok)
        {
            return;
        }

        if (belong == null || belong.data == null)
        {
            return;
        }
        belong.data.SetRecordResolutionyBLType(VideoRecord.RecordResolutionyBLType.e_16_9);
        ActionOnChangeResolutiony?.Invoke();
    }
    private void FunActionClick9x16()
    {
        if (!b_init_ok)
        {
            return;
        }

        if (belong == null || belong.data == null)
        {
            return;
        }
        belong.data.SetRecordResolutionyBLType(VideoRecord.RecordResolutionyBLType.e_9_16);
        ActionOnChangeResolutiony?.Invoke();
    }
    private void FunActionClick4x3()
    {
        if (!b_init_ok)
        {
            return;
        }

        if (belong == null || belong.data == null)
        {
            return;
        }
        belong.data.SetRecordResolutionyBLType(VideoRecord.RecordResolutionyBLType.e_4_3);
        ActionOnChangeResolutiony?.Invoke();
    }
    private void FunActionClick3x4()
    {
        if (!b_init_ok)
        {
            return;
        }

        if (belong == null || belong.data == null)
        {
            return;
        }
        belong.data.SetRecordResolutionyBLType(VideoRecord.RecordResolutionyBLType.e_3_4);
        ActionOnChangeResolutiony?.Invoke();
    }
    private void FunActionClick1x1()
    {
        if (!b_init_ok)
        {
            return;
        }

        if (belong == null || belong.data == null)
        {
            return;
        }
        belong.data.SetRecordResolutionyBLType(VideoRecord.RecordResolutionyBLType.e_1_1);
        ActionOnChangeResolutiony?.Invoke();
    }
    private void FunActionClick2x1()
    {
        if (!b_init_ok)
        {
            return;
        }

        if (belong == null || belong.data == null)
        {
            return;
        }
        belong.data.SetRecordResolutionyBLType(VideoRecord.RecordResolutionyBLType.e_2_1);
        ActionOnChangeResolutiony?.Invoke();
    }
    private void FunActionClickCustom()
    {
        if (!b_init_ok)
        {
            return;
        }

        if (belong == null || belong.data == null)
        {
            return;
        }
        belong.data.SetRecordResolutionyBLType(VideoRecord.RecordResolutionyBLType.e_custom);
        ActionOnChangeResolutiony?.Invoke();
    }

    /// <summary>
    /// The frame rate is stored and also passed on, so listeners get the value without reading
    /// belong.data.
    /// </summary>
    private void FunActionEndChangeIntFramerate(int i)
    {
        if (!b_init_ok)
        {
            return;
        }

        if (belong == null || belong.data == null)
        {
            return;
        }
        belong.data.SetFramerate(i);
        ActionChangeFramerate?.Invoke(i);
    }
    /// <summary>
    /// Width and height changes raise the parameterless resolution event, so listeners must read
    /// the new size from belong.data.
    /// </summary>
    private void FunActionEndChangeIntWidth(int i)
    {
        if (!b_init_ok)
        {
            return;
        }

        if (belong == null || belong.data == null)
        {
            return;
        }
        belong.data.SetWidth(i);
        ActionOnChangeResolutiony?.Invoke();
    }
    private void FunActionEndChangeIntHeight(int i)
    {
        if (!b_init_ok)
        {
            return;
        }

        if (belong == null || belong.data == null)
        {
            return;
        }
        belong.data.SetHeight(i);
        ActionOnChangeResolutiony?.Invoke();
    }
    /// <summary>
    /// Needs only belong, not belong.data, because the value is only forwarded. input_alltime shows
    /// belong.all_time again on the next InitUI.
    /// </summary>
    private void FunActionEndChangeIntAllTime(int i)
    {
        if (!b_init_ok)
        {
            return;
        }

        if (belong == null)
        {
            return;
        }
        ActionChangeAllTime?.Invoke(i);
    }
}
