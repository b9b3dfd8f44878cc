/*
 * A group of door/window items. At Awake it binds each non-null item's four icon callbacks to
 * handlers that pass the DWGJType and bool straight on to this group's public actions.
 * UIEditorListStateHouse sets those actions, and its b_init_ok gate does any suppression, since
 * this class has none.
 */
using Data.House.Client;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIEditorListStateHouseDoorWindow : MonoBehaviour
{
    public System.Action<DWGJType, bool> OnBeginDragIcon;
    public System.Action<DWGJType, bool> OnDragIcon;
    public System.Action<DWGJType, bool> OnEndDragIcon;
    public System.Action<DWGJType, bool> OnClickIcon;

    #region Unity CallBack

    private void Awake()
    {
        Init();
    }
    private void OnDestroy()
    {
        // Releases outer handlers so none is invoked after destroy.
        OnBeginDragIcon = null;
        OnDragIcon = null;
        OnEndDragIcon = null;
        OnClickIcon = null;
    }

    #endregion

    private void Init()
    {
        // Null entries in the serialized list are skipped. Items added after Awake are never
        // bound.
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i] == null) continue;
            items[i].OnBeginDragIcon = OnBeginDragItem;
            items[i].OnDragIcon = OnDragItem;
            items[i].OnEndDragIcon = OnEndDragItem;
            items[i].OnClickIcon = OnClickItem;
        }
    }

    [SerializeField]
    private List<UIEditorListStateHouseDoorWindowItem> items = new List<UIEditorListStateHouseDoorWindowItem>();

    #region 事件

    private void OnBeginDragItem(DWGJType t, bool b_arc_zhuzi)
    {
        // An unset action simply drops the event, and the same holds for the other three handlers.
        if (OnBeginDragIcon != null) OnBeginDragIcon(t, b_arc_zhuzi);
    }

    private void OnDragItem(DWGJType t, bool b_arc_zhuzi)
    {
        if (OnDragIcon != null) OnDragIcon(t, b_arc_zhuzi);
    }

    private void OnEndDragItem(DWGJType t, bool b_arc_zhuzi)
    {
        if (OnEndDragIcon != null) OnEndDragIcon(t, b_arc_zhuzi);
    }

    private void OnClickItem(DWGJType t, bool b_arc_zhuzi)
    {
        if (OnClickIcon != null) OnClickIcon(t, b_arc_zhuzi);
    }

    #endregion

}
