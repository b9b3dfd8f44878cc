/*
 * Hosts the settings screen, where each toggle switches one embedded panel on or off through that
 * panel's Open and Close. OnOpen attaches the listeners, then calls the handlers with each
 * toggle's current state so the panels start in step with the toggles. It also hides entries by
 * platform, user type and is_sellevel. The quit button asks for confirmation and then logs out,
 * and Close removes this view through UIMgr.
 */
using CommFun;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AboutAppView : UIBase
{
    public Button btnClose;
    public Button btnQuit;

    public Toggle togAboutApp;
    public Toggle togJianYi;

    public AboutAppFun aboutAppFun;
    public SuggestFun suggestFun;



    public Toggle togWDZL;

    public Toggle togPPJS;
    public Button btnPPJS;
    public Toggle togXGMM;
    public Toggle togWDZH;
    public Toggle togRJYS;

    public Toggle togZHGL;

    public PPJSView ppjsView;

    public TGZXView tgzxView;

    public WDZHView wdzhView;

    public WDZLView wdzlView;

    public XGMMView xgmmView;

    public ZHGLView zhglView;

    public ZTSZView ztszView;

    public RJYSView rjysView;

    public override void OnOpen()
    {
        // The software-settings toggle is shown only on the Windows editor and Windows player
        // platforms.
        bool isActive = App.Instance.platform == ZalreRenPlatform.WindowsEditor || App.Instance.platform == ZalreRenPlatform.WindowsPlayer;
        togRJYS.gameObject.SetActive(isActive);

        btnQuit.onClick.AddListener(() =>
        {
            UIMgr.Instance.Open("AffirmFrameView", false, (GameObject obj) =>
            {//退出账号
                AffirmFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("12"), (bool isSucc) =>
                {
                    if (isSucc)
                    {
                        LogOutAffirm();
                    }
                });
            });
        });
        togAboutApp.onValueChanged.AddListener(AboutApp);
        togJianYi.onValueChanged.AddListener(JianYi);
        btnClose.onClick.AddListener(Close);
        // The handlers are called directly because AddListener does not fire for the state a
        // toggle already has; without these calls, panels would keep whatever active state the
        // scene gave them.
        AboutApp(togAboutApp.isOn);
        JianYi(togJianYi.isOn);

        // Users with is_sellevel equal to 1 cannot change their password here.
        if (ConfigDataManger.Instance.userInfoStatus.is_sellevel == 1)
        {
            togXGMM.gameObject.SetActive(false);
        }

        togWDZL.onValueChanged.AddListener(WDZL);
        togPPJS.onValueChanged.AddListener(PPJS);
        togXGMM.onValueChanged.AddListener(XGMM);
        togWDZH.onValueChanged.AddListener(WDZH);
        togRJYS.onValueChanged.AddListener(RJYS);
        // togWDZH drives two panels: turning it on opens both wdzhView and tgzxView, and turning
        // it off closes both.
        togWDZH.onValueChanged.AddListener(TGZX);
        togZHGL.onValueChanged.AddListener(ZHGL);

        WDZL(togWDZL.isOn);
        PPJS(togPPJS.isOn);
        XGMM(togXGMM.isOn);
        WDZH(togWDZH.isOn);
        ZHGL(togZHGL.isOn);

        // The account-management toggle is shown only for UserType.企业账号.
        togZHGL.gameObject.SetActive(ConfigDataManger.Instance.GetUserType() == ConfigDataManger.UserType.企业账号);

        //普品价库固定开启
        togPPJS.interactable = true;
        // Only the PPJS button is hidden; the toggle itself stays usable.
        btnPPJS.gameObject.SetActive(false);
    }

    private void LogOutAffirm()
    {
        // The logout request is sent only when APIRequest exists, and its result is ignored.
        // AffirmQuit is then called right away, without waiting for the reply.
        if (APIRequest.Instance != null)
        {
            APIRequest.Instance.UserLogout((isSucceed) => { });
        }
        App.Instance.AffirmQuit();
    }

    private void Close()
    {
        UIMgr.Instance.Close("AboutAppView");
        UIMgr.Instance.ShowTopHide(true);
    }

    private void ZTSZ(bool arg0)
    {
        if (arg0)
        {
            ztszView.Open();
        }
        else
        {
            ztszView.Close();
        }
    }

    private void TGZX(bool arg0)
    {
        if (arg0)
        {
            tgzxView.Open();
        }
        else
        {
            tgzxView.Close();
        }
    }

    private void RJYS(bool arg0)
    {
        if (arg0)
        {
            rjysView.Open(1f);
        }
        else
        {
            rjysView.Close();
        }
    }


    /// <summary>
    /// Opens or closes wdzhView only; tgzxView is handled by the second listener on the same
    /// toggle.
    /// </summary>
    private void WDZH(bool arg0)
    {
        if (arg0)
        {
            wdzhView.Open();
        }
        else
        {
            wdzhView.Close();
        }
    }

    private void XGMM(bool arg0)
    {
        if (arg0)
        {
            xgmmView.Open();
        }
        else
        {
            xgmmView.Close();
        }
    }

    private void PPJS(bool arg0)
    {
        if (arg0)
        {
            ppjsView.Open();
        }
        else
        {
            ppjsView.Close();
        }
    }

    private void WDZL(bool arg0)
    {
        if (arg0)
        {
            wdzlView.Open();
        }
        else
        {
            wdzlView.Close();
        }
    }

    private void ZHGL(bool arg0)
    {
        if (arg0)
        {
            zhglView.Open();
        }
        else
        {
            zhglView.Close();
        }
    }

    private void JianYi(bool arg0)
    {
        if (arg0)
        {
            suggestFun.Open();
        }
        else
        {
            suggestFun.Close();
        }
    }

    /// <summary>
    /// AboutAppFun.Open also refreshes the version label, so each switch to this tab shows the
    /// current version.
    /// </summary>
    private void AboutApp(bool arg0)
    {
        if (arg0)
        {
            aboutAppFun.Open();
        }
        else
        {
            aboutAppFun.Close();
        }
    }

    #region 主要方法（父类已经包含，一般无需引入这个命名空间）
    /// <summary>
    /// Empty overrides of the UIBase hooks: this view takes no action when it becomes the top or
    /// secondary UI, when it gets a message, around its open and close animations, or on close.
    /// </summary>
    public override void OnBecomeTopUI(UIType uiType)
    {
    }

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
    }

    #endregion 主要方法（父类已经包含，一般无需引入这个命名空间）
}
