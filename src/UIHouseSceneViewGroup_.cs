/*
 * Keeps a group of view-selection items in step with the current view type and reports clicks
 * through OnClick. Start wires each item's click to OnClickOne and tells the item the current
 * type. SetCurent updates the type and sends it again to every item with b_init_ok lowered, so
 * callbacks raised during that update are not forwarded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIHouseSceneViewGroup_ : MonoBehaviour
{
    public Action<HouseSceneViewGroupType> OnClick;



    [SerializeField]
    List<UIHouseSceneViewGroupItem> items = new List<UIHouseSceneViewGroupItem>();
    [SerializeField]
    HouseSceneViewGroupType type;


    bool b_init_ok = true;
    void Start()
    {
        Init();
    }
    void OnDestroy()
    {
        OnClick = null;
    }



    void Init()
    {
        for(int i = 0; i < items.Count; i++)
        {
            if (items[i] == null)
            {
                continue;
            }
            items[i].OnClick = OnClickOne;
            items[i].SendCurItem(type);
        }
    }

    /// <summary>
    /// Returns early when the type is unchanged, so the items are not notified again.
    /// </summary>
    public void SetCurent(HouseSceneViewGroupType t)
    {
        if (type == t)
        {
            return;
        }
        type = t;
        b_init_ok = false;
        for (int i = 0; i < items.Count; i++)
        {
            items[i].SendCurItem(type);
        }
        b_init_ok = true;
    }

    void OnClickOne(HouseSceneViewGroupType t)
    {
        if (!b_init_ok)
        {
            return;
        }
        if (OnClick != null)
        {
            OnClick(t);
        }
    }
}
