/*
 * Shows every video of one teaching category in a scrolling list, opened from a category block's
 * browse-more button with that category's id. Init wires the back and home buttons, requests the
 * category's attachment list, and clones a template item into the scroll content for each video,
 * filling it through VideoItemCtrl. A failed request shows a hint and closes the view after three
 * seconds.
 */
using System.Collections.Generic;
using BelraDor;
using UnityEngine;
using UnityEngine.UI;
namespace Teaching
{
    public class TeachingDetailView : UIBase
    {
        ///<summary>
        ///返回按钮
        ///</summary>
        public Button goBack;

        /// <summary>
        /// 返回主页
        /// </summary>
        public Button goHome;

        ///<summary>
        ///子Item
        ///</summary>
        public Transform itemTemplate;

        public ScrollRect scrolRect;
        void ListenerSetting() 
        {
            goBack.onClick.AddListener(GoBack);
            goHome.onClick.AddListener(GoHome);
           
        }

        void GoBack()      
        {  
            UIMgr.Instance.Close("TeachingDetailView");             
        }

        /// <summary>
        /// Going home closes both teaching views, then calls ShowAllHide on the UI manager.
        /// </summary>
        void GoHome()
        {
            UIMgr.Instance.Close("TeachingDetailView");
            UIMgr.Instance.Close("TeachingView");
            UIMgr.Instance.ShowAllHide();
        }

        public void Init(int classId)
        {
            ListenerSetting();
            APIRequest.Instance.APIRequestForJson<OneVideoClassRequest, List<VideoInfo>>("http://v2.api.example//Notice/GetAttachmentList",
               new OneVideoClassRequest(classId), (bool isOk, List<VideoInfo> infosList) =>
               {
                   if (isOk)
                   {
                       for (int i = 0; i < infosList.Count; i++)
                       {
                           VideoInfo v = infosList[i];
                           CreateItem(v);
                       }
                   }
                   else
                   {
                       UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                       {
                           obj.GetComponent<HintInfoView>().SetInit("请求失败，请稍后再试!", 3f);
                           // Timed to match the hint's 3-second display, so the view closes as the
                           // message disappears.
                           Invoke("GoBack", 3);
                       });

                   }
               });
        }

        void CreateItem(VideoInfo info)
        {
            
            // The clone is activated explicitly, so the template itself can stay inactive.
            Transform temp = Instantiate(itemTemplate, scrolRect.content);
            temp.gameObject.SetActive(true);
            temp.GetComponent<VideoItemCtrl>().Init(info);
        }
    }
}
