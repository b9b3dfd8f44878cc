/*
 * Tab group holding seventeen boxes: 2D boxes, 3D boxes and a search box. On each show it hides
 * every box, then reveals either the 2D set or a 3D set, plus search, according to the
 * controller's view. It marks as selected the box whose tab type equals the current control's tab.
 * Click handlers report fixed EditorTabType values via ActionClickTabType, gated by b_init_ok so
 * nothing is reported before the first setup or during a rebuild.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIEditorRightTabHouse : UISubViewBase
{
    public Action<EditorTabType> ActionClickTabType;
    [SerializeField]
    private UIEventItem box_house_2d_wall;
    [SerializeField]
    private UIEventItem box_house_2d_door;
    [SerializeField]
    private UIEventItem box_house_2d_window;
    [SerializeField]
    private UIEventItem box_house_2d_goujian;
    [SerializeField]
    private UIEventItem box_house_2d_light;
    [SerializeField]
    private UIEventItem box_house_3d_model;
    [SerializeField]
    private UIEventItem box_house_3d_wenli;
    [SerializeField]
    private UIEventItem box_house_3d_mat;
    [SerializeField]
    private UIEventItem box_house_3d_fangan;
    [SerializeField]
    private UIEventItem box_house_3d_yuntu;
    [SerializeField]
    private UIEventItem box_house_3d_chengpin;
    [SerializeField]
    private UIEventItem box_house_3d_dingzhi;
    [SerializeField]
    private UIEventItem box_house_3d_yingzhuang;
    [SerializeField]
    private UIEventItem box_house_3d_dianqi;
    [SerializeField]
    private UIEventItem box_house_3d_shipin;
    [SerializeField]
    private UIEventItem box_house_3d_wangpan;
    [SerializeField]
    private UIEventItem box_house_search;
    /// <summary>
    /// Stays false until InitUI completes the first time, and is lowered again during every
    /// rebuild.
    /// </summary>
    private bool b_init_ok = false;
    /// <summary>
    /// Controller set by Show and read by InitUITab on each show; a null value is handled there.
    /// </summary>
    EditorControlMng con;
    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
        // Wiring runs once here; boxes keep these handlers across shows.
        InitEvent();
    }
    /// <summary>
    /// Clears the outward callback on destroy so the toolbar's handler is released.
    /// </summary>
    protected override void OnDestroyDo()
    {
        ActionClickTabType = null;
    }
    protected override void OnShowDo()
    {
        base.OnShowDo();
        // Visibility and selection are rebuilt on each show from con, not kept from the previous
        // show.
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
    public void Show(EditorControlMng con,ScrollRect scrollrect)
    {
        // Order matters: con and the scroll rect are set before Show, so OnShowDo's InitUI sees
        // the new controller.
        this.con = con;
        SetScrollRect(scrollrect);
        this.Show();
    }
    /// <summary>
    /// b_init_ok is false only while the boxes are hidden and re-initialised, dropping any click
    /// reported in between.
    /// </summary>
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
        this.box_house_2d_wall.SetScrollRect(scrollrect);
        this.box_house_2d_door.SetScrollRect(scrollrect);
        this.box_house_2d_window.SetScrollRect(scrollrect);
        this.box_house_2d_goujian.SetScrollRect(scrollrect);
        this.box_house_2d_light.SetScrollRect(scrollrect);
        this.box_house_3d_model.SetScrollRect(scrollrect);
        this.box_house_3d_wenli.SetScrollRect(scrollrect);
        this.box_house_3d_mat.SetScrollRect(scrollrect);
        this.box_house_3d_fangan.SetScrollRect(scrollrect);
        this.box_house_3d_yuntu.SetScrollRect(scrollrect);
        this.box_house_3d_chengpin.SetScrollRect(scrollrect);
        this.box_house_3d_dingzhi.SetScrollRect(scrollrect);
        this.box_house_3d_yingzhuang.SetScrollRect(scrollrect);
        this.box_house_3d_dianqi.SetScrollRect(scrollrect);
        this.box_house_3d_shipin.SetScrollRect(scrollrect);
        this.box_house_3d_wangpan.SetScrollRect(scrollrect);
        this.box_house_search.SetScrollRect(scrollrect);
    }
    /// <summary>
    /// Resets all boxes so only the set chosen in InitUITab ends up visible.
    /// </summary>
    void HideAllItems()
    {
        this.box_house_2d_wall.gameObject.SetActive(false);
        this.box_house_2d_door.gameObject.SetActive(false);
        this.box_house_2d_window.gameObject.SetActive(false);
        this.box_house_2d_goujian.gameObject.SetActive(false);
        this.box_house_2d_light.gameObject.SetActive(false);
        this.box_house_3d_model.gameObject.SetActive(false);
        this.box_house_3d_wenli.gameObject.SetActive(false);
        this.box_house_3d_mat.gameObject.SetActive(false);
        this.box_house_3d_fangan.gameObject.SetActive(false);
        this.box_house_3d_yuntu.gameObject.SetActive(false);
        this.box_house_3d_chengpin.gameObject.SetActive(false);
        this.box_house_3d_dingzhi.gameObject.SetActive(false);
        this.box_house_3d_yingzhuang.gameObject.SetActive(false);
        this.box_house_3d_dianqi.gameObject.SetActive(false);
        this.box_house_3d_shipin.gameObject.SetActive(false);
        this.box_house_3d_wangpan.gameObject.SetActive(false);
        this.box_house_search.gameObject.SetActive(false);
    }
    void InitUITab(EditorControlMng con)
    {
        HideAllItems();
        // A null controller leaves everything hidden; e_my and unlisted views also show nothing.
        if (con == null) { return; }
        // InitUITab only runs from InitUI, so the visible set reflects the view as it was at the
        // last show.
        EditorViewType a = con.viewtype;
        switch (a)
        {
            case EditorViewType.e_2d:
                this.box_house_2d_wall.gameObject.SetActive(true);
                this.box_house_2d_door.gameObject.SetActive(true);
                this.box_house_2d_window.gameObject.SetActive(true);
                this.box_house_2d_goujian.gameObject.SetActive(true);
                this.box_house_2d_light.gameObject.SetActive(true);
                // Search appears in both views and is selected whenever the tab is e_search.
                this.box_house_search.gameObject.SetActive(true);
                // Unlike the plane and board groups, a null curent_control still shows the boxes
                // here; only the selection step is skipped.
                if (con.curent_control != null)
                {
                    // At most one box is selected because tab values differ; for example, tab
                    // e_house_2d_door gives door Init(true) and the other five Init(false).
                    EditorTabType t = con.curent_control.tab_type;
                    this.box_house_2d_wall.Init(t == EditorTabType.e_house_2d_wall);
                    this.box_house_2d_door.Init(t == EditorTabType.e_house_2d_door);
                    this.box_house_2d_window.Init(t == EditorTabType.e_house_2d_window);
                    this.box_house_2d_goujian.Init(t == EditorTabType.e_house_2d_goujian);
                    this.box_house_2d_light.Init(t == EditorTabType.e_house_2d_light);
                    this.box_house_search.Init(t == EditorTabType.e_search);
                }
                break;
            case EditorViewType.e_3d:
                this.box_house_3d_chengpin.gameObject.SetActive(true);
                this.box_house_3d_dingzhi.gameObject.SetActive(true);
                this.box_house_3d_yingzhuang.gameObject.SetActive(true);
                this.box_house_3d_dianqi.gameObject.SetActive(true);
                this.box_house_3d_shipin.gameObject.SetActive(true);
                this.box_house_3d_wangpan.gameObject.SetActive(true);
                this.box_house_search.gameObject.SetActive(true);
                if (con.curent_control != null)
                {
                    // Example: tab e_house_3d_dianqi selects only dianqi among the seven visible
                    // boxes, while a 2D tab such as e_house_2d_wall selects none of them.
                    EditorTabType t = con.curent_control.tab_type;
                    this.box_house_3d_chengpin.Init(t == EditorTabType.e_house_3d_chengpin);
                    this.box_house_3d_dingzhi.Init(t == EditorTabType.e_house_3d_dingzhi);
                    this.box_house_3d_yingzhuang.Init(t == EditorTabType.e_house_3d_yingzhuang);
                    this.box_house_3d_dianqi.Init(t == EditorTabType.e_house_3d_dianqi);
                    this.box_house_3d_shipin.Init(t == EditorTabType.e_house_3d_shipin);
                    this.box_house_3d_wangpan.Init(t == EditorTabType.e_house_3d_wangpan);
                    this.box_house_search.Init(t == EditorTabType.e_search);
                }
                break;
            case EditorViewType.e_my:
                break;
        }
    } 
    void InitEvent()
    {
        //house 2d
        this.box_house_2d_wall.OnClickIcon = this.FunActionClickTabWall;
        // OnClickIcon is assigned, not added, so each box calls exactly one handler from this
        // class.
        this.box_house_2d_door.OnClickIcon = this.FunActionClickTabDoor;
        this.box_house_2d_window.OnClickIcon = this.FunActionClickTabWindow;
        this.box_house_2d_goujian.OnClickIcon = this.FunActionClickTabGouJian;
        this.box_house_2d_light.OnClickIcon = this.FunActionClickTabLight;

        //house 3d
        this.box_house_3d_model.OnClickIcon = this.FunActionClickTabModel;
        this.box_house_3d_wenli.OnClickIcon = this.FunActionClickTabWenli;
        this.box_house_3d_mat.OnClickIcon = this.FunActionClickTabMat;
        this.box_house_3d_fangan.OnClickIcon = this.FunActionClickTabFangAn;
        this.box_house_3d_yuntu.OnClickIcon = this.FunActionClickTabYunTu;

        //house 3d
        this.box_house_3d_chengpin.OnClickIcon = this.FunActionClickTabChengPin;
        this.box_house_3d_dingzhi.OnClickIcon = this.FunActionClickTabDingzhi;
        this.box_house_3d_yingzhuang.OnClickIcon = this.FunActionClickTabYingZhuang;   
        this.box_house_3d_dianqi.OnClickIcon = this.FunActionClickTabDianQi;   
        this.box_house_3d_shipin.OnClickIcon = this.FunActionClickTabShiPin;   
        this.box_house_3d_wangpan.OnClickIcon = this.FunActionClickTabWangpan;   

        //搜索
        this.box_house_search.OnClickIcon = this.FunActionClickTabSearch;
    }
    /// <summary>
    /// Each 2D handler drops the click while b_init_ok is false and otherwise reports its own tab
    /// type; the invoke is null-checked, so with no listener the click is simply lost.
    /// </summary>
    void FunActionClickTabWall()
    {
        if (!b_init_ok) { return; }
        ActionClickTabType?.Invoke(EditorTabType.e_house_2d_wall);
    }
    void FunActionClickTabDoor()
    {
        if (!b_init_ok) { return; }
        ActionClickTabType?.Invoke(EditorTabType.e_house_2d_door);
    }
    void FunActionClickTabWindow()
    {
        if (!b_init_ok) { return; }
        ActionClickTabType?.Invoke(EditorTabType.e_house_2d_window);
    }
    void FunActionClickTabGouJian()
    {
        if (!b_init_ok) { return; }
        ActionClickTabType?.Invoke(EditorTabType.e_house_2d_goujian);
    }
    void FunActionClickTabLight()
    {
        if (!b_init_ok) { return; }
        ActionClickTabType?.Invoke(EditorTabType.e_house_2d_light);
    } 
    void FunActionClickTabModel()
    {
        if (!b_init_ok) { return; }
    }
    void FunActionClickTabWenli()
    {
        if (!b_init_ok) { return; }
    }
    void FunActionClickTabMat()
    {
        if (!b_init_ok) { return; }
    }
    void FunActionClickTabFangAn()
    {
        if (!b_init_ok) { return; }
    }
    void FunActionClickTabYunTu()
    {
        if (!b_init_ok) { return; }
    }
    /// <summary>
    /// These handlers follow the same pattern with the e_house_3d_ values that InitUITab compares
    /// against for selection.
    /// </summary>
    void FunActionClickTabChengPin()
    {
        if (!b_init_ok) { return; }
        ActionClickTabType?.Invoke(EditorTabType.e_house_3d_chengpin);
    }
    void FunActionClickTabDingzhi()
    {
        if (!b_init_ok) { return; }
        ActionClickTabType?.Invoke(EditorTabType.e_house_3d_dingzhi);
    }
    void FunActionClickTabYingZhuang()
    {
        if (!b_init_ok) { return; }
        ActionClickTabType?.Invoke(EditorTabType.e_house_3d_yingzhuang);
    }
    void FunActionClickTabDianQi()
    {
        if (!b_init_ok) { return; }
        ActionClickTabType?.Invoke(EditorTabType.e_house_3d_dianqi);
    }
    void FunActionClickTabShiPin()
    {
        if (!b_init_ok) { return; }
        ActionClickTabType?.Invoke(EditorTabType.e_house_3d_shipin);
    }
    void FunActionClickTabWangpan()
    {
        if (!b_init_ok) { return; }
        ActionClickTabType?.Invoke(EditorTabType.e_house_3d_wangpan);
    }
    /// <summary>
    /// Search reports e_search from either view, matching the value InitUITab uses to select this
    /// box.
    /// </summary>
    void FunActionClickTabSearch()
    {
        if (!b_init_ok) { return; }
        ActionClickTabType?.Invoke(EditorTabType.e_search);
    }
}
