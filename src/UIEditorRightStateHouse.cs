/*
 * Shows a right-side panel of house editing tools for the 2D house editor: wall drawing buttons,
 * door, window and structural component icons, and two light icons, limited to those the
 * controller's search list names. OnAwakeDo wires handlers and fills the lookup tables. Show(con)
 * stores the controller, and each show hides every item, then activates and orders the listed
 * ones, marking the one for the current draw state. Wall buttons send a fixed action code with no
 * payload. Component icons send their type and an arc flag, and light icons a model id, on drag
 * start, drag, drag end and click. A click on any item, or the end of an icon drag, records the
 * item's search type as a used operation.
 */
using Data.House.Client;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIEditorRightStateHouse : UISubViewBase
{
    /// <summary>
    /// Listener for all tool actions; the list is null for wall buttons, holds an int type and a
    /// bool arc flag for components, and holds a long id for lights.
    /// </summary>
    public Action<EditorActionType, List<object>> ActionChangeData;
    [SerializeField]
    private UIEventItem box_draw_wall_rect;
    [SerializeField]
    private UIEventItem box_draw_wall_L;
    [SerializeField]
    private UIEventItem box_draw_wall_line;
    [SerializeField]
    private UIEventItem box_draw_wall_TU;
    [SerializeField]
    private UIEventItem box_draw_wall_AO;
    [SerializeField]
    private UIEventItem box_draw_wall_SJX;

    [SerializeField]
    private UIEventItem box_draw_wall_scanning;


    [SerializeField]
    private UIEventItem event_door_dk;
    [SerializeField]
    private UIEventItem event_door_sk;
    [SerializeField]
    private UIEventItem event_door_zm;
    [SerializeField]
    private UIEventItem event_door_tl;
    [SerializeField]
    private UIEventItem event_door_yk;

    [SerializeField]
    private UIEventItem event_win_yz;
    [SerializeField]
    private UIEventItem event_win_ld;
    [SerializeField]
    private UIEventItem event_win_pc;
    [SerializeField]
    private UIEventItem event_win_zjpc;
    [SerializeField]
    private UIEventItem event_win_uxpc;

    [SerializeField]
    private UIEventItem event_gj_fxmd;
    [SerializeField]
    private UIEventItem event_gj_gxmd;
    [SerializeField]
    private UIEventItem event_gj_fangzhu;
    [SerializeField]
    private UIEventItem event_gj_yuanzhu;
    [SerializeField]
    private UIEventItem event_gj_baoguan;
    [SerializeField]
    private UIEventItem event_gj_yandao;
    [SerializeField]
    private UIEventItem event_gj_ditai;
    [SerializeField]
    private UIEventItem event_gj_hengliang;
    [SerializeField]
    private UIEventItem event_gj_banqiang;


    [SerializeField]
    private UIEventItem event_light_man;
    [SerializeField]
    private UIEventItem event_light_tong;


    /// <summary>
    /// Starts false, so wall button clicks are ignored until the first InitUI finishes; the drag
    /// and click lambdas for components and lights do not read it.
    /// </summary>
    bool b_init_ok = false;
    /// <summary>
    /// Controller stored by Show(con); while it is null no items are shown and nothing is recorded.
    /// </summary>
    HouseEditorControlMng con;
    /// <summary>
    /// Maps each search type to its item; it builds the visible list and gives the reverse lookup
    /// used when recording use.
    /// </summary>
    Dictionary<AISearch.AISearchCtrlType, UIEventItem> dic_items_type = new Dictionary<AISearch.AISearchCtrlType, UIEventItem>();
    /// <summary>
    /// Only the seven wall drawing states map to items, so component and light icons are never
    /// shown as selected.
    /// </summary>
    Dictionary<Scene2DState, UIEventItem> dic_items_state = new Dictionary<Scene2DState, UIEventItem>();
    /// <summary>
    /// Items to show on the current refresh, kept in the controller's list order.
    /// </summary>
    List<UIEventItem> dynamic_list = new List<UIEventItem>();
    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
        // Handlers are wired before the tables are filled; neither step depends on the other, and
        // both run once per object.
        InitEvent();
        InitPresetList();
    }

    protected override void OnDestroyDo()
    {
        ActionChangeData = null;
    }
    protected override void OnShowDo()
    {
        base.OnShowDo();

        // Every show rebuilds the visible items from the controller's current state.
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
        // Stored before Show() so the rebuild run on show reads this controller.
        this.con = con;
        Show();
    }

    /// <summary>
    /// //////////初始化操作
    /// </summary>
    private void InitUI()
    {
        // Wall click handlers return early while this is false, so the rebuild cannot trigger wall
        // actions.
        b_init_ok = false;

        InitUIItems();

        b_init_ok = true;
    }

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
        event_light_man.gameObject.SetActive(false);
        event_light_tong.gameObject.SetActive(false);

    }
    /// <summary>
    /// 初始化条目
    /// </summary>
    private void InitUIItems()
    {
        // All 28 items start hidden, so a null controller or a control that is not
        // HouseEditorControl2D leaves the panel empty.
        HideAllItems();
        if (con == null)
        {
            return;
        }

        // Only the 2D house control carries the drawstate used to mark the selected item.
        HouseEditorControl2D state_con = con.curent_control as HouseEditorControl2D;
        if (state_con == null)
        {
            return;
        }

        ////////////// 新的更新逻辑
        dynamic_list.Clear();

        // Types without an item here are skipped, and a type listed twice adds its item twice; for
        // example e_house_2d__win_ld then e_house_2d_light_man yields event_win_ld then
        // event_light_man.
        List<AISearch.AISearchCtrlType> list = con.AIStateFindItems(con);
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {

                if (dic_items_type.ContainsKey(list[i]))
                {
                    UIEventItem item = dic_items_type[list[i]];
                    if (item == null)
                    {
                        continue;
                    }
                    dynamic_list.Add(item);
                }
            }
        }

        UIEventItem current_item = null;
        // A state outside the seven wall states leaves current_item null, so nothing is marked.
        Scene2DState state = state_con.drawstate;
        if (dic_items_state.ContainsKey(state))
        {
            current_item = dic_items_state[state];
        }
        for (int i = 0; i < dynamic_list.Count; i++)
        {
            UIEventItem item = dynamic_list[i];
            if (item == null)
            {
                continue;
            }
            // True only for the active wall tool; in draw_L_wall state, box_draw_wall_L gets true
            // and every other item false.
            item.Init(current_item == item);
            item.gameObject.SetActive(true);
            // Sibling order follows list order, so the panel lists items as the controller ranked
            // them.
            item.transform.SetSiblingIndex(i);
        }
    }

    private void InitEvent()
    {
        // Groups wiring by kind: wall buttons get click handlers only, while components and lights
        // get drag and click handlers.
        InitEventDrawWall();
        InitEventGouJianDW();
        InitEventLight();
    }
    private void InitEventDrawWall()
    {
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
        if (ActionChangeData != null)
        {
            ActionChangeData(EditorActionType.e_common_click_drawstate_cut_line, null);
        }
        AddHisToListCtrl(box_draw_wall_line);
    }
    private void FunActionClickRect()
    {
        if (!b_init_ok)
        {
            return;
        }
        if (ActionChangeData != null)
        {
            ActionChangeData(EditorActionType.e_common_click_drawstate_cut_rect, null);
        }
        AddHisToListCtrl(box_draw_wall_rect);

    }
    private void FunActionClickL()
    {
        if (!b_init_ok)
        {
            return;
        }
        if (ActionChangeData != null)
        {
            ActionChangeData(EditorActionType.e_common_click_drawstate_L, null);
        }
        AddHisToListCtrl(box_draw_wall_L);
    }
    private void FunActionClickTO()
    {
        if (!b_init_ok)
        {
            return;
        }
        if (ActionChangeData != null)
        {
            ActionChangeData(EditorActionType.e_common_click_drawstate_tu, null);
        }
        AddHisToListCtrl(box_draw_wall_TU);
    }
    private void FunActionClickAO()
    {
        if (!b_init_ok)
        {
            return;
        }
        if (ActionChangeData != null)
        {
            ActionChangeData(EditorActionType.e_common_click_drawstate_ao, null);
        }
        AddHisToListCtrl(box_draw_wall_AO);
    }
    private void FunActionClickSJX()
    {
        if (!b_init_ok)
        {
            return;
        }
        if (ActionChangeData != null)
        {
            ActionChangeData(EditorActionType.e_common_click_drawstate_sjx, null);
        }
        AddHisToListCtrl(box_draw_wall_SJX);
    }
    private void FunActionClickScanning()
    {
        if (!b_init_ok)
        {
            return;
        }
        if (ActionChangeData != null)
        {
            // The scanning button sends e_ditu, while its state entry in dic_items_state is
            // graphics_identify.
            ActionChangeData(EditorActionType.e_ditu, null);
        }
        AddHisToListCtrl(box_draw_wall_scanning);
    }


    private void InitEventGouJianDW()
    {
        // Each door, window and component icon is bound to its DWGJType, which is sent as an int
        // in the payload.
        InitEventGouJianDW(event_door_dk, DWGJType.e_door_dk);
        InitEventGouJianDW(event_door_sk, DWGJType.e_door_sk);
        InitEventGouJianDW(event_door_zm, DWGJType.e_door_zm);
        InitEventGouJianDW(event_door_tl, DWGJType.e_door_tl);
        InitEventGouJianDW(event_door_yk, DWGJType.e_door_yk);

        InitEventGouJianDW(event_win_yz, DWGJType.e_win_yz);
        InitEventGouJianDW(event_win_ld, DWGJType.e_win_ld);
        InitEventGouJianDW(event_win_pc, DWGJType.e_win_pc_yz);
        InitEventGouJianDW(event_win_zjpc, DWGJType.e_win_pc_L);
        InitEventGouJianDW(event_win_uxpc, DWGJType.e_win_pc_U);

        InitEventGouJianDW(event_gj_fxmd, DWGJType.e_door_hole_fx);
        InitEventGouJianDW(event_gj_gxmd, DWGJType.e_door_hole_gx);
        InitEventGouJianDW(event_gj_fangzhu, DWGJType.e_zhuzi);
        // The round column shares e_zhuzi with the square column; only the true arc flag tells the
        // two apart.
        InitEventGouJianDW(event_gj_yuanzhu, DWGJType.e_zhuzi, true);
        InitEventGouJianDW(event_gj_baoguan, DWGJType.e_baoguan);
        InitEventGouJianDW(event_gj_yandao, DWGJType.e_yandao);
        InitEventGouJianDW(event_gj_ditai, DWGJType.e_ditai);
        InitEventGouJianDW(event_gj_hengliang, DWGJType.e_hengliang);
        InitEventGouJianDW(event_gj_banqiang, DWGJType.e_halfwall);
    }
    /// <summary>
    /// Each of the four closures captures item, t and b_arc_zhuzi, so every icon always reports its
    /// own type and flag.
    /// </summary>
    private void InitEventGouJianDW(UIEventItem item, DWGJType t, bool b_arc_zhuzi = false)
    {
        // A missing item is skipped and keeps no handlers.
        if (item == null)
        {
            return;
        }
        // Drag start and drag moves only notify; nothing is recorded until the drag ends.
        item.OnBeginDragIcon = () =>
        {
            if (ActionChangeData != null)
            {
                // Payload order is fixed: index 0 holds the type as an int and index 1 the arc
                // flag, and the receiver must read them in this order.
                ActionChangeData(EditorActionType.e_house_begindrag_dwgj_icon_int_bool, new List<object> {
                (int)t,b_arc_zhuzi
                });
            }

        };
        item.OnDragIcon = () =>
        {

            if (ActionChangeData != null)
            {
                ActionChangeData(EditorActionType.e_house_drag_dwgj_icon_int_bool, new List<object> {
                (int)t,b_arc_zhuzi
                });
            }
        };
        item.OnEndDragIcon = () =>
        {
            if (ActionChangeData != null)
            {
                ActionChangeData(EditorActionType.e_house_enddrag_dwgj_icon_int_bool, new List<object> {
                (int)t,b_arc_zhuzi
                });
            }
            // Use is recorded once per completed drag, after the listener has run.
            AddHisToListCtrl(item);
        };
        item.OnClickIcon = () =>
        {
            if (ActionChangeData != null)
            {
                ActionChangeData(EditorActionType.e_house_click_dwgj_icon_int_bool, new List<object> {
                (int)t,b_arc_zhuzi
                });
            }
            // A click records use the same way as a completed drag.
            AddHisToListCtrl(item);
        };
    }
    private void InitEventLight()
    {
        // Each light icon carries a fixed model id, sent as the only payload entry.
        InitEventLight(event_light_man, 22691);
        InitEventLight(event_light_tong, 31876);
    }
    private void InitEventLight(UIEventItem item, long id)
    {
        if (item == null)
        {
            return;
        }
        item.OnBeginDragIcon = () =>
        {
            if (ActionChangeData != null)
            {
                // id is already a long, so all four events carry a boxed long whether or not the
                // cast is written.
                ActionChangeData(EditorActionType.e_house_begindrag_model_icon_long, new List<object> {
                id
                });
            }
        };
        item.OnDragIcon = () =>
        {

            if (ActionChangeData != null)
            {
                ActionChangeData(EditorActionType.e_house_drag_model_icon_long, new List<object> {
                (long)id
                });
            }
        };
        item.OnEndDragIcon = () =>
        {
            if (ActionChangeData != null)
            {
                ActionChangeData(EditorActionType.e_house_enddrag_model_icon_long, new List<object> {
                (long)id
                });
            }
            // A completed light drag is recorded through the same reverse lookup as the other
            // items.
            AddHisToListCtrl(item);
        };
        item.OnClickIcon = () =>
        {
            if (ActionChangeData != null)
            {
                ActionChangeData(EditorActionType.e_house_click_model_icon_long, new List<object> {
             (long)id
                });
            }
            AddHisToListCtrl(item);
        };
    }


    /// <summary>
    /// ////////////////记录数据
    /// </summary>

    private void AddHisToListCtrl(UIEventItem target)
    {
        // Nothing is recorded until Show(con) has supplied a controller.
        if (con == null) { return; }
        if (target == null) { return; }
        AISearch.AISearchCtrlType ctrl_type = AISearch.AISearchCtrlType.none;
        // Linear scan over the 28 entries; the first entry whose item matches gives the type.
        foreach (var item in dic_items_type)
        {
            if (item.Value == target)
            {
                ctrl_type = item.Key;
                break;
            }
        }
        // An item with no mapped type leaves the none value, and nothing is recorded.
        if (ctrl_type == AISearch.AISearchCtrlType.none)
        {
            return;
        }
        // The enum value is stored as an int in the shared operation history.
        Operation.OperationDataManage.Instance.AddUseOperation((int)ctrl_type);
    }

    private void InitPresetList()
    {
        // Clearing first keeps a repeated call from throwing, since Dictionary.Add rejects
        // duplicate keys.
        dic_items_type.Clear();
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

        dic_items_type.Add(AISearch.AISearchCtrlType.e_house_2d_light_man, event_light_man);
        dic_items_type.Add(AISearch.AISearchCtrlType.e_house_2d_light_tong, event_light_tong);

        // Only the seven wall drawing states get entries, matching the seven wall buttons.
        dic_items_state.Clear();
        dic_items_state.Add(Scene2DState.drawrect_2d, box_draw_wall_rect);
        dic_items_state.Add(Scene2DState.draw_L_wall, box_draw_wall_L);
        dic_items_state.Add(Scene2DState.drawline_2d, box_draw_wall_line);
        dic_items_state.Add(Scene2DState.draw_tu_wall, box_draw_wall_TU);
        dic_items_state.Add(Scene2DState.draw_ao_wall, box_draw_wall_AO);
        dic_items_state.Add(Scene2DState.draw_sjx_wall, box_draw_wall_SJX);
        dic_items_state.Add(Scene2DState.graphics_identify, box_draw_wall_scanning);

    }
}
