/*
 * Shows the editable settings of the selected plane areas in a panel and turns each user edit into
 * an ActionChangeData call carrying an EditorActionType and a list of values. Show stores the area
 * list and an optional chamfer-point list and then calls Show(); OnShowDo then runs InitUI, which
 * fills each control group mostly from data[0] and finally sets b_init_ok. Listeners are wired
 * once in OnAwakeDo, and all but the chamfer parameter lambda return early while b_init_ok is
 * false, so the control writes made during InitUI are not reported as edits. OnHideDo clears the
 * flag and the four sub-window callbacks, so the owner must assign them again before each showing.
 */
using Data.Common;
using GLDraw;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Show, the OnAwakeDo/OnShowDo/OnHideDo hooks, ActionChangeData and b_init_ok are used here but
/// not declared here, so they come from ObjInfoBaseView.
/// </summary>
public class ObjInfoPlaneAreaView : ObjInfoBaseView {

    /// <summary>
    /// 开平面切割区域光源子窗体
    /// </summary>
    public Action<Color, int, int, Action<Color>, Action> CallOpenLightSubWindowMeshPlane;


    /// <summary>
    /// 开格条区域光源子窗体
    /// </summary>
    public Action<Color, int, int, Action<Color>, Action> CallOpenLightSubWindowMeshGT;

    /// <summary>
    /// 开板边条区域光源子窗体
    /// </summary>
    public Action<Color, int, int, Action<Color>, Action> CallOpenLightSubWindowMeshLDD;

    /// <summary>
    /// 打开震裂弹框
    /// </summary>
    public Action<ZhenLieType, string, Action> CallOpenZhenLieSubWindow;


    #region 属性绑定

    [SerializeField]
    protected Toggle tog_ao;
    [SerializeField]
    protected Toggle tog_tu;
    [SerializeField]
    protected InputField input_offset;
    [SerializeField]
    protected UIEditorJigsawGroup uijigsaw;

    [SerializeField]
    protected UICheckBox checkbox_yinjx;
    [SerializeField]
    protected InputField input_yinjx_gd;
    [SerializeField]
    protected InputField input_yinjx_hd;

    [SerializeField]
    protected UICheckBox checkbox_yangjx;
    [SerializeField]
    protected InputField input_yangjx_gd;
    [SerializeField]
    protected InputField input_yangjx_hd;

    [SerializeField]
    protected Dropdown dropdown_gt;
    [SerializeField]
    protected InputField input_gt_kd;
    [SerializeField]
    protected InputField input_gt_gd;

    [SerializeField]
    protected UICheckBoxLight checkbox_light_plane;
    [SerializeField]
    protected UICheckBoxLight checkbox_light_ldd;
    [SerializeField]
    protected UICheckBoxLight checkbox_light_gt;

    [SerializeField]
    protected UIEditorLineTypeGroup line_type_group;
    [SerializeField]
    protected UIEditorLineParameterGroup line_parameter_group;

    [SerializeField]
    private Toggle tog_show_array_group;

    /// <summary>
    /// 切开区域尺寸 - 横向
    /// </summary>
    [SerializeField]
    private UIInputFieldTwoTog input_tog_size_h;
    /// <summary>
    /// 切开区域尺寸 - 竖向
    /// </summary>
    [SerializeField]
    private UIInputFieldTwoTog input_tog_size_v;

    [SerializeField]
    protected UIEditorChamTypeGroup cham_type_group;
    [SerializeField]
    protected UIEditorChamParameterGroup cham_parameter_group;

    #endregion


    /// <summary>
    /// Listeners are attached here once instead of in OnShowDo; AddListener does not skip
    /// duplicates, so registering on every show would run each handler several times per event.
    /// </summary>
    protected override void OnAwakeDo() {
        base.OnAwakeDo();
        InitEvent();
    }

    protected override void OnShowDo() {
        base.OnShowDo();
        InitUI();
    }

