/*
 * One image tile in the album management grid. Init finds the parent AlbumManageView and loads the
 * thumbnail. A long press is forwarded to the view, which can switch tiles into drag mode through
 * DragEdit. DragMe reports the start and the drop, and the tile is reparented at the drop target's
 * index, or back at its own index when the drop misses; the view then re-reads the order through
 * UpdateList. The function list offers set cover (posts an updated album copy), edit (opens
 * AlbumImageManageView) and delete (confirm, then a remove request).
 */
using CommFun;
using BelraDor;
using ZalreRen;
using UnityEngine;
using UnityEngine.UI;

public class AlbumManageItem : MonoBehaviour
{
    private AlbumManageView albumImageManageView;
    public AlbumImage currentAlbumImage;
    public RawImage image;

    public LongPressOrClickEventTrigger btnImage;
    public CanvasGroup canvasGroup;
    public RectTransform rectFunList;
    public Button btnOpenFunList;
    public Button btnCloseFunList;
    public Button btnSetCover;
    public Button btnEditPicture;
    public Button btnDelete;
    UIMultiScrollIndex uiScrollIndex;
    DragMe dragMe;
    public Transform oldParent;

    Transform _thisTran;
    /// <summary>
    /// Caches the transform lookup and creates it on first use; thisRect casts the same transform.
    /// </summary>
    public Transform thisTran
    {
        get
        {
            if (_thisTran == null)
            {
                _thisTran = transform;
            }
            return _thisTran;
        }
    }

    RectTransform _thisRect;
    public RectTransform thisRect
    {
        get
        {
            if (_thisRect == null)
            {
                _thisRect = thisTran as RectTransform;
            }
            return _thisRect;
        }
    }
    public int sequenceNum;
    void Awake()
    {

        // DragMe is added only if it is missing and starts disabled, so tiles cannot be dragged
        // until DragEdit(true).
        dragMe = gameObject.AddMissingComponent<DragMe>();
        dragMe.Init(DragTarget, StartDrag);
        dragMe.enabled = false;
        if (btnImage != null)
        {
            btnImage.onLongPress.AddListener(OnLongPress);
        }
        if (btnOpenFunList != null)
        {
            btnOpenFunList.onClick.AddListener(OpenFunList);
        }
        if (btnCloseFunList != null)
        {
            btnCloseFunList.onClick.AddListener(CloseFunList);
        }
        if (btnDelete != null)
        {
            btnDelete.onClick.AddListener(Delete);
        }
        if (btnEditPicture != null)
        {
            btnEditPicture.onClick.AddListener(Edit);
        }
        if (btnSetCover != null)
        {
            btnSetCover.onClick.AddListener(SetCover);
        }
        uiScrollIndex = GetComponent<UIMultiScrollIndex>();
        if (rectFunList != null)
        {
            rectFunList.gameObject.SetActive(false);
        }
        if (btnOpenFunList != null)
        {
            // For the 子账号 user type, the function-list button is hidden, so cover, edit and delete
            // cannot be reached from this tile.
            if (ConfigDataManger.Instance.GetUserType() == ConfigDataManger.UserType.子账号)
            {
                btnOpenFunList.gameObject.SetActive(false);
            }
            else
            {
                btnOpenFunList.gameObject.SetActive(true);
            }
        }
    }
    void StartDrag()
    {
        // Records the parent and sibling index at drag start so a failed drop can put the tile
        // back.
        oldParent = thisTran.parent;
        sequenceNum = thisTran.GetSiblingIndex();
    }
    void DragTarget(DragMe obj)
    {
        // A null target means the drop did not land on another DragMe, so the tile goes back to
        // its recorded index.
        if (obj == null)
        {
            thisTran.SetParent(oldParent, true);
            thisTran.SetSiblingIndex(sequenceNum);
            albumImageManageView.UpdateList();
            return;
        }
        // The tile takes the target's index, and the others shift; dropping on the tile at index 3
        // puts this tile at 3. SetParent keeps the world position before the layout reflows.
        var forwardSequence = obj.transform.GetSiblingIndex();
        thisTran.SetParent(oldParent, true);
        thisTran.SetSiblingIndex(forwardSequence);
        albumImageManageView.UpdateList();
    }
    void OnLongPress()
    {
        albumImageManageView.OnLongPress();
    }

