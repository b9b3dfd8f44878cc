/*
 * Each instance is a toggle-driven tab that carries one string value. Awake hooks the Toggle on
 * the same GameObject so that switching it on passes CurrValue to OnClick. Init sets the value and
 * the callback and writes the value into every listed label.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class BlendentModelNameItem : MonoBehaviour
{
    public List<Text> listNames;

    [HideInInspector]
    public Toggle togOnClick;

    public Action<string> OnClick;

    public string CurrValue;

    public void Awake()
    {
        togOnClick = GetComponent<Toggle>();
        if (togOnClick != null)
        {
            togOnClick.onValueChanged.AddListener((bool isOK) =>
            {
                // Only the switch to on fires OnClick; switching off does nothing.
                if (isOK)
                {
                    OnClick?.Invoke(CurrValue);
                }
            });
        }
    }

    public void Init(string value, Action<string> _OnClick)
    {
        CurrValue = value;
        OnClick = _OnClick;
        if (listNames != null && listNames.Count>0)
        {
            foreach (var VARIABLE in listNames)
            {
                VARIABLE.text = CurrValue;
            }
        }
        
    }
}
