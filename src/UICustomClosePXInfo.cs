/*
 * Info panel for a selection of CustomPXLineClose2D items. It embeds UICloseLineInfo and re-raises
 * all its events through its own actions, and adds fields for width, height, a left/center/right
 * position and a direction toggle. Show makes the CanvasGroup visible and clickable, stores the
 * list and fills every control from the first item only. Hide makes the group invisible and raises
 * ActionClose. The array toggle and array info are passed to the embedded panel only when exactly
 * one item is selected. b_init_ok blocks handlers while controls are filled and while clamped
 * width or height text is written back.
 */
using System;
using System.Collections.Generic;
using DrawObjs;
using UnityEngine;
using UnityEngine.UI;

public class UICustomClosePXInfo : UIChooseInfoBase {
    // 一列门窗对象
    // （阵列对象数组）
    public Action<int, int, int, int, int> ActionRectArray;

    public Action<int, int, int> ActionRingArray;

    public Action ActionClose;

    // 改变
    public Action<int, int, int, int, int> ActionRectArrayChange;

    public Action<int, int, int> ActionRingArrayChange;

    // 属性
    public Action<Data.Common.EnumLineType> ActionChangeLineType;
    public Action<int> ActionChangeLineLength;
    public Action<int> ActionChangeLineWidth;
    public Action<int> ActionChangeLineAngle;
    public Action<int> ActionChangeLineJX_O;
    public Action<int> ActionChangeLineJX_ZDBX_Num;

    public Action<int> ActionChangePX_Width;
    public Action<int> ActionChangePX_Height;
    public Action<int> ActionChangePX_Pos;
    public Action<bool> ActionChangePX_Dir;

    /// <summary>
    /// Show and Hide change alpha and raycast blocking, not SetActive, so the GameObject and its
    /// listeners stay active while hidden.
    /// </summary>
    [SerializeField] protected CanvasGroup canvasGroup;
    [SerializeField] private UICloseLineInfo lineinfo;
    [SerializeField] private InputField input_px_kd;
    [SerializeField] private InputField input_px_gd;

    [SerializeField] private Toggle tog_left;
    [SerializeField] private Toggle tog_center;
    [SerializeField] private Toggle tog_right;

    [SerializeField] private Toggle tog_dir;

    /// <summary>
    /// The width and height handlers clamp to these inclusive ranges, 1 to 100. Unlike
    /// UICloseLineInfo, they do not take Abs first.
    /// </summary>
    private const int min_width = 1;
    private const int max_width = 100;
    private const int min_hight = 1;
    private const int max_hight = 100;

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

