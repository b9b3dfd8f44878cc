/*
 * Drives a Unity side panel that edits a list of CustomArea2D wall planes all at once: the raise
 * or recess offset, inner and outer corner trims, the edge-bar profile and its size, three custom
 * lights, and a jigsaw group. Show stores the list and the owner's callback, then InitUI copies
 * values from the entries into the controls while b_init_ok is false, so the listeners registered
 * once in Awake ignore the events those writes fire. Each listener writes its new value to every
 * entry that has a mng, rebuilds through data[0].mng.belong_ (its info first, then the object
 * itself) and reports through CallBack. One UICustomLightInfo is shared by the plane, LDD and
 * edge-bar lights, and opening one editor rebinds its callbacks to that light. Most control values
 * are loaded by virtual hooks that are empty in this class.
 */
using CommFun;
using DrawObjs;
using ModelClass;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base panel for editing custom wall planes. Every edit goes to each selected entry, and data[0]
/// alone supplies the displayed offset and the object that is rebuilt afterwards.
/// </summary>
public class UICustomWallPlaneInfo : UIChooseInfoBase
{
    /// <summary>
    /// The panel is shown and hidden through alpha and blocksRaycasts only, so the GameObject, and
    /// with it the listeners added in Awake, stays active while the panel is hidden.
    /// </summary>
    [SerializeField]
    protected CanvasGroup canvasGroup;
    //凹、凸
    [SerializeField]
    protected Toggle tog_ao;
    [SerializeField]
    protected Toggle tog_tu;
    /// <summary>
    /// Holds only the size of the offset. The sign comes from which of the two toggles is on,
    /// through b_tu.
    /// </summary>
    [SerializeField]
    protected InputField input_offset;

    /// <summary>
    /// Offset direction: true for 凸 (positive) and false for 凹 (negative). It is kept while the
    /// offset is 0, so the toggles show the last chosen direction and the next typed value takes
    /// this sign.
    /// </summary>
    private bool b_tu = true;

    //阴角线
    [SerializeField]
    protected UICheckBox checkbox_yinjx;
    [SerializeField]
    protected InputField input_yinjx_gd;
    [SerializeField]
    protected InputField input_yinjx_hd;

    //阳角线
    [SerializeField]
    protected UICheckBox checkbox_yangjx;
    [SerializeField]
    protected InputField input_yangjx_gd;
    [SerializeField]
    protected InputField input_yangjx_hd;

    //格条
    [SerializeField]
    protected Dropdown dropdown_gt;
    /// <summary>
    /// Maps a dropdown option index to the integer value of its EdgeBarProfileType. InitGeTiao
    /// rebuilds it and OnDropdownValueChanged reads it.
    /// </summary>
    protected Dictionary<int, int> sbt_types = new Dictionary<int, int>();

    [SerializeField]
    protected InputField input_gt_kd;
    [SerializeField]
    protected InputField input_gt_gd;

    //自定义灯光
    [SerializeField]
    protected UICustomLightInfo light_info;

    //墙面灯光
    [SerializeField]
    protected UICheckBox checkbox_zdy_light;
    //立灯灯光
    [SerializeField]
    protected UICheckBox checkbox_dd;
    //格条灯光
    [SerializeField]
    protected UICheckBox checkbox_gt_light;

    [SerializeField]
    protected Image image_plane_light_logo;
    [SerializeField]
    protected Image image_L_light_logo;
    [SerializeField]
    protected Image image_gt_light_logo;


    /// <summary>
    /// Turning one of these on opens the shared light_info on page 0, 1 or 2 and binds it to that
    /// light. Turning it off hides the same page.
    /// </summary>
    [SerializeField]
    protected Toggle tog_plane_light_editor;
    [SerializeField]
    protected Toggle tog_L_light_editor;
    [SerializeField]
    protected Toggle tog_gt_light_editor;

    /// <summary>
    /// Its layout is rebuilt at once whenever the LDD or edge-bar light group is shown or hidden.
    /// </summary>
    [SerializeField]
    protected RectTransform rect_group;

    /// <summary>
    /// Active only while some entry's offset differs from the area it belongs to. See
    /// RefreshLightGroup_LDD.
    /// </summary>
    [SerializeField]
    protected GameObject obj_LDD_light;
    /// <summary>
    /// Active only while some entry reports an edge bar through CheckEdgebar.
    /// </summary>
    [SerializeField]
    protected GameObject obj_gt_light;

    /// <summary>
    /// The entries being edited. The caller's list reference is stored as is, so changes the caller
    /// makes to that list later are seen here. Null entries and entries without a mng are skipped
    /// by every loop.
    /// </summary>
    protected List<CustomArea2D> data;
    /// <summary>
    /// Owner notification. Hide and OnDestroy clear it, so a hidden or destroyed panel reports
    /// nothing.
    /// </summary>
    protected Action ActionOnChange;
    /// <summary>
    /// False while InitUI writes values into the controls. The handlers and CallBack return early
    /// while it is false. It starts false, so nothing is reported before the first full InitUI.
    /// </summary>
    protected bool b_init_ok = false;

    /// <summary>
    /// Shown only when every selected entry is part of a jigsaw. Its changes come back through
    /// FunActionOnChangeJigsaw.
    /// </summary>
    [SerializeField]
    protected UIEditorJigsawGroup uijigsaw;

    void OnDestroy()
    {
        ActionOnChange = null;
    }


    /// <summary>
    /// Listeners are added once here. Show can then be called any number of times without the same
    /// handler being added twice.
    /// </summary>
    void Awake()
    {
        InitEvent();
    }

    #region Show
    /// <summary>
    /// Order matters here. The list and the callback are stored before Init, because InitUI reads
    /// data. With a null or empty list InitUI returns at once and the controls keep their previous
    /// values.
    /// </summary>
    public void Show(List<CustomArea2D> _data, Action ActionOnChange)
    {
        Show();
        data = _data;
        this.ActionOnChange = ActionOnChange;
        Init();
    }

    /// <summary>
    /// Also closes the shared light editor and drops the owner callback, so later control events
    /// report nothing. OnHideDo runs last, after the panel is already invisible.
    /// </summary>
    public void Hide()
    {
        canvasGroup.alpha = 0f;
        canvasGroup.blocksRaycasts = false;
        light_info.gameObject.SetActive(false);
        ActionOnChange = null;
        OnHideDo();
    }

    /// <summary>
    /// Hook for derived panels, empty in this class. It runs at the end of Hide.
    /// </summary>
    protected virtual void OnHideDo()
    {

    }


