/*
 * Property panel for one closed line shape: its type, length, width, angle, type-specific values
 * and an optional array sub-panel. Awake wires the input fields, the type group and the array
 * sub-panel once. Open then stores the line and array info, activates the panel and fills every
 * field. Text edits go through StringHelper.SubString with a limit of 5 and are parsed as int.
 * Most are also made non-negative and clamped before being raised; unparsable text raises nothing.
 * b_init_ok is false while fields are filled, so events raised during filling are ignored. Array
 * results from the sub-panel turn the array toggle off and raise ActionClose.
 */
using System;
using Data;
using Data.Common;
using Data.Info;
using UnityEngine;
using UnityEngine.UI;

// 一列门窗其组件的属性变化对象
public class UICloseLineInfo : MonoBehaviour {
    // 一列门窗对象
    // （阵列对象数组）
    public Action<int, int, int, int, int> ActionRectArray;

    /// <summary>
    /// Ring-array result (mirror, r, n), passed on from array_info.
    /// </summary>
    public Action<int, int, int> ActionRingArray;

    public Action ActionClose;

    // 改变
    public Action<int, int, int, int, int> ActionRectArrayChange;

    public Action<int, int, int> ActionRingArrayChange;

    public Action<EnumLineType> ActionChangeLineType;

    public Action<int> ActionChangeLineLength;

    public Action<int> ActionChangeLineWidth;

    public Action<int> ActionChangeLineAngle;

    public Action<int> ActionChangeLineJX_O;

    public Action<int> ActionChangeLineJX_ZDBX_Num;

    // 属性
    [SerializeField] private RectTransform rect_content;
    
    [SerializeField] private UILineGroup linegroup;
    [SerializeField] private InputField input_length;
    [SerializeField] private InputField input_width;
    [SerializeField] private InputField input_angel;

    [SerializeField] private InputField input_jx_o;
    [SerializeField] private InputField input_jx_num;
    [SerializeField] private InputField input_zdbx_num;

    // 功能
    [SerializeField] private GameObject obj_par_zdbx;
    [SerializeField] private GameObject obj_par_ellipse;
    [SerializeField] private GameObject obj_par_jx;

    // 阵列
    [SerializeField] private UIPlateArrayInfo array_info;

    [SerializeField] private GameObject obj_tog_show_array_group;
    [SerializeField] private Toggle tog_show_array_group;

    /// <summary>
    /// Clears every outward action so owners' handlers are not held after this object is destroyed.
    /// </summary>
    private void OnDestroy() {
        ActionRectArray = null;
        ActionRingArray = null;
        ActionClose = null;
        ActionRectArrayChange = null;
        ActionRingArrayChange = null;
        ActionChangeLineType = null;
        ActionChangeLineLength = null;
        ActionChangeLineWidth = null;
        ActionChangeLineAngle = null;
        ActionChangeLineJX_O = null;
        ActionChangeLineJX_ZDBX_Num = null;
    }

    /// <summary>
    /// Listeners are added here only. Calling InitEvent again would add a second copy of each
    /// onEndEdit listener.
    /// </summary>
    private void Awake() {
        InitEvent();
    }

    /// <summary>
    /// Mirrors the array toggle. Open does not reset it, so the last toggle state carries over to
    /// the next Open.
    /// </summary>
    private bool b_show_array = false;
    /// <summary>
    /// Set by each Open call; decides whether the array toggle's row is visible.
    /// </summary>
    private bool b_show_zhenlie_tog = false;

    /// <summary>
    /// ActionClose is raised before the object is deactivated, while the panel is still active.
    /// </summary>
    public void Close() {
        ActionClose?.Invoke();
        this.gameObject.SetActive(false);
    }

    private LineClose line = null;
    private ZhenLieInfo zhenlie = null;

    /// <summary>
    /// zhenlie may be null; the array panel then stays hidden. The fields are assigned before
    /// InitUI reads them.
    /// </summary>
    public void Open(LineClose line, ZhenLieInfo zhenlie, bool b_show_zhenlie_tog) {
        this.line = line;
        this.zhenlie = zhenlie;
        this.b_show_zhenlie_tog = b_show_zhenlie_tog;
        this.gameObject.SetActive(true);
        InitUI();
    }

    private bool b_init_ok = false;
    
    private void InitUI() {
        b_init_ok = false;
        InitLineUI();
        InitUIZhenLie();
        b_init_ok = true;
    }