    protected override void OnHideDo() {
        base.OnHideDo();
        // With the flag cleared, any control events raised while hidden or before the next InitUI
        // are ignored.
        b_init_ok = false;
        CallOpenLightSubWindowMeshPlane = null;
        CallOpenLightSubWindowMeshGT = null;
        CallOpenLightSubWindowMeshLDD = null;
        CallOpenZhenLieSubWindow = null;
    }

    /// <summary>
    /// Most groups read only data[0]; InitUIJigsaw and InitUICutAreaSize scan the whole list, and
    /// InitUIZhenLie requires exactly one entry.
    /// </summary>
    private List<IGLDrawObjPlaneAre> data;
    private List<IPointCham> data_cham;
    /// <summary>
    /// 外部调用显示
    /// </summary>
    public void Show(List<IGLDrawObjPlaneAre> data, List<IPointCham> data_cham) {
        this.data = data;
        this.data_cham = data_cham;
        // Both lists must be assigned before this call, because the InitUI run from OnShowDo reads
        // them.
        Show();
    }

    private void InitUI() {
        // Setting Toggle.isOn and Dropdown.value raises onValueChanged, so the flag stays false
        // while the groups below write their values.
        b_init_ok = false;

        InitUIAoTu();
        InitUIJigsaw();
        InitUIYinJX();
        InitUIYangJX();
        InitUIGT();
        InitUILightPlane();
        InitUILightLDD();
        InitUILineType();
        InitUILineParameter();
        InitUICutAreaSize();
        InitUIZhenLie();
        InitUIChamType();

        InitSize();
        b_init_ok = true;
    }

    /// <summary>
    /// Maps a dropdown option index to the int value of an EdgeBarProfileType; rebuilt by InitUIGT
    /// and read by OnDropdownValueChanged.
    /// </summary>
    private Dictionary<int, int> sbt_types = new Dictionary<int, int>();
    /// <summary>
    /// Remembers the last chosen sign, because an offset of 0 carries none; the value survives
    /// between shows.
    /// </summary>
    private bool b_tu = true;
    private void InitUIAoTu() {
        if (data == null || data.Count == 0) {
            return;
        }
        IGLDrawObjPlaneAre d = data[0];
        if (d == null) {
            return;
        }

        // The sign of the offset picks the toggle and the field shows its magnitude: -12 turns
        // tog_ao on and shows "12", while 0 keeps the toggles as b_tu left them. b_tu is set here
        // because the toggle handlers return before touching it while b_init_ok is false.
        int value = d.IGetOffset();
        if (value > 0) {
            tog_ao.isOn = false;
            tog_tu.isOn = true;
            b_tu = true;
        } else if (value < 0) {
            tog_ao.isOn = true;
            tog_tu.isOn = false;
            b_tu = false;
        } else {
            tog_ao.isOn = !b_tu;
            tog_tu.isOn = b_tu;
        }
        input_offset.text = Mathf.Abs(value).ToString();
    }

    private void InitUIJigsaw() {
        // Shown only when every non-null entry is a jigsaw: [A jigsaw, null, B jigsaw] initialises
        // with B's jigsaw (the last one read), while [A jigsaw, C not] or a list of only nulls
        // hides the group.
        bool b = false;
        JigsawBase jigsaw_common_point = null;
        for (int i = 0; i < data.Count; i++) {
            IGLDrawObjPlaneAre d = data[i];
            if (d == null) {
                continue;
            }
            if (!d.ICheckIsJigsaw()) {
                b = false;
                break;
            }
            b = true;
            jigsaw_common_point = d.IGetJigsaw();
        }
        if (b && jigsaw_common_point != null) {
            uijigsaw.Init(jigsaw_common_point);
            uijigsaw.gameObject.SetActive(true);
        } else {
            uijigsaw.gameObject.SetActive(false);
        }
    }

