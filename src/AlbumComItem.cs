/*
 * Drives one album tile in a scrolling album list: Init fills it from an AlbumData record, and its
 * buttons open a drop-down function panel whose actions (full view, rename, pin to top, replace
 * cover, album settings, delete) each close the panel and then act. Rename, pin, cover and delete
 * send currentAlbumData to the server and update the tile or the parent AlbumView's list only when
 * the request succeeds. Full view and settings hand the record to other views through the static
 * AlbumView.currAlbumData, and re-read it in their close callbacks, so those views may replace it.
 * Start hides the panel and shows its open button unless the user type is 子账号.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 相册组
/// </summary>
public class AlbumComItem : MonoBehaviour {
    /// <summary>
    /// 相册图
    /// </summary>
    public RawImage image;
    public Button btnFull;
    /// <summary>
    /// 功能栏
    /// </summary>
    public RectTransform rectFunList;
    /// <summary>
    /// 打开功能栏
    /// </summary>
    public Button btnOpenFunList;
    /// <summary>
    /// 关闭功能栏
    /// </summary>
    public Button btnCloseFunList;
    /// <summary>
    /// 预览
    /// </summary>
    public Button btnPreview;
    /// <summary>
    /// 置顶
    /// </summary>
    public Button btnUp;
    /// <summary>
    /// 相册设置
    /// </summary>
    public Button btnAlbumManagement;
    /// <summary>
    /// 编辑相册图
    /// </summary>
    public Button btnEdit;
    /// <summary>
    /// 修改名称
    /// </summary>
    public Button btnAmendName;
    /// <summary>
    /// 删除相册
    /// </summary>
    public Button btnDelete;
    /// <summary>
    /// 相册名
    /// </summary>
    public Text textName;
    /// <summary>
    /// 滚动索引方块
    /// </summary>
    public UIMultiScrollIndex uiScrollIndex;

    /// <summary>
    /// Found lazily with GetComponentInParent on first use and then cached; it stays null if no
    /// parent AlbumView exists.
    /// </summary>
    AlbumView _albumView;
    public AlbumView albumView
    {
        get
        {
            if (_albumView == null)
            {
                _albumView = GetComponentInParent<AlbumView>();
            }
            return _albumView;
        }
    }


    //当前相册数据
    public BelraDor.AlbumData currentAlbumData;
    /// <summary>
    /// Each listener is added only if its button is assigned, but the lines after the null checks
    /// use btnOpenFunList and rectFunList directly, so those two must always be assigned.
    /// </summary>
    void Start () {
        if (btnOpenFunList != null)
        {
            btnOpenFunList.onClick.AddListener(OpenFunList);
        }
        if (btnCloseFunList != null)
        {
            btnCloseFunList.onClick.AddListener(CloseFunList);
        }
        if (btnFull != null)
        {
            btnFull.onClick.AddListener(OnFull);
        }
        if (btnPreview != null)
        {
            btnPreview.onClick.AddListener(OnFull);
        }
        if (btnAmendName != null)
        {
            btnAmendName.onClick.AddListener(AmendName);
        }
        if (btnUp != null)
        {
            btnUp.onClick.AddListener(OnUp);
        }
        if (btnEdit != null)
        {
            btnEdit.onClick.AddListener(OnEdit);
        }
        if (btnAlbumManagement != null)
        {
            btnAlbumManagement.onClick.AddListener(AlbumManagement);
        }
        if (btnDelete != null)
        {
            btnDelete.onClick.AddListener(OnDelete);
        }
        if (ConfigDataManger.Instance.GetUserType() == ConfigDataManger.UserType.子账号)
        {
            // SetEdit can show or hide the button again later, regardless of user type.
            btnOpenFunList.gameObject.SetActive(false);
        }
        else
        {
            btnOpenFunList.gameObject.SetActive(true);
        }
        rectFunList.gameObject.SetActive(false);
    }

    /// <summary>
    /// 设置编辑状态
    /// </summary>
    public void SetEdit(bool isEdit)
    {
        btnOpenFunList.gameObject.SetActive(isEdit);
    }

    /// <summary>
    /// 打开功能栏
    /// </summary>
    void OpenFunList()
    {
        //提到第一层(避免点击穿透)
        this.transform.SetAsLastSibling();
        rectFunList.gameObject.SetActive(true);
        uiScrollIndex.Scroller.scrollRect.enabled = false;
    }

    /// <summary>
    /// 关闭功能栏
    /// </summary>
    void CloseFunList()
    {
        rectFunList.gameObject.SetActive(false);
        uiScrollIndex.Scroller.scrollRect.enabled = true;
    }

    /// <summary>
    /// 全屏查看
    /// </summary>
    void OnFull()
    {
        // btnFull and btnPreview both come here. If no parent AlbumView is found, the only effect
        // is closing the panel.
        CloseFunList();
        if (albumView != null)
        {
            //用类缓存数据
            AlbumView.currAlbumData = currentAlbumData;
            //隐藏所有的界面
            UIMgr.Instance.HideAllPage();
            //打开相册查看界面
            UIMgr.Instance.Open("AlbumImageView", false, (obj) =>
            {
                // AlbumImageView's close callback rebuilds this tile from the static field,
                // picking up any change that view made to the shared record.
                obj.GetComponent<AlbumImageView>().Init(() =>
                {
                    //缓存的数据赋值给当前
                    Init(AlbumView.currAlbumData);
                });
            });

        }
    }

    /// <summary>
    /// 修改名称
    /// </summary>
    void AmendName()
    {
        CloseFunList();
        // The rename dialog is opened with the current name, and an empty or null result is
        // treated as no change.
        UIMgr.Instance.Open("AmangInfoView", gameObject, (obj) =>
        {
            obj.GetComponent<AmangInfoView>().SetInit(info =>
            {
                //修改成功
                if (!string.IsNullOrEmpty(info))
                {
                    // The name is changed on the local record before the request, so it stays
                    // changed in memory even if the save fails; the tile text is only refreshed on
                    // success.
                    currentAlbumData.name = info;
                    currentAlbumData.thumbnail = CommFun.CommFuns.GetFileNameForUrl(currentAlbumData.thumbnail);
                    //发送修改名字信息
                    UIMgr.Instance.Open("LoadingView");
                    APIRequest.Instance.APIRequestForJson<BelraDor.AlbumData, BelraDor.AlbumData>("http://v2.api.example/album/saveAlbumItem", currentAlbumData, (isOK, data) =>
                    {
                        UIMgr.Instance.Close("LoadingView");
                        if (isOK)
                        {
                            UIMgr.Instance.Open("HintInfoView", false, (obj1) => { obj1.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("20"), 3); });
                            // The tile is re-initialised from the server's returned record, not
                            // from the edited local copy.
                            Init(data);
                        }
                    });
                }
            }, currentAlbumData.name);
        });
    }

    /// <summary>
    /// 信息
    /// </summary>
    void OnInfo()
    {
        CloseFunList();
    }

    /// <summary>
    /// 置顶
    /// </summary>
    void OnUp()
    {
        CloseFunList();
        if (currentAlbumData != null)
        {
            // The current time stamp is used as the sort key, so the album sorts as the most
            // recently pinned. The key is set before the request and is not rolled back if it
            // fails.
            currentAlbumData.sort_id = CommFun.CommFuns.GetTimeStampForDateTime(DateTime.Now);
            UIMgr.Instance.Open("LoadingView");
            APIRequest.Instance.APIRequestForJsonNotReturn<BelraDor.AlbumData>("http://v2.api.example/Album/updateSortId", currentAlbumData, (isOK) =>
            {
                UIMgr.Instance.Close("LoadingView");
                if (isOK)
                {
                    // Moves the record to index 0 of the parent's data list and the row to
                    // position 0 of the scroller. The row is removed from the scroller before the
                    // record is re-inserted, then added again at 0.
                    albumView.albumDatas.Remove(currentAlbumData);
                    albumView.uiScroller.DelItem(uiScrollIndex);
                    albumView.albumDatas.Insert(0, currentAlbumData);
                    //重新排一次位置
                    albumView.uiScroller.AddItem(0);
                }
            });
        }
    }

    /// <summary>
    /// 相册设置
    /// </summary>
    void AlbumManagement()
    {
        CloseFunList();
        //用类缓存数据
        AlbumView.currAlbumData = currentAlbumData;
        UIMgr.Instance.Open("AlbumManageView", false, (obj) =>
        {
            obj.GetComponent<AlbumManageView>().Init(() =>
            {
                //缓存的数据赋值给当前
                Init(AlbumView.currAlbumData);
            });
        });
    }

    /// <summary>
    /// 编辑相册图
    /// </summary>
    void OnEdit()
    {
        CloseFunList();
        // Images larger than 512 on either side are scaled to fit 512, keeping the aspect ratio.
        // Landscape 1024x768 becomes 512x384. Portrait 600x1200 becomes 256x512. A square 800x800
        // takes the else branch and becomes 512x512. Images within 512 are sent unscaled, and a
        // null texture (picker cancelled) stops here.
        SDKCall.instance.CallPhoto(delegate (Texture2D tex) { 
            if (tex == null) {
                return;
            }
            if (tex.width > 512 || tex.height > 512) {
                Vector2 size = Vector2.zero;
                if (tex.width > tex.height) {
                    //横图
                    size = new Vector2(512f, 512f / tex.width * tex.height);
                }
                else {
                    //竖图
                    size = new Vector2(512f / tex.height * tex.width, 512f);
                }
                TextureScale.BilinearScaleTexture(ref tex, Mathf.RoundToInt(size.x), Mathf.RoundToInt(size.y));
            }
            var dataPNG = tex.EncodeToPNG();
            List<UnityEngine.Networking.IMultipartFormSection> formData = new List<UnityEngine.Networking.IMultipartFormSection>();
            // The PNG is sent as multipart field "file" under a fixed file name, whatever the real
            // image size is.
            formData.Add(new UnityEngine.Networking.MultipartFormFileSection("file", dataPNG, "192X192.png", "image/png"));
            UIMgr.Instance.Open("LoadingView");
            APIRequest.Instance.FileUpload(formData, (request) =>
            {
                //更换相册图片
                currentAlbumData.thumbnail = request.url;
                APIRequest.Instance.APIRequestForJson<BelraDor.AlbumData, BelraDor.AlbumData>("http://v2.api.example/album/saveAlbumItem", currentAlbumData, (isOK, data) =>
                {
                    UIMgr.Instance.Close("LoadingView");
                    if (isOK)
                    {
                        Init(data);
                    }
                });
            });
        });
    }

    /// <summary>
    /// 删除相册
    /// </summary>
    void OnDelete()
    {
        CloseFunList();
        UIMgr.Instance.Open("AffirmFrameView", false, (obj) =>
        {
            // The delete request is sent only after the user confirms in the dialog.
            obj.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("28"), isTrue =>
            {
                if (isTrue)
                {
                    ConfirmDelete();
                }
            });
        });
    }

    void ConfirmDelete()
    {
        APIRequest.Instance.APIRequestForJson<BelraDor.AlbumData, BelraDor.RemoveRetData>("http://v2.api.example/album/removeAlbumItem", currentAlbumData, (isOK, data) =>
        {
            if (isOK)
            {
                UIMgr.Instance.Open("HintInfoView", false, (obj) => { obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("47"), 3); });
                //清除一开始的数据
                AlbumView.currAlbumData = null;
                albumView.DeleteAlbum(this);
            }
        });
    }

    /// <summary>
    /// Binds the tile to a record: it stores the record, shows its name, and starts the cover load
    /// from the local cache path, with the URL derived from the thumbnail file name as the remote
    /// source. Every successful action above calls this again with fresh data.
    /// </summary>
    public void Init(BelraDor.AlbumData _albumData)
    {
        currentAlbumData = _albumData;
        textName.text = _albumData.name;
        //安全获取
        uiScrollIndex = GetComponent<UIMultiScrollIndex>();

        ZalreRen.UITools.AddMissingComponent<ImageLoadVisible>(image.gameObject).Add(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetCachePath(currentAlbumData.thumbnail)), CommFun.CommFuns.GetUrlForFileName(currentAlbumData.thumbnail), null, true);
    }

    void OnDestroy()
    {

    }
}
