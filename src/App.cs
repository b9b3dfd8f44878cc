/*
 * Bootstraps the application as a persistent singleton. Awake detects the runtime platform,
 * attaches the manager components to this GameObject and hooks desktop window resizing, and Start
 * switches the stage machine to StartUp. After that it serves as a shared entry point for other
 * code: entering and leaving the model view (quality, camera stack, parent roots and the ground
 * effect), checking the server for a newer client version, and throttling asset unloading.
 * Quitting goes through a confirmation dialog, and each confirmed path ends in AffirmQuit, which
 * sets isAffirmQuit so the next OnApplicationQuit lets the exit through.
 */
using System.Collections;
using System.Collections.Generic;
using CommFun;
using DG.Tweening;
using ZalreRen;
using static ModelViewer;
using Operation;
using RP_Effect;
using UnityEngine;

/// <summary>
/// 项目基础框架程序测试时需要用到的脚本
/// </summary>
public class App : MonoBehaviour
{
    /// <summary>
    /// App版本号
    /// </summary>
    public string appVersion = "3.0.7";

    /// <summary>
    /// AB包版本号
    /// </summary>
    public string abVersion = "20184";
    /// <summary>
    /// 全局单例
    /// </summary>
    public static App Instance
    {
        get;
        private set;
    }
    /// <summary>
    /// 运行环境（安卓，ios，Window，Mac等）
    /// </summary>
    public ZalreRenPlatform platform = ZalreRenPlatform.WindowsPlayer;

    /// <summary>
    /// 运行模式
    /// </summary>
    [Header("运行模式")]
    public ZalreRenRunMode runModel;

    /// <summary>
    /// 渲染管线
    /// </summary>
    [Header("渲染管线")]
    public ZalrerenRenderingPipeline renderingPipeline;
    /// <summary>
    /// 日志工具窗口
    /// </summary>
    public GameObject DebugWindows;

    /// <summary>
    /// 贴图最大分辨率
    /// </summary>
    public int textureMaxValue = 1024;

    /// <summary>
    /// Set by AffirmQuit; while it is false, OnApplicationQuit on the desktop platform cancels the
    /// exit and asks for confirmation instead.
    /// </summary>
    [HideInInspector] public bool isAffirmQuit = false;

    /// <summary>
    /// 是否是测试环境，编辑器下生效，发布出来均为false
    /// </summary>
    [Header("是否是测试环境，编辑器下生效，发布出来均为false")]
    public bool isBeta = false;

    //唤醒阶段
    void Awake()
    {
        // Instance is assigned before anything else because several methods here, and the dialog
        // callbacks, go through App.Instance.
        Instance = this;
        // Touch detection restarts here whatever the field's initial value; Update latches it to
        // true on the first touch and never clears it again.
        isTouch = false;
        // Logging and the debug window start disabled; if DebugWindows is not assigned, the Unity
        // logger is left in its current state too.
        SetDebugWindows(false);
        // platform still holds its inspector value here, because InitSetting, which maps the real
        // runtime platform, runs later.
        SetFrameRate(false);
        Application.runInBackground = true;         //设置为后台执行
        Screen.sleepTimeout = -1;                   //常亮
        DontDestroyOnLoad(gameObject);
        // InitSetting must run before the resize hook below: it fixes platform and attaches the
        // ScreenAdaptEvent component that is subscribed to.
        InitSetting();
        LoadStateSetting();
        // OSX players are mapped to WindowsPlayer as well, so the resize clamp also applies to
        // them.
        if (platform == ZalreRenPlatform.WindowsPlayer)
        {
            ScreenAdaptEvent.Instance.ChangeScreenSize += SetScreenSize;
        }
    }