    private void InitUIYinJX() {
        // Hidden first so that each early return below leaves the rows hidden; a root area never
        // shows them.
        checkbox_yinjx.transform.parent.gameObject.SetActive(false);
        input_yinjx_gd.transform.parent.gameObject.SetActive(false);
        input_yinjx_hd.transform.parent.gameObject.SetActive(false);

        if (data == null || data.Count == 0) {
            return;
        }
        IGLDrawObjPlaneAre d = data[0];
        if (d == null) {
            return;
        }
        if (d.ICheckIsRootArea()) {
            return;
        }

        bool b = d.ICheckStateYinJiao();
        checkbox_yinjx.transform.parent.gameObject.SetActive(true);
        checkbox_yinjx.Init(b ? CheckBoxType.selected : CheckBoxType.unselected);
        // The height and width rows appear only when the state is on, and their text is refreshed
        // only then, so a hidden row keeps the text from an earlier show.
        input_yinjx_gd.transform.parent.gameObject.SetActive(b);
        input_yinjx_hd.transform.parent.gameObject.SetActive(b);

        if (b) {
            // The hd field holds the width and the gd field the height.
            input_yinjx_hd.text = d.IGetYinJiaoWidth().ToString();
            input_yinjx_gd.text = d.IGetYinJiaoHight().ToString();
        }
    }

    private void InitUIYangJX() {
        // Same pattern as InitUIYinJX, using the Yang checkbox, fields and getters.
        checkbox_yangjx.transform.parent.gameObject.SetActive(false);
        input_yangjx_gd.transform.parent.gameObject.SetActive(false);
        input_yangjx_hd.transform.parent.gameObject.SetActive(false);

        if (data == null || data.Count == 0) {
            return;
        }
        IGLDrawObjPlaneAre d = data[0];
        if (d == null) {
            return;
        }
        if (d.ICheckIsRootArea()) {
            return;
        }

        bool b = d.ICheckStateYangJiao();
        checkbox_yangjx.transform.parent.gameObject.SetActive(true);
        checkbox_yangjx.Init(b ? CheckBoxType.selected : CheckBoxType.unselected);
        input_yangjx_gd.transform.parent.gameObject.SetActive(b);
        input_yangjx_hd.transform.parent.gameObject.SetActive(b);

        if (b) {
            input_yangjx_hd.text = d.IGetYangJiaoWidth().ToString();
            input_yangjx_gd.text = d.IGetYangJiaoHight().ToString();
        }
    }

    /// <summary>
    /// Returns the dropdown label for a profile type; a value without a case keeps the label
    /// assigned before the switch.
    /// </summary>
    private string GetGTName(EdgeBarProfileType t) {
        string name = "无";
        switch (t) {
            case EdgeBarProfileType.none:
                name = "无";
                break;
            case EdgeBarProfileType.e_default:
                name = "默认";
                break;
            case EdgeBarProfileType.e_type_rect_tu:
                name = "凸";
                break;
            case EdgeBarProfileType.e_type_rect_ao:
                name = "凹";
                break;
            case EdgeBarProfileType.v_type:
                name = "V型槽";
                break;
            case EdgeBarProfileType.v_r_type:
                name = "V_R型槽";
                break;
        }
        return name;
    }

