/*
 * Catalogue sub-view for house editing. UIEditorListCatalogue assigns its public actions and calls
 * InitEvent, then Show(con). Show stores the controller and shows the view through the base class.
 * Clicks and drags from the ComponentListView are relayed outward through the actions while
 * b_init_ok is true. InitUICatalogue reloads the list only when handed a different list instance,
 * and AddCurrentUsed passes the controller's component and texture IDs to the list.
 */
using Config;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIEditorListCatalogueHouse : UISubViewBase
{
    public System.Action<BelraDor.BasicComponent, ModelClass.ClassifyType, Vector2, Vector3?> ActionDragProductEnd;
    public System.Action<BelraDor.BasicComponent, ModelClass.ClassifyType, Vector3?> ActionClickProduct;
    public System.Action<EditorModelType> ActionClickModelType;

    [SerializeField] private ComponentListView self_listview;
    [SerializeField] private UICheckBox box_model;
    [SerializeField] private UICheckBox box_tex;
    [SerializeField] private UICheckBox box_mat;

    /// <summary>
    /// Checked by every forwarder and check-box handler before it acts.
    /// </summary>
    bool b_init_ok = true;
    private EditorControlMng con;
    /// <summary>
    /// Built lazily by GetdicFinishedProducts and reused afterwards; plates follows the same
    /// pattern.
    /// </summary>
    private List<Config.Catalogue> chengpin = null;
    private List<Config.Catalogue> plates = null;
    /// <summary>
    /// The list object last given to self_listview.Init, compared by reference to skip redundant
    /// reloads.
    /// </summary>
    private object obj_prve = null;

    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
    }
    protected override void OnDestroyDo()
    {
        ActionDragProductEnd = null;
        ActionClickProduct = null;
        ActionClickModelType = null;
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
    
    public void Show(EditorControlMng con)
    {
        // con is stored before Show so the show hooks can read it.
        this.con = con;
        Show();
    }
    private void InitUI()
    {
    }

    private void InitUICatalogue(EditorTabType tab, EditorModelType m_t)
    {
    }

    #region 成品(家具与硬装等放在一起)

    private void GetdicFinishedProducts()
    {
        // Built only on the first call. If ConfigDataManger.Instance is null then, the list stays
        // empty but non-null, so later calls do not fill it.
        if(chengpin == null)
        {
            chengpin = new List<Catalogue>();
            if (ConfigDataManger.Instance == null) return;
            chengpin.AddRange(ConfigDataManger.Instance.dicFinishedProducts);
            // Appends furnitureGroupRootCatalogue only if dicFinishedProducts did not already
            // contain it, so it appears once.
            if (!chengpin.Contains(ConfigDataManger.Instance.furnitureGroupRootCatalogue))
            {
                chengpin.Add(ConfigDataManger.Instance.furnitureGroupRootCatalogue);
            }
        }
    }
    private void GetdicPlatesProducts()
    {
        if (plates == null)
        {
            plates = new List<Catalogue>();
            if (ConfigDataManger.Instance == null) return;
            // Holds a single entry: the catalogue returned for ID 13.
            plates.Add(ConfigDataManger.Instance.GetCatalogueForID(13));
        }
    }

    private void InitUICatalogue(List<Catalogue> cas)
    {
        // Compares references. Passing the same instance again skips the reload even if its
        // contents changed, while a different list with equal contents reloads.
        if (obj_prve == cas) return;
        obj_prve = cas;
        self_listview.Init(cas, ClickComponent, null, DragComponent);
        // Rebuilds the layout at once so the list rect reflects the new items within the same
        // frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(self_listview.thisRect);
    }
    private void InitModelTypeCheckBox(EditorModelType m_t)
    {
    }

    /// <summary>
    /// Binds the three serialized check boxes. The parent calls this after setting the forwarders.
    /// </summary>
    public void InitEvent()
    {
        box_model.ActionClick = FunActionClickModel;
        box_tex.ActionClick = FunActionClickTex;
        box_mat.ActionClick = FunActionClickMat;
    }

    #endregion

    private void DragComponent(BelraDor.BasicComponent arg1, ModelClass.ClassifyType arg2, Vector2 arg3, Vector3? size)
    {
        if (!b_init_ok) return;
        ActionDragProductEnd?.Invoke(arg1, arg2, arg3, size);
    }
    private void ClickComponent(BelraDor.BasicComponent arg1, ModelClass.ClassifyType arg2, Vector3? size)
    {
        if (!b_init_ok) return;
        ActionClickProduct?.Invoke(arg1, arg2, size);
    }

    private void FunActionClickModel()
    {
        if (!b_init_ok) return;
    }
    private void FunActionClickTex()
    {
        if (!b_init_ok) return;
    }
    private void FunActionClickMat()
    {
        if (!b_init_ok) return;
    }

    public void AddCurrentUsed()
    {
        // Without a controller or a list view, nothing is cleared or rendered.
        if (con == null || self_listview == null) return;
        var temp = con.GetComponentID();
        var temp_tex = con.GetTextureID();
        // DataPool is cleared with the component IDs before the list receives them.
        DataPool.Instance.Clear(temp);
        // Component IDs come first, then texture IDs, in one combined list.
        List<long> t = new List<long>();
        t.AddRange(temp);
        t.AddRange(temp_tex);
        self_listview.AddCurrentUsed(t);
        // RenderProbe runs after the list has been updated.
        QualityManage.Instance.RenderProbe();
    }
}
