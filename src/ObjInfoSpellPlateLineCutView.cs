/*
 * Edits the line type and GT profile settings of a list of selected line-cut objects. Show stores
 * the list and shows the view. OnShowDo then rebuilds every control from that list while b_init_ok
 * is false, so the listeners wired once in OnAwakeDo ignore these programmatic updates. After
 * that, each user edit is reported through ActionChangeData as an EditorActionType plus an
 * argument list. When the selected objects disagree, the checkbox shows a partly selected state.
 * Light editing is handed to whoever assigns CallOpenLightSubWindowMesh, and its callbacks write
 * back into this view.
 */
using UnityEngine;
using Data.Common;


//资料板整板开料 线条编辑 
public class ObjInfoSpellPlateLineCutView : ObjInfoBaseView
{

    //传 颜色 ；intensity 强度  range 范围, 传一个color回调  color回调
    public System.Action<Color, int, int, System.Action<Color>, System.Action> CallOpenLightSubWindowMesh;

    #region 线条类型
    [SerializeField]
    protected UIEditorLineTypeGroup line_type_group;
    #endregion

    #region 拱棚
    [SerializeField]
    private UICheckBox checkbox_gt;
    [SerializeField]
    private UICheckBox checkbox_gt_light;
    [SerializeField]
    private UnityEngine.UI.Image image_gt_light_logo;
    [SerializeField]
    private UnityEngine.UI.Toggle tog_gt_light_editor;

    [SerializeField]
    private UnityEngine.UI.InputField input_gt_kd;
    [SerializeField]
    private UnityEngine.UI.InputField input_gt_gd;

    #endregion



    //当前数据
    private System.Collections.Generic.List<GLDraw.GLDrawObj2DSpellPlateLineCut> data;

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

    protected override void OnHideDo()
    {
        base.OnHideDo();
        // Cleared on hide so no handler reacts to control changes until InitUI has finished on the
        // next show.
        b_init_ok = false;
    }

    public void Show(System.Collections.Generic.List<GLDraw.GLDrawObj2DSpellPlateLineCut> data)
    {
        // Must be assigned before Show, because showing runs OnShowDo and then InitUI, which reads
        // this list.
        this.data = data;
        Show();
    }

    private void InitUI()
    {
        // While this is false, every event handler below returns early, so setting control values
        // during the rebuild sends no change requests.
        b_init_ok = false;
        InitUILineType();
        InitUIGT();
        InitSize();
        b_init_ok = true;
    }

    private void InitUILineType()
    {
        // The group stays hidden for a null or empty list. Otherwise it takes the type from the
        // first object's manager template, or uses straight when any link in that chain is null.
        line_type_group.gameObject.SetActive(false);
        if (data == null || data.Count == 0)
        {
            return;
        }
        line_type_group.gameObject.SetActive(true);
        EnumLineType t = EnumLineType.straight;
        if (data[0] != null && data[0].mng != null)
        {
            SpellPlateLineCutOpenMng mng = data[0].mng;
            if (mng != null && mng.info != null && mng.info.template_line != null)
            {
                t = mng.info.template_line.type;
            }
        }
        line_type_group.Init(t);
    }

    /// <summary>
    /// Maps a profile type to its display label. Any value not listed keeps the same label as none.
    /// </summary>
    private string GetGTName(EdgeBarProfileType t)
    {
        string T = "无";
        switch (t)
        {
            case EdgeBarProfileType.none:
                T = "无";
                break;
            case EdgeBarProfileType.e_default:
                T = "默认";
                break;
            case EdgeBarProfileType.e_type_rect_tu:
                T = "凸";
                break;
            case EdgeBarProfileType.e_type_rect_ao:
                T = "凹";
                break;
            case EdgeBarProfileType.v_type:
                T = "V型槽";
                break;
            case EdgeBarProfileType.v_r_type:
                T = "V_R型槽";
                break;
        }
        return T;
    }