    private void InitUIGT() {
        dropdown_gt.transform.parent.gameObject.SetActive(false);
        input_gt_kd.transform.parent.gameObject.SetActive(false);
        input_gt_gd.transform.parent.gameObject.SetActive(false);
        // The GT light checkbox is hidden here too and shown again only when the type is not none.
        checkbox_light_gt.gameObject.SetActive(false);

        if (data == null || data.Count == 0) {
            return;
        }
        IGLDrawObjPlaneAre d = data[0];
        if (d == null) {
            return;
        }
        if (d.ICheckIsRootArea()) {
            return;
        }

        dropdown_gt.transform.parent.gameObject.SetActive(true);

        // Options are rebuilt on every show; each key is types.Count before the add, so keys
        // 0..n-1 line up with the dropdown indices in Enum.GetValues order.
        sbt_types.Clear();
        dropdown_gt.ClearOptions();
        List<string> types = new List<string>();
        foreach (var t in Enum.GetValues(typeof(EdgeBarProfileType))) {
            sbt_types.Add(types.Count, (int)t);
            string name = GetGTName((EdgeBarProfileType)t);
            types.Add(name);
        }
        dropdown_gt.AddOptions(types);


        EdgeBarProfileType type = d.IGetGTType();
        // Reverse lookup from the stored type to its option index; a type with no match selects
        // option 0.
        int index = 0;
        foreach (var p in sbt_types) {
            if (p.Value == (int)type) {
                index = p.Key;
                break;
            }
        }
        // This write fires onValueChanged when the index changes, but OnDropdownValueChanged
        // ignores it because b_init_ok is still false.
        dropdown_gt.value = index;

        if (type != EdgeBarProfileType.none) {
            input_gt_kd.transform.parent.gameObject.SetActive(true);
            input_gt_gd.transform.parent.gameObject.SetActive(true);
            input_gt_kd.text = d.IGetGTWidth().ToString();
            input_gt_gd.text = d.IGetGTHight().ToString();


            checkbox_light_gt.gameObject.SetActive(true);

            bool b = false;
            Color c = Color.white;
            int line_length = 0;
            int line_dis = 0;
            // The ref locals start as unselected, white and zero before the getter fills in the GT
            // light state.
            d.IGetLightGTState(ref b, ref c, ref line_length, ref line_dis);
            checkbox_light_gt.Init(b ? CheckBoxType.selected : CheckBoxType.unselected, c, line_length, line_dis);
        }

    }

    /// <summary>
    /// Shown for every non-root area, whatever its GT type.
    /// </summary>
    private void InitUILightPlane() {
        checkbox_light_plane.gameObject.SetActive(false);
        if (data == null || data.Count == 0) {
            return;
        }
        IGLDrawObjPlaneAre d = data[0];
        if (d == null) {
            return;
        }
        if (d.ICheckIsRootArea()) {
            return;
        }

        checkbox_light_plane.gameObject.SetActive(true);
        bool b = false;
        Color c = Color.white;
        int line_length = 0;
        int line_dis = 0;
        d.IGetLightPlaneState(ref b, ref c, ref line_length, ref line_dis);
        checkbox_light_plane.Init(b ? CheckBoxType.selected : CheckBoxType.unselected, c, line_length, line_dis);
    }

    /// <summary>
    /// Same steps as InitUILightPlane, reading the LDD light state into checkbox_light_ldd.
    /// </summary>
    private void InitUILightLDD() {
        checkbox_light_ldd.gameObject.SetActive(false);
        if (data == null || data.Count == 0) {
            return;
        }
        IGLDrawObjPlaneAre d = data[0];
        if (d == null) {
            return;
        }
        if (d.ICheckIsRootArea()) {
            return;
        }

        checkbox_light_ldd.gameObject.SetActive(true);
        bool b = false;
        Color c = Color.white;
        int line_length = 0;
        int line_dis = 0;
        d.IGetLightLDDState(ref b, ref c, ref line_length, ref line_dis);
        checkbox_light_ldd.Init(b ? CheckBoxType.selected : CheckBoxType.unselected, c, line_length, line_dis);
    }

    /// <summary>
    /// Unlike the groups above, this one depends on ICheckIsCloseAre rather than on the root check.
    /// </summary>
    private void InitUILineType() {
        line_type_group.gameObject.SetActive(false);
        if (data == null || data.Count == 0) {
            return;
        }
        IGLDrawObjPlaneAre d = data[0];
        if (d == null) {
            return;
        }

        if (!d.ICheckIsCloseAre()) {
            return;
        }

        line_type_group.gameObject.SetActive(true);
        EnumLineType t = data[0].IGetLineCloseType();
        line_type_group.Init(t);
    }

