/*
 * Shows front and back recess offsets for a board area and reports their edits. Init stores the
 * fill type, the list and the unit table. InitUI always shows both widgets, keyed of and ob over 0
 * to 5000, but leaves them usable only for the fill type e_fill. Edits reach the base change logic
 * through the MM handlers.
 */
using Custom.Data.Board;
using ZalreRen;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIEditorOffsetFillDescribeParGroup : UIEditorDescribeParGroup
{
    [SerializeField]
    UIEditorGeneralParameterIntInput par_board_offset_f;
    [SerializeField]
    UIEditorGeneralParameterIntInput par_board_offset_b;

    /// <summary>
    /// Fill type from Init; only e_fill enables the offset widgets.
    /// </summary>
    CustomBoradAreaFillType t;

    protected override EditorActionType ActionType => EditorActionType.e_board_offset_fill_describe_par_string_data_bool;

    private const int max_board_offset_mm = 5000;


    /// <summary>
    /// 初始化数据
    /// </summary>
    /// <param name="t"></param>
    /// <param name="ps"></param>
    /// <param name="dic_pars_unit"></param>
    public void Init(CustomBoradAreaFillType t, List<DataBoardSingleParDescribe> ps, Dictionary<string, float> dic_pars_unit)
    {
        this.t = t;
        this.ps = ps;
        this.dic_pars_unit = dic_pars_unit;

        InitUI();
    }
    void InitUI()
    {
        b_init_ok = false;

        //显示底部偏移量
        ShowParMM(par_board_offset_f, "正面凹陷", "of", 0, max_board_offset_mm);
        ShowParMM(par_board_offset_b, "背面凹陷", "ob", 0, max_board_offset_mm);

        // For other types, the widgets are dimmed to alpha 0.3 and stop blocking raycasts, so
        // pointer input passes through them while they still show their values.
        bool can = t == CustomBoradAreaFillType.e_fill;
        CanvasGroup can_f = par_board_offset_f.transform.AddMissingComponent<CanvasGroup>();
        if (can_f != null)
        {
            can_f.alpha = can ? 1 : 0.3f;
            can_f.blocksRaycasts = can;
        }
        CanvasGroup can_b = par_board_offset_b.transform.AddMissingComponent<CanvasGroup>();
        if (can_b != null)
        {
            can_b.alpha = can ? 1 : 0.3f;
            can_b.blocksRaycasts = can;
        }

        LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
        b_init_ok = true;
    }
    protected override void InitEvent()
    {
        // Both widgets must be assigned because they are wired from Awake.
        par_board_offset_f.ActionInputEnd = FunActionChangeMMEnd;
        par_board_offset_f.ActionDragStart = FunActionChangeMMIng;
        par_board_offset_f.ActionDrag = FunActionChangeMMIng;
        par_board_offset_f.ActionDragEnd = FunActionChangeMMEnd;

        par_board_offset_b.ActionInputEnd = FunActionChangeMMEnd;
        par_board_offset_b.ActionDragStart = FunActionChangeMMIng;
        par_board_offset_b.ActionDrag = FunActionChangeMMIng;
        par_board_offset_b.ActionDragEnd = FunActionChangeMMEnd;
    }
}
