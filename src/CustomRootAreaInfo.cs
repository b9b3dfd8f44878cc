/*
 * Describes the base area of a plane. It takes its outline and bounds straight from the parent
 * plane, with no offset and no lines of its own. __InitPolygon_Template must run before
 * __InitPolygonZhenLie_Template, which copies its polygon and bounds.
 */
using Data.House.Client;
using System.Collections.Generic;
using UnityEngine;

public class CustomRootAreaInfo : CustomAreaInfo
{
    public Data.House.Client.CPlaneCustomRootArea data { get; protected set; }
    public CustomRootAreaInfo(Data.House.Client.CPlaneCustomRootArea data, PlaneInfo parent)
    {
        this.database = data;
        this.data = data;
        this.parent = parent;
    }

    /// <summary>
    /// The root area always has offset 0.
    /// </summary>
    public void __InitOffset_Template()
    {
        this.offset = 0;
    }

    public void __InitPolygon_Template()
    {
        // Holds the parent's list object itself, not a copy, so changes to parent.template_list2
        // show up here until the next call.
        this.template_outs = parent.template_list2;

        this.template_minx = Mathf.RoundToInt(GeometryHelper.GetMinX(template_outs));
        this.template_maxx = Mathf.RoundToInt(GeometryHelper.GetMaxX(template_outs));
        this.template_miny = Mathf.RoundToInt(GeometryHelper.GetMinY(template_outs));
        this.template_maxy = Mathf.RoundToInt(GeometryHelper.GetMaxY(template_outs));

    }

    public void __InitPolygonZhenLie_Template()
    {
        template_outs_zl = new List<List<Vector2>>() { template_outs };
        template_minx_zl = template_minx;
        template_maxx_zl = template_maxx;
        template_miny_zl = template_miny;
        template_maxy_zl = template_maxy;
    }

    /// <summary>
    /// Returns without changes when there is no parent. Otherwise it shares parent.zoom_jgg_list2
    /// and rounds its bounds like the template polygon.
    /// </summary>
    public void __InitPolygon_ZoomJJG()
    {
        if (parent == null) { return; }
        this.zoom_jgg_outs = parent.zoom_jgg_list2;
        this.zoom_jgg_minx = Mathf.RoundToInt(GeometryHelper.GetMinX(zoom_jgg_outs));
        this.zoom_jgg_maxx = Mathf.RoundToInt(GeometryHelper.GetMaxX(zoom_jgg_outs));
        this.zoom_jgg_miny = Mathf.RoundToInt(GeometryHelper.GetMinY(zoom_jgg_outs));
        this.zoom_jgg_maxy = Mathf.RoundToInt(GeometryHelper.GetMaxY(zoom_jgg_outs));
    }

    public void __InitLastOutsHoles_Template()
    {
    }

    /// <summary>
    /// Always returns a new empty list, because a root area holds no lines.
    /// </summary>
    public override List<T> FindLines<T>()
    {
        return new List<T>();
    }

    protected override void ClearChildsInfo()
    {
        base.ClearChildsInfo();
    }
}
