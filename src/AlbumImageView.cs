/*
 * Shows the selected album's images as a large picture browser with a thumbnail strip beneath it,
 * and handles closing, deleting, full-screen switching and the edit, cover and label dialogs. Init
 * fetches the image list into the shared AlbumView.albumImages, then SetAlbumImage builds the
 * thumbnail list and starts the browser. The browser reports each page change back through
 * SetCurrentID, which sets AlbumView.currAlbumImage, the title and the selected thumbnail. The
 * other actions read and write the static AlbumView.currAlbumData and currAlbumImage, so they rely
 * on Init having run. Close clears the current image and runs the callback given to Init.
 */
using BelraDor;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 相册图片浏览界面
/// </summary>
public class AlbumImageView : UIBase
{
    /// <summary>
    /// 相册标题
    /// </summary>
    public Text titleName;

    public Button btnClose;

    public RectTransform rectTools;

    /// <summary>
    /// 标题
    /// </summary>
    public Text textPicName;
    /// <summary>
    /// Thumbnail item that matches the current index, found among the scroller's live items; null
    /// when no live item has that index.
    /// </summary>
    private AlbumImageThumbnailItem currAlbumImageThumbnailItem;

    /// <summary>
    /// Index into AlbumView.albumImages of the picture being shown. It is nullable so SetAlbumImage
    /// can reset it, which makes the next SetCurrentID take effect even for the same index.
    /// </summary>
    public int? currentID;

    /// <summary>
    /// 底部滚动条
    /// </summary>
    public UIScroller uiScroller_thumbnail;

    /// <summary>
    /// 组件画布对象
    /// </summary>
    public CanvasGroup canvasGroupLeft;

    /// <summary>
    /// 浏览器控制器
    /// </summary>
    public PictrueBrowseCtl pictrueBrowseCtl;

    /// <summary>
    /// Shown in place of the browser when the album has no images.
    /// </summary>
    public RectTransform rectIsZero;

    /// <summary>
    /// 组件栏
    /// </summary>
    public AlbumImageWindow albumImageWindow;

    /// <summary>
    /// 右侧标签栏
    /// </summary>
    public CanvasGroup canvasGroup;
    /// <summary>
    /// Stored by Init and run by Close; AlbumManage also passes it back into Init when it
    /// re-initialises.
    /// </summary>
    private System.Action CallBack; 

    public void Awake()
    {
        btnClose.onClick.AddListener(Close);

    }

   
    private void AlbumManage()
    {
        // All pages are hidden before the manage view opens. When that view calls back, Init runs
        // again with the stored callback, so the image list is fetched anew.
        UIMgr.Instance.HideAllPage();
        UIMgr.Instance.Open("AlbumManageView", false, (obj) => {
            obj.GetComponent<AlbumManageView>().Init(() => {
                Init(CallBack);
            });
        });
    }

