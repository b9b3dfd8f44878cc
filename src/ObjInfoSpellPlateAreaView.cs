/*
 * Fills a property panel from a list of selected spell-plate areas and turns the user's edits back
 * into editor actions. Show stores the selection, and each show runs InitUI. InitUI reads most
 * values from the first area, checks every area where a mixed state matters (lights, trim, closed
 * outlines), and decides which rows are visible. Each change handler sends one EditorActionType
 * with its values through the inherited ActionChangeData. The b_init_ok flag is cleared during a
 * refresh and on hide. Fill-way parameter rows come from a pool, and the two light-editor
 * delegates are cleared on every hide.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Data.Common;
using Data.SpellPlate;
using ModelClass;
using CommFun;
using GLDraw;

public class ObjInfoSpellPlateAreaView : ObjInfoBaseView
{
    /// <summary>
    /// Set by the host to open the area light editor. It is called with the light's color,
    /// intensity and range, a callback that receives each picked color, and a callback run when the
    /// editor closes. OnHideDo clears it, so the host must set it again after each show.
    /// </summary>
    public Action<Color, int, int, Action<Color>, Action> CallOpenLightSubWindowMeshPlane;
    /// <summary>
    /// Same shape as the plane-light delegate, but used for the trim light of the first selected
    /// area.
    /// </summary>
    public Action<Color, int, int, Action<Color>, Action> CallOpenLightSubWindowMeshGT;
    [SerializeField] protected InputField input_thick;
    [SerializeField] protected InputField input_sag_forward;
    [SerializeField] protected InputField input_sag_back;
    [SerializeField] protected UICheckBox check_light;
    [SerializeField] protected Image image_light;
    [SerializeField] protected Toggle tog_light_editor;
    [SerializeField] protected UICheckBox check_door;//是否是门洞
    [SerializeField] protected UIEditorSpellOpenDoorGroup open_door_type_group;//门洞方式
    [SerializeField] protected UIEditorSpellPlateAreaFillGroup fill_group;
    [SerializeField] protected UIEditorLineTypeGroup line_type_group;
    [SerializeField] protected UIEditorLineParameterGroup line_parameter_group;
    [SerializeField] protected UIEditorChamTypeGroup cham_type_group;
    [SerializeField] protected UIEditorChamParameterGroup cham_parameter_group;
    /// <summary>
    /// Template row that GetParameterItem clones whenever the pool is empty.
    /// </summary>
    [SerializeField] private UIInputParameter inputpar;
    /// <summary>
    /// Rows now shown for the fill-way parameters of the first area.
    /// </summary>
    List<UIInputParameter> inputpar_lists = new List<UIInputParameter>();
    /// <summary>
    /// Hidden rows kept for reuse. ClearParameter adds rows here and GetParameterItem takes them
    /// from the front.
    /// </summary>
    List<UIInputParameter> inputpar_pools = new List<UIInputParameter>();
    Dictionary<int, int> sbt_types = new Dictionary<int, int>();
    [SerializeField] protected InputField input_fillway_rotate;
    [SerializeField] protected Button btn_use_pingban;
    //格条
    [SerializeField] private UICheckBox checkbox_gt;           //格条有无开关
    [SerializeField] private UICheckBox checkbox_gt_light;     //格条射灯开关
    [SerializeField] private Image image_gt_light_logo;            //得到射灯当前颜色
    [SerializeField] private Toggle tog_gt_light_editor;           //打开射灯编辑器
    [SerializeField] private InputField input_gt_kd;               // 格条截面宽度
    [SerializeField] private InputField input_gt_gd;               // 格条截面高度

    #region
    /// <summary>
    /// Current selection, kept by reference and read again on every refresh. Null entries are
    /// skipped, and a null or empty list leaves the plate rows as they were.
    /// </summary>
    List<IGLDrawObjChooseInfoSpellPlateAre> data;
    /// <summary>
    /// Sag offsets of the first area, copied during the plane refresh into the two sag inputs.
    /// </summary>
    private int offset_forward;
    private int offset_back;
    #endregion
    #region
    /// <summary>
    /// Listeners are wired here once, not on each show, so none is added twice.
    /// </summary>
    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
        InitEvent();
    }
    protected override void OnShowDo()
    {
        base.OnShowDo();
        InitUI();
    }
    /// <summary>
    /// Switching the toggle off raises its onValueChanged with false, and OnClickPlaneLightEditor
    /// returns at once for false.
    /// </summary>
    protected override void OnHideDo()
    {
        base.OnHideDo();
        b_init_ok = false;
        CallOpenLightSubWindowMeshPlane = null;
        CallOpenLightSubWindowMeshGT = null;
        tog_light_editor.isOn = false;
    }
    #endregion
    public void Show(List<IGLDrawObjChooseInfoSpellPlateAre> data)
    {
        this.data = data;
        Show();
    }
    #region InitUI
    /// <summary>
    /// The flag stays false for the whole refresh, so handlers that check it drop events raised
    /// while widgets are filled. It becomes true only after InitSize, once every group's visibility
    /// is settled.
    /// </summary>
    private void InitUI()
    {
        b_init_ok = false;
        InitUIPlate();
        InitUILineType();
        InitUILineParameter();
        InitUIChamType();
        InitUIGT();
        InitSize();
        b_init_ok = true;
    }
    /// <summary>
    /// Clears the old parameter rows, then picks the plane or custom layout from the first area's
    /// fill-way type, then sets up the door rows.
    /// </summary>
    private void InitUIPlate()
    {
        if (data == null || data.Count == 0)
        {
            return;
        }
        IGLDrawObjChooseInfoSpellPlateAre first = data[0];
        if (first == null)
        {
            return;
        }
        ClearParameter(first);

        // Any fill-way value other than plane goes to the custom layout.
        CSpellPlateAreaFillWayType FillWayType = (CSpellPlateAreaFillWayType)first.GetFillWayType();
        if (FillWayType == CSpellPlateAreaFillWayType.plane)
        {
            InitUIPlane(first);
        }
        else
        {
            InitUICustom(first);
        }
        InitUIPlateAreaAttribute(first);
    }

    /// <summary>
    /// Plane layout hides the rotate input and the pingban button. With no fill it also hides the
    /// thickness, sag and light rows.
    /// </summary>
    private void InitUIPlane(IGLDrawObjChooseInfoSpellPlateAre first)
    {
        if (first == null)
        {
            return;
        }
        ((RectTransform)((RectTransform)input_fillway_rotate.transform).parent).gameObject.SetActive(false);
        btn_use_pingban.gameObject.SetActive(false);
        CSpellPlateAreaFillType FillType = first.GetFillType();
        fill_group.Init(FillType);
        if (FillType == CSpellPlateAreaFillType.e_fill_not)
        {
            ((RectTransform)((RectTransform)input_thick.transform).parent).gameObject.SetActive(false);
            ((RectTransform)((RectTransform)input_sag_forward.transform).parent).gameObject.SetActive(false);
            ((RectTransform)((RectTransform)input_sag_back.transform).parent).gameObject.SetActive(false);
            ((RectTransform)((RectTransform)check_light.transform).parent).gameObject.SetActive(false);
        }
        else
        {
            offset_forward = first.GetPlateOffsetForward();
            offset_back = first.GetPlateOffsetBack();
            bool have = false;
            bool no = false;
            // The light box is selected only when every non-null area has a light. Example: areas
            // A and C have lights and B has none, so have and no are both true and the box shows
            // unchecked, not partly selected. When all areas are lit, the swatch keeps the color
            // of the last area in the list.
            for (int i = 0; i < data.Count; i++)
            {
                if (data[i] != null)
                {
                    LightZALREREN custom_light = data[i].GetCustomLight();
                    if (custom_light != null)
                    {
                        have = true;
                        image_light.color = CommColor.StringToColor(custom_light.color);
                    }
                    else
                    {
                        no = true;
                    }
                }
            }
            CheckBoxType type = CheckBoxType.uncheck;
            if (have && !no)
            {
                type = CheckBoxType.selected;
                tog_light_editor.gameObject.SetActive(true);
            }
            else
            {
                type = CheckBoxType.uncheck;
                // Dimmed white (0.6 on every channel, alpha included) marks that no light is
                // shared. The editor toggle is then hidden and switched off.
                image_light.color = Color.white * 0.6f;
                tog_light_editor.gameObject.SetActive(false);
                tog_light_editor.isOn = false;
            }

            // Thickness is taken from the first area only; the other selected areas are not
            // compared.
            input_thick.text = first.GetPlateAllThick().ToString();
            ((RectTransform)((RectTransform)input_thick.transform).parent).gameObject.SetActive(true);
            input_sag_forward.text = offset_forward.ToString();
            input_sag_back.text = offset_back.ToString();
            check_light.Init(type);
            ((RectTransform)((RectTransform)input_sag_forward.transform).parent).gameObject.SetActive(true);
            ((RectTransform)((RectTransform)input_sag_back.transform).parent).gameObject.SetActive(true);
            ((RectTransform)((RectTransform)check_light.transform).parent).gameObject.SetActive(true);
        }


    }

    /// <summary>
    /// Custom layout always hides the sag and thickness rows. The rotate, light and pingban rows
    /// appear only when there is a fill.
    /// </summary>
    private void InitUICustom(IGLDrawObjChooseInfoSpellPlateAre first)
    {
        if (first == null)
        {
            return;
        }
        ((RectTransform)((RectTransform)input_sag_forward.transform).parent).gameObject.SetActive(false);
        ((RectTransform)((RectTransform)input_sag_back.transform).parent).gameObject.SetActive(false);
        ((RectTransform)((RectTransform)input_thick.transform).parent).gameObject.SetActive(false);

        CSpellPlateAreaFillType FillType = first.GetFillType();
        fill_group.Init(FillType);
        if (FillType == CSpellPlateAreaFillType.e_fill_not)
        {
            ((RectTransform)((RectTransform)input_fillway_rotate.transform).parent).gameObject.SetActive(false);
            ((RectTransform)((RectTransform)check_light.transform).parent).gameObject.SetActive(false);
            btn_use_pingban.gameObject.SetActive(false);
        }
        else
        {
            btn_use_pingban.gameObject.SetActive(true);
            bool have = false;
            bool no = false;
            for (int i = 0; i < data.Count; i++)
            {
                if (data[i] != null)
                {
                    LightZALREREN custom_light = data[i].GetCustomLight();
                    if (custom_light != null)
                    {
                        have = true;
                        image_light.color = CommColor.StringToColor(custom_light.color);
                    }
                    else
                    {
                        no = true;
                    }
                }
            }
            CheckBoxType type = CheckBoxType.uncheck;
            if (have && !no)
            {
                type = CheckBoxType.selected;
                tog_light_editor.gameObject.SetActive(true);
            }
            else
            {
                type = CheckBoxType.uncheck;
                image_light.color = Color.white * 0.6f;
                tog_light_editor.gameObject.SetActive(false);
                tog_light_editor.isOn = false;
            }

            check_light.Init(type);
            ((RectTransform)((RectTransform)check_light.transform).parent).gameObject.SetActive(true);
            ((RectTransform)((RectTransform)input_fillway_rotate.transform).parent).gameObject.SetActive(true);
            input_fillway_rotate.text = first.GetFillWayRotate().ToString();
        }
        // Parameter rows are built whether or not there is a fill: one row per entry of the
        // profile's parameter dictionary. Each row is opened with the key twice and the integer
        // value as text.
        GratingProfileBase profile_temp = GratingProfileBase.Get(first.GetFillWayType(), first.GetFillWayParString(), 0, 0);
        foreach (var item in profile_temp.GetParameterDic())
        {
            string key = item.Key;
            int value = item.Value;
            UIInputParameter itempar = GetParameterItem();
            itempar.Open(key, key, value.ToString());
            inputpar_lists.Add(itempar);
        }
    }

    /// <summary>
    /// Hides each shown row, returns it to the pool and empties the shown list, so a refresh starts
    /// with no parameter rows.
    /// </summary>
    private void ClearParameter(IGLDrawObjChooseInfoSpellPlateAre first)
    {
        for (int i = 0; i < inputpar_lists.Count; i++)
        {
            if (inputpar_lists[i] == null)
            {
                continue;
            }
            inputpar_lists[i].Hide();
            inputpar_pools.Add(inputpar_lists[i]);
        }
        inputpar_lists.Clear();
    }
    /// <summary>
    /// Reuses the oldest pooled row first. A new row is cloned only when the pool is empty.
    /// </summary>
    private UIInputParameter GetParameterItem()
    {
        if (inputpar_pools.Count > 0)
        {
            UIInputParameter temp = inputpar_pools[0];
            inputpar_pools.RemoveAt(0);
            return temp;
        }
        UIInputParameter tempinput = Instantiate(inputpar.gameObject).GetComponent<UIInputParameter>();
        // The end-edit handler is attached once, at creation. Pooled rows keep it, so a reused row
        // reports to FunInputParameter without being wired again.
        tempinput.ActionChangeEnd = FunInputParameter;
        // worldPositionStays is true, so the next line resets the scale to keep the clone at unit
        // size under the template's parent.
        tempinput.transform.SetParent(inputpar.transform.parent, true);
        tempinput.transform.localScale = Vector3.one;
        return tempinput;
    }

    /// <summary>
    /// 开始连接方式
    /// </summary>
    private void InitUILineType()
    {
        // Edge joins apply only when every non-null area is closed; one open area hides the group.
        // Values come from data[0]; FindChoose puts no null entry in the list.
        line_type_group.gameObject.SetActive(false);
        if (data == null || data.Count == 0)
        {
            return;
        }
        for (int i = 0; i < data.Count; i++)
        {
            if (data[i] != null)
            {
                if (!data[i].CheckIsCloseAre())
                {
                    return;
                }
            }
        }
        line_type_group.gameObject.SetActive(true);
        EnumLineType type = data[0].GetLineCloseType();
        line_type_group.Init(type);
    }
    /// <summary>
    /// 开始连接方式参数
    /// </summary>
    private void InitUILineParameter()
    {
        // Hidden first, so it stays hidden for empty data, for any open area, or when the first
        // area has no line-close data.
        line_parameter_group.gameObject.SetActive(false);
        if (data == null || data.Count == 0)
        {
            return;
        }
        for (int i = 0; i < data.Count; i++)
        {
            if (data[i] != null)
            {
                if (!data[i].CheckIsCloseAre())
                {
                    return;
                }
            }
        }
        LineClose line_close = data[0].GetLineClose();
        if (line_close != null)
        {
            line_parameter_group.gameObject.SetActive(true);
            line_parameter_group.Init(line_close);
        }
    }

    /// <summary>
    /// 是否是门洞
    /// </summary>
    /// <param name="first"></param>
    private void InitUIPlateAreaAttribute(IGLDrawObjChooseInfoSpellPlateAre first)
    {
        // With no fill, the door checkbox and the door type group are both hidden. Otherwise the
        // door type group shows only when the first area is marked as a door.
        if (first == null)
        {
            return;
        }
        if (first.GetFillType() == CSpellPlateAreaFillType.e_fill_not)
        {
            ((RectTransform)((RectTransform)check_door.transform).parent).gameObject.SetActive(false);
            open_door_type_group.gameObject.SetActive(false);
            return;
        }
        ((RectTransform)((RectTransform)check_door.transform).parent).gameObject.SetActive(true);
        SpellPlateAreaAttributeType attr = first.GetSpellPlateAreaAttributeType();
        bool isdoor = attr == SpellPlateAreaAttributeType.e_door;
        check_door.Init(isdoor ? CheckBoxType.selected : CheckBoxType.uncheck);
        if (isdoor)
        {
            SpellOpenDoorFunTypeTemp temp = first.GetSpellOpenDoorFunType();
            open_door_type_group.Init(temp);
            open_door_type_group.gameObject.SetActive(true);
        }
        else
        {
            open_door_type_group.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Chamfer rows are the opposite of the line-join rows: they show only when no non-null area is
    /// closed. Both groups start hidden for every early return.
    /// </summary>
    private void InitUIChamType()
    {
        cham_type_group.gameObject.SetActive(false);
        cham_parameter_group.gameObject.SetActive(false);
        if (data == null || data.Count == 0)
        {
            return;
        }
        for (int i = 0; i < data.Count; i++)
        {
            if (data[i] != null)
            {
                if (data[i].CheckIsCloseAre())
                {
                    return;
                }
            }
        }
        // Gathers the point-cut entries of all areas, skipping nulls and entries already gathered.
        // Only the first gathered entry drives the UI.
        List<SpellPlatePointCutInfo> infolist = new List<SpellPlatePointCutInfo>();
        for (int i = 0; i < data.Count; i++)
        {
            if (data[i] != null)
            {
                List<SpellPlatePointCutInfo> point_info_list = data[i].GetSpellPlatePointCutInfo();
                if (point_info_list == null || point_info_list.Count == 0)
                {
                    continue;
                }
                for (int j = 0; j < point_info_list.Count; j++)
                {
                    if (point_info_list[j] == null)
                    {
                        continue;
                    }
                    if (infolist.Contains(point_info_list[j]))
                    {
                        continue;
                    }
                    infolist.Add(point_info_list[j]);
                }
            }
        }
        if (infolist.Count == 0)
        {
            return;
        }
        SpellPlatePointCutInfo info = infolist[0];
        if (info == null)
        {
            return;
        }
        // A none entry shows the type group set to none and keeps the parameter group hidden.
        if (info.ICheckIsNone())
        {
            cham_type_group.Init(ChamferingType.none);
            cham_type_group.gameObject.SetActive(true);
            cham_parameter_group.gameObject.SetActive(false);
            return;
        }
        cham_type_group.Init(info.IGetChamType());
        cham_type_group.gameObject.SetActive(true);
        cham_parameter_group.Init(info);
        cham_parameter_group.gameObject.SetActive(true);
    }

    #region GT

    /// <summary>通过格条类型获取中文名。</summary>
    private string GetGTName(EdgeBarProfileType t)
    {
        // Types not listed in the switch keep this default, the same label as none.
        string temp = "无";
        switch (t)
        {
            case EdgeBarProfileType.none: temp = "无"; break;
            case EdgeBarProfileType.e_default: temp = "默认"; break;
            case EdgeBarProfileType.e_type_rect_tu: temp = "凸"; break;
            case EdgeBarProfileType.e_type_rect_ao: temp = "凹"; break;
            case EdgeBarProfileType.v_type: temp = "V型槽"; break;
            case EdgeBarProfileType.v_r_type: temp = "V_R型槽"; break;
        }
        return temp;
    }


    /// <summary> 设置UICheckBox。</summary>
    static void SetUICheckBox(UICheckBox target, bool have, bool no)
    {
        // Maps a have/no pair to a three-state box. No area has it gives uncheck; some have it and
        // some lack it gives Part_of_the_selected; all have it gives selected. A null target is
        // ignored.
        if (target == null)
        {
            return;
        }
        CheckBoxType type = CheckBoxType.uncheck;
        if (have == false)
        {
            type = CheckBoxType.uncheck;
        }
        else
        {
            if (no == true)
            {
                type = CheckBoxType.Part_of_the_selected;
            }
            else
            {
                type = CheckBoxType.selected;
            }
        }
        target.SetState(type);
    }
    /// <summary>初始化UI格条。</summary>
    private void InitUIGT()
    {
        // Trim presence is checked over every non-null area, but the sizes come from the first
        // area only.
        if (data == null || data.Count == 0)
        {
            return;
        }
        IGLDrawObjChooseInfoSpellPlateAre first = data[0];
        if (first == null)
        {
            return;
        }
        bool have = false;
        bool no = false;
        for (int i = 0; i < data.Count; i++)
        {
            if (data[i] != null)
            {
                if (data[i].GetGTType() != EdgeBarProfileType.none)
                {
                    have = true;
                }
                else
                {
                    no = true;
                }
            }
        }
        SetUICheckBox(checkbox_gt, have, no);
        //刷新：参数、勾勾rect

        if (have == false)
        {
            ((RectTransform)((RectTransform)checkbox_gt_light.transform).parent).gameObject.SetActive(false);
            ((RectTransform)((RectTransform)input_gt_kd.transform).parent).gameObject.SetActive(false);
            ((RectTransform)((RectTransform)input_gt_gd.transform).parent).gameObject.SetActive(false);
        }
        else
        {
            ((RectTransform)((RectTransform)checkbox_gt_light.transform).parent).gameObject.SetActive(true);
            ((RectTransform)((RectTransform)input_gt_kd.transform).parent).gameObject.SetActive(true);
            ((RectTransform)((RectTransform)input_gt_gd.transform).parent).gameObject.SetActive(true);
            // The first area's profile width and height are rounded to whole numbers for the
            // inputs. Mathf.RoundToInt rounds halves to even, so 12.5 shows as 12 and 13.5 as 14.
            EdgeBarProfileBase cur = EdgeBarProfileBase.Get(first.GetGTType(), first.GetGTString());
            input_gt_kd.text = Mathf.RoundToInt(cur.GetX()).ToString();
            input_gt_gd.text = Mathf.RoundToInt(cur.GetY()).ToString();

            //刷新：射灯
            IGLDrawObjChooseInfoSpellPlateAre havelight = null;
            // The have and no flags are reused here, so they are reset before the trim lights are
            // checked.
            have = false;
            no = false;
            for (int i = 0; i < data.Count; i++)
            {
                if (data[i] != null)
                {
                    // CheckHaveCustomLight tells whether the trim has the light that
                    // GetGTCustomLight returns; the swatch takes the color of the first lit area.
                    bool current = data[i].CheckHaveCustomLight();
                    if (current && havelight == null)
                    {
                        havelight = data[i];
                    }
                    if (current)
                    {
                        have = true;
                    }
                    else
                    {
                        no = true;
                    }
                }
            }
            SetUICheckBox(checkbox_gt_light, have, no);
            if (havelight != null)
            {
                Color color = Color.white;
                LightZALREREN current = havelight.GetGTCustomLight();
                if (current != null)
                {
                    color = CommColor.StringToColor(current.color);
                    int inten = current.intensity;
                    int range = current.range;
                }
                image_gt_light_logo.color = color;
                tog_gt_light_editor.gameObject.SetActive(true);
            }
            else
            {
                // Same dimmed white as the plane light when no selected area has a trim light.
                image_gt_light_logo.color = Color.white * 0.6f;
                tog_gt_light_editor.gameObject.SetActive(false);
            }
        }


    }
    #endregion
    #endregion
    /// <summary>
    /// The fill type group and the line type group both route to methods named
    /// FunActionOnChangeType; the delegate's parameter type picks the overload. The line and
    /// chamfer parameter groups pass their actions through ActionChangeData unchanged.
    /// </summary>
    private void InitEvent()
    {
        input_sag_forward.onEndEdit.AddListener(OnInputOffsetForwardChange);
        input_sag_back.onEndEdit.AddListener(OnInputOffsetBackChange);
        fill_group.ActionOnChangeType = FunActionOnChangeType;
        check_light.ActionClick = OnChangeCustomLight;
        tog_light_editor.onValueChanged.AddListener(OnClickPlaneLightEditor);

        line_type_group.ActionOnChangeType = FunActionOnChangeType;
        line_parameter_group.ActionChangeData = delegate (EditorActionType a, List<object> b)
        {
            ActionChangeData?.Invoke(a, b);
        };

        cham_type_group.ActionOnChangeType = FunActionOnChangeChamType;
        cham_parameter_group.ActionChangeData = delegate (EditorActionType a, List<object> b)
        {
            ActionChangeData?.Invoke(a, b);
        };

        input_fillway_rotate.onEndEdit.AddListener(OnInputFillWayRotateChange);

        btn_use_pingban.onClick.AddListener(OnClickUsePingBan);

        input_thick.onEndEdit.AddListener(OnInputPlateAllThickChange);

        check_door.ActionClick = OnChangeIsDoor;
        open_door_type_group.ActionOnChangeType = FunActionOnChangeOpenDoorType;

        //格条
        checkbox_gt.btn.onClick.AddListener(OnClcikGTHaveNone);
        input_gt_kd.onEndEdit.AddListener(OnInputGTChangeKD);
        input_gt_gd.onEndEdit.AddListener(OnInputGTChangeGD);
        checkbox_gt_light.btn.onClick.AddListener(OnClcikOpenCloseLightGT);
        tog_gt_light_editor.onValueChanged.AddListener(OnClickLightEditorGT);
    }

    #region gt
    /// <summary>
    /// The raw text is sent; parsing is left to the receiver.
    /// </summary>
    private void OnInputGTChangeGD(string s)
    {
        if (b_init_ok == false)
        {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.e_common_gt_height_string, new List<object> { s });
    }

    private void OnInputGTChangeKD(string s)
    {
        if (b_init_ok == false)
        {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.e_common_gt_width_string, new List<object> { s });
    }

    /// <summary>
    /// Click flips the box before it is read. The action carries the new on/off state, then true.
    /// Any state other than selected, including partial, sends false.
    /// </summary>
    private void OnClcikOpenCloseLightGT()
    {
        if (b_init_ok == false)
        {
            return;
        }
        checkbox_gt_light.Click();

        if (checkbox_gt_light.type == CheckBoxType.selected)
        {
            ActionChangeData?.Invoke(EditorActionType.e_common_customlight_gt_state_bool_bool, new List<object>() { true, true });
        }
        else
        {
            ActionChangeData?.Invoke(EditorActionType.e_common_customlight_gt_state_bool_bool, new List<object>() { false, true });
        }
    }

    /// <summary>
    /// Selected sends the int 2 as the trim type and any other state sends 0.
    /// </summary>
    private void OnClcikGTHaveNone()
    {
        if (b_init_ok == false)
        {
            return;
        }
        checkbox_gt.Click();

        if (checkbox_gt.type == CheckBoxType.selected)
        {
            ActionChangeData?.Invoke(EditorActionType.e_common_gt_type_int, new List<object>() { 2 });
        }
        else
        {
            ActionChangeData?.Invoke(EditorActionType.e_common_gt_type_int, new List<object>() { 0 });
        }
    }
    /// <summary>
    /// Runs only when the toggle turns on and does not check b_init_ok. It opens the editor with
    /// the first area's trim light, recolors the swatch on each pick, and switches the toggle off
    /// when the editor closes. If the first area has no trim light, nothing opens and the toggle
    /// stays on.
    /// </summary>
    private void OnClickLightEditorGT(bool b)
    {
        if (b == false)
        {
            return;
        }
        if (data == null || data.Count == 0)
        {
            return;
        }
        IGLDrawObjChooseInfoSpellPlateAre first = data[0];
        if (first == null)
        {
            return;
        }
        LightZALREREN current = first.GetGTCustomLight();
        if (current == null)
        {
            return;
        }
        Color color = CommColor.StringToColor(current.color);
        int inten = current.intensity;
        int range = current.range;
        CallOpenLightSubWindowMeshGT?.Invoke(color, inten, range, delegate (Color curcolor)
        {
            image_gt_light_logo.color = curcolor;
        }, () =>
        {
            tog_gt_light_editor.isOn = false;
        });
    }

    #endregion OnClickLightEditorGT
    #region ActionOnChangeType
    /// <summary>门洞方式变化。</summary>
    private void FunActionOnChangeOpenDoorType(SpellOpenDoorFunTypeTemp t)
    {
        // Sends the door opening type as its int value.
        if (b_init_ok == false)
        {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.e_spellplate_area_opendoor_type_int, new List<object>() { (int)t });
    }
    /// <summary>方案编辑-激活门洞操作-勾选是否勾选激活门洞。</summary>
    private void OnChangeIsDoor()
    {
        // Click flips the box before the state is read, so the action carries the new state.
        if (b_init_ok == false)
        {
            return;
        }
        check_door.Click();
        bool b = check_door.type == CheckBoxType.selected;
        ActionChangeData?.Invoke(EditorActionType.e_spellplate_area_isdoor_bool, new List<object>() { b });
    }
    /// <summary>拼板厚度变化</summary>
    private void OnInputPlateAllThickChange(string s)
    {
        if (b_init_ok == false)
        {
            return;
        }
        // Thickness goes out as raw text, like the sag and rotate inputs.
        ActionChangeData?.Invoke(EditorActionType.e_spellplate_area_allthick_string, new List<object>() { s });
    }
    /// <summary>去除板块是否使用拼板排序。</summary>
    private void OnClickUsePingBan()
    {
        if (b_init_ok == false)
        {
            return;
        }
        // This action is sent with a null value list.
        ActionChangeData?.Invoke(EditorActionType.e_spellplate_area_use_pingban_not, null);
    }

    /// <summary>拼板区域-钣金方向旋转变化</summary>
    private void OnInputFillWayRotateChange(string s)
    {
        if (b_init_ok == false)
        {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.e_spellplate_area_fillway_rotate_string, new List<object>() { s });
    }

    /// <summary>
    /// Shared by every cloned parameter row. The key tells the receiver which fill-way parameter
    /// the text belongs to.
    /// </summary>
    private void FunInputParameter(string key, string str)
    {
        if (b_init_ok == false)
        {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.e_spellplate_area_fillway_parameter_string_string, new List<object>() { key, str });
    }
    /// <summary>勾选平面射灯打开射灯编辑器。</summary>
    private void OnClickPlaneLightEditor(bool b)
    {
        // Plane counterpart of OnClickLightEditorGT. It uses the first area's area light and
        // toggles tog_light_editor.
        if (b == false)
        {
            return;
        }
        IGLDrawObjChooseInfoSpellPlateAre first = null;
        if (data == null || data.Count == 0)
        {
            return;
        }
        first = data[0];
        if (first == null)
        {
            return;
        }
        LightZALREREN current = first.GetCustomLight();
        if (current == null)
        {
            return;
        }
        Color color = CommColor.StringToColor(current.color);
        int inten = current.intensity;
        int range = current.range;
        CallOpenLightSubWindowMeshPlane?.Invoke(color, inten, range, delegate (Color curcolor)
        {
            image_light.color = curcolor;
        }, () =>
        {
            tog_light_editor.isOn = false;
        });
    }
    /// <summary>方案拼板-拼板区域-其他，自定义射灯操作</summary>
    private void OnChangeCustomLight()
    {
        if (b_init_ok == false)
        {
            return;
        }
        // The action carries the new state, then true, as the trim light action does.
        check_light.Click();
        bool b = check_light.type == CheckBoxType.selected;
        ActionChangeData?.Invoke(EditorActionType.e_common_customlight_area_state_bool_bool, new List<object>() { b, true });
    }
    /// <summary>填充类型变化。</summary>
    protected void FunActionOnChangeType(CSpellPlateAreaFillType t)
    {
        if (b_init_ok == false)
        {
            return;
        }
        // Sends the fill type as its int value.
        ActionChangeData?.Invoke(EditorActionType.e_spellplate_change_fill_model_int, new List<object> { (int)t });
    }
    private void OnInputOffsetForwardChange(string s)
    {
        if (b_init_ok == false)
        {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.e_spellplate_change_sag_forward_string, new List<object> { s });
    }
    private void OnInputOffsetBackChange(string s)
    {
        if (b_init_ok == false)
        {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.e_spellplate_change_sag_back_string, new List<object> { s });
    }



    /// <summary>连接点变化type。</summary>
    private void FunActionOnChangeType(EnumLineType t)
    {
        if (b_init_ok == false)
        {
            return;
        }
        // Sends the line join type as its int value.
        ActionChangeData?.Invoke(EditorActionType.e_common_change_line_type_int, new List<object> { (int)t });
    }
    /// <summary>切角类型变化。</summary>
    private void FunActionOnChangeChamType(ChamferingType t)
    {
        if (b_init_ok == false)
        {
            return;
        }
        // Sends the chamfer type as its int value.
        ActionChangeData?.Invoke(EditorActionType.e_common_change_cham_type_int, new List<object> { (int)t });
    }


    #endregion
}
