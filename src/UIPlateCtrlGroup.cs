/*
 * Makes a set of toggle items act as a single-choice group and reports the selected PlateGroupType
 * through OnClick. Clicking the selected item again switches to draw_none when b_AllowSwitchOff is
 * set. SetState can also be called from outside to select a type, with or without the callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class UIPlateCtrlGroup : MonoBehaviour
{
    public Action<PlateGroupType> OnClick;

    [SerializeField]
    List<UIPlateCtrlGroupItem> items = new List<UIPlateCtrlGroupItem>();
    [SerializeField]
    PlateGroupType type;
    [SerializeField]
    bool b_AllowSwitchOff = true;

    /// <summary>
    /// False while SetState is changing toggles, so OnClickOne ignores the value-changed events
    /// those changes raise on the items instead of re-entering.
    /// </summary>
    bool b_init = true;

    private void Start()
    {
        InitEvent();
    }

    private void OnDestroy()
    {
        OnClick = null;
    }

    void InitEvent()
    {
        for (int i=0;i<items.Count;i++)
        {
            if (items[i]==null)
                continue;

            items[i].OnClick = OnClickOne;
        }
    }

    void OnClickOne(PlateGroupType t)
    {
        if (b_init==false)
            return;

        // When the current type is clicked again, it becomes draw_none if switching off is
        // allowed; otherwise it stays selected.
        if (type== t)
        {
            if (b_AllowSwitchOff)
            {
                type=PlateGroupType.draw_none;
            }          
        }
        else
        {
            type = t;
        }


        SetState(type,true);

    }

    /// <summary>
    /// 设置状态
    /// </summary>
    public void SetState(PlateGroupType t,bool b_callback=true)
    {
        b_init = false;

        type =t;
        for (int i = 0; i < items.Count; i++)
        {
            items[i].tog.isOn = false;
            if (items[i].type  == type)
            {
                items[i].tog.isOn = true;
            }
            else
            {
                items[i].tog.isOn=false ;
            }
        }

        b_init = true;

        if (b_callback)
        {
            CallBack(type);
        }

    }

    void CallBack(PlateGroupType t)
    {
        if (b_init == false)
            return;

        if (OnClick != null)
        {
            OnClick(t);
        }

    }
}