    public void DragEdit(bool isOK)
    {
        dragMe.enabled = isOK;
        if (isOK)
        {
            // In drag mode the tile is fully transparent and neither takes input nor blocks
            // raycasts; leaving drag mode restores all three.
            canvasGroup.alpha = 0;
        }
        else
        {
            canvasGroup.alpha = 1;
        }
        canvasGroup.interactable = !isOK;
        canvasGroup.blocksRaycasts = !isOK;
    }
    void SetCover()
    {
        CloseFunList();
        // With no image or no current album, the method only closes the list and returns.
        if (currentAlbumImage == null || AlbumView.currAlbumData == null)
        {
            return;
        }

        // Compares the file names taken from the two thumbnail URLs. If the image is already the
        // cover, it only shows the hint and, during the guide, advances it; no request is sent.
        if (CommFun.CommFuns.GetFileNameForUrl(AlbumView.currAlbumData.thumbnail,true) == CommFun.CommFuns.GetFileNameForUrl(currentAlbumImage.thumbnail, true))
        {
            if (ZalreRen.SingletonMono<GuideManager>.Instance != null && ZalreRen.SingletonMono<GuideManager>.Instance.IsGuide)
            {
                ZalreRen.SingletonMono<GuideManager>.Instance.SetTriggerState(GuideTriggerType.TimeSetCover);
            }
            UIMgr.Instance.Open(nameof(HintInfoView), false, (obj) =>
            {
                var view = obj.GetComponent<HintInfoView>();
                view.SetInit(MultilingualManage.Instance.GetLanguageValueForID("20"), 3f);
            });
            return;
        }
        // A deep copy is changed and sent, so AlbumView.currAlbumData stays unchanged until the
        // server answers. The cover is stored as a file name, not a full URL.
        AlbumData UpdateData = AlbumView.currAlbumData.DeepCopyJson();
        UpdateData.thumbnail = CommFun.CommFuns.GetFileNameForUrl(this.currentAlbumImage.thumbnail, true);

        APIRequest.Instance.APIRequestForJson<AlbumData, AlbumData>("http://api.photoalbum.example/album/saveAlbumItem",
  UpdateData,
  (isOK, data) =>
  {
      // During the guide, success advances it to the set-cover step and failure ends it.
      if (ZalreRen.SingletonMono<GuideManager>.Instance != null && ZalreRen.SingletonMono<GuideManager>.Instance.IsGuide)
      {
          if (isOK)
          {
              ZalreRen.SingletonMono<GuideManager>.Instance.SetTriggerState(GuideTriggerType.TimeSetCover);
          }
          else
          {
              ZalreRen.SingletonMono<GuideManager>.Instance.SetTriggerState(GuideTriggerType.TimeFinish);
          }
      }
      if (isOK)
      {
          // The server's returned album replaces the current one before the view refreshes from
          // it.
          AlbumView.currAlbumData = data;
          UIMgr.Instance.Open(nameof(HintInfoView), false, (obj) =>
          {
              var view = obj.GetComponent<HintInfoView>();
              view.SetInit(MultilingualManage.Instance.GetLanguageValueForID("20"), 3f);
          });
          albumImageManageView.RefreshAlbumData();
      }
  }, null, true);
    }
    void Edit()
    {
        CloseFunList();
        AlbumView.currAlbumImage = currentAlbumImage;
        UIMgr.Instance.Open(nameof(AlbumImageManageView), false, obj =>
        {
            obj.GetComponent<AlbumImageManageView>().Init(() => {
                // When the image manage view calls back, the tile re-inits from
                // AlbumView.currAlbumImage, so edits made there appear on the tile.
                Init(AlbumView.currAlbumImage);
            });
        });
    }
    public void OpenFunList()
    {
        albumImageManageView.scrollRect.enabled = false;
        // Scrolling and layout are disabled so that moving the tile to the last sibling (to draw
        // its list on top) does not rearrange the grid.
        albumImageManageView.layoutGroup.enabled = false;
        // Saves the index that CloseFunList restores.
        sequence = this.transform.GetSiblingIndex();
        transform.SetAsLastSibling();
        rectFunList?.gameObject.SetActive(true);
    }
    int sequence;
    public void CloseFunList()
    {
        rectFunList?.gameObject.SetActive(false);
        // Puts the tile back at the index saved by OpenFunList before the layout is turned back
        // on.
        transform.SetSiblingIndex(sequence);
        albumImageManageView.layoutGroup.enabled = true;
        albumImageManageView.scrollRect.enabled = true;
    }

    public void Init(AlbumImage _albumImageData)
    {
        // Records the parent here as well, so the drag restore has one even before the first
        // StartDrag. The parent view must be found before any button or drag handler is used.
        oldParent = thisTran.parent;
        albumImageManageView = GetComponentInParent<AlbumManageView>();
        RefreshAlbum(_albumImageData);
    }

    public void RefreshAlbum(AlbumImage _albumData)
    {
        currentAlbumImage = _albumData;
        // The GameObject is renamed to the image title.
        this.name = currentAlbumImage.title;
        if (image != null)
        {
            // The thumbnail is loaded through ImageLoadVisible, given both its cache file path and
            // its download URL.
            image.gameObject.AddMissingComponent<ImageLoadVisible>().Add(CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(_albumData.thumbnail)), CommFuns.GetUrlForFileName(_albumData.thumbnail), null, true, false, false);
        }
    }

    void Delete()
    {
        UIMgr.Instance.Open(nameof(AffirmFrameView), false, _obj =>
        {
            var view = _obj.GetComponent<AffirmFrameView>();
            view.SetInit(MultilingualManage.Instance.GetLanguageValueForID("28"), _b =>
            {
                if (_b)
                {
                    ConfirmDelete();
                }
            }, null, false);
        });


    }
    void ConfirmDelete()
    {
        APIRequest.Instance.APIRequestForJsonNotReturn<AlbumImage>("http://api.photoalbum.example/album/removeImageItem",
            currentAlbumImage, isOK =>
            {
                if (isOK)
                {
                    PopupWindowManage.Instance.HintInfoWindow("47");
                    // The tile is removed from the view only after the server reports that the
                    // removal succeeded.
                    albumImageManageView.DeleteAlbum(this);
                }
            }, null);
    }

}
