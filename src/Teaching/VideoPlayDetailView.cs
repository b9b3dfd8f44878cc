/*
 * Plays one teaching video and lists the other videos of its category beside it for switching.
 * Init stores the chosen video, fetches the category list through Recommendation and starts
 * playback. Each list item's toggle plays its video when switched on, and PlayNext moves on by
 * switching the next toggle. Videos play from the local cache when present; otherwise they stream
 * from their URL while a background download fills the cache. The side panel can slide out of
 * view, and on the Windows player the window can switch to fullscreen.
 */
using System.Collections.Generic;
using DG.Tweening;
using ZalreRen;
using BelraDor;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.UI;
namespace Teaching
{
    public class VideoPlayDetailView : UIBase
    {
        /// <summary>
        /// Set in Awake; VideoItemCtrl uses it to refresh this view's list while the view is open.
        /// </summary>
        public static VideoPlayDetailView Instance;
        public MediaPlayerCtl mediaPlayerCtl;

        ///<summary>
        ///返回按钮
        ///</summary>
        public Button goBack;

        ///<summary>
        ///标题
        ///</summary>
        public Text videoTitle;

        ///<summary>
        ///播放下一个
        ///</summary>
        public Button btnPlayNext;

        ///<summary>
        ///窗口放大缩小
        ///</summary>
        public Toggle zoomPlayWindow;

        ///<summary>
        ///右侧rect
        ///</summary>
        public RectTransform rightRect;

        public Toggle togPutAway;

        public Transform itemTemplate;
        public Transform listRect;
        VideoInfo currentlyPlaying;
        List<VideoInfo> videoInfos = new List<VideoInfo>();
        List<VideoItemNameCtrl> videoItemNameCtrls = new List<VideoItemNameCtrl>();
        /// <summary>
        /// True while ZoomWindow has the window enlarged; it is set on any platform, though only
        /// the Windows player changes the screen.
        /// </summary>
        public bool zoom { get; private set; }

        DataDownTask _dataDownTask;
        /// <summary>
        /// Adds the download component to this GameObject on first use and reuses it after that.
        /// </summary>
        DataDownTask dataDownTask
        {
            get
            {
                if (_dataDownTask == null)
                {
                    _dataDownTask = gameObject.AddMissingComponent<DataDownTask>();
                }
                return _dataDownTask;
            }
        }
        private void Awake()
        {
            Instance = this;
            togPutAway.onValueChanged.AddListener(PutAway);
            btnPlayNext.onClick.AddListener(PlayNext);
            // The zoom toggle appears only on the Windows player, the only platform where
            // ZoomWindow changes the screen.
            zoomPlayWindow.gameObject.SetActive(App.Instance.platform == ZalreRenPlatform.WindowsPlayer);
            zoomPlayWindow.onValueChanged.AddListener(ZoomWindow);
            goBack.onClick.AddListener(GoBack);
        }

        public void Init(VideoInfo info)
        {
            // Stored before Recommendation runs, because that request is built from this video's
            // category id.
            currentlyPlaying = info;
            Recommendation();

            PlayVideo(info);
        }
        /// <summary>
        /// 播放视频
        /// </summary>
        /// <param name="info"></param>
        void PlayVideo(VideoInfo info)
        {
            // Without a URL nothing plays, and currentlyPlaying keeps its previous value.
            if (info == null || string.IsNullOrEmpty(info.url))
            {
                Debug.LogError("info is null!");
                return;
            }
            currentlyPlaying = info;
            videoTitle.text = info.title;
            if (videoInfos.Count > 0)
            {
                // Next is enabled unless the current video is last. For example, with 5 videos the
                // button is off only at index 4.
                btnPlayNext.interactable = videoInfos.IndexOf(currentlyPlaying) < videoInfos.Count - 1;
            }
            Debug.Log("打开视频=" + currentlyPlaying.url);
            string filePath = CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetCachePath(currentlyPlaying.url));
            Debug.Log("videoPath=" + filePath);
            string openUrl = "";
            // A cached file is played directly. Otherwise the URL is streamed and the same file is
            // queued for download to the cache path, so a later play finds it locally.
            if (System.IO.File.Exists(filePath))
            {
                openUrl = filePath;
                Debug.Log("文件存在:" + filePath);
            }
            else
            {
                openUrl = currentlyPlaying.url;
                DataTackClass task = new DataTackClass(CommFun.CommFuns.GetUrlForFileName(openUrl), filePath);
                dataDownTask.AddTask(task);
                dataDownTask.StartDownData();
            }
            mediaPlayerCtl._mediaPlayer.Loop = false;
            mediaPlayerCtl.OpenMedia(MediaPathType.AbsolutePathOrURL, openUrl,true, (ev) => {

                // Only the finished event is handled; during a guide it advances the guide's
                // trigger state.
                if (ev == MediaPlayerEvent.EventType.FinishedPlaying)
                {
                    if (GuideManager.Instance != null&& GuideManager.Instance.IsGuide)
                    {
                        GuideManager.Instance.SetTriggerState(2);
                    }
                }
            });
        }

        /// <summary>
        /// 返回
        /// </summary>
        void GoBack()
        {
            // During a guide, leaving needs confirmation. Confirming marks the guide failed before
            // closing, and cancelling keeps the view open.
            if (GuideManager.Instance.IsGuide)
            {
                PopupWindowManage.Instance.AffirmFrameView("173",   isOK => {
                        if (isOK)
                        {
                            GuideManager.Instance.GuideFail();
                            ConfirmGoBack();
                        }
                });
            }
            else
            {
                ConfirmGoBack();
            }
           
        }

        void ConfirmGoBack()
        {
            UIMgr.Instance.Close("VideoPlayDetailView");
            App.Instance.UnloadUnusedAssets();
        }

