/*
 * Keeps one selected AnchorGroupType across a list of UIAnchorGroupItem buttons. Init stores the
 * starting type, shows it on every item and routes each item's click into OnClick. OnClick updates
 * the selection and raises ActionOnChangeType with the new value.
 */
using Data.Common;
using ShareObj.ZhenLie;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIAnchorGroup : MonoBehaviour
{
    public Action<AnchorGroupType> ActionOnChangeType;
    [SerializeField]
    private List<UIAnchorGroupItem> items;
    [SerializeField]
    private bool b_ALLowSwitchOff = true;

    private AnchorGroupType cur_type = AnchorGroupType.none;
    public void Init(AnchorGroupType cur_type)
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
            // Plain assignment replaces any earlier handler, so calling Init again does not stack
            // callbacks on an item.
            items[i].ActionOnClick = OnClick;
        }
    }
    private void OnClick(AnchorGroupType t)
    {
        bool b = false;
        // Clicking the current type again clears it to none when switching off is allowed. If
        // b_ALLowSwitchOff is false or the type is already none, nothing changes and no event
        // fires.
        if (cur_type == t)
        {
            if (cur_type != AnchorGroupType.none && b_ALLowSwitchOff)
            {
                cur_type = AnchorGroupType.none;
                b = true;
            }
        }
        else
        {
            cur_type = t;
            b = true;
        }
        if (b && ActionOnChangeType != null)
            ActionOnChangeType(cur_type);
    }
}