    /// <summary>
    /// Keeps the window's height-to-width ratio between 9/21 and 1. Example: a 2560×1000 report
    /// gives 0.39, below 0.4286, so a 2560-wide window becomes 2560×1097 (2560×9/21 rounded); an
    /// 800×1200 report gives 1.5, so the window becomes a square of the current Screen.height. The
    /// new size is computed from Screen, not from the reported vector.
    /// </summary>
    private void SetScreenSize(Vector2Int v2)
    {
        float ratio = v2.y * 1.0f / v2.x;
        if (ratio < 9f / 21 || ratio > 1)
        {
            Debug.Log("分辨率异常");
            if (ratio > 1)
            {
                Screen.SetResolution(Screen.height, Screen.height, false);
                return;
            }
            Screen.SetResolution(Screen.width, Mathf.RoundToInt(Screen.width * 9.0f / 21f), false);        //  窗口全屏以后，这里再次设置分辨率会使得screen.height === Screen.currentResolution.height
        }
    }
    [HideInInspector]
    public ARCheck arCheck;
    /// <summary>
    /// 加载模块
    /// </summary>
    public void LoadStateSetting()
    {
        // ARCheck is attached only after the managers from InitSetting are in place.
        arCheck = gameObject.AddMissingComponent<ARCheck>();
    }

    /// <summary>
    /// 权限申请模块
    /// </summary>
    public void LaunchPermission()
    {
        // sessionClient is assigned only here, so it stays null until this method is called.
        sessionClient = gameObject.AddMissingComponent<SessionClient>();
        if (runModel == ZalreRenRunMode.HostCall)
        {
            // SDKCall is attached only in the HostCall run mode.
            gameObject.AddMissingComponent<SDKCall>();
        }
        // The camera permission is requested last and asynchronously, through the OpenCamera
        // coroutine.
        AccessConfig();
    }

    /// <summary>
    /// 启动
    /// </summary>
    public void Start()
    {
        // Start runs after every Awake, so the stage change sees all the managers that InitSetting
        // attached.
        StartApp();
    }

    /// <summary>
    /// 设置日志工具是否开启
    /// </summary>
    /// <param name="isShow"></param>
    public void SetDebugWindows(bool isShow)
    {
        if (DebugWindows != null)
        {
            Debug.unityLogger.logEnabled = isShow;
            DebugWindows.SetActive(isShow);
        }
    }

    /// <summary>
    /// 开始模型框架
    /// </summary>
    void StartApp()
    {
        StageMgr.Instance.ChangeStage(EStage.StartUp);
        // The model viewer's camera stack is cleared at startup, as ExitModelShow also does when
        // leaving.
        ActivateModelViewer.SetCameraStack(null);
    }

