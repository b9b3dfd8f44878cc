/*
 * Holds editor plane state: PlaneData groups PlaneDataSinge entries, each pairing a CPlane with
 * its outline converted to FPoint2, alongside model type, tab type, draw state and optional
 * template lines. Replace overwrites an instance in place from another one, ReplaceID passes an id
 * swap down to every plane's data, and ToSaveData turns data holding exactly one complete plane
 * into a save record.
 */
using Data.Common;
using System.Collections.Generic;
using UnityEngine;

public class PlaneDataSinge
{
    public Data.House.Client.CPlane data;
    public List<FPoint2> pol;

    public PlaneDataSinge() { }
    public PlaneDataSinge(Data.House.Client.CPlane data, List<Vector2> pol)
    {
        this.data = data;
        // The outline is converted once here, so later callers read pol as FPoint2 rather than
        // Vector2.
        this.pol = FPoint2.Conversion(pol);
    }
    public void Replace(PlaneDataSinge target)
    {
        if(target == null)
        { return; }
        // pol takes the target's list reference, so both instances then share one list, while data
        // is updated through CPlane.Replace, which needs this.data to be set already.
        this.pol = target.pol;
        this.data.Replace(target.data);
    }

    public void ReplaceID(long oldid, long newid)
    {
        if (this.data == null)
        { return; }
        this.data.ReplaceID(oldid, newid);
    }
}


public class PlaneData
{
    public EditorModelType m_type;
    public EditorTabType tab_type;
    public int drawstate;

    public List<CPTLine> templines;

    public List<PlaneDataSinge> planes;

    public PlaneData()
    { }

    public PlaneData(
        EditorModelType m_type,
        EditorTabType tab_type,
        int drawstate,
        Data.House.Client.CPlane data,
        List<Vector2> list)
    {
        this.m_type = m_type;
        this.tab_type = tab_type;
        this.drawstate = drawstate;
        this.templines = null;
        this.planes = new List<PlaneDataSinge>();
        this.planes.Add(new PlaneDataSinge(data, list));
    }

    public PlaneData(
        EditorModelType m_type,
        EditorTabType tab_type,
        int drawstate,
        List<Data.House.Client.CPlane> data,
        List<List<Vector2>> list)
    {
        this.m_type = m_type;
        this.tab_type = tab_type;
        this.drawstate = drawstate;
        this.templines = null;
        this.planes = new List<PlaneDataSinge>();
        // Null lists or unequal counts leave planes empty rather than partly filled; for example,
        // 3 planes with 2 outlines yields no planes.
        if (data != null && list != null && data.Count == list.Count)
        {
            for(int i = 0; i< data.Count; i ++)
            {
                this.planes.Add(new PlaneDataSinge(data[i], list[i]));
            }
        }
    }

    public PlaneData(
        EditorModelType m_type,
        EditorTabType tab_type,
        int drawstate,
        List<CPTLine> templines,
        List<PlaneDataSinge> planes
        )
    {
        this.m_type = m_type;
        this.tab_type = tab_type;
        this.drawstate = drawstate;
        this.templines = templines;
        this.planes = planes;
    }

    public PlaneData(
        EditorModelType m_type,
        EditorTabType tab_type,
        int drawstate,
        List<LineOpen> templines,
        List<PlaneDataSinge> planes
        )
    {
        this.m_type = m_type;
        this.tab_type = tab_type;
        this.drawstate = drawstate;
        // The open lines are converted through CPTLine.ToLine so templines always holds CPTLine
        // items.
        this.templines = CPTLine.ToLine(templines);
        this.planes = planes;
    }

    public void Replace(PlaneData target)
    {
        if (target == null)
        {
            return;
        }
        this.m_type = target.m_type;
        this.tab_type = target.tab_type;
        this.drawstate = target.drawstate;
        // templines shares the target's list reference rather than a copy.
        this.templines = target.templines;

        // Planes are matched by index only when counts agree; with 2 here and 3 in target, planes
        // stay untouched while the fields above are still overwritten.
        if (this.planes != null && target.planes != null && this.planes.Count == target.planes.Count)
        {
            for(int i =0; i < this.planes.Count; i ++)
            {
                this.planes[i].Replace(target.planes[i]);
            }
        }
    }

    public void ReplaceID(long oldid, long newid)
    {
        if(this.planes == null)
        { return; }
        for(int i = 0; i < this.planes.Count; i ++)
        {
            // Null entries are skipped so one missing plane does not stop the id swap for the
            // rest.
            if(this.planes[i]!=null)
            {
                this.planes[i].ReplaceID(oldid, newid);
            }
        }
    }

    public CustomCombination.Data.CustomCombinationPlaneData ToSaveData(CustomCombination.CustomCombinationBelongType belongtype)
    {
        // Zero or several planes give null, as do a null plane, data or outline below.
        if (this.planes == null || this.planes.Count != 1) { return null; }
        PlaneDataSinge plane = this.planes[0];
        if (plane == null || plane.data == null || plane.pol == null) { return null; }
        return new CustomCombination.Data.CustomCombinationPlaneData(plane.pol, belongtype, plane.data);
    }
}
