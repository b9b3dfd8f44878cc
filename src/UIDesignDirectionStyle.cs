/*
 * Drives one direction marker: InitInfo sizes and flips a line to match a signed distance, shows
 * that distance in an input field and scales an arrow group, while text the user finishes editing
 * is passed to the callback given to Init.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using TMPro;
using LeTai.TrueShadow;

public class UIDesignDirectionStyle : MonoBehaviour
{
    public InputField inputData;
    Action<string> CallInput;
    public RectTransform line;
    public RectTransform arrows;
    void Start()
    {
        if (inputData != null)
        {
            // onEndEdit fires once editing ends, so the callback gets the final text rather than
            // every keystroke.
            inputData.onEndEdit.AddListener(SetInput);
        }
    }
    /// <summary>
    /// 初始化信息
    /// </summary>
    public void Init(Action<string> _CallInput)
    {
        CallInput = _CallInput;
    }
    /// <summary>
    /// 初始化信息
    /// </summary>
    public void InitInfo(int value, float scaleValue)
    {
        if (line != null)
        {
            // The height is the absolute value and the sign goes into the y scale: -30 gives
            // height 30 and scale -1, so the line points the other way; 0 gives height 0 and scale
            // 1.
            line.sizeDelta = new Vector2(line.sizeDelta.x, Mathf.Abs(value));
            line.localScale = new Vector3(1, value > 0 ? 1 : -1, 1);
        }
        if (inputData != null)
        {
            inputData.text = value.ToString();
        }
        if (arrows != null)
        {
            arrows.localScale = Vector3.one * scaleValue;
        }
    }
    /// <summary>
    /// 输入参数
    /// </summary>
    void SetInput(string arg0)
    {
        if (CallInput != null)
        {
            CallInput(arg0);
        }
    }
}
