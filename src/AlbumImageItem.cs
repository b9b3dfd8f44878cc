/*
 * Drives one cell of an album's image grid. Init finds the parent AlbumThumbnailView and this
 * cell's UIMultiScrollIndex, then RefreshAlbum shows the image's title and thumbnail. Start wires
 * the buttons. The function list they open disables scrolling while shown. Its actions (make
 * cover, move to top, edit, delete) close the list and call the server or open another view. On
 * success they update the parent view's shared albumImages list, its scroller or its
 * currentAlbumData. Init must run before any button is pressed, since the actions read the fields
 * it sets.
 */
using ZalreRen;
using System.Collections.Generic;
using CommFun;
using UnityEngine;
using UnityEngine.UI;
using BelraDor;
using DG.Tweening;
using UnityEngine.Events;

public class AlbumImageItem : MonoBehaviour
{
    /// <summary>
    /// Parent view found in Init. It holds the album's image list, the scroller and the current
    /// album data, which the actions read and replace.
    /// </summary>
    private AlbumThumbnailView albumThumbnailView;
    public AlbumImage currentAlbumImage;
    public Text nameText;
    public RectTransform rectFunList;
    public Button btnOpenFunList;
    public Button btnCloseFunList;
    public Button btnEnter;
    public RawImage image;
    public Button btnTop;
    public Button btnEdit;
    public Button btnSetCover;
    public Button btnDelete;
    /// <summary>
    /// Scroll index on this cell, found in Init. It gives the ScrollRect to lock while the function
    /// list is open, and the slot that SetTop removes from the scroller.
    /// </summary>
    UIMultiScrollIndex uiScrollIndex;