    void Show()
    {
        canvasGroup.alpha = 1f;
        canvasGroup.blocksRaycasts = true;
    }

    #endregion

    #region Init
    /// <summary>
    /// Closes the light editor and turns all three editor toggles off before any value is loaded,
    /// so a new selection always starts with the editor closed.
    /// </summary>
    void Init()
    {
        light_info.gameObject.SetActive(false);
        LightIsOnFalse();
        InitUI();
    }

    /// <summary>
    /// Loads every control from data, then refreshes the LDD and edge-bar light groups and the
    /// jigsaw panel. Most edit handlers call it again afterwards, so the panel shows what the
    /// entries really hold after the change.
    /// </summary>
    protected void InitUI()
    {
        if (data == null || data.Count == 0) return;

        //搞了个标识 避免触发UI改变事件从而改变数据
        b_init_ok = false;

        // In this class only InitUIAoTu and InitGeTiao do work here. The other hooks are empty,
        // and a derived panel loads the remaining controls through them.
        InitUICheckLight();

        InitUIAoTu();

        InitUIYinJX();

        InitUIYangJX();

        InitLightWith();

        InitGeTiao();

        InitUIOther();

        // Set true before the group refreshes and the jigsaw setup. From here on, control changes
        // reach the handlers again.
        b_init_ok = true;

        RefreshLightGroup_LDD();

        RefreshLightGroup_GT();
        //更新拼接组
        bool jigsaw_state = false;
        JigsawBase jigsaw = null;
        for (int i = 0; i < data.Count; i++)
        {
            if (data[i] == null) continue;
            if (data[i].mng == null) continue;

            if (!data[i].mng.CheckIsJigsaw())
            {
                jigsaw_state = false;
                break;
            }
            jigsaw_state = true;
            jigsaw = data[i].mng.jigsaw;
        }
        if (jigsaw_state && jigsaw != null)
        {
            uijigsaw.Init(jigsaw);
            uijigsaw.gameObject.SetActive(true);
        }
        else
        {
            uijigsaw.gameObject.SetActive(false);
        }

        InitSize();
    }


    /// <summary>
    /// Empty in this class. A derived panel can override it to set the light checkboxes' state.
    /// </summary>
    protected virtual void InitUICheckLight()
    {
    }


    protected virtual void InitLightWith()
    {
    }

    /// <summary>
    /// Reads the offset of data[0] only. A positive value selects 凸 and a negative one selects 凹,
    /// and the field shows the magnitude: an offset of -15 turns 凹 on and writes 15. At 0 the
    /// toggles follow the stored b_tu and the field shows 0.
    /// </summary>
    void InitUIAoTu()
    {
        if (data == null || data.Count == 0) return;

        CustomArea2D area = this.data[0];
        if (area == null) return;
        if (area.data == null) return;

        int offset = area.GetOffset();
        if (offset > 0)
        {
            tog_ao.isOn = false;
            tog_tu.isOn = true;
            b_tu = true;
        }
        else if (offset < 0)
        {
            tog_ao.isOn = true;
            tog_tu.isOn = false;
            b_tu = false;
        }
        else
        {
            tog_ao.isOn = !b_tu;
            tog_tu.isOn = b_tu;
        }
        input_offset.text = Mathf.Abs(offset).ToString();
    }

    protected virtual void InitUIYinJX()
    {
    }

    protected virtual void InitUIYangJX()
    {
    }

    /// <summary>
    /// Returns the display label for each listed profile type. Any value not in the switch gets the
    /// same label as none.
    /// </summary>
    protected string GetGTName(EdgeBarProfileType t)
    {
        string s = "无";
        switch (t)
        {
            case EdgeBarProfileType.none:
                s = "无";
                break;
            case EdgeBarProfileType.e_default:
                s = "默认";
                break;
            case EdgeBarProfileType.e_type_rect_tu:
                s = "凸";
                break;
            case EdgeBarProfileType.e_type_rect_ao:
                s = "凹";
                break;
            case EdgeBarProfileType.v_type:
                s = "V型槽";
                break;
            case EdgeBarProfileType.v_r_type:
                s = "V_R型槽";
                break;
        }

        return s;
    }

    /// <summary>
    /// Rebuilds the options in the order Enum.GetValues returns them, and records option index to
    /// enum value in sbt_types, so an option index does not have to equal its enum value. Both are
    /// cleared first, so repeated InitUI calls do not add duplicate options. The selected index is
    /// not set here.
    /// </summary>
    protected virtual void InitGeTiao()
    {
        sbt_types.Clear();
        dropdown_gt.ClearOptions();

        List<string> ss = new List<string>();

        foreach (var i in Enum.GetValues(typeof(EdgeBarProfileType)))
        {
            sbt_types.Add(ss.Count, (int)i);
            string s = GetGTName((EdgeBarProfileType)i);
            ss.Add(s);
        }

        dropdown_gt.AddOptions(ss);
    }
    protected virtual void InitGTLight()
    {
    }

    protected virtual void InitUIOther()
    {
    }

    #endregion
    #region Event
    /// <summary>
    /// Wires each control to its handler and is called once from Awake. The checkboxes are wired
    /// through their btn.onClick, and each handler calls Click itself before it reads the new
    /// state.
    /// </summary>
    protected void InitEvent()
    {
        //凸 凹
        tog_ao.onValueChanged.AddListener(OnTogAoChange);
        tog_tu.onValueChanged.AddListener(OnTogTuChange);
        input_offset.onEndEdit.AddListener(OnInputOffsetChange);

        checkbox_zdy_light.btn.onClick.AddListener(OnClcikCustomLightPlane);
        tog_plane_light_editor.onValueChanged.AddListener(OnClickPlaneLightEditor);

        checkbox_dd.btn.onClick.AddListener(OnClcikDD);
        tog_L_light_editor.onValueChanged.AddListener(OnClickLDDLightEditor);

        //阴角线
        checkbox_yinjx.btn.onClick.AddListener(OnClcikYinJX);
        checkbox_yangjx.btn.onClick.AddListener(OnClcikYangJX);

        input_yinjx_gd.onEndEdit.AddListener(OnInputYinJXChangeGD);
        input_yinjx_hd.onEndEdit.AddListener(OnInputYinJXChangeHD);
        input_yangjx_gd.onEndEdit.AddListener(OnInputYangJXChangeGD);
        input_yangjx_hd.onEndEdit.AddListener(OnInputYangJXChangeHD);

        //格条
        dropdown_gt.onValueChanged.AddListener(OnDropdownValueChanged);
        input_gt_kd.onEndEdit.AddListener(OnInputGTChangeKD);
        input_gt_gd.onEndEdit.AddListener(OnInputGTChangeGD);

        checkbox_gt_light.btn.onClick.AddListener(OnClcikCustomLightEdgeBar);
        tog_gt_light_editor.onValueChanged.AddListener(OnClickEdgeBarLightEditor);

        InitEventOther();

        // The jigsaw panel reports through a plain delegate field rather than a Unity event, so
        // this assignment replaces any earlier one.
        uijigsaw.ActionOnChange = FunActionOnChangeJigsaw;

    }