    private void InitUILineParameter() {
        line_parameter_group.gameObject.SetActive(false);
        if (data == null || data.Count == 0) {
            return;
        }
        IGLDrawObjPlaneAre d = data[0];
        if (d == null) {
            return;
        }

        if (!d.ICheckIsCloseAre()) {
            return;
        }
        // Besides a close area, the parameter group also needs a non-null LineClose.
        LineClose line_close = data[0].IGetLineClose();
        if (line_close == null) {
            return;
        }

        line_parameter_group.gameObject.SetActive(true);
        line_parameter_group.Init(line_close);
    }

    /// <summary>
    /// Both size fields start hidden and are shown only for a non-root, non-close first entry whose
    /// usable entries all share one kit.
    /// </summary>
    private void InitUICutAreaSize() {
        input_tog_size_h.gameObject.SetActive(false);
        input_tog_size_v.gameObject.SetActive(false);
        if (data == null || data.Count == 0) {
            return;
        }
        IGLDrawObjPlaneAre d = data[0];
        if (d == null) {
            return;
        }

        if (d.ICheckIsRootArea()) {
            return;
        }
        if (d.ICheckIsCloseAre()) {
            return;
        }

        //最终的
        Dictionary<NewPlaneMeshKit, List<Vector2>> hebing = new Dictionary<NewPlaneMeshKit, List<Vector2>>();
        // Outline points are merged per kit, skipping null, close or root entries and entries with
        // no kit or no point list; entries whose kits compare equal as dictionary keys share one
        // list.
        for (int i = 0; i < data.Count; i++) {
            IGLDrawObjPlaneAre d2 = data[i];
            if (d2 == null) {
                continue;
            }
            if (d2.ICheckIsCloseAre() || d2.ICheckIsRootArea()) {
                continue;
            }
            NewPlaneMeshKit one_kit = d2.IGetKit();
            if (one_kit == null) {
                continue;
            }
            List<Vector2> one_points = d2.IGetTemplateOuts();
            if (one_points == null) {
                continue;
            }

            if (!hebing.ContainsKey(one_kit)) {
                hebing.Add(one_kit, new List<Vector2>());
            }
            hebing[one_kit].AddRange(one_points);
        }

        //只支持一片的尺寸
        if (hebing.Count != 1) {
            return;
        }
        foreach (var p in hebing) {
            List<Vector2> maa = p.Value;
            if (maa == null) {
                return;
            }
            input_tog_size_h.gameObject.SetActive(true);
            input_tog_size_v.gameObject.SetActive(true);
            // Each size is the rounded extent of the merged points: x from -10.4 to 89.6 rounds to
            // -10 and 90, giving "100".
            int min_x = Mathf.RoundToInt(maa.Min((Vector2 v) => { return v.x; }));
            int max_x = Mathf.RoundToInt(maa.Max((Vector2 v) => { return v.x; }));
            int min_y = Mathf.RoundToInt(maa.Min((Vector2 v) => { return v.y; }));
            int max_y = Mathf.RoundToInt(maa.Max((Vector2 v) => { return v.y; }));
            input_tog_size_h.Init((max_x - min_x).ToString());
            input_tog_size_v.Init((max_y - min_y).ToString());
            return;
        }

    }

    /// <summary>
    /// Visible only for a single selection whose entry also implements IGLDrawObjZhenLie and
    /// reports that it can use ZhenLie.
    /// </summary>
    private void InitUIZhenLie() {
        tog_show_array_group.transform.parent.gameObject.SetActive(false);

        if (data == null || data.Count != 1) {
            return;
        }
        IGLDrawObjZhenLie d = data[0] as IGLDrawObjZhenLie;
        if (d == null) {
            return;
        }
        if (!d.ICheckCanZhenLie()) {
            return;
        }

        tog_show_array_group.transform.parent.gameObject.SetActive(true);
    }

