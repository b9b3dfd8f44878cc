/*
 * Three-box tab group whose boxes are shown according to the controller's view and marked selected
 * when they match its current tab. Clicks are reported as the matching EditorTabType through
 * ActionClickTabType. Show stores the controller and scroll rect before showing, and OnShowDo
 * rebuilds the boxes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIEditorRightTabBoard : UISubViewBase
{
    public Action<EditorTabType> ActionClickTabType;
    [SerializeField]
    private UIEventItem box_draw_free;
    [SerializeField]
    private UIEventItem box_draw_plygon;
    [SerializeField]
    private UIEventItem box_template;
    /// <summary>
    /// False until the first InitUI finishes, so clicks before the group is first shown are
    /// ignored.
    /// </summary>
    private bool b_init_ok = false;
    EditorControlMng con;
    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
        // Click wiring happens once at awake; visibility is redone on every show.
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
        // con is stored before Show so it is in place whenever OnShowDo runs InitUI.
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
    private void SetScrollRect(ScrollRect scrollrect)
    {
        this.box_draw_free.SetScrollRect(scrollrect);
        this.box_draw_plygon.SetScrollRect(scrollrect);
        this.box_template.SetScrollRect(scrollrect);
    }
    void HideAllItems()
    {
        this.box_draw_free.gameObject.SetActive(false);
        this.box_draw_plygon.gameObject.SetActive(false);
        this.box_template.gameObject.SetActive(false);
    }
    void InitUITab(EditorControlMng con)
    {
        // Hidden first; a null controller or current control, or a view other than 2D or 3D,
        // leaves all three hidden.
        HideAllItems();
        if (con == null) { return; }
        if (con.curent_control == null) { return; }
        EditorTabType t = con.curent_control.tab_type;
        EditorViewType a = con.viewtype;
        switch (a)
        {
            case EditorViewType.e_2d:
                this.box_draw_free.gameObject.SetActive(true);
                this.box_draw_plygon.gameObject.SetActive(true);
                this.box_template.gameObject.SetActive(true);
                this.box_draw_free.Init(t == EditorTabType.e_board_draw_free);
                this.box_draw_plygon.Init(t == EditorTabType.e_board_draw_polygon);
                this.box_template.Init(t == EditorTabType.e_board_template);
                break;
            // 3D offers only the template box; for example, view e_3d with tab e_board_template
            // shows just box_template, selected.
            case EditorViewType.e_3d:
                this.box_template.gameObject.SetActive(true);
                this.box_template.Init(t == EditorTabType.e_board_template);
                break;
        }
    } 
    void InitEvent()
    {
        this.box_draw_free.OnClickIcon = this.FunActionClickTabDrawFree;
        this.box_draw_plygon.OnClickIcon = this.FunActionClickTabDrawPlygon;
        this.box_template.OnClickIcon = this.FunActionClickTabTemplate;
    }
    /// <summary>
    /// Each handler reports a fixed tab type and ignores clicks while b_init_ok is false.
    /// </summary>
    void FunActionClickTabDrawFree()
    {
        if (!b_init_ok) { return; }
        ActionClickTabType?.Invoke(EditorTabType.e_board_draw_free);
    } 
    void FunActionClickTabDrawPlygon()
    {
        if (!b_init_ok) { return; }
        ActionClickTabType?.Invoke(EditorTabType.e_board_draw_polygon);
    } 
    void FunActionClickTabTemplate()
    {
        if (!b_init_ok) { return; }
        ActionClickTabType?.Invoke(EditorTabType.e_board_template);
    }
}
