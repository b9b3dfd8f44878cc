/*
 * Shows the closed-shape parameter widgets for one line type and reports their edits. Init stores
 * the type, the shared list and the unit table. InitUI hides all seven widgets, then shows length,
 * width and angle plus one count widget; star shapes also get an inner-ring distance. The three
 * count widgets share the key n, so at most one of them presents that value for a given shape.
 * Awake wires each widget's callbacks to the base handlers that match its kind.
 */
using System.Collections.Generic;
using Custom.Data.Board;
using ZalreRen;
using UnityEngine;
using UnityEngine.UI;
using Data.Common;

public class UIEditorLineCloseDescribeParGroup : UIEditorDescribeParGroup
{
    [SerializeField]
    private UIEditorGeneralParameterIntInput par_lineclose_length;
    [SerializeField]
    private UIEditorGeneralParameterIntInput par_lineclose_width;
    [SerializeField]
    private UIEditorGeneralParameterIntInputSlider par_lineclose_angle;
    //星形
    [SerializeField]
    UIEditorGeneralParameterIntInput par_lineclose_in_r;
    //几星
    [SerializeField]
    UIEditorGeneralParameterIntInput par_lineclose_jiao_num;
    //边数
    [SerializeField]
    UIEditorGeneralParameterIntInput par_lineclose_side_num;
    //分段数
    [SerializeField]
    UIEditorGeneralParameterIntInput par_lineclose_split_num;
    //初始化数据
    EnumLineType line_type = EnumLineType.lineclose_rect;



    //长
    private const int max_length_mm = 20000;
    //宽
    private const int max_widrh_mm = 20000;
    //内环
    private const int max_in_r_mm = 20000;
    //分段数
    private const int max_split_num = 60;
    /// <summary>
    /// Tag sent with every change from this panel.
    /// </summary>
    protected override EditorActionType ActionType => EditorActionType.e_board_line_close_describe_par_string_data_bool;

