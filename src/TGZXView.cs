/*
 * Shows the user's invite code with a QR code and copy and share buttons. Open refreshes the agent
 * user info; on success it fills the code text and builds the share URL from the constant prefix
 * and the code. It then replaces the listeners of all three buttons and renders the URL as a QR
 * code into the encoded texture. Each copy or share path puts text on the clipboard and shows the
 * same localized hint, except the Android branch of ShareLink, which hands the URL to the native
 * share call.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using BelraDor;
using Config;
using DG.Tweening;
public class TGZXView : MonoBehaviour
{
    const string InviteLink = "https://pay.example/register?invite=";
    public Button btnCopyInviteCode;
    public Button btnInviteRegister;
    public Button btnshareLink;
    public Text textInvite_code;
    public RawImage rawImage;
    List<RectTransform> listTasks = new List<RectTransform>();
    public void Open()
    {
        gameObject.SetActive(true);
        UIMgr.Instance.Open("LoadingView", false);
        // Listeners are replaced inside the success callback on every Open; if the refresh fails,
        // no buttons are wired.
        APIRequest.Instance.RefreshAgentUserinfo((isOK) => {
            UIMgr.Instance.Close("LoadingView");
            if (isOK)
            {
                textInvite_code.text = ConfigDataManger.Instance.userInfoStatus.info.invite_code;
                string shareUrl = InviteLink + ConfigDataManger.Instance.userInfoStatus.info.invite_code;
                btnCopyInviteCode.onClick.RemoveAllListeners();
                btnCopyInviteCode.onClick.AddListener(CopyInviteCode);
                btnshareLink.onClick.RemoveAllListeners();
                btnshareLink.onClick.AddListener(() => {
                    UniClipboard.SetText(shareUrl);
                    UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                    {
                        obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("27"), 3f);
                    });
                });
                btnInviteRegister.onClick.RemoveAllListeners();
                btnInviteRegister.onClick.AddListener(() => {
                    ShareLink();
                });
                GenerateEasyCodeScanner(shareUrl);
            }
        }, null);
        // A new 256x256 texture is made on every Open; GenerateEasyCodeScanner sizes the QR code
        // from its width and height.
        encoded = new Texture2D(256, 256);
    }
    /// <summary>
    /// 分享链接
    /// </summary>
    void ShareLink()
    {
        // Only Android uses native sharing; other platforms copy the URL to the clipboard.
        if(App.Instance.platform ==  ZalreRenPlatform.Android)
        {
            SDKCall.instance.ShareWebLink("仟艺家", "注册邀请", InviteLink + ConfigDataManger.Instance.userInfoStatus.info.invite_code, "");
        }else
        {
            string shareUrl = InviteLink + ConfigDataManger.Instance.userInfoStatus.info.invite_code;
            UniClipboard.SetText(shareUrl);
            UIMgr.Instance.Open("HintInfoView", false, (obj) =>
            {
                obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("27"), 3f);
            });
        }
       
    }
    Texture2D encoded;
    private void GenerateEasyCodeScanner(string Value)
    {
        // Encode returns one Color32 per pixel, width x height of them, which matches what
        // SetPixels32 expects. Apply uploads the pixels before the texture is assigned.
        var color32 = Encode(Value, encoded.width, encoded.height);
        encoded.SetPixels32(color32);
        encoded.Apply();
        rawImage.texture = encoded;
    }
    private static Color32[] Encode(string textForEncoding, int width, int height)
    {
        // Margin 1 keeps a one-module quiet zone around the code inside the square.
        var writer = new ZXing.BarcodeWriter
        {
            Format = ZXing.BarcodeFormat.QR_CODE,
            Options = new ZXing.QrCode.QrCodeEncodingOptions
            {
                Height = height,
                Width = width,
                Margin = 1
            }
        };
        return writer.Write(textForEncoding);
    }

    /// <summary>
    /// 复制邀请码
    /// </summary>
    void CopyInviteCode()
    {
        // Copies the displayed text, which Open set from the refreshed invite_code.
        UniClipboard.SetText(textInvite_code.text);
        UIMgr.Instance.Open("HintInfoView", false, (obj) => {
            obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("27"), 3f);
        });
    }

    public void Close()
    {
        
        gameObject.SetActive(false);
    }
   
}
