/*
 * Plays one video in an AVPro MediaPlayer, with a hover menu, play/pause toggles, a seekable
 * progress slider, a fullscreen toggle and a download hook. Init waits until the object is active,
 * caches the url to a local file through TExpand.CacheAsset and opens that file. The MetaDataReady
 * event then sizes the slider to the video's duration. UI handlers change only isPlay, and Update
 * applies it to the player every frame. Seeking saves the play state on pointer down and restores
 * it on pointer up. GetDataBytes returns the video's bytes from the cached file or from the url.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using RenderHeads.Media.AVProVideo;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 视频预览组件，负责视频播放、进度条控制、下载与UI交互等功能
/// </summary>
public class VideoPreview : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField]
    private GameObject menuGo;

    [SerializeField]
    private GameObject stopGo;

    [SerializeField]
    private Toggle[] switchToggle;

    [SerializeField]
    private Slider progressSlider;

    [SerializeField]
    private Toggle fullToggle;

    [SerializeField]
    private MediaPlayer mediaPlayer;

    [SerializeField]
    private TextMeshProUGUI durationTxt;

    [SerializeField]
    private TextMeshProUGUI prompt;

    [SerializeField]
    private Button downloadBtn;

    [SerializeField]
    private GameObject isDataNull;

    /// <summary>
    /// Index 0 is shown while playing (toggle on) and index 1 while paused; fullSprite follows the
    /// same order for fullscreen on and off.
    /// </summary>
    [SerializeField]
    private Sprite[] switchSprite;

    [SerializeField]
    private Sprite[] fullSprite;

    /// <summary>
    /// Raised by the download button; while it is null, clicks do nothing.
    /// </summary>
    internal Action onDownLoadEvent;
    bool isDragging;
    string url;
    string localPath;

    /// <summary>
    /// Captured in Awake so that leaving fullscreen can return the panel to its original parent.
    /// </summary>
    Transform parent;
    /// <summary>
    /// Null means no seek is in progress; it holds the play state from before the first
    /// pointer-down or begin-drag.
    /// </summary>
    bool? lastIsPlay;
    bool isPlay = true;

    void Awake()
    {
        parent = transform.parent;
    }

    /// <summary>
    /// 初始化事件绑定和播放控制
    /// </summary>
    void Start()
    {
        // 绑定下载按钮点击事件
        downloadBtn.onClick.AddListener(() =>
        {
            onDownLoadEvent?.Invoke();
        });

        // 绑定进度条的拖拽和鼠标事件
        TExpand.BindMouseEvent(progressSlider.gameObject, EventTriggerType.PointerDown, OnProgressSliderPointerDown);
        TExpand.BindMouseEvent(progressSlider.gameObject, EventTriggerType.PointerUp, OnProgressSliderPointerUp);
        // 绑定移动端事件
        TExpand.BindMouseEvent(progressSlider.gameObject, EventTriggerType.BeginDrag, OnProgressSliderPointerDown);
        TExpand.BindMouseEvent(progressSlider.gameObject, EventTriggerType.Drag, OnProgressSliderDrag);
        TExpand.BindMouseEvent(progressSlider.gameObject, EventTriggerType.EndDrag, OnProgressSliderPointerUp);
        // 视频播放事件监听
        mediaPlayer.Events.AddListener(OnVideoEvent);
        // All toggles mirror one state: a change on any of them updates the others without
        // notification, so their listeners do not fire again, and swaps every sprite.
        foreach (var c in switchToggle)
        {
            // 播放/暂停按钮切换
            c.onValueChanged.AddListener(arg0 =>
            {
                isPlay = arg0;
                stopGo.gameObject.SetActive(!isPlay);
                foreach (var xx in switchToggle)
                {
                    xx.SetIsOnWithoutNotify(arg0);
                    xx.GetComponent<Image>().sprite = arg0 ? switchSprite[0] : switchSprite[1];
                }
            });
        }

        // 全屏切换
        fullToggle.onValueChanged.AddListener(arg0 =>
        {
            fullToggle.GetComponent<Image>().sprite = arg0 ? fullSprite[0] : fullSprite[1];
            // Fullscreen reparents the panel under UIMgr.Instance.TopRoot, and turning it off
            // moves it back under parent; the anchors are reset to stretch in both cases.
            transform.parent = arg0 ? UIMgr.Instance.TopRoot : parent;
            var rect = GetComponent<RectTransform>();
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            rect.offsetMin = Vector2.zero;
            rect.offsetMax = Vector2.one;
        });
        mediaPlayer.Control.SetLooping(true);
    }

    /// <summary>
    /// 初始化视频源并设置播放状态
    /// </summary>
    /// <param name="url">视频资源链接</param>
    internal async void Init(string url)
    {
        this.url = url;
        prompt.text = "等待加载视频中...";
        await new WaitUntil(IsActiveInHierarchy);
        localPath = await TExpand.CacheAsset(gameObject, url);
        bool flag = File.Exists(localPath);
        // When the cached file is missing, the no-data object is shown and no media is opened, so
        // the prompt keeps its waiting text.
        isDataNull.gameObject.SetActive(!flag);
        if (flag)
        {
            mediaPlayer.OpenMedia(MediaPathType.AbsolutePathOrURL, localPath);
        }
    }

    /// <summary>
    /// 每帧更新视频播放进度显示与播放状态
    /// </summary>
    void Update()
    {
        if (mediaPlayer == null)
        {
            return;
        }

        // 判断是否播放并启动播放
        if (!mediaPlayer.Control.IsPlaying() && isPlay)
        {
            mediaPlayer.Control.Play();
        }
        else if (!isPlay)
        {
            mediaPlayer.Control.Stop();
        }

        // 更新时间进度与滑块
        durationTxt.text = FormatTime(mediaPlayer.Control.GetCurrentTime()) + " / " + FormatTime(mediaPlayer.Info.GetDuration());
        // The slider follows the playback time except while dragging, so the handle stays where
        // the user is dragging it.
        if (!isDragging)
        {
            progressSlider.value = (float)mediaPlayer.Control.GetCurrentTime();
        }
    }

    /// <summary>
    /// 监听视频播放事件，如加载完成或失败
    /// </summary>
    void OnVideoEvent(MediaPlayer player, MediaPlayerEvent.EventType type, ErrorCode code)
    {
        switch (type)
        {
            case MediaPlayerEvent.EventType.MetaDataReady:
                prompt.text = null;
                progressSlider.minValue = 0;
                // The slider's range is 0 to the duration in seconds, matching GetCurrentTime in
                // Update and the value passed to Seek.
                progressSlider.maxValue = (float)player.Info.GetDuration();
                player.Play();
                break;
            case MediaPlayerEvent.EventType.Error:
                prompt.text = "加载视频失败！";
                break;
        }
    }

    /// <summary>
    /// 进度条拖拽时暂停播放并记录原播放状态
    /// </summary>
    void OnProgressSliderPointerDown(BaseEventData baseEventData)
    {
        // PointerDown and BeginDrag both lead here during one drag; only the first call saves the
        // play state, so the second does not record the already-paused state.
        if (lastIsPlay == null)
        {
            lastIsPlay = isPlay;
        }

        isPlay = false;
        isDragging = true;
        // Seeks at once, so a simple click also jumps to the clicked position.
        OnProgressSliderDrag(null);
    }

    /// <summary>
    /// 拖动进度条跳转对应视频时间点
    /// </summary>
    void OnProgressSliderDrag(BaseEventData baseEventData)
    {
        mediaPlayer.Control.Seek(progressSlider.value);
    }

    /// <summary>
    /// 恢复进度条拖动结束前的播放状态
    /// </summary>
    void OnProgressSliderPointerUp(BaseEventData baseEventData)
    {
        if (lastIsPlay != null)
        {
            isPlay = (bool)lastIsPlay;
        }

        isDragging = false;
        // Resetting to null lets the next press save a fresh play state.
        lastIsPlay = null;
    }

    /// <summary>
    /// 格式化时间显示为 分:秒 格式
    /// </summary>
    string FormatTime(double seconds)
    {
        var timeSpan = TimeSpan.FromSeconds(seconds);
        // Only the minutes and seconds parts are shown, so 3725 seconds (1 h 2 min 5 s) displays
        // as 02:05.
        return $"{timeSpan.Minutes:D2}:{timeSpan.Seconds:D2}";
    }

    /// <summary>
    /// 获取视频数据字节流
    /// </summary>
    internal async Task<byte[]> GetDataBytes()
    {
        // Prefers the cached file; falls back to downloading the url; returns null when neither is
        // available.
        if (!string.IsNullOrWhiteSpace(localPath) && File.Exists(localPath))
        {
            using (FileStream fs = new FileStream(localPath, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, true))
            {
                byte[] fileBytes = new byte[fs.Length];
                int readLength = await fs.ReadAsync(fileBytes, 0, fileBytes.Length);
                // A single ReadAsync may return fewer bytes than requested; in that case only the
                // bytes read are copied into a shorter array.
                if (readLength != fileBytes.Length)
                {
                    byte[] truncatedBytes = new byte[readLength];
                    Array.Copy(fileBytes, truncatedBytes, readLength);
                    return truncatedBytes;
                }
                else
                {
                    return fileBytes;
                }
            }
        }
        else if (!string.IsNullOrWhiteSpace(url))
        {
            return await TExpand.Download(url);
        }
        else
        {
            return null;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        menuGo.gameObject.SetActive(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        menuGo.gameObject.SetActive(false);
    }

    /// <summary>
    /// Condition for the WaitUntil in Init, so caching starts only once the object is active in the
    /// hierarchy.
    /// </summary>
    bool IsActiveInHierarchy()
    {
        return gameObject.activeInHierarchy;
    }
}