    /// <summary>
    /// Tri-state rule: have false gives unchecked whatever no is; have and no gives
    /// Part_of_the_selected; have alone gives selected. Example: two objects with a profile and one
    /// without give have=true and no=true, so the box is partly selected. A null target is ignored.
    /// </summary>
    private static void SetUICheckBox(UICheckBox target, bool have, bool no)
    {
        if (target == null)
        {
            return;
        }
        CheckBoxType ty = CheckBoxType.uncheck;
        if (!have)
        {
            ty = CheckBoxType.uncheck;
        }
        else
        {
            if (no)
            {
                ty = CheckBoxType.Part_of_the_selected;
            }
            else
            {
                ty = CheckBoxType.selected;
            }
        }
        target.SetState(ty);
    }
    private void InitUIGT()
    {
        if (data == null || data.Count == 0)
        {
            return;
        }
        GLDraw.GLDrawObj2DSpellPlateLineCut obj = data[0];
        if (obj == null)
        {
            return;
        }
        // A single pass sets have when any non-null object has a profile other than none, and sets
        // no when any non-null object has none. Null entries count toward neither.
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
        // With no profile anywhere, the light and size rows are hidden by deactivating their
        // parents. The method then returns, so the light checkbox and logo keep their previous
        // state.
        if (have == false)
        {
            checkbox_gt_light.transform.parent.gameObject.SetActive(false);
            input_gt_kd.transform.parent.gameObject.SetActive(false);
            input_gt_gd.transform.parent.gameObject.SetActive(false);
            return;
        }
        else
        {
            checkbox_gt_light.transform.parent.gameObject.SetActive(true);
            input_gt_kd.transform.parent.gameObject.SetActive(true);
            input_gt_gd.transform.parent.gameObject.SetActive(true);
        }

        // The size fields always show the first object's profile, rounded to whole numbers, even
        // for a mixed selection. Example: an X of 12.6 is shown as "13".
        EdgeBarProfileBase profile = EdgeBarProfileBase.Get(obj.GetGTType(), obj.GetGTString());
        input_gt_kd.text = Mathf.RoundToInt(profile.GetX()).ToString();
        input_gt_gd.text = Mathf.RoundToInt(profile.GetY()).ToString();

        //灯光
        GLDraw.GLDrawObj2DSpellPlateLineCut data_temp = null;
        have = false;
        no = false;
        // This second pass repeats the have/no scan for custom lights. data_temp keeps the first
        // object that has a light, and that light's color tints the logo.
        for (int i = 0; i < data.Count; i++)
        {
            if (data[i] != null)
            {
                bool have_temp = data[i].CheckHaveCustomLight();
                if (have_temp && data_temp == null)
                {
                    data_temp = data[i];
                }
                if (have_temp)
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
        if (data_temp != null)
        {
            Color color = Color.white;
            ModelClass.LightZALREREN light = data_temp.GetCustomLight();
            {
                if (light != null)
                {
                    color = CommFun.CommColor.StringToColor(light.color);
                }
            }
            image_gt_light_logo.color = color;
            tog_gt_light_editor.gameObject.SetActive(true);
        }
        else
        {
            // With no light, the logo is multiplied by 0.6, which dims all four channels including
            // alpha, and the editor toggle is hidden.
            image_gt_light_logo.color = Color.white * 0.6f;
            tog_gt_light_editor.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 添加对应事件
    /// </summary>
    private void InitEvent()
    {
        #region 线条类型
        // Runs once from OnAwakeDo. Calling it again would add duplicate listeners.
        line_type_group.ActionOnChangeType = this.FunActionOnChangeType;
        #endregion

        #region 拱棚

        checkbox_gt.btn.onClick.AddListener(this.OnClcikGTHaveNone);
        input_gt_kd.onEndEdit.AddListener(this.OnInputGTChangeKD);
        input_gt_gd.onEndEdit.AddListener(this.OnInputGTChangeGD);

        checkbox_gt_light.btn.onClick.AddListener(this.OnClcikOpenCloseLightGT);
        tog_gt_light_editor.onValueChanged.AddListener(this.OnClickLightEditorGT);

        #endregion
    }

    #region 线条类型

    private void FunActionOnChangeType(EnumLineType t)
    {
        if (!b_init_ok)
        {
            return;
        }
        // The type is sent as its int value in a one-element list.
        ActionChangeData?.Invoke(EditorActionType.e_common_change_line_type_int, new System.Collections.Generic.List<object>() { (int)t });
    }

    #endregion
    #region 拱棚
    private void OnInputGTChangeGD(string s)
    {
        if (!b_init_ok)
        {
            return;
        }
        // The raw text from onEndEdit is sent unparsed. Turning it into a height is left to the
        // receiver.
        ActionChangeData?.Invoke(EditorActionType.e_common_gt_height_string, new System.Collections.Generic.List<object>() { s });
    }

    private void OnInputGTChangeKD(string s)
    {
        if (!b_init_ok)
        {
            return;
        }
        // Same as the height handler: the unparsed width text goes out on end of edit.
        ActionChangeData?.Invoke(EditorActionType.e_common_gt_width_string, new System.Collections.Generic.List<object>() { s });
    }

    /// <summary>
    /// Onclcik打开关闭GT
    /// </summary>
    private void OnClcikOpenCloseLightGT()
    {
        if (!b_init_ok)
        {
            return;
        }
        // Click changes the box state first, and the state after that decides the request.
        // Selected sends true and any other state sends false; the second argument is always true.
        checkbox_gt_light.Click();
        if (checkbox_gt_light.type == CheckBoxType.selected)
        {
            ActionChangeData?.Invoke(EditorActionType.e_common_customlight_gt_state_bool_bool, new System.Collections.Generic.List<object>() { true, true });
        }
        else
        {
            ActionChangeData?.Invoke(EditorActionType.e_common_customlight_gt_state_bool_bool, new System.Collections.Generic.List<object>() { false, true });
        }
    }

    //Onclcik切换拱棚是否存在
    private void OnClcikGTHaveNone()
    {
        if (!b_init_ok)
        {
            return;
        }
        // After Click, the selected state asks for the e_default profile and any other state asks
        // for none.
        checkbox_gt.Click();
        if (checkbox_gt.type == CheckBoxType.selected)
        {
            ActionChangeData?.Invoke(EditorActionType.e_common_gt_type_int, new System.Collections.Generic.List<object>() { (int)EdgeBarProfileType.e_default });
        }
        else
        {
            ActionChangeData?.Invoke(EditorActionType.e_common_gt_type_int, new System.Collections.Generic.List<object>() { (int)EdgeBarProfileType.none });
        }
    }

    /// <summary>
    ///  拱棚子界面 灯光_light 编辑灯光
    /// </summary>
    /// <param name="b"></param>
    private void OnClickLightEditorGT(bool b)
    {
        // Only the switch to on opens the editor. The close callback sets isOn back to false,
        // which re-enters here and returns at once. Only the first object's light is edited, and
        // nothing opens if that object has no light.
        if (!b)
        {
            return;
        }
        if (data == null || data.Count == 0)
        {
            return;
        }
        GLDraw.GLDrawObj2DSpellPlateLineCut obj = data[0];
        if (obj == null)
        {
            return;
        }
        ModelClass.LightZALREREN light = obj.GetCustomLight();
        if (light == null)
        {
            return;
        }
        Color color = CommFun.CommColor.StringToColor(light.color);
        int intensity_1 = light.intensity;
        int range_1 = light.range;
        CallOpenLightSubWindowMesh?.Invoke(color, intensity_1, range_1, (Color c) =>
        {
            image_gt_light_logo.color = c;
        }, () =>
        {
            tog_gt_light_editor.isOn = false;
        }
        );



    }
    #endregion
}
