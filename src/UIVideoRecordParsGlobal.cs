/*
 * Turns clicks on the recording settings panel into control commands, and redraws the panel from a
 * VideoRecord.RecordData. Awake wires every widget to a handler. Each handler checks that the
 * panel is initialised and has data, then raises ActionCtrl with a RecordCtrl value and an
 * argument list; it never changes the data itself. Init stores the data and calls InitUI, which
 * sets the aspect checkboxes, inputs, zoom slider and button states from it. The b_init_ok flag,
 * shared by all handlers, is false while InitUI writes to the widgets, so any callbacks those
 * writes raise are dropped rather than reported as user edits.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
public class UIVideoRecordParsGlobal : MonoBehaviour
{
    /// <summary>
    /// Single listener for every command from this panel. The list holds the command's arguments,
    /// or is null for the three button commands; it is cleared in OnDestroy so no command is sent
    /// after the object is gone.
    /// </summary>
    public Action<UIVideoRecordCustom.RecordCtrl, List<object>> ActionCtrl = null;
    [SerializeField]RectTransform rect;
    [SerializeField] RectTransform rect_fbl;
    [SerializeField] UICheckBox ui_auto;
    [SerializeField] UICheckBox ui_16x9;
    [SerializeField] UICheckBox ui_9x16;
    [SerializeField] UICheckBox ui_4x3;
    [SerializeField] UICheckBox ui_3x4;
    [SerializeField] UICheckBox ui_1x1;
    [SerializeField] UICheckBox ui_2x1;
    [SerializeField] UICheckBox ui_custom;
    [SerializeField] UIInputField input_width;
    [SerializeField] UIInputField input_height;
    [SerializeField] UIInputField input_framerate;

    [SerializeField] UISliderEx slider_zoom;
    [SerializeField] Button btn_clear;
    [SerializeField] Button btn_reset;
    [SerializeField] Button btn_export;
    /// <summary>
    /// Data the panel reflects; null until Init, and every handler returns early while it is null.
    /// </summary>
    VideoRecord.RecordData data = null;
    /// <summary>
    /// Becomes true at the end of InitUI even when data is null; that case is still blocked by the
    /// data check in each handler.
    /// </summary>
    bool b_init_ok = false;
    void Awake()
    {
        InitEvent();
    }
    private void OnDestroy()
    {
        ActionCtrl = null;
    }
    void InitEvent()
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
        // Both drag end and pointer down send the zoom_end command, so a press on the slider
        // without a drag still commits its value; EventDrag sends the drag variant for each move
        // in between.
        slider_zoom.EventDragEnd.AddListener(FunChangeSliderZoomEnd);
        slider_zoom.EventPointDown.AddListener(FunChangeSliderZoomEnd);
        slider_zoom.EventDrag.AddListener(FunChangeSliderZoomDrag);

        btn_clear.onClick.AddListener(FunClickClear);
        btn_reset.onClick.AddListener(FunClickReset);
        btn_export.onClick.AddListener(FunClickExport);

    }
    void FunClickClear()
    {
        if (!b_init_ok)
            return;
        if (data == null)
            return;
        // The button commands carry no arguments, so the receiver gets null instead of a list.
        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.clear, null);
    }
    void FunClickReset()
    {
        if (!b_init_ok)
            return;
        if (data == null)
            return;
        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.reset, null);
    }
    void FunClickExport()
    {
        if (!b_init_ok)
            return;
        if (data == null)
            return;
        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.export, null);
    }
    void FunChangeSliderZoomDrag(float f)
    {
        if (!b_init_ok)
            return;
        if (data == null)
            return;
        // The slider value is the only argument, boxed as a float; the same shape is used for the
        // end command below.
        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.change_resolutiony_zoom_drag, new List<object>() { f });
    }
    void FunChangeSliderZoomEnd(float f)
    {
        if (!b_init_ok)
            return;
        if (data == null)
            return;
        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.change_resolutiony_zoom_end, new List<object>() { f });
    }
    /// <summary>
    /// Each aspect checkbox sends the same change_resolutiony_bl_type command with its own
    /// RecordResolutionyBLType, e_equipment for the auto box. The handler leaves the other boxes
    /// alone; which box is checked is rebuilt from the data the next time Init runs.
    /// </summary>
    void FunActionClickAuto()
    {
        if (!b_init_ok)
            return;
        if (data == null)
            return;
        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.change_resolutiony_bl_type, new List<object>() { VideoRecord.RecordResolutionyBLType.e_equipment });
    }
    void FunActionClick16x9()
    {
        if (!b_init_ok)
            return;
        if (data == null)
            return;
        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.change_resolutiony_bl_type, new List<object>() { VideoRecord.RecordResolutionyBLType.e_16_9 });
    }
    void FunActionClick9x16()
    {
        if (!b_init_ok)
            return;
        if (data == null)
            return;
        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.change_resolutiony_bl_type, new List<object>() { VideoRecord.RecordResolutionyBLType.e_9_16 });
    }
    void FunActionClick4x3()
    {
        if (!b_init_ok)
            return;
        if (data == null)
            return;
        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.change_resolutiony_bl_type, new List<object>() { VideoRecord.RecordResolutionyBLType.e_4_3 });
    }
    void FunActionClick3x4()
    {
        if (!b_init_ok)
            return;
        if (data == null)
            return;
        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.change_resolutiony_bl_type, new List<object>() { VideoRecord.RecordResolutionyBLType.e_3_4 });
    }
    void FunActionClick1x1()
    {
        if (!b_init_ok)
            return;
        if (data == null)
            return;
        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.change_resolutiony_bl_type, new List<object>() { VideoRecord.RecordResolutionyBLType.e_1_1 });
    }
    void FunActionClick2x1()
    {
        if (!b_init_ok)
            return;
        if (data == null)
            return;
        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.change_resolutiony_bl_type, new List<object>() { VideoRecord.RecordResolutionyBLType.e_2_1 });
    }
    void FunActionClickCustom()
    {
        if (!b_init_ok)
            return;
        if (data == null)
            return;
        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.change_resolutiony_bl_type, new List<object>() { VideoRecord.RecordResolutionyBLType.e_custom });
    }
    /// <summary>
    /// The input reports its integer when editing ends; it is forwarded unchanged as the only
    /// argument, with no range check here.
    /// </summary>
    void FunActionEndChangeIntFramerate(int i)
    {
        if (!b_init_ok)
            return;
        if (data == null)
            return;
        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.change_framerate, new List<object>() { i });
    }
    void FunActionEndChangeIntWidth(int i)
    {
        if (!b_init_ok)
            return;
        if (data == null)
            return;
        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.change_resolutiony_width, new List<object>() { i });
    }
    void FunActionEndChangeIntHeight(int i)
    {
        if (!b_init_ok)
            return;
        if (data == null)
            return;
        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.change_resolutiony_height, new List<object>() { i });
    }
    /// <summary>
    /// Call again after each data change to redraw. With null data the widgets keep their old
    /// contents, and the handlers stay blocked by their null check.
    /// </summary>
    public void Init(VideoRecord.RecordData data)
    {
        this.data = data;
        InitUI();
    }
    void InitUI()
    {
        b_init_ok = false;
        if (data != null)
        {
            VideoRecord.RecordResolutionyBLType bl_type = data.GetRecordResolutionyBLType();
            // At most one box is marked selected, the one matching the stored type; a type
            // matching none of these eight values leaves all of them unselected.
            ui_auto.Init(bl_type == VideoRecord.RecordResolutionyBLType.e_equipment ? CheckBoxType.selected : CheckBoxType.unselect);
            ui_16x9.Init(bl_type == VideoRecord.RecordResolutionyBLType.e_16_9 ? CheckBoxType.selected : CheckBoxType.unselect);
            ui_9x16.Init(bl_type == VideoRecord.RecordResolutionyBLType.e_9_16 ? CheckBoxType.selected : CheckBoxType.unselect);
            ui_4x3.Init(bl_type == VideoRecord.RecordResolutionyBLType.e_4_3 ? CheckBoxType.selected : CheckBoxType.unselect);
            ui_3x4.Init(bl_type == VideoRecord.RecordResolutionyBLType.e_3_4 ? CheckBoxType.selected : CheckBoxType.unselect);
            ui_1x1.Init(bl_type == VideoRecord.RecordResolutionyBLType.e_1_1 ? CheckBoxType.selected : CheckBoxType.unselect);
            ui_2x1.Init(bl_type == VideoRecord.RecordResolutionyBLType.e_2_1 ? CheckBoxType.selected : CheckBoxType.unselect);
            ui_custom.Init(bl_type == VideoRecord.RecordResolutionyBLType.e_custom ? CheckBoxType.selected : CheckBoxType.unselect);

            // Width and height can be typed only for e_custom. For every other type, for example
            // e_16_9, both inputs are locked and the zoom slider is shown instead.
            bool is_custom = bl_type == VideoRecord.RecordResolutionyBLType.e_custom;
            input_width.SetInteractable(is_custom);
            input_height.SetInteractable(is_custom);

            bool is_zoom = !is_custom;
            // Hides the slider's parent object, not just the slider.
            slider_zoom.transform.parent.gameObject.SetActive(is_zoom);
            if (is_zoom)
            {
                // Zoom is a continuous factor from 0.1 to 2.0. The range is set before value, so
                // the stored zoom is applied against this range rather than any range set earlier.
                slider_zoom.wholeNumbers = false;
                slider_zoom.minValue = 0.1f;
                slider_zoom.maxValue = 2.0f;
                slider_zoom.value = data.GetResolutionyZoom();
            }
            // Width and height are written even when the inputs are locked, so the locked fields
            // still show the current size.
            input_width.Init("宽度", data.GetResolutionyWidth().ToString());
            input_height.Init("高度", data.GetResolutionyHeight().ToString());
            input_framerate.Init("帧率", data.framerate.ToString());

            // Export and clear are enabled only while CheckViewIsClear returns false, and reset
            // only while CheckIsReset returns false.
            btn_export.interactable = !data.CheckViewIsClear();
            btn_reset.interactable = !data.CheckIsReset();
            btn_clear.interactable = !data.CheckViewIsClear();

            // The inner layout is rebuilt before the outer rect, so the outer size is computed
            // from child sizes that already reflect the slider being shown or hidden in this pass.
            LayoutRebuilder.ForceRebuildLayoutImmediate(rect_fbl);
            LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
        }
        b_init_ok = true;
    }
}
