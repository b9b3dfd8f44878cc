/*
 * Shows the settings of one line in an editor panel: length, width and angle for closed lines,
 * plus extra rows for some closed shapes, while open lines get no rows. Awake wires the fields and
 * the angle control once; Init stores the LineBase and rebuilds the panel, choosing rows by the
 * line's runtime type. Edits are not applied here; each goes out through ActionChangeData as an
 * EditorActionType with the text, and the angle also carries a bool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIEditorLineParameterGroup : MonoBehaviour
{

    [SerializeField]
    private RectTransform rect_content;

    [SerializeField]
    private InputField input_length;

    [SerializeField]
    private InputField input_width;

    [SerializeField]
    private UIValueGroupInput tran_angle;

    [SerializeField]
    private InputField input_jx_o;

    [SerializeField]
    private InputField input_jx_num;

    [SerializeField]
    private InputField input_zdbx_num;

    /// <summary>
    /// The list holds the text, plus for angle events a bool that is false during a drag and true
    /// once the change is final.
    /// </summary>
    public Action<EditorActionType, System.Collections.Generic.List<object>> ActionChangeData;

    private LineBase line;
    private bool b_init_ok = false;

    private void Awake()
    {
        InitEvent();
    }

    private void OnDestroy()
    {
        ActionChangeData = null;
    }

    public void Init(LineBase l)
    {
        this.line = l;
        InitUI();
    }

    void InitUI()
    {
        b_init_ok = false;
        InitOpenLineParameter();
        InitCloseLineParameter();
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect_content);
        b_init_ok = true;
    }

    void InitUIHideShowAllParameter(bool b)
    {
        InitUIHideShowParameter(input_length, b);
        InitUIHideShowParameter(input_width, b);
        // The angle control is toggled by its own object, while the input fields are toggled by
        // their parents, as the two overloads below show.
        InitUIHideShowParameter(tran_angle, b);
        InitUIHideShowParameter(input_jx_o, b);
        InitUIHideShowParameter(input_jx_num, b);
        InitUIHideShowParameter(input_zdbx_num, b);
    }

    void InitUIHideShowParameter(InputField input_parameter, bool b)
    {
        input_parameter?.transform?.parent?.gameObject?.SetActive(b);
    }

    void InitUIHideShowParameter(UIValueGroupInput input_parameter, bool b)
    {
        input_parameter?.transform?.gameObject?.SetActive(b);
    }

    void InitOpenLineParameter()
    {
        // An open line hides every row and shows none. A line that is neither open nor closed is
        // left with the rows from the previous Init.
        if (this.line is LineOpen)
        {
            InitUIHideShowAllParameter(false);
        }
    }

    void InitCloseLineParameter()
    {
        // Closed lines share length, width and angle; subtypes then add rows below.
        LineClose line = this.line as LineClose;
        if (line == null)
        {
            return;
        }
        InitUIHideShowAllParameter(false);
        InitUIHideShowParameter(input_length, true);
        InitUIHideShowParameter(input_width, true);
        InitUIHideShowParameter(tran_angle, true);
        input_length.text = line.length.ToString();
        input_width.text = line.width.ToString();
        // The angle control is set up with the line's angle and the values 0, 360 and 1.
        tran_angle.Init("角度", line.angle, 0, 360, 1, "角度", true, true);
        // Subtype checks are ordered; only the first match adds rows, and the ellipse kind adds
        // none.
        if (this.line is LineCloseRect)
        {
            LineCloseRect tempLine = this.line as LineCloseRect;
            if (tempLine != null)
            {
                this.InitUIHideShowParameter(input_zdbx_num, true);
                // The line's n value is written into input_zdbx_num as text.
                this.input_zdbx_num.text = tempLine.n.ToString();
            }

        }
        else if (this.line is LineCloseEllipse)
        {

        }
        else if (this.line is LineCloseWJX)
        {
            LineCloseWJX tempLine = this.line as LineCloseWJX;
            if (tempLine != null)
            {
                this.InitUIHideShowParameter(input_jx_o, true);
                this.InitUIHideShowParameter(input_jx_num, true);
                // Both WJX values, o and n, are written into the two jx fields as text.
                this.input_jx_o.text = tempLine.o.ToString();
                this.input_jx_num.text = tempLine.n.ToString();
            }
        }
    }

    void InitEvent()
    {
        input_length.onEndEdit.AddListener(OnEndEditLength);
        input_width.onEndEdit.AddListener(OnEndEditWidth);
        input_jx_o.onEndEdit.AddListener(OnEndEditJX_O);
        input_jx_num.onEndEdit.AddListener(OnEndEditJX_ZDBX_Num);
        // input_jx_num and input_zdbx_num share one handler and one action type, since only one of
        // them is shown for a given line.
        input_zdbx_num.onEndEdit.AddListener(OnEndEditJX_ZDBX_Num);
        tran_angle.ActionDrag = FunDragAngleSlider;
        tran_angle.ActionDragEnd = FunDragEndAngleSlider;
        // A pointer press reuses the drag-end handler, so it reports the value with true like the
        // end of a drag.
        tran_angle.ActionPointDown = FunDragEndAngleSlider;
        tran_angle.ActionInputEnd = FunInputAngleSlider;
    }

    private void OnEndEditLength(string s)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.e_common_change_closeline_length_string, new List<object>() { s });
    }

    private void OnEndEditWidth(string s)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.e_common_change_closeline_width_string, new List<object>() { s });
    }

    private void FunDragAngleSlider(string key, int v)
    {
        if (!b_init_ok)
        {
            return;
        }
        // Sent on every drag step with false, so the listener can tell a moving value from a final
        // one.
        ActionChangeData?.Invoke(EditorActionType.e_common_change_closeline_angle_string_bool, new List<object>() { v.ToString(), false });
    }

    private void FunDragEndAngleSlider(string key, int v)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.e_common_change_closeline_angle_string_bool, new List<object>() { v.ToString(), true });
    }

    private void FunInputAngleSlider(string key, int v)
    {
        if (!b_init_ok)
        {
            return;
        }
        // A typed angle is reported as final, the same as the end of a drag.
        ActionChangeData?.Invoke(EditorActionType.e_common_change_closeline_angle_string_bool, new List<object>() { v.ToString(), true });
    }

    private void OnEndEditJX_O(string s)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.e_common_change_closeline_jx_o_string, new List<object>() { s });
    }

    private void OnEndEditJX_ZDBX_Num(string s)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.e_common_change_closeline_jx_zdbx_num_string, new List<object>() { s });
    }

}
