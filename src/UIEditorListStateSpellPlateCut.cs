/*
 * Forwards a cutting-tools panel's seven checkboxes and three integer inputs to public Action
 * fields that the owning editor assigns. InitUI sets each checkbox from the controller's drawstate
 * and each input from its numeric settings. While it does so, b_init_ok is false, so events raised
 * during the sync are not forwarded. Clicks go straight through; edited text is passed through
 * StringHelper.SubString and forwarded only if it then parses as an int.
 */
using System;
using BelraDor;
using UnityEngine;
using UnityEngine.UI;

public class UIEditorListStateSpellPlateCut : MonoBehaviour
{
    /// <summary>
    /// False only while InitUI runs; every forwarder below returns early while it is false.
    /// </summary>
    private bool b_init_ok = true;
    public Action ActionClickCutLine;
    public Action ActionClickCutRect;
    public Action ActionClickCutZDBX;
    public Action ActionClickCutOffset;
    public Action ActionClickCutPianYi;
    public Action ActionClickCutH;
    public Action ActionClickCutV;
    public Action<int> ActionChangeOffset;
    public Action<int> ActionChangePianYi;
    public Action<int> ActionChangeNumZDBX;

    [SerializeField]
    private UICheckBox box_cut_line;
    [SerializeField]
    private UICheckBox box_cut_rect;
    [SerializeField]
    private UICheckBox box_cut_zdbx;
    [SerializeField]
    private UICheckBox box_cut_offset;
    [SerializeField]
    private UICheckBox box_cut_pianyi;
    [SerializeField]
    private UICheckBox box_cut_h;
    [SerializeField]
    private UICheckBox box_cut_v;

    [SerializeField]
    private InputField input_zdbx_num;
    [SerializeField]
    private InputField input_offset;
    [SerializeField]
    private InputField input_pianyi;

    /// <summary>
    /// Listeners are wired in Awake, before the owner calls InitUI.
    /// </summary>
    private void Awake()
    {
        InitEvent();
    }
    /// <summary>
    /// Clearing the actions on destroy stops this panel from keeping the owner's delegates
    /// referenced.
    /// </summary>
    private void OnDestroy()
    {
        ActionClickCutLine = null;
        ActionClickCutRect = null;
        ActionClickCutZDBX = null;
        ActionClickCutOffset = null;
        ActionClickCutPianYi = null;
        ActionClickCutH = null;
        ActionClickCutV = null;
        ActionChangeOffset = null;
        ActionChangePianYi = null;
        ActionChangeNumZDBX = null;
    }

    public void InitUI(SpellPlateEditorControl2D con)
    {
        b_init_ok = false;
        InitChoose(con);
        InitInput(con);
        b_init_ok = true;
    }
    /// <summary>
    /// At most one checkbox ends up on, the one whose state equals drawstate; any other state
    /// leaves all seven off. A null controller leaves the boxes as they were.
    /// </summary>
    private void InitChoose(SpellPlateEditorControl2D con)
    {
        if (con == null)
        {
            return;
        }
        SpellPlate2DState state = con.drawstate;
        box_cut_line.Init(state == SpellPlate2DState.drawline_2d ? CheckBoxType.on : CheckBoxType.off);
        box_cut_rect.Init(state == SpellPlate2DState.drawrect_2d ? CheckBoxType.on : CheckBoxType.off);
        box_cut_zdbx.Init(state == SpellPlate2DState.cut_regular_pol ? CheckBoxType.on : CheckBoxType.off);
        box_cut_offset.Init(state == SpellPlate2DState.cut_offset ? CheckBoxType.on : CheckBoxType.off);
        box_cut_pianyi.Init(state == SpellPlate2DState.offset_line ? CheckBoxType.on : CheckBoxType.off);
        box_cut_h.Init(state == SpellPlate2DState.cut_horizontal ? CheckBoxType.on : CheckBoxType.off);
        box_cut_v.Init(state == SpellPlate2DState.cut_vertical ? CheckBoxType.on : CheckBoxType.off);
    }
    /// <summary>
    /// Shows regular_num, offset_magin and offset_line_magin as text; a null controller leaves the
    /// inputs untouched.
    /// </summary>
    private void InitInput(SpellPlateEditorControl2D con)
    {
        if (con == null)
        {
            return;
        }
        input_zdbx_num.text = con.regular_num.ToString();
        input_offset.text = con.offset_magin.ToString();
        input_pianyi.text = con.offset_line_magin.ToString();
    }
    /// <summary>
    /// ActionClick is assigned rather than added, so it replaces any handler a box already had.
    /// </summary>
    private void InitEvent()
    {
        box_cut_line.ActionClick = FunActionClickCutLine;    
        box_cut_rect.ActionClick = FunActionClickCutRect;
        box_cut_zdbx.ActionClick = FunActionClickCutZDBX;
        box_cut_offset.ActionClick = FunActionClickCutOffset;
        box_cut_pianyi.ActionClick = FunActionClickCutPianYi;
        box_cut_h.ActionClick = FunActionClickCutH;
        box_cut_v.ActionClick = FunActionClickCutV;
        input_offset.onEndEdit.AddListener(FunActionChangeOffset);
        input_pianyi.onEndEdit.AddListener(FunActionChangePianYi);
        input_zdbx_num.onEndEdit.AddListener(FunActionChangeNumZDBX);
    }


    /// <summary>
    /// Each click forwarder does nothing during InitUI or when no action is assigned.
    /// </summary>
    private void FunActionClickCutLine()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionClickCutLine?.Invoke();
    }
    private void FunActionClickCutRect()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionClickCutRect?.Invoke();
    }
    private void FunActionClickCutZDBX()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionClickCutZDBX?.Invoke();
    }
    private void FunActionClickCutOffset()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionClickCutOffset?.Invoke();
    }
    private void FunActionClickCutPianYi()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionClickCutPianYi?.Invoke();
    }
    private void FunActionClickCutH()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionClickCutH?.Invoke();
    }
    private void FunActionClickCutV()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionClickCutV?.Invoke();
    }

    /// <summary>
    /// The edited text goes through StringHelper.SubString with 5 before parsing. If the result is
    /// not an int, nothing fires; otherwise the parsed value goes to ActionChangeOffset.
    /// </summary>
    private void FunActionChangeOffset(string s)
    {
        if (!b_init_ok)
        {
            return;
        }
        StringHelper.SubString(ref s, 5);
        int result = 0;
        if (!int.TryParse(s, out result))
        {
            return;
        }
        ActionChangeOffset?.Invoke(result);
    }
    /// <summary>
    /// Handled like the offset input, forwarding to ActionChangePianYi.
    /// </summary>
    private void FunActionChangePianYi(string s)
    {
        if (!b_init_ok)
        {
            return;
        }
        StringHelper.SubString(ref s, 5);
        
        int result = 0;
        if (!int.TryParse(s, out result))
        {
            return;
        }
        ActionChangePianYi?.Invoke(result);
    }
    /// <summary>
    /// Same handling for the count input filled from regular_num; the parsed value is passed on
    /// unchecked, so zero or negative numbers also reach ActionChangeNumZDBX.
    /// </summary>
    private void FunActionChangeNumZDBX(string s)
    {
        if (!b_init_ok)
        {
            return;
        }
        StringHelper.SubString(ref s, 5);
        int result = 0;
        if(!int.TryParse(s,out result))
        {
            return;
        }
        ActionChangeNumZDBX?.Invoke(result);
    }

}
