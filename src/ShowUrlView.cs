/*
 * Shows a link both as editable text and as a QR code, and lets the user copy it or open it by
 * tapping the code. OnOpen prepares a fresh 256×256 texture and wires the buttons. SetInit then
 * fills the text and renders the code into that texture, so it depends on OnOpen having run first.
 */
using UnityEngine;
using ZalreRen;
using UnityEngine.UI;
using ZXing;

public class ShowUrlView : UIBase
{
    public InputField textHint;
    public Button btnCopy, btnClose;

    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    private static ShowUrlView instance;

    public RawImage rawImage;

    Button btnOpenUrl;

    Texture2D encoded;

    public static ShowUrlView Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// Listeners are re-registered on every open, so each button carries one handler however often
    /// the view is opened.
    /// </summary>
    public override void OnOpen()
    {
        encoded = new Texture2D(256, 256);
        btnClose.onClick.RemoveListener(Close);
        btnClose.onClick.AddListener(Close);
        btnCopy.onClick.RemoveListener(Copy);
        btnCopy.onClick.AddListener(Copy);
        // The QR image doubles as the open-link button, so the Button must sit on the RawImage's
        // GameObject.
        btnOpenUrl = rawImage.GetComponent<Button>();
        btnOpenUrl.onClick.RemoveListener(OpenUrl);
        btnOpenUrl.onClick.AddListener(OpenUrl);
    }
    private void OpenUrl()
    {
        Application.OpenURL(textHint.text);
    }
    void Copy()
    {
        Debug.Log("需要实现拷贝方法");
        UniClipboard.SetText(textHint.text);
        Debug.Log("复制字符串:"+textHint.text);
        // The hint text comes from language entry "27", and the view closes right after the hint
        // is requested.
        UIMgr.Instance.Open("HintInfoView", false, (tips) =>
        {
            tips.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("27"), 3);
        });
        Close();
    }
    private void Close()
    {
        UIMgr.Instance.Close("ShowUrlView");
    }

    public override void OnClose()
    {
       
    }
    public void SetInit(string Value)
    {
        textHint.text = Value;
        GenerateEasyCodeScanner(Value);
    }
    void GenerateEasyCodeScanner(string Value)
    {
        // Encode is asked for the texture's own size, so the returned pixels fit SetPixels32.
        // Apply uploads them before the texture is assigned to the image.
        Color32[] encodedImage = Encode(Value, encoded.width, encoded.height);
        Debug.Log("encoded.Size=" + encoded.width.ToString() + ":" + encoded.height.ToString());
        encoded.SetPixels32(encodedImage);
        encoded.Apply();
        rawImage.texture = encoded;
    }

    static Color32[] Encode(string textForEncoding, int width, int height)
    {
        var writer = new BarcodeWriter
        {
            Format = BarcodeFormat.QR_CODE,
            Options = new ZXing.QrCode.QrCodeEncodingOptions
            {
                Height = height,
                Width = width
            }
        };
        return writer.Write(textForEncoding);
    }
}
