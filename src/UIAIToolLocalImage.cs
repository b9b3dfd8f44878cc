/*
 * Shows one image slot that the user fills from a platform photo picker, or that code fills from a
 * texture or a URL. It keeps the upload, image and delete objects in step with whether a texture
 * is held and whether editing is allowed. Every fill goes through SetTexture2D(Texture2D), which
 * stores the texture, builds a sprite, fits the aspect ratio and raises OnValueChangedEvent; the
 * URL overload and the upload button both end there. Deleting clears the slot separately and
 * raises only OnDeleteEvent. isHavEdit, toggled by OnNotEdit and OnHavEdit, decides whether the
 * upload and delete buttons can appear.
 */
using System;
using System.Collections.Generic;
using ZalreRen;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// 选择本地图片
/// </summary>
public class UIAIToolLocalImage : MonoBehaviour
{
    [SerializeField] private Button uploadBtn;
    [SerializeField] public Button previewBtn;
    [SerializeField] private Button deleteBtn;
    [SerializeField] private Image img;
    [SerializeField] private GameObject uploadGo;
    [SerializeField] private GameObject imgGo;
    [SerializeField] private CanvasGroup delCanvasGroup;
    public System.Action OnDeleteEvent;
    public delegate void OnValueChangedDelegate(Texture2D texture);
    public event OnValueChangedDelegate OnValueChangedEvent; //值改变回调

    Texture2D selectTexture2D = null;
    public Action OverridePreviewEvent;

    void Reset()
    {
        // Unity calls Reset in the editor to wire fields from child paths; previewBtn and img both
        // come from the same "mask/Image" object, so clicking the shown picture is what opens the
        // preview.
        uploadBtn = transform.Find("upload").GetComponent<Button>();
        previewBtn = transform.Find("mask/Image").GetComponent<Button>();
        deleteBtn = transform.Find("delete").GetComponent<Button>();
        img = transform.Find("mask/Image").GetComponent<Image>();
        uploadGo = transform.Find("upload").gameObject;
        imgGo = transform.Find("mask").gameObject;
    }

    void Start()
    {
        //绑定上传按钮事件
        BindUploadBtnEvent();
        //绑定预览按钮事件
        BindPreviewBtnEvent();
        //绑定删除按钮事件
        BindDeleteBtnEvent();

        // The delete button is revealed on hover by fading its CanvasGroup rather than by toggling
        // it; the activeInHierarchy check leaves the group untouched while no deletable image is
        // shown.
        TExpand.BindMouseEvent(gameObject, EventTriggerType.PointerEnter, (_) =>
        {
            if (deleteBtn.gameObject.activeInHierarchy)
            {
                delCanvasGroup.alpha = 1;
                delCanvasGroup.interactable = true;
            }
        });
        TExpand.BindMouseEvent(gameObject, EventTriggerType.PointerExit, (_) =>
        {
            if (deleteBtn.gameObject.activeInHierarchy)
            {
                delCanvasGroup.alpha = 0;
                delCanvasGroup.interactable = false;
            }
        });
    }

    /// <summary>
    /// Starts true; while it is false, SetTexture2D never shows the upload or delete buttons,
    /// whatever texture is set.
    /// </summary>
    bool isHavEdit = true; //是否控制可以编辑

    internal void SetTexture2D(Texture2D texture2D = null, bool localFile = false)
    {
        //选择了相应的图片
        uploadGo.gameObject.SetActive(texture2D == null && isHavEdit);
        deleteBtn.gameObject.SetActive(texture2D != null && isHavEdit);
        imgGo.gameObject.SetActive(texture2D != null);

        selectTexture2D = texture2D;
        img.sprite = TextureToSprite(texture2D);

        if (texture2D != null)
        {
            //调整图片尺寸
            var aspectRatioFitter = img.gameObject.AddMissingComponent<AspectRatioFitter>();
            //图片的宽高比
            aspectRatioFitter.aspectRatio = (float)texture2D.width / texture2D.height;
            //适应父容器
            aspectRatioFitter.aspectMode = AspectRatioFitter.AspectMode.FitInParent;
        }

        // Raised on every call, including null, so parents recount filled slots after both fills
        // and clears.
        OnValueChangedEvent?.Invoke(texture2D);
    }

    internal void SetTexture2D(string url)
    {
        // The loaded texture is routed back through the Texture2D overload so visibility, fitting
        // and the change event behave as they do for a picked image.
        TExpand.LoadImg(img, url, AspectRatioFitter.AspectMode.FitInParent, (tex) =>
        {
            SetTexture2D(tex);
        });
    }

