/*
 * Shows the video sources of a RecordDataAniModel as a list. It binds one
 * UIVideoRecordParsVideoSinge to each entry of data.videos and relays each row's commands upward
 * through ActionCtrl.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
public class UIVideoRecordParsVideo : UIList
{
    public Action<UIVideoRecordCustom.RecordCtrl, List<object>> ActionCtrl = null;
    protected VideoRecord.RecordDataAniModel data = null;
    bool b_init_ok = false;
    void OnDestroy()
    {
        ActionCtrl = null;
    }
    public void Init(VideoRecord.RecordDataAniModel data)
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
    void InitUIList()
    {
        // A null model or a null video list gives an empty list.
        int num = 0;
        if (data != null)
            if (data.videos != null)
                num = data.videos.Count;

        base.Init(num, (index, ui) =>
        {
            if (ui != null)
            {
                UIVideoRecordParsVideoSinge item = ui.GetComponent<UIVideoRecordParsVideoSinge>();
                if (item != null)
                {
                    item.Init(data.videos[index]);
                    // Rows are rewired on every bind and forward through FunActionCtrl, which
                    // drops commands while this list is being rebuilt.
                    item.ActionCtrl = FunActionCtrl;
                }
            }
        });
    }
    void FunActionCtrl(UIVideoRecordCustom.RecordCtrl t, List<object> pars)
    {
        if (!b_init_ok)
            return;
        ActionCtrl?.Invoke(t, pars);
    }
}
