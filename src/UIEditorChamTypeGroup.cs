/*
 * Keeps the chosen chamfer type for a row of type buttons and reports a change. Init stores the
 * current type, marks the matching item as chosen, and routes every item's click to OnClick. A
 * click on a different type updates cur_type and raises ActionOnChangeType.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Data.Common;

public class UIEditorChamTypeGroup : MonoBehaviour
{
    [SerializeField]
    private List<UIEditorChamTypeGroupItem> items;

    private ChamferingType cur_type;
    public Action<ChamferingType> ActionOnChangeType;

    private void OnDestroy()
    {
        ActionOnChangeType = null;
    }

    public void Init(ChamferingType cur_type)
    {
        this.cur_type = cur_type;
        InitUI();
        // ActionOnClick is assigned, not added to, so repeated Init calls leave each item with one
        // handler.
        InitEvent();
    }

    void InitUI()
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

    void InitEvent()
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

    private void OnClick(ChamferingType t)
    {
        // A click on the already chosen type is ignored, so listeners hear only real changes.
        if (this.cur_type == t)
        {
            return;
        }
        // Item visuals are not refreshed here; SetChoose runs only when Init is called again.
        this.cur_type = t;
        ActionOnChangeType?.Invoke(this.cur_type);
    }
}
