/*
 * Runs a single-field text prompt. SetInit fills in the title, the starting text, the length limit
 * and whether empty input is allowed, and then focuses the field. Confirm sends the text, after
 * RemoveIllegalCharacters, to the stored callback and closes the view. Cancel sends null and
 * closes the view. After each edit, the hint label shows only while the field is empty.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AmangInfoView : UIBase
{
    public Text titleText;
    public InputField inputInfo;
    public Button btnClear;
    public Button btnConfirm;
    public Button btnCancel;
    public Text textHintInfo;

    /// <summary>
    /// Set by SetInit. When false, Confirm ignores clicks while the field is empty.
    /// </summary>
    private bool canEmpty;
    Action<string> CallBack;
    public override void OnOpen()
    {
        btnClear.onClick.AddListener(ClearFun);
        btnConfirm.onClick.AddListener(() => { ConfirmFun(); });
        btnCancel.onClick.AddListener(CancelFun);

        inputInfo.onEndEdit.AddListener((str) => 
        {
            textHintInfo.gameObject.SetActive(string.IsNullOrEmpty(str));
        });
    }

    private void ClearFun()
    {
        inputInfo.text = null;
    }

    private void CancelFun()
    {
        this.CallBack(null);
        UIMgr.Instance.Close(nameof(AmangInfoView));
    }

    private void ConfirmFun()
    {
        // Empty text is refused only when canEmpty is false. The dialog then stays open and the
        // callback is not called.
        if (string.IsNullOrEmpty(inputInfo.text) && !canEmpty) 
        {
            return;
        }
        this.CallBack(CommFun.CommFuns.RemoveIllegalCharacters(inputInfo.text));
        UIMgr.Instance.Close(nameof(AmangInfoView));
    }
    public void SetInit(Action<string> _CallBack, string info = "",string titleName = "", bool _canEmpty = false,int limit = 0)
    {
        if (!string.IsNullOrEmpty(titleName))
        {
            titleText.text = titleName;
        }
        // The hint starts visible only when empty input is not allowed.
        textHintInfo.gameObject.SetActive(!_canEmpty);
        this.canEmpty = _canEmpty;
        this.CallBack = _CallBack;
        inputInfo.text = info;
        // On a Unity InputField, a limit of 0 (the default) means there is no length limit.
        inputInfo.characterLimit = limit;
        // Passes the starting text to any onValueChanged listeners.
        inputInfo.onValueChanged.Invoke(info);
        inputInfo.ActivateInputField();
    }
}
