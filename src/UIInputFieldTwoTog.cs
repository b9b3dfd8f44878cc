/*
 * An input for a height value paired with two toggles whose combination is tracked in choose_state
 * as -1, 0 or 1. The toggle handlers update the state only when a toggle turns on after Init, and
 * ending an edit of the height reports the text together with the current state. Init shows the
 * stored state again through the toggles with events muted.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 输入框组件
/// </summary>
public class UIInputFieldTwoTog : MonoBehaviour
{
    /// <summary>
    /// Receives the entered height text and choose_state (-1, 0 or 1).
    /// </summary>
    public Action<string, int> ActionChangeValue;

    [SerializeField]
    private Toggle tog_left;    //红外 /常规
    [SerializeField]
    private Toggle tog_right;   //Drop-A-Light
    [SerializeField]
    private InputField input_h_size; //窗口高度

    /// <summary>
    /// -1 shows the left toggle on, 1 the right toggle on and 0 both off; it starts at -1.
    /// </summary>
    private int choose_state=-1;//当前开启状态

    private bool b_init_ok = false;

    #region override function
    private void Awake()
    {
        InitEvent();
    }
    #endregion

    #region 事件绑定

    /// <summary>
    /// 绑定事件
    /// </summary>
    private void InitEvent()
    {
        tog_left.onValueChanged.AddListener(OnTogFirstChange);
        tog_right.onValueChanged.AddListener(OnTogSecondChange);
        input_h_size.onEndEdit.AddListener(OnInputChangeSizeH);

    }
    /// <summary>
    /// 左方选框
    /// </summary>
    /// <param name="b"></param>
    private void OnTogFirstChange(bool b)
    {
        // Turning off is ignored. Turning the left toggle on changes -1 to 0 and any other state
        // to -1.
        if(!b)
        {
            return;
        }
        if(!b_init_ok)
        {
            return;
        }
        if (choose_state == -1)
        {
            choose_state = 0;
        }
        else
        {
            choose_state = -1;
        }
    }
    /// <summary>
    /// 右方选框
    /// </summary>
    /// <param name="b"></param>
    private void OnTogSecondChange(bool b)
    {
        // Turning off is ignored. Turning the right toggle on changes 1 to 0 and any other state
        // to 1.
        if (!b)
        {
            return;
        }
        if (!b_init_ok)
        {
            return;
        }
        if (choose_state == 1)
        {
            choose_state = 0;
        }
        else
        {
            choose_state = 1;
        }
    }
    /// <summary>
    /// 输入
    /// </summary>
    /// <param name="s"></param>
    private void OnInputChangeSizeH(string s)
    {
        // Edits are reported only after Init, so the text set there is never reported as user
        // input.
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeValue?.Invoke(s,choose_state);
    }
    #endregion

    //初始化
    public void Init(string info)
    {
        // Muting events here keeps the isOn assignments below from running the toggle handlers and
        // changing choose_state.
        b_init_ok = false;
        input_h_size.text = info;
        if(choose_state==-1)
        {
            tog_left.isOn = true;
            tog_right.isOn = false;

        }
        else if(choose_state==1)
        {
            tog_left.isOn = false;
            tog_right.isOn = true;
        }
        else
        {
            tog_left.isOn = false;
            tog_right.isOn = false;
        }
        b_init_ok = true;
    }



}