    protected virtual void InitEventOther()
    {

    }

    /// <summary>
    /// Applies the parameter string to each entry. Only entries whose SetJigsawPar returns true are
    /// re-initialized. The owner is told once if at least one entry changed. This goes straight to
    /// ActionOnChange rather than through CallBack, so b_init_ok does not hold it back.
    /// </summary>
    void FunActionOnChangeJigsaw(string s)
    {
        if (data == null) return;

        bool b_change = false;
        for (int i = 0; i < data.Count; i++)
        {
            if (data[i] == null) continue;
            if (data[i].mng == null) continue;
            if (!data[i].mng.SetJigsawPar(s)) continue;

            data[i].mng.Init();
            b_change = true;
        }
        if (b_change)
        {
            if (ActionOnChange != null)
            {
                ActionOnChange();
            }
        }
    }
    #endregion

    #region callback
    /// <summary>
    /// Acts only when 凹 turns on; the matching off event is ignored. The direction is recorded
    /// before the offset check, so at offset 0 only the direction changes and the next typed value
    /// comes out negative. A non-zero offset becomes negative: 30 becomes -30, and -30 stays -30.
    /// </summary>
    void OnTogAoChange(bool b)
    {
        if (!b) return;
        if (!b_init_ok) return;
        if (data == null || data.Count == 0) return;

        CustomArea2D area = this.data[0];
        if (area == null) return;
        if (area.data == null) return;

        b_tu = !b;
        int offset = area.GetOffset();
        if (offset == 0) return;

        ChangeOffset(-Mathf.Abs(offset));
    }

    /// <summary>
    /// Mirror of OnTogAoChange for 凸. It records a positive direction and makes a non-zero offset
    /// positive: -30 becomes 30.
    /// </summary>
    void OnTogTuChange(bool b)
    {
        if (!b) return;
        if (!b_init_ok) return;
        if (data == null || data.Count == 0) return;

        CustomArea2D area = this.data[0];
        if (area == null) return;
        if (area.data == null) return;

        b_tu = b;
        int offset = area.GetOffset();
        if (offset == 0) return;

        ChangeOffset(Mathf.Abs(offset));
    }

    /// <summary>
    /// The text is parsed as a float and rounded, so 12.6 gives 13. The sign then comes from b_tu
    /// and any typed sign is ignored: with 凹 chosen, both 13 and -13 become -13. Text that does not
    /// parse changes nothing.
    /// </summary>
    void OnInputOffsetChange(string s)
    {
        StringHelper.SubString(ref s, 5);
        if (!b_init_ok) return;

        float v = 0;
        if (!float.TryParse(s, out v)) return;

        int u = Mathf.RoundToInt(v);
        if (b_tu)
        {
            u = Mathf.Abs(u);
        }
        else
        {
            u = -Mathf.Abs(u);
        }

        ChangeOffset(u);
    }

    /// <summary>
    /// Writes the signed offset l to every entry with a mng, then rebuilds through
    /// data[0].mng.belong_: its info first, then the object, then the owner is notified. Inside the
    /// loop the local data hides the field; after the loop, data means the list again.
    /// </summary>
    void ChangeOffset(int l)
    {
        if (data == null || data.Count == 0) return;
        for (int i = 0; i < data.Count; i++)
        {
            CustomArea2D data = this.data[i];
            if (data == null) continue;
            if (data.mng == null) continue;
            data.SetOffset(l);
        }

        // If data[0], its mng or its belong_ is null, the entries keep the new offset, but nothing
        // is rebuilt or reported.
        if (data[0] == null) return;
        if (data[0].mng == null) return;
        if (data[0].mng.belong_ == null) return;

        data[0].mng.belong_.info.Init();

        data[0].mng.belong_.Init();

        CallBack();
    }


    /// <summary>
    /// Each toggle that actually changes fires its handler with false, which hides that toggle's
    /// page of light_info.
    /// </summary>
    void LightIsOnFalse()
    {
        tog_plane_light_editor.isOn = false;
        tog_L_light_editor.isOn = false;
        tog_gt_light_editor.isOn = false;
    }

    #region 墙面自定义灯光
    /// <summary>
    /// Flips the plane-light checkbox and applies the result to every entry. Both branches then run
    /// the same rebuild through data[0], notify the owner and reload the panel.
    /// </summary>
    void OnClcikCustomLightPlane()
    {
        if (checkbox_zdy_light == null) return;
        if (checkbox_zdy_light.btn == null) return;
        checkbox_zdy_light.Click();

        // The branch depends on the checkbox type as it stands after Click(). When the box is now selected a
        // light is created, using the values remembered when it was last removed if there are any,
        // otherwise the configured defaults.
        if (checkbox_zdy_light.type == CheckBoxType.selected)
        {

            //有旧灯光参数传入旧的  没有使用默认
            string default_color = CommColor.ColorToString(ConstCfg.default_color_plane, ',');
            int default_intensity = ConstCfg.default_intensity_plane;
            int default_range = ConstCfg.default_range_plane;
            if (prve_light_plane != null)
            {
                default_color = prve_light_plane.color;
                default_intensity = prve_light_plane.intensity;
                default_range = prve_light_plane.range;
            }

            SetCustomLightPlane(default_color, default_intensity, default_range);

            // All three editor toggles go off first, so the plane editor opens alone on page 0 and
            // binds light_info to the plane setters.
            LightIsOnFalse();
            tog_plane_light_editor.isOn = true;
        }
        else
        {
            // Saved before removal. It is null when no entry has a plane light, and then the next
            // switch-on uses the configured defaults.
            prve_light_plane = GetPlaneLight();
            SetCustomLightPlane();
            tog_plane_light_editor.isOn = false;
        }

        //刷新显示

        if (data == null) return;
        if (data[0] == null) return;
        if (data[0].mng == null) return;
        if (data[0].mng.belong_ == null) return;

        data[0].mng.belong_.info.Init();

        data[0].mng.belong_.Init();

        CallBack();

        // Reloads the panel after the owner has been notified, so the controls match the entries.
        InitUI();
    }

