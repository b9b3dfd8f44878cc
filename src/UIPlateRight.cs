/*
 * Right-hand toolbar for the plate editor. Four UIPlateCtrlGroup controls (tabs, views, drawing
 * tools and cutting tools) all send their clicks into TakePlateGroupType. That method switches the
 * visible panels, resets the other tool list, sets the view group to view_2d where a tool needs it
 * and forwards the choice through the public Action callbacks. Start wires these handlers before
 * setting the starting states. Show and Hide change visibility through the CanvasGroup without
 * deactivating the object.
 */
using BelraDor;
using ModelClass;
using UnityEngine.UI;
using Data.Common;
using System;
using System.Collections.Generic;
using UnityEngine;


public class UIPlateRight : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup canvasGroup;

    [SerializeField]
    private GameObject obj_draw;
    [SerializeField]
    private GameObject obj_cut;
    [SerializeField]
    private GameObject obj_product;//模板

    [SerializeField]
    private ComponentListView ui_product_list;
    [SerializeField]
    private UIPlateCtrlGroup ui_draw_list;//绘图 组件 UI
    [SerializeField]
    private UIPlateCtrlGroup ui_cut_list;//切割组件 UI

    [SerializeField]
    private UIPlateCtrlGroup tabgroup;//页签组
    [SerializeField]
    private UIPlateCtrlGroup viewgroup;//视图组

    public Action<PlateGroupType> Action2DStateDraw;
    public Action ActionView2D;
    public Action ActionView3D;
    /// <summary>
    /// Both product callbacks are handed to the product list when the template tab opens, using
    /// their values at that moment, so assign them before that tab is entered.
    /// </summary>
    public Action<BasicComponent, ClassifyType, Vector2, Vector3?> ActionDragProductEnd; //拖拽产品的结束回调
    public Action<BasicComponent, ClassifyType, Vector3?> ActionClickProduct; //单点产品的回调

    /// <summary>
    /// Tracks the open tab so repeated clicks on it skip the panel switching and list rebuild. It
    /// starts at the enum's default value.
    /// </summary>
    private PlateGroupType tab_type2d;

    void Start()
    {
        InitEvent();
        InitUI();
    }
    private void OnDestroy()
    {
        Action2DStateDraw = null;
        ActionView2D = null;
        ActionView3D = null;

        ActionDragProductEnd = null;
        ActionClickProduct = null;
    }
    /// <summary>
    /// Alpha 0 plus disabled raycasts hides the panel and stops it taking clicks while it stays
    /// active and keeps its state.
    /// </summary>
    public void Hide()
    {
        this.canvasGroup.alpha = 0;
        this.canvasGroup.blocksRaycasts = false;
    }
    public void Show()
    {
        this.canvasGroup.alpha = 1;
        this.canvasGroup.blocksRaycasts = true;
    }

    private void InitUI()
    {
        viewgroup.SetState(PlateGroupType.view_2d, true);
        tabgroup.SetState(PlateGroupType.tab_draw, true);
        ui_draw_list.SetState(PlateGroupType.draw_none, true);
        ui_cut_list.SetState(PlateGroupType.draw_none, true);
    }

    private void InitEvent()
    {
        ui_draw_list.OnClick = TakePlateGroupType;
        ui_cut_list.OnClick = TakePlateGroupType;
        tabgroup.OnClick = TakePlateGroupType;
        viewgroup.OnClick = TakePlateGroupType;
    }

    private void TakePlateGroupType(PlateGroupType t)
    {
        switch (t)
        {
            // draw_none only forwards the state. Choosing an actual drawing or cutting tool first
            // sets the view group back to view_2d.
            case PlateGroupType.draw_none:
                {
                    Action2DStateDraw?.Invoke(t);
                }
                break;
            case PlateGroupType.draw_zyhz:
            case PlateGroupType.draw_rect:
            case PlateGroupType.draw_wjx:
            case PlateGroupType.draw_ellipse:
            case PlateGroupType.draw_custom_polygon:
                {
                    viewgroup.SetState(PlateGroupType.view_2d, true);
                    Action2DStateDraw?.Invoke(t);
                }
                break;
            case PlateGroupType.cut_zx:
                {
                    viewgroup.SetState(PlateGroupType.view_2d, true);
                    Action2DStateDraw?.Invoke(t);
                }
                break;
            case PlateGroupType.tab_draw:
                {
                    // Entering the draw tab clears the cutting tool and shows only the drawing
                    // panel; tab_cut does the reverse.
                    if (tab_type2d != PlateGroupType.tab_draw)
                    {
                        ui_cut_list.SetState(PlateGroupType.draw_none, true);
                        viewgroup.SetState(PlateGroupType.view_2d, true);
                        tab_type2d = PlateGroupType.tab_draw;
                        obj_draw.gameObject.SetActive(true);
                        obj_cut.gameObject.SetActive(false);
                        obj_product.gameObject.SetActive(false);

                    }
                }
                break;
            case PlateGroupType.tab_cut:
                {
                    if (tab_type2d != PlateGroupType.tab_cut)
                    {
                        ui_draw_list.SetState(PlateGroupType.draw_none, true);
                        viewgroup.SetState(PlateGroupType.view_2d, true);
                        tab_type2d = PlateGroupType.tab_cut;
                        obj_draw.gameObject.SetActive(false);
                        obj_cut.gameObject.SetActive(true);
                        obj_product.gameObject.SetActive(false);
                    }
                }
                break;
            case PlateGroupType.tab_mb:
                {
                    if (tab_type2d != PlateGroupType.tab_mb)
                    {

                        ui_draw_list.SetState(PlateGroupType.draw_none, true);
                        ui_cut_list.SetState(PlateGroupType.draw_none, true);
                        tab_type2d = PlateGroupType.tab_mb;
                        obj_draw.gameObject.SetActive(false);
                        obj_cut.gameObject.SetActive(false);
                        obj_product.gameObject.SetActive(true);
                        // The product list is rebuilt from the root plate catalogue each time this
                        // tab is entered, taking the click and drag callbacks as they are at that
                        // moment.
                        ui_product_list.Init(new List<Config.Catalogue>() { ConfigDataManger.Instance.cPlateCatalogueRoot }, ActionClickProduct,null, ActionDragProductEnd);
                        // Forces the layout now, so the list's sizes are correct in this frame
                        // instead of after the next layout pass.
                        LayoutRebuilder.ForceRebuildLayoutImmediate(ui_product_list.thisRect);
                    }
                }
                break;
            case PlateGroupType.view_2d:
                {
                    SetViewUpdateList(PlateViewType.e_2d);
                    ActionView2D?.Invoke();
                }
                break;
            case PlateGroupType.view_3d:
                {
                    SetViewUpdateList(PlateViewType.e_3d);
                    ActionView3D?.Invoke();
                }
                break;
            default:
                break;
        }
    }

    private void SetViewUpdateList(PlateViewType t)
    {
        switch (t)
        {
            case PlateViewType.e_2d:
                // Switching to 3D clears the drawing tool, while 2D leaves it as it is. In both
                // cases the panel layout is rebuilt immediately.
                break;
            case PlateViewType.e_3d:
                ui_draw_list.SetState(PlateGroupType.draw_none, true);
                break;
            default:
                break;
        }
        LayoutRebuilder.ForceRebuildLayoutImmediate(this.transform as RectTransform);
    }


    public void SetDrawListStateFree()
    {
        if (ui_draw_list == null)
            return;
        ui_draw_list.SetState(PlateGroupType.draw_none, false);
    }
    /// <summary>
    /// Hides or shows the whole view group by activating its GameObject, unlike Hide and Show,
    /// which use the CanvasGroup.
    /// </summary>
    public void SetViewShowHide(bool b)
    {
        viewgroup.gameObject.SetActive(b);
    }
    /// <summary>
    /// Maps a PlateViewType onto the view group's view_2d or view_3d state; any other value is
    /// ignored.
    /// </summary>
    public void SetView(PlateViewType t)
    {
        switch (t)
        {
            case PlateViewType.e_2d:
                {
                    viewgroup.SetState(PlateGroupType.view_2d, true);
                }
                break;
            case PlateViewType.e_3d:
                {
                    viewgroup.SetState(PlateGroupType.view_3d, true);
                }
                break;
            default:
                break;
        }
    }
}
