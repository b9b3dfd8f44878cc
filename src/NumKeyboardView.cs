/*
 * A numeric entry panel that holds an unsigned digit string and a separate sign. On-screen
 * buttons, physical keys polled in Update and a calculator view all feed it. Init seeds the
 * digits, sign and unit, and each edit redraws the label as sign, digits and unit. Confirming
 * hands sign plus digits to the stored callback and closes the view. The buttons do nothing until
 * OnOpen attaches their listeners.
 */
using System;
using System.Collections.Generic;
using CommFun;
using DG.Tweening;
using ZalreRen;
using UnityEngine;
using UnityEngine.UI;

public class NumKeyboardView : UIBase
{
    /// <summary>
    /// Receives the sign and digits concatenated, for example "-40", when the value is confirmed.
    /// </summary>
    public Action<string> actionOK;
    public Text showInfo;
    public Button btnCalculator;
    public Button btnIsOk;
    public Button btnMinus;
    public Button btnBack;
    public Button btnClose;
    public List<Button> numberKeybtns = new List<Button>();
    /// <summary>
    /// Only used as a display suffix; it is never part of the value handed to actionOK.
    /// </summary>
    string unit = "mm";
    string curStr = "";
    string symbol = "";
    /// <summary>
    /// While true, the next digit replaces the preset value instead of appending to it. For
    /// example, after Init with "25", pressing 7 gives "7", not "257".
    /// </summary>
    private bool isDefault = true;

    public override void OnOpen()
    {
        symbol = "";
        btnIsOk.onClick.AddListener(IsOK);
        btnMinus.onClick.AddListener(SetMinus);
        btnBack.onClick.AddListener(BackOnClick);
        btnCalculator.onClick.AddListener(Calculator);
        foreach (var btn in numberKeybtns)
        {
            // The button's GameObject name is passed as the digit, so each number key must be
            // named with the text it should append.
            btn.onClick.AddListener(() => NumOnClick(btn.name));
        }
        btnClose.onClick.AddListener(Close);
    }
    void Calculator()
    {
        UIMgr.Instance.Open("CalculatorView", false, (obj) =>
        {
            obj.gameObject.GetComponent<CalculatorView>().Init((num) =>
            {
                // The calculator result is rounded to the nearest whole number, so 12.6 becomes
                // "13". isDefault is not cleared here, so a following digit replaces this value.
                curStr = Mathf.RoundToInt((float)num).ToString();
                ShowInfo(curStr);
            }, true);

        });
    }

    void Close()
    {
        UIMgr.Instance.Close(GetType().Name);
    }

    public override void OnClose()
    {
    }
    public void Init(Action<string> _action, string _curStr = "0", string _unit = "mm")
    {
        Debug.Log("_curStr=" + _curStr);
        // The minus is moved into symbol so that curStr holds digits only. For example, "-40"
        // yields symbol "-" and curStr "40".
        if (_curStr.Contains("-"))
        {
            symbol = "-";
            _curStr = _curStr.Replace("-", "");
        }
        else
        {
            symbol = "";
        }
        // The digit text is passed with bounds 0 and 100000 and a last argument of 0. The integer
        // returned, turned back into text, becomes the shown value.
        int val = CommFuns.InputValueRange(_curStr, 0, 100000, 0);
        curStr = val.ToString();
        actionOK = _action;
        unit = _unit;
        isDefault = true;
        ShowInfo(curStr);
    }


    public void Update()
    {
        if (Input.anyKeyDown)
        {
            Debug.Log("Input.inputString=" + Input.inputString);
            if (Input.GetKeyDown(KeyCode.Alpha0) || Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.Alpha3) || Input.GetKeyDown(KeyCode.Alpha4) || Input.GetKeyDown(KeyCode.Alpha5) || Input.GetKeyDown(KeyCode.Alpha6) || Input.GetKeyDown(KeyCode.Alpha7) || Input.GetKeyDown(KeyCode.Alpha8) || Input.GetKeyDown(KeyCode.Alpha9) || Input.GetKeyDown(KeyCode.Keypad0) || Input.GetKeyDown(KeyCode.Keypad1) || Input.GetKeyDown(KeyCode.Keypad2) || Input.GetKeyDown(KeyCode.Keypad3) || Input.GetKeyDown(KeyCode.Keypad4) || Input.GetKeyDown(KeyCode.Keypad5) || Input.GetKeyDown(KeyCode.Keypad6) || Input.GetKeyDown(KeyCode.Keypad7) || Input.GetKeyDown(KeyCode.Keypad8) || Input.GetKeyDown(KeyCode.Keypad9))
            {

                // inputString holds the characters typed this frame, and all of them are appended
                // as digits.
                NumOnClick(Input.inputString);
            }
            if (Input.GetKeyDown(KeyCode.Backspace))
            {
                BackOnClick();
            }
            if (Input.GetKeyDown(KeyCode.KeypadMinus) || Input.GetKeyDown(KeyCode.Minus))
            {
                SetMinus();
            }
            if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return))
            {
                IsOK();
            }
        }
    }

    void IsOK()
    {
        if (actionOK != null)
        {
            actionOK(symbol + curStr);
        }
        Close();
    }
    void ShowInfo(string str)
    {
        showInfo.text = symbol + str + unit;
    }
    public void NumOnClick(string num)
    {
        // A lone "0" is replaced rather than extended, so "0" followed by 5 gives "5", not "05".
        if (isDefault)
        {
            curStr = num;
            isDefault = false;
        }
        else if (curStr == "0")
        {
            curStr = num;
        }
        else
        {
            curStr += num;
        }
        ShowInfo(curStr);
    }
    public void SetMinus()
    {
        // Each press flips the sign. The digits stay as they are and only the label is redrawn.
        if (symbol.Contains("-"))
        {
            symbol = "";
        }
        else
        {
            symbol = "-";
        }
        ShowInfo(curStr);
    }
    void BackOnClick()
    {
        // Deleting the last remaining digit leaves "0" and also clears the sign.
        if (curStr.Length == 1)
        {
            symbol = "";
            curStr = "0";
        }
        else
            curStr = curStr.Substring(0, curStr.Length - 1);
        ShowInfo(curStr);
    }
}
