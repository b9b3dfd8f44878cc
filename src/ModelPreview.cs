/*
 * Shows a model result. Init stores a thumbnail URL and an asset URL. OnEnable loads the thumbnail
 * and shows a no-data marker when the texture is null, and OnDisable puts back a placeholder.
 * GetDataBytes downloads the asset, and the upload button passes the asset URL to the owner.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

public class ModelPreview : MonoBehaviour
{
    [SerializeField] Image image;
    [SerializeField] Button delBtn;
    [SerializeField] Button downloadBtn;
    [SerializeField] Button uoloadBtn;
    [SerializeField] GameObject isDataNull;
    internal Action onDeleteEvent;
    internal Action onDownLoadEvent;
    internal Action<string> onUpLoadEvent;
    string thumbnail = null;
    string assetUrl = null;
    Sprite defaultSprite;

    private void Awake()
    {
        defaultSprite = Resources.Load<Sprite>("1px");
    }

    private void OnEnable()
    {
        // The load runs on every enable, so Init has to come before activation for a new thumbnail
        // to appear.
        TExpand.LoadImg(image, thumbnail, AspectRatioFitter.AspectMode.FitInParent, (tex) =>
        {
            isDataNull.gameObject.SetActive(tex == null);
        });
    }
    private void OnDisable()
    {
        image.sprite = defaultSprite;
    }

    internal async Task<byte[]> GetDataBytes()
    {
        if (!string.IsNullOrWhiteSpace(assetUrl))
        {
            return await TExpand.Download(assetUrl);
        }
        // Without an asset URL the result is null.
        return default;
    }

    //提供一个Init方法来初始化这个Item
    internal void Init(string thumbnail, string assetUrl)
    {
        this.thumbnail = thumbnail;
        this.assetUrl = assetUrl;
    }
    // Start is called before the first frame update
    void Start()
    {
        delBtn.onClick.AddListener(() => { onDeleteEvent?.Invoke(); });
        downloadBtn.onClick.AddListener(() => { onDownLoadEvent?.Invoke(); });
        // The lambda reads assetUrl at click time, so a later Init call is picked up.
        uoloadBtn.onClick.AddListener(() => { onUpLoadEvent?.Invoke(assetUrl); });

    }
}
