/*
 * Drives the login panel. Awake wires every button and toggle once. Open fills the fields from the
 * saved user config and may start a login straight away. Login validates the input, sends it
 * through APIRequest and, on a reply, saves the credentials and checks whether the account is
 * active. The normalLogin flag is shared between the cancel button and the login callback, so a
 * reply that arrives after a cancel is dropped. An active account goes through LoginFinish, which
 * runs the software update and, for accounts carrying sellevel data, may ask for a shop before
 * NextStage switches the stage.
 */
using BelraDor;
using UnityEngine;
using UnityEngine.UI;
using ZalreRen;
using CommFun;
using Config;
/// <summary>
/// 登陆界面
/// </summary>
public class LoginViewCtl : MonoBehaviour
{
    /// <summary>
    /// 账户输入框
    /// </summary>
    public InputField inputUserName;

    /// <summary>
    /// 密码输入框
    /// </summary>
    public InputField inputPassword;
    /// <summary>
    /// 校验码
    /// </summary>
    public InputField inputVerification;
    /// <summary>
    /// 获取校验码
    /// </summary>
    public Button btnGetVerification;
    /// <summary>
    /// 等待时间
    /// </summary>
    public RectTransform rectAwaitTime;
    /// <summary>
    /// 自动登陆
    /// </summary>
    public Toggle togAutoLogon;

    /// <summary>
    /// 记住登陆
    /// </summary>
    public Toggle togRemember;
    /// <summary>
    /// 找回密码
    /// </summary>
    public Button btnRetrieve;

    /// <summary>
    /// 注册账号
    /// </summary>
    public Button btnRegister;
    /// <summary>
    /// 登陆
    /// </summary>
    public Button btnLogin;

    /// <summary>
    /// 显示密码
    /// </summary>
    public Toggle togPasswordShow;

    /// <summary>
    /// 大图标 
    /// </summary>
    public Image imgLogo;
    /// <summary>
    /// 大图标 自适应
    /// </summary>
    AspectRatioFitter _arf;
    /// <summary>
    /// Adds or reuses an AspectRatioFitter on the logo object the first time it is read, so the
    /// avatar callback can reshape the logo without the fitter being set up in advance.
    /// </summary>
    public AspectRatioFitter GetARF
    {
        get
        {
            if (_arf == null)
            {
                _arf = imgLogo.gameObject.AddMissingComponent<AspectRatioFitter>();
            }
            return _arf;
        }
    }
    /// <summary>
    /// 登陆中界面
    /// </summary>
    public LoadingView loading;

    /// <summary>
    /// 取消登陆
    /// </summary>
    public Button btnCancelLogin;

    /// <summary>
    /// Login sets this to true and the cancel button sets it to false. The login callback returns
    /// at once when it is false, so a cancelled request never saves credentials or moves on.
    /// </summary>
    bool normalLogin = true;

    /// <summary>
    /// 是否同意协议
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
    /// Listeners are added here because Awake runs once per component, while Open can run many
    /// times and would stack duplicate handlers.
    /// </summary>
    void Awake()
    {
        loading.gameObject.SetActive(false);
        btnCancelLogin.onClick.AddListener(() =>
        {
            normalLogin = false;
            togAutoLogon.isOn = false;
            loading.gameObject.SetActive(false);
            // The autoLogon change is not saved to disk here. It is written only when a later
            // successful login calls SaveUserConfig.
            ConfigDataManger.Instance.userConfig.autoLogon = false;
            Debug.LogError("取消登陆!");
        });
        togPasswordShow.onValueChanged.AddListener(PasswordShow);
        btnGetVerification.onClick.AddListener(GetVerification);
        //自动登陆按钮
        togAutoLogon.onValueChanged.AddListener((bool isOK) =>
        {
            // Auto-login needs a remembered password, so turning it on also turns remember on. The
            // remember handler then sees true and does nothing, so the two handlers do not bounce
            // between each other.
            if (isOK && !togRemember.isOn)
            {
                togRemember.isOn = true;
            }
        });
        //记住密码按钮
        togRemember.onValueChanged.AddListener((bool isOK) =>
        {
            // Turning remember off also turns auto-login off, so the pair never ends up as
            // auto-login without remember.
            if (!isOK && togAutoLogon.isOn)
            {
                togAutoLogon.isOn = false;
            }
        });
        //登陆按钮
        btnLogin.onClick.AddListener(Login);

        //注册按钮
        btnRegister.onClick.AddListener(Register);
        //忘记密码
        btnRetrieve.onClick.AddListener(Retrieve);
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
        togAgree.onValueChanged.AddListener((bool isOK) =>
        {
            // Unlike the user config, the agreement choice is saved on every change, so Open can
            // restore the checkbox next time.
            ConfigDataManger.Instance.systemConfig.isAgreeAgreement = isOK;
            ConfigDataManger.Instance.SaveSystemConfig();
        });
    }
    /// <summary>
    /// 获取验证码
    /// </summary>
    private void GetVerification()
    {
        // Only a phone number can receive this code. Any other text shows hint "1" and sends
        // nothing.
        if (!CommFuns.IsPhone(inputUserName.text))
        {
            UIMgr.Instance.Open("HintFrameView", false, (p) => { HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("1")); });
            return;
        }
        SendPhoneRegister sendPhoneRegister = new SendPhoneRegister();
        sendPhoneRegister.phone = inputUserName.text;


