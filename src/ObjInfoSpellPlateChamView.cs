/*
 * Shows the chamfer settings of one point-cut object and forwards edits as editor actions. Each
 * show runs InitUIChamType while b_init_ok is false. If any link from the object down to its
 * chamfer data is null, it falls back to type none and hides the parameter group. Type changes go
 * out as e_common_change_cham_type_int, and parameter edits pass through unchanged.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Data.Common;
using Data.SpellPlate;
using ModelClass;
using DG.Tweening;
using GLDraw;

public class ObjInfoSpellPlateChamView : ObjInfoBaseView
{
    [SerializeField] protected UIEditorChamTypeGroup cham_type_group;
    [SerializeField] protected UIEditorChamParameterGroup cham_parameter_group;
    #region data
    GLDrawObj2DSpellPlatePointCut data;
    #endregion
    #region
    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
        InitEvent();
    }
    protected override void OnShowDo()
    {
        base.OnShowDo();
        InitUI();
    }
    protected override void OnHideDo()
    {
        base.OnHideDo();
        b_init_ok = false;
    }
    #endregion
    public void Show(GLDrawObj2DSpellPlatePointCut data)
    {
        this.data = data;
        Show();
    }
    private void InitUI()
    {
        b_init_ok = false;
        InitUIChamType();
        InitSize();
        b_init_ok = true;
    }

    private void InitUIChamType()
    {
        if (data == null || data.info == null || data.info.data == null || data.info.data.ch == null)
        {
            cham_type_group.Init(ChamferingType.none);
            cham_type_group.gameObject.SetActive(true);
            cham_parameter_group.gameObject.SetActive(false);
            return;
        }
        // The stored chamfer value is cast to ChamferingType. The parameter group gets the whole
        // info object.
        cham_type_group.Init((ChamferingType)data.info.data.ch.t);
        cham_type_group.gameObject.SetActive(true);
        cham_parameter_group.Init(data.info);
        cham_parameter_group.gameObject.SetActive(true);
    }
    private void InitEvent()
    {
        cham_type_group.ActionOnChangeType = FunActionOnChangeType;
        cham_parameter_group.ActionChangeData = delegate (EditorActionType a, List<object> b)
        {
            ActionChangeData?.Invoke(a, b);
        };
    }
    /// <summary>切角类型变化。</summary>
    private void FunActionOnChangeType(ChamferingType t)
    {
        // Ignored while b_init_ok is false, that is during a refresh and after hide.
        if (b_init_ok == false)
        {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.e_common_change_cham_type_int, new List<object> { (int)t });
    }

}
