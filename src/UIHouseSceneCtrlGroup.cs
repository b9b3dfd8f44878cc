/*
 * Collects button and toggle events from its items and forwards them: OnClick for plain clicks,
 * and OnClick_tog for toggle changes with the new value. Start replaces each non-null item's two
 * actions with this group's forwarders. An event with no subscriber is dropped, and OnDestroy
 * clears both public actions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIHouseSceneCtrlGroup : MonoBehaviour
{
    [SerializeField]
    private List<UIHouseSceneCtrlGroupItem> items = new List<UIHouseSceneCtrlGroupItem>();
    public Action<HouseSceneCtrlGroupType> OnClick;
    public Action<HouseSceneCtrlGroupType, bool> OnClick_tog;
    // Start is called before the first frame update
    void Start()
    {
        Init();
    }
    private void OnDestroy()
    {
        OnClick = null;
        OnClick_tog = null;
    }
    private void Init()
    {
        for (var i = 0; i < items.Count; i++)
        {
            if (items[i] == null) continue;
            items[i].OnClick = OnClickOne;
            items[i].OnClick_tog = OnValueChanged;
        }
    }
    private void OnClickOne(HouseSceneCtrlGroupType t)
    {
        if (OnClick != null)
        {
            OnClick(t);
        }
    }
    private void OnValueChanged(HouseSceneCtrlGroupType t, bool b)
    {
        if (OnClick_tog != null)
        {
            OnClick_tog(t, b);
        }
    }
}
