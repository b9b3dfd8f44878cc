/*
 * A property panel for plane open-line objects. Show stores the selected objects and their chamfer
 * interfaces. When shown, the panel fills its line-type, PX, array and chamfer groups from the
 * first item of each list, and hides any group that has no usable item. Edits from the groups go
 * out through ActionChangeData as editor actions, and they are dropped while b_init_ok is false
 * during initialization. The array toggle instead asks the owner, through
 * CallOpenZhenLieSubWindow, to open a sub-window.
 */
using Data.Common;
using GLDraw;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ObjInfoPlanePXOpenLineView : ObjInfoBaseView
{
    /// <summary>
    /// Receives the array type, its parameter string and a callback that turns the toggle back off.
    /// OnHideDo clears it, so the owner must assign it again after each hide.
    /// </summary>
    public System.Action<ZhenLieType, string, System.Action> CallOpenZhenLieSubWindow;
    [SerializeField] protected UIEditorLineTypeGroup line_type_group;
    [SerializeField] protected UIEditorPXGroup px_group;
    [SerializeField] private Toggle tog_show_array_group;
    [SerializeField] protected UIEditorChamTypeGroup cham_type_group;
    [SerializeField] protected UIEditorChamParameterGroup cham_parameter_group;
    /// <summary>
    /// Only index 0 is read, so with several objects selected the panel shows the first one's
    /// values.
    /// </summary>
    private List<IGLDrawObjPlaneOpenLinePX> data = null;
    private List<IPointCham> data_cham = null;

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
        CallOpenZhenLieSubWindow = null;
    }

    public void Show(List<IGLDrawObjPlaneOpenLinePX> data, 
        List<IPointCham> data_cham)
    { 
        // Both lists are stored as fields because the Init routines read these fields rather than
        // taking parameters.
        this.data = data;
        this.data_cham = data_cham;

        Show();
    }

    private void InitUI()
    {
        // b_init_ok is cleared first so the Fun handlers ignore change events raised while the
        // groups are re-initialized. It is set again once every group holds the new values.
        b_init_ok = false;
        InitUIPXGroup();
        InitUILineType();
        InitUIZhenLie();
        InitUIChamType();
        InitSize();
        b_init_ok = true;
    }

    private void InitUILineType()
    {
        // The group is hidden up front, so an empty list or a null first item leaves it hidden.
        line_type_group.gameObject.SetActive(false);
        if (data == null || data.Count==0)
        {
            return;
        }

        IGLDrawObjPlaneOpenLinePX first_data = data[0];
        if (first_data==null)
        {
            return;
        }

        line_type_group.gameObject.SetActive(true);
        EnumLineType type = first_data.GetLineOpenType();
        line_type_group.Init(type);
    }

    private void InitUIPXGroup()
    {
        px_group.gameObject.SetActive(false);
        if (data == null || data.Count == 0)
        {
            return;
        }

        IGLDrawObjPlaneOpenLinePX type = data[0];
        if (type == null)
        {
            return;
        }

        px_group.gameObject.SetActive(true);
        px_group.Init(type.IGetPXWidth(), type.IGetPXHeight(), type.IGetPXPos(), type.IGetReverse());
    }

    private void InitUIZhenLie()
    {
        tog_show_array_group.transform.parent.gameObject.SetActive(false);
        // Array options apply only to exactly one object, so with zero or several the toggle's
        // parent stays hidden.
        if (data == null || data.Count != 1)
        {
            return;
        }

        // If the object does not implement IGLDrawObjZhenLie, the as cast yields null and the row
        // stays hidden.
        IGLDrawObjZhenLie first_data = data[0] as IGLDrawObjZhenLie;
        if (first_data == null)
        {
            return;
        }

        if (!first_data.ICheckCanZhenLie())
        {
            return;
        }

        tog_show_array_group.transform.parent.gameObject.SetActive(true);
    }

    private void InitUIChamType()
    {
        // Both chamfer groups are shown or hidden together, and they are shown only when the first
        // point is non-null and reports it can be chamfered.
        if (data_cham == null || data_cham.Count==0)
        {
            cham_type_group.gameObject.SetActive(false);
            cham_parameter_group.gameObject.SetActive(false);
            return;
        }

        IPointCham first=data_cham[0];
        if (first == null || !first.ICheckCanCham())
        {
            cham_type_group.gameObject.SetActive(false);
            cham_parameter_group.gameObject.SetActive(false);
            return;
        }

        cham_type_group.Init(first.IGetChamType());
        cham_type_group.gameObject.SetActive(true);
        cham_parameter_group.Init(first);
        cham_parameter_group.gameObject.SetActive(true);
    }

    private void InitEvent()
    {
        // The same method name binds here to the EnumLineType overload and below to the
        // ChamferingType overload, chosen by each delegate's parameter type.
        line_type_group.ActionOnChangeType = FunActionOnChangeType;
        px_group.ActionChangeData = FunActionChangeData;
        tog_show_array_group.onValueChanged.AddListener(FunOnClickTogZhenLie);

        cham_type_group.ActionOnChangeType = FunActionOnChangeType;
        // Parameter edits are forwarded directly, without the b_init_ok check that
        // FunActionChangeData applies.
        cham_parameter_group.ActionChangeData = (a, b) => { ActionChangeData?.Invoke(a, b); };
    }

    private void FunActionOnChangeType(EnumLineType t)
    {
        if (!b_init_ok)
        {
            return;
        }

        // The line type is sent as its int value in a one-element list.
        ActionChangeData?.Invoke(EditorActionType.e_common_change_line_type_int,
                new List<object> { (int)t });
    }

    private void FunActionChangeData(EditorActionType a,List<object>b)
    { 
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeData?.Invoke(a,b);
    }

    private void FunOnClickTogZhenLie(bool b)
    {
        // Only switching the toggle on opens the window. The reset to off in the callback below
        // raises this event again with false and stops here.
        if (!b)
        {
            return;
        }

        if (!b_init_ok)
        {
            return;
        }

        if (data == null || data.Count != 1)
        {
            return;
        }

        IGLDrawObjZhenLie first_data = data[0] as IGLDrawObjZhenLie;
        if (first_data == null)
        {
            return;
        }
         
        // The callback given to the owner turns the toggle off so the user can click it again.
        CallOpenZhenLieSubWindow?.Invoke(first_data.IGetZhenLieType(), first_data.IGetZhenLiePar(), () => { 
            tog_show_array_group.isOn=false;
        });
    }

    private void FunActionOnChangeType(ChamferingType t)
    {
        if (!b_init_ok)
        {
            return;
        }

        // The chamfer type is sent as its int under its own action type, separate from the
        // line-type action.
        ActionChangeData?.Invoke(EditorActionType.e_common_change_cham_type_int,
                new List<object> { (int)t});
    }
}
