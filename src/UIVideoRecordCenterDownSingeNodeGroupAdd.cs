/*
 * Builds the row of add points: one item per view node group, each sized from a thumbnail width
 * taken from rect_height_cankao's height and from this object's own height. Each item gets its
 * group and those sizes and reports add commands back through ActionCtrl. Commands are ignored
 * while the list is rebuilding.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using NPOI.OpenXmlFormats.Dml;
using System;

public class UIVideoRecordCenterDownSingeNodeGroupAdd : UIList
{
    public Action<UIVideoRecordCustom.RecordCtrl, List<object>> ActionCtrl;
    [SerializeField] private RectTransform rect_height_cankao;
    protected VideoRecord.RecordData data;
    private bool b_init_ok;
    private void OnDestroy()
    {
        ActionCtrl = null;
    }

    public void Init(VideoRecord.RecordData data)
    {
        this.data = data;
        InitUI();
    }

    protected void InitUI()
    {
        b_init_ok = false;
        InitUIList();
        b_init_ok = true;
    }
    /// <summary>
    /// The 200 holds only until InitUIList replaces it with the width from GetCurentTexWidth.
    /// </summary>
    private float view_item_width = 200;
    private void InitUIList()
    {
        view_item_width = VideoRecord.ViewNode.GetCurentTexWidth(rect_height_cankao.rect.height);
        // The height falls back to the thumbnail width when this object has no RectTransform.
        var height = view_item_width;
        RectTransform rr = GetComponent<RectTransform>();
        if(rr != null)
        {
            height = rr.rect.height;
        }
        int num = 0;
        if (data != null)
        {
            num = data.GetVideoAllViewNodeGroupNum();
        }
        Init(num, (index, ui) =>
        {
            if (ui != null)
            {
                UIVideoRecordCenterDownViewNodeGroupAdd node = ui.GetComponent<UIVideoRecordCenterDownViewNodeGroupAdd>();
                if (node != null)
                {
                    // Groups are read straight from data.views.nodes, so that list must hold at
                    // least as many entries as GetVideoAllViewNodeGroupNum reports.
                    node.Init(data.views.nodes[index], view_item_width, height);
                    node.ActionCtrl = FunActionCtrl;
                }
            }
        });
    }
    private void FunActionCtrl(UIVideoRecordCustom.RecordCtrl t, List<object> pars)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionCtrl?.Invoke(t, pars);
    }


}
