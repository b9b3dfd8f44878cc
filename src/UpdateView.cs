/*
 * Update prompt that offers a new version and carries out the update for each platform. On
 * Windows, Confirm launches an updater from the working directory and quits; on macOS and iOS it
 * only reports true through CallBack. On Android it requests storage and install permissions, then
 * downloads the package from urlAPK with HTTPDownLoad. Update polls that download every frame,
 * drives the slider, and passes the finished file to InstallAPK, which opens the system installer
 * through a FileProvider content URI. A SetInit overload must run before any button is pressed,
 * because both handlers call CallBack directly.
 */
using DG.Tweening;
using BelraDor;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Android;
using UnityEngine.UI;
public class UpdateView : UIBase
{
    public Button btnOpenOfficial;
    public Text textHint;
    public Button btnConfirm;
    public Button btnCancel;//强制更新时不可点击
    public Text textConfirm;
    public Text textCancel;
    Action<bool> CallBack;
    /// <summary>
    /// Only the first SetInit overload sets this; the second disables Cancel from its own parameter
    /// without storing it.
    /// </summary>
    bool isCoerceUpdate = false;//强制更新
    public Slider slider;
    HTTPDownLoad downLoad;
    string installPath;
    bool? installPermissions = null;
    private void Start()
    {
        btnConfirm.onClick.AddListener(ConfirmFun);
        btnCancel.onClick.AddListener(CancelFun);
        this.btnOpenOfficial.onClick.AddListener(this.OpenOfficial);
        slider.gameObject.SetActive(false);
    }

    void OpenOfficial()
    {
        Application.OpenURL("http://official-site.example/h-col-134.html");
    }

    void CancelFun()
    {
        CallBack(false);
        UIMgr.Instance.Close("UpdateView");
    }
    void ConfirmFun()
    {
        switch (App.Instance.platform)
        {
            case ZalreRenPlatform.WindowsPlayer:
                // The desktop platform value also covers Mac players and the Mac editor, which
                // skip the updater launch and report true.
                if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
                {
                    CallBack(true);
                    return;
                }
                // If the updater cannot be started, the exception is logged and the caller still
                // receives true.
                try
                {
                    //启动当前目录下的更新程序
                    Process.Start(Directory.GetCurrentDirectory() + "\\Upgrade.exe");
                    //退出程序
                    App.Instance.AffirmQuit();
                }
                catch (Exception ex)
                {
                    UnityEngine.Debug.Log(ex.ToString());
                    CallBack(true);
                }
                break;
            case ZalreRenPlatform.Android:
             

                // Permission requests do not wait for an answer, so the download below starts in
                // the same call whether or not the permissions were granted.
                if (!Permission.HasUserAuthorizedPermission("android.permission.READ_EXTERNAL_STORAGE"))
                {
                    PopupWindowManage.Instance.PermissionHintInfoWindow("183");
                    Permission.RequestUserPermission("android.permission.READ_EXTERNAL_STORAGE");
                }
             
                if (!Permission.HasUserAuthorizedPermission("android.permission.WRITE_EXTERNAL_STORAGE"))
                {
                    PopupWindowManage.Instance.PermissionHintInfoWindow("183");
                    Permission.RequestUserPermission("android.permission.WRITE_EXTERNAL_STORAGE");
                }
               
                if (!Permission.HasUserAuthorizedPermission("android.permission.REQUEST_INSTALL_PACKAGES"))
                {
                    PopupWindowManage.Instance.PermissionHintInfoWindow("184");
                    Permission.RequestUserPermission("android.permission.REQUEST_INSTALL_PACKAGES");
                }
                
                slider.value = 0;
                slider.gameObject.SetActive(true);
                UnityEngine.Debug.Log("下载=" + urlAPK);
                // The file is saved into a download folder under persistentDataPath, and from here
                // Update takes over.
                downLoad = new HTTPDownLoad(urlAPK, Application.persistentDataPath + "/download/", 5000, true);
                break;
            case ZalreRenPlatform.IOS:
                CallBack(true);
                break;
        }
    }

