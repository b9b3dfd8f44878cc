/*
 * A toggle for one tag. Init sets the toggle state with isSet raised, so that state set from code
 * is not reported. Only user changes reach CallBack.
 */
using System;
using BelraDor;
using UnityEngine;
using UnityEngine.UI;

public class TagSelectItem : MonoBehaviour
{
    public Text tagName;
    public Toggle togSelect;
    public ComTag currTag;

    private Action<bool> CallBack;
    private bool isSet;

    public void Start()
    {
        togSelect.onValueChanged.AddListener(SetSelect);
    }

    private void SetSelect(bool arg0)
    {
        if (isSet)
        {
            return;
        }

        CallBack?.Invoke(arg0);
    }


    public void Init(ComTag tag, bool isSelect, Action<bool> _CallBack)
    {
        currTag = tag;
        CallBack = _CallBack;
        isSet = true;
        tagName.text = tag.title;
        togSelect.isOn = isSelect;
        isSet = false;
    }
}
