/*
 * Builds the editor's top toolbar of buttons and check boxes, and turns each click into an
 * EditorActionType sent through CallAction. InitUI first hides every widget, then shows only those
 * whose action type is in show_ts, and sets each shown one from true_state: interactable for
 * buttons, checked or unchecked for boxes. InitEvent wires each widget to its own handler. Every
 * handler checks b_init_ok before calling CallAction, so nothing is forwarded while InitUI is
 * rebuilding the widgets.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class UIEditorTopCtrlGroup : UIEditorCtrlGroup
{
    [SerializeField]
    private Button btn_new;
    [SerializeField]
    private Button btn_fuwei;
    [SerializeField]
    private Button btn_chexiao;
    [SerializeField]
    private Button btn_huanyuan;

    [SerializeField]
    private Button btn_clear; //清除

    [SerializeField]
    private Button btn_mirror;
    [SerializeField]
    private Button btn_fanzhuan;
    [SerializeField]
    private Button btn_rotate;
    [SerializeField]
    private Button btn_jietu;
    [SerializeField]
    private Button btn_quality;
    [SerializeField]
    private Button btn_set;
    [SerializeField]
    private Button btn_ditu;

    [SerializeField]
    private Button btn_render;

    [SerializeField]
    private Button btn_jietu_panorama;

    [SerializeField]
    private Button btn_record;

    //是否已经初始化
    private bool b_init_ok = true;
    //标尺
    [SerializeField]
    private UICheckBox box_biaochi;
    [SerializeField]
    private UICheckBox box_show_point;
    [SerializeField]
    private UICheckBox box_annimation;
    //车库门开关
    [SerializeField]
    private UICheckBox box_opendoor;
    //显示/隐藏全部
    [SerializeField]
    private UICheckBox box_show;
    /// <summary>
    /// Takes the list of actions to show and the list of actions that start enabled or checked,
    /// then rebuilds the toolbar from scratch.
    /// </summary>
    public void InitUI(List<EditorActionType> show_ts, List<EditorActionType> true_state)
    {
        // Lowering b_init_ok makes any handler that runs while the widgets are being updated
        // return without calling CallAction.
        b_init_ok = false;
        InitUIGroup(show_ts, true_state);
        // This is only reached if InitUIGroup returns normally. If it throws, b_init_ok stays
        // false and every handler ignores input until InitUI succeeds.
        b_init_ok = true;
    }
    /// <summary>
    /// 完全关闭
    /// </summary>
    private void HideAll()
    {
        // Resets all widgets to hidden so that any widget whose action is absent from show_ts
        // stays hidden after InitItem runs. btn_jietu_panorama has no InitItem call, so this is
        // the only place in this class that sets its visibility.
        btn_new.gameObject.SetActive(false);
        btn_fuwei.gameObject.SetActive(false);
        btn_chexiao.gameObject.SetActive(false);
        btn_huanyuan.gameObject.SetActive(false);
        btn_clear.gameObject.SetActive(false);
        btn_mirror.gameObject.SetActive(false);
        btn_fanzhuan.gameObject.SetActive(false);
        btn_jietu.gameObject.SetActive(false);
        btn_quality.gameObject.SetActive(false);
        btn_set.gameObject.SetActive(false);
        btn_rotate.gameObject.SetActive(false);
        btn_ditu.gameObject.SetActive(false);
        btn_render.gameObject.SetActive(false);
        btn_record.gameObject.SetActive(false);
        btn_jietu_panorama.gameObject.SetActive(false);

        box_biaochi.gameObject.SetActive(false);
        box_show_point.gameObject.SetActive(false);
        box_annimation.gameObject.SetActive(false);
        box_opendoor.gameObject.SetActive(false);
        box_show.gameObject.SetActive(false);
    }
    /// <summary>
    /// Example: with show_ts = [e_new, e_clear] and true_state = [e_new], btn_new is shown and
    /// interactable, btn_clear is shown but not interactable, and every other widget stays hidden.
    /// If show_ts is null, each InitItem returns early and the whole toolbar stays hidden.
    /// </summary>
    private void InitUIGroup(List<EditorActionType> show_ts, List<EditorActionType> true_state)
    {
        HideAll();
        InitItem(btn_new, EditorActionType.e_new, show_ts, true_state);
        InitItem(btn_fuwei, EditorActionType.e_fuwei, show_ts, true_state);
        InitItem(btn_chexiao, EditorActionType.e_chexiao, show_ts, true_state);
        InitItem(btn_huanyuan, EditorActionType.e_huanyuan, show_ts, true_state);
        InitItem(btn_clear, EditorActionType.e_clear, show_ts, true_state);
        // The mirror button maps to e_mirror_x, and the fanzhuan button maps to e_mirror_y. The
        // click handlers below use the same pairing.
        InitItem(btn_mirror, EditorActionType.e_mirror_x, show_ts, true_state);
        InitItem(btn_fanzhuan, EditorActionType.e_mirror_y, show_ts, true_state);
        InitItem(btn_jietu, EditorActionType.e_jietu, show_ts, true_state);
        InitItem(btn_quality, EditorActionType.e_quality, show_ts, true_state);
        InitItem(btn_set, EditorActionType.e_set, show_ts, true_state);
        InitItem(btn_render, EditorActionType.e_render, show_ts, true_state);
        InitItem(btn_record, EditorActionType.e_record, show_ts, true_state);

        InitItem(btn_rotate, EditorActionType.e_rotate, show_ts, true_state);

        InitItem(btn_ditu, EditorActionType.e_ditu, show_ts, true_state);

        InitItem(box_biaochi, EditorActionType.e_show_biaochi_bool, show_ts, true_state);
        InitItem(box_show_point, EditorActionType.e_show_point_bool, show_ts, true_state);
        InitItem(box_annimation, EditorActionType.e_animation_bool, show_ts, true_state);
        InitItem(box_opendoor, EditorActionType.e_opendoor_bool, show_ts, true_state);
        InitItem(box_show, EditorActionType.e_show_bool, show_ts, true_state);
    }
    /// <summary>
    /// This overload only shows the button when its type is in show_ts. Unlike the four-argument
    /// overload, it never changes interactable.
    /// </summary>
    private static void InitItem(Button btn, EditorActionType t, List<EditorActionType> show_ts)
    {
        if (btn == null || show_ts == null)
        {
            return;
        }
        if (show_ts.Contains(t))
        {
            btn.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// A null button or a null show_ts is skipped. A button whose type is not in show_ts is left
    /// untouched, which means still hidden after HideAll.
    /// </summary>
    private static void InitItem(Button btn, EditorActionType t, List<EditorActionType> show_ts, List<EditorActionType> true_state)
    {
        if (btn == null || show_ts == null)
        {
            return;
        }
        if (show_ts.Contains(t))
        {
            btn.gameObject.SetActive(true);
            // A null true_state counts as empty, so every shown button becomes non-interactable.
            bool interable = (true_state != null && true_state.Contains(t));
            btn.interactable = interable;
        }
    }
    /// <summary>
    /// Does the same for check boxes, but sets the box's checked state instead of interactable.
    /// </summary>
    private static void InitItem(UICheckBox box, EditorActionType t, List<EditorActionType> show_ts, List<EditorActionType> true_state)
    {
        if (box == null || show_ts == null)
        {
            return;
        }
        if (show_ts.Contains(t))
        {
            box.gameObject.SetActive(true);
            bool state = true_state != null && true_state.Contains(t);
            // Membership in true_state selects e_true, and anything else, including a null
            // true_state, selects e_false.
            box.Init(state ? CheckBoxType.e_true : CheckBoxType.e_false);
        }
    }
    /// <summary>
    /// AddListener appends rather than replaces, so if this runs twice each button fires its
    /// handler twice per click.
    /// </summary>
    protected override void InitEvent()
    {
        btn_fuwei.onClick.AddListener(FunOnClickFW);
        btn_new.onClick.AddListener(FunOnClickNew);
        btn_chexiao.onClick.AddListener(FunOnClick_CX);
        btn_huanyuan.onClick.AddListener(FunOnClick_HY);
        btn_clear.onClick.AddListener(FunOnClick_Clear);
        btn_mirror.onClick.AddListener(FunOnClickMirror);
        btn_fanzhuan.onClick.AddListener(FunOnClickFanZhuan);
        btn_jietu.onClick.AddListener(FunOnClickJieTu);

        btn_quality.onClick.AddListener(FunOnClickQuality);
        btn_set.onClick.AddListener(FunOnClickSet);

        btn_rotate.onClick.AddListener(FunOnClickRotate);

        btn_render.onClick.AddListener(FunOnClickRender);

        btn_record.onClick.AddListener(FunOnClickRecord);

        btn_ditu.onClick.AddListener(FunOnClickDiTu);

        // The check boxes use plain assignment to ActionClick, so each call replaces the previous
        // handler instead of adding another.
        box_biaochi.ActionClick = FunOnChange_BC;
        box_show_point.ActionClick = FunOnChangeShowPoint;
        box_annimation.ActionClick = FunOnChange_Animation;
        box_opendoor.ActionClick = FunOnChangeOpenDoor;
        box_show.ActionClick = FunOnChange_Show;

        btn_jietu_panorama.onClick.AddListener(FunOnClickJieTuPanorama);
    }

    /// <summary>
    /// Every handler from here down follows the same pattern: it returns immediately while
    /// b_init_ok is false, otherwise it forwards a single fixed action type to CallAction.
    /// </summary>
    private void FunOnClickQuality()
    {
        if (!b_init_ok)
        {
            return;
        }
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
    private void FunOnClickRotate()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_rotate);
    }
    private void FunOnClickRender()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_render);
    }
    private void FunOnClickRecord()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_record);
    }

    private void FunOnClickDiTu()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_ditu);
    }

    private void FunOnClickJieTu()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_jietu);
    }

    private void FunOnClickNew()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_new);
    }

    /// <summary>
    /// This handler sends e_mirror_y, matching the e_mirror_y entry used for btn_fanzhuan in
    /// InitUIGroup.
    /// </summary>
    private void FunOnClickFanZhuan()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_mirror_y);
    }

    /// <summary>
    /// This handler sends e_mirror_x, matching the e_mirror_x entry used for btn_mirror in
    /// InitUIGroup.
    /// </summary>
    private void FunOnClickMirror()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_mirror_x);
    }
    private void FunOnClickFW()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_fuwei);
    }
    private void FunOnClick_CX()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_chexiao);
    }
    private void FunOnClick_HY()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_huanyuan);
    }
    private void FunOnClick_Clear()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_clear);
    }

    private void FunOnClickJieTuPanorama()
    {

    }
    /// <summary>
    /// Check box handlers use the two-argument CallAction and also pass the box that changed, so
    /// the receiver gets the box as well as the action type. Button handlers pass only the type.
    /// </summary>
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
    private void FunOnChange_BC()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_show_biaochi_bool, box_biaochi);
    }
    /// <summary>
    /// This handler follows the same rule for the show-point box: it is ignored during InitUI and
    /// otherwise forwards e_show_point_bool together with box_show_point.
    /// </summary>
    private void FunOnChangeShowPoint()
    {
        if (!b_init_ok)
        {
            return;
        }
        CallAction(EditorActionType.e_show_point_bool, box_show_point);
    }
}