    /// <summary>
    /// Gives every entry with a mng the same plane light. The colour is a string, as built with ','
    /// by CommColor.ColorToString for the defaults.
    /// </summary>
    public void SetCustomLightPlane(string _color, int _intensity, int _range)
    {
        if (data == null || data.Count == 0) return;
        for (int i = 0; i < data.Count; i++)
        {
            CustomArea2D data = this.data[i];
            if (data == null) continue;
            if (data.mng == null) continue;
            data.mng.SetCustomLightPlane(_color, _intensity, _range);
        }
    }

    /// <summary>
    /// This setter and the two below change one plane-light property on every entry. The light
    /// editor callbacks use them.
    /// </summary>
    public void SetCustomLightPlaneColor(Color _color)
    {
        if (data == null || data.Count == 0) return;
        for (int i = 0; i < data.Count; i++)
        {
            CustomArea2D data = this.data[i];
            if (data == null) continue;
            if (data.mng == null) continue;
            data.mng.SetCustomLightPlaneColor(_color);
        }
    }

    public void SetCustomLightPlaneIntensity(int _intensity)
    {
        if (data == null || data.Count == 0) return;
        for (int i = 0; i < data.Count; i++)
        {
            CustomArea2D data = this.data[i];
            if (data == null) continue;
            if (data.mng == null) continue;
            data.mng.SetCustomLightPlaneIntensity(_intensity);
        }
    }

    public void SetCustomLightPlaneRange(int _range)
    {
        if (data == null || data.Count == 0) return;
        for (int i = 0; i < data.Count; i++)
        {
            CustomArea2D data = this.data[i];
            if (data == null) continue;
            if (data.mng == null) continue;
            data.mng.SetCustomLightPlaneRange(_range);
        }
    }

    /// <summary>
    /// Called with no arguments in the branch where the plane-light checkbox ends up unselected.
    /// </summary>
    public void SetCustomLightPlane()
    {
        if (data == null || data.Count == 0) return;
        for (int i = 0; i < data.Count; i++)
        {
            CustomArea2D data = this.data[i];
            if (data == null) continue;
            if (data.mng == null) continue;
            data.mng.SetCustomLightPlane();
        }
    }

    /// <summary>
    /// Rebinds all six light_info callbacks to the plane setters each time this editor opens,
    /// because light_info is shared with the LDD and edge-bar editors. Live changes reload the
    /// panel with InitUI, while the Close variants notify the owner through CallBack. When no entry
    /// has a plane light, the editor opens with white, 0 and 0.
    /// </summary>
    void OnClickPlaneLightEditor(bool b)
    {
        if (!b)
        {
            light_info.Hide(0);
            return;
        }

        //绑定颜色编辑的关闭动作
        light_info.ActionOnChangeColor = (c) =>
        {
            SetCustomLightPlaneColor(c);

            InitUI();
        };
        light_info.ActionOnChangeIntensity = (v) =>
        {
            SetCustomLightPlaneIntensity(v);

            InitUI();
        };
        light_info.ActionOnChangeRange = (v) =>
        {
            SetCustomLightPlaneRange(v);

            InitUI();
        };

        light_info.ActionOnChangeColorClose = (c) =>
        {
            SetCustomLightPlaneColor(c);

            CallBack();
        };
        light_info.ActionOnChangeIntensityClose = (v) =>
        {
            SetCustomLightPlaneIntensity(v);

            CallBack();
        };
        light_info.ActionOnChangeRangeClose = (v) =>
        {
            SetCustomLightPlaneRange(v);

            CallBack();
        };


        Color c = Color.white;
        int i = 0;
        int r = 0;

        GetPlaneLight(ref c, ref i, ref r);

        light_info.Show(0, c, i, r);
    }

    /// <summary>
    /// Copies the values from the first entry that has a plane light, passing the config defaults
    /// to its getters. It returns false, leaving the refs as they were, when no entry has one.
    /// </summary>
    protected bool GetPlaneLight(ref Color _color, ref int _intensity, ref int _range)
    {
        if (data == null) return false;
        for (int i = 0; i < data.Count; i++)
        {
            CustomArea2D data = this.data[i];
            if (data == null) continue;
            if (data.mng == null) continue;

            if (!data.mng.CheckHaveCustomLightPlane()) continue;

            _color = data.mng.GetCustomLightPlaneColor(ConstCfg.default_color_plane);
            _intensity = data.mng.GetCustomLightPlaneIntensity(ConstCfg.default_intensity_plane);
            _range = data.mng.GetCustomLightPlaneRange(ConstCfg.default_range_plane);

            return true;
        }

        return false;
    }

    /// <summary>
    /// The light saved the last time the plane checkbox was cleared, reused on the next switch-on.
    /// Show does not reset it, so it can carry over to a different selection.
    /// </summary>
    LightZALREREN prve_light_plane = null;
    /// <summary>
    /// Returns the light object of the first entry that has one, or null when none does. Here it is
    /// used to save the light before removal.
    /// </summary>
    protected LightZALREREN GetPlaneLight()
    {
        if (data == null) return null;
        for (int i = 0; i < data.Count; i++)
        {
            CustomArea2D data = this.data[i];
            if (data == null) continue;
            if (data.mng == null) continue;

            if (!data.mng.CheckHaveCustomLightPlane()) continue;

            var l = data.mng.GetCustomLightPlane();
            return l;
        }

        return null;
    }
    #endregion

    #region 立灯灯光
    /// <summary>
    /// Same flow as the plane light, for the LDD light. It uses the _L defaults and page 1 of
    /// light_info, and it ends after notifying the owner, without calling InitUI.
    /// </summary>
    void OnClcikDD()
    {
        if (checkbox_dd == null) return;
        if (checkbox_dd.btn == null) return;
        checkbox_dd.Click();

        if (checkbox_dd.type == CheckBoxType.selected)
        {

            //有旧灯光参数传入旧的  没有使用默认
            string default_color = CommColor.ColorToString(ConstCfg.default_color_L, ',');
            int default_intensity = ConstCfg.default_intensity_L;
            int default_range = ConstCfg.default_range_L;
            if (prve_light_LDD != null)
            {
                default_color = prve_light_LDD.color;
                default_intensity = prve_light_LDD.intensity;
                default_range = prve_light_LDD.range;
            }

            SetCustomLightLDD(default_color, default_intensity, default_range);

            LightIsOnFalse();
            tog_L_light_editor.isOn = true;
        }
        else
        {
            prve_light_LDD = GetLDDLight();
            SetCustomLightLDD();
            tog_L_light_editor.isOn = false;
        }

        //刷新显示
        if (data == null) return;
        if (data[0] == null) return;
        if (data[0].mng == null) return;
        if (data[0].mng.belong_ == null) return;

        data[0].mng.belong_.info.Init();

        data[0].mng.belong_.Init();

        CallBack();
    }

