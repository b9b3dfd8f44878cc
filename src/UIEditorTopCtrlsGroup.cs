/*
 * Builds and drives a bar of editor controls: a caller passes InitUI a dictionary from
 * EditorActionType to a state byte, every control is hidden, and then only the buttons and check
 * boxes whose action type is a key are shown again. EditorControl.ParTopCtrlState turns each byte
 * into an enabled flag and, for check boxes, a checked flag. Listeners are wired once in Awake,
 * and each handler forwards one fixed EditorActionType through CallAction, which ignores input
 * while two or more touches are down and otherwise raises ActionChangeData. Buttons report a null
 * parameter list, while check boxes are clicked first and report a one-element list holding
 * CheckSelected(). The b_init_ok flag is shared by InitUI and every handler, so no event leaves
 * this component while the layout is being rebuilt.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZalreRen;

/// <summary>
/// 编辑器顶部大组功能按钮
/// </summary>
public class UIEditorTopCtrlsGroup : MonoBehaviour
{
    /// <summary>
    /// Outgoing event carrying the action type and an optional parameter list: null for buttons, a
    /// one-element list with the box's CheckSelected() result for check boxes. CallAction uses
    /// ?.Invoke, so while nothing is assigned, events are simply dropped.
    /// </summary>
    public Action<EditorActionType, List<object>> ActionChangeData;
    /// <summary>
    /// Gate read by every handler. It starts true, so clicks work even before InitUI is first
    /// called, and it is false only while InitUI runs InitUIGroup.
    /// </summary>
    bool b_init_ok = true;
    /// <summary>
    /// Container objects that HideAll deactivates and nothing reactivates by name; they come back
    /// only if one is the direct parent of a control that InitItem shows.
    /// </summary>
    [SerializeField] private GameObject obj_ctrl1;
    [SerializeField] private GameObject obj_ctrl2;
    /// <summary>
    /// Every Button and UICheckBox here must be assigned in the inspector: InitEvent and HideAll
    /// dereference them without null checks, while InitItem skips a null control.
    /// </summary>
    [SerializeField] private Button btn_quality;
    [SerializeField] private Button btn_set;
    [SerializeField] private Button btn_jietu;
    [SerializeField] private Button btn_render;
    [SerializeField] private Button btn_ditu;
    [SerializeField] private Button btn_record;
    [SerializeField] private Button btn_chexiao;
    [SerializeField] private Button btn_huanyuan;
    [SerializeField] private Button btn_mirror_x;
    [SerializeField] private Button btn_mirror_y;
    [SerializeField] private Button btn_rotate;
    [SerializeField] private Button btn_copy;
    [SerializeField] private Button btn_delete;
    [SerializeField] private Button btn_tongkuan;
    [SerializeField] private Button btn_choose_all;
    [SerializeField] private Button btn_choose_other;
    [SerializeField] private Button btn_uvfill;
    [SerializeField] private Button btn_un_uvfill;
    [SerializeField] private Button btn_fill_lie;
    [SerializeField] private Button btn_fill_hang;
    [SerializeField] private Button btn_union;
    [SerializeField] private Button btn_split;
    [SerializeField] private Button btn_junfen_shuiping;
    [SerializeField] private Button btn_junfen_chuizhi;
    [SerializeField] private Button btn_juzhong;
    [SerializeField] private Button btn_daduan;
    [SerializeField] private Button btn_change_forward;
    [SerializeField] private Button btn_group;
    [SerializeField] private Button btn_ungroup;
    [SerializeField] private Button btn_savegroup;
    [SerializeField] private Button btn_editor;
    [SerializeField] private Button btn_kuangxuan;
    [SerializeField] private Button btn_texie;
    [SerializeField] private Button btn_new;
    [SerializeField] private Button btn_tiqu;
    [SerializeField] private Button btn_clear;
    [SerializeField] private Button btn_cancel;
    [SerializeField] private Button btn_belong;
    [SerializeField] private Button btn_alignment_gap;
    [SerializeField] private Button btn_cli_union;
    [SerializeField] private Button btn_cli_intersection;
    [SerializeField] private Button btn_cli_difference;
    [SerializeField] private Button btn_un_cli;
    /// <summary>
    /// Check boxes get their handler through ActionClick instead of onClick, and InitItem also
    /// restores their checked look and dims them through a CanvasGroup.
    /// </summary>
    [SerializeField] private UICheckBox box_biaochi;
    [SerializeField] private UICheckBox box_show_point;
    [SerializeField] private UICheckBox box_annimation;
    [SerializeField] private UICheckBox box_opendoor;
    [SerializeField] private UICheckBox box_show;
    [SerializeField] private UICheckBox box_alone;
    [SerializeField] private UICheckBox box_model_light;
    /// <summary>
    /// Awake runs once per component instance, so the listeners are wired once before any click can
    /// arrive.
    /// </summary>
    private void Awake()
    {
        InitEvent();
    }
    private void OnDestroy()
    {
        // Drops the subscriber references so whatever was assigned is no longer reachable through
        // this destroyed component.
        ActionChangeData = null;
    }
    /// <summary>
    /// Can be called repeatedly to switch layouts; each call starts from a fully hidden bar, so a
    /// control missing from the new dictionary disappears even if an earlier call showed it.
    /// </summary>
    public void InitUI(Dictionary<EditorActionType, byte> dic)
    {
        // Any handler that runs during the rebuild returns without raising ActionChangeData. If
        // InitUIGroup throws, the flag stays false and every later click is ignored until a later
        // InitUI completes.
        b_init_ok = false;
        InitUIGroup(dic);
        b_init_ok = true;
    }
    /// <summary>
    /// Deactivates both containers and every serialized control; it leaves interactable, check
    /// state and alpha alone, and InitItem sets those again for whatever it shows.
    /// </summary>
    private void HideAll()
    {
        obj_ctrl1.gameObject.SetActive(false);
        obj_ctrl2.gameObject.SetActive(false);
        btn_quality.gameObject.SetActive(false);
        btn_set.gameObject.SetActive(false);
        btn_jietu.gameObject.SetActive(false);
        btn_render.gameObject.SetActive(false);
        btn_ditu.gameObject.SetActive(false);

        btn_record.gameObject.SetActive(false);
        btn_chexiao.gameObject.SetActive(false);

        btn_huanyuan.gameObject.SetActive(false);
        btn_mirror_x.gameObject.SetActive(false);
        btn_mirror_y.gameObject.SetActive(false);
        btn_rotate.gameObject.SetActive(false);
        btn_copy.gameObject.SetActive(false);
        btn_delete.gameObject.SetActive(false);
        btn_tongkuan.gameObject.SetActive(false);
        btn_choose_all.gameObject.SetActive(false);
        btn_choose_other.gameObject.SetActive(false);
        btn_uvfill.gameObject.SetActive(false);
        btn_un_uvfill.gameObject.SetActive(false);
        btn_fill_lie.gameObject.SetActive(false);
        btn_fill_hang.gameObject.SetActive(false);
        btn_union.gameObject.SetActive(false);
        btn_split.gameObject.SetActive(false);
        btn_junfen_shuiping.gameObject.SetActive(false);
        btn_junfen_chuizhi.gameObject.SetActive(false);
        btn_juzhong.gameObject.SetActive(false);
        btn_daduan.gameObject.SetActive(false);
        btn_change_forward.gameObject.SetActive(false);
        btn_group.gameObject.SetActive(false);
        btn_ungroup.gameObject.SetActive(false);
        btn_savegroup.gameObject.SetActive(false);
        btn_editor.gameObject.SetActive(false);
        btn_kuangxuan.gameObject.SetActive(false);
        btn_texie.gameObject.SetActive(false);
        btn_new.gameObject.SetActive(false);
        btn_tiqu.gameObject.SetActive(false);
        btn_clear.gameObject.SetActive(false);
        btn_cancel.gameObject.SetActive(false);
        btn_belong.gameObject.SetActive(false);
        btn_alignment_gap.gameObject.SetActive(false);
        btn_cli_union.gameObject.SetActive(false);
        btn_cli_intersection.gameObject.SetActive(false);
        btn_cli_difference.gameObject.SetActive(false);
        btn_un_cli.gameObject.SetActive(false);
        // Check boxes are hidden through their own GameObject, like buttons; any CanvasGroup alpha
        // set by a previous InitUI stays until InitItem sets it again.
        box_biaochi.gameObject.SetActive(false);
        box_show_point.gameObject.SetActive(false);
        box_annimation.gameObject.SetActive(false);
        box_opendoor.gameObject.SetActive(false);
        box_show.gameObject.SetActive(false);
        box_alone.gameObject.SetActive(false);
        box_model_light.gameObject.SetActive(false);
    }
    /// <summary>
    /// 仅显示当前顶部按钮
    /// </summary>
    /// <param name="dic"></param>
    private void InitUIGroup(Dictionary<EditorActionType, byte> dic)
    {
        // Hiding first makes each call a replace rather than a merge: with dic = { e_copy,
        // e_delete }, only btn_copy and btn_delete and their parents end up visible, and an empty
        // or null dictionary leaves the whole bar hidden.
        HideAll();
        // The order of these calls does not change the result, since each call only turns its own
        // control and that control's parent on, never off.
        InitItem(btn_quality, EditorActionType.e_quality, dic);
        InitItem(btn_set, EditorActionType.e_set, dic);
        InitItem(btn_jietu, EditorActionType.e_jietu, dic);
        InitItem(btn_render, EditorActionType.e_render, dic);
        InitItem(btn_ditu, EditorActionType.e_ditu, dic);

        InitItem(btn_record, EditorActionType.e_record, dic);
        InitItem(btn_chexiao, EditorActionType.e_chexiao, dic);

        InitItem(btn_huanyuan, EditorActionType.e_huanyuan, dic);
        InitItem(btn_mirror_x, EditorActionType.e_mirror_x, dic);
        InitItem(btn_mirror_y, EditorActionType.e_mirror_y, dic);
        InitItem(btn_rotate, EditorActionType.e_rotate, dic);
        InitItem(btn_copy, EditorActionType.e_copy, dic);
        InitItem(btn_delete, EditorActionType.e_delete, dic);
        InitItem(btn_tongkuan, EditorActionType.e_tongkuan, dic);
        InitItem(btn_choose_all, EditorActionType.e_choose_all, dic);
        InitItem(btn_choose_other, EditorActionType.e_choose_other, dic);
        InitItem(btn_uvfill, EditorActionType.e_uvfill, dic);
        InitItem(btn_un_uvfill, EditorActionType.e_un_uvfill, dic);
        InitItem(btn_fill_lie, EditorActionType.e_fill_lie, dic);
        InitItem(btn_fill_hang, EditorActionType.e_fill_hang, dic);
        InitItem(btn_union, EditorActionType.e_union, dic);
        InitItem(btn_split, EditorActionType.e_split, dic);
        InitItem(btn_junfen_shuiping, EditorActionType.e_junfen_shuiping, dic);
        InitItem(btn_junfen_chuizhi, EditorActionType.e_junfen_chuizhi, dic);
        InitItem(btn_juzhong, EditorActionType.e_juzhong, dic);
        InitItem(btn_daduan, EditorActionType.e_daduan, dic);
        InitItem(btn_change_forward, EditorActionType.e_change_forward, dic);
        InitItem(btn_group, EditorActionType.e_group, dic);
        InitItem(btn_ungroup, EditorActionType.e_ungroup, dic);
        InitItem(btn_savegroup, EditorActionType.e_savegroup, dic);
        InitItem(btn_editor, EditorActionType.e_editor, dic);
        InitItem(btn_kuangxuan, EditorActionType.e_kuangxuan, dic);
        InitItem(btn_texie, EditorActionType.e_texie, dic);
        InitItem(btn_new, EditorActionType.e_new, dic);
        InitItem(btn_tiqu, EditorActionType.e_tiqu, dic);
        InitItem(btn_clear, EditorActionType.e_clear, dic);
        InitItem(btn_cancel, EditorActionType.e_cancel, dic);
        InitItem(btn_belong, EditorActionType.e_belong, dic);
        InitItem(btn_alignment_gap, EditorActionType.e_alignment_gap, dic);
        InitItem(btn_cli_union, EditorActionType.e_cli_union, dic);
        InitItem(btn_cli_intersection, EditorActionType.e_cli_intersection, dic);
        InitItem(btn_cli_difference, EditorActionType.e_cli_difference, dic);
        InitItem(btn_un_cli, EditorActionType.e_un_cli, dic);
        // The *_bool action types go to UICheckBox fields, so overload resolution picks the
        // check-box InitItem, which also reads a checked flag from the same state byte.
        InitItem(box_biaochi, EditorActionType.e_show_biaochi_bool, dic);
        InitItem(box_show_point, EditorActionType.e_show_point_bool, dic);
        InitItem(box_annimation, EditorActionType.e_animation_bool, dic);
        InitItem(box_opendoor, EditorActionType.e_opendoor_bool, dic);
        InitItem(box_show, EditorActionType.e_show_bool, dic);
        InitItem(box_alone, EditorActionType.e_alone_bool, dic);
        InitItem(box_model_light, EditorActionType.e_model_light_bool, dic);
    }
    /// <summary>
    /// Shows the button and its parent when t is a key of dic, then sets interactable from the
    /// state byte; when t is absent, the button keeps the hidden state HideAll gave it.
    /// </summary>
    private static void InitItem(Button btn, EditorActionType t, Dictionary<EditorActionType, byte> dic)
    {
        // A null button or a null dictionary makes this a no-op, so InitUI(null) leaves every
        // control hidden.
        if (btn == null || dic == null)
        {
            return;
        }
        // The indexer is read only after ContainsKey succeeds, so an action type missing from the
        // dictionary never throws KeyNotFoundException.
        if (dic.ContainsKey(t))
        {
            // The parent is activated first because HideAll may have deactivated it, and a child
            // under an inactive parent stays invisible even when its own active flag is true.
            btn.transform.parent.gameObject.SetActive(true);
            btn.gameObject.SetActive(true);
            byte state = dic[t];
            // b starts false, so if ParTopCtrlState does not set it for a given state, the button
            // is visible but not clickable.
            bool b = false;
            EditorControl.ParTopCtrlState(state, ref b);
            btn.interactable = b;
        }
    }
    /// <summary>
    /// Follows the same visibility rule as the Button overload; here the state byte also yields a
    /// checked flag that picks the box's visual state.
    /// </summary>
    private static void InitItem(UICheckBox box, EditorActionType t, Dictionary<EditorActionType, byte> dic)
    {
        if (box == null || dic == null)
        {
            return;
        }
        if (dic.ContainsKey(t))
        {
            box.transform.parent.gameObject.SetActive(true);
            box.gameObject.SetActive(true);
            byte state = dic[t];
            bool b = false;
            bool check = false;
            // This overload of ParTopCtrlState fills both flags from one byte. Both start false,
            // so a flag it leaves untouched means disabled and CheckBoxType.Little.
            EditorControl.ParTopCtrlState(state, ref b, ref check);
            // Only the inner btn is disabled and the box itself stays active, which is why the
            // dimming below is applied separately.
            box.btn.interactable = b;
            // A checked flag maps to CheckBoxType.Selected and an unchecked one to
            // CheckBoxType.Little.
            box.Init(check ? CheckBoxType.Selected : CheckBoxType.Little);
            // UITools.AddMissingComponent supplies the CanvasGroup on the box's transform. Alpha
            // is 1 when interactable and 0.32 when not, so a box enabled again by a later InitUI
            // returns to full opacity.
            UITools.AddMissingComponent<CanvasGroup>(box.transform).alpha = b ? 1f : 0.32f;
        }
    }
    /// <summary>
    /// Button listeners are appended with AddListener, while each check box takes one ActionClick
    /// assignment that replaces the previous value. A second call would therefore make each button
    /// fire its action twice but leave check boxes unchanged.
    /// </summary>
    private void InitEvent()
    {
        btn_quality.onClick.AddListener(FunOnClickQuality);
        btn_set.onClick.AddListener(FunOnClickSet);
        btn_jietu.onClick.AddListener(FunOnClickJieTu);
        btn_render.onClick.AddListener(FunOnClickRender);
        btn_ditu.onClick.AddListener(FunOnClickDitu);
        btn_record.onClick.AddListener(FunOnClickRecord);
        btn_chexiao.onClick.AddListener(FunOnClick_CheXiao);
        btn_huanyuan.onClick.AddListener(FunOnClick_HuanYuan);
        btn_mirror_x.onClick.AddListener(FunOnClickMirrorX);
        btn_mirror_y.onClick.AddListener(FunOnClickMirrorY);
        btn_rotate.onClick.AddListener(FunOnClickRotate);
        btn_copy.onClick.AddListener(FunOnClickCopy);
        btn_delete.onClick.AddListener(FunOnClickDelete);
        btn_tongkuan.onClick.AddListener(FunOnClickTongKuan);
        btn_choose_all.onClick.AddListener(FunOnClickChooseAll);
        btn_choose_other.onClick.AddListener(FunOnClickChooseOther);
        btn_uvfill.onClick.AddListener(FunOnClickUVFill);
        btn_un_uvfill.onClick.AddListener(FunOnClickUnUVFill);
        btn_fill_lie.onClick.AddListener(FunOnClickFillLie);
        btn_fill_hang.onClick.AddListener(FunOnClickFillHang);
        btn_union.onClick.AddListener(FunOnClickUnion);
        btn_split.onClick.AddListener(FunOnClickSplit);
        btn_junfen_shuiping.onClick.AddListener(FunOnClickJunFenShuiPing);
        btn_junfen_chuizhi.onClick.AddListener(FunOnClickJunFenChuiZhi);
        btn_juzhong.onClick.AddListener(FunOnClickJuZhong);
        btn_daduan.onClick.AddListener(FunOnClickDaduan);
        btn_change_forward.onClick.AddListener(FunOnClickChangeForward);
        btn_group.onClick.AddListener(FunOnClickGroup);
        btn_ungroup.onClick.AddListener(FunOnClickUnGroup);
        btn_savegroup.onClick.AddListener(FunOnClickSaveGroup);
        btn_editor.onClick.AddListener(FunOnClickEditor);
        btn_kuangxuan.onClick.AddListener(FunOnClickKuangXuan);
        btn_texie.onClick.AddListener(FunOnClickTeXie);
        btn_new.onClick.AddListener(FunOnClickNew);
        btn_tiqu.onClick.AddListener(FunOnClickTiQu);
        btn_clear.onClick.AddListener(FunOnClickClear);
        btn_cancel.onClick.AddListener(FunOnClickCancel);
        btn_belong.onClick.AddListener(FunOnClickBelong);
        // The handler name is used as it stands; it is the one that raises e_alignment_gap for
        // btn_alignment_gap.
        btn_alignment_gap.onClick.AddListener(FunOnClickAlignmeshtGap);
        btn_cli_union.onClick.AddListener(FunOnClickCliUnion);
        btn_cli_intersection.onClick.AddListener(FunOnClickCliIntersection);
        btn_cli_difference.onClick.AddListener(FunOnClickCliDifference);
        btn_un_cli.onClick.AddListener(FunOnClickUnCli);
        // Assigning rather than combining means an ActionClick set on these boxes before Awake is
        // overwritten.
        box_biaochi.ActionClick = FunOnChange_BiaoChi;
        box_show_point.ActionClick = FunOnChangeShowPoint;
        box_annimation.ActionClick = FunOnChange_Animation;
        box_opendoor.ActionClick = FunOnChangeOpenDoor;
        box_show.ActionClick = FunOnChange_Show;
        box_alone.ActionClick = FunOnChange_Alone;
        box_model_light.ActionClick = FunOnChange_ModelLight;
    }
    /// <summary>
    /// Each button handler follows one pattern: return while InitUI is rebuilding, otherwise
    /// forward one fixed EditorActionType.
    /// </summary>
    private void FunOnClickQuality()
    {
        if (!b_init_ok)
        {
            return;
        }
        // No list is passed, so subscribers receive null as the parameters for every button
        // action.
        CallAction(EditorActionType.e_quality);
    }
    private void FunOnClickSet()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_set);
    }
    private void FunOnClickJieTu()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_jietu);
    }
    private void FunOnClickRender()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_render);
    }
    private void FunOnClickDitu()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_ditu);
    }
    private void FunOnClickRecord()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_record);
    }
    private void FunOnClick_CheXiao()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_chexiao);
    }
    private void FunOnClick_HuanYuan()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_huanyuan);
    }
    private void FunOnClickMirrorX()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_mirror_x);
    }
    private void FunOnClickMirrorY()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_mirror_y);
    }
    private void FunOnClickRotate()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_rotate);
    }
    private void FunOnClickCopy()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_copy);
    }
    private void FunOnClickDelete()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_delete);
    }
    private void FunOnClickTongKuan()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_tongkuan);
    }
    private void FunOnClickChooseAll()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_choose_all);
    }
    private void FunOnClickChooseOther()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_choose_other);
    }
    private void FunOnClickUVFill()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_uvfill);
    }
    private void FunOnClickUnUVFill()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_un_uvfill);
    }
    private void FunOnClickFillLie()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_fill_lie);
    }
    private void FunOnClickFillHang()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_fill_hang);
    }
    private void FunOnClickUnion()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_union);
    }
    private void FunOnClickSplit()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_split);
    }
    private void FunOnClickJunFenShuiPing()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_junfen_shuiping);
    }
    private void FunOnClickJunFenChuiZhi()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_junfen_chuizhi);
    }
    private void FunOnClickJuZhong()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_juzhong);
    }
    private void FunOnClickDaduan()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_daduan);
    }
    private void FunOnClickChangeForward()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_change_forward);
    }
    private void FunOnClickGroup()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_group);
    }
    private void FunOnClickUnGroup()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_ungroup);
    }
    private void FunOnClickSaveGroup()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_savegroup);
    }
    private void FunOnClickEditor()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_editor);
    }
    private void FunOnClickKuangXuan()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_kuangxuan);
    }
    private void FunOnClickTeXie()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_texie);
    }
    private void FunOnClickNew()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_new);
    }
    private void FunOnClickTiQu()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_tiqu);
    }
    private void FunOnClickClear()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_clear);
    }
    private void FunOnClickCancel()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_cancel);
    }
    private void FunOnClickBelong()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_belong);
    }
    /// <summary>
    /// Raises e_alignment_gap despite the spelling of its own name; InitEvent wires it to
    /// btn_alignment_gap.
    /// </summary>
    private void FunOnClickAlignmeshtGap()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_alignment_gap);
    }
    private void FunOnClickCliUnion()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_cli_union);
    }
    private void FunOnClickCliIntersection()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_cli_intersection);
    }
    private void FunOnClickCliDifference()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_cli_difference);
    }
    private void FunOnClickUnCli()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_un_cli);
    }

    /// <summary>
    /// Check box handlers keep the same b_init_ok gate but pass the UICheckBox itself, so
    /// CallAction can click it and report its resulting state.
    /// </summary>
    private void FunOnChange_ModelLight()
    {
        if (!b_init_ok)
        {
            return;
        }
        // Passing box_model_light selects the UICheckBox overload of CallAction rather than the
        // List<object> one.
        CallAction(EditorActionType.e_model_light_bool, box_model_light);
    }
    private void FunOnChange_Alone()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_alone_bool, box_alone);
    }
    private void FunOnChange_BiaoChi()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_show_biaochi_bool, box_biaochi);
    }
    private void FunOnChangeShowPoint()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_show_point_bool, box_show_point);
    }
    private void FunOnChange_Animation()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_animation_bool, box_annimation);
    }
    private void FunOnChangeOpenDoor()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_opendoor_bool, box_opendoor);
    }
    private void FunOnChange_Show()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_show_bool, box_show);
    }
    /// <summary>
    /// Shared by every button handler; pars defaults to null and is passed through unchanged.
    /// </summary>
    private void CallAction(EditorActionType t, List<object> pars = null)
    {
        // A click that arrives while two or more fingers touch the screen is discarded, so a
        // multi-finger gesture over the bar triggers no editor action; with no touches or one
        // touch, the event goes through.
        if (Input.touchCount >= 2)
        {
            return;
        }
        ActionChangeData?.Invoke(t, pars);
    }
    /// <summary>
    /// The box is clicked only after the multi-touch check passes, so a rejected event neither
    /// changes the box nor reaches subscribers.
    /// </summary>
    private void CallAction(EditorActionType t, UICheckBox target)
    {
        if (Input.touchCount >= 2)
        {
            return;
        }
        // Click runs before CheckSelected, so the value sent reflects any change Click makes to
        // the selection.
        target.Click();
        // A fresh list is built for each event, always with exactly one element: the
        // CheckSelected() result stored as object, which subscribers read at index 0.
        ActionChangeData?.Invoke(t, new List<object>() { target.CheckSelected() });
    }
}
