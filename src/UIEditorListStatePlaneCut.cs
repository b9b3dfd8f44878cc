/*
 * Keeps seven cut check boxes and three text inputs in step with a PlaneEditorControl2D and
 * reports user changes through public actions. InitUI runs with forwarding switched off: it marks
 * the box whose Custom2DState equals the control's drawstate and copies regular_num, offset_magin
 * and offset_line_magin into the inputs. Box clicks are forwarded as plain actions. When an input
 * edit ends, the text passes through StringHelper.SubString and int.TryParse, and the number is
 * forwarded only if parsing succeeds.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEditorListStatePlaneCut : MonoBehaviour
{
    public System.Action ActionClickCutLine;
    public System.Action ActionClickCutRect;
    public System.Action ActionClickCutZDBX;
    public System.Action ActionClickCutOffset;
    public System.Action ActionClickCutPianYi;
    public System.Action ActionClickCutH;
    public System.Action ActionClickCutV;

    public System.Action<int> ActionChangeOffset;
    public System.Action<int> ActionChangePianYi;
    public System.Action<int> ActionChangeNumZDBX;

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
    /// Cleared only for the span of InitUI, so box or input callbacks raised while the panel is
    /// filled from the control are ignored.
    /// </summary>
    private bool b_init_ok = true;
    private void Awake()
    {
        InitEvent();
    }
    /// <summary>
    /// Clears all ten actions so subscribers are not held after destroy.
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
    public void InitUI(PlaneEditorControl2D con)
    {
        b_init_ok = false;
        InitChoose(con);
        // Inputs are filled after the boxes and before the flag is restored, so both steps run
        // with forwarding off.
        InitInput(con);
        b_init_ok = true;
    }


    /// <summary>
    /// A box is chosen only when drawstate equals its own state. For example, cut_horizontal
    /// chooses box_cut_h alone, and a state that matches none of the seven leaves all of them
    /// unchosen. A null con changes nothing.
    /// </summary>
    private void InitChoose(PlaneEditorControl2D con)
    {
        if (con == null)
            return;

        Custom2DState state = con.drawstate;

        box_cut_line.Init(state == global::Custom2DState.drawline_2d ? CheckBoxType.e_Choose : CheckBoxType.e_UnChoose);
        box_cut_rect.Init(state == global::Custom2DState.drawrect_2d ? CheckBoxType.e_Choose : CheckBoxType.e_UnChoose);
        box_cut_zdbx.Init(state == global::Custom2DState.cut_regular_pol ? CheckBoxType.e_Choose : CheckBoxType.e_UnChoose);
        box_cut_offset.Init(state == global::Custom2DState.cut_offset ? CheckBoxType.e_Choose : CheckBoxType.e_UnChoose);
        box_cut_pianyi.Init(state == global::Custom2DState.offset_line ? CheckBoxType.e_Choose : CheckBoxType.e_UnChoose);
        box_cut_h.Init(state == global::Custom2DState.cut_horizontal ? CheckBoxType.e_Choose : CheckBoxType.e_UnChoose);
        box_cut_v.Init(state == global::Custom2DState.cut_vertical ? CheckBoxType.e_Choose : CheckBoxType.e_UnChoose);
 
    }
    /// <summary>
    /// Shows the control's current numbers as text. With a null con, the inputs keep their previous
    /// text.
    /// </summary>
    private void InitInput(PlaneEditorControl2D con)
    {
        if (con == null)
            return;

        input_zdbx_num.text =con.regular_num.ToString();
        input_offset.text = con.offset_magin.ToString();
        input_pianyi.text = con.offset_line_magin.ToString();
    }
    private void InitEvent()
    {
        box_cut_line.ActionClick = FunActionClickCutLine;
        box_cut_rect.ActionClick = FunActionClickCutRect;
        box_cut_zdbx.ActionClick = FunActionClickCutZDBX;
        box_cut_offset.ActionClick = FunActionClickCutOffset;
        box_cut_pianyi.ActionClick = FunActionClickCutPianYi;
        box_cut_h.ActionClick = FunActionClickCutH;
        box_cut_v.ActionClick = FunActionClickCutV;
        // The listeners are added once, at awake, and these inputs report when an edit ends, not
        // on each keystroke.
        input_zdbx_num.onEndEdit.AddListener(FunActionChangeNumZDBX);
        input_offset.onEndEdit.AddListener(FunActionChangeOffset);
        input_pianyi.onEndEdit.AddListener(FunActionChangePianYi);
        
    }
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
    /// Parsing works on the string left by StringHelper.SubString. If the text that reaches
    /// int.TryParse is empty, non-numeric or outside the int range, nothing is raised; if it is
    /// "25", ActionChangeOffset receives 25.
    /// </summary>
    private void FunActionChangeOffset(string s)
    {
        if (!b_init_ok)
        {
            return;
        }

        StringHelper.SubString(ref s, 5);
        int v = 0;
        if (!int.TryParse(s, out v))
        {
            return;
        }
        ActionChangeOffset?.Invoke(v);
    }
    /// <summary>
    /// Same path as the offset handler, ending in ActionChangePianYi.
    /// </summary>
    private void FunActionChangePianYi(string s)
    {
        if (!b_init_ok)
        {
            return;
        }
        StringHelper.SubString(ref s, 5);
        int v = 0;
        if (!int.TryParse(s, out v))
        {
            return;
        }
        ActionChangePianYi?.Invoke(v);
    }
    /// <summary>
    /// Same parsing path. Any int that parses is forwarded, including zero or a negative value,
    /// because nothing here checks the range.
    /// </summary>
    private void FunActionChangeNumZDBX(string s)
    {
        if (!b_init_ok)
        {
            return;
        }
        StringHelper.SubString(ref s, 5);
        int v = 0;
        if (!int.TryParse(s, out v))
        {
            return;
        }
        ActionChangeNumZDBX?.Invoke(v);
    }
}
