/*
 * Parameter panel for open-line board objects. Show stores the list, and InitUI reads only its
 * first item to set the line type group and its parameter group, then InitSize fits the panel.
 * Edits from both groups reach ActionChangeData only while b_init_ok is true, which InitUI sets
 * after building and OnHideDo clears.
 */
using Data.Common;
using System.Collections.Generic;
using UnityEngine;
using uisub;

/// <summary>
/// 类说明：板件组件参数界面
/// </summary>
public class ObjInfoBoardLineOpenView : ObjInfoBaseView
{
    [SerializeField] protected UIEditorLineTypeGroup line_type_group;
    [SerializeField] protected UIEditorLineOpenDescribeParGroup line_parameter_group;

    private List<IGLDrawObjBoardLineOpen> data;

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

    /// <summary>
    /// 显示界面UI
    /// </summary>
    public void Show(List<IGLDrawObjBoardLineOpen> data)
    {
        this.data = data;
        Show();
    }

    private void InitUI()
    {
        // Cleared first so values the groups raise during Init are not pushed out as edits.
        b_init_ok = false;
        InitUILine();

        InitSize();
        
        b_init_ok = true;
    }

    private void InitUILine()
    {
        // An empty list or a null first item leaves the groups untouched, and InitSize still runs
        // on their current state.
        if (data == null || data.Count == 0)
        {
            return;
        }
        var single = data[0];
        if (single == null)
        {
            return;
        }
        line_type_group.gameObject.SetActive(true);
        line_parameter_group.gameObject.SetActive(true);
        var type = single.GetLineOpenType();
        line_type_group.Init(type);
        var pars = single.GetLineOpenPars();
        var pars_dic = single.GetBoardParsDic();
        line_parameter_group.Init(type,pars, pars_dic);
    }

    private void InitEvent()
    {
        line_type_group.ActionOnChangeType = FunActionOnChangeLineType;
        line_parameter_group.ActionChangeData = FunActionChangeData;
    }
    
    private void FunActionChangeData(EditorActionType a, List<object> b)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeData?.Invoke(a, b);
    }

    public void FunActionOnChangeLineType(EnumLineType t)
    {
        if (!b_init_ok)
        {
            return;
        }
        var type = EditorActionType.e_common_change_line_type_int;
        // A line type change becomes e_common_change_line_type_int, with the enum's int value as
        // its only item.
        var list = new List<object>() {(int) t};
        ActionChangeData?.Invoke(type, list);
    }
}
