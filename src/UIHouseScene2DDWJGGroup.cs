/*
 * Relays drag and click events from a list of icon items to outside listeners, tagging each event
 * with the item's DWGJType and b_arc_zhuzi flag. Start hands every non-null item this group's
 * forwarding methods, replacing the handlers the item held. Outside code assigns the four public
 * actions, and OnDestroy clears them.
 */
using System;
using System.Collections.Generic;
using Data.House.Client;
using UnityEngine;

public class UIHouseScene2DDWJGGroup : MonoBehaviour
{
    [SerializeField]
    private List<UIHouseScene2DDWJGGroupItem> items = new List<UIHouseScene2DDWJGGroupItem>();
    public Action<DWGJType, bool> OnBeginDragIcon;
    public Action<DWGJType, bool> OnDragIcon;
    public Action<DWGJType, bool> OnEndDragIcon;
    public Action<DWGJType, bool> OnClickIcon;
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
        OnClickIcon = null;
    }
    private void Init()
    {
        for (var i = 0; i < items.Count; i++)
        {
            // Empty slots in the serialized list are skipped.
            if (items[i] == null) continue;
            items[i].OnBeginDragIcon = OnBeginDragItem;
            items[i].OnDragIcon = OnDragItem;
            items[i].OnEndDragIcon = OnEndDragItem;
            items[i].OnClickIcon = OnClickItem;
        }
    }
    private void OnBeginDragItem(DWGJType t, bool b_arc_zhuzi)
    {
        // All four forwarders share this null guard, so an event with no subscriber is simply
        // dropped.
        if (OnBeginDragIcon != null)
        {
            OnBeginDragIcon(t, b_arc_zhuzi);
        }
    }
    private void OnDragItem(DWGJType t, bool b_arc_zhuzi)
    {
        if (OnDragIcon != null)
        {
            OnDragIcon(t, b_arc_zhuzi);
        }
    }
    private void OnEndDragItem(DWGJType t, bool b_arc_zhuzi)
    {
        if (OnEndDragIcon != null)
        {
            OnEndDragIcon(t, b_arc_zhuzi);
        }
    }
    private void OnClickItem(DWGJType t, bool b_arc_zhuzi)
    {
        if (OnClickIcon != null)
        {
            OnClickIcon(t, b_arc_zhuzi);
        }
    }
}
