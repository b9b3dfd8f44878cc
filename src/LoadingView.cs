/*
 * Busy overlay with an optional message and a close button. The button works only after 20 seconds
 * have passed since opening and while closing is allowed. OnOpen must run before Init, because
 * Init uses the background image fetched there.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingView : UIBase
{
    public Button btnClose;
    public Text textInfo;
    Image bjImage;
    float ltime;
    private bool canClose = true;
    public override void OnOpen()
    {
        bjImage = GetComponent<Image>();
        ltime = Time.time;
        btnClose.onClick.AddListener(Close);
        textInfo.gameObject.SetActive(false);
    }
    /// <param name="info">展示信息</param>
    public void Init(string info = "",bool _canClose=true,bool _hiddenBackground=false)
    {
        //设置是否展示背影
        if(_hiddenBackground)
        {
            // Hiding the background also hides the close button, so the overlay can then only be
            // closed by code.
            bjImage.enabled = false;
            btnClose.gameObject.SetActive(false);
        }
        if (textInfo != null)
        {
            textInfo.gameObject.SetActive(true);
            textInfo.text = info;
        }
        this.canClose = _canClose;
    }
    void Close()
    {
        // For example, opened at 5 s: a tap at 24 s is ignored and a tap at 26 s closes the
        // overlay, provided canClose is true.
        if(Time.time-ltime>20&&this.canClose)
        {
            UIMgr.Instance.Close("LoadingView");
        }
    }
    public override void OnClose()
    {
        
    }
}
