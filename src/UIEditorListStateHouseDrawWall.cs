/*
 * Relays clicks on six wall-drawing check boxes as six public actions. InitUI marks the box that
 * matches the controller's drawstate as chosen and the rest as unchosen, with forwarding switched
 * off while it runs. Awake wires each box's ActionClick to a handler that forwards only while
 * b_init_ok is true.
 */
using UnityEngine;

public class UIEditorListStateHouseDrawWall : MonoBehaviour
{
    public System.Action ActionClickDrawLine;
    public System.Action ActionClickDrawRect;
    public System.Action ActionClickDrawL;
    public System.Action ActionClickDrawTU;
    public System.Action ActionClickDrawAO;
    public System.Action ActionClickDrawSJX;
    [SerializeField]
    private UICheckBox box_line;
    [SerializeField]
    private UICheckBox box_rect;
    [SerializeField]
    private UICheckBox box_L;
    [SerializeField]
    private UICheckBox box_tu;
    [SerializeField]
    private UICheckBox box_ao;
    [SerializeField]
    private UICheckBox box_sjx;

    /// <summary>
    /// Gate read by every click handler. It is false only inside InitUI, so any ActionClick a box
    /// raises while it is being set is dropped rather than taken as a user choice.
    /// </summary>
    private bool b_init_ok = true;
    private void Awake()
    {
        InitEvent();
    }
    private void OnDestroy()
    {
        ActionClickDrawLine = null;
        ActionClickDrawRect = null;
        ActionClickDrawL = null;
        ActionClickDrawTU = null;
        ActionClickDrawAO = null;
        ActionClickDrawSJX = null;
    }

    public void InitUI(HouseEditorControl2D con)
    {
        b_init_ok = false;
        InitChoose(con);
        b_init_ok = true;
    }


    /// <summary>
    /// Each box is chosen only when drawstate equals its own Scene2DState value. For example,
    /// drawstate draw_L_wall chooses box_L and unchooses the other five, and a drawstate that
    /// matches none leaves all six unchosen. A null controller returns before any box is touched.
    /// </summary>
    private void InitChoose(HouseEditorControl2D con)
    {
        if (con == null)
            return;

        Scene2DState state = con.drawstate;

        box_line.Init(state == global::Scene2DState.drawline_2d ? CheckBoxType.e_Choose : CheckBoxType.e_UnChoose);
        box_rect.Init(state == global::Scene2DState.drawrect_2d ? CheckBoxType.e_Choose : CheckBoxType.e_UnChoose);
        box_L.Init(state == global::Scene2DState.draw_L_wall ? CheckBoxType.e_Choose : CheckBoxType.e_UnChoose);
        box_tu.Init(state == global::Scene2DState.draw_tu_wall ? CheckBoxType.e_Choose : CheckBoxType.e_UnChoose);
        box_ao.Init(state == global::Scene2DState.draw_ao_wall ? CheckBoxType.e_Choose : CheckBoxType.e_UnChoose);
        box_sjx.Init(state == global::Scene2DState.draw_sjx_wall ? CheckBoxType.e_Choose : CheckBoxType.e_UnChoose);

    }
    /// <summary>
    /// Runs from Awake, before any click can reach the handlers, and needs all six serialized boxes
    /// assigned.
    /// </summary>
    private void InitEvent()
    {
        box_line.ActionClick = FunActionClickLine;
        box_rect.ActionClick = FunActionClickRect;
        box_L.ActionClick = FunActionClickL;
        // The box_tu handler is FunActionClickTO, and it raises ActionClickDrawTU.
        box_tu.ActionClick = FunActionClickTO;
        box_ao.ActionClick = FunActionClickAO;
        box_sjx.ActionClick = FunActionClickSJX;

    }
    private void FunActionClickLine()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionClickDrawLine?.Invoke();
    }
    private void FunActionClickRect()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionClickDrawRect?.Invoke();
    }
    private void FunActionClickL()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionClickDrawL?.Invoke();
    }

    private void FunActionClickTO()
    {
        if (!b_init_ok)
        {
            return;
        }

        ActionClickDrawTU?.Invoke();
    }
    private void FunActionClickAO()
    {
        if (!b_init_ok)
        {
            return;
        }

        ActionClickDrawAO?.Invoke();
    }
    private void FunActionClickSJX()
    {
        if (!b_init_ok)
        {
            return;
        }

        ActionClickDrawSJX?.Invoke();
    }
}