    /// <summary>
    /// Gives every entry with a mng the same LDD light. The colour is passed as a string.
    /// </summary>
    public void SetCustomLightLDD(string _color, int _intensity, int _range)
    {
        if (data == null || data.Count == 0) return;
        for (int i = 0; i < data.Count; i++)
        {
            CustomArea2D data = this.data[i];
            if (data == null) continue;
            if (data.mng == null) continue;
            data.mng.SetCustomLightLDD(_color, _intensity, _range);
        }
    }

    /// <summary>
    /// Called with no arguments in the branch where the LDD checkbox ends up unselected.
    /// </summary>
    public void SetCustomLightLDD()
    {
        if (data == null || data.Count == 0) return;
        for (int i = 0; i < data.Count; i++)
        {
            CustomArea2D data = this.data[i];
            if (data == null) continue;
            if (data.mng == null) continue;
            data.mng.SetCustomLightLDD();
        }
    }

    public void SetCustomLightLDDColor(Color _color)
    {
        if (data == null || data.Count == 0) return;
        for (int i = 0; i < data.Count; i++)
        {
            CustomArea2D data = this.data[i];
            if (data == null) continue;
            if (data.mng == null) continue;
            data.mng.SetCustomLightLDDColor(_color);
        }
    }

    public void SetCustomLightLDDIntensity(int _intensity)
    {
        if (data == null || data.Count == 0) return;
        for (int i = 0; i < data.Count; i++)
        {
            CustomArea2D data = this.data[i];
            if (data == null) continue;
            if (data.mng == null) continue;
            data.mng.SetCustomLightLDDIntensity(_intensity);
        }
    }

    public void SetCustomLightLDDRange(int _range)
    {
        if (data == null || data.Count == 0) return;
        for (int i = 0; i < data.Count; i++)
        {
            CustomArea2D data = this.data[i];
            if (data == null) continue;
            if (data.mng == null) continue;
            data.mng.SetCustomLightLDDRange(_range);
        }
    }

    /// <summary>
    /// Rebinds the shared light_info to the LDD setters and opens page 1. Live changes reload the
    /// panel, and Close changes notify the owner.
    /// </summary>
    void OnClickLDDLightEditor(bool b)
    {
        if (!b)
        {
            light_info.Hide(1);
            return;
        }

        //绑定颜色编辑的关闭动作
        light_info.ActionOnChangeColor = (c) =>
        {
            SetCustomLightLDDColor(c);

            InitUI();
        };
        light_info.ActionOnChangeIntensity = (v) =>
        {
            SetCustomLightLDDIntensity(v);

            InitUI();
        };
        light_info.ActionOnChangeRange = (v) =>
        {
            SetCustomLightLDDRange(v);

            InitUI();
        };

        light_info.ActionOnChangeColorClose = (c) =>
        {
            SetCustomLightLDDColor(c);

            CallBack();
        };
        light_info.ActionOnChangeIntensityClose = (v) =>
        {
            SetCustomLightLDDIntensity(v);

            CallBack();
        };
        light_info.ActionOnChangeRangeClose = (v) =>
        {
            SetCustomLightLDDRange(v);

            CallBack();
        };

        Color c = Color.white;
        int i = 0;
        int r = 0;

        GetLDDLight(ref c, ref i, ref r);

        light_info.Show(1, c, i, r);
    }

    /// <summary>
    /// Takes the values from the first entry that has an LDD light, falling back to the _L config
    /// defaults inside the getters. It returns false when no entry has one.
    /// </summary>
    protected bool GetLDDLight(ref Color _color, ref int _intensity, ref int _range)
    {
        if (data == null) return false;
        for (int i = 0; i < data.Count; i++)
        {
            CustomArea2D data = this.data[i];
            if (data == null) continue;
            if (data.mng == null) continue;

            if (!data.mng.CheckHaveCustomLightLDD()) continue;

            _color = data.mng.GetCustomLightLDDColor(ConstCfg.default_color_L);
            _intensity = data.mng.GetCustomLightLDDIntensity(ConstCfg.default_intensity_L);
            _range = data.mng.GetCustomLightLDDRange(ConstCfg.default_range_L);

            return true;
        }

        return false;
    }
    /// <summary>
    /// The LDD light saved when its checkbox was last cleared, reused as the starting values on the
    /// next switch-on.
    /// </summary>
    LightZALREREN prve_light_LDD = null;
    protected LightZALREREN GetLDDLight()
    {
        if (data == null) return null;
        for (int i = 0; i < data.Count; i++)
        {
            CustomArea2D data = this.data[i];
            if (data == null) continue;
            if (data.mng == null) continue;

            if (!data.mng.CheckHaveCustomLightLDD()) continue;

            var l = data.mng.GetCustomLightLDD();

            return l;
        }

        return null;
    }
    #endregion
    
    #region 阴角线

    /// <summary>
    /// Limits for the corner-trim sizes. Values outside them are clamped rather than rejected.
    /// </summary>
    const int min_jx_width = 20;
    const int max_jx_width = 300;
    const int min_jx_hight = 20;
    const int max_jx_hight = 300;

