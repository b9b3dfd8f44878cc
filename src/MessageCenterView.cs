/*
 * Lists server notices from the last 90 days, split by two toggles into manual and non-manual
 * notices, and shows the selected notice's details beside the list. OnOpen fetches the notices,
 * counts the unopened ones into the shared newNoticeNum, caches them in allNoticeInfo and builds
 * the list. Toggle changes rebuild the list from that cache without fetching again. Selecting an
 * item displays it and reports it as opened, which lowers the unread count and hides that item's
 * unread marker.
 */
using System;
using System.Collections.Generic;
using CommFun;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;


public class MessageCenterView : UIBase
{
    public Toggle togXTXX;
    public Toggle togHDGG;
    public Button btnClose;

    public UIScroller uiscroller;
    public GameObject messageNumIsZeroObj;
    public MessageInfoShow infoShow;
    public GameObject notinfoShow;


    public void Awake()
    {
        togXTXX.onValueChanged.AddListener((ison) =>
        {
            InitList(Filtrate());
        });

        togHDGG.onValueChanged.AddListener((ison) =>
        {
            InitList(Filtrate());
        });

        btnClose.onClick.AddListener(Close);
    }


    /// <summary>
    /// 查询所有消息
    /// </summary>
    private List<BelraDor.NoticeInfo> allNoticeInfo = new List<BelraDor.NoticeInfo>();

    public override void OnOpen()
    {
        BelraDor.GetNoticeInfo da = new BelraDor.GetNoticeInfo();
        da.days = 90;

        APIRequest.Instance.APIRequestForJson<BelraDor.GetNoticeInfo, List<BelraDor.NoticeInfo>>(
            "http://v2.api.vendor.example/Notice/getNoticeList", da, ((isOK, reData) =>
            {
                if (isOK)
                {
                    // Unread notices are those with open_time 0; for example, three notices with
                    // open_time 0, 0 and a timestamp give newNoticeNum 2.
                    int num = 0;
                    foreach (var VARIABLE in reData)
                    {
                        if (VARIABLE.open_time == 0)
                        {
                            num++;
                        }
                    }

                    ConfigDataManger.Instance.newNoticeNum = num;

                    // The count is stored before this check, so it stays current even if the view
                    // was destroyed while the request was pending; in that case only the UI steps
                    // are skipped.
                    if (transform == null)
                    {
                        Debug.Log("当前页面已被删除！");
                        return;
                    }
                    allNoticeInfo = reData;

                    InitList(Filtrate());
                    
                }
            }));
    }

    /// <summary>
    /// Each notice goes to only one tab. With togXTXX on, only is_manual notices are kept;
    /// otherwise, with togHDGG on, only the rest are kept; with both off the result is empty.
    /// </summary>
    public List<BelraDor.NoticeInfo> Filtrate()
    {
        List<BelraDor.NoticeInfo> reList = new List<BelraDor.NoticeInfo>();
        
        foreach (var VARIABLE in allNoticeInfo)
        {
            if (togXTXX.isOn)
            {
                if (VARIABLE.is_manual)
                {
                    reList.Add(VARIABLE);
                }
                continue;
            }

            if (togHDGG.isOn)
            {
                if (!VARIABLE.is_manual)
                {
                    reList.Add(VARIABLE);
                }
                continue;
            }
        }

        return reList;
    }
    

    void Close()
    {
        UIMgr.Instance.Close(GetType().ToString());
        UIMgr.Instance.ShowTopHide(true);
    }


    /// <summary>
    /// Runs after each fetch and each toggle change. It first clears the detail panel so a previous
    /// selection is not left showing, then hands the new list to the scroller.
    /// </summary>
    void InitList(List<BelraDor.NoticeInfo> list)
    {
        //初始化详情
        ShowMessageInfo(null);
        
        // The scroller calls ACT_Add for each slot with the item's index into list, so this
        // closure holds this list until InitList runs again.
        uiscroller.ACT_Add = (obj, num) =>
        {
            var temp = list[num];
            
            MessageItem item = obj.GetComponent<MessageItem>();

            item.Init(temp, (ison =>
            {
                if (ison)
                {
                    ShowMessageInfo(temp);
                    MessageDetails(temp,item.rectHint);
                }
                else
                {
                    ShowMessageInfo(null);
                }
            }));
            UIScrollIndex temp1 = obj.GetComponent<UIScrollIndex>();
        };
        uiscroller.Init(list.Count);

        // The empty-state object is shown only when the filtered list has no entries.
        messageNumIsZeroObj.gameObject.SetActive(list.Count == 0);

    }


    /// <summary>
    /// Passing null shows the placeholder instead; infoShow.Init ignores null, so the hidden panel
    /// keeps its old content.
    /// </summary>
    void ShowMessageInfo(BelraDor.NoticeInfo info)
    {
        infoShow.gameObject.SetActive(info!=null);
        notinfoShow.gameObject.SetActive(info==null);
        infoShow.Init(info);
    }


    /// <summary>
    /// 消息已读
    /// </summary>
    /// <param name="info"></param>
    void MessageDetails(BelraDor.NoticeInfo info,Transform tran)
    {
        BelraDor.OpenNotice da = new BelraDor.OpenNotice();
        da.notice_id = info.id;
        APIRequest.Instance.APIRequestForJson<BelraDor.OpenNotice, BelraDor.NoticeInfo>("http://v2.api.vendor.example/Notice/getNoticeItem",
            da, ((isOK, reData) =>
            {
                if (isOK)
                {
                    // The count drops only the first time a notice is opened and never goes below
                    // zero. open_time is then copied from the server, so reopening the notice does
                    // not count again.
                    if (info.open_time==0 && ConfigDataManger.Instance.newNoticeNum >0)
                        ConfigDataManger.Instance.newNoticeNum  -- ;

                    info.open_time = reData.open_time;
                    
                    if (tran!=null)
                    {
                        tran.gameObject.SetActive(false);
                    }
                }
            }));
    }

    public override void OnClose()
    {
        
    }
}
