/*
 * Popup that shows a notice's picture and handles clicks on it the same way as the notice detail
 * panel: payment links open the pay window, and other links open a browser. Closing with
 * togNoLongerRemind on records the notice id in the system config and saves it before the view
 * closes.
 */
using System;
using CommFun;
using UnityEngine;
using UnityEngine.UI;

public class MessagePopupView : UIBase
{
    public Button btnClose;
    public Button btnRaw;
    public RawImage raw;
    private Action<BelraDor.NoticeInfo> ActSelect;
    private BelraDor.NoticeInfo currInfo;
    private AspectRatioFitter _arf;
    public Toggle togNoLongerRemind;

    public AspectRatioFitter GetARF
    {
        get
        {
            if (_arf == null)
            {
                _arf = ZalreRen.UITools.AddMissingComponent<AspectRatioFitter>(raw.gameObject);
            }
        
            return _arf;
        }
    }
    
    public void Awake()
    {
        btnRaw.onClick.AddListener(OnClick);
        btnClose.onClick.AddListener(Close);
    }

    void Close()
    {
        // If Init never received a notice, nothing is recorded, even when the toggle is on.
        if (togNoLongerRemind.isOn && currInfo!=null)
        {
            ConfigDataManger.Instance.systemConfig.AddMaskPopupWindow(currInfo.id);
            ConfigDataManger.Instance.SaveSystemConfig();
        }
        
        UIMgr.Instance.Close(GetType().ToString());
    }


    public void Init(BelraDor.NoticeInfo info)
    {
        if (info!=null)
        {
            currInfo = info;
            // The picture area stays hidden until a texture actually loads, so a notice with no
            // picture, or a failed load, shows no empty frame.
            raw.rectTransform.parent.gameObject.SetActive(false);
            if (!string.IsNullOrEmpty(info.picture))
            {
                ZalreRen.UITools.AddMissingComponent<ImageLoadVisible>(raw.gameObject).Add(
                    CommFuns.GetFileLoadOutPath(
                        CommFuns.GetCachePath(info.picture)),
                    CommFuns.GetUrlForFileName(info.picture),
                    (tex =>
                    {
                        if (tex!=null)
                        {
                            raw.rectTransform.parent.gameObject.SetActive(true);
                            // Width over height, so an 800×400 picture gives 2 and the fitter
                            // keeps its proportions.
                            GetARF.aspectRatio = tex.width*1f / tex.height;
                        }
                    }));
            }
        }
    }

    void OnClick()
    {
        if (currInfo!=null)
        {
            if (!string.IsNullOrEmpty(currInfo.link))
            {
                if (currInfo.link.Contains("pay.vendor.example"))
                {
                    //充值
                    PopupWindowManage.Instance.PayWindow(false);
                }
                else
                {
                    Application.OpenURL(CommFuns.GetUrlForFileName(currInfo.link));
                }
            }
        }
    }
    
    
}
