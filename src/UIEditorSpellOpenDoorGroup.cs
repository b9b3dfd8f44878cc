/*
 * Keeps one selected door function type across a list of item buttons. Init stores the type,
 * refreshes each item's selected or unselected visuals and hooks the item clicks. A click on
 * another type updates the selection, refreshes all items and raises ActionOnChangeType. A click
 * on the current type is ignored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIEditorSpellOpenDoorGroup : MonoBehaviour
{
    private SpellOpenDoorFunTypeTemp cur_type = SpellOpenDoorFunTypeTemp.v_left_info;

    [SerializeField] private List<UIEditorSpellOpenDoorGroupItem> items;
    public Action<SpellOpenDoorFunTypeTemp> ActionOnChangeType;

    private void OnDestroy()
    {
        ActionOnChangeType = null;
    }

    public void Init(SpellOpenDoorFunTypeTemp cur_type)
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

    private void OnClick(SpellOpenDoorFunTypeTemp t)
    {
        // Returning here means a re-click neither refreshes the items nor raises the event.
        if (cur_type == t)
            return;
        cur_type = t;
        InitUI();
        ActionOnChangeType?.Invoke(cur_type);
    }
}
