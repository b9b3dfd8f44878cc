/*
 * Labeled input field that shows a key name and a value, and forwards the text when the user
 * finishes editing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class UIEditorInputField : MonoBehaviour
{
    [SerializeField]
    private InputField input;

    [SerializeField]
    private Text key_name;

    public Action<string> ActionOnChangeEnd;

    private bool b_init_ok;

    private void Awake()
    {
        InitEvent();
    }

    private void OnDestroy()
    {
        ActionOnChangeEnd = null;
    }

    public void Init(string key,string v)
    {
        // The flag is cleared while the label and text are written, so FunEndEdit reports only
        // edits made after Init.
        b_init_ok = false;
        key_name.text = key;
        input.text = v;
        b_init_ok = true;
    }

    void InitEvent()
    {
        input.onEndEdit.AddListener(FunEndEdit);
    }

    private void FunEndEdit(string s)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionOnChangeEnd?.Invoke(s);
    }
}
