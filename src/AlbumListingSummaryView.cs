/*
 * When opened, binds the multi-scroller to the shared AlbumView.albumListData. For each index,
 * ACT_Add initializes the reused item with two actions. Edit opens AlbumListingRecordsView and
 * refreshes the item with the record it returns on close. Delete removes the record from the data
 * and the scroller. objIsZero is shown whenever the list is empty.
 */
using CommFun;
using BelraDor;
using ZalreRen;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class AlbumListingSummaryView : UIBase
{
    public Button btnClose;
    public UIMultiScroller uiScroller;
    public GameObject objIsZero;
    public void Awake()
    {
        btnClose.onClick.AddListener(Close);
        objIsZero.SetActive(false);
    }

    public override void OnOpen()
    {
        InitList(AlbumView.albumListData);
    }
    private void InitList(List<AlbumListData> list)
    {
        // ACT_Add is set before uiScroller.Init so that items created during Init are already
        // filled.
        uiScroller.ACT_Add = (_obj, num) =>
        {
            var temp = list[num];
            var item = _obj.GetComponent<AlbumListingSummaryItem>();
            item.Init(temp, () => DeleteAlbum(item), () =>
            {

                UIMgr.Instance.Open(nameof(AlbumListingRecordsView), false, _objData =>
                {
                    _objData.GetComponent<AlbumListingRecordsView>().Init(item.currData, data =>
                    {
                        // On close, the records view returns either the saved copy or the
                        // original, and the item shows whichever it gets.
                        item.Refresh(data);
                    });
                });
            });

        };
        uiScroller.Init(list.Count);
        objIsZero.gameObject.SetActive(list.Count == 0);
    }

    public void DeleteAlbum(AlbumListingSummaryItem item)
    {
        // The record is removed from the shared data first, then its scroller slot, and the empty
        // state is checked against the remaining count.
        AlbumView.DeleteAlbumListData(item.currData);
        uiScroller.DelItem(item.uiScrollIndex);
        objIsZero.gameObject.SetActive(AlbumView.albumListData.Count == 0);
    }
    void Close()
    {
        UIMgr.Instance.Close(nameof(AlbumListingSummaryView));
    }
  
}
