/*
 * Edits one named parameter: Open stores its key, shows its label and value and makes the object
 * active. Ending an edit reports the key with the new text through ActionChangeEnd.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 参数输入
/// </summary>
public class UIInputParameter : MonoBehaviour
{
    public Action<string,string> ActionChangeEnd;

    [SerializeField]
    protected InputField input_value;
    [SerializeField]
    protected Text text_name;

    private bool b_init_ok = false;
    /// <summary>
    /// Identifies the parameter to the owner; it goes out with every edit and is never shown.
    /// </summary>
    private string key = "";
    private void Awake()
    {
        InitEvent();
    }

    private void OnDestroy()
    {
        ActionChangeEnd = null;
    }

    public void Open(string key,string name, string value)
    {
        this.key = key;
        InitUI(name, value);
        this.gameObject.SetActive(true);
    }
    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    private void InitUI(string name, string value)
    {
        // One specific label is swapped for a shorter display name; the key that is reported back
        // is left unchanged.
        if(name=="格栅1/2宽度")
        {
            name = "格栅宽度";
        }

        // Events are muted while the text is set so that opening the panel never reports an edit.
        b_init_ok = false;
        text_name.text = name;
        input_value.text = value;
        b_init_ok = true;
    }

    private void InitEvent()
    {
        input_value.onEndEdit.AddListener(FunActionChangeEnd);
    }

    private void FunActionChangeEnd(string s)
    {
        if (!b_init_ok)
        {
            return;
        }

        ActionChangeEnd?.Invoke(key,s);
    }
}
