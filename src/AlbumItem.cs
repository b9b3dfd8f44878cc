/*
 * One album card in the album list. It shows the album's name, cover and home checkbox, and lets
 * the user open, rename, re-cover, pin, show on the home page or delete the album. Each edit
 * changes currentAlbumData, saves it through the server, and redraws the card via RefreshAlbum
 * with the server's returned data. Start finds the parent AlbumView and wires the buttons; when
 * the user info marks a child account, the editing controls are disabled or hidden. The isSet flag
 * stops SetHome from saving while RefreshAlbum sets the toggle in code.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System;
using ZalreRen;
using UnityEngine.UI;
using UnityEngine.Networking;
using Newtonsoft.Json;
using BelraDor;
using Newtonsoft.Json.Linq;

public class AlbumItem : MonoBehaviour
{
    /// <summary>
    /// Null when the card is not under an AlbumView; Enter and ConfirmDelete check for this.
    /// </summary>
    private AlbumView albumView;

    public AlbumData currentAlbumData;

    public Button btnEnter;

    public RawImage image;

    public Text textName;

    public Button btnModify;


    public Button btnThumbnail;
 
    public Button btnDelete;

    /// <summary>
    /// 设置为置顶
    /// </summary>
    public Button btnTop;

    /// <summary>
    /// 首页相册复选框
    /// </summary>
    public Toggle togSetHome;

    AspectRatioFitter ratioFitter;

    /// <summary>
    /// The card's position in the parent scroller, passed to DelItem when the album is deleted.
    /// </summary>
    UIScrollIndex uiScrollIndex;

    /// <summary>
    /// True only while RefreshAlbum is writing the controls.
    /// </summary>
    private bool isSet=false;

    void Start()
    {
        albumView = GetComponentInParent<AlbumView>();
        ratioFitter = image.gameObject.AddMissingComponent<AspectRatioFitter>();
        uiScrollIndex = GetComponent<UIScrollIndex>();
        if (btnModify != null)
        {
            btnModify.onClick.AddListener(NameModify);
        }
        if (btnThumbnail != null)
        {
            btnThumbnail.onClick.AddListener(ThumbnailModify);
        }
        if (btnDelete != null)
        {
            btnDelete.onClick.AddListener(Delete);
        }
        if (btnEnter != null)
        {
            btnEnter.onClick.AddListener(Enter);
        }
        if (btnTop != null)
        {
            btnTop.onClick.AddListener(SetTop);
        }
        if (togSetHome != null)
        {
            togSetHome.onValueChanged.AddListener(SetHome);
        }

        // For a child account, renaming is disabled and the pin, delete and cover buttons are
        // hidden.
        if (ConfigDataManger.Instance.userInfoStatus.info.is_child)
        {
            btnModify.interactable = false;
            btnTop.gameObject.SetActive(false);
            btnDelete.gameObject.SetActive(false);
            btnThumbnail.gameObject.SetActive(false);
        }
        else
        {
            btnModify.interactable = true;
            btnTop.gameObject.SetActive(true);
            btnDelete.gameObject.SetActive(true);
            btnThumbnail.gameObject.SetActive(true);
        }
    }




    /// <summary>
    /// 首页相册复选框
    /// </summary>
    /// <param name="arg0"></param>
    private void SetHome(bool arg0)
    {
        //保存数据
        if (currentAlbumData!=null&&!isSet)
        {
            // The dashboard flag is taken from the toggle, and the thumbnail is cut to its file
            // name before saving. LoadingView stays open until the reply. On success, RefreshAlbum
            // sets the toggle under isSet, so it does not save a second time.
            currentAlbumData.dashboard = arg0;
            currentAlbumData.thumbnail = CommFun.CommFuns.GetFileNameForUrl(currentAlbumData.thumbnail);
            UIMgr.Instance.Open("LoadingView", false, null);
            APIRequest.Instance.APIRequestForJson<AlbumData, AlbumData>("http://v2.api.example/album/saveAlbumItem", currentAlbumData,
            (bool isOK, AlbumData data) =>
            {
                UIMgr.Instance.Close("LoadingView");
                if (isOK)
                {
                    UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                    {
                        obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("20"));
                    });
                    RefreshAlbum(data);
                }
            }, null, true);
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="_albumData"></param>
    public void Init(AlbumData _albumData)
    {
        RefreshAlbum(_albumData);
    }

    /// <summary>
    /// 置顶
    /// </summary>
    private void SetTop()
    {
        if (currentAlbumData!=null)
        {
            // The sort id becomes the current time stamp and is sent before the reply. On success
            // the album moves to index 0 of albumView.albumDatas and the scroller adds item 0.
            currentAlbumData.sort_id = CommFun.CommFuns.GetTimeStampForDateTime(DateTime.Now);
            UIMgr.Instance.Open("LoadingView", false, null);
            APIRequest.Instance.APIRequestForJsonNotReturn<AlbumData>("http://v2.api.example/Album/updateSortId", currentAlbumData, (bool isOK) =>
            {
                UIMgr.Instance.Close("LoadingView");
                if (isOK)
                {
                    albumView.albumDatas.Remove(currentAlbumData);
                    albumView.albumDatas.Insert(0, currentAlbumData);
                    albumView.uiScroller.AddItem(0);
                }
            }, null);
        }
    }

    /// <summary>
    /// 进入相册
    /// </summary>
    private void Enter()
    {
        // With a parent list, the thumbnail view gets the full album list and a callback that
        // redraws this card. Without one, it gets only the album.
        if (albumView != null)
        {
            UIMgr.Instance.Open("AlbumThumbnailView", false, (obj) => {
                obj.GetComponent<AlbumThumbnailView>().Init(currentAlbumData, albumView.albumDatas, (AlbumData albumData) =>
                {
                    RefreshAlbum(albumData);
                });
            });
        }
        else
        {
            UIMgr.Instance.Open("AlbumThumbnailView", false, (obj) => {
                obj.GetComponent<AlbumThumbnailView>().Init(currentAlbumData,null,null);
            });
        }
 
    }


    /// <summary>
    /// 刷新相册
    /// </summary>
    /// <param name="_albumData"></param>
    public void RefreshAlbum(AlbumData _albumData)
    {
        // isSet stays true across the update, so setting togSetHome.isOn does not trigger a save.
        isSet = true;
        currentAlbumData = _albumData;

        textName.text = currentAlbumData.name;

        if (togSetHome!=null)
        {
            togSetHome.isOn = _albumData.dashboard;
        }

        var itemLoading = image.gameObject.AddMissingComponent<ImageLoadVisible>();
        // The cover loads from its local cache path or its URL.
        itemLoading.Add(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetCachePath(_albumData.thumbnail)), CommFun.CommFuns.GetUrlForFileName(_albumData.thumbnail), null, true, false, false);

        isSet = false;

    }



    /// <summary>
    /// 删除
    /// </summary>
    private void Delete()
    {
        UIMgr.Instance.Open("AffirmFrameView", false, (obj) => {
            obj.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("28"), (bool isTrue) => {
                if (isTrue)
                {
                    ConfirmDelete();
                }
            });
        });
    }

    /// <summary>
    /// 确认删除
    /// </summary>
    private void ConfirmDelete()
    {
        // On success, the album is removed from the parent list and from the scroller, and the
        // empty state is shown once the count reaches 0.
        APIRequest.Instance.APIRequestForJson<AlbumData, RemoveRetData>("http://v2.api.example/album/removeAlbumItem", currentAlbumData, (bool isOK,RemoveRetData data) =>
         {
             if (isOK)
             {
                 UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                 {
                     obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("47"));
                 });
                 if (albumView != null)
                 {
                     albumView.albumDatas.Remove(currentAlbumData);
                     albumView.uiScroller.DelItem(uiScrollIndex);
                     albumView.SetIsZero(albumView.albumDatas.Count == 0);
                 }
             }
         }, null, true);
    }

    /// <summary>
    /// 修改相册背景图
    /// </summary>
    private void ThumbnailModify()
    {
        SDKCall.instance.CallPhoto(delegate (Texture2D tex)
        {
            if (tex == null)
            {
                return;
            }
            // The longest side is capped at 512 and the aspect ratio kept. For example, 1024×768
            // becomes 512×384 and 600×1200 becomes 256×512. Smaller images are sent unscaled.
            if (tex.width > 512 || tex.height > 512)
            {
                var newSize = Vector2.zero;
                if (tex.width > tex.height)
                {
                    newSize = new Vector2(512, (512f / tex.width) * tex.height);
                }
                else
                {
                    newSize = new Vector2((512f / tex.height) * tex.width, 512);
                }
                TextureScale.BilinearScaleTexture(ref tex, Mathf.RoundToInt(newSize.x), Mathf.RoundToInt(newSize.y));
            }

            // The PNG goes up as form field "file". The URL the upload returns becomes the
            // thumbnail, and then the album is saved and the card redrawn.
            var tempData = tex.EncodeToPNG();

            List<IMultipartFormSection> formData = new List<IMultipartFormSection>();
            formData.Add(new MultipartFormFileSection("file", tempData, "192X192.png", "image/png"));
            UIMgr.Instance.Open("LoadingView", false, null);
            APIRequest.Instance.FileUpload(formData, (FileData request) =>
            {
                currentAlbumData.thumbnail = request.url;
                APIRequest.Instance.APIRequestForJson<AlbumData, AlbumData>("http://v2.api.example/album/saveAlbumItem", currentAlbumData,
                (bool isOK, AlbumData data) =>
                {
                    UIMgr.Instance.Close("LoadingView");
                    if (isOK)
                    {
                        RefreshAlbum(data);
                    }
                }, null, true);

            });
        }, true);
    }

    /// <summary>
    /// 更改相册名称
    /// </summary>
    private void NameModify()
    {

        UIMgr.Instance.Open("AmangInfoView", gameObject, (obj)=> {

            obj.GetComponent<AmangInfoView>().SetInit((string info) => {

                // An empty name is ignored. The current name is passed to the dialog as its
                // starting text, and on success Init redraws the card from the reply.
                if (!string.IsNullOrEmpty(info))
                {
                    currentAlbumData.name = info;
                    currentAlbumData.thumbnail = CommFun.CommFuns.GetFileNameForUrl(currentAlbumData.thumbnail);
                    UIMgr.Instance.Open("LoadingView", false, null);
                    APIRequest.Instance.APIRequestForJson<AlbumData, AlbumData>("http://v2.api.example/album/saveAlbumItem", currentAlbumData,
                    (bool isOK, AlbumData data) =>
                    {
                        UIMgr.Instance.Close("LoadingView");
                        if (isOK)
                        {
                            UIMgr.Instance.Open("HintInfoView", false, (obj1) =>
                            {
                                obj1.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("20"));
                            });
                            Init(data);
                        }
                    }, null, true);
                }
            },currentAlbumData.name);

        });
    }


}
