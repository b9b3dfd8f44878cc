/*
 * Edit panel for a list of plane cut lines. It fills checkboxes, inputs, a profile dropdown and
 * two light checkboxes from the first line in data, and turns each user edit into an
 * EditorActionType plus an argument list sent through ActionChangeData. InitEvent binds the
 * widgets once on awake, and InitUI runs on each show: it hides each row first, then re-enables
 * only the rows the first entry supports. Every handler returns early while b_init_ok is false, so
 * values written during InitUI are not sent back as edits. Requests to open a light-colour
 * sub-window are passed on through two public delegates, which are cleared on hide.
 */
using System;
using System.Collections.Generic;
using Data.Common;
using GLDraw;
using UnityEngine;
using UnityEngine.UI;

public class ObjInfoPlaneCutLineView : ObjInfoBaseView
{
    #region UI
    [SerializeField] protected UIEditorLineTypeGroup line_type_group;
    [SerializeField] protected UICheckBox checkbox_yinjx;
    [SerializeField] protected InputField input_yinjx_gd;
    [SerializeField] protected InputField input_yinjx_hd;
    [SerializeField] protected UICheckBox checkbox_yangjx;
    [SerializeField] protected InputField input_yangjx_gd;
    [SerializeField] protected InputField input_yangjx_hd;
    [SerializeField] protected Dropdown dropdown_gt;
    [SerializeField] protected InputField input_gt_kd;
    [SerializeField] protected InputField input_gt_gd;
    [SerializeField] protected UICheckBoxLight checkbox_light_ldd;
    [SerializeField] protected UICheckBoxLight checkbox_light_gt;
    #endregion
    /// <summary>
    /// Lines being edited; every InitUI step reads only data[0] and ignores the rest.
    /// </summary>
    List<GLDrawObj2DPlaneLineCut> data = null;
    #region 将自定义lightWindow窗口的监听事件暴露给上一层
    /// <summary>
    /// Raised when the GT light checkbox asks to open its colour sub-window, with the arguments
    /// passed through as received. OnHideDo resets it to null, so the owner has to set it again
    /// before the next show.
    /// </summary>
    public Action<Color///初始化的值
         , int///当前为哪一组
         , int///光源数量
         , Action<Color>///每次滑竿改变时的监听
         , Action///点击取消按钮时的监听
         > CallOpenLightSubWindowMeshGT;

    /// <summary>
    /// Same as CallOpenLightSubWindowMeshGT, but for the LDD light checkbox.
    /// </summary>
    public Action<Color///初始化的值
         , int///当前为哪一组
         , int///光源数量
         , Action<Color>///每次滑竿改变时的监听
         , Action///点击取消按钮时的监听
         > CallOpenLightSubWindowMeshLDD;
    #endregion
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
        b_init_ok = false;

