/*
 * Edits the four sides (top, bottom, left, right) of a single PlaneJGG and reports each changed
 * side through ActionChangeSizeJgg, as a new integer plus a side code. Each show reads the four
 * values into cur_* and the inputs. On end-edit, the text is cut by StringHelper.SubString, parsed
 * as a float and rounded, then sent only if it differs from the cached value. ActionChangeSizeJgg
 * is cleared on hide, so the owner must set it again for each show.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ObjInfoPlaneJGGItemView : ObjInfoBaseView
{
    #region UI
    [SerializeField] protected InputField input_size_top;
    [SerializeField] protected InputField input_size_bottom;
    [SerializeField] protected InputField input_size_left;
    [SerializeField] protected InputField input_size_right;
    #endregion

    #region 将数据暴露给上一级
    DrawObjs.PlaneJGG data { get; set; }
    /// <summary>
    /// Values read at the last show, used to skip sends that would not change a side; only
    /// InitUISize refreshes them.
    /// </summary>
    int cur_top = 0;
    int cur_bottom = 0;
    int cur_left = 0;
    int cur_right = 0;
    /// <summary>
    /// Called with the rounded new size and a side code: 1 top, 2 bottom, 3 left, 4 right.
    /// </summary>
    public Action<int, byte> ActionChangeSizeJgg;
    #endregion
    protected override void OnAwakeDo() {
        base.OnAwakeDo();
        InitEvent();
    }

    protected override void OnShowDo() {
        base.OnShowDo();
        InitUI();
    }

    protected override void OnHideDo() {
        base.OnHideDo();
        b_init_ok = false;
        ActionChangeSizeJgg = null;
    }

    public void Show(DrawObjs.PlaneJGG data) {
        this.data = data;
        Show();
    }

    void InitUI() {
        b_init_ok = false;
        InitUISize();
        InitSize();
        b_init_ok = true;
    }

    void InitUISize() {
        // With no data the four inputs keep whatever text they already had.
        if (data == null) return;
        cur_top = data.GetJGGTop();
        cur_bottom = data.GetJGGBottom();
        cur_left = data.GetJGGLeft();
        cur_right = data.GetJGGRight();
        input_size_top.text = cur_top.ToString();
        input_size_bottom.text = cur_bottom.ToString();
        input_size_left.text = cur_left.ToString();
        input_size_right.text = cur_right.ToString();
    }

    void InitEvent() {
        input_size_top.onEndEdit.AddListener(OnInputSizeTopChange);
        input_size_bottom.onEndEdit.AddListener(OnInputSizeBottomChange);
        input_size_left.onEndEdit.AddListener(OnInputSizeLeftChange);
        input_size_right.onEndEdit.AddListener(OnInputSizeRightChange);
    }

    void OnInputSizeTopChange(string s) {
        if (!b_init_ok) return;
        // The text is cut with a length argument of 5, parsed, and rounded. For example, "12.6"
        // becomes 13 and is sent with side code 1 unless cur_top is already 13; text that does not
        // parse sends nothing.
        StringHelper.SubString(ref s,5);
        float fval = 0;
        if (!float.TryParse(s, out fval)) {
            return;
        }
        var v = Mathf.RoundToInt(fval);
        if (v == cur_top) return;
        ActionChangeSizeJgg?.Invoke(v, 1);
    }

    void OnInputSizeBottomChange(string s) {
        if (!b_init_ok) return;
        StringHelper.SubString(ref s, 5);
        float fval = 0;
        if (!float.TryParse(s, out fval)) {
            return;
        }
        var v = Mathf.RoundToInt(fval);
        if (v == cur_bottom) return;
        ActionChangeSizeJgg?.Invoke(v, 2);
    }

    void OnInputSizeLeftChange(string s) {
        if (!b_init_ok) return;
        StringHelper.SubString(ref s, 5);
        float fval = 0;
        if (!float.TryParse(s, out fval)) {
            return;
        }
        var v = Mathf.RoundToInt(fval);
        if (v == cur_left) return;
        ActionChangeSizeJgg?.Invoke(v, 3);
    }

    void OnInputSizeRightChange(string s) {
        if (!b_init_ok) return;
        StringHelper.SubString(ref s, 5);
        float fval = 0;
        if (!float.TryParse(s, out fval)) {
            return;
        }
        var v = Mathf.RoundToInt(fval);
        if (v == cur_right) return;
        ActionChangeSizeJgg?.Invoke(v, 4);
    }
}
