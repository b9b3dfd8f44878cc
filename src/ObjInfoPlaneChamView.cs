/*
 * Shows the chamfer settings of a list of chamferable points, taking every displayed value from
 * the first entry only, and relays edits upward through ActionChangeData. OnAwakeDo wires the two
 * child groups' callbacks once, and each show rebuilds the groups from data_cham. b_init_ok stays
 * false while the groups are filled, so a type change raised during setup is not reported.
 */
using System.Collections.Generic;
using Data.Common;
using UnityEngine;

public class ObjInfoPlaneChamView : ObjInfoBaseView
{
    #region UI
    [SerializeField] protected UIEditorChamTypeGroup cham_type_group;
    [SerializeField] protected UIEditorChamParameterGroup cham_parameter_group;
    #endregion

    List<IPointCham> data_cham = null;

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

    public void Show(List<IPointCham> data_cham) {
        this.data_cham = data_cham;
        Show();
    }

    void InitUI() {
        b_init_ok = false;
        InitUIChamType();
        InitSize();
        b_init_ok = true;
    }

    void InitUIChamType() {
        // An empty or missing list, or a first point whose ICheckCanCham is false, hides both
        // groups; InitUI still sets b_init_ok to true afterwards.
        if (data_cham == null || data_cham.Count == 0) {
            cham_type_group.gameObject.SetActive(false);
            cham_parameter_group.gameObject.SetActive(false);
            return;
        }
        var p0 = data_cham[0];
        if (p0 == null || !p0.ICheckCanCham()) {
            cham_type_group.gameObject.SetActive(false);
            cham_parameter_group.gameObject.SetActive(false);
            return;
        }
        cham_type_group.Init(p0.IGetChamType());
        cham_type_group.gameObject.SetActive(true);

        cham_parameter_group.Init(p0);
        cham_parameter_group.gameObject.SetActive(true);
    }

    void InitEvent() {
        cham_type_group.ActionOnChangeType = FunActionOnChangeType;
        // Parameter edits are forwarded unchanged, without the b_init_ok check that
        // FunActionOnChangeType applies to type changes.
        cham_parameter_group.ActionChangeData = (EditorActionType arg1, List<object> arg2) => {ActionChangeData?.Invoke(arg1, arg2); };
    }

    void FunActionOnChangeType(Data.Common.ChamferingType t) {
        if (!b_init_ok) return;
        ActionChangeData?.Invoke(EditorActionType.e_common_change_cham_type_int, new List<object>() { (int)t});
    }
}
