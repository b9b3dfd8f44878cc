/*
 * Shows a right-side panel of drawing and polygon tool buttons for the 2D board editor. It shows
 * only the buttons named in the controller's search list and marks the one that matches the
 * current draw state. OnAwakeDo wires each button's click handler and fills two lookup tables, so
 * both exist before any show. Show(con) stores the controller, and each show rebuilds the visible
 * set. A click raises ActionChangeData with an action code and no payload, then records the
 * button's search type as a used operation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIEditorRightStateBoard : UISubViewBase
{
    /// <summary>
    /// Listener for tool actions; every handler in this class passes null as the list argument, and
    /// it is cleared on destroy.
    /// </summary>
    public Action<EditorActionType, List<object>> ActionChangeData;

    [SerializeField]
    private UIEventItem box_draw_line;
    [SerializeField]
    private UIEventItem box_draw_rect;
    [SerializeField]
    private UIEventItem box_draw_zdbx;
    [SerializeField]
    private UIEventItem box_draw_offset;

    [SerializeField]
    private UIEventItem box_polygon_rect;
    [SerializeField]
    private UIEventItem box_polygon_ellipse;
    [SerializeField]
    private UIEventItem box_polygon_wjx;
    [SerializeField]
    private UIEventItem box_polygon_tex;

    /// <summary>
    /// Maps each search control type to its button; used forward to turn the controller's search
    /// list into buttons, and in reverse to find the type to record after a click.
    /// </summary>
    Dictionary<AISearch.AISearchCtrlType, UIEventItem> dic_items_type = new Dictionary<AISearch.AISearchCtrlType, UIEventItem>();
    /// <summary>
    /// Maps a board draw state to its button so the button for the active state can be shown as
    /// selected.
    /// </summary>
    Dictionary<Board2DState, UIEventItem> dic_items_state = new Dictionary<Board2DState, UIEventItem>();
    /// <summary>
    /// Buttons to show on the current refresh, kept in the order the controller's list gave them.
    /// </summary>
    List<UIEventItem> dynamic_list = new List<UIEventItem>();

    /// <summary>
    /// Guard read by every click handler; it is false only while InitUI rebuilds the buttons.
    /// </summary>
    bool b_init_ok = true;
    /// <summary>
    /// Controller stored by Show(con); while it is null the panel shows no buttons and clicks are
    /// not recorded.
    /// </summary>
    BoardEditorControlMng con;
    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
        // Handlers are wired and tables filled once per object, before the panel is shown.
        InitEvent();
        InitPresetList();
    }

    protected override void OnDestroyDo()
    {
        // Dropping the listener means a later click on this destroyed view raises nothing.
        ActionChangeData = null;
    }
    protected override void OnShowDo()
    {
        base.OnShowDo();

        // Every show rebuilds the visible buttons from the controller's current state, so a
        // changed draw state or search list is picked up.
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

    public void Show(BoardEditorControlMng con)
    {
        // Stored before Show() so the rebuild run on show reads this controller rather than an
        // earlier one.
        this.con = con;
        Show();
 
    }

    /// <summary>
    /// //////////初始化操作
    /// </summary>
    private void InitUI()
    {
        // Click handlers return early while this is false, so nothing done during the rebuild can
        // trigger a tool action.
        b_init_ok = false;

        InitUIItems();

        b_init_ok = true;
    }

    private void HideAllItems()
    {


        box_draw_line.gameObject.SetActive(false);
        box_draw_rect.gameObject.SetActive(false);
        box_draw_zdbx.gameObject.SetActive(false);
        box_draw_offset.gameObject.SetActive(false);

        box_polygon_rect.gameObject.SetActive(false);
        box_polygon_ellipse.gameObject.SetActive(false);
        box_polygon_wjx.gameObject.SetActive(false);
        box_polygon_tex.gameObject.SetActive(false);
    }
    /// <summary>
    /// 初始化条目
    /// </summary>
    private void InitUIItems()
    {
        // Everything starts hidden, so a null controller or a control that is not
        // BoardEditorControl2D leaves the panel empty.
        HideAllItems();
        if (con == null)
        {
            return;
        }

        // Only the 2D board control carries the drawstate used below to pick the selected button.
        BoardEditorControl2D state_con = con.curent_control as BoardEditorControl2D;
        if (state_con == null)
        {
            return;
        }

        ////////////// 新的更新逻辑
        dynamic_list.Clear();


        // Types without a button here are skipped; for example a list of e_board_draw_rect,
        // e_board_auto_tex and an unmapped type yields box_draw_rect then box_polygon_tex.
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
        // If the draw state has no entry, current_item stays null and no button is marked.
        Board2DState state = state_con.drawstate;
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
            // Passes true only for the active state's button; in drawrect_2d state, box_draw_rect
            // gets true and every other shown button false.
            item.Init(current_item == item);
            item.gameObject.SetActive(true);
            // Sibling order follows list order, so the first listed type appears first in the
            // panel.
            item.transform.SetSiblingIndex(i);
        }
    }

    private void InitEvent()
    {

        box_draw_line.OnClickIcon = FunActionClickCutLine;
        box_draw_rect.OnClickIcon = FunActionClickCutRect;
        box_draw_zdbx.OnClickIcon = FunActionClickCutZDBX;
        box_draw_offset.OnClickIcon = FunActionClickCutOffset;
        box_polygon_tex.OnClickIcon = FunActionClickCutAutoTex;

        box_polygon_rect.OnClickIcon = FunActionClickPolygonRect;
        box_polygon_ellipse.OnClickIcon = FunActionClickPolygonEllipse;
        box_polygon_wjx.OnClickIcon = FunActionClickPolygonWJX;
        box_polygon_tex.OnClickIcon = FunActionClickPolygonTex;



    }
    private void FunActionClickCutLine()
    {
        if (!b_init_ok)
        {
            return;
        }
        // The listener is optional; with none attached the click is still recorded below.
        if (ActionChangeData != null)
        {
            ActionChangeData(EditorActionType.e_common_click_drawstate_cut_line, null);
        }
        // Recording happens after notification and goes through the reverse lookup in
        // dic_items_type.
        AddHisToListCtrl(box_draw_line);
    }
    private void FunActionClickCutRect()
    {
        if (!b_init_ok)
        {
            return;
        }
        if (ActionChangeData != null)
        {
            ActionChangeData(EditorActionType.e_common_click_drawstate_cut_rect, null);
        }
        AddHisToListCtrl(box_draw_rect);
    }
    private void FunActionClickCutZDBX()
    {
        if (!b_init_ok)
        {
            return;
        }
        if (ActionChangeData != null)
        {
            ActionChangeData(EditorActionType.e_common_click_drawstate_cut_zdbx, null);
        }
        AddHisToListCtrl(box_draw_zdbx);
    }
    private void FunActionClickCutOffset()
    {
        if (!b_init_ok)
        {
            return;
        }
        if (ActionChangeData != null)
        {
            ActionChangeData(EditorActionType.e_common_click_drawstate_cut_offset, null);
        }
        AddHisToListCtrl(box_draw_offset);
    }

    private void FunActionClickCutAutoTex()
    {
        if (!b_init_ok)
        {
            return;
        }
        if (ActionChangeData != null)
        {
            // Sends the same scanning action code as FunActionClickPolygonTex.
            ActionChangeData(EditorActionType.e_common_click_tex_scanning, null);
        }
        AddHisToListCtrl(box_polygon_tex);
    }

    private void FunActionClickPolygonRect()
    {
        if (!b_init_ok)
        {
            return;
        }
        if (ActionChangeData != null)
        {
            ActionChangeData(EditorActionType.e_common_click_polygon_rect_cut, null);
        }
        AddHisToListCtrl(box_polygon_rect);

    }
    private void FunActionClickPolygonEllipse()
    {
        if (!b_init_ok)
        {
            return;
        }
        if (ActionChangeData != null)
        {
            ActionChangeData(EditorActionType.e_common_click_polygon_ellipse_cut, null);
        }
        AddHisToListCtrl(box_polygon_ellipse);

    }
    private void FunActionClickPolygonWJX()
    {
        if (!b_init_ok)
        {
            return;
        }
        if (ActionChangeData != null)
        {
            ActionChangeData(EditorActionType.e_common_click_polygon_wjx_cut, null);
        }
        AddHisToListCtrl(box_polygon_wjx);
    }
    private void FunActionClickPolygonTex()
    {
        if (!b_init_ok)
        {
            return;
        }
        if (ActionChangeData != null)
        {
            ActionChangeData(EditorActionType.e_common_click_tex_scanning, null);
        }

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
        // Reverse lookup by linear scan of the eight entries; the first entry whose button matches
        // wins.
        foreach (var item in dic_items_type)
        {
            if (item.Value == target)
            {
                ctrl_type = item.Key;
                break;
            }
        }
        // A button with no mapped type leaves the none value, and nothing is recorded.
        if (ctrl_type == AISearch.AISearchCtrlType.none)
        {
            return;
        }
        // The enum value is stored as an int in the shared operation history.
        Operation.OperationDataManage.Instance.AddUseOperation((int)ctrl_type);
    }

    void InitPresetList()
    {
        // Clearing first keeps a repeated call from throwing, since Dictionary.Add rejects
        // duplicate keys.
        dic_items_type.Clear();
        dic_items_type.Add(AISearch.AISearchCtrlType.e_board_draw_line, box_draw_line);
        dic_items_type.Add(AISearch.AISearchCtrlType.e_board_draw_rect, box_draw_rect);
        dic_items_type.Add(AISearch.AISearchCtrlType.e_board_draw_zdbx, box_draw_zdbx);
        dic_items_type.Add(AISearch.AISearchCtrlType.e_board_draw_offset, box_draw_offset);
        dic_items_type.Add(AISearch.AISearchCtrlType.e_board_auto_tex, box_polygon_tex);
        dic_items_type.Add(AISearch.AISearchCtrlType.e_board_polygon_rect, box_polygon_rect);
        dic_items_type.Add(AISearch.AISearchCtrlType.e_board_polygon_ellipse, box_polygon_ellipse);
        dic_items_type.Add(AISearch.AISearchCtrlType.e_board_polygon_wjx, box_polygon_wjx);

        // Only these eight draw states map to buttons; any other state selects none.
        dic_items_state.Clear();
        dic_items_state.Add(Board2DState.drawline_2d, box_draw_line);
        dic_items_state.Add(Board2DState.drawrect_2d, box_draw_rect);
        dic_items_state.Add(Board2DState.cut_regular_pol, box_draw_zdbx);
        dic_items_state.Add(Board2DState.cut_offset, box_draw_offset);
        dic_items_state.Add(Board2DState.draw_auto_tex, box_polygon_tex);
        dic_items_state.Add(Board2DState.draw_Rect_whole, box_polygon_rect);
        dic_items_state.Add(Board2DState.draw_ellipse_whole, box_polygon_ellipse);
        dic_items_state.Add(Board2DState.draw_WJX_whole, box_polygon_wjx);
    }
}
