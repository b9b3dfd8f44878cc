/*
 * Lets a logged-in user cancel their account. The typed password is checked locally first, then
 * sent with the stored user name to the cancellation endpoint. On success every UI is closed and
 * the logout confirmation flow runs. The show-password toggle only changes how the single input
 * field renders.
 */
using CommFun;
using UnityEngine.UI;

public class LogoutAccountView : UIBase
{
    public InputField inputNew;
    public Toggle togNewShow;
    public Button btnCancel;
    public Button btnAffirm;

    private void Start()
    {

        btnCancel.onClick.AddListener(Cancel);
        btnAffirm.onClick.AddListener(Affirm);

        togNewShow.onValueChanged.AddListener((bool isOn) => { PasswordShow(isOn, inputNew); });
    }
    
    /// <summary>
    /// The field is disabled before contentType changes and re-enabled after, which makes the
    /// InputField redraw its text with the new masking; arg0 true shows plain text.
    /// </summary>
    void PasswordShow(bool arg0, InputField input)
    {
        input.enabled = false;
        if (arg0)
        {
            input.contentType = InputField.ContentType.Standard;
        }
        else
        {
            input.contentType = InputField.ContentType.Password;
        }

        input.enabled = true;
    }

    void Affirm()
    {
        // An invalid password stops here with localized hint text ID 3, so no request is sent.
        if (!CommFuns.IsPasswork(inputNew.text))
        {
            UIMgr.Instance.Open("HintFrameView", false,(obj) =>
            {
                HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("3"));
            });
            return;
        }
        
        BelraDor.Cancellation da = new BelraDor.Cancellation();
        da.phone = ConfigDataManger.Instance.userConfig.userName;
        da.password = inputNew.text;
        APIRequest.Instance.APIRequestForJsonNotReturn("http://v2.api.vendor.example/User/Cancellation",da, (isOK =>
        {
            // A failed request leaves this view open and shows no message.
            if (isOK)
            {
                //切换至登录界面
                UIMgr.Instance.CloseAll(false);
                PopupWindowManage.Instance.LogOutAffirm();
            }
        }));
    }

    void Cancel()
    {
        UIMgr.Instance.Close(GetType().ToString());
    }
    
    public override void OnOpen()
    {
        
    }

    public override void OnClose()
    {
        
    }
}
