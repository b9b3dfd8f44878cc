/*
 * Shows a yes/no confirmation prompt and reports the choice once through a bool callback. After
 * opening it, a caller uses SetInit to set the text, the callback and an optional countdown.
 * Confirm, Cancel, Return, Escape or the countdown running out then invoke the callback and close
 * the view by name. The close button closes the view without invoking the callback. On the Windows
 * player, keys are polled each LateUpdate through InputKeyEvent.
 */
using ZalreRen;
using System;
using UnityEngine;
using UnityEngine.UI;

public class AffirmFrameView : UIBase
{
    public Text textHint;

    public Button btnConfirm;
    public Button btnCancel;
    public Button btnClose;

    public Text textConfirm;
    public Text textCancel;

    public CountDown countDown;
    private System.Action<bool> CallBack;

    public InputKeyEvent inputKeyEvent;
    private static AffirmFrameView instance;
    public static AffirmFrameView Instance
    {
        get { return instance; }
    }
    /// <summary>
    /// Pressing Confirm or Cancel disables that button, so reopening the view must re-enable both.
    /// </summary>
    public override void OnOpen()
    {
        instance = this;
        btnConfirm.interactable = true;
        btnCancel.interactable = true;
    }

    /// <summary>
    /// Start is called on the frame when a script is enabled just before
    /// any of the Update methods is called the first time.
    /// </summary>
    void Start()
    {
        btnConfirm.onClick.AddListener(ConfirmFun);
        btnCancel.onClick.AddListener(CancelFun);
        if (btnClose != null)
        {
            btnClose.onClick.AddListener(CloseFun);
        }
        // Keyboard shortcuts exist only on the Windows player; elsewhere inputKeyEvent stays null
        // and LateUpdate does nothing.
        if (App.Instance.platform == ZalreRenPlatform.WindowsPlayer)
        {
            inputKeyEvent = new InputKeyEvent();
            InitEvent();
        }
    }

    private void LateUpdate()
    {
        if (inputKeyEvent != null)
        {
            inputKeyEvent.CheckEvents();
        }
    }

    void InitEvent()
    {
        inputKeyEvent.ActionInputKeyDown_Escape = CancelFun;
        inputKeyEvent.ActionInputKeyDown_Return = ConfirmFun;
    }

    void CancelFun()
    {
        // Disabling the button blocks a second click while the view closes. SetInit must have set
        // the callback first, because it is invoked without a null check.
        btnCancel.interactable = false;
        CallBack.Invoke(false);
        UIMgr.Instance.Close("AffirmFrameView");
    }
    void CloseFun()
    {
        UIMgr.Instance.Close("AffirmFrameView");
    }

    /// <summary>
    /// 确认事件
    /// </summary>
    void ConfirmFun()
    {
        btnConfirm.interactable = false;
        CallBack.Invoke(true);
        UIMgr.Instance.Close("AffirmFrameView");
    }

    /// <summary>
    /// Keeps the current button labels. A non-null seconds shows the countdown, and when it runs
    /// out ConfirmFun reports true; for example, seconds = 10 auto-confirms after ten seconds. Null
    /// hides the countdown. canClose only matters when a close button is assigned.
    /// </summary>
    public void SetInit(string Value, System.Action<bool> _CallBack, int? seconds = null, bool canClose = false)
    {
        textHint.text = Value;
        CallBack = _CallBack;
        countDown.gameObject.SetActive(seconds != null);
        if (btnClose != null)
        {
            btnClose.interactable = canClose;
        }
        if (seconds != null)
        {
            countDown.Init(seconds.Value, () =>
            {
                ConfirmFun();
            });
        }
    }

    /// <param name="Value">文本内容</param>
    /// <param name="_strConfirm">确认按钮文本内容</param>
    /// <param name="_strCancel">取消按钮文本内容</param>
    /// <param name="_CallBack">选择回调方法</param>
    public void SetInit(string Value, string _strConfirm, string _strCancel, System.Action<bool> _CallBack, int? seconds = null, bool canClose = false)
    {
        textHint.text = Value;
        textConfirm.text = _strConfirm;
        textCancel.text = _strCancel;
        CallBack = _CallBack;
        countDown.gameObject.SetActive(seconds != null);
        if (btnClose != null)
        {
            btnClose.interactable = canClose;
        }
        if (seconds != null)
        {
            countDown.Init(seconds.Value, () =>
            {
                ConfirmFun();
            });
        }
    }
}
