/*
 * Builds the view toolbar from the editor manager: an exit button for e_liulan mode, 2D/3D/MY view
 * toggles with tog_fw, a house-only panel of visibility toggles and an AI icon. InitUI rebuilds
 * every part from the manager and the local flags, with b_init_ok false so clicks are ignored
 * meanwhile. View toggles raise ActionChangeView. Exit, tog_fw and the visibility toggles raise
 * ActionChangeData with an EditorActionType and, for visibility, the new bool. Each visibility
 * click flips a local flag, reports it and calls InitUI, which reloads the flags from a
 * HouseEditorControlMng.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 全景／操作方向模式
/// </summary>
public class UIEditorViewGroup : MonoBehaviour
{
    public Action<EditorActionType, List<object>> ActionChangeData;
    public Action<EditorViewType> ActionChangeView;

    private const string key_b_Half_wall = "key_b_show_out_wall";
    private const string key_b_show_other_models = "key_b_show_other_models";
    private const string key_b_show_dzg_models = "key_b_show_dzg_models";
    private const string key_b_show_dw_pc_models = "key_b_show_dw_pc_models";

    /// <summary>
    /// Local copies of the house visibility flags. For a HouseEditorControlMng, InitUIShow
    /// overwrites them with the manager's values, so a toggle's change stays visible only if the
    /// manager's flags have been updated by the time InitUI runs.
    /// </summary>
    private bool b_show_out_wall = true;
    private bool b_show_other_models = true;
    private bool b_show_dzg_models = true;
    private bool b_show_dw_pc_models = true;

    [SerializeField]
    private RectTransform rect_content;

    [SerializeField]
    private UIEventItem event_exit;
    [SerializeField]
    private RectTransform rect_view;
    [SerializeField]
    private UIEventItem tog_2d;
    [SerializeField]
    private UIEventItem tog_3d;
    [SerializeField]
    private UIEventItem tog_my;
    [SerializeField]
    private GameObject obj_view;
    [SerializeField]
    private UIEventItem tog_fw;

    [SerializeField]
    private RectTransform rect_show;
    [SerializeField]
    private UIEventItem tog_model;
    [SerializeField]
    private UIEventItem tog_dw;
    [SerializeField]
    private UIEventItem tog_dzg;
    [SerializeField]
    private UIEventItem tog_outwall;
    [SerializeField]
    private UICheckBox box_show_all;
    [SerializeField]
    private UIEventItem tog_show;

    [SerializeField]
    private UICheckBoxNew ui_icon;

    /// <summary>
    /// Whether the visibility sub-toggles are expanded; it starts false and only FunClickShow
    /// changes it, so the panel opens collapsed.
    /// </summary>
    private bool b_show_show;
    private bool b_init_ok = true;
    private EditorControlMng con;

    private void Awake()
    {
        InitEvent();
    }

    private void OnDestroy()
    {
        ActionChangeView = null;
        ActionChangeData = null;
    }

    private void OnEnable()
    {
        UIAIIcon.OnActionShowChange += FunOnActionShowChange;
    }

    private void OnDisable()
    {
        UIAIIcon.OnActionShowChange -= FunOnActionShowChange;
    }

    // Ai图标显隐变化监听方法
    private void FunOnActionShowChange(bool b)
    {
        InitUIAI();
    }

    /// <summary>
    /// Stores the manager used by every later parameterless InitUI call, including the ones made
    /// after each toggle click.
    /// </summary>
    public void InitUI(EditorControlMng con)
    {
        this.con = con;
        InitUI();
    }

    public void InitUI()
    {
        // The guard stays false while the toggles are re-initialised, so a click raised during
        // their Init calls is not handled as a user click.
        b_init_ok = false;
        InitUILiuLanExit();
        InitUIView();
        InitUIShow();
        InitUIAI();
        b_init_ok = true;
    }

    private void InitUILiuLanExit()
    {
        bool b_show = false;
        if (con != null)
        {
            // The exit button appears only when editor_editor_type is e_liulan; a null manager
            // hides it.
            b_show = con.editor_editor_type == EditorEditorType.e_liulan;
        }
        event_exit.gameObject.SetActive(b_show);
    }

    private void InitUIView()
    {
        // With no manager the view toggles keep their previous visibility and the view layout is
        // not rebuilt.
        if (con == null)
        {
            return;
        }
        tog_2d.gameObject.SetActive(false);
        tog_3d.gameObject.SetActive(false);
        tog_my.gameObject.SetActive(false);
        obj_view.gameObject.SetActive(false);

        // house shows all three view toggles; plane, spellplate and board show only 2D and 3D;
        // none and any type not listed leave the whole view group hidden.
        switch (con.type)
        {
            case EditorType.house:
                obj_view.gameObject.SetActive(true);
                tog_2d.gameObject.SetActive(true);
                tog_3d.gameObject.SetActive(true);
                tog_my.gameObject.SetActive(true);
                break;
            case EditorType.plane:
                obj_view.gameObject.SetActive(true);
                tog_2d.gameObject.SetActive(true);
                tog_3d.gameObject.SetActive(true);
                break;
            case EditorType.spellplate:
                obj_view.gameObject.SetActive(true);
                tog_2d.gameObject.SetActive(true);
                tog_3d.gameObject.SetActive(true);
                break;
            case EditorType.board:
                obj_view.gameObject.SetActive(true);
                tog_2d.gameObject.SetActive(true);
                tog_3d.gameObject.SetActive(true);
                break;
            case EditorType.none:
                break;
        }
        //强制刷新
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect_view);

        // Exactly one of the three toggles is initialised with true, matching the manager's
        // current view type.
        EditorViewType type = con.viewtype;
        tog_2d.Init(type == EditorViewType.e_2d);
        tog_3d.Init(type == EditorViewType.e_3d);
        tog_my.Init(type == EditorViewType.e_my);

        tog_fw.Init(false);
        // tog_fw, which sends e_fuwei, is shown for every view type except e_my.
        tog_fw.gameObject.SetActive(type != EditorViewType.e_my);
    }

    private void InitUIShow()
    {
        rect_show.gameObject.SetActive(false);
        if (con == null)
        {
            return;
        }

        // In e_liulan mode the visibility panel stays hidden, because it was switched off on
        // entry.
        if (con.editor_editor_type == EditorEditorType.e_liulan)
        {
            return;
        }

        switch (con.type)
        {
            case EditorType.house:
                rect_show.gameObject.SetActive(true);
                tog_show.gameObject.SetActive(true);
                // The sub-toggles follow b_show_show, so clicking tog_show expands or collapses
                // them on the next InitUI.
                box_show_all.gameObject.SetActive(b_show_show);
                tog_outwall.gameObject.SetActive(b_show_show);
                tog_dzg.gameObject.SetActive(b_show_show);
                tog_dw.gameObject.SetActive(b_show_show);
                tog_model.gameObject.SetActive(b_show_show);

                //初始状态
                HouseEditorControlMng housecon = con as HouseEditorControlMng;
                // A house-type manager that is not a HouseEditorControlMng leaves the local flags
                // unchanged.
                if (housecon != null)
                {
                    b_show_out_wall = housecon.b_show_out_wall;
                    b_show_other_models = housecon.b_show_other_models;
                    b_show_dzg_models = housecon.b_show_dzg_models;
                    b_show_dw_pc_models = housecon.b_show_dw_pc_models;
                }

                tog_show.Init(b_show_show);

                // b_all is true only when every flag is true; b_allnot is true when at least one
                // flag is true.
                bool b_all = b_show_out_wall && b_show_other_models && b_show_dzg_models && b_show_dw_pc_models;
                bool b_allnot = b_show_out_wall || b_show_other_models || b_show_dzg_models || b_show_dw_pc_models;

                // Three states: all flags true gives e_box_select, some true gives
                // e_box_not_all_select, none true gives e_box_not_select. For example, only the
                // outer wall hidden gives e_box_not_all_select.
                box_show_all.Init(b_all ? CheckBoxType.e_box_select : (b_allnot ? CheckBoxType.e_box_not_all_select : CheckBoxType.e_box_not_select));
                tog_outwall.Init(b_show_out_wall);
                tog_dzg.Init(b_show_dzg_models);
                tog_dw.Init(b_show_dw_pc_models);
                tog_model.Init(b_show_other_models);
                break;
            // Every type other than house leaves the visibility panel hidden.
            case EditorType.none:
                break;
            case EditorType.plane:
                break;
            case EditorType.plate:
                break;
            case EditorType.spellplate:
                break;
        }

        //强制刷新
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect_show);
    }

    private void InitUIAI()
    {
        bool show = false;
        // Same rule as the icon on the MY panel: it shows only when AI is allowed and the shared
        // UIAIIcon is active in the hierarchy.
        if (con != null && con.IAICheckShowAI() && UIAIIcon.instance != null)
        {
            show = UIAIIcon.instance.gameObject.activeInHierarchy;
        }
        ui_icon.gameObject.SetActive(show);
    }

    private void InitEvent()
    {
        event_exit.OnClickIcon = FunActionClickExit;
        tog_2d.OnClickIcon = OnClick2D;
        tog_3d.OnClickIcon = OnClick3D;
        tog_my.OnClickIcon = OnClickMY;
        tog_fw.OnClickIcon = FunActionClickFuwei;
        tog_show.OnClickIcon = FunClickShow;
        box_show_all.ActionClick = FunClickShowAll;
        tog_outwall.OnClickIcon = OnClickHalfWall;
        tog_dzg.OnClickIcon = OnClickShowDZGModels;
        tog_dw.OnClickIcon = OnClickShowDWPCModels;
        tog_model.OnClickIcon = OnClickShowModels;
        // The AI icon holds no state here; its click is passed to the shared UIAIIcon instance
        // when one exists.
        ui_icon.ActionClick = () =>{
            UIAIIcon.instance?.ActionClick?.Invoke();
        };
    }

    private void FunClickShow()
    {
        if (!b_init_ok)
        {
            return;
        }

        // Only flips the local expand flag; nothing is sent to ActionChangeData, and InitUI
        // redraws the panel.
        b_show_show = !b_show_show;
        InitUI();
    }

    private void FunClickShowAll()
    {
        if (!b_init_ok)
        {
            return;
        }

        // The box is toggled first and its new state read back, then all four flags are set to
        // that one value and sent with e_house_show_all_bool.
        box_show_all.Click();
        bool b = box_show_all.CheckSelected();
        b_show_out_wall = b;
        b_show_other_models = b;
        b_show_dzg_models = b;
        b_show_dw_pc_models = b;

        ActionChangeData?.Invoke(EditorActionType.e_house_show_all_bool, new List<object>() { b });

        InitUI();
    }

    private void OnClickHalfWall()
    {
        if (!b_init_ok)
        {
            return;
        }

        // Flipped locally and the new value sent; the InitUI that follows reloads the flags from a
        // HouseEditorControlMng, so the shown state is whatever the manager holds once the handler
        // has run.
        b_show_out_wall = !b_show_out_wall;

        ActionChangeData?.Invoke(EditorActionType.e_house_show_outwall_bool, new List<object>() { b_show_out_wall });

        InitUI();
    }

    private void OnClickShowDZGModels()
    {
        if (!b_init_ok)
        {
            return;
        }

        b_show_dzg_models = !b_show_dzg_models;

        ActionChangeData?.Invoke(EditorActionType.e_house_show_dzg_bool, new List<object>() { b_show_dzg_models });

        InitUI();
    }

    private void OnClickShowDWPCModels()
    {
        if (!b_init_ok)
        {
            return;
        }

        b_show_dw_pc_models = !b_show_dw_pc_models;

        ActionChangeData?.Invoke(EditorActionType.e_house_show_dwpc_bool, new List<object>() { b_show_dw_pc_models });

        InitUI();
    }

    private void OnClickShowModels()
    {
        if (!b_init_ok)
        {
            return;
        }

        b_show_other_models = !b_show_other_models;

        ActionChangeData?.Invoke(EditorActionType.e_house_show_model_bool, new List<object>() { b_show_other_models });

        InitUI();
    }

    private void FunActionClickExit()
    {
        if (!b_init_ok)
        {
            return;
        }

        // The exit and tog_fw actions are sent with a null list, unlike the visibility actions,
        // which carry one bool.
        ActionChangeData?.Invoke(EditorActionType.e_common_exit_view, null);
    }

    private void FunActionClickFuwei()
    {
        if (!b_init_ok)
        {
            return;
        }

        ActionChangeData?.Invoke(EditorActionType.e_fuwei, null);
    }

    private void OnClick2D()
    {
        if (!b_init_ok)
        {
            return;
        }
        // View toggles only request the change; their checked state updates the next time InitUI
        // runs with the manager's new viewtype.
        ActionChangeView?.Invoke(EditorViewType.e_2d);
    }

    private void OnClick3D()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeView?.Invoke(EditorViewType.e_3d);
    }

    private void OnClickMY()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeView?.Invoke(EditorViewType.e_my);
    }

    /// <summary>
    /// 循环地调用这个函数是为了刷新view状态
    /// </summary>
    public void CheckLoop()
    {
        // Each call resends the current outer-wall flag without changing it or rebuilding the UI.
        ActionChangeData?.Invoke(EditorActionType.e_house_show_outwall_bool, new List<object>() { b_show_out_wall });
    }
}