    /// <summary>
    /// Hides both groups first, so a null line leaves every line field hidden.
    /// </summary>
    private void InitLineUI() {
        HideLineParObjs(false);
        HideLineBaseObjs(false);

        if (line == null)
            return;

        HideLineBaseObjs(true);

        EnumLineType t = this.line.type;
        linegroup.Init(t);

        input_length.text = this.line.length.ToString();
        input_width.text = this.line.width.ToString();
        input_angel.text = this.line.angle.ToString();

        // LineCloseRect shows the group for n, and LineCloseWJX shows the group for o and n.
        // LineCloseEllipse and any other type show nothing extra, so obj_par_ellipse stays hidden.
        if (this.line is LineCloseRect) {
            obj_par_zdbx.SetActive(true);
            LineCloseRect r = this.line as LineCloseRect;
            if (r != null) {
                input_zdbx_num.text = r.n.ToString();
                return;
            }
        }
        else if (this.line is LineCloseEllipse) {
        }
        else if (this.line is LineCloseWJX) {
            obj_par_jx.SetActive(true);
            LineCloseWJX j = this.line as LineCloseWJX;
            if (j != null) {
                input_jx_o.text = j.o.ToString();
                input_jx_num.text = j.n.ToString();
            }
        }
    }

    private void InitUIZhenLie() {
        // The toggle's parent row follows b_show_zhenlie_tog. The layout is rebuilt at once so
        // rect_content fits the shown or hidden row.
        tog_show_array_group.transform.parent.gameObject.SetActive(b_show_zhenlie_tog);
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect_content);
        // Hidden first, so a null zhenlie keeps the array panel hidden whatever the toggle says.
        array_info.gameObject.SetActive(false);

        if (zhenlie == null) {
            return;
        }

