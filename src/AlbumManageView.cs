/*
 * Manages one album's images in a grid. It loads the image list from the server into
 * AlbumView.albumImages and builds one AlbumManageItem clone per image, narrowed by the search
 * text. It also lets the user rename the album, change its cover, add photos and reorder items by
 * dragging. AlbumView.albumImages and AlbumView.currAlbumData are the shared state these paths
 * read and update, and InitRefresh needs currAlbumData set before Init is called. Server calls go
 * through APIRequest, and local state changes only inside their success callbacks.
 */
using BelraDor;
using System.Collections.Generic;
using System;
using System.Linq;
using ZalreRen;
using UnityEngine;
using UnityEngine.UI;
using CommFun;
using UnityEngine.Networking;

public class AlbumManageView : UIBase
{
    public Button btnClose;
    public InputField searchInput;
    public Button btnCloseSearch;
    public Button btnPreview;
    public ScrollRect scrollRect;
    public GridLayoutGroup layoutGroup;
    /// <summary>
    /// Template item, hidden in Awake; every grid entry is a clone placed under the same parent.
    /// </summary>
    public AlbumManageItem manageItem;
    /// <summary>
    /// Clones now on screen: InitList rebuilds them, AddAlbumImage appends one and DeleteAlbum
    /// removes one.
    /// </summary>
    public List<AlbumManageItem> listManageItems = new List<AlbumManageItem>();

    /// <summary>
    /// Overlay shown only while drag-reorder mode is on.
    /// </summary>
    public RectTransform rectMask;

    public Button btnCancelEdit;
    public Button btnSaveEdit;

    public Button btnCreatorImage;

    public UIMultiScroller uiScroller;

    public RawImage rawCover;

    /// <summary>
    /// Taken from rawCover in Awake, so tapping the cover image itself starts the cover change.
    /// </summary>
    Button btnCover;

    public InputField inputName;
    public Button btnSave;

    /// <summary>
    /// btnPreview, searchInput and btnCloseSearch are optional and wired only when assigned; every
    /// other referenced component is used directly.
    /// </summary>
    void Awake()
    {
        btnClose.onClick.AddListener(Close);
        if (btnPreview != null)
        {
            btnPreview.onClick.AddListener(Preview);
        }
        if (searchInput != null)
        {
            searchInput.onEndEdit.AddListener(Search);
        }
        if (btnCloseSearch != null)
        {
            btnCloseSearch.onClick.AddListener(CloseSearch);
        }
        btnSave.onClick.AddListener(Save);
        inputName.onEndEdit.AddListener(SetName);

        btnCreatorImage.onClick.AddListener(CreatorImage);

        btnCover = rawCover.GetComponent<Button>();
        btnCover.onClick.AddListener(SetCover);

        // Hide the template so only clones appear, and start with edit mode off.
        manageItem.gameObject.SetActive(false);
        rectMask.gameObject.SetActive(false);

        btnCancelEdit.onClick.AddListener(CancelEdit);
        btnSaveEdit.onClick.AddListener(SaveEdit);
    }

    void Preview()
    {
        UIMgr.Instance.HideAllPage();
        UIMgr.Instance.Open("AlbumImageView", false, (obj) =>
        {
            obj.GetComponent<AlbumImageView>().Init(() =>
            {
            });
        });
    }

    /// <summary>
    /// Runs when editing ends. It shows the clear button only when there is text, then rebuilds the
    /// list, which FilterData narrows by searchInput.text.
    /// </summary>
    void Search(string arg0)
    {
        if (btnCloseSearch != null)
        {
            btnCloseSearch.gameObject.SetActive(!string.IsNullOrEmpty(arg0));
        }
        InitList();
    }

    void CloseSearch()
    {
        // Clears the text without firing onEndEdit, then calls Search directly so the list
        // rebuilds once.
        searchInput.SetTextWithoutNotify("");
        Search("");
    }

    /// <summary>
    /// Enters drag-reorder mode, but not for the 子账号 user type or while a search is active. With a
    /// search active, listManageItems holds only the matches, and SaveEdit would send only those.
    /// </summary>
    public void OnLongPress()
    {
        if (ConfigDataManger.Instance.GetUserType() == ConfigDataManger.UserType.子账号)
        {
            return;
        }
        if (!string.IsNullOrEmpty(searchInput.text))
        {
            return;
        }
        DragEdit(true);
    }

