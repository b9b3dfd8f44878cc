/*
 * Lists the thumbnails of one camera segment, one item per node, then sets its own rect to the
 * list's width so the segment takes up exactly the space of its thumbnails. Item commands go up
 * through ActionCtrl and are dropped during a rebuild. With no data or a null node list the
 * segment is empty.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using NPOI.OpenXmlFormats.Dml;
using System;

public class UIVideoRecordCenterDownViewNodeGroup : UIList
{
    public Action<UIVideoRecordCustom.RecordCtrl, List<object>> ActionCtrl;
    [SerializeField] private RectTransform rect;
    protected VideoRecord.RecordDataCameraSinge data;
    private bool b_init_ok;


    private void Awake()
    {
        InitEvent();
    }
    private void OnDestroy()
    {
        ActionCtrl = null;
    }

    public void Init(VideoRecord.RecordDataCameraSinge data)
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

    private void InitUIList()
    {
        int num = 0;
        if (data != null && data.nodes != null)
        {
            num = data.nodes.Count;
        }
        Init(num, (index, ui) =>
        {
            if (ui != null)
            {
                UIVideoRecordCenterDownViewNodeItem node = ui.GetComponent<UIVideoRecordCenterDownViewNodeItem>();
                if (node != null)
                {
                    node.Init(data.nodes[index]);
                    node.ActionCtrl = FunActionCtrl;
                }
            }
        });
        // rect_list is inherited from UIList. Its width is read after Init has filled the list and
        // copied to rect, and rect's height is kept.
        var rect_list_width = rect_list.sizeDelta.x;
        var height = rect.sizeDelta;
        rect.sizeDelta = new Vector2(rect_list_width, height.y);
    }

    private void InitEvent()
    {
        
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