        /// <summary>
        /// 遥控机模式放大窗口 
        /// </summary>
        /// <param name="isOn"></param>
        public void ZoomWindow(bool isOn)
        {
            if (isOn)
            {
                zoom = true;
                if (App.Instance.platform == ZalreRenPlatform.WindowsPlayer)
                {
                    // The windowed size is saved before going fullscreen so that turning zoom off
                    // can restore it.
                    CommFun.CommFuns.SetPlayerPrefsInt("WindowsWidth", Screen.width);
                    CommFun.CommFuns.SetPlayerPrefsInt("WindowsHeight", Screen.height);

                    Screen.fullScreen = true;
                }
            }
            else
            {
                zoom = false;
                if (App.Instance.platform == ZalreRenPlatform.WindowsPlayer)
                {
                    // If no size was saved, the window returns to 1600 by 900, windowed.
                    Screen.SetResolution(
                      CommFun.CommFuns.GetPlayerPrefsInt("WindowsWidth", 1600), CommFun.CommFuns.GetPlayerPrefsInt("WindowsHeight", 900), false);
                }
            }

        }
        /// <summary>
        /// 播放下一个视频
        /// </summary>
        private void PlayNext()
        {
            int num = videoInfos.IndexOf(currentlyPlaying);
            Debug.Log("num=" + num + "/" + videoInfos.Count);
            if (num >= 0 && num < videoInfos.Count - 1 && videoItemNameCtrls.Count > (num + 1))
            {
                // Switching the next toggle on fires its CreateItem listener, which calls
                // PlayVideo. For example, with 5 items and the current one at index 2, item 3 is
                // switched on; at index 4 nothing happens.
                videoItemNameCtrls[(num + 1)].tog.isOn = true;
            }
        }

        Tween tweenRight;
        void PutAway(bool isOK)
        {
            if (tweenRight != null)
            {
                // Killing with completion snaps the panel to the previous tween's end and runs its
                // OnComplete before the new slide starts.
                tweenRight.Kill(true);
            }

            // The toggle stays disabled for the 0.5-second slide and is re-enabled in OnComplete.
            togPutAway.interactable = false;
            if (isOK)
            {
                // Putting the panel away slides it right by its own width; switching off slides it
                // back to x 0.
                tweenRight = rightRect.DOAnchorPos3DX(rightRect.rect.width, 0.5f).OnComplete(()=>
                {
                    togPutAway.interactable = true;
                }).OnUpdate(() =>
                {
                   
                });
            }
            else
            {
                tweenRight = rightRect.DOAnchorPos3DX(0, 0.5f).OnComplete(() =>
                {
                    togPutAway.interactable = true;
                }).OnUpdate(() =>
                {
                   
                });
            }
        }

        /// <summary>
        /// 推荐 
        /// </summary>
        void Recommendation()
        {
            APIRequest.Instance.APIRequestForJson<OneVideoClassRequest, List<VideoInfo>>("http://v2.api.example//Notice/GetAttachmentList",
              new OneVideoClassRequest(currentlyPlaying.cate_id), (bool isOk, List<VideoInfo> videosList) =>
              {
                  if (isOk)
                  {
                      // The list is replaced and every previous item destroyed before rebuilding,
                      // so repeated Init calls don't stack entries.
                      videoInfos = videosList;
                      foreach (var old in videoItemNameCtrls)
                      {
                          Destroy(old.gameObject);
                      }
                      videoItemNameCtrls.Clear();
                      for (int i = 0; i < videosList.Count; i++)
                      {
                          VideoInfo v = videosList[i];
                          CreateItem(v);
                      }
                      foreach (var item in videoItemNameCtrls)
                      {
                          // The list's own instance replaces currentlyPlaying so that IndexOf can
                          // find it. Switching its toggle on also runs PlayVideo for it through
                          // the CreateItem listener.
                          if (item.currVideoInfo.id == currentlyPlaying.id)
                          {
                              currentlyPlaying = item.currVideoInfo;
                              item.tog.isOn = true;
                              break;
                          }
                      }
                      // Recomputed here because PlayVideo ran before the list arrived.
                      btnPlayNext.interactable = videoInfos.IndexOf(currentlyPlaying) < videoInfos.Count - 1;
                  }
              },null,true);
        }
        void CreateItem(VideoInfo info)
        {
            Transform temp = Instantiate(itemTemplate,listRect);
            temp.gameObject.SetActive(true);
            temp.name = info.title;
            VideoItemNameCtrl itemNameCtrl =  temp.GetComponent<VideoItemNameCtrl>();
            itemNameCtrl.Init(info);
            // Each listener captures its own info, so a toggle always plays the video it was built
            // for; switching a toggle off does nothing.
            temp.GetComponent<Toggle>().onValueChanged.AddListener(isOK => {
                if (isOK)
                {
                    PlayVideo(info);
                }
            });
            videoItemNameCtrls.Add(itemNameCtrl);
        }

        /// <summary>
        /// Marks info as current, then walks the VideoItemCtrl cards under listRect, inactive ones
        /// included. It hides the card for this video, shows the rest and refreshes each card's
        /// view count.
        /// </summary>
        public void UpdataListRect(VideoInfo info)
        {
            currentlyPlaying = info;
            VideoItemCtrl[] vitems = listRect.GetComponentsInChildren<VideoItemCtrl>(true);
            bool isShow = false;
            for (int i = 0; i < vitems.Length; i++)
            {
                VideoItemCtrl item = vitems[i];
                if (item.GetVideoId() == info.id)
                {
                    isShow = true;
                }
                else
                {
                    isShow = false;
                }
                item.UpdateViews();
                item.gameObject.SetActive(!isShow);
                    
            }
        }
    }
}
