/*
 * Lists the images of one album in a UIMultiScroller and lets the user add a photo to it. Init
 * fetches the album's image list from the server and binds it to the scroller. Adding a photo
 * uploads a full-size PNG, then a smaller thumbnail PNG, then saves both URLs as a new image item.
 * The scroller reads albumImages by index, so additions and DeleteAlbum change the list and the
 * scroller together. Closing passes the current album to the callback given to Init.
 */
using System.Collections.Generic;
using ZalreRen;
using BelraDor;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System;

public class AlbumThumbnailView : UIBase
{
    public Text titleName;
    public Button btnClose;
    public Button btnCreatorImage;
    public UIMultiScroller uiScroller;
    public AlbumData currentAlbumData;
    public List<AlbumData> albumDatas;
    public Action<AlbumData> callBack;
    public RectTransform rectNumZero;
    public List<AlbumImage> albumImages = new List<AlbumImage>();
    public override void OnOpen()
    {
        btnClose.onClick.AddListener(Close);
        btnCreatorImage.onClick.AddListener(CreatorImage);

    }

    public void Init(AlbumData albumData,List<AlbumData> _albumDatas = null, Action<AlbumData> _callBack = null)
    {
        // A null album leaves every field and the shown list unchanged.
        if (albumData == null)
        {
            return;
        }
        callBack = _callBack;
        albumDatas = _albumDatas;
        currentAlbumData = albumData;
        titleName.text = currentAlbumData.name;
        ReqAlbum req = new ReqAlbum();
        req.albumId = currentAlbumData.id;

        APIRequest.Instance.APIRequestForJson<ReqAlbum, List<AlbumImage>>("http://v2.api.shop.example/album/getAlbumImageList", req, (isOK, data) =>
        {
            if (isOK)
            {
                // On failure the previously shown list stays as it was.
                albumImages = data;
                InitList(albumImages);
            }
        },null,true);
    }

    void CreatorImage()
    {
        SDKCall.instance.CallPhoto((tex) =>
        {
            if (tex == null)
            {
                return;
            }

            //原图
            byte[] bytes;

            // A texture is scaled down only when it is wider or taller than 2048, with
            // GetSizeForRatio giving the target size. The texture is replaced through ref, so
            // later steps see the scaled copy.
            if (tex.width > 2048 || tex.height > 2048)
            {
                Vector2 size = CommFun.CommFuns.GetSizeForRatio(new Vector2(tex.width, tex.height), 2048);
                TextureScale.BilinearScaleTexture(ref tex, Mathf.RoundToInt(size.x), Mathf.RoundToInt(size.y));
            }

            bytes = tex.EncodeToPNG();

            List<IMultipartFormSection> formData = new List<IMultipartFormSection>();
            formData.Add(new MultipartFormFileSection("file", bytes, "192X192.png", "image/png"));

            ReqAlbumImage req = new ReqAlbumImage();
            req.albumId = currentAlbumData.id;

            UIMgr.Instance.Open("LoadingView");

            APIRequest.Instance.FileUpload(formData, request =>
            {
                // The first upload's URL becomes the full image. The thumbnail is scaled from the
                // already reduced texture, and only when one side exceeds 512.
                req.url = request.url;

                //缩略图
                if (tex.width > 512 || tex.height > 512)
                {
                    Vector2 size = CommFun.CommFuns.GetSizeForRatio(new Vector2(tex.width, tex.height), 512);
                    TextureScale.BilinearScaleTexture(ref tex, Mathf.RoundToInt(size.x), Mathf.RoundToInt(size.y));
                }
                bytes = tex.EncodeToPNG();

                formData = new List<IMultipartFormSection>();
                formData.Add(new MultipartFormFileSection("file", bytes, "192X192.png", "image/png"));

                APIRequest.Instance.FileUpload(formData, request1 =>
                {
                    req.thumbnail = request1.url;

                    // The save request runs only after both uploads return, so it carries both
                    // URLs.
                    APIRequest.Instance.APIRequestForJson<ReqAlbumImage, AlbumImage>("http://v2.api.shop.example/album/saveImageItem", req, (isOK, data) =>
                    {
                        // The loading view closes and the hint shows on success and failure alike.
                        UIMgr.Instance.Close("LoadingView");
                        PopupWindowManage.Instance.HintInfoWindow("20");
                        if (isOK)
                        {
                            albumImages.Add(data);
                            // Appends one row at the end instead of rebuilding the list, then
                            // scrolls fully right to show it.
                            uiScroller.AddItem(uiScroller.DataCount);
                            uiScroller.scrollRect.horizontalNormalizedPosition = 1f;
                            rectNumZero.gameObject.SetActive(albumImages.Count == 0);
                        }

                    }
                    ,null,true);

                });
            });

        },true);
    }

    public void DeleteAlbum(AlbumImageItem item)
    {
        // Removes the data and the scroller row together so the indexes passed to ACT_Add stay
        // aligned with albumImages.
        albumImages.Remove(item.currentAlbumImage);
        UIMultiScrollIndex uIMultiScrollIndex = item.GetComponent<UIMultiScrollIndex>();
        uiScroller.DelItem(uIMultiScrollIndex);
        rectNumZero.gameObject.SetActive(albumImages.Count == 0);
    }

    void InitList(List<AlbumImage> list)
    {
        // The scroller calls ACT_Add with a row object and its index, and that index reads from
        // the list passed here.
        uiScroller.ACT_Add = (obj, num) =>
        {
            AlbumImage imageData = list[num];
            obj.GetComponent<AlbumImageItem>().Init(imageData);
        };
        rectNumZero.gameObject.SetActive(list.Count == 0);
        uiScroller.Init(list.Count);
    }

    void Close()
    {
        UIMgr.Instance.Close("AlbumThumbnailView");
        // The callback runs after the close request and receives the album that Init set.
        if (callBack != null)
        {
            callBack(currentAlbumData);
        }
    }

    public override void OnClose()
    {
    }
}
