/*
 * Tracks one selected wall-drawing type across a set of toggle items and reports each click
 * outward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class UIHouseScene2DDrawWallGroup : MonoBehaviour
{
    [SerializeField]
    private List<UIHouseScene2DDrawWallGroupItem> items = new List<UIHouseScene2DDrawWallGroupItem>();
    [SerializeField]
    private HouseScene2DDrawWallGroupType type;
    public Action<HouseScene2DDrawWallGroupType> OnClick;
    // Start is called before the first frame update
    void Start()
    {
        InitEvent();
    }
    private void OnDestroy()
    {
        OnClick = null;
    }
    private void InitEvent()
    {
        for (var i = 0; i < items.Count; i++)
        {
            if (items[i] == null) continue;
            items[i].OnClick = OnClickOne;
        }
    }
    private void OnClickOne(HouseScene2DDrawWallGroupType t)
    {
        // Clicking the selected type again deselects it. With type A, a click on A sets none and a
        // click on B sets B. The listener always receives the clicked t, not the resulting type.
        if (type == t)
        {
            type = HouseScene2DDrawWallGroupType.none;
        }
        else
        {
            type = t;
        }

        if (OnClick != null)
        {
            OnClick(t);
        }
    }
    public void NotifiedCurentType(HouseScene2DDrawWallGroupType t)
    {
        for (var i = 0; i < items.Count; i++)
        {
            // Changing isOn raises the toggle's onValueChanged, which the item forwards to
            // OnClickOne, so these writes can also change type and raise OnClick. Only the first
            // matching item is switched.
            if (items[i].type == type)
            {
                items[i].tog.isOn = false;
                break;
            }
        }
        this.type = t;
        for (var i = 0; i < items.Count; i++)
        {
            if (items[i].type == type)
            {
                items[i].tog.isOn = true;
                return;
            }
        }
    }
}
