/*
 * Consent dialog for the user agreement and the privacy policy. Two buttons open their texts, and
 * Confirm becomes clickable once the agreement toggle is ticked. Either choice closes the view and
 * reports true or false to the SetInit callback. Instance points at the most recently opened view.
 */
using BelraDor;
using System;
using UnityEngine;
using UnityEngine.UI;
public class YHXYAndYSZCView : UIBase
{
    public Text textHint;
    public Toggle togIsOK;
    public Button btnConfirm;
    public Button btnCancel;
    public Button btnFWXY;
    public Button btnYSZC;
    Action<bool> CallBack;
    private static YHXYAndYSZCView instance = null;
    public static YHXYAndYSZCView Instance
    {
        get { return instance; }
    }
    public override void OnOpen()
    {
        instance = this;
        this.btnFWXY.onClick.AddListener(() =>
        {
            UIMgr.Instance.Open("FWXYView", false);
        });
        this.btnYSZC.onClick.AddListener(() =>
        {
            UIMgr.Instance.Open("YSZCView", false);
        });
        // The toggle is reset before its listener is attached, so this reset does not change
        // btnConfirm, which keeps its existing interactable state until the toggle changes.
        this.togIsOK.isOn = false;

        this.togIsOK.onValueChanged.AddListener((isON) =>
        {
            btnConfirm.interactable = isON;
        });
    }
    private void Start()
    {
        btnConfirm.onClick.AddListener(ConfirmFun);
        btnCancel.onClick.AddListener(CancelFun);
    }
    void CancelFun()
    {
        UIMgr.Instance.Close("YHXYAndYSZCView");
        if (CallBack != null)
        {
            CallBack(false);
        }
    }
    void ConfirmFun()
    {
        UIMgr.Instance.Close("YHXYAndYSZCView");
        if (CallBack != null)
        {
            CallBack(true);
        }
    }
    public void SetInit(Action<bool> _CallBack)
    {
        CallBack = _CallBack;
    }
}
