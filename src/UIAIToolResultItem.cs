/*
 * Drives one generation result card through the queued, generating, succeeded and failed states
 * with a prompt text and wait or failure markers. The AI type given to Init picks the child view
 * used in OnSuccessEvent and GetDataBytes. The image comparator serves the six image types, the
 * video preview serves the growth animation, and the model preview serves quick modeling. Child
 * buttons are routed through this card's callbacks. ResetData hides everything, including the card
 * itself.
 */
using System;
using System.Threading.Tasks;
using TMPro;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;

public class UIAIToolResultItem : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI promptTxt;
    [SerializeField] GameObject waitGo;
    [SerializeField] VideoPlayer videoPlayer;
    [SerializeField] RawImage videoImg;
    [SerializeField] GameObject failedGo;
    [SerializeField] ImageComparator imageComparator;
    [SerializeField] ModelPreview modelPreview;
    [SerializeField] VideoPreview videoPreview;
    UIAIToolViewNew.AIType aIType;

    internal Action onDeleteEvent;
    internal Action onDownLoadEvent;
    internal Action<string> onUpLoadEvent;

    private void Awake()
    {
        // One render texture, 1158 by 678 with a 24-bit depth buffer, is both the video player's
        // target and the raw image's texture, so decoded frames appear in the UI.
        var tex = new RenderTexture(1158, 678, 24);
        videoPlayer.targetTexture = tex;
        videoImg.texture = tex;
    }
    private void Start()
    {
        // Child views forward to this card's current handlers, so later assignments reach them.
        imageComparator.onDeleteEvent = () => onDeleteEvent?.Invoke();
        imageComparator.onDownLoadEvent = () => onDownLoadEvent?.Invoke();
        modelPreview.onUpLoadEvent = s => onUpLoadEvent?.Invoke(s);
        modelPreview.onDownLoadEvent = () => onDownLoadEvent?.Invoke();
        videoPreview.onDownLoadEvent = () => onDownLoadEvent?.Invoke();
    }

    internal void ResetData()
    {
        // Clears the card for reuse. aIType keeps its old value until the next Init.
        this.promptTxt.text = null;
        this.waitGo.gameObject.SetActive(false);
        this.failedGo.gameObject.SetActive(false);
        this.imageComparator.gameObject.SetActive(false);
        this.modelPreview.gameObject.SetActive(false);
        this.videoPreview.gameObject.SetActive(false);
        this.gameObject.SetActive(false);
    }

    public void Init(UIAIToolViewNew.AIType aIType)
    {
        this.aIType = aIType;
        gameObject.SetActive(true);
    }

    internal async Task<byte[]> GetDataBytes()
    {
        switch (aIType)
        {
            case UIAIToolViewNew.AIType.场景渲染:
            case UIAIToolViewNew.AIType.单品写真:
            case UIAIToolViewNew.AIType.毛胚精装:
            case UIAIToolViewNew.AIType.CAD户型转立体图:
            case UIAIToolViewNew.AIType.室内线稿渲染:
            case UIAIToolViewNew.AIType.建筑线稿渲染:
                {
                    // Synchronous: this is the PNG encoding of the compared sprite.
                    return imageComparator.GetDataBytes();
                }
            case UIAIToolViewNew.AIType.生长动画:
                {
                    return await videoPreview.GetDataBytes();
                }
            case UIAIToolViewNew.AIType.快速建模:
                {
                    return await modelPreview.GetDataBytes();
                }
            default:
                Debug.Log("未知的类型" + aIType.ToString());
                break;
        }
        // Unknown types are logged and give null.
        return null;
    }

    public void OnQueueEvent(int waitnum)
    {
        // For example, waitnum 3 shows that three tasks are ahead; 0 or below shows the
        // not-started text.
        if (waitnum > 0)
        {
            promptTxt.text = string.Format("当前排队中，前面有{0}个任务等待执行...", waitnum);
        }
        else
        {
            promptTxt.text = "任务未开始，请等待...";
        }
        waitGo.gameObject.SetActive(true);
    }

    public void OnGeneratingEvent()
    {
        promptTxt.text = "全力加载中...";
        waitGo.gameObject.SetActive(true);
    }

    public void OnSuccessEvent(string[] urls)
    {
        promptTxt.text = null;
        waitGo.gameObject.SetActive(false);
        switch (aIType)
        {
            case UIAIToolViewNew.AIType.场景渲染:
            case UIAIToolViewNew.AIType.单品写真:
            case UIAIToolViewNew.AIType.毛胚精装:
            case UIAIToolViewNew.AIType.CAD户型转立体图:
            case UIAIToolViewNew.AIType.室内线稿渲染:
            case UIAIToolViewNew.AIType.建筑线稿渲染:
                // Image types expect two URLs, original then compared. Fewer elements throw
                // IndexOutOfRangeException.
                imageComparator.Init(urls[0], urls[1]);
                imageComparator.gameObject.SetActive(true);
                break;
            case UIAIToolViewNew.AIType.生长动画:
                // The video type reads only the first URL.
                videoPreview.Init(urls[0]);
                videoPreview.gameObject.SetActive(true);
                break;
            case UIAIToolViewNew.AIType.快速建模:
                // Thumbnail then asset URL. Init runs before SetActive because ModelPreview loads
                // its thumbnail in OnEnable.
                modelPreview.Init(urls[0], urls[1]);
                modelPreview.gameObject.SetActive(true);
                break;
            default:
                Debug.Log($"没有{aIType}类型的AI工具");
                break;
        }
    }

    public void OnFailedEvent()
    {
        // Only the markers change on failure; child views are left as they were.
        promptTxt.text = "生成失败,本次无消耗";
        waitGo.gameObject.SetActive(false);
        failedGo.gameObject.SetActive(true);
    }
}
