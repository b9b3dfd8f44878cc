/*
 * Shows a hint text with save and cancel buttons, passes the user's choice to the callback given
 * in SetInit, then closes itself through UIMgr.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SaveAffirmFrameView : UIBase
{
    public Text textHint;
    public Button btnSave, btnCancel, btnClose;
    private static SaveAffirmFrameView instance;

    public static SaveAffirmFrameView Instance
    {
        get
        {
            return instance;
        }
    }

    private Action<bool> CallBack;

    /// <summary>
    /// Each press disables its button so a second click cannot call the callback again. Reopening
    /// re-enables both buttons.
    /// </summary>
    public override void OnOpen()
    {
        instance = this;
        btnSave.interactable = true;
        btnCancel.interactable = true;
    }

    void Start()
    {
        btnSave.onClick.AddListener(ConfirmFun);
        btnCancel.onClick.AddListener(CancelFun);

        if (btnClose != null)
            btnClose.onClick.AddListener(CloseFun);
    }

    void CancelFun()
    {
        btnCancel.interactable = false;
        // SetInit must run before any press, because CallBack is invoked without a null check.
        CallBack(false);
        CloseFun();
    }

    void CloseFun()
    {
        // The close button runs only this method, so it never reports a choice.
        UIMgr.Instance.Close("SaveAffirmFrameView");
    }

    void ConfirmFun()
    {
        btnSave.interactable = false;

        CallBack(true);

        CloseFun();
    }


    public void SetInit(string Value, Action<bool> _CallBack)
    {
        textHint.text = Value;   

        CallBack = _CallBack;
    }
}
