/*
 * Turns the input base class's touch callbacks into typed icon events. Begin drag, drag, end drag
 * and click each raise their action with the inspector-set DWGJType (default e_baoguan) and
 * b_arc_zhuzi flag. Start installs the touch hooks, and OnDestroy clears the outgoing actions,
 * which UIHouseScene2DDWJGGroup assigns for its items.
 */
using System;
using Data.House.Client;
using UnityEngine;

public class UIHouseScene2DDWJGGroupItem : UIInputEventScroll
{
    [SerializeField]
    private DWGJType type = DWGJType.e_baoguan;
    [SerializeField]
    private bool b_arc_zhuzi = false;
    public Action<DWGJType, bool> OnBeginDragIcon;
    public Action<DWGJType, bool> OnDragIcon;
    public Action<DWGJType, bool> OnEndDragIcon;
    public Action<DWGJType, bool> OnClickIcon;
    // Start is called before the first frame update
    private void Start()
    {
        InitEvent();
    }
    private void OnDestroy()
    {
        OnBeginDragIcon = null;
        OnDragIcon = null;
        OnEndDragIcon = null;
        OnClickIcon = null;
    }
    private void InitEvent()
    {
        // These assignments replace, rather than add to, any touch handlers held by the base
        // class.
        OnTouchBeginDrag = TouchBeginDrag;
        OnTouchEndDrag = TouchEndDrag;
        OnTouchDrag = TouchDrag;
        OnTouchClick = TouchClick;
    }
    private void TouchBeginDrag()
    {
        if (OnBeginDragIcon != null)
        {
            OnBeginDragIcon(type, b_arc_zhuzi);
        }
    }
    private void TouchDrag()
    {
        if (OnDragIcon != null)
        {
            OnDragIcon(type, b_arc_zhuzi);
        }
    }
    private void TouchEndDrag()
    {
        if (OnEndDragIcon != null)
        {
            OnEndDragIcon(type, b_arc_zhuzi);
        }
    }
    private void TouchClick()
    {
        if (OnClickIcon != null)
        {
            OnClickIcon(type, b_arc_zhuzi);
        }
    }
}
