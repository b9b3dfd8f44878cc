/*
 * Catalogue sub-view for plane editing. Each show runs InitUI, which reads the current control's
 * tab type and loads one of three lists into the ComponentListView: the cached cata_zaoxing list,
 * the config texture catalogue, or the config material info. Clicks and drags from the list are
 * relayed through the public actions, except while InitUI runs. cata_zaoxing is built once from
 * the scene wall models plus a copy of catalogue 667 without its child 668. obj_prve keeps a list
 * from being reloaded when the same instance is chosen again.
 */
using Config;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIEditorListCataloguePlane : UISubViewBase
{
    public System.Action<BelraDor.BasicComponent, ModelClass.ClassifyType, Vector2, Vector3?> ActionDragProductEnd;
    public System.Action<BelraDor.BasicComponent, ModelClass.ClassifyType, Vector3?> ActionClickProduct;

    [SerializeField] private ComponentListView self_listview;

    /// <summary>
    /// Gate for the forwarders. It is false only while InitUI chooses and loads a list.
    /// </summary>
    bool b_init_ok = true;
    private EditorControlMng con;
    /// <summary>
    /// Built once by InitZaoXinCatalogue, so later shows pass the same instance and skip reloading.
    /// </summary>
    private List<Config.Catalogue> cata_zaoxing = null;
    /// <summary>
    /// The list last given to self_listview.Init, compared by reference.
    /// </summary>
    private object obj_prve = null;

    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
        // Event wiring happens at awake here, whereas the house and spell-plate views wait for the
        // parent to call InitEvent.
        InitEvent();
    }
    protected override void OnDestroyDo()
    {
        ActionDragProductEnd = null;
        ActionClickProduct = null;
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
        this.con = con;
        Show();
    }
    private void InitUI()
    {
        // With no controller, the gate is left untouched and the list keeps its previous content.
        if (con == null) return;
        b_init_ok = false;
        EditorTabType t = EditorTabType.none;
        if (con != null) t = con.curent_control.tab_type;
        InitUICatalogue(t);
        b_init_ok = true;
    }
    private void InitUICatalogue(EditorTabType tab)
    {
        // A tab outside the three plane tabs leaves the list as it was.
        switch (tab)
        {
            case EditorTabType.e_plane_zaoxing:
                InitUIZaoXing();
                break;
            case EditorTabType.e_plane_tex:
                InitUITex();
                break;
            case EditorTabType.e_plane_mat:
                InitUIMat();
                break;
        }
    }

    private void InitZaoXinCatalogue()
    {
        // Filled only on the first call. If ConfigDataManger.Instance is null then, it stays empty
        // for good, because it is no longer null.
        if (cata_zaoxing == null)
        {
            cata_zaoxing = new List<Catalogue>();
            if (ConfigDataManger.Instance == null) return;
            if (ConfigDataManger.Instance.dicSceneWallModel != null)
            {
                cata_zaoxing.AddRange(ConfigDataManger.Instance.dicSceneWallModel);
            }
            // Edits are made on temp2, the value returned by Tool.Copy.CopyData, not on temp
            // itself.
            var temp = ConfigDataManger.Instance.GetCatalogueForID(667);
            if (temp != null)
            {
                var temp2 = Tool.Copy.CopyData(temp);
                if (temp2 != null)
                {
                    if(temp2.children != null)
                    {
                        // Removes only the first child with id 668 and stops there. For example,
                        // child ids [668, 700, 668] become [700, 668].
                        for (int i = 0; i < temp2.children.Count; i++)
                        {
                            if(temp2.children[i] != null && temp2.children[i].id == 668)
                            {
                                temp2.children.RemoveAt(i);
                                break;
                            }
                        }
                    }
                }
                cata_zaoxing.Add(temp2);
            }
        }
    }

    private void InitUIZaoXing()
    {
        InitZaoXinCatalogue();
        InitUICatalogue(cata_zaoxing);
    }
    private void InitUITex()
    {
        if (ConfigDataManger.Instance == null) return;
        // The same config list instance is skipped by the reference check if it is shown twice in
        // a row.
        InitUICatalogue(ConfigDataManger.Instance.textureCatalogue);
    }
    private void InitUIMat()
    {
        if (ConfigDataManger.Instance == null) return;
        InitUICatalogue(ConfigDataManger.Instance.dicMaterialInfo);
    }

    private void InitUICatalogue(List<Catalogue> cas)
    {
        // The reference check means switching away to another tab's list and back reloads the
        // list; repeating the same tab does not.
        if (obj_prve == cas) return;
        obj_prve = cas;
        self_listview.Init(cas, ClickComponent, null, DragComponent);
        // Forces the layout to update immediately so the rect matches the new items this frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(self_listview.thisRect);
    }

    private void InitEvent()
    {
    }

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

}