    private void InitUIChamType() {
        // The chamfer groups depend only on data_cham[0], not on the area list, and every path
        // sets both groups' active state itself.
        if (data_cham == null || data_cham.Count == 0) {
            cham_type_group.gameObject.SetActive(false);
            cham_parameter_group.gameObject.SetActive(false);
            return;
        }
        IPointCham point_cham = data_cham[0];
        if (point_cham == null || !point_cham.ICheckCanCham()) {
            cham_type_group.gameObject.SetActive(false);
            cham_parameter_group.gameObject.SetActive(false);
            return;
        }

        cham_type_group.Init(point_cham.IGetChamType());
        cham_type_group.gameObject.SetActive(true);
        cham_parameter_group.Init(point_cham);
        cham_parameter_group.gameObject.SetActive(true);
    }

    /// <summary>
    /// 初始化事件
    /// </summary>
    private void InitEvent() {
        tog_ao.onValueChanged.AddListener(OnTogAoChange);
        tog_tu.onValueChanged.AddListener(OnTogTuChange);
        input_offset.onEndEdit.AddListener(OnInputOffsetChange);
        uijigsaw.ActionOnChange = FunActionOnChangeJigsaw;

        // The checkbox buttons report only a click; the handlers flip the checkbox state
        // themselves.
        checkbox_yinjx.btn.onClick.AddListener(OnClcikYinJX);
        checkbox_yangjx.btn.onClick.AddListener(OnClcikYangJX);

        input_yinjx_gd.onEndEdit.AddListener(OnInputYinJXChangeGD);
        input_yinjx_hd.onEndEdit.AddListener(OnInputYinJXChangeHD);

        input_yangjx_gd.onEndEdit.AddListener(OnInputYangJXChangeGD);
        input_yangjx_hd.onEndEdit.AddListener(OnInputYangJXChangeHD);

        dropdown_gt.onValueChanged.AddListener(OnDropdownValueChanged);
        input_gt_kd.onEndEdit.AddListener(OnInputGTChangeKD);
        input_gt_gd.onEndEdit.AddListener(OnInputGTChangeGD);

        checkbox_light_plane.ActionLightState = FunActionLightStatePlane;
        checkbox_light_plane.CallOpenLightSubWindowMesh = FunCallOpenLightSubWindowMeshPlane;
        checkbox_light_ldd.ActionLightState = FunActionLightStateLDD;
        checkbox_light_ldd.CallOpenLightSubWindowMesh = FunCallOpenLightSubWindowMeshLDD;
        checkbox_light_gt.ActionLightState = FunActionLightStateGT;
        checkbox_light_gt.CallOpenLightSubWindowMesh = FunCallOpenLightSubWindowMeshGT;

        // The method group resolves to the EnumLineType overload here and to the ChamferingType
        // overload for cham_type_group, chosen by each delegate's parameter type.
        line_type_group.ActionOnChangeType = FunActionOnChangeType;
        line_parameter_group.ActionChangeData = FunActionChangeData;

        input_tog_size_h.ActionChangeValue = FunActionChangeValueH;
        input_tog_size_v.ActionChangeValue = FunActionChangeValueV;

        tog_show_array_group.onValueChanged.AddListener(FunOnClickTogZhenLie);

        cham_type_group.ActionOnChangeType = FunActionOnChangeType;
        // Chamfer parameter changes are forwarded directly, with no b_init_ok check.
        cham_parameter_group.ActionChangeData = (EditorActionType a, List<object> b) => {
            ActionChangeData?.Invoke(a, b);
        };
    }

    private void FunActionOnChangeType(ChamferingType t) {
        if (!b_init_ok) {
            return;
        }
        // The chamfer type is sent as its int value.
        ActionChangeData?.Invoke(EditorActionType.e_common_change_cham_type_int, new List<object>() { (int)t });
    }

    private void OnTogAoChange(bool b) {
        // Switching one toggle on also switches the other off, and that off event is ignored so
        // each switch sends one change.
        if (!b) {
            return;
        }
        if (!b_init_ok) {
            return;
        }
        if (data == null || data.Count == 0) {
            return;
        }
        IGLDrawObjPlaneAre d = data[0];
        if (d == null) {
            return;
        }

        // b_tu is updated even when the offset is 0, so a value typed later takes the negative
        // sign.
        b_tu = !b;
        int value = d.IGetOffset();
        if (value != 0) {
            // Sends the negated magnitude: an offset of 15 or -15 is sent as -15, and 0 sends
            // nothing.
            ActionChangeData?.Invoke(EditorActionType.e_plane_change_area_offset_int, new List<object>() { 0 - Mathf.Abs(value) });
        }
    }

