/*
 * Main album screen. It fetches album data from the server into a UIMultiScroller, supports a name
 * search, album creation and deletion, and shows an empty-state panel that depends on user type.
 * It also owns static state shared with other album views: the shopping list and the listing
 * records, which are loaded from and saved to local JSON files, plus the current album and the
 * image list. Awake loads both local files and wires the buttons, and OnOpen fetches the albums.
 * Close empties the static listing records and images.
 */
using System.Collections.Generic;
using System.Xml.Schema;
using CommFun;
using DG.Tweening;
using ZalreRen;
using BelraDor;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class AlbumView : UIBase
{
    public List<AlbumData> albumDatas = new List<AlbumData>();
    public static List<AlbumListData> albumListData = new List<AlbumListData>();
    public static AlbumShoppingList shopData = new AlbumShoppingList();
    public static AlbumData currAlbumData = null;
    public static List<AlbumImage> albumImages = new List<AlbumImage>();

    /// <summary>
    /// Backing field for currAlbumImage; writing to it directly skips the sync into albumImages.
    /// </summary>
    public static AlbumImage _currAlbumImage;
    public static AlbumImage currAlbumImage {
        get {
            return _currAlbumImage;
        }
        set {
            // Setting a non-null image also replaces the entry with the same id in albumImages, so
            // other views reading that list see the updated object. If no entry matches, the list
            // is unchanged.
            _currAlbumImage = value;

            if (_currAlbumImage != null)
            {
                // ind starts at -1 and is incremented before each comparison, so on a match it
                // holds that element's index. For example, a match at the third item gives 2.
                int ind = -1;
                bool isFind = false;
                foreach (var item in albumImages)
                {
                    ind++;
                    if (item.id == _currAlbumImage.id)
                    {
                        isFind = true;
                        break;
                    }
                }
                if (isFind && ind >= 0)
                {
                    albumImages[ind] = _currAlbumImage;
                }
            }
        }
    }
    public Button btnClose;
    public Button btnCreatorAlbum;
    public InputField searchInput;
    public Button btnCloseSearch;
    public Button btnShopList;
    public Button btnCreatorAlbum_Zero;
    public UIMultiScroller uiScroller;
    private RectTransform rectUIScroller;

    public GameObject objIsZero;
    public GameObject objIsZero_Child;

    public void Awake()
    {
        rectUIScroller = uiScroller.transform as RectTransform;
        
        // Accounts of type 子账号 do not see the main create-album button.
        if (ConfigDataManger.Instance.GetUserType() == ConfigDataManger.UserType.子账号)
        {
            btnCreatorAlbum.gameObject.SetActive(false);
        }
        else
        {
            btnCreatorAlbum.gameObject.SetActive(true);
        }

        btnClose.onClick.AddListener(Close);
        // The search field and its clear button are wired only when they are assigned.
        if(searchInput != null)
        {
            searchInput.onEndEdit.AddListener(Search);
        }

        if(btnCloseSearch != null)
        {
            btnCloseSearch.onClick.AddListener(CloseSearch);
        }

        btnCreatorAlbum.onClick.AddListener(CreatorAlbum);
        btnCreatorAlbum_Zero.onClick.AddListener(CreatorAlbum);
        btnShopList.onClick.AddListener(ShopList);
        // Both local files are read here, before other views use the static lists.
        GetAlbumListData();
        GetAlbumShoppingList();
    }

    private void Search(string arg0)
    {
        // The clear-search button shows only while there is search text. The list is rebuilt from
        // the full albumDatas, so filtering always starts from every fetched album.
        btnCloseSearch.gameObject.SetActive(!string.IsNullOrEmpty(arg0));
        InitList(albumDatas);
    }

    void CloseSearch()
    {
        // Clears the text without firing onEndEdit, then runs Search once with an empty string to
        // restore the full list.
        searchInput.SetTextWithoutNotify("");
        Search("");
    }

    void Close()
    {
        // Static lists outlive the view, so they are emptied here; albumListData is filled again
        // only by GetAlbumListData.
        albumListData.Clear();
        albumImages.Clear();
        UIMgr.Instance.ShowTopHide(true);
        UIMgr.Instance.Close("AlbumView");
        
    }


    void ShopList()
    {
        UIMgr.Instance.Open("AlbumListingSummaryView");
    }

    public static void GetAlbumShoppingList()
    {
        // If the file content is null or empty, a fresh empty shopping list is used instead of
        // parsing.
        string json = CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(Config.ConfigInfo.AlbumShoppingListJson));
        if (string.IsNullOrEmpty(json))
        {
            shopData = new AlbumShoppingList();
        }
        else
        {
            shopData = JsonHelper.ConvertClass<AlbumShoppingList>(json);
        }
    }

    public static void GetAlbumListData()
    {
        string json = CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(Config.ConfigInfo.AlbumListingSummaryJson));
        if (string.IsNullOrEmpty(json))
        {
            albumListData = new List<AlbumListData>();
        }
        else
        {
            albumListData = JsonHelper.ConvertClass<List<AlbumListData>>(json);
        }
    }

    //删除记录
    public static void DeleteAlbumListData(AlbumListData data)
    {
        AlbumListData albumList = null;
        // Matches by id, so the argument need not be the same instance. The file is rewritten only
        // when a match was removed.
        foreach (var item in albumListData)
        {
            if (data.id == item.id)
            {
                albumList = item;
                break;
            }
        }

        if (albumList != null)
        {
            albumListData.Remove(albumList);
            SaveAlbumListingSummary();
        }
    }

    //添加记录
    public static void AddAlbumListData(AlbumListData data)
    {
        // A record with an existing id replaces that entry in place, and a new one goes to the
        // front, so the newest records come first. The file is saved in both cases.
        bool isHave = false;

        for (int i = 0; i < albumListData.Count; i++)
        {
            if (albumListData[i].id == data.id)
            {
                isHave = true;
                albumListData[i] = data;
                break;
            }
        }

        if (!isHave)
        {
            albumListData.Insert(0, data);
        }
        SaveAlbumListingSummary();
    }

    public static void SaveShoppingList()
    {
        string json = JsonHelper.ConvertJson(shopData);
        CommFun.CommFuns.SaveFile(CommFun.CommFuns.GetFileLoadOutPath(Config.ConfigInfo.AlbumShoppingListJson), json);
    }

    public static void SaveAlbumListingSummary()
    {
        string json = JsonHelper.ConvertJson(albumListData);
        CommFun.CommFuns.SaveFile(CommFun.CommFuns.GetFileLoadOutPath(Config.ConfigInfo.AlbumListingSummaryJson), json);
    }

    public override void OnOpen()
    {
        // Reset before the request, and the album list is fetched again on each open.
        ConfigDataManger.Instance.albumDatas = null;
        RefreshAlbum();
    }

    void RefreshAlbum()
    {
        ReqAlbum req = new ReqAlbum();
        // Only the first page, of up to 100 albums, is requested.
        req.start = 0;
        req.pagesize = 100;
        UIMgr.Instance.Open("LoadingView");
        APIRequest.Instance.APIRequestForJson<ReqAlbum, List<AlbumData>>("http://v2.api.shop.example/album/getAlbumList", req, (isOK, data) =>
        {
            UIMgr.Instance.Close("LoadingView");
            if (!isOK)
            {
                Debug.LogError("返回数据为空！");
                return;
            }
            
            // An empty result leaves albumDatas and the shown list as they were.
            if (data.Count > 0)
            {
                albumDatas = data;
                InitList(albumDatas);
            }
        },null,true);
    }

    void CreatorAlbum()
    {
        AlbumData data = new AlbumData();
        // The new album is sorted by its creation timestamp and gets a default name from language
        // entry 171.
        data.sort_id = CommFun.CommFuns.GetTimeStampForDateTime(System.DateTime.Now);
        data.name = MultilingualManage.Instance.GetLanguageValueForID("171");
        UIMgr.Instance.Open("LoadingView");
        APIRequest.Instance.APIRequestForJson<AlbumData, AlbumData>("http://v2.api.shop.example/album/saveAlbumItem", data, (isOK, data) =>
        {
            UIMgr.Instance.Close("LoadingView");
            if (isOK)
            {
                albumDatas.Insert(0,data);
                // With no search filter, a row is inserted at index 0 to match the new first
                // album. With a filter the list is rebuilt, because the new album may not match
                // the search.
                if (searchInput == null || string.IsNullOrEmpty(searchInput.text))
                {
                    uiScroller.AddItem(0);
                    SetIsZero(albumDatas.Count == 0);
                }
                else
                {
                    InitList(albumDatas);
                }
                uiScroller.scrollRect.horizontalNormalizedPosition = 1f;
            }

            // During a guide, the guide manager receives one trigger state on success and another
            // on failure.
            if (GuideManager.Instance != null && GuideManager.Instance.IsGuide)
            {


                if (isOK)
                {
                    GuideManager.Instance.SetTriggerState(1);
                }
                else
                {
                    GuideManager.Instance.SetTriggerState(-10000);
                }
            }

        },null,true);
    }

    public void SetIsZero(bool isZero)
    {
        // When there are no albums, 子账号 accounts see objIsZero_Child and all other accounts see
        // objIsZero. When albums exist, both panels are hidden.
        if (isZero)
        {
            if (ConfigDataManger.Instance.GetUserType() == ConfigDataManger.UserType.子账号)
            {
                objIsZero.gameObject.SetActive(false);
                objIsZero_Child.gameObject.SetActive(true);
            }
            else
            {
                objIsZero.gameObject.SetActive(true);
                objIsZero_Child.gameObject.SetActive(false);
            }

        }
        else {
            objIsZero.gameObject.SetActive(false);
            objIsZero_Child.gameObject.SetActive(false);
        }
    }

    public void DeleteAlbum(AlbumComItem albumItem)
    {
        // The data and the scroller row are removed together so indexes stay aligned.
        albumDatas.Remove(albumItem.currentAlbumData);
        uiScroller.DelItem(albumItem.uiScrollIndex);
        SetIsZero(albumDatas.Count == 0);
    }

    void FilterData(ref List<AlbumData> list)
    {
        // Empty search text leaves the list as it was passed. Otherwise string.Contains does an
        // ordinal, case-sensitive match, so the text "ring" matches "Spring" but not "RING".
        if(string.IsNullOrEmpty(searchInput.text))
        {
            return;
        }
        List<AlbumData> dataTemp = new List<AlbumData>();

        foreach (var item in list)
        {
            if (item.name.Contains(searchInput.text))
            {
                dataTemp.Add(item);
            }
        }
        // Assigning through ref replaces the caller's variable with the filtered copy, and
        // albumDatas itself is unchanged.
        list = dataTemp;
    }

    void InitList(List<AlbumData> list)
    {
        FilterData(ref list);

        // The row callback captures the filtered list, so index num refers to positions in the
        // filtered list.
        uiScroller.ACT_Add = (obj, num) =>
            {
                AlbumData datas = list[num];
                obj.GetComponent<AlbumComItem>().Init(datas);
            };
        uiScroller.Init(list.Count);
        SetIsZero(list.Count == 0);
    }
    public override void OnClose()
    {
    }
}
