/*
 * Edits one sun keyframe of a recording: its frame index, two angles set with circular sliders,
 * and a toggle. Every widget callback raises ActionCtrl with a RecordCtrl value. The argument list
 * starts with the RecordDataAniSingeSun being edited and is followed by the new value, so the
 * receiver knows which node changed. Init stores the node, and InitUI pushes its values into the
 * widgets while b_init_ok is false, so the callbacks those writes raise are not sent. Drag
 * gestures send a drag command for each move and a separate end command when they finish.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
public class UIVideoRecordParsSunNode : MonoBehaviour
{
    public Action<UIVideoRecordCustom.RecordCtrl, List<object>> ActionCtrl = null;
    [SerializeField] Button btn_delete;
    [SerializeField] UIEventInputNumItem inputevent_framerater_index;
    [SerializeField] UICircleSlider circle_slider_sun_horizontal_angle;
    [SerializeField] UICircleSlider circle_slider_sun_position_angle;

    [SerializeField] Toggle tog_nishizhen;
    [SerializeField] GameObject obj_tog_nishizhen;

    /// <summary>
    /// The handlers check only b_init_ok, not this field, so after Init(null) they send null as the
    /// first argument.
    /// </summary>
    VideoRecord.RecordDataAniSingeSun data = null;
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

        btn_delete.onClick.AddListener(FunOnClickDelete);
        inputevent_framerater_index.ActionChangeDragNum = FunChangeFramerateIndexDrag;
        inputevent_framerater_index.ActionChangeEndNum = FunChangeFramerateIndexEnd;
        circle_slider_sun_horizontal_angle.ActionOnDrag = FunActionOnDragSunHorizontalAngle;
        circle_slider_sun_position_angle.ActionOnDrag = FunActionOnDragSunPositionAngle;
        circle_slider_sun_horizontal_angle.ActionOnDragEnd = FunActionOnDragSunHorizontalAngleEnd;
        circle_slider_sun_position_angle.ActionOnDragEnd = FunActionOnDragSunPositionAngleEnd;
        tog_nishizhen.onValueChanged.AddListener(FunOnChangeNishizhenTog);
    }
    void FunOnChangeNishizhenTog(bool b)
    {
        if (!b_init_ok)
            return;
        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.change_sun_node_nishizhen, new List<object>() { data, b });
    }
    void FunOnClickDelete()
    {
        if (!b_init_ok)
            return;
        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.delete_sun_node, new List<object>() { data });
    }

    void FunChangeFramerateIndexDrag(int i)
    {
        if (!b_init_ok)
            return;
        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.change_sun_node_framerater_index_drag, new List<object>() { data, i });
    }

    void FunChangeFramerateIndexEnd(int i)
    {
        if (!b_init_ok)
            return;
        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.change_sun_node_framerater_index_end, new List<object>() { data, i });
    }

    void FunActionOnDragSunHorizontalAngle(float f)
    {
        if (!b_init_ok)
            return;
        // The angle is truncated toward zero before it is sent, so 45.9 becomes 45 and -0.7
        // becomes 0; the same cast is used in the three handlers below.
        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.change_sun_node_horizontal_drag, new List<object>() { data, (int)f });
    }

    void FunActionOnDragSunPositionAngle(float f)
    {
        if (!b_init_ok)
            return;
        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.change_sun_node_position_drag, new List<object>() { data, (int)f });
    }

    void FunActionOnDragSunHorizontalAngleEnd(float f)
    {
        if (!b_init_ok)
            return;
        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.change_sun_node_horizontal_end, new List<object>() { data, (int)f });
    }

    void FunActionOnDragSunPositionAngleEnd(float f)
    {
        if (!b_init_ok)
            return;
        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.change_sun_node_position_end, new List<object>() { data, (int)f });
    }

    public void Init(VideoRecord.RecordDataAniSingeSun data)
    {
        this.data = data;
        InitUI();
    }
    void InitUI()
    {
        // Each step below checks data for null on its own, so a null node leaves all widgets
        // unchanged while the flag is still set back to true.
        b_init_ok = false;
        InitUIFrameratePosIndex();
        InitUISunHorizontalAngle();
        InitUISunPositionAngle();
        InitUINiShizhenTog();
        b_init_ok = true;
    }
    void InitUIFrameratePosIndex()
    {
        if (data == null)
            return;

        // Passes the node's current frame index, with 0 and the total from GetVideoAllFramerate()
        // as the remaining two numbers.
        inputevent_framerater_index.InitUI("光照帧", data.pos_framerate_index, 0, data.GetVideoAllFramerate());
    }
    void InitUISunHorizontalAngle()
    {
        if (data == null)
            return;
        InitUICiclider(circle_slider_sun_horizontal_angle, data.sun_horizontal_angle);
    }
    void InitUISunPositionAngle()
    {
        if (data == null)
            return;
        InitUICiclider(circle_slider_sun_position_angle, data.sun_position_angle);
    }
    /// <summary>
    /// The stored value is converted with GetAngelByValue before Init, so the slider receives an
    /// angle rather than the raw value; a null slider is skipped.
    /// </summary>
    void InitUICiclider(UICircleSlider uiciclider, float f)
    {
        if (uiciclider == null)
            return;
        uiciclider.Init(uiciclider.GetAngelByValue(f));
    }
    void InitUINiShizhenTog()
    {
        if (data == null)
            return;
        // When CheckIsLast is true the toggle is hidden and its isOn is left unchanged; otherwise
        // it shows b_is_nishizhen.
        bool b = data.CheckIsLast();
        obj_tog_nishizhen.SetActive(!b);
        if (b)
            return;
        // Setting isOn raises onValueChanged when the value changes; because b_init_ok is still
        // false here, that call is not sent as a user edit.
        tog_nishizhen.isOn = data.b_is_nishizhen;
    }
}