    private void OnTogTuChange(bool b) {
        if (!b) {
            return;
        }
        if (!b_init_ok) {
            return;
        }
        if (data == null || data.Count == 0) {
            return;
        }
        IGLDrawObjPlaneAre d = data[0];
        if (d == null) {
            return;
        }

        // Mirror of OnTogAoChange: b_tu becomes true and a nonzero offset is sent as its positive
        // magnitude.
        b_tu = b;
        int value = d.IGetOffset();
        if (value != 0) {
            ActionChangeData?.Invoke(EditorActionType.e_plane_change_area_offset_int, new List<object>() { Mathf.Abs(value) });
        }
    }

    private void OnInputOffsetChange(string s) {
        StringHelper.SubString(ref s, 5);
        if (!b_init_ok) {
            return;
        }
        // Text that does not parse as a float sends nothing, and the field keeps what was typed.
        float f = 0;
        if (!float.TryParse(s, out f)) {
            return;
        }
        // The typed sign is dropped and b_tu sets it: with b_tu true, "-7.6" rounds to -8 and is
        // sent as 8.
        int value = Mathf.RoundToInt(f);
        if (b_tu) {
            value = Mathf.Abs(value);
        } else {
            value = 0 - Mathf.Abs(value);
        }
        ActionChangeData?.Invoke(EditorActionType.e_plane_change_area_offset_int, new List<object>() { value });
    }

    private void FunActionOnChangeJigsaw(string s) {
        if (!b_init_ok) {
            return;
        }

        // The jigsaw control's string is forwarded unchanged.
        ActionChangeData?.Invoke(EditorActionType.e_plane_change_jigsaw_par_string, new List<object>() { s });
    }

    private void OnClcikYinJX() {
        if (!b_init_ok) {
            return;
        }
        // Click flips the local state before CheckSelected reads it, so the sent bool is the new
        // state.
        checkbox_yinjx.Click();
        ActionChangeData?.Invoke(EditorActionType.e_common_yjxhave_bool, new List<object>() { checkbox_yinjx.CheckSelected() });
    }

    private void OnClcikYangJX() {
        if (!b_init_ok) {
            return;
        }
        // Same order as OnClcikYinJX: flip first, then send the new state.
        checkbox_yangjx.Click();
        ActionChangeData?.Invoke(EditorActionType.e_common_yangjxhave_bool, new List<object>() { checkbox_yangjx.CheckSelected() });
    }

    private void OnInputYinJXChangeGD(string s) {
        if (!b_init_ok) {
            return;
        }
        // The text is sent unparsed; gd edits map to the height action and hd edits to the width
        // action.
        ActionChangeData?.Invoke(EditorActionType.e_common_yjx_height_string, new List<object>() { s });
    }
    private void OnInputYinJXChangeHD(string s) {
        if (!b_init_ok) {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.e_common_yjx_width_string, new List<object>() { s });
    }
    private void OnInputYangJXChangeGD(string s) {
        if (!b_init_ok) {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.e_common_yangjx_height_string, new List<object>() { s });
    }
    private void OnInputYangJXChangeHD(string s) {
        if (!b_init_ok) {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.e_common_yangjx_width_string, new List<object>() { s });
    }

    private void OnDropdownValueChanged(int i) {
        if (!b_init_ok) {
            return;
        }
        // The dropdown index is mapped back to the enum int through sbt_types; an unknown index
        // sends nothing.
        if (!sbt_types.ContainsKey(i)) {
            return;
        }
        int p = sbt_types[i];
        if (!b_init_ok) {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.e_common_gt_type_int, new List<object>() { p });
    }
    private void OnInputGTChangeGD(string s) {
        if (!b_init_ok) {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.e_common_gt_height_string, new List<object>() { s });
    }
    private void OnInputGTChangeKD(string s) {
        if (!b_init_ok) {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.e_common_gt_width_string, new List<object>() { s });
    }

