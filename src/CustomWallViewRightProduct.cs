/*
 * Fills one component list with one of four catalogue sets from ConfigDataManger and passes the
 * list's click and drag-end callbacks on to the owner through two public actions. Each public
 * InitUI method stores its set's number in product_index. It returns at once if that set is
 * already showing, so repeated calls do not rebuild the list. The catalogue lists for the third
 * and fourth sets are built on first use and then reused. b_init_ok is false while the list is
 * being filled, and the forwarding methods drop any callback that arrives in that window.
 */
using System;
using System.Collections.Generic;
using Config;
using ModelClass;
using UnityEngine;
using BelraDor;
using UnityEngine.UI;

/// <summary>
/// 自定义背景右边的添加组件的list
/// </summary>
public class CustomWallViewRightProduct : MonoBehaviour {
    /// <summary>
    /// The one list view that all four InitUI methods refill. Each fill passes AddComponent as the
    /// click callback and DragComponent as the drag-end callback.
    /// </summary>
    [SerializeField] private ComponentListView self_listview;

    #region 接口AddComponent回调

    /// <summary>
    /// 拖动组件结束的回调
    /// </summary>
    public Action<BasicComponent, ClassifyType, Vector2, Vector3?> ActionDragProductEnd;

    /// <summary>
    /// 点击物体（点击添加组件）
    /// </summary>
    public Action<BasicComponent, ClassifyType, Vector3?> ActionClickProduct;

    #endregion

    /// <summary>
    /// Drops the owner's handlers so this destroyed component no longer holds references to them.
    /// </summary>
    private void OnDestroy() {
        ActionDragProductEnd = null;
        ActionClickProduct = null;
    }

    /// <summary>
    /// False while self_listview.Init runs. DragComponent and AddComponent ignore callbacks until
    /// it turns true again.
    /// </summary>
    private bool b_init_ok = false;

    #region 墙面

    // 墙面
    public void InitUITextrue() {
        // product_index 0 means this texture catalogue is already showing, so the rebuild is
        // skipped.
        if (product_index == 0)
            return;
        product_index = 0;

        if (ConfigDataManger.Instance == null)
            return;

        b_init_ok = false;

        self_listview.Init(ConfigDataManger.Instance.textureCatalogue,
                           AddComponent, null, DragComponent, null);

        // Rebuilds the layout immediately so the list rect has its final size in this frame
        // instead of after the next layout pass.
        LayoutRebuilder.ForceRebuildLayoutImmediate(self_listview.thisRect);
        b_init_ok = true;
    }

    #endregion

    #region 制板

    // 制板
    public void InitUIMaterail() {
        if (product_index == 1)
            return;
        product_index = 1;

        if (ConfigDataManger.Instance == null)
            return;

        b_init_ok = false;

        self_listview.Init(ConfigDataManger.Instance.dicMaterialInfo,
                           AddComponent, null, DragComponent, null);

        LayoutRebuilder.ForceRebuildLayoutImmediate(self_listview.thisRect);
        b_init_ok = true;
    }

    #endregion

    #region 造型

    /// <summary>
    /// Cached catalogue list for set 2. It stays null until InitZaoXinCatalogue first runs and is
    /// never rebuilt after that.
    /// </summary>
    List<Config.Catalogue> cata_zaoxing = null;

    private void InitZaoXinCatalogue() {
        // The list is created before the ConfigDataManger check. If Instance is null on the first
        // call, the cache stays an empty list, and later calls keep it because it is no longer
        // null.
        if (cata_zaoxing == null) {
            cata_zaoxing = new List<Catalogue>();

            if (ConfigDataManger.Instance == null)
                return;

            if (ConfigDataManger.Instance.dicSceneWallModel != null) {
                cata_zaoxing.AddRange(ConfigDataManger.Instance.dicSceneWallModel);
            }

            // Catalogue 667 goes through Tool.Copy.CopyData before its children are edited. The
            // child removal below therefore acts on the returned object.
            Catalogue cata_moxing = ConfigDataManger.Instance.GetCatalogueForID(667L);
            if (cata_moxing != null) {
                Catalogue cata = Tool.Copy.CopyData(cata_moxing);

                if (cata != null && cata.children != null) {
                    // Removes only the first child whose id is 668. The break stops the loop right
                    // after RemoveAt, so the index shift from the removal never matters.
                    for (int i = 0; i < cata.children.Count; i++) {
                        if (cata.children[i] != null) {
                            if (cata.children[i].id == 668) {
                                cata.children.RemoveAt(i);
                                break;
                            }
                        }
                    }
                }

                cata_zaoxing.Add(cata);
            }
        }
    }

    // 造型
    public void InitUIModel() {
        if (product_index == 2)
            return;
        product_index = 2;

        InitZaoXinCatalogue();

        if (ConfigDataManger.Instance == null)
            return;

        b_init_ok = false;
        self_listview.Init(cata_zaoxing, AddComponent, null, DragComponent, null);
        LayoutRebuilder.ForceRebuildLayoutImmediate(self_listview.thisRect);
        b_init_ok = true;
    }

    #endregion

    #region 拼砖

    /// <summary>
    /// Cached list for set 3: catalogue 705 first, followed by the children of spellingABrickRoot.
    /// The root itself is not added.
    /// </summary>
    List<Config.Catalogue> cata_jigsaw = null;

    private void InitJigsawCatalogue() {
        if (cata_jigsaw == null) {
            cata_jigsaw = new List<Catalogue>();

            if (ConfigDataManger.Instance == null)
                return;

            Catalogue cata_ = ConfigDataManger.Instance.GetCatalogueForID(705L);
            if (cata_ != null) {
                Catalogue cata = Tool.Copy.CopyData(cata_);
                cata_jigsaw.Add(cata);
            }

            if (ConfigDataManger.Instance.spellingABrickRoot != null && ConfigDataManger.Instance.spellingABrickRoot.children != null) {
                cata_jigsaw.AddRange(ConfigDataManger.Instance.spellingABrickRoot.children);
            }
        }
    }

    // 拼砖
    public void InitUIJigsaw() {
        if (product_index == 3)
            return;
        product_index = 3;

        InitJigsawCatalogue();

        if (ConfigDataManger.Instance == null)
            return;

        b_init_ok = false;
        self_listview.Init(cata_jigsaw, AddComponent, null, DragComponent, null);
        LayoutRebuilder.ForceRebuildLayoutImmediate(self_listview.thisRect);
        b_init_ok = true;
    }

    #endregion

    /// <summary>
    /// -1 until any InitUI method runs, then 0 to 3 for the set currently shown.
    /// </summary>
    private int product_index = -1;

    /// <summary>
    /// Passes the drag-end data (component, type, Vector2 and optional size) to
    /// ActionDragProductEnd unchanged, unless the list is being refilled.
    /// </summary>
    private void DragComponent(BasicComponent arg1, ClassifyType arg2, Vector2 arg3, Vector3? size) {
        if (!b_init_ok)
            return;
        if (ActionDragProductEnd != null) {
            ActionDragProductEnd(arg1, arg2, arg3, size);
        }
    }

    /// <summary>
    /// Passes a click-to-add from the list to ActionClickProduct. It is dropped while b_init_ok is
    /// false.
    /// </summary>
    private void AddComponent(BasicComponent compontentConfig, ClassifyType classifyType, Vector3? size) {
        if (!b_init_ok)
            return;
        if (ActionClickProduct != null) {
            ActionClickProduct(compontentConfig, classifyType, size);
        }
    }
}
