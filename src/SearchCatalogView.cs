/*
 * Shows a popup of search results grouped by catalogue key, one SearchCatalogItem per group.
 * Picking a row closes the popup before handing that group to the callback.
 */
using System;
using System.Collections.Generic;
using Config;
using ZalreRen;
using BelraDor;
using UnityEngine;
using UnityEngine.UI;

public class SearchCatalogView : MonoBehaviour
{
    public ScrollRect scrollRect;
    public List<SearchCatalogItem> items=new List<SearchCatalogItem>();
    public Button btnClose;
    public SearchCatalogItem item;

    private Action<KeyValuePair<long, List<BasicComponent>>> CallBack;
  
    private RectTransform _thisRect;

    private RectTransform thisRect
    {
        get
        {
            if (_thisRect == null)
            {
                _thisRect = transform as RectTransform;
            }

            return _thisRect;
        }
    }

    public void Start()
    {
        btnClose.onClick.AddListener(Close);
        item.gameObject.SetActive(false);
    }


    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void Init(List<Catalogue> catalogues, String searchValue,Action<KeyValuePair<long, List<BasicComponent>>> _CallBack)
    {
        CallBack = _CallBack;

        var dic = ConfigDataManger.Instance.GetComponentForSearchCatalogues(catalogues, searchValue);
        // The view is shown only when something matched. With no match and a non-empty search a
        // hint pops up, and the list is still rebuilt, so old rows are cleared.
        if (dic.Count > 0)
        {
            gameObject.SetActive(true);
        }
        else if (!string.IsNullOrEmpty(searchValue))
        {
            PopupWindowManage.Instance.HintInfoWindow("187");
            UnityEngine.Debug.Log("搜索结果为空！");
        }

        InitList(dic);
      
    }


    private void InitList(Dictionary<long, List<BasicComponent>> datas)
    {
        UITools.DestroyList(ref items);

        foreach (var data in datas)
        {
            var obj = Instantiate(item.gameObject, item.transform.parent );
            var temp = obj.GetComponent<SearchCatalogItem>();
            temp.Init(data, (rdata) =>
            {
                Close();
                CallBack?.Invoke(rdata);
            });
            temp.gameObject.SetActive(true);
            items.Add(temp);
        }
        
        
        // Forcing the layout rebuild updates the content height in this frame. The panel then
        // grows to that height plus 20, capped at 600: 450 gives 470, and 900 gives 600.
        LayoutRebuilder.ForceRebuildLayoutImmediate(scrollRect.content);
        thisRect.sizeDelta = new Vector2(thisRect.rect.width, Mathf.Min(scrollRect.content.rect.height + 20,600));
    }
}
