/*
 * Tab strip for the spell-plate editor: it shows only the tab boxes that apply to the controller's
 * current view, passes true to Init of the box matching the current tab, and turns clicks into
 * ActionClickTabType events. Show stores the controller and gives the scroll rect to every box
 * before showing the view; InitUI runs from OnShowDo, so the boxes are rebuilt each time the view
 * is shown. Click handlers are wired once in OnAwakeDo and ignore clicks while b_init_ok is false.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIEditorRightTabSpellPlate : UISubViewBase
{
    public Action<EditorTabType> ActionClickTabType;

    [SerializeField]
    private UIEventItem box_cut;
    [SerializeField]
    private UIEventItem box_polygon;
    [SerializeField]
    private UIEventItem box_model;
    [SerializeField]
    private UIEventItem box_wenli;
    [SerializeField]
    private UIEventItem box_mat;
    [SerializeField]
    private UIEventItem box_fangan;
    [SerializeField]
    private UIEventItem box_yuntu;
    [SerializeField]
    private UIEventItem box_sucai;
    [SerializeField]
    private UIEventItem box_gsmb;
    [SerializeField]
    private UIEventItem box_search;
    [SerializeField]
    private UIEventItem box_AI;

    /// <summary>
    /// False until the first InitUI finishes, so clicks before the view is first shown are dropped;
    /// it is also false while InitUI runs.
    /// </summary>
    private bool b_init_ok = false;

    private EditorControlMng con;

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
        // The controller must be stored before Show, since the show step reads it to build the
        // tabs.
        this.con = con;

        SetScrollRect(scrollrect);

        Show();
    }

    private void InitUI()
    {
        b_init_ok = false;

        InitUITab(con);

        b_init_ok = true;
    }

    private void SetScrollRect(ScrollRect scrollrect)
    {
        // Every box gets the same scroll rect, whether or not InitUITab later shows it.
        box_cut.SetScrollRect(scrollrect);
        box_polygon.SetScrollRect(scrollrect);
        box_model.SetScrollRect(scrollrect);
        box_wenli.SetScrollRect(scrollrect);
        box_mat.SetScrollRect(scrollrect);
        box_fangan.SetScrollRect(scrollrect);
        box_yuntu.SetScrollRect(scrollrect);
        box_sucai.SetScrollRect(scrollrect);
        box_gsmb.SetScrollRect(scrollrect);
        box_search.SetScrollRect(scrollrect);
        box_AI.SetScrollRect(scrollrect);
    }

    private void HideAllItems()
    {
        box_cut.gameObject.SetActive(false);
        box_polygon.gameObject.SetActive(false);
        box_model.gameObject.SetActive(false);
        box_wenli.gameObject.SetActive(false);
        box_mat.gameObject.SetActive(false);
        box_fangan.gameObject.SetActive(false);
        box_yuntu.gameObject.SetActive(false);
        box_sucai.gameObject.SetActive(false);
        box_gsmb.gameObject.SetActive(false);
        box_search.gameObject.SetActive(false);
        box_AI.gameObject.SetActive(false);
    }

    private void InitUITab(EditorControlMng con)
    {
        // Everything starts hidden, so a null controller or current control leaves the strip
        // empty.
        HideAllItems();

        if (con == null)
            return;

        if (con.curent_control == null)
            return;

        // The box whose tab equals tab_type gets Init(true) and the others Init(false); for
        // e_spell_plate_cut in the 2D view only box_cut gets true.
        var tab_type = con.curent_control.tab_type;

        switch (con.viewtype)
        {
            case EditorViewType.e_2d:
                {
                    box_cut.gameObject.SetActive(true);
                    box_polygon.gameObject.SetActive(true);

                    box_cut.Init(tab_type == EditorTabType.e_spell_plate_cut);
                    box_polygon.Init(tab_type == EditorTabType.e_spell_plate_polygon);
                }
                break;
            // In 3D only the component and fill-way boxes below end up visible.
            case EditorViewType.e_3d:
                {
                    //不支持
                }
                break;
        }


        // These two boxes show in both views; box_model, box_wenli, box_mat, box_fangan,
        // box_yuntu, box_search and box_AI stay hidden here.
        box_sucai.gameObject.SetActive(true);
        box_gsmb.gameObject.SetActive(true);

        box_sucai.Init(tab_type == EditorTabType.e_spell_plate_component);
        box_gsmb.Init(tab_type == EditorTabType.e_spell_plate_fillway);
    }

    private void InitEvent()
    {
        // Every box gets a handler, even one InitUITab never shows.
        box_cut.OnClickIcon = FunActionClickTabCut;
        box_polygon.OnClickIcon = FunActionClickTabPolygon;
        box_model.OnClickIcon = FunActionClickTabModel;
        box_wenli.OnClickIcon = FunActionClickTabWenLi;
        box_mat.OnClickIcon = FunActionClickTabMat;
        box_fangan.OnClickIcon = FunActionClickTabFangAn;
        box_yuntu.OnClickIcon = FunActionClickTabYunKu;
        box_sucai.OnClickIcon = FunActionClickTabShuCai;
        box_gsmb.OnClickIcon = FunActionClickTabGSMB;
        box_search.OnClickIcon = FunActionClickTabSearch;
        box_AI.OnClickIcon = FunActionClickTabAI;
    }

    private void FunActionClickTabCut()
    {
        if (!b_init_ok) return;

        ActionClickTabType?.Invoke(EditorTabType.e_spell_plate_cut);
    }

    private void FunActionClickTabPolygon()
    {
        if (!b_init_ok) return;

        ActionClickTabType?.Invoke(EditorTabType.e_spell_plate_polygon);
    }

    /// <summary>
    /// The model, wenli, mat, fangan and yuntu handlers raise no event, so clicks on those boxes do
    /// nothing beyond the check.
    /// </summary>
    private void FunActionClickTabModel()
    {
        if (!b_init_ok) return;

    }

    private void FunActionClickTabWenLi()
    {
        if (!b_init_ok) return;

    }

    private void FunActionClickTabMat()
    {
        if (!b_init_ok) return;

    }

    private void FunActionClickTabFangAn()
    {
        if (!b_init_ok) return;


    }

    private void FunActionClickTabYunKu()
    {
        if (!b_init_ok) return;

    }

    private void FunActionClickTabShuCai()
    {
        if (!b_init_ok) return;

        ActionClickTabType?.Invoke(EditorTabType.e_spell_plate_component);
    }

    private void FunActionClickTabGSMB()
    {
        if (!b_init_ok) return;

        ActionClickTabType?.Invoke(EditorTabType.e_spell_plate_fillway);
    }

    private void FunActionClickTabSearch()
    {
        if (!b_init_ok) return;

        // Search and AI raise the plain e_search and e_AI types rather than e_spell_plate_ ones.
        ActionClickTabType?.Invoke(EditorTabType.e_search);
    }

    private void FunActionClickTabAI()
    {
        if (!b_init_ok) return;

        ActionClickTabType?.Invoke(EditorTabType.e_AI);
    }
}