    internal Texture2D GetTexture2D()
    {
        return selectTexture2D;
    }


    internal void OnNotEdit()
    {
        // Only the flag, this object's own Image and the delete button change here; the upload
        // button keeps its state until the next SetTexture2D applies the flag.
        isHavEdit = false;
        GetComponent<Image>().enabled = false;
        deleteBtn.gameObject.SetActive(false);
    }

    internal void OnHavEdit()
    {
        isHavEdit = true;
        GetComponent<Image>().enabled = true;
        deleteBtn.gameObject.SetActive(true);
    }

    /// <summary>
    /// 绑定删除按钮事件
    /// </summary>
    private void BindDeleteBtnEvent()
    {
        // Clears state directly rather than through SetTexture2D, so OnValueChangedEvent is not
        // raised; listeners learn of the removal only through OnDeleteEvent.
        deleteBtn.onClick.AddListener(() =>
        {
            selectTexture2D = null;
            uploadGo.gameObject.SetActive(true);
            imgGo.gameObject.SetActive(false);
            deleteBtn.gameObject.SetActive(false);

            OnDeleteEvent?.Invoke();
        });
    }

    /// <summary>
    /// 绑定上传按钮事件
    /// </summary>
    private void BindUploadBtnEvent()
    {
        uploadBtn.onClick.AddListener(() =>
        {
            SelectLocalImg((tex) =>
            {
                SetTexture2D(tex);
            });
        });
    }

    /// <summary>
    /// 绑定预览按钮事件
    /// </summary>
    private void BindPreviewBtnEvent()
    {
        previewBtn.onClick.AddListener(() =>
        {
            // A set OverridePreviewEvent fully replaces the default preview, even when no texture
            // is held.
            if (OverridePreviewEvent != null)
            {
                OverridePreviewEvent();
            }
            else
            {
                if (selectTexture2D == null)
                {
                    return;
                }

                // The default preview passes the texture as both key and value, with one label and
                // a one-entry order list, so the big window shows just this image.
                UIMgr.Instance.Open(nameof(UIAIBigWindowView), false, (UnityEngine.GameObject g) =>
                {
                    if (g != null)
                    {
                        UIAIBigWindowView view = g.GetComponent<UIAIBigWindowView>();
                        view.Init(new Dictionary<object, Texture2D>() {{selectTexture2D, selectTexture2D}},
                            new Dictionary<object, string>() {{selectTexture2D, "原始图"}},
                            new List<object>() {selectTexture2D}, null);
                    }
                });
            }
        });
    }

    /// <summary>
    /// 选择本地图片
    /// </summary>
    /// <param name="CallBack"></param>
    void SelectLocalImg(System.Action<Texture2D> CallBack)
    {
        // A picked texture is accepted only if each side is at least 15 px, the area is at most
        // 36,000,000 pixels, and width/height lies between 1/16 and 16. A failure shows a hint and
        // drops the texture, and a null result does nothing. For example, 100×2000 passes the size
        // and area checks, but its ratio of 0.05 is below 0.0625, so it is rejected.
        SDKCall.instance.CallPhoto((tex) =>
        {
            if (tex != null)
            {
                //宽度或高度使用的像素需≥15px
                if (tex.width <= 14 || tex.height <= 14)
                {
                    Manager.ManagerMessage.Get().HintInfoView(Manager.ELanguageCode.e_Code431, 3);
                    return;
                }

                //图像面积小于等于3600万像素
                if (tex.width * tex.height > 36000000)
                {
                    Manager.ManagerMessage.Get().HintInfoView(Manager.ELanguageCode.e_Code432, 3);
                    return;
                }

                var ratio = (float)tex.width / tex.height;
                if (ratio < 0.0625f || ratio > 16f)
                {
                    Manager.ManagerMessage.Get().HintInfoView(Manager.ELanguageCode.e_Code433, 3);
                    return;
                }

                CallBack?.Invoke(tex);
            }
        }, true);
    }


    private Sprite TextureToSprite(Texture2D texture)
    {
        if (texture == null)
        {
            return null;
        }

        // The sprite covers the whole texture with a centred pivot; a null texture gives a null
        // sprite, so SetTexture2D can pass it straight through.
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }

    void OnDestroy()
    {
        // Dropping all subscribers here releases the handlers that parent panels attached in their
        // Start.
        if (OnValueChangedEvent != null)
        {
            OnValueChangedEvent = null;
        }
    }
}
