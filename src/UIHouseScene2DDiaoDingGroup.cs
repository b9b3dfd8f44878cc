/*
 * Relays drag events from a list of combination icons to outside listeners, passing on the
 * CustomCombinationBase each item reports. Start gives every non-null item this group's
 * forwarders, overwriting the item's own actions. There is no click event, only begin drag, drag
 * and end drag. An event with no subscriber is dropped, and OnDestroy clears all three actions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIHouseScene2DDiaoDingGroup : MonoBehaviour
{
    [SerializeField]
    private List<UIHouseScene2DDiaoDingGroupItem> items = new List<UIHouseScene2DDiaoDingGroupItem>();
    public Action<CustomCombination.CustomCombinationBase> OnBeginDragIcon;
    public Action<CustomCombination.CustomCombinationBase> OnDragIcon;
    public Action<CustomCombination.CustomCombinationBase> OnEndDragIcon;
    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    private void OnDestroy()
    {
        OnBeginDragIcon = null;
        OnDragIcon = null;
        OnEndDragIcon = null;
    }
    private void Init()
    {
        for (var i = 0; i < items.Count; i++)
        {
            // Null list slots are skipped.
            if (items[i] == null) continue;
            items[i].OnBeginDragIcon = OnBeginDragItem;
            items[i].OnDragIcon = OnDragItem;
            items[i].OnEndDragIcon = OnEndDragItem;
        }
    }
    private void OnBeginDragItem(CustomCombination.CustomCombinationBase t)
    {
        if (OnBeginDragIcon != null)
        {
            OnBeginDragIcon(t);
        }
    }
    private void OnDragItem(CustomCombination.CustomCombinationBase t)
    {
        if (OnDragIcon != null)
        {
            OnDragIcon(t);
        }
    }
    private void OnEndDragItem(CustomCombination.CustomCombinationBase t)
    {
        if (OnEndDragIcon != null)
        {
            OnEndDragIcon(t);
        }
    }
}
