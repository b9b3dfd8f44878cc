/*
 * Keeps four PX check boxes in step with the control: InitUI marks the one whose Custom2DState
 * matches the control's drawstate. Each box click is forwarded to its matching public PX action
 * unless b_init_ok is false.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEditorListStatePlanePX : MonoBehaviour
{
    public System.Action ActionClickLinePX;
    public System.Action ActionClickPolygonRectPX;
    public System.Action ActionClickPolygonEllipsePX;
    public System.Action ActionClickPolygonWJXPX;
    [SerializeField]
    private UICheckBox box_line;
    [SerializeField]
    private UICheckBox box_polygon_rect;
    [SerializeField]
    private UICheckBox box_polygon_ellipse;
    [SerializeField]
    private UICheckBox box_polygon_wjx;
    /// <summary>
    /// False only during InitUI, so clicks raised while the boxes are being set are dropped.
    /// </summary>
    private bool b_init_ok = true;
    private void Awake()
    {
        // Wiring at awake needs all four serialized boxes assigned.
        InitEvent();
    }
    /// <summary>
    /// Dropping all four actions on destroy releases the references to subscribers.
    /// </summary>
    private void OnDestroy()
    {
        
        ActionClickLinePX = null;
        ActionClickPolygonRectPX = null;
        ActionClickPolygonEllipsePX = null;
        ActionClickPolygonWJXPX = null;
    }
    public void InitUI(PlaneEditorControl2D con)
    {
        b_init_ok = false;
        InitChoose(con);
        b_init_ok = true;
    }


    /// <summary>
    /// Only a box whose state equals drawstate is chosen. For instance, draw_line_px chooses
    /// box_line and clears the other three, and an unrelated state clears all four. A null con
    /// leaves the boxes untouched.
    /// </summary>
    private void InitChoose(PlaneEditorControl2D con)
    {
        if (con == null)
            return;

        Custom2DState state = con.drawstate;

        box_polygon_rect.Init( state == global::Custom2DState.draw_polygon_rect_px?  CheckBoxType.e_Choose : CheckBoxType.e_UnChoose);
        box_polygon_ellipse.Init(state == global::Custom2DState.draw_polygon_ellipse_px ? CheckBoxType.e_Choose : CheckBoxType.e_UnChoose);
        box_polygon_wjx.Init(state == global::Custom2DState.draw_polygon_wjx_px ? CheckBoxType.e_Choose : CheckBoxType.e_UnChoose);
        box_line.Init(state == global::Custom2DState.draw_line_px ? CheckBoxType.e_Choose : CheckBoxType.e_UnChoose);

    }
    private void InitEvent()
    {
        // The box handlers have short names but raise the PX actions: a click on box_polygon_rect,
        // for example, raises ActionClickPolygonRectPX.
        box_line.ActionClick = FunActionClickLine;
        box_polygon_rect.ActionClick = FunActionClickPolygonRect;
        box_polygon_ellipse.ActionClick = FunActionClickPolygonEllipse;
        box_polygon_wjx.ActionClick = FunActionClickPolygonWJX;

    }

    private void FunActionClickLine()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionClickLinePX?.Invoke();
    }
    private void FunActionClickPolygonRect()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionClickPolygonRectPX?.Invoke();
    }
    private void FunActionClickPolygonEllipse()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionClickPolygonEllipsePX?.Invoke();
    }
    private void FunActionClickPolygonWJX()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionClickPolygonWJXPX?.Invoke();
    }
}
