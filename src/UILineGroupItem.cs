/*
 * Line-type option button. A click sends its EnumLineType through ActionOnClick. SetChoose
 * activates choose_obj and hides un_choose_obj when the given type equals this item's type, and
 * does the opposite otherwise.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Data.Common;

public class UILineGroupItem : MonoBehaviour
{
    [SerializeField]
    private EnumLineType type = EnumLineType.lineclose_rect;
    [SerializeField]
    private Button btn;
    [SerializeField, Header("selected 时显示的物体")]
    private List<GameObject> choose_obj;
    [SerializeField, Header("uncheck 时显示的物体")]
    private List<GameObject> un_choose_obj;

    public Action<EnumLineType> ActionOnClick;
    void Start()
    {
        InitEvent();
    }

    private void InitEvent()
    {
        // Added once in Start; ActionOnClick is looked up at click time, so the group can assign
        // it later.
        btn.onClick.AddListener(OnClick);
    }
    private void OnClick()
    {
        if (ActionOnClick != null)
            ActionOnClick(type);
    }

    /// <summary>
    /// A null list or a null entry is skipped, so partly filled inspector lists are accepted.
    /// </summary>
    private void SetShowHide(List<GameObject> obj, bool b)
    {
        if (obj == null)
            return;
        for (int i = 0; i < obj.Count; i++)
        {
            if (obj[i] == null)
                continue;
            obj[i].SetActive(b);
        }
    }
    public void SetChoose(EnumLineType t)
    {
        if (type == t)
        {
            SetShowHide(choose_obj, true);
            SetShowHide(un_choose_obj, false);
        }
        else
        {
            SetShowHide(choose_obj, false);
            SetShowHide(un_choose_obj, true);
        }
    }
}
