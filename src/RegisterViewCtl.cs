/*
 * Drives the registration panel. It validates the account, code, password, confirmation and
 * agreement, sends a Register request, and on success stores the account with its encrypted
 * password and offers a return to login. The account text picks the route: text that
 * CommFuns.IsEmail accepts uses the email route, and anything else uses the phone route, both when
 * requesting a code and when registering. Editing the account clears any typed code, and Close
 * wipes every field so the next Open starts empty.
 */
using UnityEngine;
using UnityEngine.UI;
using CommFun;
using BelraDor;
using ZalreRen;

/// <summary>
/// 注册界面
/// </summary>
public class RegisterViewCtl : MonoBehaviour
{
    /// <summary>
    /// 账户输入框
    /// </summary>
    public InputField inputAccount;
    /// <summary>
    /// 邮箱或者手机验证码
    /// </summary>
    public InputField inputVerification;

    /// <summary>
    /// 登陆密码
    /// </summary>
    public InputField inputPassword;

    /// <summary>
    /// 显示密码
    /// </summary>
    public Toggle togPasswordShow;
    /// <summary>
    /// 再次输入确认密码输入框
    /// </summary>
    public InputField InputAffirmPassword;
    /// <summary>
    /// 显示确认密码
    /// </summary>
    public Toggle togAffirmPasswordShow;
    /// <summary>
    /// 邀请码
    /// </summary>
    public InputField InputInviteCode;


    /// <summary>
    /// 取消
    /// </summary>
    public Button btnCancel;

    /// <summary>
    /// 注册
    /// </summary>
    public Button btnRegister;
    /// <summary>
    /// 获取验证码
    /// </summary>
    public Button btnGetVerification;

    /// <summary>
    /// 等待时间
    /// </summary>
    public RectTransform rectAwaitTime;
    /// <summary>
    /// 同意协议
    /// </summary>
    public Toggle togAgree;
    /// <summary>
    ///服务协议
    /// </summary>
    public Button btnFWXY;
    /// <summary>
    /// 隐私政策
    /// </summary>
    public Button btnYSZC;
    /// <summary>
    /// 启动
    /// </summary>
    void Start()
    {
        // Listeners are added in Start, which runs once before the first frame this object is
        // active, so reopening the panel adds no duplicates.
        btnCancel.onClick.AddListener(Cancel);
        btnGetVerification.onClick.AddListener(GetVerification);
        //服务协议
        btnFWXY.onClick.AddListener(() =>
        {
            UIMgr.Instance.Open("FWXYView");
        });
        //隐私协议
        btnYSZC.onClick.AddListener(() =>
        {
            UIMgr.Instance.Open("YSZCView");
        });
        btnRegister.onClick.AddListener(Register);
        // A code is sent to one specific account, so any change to the account clears the typed
        // code and stops it being submitted for a different account.
        inputAccount.onValueChanged.AddListener(AccountChanged);
        togPasswordShow.onValueChanged.AddListener((bool isOn) =>
        {
            // Disabling and re-enabling the field around the contentType change makes the new mode
            // apply to the text already entered; the confirm field below works the same way.
            inputPassword.enabled = false;
            if (isOn)
            {
                inputPassword.contentType = InputField.ContentType.Standard;
            }
            else
            {
                inputPassword.contentType = InputField.ContentType.Password;
            }
            inputPassword.enabled = true;

        });

        togAffirmPasswordShow.onValueChanged.AddListener((bool isOn) =>
        {
            InputAffirmPassword.enabled = false;
            if (isOn)
            {
                InputAffirmPassword.contentType = InputField.ContentType.Standard;
            }
            else
            {
                InputAffirmPassword.contentType = InputField.ContentType.Password;
            }
            InputAffirmPassword.enabled = true;

        });

    }
    /// <summary>
    /// 账户发生发生变化
    /// </summary>
    /// <param name="arg0"></param>
    private void AccountChanged(string arg0)
    {
        //清空验证码
        inputVerification.text = "";
    }

