/*
 * Plays a video in an AVPro media player, preferring a cached local copy: when the cache file
 * exists it plays that file, otherwise it streams from the URL and queues a download to the cache
 * path. Closing runs the optional callback and then asks UIMgr to close the view.
 */
using CommFun;
using System;
using System.IO;
using UnityEngine;

public class VideoPlayView : UIBase
{
    public MediaPlayerCtl mediaPlayerCtl;
    public UnityEngine.UI.Button btnClose;
    private Action CallBack;
    //下载任务
    private DataDownTask _dataDownTask;
    /// <summary>
    /// The download component is added to this object on first use and reused afterwards.
    /// </summary>
    private DataDownTask dataDownTask
    {
        get
        {
            if(_dataDownTask == null)
            {
                _dataDownTask=ZalreRen.UITools.AddMissingComponent<DataDownTask>(gameObject);
            }
            return _dataDownTask;
        }
    }
    private void Awake()
    {
        btnClose.onClick.AddListener(Close);
    }

    private void Close()
    {
        if (CallBack != null)
        {
            CallBack();
        }
        UIMgr.Instance.Close("VideoPlayView");
    }

    public void Init(string url, Action _callBack=null)
    {
        CallBack = _callBack;
        // An empty URL still runs the callback, through Close.
        if (string.IsNullOrEmpty(url))
        {
            Debug.LogError("url is null!");
            Close();
            return;
        }
        Debug.Log("打开视频=" + url);
        string videoPath = CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(url));
        Debug.Log("videoPath=" + videoPath);
        string filePath = "";
        if (File.Exists(videoPath))
        {
            filePath = videoPath;
        }
        else
        {
            // The remote URL is streamed now while the file downloads to videoPath, where later
            // opens will find it.
            filePath = url;
            var dataDown = new DataTackClass(CommFuns.GetUrlForFileName(filePath), videoPath);
            dataDownTask.AddTask(dataDown);
            dataDownTask.StartDownData();
        }

        mediaPlayerCtl._mediaPlayer.Loop = false;
        // The final true asks the player to start playing once the media is open.
        mediaPlayerCtl._mediaPlayer.OpenMedia(RenderHeads.Media.AVProVideo.MediaPathType.AbsolutePathOrURL, filePath, true);
    }
    public override void OnOpen()
    {        
    }

    public override void OnClose()
    {
    }

}