    /// <summary>
    /// Does nothing unless the checkbox and both size fields, with their parents, exist. Otherwise
    /// it flips the checkbox, adds or removes the inner trim on every entry, rebuilds through
    /// data[0], notifies the owner and reloads the panel.
    /// </summary>
    void OnClcikYinJX()
    {
        if (checkbox_yinjx == null) return;
        if (checkbox_yinjx.btn == null) return;
        if (input_yinjx_gd == null) return;
        if (input_yinjx_gd.transform == null) return;
        if (input_yinjx_gd.transform.parent == null) return;
        if (input_yinjx_hd == null) return;
        if (input_yinjx_hd.transform == null) return;
        if (input_yinjx_hd.transform.parent == null) return;

        checkbox_yinjx.Click();

        if (data == null || data.Count == 0) return;
        for (int i = 0; i < data.Count; i++)
        {
            CustomArea2D data = this.data[i];
            if (data == null) continue;
            if (data.mng == null) continue;


            // The type after Click() decides the action. When the box is now selected, the trim is added to
            // every selected entry. Otherwise the trim is removed from every selected entry.
            if (checkbox_yinjx.type == CheckBoxType.selected)
            {
                data.mng.AddYinJiao();
            }
            else
            {
                data.mng.DeleteYinJiao();
            }
        }

        if (data[0] == null) return;
        if (data[0].mng == null) return;
        if (data[0].mng.belong_ == null) return;

        data[0].mng.belong_.info.Init();

        data[0].mng.belong_.Init();

        CallBack();

        InitUI();
    }

    /// <summary>
    /// Same flow as the inner trim, for the outer trim on every entry, with the same guards.
    /// </summary>
    void OnClcikYangJX()
    {
        if (checkbox_yangjx == null) return;
        if (checkbox_yangjx.btn == null) return;
        if (input_yangjx_gd == null) return;
        if (input_yangjx_gd.transform == null) return;
        if (input_yangjx_gd.transform.parent == null) return;
        if (input_yangjx_hd == null) return;
        if (input_yangjx_hd.transform == null) return;
        if (input_yangjx_hd.transform.parent == null) return;

        checkbox_yangjx.Click();

        if (data == null || data.Count == 0) return;
        for (int i = 0; i < data.Count; i++)
        {
            CustomArea2D data = this.data[i];
            if (data == null) continue;
            if (data.mng == null) continue;


            // If the box is selected after Click, the outer trim is added to this entry; otherwise
            // it is removed.
            if (checkbox_yangjx.type == CheckBoxType.selected)
            {
                data.mng.AddYangJiao();
            }
            else
            {
                data.mng.DeleteYangJiao();
            }
        }

        if (data[0] == null) return;
        if (data[0].mng == null) return;
        if (data[0].mng.belong_ == null) return;

        data[0].mng.belong_.info.Init();

        data[0].mng.belong_.Init();

        CallBack();

        InitUI();
    }

    /// <summary>
    /// Accepts whole numbers only, so text like 12.5 is ignored. The height is clamped to 20..300
    /// before it goes to every entry: 5 becomes 20 and 500 becomes 300.
    /// </summary>
    void OnInputYinJXChangeGD(string s)
    {
        StringHelper.SubString(ref s, 5);

        if (!b_init_ok) return;

        int v = 0;
        if (!int.TryParse(s, out v)) return;

        if (v < min_jx_hight)
        {
            v = min_jx_hight;
        }
        if (v > max_jx_hight)
        {
            v = max_jx_hight;
        }

        if (data == null || data.Count == 0) return;
        for (int i = 0; i < data.Count; i++)
        {
            CustomArea2D data = this.data[i];
            if (data == null) continue;
            if (data.mng == null) continue;

            data.mng.ChangeYinJiaoHight(v);
        }

        if (data[0] == null) return;
        if (data[0].mng == null) return;
        if (data[0].mng.belong_ == null) return;

        data[0].mng.belong_.info.Init();

        data[0].mng.belong_.Init();

        CallBack();

        // Writes the clamped value back, so the field shows what was applied. This step is skipped
        // when a null in the data[0] chain ends the method earlier.
        input_yinjx_gd.text = v.ToString();
    }

    /// <summary>
    /// Width counterpart of the inner-trim height handler, clamped to 20..300. For example, 350 is
    /// stored and shown as 300.
    /// </summary>
    void OnInputYinJXChangeHD(string s)
    {
        StringHelper.SubString(ref s, 5);
        if (!b_init_ok) return;

        if (data == null) return;

        int v = 0;
        if (!int.TryParse(s, out v)) return;

        if (v < min_jx_width)
        {
            v = min_jx_width;
        }
        if (v > max_jx_width)
        {
            v = max_jx_width;
        }

        if (data == null || data.Count == 0) return;
        for (int i = 0; i < data.Count; i++)
        {
            CustomArea2D data = this.data[i];
            if (data == null) continue;
            if (data.mng == null) continue;

            data.mng.ChangeYinJiaoWidth(v);
        }


        if (data[0] == null) return;
        if (data[0].mng == null) return;
        if (data[0].mng.belong_ == null) return;

        data[0].mng.belong_.info.Init();

        data[0].mng.belong_.Init();

        CallBack();

        input_yinjx_hd.text = v.ToString();
    }

    /// <summary>
    /// Outer-trim height, parsed and clamped the same way as the inner one, to 20..300.
    /// </summary>
    void OnInputYangJXChangeGD(string s)
    {
        StringHelper.SubString(ref s, 5);
        if (!b_init_ok) return;

        int v = 0;
        if (!int.TryParse(s, out v)) return;

        if (v < min_jx_hight)
        {
            v = min_jx_hight;
        }
        if (v > max_jx_hight)
        {
            v = max_jx_hight;
        }

        if (data == null || data.Count == 0) return;
        for (int i = 0; i < data.Count; i++)
        {
            CustomArea2D data = this.data[i];
            if (data == null) continue;
            if (data.mng == null) continue;

            data.mng.ChangeYangJiaoHight(v);
        }


        if (data[0] == null) return;
        if (data[0].mng == null) return;
        if (data[0].mng.belong_ == null) return;

        data[0].mng.belong_.info.Init();

        data[0].mng.belong_.Init();

        CallBack();

        input_yangjx_gd.text = v.ToString();
    }

    /// <summary>
    /// Outer-trim width, clamped to 20..300: 10 becomes 20.
    /// </summary>
    void OnInputYangJXChangeHD(string s)
    {
        StringHelper.SubString(ref s, 5);
        if (!b_init_ok) return;
        int v = 0;
        if (!int.TryParse(s, out v)) return;

        if (v < min_jx_width)
        {
            v = min_jx_width;
        }
        if (v > max_jx_width)
        {
            v = max_jx_width;
        }

        if (data == null || data.Count == 0) return;
        for (int i = 0; i < data.Count; i++)
        {
            CustomArea2D data = this.data[i];
            if (data == null) continue;
            if (data.mng == null) continue;

            data.mng.ChangeYangJiaoWidth(v);
        }

        if (data[0] == null) return;
        if (data[0].mng == null) return;
        if (data[0].mng.belong_ == null) return;

        data[0].mng.belong_.info.Init();

        data[0].mng.belong_.Init();

        CallBack();

        input_yangjx_hd.text = v.ToString();
    }