    /// <summary>
    /// Orders listManageItems by current sibling index, which is the order left by dragging. It
    /// then gives each image a descending sort_id starting from the current timestamp; for example,
    /// three items saved at timestamp T get T, T-1 and T-2. AlbumView.albumImages is replaced and
    /// edit mode left only when the server accepts; otherwise the dragged order stays on screen.
    /// </summary>
    void SaveEdit()
    {
        listManageItems.Sort((x, y) => { return x.thisTran.GetSiblingIndex() - y.thisTran.GetSiblingIndex(); });
        List<AlbumImage> albumImages = new List<AlbumImage>();
        int sortId = CommFuns.GetTimeStampForDateTime(System.DateTime.Now) + albumImages.Count;

        foreach (AlbumManageItem albumManageItem in listManageItems)
        {
            albumManageItem.currentAlbumImage.sort_id = sortId;
            albumImages.Add(albumManageItem.currentAlbumImage);
            sortId--;
        }
        APIRequest.Instance.APIRequestForJsonNotReturn("http://v2.api.albumcloud.example/Album/batchUpdateImageSortId", albumImages, (isOK) =>
        {
            if (isOK)
            {
                PopupWindowManage.Instance.HintInfoWindow("20");
                AlbumView.albumImages = albumImages;
                DragEdit(false);
            }
        }, null);
    }

    /// <summary>
    /// Moving each clone to the end, in list order, puts the transforms back into the order of
    /// listManageItems and undoes the dragging before the layout is rebuilt.
    /// </summary>
    void CancelEdit()
    {
        foreach (AlbumManageItem albumManageItem in listManageItems)
        {
            albumManageItem.thisTran.SetAsLastSibling();
        }
        UpdateList();
        DragEdit(false);
    }

    /// <summary>
    /// Switches the mask and every item's own drag state together.
    /// </summary>
    void DragEdit(bool isOK)
    {
        rectMask.gameObject.SetActive(isOK);
        foreach (AlbumManageItem albumManageItem in listManageItems)
        {
            albumManageItem.DragEdit(isOK);
        }
    }

    /// <summary>
    /// Picks a photo, shrinks it to at most 512 on its longer side, uploads it as PNG, then saves
    /// the current album with the uploaded URL as its thumbnail.
    /// </summary>
    void SetCover()
    {
        SDKCall.instance.CallPhoto((tex) =>
        {
            if (tex == null)
            {
                return;
            }

            if (tex.width > 512 || tex.height > 512)
            {
                Vector2 size = Vector2.zero;
                if (tex.width > tex.height)
                {
                    // Keeps the aspect ratio: 1024x768 becomes 512x384, and 600x900 becomes 341.33
                    // (rounded to 341) by 512.
                    size = new Vector2(512, 512f / tex.width * tex.height);
                }
                else
                {
                    size = new Vector2(512f / tex.height * tex.width, 512);
                }
                TextureScale.BilinearScaleTexture(ref tex, Mathf.RoundToInt(size.x), Mathf.RoundToInt(size.y));
            }

            byte[] bytes = tex.EncodeToPNG();
            List<IMultipartFormSection> multipartFormSections = new List<IMultipartFormSection>();
            multipartFormSections.Add(new MultipartFormFileSection("file", bytes, "192X192.png", "image/png"));

            UIMgr.Instance.Open("LoadingView");
            APIRequest.Instance.FileUpload(multipartFormSections, (request) =>
            {
                // Works on a deep copy so AlbumView.currAlbumData changes only after the server
                // confirms; it is then replaced by the returned data before the cover reloads.
                AlbumData albumData = CommFuns.DeepCopy(AlbumView.currAlbumData);
                albumData.thumbnail = request.url;
                APIRequest.Instance.APIRequestForJson<AlbumData, AlbumData>("http://v2.api.albumcloud.example/album/saveAlbumItem", albumData, (isOK, data) =>
                {
                    UIMgr.Instance.Close("LoadingView");
                    if (isOK)
                    {
                        PopupWindowManage.Instance.HintInfoWindow("9");
                        AlbumView.currAlbumData = data;
                        RefreshAlbumData();
                    }
                });
            });
        });
    }

