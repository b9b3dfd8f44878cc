using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
/// <summary>
/// 2024.09.03 - 为其他条件作筛查的复选框
/// </summary>
public class UICheckBoxNew : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler, IScrollHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// 复选框的后台
    /// 复选框框类型
    /// </summary>
    public enum CheckBoxNewType
    {
        /// <summary>
        /// Unity stores enum fields as their numbers, so changing these values alters saved
        /// checkbox states.
        /// </summary>
        selected = 0,// 已选中
        uncheck = 1,// 未选中
        Part_of_the_selected = 2,// 部分选中
    }

    #region ***** 事件 *****
    public Action ActionClick;
    public Action ActionEnter;
    public Action ActionExit;
    #endregion

    #region ***** 参数 *****
    #region # 复选框相关 #
    /// <summary>
    /// 复选框类型；直接赋值
    /// </summary>
    [SerializeField]
    public CheckBoxNewType type = CheckBoxNewType.uncheck;

    /// <summary>
    /// 已选中时显示的物体
    /// </summary>
    [SerializeField]
    List<GameObject> showForSelected;
    /// <summary>
    /// 没有选中时显示的物体
    /// </summary>
    [SerializeField]
    List<GameObject> showForUncheck;
    /// <summary>
    /// 部分选中时显示的物体
    /// </summary>
    [SerializeField]
    List<GameObject> showForPart_of_the_selected;
    /// <summary>
    /// 经过该物体时会显示
    /// </summary>
    [SerializeField]
    List<GameObject> show_enter;
    #endregion
    #region # 其他 #
    /// <summary>
    /// 界面滚动；赋值
    /// </summary>
    [SerializeField]
    private ScrollRect mScrollRect;
    /// <summary>
    /// 标题文本数组
    /// </summary>
    [SerializeField]
    List<Text> text_titles;
    /// <summary>
    /// 是否有鼠标进入物体
    /// </summary>
    bool b_enter;
    /// <summary>
    /// 检测鼠标抬起时是否是拖拽后的鼠标抬起
    /// </summary>
    bool b_drag;
    #endregion
    #endregion

    /// <summary>
    /// of 销毁时
    /// </summary>
    private void OnDestroy()
    {
        // Only the click listener is cleared; enter and exit listeners stay attached.
        ActionClick = null;
    }
    /// <summary>
    /// 20240416 - 初始化
    /// </summary>
    /// <param name="t"></param>
    public void Init(CheckBoxNewType t)
    {
        // This overload also clears the hover flag, so the hover objects are hidden. The text
        // overload keeps the current hover state.
        b_enter = false;
        type = t;
        InitUI();
    }

    /// <summary>
    /// 20240416 - 初始化；界面信息
    /// </summary>
    /// <param name="info">界面文本信息</param>
    /// <param name="t"></param>
    public void Init(string info, CheckBoxNewType t)
    {
        type = t;
        // 文本
        if (text_titles != null)
        {
            // Null text entries are skipped. A UITextRich on the same object takes the text
            // instead of the Text itself.
            for (int i = 0; i < text_titles.Count; i++)
            {
                Text ototal_area_text = text_titles[i];
                if (ototal_area_text == null)
                {
                    continue;
                }
                // # 富文本增加选项
                UITextRich tr = ototal_area_text.GetComponent<UITextRich>();
                if (tr != null)
                {
                    tr.Init(info);
                }
                else
                {
                    text_titles[i].text = info;
                }
            }
        }
        InitUI();
    }
    /// <summary>
    /// 20240416 - 初始化；界面信息
    /// </summary>
    /// <param name="b_check">是否选中</param>
    public void Init(bool b_check)
    {
        Init(b_check ? CheckBoxNewType.selected : CheckBoxNewType.uncheck);
    }
    /// <summary>
    /// 20240416 - 初始化；界面信息
    /// </summary>
    /// <param name="info">界面文本信息</param>
    /// <param name="b_check">是否选中</param>
    public void Init(string info, bool b_check)
    {
        Init(info, b_check ? CheckBoxNewType.selected : CheckBoxNewType.uncheck);
    }

    #region ***** 界面信息 *****
    /// <summary>
    /// 20240330 - 初始化界面
    /// </summary>
    void InitUI()
    {
        // Exactly one state group is shown for the current type. A null list is skipped.
        if (showForSelected != null)
        {
            foreach (GameObject _go_selected in showForSelected)
            {
                _go_selected.SetActive(type == CheckBoxNewType.selected);
            }
        }
        if (showForUncheck != null)
        {
            foreach (GameObject _go_unselect in showForUncheck)
            {
                _go_unselect.SetActive(type == CheckBoxNewType.uncheck);
            }
        }
        if (showForPart_of_the_selected != null)
        {
            foreach (GameObject _go_Part_Of_The_Selected in showForPart_of_the_selected)
            {
                _go_Part_Of_The_Selected.SetActive(type == CheckBoxNewType.Part_of_the_selected);
            }
        }

        if (show_enter != null)
        {
            foreach (var _item in show_enter)
            {
                // Hover objects follow the pointer, independent of the selection state.
                _item.SetActive(b_enter);
            }
        }
    }
    #endregion

    #region ***** 返回信息 *****
    /// <summary>
    /// 检查是否选中
    /// </summary>
    /// <returns>返回状态：是否已经选中</returns>
    public bool CheckSelected()
    {
        // A partial selection counts as not selected.
        return type == CheckBoxNewType.selected;
    }
    /// <summary>
    /// 检查鼠标是否在物体上
    /// </summary>
    /// <returns>返回状态：鼠标是否已经进入</returns>
    public bool CheckEnter()
    {
        return b_enter;
    }
    #endregion

    #region ***** 界面相关 *****
    /// <summary>
    /// (外部接口)点击复选框
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        // A release that ends a drag is not treated as a click. The flag is cleared here, on the
        // click that follows the drag.
        if (!b_drag)
        {
            ActionClick?.Invoke();
        }
        b_drag = false;
    }
    /// <summary>
    /// of input - 鼠标进入界面
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        // The flag is set before the listener runs and the view refreshes after, so listeners
        // reading CheckEnter see the new state.
        b_enter = true;
        ActionEnter?.Invoke();
        InitUI();
    }
    /// <summary>
    /// of input - 鼠标退出界面
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        b_enter = false;
        ActionExit?.Invoke();
        InitUI();
    }
    /// <summary>
    /// of input - 鼠标滚动
    /// </summary>
    public void OnScroll(PointerEventData eventData)
    {
        // Scroll and drag are passed on to the ScrollRect, so a list can still scroll when the
        // gesture starts on this checkbox.
        if (mScrollRect != null)
        {
            mScrollRect.OnScroll(eventData);
        }
    }
    /// <summary>
    /// of input - 鼠标拖拽开始
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        // Marks the gesture as a drag so the click on release is ignored.
        b_drag = true;
        if (mScrollRect != null)
        {
            mScrollRect.OnBeginDrag(eventData);
        }
    }
    /// <summary>
    /// of input - 鼠标拖拽中
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        if (mScrollRect != null)
        {
            mScrollRect.OnDrag(eventData);
        }
    }
    /// <summary>
    /// of input - 鼠标拖拽结束
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        if (mScrollRect != null)
        {
            mScrollRect.OnEndDrag(eventData);
        }
        // End drag arrives after the release click, so a click that never arrives leaves no stale flag.
        b_drag = false;
    }
    #endregion

}
