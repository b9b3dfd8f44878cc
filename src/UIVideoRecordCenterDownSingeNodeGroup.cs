/*
 * Builds one list item per view node group in the recording data, gives each item its group, and
 * passes the items' commands up through ActionCtrl. With no data the list has zero items. Commands
 * that reach FunActionCtrl while the list is rebuilding are dropped.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using NPOI.OpenXmlFormats.Dml;
using System;

public class UIVideoRecordCenterDownSingeNodeGroup : UIList
{
    public Action<UIVideoRecordCustom.RecordCtrl, List<object>> ActionCtrl;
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
    private void InitUIList()
    {
        int num = 0;
        if (data != null)
        {
            num = data.GetVideoAllViewNodeGroupNum();
        }
        Init(num, (index, ui) =>
        {
            if (ui != null)
            {
                UIVideoRecordCenterDownViewNodeGroup node = ui.GetComponent<UIVideoRecordCenterDownViewNodeGroup>();
                if (node != null)
                {
                    // index runs from 0 to the group count minus 1, and GetViewNode is asked for
                    // that group.
                    node.Init(data.GetViewNode(index));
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
