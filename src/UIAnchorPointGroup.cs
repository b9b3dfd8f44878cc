/*
 * Holds a single AnchorPointGroupType choice over a list of UIAnchorPointGroupItem buttons. Init
 * records the starting type, marks it on each item and points every item's click at OnClick.
 * OnClick changes the choice and reports it through ActionOnChangeType.
 */
using Data.Common;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIAnchorPointGroup : MonoBehaviour
{
    public Action<AnchorPointGroupType> ActionOnChangeType;
    [SerializeField]
    private List<UIAnchorPointGroupItem> items;
    [SerializeField]
    private bool b_ALLowSwitchOff = true;

    private AnchorPointGroupType cur_type = AnchorPointGroupType.none;
    public void Init(AnchorPointGroupType cur_type)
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
            // Assignment rather than += means a repeated Init leaves each item with just this one
            // handler.
            items[i].ActionOnClick = OnClick;
        }
    }
    private void OnClick(AnchorPointGroupType t)
    {
        bool b = false;
        // A second click on the chosen type turns it off to none only when b_ALLowSwitchOff is
        // true. Otherwise the click is ignored and ActionOnChangeType is not raised.
        if (cur_type == t)
        {
            if (cur_type != AnchorPointGroupType.none && b_ALLowSwitchOff)
            {
                cur_type = AnchorPointGroupType.none;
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
