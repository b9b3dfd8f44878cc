/*
 * Keeps a set of view items showing one selected HouseSceneViewGroupType and passes item picks up
 * through OnClick. SetCurent changes the selection from code with forwarding paused, so the toggle
 * events it causes are not reported back. mandatory forces the refresh even when the type is
 * unchanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIHouseSceneViewGroup : MonoBehaviour
{
    [SerializeField] List<UIHouseSceneViewGroupItem> items = new List<UIHouseSceneViewGroupItem>();
    [SerializeField] HouseSceneViewGroupType type;
    private bool b_init_ok = true;
    public System.Action<HouseSceneViewGroupType> OnClick;

    void Start()
    {
        Init();
    }

    void OnDestroy()
    {
        OnClick=null;
    }

    void Init()
    {
        // Start pushes the serialized type to every item, so the toggles match it from the first
        // frame.
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i] == null)
            {
                continue;
            }
            items[i].OnClick = OnClickOne;
            items[i].SendCurItem(type);
        }
    }

    public void SetCurent(HouseSceneViewGroupType t, bool mandatory = false)
    {
        if (type == t && !mandatory) {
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
