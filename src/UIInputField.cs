/*
 * A labelled input box that reports edits as raw strings and, when possible, as integers. Init
 * sets the label and text while events are muted, so only user edits reach the callbacks. Each
 * change and each end of edit first passes the raw string on, then trims it with
 * StringHelper.SubString(s, 5) and reports an int only if that result parses.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 输入框显示加单位
/// </summary>
public class UIInputField : MonoBehaviour
{
    public Action<string> ActionEndChangeString;
    public Action<string> ActionChangedString;

    public Action<int> ActionEndChangeInt;
    public Action<int> ActionChangedInt;


    [SerializeField]
    private InputField input;
    [SerializeField]
    private Text title;

    private string tilte_info = "";
    private string value = "";

    /// <summary>
    /// Cleared while InitUI assigns the text, because assigning InputField.text raises
    /// onValueChanged and would otherwise report the programmatic value as a user edit.
    /// </summary>
    private bool b_init_ok = false;// 初始化完成

    private void Awake()
    {
        InitEvent();
    }

    private void OnDestroy()
    {
        ActionEndChangeString = null;
        ActionChangedString = null;

        ActionEndChangeInt = null;
        ActionChangedInt = null;
    }
    /// <summary>
    /// 设置输入
    /// </summary>
    /// <param name="b"></param>
    public void SetInteractable(bool b)
    {
        if(input==null)
        {
            return;
        }
        input.interactable = b;
    }

    public void Init(string tilte_info, string value)
    {
        this.tilte_info = tilte_info;
        this.value = value;
        InitUI();
    }

    private void InitUI()
    {
        b_init_ok = false;
        title.text = tilte_info;
        input.text = value;
        b_init_ok = true;
    }

    private void InitEvent()
    {
        input.onEndEdit.AddListener(FunEndEditor);
        input.onValueChanged.AddListener(FunChanged);
    }

    private void FunEndEditor(string s)
    {
        if(!b_init_ok)
        {
            return;
        }
        // The string callback receives the full text before trimming, so it fires even when the
        // text is not a number.
        ActionEndChangeString?.Invoke(s);

        StringHelper.SubString(ref s, 5);
        int ret = 0;
        if (!int.TryParse(s, out ret))
        {
            return;
        }
        // Text that does not parse after trimming reports nothing to the int callback.
        ActionEndChangeInt?.Invoke(ret);
    }

    private void FunChanged(string s)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangedString?.Invoke(s);

        StringHelper.SubString(ref s, 5);
        int ret = 0;
        if (!int.TryParse(s, out ret))
        {
            return;
        }
        ActionChangedInt?.Invoke(ret);
    }


}
