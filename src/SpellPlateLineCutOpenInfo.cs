/*
 * Open cut line bound to its CSpellPlateLineCutOpen record, with checks that test whether the
 * template line or its endpoints lie on an edge of the plate's zoomed outline, zoom_jgg_list2.
 */
using Data.Common;
using Data.SpellPlate;
using UnityEngine;

public class SpellPlateLineCutOpenInfo : SpellPlateLineOpenInfo
{
    public CSpellPlateLineCutOpen data { get; protected set; }
    public SpellPlateLineCutOpenInfo(CSpellPlateLineCutOpen data, SpellPlateInfo belong)
    {
        this.database = data;
        dataopen = data;
        this.data = data;
        this.belong = belong;
    }
    public int GetLineID()
    {
        if (data == null) return 0;
        return data.GetLineID();
    }
    /// <summary>
    /// True only for straight lines whose start, end and midpoint all lie within 0.1 of one same
    /// outline edge; the modulo index makes the last point connect back to the first, closing the
    /// outline.
    /// </summary>
    public bool CheckIsAtRootOut()
    {
        if (belong == null) return false;
        if (template_line == null) return false;
        if (belong.zoom_jgg_list2 == null) return false;
        if (template_line.type != EnumLineType.straight) return false;
        Vector2 p1 = template_line.start;
        Vector2 p2 = template_line.end;
        var center = (p1 + p2) / 2;
        for (int i = 0; i < belong.zoom_jgg_list2.Count; i++) {
            Vector2 exta = belong.zoom_jgg_list2[i];
            Vector2 extb = belong.zoom_jgg_list2[(i + 1) % belong.zoom_jgg_list2.Count];
            if (GeometryHelper.CheckAtSegment(exta, extb, p1, 0.1f) && GeometryHelper.CheckAtSegment(exta, extb, p2, 0.1f) && GeometryHelper.CheckAtSegment(exta, extb, center, 0.1f)) {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Tests only the start point against every outline edge, for any line type; false when the
    /// plate, line or outline is missing.
    /// </summary>
    public bool CheckStartIsAtRootOut() {
        if (belong == null) return false;
        if (template_line == null) return false;
        if (belong.zoom_jgg_list2 == null) return false;
        Vector2 p1 = template_line.start;
        for (int i = 0; i < belong.zoom_jgg_list2.Count; i++) {
            Vector2 exta = belong.zoom_jgg_list2[i];
            Vector2 extb = belong.zoom_jgg_list2[(i + 1) % belong.zoom_jgg_list2.Count];
            if (GeometryHelper.CheckAtSegment(exta, extb, p1, 0.1f)) {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Same test as CheckStartIsAtRootOut, applied to the end point.
    /// </summary>
    public bool CheckEndIsAtRootOut() {
        if (belong == null) return false;
        if (template_line == null) return false;
        if (belong.zoom_jgg_list2 == null) return false;
        Vector2 p1 = template_line.end;
        for (int i = 0; i < belong.zoom_jgg_list2.Count; i++) {
            Vector2 exta = belong.zoom_jgg_list2[i];
            Vector2 extb = belong.zoom_jgg_list2[(i + 1) % belong.zoom_jgg_list2.Count];
            if (GeometryHelper.CheckAtSegment(exta, extb, p1, 0.1f)) {
                return true;
            }
        }
        return false;
    }
}
