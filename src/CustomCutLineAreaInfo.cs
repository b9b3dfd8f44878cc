/*
 * Builds and edits one cut area of a plane from the lines it names. The area wraps a
 * CPlaneCustomCutArea record and the PlaneInfo that owns it. The __Init*_Template methods fill its
 * state in order: the offset, then outlines (picked from the parent's cut lines by ID), then
 * template_outs and its bounds, then the enclosing area, the ZhenLie copy and the edgebar
 * polygons. __InitPolygon_Template needs outlines, and the later steps need template_outs. Most
 * other methods pass a check, edit or light setting on to each outline; the edits then call
 * parent.NotiInitTrue.
 */
using Data.House.Client;
using System.Collections.Generic;
using UnityEngine;

public class CustomCutLineAreaInfo : CustomAreaInfo
{
    /// <summary>
    /// The same object as the base-class database field, typed as a cut area so its cut-specific
    /// members are reachable.
    /// </summary>
    public Data.House.Client.CPlaneCustomCutArea data { get; protected set; }

    /// <summary>
    /// Both are filled through the ref outputs of GeometryHelper.ToPolygon in
    /// __InitPolygon_Template and are left unchanged when outlines is null.
    /// </summary>
    public Dictionary<LineOpen, bool> ls_wise { get; protected set; }
    public List<LineOpen> ls_sort { get; protected set; }

    /// <summary>
    /// The subset of parent.lines_cut_info whose cut_line_id is listed in data, kept in the
    /// parent's order; null until __InitUseCutLines_Template finds at least one ID, and reset to
    /// null by ClearChildsInfo.
    /// </summary>
    public List<CustomCutLineInfo> outlines { get; protected set; }

    /// <summary>
    /// The result of ClipperHelper.Difference (in) and ClipperHelper.Union (out) of the outlines'
    /// edgebar polygons with template_outs, set by __InitLineEdgebarPol_Template.
    /// </summary>
    public List<List<Vector2>> template_outs_edgebar_in { get; protected set; }
    public List<List<Vector2>> template_outs_edgebar_out { get; protected set; }

    /// <summary>
    /// Both database and data are set to the same record, so base-class code and this class read
    /// one shared object.
    /// </summary>
    public CustomCutLineAreaInfo(Data.House.Client.CPlaneCustomCutArea data, PlaneInfo parent)
    {
        this.database = data;
        this.data = data;
        this.parent = parent;
    }

    /// <summary>
    /// A missing record gives offset 0 rather than keeping an older value.
    /// </summary>
    public void __InitOffset_Template()
    {
        if (data == null) { this.offset = 0; return; }
        this.offset = data.offset;
    }

    /// <summary>
    /// When data is null or names no IDs, the method returns before assigning, so outlines keeps
    /// its previous value (null after ClearChildsInfo).
    /// </summary>
    public void __InitUseCutLines_Template()
    {
        if (data == null) { return; }
        var ids = data.FindLineIDs();
        if (ids == null || ids.Count == 0) { return; }
        outlines = new List<CustomCutLineInfo>();
        for (int i = 0; i < parent.lines_cut_info.Count; i++)
        {
            var line = parent.lines_cut_info[i];
            if (line != null)
            {
                if (line.data != null)
                {
                    if (ids.Contains(line.data.cut_line_id))
                    {
                        outlines.Add(line);
                        ids.Remove(line.data.cut_line_id);
                        if (ids.Count == 0)
                        { break; }
                    }
                }
            }
        }
    }

