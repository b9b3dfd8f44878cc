/*
 * Single-choice selector for EnumLineType over UILineGroupItem buttons. Init shows the starting
 * type and hooks each item's click. OnClick switches the selection, redraws every item and raises
 * ActionOnChangeType.
 */
using Data.Common;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UILineGroup : MonoBehaviour
{
    public Action<EnumLineType> ActionOnChangeType;
    [SerializeField]
    private List<UILineGroupItem> items;

    private EnumLineType cur_type=EnumLineType.lineclose_rect;
    public void Init(EnumLineType cur_type)
    {
        this.cur_type = cur_type;
        InitUI();
        InitEvent();
    }
    private void InitUI()
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i] == null)
            {
                continue;
            }
            items[i].SetChoose(cur_type);
        }
    }
    private void InitEvent()
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i] == null)
            {
                continue;
            }
            items[i].ActionOnClick = OnClick;
        }
    }
    private void OnClick(EnumLineType t)
    {
        bool b = false;
        // Clicking the already selected type does nothing, so the selection can never be cleared
        // to none in this group.
        if (cur_type != t)
        {
            cur_type = t;
            b = true;
            InitUI();
        }
        if (b&&ActionOnChangeType!=null)
            ActionOnChangeType(cur_type);
    }
}