    private void FunActionLightStatePlane(bool b) {
        if (!b_init_ok) {
            return;
        }
        // Sends the new plane light state followed by a fixed true.
        ActionChangeData?.Invoke(EditorActionType.e_common_customlight_area_state_bool_bool, new List<object>() { b, true });
    }

    private void FunCallOpenLightSubWindowMeshPlane(Color a, int b, int c, Action<Color> d, Action e) {
        if (!b_init_ok) {
            return;
        }
        // The sub-window parameters from the checkbox pass through unchanged to the owner's
        // callback.
        CallOpenLightSubWindowMeshPlane?.Invoke(a, b, c, d, e);
    }

    private void FunActionLightStateLDD(bool b) {
        if (!b_init_ok) {
            return;
        }
        // Same shape as the plane light message, with the LDD action type.
        ActionChangeData?.Invoke(EditorActionType.e_common_customlight_ldd_state_bool_bool, new List<object>() { b, true });
    }

    private void FunCallOpenLightSubWindowMeshLDD(Color a, int b, int c, Action<Color> d, Action e) {
        if (!b_init_ok) {
            return;
        }
        CallOpenLightSubWindowMeshLDD?.Invoke(a, b, c, d, e);
    }

    private void FunActionLightStateGT(bool b) {
        if (!b_init_ok) {
            return;
        }
        // Same shape as the plane light message, with the GT action type.
        ActionChangeData?.Invoke(EditorActionType.e_common_customlight_gt_state_bool_bool, new List<object>() { b, true });
    }

    private void FunCallOpenLightSubWindowMeshGT(Color a, int b, int c, Action<Color> d, Action e) {
        if (!b_init_ok) {
            return;
        }
        CallOpenLightSubWindowMeshGT?.Invoke(a, b, c, d, e);
    }

    private void FunActionOnChangeType(EnumLineType t) {
        if (!b_init_ok) {
            return;
        }
        // The line type is sent as its int value.
        ActionChangeData?.Invoke(EditorActionType.e_common_change_line_type_int, new List<object>() { (int)t });
    }

    /// <summary>
    /// Line parameter group changes are forwarded with their own action type and values.
    /// </summary>
    private void FunActionChangeData(EditorActionType a, List<object> b) {
        if (!b_init_ok) {
            return;
        }
        ActionChangeData?.Invoke(a, b);
    }

    private void FunActionChangeValueH(string num_string, int anchor_state) {
        if (!b_init_ok) {
            return;
        }
        // Sends the typed size string with the anchor state chosen on the control.
        ActionChangeData?.Invoke(EditorActionType.e_common_change_cut_area_size_h_string_int, new List<object>() { num_string, anchor_state });
    }

    private void FunActionChangeValueV(string num_string, int anchor_state) {
        if (!b_init_ok) {
            return;
        }
        // Vertical counterpart of FunActionChangeValueH.
        ActionChangeData?.Invoke(EditorActionType.e_common_change_cut_area_size_v_string_int, new List<object>() { num_string, anchor_state });
    }

    private void FunOnClickTogZhenLie(bool b) {
        // Only switching on opens the window; the reset to off made by the callback below runs
        // this again with false and returns here.
        if (!b) {
            return;
        }
        if (!b_init_ok) {
            return;
        }
        if (data == null || data.Count != 1) {
            return;
        }
        IGLDrawObjZhenLie d = data[0] as IGLDrawObjZhenLie;
        if (d == null) {
            return;
        }

        // The Action passed along turns the toggle off, so the next click can switch it on and
        // open the window again.
        CallOpenZhenLieSubWindow?.Invoke(d.IGetZhenLieType(), d.IGetZhenLiePar(), () => {
            tog_show_array_group.isOn = false;
        });
    }
}
