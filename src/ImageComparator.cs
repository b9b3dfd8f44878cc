/*
 * Shows an original image with a compared image over it, and a slider drives the compared image's
 * fill amount so the view can wipe between the two. Images come from URLs or textures through the
 * two Init overloads. Enabling puts the wipe back at half, and disabling puts a placeholder sprite
 * on both images. Delete and download clicks go to callbacks set by the owner, and the third
 * button opens a full screen view of the compared texture.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class ImageComparator : MonoBehaviour
{
    [SerializeField] private Image originalImg;
    [SerializeField] private Image comparImg;
    [SerializeField] private Slider slider;
    [SerializeField] Button delBtn;
    [SerializeField] Button downloadBtn;
    [SerializeField] Button changeColorBtn;
    [SerializeField] GameObject imgIsNull;
    internal Action onDeleteEvent;
    internal Action onDownLoadEvent;
    Sprite defaultSprite;

    private void Awake()
    {
        // Placeholder restored in OnDisable, so a reused card doesn't keep showing the previous
        // result.
        defaultSprite = Resources.Load<Sprite>("1px");
        delBtn.gameObject.GetComponent<RectTransform>().sizeDelta = Vector2.one * 20;
        downloadBtn.gameObject.GetComponent<RectTransform>().sizeDelta = Vector2.one * 20;
        changeColorBtn.gameObject.GetComponent<RectTransform>().sizeDelta = Vector2.one * 20;
    }
    void OnEnable()
    {
        // Slider and fill are set separately because the slider listener is only attached in
        // Start, and OnEnable can run before it.
        slider.value = 0.5f;
        comparImg.fillAmount = 0.5f;
    }

    void OnDisable()
    {
        originalImg.sprite = defaultSprite;
        comparImg.sprite = defaultSprite;
    }
    /// <summary>
    /// 从网络读取
    /// </summary>
    /// <param name="originalUrl"></param>
    /// <param name="comparUrl"></param>
    public void Init(string originalUrl, string comparUrl)
    {
        if (!string.IsNullOrWhiteSpace(originalUrl))
        {
            // Both load callbacks write to the same null marker, so whichever load finishes last
            // decides whether it shows.
            TExpand.LoadImg(originalImg, originalUrl, AspectRatioFitter.AspectMode.FitInParent, (tex) =>
            {
                imgIsNull.gameObject.SetActive(tex == null);
            });
        }
        if (!string.IsNullOrWhiteSpace(comparUrl))
        {
            TExpand.LoadImg(comparImg, comparUrl, AspectRatioFitter.AspectMode.None, (tex) =>
            {
                imgIsNull.gameObject.SetActive(tex == null);
                // The compared image gets no aspect fitting and is stretched to its anchors so it
                // lines up with the wipe area.
                SetImgRect(comparImg);
            });
        }

    }
    /// <summary>
    /// 从本地读取
    /// </summary>
    /// <param name="originalTex"></param>
    /// <param name="comparTex"></param>
    public void Init(Texture2D originalTex, Texture2D comparTex)
    {
        // Both textures are required; if either is null, the images keep their current sprites.
        if (originalTex == null || comparTex == null) return;
        // The sprite covers the whole texture with a centred pivot.
        originalImg.sprite = originalTex == null ? null : Sprite.Create(originalTex, new Rect(0, 0, originalTex.width, originalTex.height), new Vector2(0.5f, 0.5f));
        comparImg.sprite = comparTex == null ? null : Sprite.Create(comparTex, new Rect(0, 0, comparTex.width, comparTex.height), new Vector2(0.5f, 0.5f));
        SetImgRect(comparImg);
    }

    /// <summary>
    /// 設置贴图尺寸和屏幕一致
    /// </summary>
    void SetImgRect(Image image)
    {
        var rect = image.GetComponent<RectTransform>();
        // Zeroing both offsets makes the rect match its anchors, which fills the parent when the
        // anchors stretch.
        rect.offsetMin = Vector2.zero;
        rect.offsetMax = Vector2.zero;
    }

    // Start is called before the first frame update
    void Start()
    {
        if (slider != null && comparImg != null)
        {
            // The slider value becomes the fill amount directly; for example, 0.3 shows 30% of the
            // compared image.
            slider.onValueChanged.AddListener((value) => { comparImg.fillAmount = value; });
        }
        delBtn.onClick.AddListener(() => { onDeleteEvent?.Invoke(); });
        downloadBtn.onClick.AddListener(() => { onDownLoadEvent?.Invoke(); });
        changeColorBtn.onClick.AddListener(() => {
            UIMgr.Instance.Open("FullScreenView", false, (obj1) => {
                // Reads comparImg.sprite at click time, so a sprite must be present when the
                // button is pressed.
                obj1.GetComponent<FullScreenView>().Init(comparImg.sprite.texture, null, null, true);
            });
        });
    }

    internal byte[] GetDataBytes()
    {
        // Both early returns give null, since default for byte[] is null.
        if (comparImg == null) return default;
        if (comparImg.sprite == null) return null;
        return TExpand.SpriteToPngBytes(comparImg.sprite);
    }
}
