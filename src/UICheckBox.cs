/*
 * A three-state checkbox (selected, uncheck, partly selected) that shows one configured group of
 * objects per state. Pressing its button only raises ActionClick; the owner decides whether to
 * call Click, which toggles between selected and uncheck, or to set a state directly.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

/// <summary>
///  checkbox
/// </summary>
public class UICheckBox : MonoBehaviour
{
    /// <summary>
    /// Raised on every button press; the box does not change its own state when this is raised.
    /// </summary>
    public Action ActionClick;
    [SerializeField]
    public CheckBoxType type = CheckBoxType.uncheck;

    [SerializeField]
    public Button btn;

    /// <summary>
    /// All three lists are iterated without a null check, so each must be assigned in the
    /// inspector, even if empty.
    /// </summary>
    [SerializeField]
    [Header("selected 时显示的物体")]
    private List<GameObject> showForSelected;
    [SerializeField]
    [Header("uncheck 时显示的物体")]
    private List<GameObject> showForUncheck;
    [SerializeField]
    [Header("Part_of_the_selected 时显示的物体")]
    private List<GameObject> showForPart_of_the_selected;

    private void Awake()
    {
        InitEvent();
    }

    private void OnDestroy()
    {
        ActionClick = null;
    }

    /// <summary>
    /// Does the same as SetState: it stores the state and refreshes the visible objects.
    /// </summary>
    public void Init(CheckBoxType t)
    {
        type = t;
        InitUI();
    }

    private void InitEvent()
    {
        btn.onClick.AddListener(OnClick);
    }

    private void OnClick()
    {
        ActionClick?.Invoke();
    }

    private void InitUI()
    {
        //显示 隐藏 选中
        foreach (var a in showForSelected)
        {
            // Each object is active only for its own state, so an object placed in two lists is
            // left set by whichever list comes last.
            a.SetActive(type == CheckBoxType.selected);
        }
        foreach (var a in showForUncheck)
        {
            a.SetActive(type == CheckBoxType.uncheck);
        }
        foreach (var a in showForPart_of_the_selected)
        {
            a.SetActive(type == CheckBoxType.Part_of_the_selected);
        }
    }
    /// <summary>
    /// 设置选中状态
    /// </summary>
    /// <param name="t"></param>
    public void SetState(CheckBoxType t)
    {
        type = t;
        InitUI();
    }
    /// <summary>
    /// 检查是否选中
    /// </summary>
    /// <returns></returns>
    public bool CheckSelected()
    {
        return type == CheckBoxType.selected;
    }
    /// <summary>
    /// 点击事件后调用
    /// </summary>
    public void Click()
    {
        // Any state other than selected, including partly selected, becomes selected; selected
        // becomes uncheck.
        if (type == CheckBoxType.selected)
        {
            type = CheckBoxType.uncheck;
        }
        else
        {
            type = CheckBoxType.selected;
        }
        InitUI();
    }



}