    /// <summary>
    /// Each listener is attached only when its button is assigned, so a cell prefab can leave any
    /// of them out. The function list always starts hidden.
    /// </summary>
    private void Start()
    {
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

        if (btnEnter != null)
        {
            btnEnter.onClick.AddListener(Enter);
        }

        if (btnEdit != null)
        {
            btnEdit.onClick.AddListener(Edit);
        }

        if (btnSetCover != null)
        {
            btnSetCover.onClick.AddListener(SetCover);
        }
        
        if (btnTop != null)
        {
            btnTop.onClick.AddListener(SetTop);
        }
        
        if (rectFunList!=null)
        {
           
            rectFunList.gameObject.SetActive(false);
        }
        
         // For that one user type the open button is hidden, so those users cannot open the
         // function list from this cell.
         if (btnOpenFunList != null)
         {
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
    
    

    /// <summary>
    /// Makes this image the album cover. Both thumbnails are reduced to file names before
    /// comparing, so the same file under different URL forms counts as already being the cover, and
    /// no request is sent.
    /// </summary>
    void SetCover()
    {
        CloseFunList();
        
        if (CommFuns.GetFileNameForUrl(albumThumbnailView.currentAlbumData.thumbnail,true) ==  CommFuns.GetFileNameForUrl(currentAlbumImage.thumbnail,true))
        {
            UIMgr.Instance.Open("HintInfoView", false, obj =>
            {
                HintInfoView hintInfoView = obj.GetComponent<HintInfoView>();
                hintInfoView.SetInit(MultilingualManage.Instance.GetLanguageValueForID("20"), 3);
            });
            return;
        }
        // The save works on a deep copy, so the shared album data is unchanged unless the server
        // accepts it. On success the returned data replaces it.
        BelraDor.AlbumData albumData = CommFun.CommFuns.DeepCopyJson<AlbumData>(albumThumbnailView.currentAlbumData);
        
        albumData.thumbnail=CommFuns.GetFileNameForUrl(currentAlbumImage.thumbnail,true);
        
        APIRequest.Instance.APIRequestForJson<AlbumData, AlbumData>("http://api.example/album/saveAlbumItem", albumData, (isOK, data) =>
        {
            if (isOK)
            {
                albumThumbnailView.currentAlbumData = data;
                UIMgr.Instance.Open("HintInfoView", false, obj =>
                {
                    HintInfoView hintInfoView = obj.GetComponent<HintInfoView>();
                    hintInfoView.SetInit(MultilingualManage.Instance.GetLanguageValueForID("20"), 3);
                });
            }
        });
    }

    /// <summary>
    /// Making the cell the last sibling draws it above the cells after it, so the opened list is
    /// not covered. Disabling the ScrollRect stops the grid from scrolling while the list is open.
    /// </summary>
    private void OpenFunList()
    {
        transform.SetAsLastSibling();
        rectFunList?.gameObject.SetActive(true);
        uiScrollIndex.Scroller.scrollRect.enabled = false;
    }

    private void CloseFunList()
    {
        rectFunList?.gameObject.SetActive(false);
        uiScrollIndex.Scroller.scrollRect.enabled = true;
    }

    /// <summary>
    /// Must be called before any action. It caches the parent view and the scroll index, which the
    /// actions read.
    /// </summary>
    public void Init(AlbumImage _albumImageData)
    {
        albumThumbnailView = GetComponentInParent<AlbumThumbnailView>();
        uiScrollIndex = GetComponent<UIMultiScrollIndex>();
        RefreshAlbum(_albumImageData);
    }

    /// <summary>
    /// Stamps sort_id with the current time before sending. On success the same object is removed
    /// from the shared list and reinserted at index 0, while the scroller deletes this slot and
    /// adds slot 0. List and scroller change together, so slot n keeps showing albumImages[n].
    /// </summary>
    void SetTop()
    {
        CloseFunList();
        if (currentAlbumImage!=null)
        {
            currentAlbumImage.sort_id = CommFuns.GetTimeStampForDateTime(System.DateTime.Now);
            APIRequest.Instance.APIRequestForJsonNotReturn("http://api.example/Album/updateImageSortId",currentAlbumImage, (isOK) =>
                {
                    if (isOK)
                    {
                        albumThumbnailView.albumImages.Remove(currentAlbumImage);
                        albumThumbnailView.uiScroller.DelItem(uiScrollIndex);
                        albumThumbnailView.albumImages.Insert(0,currentAlbumImage);
                        albumThumbnailView.uiScroller.AddItem(0);
                    }
                
                });    
        }
    }

    /// <summary>
    /// Opens the edit view with all albums, the current album and this image. When the edit view
    /// reports back, the parent view is rebuilt for the current album, and its callback stores
    /// whichever album data it passes back.
    /// </summary>
    private void Edit()
    {
        CloseFunList();
        UIMgr.Instance.Open("AlbumImageEditView", false, obj =>
        {
            obj.GetComponent<AlbumImageEditView>().Init(albumThumbnailView.albumDatas, albumThumbnailView.currentAlbumData, currentAlbumImage,
                curAlbum =>
                {
                    albumThumbnailView.Init(albumThumbnailView.currentAlbumData, albumThumbnailView.albumDatas,albumData=>
                    {
                        albumThumbnailView.currentAlbumData = albumData;
                    });
                });
        });
    }

    /// <summary>
    /// Opens the picture browser at this cell's scroll index, which serves as the image's position
    /// in albumImages. The album data the browser returns is used to rebuild the parent view with
    /// its existing callback.
    /// </summary>
    private void Enter()
    {
        UIMgr.Instance.Open("PictureBrowseView", false, obj =>
        {
            UIMultiScrollIndex uiScrollIndex = this.GetComponent<UIMultiScrollIndex>();
            obj.GetComponent<PictureBrowseView>().Init(albumThumbnailView.albumImages, uiScrollIndex.Index, albumThumbnailView.albumDatas,albumThumbnailView.currentAlbumData,(data)=>
            {
                
                albumThumbnailView.Init(data,albumThumbnailView.albumDatas,albumThumbnailView.callBack);
            });
        });
    }

    /// <summary>
    /// Replaces currentAlbumImage, which every action reads. It then gives the loader a local cache
    /// path and a download URL, both derived from the thumbnail name.
    /// </summary>
    public void RefreshAlbum(AlbumImage _albumData)
    {
        if (nameText != null)
        {
            nameText.text = _albumData.title;
        }

        currentAlbumImage = _albumData;
        if (image != null)
        {
            image.gameObject.AddMissingComponent<ImageLoadVisible>().Add(CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(_albumData.thumbnail)), CommFuns.GetUrlForFileName(_albumData.thumbnail));
        }
    }

    /// <summary>
    /// Asks for confirmation first. Only a true answer from the dialog leads to ConfirmDelete.
    /// </summary>
    private void Delete()
    {
        if (rectFunList != null)
        {
            CloseFunList();
        }

        UIMgr.Instance.Open("AffirmFrameView",false,obj =>
        {
            obj.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("28"), isTrue =>
            {
                if (isTrue)
                {
                    ConfirmDelete();
                }
            },null,false);
        });
        
    }

    /// <summary>
    /// On success a hint is shown and the parent view removes this cell. On failure nothing changes
    /// locally.
    /// </summary>
    void ConfirmDelete()
    { 
       
        APIRequest.Instance.APIRequestForJsonNotReturn("http://api.example/album/removeImageItem", currentAlbumImage,
            isOK =>
            {
                if (isOK)
                {
                    UIMgr.Instance.Open("HintInfoView", false, obj =>
                    {
                        HintInfoView hintInfoView = obj.GetComponent<HintInfoView>();
                        hintInfoView.SetInit(MultilingualManage.Instance.GetLanguageValueForID("47"), 3);
                    });
                    if (albumThumbnailView!=null)
                    {
                        albumThumbnailView.DeleteAlbum(this);   
                    }
            
                }
            });
    }
}
