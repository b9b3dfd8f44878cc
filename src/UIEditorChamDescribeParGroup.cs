/*
 * Shows the chamfer widgets that fit one chamfering type and reports their edits. Init stores the
 * type, the shared parameter list and the unit table. InitUI then hides all four widgets and shows
 * either radius r and segment count n for the arc types, or cut distances pl and nl for cut and
 * orthogonal. Each shown widget is filled from the list entry with that key. Awake wires the
 * widget callbacks to the base change handlers.
 */
using Custom.Data.Board;
using ZalreRen;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIEditorChamDescribeParGroup : UIEditorDescribeParGroup
{
    [SerializeField]
    private UIEditorGeneralParameterIntInput par_cham_r;
    [SerializeField]
    private UIEditorGeneralParameterIntInput par_cham_num;
    [SerializeField]
    private UIEditorGeneralParameterIntInput par_cham_pl;
    [SerializeField]
    private UIEditorGeneralParameterIntInput par_cham_nl;

    /// <summary>
    /// Chosen in Init; selects which widgets InitUI shows.
    /// </summary>
    Data.Common.ChamferingType type;



    //半径
    private const int max_r_mm = 20000;
    /// <summary>
    /// Segment count runs 1 to 60, so a typed 0 or 75 is clamped to 1 or 60.
    /// </summary>
    private const int max_split_num = 60;
    private const int max_pn_nl = 20000;
    /// <summary>
    /// Tag sent as the first argument of ActionChangeData for every change from this panel.
    /// </summary>
    protected override EditorActionType ActionType => EditorActionType.e_board_cham_describe_par_string_data_bool;

    public void Init(Data.Common.ChamferingType type, List<DataBoardSingleParDescribe> ps, Dictionary<string, float> dic_pars_unit)
    {
        this.type = type;
        this.ps = ps;
        this.dic_pars_unit = dic_pars_unit;

        InitUI();
    }
    void InitUI()
    {
        // Guard stays down while widgets are refilled, so change callbacks arriving meanwhile are
        // dropped.
        b_init_ok = false;

        //隐藏所有
        HideAll();
        switch (type)
        {
            case Data.Common.ChamferingType.arc:
            case Data.Common.ChamferingType.arc_un:
                InitChamArcAndArcUn();
                break;
            case Data.Common.ChamferingType.cut:
            case Data.Common.ChamferingType.orthogonal:
                InitChamCutAndOrthogonal();
                break;
            case Data.Common.ChamferingType.none:
                break;
            default:
                break;
        }
        // Rebuilds at once so the panel size matches the widgets just shown or hidden.
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
        b_init_ok = true;
    }
    /// <summary>
    /// 隐藏所有
    /// </summary>
    void HideAll()
    {
        par_cham_r?.gameObject.SetActive(false);
        par_cham_num?.gameObject.SetActive(false);
        par_cham_pl?.gameObject.SetActive(false);
        par_cham_nl?.gameObject.SetActive(false);
    }
    public void InitChamArcAndArcUn()
    {
        // Hides first so it also works when called on its own, without leaving cut widgets
        // visible.
        HideAll();

        // A missing r entry shows 0, and a missing n shows 1 after the widget clamps it to its
        // minimum.
        ShowParMM(par_cham_r, "半径", "r",0, max_r_mm);
        ShowParNum(par_cham_num, "分段数", "n", 1, max_split_num);
    }
    public void InitChamCutAndOrthogonal()
    {
        HideAll();

        ShowParMM(par_cham_pl, "切距1", "pl", 0, max_pn_nl);
        ShowParMM(par_cham_nl, "切距2", "nl", 0, max_pn_nl);
    }
    protected override void InitEvent()
    {
        // Runs from Awake before Init, and all four widgets must be assigned because none is
        // null-checked here.
        par_cham_r.ActionInputEnd = FunActionChangeMMEnd;
        par_cham_r.ActionDragStart = FunActionChangeMMIng;
        par_cham_r.ActionDrag = FunActionChangeMMIng;
        par_cham_r.ActionDragEnd = FunActionChangeMMEnd;

        par_cham_num.ActionInputEnd = FunActionChangeNumEnd;
        par_cham_num.ActionDragStart = FunActionChangeNumIng;
        par_cham_num.ActionDrag = FunActionChangeNumIng;
        par_cham_num.ActionDragEnd = FunActionChangeNumEnd;

        par_cham_pl.ActionInputEnd = FunActionChangeMMEnd;
        par_cham_pl.ActionDragStart = FunActionChangeMMIng;
        par_cham_pl.ActionDrag = FunActionChangeMMIng;
        par_cham_pl.ActionDragEnd = FunActionChangeMMEnd;

        par_cham_nl.ActionInputEnd = FunActionChangeMMEnd;
        par_cham_nl.ActionDragStart = FunActionChangeMMIng;
        par_cham_nl.ActionDrag = FunActionChangeMMIng;
        par_cham_nl.ActionDragEnd = FunActionChangeMMEnd;
    }
}
