/*
 * Shows one image fitted inside a ScrollRect viewport, toggles a 2.5x zoom around the clicked
 * point on double click, and saves the image to the gallery as JPG. Init fits the texture and
 * fades it in. The pointer handlers feed ZoomTexture, which tweens size and position and enables
 * scrolling only while zoomed in. Awake gives the RawImage a private copy of the material, whose
 * shader floats are driven by UIImageAdjustment callbacks. Saving bakes those same floats into the
 * exported pixels by rendering through that copy.
 */
using ZalreRen;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIAIBigWindowBig : MonoBehaviour, IPointerClickHandler, IDragHandler, IPointerDownHandler
 {
    public ScrollRect scrollRect;
    private CanvasGroup canvasGroup;
    public RawImage image;
    private RectTransform rectImage;
    public Button btnDown;
    [SerializeField] private UIImageAdjustment ui_adjustment;
    private bool isAction = true;
    /// <summary>
    /// Scrolling is enabled only while zoomed in. ZoomTexture sets this from its tween completion
    /// callbacks, and Awake starts it false.
    /// </summary>
    public bool IsActivate
    {
        get
        {
            return isAction;
        }
        set
        {
            isAction = value;
            scrollRect.enabled = isAction;
        }
    }

    [SerializeField] private Material mat;
    private Material mat_instance;
    private void Awake()
    {
        // The CanvasGroup starts at alpha 0, so the image stays invisible until Init fades it in.
        canvasGroup = image.gameObject.AddMissingComponent<CanvasGroup>();
        rectImage = image.GetComponent<RectTransform>();
        btnDown.onClick.AddListener(Down);
        canvasGroup.alpha = 0f;
        IsActivate = false;
        // Cloning the material means the adjustment controls change only this window's copy, not
        // the shared asset; OnDestroy releases the copy.
        mat_instance = Instantiate(mat);
        image.material = mat_instance;
        ui_adjustment.Init();
        // Each adjustment callback writes its value into one shader float of the copy, so the
        // preview updates live and ImageAdjustment later exports the same look.
        ui_adjustment.ActionOnChangeMingAn =(f) => {
            mat_instance?.SetFloat("_Brightness", f);
        };
        ui_adjustment.ActionOnChangeDBD = (f) => {
            mat_instance?.SetFloat("_Contrast", f);
        };
        ui_adjustment.ActionOnChangeBHD = (f) => {
            mat_instance?.SetFloat("_Saturation", f);
        };
        ui_adjustment.ActionOnChangeGamma = (f) => {
            mat_instance?.SetFloat("_Gamma", f);
        };
        ui_adjustment.ActionOnChangeSW = (f) => {
            mat_instance?.SetFloat("_Temperature", f);
        };
        ui_adjustment.ActionOnChangeSD = (f) => {
            mat_instance?.SetFloat("_Tint", f);
        };
        ui_adjustment.ActionOnChangeLB = (f) => {
            mat_instance?.SetFloat("_HighlightCompress", f);
        };
        ui_adjustment.ActionOnChangeAB = (f) => {
            mat_instance?.SetFloat("_ShadowLift", f);
        };
    }
    private void OnDestroy()
    {
        if (mat_instance != null)
        {

            Destroy(mat_instance);
            mat_instance = null;
        }
       

    }
    private void Down()
    {
        // Exceptions are only logged, including the InvalidCastException raised when the RawImage
        // holds a texture that isn't a Texture2D.
        try
        {
            Debug.Log("editor || windowsPlayer model");
            // The returned path is stored on NativeManager for the native save, and an empty
            // result stops the save before any encoding.
            ClientFrame.NativeManager.windowsSavePath = SDKCall.instance.SavePNGWindows("jpg");
            if (string.IsNullOrEmpty(ClientFrame.NativeManager.windowsSavePath)) { return; }
            ImageAdjustment(image);
        }
        catch (Exception e)
        {
            Debug.Log("error=" + e);
        }

    }
    private void ImageAdjustment(RawImage image)
    {
        Texture2D tex = (Texture2D)image.texture;
        if (tex == null) { return; }
        // Without the material copy, the raw pixels are saved unchanged.
        if (mat_instance == null)
        {
            ClientFrame.NativeManager.instance.SaveDataToGallery(tex.EncodeToJPG(100), SDKCall.instance.name, "CallBackSaveDataToGallery", ".jpg");
            return;
        }
        Texture2D texture2D = new Texture2D(tex.width, tex.height, TextureFormat.RGBA32, false);
        RenderTexture renderTexture = new RenderTexture(tex.width, tex.height, 0);
        // Blitting through the material copy applies the current adjustment values. ReadPixels
        // then copies the result from the active RenderTexture into a readable RGBA32 texture for
        // JPG encoding.
        Graphics.Blit(image.texture, renderTexture, mat_instance);
        RenderTexture.active = renderTexture;
        texture2D.ReadPixels(new Rect(0, 0, tex.width, tex.height), 0, 0);
        texture2D.Apply();
        // The active render target is reset, and both temporary textures are destroyed after each
        // save.
        RenderTexture.active = null;
        Destroy(renderTexture);
        renderTexture = null;
        ClientFrame.NativeManager.instance.SaveDataToGallery(texture2D.EncodeToJPG(100), SDKCall.instance.name, "CallBackSaveDataToGallery", ".jpg");
        Destroy(texture2D);
        texture2D = null;
    }
    public void Init(Texture2D texture)
    {

        if (texture != null)
        {
            image.texture = texture;
            rectImage.anchorMin = Vector2.one * 0.5f;
            rectImage.anchorMax = Vector2.one * 0.5f;
            canvasGroup.DOFade(1f, 0.5f);
            // Fits the texture inside the viewport by comparing aspect ratios, with 1f forcing
            // float division. An 800x600 viewport (1.33) and a 1920x1080 texture (1.78) take the
            // first branch, giving 800x450; a 1080x1920 texture takes the second, giving
            // 337.5x600.
            if (image.texture.width * 1f / image.texture.height > scrollRect.viewport.rect.size.x / scrollRect.viewport.rect.size.y)
            {
                rectImage.sizeDelta = new Vector2(scrollRect.viewport.rect.size.x, scrollRect.viewport.rect.size.x * image.texture.height / image.texture.width);
            }
            else
            {
                rectImage.sizeDelta = new Vector2(scrollRect.viewport.rect.size.y * image.texture.width * 1f / image.texture.height, scrollRect.viewport.rect.size.y);
            }
            rectImage.anchoredPosition = Vector2.zero;
        }
    }

    private Tweener tweener;
    private float scaleZoom = 2.5f;
    /// <summary>
    /// Set by OnDrag and cleared by OnPointerDown, so a press that turned into a drag is not
    /// counted as a click.
    /// </summary>
    private bool isDrag = false;

    public void OnDrag(PointerEventData eventData)
    {
        isDrag = true;
        
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isDrag = false;
    }

    float firstClicked;
    float secondClicked;
    private float Interval = 0.5f;
    public void OnPointerClick(PointerEventData eventData)
    {
        if (!isDrag)
        {
             // Uses unscaled real time. A click within Interval (0.5 s) of the stored first click
             // zooms; otherwise it becomes the new first click. firstClicked is not updated after
             // a zoom, so further clicks within 0.5 s of it also toggle zoom.
             secondClicked = Time.realtimeSinceStartup;
             if (secondClicked - firstClicked < Interval)
             {
                ZoomTexture(eventData);
            }
            else
             {
                firstClicked = secondClicked;
             }
        }
     
    }

    private void ZoomTexture(PointerEventData eventData)
    {
        // Only a press that landed directly on the image itself triggers zoom.
        if(eventData.rawPointerPress.gameObject == rectImage.gameObject)
        {
            Debug.Log("eventData=" + eventData.pointerPress.name);
            if (tweener != null)
            {
                tweener.Kill();
            }

            Vector2 pos = Vector2.zero;
            // Gets the click point in viewport-local coordinates, which keeps that spot under the
            // pointer while zooming.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(scrollRect.viewport, eventData.position, eventData.pressEventCamera, out pos);

            Vector2 vec = Vector2.zero;
            // Recomputes the fitted, unzoomed size exactly as Init does.
            if (image.texture.width * 1f / image.texture.height > scrollRect.viewport.rect.size.x / scrollRect.viewport.rect.size.y)
            {
                vec = new Vector2(scrollRect.viewport.rect.size.x, scrollRect.viewport.rect.size.x * image.texture.height / image.texture.width);

            }
            else
            {
                vec = new Vector2(scrollRect.viewport.rect.size.y * image.texture.width * 1f / image.texture.height, scrollRect.viewport.rect.size.y);

            }
            // Zooms in when the current width is under half the zoomed width (1.25 times the
            // fitted width), otherwise zooms back out. A fitted width of 800 gives a 2000 target
            // and a 1000 threshold, so an unzoomed 800 zooms in and a zoomed 2000 zooms out.
            if(rectImage.rect.width < vec.x * scaleZoom * 0.5f)
            {
                tweener = rectImage.DOSizeDelta(vec * scaleZoom, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    IsActivate = true;
                });
                // Moving to -pos * 1.5 keeps the clicked point fixed: a point at offset p from the
                // centered image sits at 2.5p after scaling, and -1.5p + 2.5p = p. A click at
                // (100, 50) moves the image to (-150, -75).
                rectImage.DOAnchorPos(-pos * (scaleZoom - 1), 0.5f).SetEase(Ease.Linear);
            }
            else
            {
                tweener = rectImage.DOSizeDelta(vec, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    IsActivate = false;
                });
                rectImage.DOAnchorPos(Vector2.zero, 0.5f).SetEase(Ease.Linear);
            }

        }
    }
}