    /// <summary>
    /// 注册
    /// </summary>
    private void Register()
    {
        // The checks run in order and stop at the first failure, each showing a hint by ID: empty
        // account "1", missing or malformed code "2", password rule "3", confirmation mismatch
        // "4", agreement not ticked "6".
        if (string.IsNullOrEmpty(inputAccount.text))
        {
            UIMgr.Instance.Open("HintFrameView", false, (p)=> { HintFrameView.Instance.SetInit( MultilingualManage.Instance.GetLanguageValueForID("1")); });
            return;
        }
        if (string.IsNullOrEmpty(inputVerification.text)|| !CommFuns.IsVerificationCode(inputVerification.text))
        {
            UIMgr.Instance.Open("HintFrameView", false, (p) => { HintFrameView.Instance.SetInit( MultilingualManage.Instance.GetLanguageValueForID("2")); });
            return;
        }
        if (!CommFuns.IsPasswork(inputPassword.text))
        {
            UIMgr.Instance.Open("HintFrameView", false, (p) => { HintFrameView.Instance.SetInit( MultilingualManage.Instance.GetLanguageValueForID("3")); });
            return;
        }
        if (inputPassword.text != InputAffirmPassword.text)
        {
            UIMgr.Instance.Open("HintFrameView", false, (p) => { HintFrameView.Instance.SetInit( MultilingualManage.Instance.GetLanguageValueForID("4")); });
            return;
        }
        if (!togAgree.isOn)
        {
            UIMgr.Instance.Open("HintFrameView", false, (p) => { HintFrameView.Instance.SetInit( MultilingualManage.Instance.GetLanguageValueForID("6")); });
            return;
        }
        Register register = new Register();

        // For an email account, both the email and phone fields carry the account text. The type
        // and parentid values are always 0 here, and the invite code is sent even when it is
        // empty.
        if (CommFuns.IsEmail(inputAccount.text))
        {
            register.mode = 1;
            register.email = inputAccount.text;
            register.phone = inputAccount.text;
        }
        else
        {
            register.mode = 0;
            register.phone = inputAccount.text;
        }
        register.type = 0;
        register.password = inputPassword.text;
        register.invitecode = InputInviteCode.text;
        register.verifycode = inputVerification.text;
        register.parentid = 0;

        // The callback saves the name and encrypted password but not rememberPassword. The login
        // panel therefore shows the name but fills the password only if remember was already on.
        APIRequest.Instance.UserRegister(register, () =>
        {
            //　记录用户信息
            ConfigDataManger.Instance.userConfig.userName = inputAccount.text;
            ConfigDataManger.Instance.userConfig.userPassword = Crypt.EncryptDES(inputPassword.text, APIConfig.Keys);
            ConfigDataManger.Instance.SaveUserConfig();
            UIMgr.Instance.Open("AffirmFrameView", false, (p) => {
                // The panel returns to login only when AffirmFrameView reports true.
                AffirmFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("5"), (isSucc) =>
                {
                    if (isSucc)
                    {
                        LoginView.Instance.OpenLogin(false);
                    }
                }, null, false);
            });

        }
        );
    }
    /// <summary>
    /// 获取验证码
    /// </summary>
    private void GetVerification()
    {
        if (string.IsNullOrEmpty(inputAccount.text))
        {
            UIMgr.Instance.Open("HintFrameView", false, (p) => { HintFrameView.Instance.SetInit( MultilingualManage.Instance.GetLanguageValueForID("1")); });
            return;
        }
        // Both routes handle the result the same way: a success hint, then the button is hidden
        // behind a 60 countdown. On failure the button stays available.
        if (CommFuns.IsEmail(inputAccount.text))
        {
            SendEmailRegister sendEmailRegister = new SendEmailRegister();
            sendEmailRegister.email = inputAccount.text;
            APIRequest.Instance.SendEmailRegisterVerifyCode(sendEmailRegister, (isOK) =>
            {
                if (isOK)
                {
                    UIMgr.Instance.Open("HintInfoView", false, (p) =>
                    {
                        p.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("48"), 3);
                    });
                    btnGetVerification.gameObject.SetActive(false);
                    rectAwaitTime.gameObject.SetActive(true);
                    rectAwaitTime.AddMissingComponent<CountDown>().Init(60, () =>
                    {
                        btnGetVerification.gameObject.SetActive(true);
                        rectAwaitTime.gameObject.SetActive(false);
                    });
                }

            });
        }
        else
        {
            SendPhoneRegister sendPhoneRegister = new SendPhoneRegister();
            sendPhoneRegister.phone = inputAccount.text;
            APIRequest.Instance.SendPhoneRegisterVerifyCode(sendPhoneRegister, (isOK) =>
            {
                if (isOK)
                {
                    UIMgr.Instance.Open("HintInfoView", false, (p) =>
                    {
                        p.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("48"), 3);
                    });
                    btnGetVerification.gameObject.SetActive(false);
                    rectAwaitTime.gameObject.SetActive(true);
                    rectAwaitTime.AddMissingComponent<CountDown>().Init(60, () =>
                    {
                        btnGetVerification.gameObject.SetActive(true);
                        rectAwaitTime.gameObject.SetActive(false);
                    });
                }

            });
        }
    }
    /// <summary>
    /// 取消
    /// </summary>
    void Cancel()
    {
        // Goes back to the login panel through LoginView. The typed fields are cleared only by
        // Close.
        LoginView.Instance.OpenLogin(false);
    }
    /// <summary>
    /// 打开
    /// </summary>
    public void Open()
    {
        this.gameObject.SetActive(true);
        // The agreement box is reset on every Open, so it must be ticked again, unlike the login
        // panel, which restores the saved choice.
        togAgree.isOn = false;
    }
    /// <summary>
    /// 关闭
    /// </summary>
    public void Close()
    {
        // Every input is wiped and both show-password toggles are turned off, so no password is
        // left visible or prefilled the next time the panel opens.
        inputAccount.text = "";
        inputPassword.text = "";
        InputAffirmPassword.text = "";
        inputVerification.text = "";
        InputInviteCode.text = "";
        togPasswordShow.isOn = false;
        togAffirmPasswordShow.isOn = false;
        this.gameObject.SetActive(false);
    }
}
