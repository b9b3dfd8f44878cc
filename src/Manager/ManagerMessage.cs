/*
 * Routes user-facing messages (loading screens, short hints, confirm dialogs and notice dialogs)
 * through UIMgr. Each method opens the named view and configures its component in the open
 * callback. Each ELanguageCode overload first resolves text through GetLanguageValueForID and then
 * hands off to the string overload, in some cases after inserting arguments with string.Format.
 * One static instance is shared through Get.
 */
using System;
using UnityEngine;
namespace Manager
{
    /// <summary>
    /// 提示消息管理
    /// </summary>
    public class ManagerMessage
    {
        /// <summary>
        /// Created by the static initializer, so Get never returns null.
        /// </summary>
        private static ManagerMessage _instance = new ManagerMessage();

        public static ManagerMessage Get()
        {
            return _instance;
        }

        /// <summary>
        /// 根据多语言编号获取文本
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public string GetLanguageValueForID(ELanguageCode code)
        {
            // The enum's integer value, written as decimal text, is the lookup key; a code with
            // value 1203 looks up "1203".
            string id = ((int)code).ToString();
            return MultilingualManage.Instance.GetLanguageValueForID(id);
        }

        /// <summary>
        /// 加载界面
        /// </summary>
        public void LoadingView(string info, bool _canClose = true, bool _hiddenBackground = false)
        {
            // Init runs inside the callback, once UIMgr has produced the view object; settings
            // reach the view only through this callback.
            UIMgr.Instance.Open("LoadingView", false, (GameObject obj) =>
            {
                obj.GetComponent<LoadingView>().Init(info, _canClose, _hiddenBackground);
            });
        }

        public void LoadingView(ELanguageCode code, bool _canClose = true, bool _hiddenBackground = false)
        {
            string info = GetLanguageValueForID(code);
            this.LoadingView(info, _canClose, _hiddenBackground);
        }

        /// <summary>
        /// 提示信息
        /// </summary>
        public void HintInfoView(string info, float d_time = 3f)
        {
            UIMgr.Instance.Open("HintInfoView", false, (GameObject obj) =>
            {
                obj.GetComponent<HintInfoView>().SetInit(info, d_time);
            });
        }

        public void HintInfoView(ELanguageCode code, float d_time = 3f)
        {
            string info = GetLanguageValueForID(code);
            this.HintInfoView(info, d_time);
        }

        public void HintInfoView(ELanguageCode code, string arg0, float d_time = 3f)
        {
            string info = GetLanguageValueForID(code);
            // string.Format fills {0} with arg0, and localized text that refers to {1} or higher
            // throws FormatException here. This behaves the same as HintInfoViewFormat with one
            // argument.
            info = string.Format(info, arg0);
            this.HintInfoView(info, d_time);
        }

        public void HintInfoViewFormat(ELanguageCode code, string arg0, float d_time = 3f)
        {
            string info = GetLanguageValueForID(code);
            info = string.Format(info, arg0);
            this.HintInfoView(info, d_time);
        }

        public void HintInfoViewFormat(ELanguageCode code, string arg0, string arg1, float d_time = 3f)
        {
            string info = GetLanguageValueForID(code);
            // Fills {0} and {1}; text "{0} of {1}" with "3" and "5" shows "3 of 5".
            info = string.Format(info, arg0, arg1);
            this.HintInfoView(info, d_time);
        }

        /// <summary>
        /// 确认框
        /// </summary>
        public void AffirmFrameView(string info, Action<bool> CallBack, int? seconds = null, bool canClose = false)
        {
            UIMgr.Instance.Open("AffirmFrameView", false, (GameObject obj) =>
            {
                obj.GetComponent<AffirmFrameView>().SetInit(info, (bool isOK) =>
                {
                    // The wrapper passes on the view's result, and ?. lets a null CallBack through
                    // without an exception.
                    CallBack?.Invoke(isOK);
                }, seconds, canClose);
            });
        }

        public void AffirmFrameView(ELanguageCode code, Action<bool> CallBack, int? seconds = null, bool canClose = false)
        {
            string info = GetLanguageValueForID(code);
            this.AffirmFrameView(info, CallBack, seconds, canClose);
        }

        public void AffirmFrameViewFormat(ELanguageCode code, string arg0, Action<bool> CallBack, int? seconds = null, bool canClose = false)
        {
            string info = GetLanguageValueForID(code);
            info = string.Format(info, arg0);
            this.AffirmFrameView(info, CallBack, seconds, canClose);
        }

        public void AffirmFrameViewFormat(ELanguageCode code, string arg0, string arg1, Action<bool> CallBack, int? seconds = null, bool canClose = false)
        {
            string info = GetLanguageValueForID(code);
            info = string.Format(info, arg0, arg1);
            this.AffirmFrameView(info, CallBack, seconds, canClose);
        }

        public void AffirmFrameView(ELanguageCode code, string _strConfirm, string _strCancel, Action<bool> CallBack, int? seconds = null, bool canClose = false)
        {
            UIMgr.Instance.Open("AffirmFrameView", false, (GameObject obj) =>
            {
                // Text is resolved inside the callback, when the view opens; the confirm and
                // cancel labels are passed through unchanged, without a language lookup.
                obj.GetComponent<AffirmFrameView>().SetInit(GetLanguageValueForID(code), _strConfirm, _strCancel, (bool isOK) =>
                {
                    CallBack?.Invoke(isOK);
                }, seconds, canClose);
            });
        }

        /// <summary>
        /// 提示框
        /// </summary>
        public void HintFrameView(string info, Action CallBack = null)
        {
            UIMgr.Instance.Open("HintFrameView", false, (GameObject obj) =>
            {
                // CallBack may be null and is handed to HintFrameView unchanged.
                obj.GetComponent<HintFrameView>().SetInit(info, CallBack);
            });
        }

        public void HintFrameView(ELanguageCode code, Action CallBack = null)
        {
            string info = GetLanguageValueForID(code);
            this.HintFrameView(info, CallBack);
        }
    }
}