    /// <summary>
    /// Adds a photo in four chained steps, each run in the previous step's callback. First it picks
    /// the photo, then uploads it capped at 2048 on its longer side. Next it uploads a copy capped
    /// at 512 as the thumbnail, and only after both uploads return does it save the image record.
    /// </summary>
    void CreatorImage()
    {
        SDKCall.instance.CallPhoto((tex) =>
        {
            if (tex == null)
            {
                // A cancelled pick sets guide trigger state -10000, the same value used when the
                // save fails.
                if (GuideManager.Instance != null)
                {
                    GuideManager.Instance.SetTriggerState(-10000);
                }
                return;
            }

            if (tex.width > 2048 || tex.height > 2048)
            {
                Vector2 size = CommFuns.GetSizeForRatio(new Vector2(tex.width, tex.height), 2048);
                TextureScale.BilinearScaleTexture(ref tex, Mathf.RoundToInt(size.x), Mathf.RoundToInt(size.y));
            }

            byte[] bytes = tex.EncodeToPNG();
            List<IMultipartFormSection> multipartFormSections = new List<IMultipartFormSection>();
            multipartFormSections.Add(new MultipartFormFileSection("file", bytes, "192X192.png", "image/png"));

            ReqAlbumImage albumImage = new ReqAlbumImage();
            // The title comes from the picked file's name and is cut to 20 characters; it stays
            // unset when SDKCall.fileURL is empty.
            if (!string.IsNullOrEmpty(SDKCall.fileURL))
            {
                albumImage.title = CommFuns.GetStringToCharToNum(CommFuns.GetFileNameForUrl(SDKCall.fileURL), new char[] { '.' }, 0);
                if (albumImage.title.Length > 20)
                {
                    albumImage.title = albumImage.title.Substring(0, 20);
                }
            }
            albumImage.albumId = AlbumView.currAlbumData.id;

            UIMgr.Instance.Open("LoadingView");
            APIRequest.Instance.FileUpload(multipartFormSections, (request) =>
            {
                albumImage.url = request.url;

                // tex is already capped at 2048 here, so this second scaling runs only when it
                // still exceeds 512.
                if (tex.width > 512 || tex.height > 512)
                {
                    Vector2 size = CommFuns.GetSizeForRatio(new Vector2(tex.width, tex.height), 512);
                    TextureScale.BilinearScaleTexture(ref tex, Mathf.RoundToInt(size.x), Mathf.RoundToInt(size.y));
                }

                byte[] bytes1 = tex.EncodeToPNG();
                List<IMultipartFormSection> multipartFormSections1 = new List<IMultipartFormSection>();
                multipartFormSections1.Add(new MultipartFormFileSection("file", bytes1, "192X192.png", "image/png"));
                APIRequest.Instance.FileUpload(multipartFormSections1, (request1) =>
                {
                    albumImage.thumbnail = request1.url;
                    APIRequest.Instance.APIRequestForJson<ReqAlbumImage, AlbumImage>("http://v2.api.albumcloud.example/album/saveImageItem", albumImage, (isOK, data) =>
                    {
                        // The loading view closes whether or not the save succeeded.
                        UIMgr.Instance.Close("LoadingView");
                        if (isOK)
                        {
                            PopupWindowManage.Instance.HintInfoWindow("9");
                            // Appends to the shared list and to the grid without a rebuild, so the
                            // current search filter is not applied to the new item.
                            AlbumView.albumImages.Add(data);
                            AddAlbumImage(data);
                        }

                        // The guide is updated only while one is running: state 1 on success,
                        // -10000 on failure.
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
                    });
                });
            });
        });
    }

    /// <summary>
    /// Does nothing without a current album; on success it replaces AlbumView.albumImages with the
    /// server list and rebuilds the grid.
    /// </summary>
    public void RequestAlbumImage()
    {
        if (AlbumView.currAlbumData == null)
        {
            return;
        }
        ReqAlbum reqAlbum = new ReqAlbum();
        reqAlbum.albumId = AlbumView.currAlbumData.id;
        APIRequest.Instance.APIRequestForJson<ReqAlbum, List<AlbumImage>>("http://v2.api.albumcloud.example/album/getAlbumImageList", reqAlbum, (isOK, data) =>
        {
            if (isOK)
            {
                AlbumView.albumImages = data;
                InitList();
            }
        });
    }

    /// <summary>
    /// Invoked by Close, both from the close button and after a successful rename.
    /// </summary>
    public System.Action callBack;

    public void Init(System.Action _callBack = null)
    {
        callBack = _callBack;
        InitRefresh();
    }

    /// <summary>
    /// Invoking onEndEdit with the current name runs SetName, which disables the save button
    /// because the name is unchanged.
    /// </summary>
    public void InitRefresh()
    {
        inputName.text = AlbumView.currAlbumData.name;
        inputName.onEndEdit.Invoke(AlbumView.currAlbumData.name);
        RefreshAlbumData();
        RequestAlbumImage();
    }

