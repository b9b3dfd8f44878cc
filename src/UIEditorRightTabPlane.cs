/*
 * Tab group that, on each show, hides all seven boxes, then shows cut, polygon and px in 2D.
 * Zaoxing and jigsaw are shown in any view that gets past the null checks, and the box matching
 * the current tab is marked selected. Clicks report a fixed EditorTabType through
 * ActionClickTabType; they are ignored until the first show finishes and during each rebuild.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIEditorRightTabPlane : UISubViewBase
{
    public Action<EditorTabType> ActionClickTabType;
    [SerializeField]
    private UIEventItem box_plane_cut;
    [SerializeField]
    private UIEventItem box_plane_polygon;
    [SerializeField]
    private UIEventItem box_plane_px;
    [SerializeField]
    private UIEventItem box_plane_zaoxing;
    [SerializeField]
    private UIEventItem box_plane_jigsaw;
    [SerializeField]
    private UIEventItem box_search;
    [SerializeField]
    private UIEventItem box_AI;
    /// <summary>
    /// False until InitUI first completes; lowered again on every rebuild.
    /// </summary>
    private bool b_init_ok = false;
    EditorControlMng con;
    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
        InitEvent();
    }
    protected override void OnDestroyDo()
    {
        ActionClickTabType = null;
    }
    protected override void OnShowDo()
    {
        base.OnShowDo();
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
    public void Show(EditorControlMng con, ScrollRect scrollrect)
    {
        // con is set before Show so OnShowDo's InitUI reads the new controller.
        this.con = con;
        SetScrollRect(scrollrect);
        this.Show();
    }
    private void InitUI()
    {
        b_init_ok = false;
        InitUITab(con);
        b_init_ok = true;
    }
    /// <summary>
    /// Every box gets the shared scroll rect passed in by Show.
    /// </summary>
    private void SetScrollRect(ScrollRect scrollrect)
    {
        this.box_plane_cut.SetScrollRect(scrollrect);
        this.box_plane_polygon.SetScrollRect(scrollrect);
        this.box_plane_px.SetScrollRect(scrollrect);
        this.box_plane_zaoxing.SetScrollRect(scrollrect);
        this.box_plane_jigsaw.SetScrollRect(scrollrect);
        this.box_search.SetScrollRect(scrollrect);
        this.box_AI.SetScrollRect(scrollrect);
    }
    void HideAllItems()
    {
        this.box_plane_cut.gameObject.SetActive(false);
        this.box_plane_polygon.gameObject.SetActive(false);
        this.box_plane_px.gameObject.SetActive(false);
        this.box_plane_zaoxing.gameObject.SetActive(false);
        this.box_plane_jigsaw.gameObject.SetActive(false);
        this.box_search.gameObject.SetActive(false);
        this.box_AI.gameObject.SetActive(false);
    }
    void InitUITab(EditorControlMng con)
    {
        HideAllItems();
        // A null controller or current control leaves every box hidden, including zaoxing and
        // jigsaw.
        if (con == null) { return; }
        if (con.curent_control == null) { return; }
        EditorTabType t = con.curent_control.tab_type;
        EditorViewType a = con.viewtype;
        switch (a)
        {
            case EditorViewType.e_2d:
                this.box_plane_cut.gameObject.SetActive(true);
                this.box_plane_polygon.gameObject.SetActive(true);
                this.box_plane_px.gameObject.SetActive(true);
                // In 2D at most one of the five visible boxes is selected, since tab values
                // differ.
                this.box_plane_cut.Init(t== EditorTabType.e_plane_cut);
                this.box_plane_polygon.Init(t == EditorTabType.e_plane_polygon);
                this.box_plane_px.Init(t == EditorTabType.e_plane_px);
                break;
            // 3D adds nothing in the switch; it still reaches the shared step below.
            case EditorViewType.e_3d:
                break;
        }
        // Runs for every view type, so zaoxing and jigsaw show in 2D, 3D and any other view; for
        // example, e_3d with tab e_plane_jigsaw shows just these two, with jigsaw selected.
        this.box_plane_zaoxing.gameObject.SetActive(true);
        this.box_plane_jigsaw.gameObject.SetActive(true);
        this.box_plane_zaoxing.Init(t == EditorTabType.e_plane_zaoxing);
        this.box_plane_jigsaw.Init(t == EditorTabType.e_plane_jigsaw);

    }
    /// <summary>
    /// Wired once from OnAwakeDo; each box's OnClickIcon is assigned, replacing any earlier
    /// handler.
    /// </summary>
    void InitEvent()
    {
        this.box_plane_cut.OnClickIcon = this.FunActionClickTabCut;
        this.box_plane_polygon.OnClickIcon = this.FunActionClickTabPolygon;
        this.box_plane_px.OnClickIcon = this.FunActionClickTabPX;
        this.box_plane_zaoxing.OnClickIcon = this.FunActionClickTabZaoXing;
        this.box_plane_jigsaw.OnClickIcon = this.FunActionClickTabJigsaw;
        this.box_search.OnClickIcon = this.FunActionClickTabSearch;
        this.box_AI.OnClickIcon = this.FunActionClickTabAI;
    }
    /// <summary>
    /// Handlers drop clicks while b_init_ok is false and otherwise report their own tab type to
    /// ActionClickTabType, if anyone listens.
    /// </summary>
    void FunActionClickTabCut()
    {
        if (!b_init_ok) { return; }
        ActionClickTabType?.Invoke(EditorTabType.e_plane_cut);
    }
    void FunActionClickTabPolygon()
    {
        if (!b_init_ok) { return; }
        ActionClickTabType?.Invoke(EditorTabType.e_plane_polygon);
    }
    void FunActionClickTabPX()
    {
        if (!b_init_ok) { return; }
        ActionClickTabType?.Invoke(EditorTabType.e_plane_px);
    }
    void FunActionClickTabZaoXing()
    {
        if (!b_init_ok) { return; }
        ActionClickTabType?.Invoke(EditorTabType.e_plane_zaoxing);
    }
    void FunActionClickTabJigsaw()
    {
        if (!b_init_ok) { return; }
        ActionClickTabType?.Invoke(EditorTabType.e_plane_jigsaw);
    }
    void FunActionClickTabSearch()
    {
        if (!b_init_ok) { return; }
        ActionClickTabType?.Invoke(EditorTabType.e_search);
    }
    /// <summary>
    /// Reports e_AI through ActionClickTabType, which UIEditorRightTab's plane handler forwards on
    /// its own ActionClickTabType rather than ActionClickTabTypeOther.
    /// </summary>
    void FunActionClickTabAI()
    {
        if (!b_init_ok) { return; }
        ActionClickTabType?.Invoke(EditorTabType.e_AI);
    }
}
