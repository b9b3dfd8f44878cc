/*
 * Forwards clicks on four shape checkboxes to public Action fields set by the owning editor.
 * InitUI hides the tex box, then turns on the box matching the controller's drawstate. While it
 * runs, b_init_ok is false, so events raised during the sync are not forwarded.
 */
using System;
using BelraDor;
using UnityEngine;

public class UIEditorListStateSpellPlatePolygon : MonoBehaviour
{
    private bool b_init_ok = true;
    public Action ActionClickPolygonRect;
    public Action ActionClickPolygonEllipse;
    public Action ActionClickPolygonWJX;
    public Action ActionClickPolygonTex;

    [SerializeField]
    private UICheckBox box_polygon_rect;
    [SerializeField]
    private UICheckBox box_polygon_ellipse;
    [SerializeField]
    private UICheckBox box_polygon_wjx;
    [SerializeField]
    private UICheckBox box_polygon_tex;

    private void Awake()
    {
        InitEvent();
    }
    /// <summary>
    /// Clearing the actions on destroy releases the owner's delegates.
    /// </summary>
    private void OnDestroy()
    {
        ActionClickPolygonRect = null;
        ActionClickPolygonEllipse = null;
        ActionClickPolygonWJX = null;
        ActionClickPolygonTex = null;
    }
    
    /// <summary>
    /// The tex box is hidden on every call, yet InitChoose still sets its state and its click
    /// handler stays wired.
    /// </summary>
    public void InitUI(SpellPlateEditorControl2D con)
    {
        b_init_ok = false;
        box_polygon_tex.gameObject.SetActive(false);
        InitChoose(con);
        b_init_ok = true;
    }
    /// <summary>
    /// At most one box is on, the one matching drawstate; a null controller leaves all four
    /// unchanged.
    /// </summary>
    private void InitChoose(SpellPlateEditorControl2D con)
    {
        if (con == null)
        {
            return;
        }
        SpellPlate2DState state = con.drawstate;
        box_polygon_rect.Init(state == SpellPlate2DState.draw_Rect_whole ? CheckBoxType.on : CheckBoxType.off);
        box_polygon_ellipse.Init(state == SpellPlate2DState.draw_ellipse_whole ? CheckBoxType.on : CheckBoxType.off);
        box_polygon_wjx.Init(state == SpellPlate2DState.draw_WJX_whole ? CheckBoxType.on : CheckBoxType.off);
        box_polygon_tex.Init(state == SpellPlate2DState.draw_aotu_tex ? CheckBoxType.on : CheckBoxType.off);
    }
    private void InitEvent()
    {
        box_polygon_rect.ActionClick = FunActionClickPolygonRect;
        box_polygon_ellipse.ActionClick = FunActionClickPolygonEllipse;
        box_polygon_wjx.ActionClick = FunActionClickPolygonWJX;
        box_polygon_tex.ActionClick = FunActionClickPolygonTex;
    }

    /// <summary>
    /// A click is dropped while InitUI runs or when no action is assigned.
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