    /// <summary>
    /// Only lays out the existing clones again; it does not reread AlbumView.albumImages.
    /// </summary>
    public void UpdateList()
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(scrollRect.content);
    }

    /// <summary>
    /// Replaces only the caller's reference with a new list of images whose titles contain the
    /// search text, using case-sensitive ordinal matching. AlbumView.albumImages itself is left
    /// unchanged.
    /// </summary>
    void FilterData(ref List<AlbumImage> list)
    {
        if (searchInput == null || string.IsNullOrEmpty(searchInput.text))
        {
            return;
        }
        List<AlbumImage> _list = new List<AlbumImage>();
        foreach (AlbumImage albumImage in list)
        {
            if (albumImage.title.Contains(searchInput.text))
            {
                _list.Add(albumImage);
            }
        }
        list = _list;
    }

    /// <summary>
    /// Destroys every current clone, then creates one per remaining image in list order. It forces
    /// a layout pass so the content size is updated in the same frame.
    /// </summary>
    public void InitList()
    {
        List<AlbumImage> list = AlbumView.albumImages;
        FilterData(ref list);
        UITools.DestroyList(ref listManageItems);
        foreach (AlbumImage albumIamge in list)
        {
            AlbumManageItem item = GameObject.Instantiate(manageItem.gameObject, manageItem.transform.parent).GetComponent<AlbumManageItem>();
            item.Init(albumIamge);
            item.gameObject.SetActive(true);
            listManageItems.Add(item);
        }
        LayoutRebuilder.ForceRebuildLayoutImmediate(scrollRect.content);
    }

    public void AddAlbumImage(AlbumImage albumIamge)
    {
        AlbumManageItem item = GameObject.Instantiate(manageItem.gameObject, manageItem.transform.parent).GetComponent<AlbumManageItem>();
        item.Init(albumIamge);
        item.gameObject.SetActive(true);
        listManageItems.Add(item);
        LayoutRebuilder.ForceRebuildLayoutImmediate(scrollRect.content);
    }

    /// <summary>
    /// Removes the image from AlbumView.albumImages and the grid, closing the item's menu first.
    /// DestroyImmediate removes the object at once, so the following layout rebuild no longer
    /// counts it.
    /// </summary>
    public void DeleteAlbum(AlbumManageItem item)
    {
        item.CloseFunList();
        AlbumView.albumImages.Remove(item.currentAlbumImage);
        listManageItems.Remove(item);
        GameObject.DestroyImmediate(item.gameObject);
        UpdateList();
    }

    /// <summary>
    /// Loads the cover through an ImageLoadVisible, added on first use, with a cache path and a
    /// download URL both derived from the thumbnail value.
    /// </summary>
    public void RefreshAlbumData()
    {
        UITools.AddMissingComponent<ImageLoadVisible>(rawCover.gameObject).Add(CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(AlbumView.currAlbumData.thumbnail)), CommFuns.GetUrlForFileName(AlbumView.currAlbumData.thumbnail));
    }

    /// <summary>
    /// Save stays disabled for an empty name or one equal to the current album name.
    /// </summary>
    void SetName(string arg0)
    {
        if (string.IsNullOrEmpty(arg0) || arg0 == AlbumView.currAlbumData.name)
        {
            btnSave.interactable = false;
            return;
        }
        btnSave.interactable = true;
    }

    /// <summary>
    /// Sends a deep copy with the new name and with the thumbnail reduced to a file name by
    /// CommFuns.GetFileNameForUrl. On success the copy becomes AlbumView.currAlbumData and the view
    /// closes.
    /// </summary>
    void Save()
    {
        if (string.IsNullOrEmpty(inputName.text))
        {
            return;
        }
        AlbumData _albumData = CommFuns.DeepCopy(AlbumView.currAlbumData);
        _albumData.name = inputName.text;
        _albumData.thumbnail = CommFuns.GetFileNameForUrl(_albumData.thumbnail);

        UIMgr.Instance.Open("LoadingView");
        APIRequest.Instance.APIRequestForJson<AlbumData, AlbumData>("http://v2.api.albumcloud.example/album/saveAlbumItem", _albumData, (isOK, data) =>
        {
            UIMgr.Instance.Close("LoadingView");
            if (isOK)
            {
                PopupWindowManage.Instance.HintInfoWindow("20");
                AlbumView.currAlbumData = _albumData;
                Close();
            }
        });
    }

    /// <summary>
    /// Runs the caller's callback before restoring the hidden pages and closing this view.
    /// </summary>
    void Close()
    {
        callBack?.Invoke();
        UIMgr.Instance.ShowTopHide(true);
        UIMgr.Instance.Close("AlbumManageView");
    }

    public override void OnOpen()
    {
    }

    public override void OnClose()
    {
    }
}
