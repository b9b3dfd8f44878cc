/*
 * Plays a VideoClip or URL into a RawImage with a play toggle, a seek slider and time labels. Init
 * sets the source, turns the toggle off and prepares the player. OnPrepareFinished shows the
 * texture, sets the aspect ratio, slider range and total time, starts listening to the slider and
 * turns the toggle on, which starts playback through Play. Update then mirrors the playback time
 * into the slider each frame, and IsSet keeps that mirroring from being read back as a seek.
 * Reaching the end, or Close, runs the stored callback.
 */
using DG.Tweening;
using ZalreRen;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class VideoPlayCtrl : MonoBehaviour
{
    public VideoPlayer videoPlayer;
    RawImage rawImage;
    AspectRatioFitter ratioFitter;

    public Button btnClose;
    public Slider progressSlider;
    public Toggle togPlay;
    public Text textPresentTime;
    public Text textAllTime;

    public RectTransform rectLoading;
    private bool IsSet;
    private Action CallBack;
    void Awake()
    {
        rawImage = videoPlayer.GetComponent<RawImage>();
        ratioFitter = videoPlayer.GetComponent<AspectRatioFitter>();

        btnClose.onClick.AddListener(Close);
        togPlay.onValueChanged.AddListener(Play);
        videoPlayer.prepareCompleted += OnPrepareFinished;
        videoPlayer.loopPointReached += OnloopPointReached;
        // Init calls Prepare again after it sets a new source.
        videoPlayer.Prepare();


    }

    private void OnloopPointReached(VideoPlayer source)
    {
        if (videoPlayer.texture != null)
        {
            // At the end of playback the slider range is refreshed to the clip length and the
            // callback runs; the view is not closed.
            progressSlider.maxValue = (float)videoPlayer.length;
        }
        CallBack?.Invoke();
    }

    void Play(bool arg0)
    {
        // Until preparation finishes there is no texture, so toggle changes are ignored.
        if (videoPlayer.texture != null)
        {
            if (arg0) videoPlayer.Play();
            else videoPlayer.Pause();
        }
    }

    void Close()
    {
        // Close releases the texture, clears the clip and unhooks the player events before running
        // the callback; it does not hide or destroy the object.
        if (videoPlayer != null)
        {
            videoPlayer.targetTexture?.Release();
            videoPlayer.clip = null;
            videoPlayer.prepareCompleted -= OnPrepareFinished;
            videoPlayer.loopPointReached -= OnloopPointReached;
        }
        if (CallBack != null)
            CallBack();
    }

    public void Init(VideoClip videoClip, Action _callBack = null)
    {
        Debug.Log("播视频videoClip");
        CallBack = _callBack;
        // A null clip goes straight to Close, so the callback still runs; the url overload does
        // the same for an empty url.
        if (videoClip == null)
        {
            Close();
            return;
        }
        rectLoading.gameObject.SetActive(false);
        videoPlayer.source = VideoSource.VideoClip;
        videoPlayer.clip = videoClip;
        Debug.Log("videoClip" + videoClip.frameCount.ToString());
        // The toggle is turned on once preparation completes, which then triggers Play.
        togPlay.isOn = false;
        videoPlayer.Prepare();
    }

    public void Init(string url, Action _callBack = null)
    {
        Debug.Log("播视频=" + url);
        CallBack = _callBack;
        if (string.IsNullOrEmpty(url))
        {
            Close();
            return;
        }
        videoPlayer.source = VideoSource.Url;
        videoPlayer.url = url;
        // Unlike the clip overload, this one does not hide the loading indicator;
        // OnPrepareFinished hides it.
        togPlay.isOn = false;
        videoPlayer.Prepare();
    }

    void OnPrepareFinished(VideoPlayer player)
    {
        Debug.Log("OnPrepareFinished");
        rectLoading.gameObject.SetActive(false);
        rawImage.texture = player.texture;
        rawImage.color = Color.white;
        // Aspect ratio comes from the texture size; for example, 1920×1080 gives about 1.78.
        ratioFitter.aspectRatio = (rawImage.texture.width * 1f) / rawImage.texture.height;
        progressSlider.maxValue = (float)player.length;
        Debug.Log("player.length=" + player.length.ToString());
        textAllTime.text = TimeFormat((int)videoPlayer.length);
        Debug.Log("textAllTime.text=" + textAllTime.text);
        progressSlider.onValueChanged.AddListener(ChangeVideo);
        togPlay.isOn = true;
    }


    /// <summary>
    /// Hours are dropped: 3725 seconds leaves 125 seconds within the hour, which formats as
    /// "02:05".
    /// </summary>
    string TimeFormat(double length)
    {
        int timer = (int)length;
        int minute = (timer % 3600) / 60;//分为单位
        timer = timer % 3600 % 60;//秒为单位
        return string.Format("{0:D2}:{1:D2}", minute, timer);//格式：00:00

    }

    void ChangeVideo(float value)
    {
        // IsSet is true only while ShowVideoTime writes the slider, so that write is not turned
        // back into a seek; drags by the user still seek.
        if (IsSet != false)
            return;

        videoPlayer.time = value;


    }

    void ShowVideoTime()
    {
        IsSet = true;
        // Example: a time of 3725 seconds shows as 01:02:05.
        int hour = (int)videoPlayer.time / 3600;
        int minute = (int)(videoPlayer.time - hour * 3600) / 60;
        int second = (int)(videoPlayer.time - hour * 3600 - minute * 60);
        textPresentTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}", hour, minute, second);
        progressSlider.value = (float)videoPlayer.time;
        IsSet = false;
    }

    void Update()
    {
        // Once a texture exists, the slider and the current-time label are updated on every frame.
        if (videoPlayer.texture == null || IsSet)
            return;

        ShowVideoTime();
    }
}