    public void Init(EnumLineType line_type, List<DataBoardSingleParDescribe> ps, Dictionary<string, float> dic_pars_unit)
    {
        this.line_type = line_type;
        this.ps = ps;
        this.dic_pars_unit = dic_pars_unit;


        InitUI();
    }
    void InitUI()
    {
        b_init_ok = false;

        //隐藏所有
        HideAll();

        // Line types not listed leave every widget hidden.
        switch (line_type)
        {
            case EnumLineType.lineclose_ellipse:
                InitLineCloseEllipse();
                break;
            case EnumLineType.lineclose_rect:
                InitLineCloseRect();
                break;
            case EnumLineType.lineclose_wjx:
                InitLineCloseJX();
                break;
        }
        // Rebuilds immediately so the panel height fits the widgets just shown.
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
        b_init_ok = true;
    }
    /// <summary>
    /// 隐藏所有
    /// </summary>
    void HideAll()
    {
        par_lineclose_length?.gameObject.SetActive(false);
        par_lineclose_width?.gameObject.SetActive(false);
        par_lineclose_angle?.gameObject.SetActive(false);
        par_lineclose_in_r?.gameObject.SetActive(false);
        par_lineclose_jiao_num?.gameObject.SetActive(false);
        par_lineclose_side_num?.gameObject.SetActive(false);
        par_lineclose_split_num?.gameObject.SetActive(false);
    }
    /// <summary>
    /// 显示长宽圆
    /// </summary>
    public void InitLineCloseRect()
    {
        // Relies on InitUI's HideAll; called alone, it leaves other widgets as they were. Length
        // and width start at 1, so a missing entry shows 1 rather than 0.
        ShowParMM(par_lineclose_length,"长","l",1, max_length_mm);
        ShowParMM(par_lineclose_width, "宽", "w",1, max_widrh_mm);
        // Angle uses the slider widget over 0 to 360, with buttons stepping by 1.
        ShowParAngle(par_lineclose_angle, "角度", "a",0,360,1);
        // Side count starts at 3, so a missing n entry shows 3.
        ShowParNum(par_lineclose_side_num, "边数", "n", 3, max_split_num);

    }
    public void InitLineCloseEllipse()
    {
        ShowParMM(par_lineclose_length, "长", "l", 1, max_length_mm);
        ShowParMM(par_lineclose_width, "宽", "w", 1, max_widrh_mm);
        ShowParAngle(par_lineclose_angle, "角度", "a", 0, 360, 1);
        // Split count shares key n with the side and star counts but allows down to 1.
        ShowParNum(par_lineclose_split_num, "分段数", "n", 1, max_split_num);
    }
    public void InitLineCloseJX()
    {
        ShowParMM(par_lineclose_length, "长", "l", 1, max_length_mm);
        ShowParMM(par_lineclose_width, "宽", "w", 1, max_widrh_mm);
        ShowParAngle(par_lineclose_angle, "角度", "a", 0, 360, 1);
        ShowParNum(par_lineclose_jiao_num, "角星数", "n", 3, max_split_num);
        // Only star shapes show the inner ring, keyed o and allowed down to 0.
        ShowParMM(par_lineclose_in_r, "内环", "o", 0, max_in_r_mm);
    }
    protected override void InitEvent()
    {
        // Runs from Awake, and all seven widgets must be assigned because none is null-checked
        // here.
        par_lineclose_length.ActionInputEnd = FunActionChangeMMEnd;
        par_lineclose_length.ActionDragStart = FunActionChangeMMIng;
        par_lineclose_length.ActionDrag = FunActionChangeMMIng;
        par_lineclose_length.ActionDragEnd = FunActionChangeMMEnd;

        par_lineclose_width.ActionInputEnd = FunActionChangeMMEnd;
        par_lineclose_width.ActionDragStart = FunActionChangeMMIng;
        par_lineclose_width.ActionDrag = FunActionChangeMMIng;
        par_lineclose_width.ActionDragEnd = FunActionChangeMMEnd;

        par_lineclose_angle.ActionInputEnd = FunActionChangeAngleEnd;
        par_lineclose_angle.ActionDragStart = FunActionChangeAngleIng;
        par_lineclose_angle.ActionDrag = FunActionChangeAngleIng;
        par_lineclose_angle.ActionDragEnd = FunActionChangeAngleEnd;
        // Pointer-down, which also carries add and subtract clicks, is treated as a final edit
        // like drag end.
        par_lineclose_angle.ActionPointDown = FunActionChangeAngleEnd;

        par_lineclose_in_r.ActionInputEnd = FunActionChangeMMEnd;
        par_lineclose_in_r.ActionDragStart = FunActionChangeMMIng;
        par_lineclose_in_r.ActionDrag = FunActionChangeMMIng;
        par_lineclose_in_r.ActionDragEnd = FunActionChangeMMEnd;

        // Count widgets use the Num handlers; like the MM ones, they end in the same change logic.
        par_lineclose_jiao_num.ActionInputEnd = FunActionChangeNumEnd;
        par_lineclose_jiao_num.ActionDragStart = FunActionChangeNumIng;
        par_lineclose_jiao_num.ActionDrag = FunActionChangeNumIng;
        par_lineclose_jiao_num.ActionDragEnd = FunActionChangeNumEnd;

        par_lineclose_side_num.ActionInputEnd = FunActionChangeNumEnd;
        par_lineclose_side_num.ActionDragStart = FunActionChangeNumIng;
        par_lineclose_side_num.ActionDrag = FunActionChangeNumIng;
        par_lineclose_side_num.ActionDragEnd = FunActionChangeNumEnd;

        par_lineclose_split_num.ActionInputEnd = FunActionChangeNumEnd;
        par_lineclose_split_num.ActionDragStart = FunActionChangeNumIng;
        par_lineclose_split_num.ActionDrag = FunActionChangeNumIng;
        par_lineclose_split_num.ActionDragEnd = FunActionChangeNumEnd;
    }
}
