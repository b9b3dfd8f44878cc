/*
 * Shows chamfer controls for a list of board points and passes the user's edits on through
 * ActionChangeData. Show stores the list and shows the panel, and OnShowDo then rebuilds both
 * groups from the first point while b_init_ok is false. The group callbacks are wired once in
 * OnAwakeDo and check that flag, so events raised while the groups load are dropped and only later
 * edits are forwarded.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Data.Common;
using Custom.Data.Board;
using GLDraw;

public class ObjInfoBoardPointView : ObjInfoBaseView
{
    [SerializeField]
    protected UIEditorChamTypeGroup cham_type_group;
    [SerializeField]
    protected UIEditorChamDescribeParGroup cham_parameter_group;




    /// <summary>
    /// The selected points; only the first element decides which chamfer type and parameters are
    /// shown.
    /// </summary>
    List<IGLDrawObjBoardPoint> data;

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
        // Clearing the flag on hide keeps group callbacks from forwarding events while the panel
        // is not shown.
        b_init_ok = false;
    }





    public void Show(List<IGLDrawObjBoardPoint> data)
    {
        this.data = data;
        Show();
    }

    /// <summary>
    /// 初始化 显示相关的 设置
    /// </summary>
    private void InitUI()
    {
        // Held false while the groups are initialized, so their change callbacks do not send the
        // loaded values back out as edits.
        b_init_ok = false;
        InitUICham();
        InitSize();
        b_init_ok = true;
    }

    private void InitUICham()
    {
        // A null or empty list leaves both groups with whatever active state and values they had
        // before.
        if(data == null || data.Count == 0)
        {
            return;
        }
        IGLDrawObjBoardPoint t = data[0];

        if (t == null)
        {
            return;
        }
        // Both groups are shown or hidden together, depending on whether the first point allows a
        // chamfer type.
        if(t.CheckCanChamfierType())
        {
            cham_type_group.gameObject.SetActive(true);
            cham_parameter_group.gameObject.SetActive(true);

            ChamferingType cham_type = t.GetChamfierType();
            cham_type_group.Init(cham_type);
            List<DataBoardSingleParDescribe> dataPars = t.GetChamferPars();

            Dictionary<string, float> dataParameters = t.GetBoardParsDic();
            cham_parameter_group.Init(cham_type, dataPars, dataParameters);
        }
        else
        {
            cham_type_group.gameObject.SetActive(false);
            cham_parameter_group.gameObject.SetActive(false);
        }
    }

    private void InitEvent()
    {
        cham_type_group.ActionOnChangeType = FunActionOnChangeChamType;

        cham_parameter_group.ActionChangeData = FunActionChangeData;
    }

    private void FunActionChangeData(EditorActionType a, List<object> b)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeData?.Invoke(a, b);
    }

    public void FunActionOnChangeChamType(ChamferingType t)
    {
        if (!b_init_ok)
        {
            return;
        }
        // The enum is sent as an int in a one-element list, so a type whose underlying value is 2
        // arrives as {2}.
        ActionChangeData?.Invoke(EditorActionType.e_common_change_cham_type_int, new List<object>() { (int)t });
    }

}
