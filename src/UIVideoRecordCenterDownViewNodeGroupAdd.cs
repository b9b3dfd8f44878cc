/*
 * Shows one add point for each insert position in a camera segment: the node count plus one,
 * covering before the first node, between each pair and after the last. The grid spacing is set to
 * the thumbnail width. A click sends add_view with the segment and the position index. The row is
 * visible and clickable only while the segment is chosen.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using NPOI.OpenXmlFormats.Dml;
using System.Linq;
using System;
using static UIVideoRecordCustom;

public class UIVideoRecordCenterDownViewNodeGroupAdd : UIList
{
    public Action<UIVideoRecordCustom.RecordCtrl, List<object>> ActionCtrl;

    [SerializeField] private CanvasGroup canvasGroup;

    protected VideoRecord.RecordDataCameraSinge data;

    private bool b_init_ok;
    private void OnDestroy()
    {
        ActionCtrl = null;
    }

    public void Init(VideoRecord.RecordDataCameraSinge data, float view_item_width,float parent_height)
    {
        this.view_item_width = view_item_width;
        this.parent_height = parent_height;
        this.data = data;
        InitUI();
    }
    
    protected void InitUI()
    {
        b_init_ok = false;
        InitUIList();
        InitUIDisplay();
        b_init_ok = true;
    }


    private float view_item_width = 200;
    private float  parent_height = 200;
    private void InitUIList()
    {
        // Button size is a third of the smaller of the item width and the parent height, clamped
        // to 20..40. For example, 90 by 150 gives 30, and 90 by 45 gives 15, raised to 20.
        float size = Mathf.Min(view_item_width, parent_height)/3f;
        if(size < 20)
        {
            size = 20;
        }
        if(size > 40)
        {
            size = 40;
        }
        int num = 0;
        if (data != null && data.nodes!=null)
        {
            // With no data or a null node list there are zero points.
            num = data.nodes.Count+1;
        }
        Init(num, (index, ui) =>
        {
            if (ui != null)
            {
                var node = ui.GetComponent<UIEventItemIndex>();
                if (node != null)
                {
                    node.Init(index);
                    node.ActionOnClick = FunClick;
                }
                var node1 = ui.GetComponent<UICheckSize>();
                if(node1 != null) 
                {
                    node1.Init(size,size);
                }
            }
        });
        float w = view_item_width;
        GridLayoutGroup gl = GetComponent<GridLayoutGroup>();
        if(gl != null)
        {
            gl.spacing = new Vector2(w,0);
        }
    }

    private void InitUIDisplay()
    {
        // data is used without a check here, so Init must receive a non-null segment.
        var b = data.CheckIsChoose();
        canvasGroup.alpha = b ? 1 : 0;
        canvasGroup.blocksRaycasts = b;
    }
    private void FunClick(int index)
    {
        if (!b_init_ok)
        {
            return;
        }
        // Index 0 means before the first node, and an index equal to the node count means after
        // the last node.
        ActionCtrl?.Invoke(RecordCtrl.add_view, new List<object>() { data, index });
    }

}