    #endregion

    #region 格条

    /// <summary>
    /// Edge-bar limits. A height of 0 is allowed, but a width must be at least 1.
    /// </summary>
    const int min_gt_width = 1;
    const int max_gt_width = 50;
    const int min_gt_hight = 0;
    const int max_gt_hight = 50;
    /// <summary>
    /// Converts the option index to its profile type through sbt_types, so an index that InitGeTiao
    /// did not record is ignored. Like the other edge-bar edits, it calls NotiInitTrue on the info
    /// before info.Init.
    /// </summary>
    void OnDropdownValueChanged(int i)
    {
        if (!b_init_ok) return;
        if (!sbt_types.ContainsKey(i)) return;
        if (data == null || data.Count == 0) return;
        for (int j = 0; j < data.Count; j++)
        {
            CustomArea2D data = this.data[j];
            if (data == null) continue;
            if (data.mng == null) continue;
            EdgeBarProfileType v = (EdgeBarProfileType)sbt_types[i];
            data.mng.ChangeEdgeBarType(v);
        }


        if (data[0] == null) return;
        if (data[0].mng == null) return;
        if (data[0].mng.belong_ == null) return;

        data[0].mng.belong_.info.NotiInitTrue();
        data[0].mng.belong_.info.Init();

        data[0].mng.belong_.Init();

        CallBack();
    }

    #region 自定义灯光
    /// <summary>
    /// Same flow as the plane light, for the edge-bar light. It uses the _gt defaults and page 2,
    /// and reloads the panel at the end.
    /// </summary>
    void OnClcikCustomLightEdgeBar()
    {
        if (checkbox_gt_light == null) return;
        if (checkbox_gt_light.btn == null) return;
        checkbox_gt_light.Click();

        if (checkbox_gt_light.type == CheckBoxType.selected)
        {

            //有旧灯光参数传入旧的  没有使用默认
            string default_color = CommColor.ColorToString(ConstCfg.default_color_gt, ',');
            int default_intensity = ConstCfg.default_intensity_gt;
            int default_range = ConstCfg.default_range_gt;
            // The values saved when the edge-bar light was last removed take the place of the _gt
            // defaults.
            if (prve_light_gt != null)
            {
                default_color = prve_light_gt.color;
                default_intensity = prve_light_gt.intensity;
                default_range = prve_light_gt.range;
            }

            SetCustomLightEdgeBar(default_color, default_intensity, default_range);

            LightIsOnFalse();
            tog_gt_light_editor.isOn = true;
        }
        else
        {
            // Saved before removal. It stays null when no entry had an edge-bar light.
            prve_light_gt = GetEdgeBarLight();
            SetCustomLightEdgeBar();
            tog_gt_light_editor.isOn = false;
        }

        //刷新显示
        if (data == null) return;
        if (data[0] == null) return;
        if (data[0].mng == null) return;
        if (data[0].mng.belong_ == null) return;

        data[0].mng.belong_.info.Init();

        data[0].mng.belong_.Init();

        CallBack();

        InitUI();
    }

    /// <summary>
    /// Gives every entry with a mng the same edge-bar light. The colour is passed as a string.
    /// </summary>
    public void SetCustomLightEdgeBar(string _color, int _intensity, int _range)
    {
        if (data == null || data.Count == 0) return;
        for (int i = 0; i < data.Count; i++)
        {
            CustomArea2D data = this.data[i];
            if (data == null) continue;
            if (data.mng == null) continue;
            data.mng.SetCustomLightEdgeBar(_color, _intensity, _range);
        }
    }

    public void SetCustomLightEdgeBar()
    {
        if (data == null || data.Count == 0) return;
        for (int i = 0; i < data.Count; i++)
        {
            CustomArea2D data = this.data[i];
            if (data == null) continue;
            if (data.mng == null) continue;
            data.mng.SetCustomLightEdgeBar();
        }
    }

    /// <summary>
    /// This setter and the two below change one edge-bar light property on every entry, for the
    /// editor callbacks.
    /// </summary>
    public void SetCustomLightEdgeBarColor(Color _color)
    {
        if (data == null || data.Count == 0) return;
        for (int i = 0; i < data.Count; i++)
        {
            CustomArea2D data = this.data[i];
            if (data == null) continue;
            if (data.mng == null) continue;
            data.mng.SetCustomLightEdgeBarColor(_color);
        }
    }

    public void SetCustomLightEdgeBarIntensity(int _intensity)
    {
        if (data == null || data.Count == 0) return;
        for (int i = 0; i < data.Count; i++)
        {
            CustomArea2D data = this.data[i];
            if (data == null) continue;
            if (data.mng == null) continue;
            data.mng.SetCustomLightEdgeBarIntensity(_intensity);
        }
    }

    public void SetCustomLightEdgeBarRange(int _range)
    {
        if (data == null || data.Count == 0) return;
        for (int i = 0; i < data.Count; i++)
        {
            CustomArea2D data = this.data[i];
            if (data == null) continue;
            if (data.mng == null) continue;
            data.mng.SetCustomLightEdgeBarRange(_range);
        }
    }

    /// <summary>
    /// Rebinds the shared light_info to the edge-bar setters and opens page 2. Live changes reload
    /// the panel, and Close changes notify the owner.
    /// </summary>
    void OnClickEdgeBarLightEditor(bool b)
    {
        if (!b)
        {
            light_info.Hide(2);
            return;
        }

        //绑定颜色编辑的关闭动作
        light_info.ActionOnChangeColor = (c) =>
        {
            SetCustomLightEdgeBarColor(c);

            InitUI();
        };
        light_info.ActionOnChangeIntensity = (v) =>
        {
            SetCustomLightEdgeBarIntensity(v);

            InitUI();
        };
        light_info.ActionOnChangeRange = (v) =>
        {
            SetCustomLightEdgeBarRange(v);

            InitUI();
        };

        light_info.ActionOnChangeColorClose = (c) =>
        {
            SetCustomLightEdgeBarColor(c);

            CallBack();
        };
        light_info.ActionOnChangeIntensityClose = (v) =>
        {
            SetCustomLightEdgeBarIntensity(v);

            CallBack();
        };
        light_info.ActionOnChangeRangeClose = (v) =>
        {
            SetCustomLightEdgeBarRange(v);

            CallBack();
        };


        Color c = Color.white;
        int i = 0;
        int r = 0;

        GetEdgeBarLight(ref c, ref i, ref r);

        light_info.Show(2, c, i, r);
    }

