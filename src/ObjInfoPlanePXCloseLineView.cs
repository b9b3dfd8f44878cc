/*
 * Edit panel for a list of closed plane lines. It fills px_group, a line-type group, a
 * line-parameter group and an array toggle from data[0], and forwards the groups' edits through
 * ActionChangeData. The toggle row is offered only when exactly one object is selected and that
 * object implements IGLDrawObjZhenLie with ICheckCanZhenLie true. Turning the toggle on asks the
 * owner, through CallOpenZhenLieSubWindow, to open a sub-window, passing a callback that switches
 * the toggle back off. b_init_ok blocks every forward while InitUI runs and after hide.
 */
using System;
using System.Collections.Generic;
using Data.Common;
using GLDraw;
using UnityEngine;
using UnityEngine.UI;

public class ObjInfoPlanePXCloseLineView : ObjInfoBaseView
{
    #region data
    List<IGLDrawObjPlaneCloseLinePX> data = null;
    #endregion

    /// <summary>
    /// Receives the object's ZhenLieType, its parameter string, and a callback that resets the
    /// toggle; OnHideDo sets it to null.
    /// </summary>
    public Action<Data.Common.ZhenLieType, string, Action> CallOpenZhenLieSubWindow;

    #region UI
    [SerializeField] protected UIEditorLineTypeGroup line_type_group;
    [SerializeField] protected UIEditorLineParameterGroup line_parameter_group;
    [SerializeField] protected UIEditorPXGroup px_group;
    [SerializeField] Toggle tog_show_array_group;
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
        CallOpenZhenLieSubWindow = null;
    }

    public void Show(List<IGLDrawObjPlaneCloseLinePX> data) {
        this.data = data;
        Show();
    }

    void InitUI() {
        b_init_ok = false;
        InitUIPXGroup();
        InitUILineType();
        InitUILineParameter();
        InitUIZhenLie();
        InitSize();
        b_init_ok = true;
    }

    void InitUIPXGroup() {
        px_group.gameObject.SetActive(false);
        if (data == null || data.Count == 0) {
            return;
        }
        var p0 = data[0];
        if (p0 == null) {
            return;
        }
        px_group.gameObject.SetActive(true);
        px_group.Init(p0.IGetPXWidth(), p0.IGetPXHeight(), p0.IGetPXPos(), p0.IGetReverse());
    }

    void InitUILineType() {
        line_type_group.gameObject.SetActive(false);
        if (data == null || data.Count == 0) {//没有data(刚刚创建，未被赋值)，直接返回
            return;
        }
        if (data[0] == null) {//其实不可能为null，加这个就是为了安全
            return;
        }
        line_type_group.gameObject.SetActive(true);
        var t_line_type = data[0].IGetLineCloseType();
        line_type_group.Init(t_line_type);
    }

    void InitUILineParameter() {
        line_parameter_group.gameObject.SetActive(false);
        if (data == null || data.Count == 0) {//没有data(刚刚创建，未被赋值)，直接返回
            return;
        }
        if (data[0] == null) {//其实不可能为null，加这个就是为了安全
            return;
        }
        // The parameter group needs the closed line itself. If the first entry returns null, only
        // this group stays hidden, while the type group may still show.
        var line_close = data[0].IGetLineClose();
        if (line_close == null) {
            return;
        }
        line_parameter_group.gameObject.SetActive(true);
        line_parameter_group.Init(line_close);
    }

    void InitUIZhenLie() {
        tog_show_array_group.transform.parent.gameObject.SetActive(false);
        // Exactly one object is required; with none, or with two or more, the toggle row stays
        // hidden.
        if (data == null || data.Count != 1) {
            return;
        }
        var p0 = (data[0] as IGLDrawObjZhenLie);
        if (p0 == null) {
            return;
        }
        if (!p0.ICheckCanZhenLie()) {
            return;
        }
        tog_show_array_group.transform.parent.gameObject.SetActive(true);
    }

    void InitEvent() {
        line_type_group.ActionOnChangeType = FunActionOnChangeType;
        line_parameter_group.ActionChangeData = FunActionChangeData;
        // Both groups share FunActionChangeData, which adds the b_init_ok check before forwarding.
        px_group.ActionChangeData = FunActionChangeData;
        tog_show_array_group.onValueChanged.AddListener(FunOnClickTogZhenLie);
    }

    void FunActionOnChangeType(Data.Common.EnumLineType t) {
        if (!b_init_ok) return;
        ActionChangeData?.Invoke(EditorActionType.e_common_change_line_type_int, new List<object>() { (int)t });
    }

    void FunActionChangeData(EditorActionType a, List<object> b) {
        if (!b_init_ok) return;
        ActionChangeData?.Invoke(a, b);
    }

    void FunOnClickTogZhenLie(bool b) {
        // Only switching the toggle on opens the sub-window; switching it off does nothing,
        // including the reset made by the close callback.
        if (!b) return;
        if (!b_init_ok) return;
        if (data == null || data.Count != 1) {
            return;
        }
        var p0 = (data[0] as IGLDrawObjZhenLie);
        if (p0 == null) {
            return;
        }
        CallOpenZhenLieSubWindow?.Invoke(p0.IGetZhenLieType(),
            p0.IGetZhenLiePar()
            , () => {
                // Setting isOn raises onValueChanged with false, which the first check of this
                // method ignores.
                tog_show_array_group.isOn = false;
            }
            );
    }
}
