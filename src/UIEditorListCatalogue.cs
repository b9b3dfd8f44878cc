/*
 * Hosts the editor's catalogue panel. InitUI reads the editor type from the given EditorControlMng
 * and shows one sub-view for it (plane, house or spell plate) under this transform, through the
 * UISubMng created in Awake. In the show callback it wires the sub-view's drag and click callbacks
 * to this object's forwarders. The forwarders re-raise those events through the public actions, so
 * outer code subscribes here whichever sub-view is active. curent_group remembers the last
 * sub-view shown, and AddCurrentUsed dispatches on it.
 */
using Config;
using System;
using uisub;
using UnityEngine;

public class UIEditorListCatalogue : MonoBehaviour
{
    public System.Action<BelraDor.BasicComponent, ModelClass.ClassifyType, Vector2, Vector3?> ActionDragProductEnd;//拖动产品的时候=>拖动产品的位置
    /// <summary>
    /// Raised on a product click with the component, its classify type and an optional size. Unlike
    /// a drag, it carries no position.
    /// </summary>
    public System.Action<BelraDor.BasicComponent, ModelClass.ClassifyType, Vector3?> ActionClickProduct;
    /// <summary>
    /// Fed only by the house and spell-plate sub-views. The plane sub-view has no model-type
    /// callback, so nothing reaches this while plane is shown.
    /// </summary>
    public System.Action<EditorModelType> ActionClickModelType;

    /// <summary>
    /// These three serialized references are replaced by the instance the manager returns when that
    /// sub-view is shown.
    /// </summary>
    [SerializeField] private UIEditorListCataloguePlane plane_group;
    [SerializeField] private UIEditorListCatalogueHouse house_group;
    [SerializeField] private UIEditorListCatalogueSpellPlate spell_plate_group;
    /// <summary>
    /// The sub-view shown most recently. It becomes null if the manager hands back null, and
    /// AddCurrentUsed then does nothing.
    /// </summary>
    [SerializeField] private UISubViewBase curent_group;

    /// <summary>
    /// Gate for the three forwarders. It is false only while InitGroup runs, so events raised
    /// during that call are not passed outward.
    /// </summary>
    bool b_init_ok = true;

    private uisub.UISubMng uimng;

    #region Unity CallBack

    private void Awake()
    {
        // Created once per component, so InitUI must not run before Awake.
        uimng = uisub.UISubMng.Create();
    }

    private void OnDestroy()
    {
        // Releases the outer handlers so nothing is invoked on them after this object is
        // destroyed.
        ActionDragProductEnd = null;
        ActionClickProduct = null;
        ActionClickModelType = null;
    }

    #endregion

    /// <summary>
    /// A null con still ends with b_init_ok true, with no sub-view shown.
    /// </summary>
    public void InitUI(EditorControlMng con)
    {
        b_init_ok = false;
        InitGroup(con);
        b_init_ok = true;
    }


    /// <summary>
    /// 初始化组的ui
    /// </summary>
    /// <param name="con"></param>
    private void InitGroup(EditorControlMng con)
    {
        if (con == null) return;
        // An EditorType other than the three cases shows nothing and leaves curent_group
        // unchanged.
        switch (con.type)
        {
            case EditorType.plane:
                // The callback sets curent_group and wires the forwarders before calling
                // Show(con), so events raised during that Show already reach this object.
                uimng.Show<UIEditorListCataloguePlane>(transform, SubUIName.UIEditorListCataloguePlane, (t) => 
                {
                    curent_group = t;
                    plane_group = t;
                    if (plane_group != null)
                    {
                        InitEventPlane();
                        plane_group.Show(con);
                    }
                });
                break;
            case EditorType.house:
                uimng.Show<UIEditorListCatalogueHouse>(transform, SubUIName.UIEditorListCatalogueHouse, (t) =>
                {
                    curent_group = t;
                    house_group = t;
                    if (house_group != null)
                    {
                        InitEventHouse();
                        house_group.Show(con);
                    }
                });
                break;
            case EditorType.spellplate:
                uimng.Show<UIEditorListCatalogueSpellPlate>(transform, SubUIName.UIEditorListCatalogueSpellPlate, (t) =>
                {
                    curent_group = t;
                    spell_plate_group = t;
                    if (spell_plate_group != null)
                    {
                        InitEventSpellPlate();
                        spell_plate_group.Show(con);
                    }
                });
                break;
        }
    }

    private void InitEventPlane()
    {
        // The plane sub-view gets no model-type hook and no InitEvent call here; it wires its own
        // events in OnAwakeDo.
        plane_group.ActionDragProductEnd = DragComponent;
        plane_group.ActionClickProduct = ClickComponent;
    }

    private void InitEventHouse()
    {
        house_group.ActionDragProductEnd = DragComponent;
        house_group.ActionClickProduct = ClickComponent;
        house_group.ActionClickModelType = FunActionClickModel;
        // InitEvent binds the sub-view's check boxes. It runs after the forwarders are assigned.
        house_group.InitEvent();
    }

    private void InitEventSpellPlate()
    {
        spell_plate_group.ActionDragProductEnd = DragComponent;
        spell_plate_group.ActionClickProduct = ClickComponent;
        spell_plate_group.ActionClickModelType = FunActionClickModel;
        spell_plate_group.InitEvent();
    }


    private void DragComponent(BelraDor.BasicComponent arg1, ModelClass.ClassifyType arg2, Vector2 arg3, Vector3? size)
    {
        // Drops drags while the gate is closed; otherwise it passes all four arguments through
        // unchanged.
        if (!b_init_ok) return;
        ActionDragProductEnd?.Invoke(arg1, arg2, arg3, size);
    }
    private void ClickComponent(BelraDor.BasicComponent arg1, ModelClass.ClassifyType arg2, Vector3? size)
    {
        if (!b_init_ok) return;
        ActionClickProduct?.Invoke(arg1, arg2, size);
    }
    private void FunActionClickModel(EditorModelType t)
    {
        if (!b_init_ok) return;
        ActionClickModelType?.Invoke(t);
    }

    /// <summary>
    /// Only the house and spell-plate sub-views take this call. With plane shown, or nothing shown,
    /// it returns without effect.
    /// </summary>
    public void AddCurrentUsed()
    {
        if (curent_group == null) return;
        if (curent_group is UIEditorListCatalogueHouse)
        {
            UIEditorListCatalogueHouse t = curent_group as UIEditorListCatalogueHouse;
            if (t == null) return;
            t.AddCurrentUsed();
            return;
        }
        if (curent_group is UIEditorListCatalogueSpellPlate)
        {
            UIEditorListCatalogueSpellPlate t = curent_group as UIEditorListCatalogueSpellPlate;
            if (t == null) return;
            t.AddCurrentUsed();
            return;
        }
    }
}
