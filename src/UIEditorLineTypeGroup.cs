/*
 * Keeps one selected line type across a list of item buttons. Init stores the current type, makes
 * every item show its selected or unselected visuals, and hooks each item's click. A click on a
 * different type updates the selection, refreshes all items and raises ActionOnChangeType.
 * Clicking the type that is already selected does nothing.
 */
using System;
using System.Collections.Generic;
using Data.Common;
using UnityEngine;

public class UIEditorLineTypeGroup : MonoBehaviour
{
    private EnumLineType cur_type = EnumLineType.lineclose_rect;

    [SerializeField] private List<UIEditorLineTypeGroupItem> items;
    public Action<EnumLineType> ActionOnChangeType;

    private void OnDestroy()
    {
        ActionOnChangeType = null;
    }

    public void Init(EnumLineType cur_type)
    {
        this.cur_type = cur_type;
        InitUI();
        InitEvent();
    }

    private void InitUI()
    {
        for (var i = 0; i < items.Count; i++)
        {
            if (items[i] == null)
                continue;

            items[i].SetChoose(cur_type);
        }
    }

    private void InitEvent()
    {
        for (var i = 0; i < items.Count; i++)
        {
            if (items[i] == null)
                continue;

            items[i].ActionOnClick = OnClick;
        }
    }

    private void OnClick(EnumLineType t)
    {
        // Re-clicking the current type returns before the refresh and the event.
        if (cur_type == t)
            return;
        cur_type = t;
        InitUI();
        ActionOnChangeType?.Invoke(cur_type);
    }
}
