/*
 * Builds the palette of plane-editing tool buttons for a PlaneEditorControlMng and turns button
 * clicks into ActionChangeData events. On Awake each button's click handler is wired and two
 * lookup tables are filled: control types to buttons, and 2D draw states to buttons. When the view
 * is shown, InitUIItems hides every button. It then activates only those whose types the manager's
 * AIStateFindItems returns, in that order, and marks the button for the current drawstate as
 * selected. Show(con) stores the manager before showing so this rebuild reads it.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using Action = System.Action;
using AISearch;
using Operation;

public class UIEditorRightStatePlane : UISubViewBase
{
	/// <summary>
	/// Raised with the action type of the clicked button; every handler in this view passes null as
	/// the data list.
	/// </summary>
	public Action<EditorActionType,List<object>> ActionChangeData;

	[SerializeField] private UIEventItem box_cut_line;
	[SerializeField] private UIEventItem box_cut_rect;
	[SerializeField] private UIEventItem box_cut_zdbx;
	[SerializeField] private UIEventItem box_cut_offset;
	[SerializeField] private UIEventItem box_cut_pianyi;
	[SerializeField] private UIEventItem box_cut_h;
	[SerializeField] private UIEventItem box_cut_v;
	[SerializeField] private UIEventItem box_polygon_rect;
	[SerializeField] private UIEventItem box_polygon_ellipse;
	[SerializeField] private UIEventItem box_polygon_wjx;
	[SerializeField] private UIEventItem box_polygon_tex;

    [SerializeField] private UIEventItem box_px_line;
    [SerializeField] private UIEventItem box_px_polygon_rect;
    [SerializeField] private UIEventItem box_px_polygon_ellipse;
    [SerializeField] private UIEventItem box_px_polygon_wjx;


    /// <summary>
    /// Forward lookup from AI-returned control types to buttons, also scanned in reverse by
    /// AddHisToListCtrl to find a clicked button's type.
    /// </summary>
    private Dictionary<AISearchCtrlType, UIEventItem> dic_items_type = new Dictionary<AISearchCtrlType, UIEventItem> ();
    /// <summary>
    /// Links the 2D control's drawstate to the button that should be drawn as selected.
    /// </summary>
    private Dictionary<Custom2DState, UIEventItem> dic_items_state = new Dictionary<Custom2DState, UIEventItem> ();

    /// <summary>
    /// Buttons to display, in the order AIStateFindItems returned their types; cleared and refilled
    /// by each InitUIItems that reaches a 2D control.
    /// </summary>
    private List<UIEventItem> dynamic_list = new List<UIEventItem> ();


	PlaneEditorControlMng con;
	/// <summary>
	/// Cleared while InitUIItems runs, so any click handler that fires during button initialisation
	/// returns without raising events.
	/// </summary>
	private bool b_init_ok = true;

	/// <summary>
	/// The tables must be filled here, before any show, because InitUIItems only displays buttons
	/// it can find in dic_items_type.
	/// </summary>
	protected override void OnAwakeDo ()
	{
		base.OnAwakeDo ();
		InitEvent ();
		InitPresetList();
	}
	protected override void OnDestroyDo ()
	{
		ActionChangeData = null;
	}
	protected override void OnShowDo ()
	{
		base.OnShowDo ();
		InitUI ();
	}
	protected override void OnHideDo ()
	{
		base.OnHideDo ();
	}
	public override void HideChilds ()
	{
		base.HideChilds ();

	}


	/// <summary>
	/// Setting con first matters: Show leads to OnShowDo and InitUI, which read con, so the palette
	/// is built for the new manager.
	/// </summary>
	public void Show (PlaneEditorControlMng con)
	{
		this.con = con;
		Show ();
	}


	void InitUI ()
	{
		b_init_ok = false;

		InitUIItems ();

		b_init_ok = true;
	}

    void HideAllItems()
    {
		box_cut_line.gameObject.SetActive(false);
        box_cut_rect.gameObject.SetActive(false);
        box_cut_zdbx.gameObject.SetActive(false);
		box_cut_offset.gameObject.SetActive(false);
		box_cut_pianyi.gameObject.SetActive(false);
		box_cut_h.gameObject.SetActive(false);
		box_cut_v.gameObject.SetActive(false);
		box_polygon_rect.gameObject.SetActive(false);
		box_polygon_ellipse.gameObject.SetActive(false);
		box_polygon_wjx.gameObject.SetActive(false);
		box_polygon_tex.gameObject.SetActive(false);

        box_px_line.gameObject.SetActive(false);
        box_px_polygon_rect.gameObject.SetActive(false);
        box_px_polygon_ellipse.gameObject.SetActive(false);
        box_px_polygon_wjx.gameObject.SetActive(false);

    }

    void InitUIItems()
    {
        // Hiding first means the early returns below leave an empty palette instead of buttons
        // from the previous manager or state.
        HideAllItems();

        if (con==null)
        {
            return;
        }

        // The cast gives null when the current control is not a PlaneEditorControl2D, and the
        // method stops with all buttons hidden.
        PlaneEditorControl2D con2D = con.curent_control as PlaneEditorControl2D;
        if (con2D == null)
        {
            return;
        }

		dynamic_list.Clear();
        // Types without a table entry are skipped. For example, [e_plane_cut_v, e_plane_cut_h, a
        // type with no entry] gives dynamic_list [box_cut_v, box_cut_h].
        List<AISearchCtrlType> types = con.AIStateFindItems(con);
        if (types != null)
        {
            for (int i = 0; i < types.Count; i++)
            {
                if (dic_items_type.ContainsKey(types[i]))
                {
					UIEventItem it = dic_items_type[types[i]];
                    if (it != null)
                    {
						dynamic_list.Add(it);
                    }
                }
            }
        }

        // If the drawstate has no entry, or its button is not in dynamic_list, no shown button is
        // initialised as selected.
        UIEventItem curItem = null;
        Custom2DState state = con2D.drawstate;
        if (dic_items_state.ContainsKey(state))
        {
            curItem = dic_items_state[state];
        }

        for (int i = 0; i < dynamic_list.Count; i++)
        {
            UIEventItem it = dynamic_list[i];
            if (it != null)
            {
                // Init receives true only for the button matching the current drawstate.
                it.Init(curItem == it);
                it.gameObject.SetActive(true);
                // Putting the button at sibling index i makes its position among the parent's
                // children follow dynamic_list. In the earlier example, box_cut_v goes to index 0
                // and box_cut_h to index 1.
                it.transform.SetSiblingIndex(i);
            }
        }
    }

	void InitEvent ()
	{
		box_cut_line.OnClickIcon = FunActionClickCutLine;
		box_cut_rect.OnClickIcon = FunActionClickCutRect;
		box_cut_zdbx.OnClickIcon = FunActionClickCutZDBX;
		box_cut_offset.OnClickIcon = FunActionClickCutOffset;
		box_cut_pianyi.OnClickIcon = FunActionClickCutPianYi;
		box_cut_h.OnClickIcon = FunActionClickCutH;
		box_cut_v.OnClickIcon = FunActionClickCutV;
		box_polygon_rect.OnClickIcon = FunActionClickPolygonRect;
		box_polygon_ellipse.OnClickIcon = FunActionClickPolygonEllipse;
		box_polygon_wjx.OnClickIcon = FunActionClickPolygonWJX;
		box_polygon_tex.OnClickIcon = FunActionClickPolygonTex;

        box_px_line.OnClickIcon = FunActionClickPXLine;
        box_px_polygon_rect.OnClickIcon = FunActionClickPolygonPXRect;
        box_px_polygon_ellipse.OnClickIcon = FunActionClickPolygonPXEllipse;
        box_px_polygon_wjx.OnClickIcon = FunActionClickPolygonPXWJX;

    }
    /// <summary>
    /// Dictionary.Add throws on a repeated key, so each enum value may appear once per table. Clear
    /// lets a second call rebuild without that error.
    /// </summary>
    void InitPresetList()
    {
        dic_items_type.Clear();
        dic_items_type.Add(AISearchCtrlType.e_plane_cut_h, box_cut_h);
        dic_items_type.Add(AISearchCtrlType.e_plane_cut_v, box_cut_v);
        dic_items_type.Add(AISearchCtrlType.e_plane_cut_rect, box_cut_rect);
        dic_items_type.Add(AISearchCtrlType.e_plane_cut_line, box_cut_line);
        dic_items_type.Add(AISearchCtrlType.e_plane_cut_zdbx, box_cut_zdbx);
        dic_items_type.Add(AISearchCtrlType.e_plane_cut_offset, box_cut_offset);
        dic_items_type.Add(AISearchCtrlType.e_plane_cut_pianyi, box_cut_pianyi);
		// box_polygon_tex has no entry in either table, so InitUIItems cannot add it and
		// AddHisToListCtrl finds no type for it.
		dic_items_type.Add(AISearchCtrlType.e_plane_polygon_rect, box_polygon_rect);
		dic_items_type.Add(AISearchCtrlType.e_plane_polygon_ellipse, box_polygon_ellipse);
		dic_items_type.Add(AISearchCtrlType.e_plane_polygon_wjx, box_polygon_wjx);
        dic_items_type.Add(AISearchCtrlType.e_plane_px_line, box_px_line);
        dic_items_type.Add(AISearchCtrlType.e_plane_polygon_rect_px, box_px_polygon_rect);
        dic_items_type.Add(AISearchCtrlType.e_plane_polygon_ellipse_px, box_px_polygon_ellipse);
        dic_items_type.Add(AISearchCtrlType.e_plane_polygon_wjx_px, box_px_polygon_wjx);


        dic_items_state.Clear();
        dic_items_state.Add(Custom2DState.cut_horizontal, box_cut_h);
        dic_items_state.Add(Custom2DState.cut_vertical, box_cut_v);
        dic_items_state.Add(Custom2DState.drawrect_2d, box_cut_rect);
        dic_items_state.Add(Custom2DState.drawline_2d, box_cut_line);
        dic_items_state.Add(Custom2DState.cut_regular_pol, box_cut_zdbx);
        dic_items_state.Add(Custom2DState.cut_offset, box_cut_offset);
        dic_items_state.Add(Custom2DState.offset_line, box_cut_pianyi);
		dic_items_state.Add(Custom2DState.draw_Rect_whole, box_polygon_rect);
		dic_items_state.Add(Custom2DState.draw_ellipse_whole, box_polygon_ellipse);
		dic_items_state.Add(Custom2DState.draw_WJX_whole, box_polygon_wjx);
		dic_items_state.Add(Custom2DState.draw_line_px, box_px_line);
		dic_items_state.Add(Custom2DState.draw_polygon_rect_px, box_px_polygon_rect);
		dic_items_state.Add(Custom2DState.draw_polygon_ellipse_px, box_px_polygon_ellipse);
		dic_items_state.Add(Custom2DState.draw_polygon_wjx_px, box_px_polygon_wjx);
    }

    /// <summary>
    /// Every click handler follows the same steps: ignore the click during InitUI, raise its action
    /// type, then record the button's control type as a used operation.
    /// </summary>
    void FunActionClickCutLine()
	{
		if (!b_init_ok)
		{
			return;
		}
		ActionChangeData?.Invoke(EditorActionType.e_common_click_drawstate_cut_line,null);
		AddHisToListCtrl(box_cut_line);
	}

	void FunActionClickCutRect()
	{
		if (!b_init_ok)
		{
			return;
		}
		ActionChangeData?.Invoke(EditorActionType.e_common_click_drawstate_cut_rect,null);
		AddHisToListCtrl(box_cut_rect);
	}


	void FunActionClickCutZDBX ()
	{
		if (!b_init_ok)
		{
			return;
		}
        ActionChangeData?.Invoke(EditorActionType.e_common_click_drawstate_cut_zdbx,null);

		AddHisToListCtrl(box_cut_zdbx);
	}


	void FunActionClickCutOffset ()
	{
		if (!b_init_ok)
		{
			return;
		}
		ActionChangeData?.Invoke(EditorActionType.e_common_click_drawstate_cut_offset,null);
		AddHisToListCtrl(box_cut_offset);
	}

	void FunActionClickCutPianYi ()
	{
		if (!b_init_ok)
		{
			return;
		}
		ActionChangeData?.Invoke(EditorActionType.e_common_click_drawstate_cut_pianyi,null);
		AddHisToListCtrl(box_cut_pianyi);
	}

	void FunActionClickCutH ()
	{
		if (!b_init_ok)
		{
			return;
		}
		ActionChangeData?.Invoke(EditorActionType.e_common_click_drawstate_cut_h,null);
		AddHisToListCtrl(box_cut_h);
	}


	void FunActionClickCutV ()
	{
		if (!b_init_ok)
		{
			return;
		}
		ActionChangeData?.Invoke(EditorActionType.e_common_click_drawstate_cut_v,null);
		AddHisToListCtrl(box_cut_v);
	}

	void FunActionClickPolygonRect ()
	{
		if (!b_init_ok)
		{
			return;
		}
		ActionChangeData?.Invoke(EditorActionType.e_common_click_polygon_rect_cut,null);
		AddHisToListCtrl(box_polygon_rect);
	}

	void FunActionClickPolygonEllipse ()
	{
		if (!b_init_ok)
		{
			return;
		}
		ActionChangeData?.Invoke(EditorActionType.e_common_click_polygon_ellipse_cut,null);
		AddHisToListCtrl(box_polygon_ellipse);
	}

	void FunActionClickPolygonWJX ()
	{
		if (!b_init_ok)
		{
			return;
		}
		ActionChangeData?.Invoke(EditorActionType.e_common_click_polygon_wjx_cut,null);
		AddHisToListCtrl(box_polygon_wjx);
	}

	/// <summary>
	/// Unlike the other handlers, this one records no usage, since the texture button has no
	/// control type in dic_items_type.
	/// </summary>
	void FunActionClickPolygonTex ()
	{
		if (!b_init_ok)
		{
			return;
		}
		ActionChangeData?.Invoke(EditorActionType.e_common_click_tex_scanning,null);
	}

	void FunActionClickPXLine()
	{
		if (!b_init_ok)
		{
			return;
		}
		ActionChangeData?.Invoke(EditorActionType.e_common_click_line_px,null);
		AddHisToListCtrl(box_px_line);
	}

	void FunActionClickPolygonPXRect()
	{
		if (!b_init_ok)
		{
			return;
		}
		ActionChangeData?.Invoke(EditorActionType.e_common_click_polygon_rect_px,null);
		AddHisToListCtrl(box_px_polygon_rect);
	}

	void FunActionClickPolygonPXEllipse()
	{
		if (!b_init_ok)
		{
			return;
		}
		ActionChangeData?.Invoke(EditorActionType.e_common_click_polygon_ellipse_px,null);
		AddHisToListCtrl(box_px_polygon_ellipse);
	}

	void FunActionClickPolygonPXWJX()
	{
		if (!b_init_ok)
		{
			return;
		}
		ActionChangeData?.Invoke(EditorActionType.e_common_click_polygon_wjx_px,null);
		AddHisToListCtrl(box_px_polygon_wjx);
	}

	/// <summary>
	/// Both guards return silently: no manager or no button means nothing is recorded.
	/// </summary>
	void AddHisToListCtrl(UIEventItem target)
	{
		if (con==null)
		{
			return;
		}
		if(target==null)
		{
            return;
		}
        AISearchCtrlType ctype = AISearchCtrlType.none;
        // Linear reverse search over the values; the first key whose button matches wins. Clicking
        // box_cut_h, for example, finds e_plane_cut_h.
        foreach (KeyValuePair<AISearchCtrlType, UIEventItem> item in dic_items_type)
        {
            if (item.Value == target)
            {
                ctype = item.Key;
                break;
            }
        }
        // none means the button had no table entry, so nothing is recorded.
        if (ctype==AISearchCtrlType.none)
        {
            return;
        }
        // The control type is recorded by its integer enum value.
        Operation.OperationDataManage.Instance.AddUseOperation((int)ctype);
    }
    
}
