/*
 * Decides whether the render customization panel appears and, when it does, loads it under
 * itemparent through the sub-UI manager created in Awake. The control manager passed to InitUI
 * answers the visibility test, and without one the panel stays hidden. Actions raised by the
 * loaded panel are passed on through ActionChangeData.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using NPOI.OpenXmlFormats.Dml;
using System;

public class UIRender : MonoBehaviour
{
    public Action<EditorActionType, List<object>> ActionChangeData;

    [SerializeField] private Transform itemparent;

    private UIRenderCustom ui_custom;
    private uisub.UISubMng uimng;

    //数据
    private HouseEditorControlMng con;

    private void Awake()
    {
        uimng = uisub.UISubMng.Create();
    }
    private void OnDestroy()
    {
        ActionChangeData = null;
    }
    public void InitUI(HouseEditorControlMng con)
    {
        this.con = con;
        InitUI();
    }
    public void InitUI()
    {
        bool show = false;
        if(con!= null)
        {
            show = con.CheckShowUI_Render();
        }
        if (show)
        {
            uimng.Show<UIRenderCustom>(itemparent, uisub.SubUIName.UIRenderCustom, (UIRenderCustom t) =>
            {
                ui_custom = t;
                if (ui_custom != null) 
                {
                    // ActionChangeData is read when the panel fires, not when this line runs, so
                    // listeners added after loading are still reached.
                    ui_custom.ActionChangeData = (a,b) =>
                    {
                        ActionChangeData?.Invoke(a, b);
                    };
                    ui_custom.Show(con);
                }
            });
            itemparent.gameObject.SetActive(true);
        }
        else
        {
            itemparent.gameObject.SetActive(false);
        }
    }
}
