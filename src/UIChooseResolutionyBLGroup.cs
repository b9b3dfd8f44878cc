/*
 * Keeps the selected resolution type for a set of UIChooseResolutionyBLGroupItem children. Init
 * stores the type, marks each non-null item as chosen or not, and points each item's click at
 * OnClick, replacing any earlier handler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using CommFun;

public class UIChooseResolutionyBLGroup : MonoBehaviour
{
    [SerializeField] private List<UIChooseResolutionyBLGroupItem> items;
    private Render.ResolutionyBLType cur_type = Render.ResolutionyBLType.e_equipment;
    public Action<Render.ResolutionyBLType> ActionOnChangeType;

    public void Init(Render.ResolutionyBLType cur_type)
    {
        this.cur_type = cur_type;
        this.InitUI();
        this.InitEvent();
    }

    private void InitUI()
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i] != null)
            {
                items[i].SetChoose(cur_type);
            }
        }
    }

    private void InitEvent()
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i] != null)
            {
                items[i].ActionOnClick = this.OnClick;
            }
        }
    }

    /// <summary>
    /// Notifies ActionOnChangeType only on a real change; item highlighting is left as it is until
    /// Init runs again.
    /// </summary>
    private void OnClick(Render.ResolutionyBLType t)
    {
        bool b = false;
        if (cur_type != t)
        {
            cur_type = t;
            b = true;
        }

        if (b && ActionOnChangeType != null)
        {
            ActionOnChangeType(this.cur_type);
        }
    }
}
