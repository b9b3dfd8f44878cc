/*
 * Shows a single segment-count widget for open lines and reports its edits. Init stores the type,
 * the list and the unit table. InitUI hides the widget and shows it again, keyed n over 1 to 60,
 * only for smooth, straight and bow lines.
 */
using System.Collections.Generic;
using Custom.Data.Board;
using Custom.Helper;
using ZalreRen;
using UnityEngine;
using UnityEngine.UI;
using Data.Common;

public class UIEditorLineOpenDescribeParGroup : UIEditorDescribeParGroup
{
    [SerializeField]
    private UIEditorGeneralParameterIntInput par_lineclose_split_num;
    //初始化数据
    EnumLineType line_type = EnumLineType.straight;
    //分段数
    private const int max_split_num = 60;
    /// <summary>
    /// Tag sent with each change from this panel.
    /// </summary>
    protected override EditorActionType ActionType => EditorActionType.e_board_line_open_describe_par_string_data_bool;

    public void Init(EnumLineType line_type, List<DataBoardSingleParDescribe> ps, Dictionary<string, float> dic_pars_unit)
    {
        this.line_type = line_type;
        this.ps = ps;
        this.dic_pars_unit = dic_pars_unit;


        InitUI();
    }
    void InitUI()
    {
        // Guard stays down while the widget is refilled.
        b_init_ok = false;

        //隐藏所有
        HideAll();
        switch (line_type)
        {
            case EnumLineType.Smooth:
            case EnumLineType.straight:
            case EnumLineType.bow:
                ShowParNum(par_lineclose_split_num, "分段数", "n", 1, max_split_num);
                break;
            // Other line types keep the widget hidden.
            default:
                break;
        }
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
        b_init_ok = true;
    }
    /// <summary>
    /// 隐藏所有
    /// </summary>
    void HideAll()
    {
        par_lineclose_split_num?.gameObject.SetActive(false);
    }
    protected override void InitEvent()
    {
        // Wired from Awake before any Init, so the widget field must be assigned.
        par_lineclose_split_num.ActionInputEnd = FunActionChangeNumEnd;
        par_lineclose_split_num.ActionDragStart = FunActionChangeNumIng;
        par_lineclose_split_num.ActionDrag = FunActionChangeNumIng;
        par_lineclose_split_num.ActionDragEnd = FunActionChangeNumEnd;
    }
}
