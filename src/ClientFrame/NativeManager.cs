/*
 * Provides a lazily created singleton that saves image bytes and tells the user how it went.
 * SaveDataToGallery hands the data to _SaveDataToGallery, which writes it to the static
 * windowsSavePath through SaveDataToWindows. It then opens a HintInfoView holding a localized
 * success or failure message. Separate private helpers use Unity's Java bridge to save through
 * NativeGallery or to ask the Android media scanner to index files.
 */
using CommFun;
using System;
using System.IO;
using UIClass;
using UnityEngine;

namespace ClientFrame
{
    public class NativeManager
    {
        /// <summary>
        /// Backing field for the instance property; null until the first read creates the single
        /// object.
        /// </summary>
        private static NativeManager _Instance;
        AndroidJavaClass javaClass;
        AndroidJavaObject currentActivity;

        /// <summary>
        /// The getter builds the manager on first access, so the constructor's log and Init run
        /// once. The setter is empty, so assigning to this property has no effect.
        /// </summary>
        public static NativeManager instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new NativeManager();
                }

                return _Instance;
            }
            private set { }
        }

        /// <summary>
        /// Private so that the only instance comes from the instance property.
        /// </summary>
        private NativeManager()
        {
            UnityEngine.Debug.Log("初始化NativeManager！");
            Init();
        }

        private void Init()
        {
    
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Release()
        {

        }

        /// <summary>
        /// 接受函数控制者 名字
        /// </summary>
        /// <param name="name"></param>
        public void SetReceiverObjectName(string name)
        {

        }

        /// <summary>
        /// 回调函数名字
        /// </summary>
        /// <param name="name"></param>
        public void SetMethodName(string name)
        {

        }

        /// <summary>
        /// 设置错误回到函数名字
        /// </summary>
        /// <param name="receiverObjectName"></param>
        /// <param name="methodName"></param>
        public void SetRevErrorName(string receiverObjectName, string methodName)
        {

        }

        public void TakePhoto(string receiverObjectName, string methodName,bool selectImage)
        {
        }

        /// <summary>
        /// 保存图片到相册
        /// </summary>
        /// <param name="srcFileData"></param>
        /// <param name="receiverObjectName"></param>
        /// <param name="methodName"></param>
        /// <param name="suffix"></param>
        /// <returns></returns>
        public bool SaveDataToGallery(byte[] srcFileData, string receiverObjectName, string methodName, string suffix = ".jpg")
        {
            // The save result picks the hint: message ID "9" on success, "131" on failure. Both
            // are opened through UIMgr with SetInit(text, 3). The method then returns the same
            // boolean, so callers see the save result and not the UI outcome.
            if (_SaveDataToGallery(srcFileData, receiverObjectName, methodName, suffix))
            {
                UIMgr.Instance.Open("HintInfoView", false, (obj) => obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("9"),3));         
                return true;
            }
            else
            {
                UIMgr.Instance.Open("HintInfoView", false, (obj) => obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("131"), 3));
                return false;
            }
        }
        /// <summary>
        /// Full destination path used by SaveDataToWindows; it must be set before saving, because
        /// no suffix or file name is added to it.
        /// </summary>
        public static string windowsSavePath = "";
        /// <summary>
        /// Receiver name, method name and suffix are accepted but not used; the bytes always go
        /// through SaveDataToWindows.
        /// </summary>
        private bool _SaveDataToGallery(byte[] srcFileData, string receiverObjectName, string methodName, string suffix = ".jpg")
        {
            return SaveDataToWindows(srcFileData);
        }

        /// <summary>
        /// 保存数据到Android
        /// </summary>
        /// <param name="byteData"></param>
        /// <param name="suffix"></param>
        /// <returns></returns>
        private bool SaveDataToAndroid(byte[] byteData, string suffix = ".jpg")
        {
            try
            {
                // The file name is the string from CommFuns.GetStringForTimeForMS with the suffix
                // appended, e.g. ".jpg".
                var fileName = CommFun.CommFuns.GetStringForTimeForMS() + suffix;
                // Saves into the "Camera" album. The callback only logs its success flag and path;
                // the return value below depends only on the permission result.
                var permission = NativeGallery.SaveImageToGallery(byteData, "Camera", fileName, (success, path) => Debug.Log(success + ":" + path));
                // Reports success when NativeGallery returns Permission.Granted; any exception is
                // logged and turned into false.
                return permission == NativeGallery.Permission.Granted;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return false;
            }
        }

        /// <summary>
        /// Asks Android's MediaScannerConnection.scanFile to index the given paths; the null MIME
        /// argument leaves the type to the scanner.
        /// </summary>
        private void ScanFile(string[] path)
        {
            using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                using (AndroidJavaObject Context = new AndroidJavaObject("android.media.MediaScannerConnection", obj_Activity, null))
                {
                    Context.CallStatic("scanFile", obj_Activity, path, null/*MIME type, default to everything*/, null);
                }
            }
        }

        /// <summary>
        /// 保存数据到windows
        /// </summary>
        /// <param name="byteData"></param>
        /// <returns></returns>
        private bool SaveDataToWindows(byte[] byteData)
        {
            // An existing file at the path is deleted first and the bytes are then written. Any
            // exception from either step is logged and reported as false instead of propagating.
            try
            {
                string fileName = windowsSavePath;
                Debug.Log("fileName=" + fileName);
                if (File.Exists(fileName))
                {
                    CommFun.CommFuns.DeleteFile(fileName);
                }
                CommFun.CommFuns.SaveFile(fileName, byteData);
                Debug.LogFormat("cad图片输出位置={0}", fileName);
                return true;
            }
            catch (System.Exception e1)
            {
                Debug.Log("e=" + e1);
                return false;
            }
           
        }
    }
}
