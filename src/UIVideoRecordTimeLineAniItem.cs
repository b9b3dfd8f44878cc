/*
 * Shows one timeline row for either a mesh entry or a sun entry. Mesh entries get start, end and
 * center sliders plus a fill bar spanning start to end; sun entries get a single position slider.
 * Slider drags, drag ends and icon clicks become RecordCtrl commands carrying the entry and the
 * slider value through ActionCtrl, and each handler checks the entry's runtime type so only the
 * matching controls react. Dragging the fill or the sun icon drives the matching slider. Nothing
 * is sent until Init has finished InitUI.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIVideoRecordTimeLineAniItem : MonoBehaviour
{
    public System.Action<UIVideoRecordCustom.RecordCtrl, List<object>> ActionCtrl;

    [SerializeField] private UISliderEx slider_center;
    [SerializeField] private UISliderEx slider_start;
    [SerializeField] private UISliderEx slider_end;
    [SerializeField] private UIEventItem uievent;
    /// <summary>
    /// Its width is the full track length used to size and place the fill bar.
    /// </summary>
    [SerializeField] private RectTransform rect;
    [SerializeField] private RectTransform rect_fill;

    [SerializeField] private UISliderEx slider_pos_sun;
    [SerializeField] private UIEventItem uievent_sun;

    private VideoRecord.RecordDataAniSinge data;
    private bool b_init_ok;

    private void Awake()
    {
        InitEvent();
    }

    private void OnDestroy()
    {
        ActionCtrl = null;
    }

    public void Init(VideoRecord.RecordDataAniSinge data)
    {
        this.data = data;
        InitUI();
    }

    private void InitEvent()
    {
        // Listeners are added once in Awake, so reusing a row through Init does not add duplicate
        // handlers.
        slider_start.EventDrag.AddListener(FunOnChangeStartSliderDrag);
        slider_end.EventDrag.AddListener(FunOnChangeEndSliderDrag);
        slider_center.EventDrag.AddListener(FunOnChangeCenterSliderDrag);

        slider_start.EventDragEnd.AddListener(FunOnChangeStartSliderEnd);
        slider_end.EventDragEnd.AddListener(FunOnChangeEndSliderEnd);
        slider_center.EventDragEnd.AddListener(FunOnChangeCenterSliderEnd);

        uievent.OnClickIcon = FunOnClickIcon;
        uievent.OnEventDrag = FunOnEventDragAniEvent;
        uievent.OnEventDragEnd = FunOnEventEndDragAniEvent;

        slider_pos_sun.EventDrag.AddListener(FunOnChangeSliderSunDrag);
        slider_pos_sun.EventDragEnd.AddListener(FunOnChangeSliderSunEnd);
        uievent_sun.OnClickIcon = FunOnClickIconSun;
        uievent_sun.OnEventDrag = FunOnEventDragSunEvent;
        uievent_sun.OnEventDragEnd = FunOnEventEndDragSunEvent;

    }

    /// <summary>
    /// A drag on the fill area is passed to the center slider, as if that slider had been dragged
    /// directly.
    /// </summary>
    private void FunOnEventDragAniEvent(UnityEngine.EventSystems.PointerEventData eventData)
    {
        slider_center.OnDrag(eventData);
    }

    private void FunOnEventEndDragAniEvent(UnityEngine.EventSystems.PointerEventData eventData)
    {
        slider_center.OnEndDrag(eventData);
    }

    private void FunOnEventDragSunEvent(UnityEngine.EventSystems.PointerEventData eventData)
    {
        slider_pos_sun.OnDrag(eventData);
    }

    private void FunOnEventEndDragSunEvent(UnityEngine.EventSystems.PointerEventData eventData)
    {
        slider_pos_sun.OnEndDrag(eventData);
    }

    private void FunOnChangeCenterSliderDrag(float f)
    {
        if (!b_init_ok)
        {
            return;
        }
        // Mesh handlers ignore sun entries, and sun handlers ignore mesh entries, though both
        // share one prefab.
        if (!(data is VideoRecord.RecordDataAniSingeMesh))
        {
            return;
        }
        // Payload is [entry, value]; the value lies in 0..1 because InitUISlider* sets that range.
        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.change_ani_center_timeline_bl_drag, new List<object>() { data, f });
    }

    private void FunOnChangeStartSliderDrag(float f)
    {
        if (!b_init_ok)
        {
            return;
        }
        if (!(data is VideoRecord.RecordDataAniSingeMesh))
        {
            return;
        }
        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.change_ani_start_timeline_bl_drag, new List<object>() { data, f });
    }

    private void FunOnChangeEndSliderDrag(float f)
    {
        if (!b_init_ok)
        {
            return;
        }
        if (!(data is VideoRecord.RecordDataAniSingeMesh))
        {
            return;
        }
        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.change_ani_end_timeline_bl_drag, new List<object>() { data, f });
    }

    private void FunOnChangeCenterSliderEnd(float f)
    {
        if (!b_init_ok)
        {
            return;
        }
        if (!(data is VideoRecord.RecordDataAniSingeMesh))
        {
            return;
        }
        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.change_ani_center_timeline_bl_end, new List<object>() { data, f });
    }

    private void FunOnChangeStartSliderEnd(float f)
    {
        if (!b_init_ok)
        {
            return;
        }
        if (!(data is VideoRecord.RecordDataAniSingeMesh))
        {
            return;
        }
        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.change_ani_start_timeline_bl_end, new List<object>() { data, f });
    }

    private void FunOnChangeEndSliderEnd(float f)
    {
        if (!b_init_ok)
        {
            return;
        }
        if (!(data is VideoRecord.RecordDataAniSingeMesh))
        {
            return;
        }
        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.change_ani_end_timeline_bl_end, new List<object>() { data, f });
    }

    private void FunOnClickIcon()
    {
        if (!b_init_ok)
        {
            return;
        }
        if (!(data is VideoRecord.RecordDataAniSingeMesh))
        {
            return;
        }
        // Mesh and sun icon clicks both send choose_ani with the entry as the only element.
        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.choose_ani, new List<object>() { data });
    }

    private void FunOnChangeSliderSunDrag(float f)
    {
        if (!b_init_ok)
        {
            return;
        }
        if (!(data is VideoRecord.RecordDataAniSingeSun))
        {
            return;
        }
        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.change_sun_node_framerater_index_drag_bl, new List<object>() { data, f });
    }

    private void FunOnChangeSliderSunEnd(float f)
    {
        if (!b_init_ok)
        {
            return;
        }
        if (!(data is VideoRecord.RecordDataAniSingeSun))
        {
            return;
        }
        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.change_sun_node_framerater_index_end_bl, new List<object>() { data, f });
    }

    private void FunOnClickIconSun()
    {
        if (!b_init_ok)
        {
            return;
        }
        if (!(data is VideoRecord.RecordDataAniSingeSun))
        {
            return;
        }
        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.choose_ani, new List<object>() { data });
    }

    /// <summary>
    /// Both overloads always run; the cast yields null for the other type, so that overload only
    /// hides its controls. For a sun entry the mesh overload hides start, end and the fill, and the
    /// sun overload shows the position slider.
    /// </summary>
    private void InitUI()
	{
        b_init_ok = false;
        InitUI(data as VideoRecord.RecordDataAniSingeMesh);
        InitUI(data as VideoRecord.RecordDataAniSingeSun);
        b_init_ok = true;
    }

    private void InitUI(VideoRecord.RecordDataAniSingeMesh singe)
    {
        // Hidden first so a reused row from the other entry type leaves no stale controls;
        // slider_center is set only in InitUISliderCenter.
        slider_start.gameObject.SetActive(false);
        slider_end.gameObject.SetActive(false);
        uievent.gameObject.SetActive(false);

        if (singe == null)
        {
            return;
        }

        InitUISliderCenter(singe);
        InitUISliderStart(singe);
        InitUISliderEnd(singe);
        InitUIFill(singe);
	}

    private void InitUISliderCenter(VideoRecord.RecordDataAniSingeMesh singe)
    {
        if (singe == null)
        {
            return;
        }
        // Shown only while CheckViewIsClear is false, matching the start, end and fill controls.
        slider_center.gameObject.SetActive(!singe.CheckViewIsClear());
        slider_center.wholeNumbers = false;
        slider_center.minValue = 0;
        slider_center.maxValue = 1f;
        // Placed at the midpoint of the start and end indices; for start 10 and end 30, index 20
        // is converted to a 0..1 slider value.
        slider_center.value = singe.FramerateNumToSliderBL((singe.start_framerate_index + singe.end_framerate_index) / 2);
    }

    private void InitUISliderStart(VideoRecord.RecordDataAniSingeMesh singe)
    {
        if (singe == null)
        {
            return;
        }
        slider_start.gameObject.SetActive(!singe.CheckViewIsClear());
        slider_start.wholeNumbers = false;
        slider_start.minValue = 0;
        slider_start.maxValue = 1f;
        slider_start.value = singe.FramerateNumToSliderBL(singe.start_framerate_index);
    }

    private void InitUISliderEnd(VideoRecord.RecordDataAniSingeMesh singe)
    {
        if (singe == null)
        {
            return;
        }
        slider_end.gameObject.SetActive(!singe.CheckViewIsClear());
        slider_end.wholeNumbers = false;
        slider_end.minValue = 0;
        slider_end.maxValue = 1f;
        slider_end.value = singe.FramerateNumToSliderBL(singe.end_framerate_index);
    }

    private void InitUIFill(VideoRecord.RecordDataAniSingeMesh singe)
    {
        if (singe == null)
        {
            return;
        }
        uievent.gameObject.SetActive(!singe.CheckViewIsClear());

        // Reads the slider values just set, so InitUIFill must run after InitUISliderStart and
        // InitUISliderEnd.
        float start = slider_start.value;
        float end = slider_end.value;
        float width = rect.rect.width;
        Vector2 v2_ = rect_fill.sizeDelta;
        // With width 500, start 0.2 and end 0.6, the fill is 200 wide at x 100; the height is
        // kept.
        rect_fill.sizeDelta = new Vector2(width*(end-start), v2_.y);
        rect_fill.anchoredPosition = new Vector2(width*start, 0);
        // Passes the entry's chosen state to the fill's event item.
        uievent.Init(singe.CheckIsChoose());
    }

    private void InitUI(VideoRecord.RecordDataAniSingeSun singe)
    {
        slider_pos_sun.gameObject.SetActive(false);

        if (singe == null)
        {
            return;
        }

        InitUISliderPos(singe);
    }

    private void InitUISliderPos(VideoRecord.RecordDataAniSingeSun singe)
    {
        if (singe == null)
        {
            return;
        }
        slider_pos_sun.gameObject.SetActive(!singe.CheckViewIsClear());
        slider_pos_sun.wholeNumbers = false;
        slider_pos_sun.minValue = 0;
        slider_pos_sun.maxValue = 1f;
        // Slider value comes from the entry's own pos_framerate_index conversion.
        slider_pos_sun.value = singe.FramerateNumToSliderBL(singe.pos_framerate_index);

        uievent_sun.Init(singe.CheckIsChoose());
    }
}
