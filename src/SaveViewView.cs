/*
 * Asks the user for a name and hands it to ActionCallName when OK is pressed. The text is taken
 * from end-of-edit events, and OK does nothing while that text is empty. Closing clears the
 * callback, so a caller must assign it after each open.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using BelraDor;
using Config;

/// <summary>
/// 保存--获取输入视图名称
/// </summary>
public class SaveViewView : UIBase
{
    public Button btnOk;
    public Button btnCancle;
    public InputField inputCustomerName;

    /// <summary>
    /// Set by the caller after opening; OnClose sets it back to null.
    /// </summary>
    public Action<string> ActionCallName;
    private string data_name;

    /// <summary>
    /// Listeners are set up on every open, replacing any added by an earlier open.
    /// </summary>
    public override void OnOpen()
    {
        InitEvent();
    }

    public override void OnClose()
    {
        ActionCallName = null;
    }

    public void Init(string s_name)
    {
        inputCustomerName.text = s_name;
        // Focuses the field so the user can type at once.
        inputCustomerName.ActivateInputField();
    }

    private void InitEvent()
    {
        inputCustomerName.onEndEdit.RemoveListener(OnEndEditName);
        btnOk.onClick.RemoveListener(OnClickOK);
        btnCancle.onClick.RemoveListener(OnClickCancel);
        inputCustomerName.onEndEdit.AddListener(OnEndEditName);
        btnOk.onClick.AddListener(OnClickOK);
        btnCancle.onClick.AddListener(OnClickCancel);
    }

    private void OnEndEditName(string s)
    {
        data_name = s;
    }

    private void OnClickOK()
    {
        // An empty or never-edited name keeps the view open and calls nothing.
        if (string.IsNullOrEmpty(data_name))
        {
            return;
        }

        ActionCallName?.Invoke(data_name);
        Close();
    }

    private void OnClickCancel()
    {
        Close();
    }

    private void Close()
    {
        // Closes through UIMgr by the registered view name rather than by hiding this object.
        UIMgr.Instance.Close("SaveViewView");
    }
}
