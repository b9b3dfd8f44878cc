/*
 * Controls one video card. Init shows the cover from the local cache, the title, the upload date
 * and a view count, and clicking the card opens VideoPlayDetailView with this video, or re-inits
 * it if it is already open. The same component backs the category preview blocks, the category
 * detail list and the cards that UpdataListRect walks in the player view.
 */
using BelraDor;
using UnityEngine;
using UnityEngine.UI;

namespace Teaching
{
    public class VideoItemCtrl : MonoBehaviour
    {
        ///<summary>
        ///跳转按钮
        ///</summary>
        public Button linkButton;

        ///<summary>
        ///封面图广告
        ///</summary>
        public ImageLoadVisible thumbnail;

        public Text description;
        public Text addTime;
        public Text views;
       
        private VideoInfo info;
        void Start()
        {
            linkButton.onClick.AddListener(PlayThisVideo);
        }

        public void Init(VideoInfo info,bool hideAddtime = false)
        {
            this.info = info;

            string coverPath = CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetCachePath(this.info.cover));

            // A cover is added only when a cache path resolves; it gets that local path plus the
            // file name taken from the cover URL.
            if (!string.IsNullOrEmpty(coverPath))
            {
                thumbnail.Add(coverPath,CommFun.CommFuns.GetUrlForFileName(this.info.cover));
            }
            
            description.text = CommFun.CommFuns.GetOmitString(info.title, 15, "...");
            // add_time is a number of seconds after TeachingView.startDate, and the short date
            // string has its slashes replaced by dashes.
            addTime.text = TeachingView.startDate.AddSeconds((double)info.add_time).ToShortDateString().Replace('/', '-');
           
            views.text = CommFun.CommFuns.GetNumOfUnits(this.info.down_count, null);
            if (hideAddtime)
            {
               addTime.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// 播放这个视频
        /// </summary>
        void PlayThisVideo()
        {
            // The fresh details arrive asynchronously and replace info only on success; the player
            // below is opened with the info held at click time.
            GetVideoInfo(info.id);
            UpdateViews();
            // An open player is re-initialized in place and its list refreshed, rather than a
            // second player view being opened.
            if (UIMgr.Instance.IsOpen("VideoPlayDetailView"))
            {
                FindObjectOfType<VideoPlayDetailView>().Init(info);
                VideoPlayDetailView.Instance.UpdataListRect(info);
            }
            else
            {            
                    UIMgr.Instance.Open("VideoPlayDetailView", false, obj =>
                    {
                        obj.GetComponent<VideoPlayDetailView>().Init(info);
                    });
                          
            }          
        }
        public int GetVideoId()
        {
            return info.id;
        }
        void GetVideoInfo(int id)
        {
            APIRequest.Instance.APIRequestForJson<OneVideoRequest, VideoInfo>("http://v2.api.example//Notice/GetAttachmentItem",
                new OneVideoRequest(id), (bool isOk, VideoInfo info) =>
                {
                    if (isOk)
                    {
                        this.info = info;

                    }
                });
        }
       
        public void UpdateViews()
        {
            // Writes the raw count, unlike Init, which formats it through GetNumOfUnits.
            views.text = info.down_count.ToString();
        }
    }
}