        // Both sub-window delegates are dropped on hide, and the Fun* forwarders invoke them with
        // ?. so nothing is raised until they are reassigned.
        CallOpenLightSubWindowMeshGT = null;
        CallOpenLightSubWindowMeshLDD = null;
    }

    /// <summary>
    /// The list is stored before Show() so that the InitUI run from OnShowDo reads the new entries.
    /// </summary>
    public void Show(List<GLDrawObj2DPlaneLineCut> data) {
        this.data = data;
        Show();
    }

    void InitUI() {
        // b_init_ok is cleared before filling and set only after every step. For example,
        // assigning dropdown_gt.value in InitUIGT raises onValueChanged, and
        // OnDropdownValueChanged ignores it instead of sending e_common_gt_type_int.
        b_init_ok = false;
        InitUIYinJX();
        InitUIYangJX();
        InitUIGT();
        InitUILightLDD();
        InitUILineType();
        InitSize();
        b_init_ok = true;
    }

    void InitUIYinJX() {
        // Rows are hidden first so that an empty list or a null first entry leaves the whole
        // section hidden, rather than showing values from a previous show.
        checkbox_yinjx.transform.parent.gameObject.SetActive(false);
        input_yinjx_gd.transform.parent.gameObject.SetActive(false);
        input_yinjx_hd.transform.parent.gameObject.SetActive(false);
        if (data == null || data.Count == 0) {//没有data(刚刚创建，未被赋值)，直接返回
            return;
        }
        var p0 = data[0];
        if (p0 == null) {//其实不可能为null，加这个就是为了安全
            return;
        }
        bool b_yinjx = p0.CheckStateYinJiao();//以第一个碰撞盒的数据为标准
        checkbox_yinjx.transform.parent.gameObject.SetActive(true);
        if (b_yinjx) {
            checkbox_yinjx.Init(CheckBoxType.e_on);
        }
        else {
            checkbox_yinjx.Init(CheckBoxType.e_off);
        }
        // Width and height rows appear only when CheckStateYinJiao is true; input_yinjx_hd
        // receives the width and input_yinjx_gd the height.
        input_yinjx_gd.transform.parent.gameObject.SetActive(b_yinjx);
        input_yinjx_hd.transform.parent.gameObject.SetActive(b_yinjx);
        if (b_yinjx) {
            input_yinjx_hd.text = p0.GetYinJiaoWidth().ToString();
            input_yinjx_gd.text = p0.GetYinJiaoHight().ToString();
        }

    }

    /// <summary>
    /// Same steps as InitUIYinJX, reading CheckStateYangJiao and the YangJiao width and height into
    /// the yangjx widgets.
    /// </summary>
    void InitUIYangJX() {

        checkbox_yangjx.transform.parent.gameObject.SetActive(false);
        input_yangjx_gd.transform.parent.gameObject.SetActive(false);
        input_yangjx_hd.transform.parent.gameObject.SetActive(false);
        if (data == null || data.Count == 0) {//没有data(刚刚创建，未被赋值)，直接返回
            return;
        }
        var p0 = data[0];
        if (p0 == null) {//其实不可能为null，加这个就是为了安全
            return;
        }
        bool b_yinjx = p0.CheckStateYangJiao();//以第一个碰撞盒的数据为标准
        checkbox_yangjx.transform.parent.gameObject.SetActive(true);
        if (b_yinjx) {
            checkbox_yangjx.Init(CheckBoxType.e_on);
        }
        else {
            checkbox_yangjx.Init(CheckBoxType.e_off);
        }
        input_yangjx_gd.transform.parent.gameObject.SetActive(b_yinjx);
        input_yangjx_hd.transform.parent.gameObject.SetActive(b_yinjx);
        if (b_yinjx) {
            input_yangjx_hd.text = p0.GetYangJiaoWidth().ToString();
            input_yangjx_gd.text = p0.GetYangJiaoHight().ToString();
        }
    }

    /// <summary>
    /// Maps each EdgeBarProfileType to the label shown in dropdown_gt; a value the switch does not
    /// list keeps the same label as none.
    /// </summary>
    string GetGTName(EdgeBarProfileType t) {
        var name = "无";
        switch (t) {
            case EdgeBarProfileType.none:
                name = "无";
                break;
            case EdgeBarProfileType.e_default:
                name = "默认";
                break;
            case EdgeBarProfileType.e_type_rect_tu:
                name = "Ʒ";
                break;
            case EdgeBarProfileType.e_type_rect_ao:
                name = "□";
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

    void InitUIGT() {
        dropdown_gt.transform.parent.gameObject.SetActive(false);
        input_gt_kd.transform.parent.gameObject.SetActive(false);
        input_gt_gd.transform.parent.gameObject.SetActive(false);
        checkbox_light_gt.gameObject.SetActive(false);
        if (data == null || data.Count == 0) {//没有data(刚刚创建，未被赋值)，直接返回
            return;
        }
        var p0 = data[0];
        if (p0 == null) {//其实不可能为null，加这个就是为了安全
            return;
        }
        dropdown_gt.transform.parent.gameObject.SetActive(true);
        // sbt_types is rebuilt together with the options, so its keys always match the current
        // dropdown indexes.
        sbt_types.Clear();
        dropdown_gt.ClearOptions();

        List<string> l = new List<string>();
        // Options follow Enum.GetValues order, and each option index maps to that enum's int
        // value. For example, if none is the first value, key 0 maps to (int)none.
        foreach (var item in Enum.GetValues(typeof(EdgeBarProfileType))) {
            sbt_types.Add(l.Count, (int)item);
            var tname = GetGTName((EdgeBarProfileType)item);
            l.Add(tname);
        }
        dropdown_gt.AddOptions(l);
        var gt_type = p0.GetGTType();

        // find dropdown show type
        int dropdown_index = 0;
        // Reverse lookup from the first line's profile to its option index; if no entry matches,
        // index 0 stays selected.
        foreach (var item in sbt_types) {
            if (item.Value == (int)gt_type) {
                dropdown_index = item.Key;
                break;
            }
        }
        dropdown_gt.value = dropdown_index;
        // Width, height and the GT light row are shown only when the profile is not none.
        if (gt_type != EdgeBarProfileType.none) {
            input_gt_kd.transform.parent.gameObject.SetActive(true);
            input_gt_gd.transform.parent.gameObject.SetActive(true);
            input_gt_kd.text = p0.GetGTWidth().ToString();
            input_gt_gd.text = p0.GetGTHight().ToString();
            checkbox_light_gt.gameObject.SetActive(true);
            // Defaults are passed by ref. If GetLightGTState leaves them unchanged, the checkbox
            // starts off and white, with both counters at zero.
            bool state = false; Color c = Color.white; int cur_at = 0, max_at = 0;
            p0.GetLightGTState(ref state, ref c, ref cur_at, ref max_at);
            checkbox_light_gt.Init(state ? CheckBoxType.e_on : CheckBoxType.e_off, c, cur_at, max_at);
        }
    }

    void InitUILightLDD() {
        checkbox_light_ldd.gameObject.SetActive(false);
        if (data == null || data.Count == 0) {//没有data(刚刚创建，未被赋值)，直接返回
            return;
        }
        var p0 = data[0];
        if (p0 == null) {//其实不可能为null，加这个就是为了安全
            return;
        }
        // The LDD light row shows for any non-null first line, whereas the GT light row also
        // requires a profile other than none.
        checkbox_light_ldd.gameObject.SetActive(true);
        bool state = false; Color c = Color.white; int cur_at = 0, max_at = 0;
        p0.GetLightLDDState(ref state, ref c, ref cur_at, ref max_at);
        checkbox_light_ldd.Init(state ? CheckBoxType.e_on : CheckBoxType.e_off, c, cur_at, max_at);
    }

    void InitUILineType() {
        line_type_group.gameObject.SetActive(false);
        if (data == null || data.Count == 0) {//没有data(刚刚创建，未被赋值)，直接返回
            return;
        }
        if (data[0] == null) {//其实不可能为null，加这个就是为了安全
            return;
        }
        line_type_group.gameObject.SetActive(true);
        // The group is initialised from the first line's GetLineOpenType.
        var t_line_type = data[0].GetLineOpenType();
        line_type_group.Init(t_line_type);
    }

    /// <summary>
    /// Runs once from OnAwakeDo, so each widget gets a single listener; the light checkboxes and
    /// line_type_group take delegate assignments instead of listeners.
    /// </summary>
    void InitEvent() {
        checkbox_yinjx.btn.onClick.AddListener(OnClcikYinJX);
        checkbox_yangjx.btn.onClick.AddListener(OnClcikYangJX);
        input_yinjx_gd.onEndEdit.AddListener(OnInputYinJXChangeGD);
        input_yinjx_hd.onEndEdit.AddListener(OnInputYinJXChangeHD);
        input_yangjx_gd.onEndEdit.AddListener(OnInputYangJXChangeGD);
        input_yangjx_hd.onEndEdit.AddListener(OnInputYangJXChangeHD);
        dropdown_gt.onValueChanged.AddListener(OnDropdownValueChanged);
        input_gt_kd.onEndEdit.AddListener(OnInputGTChangeKD);
        input_gt_gd.onEndEdit.AddListener(OnInputGTChangeGD);
        checkbox_light_ldd.ActionLightState = FunActionLightStateLDD;
        checkbox_light_ldd.CallOpenLightSubWindowMesh = FunCallOpenLightSubWindowMeshLDD;
        checkbox_light_gt.ActionLightState = FunActionLightStateGT;
        checkbox_light_gt.CallOpenLightSubWindowMesh = FunCallOpenLightSubWindowMeshGT;
        line_type_group.ActionOnChangeType = FunActionOnChangeType;
    }

    void OnClcikYinJX() {
        if (!b_init_ok) return;
        // The checkbox's Click() runs before CheckSelected, which supplies the bool that is sent.
        checkbox_yinjx.Click();
        ActionChangeData?.Invoke(EditorActionType.e_common_yjxhave_bool, new List<object>() { checkbox_yinjx.CheckSelected() });
    }

    void OnClcikYangJX() {
        if (!b_init_ok) return;
        checkbox_yangjx.Click();
        ActionChangeData?.Invoke(EditorActionType.e_common_yangjxhave_bool, new List<object>() { checkbox_yangjx.CheckSelected() });
    }

    void OnInputYinJXChangeGD(string s) {
        if (!b_init_ok) return;
        // The raw end-edit text is sent as typed, with no parsing or range check here.
        ActionChangeData?.Invoke(EditorActionType.e_common_yjx_height_string, new List<object>() { s });
    }

    void OnInputYinJXChangeHD(string s) {
        if (!b_init_ok) return;
        ActionChangeData?.Invoke(EditorActionType.e_common_yjx_width_string, new List<object>() { s });
    }

    void OnInputYangJXChangeGD(string s) {
        if (!b_init_ok) return;
        ActionChangeData?.Invoke(EditorActionType.e_common_yangjx_height_string, new List<object>() { s });
    }

    void OnInputYangJXChangeHD(string s) {
        if (!b_init_ok) return;
        ActionChangeData?.Invoke(EditorActionType.e_common_yangjx_width_string, new List<object>() { s });
    }
    /// <summary>
    /// Maps a dropdown option index to an EdgeBarProfileType int value; filled by InitUIGT.
    /// </summary>
    Dictionary<int, int> sbt_types = new Dictionary<int, int>();

    void OnDropdownValueChanged(int i) {
        if (!b_init_ok) return;
        // An index missing from the map, such as one arriving before InitUIGT has run, is ignored.
        if (!sbt_types.ContainsKey(i)) return;
        var t = sbt_types[i];
        if (!b_init_ok) return;
        ActionChangeData?.Invoke(EditorActionType.e_common_gt_type_int, new List<object>() { t });
    }

    void OnInputGTChangeGD(string s) {
        if (!b_init_ok) return;
        ActionChangeData?.Invoke(EditorActionType.e_common_gt_height_string, new List<object>() { s });
    }

    void OnInputGTChangeKD(string s) {
        if (!b_init_ok) return;
        ActionChangeData?.Invoke(EditorActionType.e_common_gt_width_string, new List<object>() { s });
    }

    void FunActionLightStateLDD(bool b) {
        if (!b_init_ok) return;
        // Sends the new LDD light state followed by a constant true as the two arguments.
        ActionChangeData?.Invoke(EditorActionType.e_common_customlight_ldd_state_bool_bool, new List<object>() { b, true });
    }

    void FunCallOpenLightSubWindowMeshLDD(Color a, int b, int c, Action<Color> d, Action e) {
        if (!b_init_ok) return;
        // Forwards the checkbox's request unchanged, but only after setup and only if an owner has
        // set CallOpenLightSubWindowMeshLDD.
        CallOpenLightSubWindowMeshLDD?.Invoke(a, b, c, d, e);
    }

    void FunActionLightStateGT(bool b) {
        if (!b_init_ok) return;
        ActionChangeData?.Invoke(EditorActionType.e_common_customlight_gt_state_bool_bool, new List<object>() { b, true });
    }

    void FunCallOpenLightSubWindowMeshGT(Color a, int b, int c, Action<Color> d, Action e) {
        if (!b_init_ok) return;
        CallOpenLightSubWindowMeshGT?.Invoke(a, b, c, d, e);
    }

    void FunActionOnChangeType(Data.Common.EnumLineType t) {
        if (!b_init_ok) return;
        // The chosen line type is sent as its int value.
        ActionChangeData?.Invoke(EditorActionType.e_common_change_line_type_int, new List<object>() { (int)t });
    }
}
