/*
 * Edits closed-outline area meshes by extending the wall plane panel. For each selected
 * CustomCloseLineAreaMesh it works out tri-state checkboxes for the plane, LDD and edge bar lights
 * and the YinJiao and YangJiao lines. When every selected entry is a closed mesh, it fills the
 * template outline fields from the first one. The array sub-panel is offered only when exactly one
 * mesh with array info is selected. Edits from the input fields are clamped, applied to every
 * closed mesh in data, and then UpdateKit rebuilds the owner before CallBack runs. Array requests
 * from array_info are forwarded through the public actions; the final requests first switch the
 * show-array toggle off.
 */
using Data.Common;
using Data.House.Client;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The data list, checkboxes, line inputs and light helpers used here come from
/// UICustomWallPlaneInfo; this class overrides its Init hooks to read closed-mesh state.
/// </summary>
public class UICustomClosePlaneInfo : UICustomWallPlaneInfo
{
    /// <summary>
    /// Raised with array_info's five rect-array values after the show-array toggle is switched off,
    /// and followed by ActionClose.
    /// </summary>
    public System.Action<int, int, int, int, int> ActionRectArray;
    /// <summary>
    /// Raised with array_info's mirror, r and n values, again after the toggle is switched off and
    /// before ActionClose.
    /// </summary>
    public System.Action<int, int, int> ActionRingArray;
    /// <summary>
    /// Raised when the panel hides, when the sub-panel check runs with the toggle off, and after
    /// each final array request or close from array_info.
    /// </summary>
    public System.Action ActionClose;
    /// <summary>
    /// Unlike ActionRectArray, the Change variants forward array_info's values unchanged and leave
    /// the toggle and panel as they are.
    /// </summary>
    public System.Action<int, int, int, int, int> ActionRectArrayChange;
    public System.Action<int, int, int> ActionRingArrayChange;

    /// <summary>
    /// Its parent object is shown or hidden together with the length, width and angle fields, and
    /// its type change drives FunActionOnChangeLineType.
    /// </summary>
    [SerializeField] private UILineGroup linegroup;
    [SerializeField] private InputField input_length;
    [SerializeField] private InputField input_width;
    [SerializeField] private InputField input_angel;
    /// <summary>
    /// input_jx_o and input_jx_num sit under obj_par_jx and are filled for a LineCloseWJX template;
    /// input_zdbx_num sits under obj_par_zdbx for a LineCloseRect.
    /// </summary>
    [SerializeField] private InputField input_jx_o;
    [SerializeField] private InputField input_jx_num;
    [SerializeField] private InputField input_zdbx_num;
    [SerializeField] private GameObject obj_par_zdbx;
    [SerializeField] private GameObject obj_par_ellipse;
    [SerializeField] private GameObject obj_par_jx;
    [SerializeField] private UIPlateArrayInfo array_info;
    [SerializeField] private GameObject obj_tog_show_array_group;
    [SerializeField] private Toggle tog_show_array_group;
    /// <summary>
    /// Mirrors tog_show_array_group; it starts false, so the sub-panel stays hidden until the
    /// toggle is turned on, and it keeps its value across selections.
    /// </summary>
    bool b_show_array = false;

    /// <summary>
    /// Hiding the panel also raises ActionClose and tells array_info the selection is gone, after
    /// the base hide logic has run.
    /// </summary>
    protected override void OnHideDo()
    {
        base.OnHideDo();
        ActionClose?.Invoke();
        array_info.HideOnChooseNull();
    }

