/*
 * Shows a one-button notice. Confirm, the back button and Return on the Windows player all close
 * it, then run the optional callback from SetInit. Instance is set in Awake, so it refers to the
 * most recently awakened copy.
 */
using ZalreRen;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class HintFrameView : UIBase
{

    public Text textHint;

    public Button btnConfirm;
    public Text textConfirm;
    public Button btnBack;

    public InputKeyEvent inputKeyEvent;
    private static HintFrameView instance;
    public static HintFrameView Instance
    {
        get { return instance; }
    }

    public Action CallBack;
        private void Awake()
        {
            instance = this;
        }

        // Start is called before the first frame update
        void Start()
        {
        // Either button may be unassigned in a layout, hence the null checks; both lead to the
        // same handler.
        if (btnConfirm != null)
        {
            btnConfirm.onClick.AddListener(ConfirmFun);
        }
        if (btnBack != null)
        {
            btnBack.onClick.AddListener(ConfirmFun);
        }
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
        inputKeyEvent.ActionInputKeyDown_Return = ConfirmFun;
    }

    void ConfirmFun()
    {
        // The callback runs after Close has returned.
        UIMgr.Instance.Close("HintFrameView");

        CallBack?.Invoke();
    }

    /// <summary>
    /// Keeps the current confirm label; with a null callback, confirming only closes the view.
    /// </summary>
    public void SetInit(string Value, System.Action _CallBack =null)
    {
        CallBack = _CallBack;
        Debug.Log("打开提示："+Value);
        textHint.text = Value;
    }
    public void SetInit(string Value, string _strConfirm, System.Action _CallBack = null)
    {
        CallBack = _CallBack;
        textHint.text = Value;
        if (textConfirm != null)
        {
            textConfirm.text = _strConfirm;
        }
    }

}