    /// <summary>
    /// 初始化设置
    /// </summary>
    void InitSetting()
    {
        // Each player platform sets the texture cap and forces isBeta off. In the Windows editor
        // only the cap changes, so the inspector's platform and isBeta stay in effect. Platforms
        // without a case, such as the OSX editor, keep every inspector value, including the 1024
        // cap.
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                platform = ZalreRenPlatform.Android;
                textureMaxValue = 2048;
                isBeta = false;//默认正式环境
                break;
            case RuntimePlatform.IPhonePlayer:
                textureMaxValue = 2048;
                platform = ZalreRenPlatform.IOS;
                isBeta = false;//默认正式环境
                break;
            case RuntimePlatform.WebGLPlayer:
                textureMaxValue = 1024;
                platform = ZalreRenPlatform.WebGL;
                isBeta = false;//默认正式环境
                break;
            case RuntimePlatform.OSXPlayer:
                textureMaxValue = 2048;
                // Mac players take the desktop code paths (resize clamp, quit confirmation, 60
                // fps); UpdateSoftware tells them apart again through Application.platform.
                platform = ZalreRenPlatform.WindowsPlayer;
                isBeta = false;//默认正式环境
                break;
            case RuntimePlatform.WindowsPlayer:
                textureMaxValue = 2048;
                platform = ZalreRenPlatform.WindowsPlayer;
                isBeta = false;//默认正式环境
                break;
            case RuntimePlatform.WindowsEditor:
                textureMaxValue = 2048;
                break;
        }

       
        // Managers live on this DontDestroyOnLoad object, so they persist for as long as App does.
        // ScreenAdaptEvent must exist before Awake subscribes to it right after this method
        // returns.
        gameObject.AddMissingComponent<ScreenAdaptEvent>();
        gameObject.AddMissingComponent<ConfigDataManger>();
        gameObject.AddMissingComponent<ZalrerenHTTPRequest>();
        gameObject.AddMissingComponent<MultilingualManage>();
        gameObject.AddMissingComponent<SkinManage>();
        gameObject.AddMissingComponent<QualityManage>();
        gameObject.AddMissingComponent<APIRequest>();
        gameObject.AddMissingComponent<StageMgr>();
        gameObject.AddMissingComponent<DataPool>();
        gameObject.AddMissingComponent<MaterialManager>();
        gameObject.AddMissingComponent<JsonConvertModel>();
        gameObject.AddMissingComponent<UIMgr>();
        gameObject.AddMissingComponent<CaptureScreenCtl>();
        gameObject.AddMissingComponent<ImageLoadTask>();
        gameObject.AddMissingComponent<BackgroundManage>();
        gameObject.AddMissingComponent<GuideManager>();
        gameObject.AddMissingComponent<APIRequestManager>();
        gameObject.AddMissingComponent<CustomModelManager>();
        gameObject.AddMissingComponent<MarkingArkManage>();
        gameObject.AddMissingComponent<MarkingSceneManage>();
        gameObject.AddMissingComponent<WebViewManage>();
        // The effect and AI managers are created through their own CreateIstance calls rather than
        // being attached as components here.
        EffectMng.CreateIstance();
        AIMng.CreateIstance();
        gameObject.AddMissingComponent<PopupWindowManage>();
        gameObject.AddMissingComponent<GameManager>();

    }

    /// <summary>
    /// 访问配置参数
    /// </summary>
    void AccessConfig()
    {
        StartCoroutine(OpenCamera());
    }

    /// <summary>
    /// 是否是手动触摸了屏幕
    /// </summary>
    [HideInInspector]
    public bool isTouch = true;
    public void Update()
    {
        if (!isTouch)
        {
            if (Input.touchCount > 0)
            {
                isTouch = true;
            }
        }
        // On Android, releasing Escape (the back button) opens the quit confirmation rather than
        // exiting at once.
        if (platform == ZalreRenPlatform.Android)
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                Quit();
            }
        }
    }

    /// <summary>
    /// Starts at 3; SetHDRPMirrorEffect sets it to 3 when the reflection effect is shown and to 2
    /// otherwise.
    /// </summary>
    private int effectArg = 3;
    /// <summary>
    /// 反射球
    /// </summary>
    public void SetHDRPMirrorEffect(bool isShow)
    {
        if (isShow)
        {
            effectArg = 3;
            return;
        }
        effectArg = 2;
    }

    /// <summary>
    /// 间隔卸载未使用资源时间 （单位：秒）
    /// </summary>
    private int intervalUnloadUnusedAssetsTime = 4;
    /// <summary>
    /// Time.time of the last unload. Because it starts at 0, the first unload happens only once the
    /// game has run more than four seconds.
    /// </summary>
    private float intervalTime;

    /// <summary>
    /// 间隔一定时间卸载未使用资源
    /// </summary>
    public void UnloadUnusedAssets()
    {
        // Example: after an unload at 10 s, a call at 12 s is skipped and a call at 14.5 s unloads
        // again, because the gap must exceed 4 s.
        if ((Time.time - intervalTime) > intervalUnloadUnusedAssetsTime)
        {
            intervalTime = Time.time;
            Resources.UnloadUnusedAssets();
        }
    }


    /// <summary>
    /// 打开摄像头
    /// </summary>
    /// <returns></returns>
    IEnumerator OpenCamera()
    {
        // Waits until the user answers the webcam permission prompt; if access is denied, the
        // coroutine stops before reading the device list.
        yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
        if (!Application.HasUserAuthorization(UserAuthorization.WebCam))
        {
            yield break;
        }
        var tMpDevices = WebCamTexture.devices;
    }


    /// <summary>
    /// isAffirmQuit is set before the one-second DOTween delay, so the Application.Quit that
    /// follows passes OnApplicationQuit without a second dialog. A logout request started just
    /// before is not awaited; only the delay elapses.
    /// </summary>
    public void AffirmQuit()
    {
        isAffirmQuit = true;
        DOVirtual.DelayedCall(1, (() => { Application.Quit(); }));
    }
    /// <summary>
    /// Text id 12 supplies the prompt. Declining leaves the app running; confirming logs out and
    /// quits through LogOutAffirm.
    /// </summary>
    void Quit()
    {
        UIMgr.Instance.Open("AffirmFrameView", false, (obj =>
        {
            AffirmFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("12"), (isSucc =>
            {
                if (isSucc)
                {
                    LogOutAffirm();
                }
            }));           
        }));
    }

    /// <summary>
    /// 退出提示
    /// </summary>
    public void LogOutAffirm()
    {
        if (APIRequest.Instance != null)
        {
            // The logout result is ignored, so quitting goes ahead whether or not the request
            // succeeds.
            APIRequest.Instance.UserLogout((isSucceed) =>
            {
            });
        }
        Instance.AffirmQuit();
    }

    /// <summary>
    /// 应用退出的时候执行的操作。
    /// </summary>
    public void OnApplicationQuit()
    {
        Debug.Log("退出软件+" + isAffirmQuit);
        // On the desktop platform the first close attempt is cancelled and turned into a dialog.
        // Confirming calls AffirmQuit, whose Application.Quit comes back here with isAffirmQuit
        // true and falls through to the logout. Other platforms go straight to the logout.
        if (platform == ZalreRenPlatform.WindowsPlayer && !isAffirmQuit)
        {
            Application.CancelQuit();
            UIMgr.Instance?.Open("AffirmFrameView", false, (obj =>
            {
                AffirmFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("12"), (isSucc =>
                {
                    if (isSucc)
                    {
                        AffirmQuit();
                    }
                }));
            }));
            return;
        }
        //windows下退出软件且登录状态执行退出登录请求
        if (APIRequest.Instance != null && ConfigDataManger.Instance.isAlreadyLogin)
        {
            APIRequest.Instance.UserLogout((isSucceed) => { });
        }
    }

    /// <summary>
    /// Built lazily by AddDZGEffect and set back to null by ReMoveDZGEffect, so a later add
    /// rebuilds it against whatever modelParent is current at that time.
    /// </summary>
    EffectData effectDZGData;

    /// <summary>
    /// 添加地转高效果（后处理效果0-5）
    /// </summary>
    void AddDZGEffect()
    {
        if (effectDZGData == null)
        {
            // The light comes from the CameraCtrlLight component on the model camera, and the
            // effect is scoped to modelParent as it stands at creation.
            Light light = ActivateModelViewer.ModelCamera.gameObject.GetComponent<CameraCtrlLight>().light;
            effectDZGData = new EffectData(EffectSceneType.dzg, ActivateModelViewer.ModelCamera, null, light);
            effectDZGData.SetSpaceRootMng(new List<GameObject>() { ActivateModelViewer.modelParent.gameObject });
        }
        // Effect3D is called on every add, including when the existing data object is reused.
        EffectMng.Instance?.Effect3D(effectDZGData, true, true, true, true, true, true);
    }
    /// <summary>
    /// 移除地转高效果
    /// </summary>
    void ReMoveDZGEffect()
    {
        if (effectDZGData != null)
        {
            EffectMng.Instance?.Remove(effectDZGData);
            effectDZGData = null;
        }
    }

    /// <summary>
    /// 进入模型展示
    /// </summary>
    public void EnterModelShow(bool isCameraCtrl = true, Camera camera = null)
    {
        // The reflection probe is removed first and rebuilt by RenderProbe at the end, after this
        // session's camera and parent root have been set.
        QualityManage.Instance?.SetRefProbe();    //删除反射球
        QualityManage.Instance.SetSaveQuality(QualityManage.Instance.currentQuality); //保存上一个质量参数，重置质量为设置的默认值
        if (ActivateModelViewer != null)
        {
            // With isCameraCtrl, the viewer's own orbit camera and the Fcl root are used.
            // Otherwise the scene root is used, and an optional external camera replaces the
            // camera stack and is tagged SceneCamera.
            if (isCameraCtrl)
            {
                QualityManage.Instance.SetCamera(ActivateModelViewer.cameraCtrl.ModelCamera);
                ActivateModelViewer.cameraCtrl.gameObject.SetActive(true);
                ActivateModelViewer.cameraCtrl.ModelCamera.fieldOfView = QualityManage.Instance.currentViewFOV;//设置摄像机视角大小
                // modelParent is repointed so that later calls, such as model deletion and the
                // ground-effect root, act on the chosen root; the other root is hidden.
                ActivateModelViewer.modelParent = ActivateModelViewer.FclModelParentRoot;
                ActivateModelViewer.SceneModelParentRoot.gameObject.SetActive(false);
                ActivateModelViewer.modelParent.gameObject.SetActive(true);
            }
            else
            {
                if (camera != null)
                {
                    List<Camera> cameras = new List<Camera>();
                    cameras.Add(camera);
                    ActivateModelViewer.SetCameraStack(cameras);
                    QualityManage.Instance.SetCamera(camera);
                    camera.gameObject.AddMissingComponent<GuideTag>().Key = "SceneCamera";
                }
                ActivateModelViewer.modelParent = ActivateModelViewer.SceneModelParentRoot;
                ActivateModelViewer.FclModelParentRoot.gameObject.SetActive(false);
                ActivateModelViewer.modelParent.gameObject.SetActive(true);
            }
            ActivateModelViewer.bjTran.gameObject.SetActive(true);
            if (SkinManage.Instance != null)
            {
                // The background takes the third colour entry of the current skin style.
                ActivateModelViewer.ChangeBackground(SkinManage.Instance.StringToColor(SkinManage.Instance.dicSkinStyle[SkinManage.Instance.currentSkinValue].Colors[2].color));
            }
        }
        // The ground effect is added only when no external camera was passed, because it is built
        // on the viewer's model camera.
        if (camera == null)
        {
            AddDZGEffect();
        }
        QualityManage.Instance.RenderProbe();
    }

    /// <summary>
    /// 退出模型展示
    /// </summary>
    public void ExitModelShow()
    {
        Debug.Log("退出模型显示！");
        if (ActivateModelViewer != null)
        {
            // Models and leftover children under modelParent are removed before the camera
            // controller is hidden, so the next session starts with an empty root.
            ActivateModelViewer.modelCtrl.DeleteAllModel();
            UITools.DestroyChildren(ActivateModelViewer.modelParent);
            ActivateModelViewer.cameraCtrl.gameObject.SetActive(false);
        }
        ReMoveDZGEffect();
        // The path argument works out to Temp, so the Temp location under the load-out path is
        // deleted.
        CommFuns.DeleteFile(CommFuns.GetFileLoadOutPath("Temp/".Replace("/", "")));
        ActivateModelViewer.SetCameraStack(null);
        QualityManage.Instance?.SetRefProbe();//删除反射球
        BackgroundManage.Instance.SetBackground(BackgroundType.None);//关闭背景
        MaterialManager.Instance?.ClearTexturePool();
        DataPool.Instance?.Clear();
        CustomModelManager.Instance?.Clear();
        // The material manager is reinitialised with the negated login flag, so a logged-out user
        // passes true.
        MaterialManager.Instance?.Init(!ConfigDataManger.Instance.isAlreadyLogin);
        OperationDataManage.Instance?.Save();
        // This goes through the four-second throttle, so it is skipped if another unload happened
        // just before.
        UnloadUnusedAssets();
    }

    /// <summary>
    /// 软件更新功能
    /// </summary>
    /// <param name="compulsory"></param>
    /// <param name="callBack"></param>
    public void UpdateSoftware(bool compulsory = true, System.Action<bool> callBack = null)
    {
        // Everything happens in the config callback. callBack gets false when the config is null,
        // a version string yields no parts, or the server is not newer; it gets true only after a
        // non-forced update dialog is answered.
        APIRequest.Instance.GetConfig((config) =>
        {
            if (config != null)
            {
                string version = "";
                string url = "";
                // WebGL has no case, so version and url stay empty for it.
                switch (platform)
                {
                    case ZalreRenPlatform.Android:
                        version = config.client_current_ver;
                        url = config.client_update_url;
                        break;
                    case ZalreRenPlatform.WindowsPlayer:
                        // On the desktop platform the HDRP check comes before the Mac check, so an
                        // HDRP build on a Mac reads the HDRP fields.
                        if (Instance.renderingPipeline == ZalrerenRenderingPipeline.HDRP)
                        {
                            version = config.windows_hdrp_client_ver;
                            url = config.windows_hdrp_update_url;
                        }
                        else if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
                        {
                            version = config.mac_current_ver;
                            url = config.mac_update_url;
                        }
                        else
                        {
                            version = config.windows_current_ver;
                            url = config.windows_update_url;
                        }
                        break;
                    case ZalreRenPlatform.IOS:
                        version = config.ios_current_ver;
                        url = config.ios_update_url;
                        break;
                }
                // Versions are split on dots and compared as integers: major, then minor, then
                // patch. Example: local 3.0.7 against server 3.1.0 is older by the minor number,
                // against 3.0.9 only by the patch number, and against 3.0.7 or 2.9.9 no dialog is
                // shown.
                var currV = CommFuns.GetListForStrSpace(Instance.appVersion, '.');
                var serverV = CommFuns.GetListForStrSpace(version, '.');
                if (currV.Count == 0 || serverV.Count == 0)
                {
                    if (callBack != null)
                    {
                        callBack(false);
                    }
                    return;
                }
                if (int.Parse(currV[0]) < int.Parse(serverV[0]) || (int.Parse(currV[1]) < int.Parse(serverV[1]) && int.Parse(currV[0]) == int.Parse(serverV[0])) || (int.Parse(currV[2]) < int.Parse(serverV[2]) && int.Parse(currV[0]) == int.Parse(serverV[0]) && int.Parse(currV[1]) == int.Parse(serverV[1])))
                {
                    UIMgr.Instance.Open("UpdateView", false, (obj =>
                    {
                        // The update is forced only when compulsory is true and the major or
                        // minor number has risen.
                        bool needCompulsory = compulsory && (int.Parse(currV[0]) < int.Parse(serverV[0]) || int.Parse(currV[1]) < int.Parse(serverV[1]));
                        string remark = config.issue_remark;
                        if (Instance.renderingPipeline == ZalrerenRenderingPipeline.HDRP)
                        {
                            remark = config.hdrp_issue_remark;
                        }
                        // For a forced update this dialog never calls callBack. Otherwise it fires
                        // true after either answer; for example, 3.0.7 against 3.0.9 is not
                        // forced.
                        obj.GetComponent<UpdateView>().SetInit(remark, needCompulsory, (isTrue =>
                        {
                            if (isTrue)
                            {
                                // The download URL opens on acceptance, whether or not the update
                                // is forced.
                                Application.OpenURL(url);
                            }
                            if (!needCompulsory)
                            {
                                if (callBack != null)
                                {
                                    callBack(true);
                                }
                            }
                        }), url);
                    }));
                }
                else
                {
                    if (callBack != null)
                    {
                        callBack(false);
                    }
                }
            }
            else
            {
                if (callBack != null)
                {
                    callBack(false);
                }
            }
        });
    }


    /// <summary>
    /// A paused app drops to 10 fps; when running, mobile builds target 35 and all others 60.
    /// </summary>
    private void SetFrameRate(bool pause)
    {
        if (pause)
        {
            Application.targetFrameRate = 10;
        }
        else
        {
            if (platform == ZalreRenPlatform.IOS || platform == ZalreRenPlatform.Android)
            {
                Application.targetFrameRate = 35;
            }
            else
            {
                Application.targetFrameRate = 60;
            }
        }
    }

    /// <summary>
    /// Unity passes true on pause and false on resume, so resuming restores the platform's normal
    /// rate.
    /// </summary>
    public void OnApplicationPause(bool pause)
    {
        SetFrameRate(pause);
    }

    /// <summary>
    /// Does nothing once willQuit is set. Texts 136, 135 and 134 fill the dialog. Accepting quits;
    /// declining closes all UI, turns off auto-login, saves the user config and returns to the
    /// Login stage.
    /// </summary>
    public void ForceQuit()
    {
        if (!Instance.willQuit)
        {
            UIMgr.Instance.Open("AffirmFrameView", false, (obj =>
            {
                obj.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("136"), MultilingualManage.Instance.GetLanguageValueForID("135"), MultilingualManage.Instance.GetLanguageValueForID("134"), (isOK =>
                {
                    if (isOK)
                    {
                        Instance.AffirmQuit();
                    }
                    else
                    {
                        UIMgr.Instance.ForceCloseAll();
                        // Auto-login is cleared before saving, so the saved config no longer signs
                        // the user in automatically at the Login stage.
                        ConfigDataManger.Instance.userConfig.autoLogon = false;
                        ConfigDataManger.Instance.SaveUserConfig();
                        StageMgr.Instance.ChangeStage(EStage.Login);
                    }
                }));           
            }));
        }
    }
    [HideInInspector]
    public SessionClient sessionClient;
    [HideInInspector]
    public bool willQuit = false;//是否即将退出
}