    /// <summary>
    /// The first SetInit overload sets this. When only the second overload has been used it stays
    /// empty, and the Android download then starts with an empty url.
    /// </summary>
    String urlAPK = "";
    /// <summary>
    /// 安装下载的APP
    /// </summary>
    /// <param name="path">文件路径</param>
    public void InstallAPK(string path)
    {
        UnityEngine.Debug.Log("InstallAPK path=" + path);
        if (App.Instance.platform == ZalreRenPlatform.Android)
        {
            try
            {
                //获取"FileProvider"类
                AndroidJavaClass jc = new AndroidJavaClass("android.support.v4.content.FileProvider");
                AndroidJavaObject intent = new AndroidJavaClass("android.content.Intent");
                //获取intent.ACTION_VIEW 别名为"android.intent.action.VIEW"，用于打开文件
                string ACTION_VIEW = intent.GetStatic<string>("ACTION_VIEW");
                //FLAG_ACTIVITY_NEW_TASK
                int FLAG_ACTIVITY_NEW_TASK = intent.GetStatic<int>("FLAG_ACTIVITY_NEW_TASK");

                int FLAG_GRANT_READ_URI_PERMISSION = intent.GetStatic<int>("FLAG_GRANT_READ_URI_PERMISSION");
                //创建设置Intent对象
                AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent", ACTION_VIEW);
                AndroidJavaClass jc2 = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject jo = jc2.GetStatic<AndroidJavaObject>("currentActivity");
                AndroidJavaObject jo2 = new AndroidJavaObject("java.io.File", path);

                //FileProvider的getUriForFile方法获取Uri
                AndroidJavaObject javaObject = jc.CallStatic<AndroidJavaObject>("getUriForFile", jo, "com.MiriVan.ZalreRen.fileprovider", jo2);


                // setFlags replaces every flag with NEW_TASK, then addFlags grants the installer
                // read access to the content URI. The MIME type marks the data as an Android
                // package.
                intentObject.Call<AndroidJavaObject>("setFlags", FLAG_ACTIVITY_NEW_TASK);
                intentObject.Call<AndroidJavaObject>("addFlags", FLAG_GRANT_READ_URI_PERMISSION);
                intentObject.Call<AndroidJavaObject>("setDataAndType", javaObject, "application/vnd.android.package-archive");

                jo.Call("startActivity", intentObject);

            }
            catch (Exception ex)
            {
                // Any failure, such as a missing provider class, falls back to a confirm dialog
                // whose OK opens urlAPK through the system URL handler.
                UIMgr.Instance.Open("AffirmFrameView", false, (obj) =>
                {
                    obj.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("103"), MultilingualManage.Instance.GetLanguageValueForID("17"), MultilingualManage.Instance.GetLanguageValueForID("18"), (isOK) =>
                    {
                        if (isOK)
                        {
                            Application.OpenURL(urlAPK);
                        }
                    },null,false);
                });
                UnityEngine.Debug.LogError(ex.Message);
            }
        }
        else
        {
            // Outside Android, the path itself is handed to the system URL opener.
            Application.OpenURL(path);
        }
    }

    void Update()
    {
        if (downLoad != null)
        {
            // Status 0 copies Progress to the slider. Status 1 installs once filePathName is set
            // and then stops polling. Status -1 shows an error hint and stops polling. If status 1
            // arrives while the path is still empty, polling continues on later frames until a
            // path appears.
            switch (this.downLoad.Status)
            {
                case 0:
                    slider.value = this.downLoad.Progress;
                    break;
                case 1:
                    slider.value = 1;
                    if (!string.IsNullOrEmpty(this.downLoad.filePathName))
                    {
                        installPath = this.downLoad.filePathName;
                        InstallAPK(installPath);
                        downLoad = null;
                    }

                    break;
                case -1:
                    UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                    {
                        obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("107"), 3f);
                    });
                    UnityEngine.Debug.Log("下载出错");
                    downLoad = null;
                    break;
            }
        }
    }

    /// <param name="Value">提示语</param>
    /// <param name="_isCoerceUpdate">强制更新 取消按钮不可点击</param>
    /// <param name="_CallBack">回调</param>
    public void SetInit(string Value, bool _isCoerceUpdate, Action<bool> _CallBack,String url="")
    {
        this.isCoerceUpdate = _isCoerceUpdate;
        btnCancel.interactable = !isCoerceUpdate;
        // Unescape turns escape sequences in the text, such as \n, into real characters.
        textHint.text = Regex.Unescape(Value);
        CallBack = _CallBack;
        urlAPK = url;
    }

    /// <summary>
    /// This overload sets custom button labels and leaves urlAPK and isCoerceUpdate untouched.
    /// </summary>
    public void SetInit(string Value, string _strConfirm, string _strCancel, bool isCoerceUpdate, Action<bool> _CallBack)
    {
        btnCancel.interactable = !isCoerceUpdate;
        textHint.text = Regex.Unescape(Value);
        textConfirm.text = _strConfirm;
        textCancel.text = _strCancel;
        CallBack = _CallBack;
    }
}
