/*
 * Pages through a list of album images using three reused PictureItemCtl slots (previous, current,
 * next) placed on a wide scroll content. OnOpen caches the outer scroll rect that Init and paging
 * depend on, so it has to run first. A swipe is read through OnPointerDown, OnDrag and
 * OnPointerUp; it rotates the slot references, animates the content, and SetCurrent refills and
 * places the slots. A single tap toggles the info window after a delay, while a quick second tap
 * cancels that and zooms instead. Edit, delete and set-cover actions call the server and rebuild
 * through Init.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CommFun;
using DG.Tweening;
using BelraDor;
using System;

public class PictureBrowseView : UIBase, IDragHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    public ScrollRect scrollRect;
    private RectTransform rectScroll;
    public Button btnClose;
    /// <summary>
    /// The three slots are swapped by reference in GoToLast and GoToNext, and SetCurrent places
    /// each one at its page position.
    /// </summary>
    public PictureItemCtl lastPicture;
    public PictureItemCtl currentPicture;
    public PictureItemCtl nextPicture;
    /// <summary>
    /// Temporary holder used only while rotating the slot references.
    /// </summary>
    private PictureItemCtl middlePicTure;
    private List<AlbumData> currAlbumDatas = new List<AlbumData>();
    private AlbumData currAlbumData;
    private List<AlbumImage> albumImages = new List<AlbumImage>();

    /// <summary>
    /// Index into albumImages of the shown image; Init clamps it to 0..Count-1.
    /// </summary>
    public int currentID;

    private Vector2 downPoint;
    private Vector2 upPoint;
    /// <summary>
    /// Last drag delta seen; its sign picks the page direction on release.
    /// </summary>
    private Vector2 endDrag;
    private Tweener tweener;

    private bool isDrag;
    /// <summary>
    /// Seconds within which a second tap counts as a double tap; also the delay before a single tap
    /// opens the info window.
    /// </summary>
    private float Interval= 0.5f;
    private float firstClicked = 0.0f;

    //计算手指离开屏幕的时间 
    private float secondClicked = 0.0f;

    /// <summary>
    /// The setter also enables or disables the outer scroll rect, so paging is off while a picture
    /// is zoomed. OnPointerUp ignores releases while this is false.
    /// </summary>
    public bool IsActivate { get => isAction;
        set 
        {
            isAction = value;
            scrollRect.enabled = isAction;
        }
    }
    private bool isAction = true;

    //判断是否双击
    private Tween tween;
    public PictrueInfoWindow infoWindow;

    public Button btnDeletePicture;
    public Button btnEditPicture;

    public Button btnSetHome;

    /// <summary>
    /// Receives currAlbumData when the view closes.
    /// </summary>
    private System.Action<AlbumData> callBack;

    public void Start()
    {
        btnClose.onClick.AddListener(Close);
        btnDeletePicture.onClick.AddListener(DeletePicture);
        btnEditPicture.onClick.AddListener(EditPicture);
        btnSetHome.onClick.AddListener(SetHome);        
    }

    public void SetEdit(bool isEdit)
    {
        btnSetHome.gameObject.SetActive(isEdit);
        btnEditPicture.gameObject.SetActive(isEdit);
        btnDeletePicture.gameObject.SetActive(isEdit);
    }

    private void SetHome()
    {
        // If the current image's file name already equals the album thumbnail's, only a hint is
        // shown and no request is sent.
        if(CommFuns.GetFileNameForUrl(currAlbumData.thumbnail, true) 
            == CommFuns.GetFileNameForUrl(albumImages[currentID].thumbnail, true))
        {
            UIMgr.Instance.Open("HintInfoView", false, (obj) =>
            {
                obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("20"), 3);
            });
            return;
        }

        // The thumbnail is changed on a deep copy, so currAlbumData is only replaced by the record
        // the server returns.
        AlbumData tempData = CommFuns.DeepCopyJson<AlbumData>(currAlbumData);
        tempData.thumbnail = CommFuns.GetFileNameForUrl(albumImages[currentID].thumbnail, true);

        APIRequest.Instance.APIRequestForJson<AlbumData, AlbumData>("http://v2.api.example/album/saveAlbumItem", tempData, (isOK, data) =>
        {
            if (isOK)
            {
                currAlbumData = data;

                UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                {
                    obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("20"), 3);
                });
            }
        }, null);
    }

    private void EditPicture()
    {
        UIMgr.Instance.Open("AlbumImageEditView", false, (obj) =>
        {
            // If the edited image still belongs to this album, the info window is reloaded with
            // it; otherwise it is dropped from the list and the view is rebuilt as after a delete.
            obj.GetComponent<AlbumImageEditView>().Init(currAlbumDatas, currAlbumData, albumImages[currentID], (curImage)=> 
            {
                //刷新
                if(curImage.album_id==currAlbumData.id)
                {
                    infoWindow.Open(curImage);
                }
                else
                {
                    albumImages.Remove(albumImages[currentID]);
                    if (albumImages.Count == 0)
                    {
                        Close();
                        return;
                    }
                    // Stepping back shows the previous image. Removing index 0 gives -1, which
                    // Init clamps to 0.
                    currentID--;
                    Init(albumImages, currentID, currAlbumDatas,currAlbumData,callBack);
                }
            });
        });
    }

    private void DeletePicture()
    {
        UIMgr.Instance.Open("AffirmFrameView", false, (obj) =>
        {
            obj.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("28"), (isTrue) =>
            {
                if (isTrue)
                {
                    ConfirmDelete();
                }
            });
        });
    }

    private void ConfirmDelete()
    {
        // The list and the view change only after the server confirms the removal; a failed
        // request leaves both as they were.
        APIRequest.Instance.APIRequestForJsonNotReturn<AlbumImage>("http://v2.api.example/album/removeImageItem", albumImages[currentID], (isOK) =>
        {
            if (isOK)
            {
                UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                {
                    obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("47"), 3);
                });

                albumImages.Remove(albumImages[currentID]);
                if(albumImages.Count==0)
                {
                    Close();
                }
                else
                {
                    currentID--;
                    Init(albumImages, currentID, currAlbumDatas, currAlbumData, callBack);
                }
            }
        }, null);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // A press that turned into a drag is not treated as a tap.
        if (isDrag)
        {
            return;
        }

        
        
        secondClicked = Time.realtimeSinceStartup;
        // Double tap: e.g. taps at 10.0 s and 10.3 s differ by 0.3 < 0.5, so the pending info
        // opening is cancelled and the picture zooms at the tap.
        if (secondClicked - firstClicked < Interval)
        {
            if (tween!=null)
            {
                tween.Kill();
                
            }
            CloseInfo();
            currentPicture.ZoomTexture(eventData);
            // Returning here leaves firstClicked at the earlier tap, so a third tap is measured
            // from that first tap.
            return;
        }
        else
        {
            if(infoWindow.gameObject.activeSelf)
            {
                CloseInfo();
            }
            else
            {
                // Opening is delayed by Interval so a second tap arriving in time can cancel it.
                tween =DOVirtual.DelayedCall(Interval, () =>
                {
                    OpenInfo();
                });
            }
        }

        firstClicked = secondClicked;
        
    }


    public override void OnOpen()
    {
        // Each slot is sized to the outer viewport, and each slot's zoom callback turns paging off
        // while zoomed and back on afterwards.
        rectScroll = scrollRect.GetComponent<RectTransform>();
        lastPicture.Init(rectScroll.rect.size,(isZoom)=> { IsActivate =!isZoom; });
        currentPicture.Init(rectScroll.rect.size, (isZoom) => { IsActivate = !isZoom; });
        nextPicture.Init(rectScroll.rect.size, (isZoom) => { IsActivate = !isZoom; });
        infoWindow.Close();
    }



    private void CloseInfo()
    {
        infoWindow.Close();
    }

    private void OpenInfo()
    {
        Debug.Log("Open Info=" + currentID);
        infoWindow.Open(albumImages[currentID]);
    }

    /// <summary>
    /// The list is kept by reference, so removals made here also change the caller's list. Edit
    /// buttons are hidden for child accounts, and an empty list returns before any positioning.
    /// </summary>
    public void Init(List<AlbumImage> _albumImages, int defaultID=0, List<AlbumData> _albumDatas = null, AlbumData _albumData=null, Action<AlbumData> _callback=null)
    {
        callBack = _callback;
        currAlbumDatas = _albumDatas;
        currAlbumData = _albumData;

        albumImages = _albumImages;

        btnDeletePicture.gameObject.SetActive(!ConfigDataManger.Instance.userInfoStatus.info.is_child);
        btnEditPicture.gameObject.SetActive(!ConfigDataManger.Instance.userInfoStatus.info.is_child);
        btnSetHome.gameObject.SetActive(!ConfigDataManger.Instance.userInfoStatus.info.is_child);

        if (_albumImages.Count < 1)
        {
            return;
        }
        currentID = defaultID;

        if (currentID >= albumImages.Count)
        {
            currentID = albumImages.Count - 1;
        }
        if (currentID < 0)
        {
            currentID = 0;
        }

        // The content is one viewport width per image, e.g. 1080 x 5 images = 5400 wide.
        scrollRect.content.sizeDelta = new Vector2(rectScroll.rect.width * albumImages.Count, rectScroll.rect.height);

        GoToCurrent(true);
    }



    private void GoToCurrent(bool immediate = false)
    {
        if (immediate)
        {
            SetCurrent();
            return;
        }


        // E.g. width 1080 and currentID 2 give -540 - 2160 = -2700; SetCurrent sets the same x
        // again when the tween completes.
        float posX = -rectScroll.rect.width / 2 - rectScroll.rect.width * currentID;
        tweener = scrollRect.content.DOAnchorPosX(posX, 0.1f).SetEase(Ease.Linear).OnComplete(()=> 
        {
            SetCurrent();
           
        });
        
    }


    private void SetCurrent()
    {
        // A neighbour slot is filled only when its index exists; otherwise it keeps its old
        // content and is hidden below.
        if (currentID < albumImages.Count && currentID >= 0)
        {
            currentPicture.SetPicture(null, albumImages[currentID]);
        }
        if (currentID - 1 < albumImages.Count && currentID - 1 >= 0)
        {
            lastPicture.SetPicture(null, albumImages[currentID - 1]);
        }
        
        if (currentID + 1 < albumImages.Count && currentID + 1 >= 0)
        {
            nextPicture.SetPicture(null, albumImages[currentID + 1]);
        }

        scrollRect.content.anchoredPosition = new Vector2(-rectScroll.rect.width / 2 - rectScroll.rect.width * currentID, 0);

        // Each slot sits at its page's x inside the content, so after the content moves, the
        // current slot is under the viewport.
        lastPicture.rectTran.anchoredPosition = new Vector2(rectScroll.rect.width * (currentID - 1), 0);
        currentPicture.rectTran.anchoredPosition = new Vector2(rectScroll.rect.width * (currentID), 0);
        nextPicture.rectTran.anchoredPosition = new Vector2(rectScroll.rect.width * (currentID + 1), 0);
        lastPicture.gameObject.SetActive(currentID != 0);
        currentPicture.gameObject.SetActive(true);
        nextPicture.gameObject.SetActive(currentID != albumImages.Count - 1);

        // An open info window that shows another image is reloaded for the new current one.
        if (infoWindow != null && infoWindow.gameObject.activeSelf&& albumImages[currentID].id != infoWindow.currAlbumImage.id)
        {
            infoWindow.Open(albumImages[currentID]);
        }
    }

    /// <summary>
    /// At the first image the index and slots stay unchanged, and GoToCurrent just animates back
    /// into place.
    /// </summary>
    private void GoToLast()
    {
        if(currentID > 0)
        {
            currentID--;

            middlePicTure = currentPicture;

            currentPicture = lastPicture;
            // The old next slot is reused as the new last one; SetCurrent refills it with image
            // currentID-1.
            lastPicture = nextPicture;
            nextPicture = middlePicTure;
        }

        GoToCurrent();
    }

    private void GoToNext()
    {
        if (currentID < albumImages.Count-1)
        {
            currentID++;

            middlePicTure = currentPicture;

            currentPicture = nextPicture;
            nextPicture = lastPicture;
            lastPicture = middlePicTure;
        }
        GoToCurrent();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isDrag = false;
        // Stops any paging animation so the content follows the finger, and resets the drag flag
        // for the coming tap or drag.
        if (tweener!=null)
        {
            tweener.Kill();
        }

        downPoint = eventData.position;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // While a picture is zoomed, releases never change the page.
        if(!IsActivate)
        {
            return;
        }
        upPoint = eventData.position;

        // Flick: the last drag delta and the total movement both exceed 10 pixels. A positive
        // delta goes back, e.g. down at x=500, up at x=560 with a last delta of +15 calls
        // GoToLast.
        if (Mathf.Abs(endDrag.x) > 10 && Mathf.Abs(upPoint.x - downPoint.x) > 10)
        {
            if(endDrag.x > 10)
                {
                    GoToLast();
                }
                else
                {
                    GoToNext();
                }
        }
        else if (Mathf.Abs(upPoint.x - downPoint.x) > Screen.width/2)
        {

            if (upPoint.x - downPoint.x > Screen.width / 2)
            {
                GoToLast();
            }
            else
            {
                GoToNext();
            }
        }
        else
        {
            // A short movement snaps back to the current page.
            GoToCurrent();
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        isDrag = true;
        endDrag = eventData.delta;
        
    }

    public void Close()
    {
        // Hands back currAlbumData, which SetHome may have replaced, to the caller.
        UIMgr.Instance.Close("PictureBrowseView");
        if(callBack!=null)
        {
            callBack(currAlbumData);
        }
    }






}
