/*
 * Builds a project name from two fixed word lists, a space and then a cabinet type. Open resets
 * the name and shows the space list. Picking a space stores it and switches to the cabinet list,
 * and picking a cabinet appends it, reports the name and closes. Cancel reports an empty string;
 * the close button reports nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProjectNameSelectView : MonoBehaviour
{
    public Toggle togAnKongJian;
    public Toggle togAnGuiXing;
    public UIScroller uiScroller;
    public Button btnClose;
    public Button btnCannel;
    System.Action<string> CallBack;

    List<string> guiXingList = new List<string>()
    {
        "衣柜","酒柜","书柜","衣帽间","鞋柜","阳台柜","电视柜","榻榻米","隔断柜","边柜",
    };
    List<string> kongJianList = new List<string>()
    {
        "入户","客厅","主卧","次卧","书房","老人房","儿童房","阳台","厨房","浴室"
    };
    string currName;
    
    public void Awake()
    {
       
        togAnKongJian.onValueChanged.AddListener(InitKongJian);
        togAnGuiXing.onValueChanged.AddListener(InitGuiXing);
        btnCannel.onClick.AddListener(() =>
        {
            CallBack?.Invoke("");
            Close();
        });
        btnClose.onClick.AddListener(() =>
        {
            Close();
        });
    }

    private void InitGuiXing(bool arg0)
    {
        uiScroller.ACT_Add = (obj, num) =>
        {
            var btnName = obj.GetComponent<Button>();
            var nameT = obj.transform.Find("Text").GetComponent<Text>();
            nameT.text = guiXingList[num];
            // Rows are reused, so old click handlers are dropped before this index's handler is
            // added.
            btnName.onClick.RemoveAllListeners();
            btnName.onClick.AddListener(() =>
            {
                // Picking 客厅 then 电视柜 yields 客厅电视柜; opening the cabinet tab directly yields the
                // cabinet word alone.
                currName += nameT.text;
                CallBack?.Invoke(currName);
                Close();
            });
        };
        uiScroller.Init(guiXingList.Count);
    }

    private void InitKongJian(bool arg0)
    {
        uiScroller.ACT_Add = (obj, num) =>
        {
            var btnName = obj.GetComponent<Button>();
            var nameT = obj.transform.Find("Text").GetComponent<Text>();
            nameT.text = kongJianList[num];
            btnName.onClick.RemoveAllListeners();
            btnName.onClick.AddListener(() =>
            {
                currName = nameT.text;
                togAnGuiXing.isOn = true;
            });
        };
        uiScroller.Init(kongJianList.Count);
    }

    public void Open(System.Action<string> _callBack)
    {
        currName = "";
        CallBack = _callBack;
        gameObject.SetActive(true);
        Init();
    }
    void Init()
    {
        togAnKongJian.isOn = true;
        // Setting isOn raises nothing when the toggle is already on, so the handler is called
        // directly to bind the space list on every open.
        togAnKongJian.onValueChanged.Invoke(togAnKongJian.isOn);
    }

    public void Close()
    {
        gameObject.SetActive(false);
        CallBack = null;
    }
}
