/*
 * Edits one item's hidden flag, x and y offset, angle and zoom. Init stores the values and writes
 * them into a checkbox and four input fields. Finished edits are sent through ActionChangeData as
 * an EditorActionType plus a one-item list: text fields as raw strings and the hide state as a
 * bool. User edits never update the stored fields, so after an edit the widgets hold the live
 * values. b_init_ok is false until the first Init finishes and while InitUI runs, so handlers
 * ignore input in those periods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIEditorZhenLieItemGroup : MonoBehaviour
{
    public Action<EditorActionType, List<object> /* 坐标\缩放参数 */> ActionChangeData;

    [SerializeField] private RectTransform rect_content;

    // 隐藏
    [SerializeField] protected UICheckBox checkbox_showHole;

    // 坐标
    [SerializeField] private InputField input_posx;
    [SerializeField] private InputField input_posy;

    // 旋转
    [SerializeField] private InputField input_angel;

    // 缩放
    [SerializeField] private InputField input_zoom;

    // 数据
    private bool b_hide;
    private int dx = 0;
    private int dy = 0;
    private int angle = 0;
    /// <summary>
    /// Zoom defaults to 100 and the other values to 0 or false until Init replaces them.
    /// </summary>
    private int zoom = 100;

    // 初始化完成
    private bool b_init_ok;

    private void OnDestroy()
    {
        ActionChangeData = null;
    }

    private void Awake()
    {
        InitEvent();
    }

    public void Init(bool b_hide, int dx, int dy, int angle, int zoom)
    {
        this.b_hide = b_hide;
        this.dx = dx;
        this.dy = dy;
        this.angle = angle;
        this.zoom = zoom;

        InitUI();
    }

    #region init ui

    private void InitUI()
    {
        // Setting InputField.text here does not raise onEndEdit, but the flag still guards every
        // handler while the widgets are refreshed.
        b_init_ok = false;

        // The checkbox shows visibility rather than hiding, so b_hide = true gives unselect and
        // false gives select.
        checkbox_showHole.SetState(b_hide ? CheckBoxType.unselect : CheckBoxType.select);

        input_posx.text = dx.ToString();
        input_posy.text = dy.ToString();

        input_angel.text = angle.ToString();

        input_zoom.text = zoom.ToString();

        // 重新计算layout
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect_content);
        b_init_ok = true;
    }

    #endregion

    #region event

    private void InitEvent()
    {
        input_posx.onEndEdit.AddListener(OnEndEditPosX);
        input_posy.onEndEdit.AddListener(OnEndEditPosY);

        input_angel.onEndEdit.AddListener(OnEndEditAngle);

        input_zoom.onEndEdit.AddListener(OnEndEditZoom);

        // The checkbox does not toggle on its own here; its button only calls OnClcikShowHide,
        // which toggles it.
        checkbox_showHole.btn.onClick.AddListener(OnClcikShowHide);
    }

    /// <summary>
    /// The button only asks the checkbox to toggle itself. The hide flag sent is read back after Click,
    /// so it follows the new state: unselected means hidden.
    /// </summary>
    private void OnClcikShowHide()
    {
        if (!b_init_ok)
            return;

        checkbox_showHole.Click();

        ActionChangeData?.Invoke(EditorActionType.e_common_zhenlieitem_change_hide_bool,
            new List<object>() {!checkbox_showHole.CheckSelected()});
    }

    private void OnEndEditPosX(string s)
    {
        if (!b_init_ok)
            return;

        // The text goes out unparsed, so an entry like "abc" still reaches ActionChangeData.
        ActionChangeData?.Invoke(EditorActionType.e_common_zhenlieitem_change_posx_string, new List<object>() {s});
    }

    private void OnEndEditPosY(string s)
    {
        if (!b_init_ok)
            return;

        ActionChangeData?.Invoke(EditorActionType.e_common_zhenlieitem_change_posy_string, new List<object>() {s});
    }

    private void OnEndEditAngle(string s)
    {
        if (!b_init_ok)
            return;

        ActionChangeData?.Invoke(EditorActionType.e_common_zhenlieitem_change_angle_string, new List<object>() {s});
    }

    private void OnEndEditZoom(string s)
    {
        if (!b_init_ok)
            return;

        // Like the other fields, zoom is sent as typed text with no range check here.
        ActionChangeData?.Invoke(EditorActionType.e_common_zhenlieitem_change_zoom_string, new List<object>() {s});
    }

    #endregion
}
