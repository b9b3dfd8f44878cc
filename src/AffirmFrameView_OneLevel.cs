/*
 * Asks a yes/no question and reports the answer through a bool callback set by SetInit. Cancel
 * (the button, or Escape on the Windows player) reports false and closes the view. Confirm (the
 * button, or Return) only reports true and leaves the view open, so closing after a confirm is up
 * to the callback or its caller. There is no countdown, close button or button disabling.
 */
using ZalreRen;
using System;
using UnityEngine;
using UnityEngine.UI;

public class AffirmFrameView_OneLevel : UIBase
{
    public Text textHint;

    public Button btnConfirm;
    public Button btnCancel;

    public Text textConfirm;
    public Text textCancel;

    private System.Action<bool> CallBack;

    public InputKeyEvent inputKeyEvent;
    private static AffirmFrameView_OneLevel instance;
    public static AffirmFrameView_OneLevel Instance
    {
        get { return instance; }
    }
    public override void OnOpen()
    {
        instance = this;
    }

    /// <summary>
    /// Start is called on the frame when a script is enabled just before
    /// any of the Update methods is called the first time.
    /// </summary>
    void Start()
    {
        btnConfirm.onClick.AddListener(ConfirmFun);
        btnCancel.onClick.AddListener(CancelFun);
        // Only the Windows player gets key handling; elsewhere inputKeyEvent stays null, so
        // LateUpdate skips polling.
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
        CallBack.Invoke(false);
        UIMgr.Instance.Close("AffirmFrameView_OneLevel");
    }

    /// <summary>
    /// 确认事件
    /// </summary>
    void ConfirmFun()
    {
        // Runs once per press and can repeat, since nothing here disables the button or closes the
        // view.
        CallBack.Invoke(true);
    }

    public void SetInit(string Value, System.Action<bool> _CallBack)
    {
        textHint.text = Value;
        CallBack = _CallBack;
    }

    /// <param name="Value">文本内容</param>
    /// <param name="_strConfirm">确认按钮文本内容</param>
    /// <param name="_strCancel">取消按钮文本内容</param>
    /// <param name="_CallBack">选择回调方法</param>
    public void SetInit(string Value, string _strConfirm, string _strCancel, System.Action<bool> _CallBack)
    {
        textHint.text = Value;
        textConfirm.text = _strConfirm;
        textCancel.text = _strCancel;
        CallBack = _CallBack;
    }
}