    /// <summary>
    /// Takes the values from the first entry that has an edge-bar light, with the _gt defaults
    /// passed to its getters. It returns false when no entry has one.
    /// </summary>
    protected bool GetEdgeBarLight(ref Color _color, ref int _intensity, ref int _range)
    {
        if (data == null) return false;
        for (int i = 0; i < data.Count; i++)
        {
            CustomArea2D data = this.data[i];
            if (data == null) continue;
            if (data.mng == null) continue;

            if (!data.mng.CheckHaveCustomLightEdgeBar()) continue;

            _color = data.mng.GetCustomLightEdgeBarColor(ConstCfg.default_color_gt);
            _intensity = data.mng.GetCustomLightEdgeBarIntensity(ConstCfg.default_intensity_gt);
            _range = data.mng.GetCustomLightEdgeBarRange(ConstCfg.default_range_gt);

            return true;
        }

        return false;
    }

    /// <summary>
    /// The edge-bar light saved the last time its checkbox was cleared. Show does not reset it.
    /// </summary>
    LightZALREREN prve_light_gt = null;
    private LightZALREREN GetEdgeBarLight()
    {
        if (data == null) return null;
        for (int i = 0; i < data.Count; i++)
        {
            CustomArea2D data = this.data[i];
            if (data == null) continue;
            if (data.mng == null) continue;

            if (!data.mng.CheckHaveCustomLightEdgeBar()) continue;

            var l = data.mng.GetCustomLightEdgeBar();
            return l;
        }

        return null;
    }
    #endregion

    /// <summary>
    /// Whole-number height clamped to 0..50, so -3 becomes 0 and 80 becomes 50. It is written to
    /// every entry and shown back in the field.
    /// </summary>
    void OnInputGTChangeGD(string s)
    {
        StringHelper.SubString(ref s, 5);

        if (!b_init_ok) return;

        int v = 0;
        if (!int.TryParse(s, out v)) return;

        if (v < min_gt_hight)
        {
            v = min_gt_hight;
        }
        if (v > max_gt_hight)
        {
            v = max_gt_hight;
        }

        if (data == null || data.Count == 0) return;
        for (int i = 0; i < data.Count; i++)
        {
            CustomArea2D data = this.data[i];
            if (data == null) continue;
            if (data.mng == null) continue;
            data.mng.ChangeEdgeBarHight(v);
        }


        if (data[0] == null) return;
        if (data[0].mng == null) return;
        if (data[0].mng.belong_ == null) return;

        data[0].mng.belong_.info.NotiInitTrue();
        data[0].mng.belong_.info.Init();

        data[0].mng.belong_.Init();

        CallBack();

        input_gt_gd.text = v.ToString();
    }

    /// <summary>
    /// Whole-number width clamped to 1..50, so 0 becomes 1 and 64 becomes 50.
    /// </summary>
    void OnInputGTChangeKD(string s)
    {
        StringHelper.SubString(ref s, 5);

        if (!b_init_ok) return;
        int v = 0;
        if (!int.TryParse(s, out v)) return;

        if (v < min_gt_width)
        {
            v = min_gt_width;
        }
        if (v > max_gt_width)
        {
            v = max_gt_width;
        }

        if (data == null || data.Count == 0) return;
        for (int i = 0; i < data.Count; i++)
        {
            CustomArea2D data = this.data[i];
            if (data == null) continue;
            if (data.mng == null) continue;
            data.mng.ChangeEdgeBarWidth(v);
        }


        if (data[0] == null) return;
        if (data[0].mng == null) return;
        if (data[0].mng.belong_ == null) return;

        data[0].mng.belong_.info.NotiInitTrue();
        data[0].mng.belong_.info.Init();

        data[0].mng.belong_.Init();

        CallBack();

        input_gt_kd.text = v.ToString();
    }
    #endregion

    #endregion

    #region Refresh

    /// <summary>
    /// Shows the LDD light group when at least one entry stands out from the area it belongs to.
    /// That means its offset differs from belong_area's offset, or it has no belong_area and its
    /// offset is not 0. An offset of 20 in an area at 20 does not count, while 20 in an area at 0
    /// does. Entries without an infobase are skipped.
    /// </summary>
    void RefreshLightGroup_LDD()
    {
        bool b_active_LDD = false;


        if (data != null)
        {
            for (int i = 0; i < data.Count; i++)
            {
                CustomArea2D data = this.data[i];

                if (data == null) continue;

                if (data.mng == null) continue;

                if (data.mng.infobase == null) continue;

                if (data.mng.infobase.belong_area == null)
                {
                    if (data.mng.offset != 0)
                    {
                        b_active_LDD = true;
                        break;
                    }
                }
                else
                {
                    if (data.mng.offset != data.mng.infobase.belong_area.offset)
                    {
                        b_active_LDD = true;
                        break;
                    }
                }
            }
        }

        if (b_active_LDD)
        {
            obj_LDD_light.gameObject.SetActive(true);
        }
        else
        {
            // Hiding the group also turns its editor toggle off, which hides page 1 of light_info.
            obj_LDD_light.gameObject.SetActive(false);
            tog_L_light_editor.isOn = false;
        }
        // Makes rect_group recompute its layout at once, now that a child may have been shown or
        // hidden.
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect_group);
    }

    void RefreshLightGroup_GT()
    {
        bool active = false;
        if (data != null)
        {
            for (int i = 0; i < data.Count; i++)
            {
                CustomArea2D data = this.data[i];
                if (data == null) continue;
                if (data.mng == null) continue;

                if (!data.mng.CheckEdgebar()) continue;

                active = true;
                break;
            }
        }

        if (active)
        {
            obj_gt_light.gameObject.SetActive(true);
        }
        else
        {
            // Hiding the group also turns its editor toggle off, which hides page 2 of light_info.
            obj_gt_light.gameObject.SetActive(false);
            tog_gt_light_editor.isOn = false;
        }
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect_group);
    }

    #endregion
    /// <summary>
    /// Tells the owner that an edit was applied. It returns while b_init_ok is false, so control
    /// changes caused by InitUI never reach the owner.
    /// </summary>
    protected void CallBack()
    {
        if (!b_init_ok) return;

        if (ActionOnChange != null)
        {
            ActionOnChange();
        }
    }
}
