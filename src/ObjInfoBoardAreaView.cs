/*
 * Parameter panel for board-area objects, built from the first item in the list passed to Show.
 * InitUI fills three sections in turn: offset fill, shown whenever that item exists, then
 * line-close and chamfer, each shown only when the item allows it. InitSize then fits the panel to
 * whatever is active. Type and value changes from every child group go out through the inherited
 * ActionChangeData. b_init_ok is false during building and after hiding, and callbacks raised at
 * those times are dropped.
 */
using Data.Common;
using System.Collections.Generic;
using UnityEngine;
using uisub;

/// <summary>
/// 类说明：板件组件参数界面
/// </summary>
public class ObjInfoBoardAreaView : ObjInfoBaseView
{
    [SerializeField] protected UIEditorOffsetFillTypeGroup offsetfill_type_group;
    [SerializeField] protected UIEditorOffsetFillDescribeParGroup offsetfill_parameter_group;
    [SerializeField] protected UIEditorLineTypeGroup line_type_group;
    [SerializeField] protected UIEditorLineCloseDescribeParGroup line_parameter_group;
    [SerializeField] protected UIEditorChamTypeGroup cham_type_group;
    [SerializeField] protected UIEditorChamDescribeParGroup cham_parameter_group;

    /// <summary>
    /// Only data[0] is read; other items in the list do not affect what is shown.
    /// </summary>
    private List<IGLDrawObjBoardAre> data;

    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
        // Wiring happens once at awake, so the child groups keep pointing to this view across
        // shows.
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
        // Drops child-group callbacks that arrive after hiding until InitUI runs again.
        b_init_ok = false;
    }

    /// <summary>
    /// 显示界面UI
    /// </summary>
    public void Show(List<IGLDrawObjBoardAre> data)
    {
        // Stored before the base Show() so the list is in place when the show hook runs InitUI.
        this.data = data;
        Show();
    }

    private void InitUI()
    {
        b_init_ok = false;
        InitUIOffsetFill();
        InitUILineClose();
        InitUICham();
        // Sizing comes after the three sections because their active state decides the content
        // height.
        InitSize();
        // Set last so callbacks the groups raise from their Init calls are ignored.
        b_init_ok = true;
    }

    private void InitUIOffsetFill()
    {
        // With no data or a null first item nothing changes here, and the groups keep whatever
        // state they had.
        if (data == null || data.Count == 0)
        {
            return;
        }
        var single = data[0];
        if (single == null)
        {
            return;
        }
        offsetfill_type_group.gameObject.SetActive(true);
        offsetfill_parameter_group.gameObject.SetActive(true);
        var type = single.GetBoardOffsetFillType();
        offsetfill_type_group.Init(type);
        var pars = single.GetBoardOffsetFillPars();
        var pars_dic = single.GetBoardParsDic();
        offsetfill_parameter_group.Init(type,pars, pars_dic);
    }

    private void InitUILineClose()
    {
        if (data == null || data.Count == 0)
        {
            return;
        }
        var single = data[0];
        if (single == null)
        {
            return;
        }
        // Line-close controls appear only for a closed line where CheckHaveAreaCli is false;
        // otherwise both groups are hidden so they add no height.
        if (single.CheckIsLineClose() && !single.CheckHaveAreaCli())
        {
            line_type_group.gameObject.SetActive(true);
            line_parameter_group.gameObject.SetActive(true);
            var line_type = single.GetLineCloseType();
            line_type_group.Init(line_type);
            var pars = single.GetLineClosePars();
            var pars_dic = single.GetBoardParsDic();
            line_parameter_group.Init(line_type, pars, pars_dic);
        }
        else
        {
            line_type_group.gameObject.SetActive(false);
            line_parameter_group.gameObject.SetActive(false);
        }
    }

    private void InitUICham()
    {
        if (data == null || data.Count == 0)
        {
            return;
        }
        var single = data[0];
        if (single == null)
        {
            return;
        }
        // Same rule as line-close, but keyed on CheckCanChamfierType.
        if (single.CheckCanChamfierType() && !single.CheckHaveAreaCli())
        {
            cham_type_group.gameObject.SetActive(true);
            cham_parameter_group.gameObject.SetActive(true);
            var cham_type = single.GetChamfierType();
            cham_type_group.Init(cham_type);
            var pars = single.GetChamferPars();
            var pars_dic = single.GetBoardParsDic();
            cham_parameter_group.Init(cham_type, pars, pars_dic);
        }
        else
        {
            cham_type_group.gameObject.SetActive(false);
            cham_parameter_group.gameObject.SetActive(false);
        }
    }

    private void InitEvent()
    {
        offsetfill_type_group.ActionOnChangeType = FunActionOnChangeFillType;
        // All three parameter groups share this relay, so their action type and values pass on
        // unchanged.
        offsetfill_parameter_group.ActionChangeData = FunActionChangeData;

        line_type_group.ActionOnChangeType = FunActionOnChangeLineType;
        line_parameter_group.ActionChangeData = FunActionChangeData;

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

    public void FunActionOnChangeFillType(Custom.Data.Board.CustomBoradAreaFillType t)
    {
        if (!b_init_ok)
        {
            return;
        }
        var type = EditorActionType.e_board_fill_type_int;
        // The enum goes out as its int value in a one-element list, the same shape used for line
        // and chamfer types below.
        var list = new List<object>() {(int) t};
        ActionChangeData?.Invoke(type, list);
    }
    
    public void FunActionOnChangeLineType(EnumLineType t)
    {
        if (!b_init_ok)
        {
            return;
        }
        var type = EditorActionType.e_common_change_line_type_int;
        var list = new List<object>() {(int) t};
        ActionChangeData?.Invoke(type, list);
    }
    
    public void FunActionOnChangeChamType(ChamferingType t)
    {
        if (!b_init_ok)
        {
            return;
        }
        var type = EditorActionType.e_common_change_cham_type_int;
        var list = new List<object>() {(int) t};
        ActionChangeData?.Invoke(type, list);
    }
}
