/*
 * Drives a settings panel for a list of CustomLine2D lines. It fills checkboxes, inputs, a
 * dropdown and light controls from the first line's round data and managers, and writes each user
 * edit to the mng of every line in the list. Show stores the list and the callback, then Init
 * resets the light editors, and InitUI rebuilds every control while b_init_ok is false so that
 * handlers ignore value changes made from code. Each handler applies its change, re-initialises
 * data[0].mng.belong_ and its info, then notifies the caller through CallBack. Both light sections
 * share one light_info editor and rebind its delegates whenever their toggle turns on.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using CommFun;
using Data.Common;
using Data.House.Client;
using DrawObjs;
using System.Collections.Generic;

/// <summary>
/// Values are displayed from data[0] only, so when the selected lines differ, the panel shows the
/// first line's values and an edit overwrites that setting on all of them.
/// </summary>
public class UICustomWallLineInfo : UIChooseInfoBase
{
    #region Property
    /// <summary>
    /// Visibility is switched through alpha and blocksRaycasts instead of SetActive, so the object
    /// stays active and its listeners stay registered.
    /// </summary>
    [SerializeField]
    private CanvasGroup canvasGroup;

    /// <summary>
    /// Together with the two inputs below, this reflects the horny entry whose pos is 0 in
    /// data[0]'s round; the inputs' parent objects are shown only while such an entry exists.
    /// </summary>
    [SerializeField]
    private UICheckBox checkbox_yinjx;
    [SerializeField]
    private UnityEngine.UI.InputField input_yinjx_gd;
    [SerializeField]
    private UnityEngine.UI.InputField input_yinjx_hd;

    /// <summary>
    /// Same arrangement as the yinjx controls, but for the horny entry whose pos is 1.
    /// </summary>
    [SerializeField]
    private UICheckBox checkbox_yangjx;
    [SerializeField]
    private UnityEngine.UI.InputField input_yangjx_gd;
    [SerializeField]
    private UnityEngine.UI.InputField input_yangjx_hd;

    /// <summary>
    /// Options are rebuilt in InitGeTiao from every EdgeBarProfileType value, and the chosen option
    /// index maps back to a type through sbt_types.
    /// </summary>
    [SerializeField]
    private UnityEngine.UI.Dropdown dropdown_gt;

    /// <summary>
    /// Width (clamped 1 to 50) and height (clamped 0 to 50) of the gt profile; their parent objects
    /// are hidden while dropdown option 0 is chosen.
    /// </summary>
    [SerializeField]
    private UnityEngine.UI.InputField input_gt_kd;
    [SerializeField]
    private UnityEngine.UI.InputField input_gt_gd;

    /// <summary>
    /// Its ActionOnChangeType is bound in InitEvent to FunActionOnChangeLineType, and InitLineType
    /// passes it data[0]'s line type through Init.
    /// </summary>
    [SerializeField]
    private UILineGroup linegroup;

    /// <summary>
    /// One editor serves both light sections: Hide(1) closes it for the L light and Hide(2) for the
    /// gt light, and each open reassigns all six of its change delegates.
    /// </summary>
    [SerializeField] private UICustomLightInfo light_info;
    [SerializeField] private UICheckBox checkbox_dd;

    [SerializeField] private UICheckBox checkbox_gt_light;

    /// <summary>
    /// The logos show the current light colour, or a dimmed white when no line carries that light.
    /// </summary>
    [SerializeField] private UnityEngine.UI.Image image_L_light_logo;
    [SerializeField] private UnityEngine.UI.Image image_gt_light_logo;
    [SerializeField] private UnityEngine.UI.Toggle tog_L_light_editor;
    [SerializeField] private UnityEngine.UI.Toggle tog_gt_light_editor;
    
    /// <summary>
    /// This layout root is rebuilt immediately after obj_LDD_light or obj_gt_light is shown or
    /// hidden, so the group's size is correct in the same frame.
    /// </summary>
    [SerializeField] private RectTransform rect_group;
    [SerializeField] private UnityEngine.GameObject obj_LDD_light;
    [SerializeField] private GameObject obj_gt_light;

    
    /// <summary>
    /// These are the lines being edited; reads use data[0], and writes loop over every entry,
    /// skipping null ones and ones without mng.
    /// </summary>
    List<CustomLine2D> data;
    /// <summary>
    /// This is the caller's change notification, set by Show and cleared by Hide and OnDestroy;
    /// only CallBack invokes it.
    /// </summary>
    Action ActionOnChange = null;
#endregion

    /// <summary>
    /// This flag is false while InitUI rebuilds the controls; handlers fired by those programmatic
    /// changes return early instead of writing values back into the lines.
    /// </summary>
    private bool b_init_ok = false;

    /// <summary>
    /// Inclusive bounds: 20 to 300 for the yinjx/yangjx sizes, 1 to 50 for gt width and 0 to 50 for
    /// gt height, the same ranges the input handlers clamp to.
    /// </summary>
    private const int min_jx_width = 20;
    private const int max_jx_width = 300;
    private const int min_jx_hight = 20;
    private const int max_jx_hight = 300;
    private const int min_gt_width = 1;
    private const int max_gt_width = 50;
    private const int min_gt_hight = 0;
    private const int max_gt_hight = 50;

    private void OnDestroy()
    {
        ActionOnChange = null;
    }
    /// <summary>
    /// Listeners are added once here rather than in Show, so repeated Show calls do not stack
    /// duplicate handlers.
    /// </summary>
    private void Awake()
    {
        InitEvent();
    }

    //外部调用 显示
    public void Show(List<CustomLine2D> _data,Action ActionOnChange)
    {
        // The panel is made visible first, then the list and callback are stored; Init must follow
        // the assignment because every InitUI step reads data.
        Show();

        data = _data;
        this.ActionOnChange = ActionOnChange;

        Init();
    }

    //外部调用 隐藏
    public void Hide()
    {
        // The panel is hidden without being deactivated, the shared light editor is closed and the
        // callback is dropped, so later edits notify nobody.
        canvasGroup.alpha = 0f;
        canvasGroup.blocksRaycasts = false;

        light_info.gameObject.SetActive(false);
        
        ActionOnChange = null;
    }


    #region 逻辑代码

    void Show()
    {
        canvasGroup.alpha = 1f;
        canvasGroup.blocksRaycasts = true;
    }


    void Init()
    {        
        // The editor panel and both editor toggles are reset before InitUI; turning an active
        // toggle off fires its handler, which calls light_info.Hide.
        light_info.gameObject.SetActive(false);
        LightIsOnFalse();
        
        InitUI();
    }

    void InitEvent()
    {
        // linegroup reports through a plain delegate field, so this assignment replaces any
        // earlier handler instead of adding one.
        linegroup.ActionOnChangeType = FunActionOnChangeLineType;

        checkbox_yinjx.btn.onClick.AddListener(OnClcikYinJX);

        checkbox_yangjx.btn.onClick.AddListener(OnClcikYangJX);
     
        // onEndEdit fires only when the user finishes editing, not when InitUI writes the text, so
        // filling the inputs does not trigger these handlers.
        input_yinjx_gd.onEndEdit.AddListener(OnInputYinJXChangeGD);
        input_yinjx_hd.onEndEdit.AddListener(OnInputYinJXChangeHD);
        input_yangjx_gd.onEndEdit.AddListener(OnInputYangJXChangeGD);
        input_yangjx_hd.onEndEdit.AddListener(OnInputYangJXChangeHD);

        // Dropdown.onValueChanged also fires when InitGeTiao sets value from code, which is why
        // OnDropdownValueChanged tests b_init_ok.
        dropdown_gt.onValueChanged.AddListener(OnDropdownValueChanged);
        input_gt_kd.onEndEdit.AddListener(OnInputGTChangeKD);
        input_gt_gd.onEndEdit.AddListener(OnInputGTChangeGD);

        checkbox_dd.btn.onClick.AddListener(OnClcikDD);
        // Toggle.onValueChanged also fires when isOn is changed from code, so LightIsOnFalse and
        // the refresh methods can open or close light_info through these handlers.
        tog_L_light_editor.onValueChanged.AddListener(OnClickLDDLightEditor);

        checkbox_gt_light.btn.onClick.AddListener(OnClcikCustomLightEdgeBar);
        tog_gt_light_editor.onValueChanged.AddListener(OnClickEdgeBarLightEditor);
    }


    void InitUI()
    {
        // b_init_ok stays false through every step and becomes true only at the end; the sizes and
        // dropdown are filled before the RefreshLightGroup methods decide which light blocks to
        // show.
        b_init_ok = false;
        InitUIYinJX();

        InitUIYangJX();

        InitLightWith();

        InitGeTiao();
        InitLineType();

        RefreshLightGroup_LDD();
        RefreshLightGroup_GT();
        
        InitSize();
        b_init_ok = true;
    }


    void LightIsOnFalse()
    {
        tog_L_light_editor.isOn = false;
        tog_gt_light_editor.isOn = false;
    }
    
    
    #region 线类型

    void InitLineType()
    {
        if (data == null) return;
        // The type defaults to straight when the list is empty or data[0] has no line; otherwise
        // the stored integer type is cast to EnumLineType.
        EnumLineType t = EnumLineType.straight;

        if(data.Count > 0 && data[0] != null && data[0].data != null && data[0].data.line != null)
        {
            t = (EnumLineType)(data[0].data.line.type);
        }
        
        linegroup.Init(t);
    }
    #endregion

    #region 硬角线

    void InitUIYinJX()
    {
        // When data[0] or its round is missing, the method returns before touching any control, so
        // the checkbox and inputs keep whatever state they had.
        if (data == null || data.Count == 0 || data[0] == null) return;
        if (data[0].data == null) return;
        if (data[0].data.round == null) return;

        bool b_value = false;//状态
        CHornyLine hline = null;
        if(data[0].data.round.hornys != null)
        {
            // Only the first horny entry with pos 0 is used; if several exist, the later ones are
            // ignored.
            for(int i = 0; i < data[0].data.round.hornys.Count; i++)
            {
                if (data[0].data.round.hornys[i].pos == 0)
                {
                    
                    b_value = true;
                    hline = data[0].data.round.hornys[i];
                    break;
                }
            }
        }

        if (checkbox_yinjx != null)
        {
            if (b_value)
                checkbox_yinjx.SetState(CheckBoxType.selected);
            else
                checkbox_yinjx.SetState(CheckBoxType.uncheck);
        }
        

        // Each input is updated only when its parent exists, because that parent object is what
        // gets shown or hidden.
        bool check_g = input_yinjx_gd != null && input_yinjx_gd.transform != null && input_yinjx_gd.transform.parent != null;
        bool check_h = input_yinjx_hd != null && input_yinjx_hd.transform != null && input_yinjx_hd.transform.parent != null;
        
        if (check_g)
            input_yinjx_gd.transform.parent.gameObject.SetActive(b_value);
        
        if (check_h)
            input_yinjx_hd.transform.parent.gameObject.SetActive(b_value);
        
        // hd is filled from the profile's X and gd from its Y, matching the handlers where hd
        // changes width and gd changes height. Mathf.RoundToInt rounds halves to even, so 12.5
        // shows as 12 and 13.5 as 14. Without a matching entry, the inputs keep their old text but
        // stay hidden.
        if(hline != null)
        {
            YJXProfileBase yjx = YJXProfileBase.Get(hline.type, hline.par_string);

            if(check_h)
                input_yinjx_hd.text = Mathf.RoundToInt(yjx.GetX()).ToString();
            
            if(check_g)
                input_yinjx_gd.text = Mathf.RoundToInt(yjx.GetY()).ToString();
        }
    }


    void InitUIYangJX()
    {
        // This mirrors InitUIYinJX line for line, looking for pos 1 instead of pos 0.
        if (data == null || data.Count == 0 || data[0] == null) return;
        if (data[0].data == null) return;
        if (data[0].data.round == null) return;

        bool b_value = false;
        CHornyLine hline = null;

        if(data[0].data.round.hornys != null)
        {
            for(int i = 0; i < data[0].data.round.hornys.Count; i++)
            {
                if (data[0].data.round.hornys[i].pos == 1)
                {
                    b_value = true;
                    hline = data[0].data.round.hornys[i];
                    break;
                }
            }
        }

        if (checkbox_yangjx != null)
        {
            if (b_value)
                checkbox_yangjx.SetState(CheckBoxType.selected);
            else
                checkbox_yangjx.SetState(CheckBoxType.uncheck);
        }
        

        bool check_g = input_yangjx_gd != null && input_yangjx_gd.transform != null && input_yangjx_gd.transform.parent != null;
        bool check_h = input_yangjx_hd != null && input_yangjx_hd.transform != null && input_yangjx_hd.transform.parent != null;
        
        if (check_g)
            input_yangjx_gd.transform.parent.gameObject.SetActive(b_value);
        
        if (check_h)
            input_yangjx_hd.transform.parent.gameObject.SetActive(b_value);
        
        if (hline != null)
        {
            YJXProfileBase yjx = YJXProfileBase.Get(hline.type, hline.par_string);
            
            if(check_h)
                input_yangjx_hd.text = Mathf.RoundToInt(yjx.GetX()).ToString();
            
            if(check_g)
                input_yangjx_gd.text = Mathf.RoundToInt(yjx.GetY()).ToString();
        }
    }
    #endregion

    #region 灯光带 点光源

    void InitLightWith()
    {
        if (data == null) return;
        // Each line's mng appends to list_a and list_b, and the two counts below set the
        // checkbox's three-way state.
        List<CustomCutLineInfo> list_a = new List<CustomCutLineInfo>();
        List<CustomCutLineInfo> list_b = new List<CustomCutLineInfo>();

        for(int i = 0; i < data.Count; i++)
        {
            if (data[i] == null) continue;
            if (data[i].mng == null) continue;

            data[i].mng.CheckHaveCustomLightLDD(ref list_a, ref list_b);
        }

        CheckBoxType t = CheckBoxType.uncheck;

        // An empty list_a gives uncheck, entries in both lists give Part_of_the_selected, and
        // entries only in list_a give selected. For example, list_a with 2 entries and list_b with
        // 1 gives Part_of_the_selected.
        if (list_a.Count == 0) t = CheckBoxType.uncheck;
        else if (list_b.Count != 0) t = CheckBoxType.Part_of_the_selected;
        else t = CheckBoxType.selected;

        checkbox_dd.SetState(t);


        Color _color = Color.white;
        int _intensity = 0;
        int _range = 0;
        // GetLDDLight takes its values from the first line that has the L light. With no such
        // line, the logo gets Color.white * 0.6f, which also scales alpha, giving (0.6, 0.6, 0.6,
        // 0.6), and the editor toggle is hidden.
        if (!GetLDDLight(ref _color, ref _intensity, ref _range))
        {
            image_L_light_logo.color = Color.white * 0.6f;
            tog_L_light_editor.gameObject.SetActive(false);
            return;
        }
        image_L_light_logo.color = _color;
        tog_L_light_editor.gameObject.SetActive(true);
    }
    #endregion

    #region 格条

    /// <summary>
    /// These are the labels for the dropdown_gt options; an EdgeBarProfileType value not listed in
    /// the switch keeps the initial label.
    /// </summary>
    string GetGTName(EdgeBarProfileType t)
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
    /// This overload labels line types; any value outside the four cases falls to the default
    /// label.
    /// </summary>
    string GetGTName(Data.Common.EnumLineType t)
    {
        string s = "无";

        switch (t)
        {
            //直线
            case Data.Common.EnumLineType.straight:
                s = "直线";
                break;
            //圆弧
            case Data.Common.EnumLineType.lineopen_arc:
                s = "圆弧";
                break;
            //贝塞尔
            case Data.Common.EnumLineType.lineopen_bezier:
                s = "贝塞尔";
                break;
            //椭圆圆
            case Data.Common.EnumLineType.lineclose_ellipse:
                s = "椭圆/圆";
                break;
            
            default:
                s = "无";
                break;
        };
        
        return s;
    }
    
    
    void InitGeTiao()
    {
        if (data == null || data.Count == 0 || data[0] == null) return;
        if (data[0].data == null) return;

        // Check runs first, so a round has its ebline when its type is read below.
        Check();

        // sbt_types and the options are cleared together, so option index i and key i always refer
        // to the same entry, and repeated InitUI runs do not duplicate options.
        sbt_types.Clear();
        dropdown_gt.ClearOptions();
        
        List<string> list = new List<string>();
        
        // Enum.GetValues yields the values in ascending numeric order. list.Count before Add is
        // the new option's index, so the third value enumerated gets option 2 and key 2.
        foreach(int type in Enum.GetValues(typeof(EdgeBarProfileType))){
            
            sbt_types.Add(list.Count,type);
            string s = GetGTName((EdgeBarProfileType)type);
            
            list.Add(s);
        }
        
        dropdown_gt.AddOptions(list);


        // The option whose mapped value equals ebline.type is selected; when round or ebline is
        // missing, or no value matches, option 0 is kept.
        int _index = 0;
        if(data[0].data.round != null && data[0].data.round.ebline != null)
        {
            foreach(var kv in sbt_types)
            {
                if (kv.Value == data[0].data.round.ebline.type)
                {
                    _index = kv.Key;
                    break;
                }
            }
        }

        // This raises onValueChanged if the value changes, but OnDropdownValueChanged returns
        // early because b_init_ok is still false.
        dropdown_gt.value = _index;
        
        // Option 0 hides the width and height inputs. Any other option shows them and fills them
        // from EdgeBarProfileBase.Get for the stored type and par_string, with width taken from X
        // and height from Y.
        if(dropdown_gt.value == 0)
        {            
            input_gt_kd.transform.parent.gameObject.SetActive(false);
            input_gt_gd.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            input_gt_kd.transform.parent.gameObject.SetActive(true);
            input_gt_gd.transform.parent.gameObject.SetActive(true);
            
            EdgeBarProfileBase eb = EdgeBarProfileBase.Get((EdgeBarProfileType)data[0].data.round.ebline.type,data[0].data.round.ebline.par_string);

            input_gt_kd.text = Mathf.RoundToInt(eb.GetX()).ToString();
            input_gt_gd.text = Mathf.RoundToInt(eb.GetY()).ToString();
        }
        
        //点光源格条灯光带
        InitGTLight();
    }


    void InitGTLight()
    {
        // This mirrors InitLightWith for the gt light: a three-way checkbox state from list_a and
        // list_b, then the logo colour and editor toggle from the first line carrying the light.
        if (data == null) return;
        if (data.Count == 0) return;

        List<CustomCutLineInfo> list_a = new List<CustomCutLineInfo>();
        List<CustomCutLineInfo> list_b = new List<CustomCutLineInfo>();

        for(int i = 0; i < data.Count; i++)
        {
            if (data[i] == null) continue;
            if (data[i].mng == null) continue;

            data[i].mng.CheckHaveCustomLightEdgeBar(ref list_a, ref list_b);
        }
        
        CheckBoxType t = CheckBoxType.uncheck;

        if (list_a.Count == 0) t = CheckBoxType.uncheck;
        else if (list_b.Count != 0) t = CheckBoxType.Part_of_the_selected;
        else t = CheckBoxType.selected;

        checkbox_gt_light.SetState(t);

        
        Color _color = Color.white;
        int _intensity = 0;
        int _range = 0;
        if (!GetEdgeBarLight(ref _color, ref _intensity, ref _range))
        {
            image_gt_light_logo.color = Color.white * 0.6f;
            tog_gt_light_editor.gameObject.SetActive(false);
            return;
        }
        image_gt_light_logo.color = _color;
        tog_gt_light_editor.gameObject.SetActive(true);
    }

    #endregion

#endregion
    #region 选择框 类型 方法

    void FunActionOnChangeLineType(Data.Common.EnumLineType t)
    {
        if (!b_init_ok) return;
        if (data == null || data.Count == 0 || data[0] == null) return;
        if (data[0].data == null) return;
        // belong_ is required because it is re-initialised after the change; without it, no line
        // is changed at all.
        if (data[0].mng == null || data[0].mng.belong_ == null) return;

        for (int i = 0; i < data.Count; i++)
        {
            CustomLine2D ln = data[i];
            if (ln == null) continue;
            if (ln.mng == null) continue;
            ln.mng.ChangeLineType(t);
        }

        // NotiInitTrue is called before info.Init here, as in the gt type and size handlers; the
        // yinjx and yangjx handlers call only info.Init and Init.
        data[0].mng.belong_.info.NotiInitTrue();
        data[0].mng.belong_.info.Init();
        data[0].mng.belong_.Init();

        CallBack();        
    }

    #endregion

    #region 硬角线 方法
    void OnClcikYinJX()
    {
        if (data == null || data.Count == 0 || data[0] == null) return;
        if (data[0].mng == null || data[0].mng.belong_ == null) return;

        if (checkbox_yinjx == null) return;
        if (checkbox_yinjx.btn == null) return;
        if (input_yinjx_gd == null || input_yinjx_gd.transform == null || input_yinjx_gd.transform.parent == null) return;
        if (input_yinjx_hd == null || input_yinjx_hd.transform == null || input_yinjx_hd.transform.parent == null) return;
        
        // Click updates checkbox_yinjx.type first, and the new state then decides between
        // AddYinJiao and DeleteYinJiao for every line, so lines that started in different states
        // all end the same.
        checkbox_yinjx.Click();

        for(int i = 0; i < data.Count; i++)
        {
            if (data[i] == null || data[i].mng == null) continue;
            if (checkbox_yinjx.type == CheckBoxType.selected)
                data[i].mng.AddYinJiao();
            else
                data[i].mng.DeleteYinJiao();
        }
        data[0].mng.belong_.info.Init();
        data[0].mng.belong_.Init();

        // CallBack runs before InitUI while b_init_ok is still true; InitUI then re-reads data[0],
        // so the inputs appear or disappear with the new state.
        CallBack();
        
        InitUI();
    }

    void OnClcikYangJX()
    {
        if (data == null || data.Count == 0 || data[0] == null) return;
        if (data[0].data == null) return;
        if (data[0].mng == null || data[0].mng.belong_ == null) return;

        if (checkbox_yangjx == null) return;
        if (checkbox_yangjx.btn == null) return;
        if (input_yangjx_gd == null || input_yangjx_gd.transform == null || input_yangjx_gd.transform.parent == null) return;
        if (input_yangjx_hd == null || input_yangjx_hd.transform == null || input_yangjx_hd.transform.parent == null) return;

        // Same sequence as OnClcikYinJX, using AddYangJiao and DeleteYangJiao.
        checkbox_yangjx.Click();

        for(int i = 0; i < data.Count; i++)
        {
            if (data[i] == null || data[i].mng == null) continue;
            if (checkbox_yangjx.type == CheckBoxType.selected)
                data[i].mng.AddYangJiao();
            else
                data[i].mng.DeleteYangJiao();
        }
        
        data[0].mng.belong_.info.Init();
        data[0].mng.belong_.Init();
        
        CallBack();
        
        InitUI();
    }

    void OnInputYinJXChangeGD(string s)
    {
        // The text goes through StringHelper.SubString with 5 before the b_init_ok check and the
        // parse.
        StringHelper.SubString(ref s, 5);
        if (!b_init_ok) return;
        
        if (data == null || data.Count == 0 || data[0] == null) return;
        if (data[0].data == null) return;
        if (data[0].mng == null || data[0].mng.belong_ == null) return;

        int i = 0;
        // Empty or non-numeric text returns here with no change, and the typed text stays in the
        // field.
        if (!int.TryParse(s, out i)) return;
        // The value is clamped to 20..300: typing 5 applies 20, typing 450 applies 300, and the
        // clamped number is written back to the field at the end.
        if (i < 20) i = 20;
        if (i > 300) i = 300;
        
        for(int index = 0; index < data.Count; index++)
        {
            CustomLine2D ln = data[index];
            if (ln == null) continue;
            if (ln.mng == null) continue;
            ln.mng.ChangeYinJiaoHeight(i);
        }
        data[0].mng.belong_.info.Init();
        data[0].mng.belong_.Init();

        CallBack();

        input_yinjx_gd.text = i.ToString();
    }

    void OnInputYinJXChangeHD(string s)
    {
        StringHelper.SubString(ref s, 5);
        if (!b_init_ok) return;
        
        if (data == null || data.Count == 0 || data[0] == null) return;
        if (data[0].data == null) return;
        if (data[0].mng == null || data[0].mng.belong_ == null) return;

        int i = 0;
        if (!int.TryParse(s, out i)) return;
        if (i < 20) i = 20;
        if (i > 300) i = 300;

        for(int index = 0; index < data.Count; index++)
        {
            CustomLine2D ln = data[index];
            if (ln == null) continue;
            if (ln.mng == null) continue;
            // hd sets the width through ChangeYinJiaoWidth, with the same 20..300 clamp as the gd
            // handler.
            ln.mng.ChangeYinJiaoWidth(i);
        }
        data[0].mng.belong_.info.Init();
        data[0].mng.belong_.Init();
        
        CallBack();
        input_yinjx_hd.text = i.ToString();
    }

    void OnInputYangJXChangeGD(string s)
    {
        StringHelper.SubString(ref s, 5);
        if (!b_init_ok) return;
        
        if (data == null || data.Count == 0 || data[0] == null) return;
        if (data[0].data == null) return;
        if (data[0].mng == null || data[0].mng.belong_ == null) return;

        int i = 0;
        if (!int.TryParse(s, out i)) return;
        if (i < 20) i = 20;
        if (i > 300) i = 300;

        for(int index = 0; index < data.Count; index++)
        {
            CustomLine2D ln = data[index];
            if (ln == null) continue;
            if (ln.mng == null) continue;
            // gd sets the height of the yangjx entry on every line, clamped exactly as for yinjx.
            ln.mng.ChangeYangJiaoHeight(i);
        }
        data[0].mng.belong_.info.Init();
        data[0].mng.belong_.Init();

        CallBack();
        input_yangjx_gd.text = i.ToString();
    }

    void OnInputYangJXChangeHD(string s)
    {
        StringHelper.SubString(ref s, 5);
        if (!b_init_ok) return;
        
        if (data == null || data.Count == 0 || data[0] == null) return;
        if (data[0].data == null) return;
        if (data[0].mng == null || data[0].mng.belong_ == null) return;

        int i = 0;
        if (!int.TryParse(s, out i)) return;
        if (i < 20) i = 20;
        if (i > 300) i = 300;

        for(int index = 0; index < data.Count; index++)
        {
            CustomLine2D ln = data[index];
            if (ln == null) continue;
            if (ln.mng == null) continue;
            // hd sets the yangjx width on every line.
            ln.mng.ChangeYangJiaoWidth(i);
        }
        data[0].mng.belong_.info.Init();
        data[0].mng.belong_.Init();

        CallBack();
        input_yangjx_hd.text = i.ToString();
    }
    #endregion

    #region 格条 方法

    /// <summary>
    /// When data[0]'s round has no ebline, an empty CEdgeBar is created so that later reads of
    /// ebline.type find an object; the method works on data[0] alone.
    /// </summary>
    void Check()
    {
        if (data == null) return;

        for(int i = 0; i < data.Count; i++)
        {
            if (data[0] == null) return;
            if (data[0].data == null) return;
            if (data[0].data.round == null) return;

            if(data[0].data.round.ebline == null)
            {
                data[0].data.round.ebline = new CEdgeBar();
            }
        }
    }


    void OnDropdownValueChanged(int i)
    {
        // Check runs even during InitUI, before the b_init_ok test.
        Check();

        if (!b_init_ok) return;
        // Indices missing from sbt_types are ignored; any other index is mapped back to its
        // EdgeBarProfileType and applied to every line.
        if (!sbt_types.ContainsKey(i)) return;
        if (data == null || data.Count == 0 || data[0] == null) return;
        if (data[0].data == null) return;
        if (data[0].mng == null || data[0].mng.belong_ == null) return;

        for(int index = 0; index < data.Count; index++)
        {
            CustomLine2D ln = data[index];
            if (ln == null) continue;
            if (ln.mng == null) continue;
            ln.mng.ChangeEdgeBarType((EdgeBarProfileType)(sbt_types[i]));
        }

        data[0].mng.belong_.info.NotiInitTrue();
        data[0].mng.belong_.info.Init();
        data[0].mng.belong_.Init();

        CallBack();
    }


    void OnInputGTChangeGD(string s)
    {
        StringHelper.SubString(ref s, 5);
        Check();

        if (!b_init_ok) return;
        
        if (data == null || data.Count == 0 || data[0] == null) return;
        if (data[0].data == null) return;

        if (data[0].mng == null || data[0].mng.belong_ == null) return;
        
        int i = 0;
        if (!int.TryParse(s, out i)) return;
        // Height accepts 0, while the width handler's minimum is 1; for example, -3 applies 0 and
        // 80 applies 50.
        if (i < 0) i = 0;
        if (i > 50) i = 50;
        
        for(int index = 0; index < data.Count; index++)
        {
            CustomLine2D ln = data[index];
            if (ln == null) continue;
            if (ln.mng == null) continue;
            ln.mng.ChangeEdgeBarHight(i);
        }
        data[0].mng.belong_.info.NotiInitTrue();
        data[0].mng.belong_.info.Init();
        data[0].mng.belong_.Init();

        CallBack();
        input_gt_gd.text = i.ToString();
    }

    void OnInputGTChangeKD(string s)
    {
        StringHelper.SubString(ref s, 5);
        Check();
        
        if (!b_init_ok) return;
        
        if (data == null || data.Count == 0 || data[0] == null) return;
        if (data[0].data == null) return;
        if (data[0].mng == null || data[0].mng.belong_ == null) return;

        int i = 0;
        if (!int.TryParse(s, out i)) return;
        // Width clamps to 1..50, so typing 0 applies 1 and the field then shows 1.
        if (i < 1) i = 1;
        if (i > 50) i = 50;
        
        for(int index = 0; index < data.Count; index++)
        {
            CustomLine2D ln = data[index];
            if (ln == null) continue;
            if (ln.mng == null) continue;
            ln.mng.ChangeEdgeBarWidth(i);
        }
        
        data[0].mng.belong_.info.NotiInitTrue();
        data[0].mng.belong_.info.Init();
        data[0].mng.belong_.Init();

        CallBack();
        input_gt_kd.text = i.ToString();
    }
    #endregion

    #region 灯光带 方法(格条)
    void OnClcikCustomLightEdgeBar()
    {
        if (checkbox_gt_light == null) return;
        if (checkbox_gt_light.btn == null) return;

        checkbox_gt_light.Click();
        // When the checkbox becomes selected, the light is restored from prve_light_gt if an
        // earlier uncheck saved one; otherwise it is built from the ConstCfg gt defaults, with the
        // colour as a comma-separated string.
        if (checkbox_gt_light.type == CheckBoxType.selected)
        {
            string _color = CommColor.ColorToString(ConstCfg.default_color_gt, ',');
            int _intensity = ConstCfg.default_intensity_gt;
            int _range = ConstCfg.default_range_gt;

            if (prve_light_gt != null)
            {
                _color = prve_light_gt.color;
                _intensity = prve_light_gt.intensity;
                _range = prve_light_gt.range;
            }
            SetCustomLightEdgeBar(_color, _intensity, _range);
            // Turning both toggles off before setting tog_gt on guarantees an off-to-on change, so
            // OnClickEdgeBarLightEditor(true) runs and opens light_info bound to the gt light.
            LightIsOnFalse();
            tog_gt_light_editor.isOn = true;
        }
        else
        {
            // Before the light is cleared, the first line's current light is kept so that
            // re-checking can restore it; it is null when no line had the light.
            prve_light_gt = GetEdgeBarLight();

            SetCustomLightEdgeBar();
            tog_gt_light_editor.isOn = false;
        }

        // These guards come after the light change, so the lines are updated even without belong_,
        // but then the re-init, CallBack and InitUI are skipped.
        if (data == null || data.Count == 0 || data[0] == null) return;
        if (data[0].mng == null || data[0].mng.belong_ == null) return;
        
        data[0].mng.belong_.info.Init();
        data[0].mng.belong_.Init();
        
        
        
        CallBack();

        InitUI();
    }


    /// <summary>
    /// Applies the same light to every line that has a mng; the parameterless overload below is the
    /// one called when the checkbox is cleared.
    /// </summary>
    public void SetCustomLightEdgeBar(string _color, int _intensity, int _range)
    {
        if (data == null || data.Count == 0) return;
        
        for (int i = 0; i < data.Count; i++)
        {
            CustomLine2D ln = data[i];
            if (ln == null) continue;
            if (ln.mng == null) continue;

            ln.mng.SetCustomLightEdgeBar(_color, _intensity, _range);
        }
    }

    public void SetCustomLightEdgeBar()
    {
        if (data == null || data.Count == 0) return;

        for (int i = 0; i < data.Count; i++)
        {
            CustomLine2D ln = data[i];
            if (ln == null) continue;
            if (ln.mng == null) continue;

            ln.mng.SetCustomLightEdgeBar();
        }
    }

    /// <summary>
    /// These per-property setters are driven by light_info's delegates; they change the lines only
    /// and neither re-initialise belong_ nor notify the caller.
    /// </summary>
    public void SetCustomLightEdgeBarColor(Color _color)
    {
        if (data == null || data.Count == 0) return;
        
        for (int i = 0; i < data.Count; i++)
        {
            CustomLine2D ln = data[i];
            if (ln == null) continue;
            if (ln.mng == null) continue;

            ln.mng.SetCustomLightEdgeBarColor(_color);
        }
    }

    public void SetCustomLightEdgeBarIntensity(int _intensity)
    {
        if (data == null || data.Count == 0) return;

        for (int i = 0; i < data.Count; i++)
        {
            CustomLine2D ln = data[i];
            if (ln == null) continue;
            if (ln.mng == null) continue;

            ln.mng.SetCustomLightEdgeBarIntensity(_intensity);
        }
    }

    public void SetCustomLightEdgeBarRange(int _range)
    {
        if (data == null || data.Count == 0) return;

        for (int i = 0; i < data.Count; i++)
        {
            CustomLine2D ln = data[i];
            if (ln == null) continue;
            if (ln.mng == null) continue;

            ln.mng.SetCustomLightEdgeBarRange(_range);
        }
    }

    void OnClickEdgeBarLightEditor(bool b)
    {
        if(b == false)
        {
            light_info.Hide(2);
            return;
        }

        // All six delegates are reassigned on every open because light_info is shared with the L
        // light editor. The live variants refresh the panel with InitUI, and the Close variants
        // notify the caller through CallBack.
        light_info.ActionOnChangeColor = (Color c) =>
        {
            SetCustomLightEdgeBarColor(c);
            InitUI();
        };
        light_info.ActionOnChangeIntensity = (int v) =>
        {
            SetCustomLightEdgeBarIntensity(v);
            InitUI();
        };
        light_info.ActionOnChangeRange = (int v) =>
        {

            SetCustomLightEdgeBarRange(v);
            InitUI();
        };
        light_info.ActionOnChangeColorClose = (Color c) =>
        {
            SetCustomLightEdgeBarColor(c);
            CallBack();
        };

        light_info.ActionOnChangeIntensityClose = (int v) =>
        {
            SetCustomLightEdgeBarIntensity(v);
            CallBack();
        };

        light_info.ActionOnChangeRangeClose = (int v) =>
        {
            SetCustomLightEdgeBarRange(v);
            CallBack();
        };
        // When no line has the gt light, GetEdgeBarLight returns false and the editor opens with
        // white, 0 and 0.
        Color _color = Color.white;
        int _intensity = 0;
        int _range = 0;
        GetEdgeBarLight(ref _color, ref _intensity, ref _range);
        light_info.Show(UILightType.edgeBar, _color, _intensity, _range);
    }

    /// <summary>
    /// Values come from the first line whose mng reports the gt light, with the ConstCfg defaults
    /// passed to the getters; the ref values are left untouched when the method returns false.
    /// </summary>
    bool GetEdgeBarLight(ref Color _color, ref int _intensity, ref int _range)
    {
        if (data == null || data.Count == 0) return false;

        for (int i = 0; i < data.Count; i++)
        {
            CustomLine2D ln = data[i];
            if (ln == null) continue;
            if (ln.mng == null) continue;

            if (ln.mng.CheckHaveCustomLightEdgeBar())
            {
                _color = ln.mng.GetCustomLightEdgeBarColor(ConstCfg.default_color_gt);
                _intensity = ln.mng.GetCustomLightEdgeBarIntensity(ConstCfg.default_intensity_gt);
                _range = ln.mng.GetCustomLightEdgeBarRange(ConstCfg.default_range_gt);
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// This holds the light saved by the last uncheck of checkbox_gt_light; Show, Init and Hide do
    /// not reset it, so it carries over to later selections.
    /// </summary>
    private ModelClass.LightZALREREN prve_light_gt = null;

    /// <summary>
    /// Returns the light object of the first line that has the gt light, or null.
    /// </summary>
    ModelClass.LightZALREREN GetEdgeBarLight()
    {
        if (data == null || data.Count == 0) return null;

        for (int i = 0; i < data.Count; i++)
        {
            CustomLine2D ln = data[i];
            if (ln == null) continue;
            if (ln.mng == null) continue;

            if (ln.mng.CheckHaveCustomLightEdgeBar())
            {
                return ln.mng.GetCustomLightEdgeBar();
            }
        }
        return null;
    }
    #endregion


#region 灯光带 方法(L灯带)
    void OnClcikDD()
    {
        if (checkbox_dd == null) return;
        if (checkbox_dd.btn == null) return;

        // Same sequence as OnClcikCustomLightEdgeBar, but for the L light, using prve_light_LDD
        // and the ConstCfg L defaults.
        checkbox_dd.Click();

        if (checkbox_dd.type == CheckBoxType.selected)
        {
            string _color = CommColor.ColorToString(ConstCfg.default_color_L, ',');
            int _intensity = ConstCfg.default_intensity_L;
            int _range = ConstCfg.default_range_L;

            if(prve_light_LDD != null)
            {
                _color = prve_light_LDD.color;
                _intensity = prve_light_LDD.intensity;
                _range = prve_light_LDD.range;
            }
            SetCustomLightLDD(_color, _intensity, _range);
            LightIsOnFalse();
            // tog_L must pass from off to on so that OnClickLDDLightEditor(true) opens light_info
            // for the L light; LightIsOnFalse also closes the gt editor if it was open.
            tog_L_light_editor.isOn = true;
        }
        else
        {
            prve_light_LDD = GetLDDLight();

            SetCustomLightLDD();
            tog_L_light_editor.isOn = false;
        }

        if (data == null || data.Count == 0 || data[0] == null) return;
        if (data[0].mng == null || data[0].mng.belong_ == null) return;
        data[0].mng.belong_.info.Init();
        data[0].mng.belong_.Init();

        CallBack();

        InitUI();
    }


    /// <summary>
    /// Applies one L light to every line with a mng; the parameterless overload is used when
    /// checkbox_dd is cleared.
    /// </summary>
    public void SetCustomLightLDD(string _color, int _intensity, int _range)
    {
        if (data == null || data.Count == 0) return;

        for (int i = 0; i < data.Count; i++)
        {
            CustomLine2D ln = data[i];
            if (ln == null) continue;
            if (ln.mng == null) continue;

            ln.mng.SetCustomLightLDD(_color, _intensity, _range);
        }
    }
    public void SetCustomLightLDD()
    {
        if (data == null || data.Count == 0) return;

        for (int i = 0; i < data.Count; i++)
        {
            CustomLine2D ln = data[i];
            if (ln == null) continue;
            if (ln.mng == null) continue;

            ln.mng.SetCustomLightLDD();
        }
    }
    public void SetCustomLightLDDColor(UnityEngine.Color _color)
    {
        if (data == null || data.Count == 0) return;

        for (int i = 0; i < data.Count; i++)
        {
            CustomLine2D ln = data[i];
            if (ln == null) continue;
            if (ln.mng == null) continue;

            ln.mng.SetCustomLightLDDColor(_color);
        }
    }

    public void SetCustomLightLDDIntensity(int _intensity)
    {
        if (data == null || data.Count == 0) return;

        for (int i = 0; i < data.Count; i++)
        {
            CustomLine2D ln = data[i];
            if (ln == null) continue;
            if (ln.mng == null) continue;

            ln.mng.SetCustomLightLDDIntensity(_intensity);
        }
    }

    public void SetCustomLightLDDRange(int _range)
    {
        if (data == null || data.Count == 0) return;

        for (int i = 0; i < data.Count; i++)
        {
            CustomLine2D ln = data[i];
            if (ln == null) continue;
            if (ln.mng == null) continue;

            ln.mng.SetCustomLightLDDRange(_range);
        }
    }

    void OnClickLDDLightEditor(bool b)
    {
        if (b == false)
        {
            // Hide(1) pairs with this toggle, and Hide(2) with the gt toggle.
            light_info.Hide(1);
            return;
        }

        light_info.ActionOnChangeColor = (Color c) =>
        {
            SetCustomLightLDDColor(c);
            InitUI();
        };
        
        light_info.ActionOnChangeIntensity = (int v) =>
        {
            SetCustomLightLDDIntensity(v);
            InitUI();
        };

        light_info.ActionOnChangeRange = (int v) =>
        {
            SetCustomLightLDDRange(v);
            InitUI();
        };

        light_info.ActionOnChangeColorClose = (Color c) =>
        {
            SetCustomLightLDDColor(c);
            CallBack();
        };

        light_info.ActionOnChangeIntensityClose = (int v) =>
        {
            SetCustomLightLDDIntensity(v);
            CallBack();
        };

        light_info.ActionOnChangeRangeClose = (int v) =>
        {
            SetCustomLightLDDRange(v);
            CallBack();
        };

        Color _color = Color.white;
        int _intensity = 0;
        int _range = 0;
        GetLDDLight(ref _color, ref _intensity, ref _range);
        // UILightType.normal_Led opens the shared editor in its L light mode, while the gt editor
        // uses UILightType.edgeBar.
        light_info.Show(UILightType.normal_Led, _color, _intensity, _range);
    }

    /// <summary>
    /// Values come from the first line whose mng reports the L light; on false, the ref values stay
    /// as passed.
    /// </summary>
    bool GetLDDLight(ref Color _color, ref int _intensity, ref int _range)
    {
        if (data == null || data.Count == 0) return false;

        for (int i = 0; i < data.Count; i++)
        {
            CustomLine2D ln = data[i];
            if (ln == null) continue;
            if (ln.mng == null) continue;

            if (ln.mng.CheckHaveCustomLightLDD())
            {
                _color = ln.mng.GetCustomLightLDDColor(ConstCfg.default_color_L);
                _intensity = ln.mng.GetCustomLightLDDIntensity(ConstCfg.default_intensity_L);
                _range = ln.mng.GetCustomLightLDDRange(ConstCfg.default_range_L);
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// This holds the L light saved by the last uncheck of checkbox_dd, and it also survives later
    /// Show calls.
    /// </summary>
    private ModelClass.LightZALREREN prve_light_LDD = null;
    ModelClass.LightZALREREN GetLDDLight()
    {
        if (data == null || data.Count == 0) return null;

        for (int i = 0; i < data.Count; i++)
        {
            CustomLine2D ln = data[i];
            if (ln == null) continue;
            if (ln.mng == null) continue;

            if (ln.mng.CheckHaveCustomLightLDD())
            {
                return ln.mng.GetCustomLightLDD();
            }
        }
        return null;
    }
#endregion

#region 界面显示处理
    void RefreshLightGroup_LDD()
    {
        bool b = false;
        if(data != null)
        {
            for(int i = 0; i < data.Count; i++)
            {
                CustomLine2D ln = data[i];
                if (ln == null) continue;
                if (ln.mng == null) continue;
                // A line counts when its info.d_offset is non-zero, and the first such line ends
                // the scan.
                if (ln.mng.info.d_offset == 0) continue;

                b = true;
                break;
            }
        }
        
        if (b)
        {
            obj_LDD_light.gameObject.SetActive(true);
        }
        else
        {
            // Hiding the block also turns tog_L off, which closes light_info through
            // OnClickLDDLightEditor if it was open.
            obj_LDD_light.gameObject.SetActive(false);
            tog_L_light_editor.isOn = false;
        }
        // The layout is rebuilt right away so rect_group's size reflects the shown or hidden block
        // in this frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect_group);
    }
    
    void RefreshLightGroup_GT()
    {
        bool b = false;
        if(data != null)
        {
            for(int i = 0; i < data.Count; i++)
            {
                CustomLine2D ln = data[i];
                if (ln == null) continue;
                if (ln.mng == null) continue;

                // Here a line counts when its info passes CheckEdgebar, and a line whose info is
                // null is skipped.
                if (ln.mng.info != null && ln.mng.info.CheckEdgebar())
                {
                    b = true;
                    break;
                }
            }
        }
        
        if (b)
        {
            obj_gt_light.gameObject.SetActive(true);
        }
        else
        {
            obj_gt_light.gameObject.SetActive(false);
            tog_gt_light_editor.isOn = false;
        }
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect_group);
    }
#endregion

#region 回调
    void CallBack()
    {
        // Notifications are dropped while b_init_ok is false and when no callback is set, as after
        // Hide.
        if (!b_init_ok) return;
        
        if (ActionOnChange != null) ActionOnChange();
    }
    #endregion
    /// <summary>
    /// Maps each dropdown option index to an EdgeBarProfileType integer value; InitGeTiao fills it
    /// and OnDropdownValueChanged reads it, so key 0 holds the first value enumerated.
    /// </summary>
    Dictionary<int, int> sbt_types = new Dictionary<int, int>();
}
