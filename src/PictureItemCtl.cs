/*
 * Shows one page of the browser: a nested ScrollRect whose content is a RawImage fitted inside the
 * viewport, with label markers cloned on top. Init has to run first, because it caches the scroll
 * rect, image and content rect that every other method uses. SetPicture stores the AlbumImage and
 * starts loading its picture; when the texture arrives, the callback fits it and rebuilds the
 * markers. ZoomTexture switches between the fitted size and 2.5 times that size around the tapped
 * point, and reports zoom changes through the callback. The inner scroll rect stays disabled
 * except while zoomed, so only a zoomed picture can be panned.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using CommFun;
using System;
using UnityEngine.EventSystems;
using BelraDor;
using ZalreRen;

public class PictureItemCtl : MonoBehaviour
{


    private ScrollRect scrollRect;
    [HideInInspector]
    public RectTransform rectTran;
    private Tweener tweener;
    /// <summary>
    /// Zoom factor, e.g. a picture fitted to 1000 wide grows to 2500.
    /// </summary>
    private float scaleZoom = 2.5f;

    private AlbumImage currentBC;
    [HideInInspector]
    public RawImage image;
    private RectTransform rectImage;
    private PictureBrowseView browseView;
    private Action<bool> CallZoom;

    /// <summary>
    /// Template marker; it is hidden in Awake and cloned once per label.
    /// </summary>
    public AlbumPointCtl albumPointCtl;
    List<LabelData> lableDatas = new List<LabelData>();

    List<AlbumPointCtl> albumPoints = new List<AlbumPointCtl>();
    public void Awake()
    {
        albumPointCtl.gameObject.SetActive(false);
    }

    public void Init(Vector2 size,Action<bool> _CallZoom=null)
    {
        CallZoom = _CallZoom;
        scrollRect = GetComponent<ScrollRect>();
        scrollRect.enabled = false;
        rectTran = transform as RectTransform;
        rectTran.sizeDelta = size;
        image = scrollRect.content.GetComponent<RawImage>();
        rectImage = scrollRect.content;
        InitRectImage();
    }


    public void InitRectImage()
    {
        rectImage.anchorMin = Vector2.one * 0.5f;
        rectImage.anchorMax = Vector2.one * 0.5f;
        if (image.texture != null)
        {
            // Fits the texture inside the viewport with its aspect kept. E.g. a 2000x1000 texture
            // in a 1000x1000 viewport has ratio 2 > 1, so the image becomes 1000x500.
            if (image.texture.width * 1.0f / image.texture.height > scrollRect.viewport.rect.size.x / scrollRect.viewport.rect.size.y)
            {
                rectImage.sizeDelta = new Vector2(scrollRect.viewport.rect.size.x, scrollRect.viewport.rect.size.x * (image.texture.height) / (image.texture.width));
            }
            else
            {
                rectImage.sizeDelta = new Vector2(
                    scrollRect.viewport.rect.size.y * (image.texture.width * 1.0f / image.texture.height),
                    scrollRect.viewport.rect.size.y);
            }
        }
        rectImage.anchoredPosition = Vector2.zero;
    }


    public void InitPoints(List<LabelData> list)
    {
        // Existing markers are destroyed first, so each call replaces them; a null list leaves
        // none.
        UITools.DestroyList(ref albumPoints);
        if(list==null)
        {
            return;
        }
        foreach (var item in list)
        {
            AlbumPointCtl albumPointNew = Instantiate(albumPointCtl, albumPointCtl.transform.parent).GetComponent<AlbumPointCtl>();
            albumPointNew.Init(item);
            albumPointNew.gameObject.SetActive(true);
            albumPoints.Add(albumPointNew);
        }
    }

    /// <summary>
    /// A null image clears currentBC and returns, leaving the old texture on screen. Labels are
    /// read before the load starts so that the load callback places this image's markers.
    /// </summary>
    public void SetPicture(Texture2D texture = null, AlbumImage _bc=null)
    {
        currentBC = _bc;
        if (currentBC == null)
        {
            return;
        }

        scrollRect.enabled = false;
        lableDatas = currentBC.GetLabels();
        if (texture!=null)
        {
            image.texture = texture;
            InitRectImage();
        }
        
        if (currentBC != null)
        {
            // The load callback refits the content to the loaded texture, recentres it and
            // rebuilds the markers.
            UITools.AddMissingComponent<ImageLoadVisible>(image.gameObject)
                .Add(CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(currentBC.url)), CommFuns.GetUrlForFileName(currentBC.url), (tex) =>
            {
                scrollRect.content.anchorMin = Vector2.one * 0.5f;
                scrollRect.content.anchorMax = Vector2.one * 0.5f;
                if (tex.width * 1.0f / tex.height > scrollRect.viewport.rect.size.x / scrollRect.viewport.rect.size.y)
                {
                    rectImage.sizeDelta = new Vector2(scrollRect.viewport.rect.size.x, scrollRect.viewport.rect.size.x * (tex.height) / (tex.width));
                }
                else
                {
                    rectImage.sizeDelta = new Vector2(
                        scrollRect.viewport.rect.size.y * (tex.width * 1.0f / tex.height),
                        scrollRect.viewport.rect.size.y);
                }
                
                scrollRect.content.anchoredPosition = Vector2.zero;
                InitPoints(lableDatas);
            }, false, true, false);
        }
    }


    public void ZoomTexture(PointerEventData eventData)
    {
        // Only taps that land on the picture itself zoom.
        if (eventData.rawPointerPress.gameObject != rectImage.gameObject)
        {
            return;
        }

        Debug.Log("eventData=" + eventData.pointerPress.name);

        if (tweener!=null)
        {
            tweener.Kill();
        }

        Vector2 pointPos = Vector2.zero;
        // Tap point in viewport-local coordinates.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(scrollRect.viewport,
            eventData.position, eventData.pressEventCamera, out pointPos);

        Debug.Log("pointPos="+ pointPos);

        // The fitted size is recomputed from the texture rather than read from the rect, because
        // the rect may already be zoomed.
        Vector2 rectSize = Vector2.zero;
        if (image.texture.width * 1.0f / image.texture.height > scrollRect.viewport.rect.size.x / scrollRect.viewport.rect.size.y)
        {
            rectSize = new Vector2(scrollRect.viewport.rect.size.x, scrollRect.viewport.rect.size.x * (image.texture.height) / (image.texture.width));
        }
        else
        {
            rectSize = new Vector2(
                scrollRect.viewport.rect.size.y * (image.texture.width * 1.0f / image.texture.height),
                scrollRect.viewport.rect.size.y);
        }

        // Below half the zoomed width counts as not zoomed: with a fitted width of 1000, anything
        // under 1250 zooms in to 2500, otherwise it zooms out.
        if (rectImage.rect.width < rectSize.x * scaleZoom*0.5f)
        {
            if(CallZoom!=null)
            {
                CallZoom(true);
            }
            tweener = rectImage.DOSizeDelta(rectSize * scaleZoom, 0.3f).SetEase(Ease.Linear);
            // Moving by -point*(scale-1) keeps the tapped spot in place, e.g. a tap at (100,0)
            // with 2.5 moves the content to (-150,0).
            rectImage.DOAnchorPos(-pointPos * (scaleZoom - 1), 0.3f).SetEase(Ease.Linear).OnComplete(() =>
            {
                // Panning is enabled only after the zoom-in finishes.
                scrollRect.enabled = true;
            });

        }
        else
        {
            tweener = rectImage.DOSizeDelta(rectSize, 0.3f).SetEase(Ease.Linear);
            rectImage.DOAnchorPos(Vector2.zero, 0.3f).SetEase(Ease.Linear).OnComplete(() =>
            {
                // Panning is disabled before the callback reports the zoom-out, which turns paging
                // back on.
                scrollRect.enabled = false;
                if (CallZoom != null)
                {
                    CallZoom(false);
                }
            });
        }
        

    }


   
}
