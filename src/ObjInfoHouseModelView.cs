/*
 * Drives an inspector panel for a selected house model: it fills size, anchor, angle,
 * auto-lighting, light-editing and structure-editing sections from a
 * GLDraw.IGLDrawObjChooseInfoModel and reports user edits through the inherited ActionChangeData
 * callback, as an EditorActionType plus an argument list. Listeners are wired once in OnAwakeDo,
 * and InitUI repopulates every section on each show and after most auto-light edits. The inherited
 * b_init_ok flag is cleared while widgets are being filled, so handlers ignore change events the
 * code itself raises, and set again afterwards. Auto-light edits build up in one reused
 * AutoSpotLgihtData whose setters decide whether anything is sent.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class ObjInfoHouseModelView : ObjInfoBaseView
{
    /// <summary>
    /// Root layout of the panel; its layout is rebuilt immediately after auto-light sections are
    /// shown or hidden, so sizes are correct in the same frame.
    /// </summary>
    [SerializeField]
    RectTransform rect;
    /// <summary>
    /// Parent of the pooled per-edge auto-light inputs created in GetUIValueGroupInput; its layout
    /// is rebuilt after CreateAutoLightList reorders them.
    /// </summary>
    [SerializeField]
    RectTransform rect_list;
    [SerializeField]
    private ScrollRect mScrollRect;
    [SerializeField]
    Button btn_model_buer;
    [SerializeField]
    Toggle tog_show_choose_lable;//显示选中框
    //拖动标题
    [SerializeField]
    List<UICheckBoxTitle> borthers;//拖动标题
    /// <summary>
    /// Closes every title in borthers except xg, compared by reference; a null list is ignored, and
    /// passing null closes all of them.
    /// </summary>
    private void SetOtherTitleClose(UICheckBoxTitle xg)//拖动标题
    {
        if (borthers == null)
        {
            return;
        }
        int c = borthers.Count;
        for (int i = 0; i < c; i++)
        {
            if (borthers[i]!=xg)
            {
                borthers[i].SetOpen(false);
            }
        }
    }
    //拖动标题end
    //绝对尺寸调整
    [SerializeField]InputField input_width;//宽度
    [SerializeField]InputField input_high;//高度
    [SerializeField]InputField input_thick;//厚度
    [SerializeField]Toggle tog_left;//左锚点
    [SerializeField]Toggle tog_right;//右锚点
    [SerializeField]Toggle tog_up;//上锚点
    [SerializeField]Toggle tog_down;//下锚点
    [SerializeField]Toggle tog_forward;//前锚点
    [SerializeField]Toggle tog_back;//后锚点
    [SerializeField]  Text text_title;//标题

    [SerializeField]Toggle tog_same_proportion;//等比缩放
    [SerializeField]UIValueGroupInput tran_angle;//角度

    /// <summary>
    /// Row holding the height controls; InitUIHeight shows it only when the data reports an up/down
    /// anchor.
    /// </summary>
    [SerializeField]
    GameObject obj_hight;
    [SerializeField]
    GameObject obj_width;
    [SerializeField]
    GameObject obj_thick;
    [SerializeField]
    GameObject obj_same_proportion;
    //绝对尺寸调整end
    //一键布灯
    [SerializeField]
    UICheckBoxTitle box_title_autolight;//一键布灯
    [SerializeField]
    Button btn_autolight_clear;//一键布灯
    [SerializeField]
    Button btn_autolight_queding;//一键布灯
    [SerializeField]
    GameObject obj_autolight_pol_title;//一键布灯
    [SerializeField]
    GameObject obj_autolight_midu_title;//一键布灯
    [SerializeField]
    UICheckBox box_autolight_pol_auto;//一键布灯
    [SerializeField]
    GameObject obj_autolight_pol_group;//一键布灯
    [SerializeField]
    UICheckBox box_autolight_pol_rect;//一键布灯
    [SerializeField]
    UICheckBox box_autolight_pol_circular;//一键布灯
    [SerializeField]
    UICheckBox box_autolight_pol_line;//一键布灯

    //滑动条
    [SerializeField]
    UIValueGroupInput vg_autolight_start_offset;//预留缩进
    [SerializeField]
    UIValueGroupInput vg_autolight_offset;//灯带缩进
    [SerializeField]
    UIValueGroupInput vg_autolight_r;//一键布灯半径
    [SerializeField]
    UIValueGroupInput vg_autolight_num;//一键布灯数量
    [SerializeField]
    UIValueGroupInput vg_autolight_length;//一键布灯长度
    [SerializeField]
    UIValueGroupInput vg_autolight_width;//一键布灯宽度
    [SerializeField]
    UIValueGroupInput vg_autolight_rotate;//一键布灯角度
    [SerializeField]
    UICheckBox box_autolight_midu_global;//一键布灯
    [SerializeField]
    GameObject obj_autolight_midu_group;//一键布灯
    [SerializeField]
    UICheckBox box_autolight_midu_magin;//一键布灯
    [SerializeField]
    UICheckBox box_autolight_midu_num;//一键布灯
    [SerializeField]
    UIValueGroupInput vg_autolight_global_magin;//一键布灯间距
    [SerializeField]
    UIValueGroupInput vg_autolight_global_num;//间距和数量
    /// <summary>
    /// Template for per-edge density inputs. It stays in the hierarchy as the position marker: the
    /// clones are inserted at the sibling indexes right after it.
    /// </summary>
    [SerializeField]
    UIValueGroupInput item_lightauto;//间距和数量
    [SerializeField]
    GameObject obj_autolight_pol_auto;
    [SerializeField]
    GameObject obj_aautolight_midu_global;
    //滑动条end
    private Dictionary<string,UIValueGroupInput> dic_list = new Dictionary<string, UIValueGroupInput>();
    //一键布灯end
    private AutoLightHelper.AutoSpotLgihtData temp_autolight_data = null;
    //编辑灯光
    [SerializeField]
    UICheckBoxTitle box_title_editorlight;//编辑灯光
    [SerializeField]
    LightEditWindow lightEditWindow;
    //编辑灯光end

    //编辑结构
    [SerializeField]
    UICheckBoxTitle box_title_editorstruct;//编辑结构
    [SerializeField]
    StructureEditWindow jgxg_window;
    //编辑结构
    private HouseEditorControlMng con;
    /// <summary>
    /// Selected object being edited; every section reads from it, and most InitUI steps do nothing
    /// when it is null.
    /// </summary>
    private GLDraw.IGLDrawObjChooseInfoModel data;
    /// <summary>
    /// Listeners are attached here, once per instance, so repeated shows do not stack duplicate
    /// handlers.
    /// </summary>
    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
        InitEvent();
    }
    /// <summary>
    /// Each time the panel is shown, all sections are rebuilt from the current data.
    /// </summary>
    protected override void OnShowDo()
    {
        base.OnShowDo();
        InitUI();
    }
    /// <summary>
    /// Clearing b_init_ok means that any late widget events after hiding are ignored by the guarded
    /// handlers.
    /// </summary>
    protected override void OnHideDo()
    {
        base.OnHideDo();
        b_init_ok = false;
        lightEditWindow.Close();
    }
    protected override void OnDestroyDo()
    {
        base.OnDestroyDo();
        lightEditWindow.Close();
    }
    /// <summary>
    /// The light edit window is closed on hide, on destroy and here on disable, so it does not
    /// outlive the panel.
    /// </summary>
    private void OnDisable()
    {
        lightEditWindow.Close();
    }
    /// <summary>
    /// Stores the controller and the selection before calling the base Show(), so the later InitUI
    /// sees the new data.
    /// </summary>
    public void Show(GLDraw.IGLDrawObjChooseInfoModel data, HouseEditorControlMng con)
    {
        this.con = con;
        this.data = data;
        Show();
    }
    /// <summary>
    /// Order matters: InitUISameProportion inside InitUITrans reads the interactable state set by
    /// the width, height and thick steps before it. b_init_ok stays false until all steps finish,
    /// so the toggle events raised while filling widgets are not sent back as edits.
    /// </summary>
    private void InitUI()
    {
        b_init_ok = false;
        InitUIShow();
        InitUITrans();
        InitUIAutoLight();
        InitUIEditorLight();
        InitUIEditorStruct();
        InitUIBuer();
        InitSize();
        b_init_ok = true;
    }
    //显示
    private void InitUIShow()
    {
        InitUIShowChooseLable();
    }
    private void InitUIShowChooseLable()
    {
        if (data == null)
        {
            return;
        }
        tog_show_choose_lable.isOn = data.GetShowChooseLable();
    }
    //显示end
    //绝对尺寸调整
    private void InitUITrans()
    {
        InitUIWidth();
        InitUIHeight();
        InitUIThick();        
        InitUISameProportion();   
        InitUISliderAngle();
    }
    /// <summary>
    /// Resets both anchor toggles, then turns on one of them from the nullable anchor: 1 gives
    /// left, 2 gives right, and null or any other value leaves both off. Setting isOn raises
    /// onValueChanged, which InitUI's cleared b_init_ok suppresses.
    /// </summary>
    private void InitUIWidth()
    {
        if (data == null)
        {
            return;
        }
        input_width.text = data.IGetZoomWidth().ToString();
        input_width.interactable = data.IGetZoomWidthCanChange();
        tog_left.isOn = false;
        tog_right.isOn = false;
        var anchor = data.IGetAnchorLeftRight();
        if (anchor != null)
        {
            switch (anchor)
            {
                case 1:
                    tog_left.isOn = true;
                    break;
                case 2:
                    tog_right.isOn = true;
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// Same anchor mapping as width, 1 up and 2 down. In addition, the whole height row is hidden
    /// when the anchor is null.
    /// </summary>
    private void InitUIHeight()
    {
        if (data == null)
        {
            return;
        }
        input_high.text = data.IGetZoomHigh().ToString();
        input_high.interactable = data.IGetZoomHighCanChange();
        tog_up.isOn = false;
        tog_down.isOn = false;
        var anchor = data.IGetAnchorUpDown();
        if (anchor != null)
        {
            obj_hight.gameObject.SetActive(true);
            switch (anchor)
            {
                case 1:
                    tog_up.isOn = true;
                    break;
                case 2:
                    tog_down.isOn = true;
                    break;
                default:
                    break;
            }
        }
        else
        {
            obj_hight.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Same anchor mapping for depth: 1 turns on forward, 2 turns on back, anything else leaves
    /// both off.
    /// </summary>
    private void InitUIThick()
    {
        if (data == null)
        {
            return;
        }
        input_thick.text = data.IGetZoomThick().ToString();
        input_thick.interactable = data.IGetZoomThickCanChange();
        tog_forward.isOn = false;
        tog_back.isOn = false;
        var anchor = data.IGetAnchorForwardBack();
        if (anchor != null)
        {
            switch (anchor)
            {
                case 1:
                    tog_forward.isOn = true;
                    break;
                case 2:
                    tog_back.isOn = true;
                    break;
                default:
                    break;
            }
        }
    }
    private void InitUISameProportion()
    {
        if (data == null)
        {
            return;
        }
        tog_same_proportion.isOn = data.IGetSameProportion();
        // The proportional-scaling row is shown when at least one of the three size inputs is
        // editable; it hides when all three are locked.
        obj_same_proportion.SetActive(input_width.interactable || input_high.interactable || input_thick.interactable);
    }
    
    /// <summary>
    /// The angle from GeometryHelper.TakeAngle is rounded to the nearest integer for a 0–360 slider
    /// with step 1, so 89.6 shows as 90.
    /// </summary>
    private void InitUISliderAngle()
    {
        int i = Mathf.RoundToInt( GeometryHelper.TakeAngle(data.GetAngle()));
        tran_angle.Init("角度", i, 0, 360, 1, "角度");
    }
    //绝对尺寸调整end
    //一键布灯
    private void InitUIAutoLight()
    {
        if (data != null)
        {
            data.SetAutoLightTemps(null);
        }
        bool b_can_change = false;
        if (data != null)
        {
            b_can_change = data.ICheckIsAllSpotLight();
        }
        box_title_autolight.Init("一键布灯", b_can_change, mScrollRect, borthers);
        if (!b_can_change)
        {
            return;
        }
        if (!box_title_autolight.GetIsOpen())
        {
            return;
        }
        // Everything is hidden first, pooled per-edge inputs too, so each branch below only
        // switches on what it needs.
        HideAllAutoLightObj();
        AddPoolLightAuto();

        UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
        if (data == null)
        {
            return;
        }
        if (con == null || con.mng == null)
        {
            return;
        }
        // Checked again after the layout rebuild because the earlier early return only covers an
        // empty b_can_change, not a missing controller.
        if (!data.ICheckIsAllSpotLight())
        {
            return;
        }
        if (!data.ICheckIsSingeSpotLight())
        {//不是单一类型
            InitUIAutoLightShowTitlesBtnsPars(true,true);
            UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
            return;
        }
        // The same object is reused across refreshes so that the values set by the handlers
        // survive the InitUI calls made by CallChangeAutoLight.
        if (temp_autolight_data == null)
        {
            temp_autolight_data = new AutoLightHelper.AutoSpotLgihtData();
        }
        bool yuncheng = AutoLightHelper.AutoLight(data, temp_autolight_data, con.mng, false);
        btn_autolight_queding.interactable = yuncheng;
        // In auto-polygon mode every type shows the offset; start offset is shown for e_no, rect
        // and line, number for circular and line, and rotation for all but e_no. The density
        // section is shown only for e_no and rect.
        if (temp_autolight_data.b_auto_pol)
        {      
           if (temp_autolight_data.pol_type == AutoLightHelper.AutoSpotLightPolygonType.e_no)
            {
                InitUIAutoLightShowTitlesBtnsPars(true, false,true,true,true);
                InitUIAutoLightShowPolygonPars(true, true);
                InitUIAutoLightShowMiduPars(true, true);
                InitUIAutoLightShowOther(true, true, false, false, false, false, false);
            }
            else if (temp_autolight_data.pol_type == AutoLightHelper.AutoSpotLightPolygonType.e_rect)
            {
                InitUIAutoLightShowTitlesBtnsPars(true, false,  true, true, true);
                InitUIAutoLightShowPolygonPars(true, true);
                InitUIAutoLightShowMiduPars(true, true);
                InitUIAutoLightShowOther(true, true, false, false, false, false, true);
            }
            else if (temp_autolight_data.pol_type == AutoLightHelper.AutoSpotLightPolygonType.e_circular)
            {
                InitUIAutoLightShowTitlesBtnsPars(true, false, true, true, true);
                InitUIAutoLightShowPolygonPars(true, true);
                InitUIAutoLightShowMiduPars(false, false);
                InitUIAutoLightShowOther(true, false, false, true, false, false, true);
            }
            else if (temp_autolight_data.pol_type == AutoLightHelper.AutoSpotLightPolygonType.e_line)
            {
                InitUIAutoLightShowTitlesBtnsPars(true, false, true, true, true);
                InitUIAutoLightShowPolygonPars(true, true);
                InitUIAutoLightShowMiduPars(false, false);
                InitUIAutoLightShowOther(true, true, false, true, false, false, true);
            }
        }
        else
        {
            if(temp_autolight_data.pol_type == AutoLightHelper.AutoSpotLightPolygonType.e_rect)
            {
                InitUIAutoLightShowTitlesBtnsPars(true, false, true, true, true);
                InitUIAutoLightShowPolygonPars(true, true);
                InitUIAutoLightShowMiduPars(true, true);
                InitUIAutoLightShowOther(false, true, false, false, true, true, true);
            }
            else if (temp_autolight_data.pol_type == AutoLightHelper.AutoSpotLightPolygonType.e_circular)
            {
                InitUIAutoLightShowTitlesBtnsPars(true, false, true, true, true);
                InitUIAutoLightShowPolygonPars(true, true);
                InitUIAutoLightShowMiduPars(false, false);
                InitUIAutoLightShowOther(false, false, true, true, false, false, true);
            }
            else if (temp_autolight_data.pol_type == AutoLightHelper.AutoSpotLightPolygonType.e_line)
            {
                InitUIAutoLightShowTitlesBtnsPars(true, false, true, true, true);
                InitUIAutoLightShowPolygonPars(true, true);
                InitUIAutoLightShowMiduPars(false, false);
                InitUIAutoLightShowOther(false, false, false, true, true, false, true);
            }
        }
        UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
    }
    /// <summary>
    /// Puts every fixed auto-light control in its hidden state. Pooled per-edge inputs are handled
    /// separately in AddPoolLightAuto.
    /// </summary>
    private void HideAllAutoLightObj()
    {
        btn_autolight_clear.gameObject.SetActive(false);
        btn_autolight_queding.gameObject.SetActive(false);
        obj_autolight_pol_title.gameObject.SetActive(false);
        obj_autolight_midu_title.gameObject.SetActive(false);


        obj_autolight_pol_auto.SetActive(false);
        obj_autolight_pol_group.gameObject.SetActive(false);
        vg_autolight_offset.gameObject.SetActive(false);
        obj_aautolight_midu_global.SetActive(false);
        obj_autolight_midu_group.gameObject.SetActive(false);

        vg_autolight_start_offset.gameObject.SetActive(false);

        vg_autolight_global_magin.gameObject.SetActive(false);
        vg_autolight_global_num.gameObject.SetActive(false);

        vg_autolight_r.gameObject.SetActive(false);
        vg_autolight_num.gameObject.SetActive(false);
        vg_autolight_length.gameObject.SetActive(false);
        vg_autolight_width.gameObject.SetActive(false);
        vg_autolight_rotate.gameObject.SetActive(false);
    }
    /// <summary>
    /// Only the clear, confirm and two sub-title objects are switched; the first parameter is not
    /// read.
    /// </summary>
    private void InitUIAutoLightShowTitlesBtnsPars(bool b_obj_autolight_title
        , bool b_btn_autolight_clear = false
        , bool b_btn_autolight_queding = false
        , bool b_obj_autolight_pol_title = false
        , bool b_obj_autolight_midu_title = false)
    {
        btn_autolight_clear.gameObject.SetActive(b_btn_autolight_clear);
        btn_autolight_queding.gameObject.SetActive(b_btn_autolight_queding);
        obj_autolight_pol_title.gameObject.SetActive(b_obj_autolight_pol_title);
        obj_autolight_midu_title.gameObject.SetActive(b_obj_autolight_midu_title);
    }
    /// <summary>
    /// Shows the auto-polygon box and the type group. The three type boxes mirror pol_type, so at
    /// most one of them is selected. This needs temp_autolight_data to be non-null whenever a flag
    /// is true.
    /// </summary>
    private void InitUIAutoLightShowPolygonPars(bool b_box_autolight_pol_auto = false, bool b_obj_autolight_pol_group = false)
    {
        obj_autolight_pol_auto.SetActive(b_box_autolight_pol_auto);
        obj_autolight_pol_group.gameObject.SetActive(b_obj_autolight_pol_group);
        if (b_box_autolight_pol_auto)
        {
            box_autolight_pol_auto.Init((temp_autolight_data.b_auto_pol ? CheckBoxType.selected : CheckBoxType.uncheck));
        }
        if (b_obj_autolight_pol_group)
        {
            box_autolight_pol_rect.Init((temp_autolight_data.pol_type == AutoLightHelper.AutoSpotLightPolygonType.e_rect ? CheckBoxType.selected : CheckBoxType.uncheck));
            box_autolight_pol_circular.Init((temp_autolight_data.pol_type == AutoLightHelper.AutoSpotLightPolygonType.e_circular ? CheckBoxType.selected : CheckBoxType.uncheck));
            box_autolight_pol_line.Init((temp_autolight_data.pol_type == AutoLightHelper.AutoSpotLightPolygonType.e_line ? CheckBoxType.selected : CheckBoxType.uncheck));
        }
    }
    /// <summary>
    /// Density section. In global mode the by-spacing and by-count boxes act as a pair: the one
    /// matching midu_type is selected and its single input is shown, spacing 200–4000 step 10 or
    /// count 0–40 step 1. In per-edge mode a list of inputs is built from lines_num or lines_magin
    /// to match midu_type; another density type builds nothing.
    /// </summary>
    private void InitUIAutoLightShowMiduPars(bool b_box_autolight_midu_global = false,bool b_obj_autolight_midu_group = false)
    {
        obj_aautolight_midu_global.SetActive(b_box_autolight_midu_global);
        if (b_box_autolight_midu_global)
        {
            box_autolight_midu_global.Init((temp_autolight_data.b_midu_global?CheckBoxType.selected : CheckBoxType.uncheck));
        }
        obj_autolight_midu_group.gameObject.SetActive(b_obj_autolight_midu_group);
        if (b_obj_autolight_midu_group)
        {
            if (temp_autolight_data.b_midu_global)
            {//全局
                bool b1 = temp_autolight_data.midu_type == AutoLightHelper.AutoSpotLightDensityType.e_by_magin;
                box_autolight_midu_magin.Init(b1? CheckBoxType.selected : CheckBoxType.uncheck);
                box_autolight_midu_num.Init(!b1 ? CheckBoxType.selected : CheckBoxType.uncheck);
                if (b1)
                {
                    vg_autolight_global_magin.gameObject.SetActive(true);
                    vg_autolight_global_magin.Init("间距", temp_autolight_data.midu_global_magin, 200, 4000, 10, "间距");
                }
                else
                {
                    vg_autolight_global_num.gameObject.SetActive(true);
                    vg_autolight_global_num.Init("数量", temp_autolight_data.midu_global_num, 0, 40, 1, "数量");
                }
            }
            else
            {//独立
                if (temp_autolight_data.midu_type == AutoLightHelper.AutoSpotLightDensityType.e_by_num)
                {
                    CreateAutoLightList(temp_autolight_data.lines_num);
                }
                else if (temp_autolight_data.midu_type == AutoLightHelper.AutoSpotLightDensityType.e_by_magin)
                {
                    CreateAutoLightList(temp_autolight_data.lines_magin);
                }
            }
        }
    }

    /// <summary>
    /// Switches each of the seven parameter inputs on or off, then initialises only the visible
    /// ones from temp_autolight_data with fixed ranges, for example offsets -4000 to 4000 step 10
    /// and count 2 to 40 step 1.
    /// </summary>
    private void InitUIAutoLightShowOther(bool b_obj_autolight_offset_dis, bool b_obj_autolight_start_dis,bool b_obj_autolight_r,bool b_obj_autolight_num,bool b_obj_autolight_length,bool b_obj_autolight_width,bool b_obj_autolight_rotate)
    {
        vg_autolight_offset.gameObject.SetActive(b_obj_autolight_offset_dis);
        vg_autolight_start_offset.gameObject.SetActive(b_obj_autolight_start_dis);

        vg_autolight_r.gameObject.SetActive(b_obj_autolight_r);
        vg_autolight_num.gameObject.SetActive(b_obj_autolight_num);
        vg_autolight_length.gameObject.SetActive(b_obj_autolight_length);
        vg_autolight_width.gameObject.SetActive(b_obj_autolight_width);
        vg_autolight_rotate.gameObject.SetActive(b_obj_autolight_rotate);
        if (b_obj_autolight_offset_dis)
        {
            vg_autolight_offset.Init("缩进", temp_autolight_data.offset_dis_mm,-4000,4000, 10,"缩进");
        }
        if (b_obj_autolight_start_dis)
        {
            vg_autolight_start_offset.Init("预留",temp_autolight_data.offset_start_dis_mm,-4000,4000,10,"预留");
        }
        if (b_obj_autolight_r)
        {
            vg_autolight_r.Init("半径",temp_autolight_data.circular_r, 200, 4000,10,"半径");
        }
        if (b_obj_autolight_num)
        {
            vg_autolight_num.Init("数量",temp_autolight_data.num, 2, 40,1,"数量");
        }
        if (b_obj_autolight_length)
        {
            vg_autolight_length.Init("长度",temp_autolight_data.length, 200, 4000,10,"长度");
        }
        if (b_obj_autolight_width)
        {
            vg_autolight_width.Init("宽度",temp_autolight_data.width, 200, 4000,10,"宽度");
        }
        if (b_obj_autolight_rotate)
        {
            vg_autolight_rotate.Init("旋转",temp_autolight_data.start_angle, 0, 360,1,"旋转");
        }
    }
    /// <summary>
    /// Builds one input per edge value, placed in order directly after item_lightauto. The label
    /// counter runs across all sublists and null sublists are skipped. Example: [[3,4],null,[5]]
    /// gives keys 0_0, 0_1, 2_0 labelled 边1, 边2, 边3. Count mode uses range 0–40 step 1, spacing
    /// mode 100–4000 step 10. The key lets FunActionDrag find the edge again.
    /// </summary>
    private void CreateAutoLightList(List<List<int>> lines_num)
    {
        if (lines_num == null)
        {
            return;
        }
        // i starts at the template's index and is incremented before each placement, so the first
        // clone sits right after the template; j keeps the start so i - j is the 1-based label.
        int i = item_lightauto.transform.GetSiblingIndex();
        int j = i;
        for (int m = 0; m < lines_num.Count; m++)
        {
            if (lines_num[m]==null)
            {
                continue;
            }
            for (int n = 0; n < lines_num[m].Count; n++)
            {
                i++;
                int num = lines_num[m][n];
                string key = m.ToString() + "_" + n.ToString();
                UIValueGroupInput u = GetUIValueGroupInput(key);
                u.transform.SetSiblingIndex(i);
                if (temp_autolight_data.midu_type == AutoLightHelper.AutoSpotLightDensityType.e_by_num)
                {
                    u.Init("边" + (i-j).ToString(), num, 0, 40, 1, key);
                }
                else if (temp_autolight_data.midu_type == AutoLightHelper.AutoSpotLightDensityType.e_by_magin)
                {
                    u.Init("边" + (i - j).ToString(), num, 100, 4000, 10, key);
                }
                u.ActionChange = FunActionDrag;
            }
        }
        UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(rect_list);
    }
    /// <summary>
    /// Hides every pooled per-edge input, skipping null entries; GetUIValueGroupInput makes the
    /// ones still needed visible again.
    /// </summary>
    private void AddPoolLightAuto()
    {
        if (dic_list == null)
        {
            return;
        }
        foreach (var item in dic_list)
        {
            UIValueGroupInput u = item.Value;
            if (u==null)
            {
                continue;
            }
            u.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Returns the pooled input for key, activated, or clones item_lightauto, registers it under
    /// key and parents it to rect_list. Scale is reset to one and world rotation to zero, so the
    /// clone does not keep odd values from the template.
    /// </summary>
    private UIValueGroupInput GetUIValueGroupInput(string key)
    {
        if (dic_list.ContainsKey(key))
        {
            UIValueGroupInput vg = dic_list[key];
            vg.gameObject.SetActive(true);
            return vg;
        }
        UIValueGroupInput u = GameObject.Instantiate(item_lightauto);
        dic_list.Add(key, u);
        u.gameObject.SetActive(true);
        u.transform.SetParent(rect_list);
        u.transform.localScale = Vector3.one;
        u.transform.eulerAngles = Vector3.zero;
        return u;
    }
    //editorlight
    private void InitUIEditorLight()
    {
        bool b_can_change = false;
        if (data != null)
        {
            b_can_change = data.IGetLightCanChange();
        }
        box_title_editorlight.Init("灯光编辑", b_can_change, mScrollRect, borthers);
        if (!b_can_change)
        {
            return;
        }
        if (!box_title_editorlight.GetIsOpen())
        {
            return;
        }
        List<ModelGroupCtl> models = data.IGetModelList();
        if (models == null || models.Count == 0)
        {
            return;
        }
        lightEditWindow.Open(models, () =>
        {
           ActionChangeData?.Invoke(EditorActionType.ActionOnChangeModelLight,null);
        });
    }
    //editorlightend
    //editorstruct
    private void InitUIEditorStruct()
    {
        bool b_can_change = false;
        if (data != null)
        {
            b_can_change = data.IGetStructCanChange();
        }
        box_title_editorstruct.Init("结构编辑", b_can_change, mScrollRect, borthers);
        if (!b_can_change)
        {
            return;
        }
        if (!box_title_editorstruct.GetIsOpen())
        {
            return;
        }
        List<ModelGroupCtl> models = data.IGetModelList();
        if (models == null || models.Count == 0)
        {
            return;
        }
        jgxg_window.Open(models[0], (isAmend)=> 
        {
            if (isAmend)
            {
                ActionChangeData?.Invoke(EditorActionType.ActionOnChangeModelStruct, null);
            }
        });
    }
    //editorstructend
    private void InitUIBuer()
    {
        bool b_can_change  = false;
        if (data!=null)
        {
            b_can_change = data.CheckCanBuer();
        }
        btn_model_buer.gameObject.SetActive(b_can_change);
    }
    /// <summary>
    /// Runs once from OnAwakeDo. AddListener calls here would stack if it ran again, while the
    /// delegate-field assignments would just be replaced.
    /// </summary>
    private void InitEvent()
    {
        InitEventShow();
        InitEventTrans();
        InitEventAutoLight();
        InitEventEditorLight();
        InitEventEditorStruct();
        btn_model_buer.onClick.AddListener(FunOnClickBuer);
    }
    private void InitEventShow()
    {
        // This handler does not check b_init_ok, so setting isOn in InitUIShowChooseLable also
        // writes the same value back to the data.
        tog_show_choose_lable.onValueChanged.AddListener((b) =>
        {
            if (data == null)
            {
                return;
            }
            data.SetShowChooseLable(b);
        });
    }
    //绝对尺寸调整
    private void InitEventTrans()
    {
        input_width.onEndEdit.AddListener(OnInputWidthChange);
        input_high.onEndEdit.AddListener(OnInputHightChange);
        input_thick.onEndEdit.AddListener(OnInputThickChange);
        tog_left.onValueChanged.AddListener(OnValueChangedLeftRight);
        tog_right.onValueChanged.AddListener(OnValueChangedLeftRight);
        tog_up.onValueChanged.AddListener(OnValueChangedUpDown);
        tog_down.onValueChanged.AddListener(OnValueChangedUpDown);
        tog_forward.onValueChanged.AddListener(OnValueChangedForardBack);
        tog_back.onValueChanged.AddListener(OnValueChangedForardBack);
        tog_same_proportion.onValueChanged.AddListener(OnValueChangedSameProportion);
        tran_angle.ActionDrag = FunDragAngleSlider;
        tran_angle.ActionDragEnd = FunDragEndAngleSlider;
        tran_angle.ActionPointDown = FunDragEndAngleSlider;
        tran_angle.ActionInputEnd = FunInputAngleSlider;
    }
    /// <summary>
    /// Ignored while the panel is being filled; otherwise the unparsed text is sent for the model
    /// to interpret.
    /// </summary>
    private void OnInputWidthChange(String s)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.ActionModelChangeWidth, new List<object>() { s });
    }
    private void OnInputHightChange(string s)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.ActionModelChangeHeight, new List<object>() { s });
    }
    private void OnInputThickChange(string s)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.ActionModelChangeThick, new List<object>() { s });
    }
    /// <summary>
    /// Used by both left and right toggles and reads both states, not b. Left wins if both are on.
    /// It sends 1 for left, 2 for right and 0 when neither is on, the same codes InitUIWidth reads
    /// back.
    /// </summary>
    private void OnValueChangedLeftRight(bool b)
    {
        if (!b_init_ok)
        {
            return;
        }
        if (tog_left.isOn)
        {
            ActionChangeData?.Invoke(EditorActionType.ActionModelLockLeftRight, new List<object>() { 1 });
        }
        else if (tog_right.isOn)
        {
            ActionChangeData?.Invoke(EditorActionType.ActionModelLockLeftRight, new List<object>() { 2 });
        }
        else
        {
            ActionChangeData?.Invoke(EditorActionType.ActionModelLockLeftRight, new List<object>() { 0 });
        }
    }
    /// <summary>
    /// Same scheme for the vertical anchor: 1 up, 2 down, 0 none, with up taking priority.
    /// </summary>
    private void OnValueChangedUpDown(bool b)
    {
        if (!b_init_ok)
        {
            return;
        }
        if (tog_up.isOn)
        {
            ActionChangeData?.Invoke(EditorActionType.ActionModelLockUpDown, new List<object>() { 1 });
        }
        else if (tog_down.isOn)
        {
            ActionChangeData?.Invoke(EditorActionType.ActionModelLockUpDown, new List<object>() { 2 });
        }
        else
        {
            ActionChangeData?.Invoke(EditorActionType.ActionModelLockUpDown, new List<object>() { 0 });
        }
    }
    /// <summary>
    /// Same scheme for depth: 1 forward, 2 back, 0 none, with forward taking priority.
    /// </summary>
    private void OnValueChangedForardBack(bool b)
    {
        if (!b_init_ok)
        {
            return;
        }
        if (tog_forward.isOn)
        {
            ActionChangeData?.Invoke(EditorActionType.ActionModelLockQianHou, new List<object>() { 1 });
        }
        else if (tog_back.isOn)
        {
            ActionChangeData?.Invoke(EditorActionType.ActionModelLockQianHou, new List<object>() { 2 });
        }
        else
        {
            ActionChangeData?.Invoke(EditorActionType.ActionModelLockQianHou, new List<object>() { 0 });
        }
    }
    private void OnValueChangedSameProportion(bool b)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.ActionModelChangeSameProportion, new List<object>() { b });
    }
    /// <summary>
    /// While dragging, the angle is sent with false; the end of the drag, pointer down and typed
    /// input send true through the two handlers below.
    /// </summary>
    private void FunDragAngleSlider(string key, int v)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.ActionOnChangeModelAngle_int_bool, new List<object>() {v,false});
    }
    private void FunDragEndAngleSlider(string key, int v)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.ActionOnChangeModelAngle_int_bool, new List<object>() { v, true });
    }
    private void FunInputAngleSlider(string key, int v)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.ActionOnChangeModelAngle_int_bool, new List<object>() { v, true });
    }
    //绝对尺寸调整end
    //一键布灯
    private void InitEventAutoLight()
    { 
        box_title_autolight.OnChangeOpenClose = InitUI;
        btn_autolight_clear.onClick.AddListener(FunClearAutoLight);
        btn_autolight_queding.onClick.AddListener(FunAutoLightOK);
        box_autolight_pol_auto.ActionClick = FunTogModelAutoLightAutoLight;
        box_autolight_pol_rect.ActionClick = FunTogModelAutoLightRect;
        box_autolight_pol_circular.ActionClick = FunTogModelAutoLightCircular;
        box_autolight_pol_line.ActionClick = FunTogModelAutoLightLine;
        box_autolight_midu_global.ActionClick =FunClickMiduGlobal;
        box_autolight_midu_magin.ActionClick = FunClickMiduMagin;
        box_autolight_midu_num.ActionClick = FunClickMiduNum;

        vg_autolight_global_magin.ActionChange = FunActionDragMiduGlobalMagin;
        vg_autolight_global_num.ActionChange = FunActionDragMiduGlobalNum;

        vg_autolight_offset.ActionChange = FunSliderAutoLightOffsetDisChange;
        vg_autolight_start_offset.ActionChange = FunSliderAutoLightStartDisChange; 
        vg_autolight_r.ActionChange = FunSliderAutoLightRChange;
        vg_autolight_num.ActionChange = FunSliderAutoLightNumChange;
        vg_autolight_length.ActionChange = FunSliderAutoLightLengthChange;
        vg_autolight_width.ActionChange = FunSliderAutoLightWidthChange;
        vg_autolight_rotate.ActionChange = FunSliderAutoLightRotateChange;
    }
    /// <summary>
    /// Sends the working settings with flag b, then by default rebuilds the panel so the shown
    /// controls match the new polygon or density mode. b_init_ok is cleared around the rebuild so
    /// the re-initialised widgets do not fire edits back.
    /// </summary>
    private void CallChangeAutoLight(bool b, bool b_initui = true)
    {
        ActionChangeData?.Invoke(EditorActionType.ActionAutoLightChange, new List<object>() { temp_autolight_data, b });
        if (b_initui)
        {
            b_init_ok = false;
            InitUI();
            b_init_ok = true;
        }
    }
    /// <summary>
    /// Sends null settings with true and rebuilds. temp_autolight_data is kept, so the next
    /// InitUIAutoLight runs AutoLight on the same object.
    /// </summary>
    private void FunClearAutoLight()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.ActionAutoLightChange, new List<object>() { null, true });
        InitUI();
    }
    /// <summary>
    /// The auto-polygon box can only flip while one of the rect, circular or line boxes is
    /// selected; otherwise the click is ignored. The box is clicked first and SetAutoPol gets the
    /// negation of the state read before the click, so a selected box becomes false.
    /// </summary>
    private void FunTogModelAutoLightAutoLight()
    {
        if (con == null || con.mng == null)
        {
            return;
        }
        if (temp_autolight_data == null)
        {
            return;
        }
        bool cu = box_autolight_pol_auto.CheckSelected();
        bool b0 = box_autolight_pol_rect.CheckSelected();
        bool b1 = box_autolight_pol_circular.CheckSelected();
        bool b2 = box_autolight_pol_line.CheckSelected();
        if (b0 || b1 || b2)
        {
            box_autolight_pol_auto.Click();
            temp_autolight_data.SetAutoPol(!cu, data, con.mng);
            CallChangeAutoLight(false);        
        }
    }
    /// <summary>
    /// Updates the checkbox group for the clicked box, then applies the resulting type; the
    /// circular and line handlers below do the same with the boxes reordered.
    /// </summary>
    private void FunTogModelAutoLightRect()
    {
        CheckClickAutoLightCheckBox(box_autolight_pol_auto, box_autolight_pol_rect, box_autolight_pol_circular, box_autolight_pol_line);
        FunTogModelAutoLight();
    }
    private void FunTogModelAutoLightCircular()
    {
        CheckClickAutoLightCheckBox(box_autolight_pol_auto, box_autolight_pol_circular, box_autolight_pol_rect, box_autolight_pol_line);
        FunTogModelAutoLight();
    }
    private void FunTogModelAutoLightLine()
    {
        CheckClickAutoLightCheckBox(box_autolight_pol_auto, box_autolight_pol_line, box_autolight_pol_rect, box_autolight_pol_circular);
        FunTogModelAutoLight();
    }
    /// <summary>
    /// Sets four boxes to selected or uncheck in one call; null boxes are skipped.
    /// </summary>
    private static void TakeCheckBox(UICheckBox b0,bool v0, UICheckBox b1, bool v1, UICheckBox b2, bool v2, UICheckBox b3, bool v3)
    {
        b0?.Init(v0 ? CheckBoxType.selected : CheckBoxType.uncheck);
        b1?.Init(v1 ? CheckBoxType.selected : CheckBoxType.uncheck);
        b2?.Init(v2 ? CheckBoxType.selected : CheckBoxType.uncheck);
        b3?.Init(v3 ? CheckBoxType.selected : CheckBoxType.uncheck);
    }
    /// <summary>
    /// Decides the next state of the type boxes before the type is applied. With auto on, clicking
    /// the selected type clears it and clicking another makes it the only one. With auto off,
    /// clicking an unselected type makes it the only one and keeps auto off, and clicking the
    /// selected type changes nothing, so manual mode always keeps one type.
    /// </summary>
    private static void CheckClickAutoLightCheckBox(UICheckBox auto_light, UICheckBox box_click, UICheckBox box_other1, UICheckBox box_other2)
    {
        bool b_auto = auto_light.CheckSelected();
        bool v = box_click.CheckSelected();
        bool o1 = box_other1.CheckSelected();
        bool o2 = box_other2.CheckSelected();
        if (b_auto)
        {//自动多边形被选中了
            if (v)
            {//点击的被选中呢
                TakeCheckBox(auto_light, true, box_click, false, box_other1, false, box_other2, false);
            }
            else
            {//点击没选中呢
                TakeCheckBox(auto_light, true, box_click, true, box_other1, false, box_other2, false);
            }
        }
        else
        {//自动多边形没被选中
            if (!v)
            {//点击没选中呢
                TakeCheckBox(auto_light, false, box_click, true, box_other1, false, box_other2, false);
            }
        }
    }
    /// <summary>
    /// Maps the selected box to a polygon type, in order rect, circular, line, or none when none is
    /// selected. It sends a change only when SetPolygonType returns true; a false result leaves the
    /// data and panel as they are.
    /// </summary>
    private void FunTogModelAutoLight()
    {
        if (con == null || con.mng == null)
        {
            return;
        }
        if (temp_autolight_data == null)
        {
            return;
        }
        if (!b_init_ok)
        {
            return;
        }
        bool b0 = box_autolight_pol_rect.CheckSelected();
        bool b1 = box_autolight_pol_circular.CheckSelected();
        bool b2 = box_autolight_pol_line.CheckSelected();
        bool b3 = false;
        if (b0)
        {
            b3 = temp_autolight_data.SetPolygonType(AutoLightHelper.AutoSpotLightPolygonType.e_rect);
        }
        else if (b1)
        {
            b3 = temp_autolight_data.SetPolygonType(AutoLightHelper.AutoSpotLightPolygonType.e_circular);
        }
        else if (b2)
        {
            b3 = temp_autolight_data.SetPolygonType(AutoLightHelper.AutoSpotLightPolygonType.e_line);
        }
        else
        {
            b3 = temp_autolight_data.SetPolygonType(AutoLightHelper.AutoSpotLightPolygonType.none);
        }
        if (b3==false)
        {
            return;
        }
        CallChangeAutoLight(false);
    }
    /// <summary>
    /// num is already an int, so the round trip through float returns the same value; the change is
    /// sent and the panel rebuilt.
    /// </summary>
    private void FunActionDragMiduGlobalMagin(string key, int num)
    {
        if (!b_init_ok)
        {
            return;
        }
        if (temp_autolight_data == null)
        {
            return;
        }
        temp_autolight_data.SetMiduGlobalMagin(Mathf.RoundToInt((float)num));
        CallChangeAutoLight(false);
    }
    private void FunActionDragMiduGlobalNum(string key, int num)
    {
        if (!b_init_ok)
        {
            return;
        }
        if (temp_autolight_data == null)
        {
            return;
        }
        temp_autolight_data.SetMiduGlobalNum(Mathf.RoundToInt((float)num));
        CallChangeAutoLight(false);
    }
    /// <summary>
    /// Click toggles the box first, so the new selected state is passed to SetMiduGlobal; a false
    /// result sends nothing.
    /// </summary>
    private void FunClickMiduGlobal()
    {
        if (temp_autolight_data == null)
        {
            return;
        }
        if (!b_init_ok)
        {
            return;
        }
        box_autolight_midu_global.Click();
        if (temp_autolight_data.SetMiduGlobal(box_autolight_midu_global.CheckSelected()))
        {
            CallChangeAutoLight(false);
        }

    }
    /// <summary>
    /// Works as a radio button: clicking the already-selected spacing box does nothing; otherwise
    /// it switches the type, flips both boxes and sends.
    /// </summary>
    private void FunClickMiduMagin()
    {
        if (temp_autolight_data == null)
        {
            return;
        }
        if (!b_init_ok)
        {
            return;
        }
        if (!box_autolight_midu_magin.CheckSelected())
        {
            temp_autolight_data.SetMiduType(AutoLightHelper.AutoSpotLightDensityType.e_by_magin);
            box_autolight_midu_magin.Init(CheckBoxType.selected);
            box_autolight_midu_num.Init(CheckBoxType.uncheck);
            CallChangeAutoLight(false);
        }   
    }
    /// <summary>
    /// Mirror of FunClickMiduMagin for density by count.
    /// </summary>
    private void FunClickMiduNum()
    {
        if (temp_autolight_data == null)
        {
            return;
        }
        if (!b_init_ok)
        {
            return;
        }
        if (!box_autolight_midu_num.CheckSelected())
        {
            temp_autolight_data.SetMiduType(AutoLightHelper.AutoSpotLightDensityType.e_by_num);
            box_autolight_midu_num.Init(CheckBoxType.selected);
            box_autolight_midu_magin.Init(CheckBoxType.uncheck);
            CallChangeAutoLight(false);
        }
    }
    /// <summary>
    /// Each parameter handler below follows one pattern: ignored without settings or during
    /// filling, and sent only when the matching setter reports a change, so repeated equal values
    /// cause no refresh.
    /// </summary>
    private void FunSliderAutoLightOffsetDisChange(string key, int v)
    {
        if (temp_autolight_data == null)
        {
            return;
        }
        if (!b_init_ok)
        {
            return;
        }
        if (!temp_autolight_data.SetOffsetDis(v))
        {
            return;
        }
        CallChangeAutoLight(false);
    }
    private void FunSliderAutoLightStartDisChange(string key, int v)
    {
        if (temp_autolight_data == null)
        {
            return;
        }
        if (!b_init_ok)
        {
            return;
        }
        if (!temp_autolight_data.SetStartOffsetDis(v))
        {
            return;
        }
        CallChangeAutoLight(false);
    }
    private void FunSliderAutoLightRChange(string key, int v)
    {
        if (temp_autolight_data == null)
        {
            return;
        }
        if (!b_init_ok)
        {
            return;
        }
        if (!temp_autolight_data.SetR(v))
        {
            return;
        }
        CallChangeAutoLight(false);
    }
    private void FunSliderAutoLightNumChange(string key, int v)
    {
        if (temp_autolight_data == null)
        {
            return;
        }
        if (!b_init_ok)
        {
            return;
        }
        if (!temp_autolight_data.SetCircularNum(v))
        {
            return;
        }
        CallChangeAutoLight(false);
    }
    private void FunSliderAutoLightLengthChange(string key, int v)
    {
        if (temp_autolight_data == null)
        {
            return;
        }
        if (!b_init_ok)
        {
            return;
        }
        if (!temp_autolight_data.SetLength(v))
        {
            return;
        }
        CallChangeAutoLight(false);
    }
    private void FunSliderAutoLightWidthChange(string key, int v)
    {
        if (temp_autolight_data == null)
        {
            return;
        }
        if (!b_init_ok)
        {
            return;
        }
        if (!temp_autolight_data.SetWidth(v))
        {
            return;
        }
        CallChangeAutoLight(false);
    }
    private void FunSliderAutoLightRotateChange(string key, int v)
    {
        if (temp_autolight_data == null)
        {
            return;
        }
        if (!b_init_ok)
        {
            return;
        }
        if (!temp_autolight_data.SetRotate(v))
        {
            return;
        }
        CallChangeAutoLight(false);
    }
    /// <summary>
    /// Confirms the auto layout: temporary lights are cleared from the data, the settings are sent
    /// with true and the panel rebuilt. Only after that rebuild is temp_autolight_data dropped, so
    /// later edits start from a fresh object.
    /// </summary>
    private void FunAutoLightOK()
    {
        if (!b_init_ok)
        {
            return;
        }
        if (data == null)
        {
            return;
        }
        data.SetAutoLightTemps(null);
        CallChangeAutoLight(true);
        temp_autolight_data = null;
    }
    /// <summary>
    /// Handles a per-edge input. The key built in CreateAutoLightList is split back into list and
    /// item indexes, for example "1_0" gives a=1, b=0. A key that does not split into two integers
    /// is ignored, and the change is sent only when SetLineNumOrMagin accepts it.
    /// </summary>
    private void FunActionDrag(string key, int num)
    {
        if (!b_init_ok)
        {
            return;
        }
        if (temp_autolight_data == null)
        {
            return;
        }
        string[] str = key.Split('_');
        if (str.Length != 2)
        {
            return;
        }
        int a = 0; int b = 0;
        if (!int.TryParse(str[0], out a))
        {
            return;
        }
        if (!int.TryParse(str[1], out b))
        {
            return;
        }
        if (temp_autolight_data.SetLineNumOrMagin(a, b, num) == false)
        {
            return;
        }
        CallChangeAutoLight(false);
    }
    //一键布灯end
    //编辑灯光
    private void InitEventEditorLight()
    {
        box_title_editorlight.OnChangeOpenClose = InitUI;
    }
    //编辑灯光end
    

    //编辑结构
    private void InitEventEditorStruct()
    {
        box_title_editorstruct.OnChangeOpenClose = InitUI;
    }
    //编辑结构end
    private void FunOnClickBuer()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.e_house_model_buer, null);
    }
}
