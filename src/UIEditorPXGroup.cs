/*
 * Edits the pixel settings of a plane: width and height text fields, a left, center or right
 * position picked by three toggles, and a reverse-direction toggle. Init copies the values in and
 * pushes them into the widgets. User edits leave through ActionChangeData as an EditorActionType
 * plus a one-item list: width and height as raw strings, position as an int and direction as a
 * bool. User edits never update the stored fields; only Init does. b_init_ok blocks the handlers
 * that setting toggle values fires during InitUI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIEditorPXGroup : MonoBehaviour
{
    public Action<EditorActionType, List<object>> ActionChangeData;

    [SerializeField] private RectTransform rect_content;

    // 宽高
    [SerializeField] private InputField input_px_kd;
    [SerializeField] private InputField input_px_gd;

    // 位置
    [SerializeField] private Toggle tog_left;
    [SerializeField] private Toggle tog_center;
    [SerializeField] private Toggle tog_right;

    // 方向
    [SerializeField] private Toggle tog_dir;

    // 数据
    private int px_width;
    private int px_high;
    /// <summary>
    /// -1 means left, 0 center and 1 right, matching both the switch in InitPXPos and the values
    /// the toggle handlers send.
    /// </summary>
    private int px_pos;
    private bool b_reverse;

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

    public void Init(int px_width, int px_high, int px_pos, bool b_reverse)
    {
        this.px_width = px_width;
        this.px_high = px_high;
        this.px_pos = px_pos;
        this.b_reverse = b_reverse;

        InitUI();
    }

    #region init ui

    private void InitUI()
    {
        // Setting Toggle.isOn below raises onValueChanged, so this flag makes those handlers
        // return without sending anything.
        b_init_ok = false;
        InitPXWidthHeight();
        InitPXPos();
        InitPXDir();
        // 重新计算layout
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect_content);
        b_init_ok = true;
    }

    private void InitPXWidthHeight()
    {
        input_px_kd.text = px_width.ToString();
        input_px_gd.text = px_high.ToString();
    }

    private void InitPXPos()
    {
        // All three are cleared first so that at most one ends up on. For px_pos = 1 only
        // tog_right is set, and an unlisted value such as 2 leaves none on.
        tog_left.isOn = false;
        tog_center.isOn = false;
        tog_right.isOn = false;

        var t_temp = px_pos;
        switch (t_temp)
        {
            case 0:
                tog_center.isOn = true;
                break;
            case -1:
                tog_left.isOn = true;
                break;
            // 右对齐
            case 1:
                tog_right.isOn = true;
                break;
        }
    }

    private void InitPXDir()
    {
        tog_dir.isOn = false;
        if (b_reverse)
            tog_dir.isOn = true;
        else
            tog_dir.isOn = false;
    }
    

    #endregion

    #region event

    private void InitEvent()
    {
        // 宽高
        input_px_kd.onEndEdit.AddListener(OnInputGTChangeKD);
        input_px_gd.onEndEdit.AddListener(OnInputGTChangeGD);

        // 方位
        tog_left.onValueChanged.AddListener(OnClickTogPosLeft);
        tog_center.onValueChanged.AddListener(OnClickTogPosCenter);
        tog_right.onValueChanged.AddListener(OnClickTogPosRight);

        // 方向
        tog_dir.onValueChanged.AddListener(OnClickTogDir);
    }

    private void OnInputGTChangeKD(string s)
    {
        if (!b_init_ok) return;
        // The text is sent unparsed, so input such as "abc" still reaches ActionChangeData.
        ActionChangeData?.Invoke(EditorActionType.e_plane_change_px_width_string, new List<object>() {s});
    }

    private void OnInputGTChangeGD(string s)
    {
        if (!b_init_ok) return;
        ActionChangeData?.Invoke(EditorActionType.e_plane_change_px_height_string, new List<object>() {s});
    }

    public void OnClickTogPosLeft(bool b)
    {
        if (!b_init_ok) return;
        // Only the toggle being turned on reports, so moving from left to right sends just 1; left
        // turning off sends nothing.
        if (!b) return;
        ActionChangeData?.Invoke(EditorActionType.e_plane_change_px_pos_int, new List<object>() {-1});
    }

    public void OnClickTogPosCenter(bool b)
    {
        if (!b_init_ok) return;
        if (!b) return;
        ActionChangeData?.Invoke(EditorActionType.e_plane_change_px_pos_int, new List<object>() {0});
    }

    public void OnClickTogPosRight(bool b)
    {
        if (!b_init_ok) return;
        if (!b) return;
        ActionChangeData?.Invoke(EditorActionType.e_plane_change_px_pos_int, new List<object>() {1});
    }

    private void OnClickTogDir(bool b)
    {
        if (!b_init_ok) return;
        // Unlike position, direction reports both states by passing the toggle's bool itself.
        ActionChangeData?.Invoke(EditorActionType.e_plane_change_px_reverse_bool, new List<object>() {b});
    }

    #endregion
}
