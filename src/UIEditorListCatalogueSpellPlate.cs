/*
 * Catalogue sub-view for spell-plate editing. It follows the same relay pattern as the house view:
 * the parent sets the public actions, calls InitEvent, then Show(con). List clicks and drags are
 * forwarded while b_init_ok is true. AddCurrentUsed chooses which IDs to hand the list from the
 * check-box state: component IDs when box_model is selected, texture IDs when box_tex is,
 * otherwise null. A one-entry fill-way list is cached from catalogue 322.
 */
using Config;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIEditorListCatalogueSpellPlate : UISubViewBase
{
    public System.Action<BelraDor.BasicComponent, ModelClass.ClassifyType, Vector2, Vector3?> ActionDragProductEnd;
    public System.Action<BelraDor.BasicComponent, ModelClass.ClassifyType, Vector3?> ActionClickProduct;
    public System.Action<EditorModelType> ActionClickModelType;

    [SerializeField] private ComponentListView self_listview;
    [SerializeField] private UICheckBox box_model;
    [SerializeField] private UICheckBox box_tex;
    [SerializeField] private UICheckBox box_mat;

    /// <summary>
    /// Checked by every forwarder and check-box handler.
    /// </summary>
    bool b_init_ok = true;
    private EditorControlMng con;
    private List<Config.Catalogue> temp_spell_plate_template = null;
    /// <summary>
    /// Built once by CheckSpellPlateFillWay and kept as the same instance afterwards.
    /// </summary>
    private List<Config.Catalogue> temp_spell_plate_fillway = null;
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

    public override void HideChilds()
    {
        base.HideChilds();
    }

    public void Show(EditorControlMng con)
    {
        this.con = con;
        Show();
    }
    private void InitUI()
    {
    }

    private void InitUICatalogue(EditorTabType tab, EditorModelType m_t)
    {
    }

    #region 拼图填充方式

    private void CheckSpellPlateFillWay()
    {
        if(temp_spell_plate_fillway == null)
        {
            // Holds only the catalogue returned for ID 322. Because the instance never changes,
            // InitUICatalogue's reference check skips reloading it.
            temp_spell_plate_fillway = new List<Catalogue>() { ConfigDataManger.Instance.GetCatalogueForID(322) };
        }
    }

    private void InitUICatalogue(List<Catalogue> cas)
    {
        // Compares by reference. The same instance is not reloaded, while a new instance always
        // is.
        if (obj_prve == cas) return;
        obj_prve = cas;
        self_listview.Init(cas, ClickComponent, null, DragComponent);
        // Rebuilds the layout immediately so the list rect fits the new items this frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(self_listview.thisRect);
    }
    private void InitModelTypeCheckBox(EditorModelType m_t)
    {
    }

    /// <summary>
    /// Needs all three serialized check boxes assigned. The parent calls this after setting the
    /// forwarders.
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
        // Returns early without clearing DataPool when either the controller or the list view is
        // missing.
        if (con == null || self_listview == null) return;
        var temp = con.GetComponentID();
        var temp_tex = con.GetTextureID();
        // DataPool is cleared with the component IDs whichever box is selected.
        DataPool.Instance.Clear(temp);
        // box_model takes priority: with both boxes selected, only component IDs are passed, and
        // with neither selected, the list receives null.
        if (box_model.CheckSelected())
            self_listview.AddCurrentUsed(temp);
        else if (box_tex.CheckSelected())
            self_listview.AddCurrentUsed(temp_tex);
        else
        {
            self_listview.AddCurrentUsed(null);
        } 
        // RenderProbe runs after the list update on every path past the first check.
        QualityManage.Instance.RenderProbe();
    }
}
