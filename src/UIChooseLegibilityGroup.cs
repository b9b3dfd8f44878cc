/*
 * Keeps the selected legibility for a set of UIChooseLegibilityGroupItem children. Init stores the
 * selection, resolution type, render type and allowed list, pushes them to every non-null item,
 * and routes each item's click to OnClick.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using CommFun;

public class UIChooseLegibilityGroup : MonoBehaviour
{
    [SerializeField] private List<UIChooseLegibilityGroupItem> items;
    private Render.LegibilityType legibity_type;
    private Render.RenderType render_type;
    public Action<Render.LegibilityType> ActionOnChangeType;
    Render.ResolutionyBLType bl_type = Render.ResolutionyBLType.e_equipment;
    private List<Render.LegibilityType> legis;

    public void Init(Render.LegibilityType cur_type, Render.ResolutionyBLType bl_type, Render.RenderType render_type, List<Render.LegibilityType> legis)
    {
        this.legibity_type = cur_type;
        this.bl_type = bl_type;
        this.render_type = render_type;
        this.legis = legis;
        this.InitUI();
        this.InitEvent();
    }

    private void InitUI()
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i] != null)
            {
                items[i].SetChoose(legibity_type, legis);
                items[i].InitResolutiony(this.render_type, bl_type);
            }
        }
    }

    private void InitEvent()
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i] != null)
            {
                // Assigned with = rather than +=, so calling Init again replaces the handler
                // instead of stacking it.
                items[i].ActionOnClick = this.OnClick;
            }
        }
    }

    /// <summary>
    /// Raises ActionOnChangeType only when the clicked type differs, so clicking the current choice
    /// again does nothing. Item highlighting is not changed here; in RenderRequestView the handler
    /// calls InitUI, which re-runs Init and redraws the items.
    /// </summary>
    private void OnClick(Render.LegibilityType t)
    {
        bool b = false;
        if (legibity_type != t)
        {
            legibity_type = t;
            b = true;
        }

        if (b && ActionOnChangeType != null)
        {
            ActionOnChangeType(this.legibity_type);
        }
    }
}
