/*
 * Edits the label markers on one album image. Init shows the image, either from a passed texture
 * or by loading its URL, sets its aspect ratio and creates an editable AlbumPointCtl per label.
 * Save collects each marker's LabelData and sends the image record with those labels to the
 * server, closing on success. Close hands currAlbumImage to the caller's callback.
 */
using CommFun;
using BelraDor;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class AlbumSetLableView : UIBase
{
    public Button btnClose;
    public Button btnSave;
    public RawImage image;

    /// <summary>
    /// Set from the texture in Init so the image rect keeps the picture's aspect ratio.
    /// </summary>
    AspectRatioFitter arf;

    AlbumImage currAlbumImage;

    System.Action<AlbumImage> CallBack;

    public AlbumPointCtl albumPointCtl;

    public void Awake()
    {
        arf = image.GetComponent<AspectRatioFitter>();
        btnClose.onClick.AddListener(Close);
        btnSave.onClick.AddListener(Save);
        albumPointCtl.gameObject.SetActive(false);
    }

    void Save()
    {
        ReqAlbumImage reqAlbumImage = new ReqAlbumImage();
        reqAlbumImage.id = currAlbumImage.id;
        reqAlbumImage.albumId = currAlbumImage.album_id;
        reqAlbumImage.title = currAlbumImage.title;
        // URL fields are sent as bare file names from CommFuns.GetFileNameForUrl.
        reqAlbumImage.thumbnail = CommFuns.GetFileNameForUrl(currAlbumImage.thumbnail);
        reqAlbumImage.url = CommFuns.GetFileNameForUrl(currAlbumImage.url);
        reqAlbumImage.remark = currAlbumImage.remark;
        reqAlbumImage.materialId = currAlbumImage.GetMaterial();

        List<LabelData> labelDatas = new List<LabelData>();
        foreach (AlbumPointCtl albumPoint in albumPoints)
        {
            labelDatas.Add(albumPoint.GetLabelData());
        }
        // The labels are set on currAlbumImage before the request, so they remain on that object
        // even if saving fails.
        currAlbumImage.SetLabels(labelDatas);
        reqAlbumImage.labels = currAlbumImage.labels;

        UIMgr.Instance.Open("LoadingView");
        APIRequest.Instance.APIRequestForJson<ReqAlbumImage, AlbumImage>("http://v2.api.albumcloud.example/album/saveImageItem", reqAlbumImage, (isOK, data) =>
        {
            UIMgr.Instance.Close("LoadingView");
            if (isOK)
            {
                PopupWindowManage.Instance.HintInfoWindow("9");
                // The server's record replaces the local one and is what Close passes back.
                currAlbumImage = data;
                Close();
            }
        });
    }

    /// <summary>
    /// Also reached from the close button, which passes back the image as it stands without saving.
    /// </summary>
    void Close()
    {
        CallBack?.Invoke(currAlbumImage);
        UIMgr.Instance.Close("AlbumSetLableView");
    }

    List<LabelData> lableDatas = new List<LabelData>();

    List<AlbumPointCtl> albumPoints = new List<AlbumPointCtl>();

    public void Init(Texture2D texture, AlbumImage albumImage, System.Action<AlbumImage> _CallBack)
    {
        currAlbumImage = albumImage;
        CallBack = _CallBack;
        if (texture != null)
        {
            image.texture = texture;
            arf.aspectRatio = texture.width * 1f / texture.height;
            // Markers are created only once a texture is present, in both branches.
            InitPoints(albumImage.GetLabels());
        }
        else
        {
            UITools.AddMissingComponent<ImageLoadVisible>(image.gameObject).Add(CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(currAlbumImage.url)), CommFuns.GetUrlForFileName(currAlbumImage.url), (tex) =>
            {
                image.texture = tex;
                arf.aspectRatio = tex.width * 1f / tex.height;
                InitPoints(albumImage.GetLabels());
            });
        }
    }

    /// <summary>
    /// Destroys the existing markers, then clones the hidden template once per label in edit mode.
    /// </summary>
    public void InitPoints(List<LabelData> list)
    {
        UITools.DestroyList(ref albumPoints);
        foreach (LabelData data in list)
        {
            AlbumPointCtl albumPoint = GameObject.Instantiate(albumPointCtl, albumPointCtl.transform.parent).GetComponent<AlbumPointCtl>();
            albumPoint.Init(data, true);
            albumPoint.gameObject.SetActive(true);
            albumPoints.Add(albumPoint);
        }
    }
}
