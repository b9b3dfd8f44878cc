/*
 * Shows the saved custom camera views in a UIMultiScroller and turns each row's actions into
 * commands for ActionCtrl. Each row is bound with its view, the currently chosen view, and four
 * handlers defined here. The handlers only forward while the render state is e_stop and the row
 * has a view. Arguments travel in a List<object>: the view, plus the new name for a rename.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIRenderCustomViews : MonoBehaviour
{
    public Action<UIRenderCustom.RenderCtrl, List<object>> ActionCtrl;
    [SerializeField] UIMultiScroller uiScroller;
    List<UIRenderCustom.View> views;
    UIRenderCustom.View choose;
    UIRenderCustom.RenderState state;
    private void Awake()
    {
    }
    private void OnDestroy()
    {
        ActionCtrl = null;
    }
    public void Init(List<UIRenderCustom.View> views, UIRenderCustom.View choose, UIRenderCustom.RenderState state)
    {
        this.views = views;
        this.state = state;
        this.choose = choose;
        InitUI();
    }
    void InitUI()
    {
        int count = 0;
        if (views != null)
        {
            count = views.Count;
        }

        if (views != null && views.Count > 0)
        {
            // Row binder: num is used as an index into views, and the lambda reads the views
            // field, so it sees whatever list the latest Init stored.
            uiScroller.ACT_Add = (obj, num) =>
            {
                var item = views[num];
                UIRenderCustomViewsItem cs = obj.GetComponent<UIRenderCustomViewsItem>();
                cs.Init(item, choose);
                cs.ActionChangeViewName = FunActionChangeViewName;
                cs.ActionRefresh = FunOnClickRefresh;
                cs.ActionDelete = FunOnClickDelete;
                cs.ActionChoose = FunOnClickItem;
            };
            uiScroller.Init(count);
        }
        else
        {
            // A null or empty list clears the scroller instead of building zero rows.
            uiScroller.Clear();
        }
    }
    /// <summary>
    /// Input is accepted only in the e_stop state; any other state blocks rename, refresh, delete
    /// and choose alike.
    /// </summary>
    bool CheckCanInputKey()
    {
        if(state != UIRenderCustom.RenderState.e_stop)
        {
            return false;
        }
        return true;
    }
    void FunActionChangeViewName(UIRenderCustom.View data, string s)
    {
        if (!CheckCanInputKey())
        {
            return;
        }
        if (data == null)
        {
            return;
        }
        ActionCtrl?.Invoke(UIRenderCustom.RenderCtrl.e_change_camera_view_name, new List<object>() { data , s });
    }
    void FunOnClickRefresh(UIRenderCustom.View data)
    {
        if (!CheckCanInputKey())
        {
            return;
        }
        if (data == null)
        {
            return;
        }
        ActionCtrl?.Invoke(UIRenderCustom.RenderCtrl.e_refresh_camera_view, new List<object>() { data });
    }
    void FunOnClickDelete(UIRenderCustom.View data)
    {
        if (!CheckCanInputKey())
        {
            return;
        }
        if (data == null)
        {
            return;
        }
        ActionCtrl?.Invoke(UIRenderCustom.RenderCtrl.e_delete_camera_view, new List<object>() { data });
    }
    void FunOnClickItem(UIRenderCustom.View data)
    {
        if (!CheckCanInputKey())
        {
            return;
        }
        if (data == null)
        {
            return;
        }
        ActionCtrl?.Invoke(UIRenderCustom.RenderCtrl.e_choose_camera_view, new List<object>() { data });

    }
}