        ActionChangePX_Width = null;
        ActionChangePX_Height = null;
        ActionChangePX_Pos = null;
        ActionChangePX_Dir = null;
    }

    private void Awake() {
        InitEvent();
    }

    public void Hide() {
        canvasGroup.alpha = 0f;
        canvasGroup.blocksRaycasts = false;
        ActionClose?.Invoke();
    }

    private void Show() {
        canvasGroup.alpha = 1f;
        canvasGroup.blocksRaycasts = true;
    }


    /// <summary>
    /// The selection passed to Show. Only data[0] is read to fill the controls.
    /// </summary>
    private List<CustomPXLineClose2D> data = null;

    public void Show(List<CustomPXLineClose2D> _data) {
        Show();
        data = _data;
        InitUI();
    }

    private bool b_init_ok = false;

    /// <summary>
    /// InitUIZhenLie calls lineinfo.Close, whose ActionClose reaches FunActionClose and so this
    /// ActionClose. Every Show raises ActionClose.
    /// </summary>
    private void InitUI() {
        b_init_ok = false;
        InitUIZhenLie();
        InitPXWidthHeight();
        InitPXPos();
        InitPXDir();
        InitSize();
        b_init_ok = true;
    }

    private void InitUIZhenLie() {
        // Closed first, so an empty or null selection leaves the line panel closed.
        lineinfo.Close();

        if (data == null || data.Count == 0)
            return;

        LineClose line = null;
        Data.Info.ZhenLieInfo zhenlie = null;
        CustomPXLineClose2D d = data[0];
        if (d != null && d.line != null) {
            // The embedded panel edits the first item's template_line. Array info comes from that
            // line's parent, when it has one.
            line = d.line.template_line;
            if (d.line.parent != null) {
                zhenlie = d.line.parent.zhenlie;
            }
        }

        // With two or more items, the line is shown with no array info and the array toggle
        // hidden. Exactly one item gets both.
        if (data.Count != 1) {
            lineinfo.Open(line, null, false);
        }
        else {
            lineinfo.Open(line, zhenlie, true);
        }
    }

    private void InitPXWidthHeight() {
        if (data == null || data.Count == 0)
            return;

        CustomPXLineClose2D d = data[0];

        if (d != null) {
            input_px_kd.text = d.GetPXWidth().ToString();
            input_px_gd.text = d.GetPXHeight().ToString();
        }
    }

    private void InitPXPos() {
        // All three are cleared first, so a position other than -1, 0 or 1 leaves none checked.
        // The values map the same way the OnClickTogPos handlers raise them.
        tog_left.isOn = false;
        tog_center.isOn = false;
        tog_right.isOn = false;

        if (data == null || data.Count == 0)
            return;

        CustomPXLineClose2D d = data[0];

        if (d == null)
            return;

        int i = d.GetPXPos();

        if (i == 0) {
            tog_center.isOn = true;
        }
        else if (i == -1) {
            tog_left.isOn = true;
        }
        else if (i == 1) {
            tog_right.isOn = true;
        }
    }

    private void InitPXDir() {
        tog_dir.isOn = false;

        if (data == null || data.Count == 0)
            return;

        CustomPXLineClose2D d = data[0];

        if (d == null)
            return;

        if (d.GetReverse()) {
            tog_dir.isOn = true;
        }
        else {
            tog_dir.isOn = false;
        }
    }

    /// <summary>
    /// Called once from Awake. A second call would add duplicate listeners to the inputs and
    /// toggles.
    /// </summary>
    private void InitEvent() {
        // 门窗属性
        lineinfo.ActionRectArray = FunActionRectArray;
        lineinfo.ActionRingArray = FunActionRingArray;
        lineinfo.ActionClose = FunActionClose;
        lineinfo.ActionRectArrayChange = FunActionRectArrayChange;
        lineinfo.ActionRingArrayChange = FunActionRingArrayChange;
        lineinfo.ActionChangeLineType = FunActionChangeLineType;
        lineinfo.ActionChangeLineLength = FunActionChangeLineLength;
        lineinfo.ActionChangeLineWidth = FunActionChangeLineWidth;
        lineinfo.ActionChangeLineAngle = FunActionChangeLineAngle;
        lineinfo.ActionChangeLineJX_O = FunActionChangeLineJX_O;
        lineinfo.ActionChangeLineJX_ZDBX_Num = FunActionChangeLineJX_ZDBX_Num;

        // 门窗特有属性

        input_px_kd.onEndEdit.AddListener(OnInputGTChangeKD);
        input_px_gd.onEndEdit.AddListener(OnInputGTChangeGD);

        // The position handlers react only when their toggle turns on. A toggle turning off raises
        // nothing.
        tog_left.onValueChanged.AddListener(OnClickTogPosLeft);
        tog_center.onValueChanged.AddListener(OnClickTogPosCenter);
        tog_right.onValueChanged.AddListener(OnClickTogPosRight);

        tog_dir.onValueChanged.AddListener(OnClickTogDir);
    }

    /// <summary>
    /// Raises -1 for left; center raises 0 and right raises 1, the values InitPXPos reads back.
    /// </summary>
    public void OnClickTogPosLeft(bool b) {
        if (!b_init_ok)
            return;

        if (!b)
            return;
        ActionChangePX_Pos?.Invoke(-1);
    }

    public void OnClickTogPosCenter(bool b) {
        if (!b_init_ok)
            return;

        if (!b)
            return;
        ActionChangePX_Pos?.Invoke(0);
    }

    public void OnClickTogPosRight(bool b) {
        if (!b_init_ok)
            return;

        if (!b)
            return;
        ActionChangePX_Pos?.Invoke(1);
    }

    /// <summary>
    /// Raises on both true and false, unlike the position toggles.
    /// </summary>
    private void OnClickTogDir(bool b) {
        if (!b_init_ok)
            return;

        ActionChangePX_Dir?.Invoke(b);
    }

    // 宽度
    private void OnInputGTChangeKD(string s) {
        // Example: "0" becomes 1, "-5" becomes 1, and "250" becomes 100. The clamped value is
        // raised and then written back into the field.
        if (!b_init_ok)
            return;

        const int max_string_Length = 5;
        StringHelper.SubString(ref s, max_string_Length);

        int x = 0;
        if (!int.TryParse(s, out x))
            return;

        if (x < min_width) {
            x = min_width;
        }

        if (x > max_width) {
            x = max_width;
        }

        ActionChangePX_Width?.Invoke(x);

        // The flag is cleared during the write-back so any handler fired by setting the text is
        // ignored.
        b_init_ok = false;
        input_px_kd.text = x.ToString();
        b_init_ok = true;
    }

    // 高度
    private void OnInputGTChangeGD(string s) {
        if (!b_init_ok)
            return;

        const int max_string_Length = 5;
        StringHelper.SubString(ref s, max_string_Length);

        int x = 0;
        if (!int.TryParse(s, out x))
            return;

        if (x < min_hight) {
            x = min_hight;
        }

        if (x > max_hight) {
            x = max_hight;
        }

        ActionChangePX_Height?.Invoke(x);

        b_init_ok = false;
        input_px_gd.text = x.ToString();
        b_init_ok = true;
    }

    /// <summary>
    /// Array results are blocked while filling; the live change and close events below are not.
    /// </summary>
    private void FunActionRectArray(int mirror, int lie, int hang, int lie_magin, int hang_magin) {
        if (!b_init_ok)
            return;
        ActionRectArray?.Invoke(mirror, lie, hang, lie_magin, hang_magin);
    }

    private void FunActionRingArray(int mirror, int r, int n) {
        if (!b_init_ok)
            return;
        ActionRingArray?.Invoke(mirror, r, n);
    }

    /// <summary>
    /// Not gated. It also runs when InitUIZhenLie calls lineinfo.Close during Show.
    /// </summary>
    private void FunActionClose() {
        ActionClose?.Invoke();
    }

    private void FunActionRectArrayChange(int mirror, int lie, int hang, int lie_magin, int hang_magin) {
        ActionRectArrayChange?.Invoke(mirror, lie, hang, lie_magin, hang_magin);
    }

    private void FunActionRingArrayChange(int mirror, int r, int n) {
        ActionRingArrayChange?.Invoke(mirror, r, n);
    }

    private void FunActionChangeLineType(Data.Common.EnumLineType t) {
        if (!b_init_ok)
            return;
        ActionChangeLineType?.Invoke(t);
    }

    /// <summary>
    /// Values arrive already clamped by UICloseLineInfo. This layer only checks b_init_ok before
    /// passing them on.
    /// </summary>
    private void FunActionChangeLineLength(int i) {
        if (!b_init_ok)
            return;
        ActionChangeLineLength?.Invoke(i);
    }

    private void FunActionChangeLineWidth(int i) {
        if (!b_init_ok)
            return;
        ActionChangeLineWidth?.Invoke(i);
    }

    private void FunActionChangeLineAngle(int i) {
        if (!b_init_ok)
            return;
        ActionChangeLineAngle?.Invoke(i);
    }

    private void FunActionChangeLineJX_O(int i) {
        if (!b_init_ok)
            return;
        ActionChangeLineJX_O?.Invoke(i);
    }

    private void FunActionChangeLineJX_ZDBX_Num(int i) {
        if (!b_init_ok)
            return;
        ActionChangeLineJX_ZDBX_Num?.Invoke(i);
    }
}
