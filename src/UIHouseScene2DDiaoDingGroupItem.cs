/*
 * Raises begin-drag, drag and end-drag events that carry the item's data field, driven by the
 * touch callbacks of its input base class. Start installs the touch hooks before running InitData,
 * and OnDestroy clears the outgoing actions.
 */
using System;
using UnityEngine;

public class UIHouseScene2DDiaoDingGroupItem : UIInputEventScroll
{
    private CustomCombination.CustomCombinationBase data;
    public Action<CustomCombination.CustomCombinationBase> OnBeginDragIcon;
    public Action<CustomCombination.CustomCombinationBase> OnDragIcon;
    public Action<CustomCombination.CustomCombinationBase> OnEndDragIcon;
    // Start is called before the first frame update
    void Start()
    {
        InitEvent();
        InitData();
    }

    private void OnDestroy()
    {
        OnBeginDragIcon = null;
        OnDragIcon = null;
        OnEndDragIcon = null;
    }
    private void InitData()
    {
    }
    private void InitEvent()
    {
        // Only three hooks are set here; the base class's click hook is left unchanged.
        OnTouchBeginDrag = TouchBeginDrag;
        OnTouchEndDrag = TouchEndDrag;
        OnTouchDrag = TouchDrag;
    }
    private void TouchBeginDrag()
    {
        if (OnBeginDragIcon != null)
        {
            OnBeginDragIcon(data);
        }
    }
    private void TouchDrag()
    {
        if (OnDragIcon != null)
        {
            OnDragIcon(data);
        }
    }
    private void TouchEndDrag()
    {
        if (OnEndDragIcon != null)
        {
            OnEndDragIcon(data);
        }
    }
}
