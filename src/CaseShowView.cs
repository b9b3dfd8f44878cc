/*
 * Shows the items of a shared case in a scrolling list. The items come either from a share link,
 * resolved through an API request, or from a list passed in directly.
 */
using BelraDor;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 口袋展示
/// </summary>
public class CaseShowView : UIBase
{
    public Button btnClose;
    /// <summary>
    /// 滚动视图
    /// </summary>
    public UIMultiScroller uiScroller;
    public RectTransform rectNumZero;

    void Start()
    {
        btnClose.onClick.AddListener(Close);
    }

    public void Init(string urlStr)
    {
        // Links without the expected share host are ignored silently. The split list is read by
        // position: entry 1 must hold id= and a number, entry 2 hash=. long.Parse throws if the id
        // part is not numeric.
        if (!urlStr.Contains("share.example"))
        {
            return;
        }
        List<string> list = CommFun.CommFuns.GetListForStrSpace(urlStr, new char[] { '?', '&' });
        if (list.Count < 3)
        {
            Debug.Log("数据不正确");
            return;
        }
        ReqMultiShare reqMultiShare = new ReqMultiShare();
        reqMultiShare.id = long.Parse(list[1].Replace("id=", ""));
        reqMultiShare.hash = list[2].Replace("hash=", "");

        APIRequest.Instance.APIRequestForJson<ReqMultiShare, RetMultiShare>("http://api.example/Union/getMultiShareItem", reqMultiShare, (isOK, retMultiShare) =>
        {
            if (isOK)
            {
                if (retMultiShare != null)
                {
                    // An empty shared_data leaves the scroller untouched.
                    if (retMultiShare.shared_data.Count > 0)
                    {
                        Init(retMultiShare.shared_data);
                    }
                }
            }
            else
            {
                Debug.LogError("返回数据为空！");
            }
        });
    }

    internal void Init(List<Shared_data> datas)
    {
        // ACT_Add receives an item object and an index into datas, and Init gives the scroller the
        // count it builds from.
        uiScroller.ACT_Add = new System.Action<GameObject, int>((obj, num) =>
        {
            obj.GetComponent<ShareDataItem>().Init(datas[num]);
        });
        uiScroller.Init(datas.Count);
    }

    private void Close()
    {
        UIMgr.Instance.Close("CaseShowView");
        UIMgr.Instance.ShowTopHide(true);
    }

    public override void OnOpen()
    {
    }

    public override void OnClose()
    {

    }
}