    /// <summary>
    /// Folds each closed mesh's CheckHaveCustomLightPlane into one state: none true gives uncheck,
    /// all true gives selected, a mix gives Part_of_the_selected. For example, results [true,
    /// false] give Part_of_the_selected. Entries that are null or not closed meshes are skipped, so
    /// a selection with no closed mesh shows uncheck.
    /// </summary>
    protected override void InitUICheckLight()
    {
        if (data == null) { return; }
        if (data.Count == 0) { return; }

        bool b_light = false;
        bool b_unlight = false;
        for (int i = 0; i < data.Count; i++)
        {
            if (data[i] == null || data[i].mng == null) { continue; }
            var m_mesh = data[i].mng as CustomCloseLineAreaMesh;
            if (m_mesh == null) { continue; }

            if (m_mesh.CheckHaveCustomLightPlane())
            {
                b_light = true;
            }
            else
            {
                b_unlight = true;
            }
            // Once both a lit and an unlit mesh have been seen the state can only be
            // Part_of_the_selected, so the loop stops early.
            if (b_light && b_unlight) { break; }
        }

        var temp = CheckBoxType.uncheck;
        if (b_light == false)
        {
            temp = CheckBoxType.uncheck;
        }
        else
        {
            if (b_unlight == true)
            {
                temp = CheckBoxType.Part_of_the_selected;
            }
            else
            {
                temp = CheckBoxType.selected;
            }
        }
        checkbox_zdy_light.SetState(temp);

        var c = Color.white;
        int a1 = 0, a2 = 0;
        // When GetPlaneLight reports a light, the logo takes its colour and the editor toggle is
        // shown; otherwise the logo is dimmed and the editor hidden.
        if (GetPlaneLight(ref c, ref a1, ref a2))
        {
            image_plane_light_logo.color = c;
            tog_plane_light_editor.gameObject.SetActive(true);
        }
        else
        {
            // Multiplying Color.white by 0.6 scales all four channels, so alpha drops to 0.6 as
            // well as the grey level.
            image_plane_light_logo.color = Color.white * 0.6f;
            tog_plane_light_editor.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same tri-state fold as InitUICheckLight, but over CheckHaveCustomLightLDD, feeding
    /// checkbox_dd and the LDD logo and editor toggle.
    /// </summary>
    protected override void InitLightWith()
    {
        if (data == null) { return; }
        if (data.Count == 0) { return; }

        bool b_light = false;
        bool b_unlight = false;
        for (int i = 0; i < data.Count; i++)
        {
            if (data[i] == null || data[i].mng == null) { continue; }
            var m_mesh = data[i].mng as CustomCloseLineAreaMesh;
            if (m_mesh == null) { continue; }

            if (m_mesh.CheckHaveCustomLightLDD())
            {
                b_light = true;
            }
            else
            {
                b_unlight = true;
            }
            if (b_light && b_unlight) { break; }
        }

        var temp = CheckBoxType.uncheck;
        if (b_light == false)
        {
            temp = CheckBoxType.uncheck;
        }
        else
        {
            if (b_unlight == true)
            {
                temp = CheckBoxType.Part_of_the_selected;
            }
            else
            {
                temp = CheckBoxType.selected;
            }
        }
        checkbox_dd.SetState(temp);

        var c = Color.white;
        int a1 = 0, a2 = 0;
        if (GetLDDLight(ref c, ref a1, ref a2))
        {
            image_L_light_logo.color = c;
            tog_L_light_editor.gameObject.SetActive(true);
        }
        else
        {
            image_L_light_logo.color = Color.white * 0.6f;
            tog_L_light_editor.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns without touching the UI unless the checkbox and both inputs exist with parent
    /// objects. It then folds CheckYinJiao across closed meshes into the usual tri-state.
    /// </summary>
    protected override void InitUIYinJX()
    {
        if (checkbox_yinjx == null) { return; }

        if (input_yinjx_gd == null || input_yinjx_gd.transform == null || input_yinjx_gd.transform.parent == null) { return; }
        if (input_yinjx_hd == null || input_yinjx_hd.transform == null || input_yinjx_hd.transform.parent == null) { return; }

        if (data == null) { return; }
        if (data.Count == 0) { return; }

        bool b_light = false;
        bool b_unlight = false;
        for (int i = 0; i < data.Count; i++)
        {
            if (data[i] == null || data[i].mng == null) { continue; }
            var m_mesh = data[i].mng as CustomCloseLineAreaMesh;
            if (m_mesh == null) { continue; }

            if (m_mesh.CheckYinJiao())
            {
                b_light = true;
            }
            else
            {
                b_unlight = true;
            }
            if (b_light && b_unlight) { break; }
        }

        var temp = CheckBoxType.uncheck;
        if (b_light == false)
        {
            temp = CheckBoxType.uncheck;
        }
        else
        {
            if (b_unlight == true)
            {
                temp = CheckBoxType.Part_of_the_selected;
            }
            else
            {
                temp = CheckBoxType.selected;
            }
        }
        checkbox_yinjx.SetState(temp);

        // The height and width fields are shown only when some mesh has a YinJiao line. Their
        // values come from the first such line in data order, with hd taking the profile's rounded
        // X and gd its rounded Y.
        var cline = GetCHornyLine(0);
        input_yinjx_gd.transform.parent.gameObject.SetActive(cline != null);
        input_yinjx_hd.transform.parent.gameObject.SetActive(cline != null);

        if (cline != null)
        {
            var p = YJXProfileBase.Get(cline.type, cline.par_string);
            input_yinjx_hd.text = Mathf.RoundToInt(p.GetX()).ToString();
            input_yinjx_gd.text = Mathf.RoundToInt(p.GetY()).ToString();
        }
    }

    /// <summary>
    /// Index 0 searches with FindYinJiao and any other index with FindYangJiao. It returns the
    /// first non-null result in data order, or null if data is null or no closed mesh has one.
    /// </summary>
    CHornyLine GetCHornyLine(int index)
    {
        if (data == null) { return null; }
        for (int i = 0; i < data.Count; i++)
        {
            if (data[i] == null || data[i].mng == null) { continue; }
            var m_mesh = data[i].mng as CustomCloseLineAreaMesh;
            if (m_mesh == null) { continue; }
            CHornyLine result = null;
            if (index == 0)
            {
                result = m_mesh.FindYinJiao();
            }
            else
            {
                result = m_mesh.FindYangJiao();
            }
            if (result != null)
            {
                return result;
            }
        }
        return null;
    }

    /// <summary>
    /// Mirror of InitUIYinJX using CheckYangJiao and GetCHornyLine(1) for the YangJiao checkbox and
    /// fields.
    /// </summary>
    protected override void InitUIYangJX()
    {
        if (checkbox_yangjx == null) { return; }

        if (input_yangjx_gd == null || input_yangjx_gd.transform == null || input_yangjx_gd.transform.parent == null) { return; }
        if (input_yangjx_hd == null || input_yangjx_hd.transform == null || input_yangjx_hd.transform.parent == null) { return; }

        if (data == null) { return; }
        if (data.Count == 0) { return; }

        bool b_light = false;
        bool b_unlight = false;
        for (int i = 0; i < data.Count; i++)
        {
            if (data[i] == null || data[i].mng == null) { continue; }
            var m_mesh = data[i].mng as CustomCloseLineAreaMesh;
            if (m_mesh == null) { continue; }

            if (m_mesh.CheckYangJiao())
            {
                b_light = true;
            }
            else
            {
                b_unlight = true;
            }
            if (b_light && b_unlight) { break; }
        }

        var temp = CheckBoxType.uncheck;
        if (b_light == false)
        {
            temp = CheckBoxType.uncheck;
        }
        else
        {
            if (b_unlight == true)
            {
                temp = CheckBoxType.Part_of_the_selected;
            }
            else
            {
                temp = CheckBoxType.selected;
            }
        }
        checkbox_yangjx.SetState(temp);

        var cline = GetCHornyLine(1);
        input_yangjx_gd.transform.parent.gameObject.SetActive(cline != null);
        input_yangjx_hd.transform.parent.gameObject.SetActive(cline != null);

        if (cline != null)
        {
            var p = YJXProfileBase.Get(cline.type, cline.par_string);
            input_yangjx_hd.text = Mathf.RoundToInt(p.GetX()).ToString();
            input_yangjx_gd.text = Mathf.RoundToInt(p.GetY()).ToString();
        }
    }

    /// <summary>
    /// Returns the first edge bar found across closed meshes in data order, or null.
    /// </summary>
    CEdgeBar GetCEdgeBar()
    {
        if (data == null) { return null; }
        for (int i = 0; i < data.Count; i++)
        {
            if (data[i] == null || data[i].mng == null) { continue; }
            var m_mesh = data[i].mng as CustomCloseLineAreaMesh;
            if (m_mesh == null) { continue; }
            var result = m_mesh.FindCEdgeBar();
            if (result != null)
            {
                return result;
            }
        }
        return null;
    }

    /// <summary>
    /// Runs the base setup first, then overrides the dropdown. The selected index is the key in
    /// sbt_types whose value equals the first edge bar's type; it stays 0 when there is no bar or
    /// no key matches.
    /// </summary>
    protected override void InitGeTiao()
    {
        base.InitGeTiao();
        var cline = GetCEdgeBar();
        int value = 0;
        if (cline != null)
        {
            foreach (var kv in sbt_types)
            {
                if (kv.Value == cline.type)
                {
                    value = kv.Key;
                    break;
                }
            }
        }
        dropdown_gt.value = value;
        // Index 0 hides the width and height fields, so cline is only dereferenced in the other
        // branch, which a non-zero index reaches only after a bar was found.
        if (dropdown_gt.value == 0)
        {
            input_gt_kd.transform.parent.gameObject.SetActive(false);
            input_gt_gd.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            input_gt_kd.transform.parent.gameObject.SetActive(true);
            input_gt_gd.transform.parent.gameObject.SetActive(true);
            // The bar's type is cast to EdgeBarProfileType to build its profile; kd shows the
            // rounded X and gd the rounded Y.
            var p = EdgeBarProfileBase.Get((EdgeBarProfileType)cline.type, cline.par_string);
            input_gt_kd.text = Mathf.RoundToInt(p.GetX()).ToString();
            input_gt_gd.text = Mathf.RoundToInt(p.GetY()).ToString();
        }

        // The edge bar light state is refreshed here so it stays in step with the dropdown just
        // set.
        InitGTLight();
    }

    /// <summary>
    /// Tri-state fold over CheckHaveCustomLightEdgeBar, feeding checkbox_gt_light and the edge bar
    /// logo and editor toggle.
    /// </summary>
    protected override void InitGTLight()
    {
        if (data == null) { return; }
        if (data.Count == 0) { return; }

        bool b_light = false;
        bool b_unlight = false;
        for (int i = 0; i < data.Count; i++)
        {
            if (data[i] == null || data[i].mng == null) { continue; }
            var m_mesh = data[i].mng as CustomCloseLineAreaMesh;
            if (m_mesh == null) { continue; }

            if (m_mesh.CheckHaveCustomLightEdgeBar())
            {
                b_light = true;
            }
            else
            {
                b_unlight = true;
            }
            if (b_light && b_unlight) { break; }
        }

        var temp = CheckBoxType.uncheck;
        if (b_light == false)
        {
            temp = CheckBoxType.uncheck;
        }
        else
        {
            if (b_unlight == true)
            {
                temp = CheckBoxType.Part_of_the_selected;
            }
            else
            {
                temp = CheckBoxType.selected;
            }
        }
        checkbox_gt_light.SetState(temp);

        var c = Color.white;
        int a1 = 0, a2 = 0;
        if (GetEdgeBarLight(ref c, ref a1, ref a2))
        {
            image_gt_light_logo.color = c;
            tog_gt_light_editor.gameObject.SetActive(true);
        }
        else
        {
            image_gt_light_logo.color = Color.white * 0.6f;
            tog_gt_light_editor.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the toggle and sub-panel first, so every early return leaves both hidden. Only a
    /// selection of exactly one closed mesh with non-null info.zhenlie shows the toggle; the panel
    /// then follows b_show_array.
    /// </summary>
    void InitSubPlaneShowHide()
    {
        obj_tog_show_array_group.gameObject.SetActive(false);
        array_info.gameObject.SetActive(false);
        if (data == null) { return; }
        if (data.Count != 1) { return; }
        var temp_0 = data[0];
        if (temp_0 == null) { return; }
        var mesh = temp_0.mng as CustomCloseLineAreaMesh;
        if (mesh == null || mesh.info == null || mesh.info.zhenlie == null) { return; }

        obj_tog_show_array_group.gameObject.SetActive(true);
        array_info.gameObject.SetActive(b_show_array);
        if (b_show_array)
        {
            // array_info is reinitialised from the mesh's zhenlie each time the panel is shown.
            array_info.Init(mesh.info.zhenlie);
        }
        else
        {
            // With the toggle off, ActionClose fires on every call, including each InitUIOther for
            // a single array-capable mesh.
            ActionClose?.Invoke();
        }
    }

    /// <summary>
    /// The base UI is built first, then the outline fields, then the array sub-panel.
    /// </summary>
    protected override void InitUIOther()
    {
        base.InitUIOther();
        InitLineUI();
        InitSubPlaneShowHide();
    }

    /// <summary>
    /// True as soon as one non-null entry with a non-null mng is not a CustomCloseLineAreaMesh;
    /// null entries are ignored and null data gives false.
    /// </summary>
    bool CheckHaveNotCloseMesh()
    {
        if (data == null) { return false; }
        for (int i = 0; i < data.Count; i++)
        {
            if (data[i] == null || data[i].mng == null) { continue; }
            var m_mesh = data[i].mng as CustomCloseLineAreaMesh;
            if (m_mesh != null) { continue; }

            return true;
        }
        return false;
    }

    /// <summary>
    /// Starts with every outline field hidden. Fields are shown only when all entries are closed
    /// meshes and data[0] has a template line.
    /// </summary>
    void InitLineUI()
    {
        HideLineParObjs(false);
        HideLineBaseObjs(false);

        if (CheckHaveNotCloseMesh() == true)
        {
            return;
        }

        // The fields show data[0]'s template only, even with several meshes selected, although
        // edits are applied to all of them.
        var cm = data[0].mng as CustomCloseLineAreaMesh;
        if (cm == null) { return; }
        if (cm.info == null || cm.info.lineinfo == null) { return; }

        var temp = cm.info.lineinfo.template_line;
        if (temp == null) { return; }

        // The four base fields are made visible before filling them; the per-shape parameter
        // group for the template type is shown below.
        HideLineBaseObjs(true);

        var type = temp.type;

        // linegroup is set to the template type before the shared length, width and angle texts
        // are filled.
        linegroup.Init(type);
        input_length.text = temp.length.ToString();
        input_width.text = temp.width.ToString();
        input_angel.text = temp.angle.ToString();

        // Only the parameter group for the template's shape is shown. A LineCloseRect shows its n,
        // and a LineCloseWJX shows o and n.
        if (temp is LineCloseRect)
        {
            var m_temp = temp as LineCloseRect;
            if (m_temp != null)
            {
                input_zdbx_num.text = m_temp.n.ToString();
                obj_par_zdbx.gameObject.SetActive(true);
            }
        }
        else if (temp is LineCloseEllipse)
        {

        }
        else if (temp is LineCloseWJX)
        {
            var m_temp = temp as LineCloseWJX;
            if (m_temp != null)
            {
                input_jx_o.text = m_temp.o.ToString();
                input_jx_num.text = m_temp.n.ToString();
                obj_par_jx.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Sets all three shape parameter groups together; InitLineUI passes false to reset them before
    /// showing one.
    /// </summary>
    void HideLineParObjs(bool b)
    {
        obj_par_zdbx.gameObject.SetActive(b);
        obj_par_ellipse.gameObject.SetActive(b);
        obj_par_jx.gameObject.SetActive(b);
    }

    /// <summary>
    /// Toggles the parent objects of linegroup and the length, width and angle inputs, so their
    /// labels hide with them.
    /// </summary>
    void HideLineBaseObjs(bool b)
    {
        linegroup.transform.parent.gameObject.SetActive(b);
        input_length.transform.parent.gameObject.SetActive(b);
        input_width.transform.parent.gameObject.SetActive(b);
        input_angel.transform.parent.gameObject.SetActive(b);
    }

    /// <summary>
    /// Each edit field gets its own handler, except that the two count fields share
    /// OnEndEditJX_ZDBX_Num because both use the 3 to 20 range and the same mesh call.
    /// </summary>
    protected override void InitEventOther()
    {
        base.InitEventOther();

        linegroup.ActionOnChangeType = FunActionOnChangeLineType;

        input_length.onEndEdit.AddListener(OnEndEditLength);
        input_width.onEndEdit.AddListener(OnEndEditWidth);
        input_angel.onEndEdit.AddListener(OnEndEditAngle);

        input_jx_o.onEndEdit.AddListener(OnEndEditJX_O);
        input_jx_num.onEndEdit.AddListener(OnEndEditJX_ZDBX_Num);
        input_zdbx_num.onEndEdit.AddListener(OnEndEditJX_ZDBX_Num);

        // array_info's five callbacks are assigned rather than added, so this panel replaces any
        // earlier handlers.
        array_info.ActionRectArray = FunActionRectArray;
        array_info.ActionRingArray = FunActionRingArray;
        array_info.ActionClose = FunActionClose;

        array_info.ActionRectArrayChange = FunActionRectArrayChange;
        array_info.ActionRingArrayChange = FunActionRingArrayChange;

        // Stores the toggle value and rebuilds the sub-panel. Setting isOn from code, as the
        // FunAction handlers do, also runs this when the value changes.
        tog_show_array_group.onValueChanged.AddListener((b) =>
        {
            b_show_array = b;
            InitSubPlaneShowHide();
        });
    }

    /// <summary>
    /// Rebuilds only data[0]'s owner: its info is flagged and re-initialised, then the owner itself
    /// is flagged for update and re-initialised. It returns silently if any link in that chain is
    /// null.
    /// </summary>
    void UpdateKit()
    {
        if (data == null || data.Count == 0 || data[0] == null || data[0].mng == null)
        {
            return;
        }
        if (data[0].mng.belong_ == null || data[0].mng.belong_.info == null)
        {
            return;
        }
        data[0].mng.belong_.info.NotiInitTrue();
        data[0].mng.belong_.info.Init();
        data[0].mng.belong_.NotiUpdateTrue();
        data[0].mng.belong_.Init();
    }

    /// <summary>
    /// Switches the toggle off first, which hides the sub-panel through its listener, then forwards
    /// the request and raises ActionClose.
    /// </summary>
    void FunActionRectArray(int mirror, int lie, int hang, int lie_magin, int hang_magin)
    {
        tog_show_array_group.isOn = false;
        ActionRectArray?.Invoke(mirror, lie, hang, lie_magin, hang_magin);

        ActionClose?.Invoke();
    }

    void FunActionRingArray(int mirror, int r, int n)
    {
        tog_show_array_group.isOn = false;
        ActionRingArray?.Invoke(mirror, r, n);
        ActionClose?.Invoke();
    }

    /// <summary>
    /// Closing from array_info turns the toggle off and passes the close on.
    /// </summary>
    void FunActionClose()
    {
        tog_show_array_group.isOn = false;
        ActionClose?.Invoke();
    }

    /// <summary>
    /// Live changes are forwarded without closing, so the sub-panel stays open while values are
    /// adjusted.
    /// </summary>
    void FunActionRectArrayChange(int mirror, int lie, int hang, int lie_magin, int hang_magin)
    {
        ActionRectArrayChange?.Invoke(mirror, lie, hang, lie_magin, hang_magin);
    }

    void FunActionRingArrayChange(int mirror, int r, int n)
    {
        ActionRingArrayChange?.Invoke(mirror, r, n);
    }

    /// <summary>
    /// Applies the new type to every closed mesh, then rebuilds once through UpdateKit and
    /// CallBack; nothing runs when data is null or empty.
    /// </summary>
    void FunActionOnChangeLineType(EnumLineType t)
    {
        if (data != null && data.Count > 0)
        {
            for (int i = 0; i < data.Count; i++)
            {
                if (data[i] == null || data[i].mng == null) { continue; }
                var m_mesh = data[i].mng as CustomCloseLineAreaMesh;
                if (m_mesh == null) { continue; }
                m_mesh.ChangeCloseLineType(t);
            }
            UpdateKit();
            CallBack();
        }
    }

    /// <summary>
    /// Passes the text through StringHelper.SubString with 5 before parsing; unparsable text
    /// changes nothing. The value is made positive and clamped to 10 through 10000, so "-5" becomes
    /// 10.
    /// </summary>
    void OnEndEditLength(string s)
    {
        StringHelper.SubString(ref s, 5);
        int temp = 0;
        if (!int.TryParse(s, out temp)) { return; }

        temp = Mathf.Abs(temp);
        if (temp < 10) { temp = 10; }
        if (temp > 10000) { temp = 10000; }

        // UpdateKit and CallBack run once after the loop, even if no entry was a closed mesh.
        if (data != null && data.Count > 0)
        {
            for (int i = 0; i < data.Count; i++)
            {
                if (data[i] == null || data[i].mng == null) { continue; }
                var m_mesh = data[i].mng as CustomCloseLineAreaMesh;
                if (m_mesh == null) { continue; }
                m_mesh.ChangeCloseLineLength(temp);
            }
            UpdateKit();
            CallBack();
        }
    }

    /// <summary>
    /// Same parsing and 10 to 10000 clamp as length, for example "4" becomes 10, applied through
    /// ChangeCloseLineWidth.
    /// </summary>
    void OnEndEditWidth(string s)
    {
        StringHelper.SubString(ref s, 5);
        int temp = 0;
        if (!int.TryParse(s, out temp)) { return; }

        temp = Mathf.Abs(temp);
        if (temp < 10) { temp = 10; }
        if (temp > 10000) { temp = 10000; }

        if (data != null && data.Count > 0)
        {
            for (int i = 0; i < data.Count; i++)
            {
                if (data[i] == null || data[i].mng == null) { continue; }
                var m_mesh = data[i].mng as CustomCloseLineAreaMesh;
                if (m_mesh == null) { continue; }
                m_mesh.ChangeCloseLineWidth(temp);
            }
            UpdateKit();
            CallBack();
        }
    }

    /// <summary>
    /// The angle is not made positive or clamped, so negative and large values reach
    /// ChangeCloseLineAngle as typed.
    /// </summary>
    void OnEndEditAngle(string s)
    {
        StringHelper.SubString(ref s, 5);
        int temp = 0;
        if (!int.TryParse(s, out temp)) { return; }

        if (data != null && data.Count > 0)
        {
            for (int i = 0; i < data.Count; i++)
            {
                if (data[i] == null || data[i].mng == null) { continue; }
                var m_mesh = data[i].mng as CustomCloseLineAreaMesh;
                if (m_mesh == null) { continue; }
                m_mesh.ChangeCloseLineAngle(temp);
            }
            UpdateKit();
            CallBack();
        }
    }

    /// <summary>
    /// The o value is made positive and clamped to 5 through 10000, so "3" becomes 5.
    /// </summary>
    void OnEndEditJX_O(string s)
    {
        StringHelper.SubString(ref s, 5);
        int temp = 0;
        if (!int.TryParse(s, out temp)) { return; }

        temp = Mathf.Abs(temp);
        if (temp < 5) { temp = 5; }
        if (temp > 10000) { temp = 10000; }

        if (data != null && data.Count > 0)
        {
            for (int i = 0; i < data.Count; i++)
            {
                if (data[i] == null || data[i].mng == null) { continue; }
                var m_mesh = data[i].mng as CustomCloseLineAreaMesh;
                if (m_mesh == null) { continue; }
                m_mesh.ChangeCloseLineJX_O(temp);
            }
            UpdateKit();
            CallBack();
        }
    }

    /// <summary>
    /// The count is made positive and clamped to 3 through 20, so "-25" becomes 20 and "1" becomes
    /// 3.
    /// </summary>
    void OnEndEditJX_ZDBX_Num(string s)
    {
        StringHelper.SubString(ref s, 5);
        int temp = 0;
        if (!int.TryParse(s, out temp)) { return; }

        temp = Mathf.Abs(temp);
        if (temp < 3) { temp = 3; }
        if (temp > 20) { temp = 20; }

        if (data != null && data.Count > 0)
        {
            for (int i = 0; i < data.Count; i++)
            {
                if (data[i] == null || data[i].mng == null) { continue; }
                var m_mesh = data[i].mng as CustomCloseLineAreaMesh;
                if (m_mesh == null) { continue; }
                m_mesh.ChangeCloseLineJX_ZDBX_Num(temp);
            }
            UpdateKit();
            CallBack();
        }
    }
}
