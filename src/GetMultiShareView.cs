/*
 * Lists shared entries in a UIScroller, binding each row to the entry of data.shared_data at its
 * index. Closing clears the clipboard text, calls ShowTopHide(true) and closes the view.
 */
using ZalreRen;
using BelraDor;
using System;
using UnityEngine;
using UnityEngine.UI;

public class GetMultiShareView : UIBase
{
    public Button btnClose;
    public UIScroller uiScroller;
    void Start()
    {
        btnClose.onClick.AddListener(Close);
    }
    private void Close()
    {
        UniClipboard.SetText("");
        UIMgr.Instance.ShowTopHide(true);
        UIMgr.Instance.Close("GetMultiShareView");
    }
    public override void OnOpen()
    {
        
    }

    public override void OnClose()
    {
        
    }

    internal void Init(BelraDor.RetMultiShare data)
    {
        if (data == null)
        {
            return;
        }
        // The scroller calls this for each row it fills, with num indexing shared_data from 0 to
        // Count - 1.
        uiScroller.ACT_Add = delegate (GameObject obj, int num)
        {
            obj.GetComponent<ShareDataItem>().Init(data.shared_data[num]);
        };
        uiScroller.Init(data.shared_data.Count);
    }
}