        // When array info exists and the toggle is off, ActionClose is raised. Every fill in that
        // state, including each Open, raises it.
        array_info.gameObject.SetActive(b_show_array);
        if (b_show_array) {
            array_info.Init(zhenlie);
        }
        else {
            ActionClose?.Invoke();
        }
    }

    // 隐藏门窗特有的属性
    private void HideLineParObjs(bool b) {
        // true shows and false hides, despite the method name.
        obj_par_zdbx.gameObject.SetActive(b);
        obj_par_ellipse.gameObject.SetActive(b);
        obj_par_jx.gameObject.SetActive(b);
    }

    // 隐藏所有门窗都有的属性
    private void HideLineBaseObjs(bool b) {
        // Each field's parent object is switched so its whole row, label included, appears or
        // disappears with it.
        linegroup.transform.parent.gameObject.SetActive(b);
        input_length.transform.parent.gameObject.SetActive(b);
        input_width.transform.parent.gameObject.SetActive(b);
        input_angel.transform.parent.gameObject.SetActive(b);
    }

    protected void InitEvent() {
        // 门窗属性
        linegroup.ActionOnChangeType = FunActionOnChangeLineType;
        input_length.onEndEdit.AddListener(OnEndEditLength);
        input_width.onEndEdit.AddListener(OnEndEditWidth);
        input_angel.onEndEdit.AddListener(OnEndEditAngle);
        input_jx_o.onEndEdit.AddListener(OnEndEditJX_O);
        input_jx_num.onEndEdit.AddListener(OnEndEditJX_ZDBX_Num);
        // Both count fields share one handler, so the same 3 to 20 clamp and the same
        // ActionChangeLineJX_ZDBX_Num event apply to the n of either shape.
        input_zdbx_num.onEndEdit.AddListener(OnEndEditJX_ZDBX_Num);

        // 阵列
        array_info.ActionRectArray = FunActionRectArray;
        array_info.ActionRingArray = FunActionRingArray;
        array_info.ActionClose = FunActionClose;
        array_info.ActionRectArrayChange = FunActionRectArrayChange;
        array_info.ActionRingArrayChange = FunActionRingArrayChange;

        // Also runs when code sets isOn and the value changes, as in the array result handlers
        // below. Turning it off hides array_info and, when zhenlie is set, raises ActionClose.
        tog_show_array_group.onValueChanged.AddListener((bool b) => {
            b_show_array = b;
            InitUIZhenLie();
        });
    }

    private void FunActionRectArray(int mirror, int lie, int hang, int lie_magin, int hang_magin) {
        if (!b_init_ok)
            return;
        // Setting isOn to false runs the toggle listener. That listener may already raise
        // ActionClose, and ActionClose is raised again after the array event.
        tog_show_array_group.isOn = false;
        ActionRectArray?.Invoke(mirror, lie, hang, lie_magin, hang_magin);
        ActionClose?.Invoke();
    }

    private void FunActionRingArray(int mirror, int r, int n) {
        if (!b_init_ok)
            return;
        tog_show_array_group.isOn = false;
        ActionRingArray?.Invoke(mirror, r, n);
        ActionClose?.Invoke();
    }

    private void FunActionClose() {
        tog_show_array_group.isOn = false;
        ActionClose?.Invoke();
    }

    /// <summary>
    /// Live change events skip the b_init_ok check and are passed on even while fields are being
    /// filled.
    /// </summary>
    private void FunActionRectArrayChange(int mirror, int lie, int hang, int lie_magin, int hang_magin) {
        ActionRectArrayChange?.Invoke(mirror, lie, hang, lie_magin, hang_magin);
    }

    private void FunActionRingArrayChange(int mirror, int r, int n) {
        ActionRingArrayChange?.Invoke(mirror, r, n);
    }

    private void FunActionOnChangeLineType(EnumLineType t) {
        if (!b_init_ok)
            return;
        ActionChangeLineType?.Invoke(t);
    }

    /// <summary>
    /// Example: "-3" becomes 3 after Abs and is raised as 10. "25000" is raised as 10000.
    /// </summary>
    private void OnEndEditLength(string s) {
        if (!b_init_ok)
            return;

        const int max_string_Length = 5;
        StringHelper.SubString(ref s, max_string_Length);

        int x = 0;
        if (!int.TryParse(s, out x))
            return;

        x = Mathf.Abs(x);

        const int min_cut_length = 10;
        if (x < min_cut_length) {
            x = min_cut_length;
        }

        const int max_cut_length = 10000;
        if (x > max_cut_length) {
            x = max_cut_length;
        }

        ActionChangeLineLength?.Invoke(x);
    }

    private void OnEndEditWidth(string s) {
        if (!b_init_ok)
            return;

        const int max_string_Length = 5;
        StringHelper.SubString(ref s, max_string_Length);

        int x = 0;
        if (!int.TryParse(s, out x))
            return;

        x = Mathf.Abs(x);

        const int min_cut_length = 10;
        if (x < min_cut_length) {
            x = min_cut_length;
        }

        const int max_cut_length = 10000;
        if (x > max_cut_length) {
            x = max_cut_length;
        }

        ActionChangeLineWidth?.Invoke(x);
    }

    /// <summary>
    /// Unlike the other fields, the angle has no Abs and no clamp, so "-45" is raised as -45.
    /// </summary>
    private void OnEndEditAngle(string s) {
        if (!b_init_ok)
            return;

        const int max_string_Length = 5;
        StringHelper.SubString(ref s, max_string_Length);

        int x = 0;
        if (!int.TryParse(s, out x))
            return;

        ActionChangeLineAngle?.Invoke(x);
    }

    /// <summary>
    /// Example: "2" is raised as 5, and "-7" is raised as 7.
    /// </summary>
    private void OnEndEditJX_O(string s) {
        if (!b_init_ok)
            return;

        const int max_string_Length = 5;
        StringHelper.SubString(ref s, max_string_Length);

        int x = 0;
        if (!int.TryParse(s, out x))
            return;

        x = Mathf.Abs(x);

        const int min_num = 5;
        if (x < min_num) {
            x = min_num;
        }

        const int max_num = 10000;
        if (x > max_num) {
            x = max_num;
        }

        ActionChangeLineJX_O?.Invoke(x);
    }

    /// <summary>
    /// Example: "2" is raised as 3, and "50" as 20.
    /// </summary>
    private void OnEndEditJX_ZDBX_Num(string s) {
        if (!b_init_ok)
            return;

        const int max_string_Length = 5;
        StringHelper.SubString(ref s, max_string_Length);

        int x = 0;
        if (!int.TryParse(s, out x))
            return;

        x = Mathf.Abs(x);

        const int min_num = 3;
        if (x < min_num) {
            x = min_num;
        }

        const int max_num = 20;
        if (x > max_num) {
            x = max_num;
        }

        ActionChangeLineJX_ZDBX_Num?.Invoke(x);
    }
}
