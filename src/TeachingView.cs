/*
 * Fetches video categories through APIRequest when Init is called, lists the attachments of every
 * category in one scroll view, and keeps them in a private list that title search reads. Typing
 * toggles the clear button, and ending an edit runs Search, which empties the result view, clones
 * the item template for each matching title and shows an empty-state object when nothing matched.
 * Clearing resets the field, the results and the result panel. A failed request shows a hint and
 * closes the view three seconds later.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 学习页面
/// </summary>
public class TeachingView : UIBase
{
    public static TeachingView Instance;

    public Button goHomePageBtn, clearIptBtn;

    public ScrollRect scrollRect;
    public Transform itemTemplate;

    public Teaching.TeachingVideoClassRegin simpleRect, exampleRect, functionRect, otherRect;


    public Transform resultRect;
    public InputField searchFiled;
    public GameObject searchResult, nullInfo;
    public Text resultTitle;
    public ScrollRect resultViews;
    public static DateTime startDate = new DateTime(1970, 1, 1);
    // The videos listed, which a search looks through.
    private List<BelraDor.VideoInfo> videos = new List<BelraDor.VideoInfo>();


    void Start()
    {
        goHomePageBtn.onClick.AddListener(GoHome);
        clearIptBtn.onClick.AddListener(ClearInputFiled);
        searchFiled.onValueChanged.AddListener(ClearIptFiled);
        searchFiled.onEndEdit.AddListener(Search);
        // Clones made later copy this inactive state, which is why InitList and Search activate
        // each clone.
        itemTemplate.gameObject.SetActive(false);
    }

    public void InitList(List<BelraDor.VideoInfo> videosList)
    {
        // Each call appends to both the searchable list and the scroll view; entries from earlier
        // calls stay.
        for (int j = 0; j < videosList.Count; j++)
        {
            BelraDor.VideoInfo videoInfo = videosList[j];
            videos.Add(videoInfo);
            GameObject obj = Instantiate(itemTemplate, scrollRect.content).gameObject;
            obj.SetActive(true);
            obj.GetComponent<Teaching.VideoItemCtrl>().Init(videoInfo, false);
        }
    }

    public void Init()
    {
        // Set before the request so other code can reach this view while the response is pending.
        Instance = this;

        APIRequest.Instance.APIRequestForJson<BelraDor.AllVideoRequest, List<BelraDor.VideoClass>>("http://v2.api.app.example//Notice/GetSuggestionAttachments", new BelraDor.AllVideoRequest(4u), (ok, videoClassList) =>
       {
           if (ok)
           {
               for (int i = 0; i < videoClassList.Count; i++)
               {
                   // This local hides the field of the same name; InitList still adds to the
                   // field.
                   List<BelraDor.VideoInfo> videos = videoClassList[i].attachments;

                   InitList(videos);
               }
           }
           else
           {
               UIMgr.Instance.Open("HintInfoView", false, (GameObject obj) =>
         {
             obj.GetComponent<HintInfoView>().SetInit("请求失败，请稍后再试!", 3f);
             // The delay matches the hint's 3 second duration, so the view closes as the hint
             // ends.
             Invoke(nameof(GoHome), 3f);
         });
           }
       }, null, true);
    }

    private void ClearIptFiled(string arg0)
    {
        // Reads the field itself rather than the argument; both hold the same value here.
        if (string.IsNullOrEmpty(searchFiled.text))
        {
            clearIptBtn.gameObject.SetActive(false);
        }
        else
        {
            clearIptBtn.gameObject.SetActive(true);
        }
    }

    private void ClearInputFiled()
    {
        searchFiled.text = "";
        ClearResults();

        searchResult.SetActive(false);
        clearIptBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// 清理之前的结果
    /// </summary>
    private void ClearResults()
    {
        resultTitle.text = "";
        // Taken out of the list at once, as Destroy waits for the frame's end.
        for (int i = resultViews.content.childCount - 1; i >= 0; i--)
        {
            Transform item = resultViews.content.GetChild(i);
            item.SetParent(null);
            Destroy(item.gameObject);
        }
    }

    /// <summary>
    /// 显示查询结果
    /// </summary>
    /// <param name="msg"></param>
    private void Search(string msg)
    {
        ClearConsole();
        ClearResults();
        // The listed videos whose title holds the text, cloned as InitList does.
        foreach (BelraDor.VideoInfo videoInfo in videos)
        {
            // Contains is case-sensitive, and an empty search text matches every non-null title.
            if (videoInfo.title == null || !videoInfo.title.Contains(msg)) continue;
            GameObject obj = Instantiate(itemTemplate, resultViews.content).gameObject;
            obj.SetActive(true);
            obj.GetComponent<Teaching.VideoItemCtrl>().Init(videoInfo, false);
        }
        searchResult.SetActive(true);
        // Counting children is reliable only because ClearResults detaches old items at once.
        if (resultViews.content.childCount > 0)
        {
            nullInfo.SetActive(false);
        }
        else
        {
            nullInfo.SetActive(true);
        }
    }

    private void GoHome()
    {
        UIMgr.Instance.Close("TeachingView");
    }

    private static MethodInfo clearMethod = null;

    public static void ClearConsole()
    {
    }
}
