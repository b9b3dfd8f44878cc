/*
 * One pager cell that shows a RenderTask's thumbnail inside its own ScrollRect and can zoom it.
 * Init must run first: it sizes the cell to the pager viewport and caches the scroll content, its
 * RawImage and the parent PhotosCtl. SetPicture fits the image inside the viewport and keeps its
 * aspect ratio. ZoomTexture switches between that fitted size and scaleZoom times it, and turns
 * off pager swipes while zoomed.
 */
using CommFun;
using DG.Tweening;
using BelraDor;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ZalreRen;
using UnityEngine.XR.ARFoundation;

public class PhotosItemCtl : MonoBehaviour
{
    ScrollRect scrollRect;
    [HideInInspector]
    public RectTransform rectTran;
    Tweener tweener;
    /// <summary>
    /// Zoomed size is 2.5 times the fitted size.
    /// </summary>
    float scaleZoom = 2.5f;// 放大的倍数
    [HideInInspector]
    public RenderTask currentBC;
    [HideInInspector]
    public RawImage image;
    RectTransform rectImage;
    PhotosCtl photosCtl;
    public void Init(Vector2 size)
    {
        scrollRect = this.GetComponent<ScrollRect>();
        scrollRect.enabled = false;

        rectTran = this.transform as RectTransform;
        rectTran.sizeDelta = size;
        image = scrollRect.content.GetComponent<RawImage>();
        rectImage = scrollRect.content;
        photosCtl = this.GetComponentInParent<PhotosCtl>();
    }
    public void SetPicture(Texture2D texture = null, RenderTask _bc = null)
    {
        // The same task reference returns at once, so cells rotated by PhotosCtl do not reload. A
        // null task still goes through and clears currentBC.
        if (currentBC != null && object.ReferenceEquals(currentBC, _bc))
            return;
        currentBC = _bc;
        if (texture != null)
        {
            image.texture = texture;
            rectImage.anchorMin = Vector2.one * 0.5f;
            rectImage.anchorMax = Vector2.one * 0.5f;
            // Fits by the wider ratio. For example, in a 1000×500 viewport (ratio 2), a 4000×1000
            // texture (ratio 4) becomes 1000×250, and a 1000×1000 texture becomes 500×500.
            if ((image.texture.width * 1.0f) / image.texture.height > scrollRect.viewport.rect.size.x / scrollRect.viewport.rect.size.y)
                rectImage.sizeDelta = new Vector2(scrollRect.viewport.rect.size.x, scrollRect.viewport.rect.size.x * image.texture.height / image.texture.width);
            else
                rectImage.sizeDelta = new Vector2(scrollRect.viewport.rect.size.y * image.texture.width * 1.0f / image.texture.height, scrollRect.viewport.rect.size.y);
            rectImage.anchoredPosition = Vector2.zero;
        }
        if (currentBC != null)
        {
            // The image's ImageLoadVisible component is given a cache-derived path and a URL built
            // from the task's thumbnail. Its callback fits the delivered texture with the same
            // rule as above and recentres it.
            image.gameObject.AddMissingComponent<ImageLoadVisible>().Add(CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(currentBC.thumbnail)), CommFuns.GetUrlForFileName(currentBC.thumbnail), (tex) =>
            {
                scrollRect.content.anchorMin = Vector2.one * 0.5f;
                scrollRect.content.anchorMax = Vector2.one * 0.5f;
                if ((tex.width * 1.0f) / tex.height > scrollRect.viewport.rect.size.x / scrollRect.viewport.rect.size.y)
                    rectImage.sizeDelta = new Vector2(scrollRect.viewport.rect.size.x, scrollRect.viewport.rect.size.x * tex.height / tex.width);
                else
                    rectImage.sizeDelta = new Vector2(scrollRect.viewport.rect.size.y * tex.width * 1.0f / tex.height, scrollRect.viewport.rect.size.y);
                scrollRect.content.anchoredPosition = Vector2.zero;
            }, true, false);
        }
    }


    public void ZoomTexture(PointerEventData eventData)
    {
        // Acts only when the raw press landed on the image content itself.
        if (eventData.rawPointerPress.gameObject == rectImage.gameObject)
        {
            Debug.Log("eventData=" + eventData.pointerPress.name);
            if (tweener != null)
            {
                tweener.Kill();
            }
            Vector2 pointPos = Vector2.zero;
            //将屏幕点击位置转换为局部坐标

            RectTransformUtility.ScreenPointToLocalPointInRectangle(scrollRect.viewport, eventData.position, eventData.pressEventCamera, out pointPos);
            Debug.Log("pointPos=" + pointPos);
            Vector2 size;
            // The fitted size is recomputed from the current texture so the zoom state can be
            // judged against it.
            if ((image.texture.width * 1.0f) / image.texture.height > scrollRect.viewport.rect.size.x / scrollRect.viewport.rect.size.y)
                size = new Vector2(scrollRect.viewport.rect.size.x, scrollRect.viewport.rect.size.x * image.texture.height / image.texture.width);
            else
                size = new Vector2(scrollRect.viewport.rect.size.y * image.texture.width * 1.0f / image.texture.height, scrollRect.viewport.rect.size.y);
            // A width under half the zoomed width counts as not zoomed. For a fitted width of
            // 1000, the zoomed width is 2500 and the threshold is 1250.
            if (rectImage.rect.width < size.x * scaleZoom * 0.5f)
            {
                photosCtl.IsActivate = false;
                tweener = rectImage.DOSizeDelta(size * scaleZoom, 0.3f).SetEase(Ease.Linear);
                // Offsetting by -point × (scale - 1) keeps the tapped spot in place. A tap at
                // local x 100 moves the content to -150, and 100 × 2.5 - 150 = 100.
                rectImage.DOAnchorPos(-pointPos * (scaleZoom - 1), 0.3f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    // The inner ScrollRect is enabled only after growing, so the zoomed image can
                    // then be panned.
                    scrollRect.enabled = true;
                });
            }
            else
            {
                tweener = rectImage.DOSizeDelta(size, 0.3f).SetEase(Ease.Linear);
                rectImage.DOAnchorPos(Vector2.zero, 0.3f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    // Pager swipes come back only after the image has shrunk back and recentred.
                    scrollRect.enabled = false; photosCtl.IsActivate = true;
                });

            }
        }
    }

}
