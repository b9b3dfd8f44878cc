/*
 * Shows a message without logging it, then closes the view by name after waitTime seconds (3 by
 * default). Each SetInit schedules its own Close through DOTween.
 */
using ZalreRen;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PermissionHintInfoView : UIBase
{
    public Text textHint;

    private static PermissionHintInfoView instance;
    public static PermissionHintInfoView Instance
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

    public void SetInit(string Value, float waitTime = 3)
    {
        textHint.text = Value;
        DOVirtual.DelayedCall(waitTime, delegate ()
        {
            UIMgr.Instance.Close("PermissionHintInfoView");
        });

    }
}
