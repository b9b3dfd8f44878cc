/*
 * Fills one category block on the teaching page with a preview of up to four videos, cloned from
 * TeachingView's shared item template. It keeps the category id so the more button can open
 * TeachingDetailView for the full list.
 */
using System.Collections.Generic;
using BelraDor;
using UnityEngine;
using UnityEngine.UI;

namespace Teaching
{
    public class TeachingVideoClassRegin : MonoBehaviour
    {
        ///<summary>
        ///视频Content父级
        ///</summary>
        public Transform content;

        ///<summary>
        ///查看更多按钮
        ///</summary>
        public Button moreButton;
        int classId;
        void Start()
        {
            moreButton.onClick.AddListener(BrowseMore);
        }

        public void Init(List<VideoInfo> videosList,int id)
        {
            classId = id;
            int num = 4;
            bool isShow = true;
            // For example, 6 videos give 4 items and a visible more button. 3 give 3 items and no
            // button. Exactly 4 still show the button, and an empty list gives no items.
            if (videosList.Count < num)//不满四个则生成几个
            {
                num = videosList.Count;
                isShow = false;
            }
            for (int i = 0; i < num; i++)
            {
                VideoInfo v = videosList[i];
                Transform temp = Instantiate(TeachingView.Instance.itemTemplate,content);
                temp.gameObject.SetActive(true);
                temp.GetComponent<VideoItemCtrl>().Init(v);
            }
            if (isShow)
            {
                moreButton.gameObject.SetActive(true);
            }
            else
            {
                moreButton.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 浏览更多
        /// </summary>
        void BrowseMore()
        {
            UIMgr.Instance.Open("TeachingDetailView", false,  (view) =>
                        {                         
                            view.GetComponent<TeachingDetailView>().Init(classId);
                        });
        }
    }
}
