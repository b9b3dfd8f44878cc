/*
 * Login screen that switches between its login, register and retrieve panels. It also gates first
 * use on the agreement dialog and offers video, case show, quick order, clipboard share and quit
 * buttons. The agreement dialog opens only when no system config exists or the agreement is not
 * yet accepted. Accepting saves the flag, checks the clipboard for a share and requests
 * permissions; declining offers to reread the agreement or quit. An existing config skips the
 * dialog, but still runs the same accept path through OpenLogin(true). Instance points at the
 * latest view to run Awake.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LoginView : UIBase
{
    /// <summary>
    /// 登录界面
    /// </summary>
    public static LoginView Instance;
    public LoginViewCtl loginViewCtl;
    public RegisterViewCtl registerViewCtl;
    public RetrieveViewCtl retrieveViewCtl;
    public Button btnPlayVideo;
    public Button btnCaseShow;
    public Button btnQuickMark;
    public Button btnCheckOpenShare;
    public Button btnQuit;
    Tween itween;
    public void Awake()
    {
        Instance = this;
        btnQuit.onClick.AddListener(Quit);
        btnPlayVideo.onClick.AddListener(PlayVideo);
        btnCaseShow.onClick.AddListener(CaseShow);
        btnQuickMark.onClick.AddListener(QuickMark);
        // The quick-order button is visible only on Android and iOS.
        if (App.Instance.platform == ZalreRenPlatform.Android || App.Instance.platform == ZalreRenPlatform.IOS)
        {
            btnQuickMark.gameObject.SetActive(true);
        }
        else
        {
            btnQuickMark.gameObject.SetActive(false);
        }
    }
    public override void OnOpen()
    {
        // Reset on each opening, since showing this view means the user is logged out.
        ConfigDataManger.Instance.isAlreadyLogin = false;
        if (ConfigDataManger.Instance.systemConfig == null)
        {
            // With no config yet, only the agreement flow runs; the login panel is not opened
            // here.
            GetYSZC();
        }
        else
        {
            App.Instance.ExitModelShow();
            OpenLogin(true);
        }
    }
    /// <summary>
    /// 更换界面
    /// </summary>
    public void OpenLogin(bool isLaunch = false)
    {
        registerViewCtl.Close();
        retrieveViewCtl.Close();
        loginViewCtl.Open();
        if (isLaunch)
        {
            // Reuses the accept path, so the flag is saved again, the clipboard is checked and
            // permissions are requested on each launch open.
            SetYSZC(true);
        }
    }


    /// <summary>
    /// 获取YSZC
    /// </summary>
    private void GetYSZC()
    {
        // Does nothing when a config exists and the agreement is already accepted.
        if (ConfigDataManger.Instance.systemConfig == null || ConfigDataManger.Instance.systemConfig.isAgreeAgreement == false)
        {
            UIMgr.Instance.Open("YHXYAndYSZCView", false, (obj) =>
            {
                obj.gameObject.GetComponent<YHXYAndYSZCView>().SetInit(SetYSZC);
            });
        }
    }

    void SetYSZC(bool isOK)
    {
        if (isOK)
        {
            if (ConfigDataManger.Instance.systemConfig == null)
            {
                // Created on first acceptance so the agreement flag can be stored and saved.
                ConfigDataManger.Instance.systemConfig = new BelraDor.SystemConfig();
            }
            ConfigDataManger.Instance.systemConfig.isAgreeAgreement = isOK;
            ConfigDataManger.Instance.SaveSystemConfig();
            CheckShare();
            App.Instance.LaunchPermission();
        }
        else
        {
            UIMgr.Instance.Open("AffirmFrameView", false, (obj) =>
            {
                obj.gameObject.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("111"), "查看协议", "退出软件", (_isOK) =>
                 {
                     // Yes reopens the agreement dialog through GetYSZC; no quits the application.
                     if (_isOK)
                     {
                         GetYSZC();
                     }
                     else
                     {
                         App.Instance.AffirmQuit();
                     }
                 });
            });
        }
    }



    /// <summary>
    /// 打开注册
    /// </summary>
    public void OpenRegister()
    {
        loginViewCtl.Close();
        retrieveViewCtl.Close();
        registerViewCtl.Open();
    }
    /// <summary>
    /// 打开找回
    /// </summary>
    public void OpenRetrieve()
    {
        loginViewCtl.Close();
        registerViewCtl.Close();
        retrieveViewCtl.Open();
    }
    /// <summary>
    /// 案例展示
    /// </summary>
    private void CaseShow()
    {
        // The loading overlay covers the request and is closed whatever the result. Nothing opens
        // when the config or its case URL is missing.
        UIMgr.Instance.Open("LoadingView");
        APIRequest.Instance.GetConfig((config) =>
        {
            UIMgr.Instance.Close("LoadingView");
            if (config != null)
            {
                Debug.Log("case_swiper_url="+ config.case_swiper_url);
                if (!string.IsNullOrEmpty(config.case_swiper_url))
                {
                    UIMgr.Instance.Open("CaseShowView", false, (obj) =>
                    {
                        obj.GetComponent<CaseShowView>().Init(config.case_swiper_url);
                    });
                }
            }
        });
    }


    public void CheckShare()
    {
        // Any earlier pulse tween is stopped before a new one starts, so repeated checks do not
        // stack animations.
        if (itween != null)
        {
            itween.Kill();
        }        
        Debug.Log("刷新页面");
        string urlStr=UniClipboard.GetText();
        // The clipboard text is passed to PopupWindowManage, whose answer decides whether the
        // share button appears.
        bool isCanOpen = PopupWindowManage.Instance.CheckShare(urlStr);
        btnCheckOpenShare.gameObject.SetActive(isCanOpen);
        if (isCanOpen)
        {
            btnCheckOpenShare.transform.DOScale(Vector3.one * 0.8f, 1f);
            // Loops the scale between 1 and 0.9 forever, reversing at each end, until the tween is
            // killed here or in OnClose.
            itween = DOVirtual.Float(1, 0.9f, 1, (f) =>
            {
                btnCheckOpenShare.transform.localScale = Vector3.one * f;
            }).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InQuad);
        }
        else
        {
            btnCheckOpenShare.transform.localScale = Vector3.one;
        }
        // Clearing old listeners keeps a repeated CheckShare from opening the share more than once
        // per click.
        btnCheckOpenShare.onClick.RemoveAllListeners();
        btnCheckOpenShare.onClick.AddListener(()=>
        {
            btnCheckOpenShare.gameObject.SetActive(false);
            // The clipboard is emptied before the captured text is opened.
            UniClipboard.SetText("");
            PopupWindowManage.Instance.CheckOpenShare(urlStr);
        });
    }
    /// <summary>
    /// 快速制单
    /// </summary>
    void QuickMark()
    {
        // All pages are hidden before the quick-order view opens.
        UIMgr.Instance.HideAllPage();
        UIMgr.Instance.Open("QuickMarkView", false, (obj) =>
        {
            obj.GetComponent<QuickMarkView>().Init(true);
        });
    }

    private void PlayVideo()
    {
        UIMgr.Instance.Open("LoadingView");
        // Like CaseShow, except the video view opens whenever a config arrives, without checking
        // its URL.
        APIRequest.Instance.GetConfig((config) =>
        {
            UIMgr.Instance.Close("LoadingView");
            if (config != null)
            {
                UIMgr.Instance.Open("VideoPlayView", false, (obj) =>
                {
                    obj.GetComponent<VideoPlayView>().Init(config.publicity_url);
                });
            }
        });
    }

    /// <summary>
    /// 退出程序
    /// </summary>
    private void Quit()
    {
        UIMgr.Instance.Open("AffirmFrameView", false, (obj) =>
        {
            AffirmFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("12"), (isSucc) =>
            {
                if (isSucc)
                {
                    App.Instance.AffirmQuit();
                }
            });
        });
    }
    public override void OnBecomeTopUI(UIType uiType)
    {

    }
    /// <summary>
    /// 成为二级界面执行
    /// </summary>
    public override void OnBecomeSecondaryUI(UIType topUIType, string topUIName)
    {

    }
    public override void OnMessage(string msgName, object msgData)
    {

    }
    public override void OnAfterPlayOpenAnimation()
    {

    }
    public override void OnBeforePlayCloseAnimation()
    {

    }
    public override void OnClose()
    {
        if (itween != null)
        {
            // Stops the endless pulse tween so it does not keep running after the view closes.
            itween.Kill();
        }
    }
}
