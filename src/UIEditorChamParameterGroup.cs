/*
 * Shows and edits the numeric settings of one chamfer, read from an IPointCham, in a panel that
 * holds four pairs of input fields, of which at most one pair is visible. Awake hooks each field's
 * end-of-edit event once. Init stores the chamfer and rebuilds the panel: it hides every row, asks
 * the chamfer which kind it is, parses its parameter string (or that kind's default) into two
 * integers, and shows and fills the matching pair. A finished edit is not applied here; the raw
 * text goes out through ActionChangeData with an EditorActionType naming the field, and the
 * listener does the parsing and updating.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIEditorChamParameterGroup : MonoBehaviour
{
    [SerializeField]
    private RectTransform rect_content;

    [SerializeField]
    private InputField input_arc_r;

    [SerializeField]
    private InputField input_arc_num;

    [SerializeField]
    private InputField input_un_arc_r;

    [SerializeField]
    private InputField input_un_arc_num;

    [SerializeField]
    private InputField input_cut_pl;

    [SerializeField]
    private InputField input_cut_nl;

    [SerializeField]
    private InputField input_orthogonal_pl;

    [SerializeField]
    private InputField input_orthogonal_nl;

    /// <summary>
    /// Receives the action type and a one-element list holding the typed text as a string. It is
    /// cleared in OnDestroy so the panel stops holding its listener.
    /// </summary>
    public Action<EditorActionType, System.Collections.Generic.List<object>> ActionChangeData;

    private IPointCham cham;
    /// <summary>
    /// False while InitUI writes values into the fields. Every end-edit handler returns early while
    /// it is false, so events raised during filling are not reported as user edits.
    /// </summary>
    private bool b_init_ok = false;

    private void Awake()
    {
        // Listeners are added once here rather than in Init, so calling Init again for another
        // chamfer does not stack duplicate handlers.
        InitEvent();
    }

    private void OnDestroy()
    {
        ActionChangeData = null;
    }

    public void Init(IPointCham cham)
    {
        this.cham = cham;
        InitUI();
    }

    void InitUI()
    {
        b_init_ok = false;
        InitParameter();
        // Rows were just activated or deactivated, so the layout is rebuilt now; otherwise
        // rect_content would keep its old size until a later layout pass.
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect_content);
        b_init_ok = true;
    }

    void InitUIHideShowAllParameter(bool b)
    {
        InitUIHideShowParameter(input_arc_r, b);
        InitUIHideShowParameter(input_arc_num, b);

        InitUIHideShowParameter(input_un_arc_r, b);
        InitUIHideShowParameter(input_un_arc_num, b);

        InitUIHideShowParameter(input_cut_pl, b);
        InitUIHideShowParameter(input_cut_nl, b);

        InitUIHideShowParameter(input_orthogonal_pl, b);
        InitUIHideShowParameter(input_orthogonal_nl, b);
    }

    void InitUIHideShowParameter(InputField input_parameter, bool b)
    {
        // The field's parent is toggled, not the field, so each field is expected to sit inside a
        // row object that also carries its label. The ?. chain stops quietly when the field has no
        // parent.
        input_parameter?.transform?.parent?.gameObject?.SetActive(b);
    }

    void InitParameter()
    {
        // Every row starts hidden. A null chamfer or the none kind leaves the panel empty.
        InitUIHideShowAllParameter(false);
        if (this.cham == null)
        {
            return;
        }
        string curParameter = this.cham.IGetChamParameterString();
        if (this.cham.ICheckIsNone())
        {

        }
        else if (this.cham.ICheckIsArc())
        {
            if (string.IsNullOrEmpty(curParameter))
            {
                // In the arc branch a null or empty string both fall back to the default string.
                curParameter = ChamferingArc.DefaultParsingParameter();
            }
            // Both values start at 0 so they are assigned before being passed by ref to the
            // parser, which then overwrites them from the string.
            int r = 0;
            int num = 0;
            ChamferingArc.ParsingString(curParameter, ref r, ref num);
            InitUIHideShowParameter(input_arc_r, true);
            InitUIHideShowParameter(input_arc_num, true);
            input_arc_r.text = r.ToString();
            input_arc_num.text = num.ToString();
        }
        else if (this.cham.ICheckIsUnArc())
        {
            // Here only an exactly empty string takes the default; a null string is passed to the
            // parser as it is.
            if (string.Empty == curParameter)
            {
                curParameter = ChamferingArcUn.DefaultParsingParameter();
            }
            int r = 0;
            int num = 0;
            ChamferingArcUn.ParsingString(curParameter, ref r, ref num);
            InitUIHideShowParameter(input_un_arc_r, true);
            InitUIHideShowParameter(input_un_arc_num, true);
            input_un_arc_r.text = r.ToString();
            input_un_arc_num.text = num.ToString();
        }
        else if (this.cham.ICheckIsCut())
        {
            // Same empty-string fallback as the other kinds, using the cut default.
            if (string.Empty == curParameter)
            {
                curParameter = ChamferingCut.DefaultParsingParameter();
            }
            int pl = 0;
            int nl = 0;
            ChamferingCut.ParsingString(curParameter, ref pl, ref nl);
            InitUIHideShowParameter(input_cut_pl, true);
            InitUIHideShowParameter(input_cut_nl, true);
            input_cut_pl.text = pl.ToString();
            input_cut_nl.text = nl.ToString();
        }
        else if (this.cham.ICheckIsOrthogonal())
        {
            // Same pattern for the orthogonal kind, filling its own pair of fields.
            if (string.Empty == curParameter)
            {
                curParameter = ChamferingOrthogonal.DefaultParsingParameter();
            }
            int pl = 0;
            int nl = 0;
            ChamferingOrthogonal.ParsingString(curParameter, ref pl, ref nl);
            InitUIHideShowParameter(input_orthogonal_pl, true);
            InitUIHideShowParameter(input_orthogonal_nl, true);
            input_orthogonal_pl.text = pl.ToString();
            input_orthogonal_nl.text = nl.ToString();
        }
    }

    void InitEvent()
    {
        // Each field gets its own handler so the emitted EditorActionType identifies which value
        // changed.
        input_arc_r.onEndEdit.AddListener(OnEndEditArcR);
        input_arc_num.onEndEdit.AddListener(OnEndEditArcNum);

        input_un_arc_r.onEndEdit.AddListener(OnEndEditUnArcR);
        input_un_arc_num.onEndEdit.AddListener(OnEndEditUnArcNum);

        input_cut_pl.onEndEdit.AddListener(OnEndEditCutPL);
        input_cut_nl.onEndEdit.AddListener(OnEndEditCutNL);

        input_orthogonal_pl.onEndEdit.AddListener(OnEndEditOrthogonalPL);
        input_orthogonal_nl.onEndEdit.AddListener(OnEndEditOrthogonalNL);
    }

    private void OnEndEditArcR(string s)
    {
        if (!b_init_ok)
        {
            return;
        }
        // Only the raw text is emitted; the chamfer held in cham is not modified by this class.
        ActionChangeData?.Invoke(EditorActionType.e_common_change_cham_arc_r_string, new System.Collections.Generic.List<object>() { s });
    }

    private void OnEndEditArcNum(string s)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.e_common_change_cham_arc_num_string, new System.Collections.Generic.List<object>() { s });
    }

    private void OnEndEditUnArcR(string s)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.e_common_change_cham_unarc_r_string, new System.Collections.Generic.List<object>() { s });
    }

    private void OnEndEditUnArcNum(string s)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.e_common_change_cham_unarc_num_string, new System.Collections.Generic.List<object>() { s });
    }

    private void OnEndEditCutPL(string s)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.e_common_change_cham_cut_pl_string, new System.Collections.Generic.List<object>() { s });
    }

    private void OnEndEditCutNL(string s)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.e_common_change_cham_cut_nl_string, new System.Collections.Generic.List<object>() { s });
    }

    private void OnEndEditOrthogonalPL(string s)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.e_common_change_cham_orthogonal_pl_string, new System.Collections.Generic.List<object>() { s });
    }

    private void OnEndEditOrthogonalNL(string s)
    {
        if (!b_init_ok)
        {
            return;
        }
        // The last handler follows the same pattern as the others, reporting the orthogonal second
        // value.
        ActionChangeData?.Invoke(EditorActionType.e_common_change_cham_orthogonal_nl_string, new System.Collections.Generic.List<object>() { s });
    }

}
