/*
 * Builds the spell-plate tool button palette for a SpellPlateEditorControlMng and edits three
 * numeric settings of its 2D control. It works like the plane palette: on Awake the handlers and
 * two tables are set up. On show, all buttons are hidden and then those whose types
 * AIStateFindItems returns are activated in that order, with the current SpellPlate2DState's
 * button selected. After the buttons, three input fields are filled from the 2D control. Finished
 * edits are sent through ActionChangeData as the raw text.
 */
using Action = System.Action;
using AISearch;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIEditorRightStateSpellPlate : UISubViewBase
{
    /// <summary>
    /// Carries null data for button clicks. For input edits it carries a one-element list holding
    /// the entered text.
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

	/// <summary>
	/// These three fields are refilled by InitInput only when a SpellPlateEditorControl2D is
	/// present.
	/// </summary>
	[SerializeField] private InputField input_zdbx_num;
    [SerializeField] private InputField input_offset;
	[SerializeField] private InputField input_pianyi;

    /// <summary>
    /// Control types to buttons; AddHisToListCtrl also searches it by value to find a clicked
    /// button's type.
    /// </summary>
    private Dictionary<AISearchCtrlType, UIEventItem> dic_items_type = new Dictionary<AISearchCtrlType, UIEventItem>();
    /// <summary>
    /// SpellPlate2DState to the button drawn as selected for that state.
    /// </summary>
    private Dictionary<SpellPlate2DState, UIEventItem> dic_items_state = new Dictionary<SpellPlate2DState, UIEventItem>();

    /// <summary>
    /// Buttons shown, in AIStateFindItems order; rebuilt on each InitUIItems that reaches a 2D
    /// control.
    /// </summary>
    private List<UIEventItem> dynamic_list = new List<UIEventItem>();

    SpellPlateEditorControlMng con;
    /// <summary>
    /// Cleared during InitUI, so button clicks and input end-edit events raised while the palette
    /// and fields are being refilled are ignored.
    /// </summary>
    private bool b_init_ok = true;

    /// <summary>
    /// The handlers and both tables are set once here; InitUIItems depends on the tables being
    /// filled.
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
	/// The manager is stored before Show so the rebuild triggered through OnShowDo uses it.
	/// </summary>
	public void Show (SpellPlateEditorControlMng con)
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
        box_cut_zdbx.gameObject.SetActive (false);
		box_cut_offset.gameObject.SetActive (false);
		box_cut_pianyi.gameObject.SetActive (false);
		box_cut_h.gameObject.SetActive (false);
		box_cut_v.gameObject.SetActive (false);
		box_polygon_rect.gameObject.SetActive (false);
		box_polygon_ellipse.gameObject.SetActive (false);
		box_polygon_wjx.gameObject.SetActive (false);
		box_polygon_tex.gameObject.SetActive (false);
    }


    void InitUIItems()
    {
        // Hiding every button first means that a missing manager or a non-spell-plate control
        // leaves an empty palette.
        HideAllItems();
        if (con == null)
        {
            return;
        }

        // The cast gives null for any current control that is not a SpellPlateEditorControl2D,
        // which ends the method before the inputs are touched.
        SpellPlateEditorControl2D con2D = con.curent_control as SpellPlateEditorControl2D;
        if (con2D == null)
        {
            return;
        }

        dynamic_list.Clear();

        // Unmapped types are dropped. A type returned twice adds the button twice, and the later
        // sibling index wins.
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

        // With no table entry for the drawstate, every shown button is initialised as not
        // selected.
        UIEventItem curItem = null;
        SpellPlate2DState state = con2D.drawstate;
        if (dic_items_state.ContainsKey(state))
        {
            curItem = dic_items_state[state];
        }

        for (int i = 0; i < dynamic_list.Count; i++)
        {
            UIEventItem it = dynamic_list[i];
            if (it != null)
            {
                it.Init(curItem == it);
                it.gameObject.SetActive(true);
                // The sibling index order makes the on-screen order match dynamic_list.
                it.transform.SetSiblingIndex(i);
            }
        }

        // Runs last, still inside InitUI, so the guard flag is down while the field texts change.
        InitInput(con2D);



    }

    /// <summary>
    /// The parameter shadows the field con. Each field shows the control's current value converted
    /// with ToString.
    /// </summary>
    void InitInput(SpellPlateEditorControl2D con)
    {
        if (con == null)
        {
            return;
        }
        input_zdbx_num.text = con.regular_num.ToString();
        input_offset.text = con.offset_magin.ToString();
        input_pianyi.text = con.offset_line_magin.ToString();
    }
    void InitEvent ()
	{
        // onEndEdit fires when editing finishes, so one event is raised per completed edit rather
        // than per keystroke.
        input_offset.onEndEdit.AddListener(FunActionChangeOffset);
        input_pianyi.onEndEdit.AddListener(FunActionChangePianYi);
        input_zdbx_num.onEndEdit.AddListener(FunActionChangeNumZDBX);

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
    }
    void FunActionChangeOffset (string s)
    {
		if (!b_init_ok)
		{
			return;
		}
		
		// The text is passed unparsed as the only list element; any conversion is up to the
		// subscriber.
		ActionChangeData?.Invoke(EditorActionType.e_common_change_config_offset_string,new List<object>(){ s } );
		
    }

    void FunActionChangePianYi (string s)
    {
		if (!b_init_ok)
		{
			return;
		}
		
        ActionChangeData?.Invoke(EditorActionType.e_common_change_config_pianyi_string,new List<object>(){ s });
		
    }

    void FunActionChangeNumZDBX (string s)
    {
		if (!b_init_ok)
		{
			return;
		}
		
        ActionChangeData?.Invoke(EditorActionType.e_common_change_config_zdbx_num_string,new List<object>(){ s });
		
    }

	/// <summary>
	/// Each button handler ignores clicks during InitUI, raises its action type, then records its
	/// control type as used.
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
	/// No usage is recorded here, since box_polygon_tex is absent from dic_items_type.
	/// </summary>
	void FunActionClickPolygonTex ()
	{
		if (!b_init_ok)
		{
			return;
		}
		ActionChangeData?.Invoke(EditorActionType.e_common_click_tex_scanning,null);
	}

    /// <summary>
    /// Returns without recording when there is no manager or no button.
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
        // The scan stops at the first key whose value is the target, such as e_spell_plate_cut_v
        // for box_cut_v. If none matches, ctype stays none and nothing is recorded.
        foreach (KeyValuePair<AISearchCtrlType, UIEventItem> item in dic_items_type)
        {
            if (item.Value == target)
            {
                ctype = item.Key;
                break;
            }
        }
        if (ctype == AISearchCtrlType.none)
        {
            return;
        }
        Operation.OperationDataManage.Instance.AddUseOperation((int)ctype);
    }


    /// <summary>
    /// Each table holds ten entries. Adding a key twice would throw, and Clear allows a repeat call
    /// to rebuild cleanly.
    /// </summary>
    void InitPresetList()
    {
        dic_items_type.Clear();
        dic_items_type.Add(AISearchCtrlType.e_spell_plate_cut_h, box_cut_h);
        dic_items_type.Add(AISearchCtrlType.e_spell_plate_cut_v, box_cut_v);
        dic_items_type.Add(AISearchCtrlType.e_spell_plate_cut_rect, box_cut_rect);
        dic_items_type.Add(AISearchCtrlType.e_spell_plate_cut_line, box_cut_line);
        dic_items_type.Add(AISearchCtrlType.e_spell_plate_cut_zdbx, box_cut_zdbx);
        dic_items_type.Add(AISearchCtrlType.e_spell_plate_cut_offset, box_cut_offset);
        dic_items_type.Add(AISearchCtrlType.e_spell_plate_cut_pianyi, box_cut_pianyi);
        dic_items_type.Add(AISearchCtrlType.e_spell_plate_polygon_rect, box_polygon_rect);
        dic_items_type.Add(AISearchCtrlType.e_spell_plate_polygon_ellipse, box_polygon_ellipse);
        dic_items_type.Add(AISearchCtrlType.e_spell_plate_polygon_wjx, box_polygon_wjx);


        dic_items_state.Clear();
        dic_items_state.Add(SpellPlate2DState.cut_horizontal, box_cut_h);
        dic_items_state.Add(SpellPlate2DState.cut_vertical, box_cut_v);
        dic_items_state.Add(SpellPlate2DState.drawrect_2d, box_cut_rect);
        dic_items_state.Add(SpellPlate2DState.drawline_2d, box_cut_line);
        dic_items_state.Add(SpellPlate2DState.cut_regular_pol, box_cut_zdbx);
        dic_items_state.Add(SpellPlate2DState.cut_offset, box_cut_offset);
        dic_items_state.Add(SpellPlate2DState.offset_line, box_cut_pianyi);
        dic_items_state.Add(SpellPlate2DState.draw_Rect_whole, box_polygon_rect);
        dic_items_state.Add(SpellPlate2DState.draw_ellipse_whole, box_polygon_ellipse);
        dic_items_state.Add(SpellPlate2DState.draw_WJX_whole, box_polygon_wjx);
    }

}
