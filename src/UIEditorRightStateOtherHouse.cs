/*
 * Shows the house editor's tool buttons for wall drawing and for doors, windows and other parts.
 * On awake it wires click and drag handlers and builds two lookups: search control type to button,
 * and 2D draw state to button. Each show hides every button, then shows only those whose types
 * con.AIStateFindItemsOther returns, in that order, and marks the one matching the current draw
 * state. Clicks and drags raise ActionChangeData; a finished click or drag on a mapped button also
 * records its search type with OperationDataManage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIEditorRightStateOtherHouse : UISubViewBase
{
    public Action<EditorActionType, List<object>> ActionChangeData;

    [SerializeField] private UIEventItem box_draw_wall_rect;
    [SerializeField] private UIEventItem box_draw_wall_L;
    [SerializeField] private UIEventItem box_draw_wall_line;
    [SerializeField] private UIEventItem box_draw_wall_TU;
    [SerializeField] private UIEventItem box_draw_wall_AO;
    [SerializeField] private UIEventItem box_draw_wall_SJX;
    [SerializeField] private UIEventItem box_draw_wall_scanning;

    [SerializeField] private UIEventItem event_door_dk;
    [SerializeField] private UIEventItem event_door_sk;
    [SerializeField] private UIEventItem event_door_zm;
    [SerializeField] private UIEventItem event_door_tl;
    [SerializeField] private UIEventItem event_door_yk;

    [SerializeField] private UIEventItem event_win_yz;
    [SerializeField] private UIEventItem event_win_ld;
    [SerializeField] private UIEventItem event_win_pc;
    [SerializeField] private UIEventItem event_win_zjpc;
    [SerializeField] private UIEventItem event_win_uxpc;
    [SerializeField] private UIEventItem event_gj_fxmd;
    [SerializeField] private UIEventItem event_gj_gxmd;
    [SerializeField] private UIEventItem event_gj_fangzhu;
    [SerializeField] private UIEventItem event_gj_yuanzhu;
    [SerializeField] private UIEventItem event_gj_baoguan;
    [SerializeField] private UIEventItem event_gj_yandao;
    [SerializeField] private UIEventItem event_gj_ditai;
    [SerializeField] private UIEventItem event_gj_hengliang;
    [SerializeField] private UIEventItem event_gj_banqiang;

    // 固定按钮的人工智能搜索
    Dictionary<AISearch.AISearchCtrlType, UIEventItem> dic_items_type =
        new Dictionary<AISearch.AISearchCtrlType, UIEventItem>();
    // 可以浮动出来的按钮
    Dictionary<Scene2DState, UIEventItem> dic_items_state = new Dictionary<Scene2DState, UIEventItem>();

    /// <summary>
    /// Buttons shown by the last InitUIItems, in display order.
    /// </summary>
    private List<UIEventItem> dynamic_list = new List<UIEventItem>();
    /// <summary>
    /// Stays false until the first InitUI, so wall-drawing clicks before then are ignored; the part
    /// handlers do not check it.
    /// </summary>
    private bool b_init_ok = false;

    /// <summary>
    /// Set by Show(con). AddHisToListCtrl records nothing while it is null, and InitUIItems then
    /// shows no buttons.
    /// </summary>
    private HouseEditorControlMng con;


    #region level sub

    //阶段执行顺序
    protected override void OnAwakeDo()
    {
        // Handlers are wired first, then the lookups are built from the serialized fields, which
        // must already be assigned.
        base.OnAwakeDo();
        InitEvent();
        InitPresetList();
    }

    protected override void OnDestroyDo()
    {
        ActionChangeData = null;
    }

    #endregion

    protected override void OnShowDo()
    {
        base.OnShowDo();
        // Every show rebuilds the visible button set from the manager's current state.
        InitUI();
    }


    protected override void OnHideDo()
    {
        base.OnHideDo();
    }

    public override void HideChilds()
    {
        base.HideChilds();
    }


    public void Show(HouseEditorControlMng con)
    {
        // The manager is stored before the base Show is called, so it is in place for the show
        // work that follows.
        this.con = con;
        Show();
    }

    private void InitUI()
    {
        // Clicks raised while the buttons are being rebuilt are ignored by the wall handlers.
        b_init_ok = false;
        InitUIItems();
        b_init_ok = true;
    }


    /// <summary>
    /// No field is null-checked here, so every serialized button must be assigned or this throws.
    /// </summary>
    private void HideAllItems()
    {
        box_draw_wall_line.gameObject.SetActive(false);
        box_draw_wall_rect.gameObject.SetActive(false);
        box_draw_wall_L.gameObject.SetActive(false);
        box_draw_wall_TU.gameObject.SetActive(false);
        box_draw_wall_AO.gameObject.SetActive(false);
        box_draw_wall_SJX.gameObject.SetActive(false);
        box_draw_wall_scanning.gameObject.SetActive(false);
        event_door_dk.gameObject.SetActive(false);
        event_door_sk.gameObject.SetActive(false);
        event_door_zm.gameObject.SetActive(false);
        event_door_tl.gameObject.SetActive(false);
        event_door_yk.gameObject.SetActive(false);
        event_win_yz.gameObject.SetActive(false);
        event_win_ld.gameObject.SetActive(false);
        event_win_pc.gameObject.SetActive(false);
        event_win_zjpc.gameObject.SetActive(false);
        event_win_uxpc.gameObject.SetActive(false);
        event_gj_fxmd.gameObject.SetActive(false);
        event_gj_gxmd.gameObject.SetActive(false);
        event_gj_fangzhu.gameObject.SetActive(false);
        event_gj_yuanzhu.gameObject.SetActive(false);
        event_gj_baoguan.gameObject.SetActive(false);
        event_gj_yandao.gameObject.SetActive(false);
        event_gj_ditai.gameObject.SetActive(false);
        event_gj_hengliang.gameObject.SetActive(false);
        event_gj_banqiang.gameObject.SetActive(false);
    }


    private void InitUIItems()
    {
        // Hiding comes first, so a null manager or a non-2D control leaves the panel empty.
        HideAllItems();
        if (con == null) return;
        // Only a HouseEditorControl2D supplies the draw state needed below; any other control type
        // stops here.
        var control = con.curent_control as HouseEditorControl2D;
        if (control == null)
        {
            return;
        }

        // Cleared every time so buttons from an earlier show don't linger.
        dynamic_list.Clear();
        // The list may be null. Types missing from dic_items_type, or mapped to a null button, are
        // skipped. A duplicate type adds the same button twice, and its last index wins.
        List<AISearch.AISearchCtrlType> list = con.AIStateFindItemsOther(con);
        if (list != null)
        {
            for (var i = 0; i < list.Count; i++)
            {
                if (dic_items_type.ContainsKey(list[i]))
                {
                    UIEventItem target = dic_items_type[list[i]];
                    if (target == null)
                    {
                        continue;
                    }

                    dynamic_list.Add(target);
                }
            }
        }


        UIEventItem curent = null;
        // Only the seven wall-drawing states in dic_items_state map to a button; any other state
        // leaves curent null, so no button is marked.
        var state = control.drawstate;

        if (dic_items_state.ContainsKey(state))
        {
            curent = dic_items_state[state];
        }

        for (var i = 0; i < dynamic_list.Count; i++)
        {
            var item = dynamic_list[i];
            if (item == null)
            {
                continue;
            }

            // Init gets true only for the button that matches the current draw state.
            item.Init(curent == item);
            item.gameObject.SetActive(true);
            // Index i orders buttons by list position: for the list [line, door] the line button
            // becomes sibling 0 and the door button sibling 1.
            item.transform.SetSiblingIndex(i);
        }
    }



    private void InitEvent()
    {
        InitEventDrawWall();
        InitEventGouJianDW();
    }


    private void InitEventDrawWall()
    {
        // Wall buttons get a click handler only; drag handlers are set for the part buttons in
        // InitEventGouJianDW.
        box_draw_wall_line.OnClickIcon = FunActionClickLine;
        box_draw_wall_rect.OnClickIcon = FunActionClickRect;
        box_draw_wall_L.OnClickIcon = FunActionClickL;
        box_draw_wall_TU.OnClickIcon = FunActionClickTO;
        box_draw_wall_AO.OnClickIcon = FunActionClickAO;
        box_draw_wall_SJX.OnClickIcon = FunActionClickSJX;
        box_draw_wall_scanning.OnClickIcon = FunActionClickScanning;
    }

    private void FunActionClickLine()
    {
        if (!b_init_ok)
        {
            return;
        }

        // Wall-drawing clicks send no parameters; the action type alone picks the draw state.
        ActionChangeData?.Invoke(EditorActionType.e_common_click_drawstate_cut_line, null);

        AddHisToListCtrl(box_draw_wall_line);
    }

    private void FunActionClickRect()
    {
        if (!b_init_ok)
        {
            return;
        }

        ActionChangeData?.Invoke(EditorActionType.e_common_click_drawstate_cut_rect, null);
        AddHisToListCtrl(box_draw_wall_rect);
    }

    private void FunActionClickL()
    {
        if (!b_init_ok)
        {
            return;
        }

        ActionChangeData?.Invoke(EditorActionType.e_common_click_drawstate_L, null);
        AddHisToListCtrl(box_draw_wall_L);
    }

    private void FunActionClickTO()
    {
        if (!b_init_ok)
        {
            return;
        }

        ActionChangeData?.Invoke(EditorActionType.e_common_click_drawstate_tu, null);
        AddHisToListCtrl(box_draw_wall_TU);
    }

    private void FunActionClickAO()
    {
        if (!b_init_ok)
        {
            return;
        }

        ActionChangeData?.Invoke(EditorActionType.e_common_click_drawstate_ao, null);
        AddHisToListCtrl(box_draw_wall_AO);
    }

    private void FunActionClickSJX()
    {
        if (!b_init_ok)
        {
            return;
        }

        ActionChangeData?.Invoke(EditorActionType.e_common_click_drawstate_sjx, null);
        AddHisToListCtrl(box_draw_wall_SJX);
    }

    private void FunActionClickScanning()
    {
        if (!b_init_ok)
        {
            return;
        }

        // The scanning button sends e_ditu instead of a drawstate action type.
        ActionChangeData?.Invoke(EditorActionType.e_ditu, null);
        AddHisToListCtrl(box_draw_wall_scanning);
    }


    void InitEventGouJianDW()
    {
        InitEventGouJianDW(event_door_dk, Data.House.Client.DWGJType.e_door_dk);
        InitEventGouJianDW(event_door_sk, Data.House.Client.DWGJType.e_door_sk);
        InitEventGouJianDW(event_door_zm, Data.House.Client.DWGJType.e_door_zm);
        InitEventGouJianDW(event_door_tl, Data.House.Client.DWGJType.e_door_tl);
        InitEventGouJianDW(event_door_yk, Data.House.Client.DWGJType.e_door_yk);

        InitEventGouJianDW(event_win_yz, Data.House.Client.DWGJType.e_win_yz);
        InitEventGouJianDW(event_win_ld, Data.House.Client.DWGJType.e_win_ld);
        InitEventGouJianDW(event_win_pc, Data.House.Client.DWGJType.e_win_pc_yz);
        InitEventGouJianDW(event_win_zjpc, Data.House.Client.DWGJType.e_win_pc_L);
        InitEventGouJianDW(event_win_uxpc, Data.House.Client.DWGJType.e_win_pc_U);
        InitEventGouJianDW(event_gj_fxmd, Data.House.Client.DWGJType.e_door_hole_fx);
        InitEventGouJianDW(event_gj_gxmd, Data.House.Client.DWGJType.e_door_hole_gx);
        InitEventGouJianDW(event_gj_fangzhu, Data.House.Client.DWGJType.e_zhuzi);
        // The round pillar shares e_zhuzi with the square pillar and differs only by passing true
        // as the flag.
        InitEventGouJianDW(event_gj_yuanzhu, Data.House.Client.DWGJType.e_zhuzi, true);
        InitEventGouJianDW(event_gj_baoguan, Data.House.Client.DWGJType.e_baoguan);
        InitEventGouJianDW(event_gj_yandao, Data.House.Client.DWGJType.e_yandao);

        InitEventGouJianDW(event_gj_ditai, Data.House.Client.DWGJType.e_ditai);
        InitEventGouJianDW(event_gj_hengliang, Data.House.Client.DWGJType.e_hengliang);
        InitEventGouJianDW(event_gj_banqiang, Data.House.Client.DWGJType.e_halfwall);
    }


    /// <summary>
    /// Each handler captures item, t and b_arc_zhuzi and sends a new list [(int)t, flag]. Only
    /// end-drag and click record usage; begin and move do not. None of them check b_init_ok.
    /// </summary>
    void InitEventGouJianDW(UIEventItem item, Data.House.Client.DWGJType t, bool b_arc_zhuzi = false)
    {
        if (item == null)
        {
            return;
        }

        item.OnBeginDragIcon = delegate
        {
            // The type goes out as an int, so receivers read index 0 as int and index 1 as bool.
            ActionChangeData?.Invoke(EditorActionType.e_house_begindrag_dwgj_icon_int_bool,
                new List<object>() { (int)t, b_arc_zhuzi });
        };
        item.OnDragIcon = delegate
        {
            ActionChangeData?.Invoke(EditorActionType.e_house_drag_dwgj_icon_int_bool,
                new List<object>() { (int)t, b_arc_zhuzi });
        };
        item.OnEndDragIcon = delegate
        {
            ActionChangeData?.Invoke(EditorActionType.e_house_enddrag_dwgj_icon_int_bool,
                new List<object>() { (int)t, b_arc_zhuzi });
            // Usage is recorded only after the event has been raised, so a drag counts once it
            // ends.
            AddHisToListCtrl(item);
        };

        item.OnClickIcon = delegate
        {
            ActionChangeData?.Invoke(EditorActionType.e_house_click_dwgj_icon_int_bool,
                new List<object>() { (int)t, b_arc_zhuzi });
            AddHisToListCtrl(item);
        };
    }


    /// <summary>
    /// 用来添加记录
    /// </summary>
    /// <param name="target"></param>
    void AddHisToListCtrl(UIEventItem target)
    {
        if (con == null)
        {
            return;
        }


        // A null button has no entry to look up.
        if (target == null)
        {
            return;
        }

        // Reverse lookup scans every entry and stops at the first button that matches. A button
        // not in the map leaves type at none, and nothing is recorded.
        AISearch.AISearchCtrlType type = AISearch.AISearchCtrlType.none;
        foreach (var VARIABLE in dic_items_type)
        {
            if (VARIABLE.Value == target)
            {
                type = VARIABLE.Key;
                break;
            }
        }

        if (type == AISearch.AISearchCtrlType.none)
        {
            return;
        }

        // The search type is stored as an int; which buttons InitUIItems later shows depends on
        // con.AIStateFindItemsOther.
        Operation.OperationDataManage.Instance.AddUseOperation((int)type);
    }

    /// <summary>
    /// 序列化初始化 调用顺序就是添加进list的担保
    /// </summary>
    void InitPresetList()
    {
        // Clearing first keeps Add from throwing on duplicate keys if this runs again.
        dic_items_type.Clear();

        // Insertion order follows the order given by the existing comment.
        dic_items_type.Add(AISearch.AISearchCtrlType.e_house_2d_draw_wall_rect, box_draw_wall_rect);
        dic_items_type.Add(AISearch.AISearchCtrlType.e_house_2d_draw_wall_L, box_draw_wall_L);
        dic_items_type.Add(AISearch.AISearchCtrlType.e_house_2d_draw_wall_line, box_draw_wall_line);
        dic_items_type.Add(AISearch.AISearchCtrlType.e_house_2d_draw_wall_TU, box_draw_wall_TU);
        dic_items_type.Add(AISearch.AISearchCtrlType.e_house_2d_draw_wall_AO, box_draw_wall_AO);
        dic_items_type.Add(AISearch.AISearchCtrlType.e_house_2d_draw_wall_SJX, box_draw_wall_SJX);
        dic_items_type.Add(AISearch.AISearchCtrlType.e_house_2d_draw_wall_Scanning, box_draw_wall_scanning);
        dic_items_type.Add(AISearch.AISearchCtrlType.e_house_2d__door_dk, event_door_dk);
        dic_items_type.Add(AISearch.AISearchCtrlType.e_house_2d__door_sk, event_door_sk);
        dic_items_type.Add(AISearch.AISearchCtrlType.e_house_2d__door_zm, event_door_zm);
        dic_items_type.Add(AISearch.AISearchCtrlType.e_house_2d__door_tl, event_door_tl);
        dic_items_type.Add(AISearch.AISearchCtrlType.e_house_2d__door_yk, event_door_yk);
        dic_items_type.Add(AISearch.AISearchCtrlType.e_house_2d__win_yz, event_win_yz);
        dic_items_type.Add(AISearch.AISearchCtrlType.e_house_2d__win_ld, event_win_ld);
        dic_items_type.Add(AISearch.AISearchCtrlType.e_house_2d__win_pc_yz, event_win_pc);
        dic_items_type.Add(AISearch.AISearchCtrlType.e_house_2d__win_pc_L, event_win_zjpc);
        dic_items_type.Add(AISearch.AISearchCtrlType.e_house_2d__win_pc_U, event_win_uxpc);
        dic_items_type.Add(AISearch.AISearchCtrlType.e_house_2d__door_hole_fx, event_gj_fxmd);
        dic_items_type.Add(AISearch.AISearchCtrlType.e_house_2d__door_hole_gx, event_gj_gxmd);
        dic_items_type.Add(AISearch.AISearchCtrlType.e_house_2d__fangzhu, event_gj_fangzhu);
        dic_items_type.Add(AISearch.AISearchCtrlType.e_house_2d__yuanzhu, event_gj_yuanzhu);
        dic_items_type.Add(AISearch.AISearchCtrlType.e_house_2d__baoguan, event_gj_baoguan);
        dic_items_type.Add(AISearch.AISearchCtrlType.e_house_2d__yandao, event_gj_yandao);
        dic_items_type.Add(AISearch.AISearchCtrlType.e_house_2d__ditai, event_gj_ditai);
        dic_items_type.Add(AISearch.AISearchCtrlType.e_house_2d__hengliang, event_gj_hengliang);
        dic_items_type.Add(AISearch.AISearchCtrlType.e_house_2d__halfwall, event_gj_banqiang);

        dic_items_state.Clear();
        // Only wall-drawing buttons have a draw state, so only they can be marked as current in
        // InitUIItems.
        dic_items_state.Add(Scene2DState.drawrect_2d, box_draw_wall_rect);
        dic_items_state.Add(Scene2DState.draw_L_wall, box_draw_wall_L);
        dic_items_state.Add(Scene2DState.drawline_2d, box_draw_wall_line);
        dic_items_state.Add(Scene2DState.draw_tu_wall, box_draw_wall_TU);
        dic_items_state.Add(Scene2DState.draw_ao_wall, box_draw_wall_AO);
        dic_items_state.Add(Scene2DState.draw_sjx_wall, box_draw_wall_SJX);
        dic_items_state.Add(Scene2DState.graphics_identify, box_draw_wall_scanning);
    }
}