    /// <summary>
    /// When outlines is null, template_outs and the four bounds keep their earlier values.
    /// </summary>
    public void __InitPolygon_Template()
    {
        if (outlines == null) { return; }
        var pl_line = new List<LineOpen>();
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] != null)
            {
                if (outlines[i].template_line != null)
                {
                    // Outlines that share one template_line object add it only once, so ToPolygon
                    // does not get the same edge twice.
                    if (!pl_line.Contains(outlines[i].template_line))
                    {
                        pl_line.Add(outlines[i].template_line);
                    }
                }
            }
        }
        var d1 = new Dictionary<LineOpen, bool>();
        var s1 = new List<LineOpen>();
        var outs1 = GeometryHelper.ToPolygon(pl_line, ref d1, ref s1);
        this.ls_wise = d1;
        this.ls_sort = s1;
        this.template_outs = outs1;

        // The bounds are rounded to whole numbers with Mathf.RoundToInt, so later integer
        // comparisons use the rounded box and not the exact float extent.
        this.template_minx = Mathf.RoundToInt(GeometryHelper.GetMinX(template_outs));
        this.template_maxx = Mathf.RoundToInt(GeometryHelper.GetMaxX(template_outs));
        this.template_miny = Mathf.RoundToInt(GeometryHelper.GetMinY(template_outs));
        this.template_maxy = Mathf.RoundToInt(GeometryHelper.GetMaxY(template_outs));
    }

    /// <summary>
    /// Picks the innermost sibling area that encloses this one and falls back to parent.rootinfo.
    /// The siblings' template_outs must already be built, because their polygons are what gets
    /// tested.
    /// </summary>
    public void __InitBelong_Template()
    {
        belong_area = null;
        if (parent == null) { return; }
        var min = template_outs;
        CustomAreaInfo belong = null;
        var belong_min = new List<Vector2>();
        if (parent.zdys_cut_info != null)
        {
            for (int i = 0; i < parent.zdys_cut_info.Count; i++)
            {
                var other = parent.zdys_cut_info[i];
                if (other != null)
                {
                    if (other != this)
                    {
                        var remin = other.template_outs;
                        // The test is called with the sibling's polygon first and this area's
                        // polygon second. It passes 1 as the third argument, the same as the call
                        // below.
                        if (GeometryHelper.CheckInPolygon(remin, min, 1))
                        {
                            if (belong == null)
                            {
                                belong = other;
                                belong_min = remin;
                            }
                            else
                            {
                                // Called with the same argument order, a candidate replaces the
                                // current pick when it tests as lying within it. Example: A
                                // encloses B, which encloses this area. In order A, B: A is
                                // picked, then B is within A, so B wins. In order B, A: B is
                                // picked, and A is not within B, so B stays.
                                if (GeometryHelper.CheckInPolygon(belong_min, remin, 1))
                                {
                                    belong = other;
                                    belong_min = remin;
                                }
                            }
                        }
                    }
                }
            }
        }
        if (belong == null) { belong = parent.rootinfo; }
        belong_area = belong;
    }

    /// <summary>
    /// Wraps the single template polygon in a list and copies its bounds, so code that reads the
    /// _zl fields sees the same shape as template_outs.
    /// </summary>
    public void __InitPolygonZhenLie_Template()
    {
        template_outs_zl = new List<List<Vector2>>() { template_outs };
        template_minx_zl = template_minx;
        template_maxx_zl = template_maxx;
        template_miny_zl = template_miny;
        template_maxy_zl = template_maxy;
    }

    /// <summary>
    /// Returns early when template_outs is null, so both edgebar results keep their previous
    /// values.
    /// </summary>
    public void __InitLineEdgebarPol_Template()
    {
        if (template_outs == null) { return; }
        var outs_pl = new List<List<Vector2>>() { template_outs };
        var s = new List<List<Vector2>>();
        if (outlines != null)
        {
            for (int j = 0; j < outlines.Count; j++)
            {
                if(outlines[j]!= null)
                {
                    if(outlines[j].template_jgg_edgebar_pol != null)
                    {
                        s.AddRange(outlines[j].template_jgg_edgebar_pol);
                    }
                }
            }
        }
        // Both calls use nonzero fill at scale 1f over the pooled edgebar polygons of all
        // outlines, with the area outline as the second set.
        template_outs_edgebar_in = ClipperHelper.Difference(s, outs_pl, 1f, ClipperLib.PolyFillType.pftNonZero);
        template_outs_edgebar_out = ClipperHelper.Union(s, outs_pl, 1f, ClipperLib.PolyFillType.pftNonZero);
    }

    public void __InitPolygon_ZoomJJG()
    {
    }

    public void __InitLastOutsHoles_Template()
    {
    }

    public List<List<Vector2>> GetOutsEdgeBarDifference()
    {
        return template_outs_edgebar_in;
    }

    public List<List<Vector2>> GetOutsEdgeBarUnion()
    {
        return template_outs_edgebar_out;
    }


    /// <summary>
    /// Copies outlines into a new list, so a caller that changes the returned list does not change
    /// outlines.
    /// </summary>
    public override List<CustomLineInfo> GetLineInfos()
    {
        var result = new List<CustomLineInfo>();
        result.AddRange(outlines);
        return result;
    }

    /// <summary>
    /// Returns null when outlines is null, but an empty list when no template_line is of type T.
    /// Lines are filtered with the as cast, so any subtype of T also matches.
    /// </summary>
    public override List<T> FindLines<T>()
    {
        if (outlines == null) { return null; }
        var result = new List<T>();
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] != null)
            {
                if (outlines[i].template_line != null)
                {
                    T temp = outlines[i].template_line as T;
                    if (temp != null)
                    {
                        result.Add(temp);
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Writes the new value into data only; this.offset picks it up when __InitOffset_Template runs
    /// again.
    /// </summary>
    public override void SetOffset(int v)
    {
        if (data == null) { return; }
        data.SetOffset(v);
        if (parent != null)
        {
            parent.NotiInitTrue();
        }
    }
    /// <summary>
    /// Dropping outlines means __InitUseCutLines_Template must run again before the polygon and
    /// edgebar steps can produce anything.
    /// </summary>
    protected override void ClearChildsInfo()
    {
        base.ClearChildsInfo();
        outlines = null;
    }

    /// <summary>
    /// Sorts each outline into exactly one of the two lists and creates either list when it is
    /// null. Lines already in either list are skipped, so several areas that share a line can be
    /// checked in turn with the same lists and add it only once.
    /// </summary>
    public void CheckYinJiao(ref List<CustomCutLineInfo> haves, ref List<CustomCutLineInfo> nones)
    {
        if (haves == null) { haves = new List<CustomCutLineInfo>(); }
        if (nones == null) { nones = new List<CustomCutLineInfo>(); }
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] != null)
            {
                if (!haves.Contains(outlines[i]) && !nones.Contains(outlines[i]))
                {
                    if (outlines[i].CheckYinJiao())
                    {
                        haves.Add(outlines[i]);
                    }
                    else
                    {
                        nones.Add(outlines[i]);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Follows the same rule as CheckYinJiao with lists, using each line's CheckYangJiao.
    /// </summary>
    public void CheckYangJiao(ref List<CustomCutLineInfo> haves, ref List<CustomCutLineInfo> nones)
    {
        if (haves == null) { haves = new List<CustomCutLineInfo>(); }
        if (nones == null) { nones = new List<CustomCutLineInfo>(); }
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] != null)
            {
                if (!haves.Contains(outlines[i]) && !nones.Contains(outlines[i]))
                {
                    if (outlines[i].CheckYangJiao())
                    {
                        haves.Add(outlines[i]);
                    }
                    else
                    {
                        nones.Add(outlines[i]);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Follows the same rule as CheckYinJiao with lists, using each line's CheckHaveLightWith.
    /// </summary>
    public void CheckLightWith(ref List<CustomCutLineInfo> haves, ref List<CustomCutLineInfo> nones)
    {
        if (haves == null) { haves = new List<CustomCutLineInfo>(); }
        if (nones == null) { nones = new List<CustomCutLineInfo>(); }
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] != null)
            {
                if (!haves.Contains(outlines[i]) && !nones.Contains(outlines[i]))
                {
                    if (outlines[i].CheckHaveLightWith())
                    {
                        haves.Add(outlines[i]);
                    }
                    else
                    {
                        nones.Add(outlines[i]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Follows the same rule as CheckYinJiao with lists, using each line's CheckEdgebar.
    /// </summary>
    public void CheckEdgebar(ref List<CustomCutLineInfo> haves, ref List<CustomCutLineInfo> nones)
    {
        if (haves == null) { haves = new List<CustomCutLineInfo>(); }
        if (nones == null) { nones = new List<CustomCutLineInfo>(); }
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] != null)
            {
                if (!haves.Contains(outlines[i]) && !nones.Contains(outlines[i]))
                {
                    if (outlines[i].CheckEdgebar())
                    {
                        haves.Add(outlines[i]);
                    }
                    else
                    {
                        nones.Add(outlines[i]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// True as soon as any outline reports true; false when no outline does, including when the
    /// list is empty.
    /// </summary>
    public override bool CheckYinJiao()
    {
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] != null)
            {
                if (outlines[i].CheckYinJiao())
                {
                    return true;
                }
            }
        }
        return false;
    }
    public override bool CheckYangJiao()
    {
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] != null)
            {
                if (outlines[i].CheckYangJiao())
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Unlike CheckYinJiao, a null outlines list gives false.
    /// </summary>
    public override bool CheckHaveCustomLightLDD()
    {
        if (outlines == null) { return false; }
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] != null)
            {
                if (outlines[i].CheckHaveLightWith())
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Returns before creating the lists when outlines is null, so a caller can get its null lists
    /// back unchanged. Each line's own overload decides which list it goes into.
    /// </summary>
    public void CheckHaveCustomLightLDD(ref List<CustomCutLineInfo> haves, ref List<CustomCutLineInfo> nones)
    {
        if (outlines == null) { return; }
        if (haves == null) { haves = new List<CustomCutLineInfo>(); }
        if (nones == null) { nones = new List<CustomCutLineInfo>(); }
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] != null)
            {
                outlines[i].CheckHaveLightWith(ref haves, ref nones);
            }
        }
    }

    /// <summary>
    /// Sorts the area itself, not its lines, by the result of the parameterless
    /// CheckHaveCustomLightPlane. Unlike the line-level methods, it does not check whether the area
    /// is already in either list.
    /// </summary>
    public void CheckHaveCustomLightPlane(ref List<CustomCutLineAreaInfo> haves, ref List<CustomCutLineAreaInfo> nones)
    {
        if (haves == null) { haves = new List<CustomCutLineAreaInfo>(); }
        if (nones == null) { nones = new List<CustomCutLineAreaInfo>(); }
        if (this.CheckHaveCustomLightPlane())
        {
            haves.Add(this);
        }
        else { nones.Add(this); }
    }

    public override bool CheckHaveCustomLightEdgeBar()
    {
        if (outlines == null) { return false; }
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] != null)
            {
                if (outlines[i].CheckHaveCustomLightEdgeBar())
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Follows the same pattern as the list overload of CheckHaveCustomLightLDD. Lists stay null
    /// when outlines is null.
    /// </summary>
    public void CheckHaveCustomLightEdgeBar(ref List<CustomCutLineInfo> haves, ref List<CustomCutLineInfo> nones)
    {
        if (outlines == null) { return; }
        if (haves == null) { haves = new List<CustomCutLineInfo>(); }
        if (nones == null) { nones = new List<CustomCutLineInfo>(); }
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] != null)
            {
                outlines[i].CheckHaveCustomLightEdgeBar(ref haves, ref nones);
            }
        }
    }

    public override bool CheckEdgebar()
    {
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] != null)
            {
                if (outlines[i].CheckEdgebar())
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Does nothing without both a parent and a record. Otherwise the parent's record and this
    /// area's record go to DAL.Plane.Delete.
    /// </summary>
    public override void Delete()
    {
        if (parent == null) { return; }
        if (data == null) { return; }
        var temp = data as Data.House.Client.CPlaneCustomCutArea;
        if (temp == null) { return; }
        DAL.Plane.Delete(parent.data, temp);
    }

    /// <summary>
    /// Replaces the stored line list wholesale with one new CCustomLine per ID, in the given order
    /// and keeping duplicates. outlines is not touched, so it reflects the new IDs only after
    /// __InitUseCutLines_Template runs again.
    /// </summary>
    public void ChangeLinesByIDs(List<int> lines_id)
    {
        if (lines_id == null) { return; }
        if (data == null) { return; }
        var temp = data as Data.House.Client.CPlaneCustomCutArea;
        if (temp == null) { return; }
        temp.lines = new List<CCustomLine>();
        for (int i = 0; i < lines_id.Count; i++)
        {
            var item = new CCustomLine(lines_id[i]);
            temp.lines.Add(item);
        }
    }

    /// <summary>
    /// Like the other edit methods below, it applies the change to every non-null outline and then
    /// calls parent.NotiInitTrue once, after all lines are changed.
    /// </summary>
    public override void DeleteYinJiao()
    {
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] != null)
            {
                outlines[i].DeleteYinJiao();
            }
        }
        if (parent != null)
        {
            parent.NotiInitTrue();
        }
    }

    public override void DeleteYangJiao()
    {
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] != null)
            {
                outlines[i].DeleteYangJiao();
            }
        }
        if (parent != null)
        {
            parent.NotiInitTrue();
        }
    }

    public override void AddYinJiao()
    {
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] != null)
            {
                outlines[i].AddYinJiao();
            }
        }
        if (parent != null)
        {
            parent.NotiInitTrue();
        }
    }

    public override void AddYangJiao()
    {
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] != null)
            {
                outlines[i].AddYangJiao();
            }
        }
        if (parent != null)
        {
            parent.NotiInitTrue();
        }
    }

    /// <summary>
    /// The same color, intensity and range go to every line, followed by one parent.NotiInitTrue.
    /// </summary>
    public override void AddLightWith(string _color, int _intensity, int _range)
    {
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] != null)
            {
                outlines[i].AddLightWith(_color,_intensity,_range);
            }
        }
        if (parent != null)
        {
            parent.NotiInitTrue();
        }
    }

    public override void ChangeYinJiaoWidth(int v)
    {
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] != null)
            {
                outlines[i].ChangeYinJiaoWidth(v);
            }
        }
        if (parent != null)
        {
            parent.NotiInitTrue();
        }
    }

    public override void ChangeYangJiaoWidth(int v)
    {
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] != null)
            {
                outlines[i].ChangeYangJiaoWidth(v);
            }
        }
        if (parent != null)
        {
            parent.NotiInitTrue();
        }
    }


    public override void ChangeYinJiaoHeight(int v)
    {
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] != null)
            {
                outlines[i].ChangeYinJiaoHeight(v);
            }
        }
        if (parent != null)
        {
            parent.NotiInitTrue();
        }
    }

    public override void ChangeYangJiaoHeight(int v)
    {
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] != null)
            {
                outlines[i].ChangeYangJiaoHeight(v);
            }
        }
        if (parent != null)
        {
            parent.NotiInitTrue();
        }
    }

    public override void ChangeEdgeBarType(EdgeBarProfileType t)
    {
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] != null)
            {
                outlines[i].ChangeEdgeBarType(t);
            }
        }
        if (parent != null)
        {
            parent.NotiInitTrue();
        }
    }

    public override void DeleteLightWith()
    {
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] != null)
            {
                outlines[i].DeleteLightWith();
            }
        }
        if (parent != null)
        {
            parent.NotiInitTrue();
        }
    }

    public override void ChangeEdgeBarWidth(int v)
    {
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] != null)
            {
                outlines[i].ChangeEdgeBarWidth(v);
            }
        }
        if (parent != null)
        {
            parent.NotiInitTrue();
        }
    }

    public override void ChangeEdgeBarHight(int v)
    {
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] != null)
            {
                outlines[i].ChangeEdgeBarHight(v);
            }
        }
        if (parent != null)
        {
            parent.NotiInitTrue();
        }
    }

    /// <summary>
    /// Unlike the edit methods above, these light setters return on a null outlines list and do not
    /// call parent.NotiInitTrue.
    /// </summary>
    public override void SetCustomLightLDD(string _color, int _intensity, int _range)
    {
        if (outlines == null) { return; }
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] != null)
            {
                outlines[i].SetLightWith(_color,_intensity,_range);
            }
        }
    }
    public override void SetCustomLightLDD()
    {
        if (outlines == null) { return; }
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] != null)
            {
                outlines[i].SetLightWith();
            }
        }
    }
    public override void SetCustomLightLDDColor(Color c)
    {
        if (outlines == null) { return; }
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] != null)
            {
                outlines[i].SetLightWithColor(c);
            }
        }
    }
    public override void SetCustomLightLDDIntensity(int v)
    {
        if (outlines == null) { return; }
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] != null)
            {
                outlines[i].SetLightWithIntensity(v);
            }
        }
    }
    public override void SetCustomLightLDDRange(int v)
    {
        if (outlines == null) { return; }
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] != null)
            {
                outlines[i].SetLightWithRange(v);
            }
        }
    }
    /// <summary>
    /// Reads only the first outline. It returns default_v when there are no lines or the first is
    /// null, even if later lines have a value. Example: outlines [null, L] gives default_v.
    /// </summary>
    public override Color GetCustomLightLDDColor(Color default_v)
    {
        if (outlines == null || outlines.Count == 0) { return default_v; }
        if (outlines[0] == null) { return default_v; }
        return outlines[0].GetLightWithColor(default_v);
    }

    public override int GetCustomLightLDDIntensity(int default_v)
    {
        if (outlines == null || outlines.Count == 0) { return default_v; }
        if (outlines[0] == null) { return default_v; }
        return outlines[0].GetLightWithIntensity(default_v);
    }

    public override int GetCustomLightLDDRange(int default_v)
    {
        if (outlines == null || outlines.Count == 0) { return default_v; }
        if (outlines[0] == null) { return default_v; }
        return outlines[0].GetLightWithRange(default_v);
    }

    /// <summary>
    /// Returns null under the same conditions where the getters above return their default.
    /// </summary>
    public override ModelClass.LightZALREREN GetCustomLightLDD()
    {
        if (outlines == null || outlines.Count == 0) { return null; }
        if (outlines[0] == null) { return null; }
        return outlines[0].GetLightWith();
    }

    /// <summary>
    /// Applies the edgebar light settings to each outline. Like the other light setters, it does
    /// not call parent.NotiInitTrue.
    /// </summary>
    public override void SetCustomLightEdgeBar(string _color, int _intensity, int _range)
    {
        if (outlines == null) { return; }
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] != null)
            {
                outlines[i].SetCustomLightEdgeBar(_color,_intensity,_range);
            }
        }
    }
    public override void SetCustomLightEdgeBar()
    {
        if (outlines == null) { return; }
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] != null)
            {
                outlines[i].SetCustomLightEdgeBar();
            }
        }
    }
    public override void SetCustomLightEdgeBarColor(Color c)
    {
        if (outlines == null) { return; }
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] != null)
            {
                outlines[i].SetCustomLightEdgeBarColor(c);
            }
        }
    }
    public override void SetCustomLightEdgeBarIntensity(int v)
    {
        if (outlines == null) { return; }
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] != null)
            {
                outlines[i].SetCustomLightEdgeBarIntensity(v);
            }
        }
    }
    public override void SetCustomLightEdgeBarRange(int v)
    {
        if (outlines == null) { return; }
        for (int i = 0; i < outlines.Count; i++)
        {
            if (outlines[i] != null)
            {
                outlines[i].SetCustomLightEdgeBarRange(v);
            }
        }
    }
    /// <summary>
    /// Like the other edgebar light getters, it reads only outlines[0] and falls back to default_v.
    /// </summary>
    public override Color GetCustomLightEdgeBarColor(Color default_v)
    {
        if (outlines == null || outlines.Count == 0) { return default_v; }
        if (outlines[0] == null) { return default_v; }
        return outlines[0].GetCustomLightEdgeBarColor(default_v);
    }

    public override int GetCustomLightEdgeBarIntensity(int default_v)
    {
        if (outlines == null || outlines.Count == 0) { return default_v; }
        if (outlines[0] == null) { return default_v; }
        return outlines[0].GetCustomLightEdgeBarIntensity(default_v);
    }

    public override int GetCustomLightEdgeBarRange(int default_v)
    {
        if (outlines == null || outlines.Count == 0) { return default_v; }
        if (outlines[0] == null) { return default_v; }
        return outlines[0].GetCustomLightEdgeBarRange(default_v);
    }

    public override ModelClass.LightZALREREN GetCustomLightEdgeBar()
    {
        if (outlines == null || outlines.Count == 0) { return null; }
        if (outlines[0] == null) { return null; }
        return outlines[0].GetCustomLightEdgeBar();
    }

    /// <summary>
    /// Without a record no line counts as contained; otherwise the record answers.
    /// </summary>
    public bool CheckContainsLineID(int id)
    {
        if (data == null) { return false; }
        return data.CheckContainsLineID(id);
    }
}
