/*
 * Password-reset panel inside the login view. The user enters a phone number or email, requests a
 * verification code, then types the new password twice. Affirm validates everything locally and
 * sends the reset; on success it stores the account and the encrypted password in the user config
 * and offers to return to login. CommFuns.IsEmail decides whether the account is an email, and
 * that choice selects both the code-sending request and the reset mode.
 */
using CommFun;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class RetrieveViewCtl : MonoBehaviour
{

    public InputField inputAccount;
    public InputField inputVerification;
    public InputField inputPassword;
    public Toggle togPasswordShow;
    public InputField InputAffirmPassword;
    public Toggle togAffirmPasswordShow;
    public Button btnCancel;
    public Button btnAffirm;
    public Button btnGetVerification;
    public RectTransform rectAwaitTime;


    void Start()
    {
        btnCancel.onClick.AddListener(Cancel);
        btnGetVerification.onClick.AddListener(GetVerification);
        btnAffirm.onClick.AddListener(Affirm);

        inputAccount.onValueChanged.AddListener(AccountChanged);

        // Both show-password toggles disable and re-enable their field around the contentType
        // change, so the InputField redraws with or without masking.
        togPasswordShow.onValueChanged.AddListener((bool isOn)=>
        {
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
        
        togAffirmPasswordShow.onValueChanged.AddListener((bool isOn)=>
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
    /// Any edit to the account clears the entered code, so a code requested for one account is not
    /// submitted with another.
    /// </summary>
    private void AccountChanged(string arg0)
    {
        inputVerification.text = "";
    }

    /// <summary>
    /// Checks run in a fixed order and stop at the first failure, each showing a localized hint:
    /// empty account (ID 1), missing or malformed code (ID 2), invalid password (ID 3), then a
    /// mismatched confirmation (ID 4). The request is built only when all checks pass.
    /// </summary>
    private void Affirm()
    {
        if (string.IsNullOrEmpty(inputAccount.text))
        {
            UIMgr.Instance.Open("HintFrameView", false, (obj) =>
            {
                HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("1"));
            });
            return;
        }

        if (string.IsNullOrEmpty(inputVerification.text) || !CommFuns.IsVerificationCode(inputVerification.text))
        {
            UIMgr.Instance.Open("HintFrameView", false, (obj) =>
            {
                HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("2"));
            });
            return;
        }

        if (!CommFuns.IsPasswork(inputPassword.text))
        {
            UIMgr.Instance.Open("HintFrameView", false, (obj) =>
            {
                HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("3"));
            });
            return;
        }

        if (inputPassword.text!=InputAffirmPassword.text)
        {
            UIMgr.Instance.Open("HintFrameView", false, (obj) =>
            {
                HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("4"));
            });
            return;
        }

        BelraDor.ResetPassword date = new BelraDor.ResetPassword();
        // An email account uses mode 1 and fills the email field; anything else uses mode 0 and
        // fills the phone field. For example, an input for which IsEmail is true sends mode 1 and
        // leaves phone unset.
        if (CommFuns.IsEmail(inputAccount.text))
        {
            date.mode = 1;
            date.email = inputAccount.text;
        }
        else
        {
            date.mode = 0;
            date.phone = inputAccount.text;
        }
        date.password = inputPassword.text;
        date.verifycode = inputVerification.text;
        // This callback runs only on success. The user config is saved before the confirmation
        // dialog opens, so the new credentials persist even if the user declines the dialog.
        APIRequest.Instance.UserResetPassword(date, () =>
        {
            ConfigDataManger.Instance.userConfig.userName = inputAccount.text;
            ConfigDataManger.Instance.userConfig.userPassword =
                Crypt.EncryptDES(inputPassword.text, BelraDor.APIConfig.Keys);
            ConfigDataManger.Instance.SaveUserConfig();

            UIMgr.Instance.Open("AffirmFrameView", false, (obj) =>
            {
                AffirmFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("8"), (isSucc) =>
                {
                    if (isSucc)
                    {
                        // Confirming returns to the login screen; declining leaves this panel
                        // open.
                        LoginView.Instance.OpenLogin();
                    }
                });
            });
        });
    }

    /// <summary>
    /// Requires a non-empty account but does not check its format; IsEmail decides whether the
    /// email or the phone request is sent.
    /// </summary>
    void GetVerification()
    {
        if (string.IsNullOrEmpty(inputAccount.text))
        {
            UIMgr.Instance.Open("HintFrameView", false, (obj) =>
            {
                HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("1"));
            });
            return;
        }

        if (CommFuns.IsEmail(inputAccount.text))
        {
            BelraDor.SendEmailRegister da = new BelraDor.SendEmailRegister();
            da.email = inputAccount.text;
            APIRequest.Instance.SendEmailRegisterVerifyCode(da, (isOK =>
            {
                if (isOK)
                {
                    UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                    {
                        obj.GetComponent<HintInfoView>().SetInit(
                            MultilingualManage.Instance.GetLanguageValueForID("48"), 3f);
                    });
                    //开启倒计时
                    btnGetVerification.gameObject.SetActive(false);    
                    // After a successful send, the get-code button is hidden and a CountDown
                    // started with 60 is shown in its place; when it finishes, the button returns.
                    // AddMissingComponent reuses the same CountDown on later requests.
                    rectAwaitTime.gameObject.SetActive(true);
                    ZalreRen.UITools.AddMissingComponent<CountDown>(rectAwaitTime).Init(60, () =>
                    {
                        btnGetVerification.gameObject.SetActive(true);    
                        rectAwaitTime.gameObject.SetActive(false);
                    });
                }
            }));
        }
        else
        {
            BelraDor.SendPhoneRegister da = new BelraDor.SendPhoneRegister();
            da.phone = inputAccount.text;
            APIRequest.Instance.SendPhoneRegisterVerifyCode(da, (isOK =>
            {
                if (isOK)
                {
                    UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                    {
                        obj.GetComponent<HintInfoView>().SetInit(
                            MultilingualManage.Instance.GetLanguageValueForID("48"), 3f);
                    });
                    //开启倒计时
                    btnGetVerification.gameObject.SetActive(false);    
                    // Same countdown flow as the email branch.
                    rectAwaitTime.gameObject.SetActive(true);
                    ZalreRen.UITools.AddMissingComponent<CountDown>(rectAwaitTime).Init(60, () =>
                    {
                        btnGetVerification.gameObject.SetActive(true);    
                        rectAwaitTime.gameObject.SetActive(false);
                    });
                }
            }));
        }

        
    }

    void Cancel()
    {
        LoginView.Instance.OpenLogin();
    }

    /// <summary>
    /// Only activates the panel; the fields hold whatever Close last left in them.
    /// </summary>
    public void Open()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Empties every input and turns off the confirmation field's show toggle, so the next opening
    /// starts with a blank form, then hides the panel.
    /// </summary>
    public void Close()
    {
        inputAccount.text = "";
        inputPassword.text = "";
        InputAffirmPassword.text = "";
        inputVerification.text = "";
        togAffirmPasswordShow.isOn = false;
        gameObject.SetActive(false);
    }
    
}
