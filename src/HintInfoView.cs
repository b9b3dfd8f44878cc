/*
 * Shows a short message and logs it, then closes the view by name after waitTime seconds (3 by
 * default) via a DOTween delayed call. Each SetInit schedules its own Close.
 */
using ZalreRen;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HintInfoView : UIBase
{

    public Text textHint;

    private static HintInfoView instance;
    public static HintInfoView Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        instance = this;
    }

    public override void OnOpen()
    {
    }

    public override void OnClose()
    {
    }

    public void SetInit(string Value,float waitTime = 3)
    {
        Debug.Log("提示信息：" + Value);
        textHint.text = Value;
        DOVirtual.DelayedCall(waitTime, delegate ()
        {
            UIMgr.Instance.Close("HintInfoView");
        });

    }
}
