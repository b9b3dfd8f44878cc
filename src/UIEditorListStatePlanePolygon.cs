/*
 * Keeps four polygon check boxes in step with the control: InitUI chooses the box whose
 * Custom2DState equals the control's drawstate and unchooses the rest. Each click is then relayed
 * to the matching public action unless b_init_ok is false.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEditorListStatePlanePolygon : MonoBehaviour
{
    public System.Action ActionClickPolygonRect;
    public System.Action ActionClickPolygonEllipse;
    public System.Action ActionClickPolygonWJX;
    public System.Action ActionClickPolygonTex;
    [SerializeField]
    private UICheckBox box_polygon_rect;
    [SerializeField]
    private UICheckBox box_polygon_ellipse;
    [SerializeField]
    private UICheckBox box_polygon_wjx;
    [SerializeField]
    private UICheckBox box_polygon_tex;

    /// <summary>
    /// Cleared only while InitUI sets the boxes, which keeps any click callbacks raised during that
    /// step from reaching subscribers.
    /// </summary>
    private bool b_init_ok = true;
    private void Awake()
    {
        InitEvent();
    }
    private void OnDestroy()
    {
        // Clearing the actions on destroy releases the references to subscribers.
        ActionClickPolygonRect = null;
        ActionClickPolygonEllipse = null;
        ActionClickPolygonWJX = null;
        ActionClickPolygonTex = null;
    }
    public void InitUI(PlaneEditorControl2D con)
    {
        b_init_ok = false;
        InitChoose(con);
        b_init_ok = true;
    }


    /// <summary>
    /// For example, drawstate draw_aotu_tex chooses box_polygon_tex alone. A state outside the four
    /// listed leaves every box unchosen, and a null con returns without change.
    /// </summary>
    private void InitChoose(PlaneEditorControl2D con)
    {
        if (con == null)
            return;

        Custom2DState state = con.drawstate;

        box_polygon_rect.Init(state == global::Custom2DState.draw_Rect_whole ? CheckBoxType.e_Choose : CheckBoxType.e_UnChoose);
        box_polygon_ellipse.Init(state == global::Custom2DState.draw_ellipse_whole ? CheckBoxType.e_Choose : CheckBoxType.e_UnChoose);
        box_polygon_wjx.Init(state == global::Custom2DState.draw_WJX_whole ? CheckBoxType.e_Choose : CheckBoxType.e_UnChoose);
        box_polygon_tex.Init(state == global::Custom2DState.draw_aotu_tex ? CheckBoxType.e_Choose : CheckBoxType.e_UnChoose);

    }
    /// <summary>
    /// Called from Awake, so the four serialized boxes must be assigned before the object wakes.
    /// </summary>
    private void InitEvent()
    {
        box_polygon_rect.ActionClick = FunActionClickPolygonRect;
        box_polygon_ellipse.ActionClick = FunActionClickPolygonEllipse;
        box_polygon_wjx.ActionClick = FunActionClickPolygonWJX;
        box_polygon_tex.ActionClick = FunActionClickPolygonTex;

    }
    /// <summary>
    /// Each handler drops the click while b_init_ok is false, and otherwise invokes its action only
    /// if something has subscribed.
    /// </summary>
    private void FunActionClickPolygonRect()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionClickPolygonRect?.Invoke();
    }
    private void FunActionClickPolygonEllipse()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionClickPolygonEllipse?.Invoke();
    }
    private void FunActionClickPolygonWJX()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionClickPolygonWJX?.Invoke();
    }
    private void FunActionClickPolygonTex()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionClickPolygonTex?.Invoke();
    }
}
