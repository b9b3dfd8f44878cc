/*
 * Coordinates a set of tab items so that one HouseSceneRightTabGroupType is chosen at a time. Each
 * item's OnClick is pointed at OnClickOne, which passes a pick upward through OnClick only when it
 * differs from the stored type. NotyfiChoose lets other code set the chosen tab without that
 * upward notice.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIHouseSceneRightTabGroup : MonoBehaviour
{
    [SerializeField] List<UIHouseSceneRightTabGroupItem> items = new List<UIHouseSceneRightTabGroupItem>();

    [SerializeField] HouseSceneRightTabGroupType type = HouseSceneRightTabGroupType.qt_2d;

    public System.Action<HouseSceneRightTabGroupType> OnClick;

    void Start()
    {
        InitEvent();
    }

    void OnDestroy()
    {
        OnClick = null;
    }

    void InitEvent()
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i] == null)
            {
                continue;
            }
            items[i].OnClick = OnClickOne;
        }
    }

    void ClearEvent()
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i] == null)
            {
                continue;
            }
            items[i].OnClick = null;
        }
    }

    /// <summary>
    /// Items report their type on every toggle change, on or off. A report equal to the stored type
    /// is dropped here.
    /// </summary>
    void OnClickOne(HouseSceneRightTabGroupType t)
    {
        if (type == t)
        {
            return;
        }
        type = t;

        if (OnClick != null)
        {
            OnClick(t);
        }
    }

    /// <summary>
    /// Item callbacks are detached while toggles are set from code, so this sync does not loop back
    /// into OnClickOne. The stored type is updated here as well.
    /// </summary>
    public void NotyfiChoose(HouseSceneRightTabGroupType t)
    {
        ClearEvent();
        type = t;
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i] == null)
            {
                continue;
            }
            items[i].NotyfiChoose(t);
        }
        InitEvent();
    }

}
