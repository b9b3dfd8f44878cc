/*
 * Shows one image full screen inside a ScrollRect, fitted to the viewport, with double-tap zoom
 * and an optional save button. Init either uses a given texture at once or queues a local or
 * network load. The load callback sizes the image and shows the save button when allowed. Both
 * paths fade the image in from the zero alpha set in OnOpen. ZoomTexture tweens between the fitted
 * size and 2.5 times it, enabling ScrollRect panning only once zoomed in.
 */
using ZalreRen;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FullScreenView : UIBase, IPointerClickHandler, IEventSystemHandler, IDragHandler, IPointerDownHandler
{
    public ScrollRect scrollRect;
    private CanvasGroup canvasGroup;
    public RawImage image;
    private RectTransform rectImage;
    public Button btnClose;
    public Button btnDown;
    private bool isDrag;
    private Tweener tweener;
    /// <summary>
    /// Zoom factor applied to the fitted size; half of it also sets the threshold that decides
    /// between zooming in and zooming out.
    /// </summary>
    private float scaleZoom = 2.5f;
    //操作状态{只显示，编辑}
    private bool isAction = true;
    /// <summary>
    /// 操作状态
    /// </summary>
    public bool IsActivate
    {
        get
        {
            return isAction;
        }
        set
        {
            // Panning is allowed only while zoomed in; otherwise the fitted image stays fixed.
            isAction = value;
            //用户是否开始操作
            scrollRect.enabled = isAction;
            
        }
    }

    //记录上次点击时间
    float firstClicked = 0f;
    //记录本次点击时间
    float secondClicked = 0f;
    /// <summary>
    /// Maximum seconds between two taps for them to count as a double tap.
    /// </summary>
    float Interval = 0.5f;

    public override void OnOpen()
    {
        // The CanvasGroup drives the fade-in; its alpha starts at 0, so the image stays hidden
        // until Init fades it.
        canvasGroup = image.gameObject.AddMissingComponent<CanvasGroup>();
        rectImage = image.GetComponent<RectTransform>();
        btnClose.onClick.AddListener(Close);
        btnDown.onClick.AddListener(Down);
        canvasGroup.alpha = 0;
        IsActivate = false;
    }

    private void Down()
    {
        try
        {
            Debug.Log("editor || windowsPlayer model");
            // An empty save path counts as no choice made, and nothing is written.
            ClientFrame.NativeManager.windowsSavePath = SDKCall.instance.SavePNGWindows("jpg");
            if (string.IsNullOrEmpty(ClientFrame.NativeManager.windowsSavePath))
            {
                return;
            }
            // Encoding requires image.texture to be a readable Texture2D; any exception from the
            // save is caught and only logged.
            if (ClientFrame.NativeManager.instance.SaveDataToGallery((image.texture as Texture2D).EncodeToJPG(100), SDKCall.instance.name, "CallBackSaveDataToGallery", ".jpg"))
            {
                Debug.Log("￥￥￥￥￥出图成功");
            }
            else
            {
                Debug.Log("￥￥￥￥￥出图失败");
            }
        }
        catch (Exception e)
        {
            Debug.Log("error=" + e);
        }
    }
    private void Close()
    {
        UIMgr.Instance.Close("FullScreenView");
    }
    public void Init(Texture2D texture = null, string localUrl = null, string netUrl = null,bool allowDown=false)
    {
        // The save button stays hidden unless a queued load completes with allowDown true.
        btnDown.gameObject.SetActive(false);
        if (texture != null)
        {
            image.texture = texture;
            rectImage.anchorMin = Vector2.one * 0.5f;
            rectImage.anchorMax = Vector2.one * 0.5f;
            canvasGroup.DOFade(1, 0.5f);
            // Fits the texture inside the viewport while keeping its aspect ratio: if the texture
            // is relatively wider than the viewport, width fills it; otherwise height does. For
            // example, a 2000x1000 texture in a 1000x1000 viewport has aspect 2 > 1, giving a size
            // of 1000x500.
            if (image.texture.width * 1f / image.texture.height > (scrollRect.viewport.rect.size.x / scrollRect.viewport.rect.size.y))
            {
                rectImage.sizeDelta = new Vector2(scrollRect.viewport.rect.size.x, scrollRect.viewport.rect.size.x * image.texture.height / image.texture.width);
            }
            else
            {
                rectImage.sizeDelta = new Vector2(scrollRect.viewport.rect.size.y * image.texture.width * 1f / image.texture.height, scrollRect.viewport.rect.size.y);
            }
            rectImage.anchoredPosition = Vector2.zero;
        }

        if (string.IsNullOrEmpty(localUrl) == false)
        {
            image.gameObject.AddMissingComponent<ImageLoadVisible>().Add(localUrl, netUrl, delegate (Texture2D tex)
            {
                btnDown.gameObject.SetActive(allowDown);
                canvasGroup.DOFade(1, 0.5f);
                scrollRect.content.anchorMin = Vector2.one * 0.5f;
                scrollRect.content.anchorMax = Vector2.one * 0.5f;
                if (tex.width * 1f / tex.height > (scrollRect.viewport.rect.size.x / scrollRect.viewport.rect.size.y))
                {
                    // Uses the same fit as for a given texture, rounded up to whole units.
                    rectImage.sizeDelta = new Vector2(Mathf.CeilToInt(scrollRect.viewport.rect.size.x), Mathf.CeilToInt(scrollRect.viewport.rect.size.x * tex.height / (float)tex.width));
                }
                else
                {
                    rectImage.sizeDelta = new Vector2(Mathf.CeilToInt(scrollRect.viewport.rect.size.y * tex.width * 1f / tex.height), Mathf.CeilToInt(scrollRect.viewport.rect.size.y));
                }
                scrollRect.content.anchoredPosition = Vector2.zero;
            });
        }
    }

    public override void OnClose()
    {
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Any drag between pointer down and click causes the click to be ignored as a tap.
        isDrag = true;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (isDrag == false)
        {
            secondClicked = Time.realtimeSinceStartup;
            // A second tap within Interval of the recorded tap zooms and leaves firstClicked
            // unchanged; otherwise this tap becomes the new reference.
            if (secondClicked - firstClicked < Interval)
            {
                ZoomTexture(eventData);
                return;
            }
            firstClicked = secondClicked;

        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isDrag = false;
    }

    private void ZoomTexture(PointerEventData eventData)
    {
        if (eventData.rawPointerPress.gameObject == rectImage.gameObject)
        {
            Debug.Log("eventData=" + eventData.pointerPress.name);
            if (tweener != null)
            {
                // Stops a running size tween so that a new tap does not fight the previous one.
                tweener.Kill();
            }
            Vector2 pos = Vector2.zero;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(scrollRect.viewport, eventData.position, eventData.pressEventCamera, out pos);

            Vector2 oriSize;

            // Recomputes the fitted size with the same rule as Init, so the zoom target depends on
            // the texture and viewport, not on the current rect.
            if ((float)image.texture.width * 1f / image.texture.height > (scrollRect.viewport.rect.size.x / scrollRect.viewport.rect.size.y))
            {
                oriSize = new Vector2(scrollRect.viewport.rect.size.x, scrollRect.viewport.rect.size.x * image.texture.height / image.texture.width);
            }
            else
            {
                oriSize = new Vector2(scrollRect.viewport.rect.size.y * image.texture.width * 1f / image.texture.height, scrollRect.viewport.rect.size.y);
            }

            // Below 1.25 times the fitted width (2.5 x 0.5), the image counts as not zoomed and
            // zooms in; otherwise it returns to the fitted size.
            if (rectImage.rect.width < oriSize.x * scaleZoom * 0.5f)
            {
                tweener = rectImage.DOSizeDelta(oriSize * scaleZoom, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    IsActivate = true;
                });

                // Shifting by -pos times 1.5 keeps the tapped point under the finger. A tap 100
                // units right of centre moves to 250 after scaling, and the -150 shift brings it
                // back to 100.
                rectImage.DOAnchorPos(-pos * (scaleZoom - 1f), 0.5f).SetEase(Ease.Linear);
            }
            else
            {
                tweener = rectImage.DOSizeDelta(oriSize, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    IsActivate = false;
                });

                rectImage.DOAnchorPos(Vector2.zero, 0.5f).SetEase(Ease.Linear);
            }
        }
    }
}
