/*
 * Edit panel with one input for the height of a list of plane hang-line-between objects. Each show
 * writes data[0].GetHeight() into input_height, and an end-edit sends the raw text up as
 * e_plane_hangeline_between_height. b_init_ok is false while the input is filled and after hide,
 * so only edits made after setup are sent.
 */
using System.Collections.Generic;
using Data.Common;
using GLDraw;
using UnityEngine;
using UnityEngine.UI;

public class ObjInfoPlaneHangLineBetweenView : ObjInfoBaseView
{
    #region UI
    [SerializeField] protected InputField input_height;
    #endregion
    List<GLDrawObj2DPlaneHangLineBetween> data = null;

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
    }

    public void Show(List<GLDrawObj2DPlaneHangLineBetween> data) {
        this.data = data;
        Show();
    }

    void InitUI() {
        b_init_ok = false;
        InitUHeight();
        InitSize();
        b_init_ok = true;
    }

    void InitUHeight() {
        // The row is hidden first, so an empty list or a null first entry leaves it hidden.
        input_height.transform.parent.gameObject.SetActive(false);
        if (data == null || data.Count == 0) {//没有data(刚刚创建，未被赋值)，直接返回
            return;
        }
        var p0 = data[0];
        if (p0 == null) {//其实不可能为null，加这个就是为了安全
            return;
        }

        input_height.transform.parent.gameObject.SetActive(true);
        input_height.text = p0.GetHeight().ToString();
    }

    void InitEvent() {
        input_height.onEndEdit.AddListener(OnInputChangeHeight);
    }

    void OnInputChangeHeight(string s) {
        if (!b_init_ok) return;
        ActionChangeData?.Invoke(EditorActionType.e_plane_hangeline_between_height, new List<object>() { s });
    }
}
