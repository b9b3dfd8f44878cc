/*
 * Edit panel with one input for the width of a list of plane lie-line-between objects. Each show
 * fills input_width from data[0].GetWidth(), and an end-edit made after setup sends the raw text
 * as e_plane_lieline_between_width through ActionChangeData.
 */
using System.Collections.Generic;
using Data.Common;
using GLDraw;
using UnityEngine;
using UnityEngine.UI;

public class ObjInfoPlaneLieLineBetweenView : ObjInfoBaseView
{
    #region UI
    [SerializeField] protected InputField input_width;
    #endregion
    List<GLDrawObj2DPlaneLieLineBetween> data = null;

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

    public void Show(List<GLDrawObj2DPlaneLieLineBetween> data) {
        this.data = data;
        Show();
    }

    void InitUI() {
        b_init_ok = false;
        InitUIWidth();
        InitSize();
        b_init_ok = true;
    }

    void InitUIWidth() {
        // The row is hidden first, so an empty list or a null first entry leaves it hidden;
        // otherwise only the first entry's width is shown.
        input_width.transform.parent.gameObject.SetActive(false);
        if (data == null || data.Count == 0) {//没有data(刚刚创建，未被赋值)，直接返回
            return;
        }
        var p0 = data[0];
        if (p0 == null) {//其实不可能为null，加这个就是为了安全
            return;
        }

        input_width.transform.parent.gameObject.SetActive(true);
        input_width.text = p0.GetWidth().ToString();
    }

    void InitEvent() {
        input_width.onEndEdit.AddListener(OnInputChangeWidth);
    }
    void OnInputChangeWidth(string s) {
        if (!b_init_ok) return;
        ActionChangeData?.Invoke(EditorActionType.e_plane_lieline_between_width, new List<object>() { s });
    }
}