    /// <summary>
    /// 删除
    /// </summary>
    private void DeletePicture()
    {
        UIMgr.Instance.Open("AffirmFrameView", false, (obj) => {
            // Only a true answer from the confirmation dialog goes on to the server request.
            obj.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("28"),isTrue=> {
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
        // The server removes AlbumView.currAlbumImage first. The local list changes only when isOK
        // is true, so a failed request leaves the view as it was.
        APIRequest.Instance.APIRequestForJsonNotReturn<AlbumImage>("http://v2.api.example/album/removeImageItem", AlbumView.currAlbumImage, (bool isOK) =>
        {
            if (isOK)
            {
                UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                {
                    obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("47"));
                });

                DeleteAlbum(AlbumView.currAlbumImage);
            }
        }, null);
    }

    /// <summary>
    /// 删除相册
    /// </summary>
    /// <param name="item"></param>
    public void DeleteAlbum(AlbumImage item)
    {
        AlbumView.albumImages.Remove(item);
        // Moves to the image before the deleted one. For example, currentID 3 gives j = 2, while
        // currentID 0 or null gives -1, which is clamped to 0. SetAlbumImage then rebuilds
        // everything from the shortened list.
        var j = currentID == null ? 0 : (int)currentID;
        j--;
        if (j<0)
        {
            j = 0;
        }
        SetAlbumImage(j);
    }

    /// <summary>
    /// 编辑
    /// </summary>
    private void SetEdit()
    {
        UIMgr.Instance.Open("AlbumImageManageView", false, (obj) =>
        {
            obj.GetComponent<AlbumImageManageView>().Init(() => {
                // After the edit view closes, the title, the big picture and the current thumbnail
                // are refreshed from AlbumView.currAlbumImage. The thumbnail is re-inited with the
                // same click handler InitList uses, so a click still moves the browser. The ?.
                // skips this when no thumbnail item matched.
                SetImageName();
                pictrueBrowseCtl.currentPicture.SetPicture(null, AlbumView.currAlbumImage);
                currAlbumImageThumbnailItem?.Init(AlbumView.currAlbumImage, (AlbumImageThumbnailItem data1) =>
                {
                    pictrueBrowseCtl.GoTo(data1.uiScrollIndex.Index);
                });
            });
        });
    }

    /// <summary>
    /// 设置图片为封面
    /// </summary>
    private void SetCover()
    {
        if (AlbumView.currAlbumImage == null)
        {
            return;
        }
        // Thumbnails are compared by file name only. If the album cover already is this image,
        // only the hint is shown and no request is sent.
        if (CommFun.CommFuns.GetFileNameForUrl(AlbumView.currAlbumData.thumbnail) == CommFun.CommFuns.GetFileNameForUrl(AlbumView.currAlbumImage.thumbnail) )
        {
            UIMgr.Instance.Open("HintInfoView", false, (obj) =>
            {
                obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("20"));
            });
            return;
        }
        // The deep copy carries the new cover, as a file name, without touching
        // AlbumView.currAlbumData. The shared data is replaced by the server's returned album only
        // on success.
        var temp = CommFun.CommFuns.DeepCopyJson<AlbumData>(AlbumView.currAlbumData);
        temp.thumbnail = CommFun.CommFuns.GetFileNameForUrl(AlbumView.currAlbumImage.thumbnail);
     
        APIRequest.Instance.APIRequestForJson<AlbumData, AlbumData>("http://v2.api.example/album/saveAlbumItem", temp,
           (bool isOK, AlbumData data) =>
           {
               if (isOK)
               {
                   AlbumView.currAlbumData = data;
                   UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                   {
                       obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("20"));
                   });
               }
           }, null, true);
       
    }

    /// <summary>
    /// 标签
    /// </summary>
    private void SetLabel()
    {
        if (AlbumView.currAlbumImage != null)
        {
            //还有数据
            if (AlbumView.currAlbumImage.GetLabels().Count>0)
            {
                // The label view opens only when the image has at least one label; otherwise hint
                // "167" is shown. The view gets the browser's current texture, and its result
                // replaces the current image and redraws the big picture.
                UIMgr.Instance.Open("AlbumSetLableView", false, (obj) =>
                {
                    obj.GetComponent<AlbumSetLableView>().Init((Texture2D)pictrueBrowseCtl.currentPicture.image.texture, AlbumView.currAlbumImage, (AlbumImage data) =>
                    {
                        AlbumView.currAlbumImage = data;
                        pictrueBrowseCtl.currentPicture.SetPicture(null, AlbumView.currAlbumImage);
                    });
                });
               
                return;
            }
            PopupWindowManage.Instance.HintInfoWindow("167");
           
        }
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    private void Close()
    {
        // The current image is cleared before the callback runs, so the caller sees no current
        // image.
        AlbumView.currAlbumImage = null;
        CallBack?.Invoke();
        UIMgr.Instance.Close("AlbumImageView");
        UIMgr.Instance.ShowTopHide(true);
    }


    /// <summary>
    /// 设置全屏
    /// </summary>
    /// <param name="isFullScreen"></param>
    public void SetFullScreen(bool isFullScreen)
    {
        // Full screen fades out the left panel and turns off its raycasts so hidden controls
        // cannot be clicked, then stretches the browser rect to the parent's edges. Normal mode
        // insets the rect 280 on the left and right and 100 from the top. InitConfig is called
        // after each rect change.
        if (isFullScreen)
        {
            canvasGroupLeft.alpha = 0;
            canvasGroupLeft.interactable = false;
            canvasGroupLeft.blocksRaycasts = false;
            pictrueBrowseCtl.thisRect.offsetMin = new Vector2(0,0);
            pictrueBrowseCtl.thisRect.offsetMax = new Vector2(0, 0);
            pictrueBrowseCtl.InitConfig();
        }
        else
        {
            canvasGroupLeft.alpha = 1;
            canvasGroupLeft.interactable = true;
            canvasGroupLeft.blocksRaycasts = true;
            pictrueBrowseCtl.thisRect.offsetMin = new Vector2(280, 0f);
            pictrueBrowseCtl.thisRect.offsetMax = new Vector2(-280, -100f);
            pictrueBrowseCtl.InitConfig();
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(System.Action _CallBack)
    {
        
        // With no album selected nothing happens, and CallBack keeps its previous value.
        if (AlbumView.currAlbumData == null)
        {
            return;
        }
        CallBack = _CallBack;

        // The browser is opened and the title set before the request. The list arrives later and
        // replaces AlbumView.albumImages only when isOK is true.
        pictrueBrowseCtl.Open();
        titleName.text = AlbumView.currAlbumData.name;

        //请求相册信息
        ReqAlbum temp = new ReqAlbum();
        temp.albumId = AlbumView.currAlbumData.id;

        APIRequest.Instance.APIRequestForJson<ReqAlbum, List<AlbumImage>>("http://v2.api.example/album/getAlbumImageList", temp,
            (bool isOK, List<AlbumImage> data) =>
            {
                if (isOK)
                {
                    AlbumView.albumImages = data;
                    SetAlbumImage();
                }
            }, null, true);

    }

    private void SetCanvasGroup()
    {
        // Toggles on the right tag bar's alpha. Above 0.5 it counts as visible: the view switches
        // to full screen and the bar is hidden. Otherwise both are restored. The browser's
        // single-click handler calls this.
        if (canvasGroup.alpha>0.5f)
        {
            SetFullScreen(true);
            canvasGroup.alpha = 0;
            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;
        }
        else
        {
            SetFullScreen(false);
            canvasGroup.alpha = 1;
            canvasGroup.interactable = true;
            canvasGroup.blocksRaycasts = true;
        }
    }

    /// <summary>
    /// 设置相册图片
    /// </summary>
    /// <param name="id"></param>
    private void SetAlbumImage(int id = 0)
    {
        // Clearing the index makes sure the first index the browser reports is handled, even if it
        // equals the old one.
        currentID = null;
        
        if (AlbumView.albumImages.Count > 0)
        {
            rectIsZero.gameObject.SetActive(false);
            pictrueBrowseCtl.gameObject.SetActive(true);
            // The thumbnail list is built before the browser starts, so SetCurrentID can look up
            // the thumbnail item for a reported index.
            InitList(AlbumView.albumImages);
            pictrueBrowseCtl.Init(id, (int num) =>
            {
                SetCurrentID(num);
            }, () =>
            {
                Debug.Log("单击大图");
                SetCanvasGroup();
            }
            );
            return;
        }
        // In the empty case the thumbnail list is still rebuilt, with a count of zero, and the
        // empty-state rect replaces the browser.
        InitList(AlbumView.albumImages);
        rectIsZero.gameObject.SetActive(true);
        pictrueBrowseCtl.gameObject.SetActive(false);

        
    }

    /// <summary>
    /// 设置图片名称
    /// </summary>
    private void SetImageName()
    {
        if (AlbumView.currAlbumImage != null)
        {
            textPicName.text = AlbumView.currAlbumImage.title;
            return;
        }
        // The title is emptied when there is no current image.
        textPicName.text = "";
    }

    /// <summary>
    /// 设置序号
    /// </summary>
    private void SetCurrentID(int num)
    {
        //序号一样时直接返回
        if (currentID == num)
        {
            return;
        }

        // currentID is stored before the range check. An out-of-range index is therefore
        // remembered and a repeat of it returns early, while AlbumView.currAlbumImage keeps its
        // previous value.
        currentID = num;
        if (num >= AlbumView.albumImages.Count || num < 0)
        {
            Debug.Log("参数错误！");
            return;
        }
        AlbumView.currAlbumImage = AlbumView.albumImages[num];
        //设置标题
        SetImageName();

        //刷新组件
        if (albumImageWindow.gameObject.activeSelf)
        {
            // The component window is refreshed only while it is active; its Init re-requests the
            // image details.
            albumImageWindow.Init();
        }

        bool isBool = false;
        // Only the scroller's current items are searched. If index 7 has no live item, the loop
        // finds nothing and currAlbumImageThumbnailItem becomes null. A match turns on its select
        // toggle.
        for (int i = 0; i < uiScroller_thumbnail._itemList.Count; i++)
        {
            if (uiScroller_thumbnail._itemList[i].Index == num)
            {
                isBool = true;
                currAlbumImageThumbnailItem = uiScroller_thumbnail._itemList[i].GetComponent<AlbumImageThumbnailItem>();
                currAlbumImageThumbnailItem.togSelect.interactable = false;
                currAlbumImageThumbnailItem.togSelect.isOn = true;
                currAlbumImageThumbnailItem.togSelect.interactable = true;
                break;
            }
        }
        if (!isBool)
        {
            currAlbumImageThumbnailItem = null;
        }
    }


    /// <summary>
    /// 初始化图片列表
    /// </summary>
    private void InitList(List<AlbumImage> list)
    {

        // Each scroller item is filled from list[num]. Clicking a thumbnail moves the browser to
        // that item's scroll index, and the browser then reports back through SetCurrentID.
        uiScroller_thumbnail.ACT_Add = (obj, num) =>
        {
            AlbumImage temp = list[num];

            obj.GetComponent<AlbumImageThumbnailItem>().Init(temp, (AlbumImageThumbnailItem data) =>
            {
                pictrueBrowseCtl.GoTo(data.uiScrollIndex.Index);
            });
        };
        uiScroller_thumbnail.Init(list.Count);
    }


    /// <summary>
    /// UIBase open and close hooks; both are empty here.
    /// </summary>
    public override void OnOpen()
    {
      
    }

    public override void OnClose()
    {
       
    }

}
