/*
 * Turns touch gestures on one list item into callbacks that carry the item's serialized DWGJType
 * and its b_arc_zhuzi flag. Awake routes the base class's begin-drag, drag, end-drag and click
 * hooks to private handlers. Each handler forwards the two values to its matching public action,
 * if one is set.
 */
using Data.House.Client;
using UnityEngine;
using UnityEngine.UI;

public class UIEditorListStateHouseDoorWindowItem : UIInputEventScroll
{
    [SerializeField]
    private DWGJType type = DWGJType.e_baoguan;

    public System.Action<DWGJType,bool> OnBeginDragIcon;
    public System.Action<DWGJType,bool> OnDragIcon;
    public System.Action<DWGJType,bool> OnEndDragIcon;
    public System.Action<DWGJType,bool> OnClickIcon;
    //贝塞尔曲线立柱
    [SerializeField]
    private bool b_arc_zhuzi = false;
    private void Awake()
    {
        InitEvent();
    }
    private void OnDestroy()
    {
        // Clearing all four actions on destroy drops the item's references to its subscribers.
        OnBeginDragIcon = null;
        OnDragIcon = null;
        OnEndDragIcon = null;
        OnClickIcon = null;
    }
    public DWGJType GetDWGJType()
    {
        return type;
    }
    private void InitEvent()
    {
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
