/*
 * A pop-up listing every entry of allComTags in a recycling UIScroller. Clicking a row passes its
 * title to the callback while the pop-up stays open. Close hides it and drops the callback.
 */
using System;
using CommFun;
using BelraDor;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TagSelectView : MonoBehaviour
{
    public UIScroller uiScroller;


    public Button btnClose;


    private Action<string> CallBack;
    private string currValue;

    public void Awake()
    {

        btnClose.onClick.AddListener((() =>
        {
            Close();
        }));

    }


    public void Open(Action<string> _callBack)
    {
        currValue = "";
        CallBack = _callBack;
        gameObject.SetActive(true);
        Init();
    }

    private void Init()
    {

        uiScroller.ACT_Add = (obj, num) =>
        {
            Button btn = obj.GetComponent<Button>();
            Text nameT = obj.transform.Find("Text").GetComponent<Text>();

            nameT.text = ConfigDataManger.Instance.allComTags[num].title;
            // Recycled rows keep their old listeners unless those are cleared before rebinding.
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(() =>
            {
                // The value is taken from the text shown on the row.
                currValue = nameT.text;
                CallBack?.Invoke(currValue);

            });

        };
        uiScroller.Init(ConfigDataManger.Instance.allComTags.Count);
    }


    public void Close()
    {
        this.gameObject.SetActive(false);
        CallBack = null;
    }
}