        // The button is disabled while the request runs so repeated taps send nothing more. The
        // callback re-enables it whatever the result.
        btnGetVerification.interactable = false;
        APIRequest.Instance.APIRequestForJsonNotReturn("http://v2.api.example/User/SendForceLoginVerifyCode", sendPhoneRegister, (isOK) =>
        {
            btnGetVerification.interactable = true;
            if (isOK)
            {
                UIMgr.Instance.Open("HintInfoView", false, (p) => { p.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("48"), 3); });
                btnGetVerification.gameObject.SetActive(false);
                rectAwaitTime.gameObject.SetActive(true);
                // On success the button is hidden and the countdown panel is shown with 60 passed
                // to CountDown; its callback swaps them back. On failure the button simply stays
                // visible.
                rectAwaitTime.AddMissingComponent<CountDown>().Init(60, () =>
                {
                    btnGetVerification.gameObject.SetActive(true);
                    rectAwaitTime.gameObject.SetActive(false);
                });
            }
        });
    }
    /// <summary>
    /// 加载头像图标
    /// </summary>
    /// <param name="str"></param>
    private void InitLogo(string str)
    {
        // Called from Open and from onEndEdit with the account text. An empty name returns early
        // and leaves the current logo untouched.
        if (string.IsNullOrEmpty(str))
        {
            return;
        }

        // PathInit is called with the account name before ConfigInfo.UserInfoPath is read, so the
        // stored user info loaded below is looked up through a path set for this account.
        ConfigInfo.PathInit(str);
        BelraDor.LoginReturn user_Info_Status = CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(ConfigInfo.UserInfoPath)).ConvertClass<BelraDor.LoginReturn>();
        if (user_Info_Status != null && !string.IsNullOrEmpty(user_Info_Status.info.avatar))
        {
            ConfigInfo.PathInit(str);
            // ImageLoadVisible gets a local cache path and a file name derived from the avatar
            // URL. When the texture arrives, the fitter ratio becomes width over height; for
            // example, a 200x100 texture gives 2.0, and FitInParent keeps the image inside its
            // parent.
            imgLogo.gameObject.AddMissingComponent<ImageLoadVisible>().Add(
            CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(user_Info_Status.info.avatar)),
            CommFuns.GetUrlForFileName(user_Info_Status.info.avatar),(tex)=> {
                GetARF.aspectMode = AspectRatioFitter.AspectMode.FitInParent;
                GetARF.aspectRatio = (float)tex.width / (float)tex.height;
            }
            );
        }
        else
        {
            Debug.Log("userInfoStatus is null" + CommFuns.GetFileLoadOutPath(ConfigInfo.UserInfoPath));
        }
    }
    /// <summary>
    /// 打开界面
    /// </summary>
    public void Open()
    {
        this.gameObject.SetActive(true);
        inputUserName.text = ConfigDataManger.Instance.userConfig.userName;
        InitLogo(ConfigDataManger.Instance.userConfig.userName);
        string password = ConfigDataManger.Instance.userConfig.userPassword;
        // The stored password is decrypted only when rememberPassword is set. Otherwise the field
        // is cleared, which also blocks the auto-login check below because that check needs a
        // non-empty password.
        if (!string.IsNullOrEmpty(password) && ConfigDataManger.Instance.userConfig.rememberPassword)
        {
            password = Crypt.DecryptDES(password, APIConfig.Keys);
            togRemember.isOn = true;
        }
        else
        {
            password = "";
            togRemember.isOn = false;
        }
        togAutoLogon.isOn = ConfigDataManger.Instance.userConfig.autoLogon;
        inputPassword.text = password;
        //账户输入完成后加载头像
        inputUserName.onEndEdit.RemoveListener(InitLogo);
        inputUserName.onEndEdit.AddListener(InitLogo);
        // A missing system config counts as not agreed.
        if (ConfigDataManger.Instance.systemConfig == null || !ConfigDataManger.Instance.systemConfig.isAgreeAgreement)
        {
            togAgree.isOn = false;
        }
        else
        {
            togAgree.isOn = true;
        }
        //释放未使用的资源
        App.Instance.UnloadUnusedAssets();
        //是否自动登陆
        if (!string.IsNullOrEmpty(password) && ConfigDataManger.Instance.userConfig.rememberPassword && ConfigDataManger.Instance.userConfig.autoLogon)
        {
            Login();
        }
    }
    public void Close()
    {
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// 找回密码
    /// </summary>
    void Retrieve()
    {
        LoginView.Instance.OpenRetrieve();
    }
    /// <summary>
    /// 注册账号
    /// </summary>
    void Register()
    {
        LoginView.Instance.OpenRegister();
    }
    /// <summary>
    /// 登陆
    /// </summary>
    void Login()
    {
        //字段验证
        if (string.IsNullOrEmpty(inputUserName.text))
        {
            UIMgr.Instance.Open("HintFrameView", false, (p) => { HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("1")); });
            return;
        }
        if (!CommFuns.IsPasswork(inputPassword.text))
        {
            UIMgr.Instance.Open("HintFrameView", false, (p) => { HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("3")); });
            return;
        }
        if (!togAgree.isOn)
        {
            UIMgr.Instance.Open("HintFrameView", false, (p) => { HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("6")); });
            return;
        }

        Login login = new Login();

        // Text that IsEmail accepts is sent as mode 1 in the email field; anything else is sent as
        // mode 0 in the phone field. The verification code is attached only when one was typed.
        if (CommFuns.IsEmail(inputUserName.text))
        {
            login.mode = 1;
            login.email = inputUserName.text;
        }
        else
        {
            login.mode = 0;
            login.phone = inputUserName.text;
        }
        login.password = inputPassword.text;
        if(!string.IsNullOrEmpty(inputVerification.text))
        {
            login.code = inputVerification.text;
        }
        if (null != MobPushMaster.Instance)
        {
            login.mobPushID = MobPushMaster.Instance.mobPushID;
        }

        // The status is cleared before the request so nothing from an earlier account remains. The
        // reply path below reads it again after OnChangeUserInfo.
        ConfigDataManger.Instance.userInfoStatus = null;
        normalLogin = true;
        // The loading view stays up until the callback hides it or the cancel button does.
        loading.gameObject.SetActive(true);

        APIRequest.Instance.UserLogin(login, (LoginReturn request) =>
        {
            if (!normalLogin)
            {
                return;
            }
            loading.gameObject.SetActive(false);
            // A null reply only hides the loading view, so the user stays on this panel with the
            // input kept.
            if (request != null)
            {
                //　记录用户信息
                ConfigDataManger.Instance.OnChangeUserInfo();

                //保存记住的密码
                ConfigDataManger.Instance.userConfig.rememberPassword = togRemember.isOn;
                ConfigDataManger.Instance.userConfig.userName = inputUserName.text;
                // The password is saved encrypted even when remember is off. Open decrypts it only
                // when rememberPassword is true, so the field still comes up empty in that case.
                ConfigDataManger.Instance.userConfig.userPassword = Crypt.EncryptDES(inputPassword.text, APIConfig.Keys);
                ConfigDataManger.Instance.userConfig.autoLogon = togAutoLogon.isOn;
                ConfigDataManger.Instance.SaveUserConfig();

                //当前时间戳
                ulong newTime = ulong.Parse(CommFuns.GetTimeStampForDateTime(System.DateTime.Now).ToString());
                //用户vip 时效
                Debug.Log("newTime=" + newTime + " ConfigDataManger.Instance.userInfoStatus.info.expire_time= " + ConfigDataManger.Instance.userInfoStatus.info.vip_expire);

                //企业账号
                if (ConfigDataManger.Instance.userInfoStatus.info.enterprise || ConfigDataManger.Instance.userInfoStatus.info.is_child)
                {
                    if (!ConfigDataManger.Instance.userInfoStatus.status.activated || ConfigDataManger.Instance.userInfoStatus.info.expire_time <= newTime)
                    {
                        //企业会话结束相关提示
                        UIMgr.Instance.Open("HintFrameView", false, (p) => { p.GetComponent<HintFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("95")); });
                    }
                    else
                    {
                        LoginFinish();
                    }
                }
                else
                {
                    //普通或渠道账号
                    if (!ConfigDataManger.Instance.userInfoStatus.status.activated || ConfigDataManger.Instance.userInfoStatus.info.vip_expire <= newTime)
                    {
                        PopupWindowManage.Instance.PayWindow(true);
                    }
                    else
                    {
                        LoginFinish();
                    }
                }


            }
        });
    }
    void LoginFinish()
    {
        //更新软件
        App.Instance.UpdateSoftware(true, (isOK) =>
        {
            LoginReturn status = ConfigDataManger.Instance.userInfoStatus;
            // Only accounts with is_sellevel equal to 1 and sellevel data take the shop route;
            // every other case goes straight to NextStage.
            if (status != null && status.is_sellevel == 1 && status.sellevel != null)
            {
                SkinManage.Instance.SetSelectColor("215,21,24,255");
                if (status.sellevel.open_url_status)
                {
                    // With more than one shop, the user picks one in SellevelLoginView. A
                    // ChangeShop request carrying that shop id and the sellevel token returns the
                    // URL, which replaces shop_url before the web view opens. With one shop or
                    // none, the stored shop_url opens directly.
                    if (status.sellevel.shop_list != null && status.sellevel.shop_list.Count > 1)
                    {
                        UIMgr.Instance.Open("SellevelLoginView",false,(p)=> {
                            p.gameObject.GetComponent<SellevelLoginView>().Init(ConfigDataManger.Instance.userInfoStatus.sellevel.shop_list,(shop)=> {
                                Sellevel.ChangeShop requestData = new Sellevel.ChangeShop();
                                requestData.shopId = shop.shopId;
                                requestData.token= ConfigDataManger.Instance.userInfoStatus.sellevel.sellevel_token;
                                UIMgr.Instance.Open("LoadingView");
                                APIRequest.Instance.APIRequestForJson<Sellevel.ChangeShop, Sellevel.ReqChangeShop>("http://v2.api.example/user/sellevelChangeShop", requestData,
                                   (bool isOK1, Sellevel.ReqChangeShop data) => {
                                       // The LoadingView opened before the request is closed
                                       // whatever the result. On failure nothing else happens, so
                                       // the user stays on the shop picker.
                                       UIMgr.Instance.Close("LoadingView");
                                       if (isOK1) {
                                           ConfigDataManger.Instance.userInfoStatus.sellevel.shop_url = data.shop_url;
                                           NextStage();
                                           WebViewManage.Instance.Open(ConfigDataManger.Instance.userInfoStatus.sellevel.shop_url, 1);
                                       }
                                   }, null, true
                                );
                            });
                        });
                    }
                    else
                    {
                        NextStage();
                        WebViewManage.Instance.Open(ConfigDataManger.Instance.userInfoStatus.sellevel.shop_url, 1);
                    }
                }
                else
                {
                  NextStage();
                }
            }
            else
            {
              NextStage(); 
            }
        });
    }
    /// <summary>
    /// 前往下一个界面
    /// </summary>
    void NextStage()
    {
        // Every successful path ends here: all UI closes, the logged-in flag is set, and the stage
        // advances.
        UIMgr.Instance.CloseAll(false);
        ConfigDataManger.Instance.isAlreadyLogin = true;
        StageMgr.Instance.ChangeNextStage();
    }
    /// <summary>
    /// 密码显示状态
    /// </summary>
    /// <param name="arg0"></param>
    void PasswordShow(bool arg0)
    {
        // The field is disabled and re-enabled around the contentType change so the new display
        // mode is applied to the text it already holds.
        inputPassword.enabled = false;
        if (arg0)
        {
            inputPassword.contentType = InputField.ContentType.Standard;
        }
        else
        {
            inputPassword.contentType = InputField.ContentType.Password;
        }
        inputPassword.enabled = true;
    }
}
