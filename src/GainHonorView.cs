using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 获得荣誉: shows the honour's icon; collecting calls the callback once and closes, closing
/// leaves the honour to collect later.
/// </summary>
public class GainHonorView : UIBase
{
    public RawImage rawIcon;
    public Button btnGain;
    public Button btnClose;

    private Action CallBack;

    void Start()
    {
        btnGain.onClick.AddListener(Gain);
        if (btnClose != null)
        {
            btnClose.onClick.AddListener(() => UIMgr.Instance.Close(nameof(GainHonorView)));
        }
    }

    public void Init(Texture2D icon, Action _callBack)
    {
        rawIcon.texture = icon;
        CallBack = _callBack;
        btnGain.interactable = true;
    }

    void Gain()
    {
        btnGain.interactable = false;
        CallBack?.Invoke();
        UIMgr.Instance.Close(nameof(GainHonorView));
    }
}
