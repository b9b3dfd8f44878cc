/*
 * Shows the shopping-list entries held in the static AlbumView.shopData, one cloned
 * AlbumShoppingListItem row per outer dictionary key. Init stores the close callback and builds
 * the rows, and each row's callback rebuilds the whole list from that shared data. Clear empties
 * the shared data, saves it and closes the view.
 */
using System;
using System.Collections.Generic;
using ZalreRen;
using BelraDor;
using UnityEngine;
using UnityEngine.UI;

public class AlbumShoppingListView : UIBase
{
    public RectTransform rectWindow;
    public Button btnClose;
    public Button btnClear;
    public ScrollRect scrollRect;
    public Button btnShoppingList;
    public AlbumShoppingListItem shopItem;
    List<AlbumShoppingListItem> shopItemList = new List<AlbumShoppingListItem>();
    Action CallBack;

    void Awake()
    {
        // The template stays hidden so only its clones appear as rows.
        shopItem.gameObject.SetActive(false);
        btnClose.onClick.AddListener(Close);
        btnClear.onClick.AddListener(Clear);
        btnShoppingList.onClick.AddListener(ShoppingList);
    }

    void Clear()
    {
        // Clearing the shared static dictionary affects every view that reads AlbumView.shopData,
        // and the save writes the now empty list to its JSON file.
        AlbumView.shopData.dicAlbumShop.Clear();
        AlbumView.SaveShoppingList();
        Close();
    }

    void ShoppingList()
    {
        if (AlbumView.shopData != null && AlbumView.shopData.dicAlbumShop.Count > 0)
        {
            UIMgr.Instance.Open("AlbumListingRecordsView", false, (obj) =>
            {
                // The record id comes from the current time string in milliseconds and add_time
                // from a timestamp, and the label data is deep-copied so the record shares no
                // objects with shopData.
                AlbumListData listD = new AlbumListData();
                listD.id = long.Parse(CommFun.CommFuns.GetStringForTimeForMS(DateTime.Now).ToString());
                listD.add_time = long.Parse(CommFun.CommFuns.GetTimeStampForDateTime(DateTime.Now).ToString());
                listD.data = CommFun.CommFuns.DeepCopyJson(AlbumView.shopData.GetLabelData());

                obj.GetComponent<AlbumListingRecordsView>().Init(listD, null);
            });
        }
        // Runs whether or not a records view was opened, so with an empty list the button just
        // closes the view.
        Clear();
    }

    void Close()
    {
        if (CallBack != null)
        {
            CallBack();
        }
        UIMgr.Instance.Close("AlbumShoppingListView");
    }

    public void Init(Action _CallBack)
    {
        CallBack = _CallBack;
        InitList(AlbumView.shopData.dicAlbumShop);
    }

    public void InitList(Dictionary<int, Dictionary<int, AlbumShopData>> list)
    {
        // Old rows are destroyed first so a rebuild never duplicates entries.
        UITools.DestroyList(ref shopItemList);

        foreach (var key in list)
        {
            AlbumShoppingListItem shopItemTemp = Instantiate(shopItem, shopItem.transform.parent).GetComponent<AlbumShoppingListItem>();
            shopItemTemp.Init(key.Value, () =>
            {
                InitList(AlbumView.shopData.dicAlbumShop);
            });

            shopItemList.Add(shopItemTemp);
            shopItemTemp.gameObject.SetActive(true);
        }
        // Forces the layout now so the scroll content size matches the new rows in this frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(scrollRect.content);
    }
}
