/*
 * Single-choice chamfering selector over UIChamferingGroupItem buttons. Init sets the starting
 * ChamferingType, displays it on all items and connects their clicks to OnClick. OnClick applies
 * the new choice and passes it to ActionOnChangeType.
 */
using Data.Common;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIChamferingGroup : MonoBehaviour
{
    public Action<ChamferingType> ActionOnChangeType;
    [SerializeField]
    private List<UIChamferingGroupItem> items;
    [SerializeField]
    private bool b_ALLowSwitchOff = true;

    private ChamferingType cur_type = ChamferingType.none;
    public void Init(ChamferingType cur_type)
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
            // Replaces rather than adds the handler, so items never call OnClick twice after
            // repeated Init calls.
            items[i].ActionOnClick = OnClick;
        }
    }
    private void OnClick(ChamferingType t)
    {
        bool b = false;
        // Example: with cur_type X, clicking X again sets none and reports none if switching off
        // is allowed; clicking Y sets Y and reports Y.
        if (cur_type == t)
        {
            if (cur_type != ChamferingType.none && b_ALLowSwitchOff)
            {
                cur_type = ChamferingType.none;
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
