/*
 * Represents an area of a spell plate bounded by one closed cut line, linking the stored
 * CSpellPlateAreaClose data, its owning SpellPlateInfo and a SpellPlateLineCutCloseInfo built from
 * data.line. The __Init methods run as stages: build the line info, let it build its template and
 * zoomed paths, read the template outline and its rounded bounds, pick the enclosing area, then
 * collect holes. Picking the enclosing area reads other areas' template_outs, and collecting holes
 * reads their belong_area, so each stage must have run on every area before the next. Edits
 * forward to the line info, or to the owner for Delete and Copy.
 */
using System.Collections.Generic;
using ClipperLib;
using Data.Common;
using Data.SpellPlate;
using UnityEngine;
using static Data.Common.EnumLineType;

public class SpellPlateAreaCloseInfo : SpellPlateAreaInfo
{
    /// <summary>
    /// Same object as the base database field, kept with its concrete type.
    /// </summary>
    public CSpellPlateAreaClose data { get; protected set; }
    public SpellPlateLineCutCloseInfo lineinfo { get; private set; }

    public SpellPlateAreaCloseInfo(CSpellPlateAreaClose data, SpellPlateInfo belong)
    {
        database = data;
        this.data = data;
        this.belong = belong;
    }

    /// <summary>
    /// Leaves lineinfo null when data or data.line is missing, and every forwarding method then
    /// does nothing.
    /// </summary>
    public void __InitLineInfo()
    {
        if (data == null)
        {
            return;
        }
        if (data.line == null)
        {
            return;
        }

        lineinfo = new SpellPlateLineCutCloseInfo(data.line, belong);
    }

    public void __InitLine_Template()
    {
        if (lineinfo == null)
        {
            return;
        }

        lineinfo.__InitLine_Template();
    }

    public void __InitLinePaths_ZoomJJG()
    {
        if (lineinfo == null)
        {
            return;
        }

        lineinfo.__InitLinePaths_ZoomJJG();
    }

    /// <summary>
    /// Takes the template line paths as this area's outline and stores its bounding box rounded to
    /// whole units. Without a template line it returns early and leaves the previous values.
    /// </summary>
    public void __InitPolygon_Template()
    {
        if (lineinfo == null)
        {
            return;
        }

        if (lineinfo.template_line == null)
        {
            return;
        }

        template_outs = lineinfo.template_line.GetPaths();
        template_minx = Mathf.RoundToInt(GeometryHelper.GetMinX(template_outs));
        template_maxx = Mathf.RoundToInt(GeometryHelper.GetMaxX(template_outs));
        template_miny = Mathf.RoundToInt(GeometryHelper.GetMinY(template_outs));
        template_maxy = Mathf.RoundToInt(GeometryHelper.GetMaxY(template_outs));
    }

    /// <summary>
    /// Picks belong_area among open cuts, then among closed cuts other than this one. A cut is a
    /// candidate when CheckInPolygon(its outline, this outline) holds. The first candidate is
    /// taken, and a later one replaces the pick when CheckInPolygon(current pick, candidate) holds.
    /// With no candidate the owner's root is used; belong_area stays null when belong is null or
    /// root is not a SpellPlateAreaInfo.
    /// </summary>
    public void __InitBelong_Template()
    {
        belong_area = null;
        if (belong == null)
        {
            return;
        }

        var outs = template_outs;
        SpellPlateAreaInfo cut = null;
        // area is read only once cut is set, by which time it holds that cut's outline.
        var area = new List<Vector2>();
        if (belong.as_open_cut != null)
        {
            for (int i = 0; i < belong.as_open_cut.Count; i++)
            {
                var orc = belong.as_open_cut[i];
                if (orc != null)
                {
                    var oute = orc.template_outs;
                    if (GeometryHelper.CheckInPolygon(oute, outs))
                    {
                        if (cut == null)
                        {
                            cut = orc;
                            area = oute;
                        }
                        else
                        {
                            if (GeometryHelper.CheckInPolygon(area, oute))
                            {
                                cut = orc;
                                area = oute;
                            }
                        }
                    }
                }
            }
        }

        if (belong.as_close_cut != null)
        {
            for (int i = 0; i < belong.as_close_cut.Count; i++)
            {
                var orc = belong.as_close_cut[i];
                if (orc != null)
                {
                    // Skipping itself keeps an area from being its own enclosing area.
                    if (orc == this)
                    {
                        continue;
                    }
                    else
                    {
                        var oute = orc.template_outs;
                        if (GeometryHelper.CheckInPolygon(oute, outs))
                        {
                            if (cut == null)
                            {
                                cut = orc;
                                area = oute;
                            }
                            else
                            {
                                if (GeometryHelper.CheckInPolygon(area, oute))
                                {
                                    cut = orc;
                                    area = oute;
                                }
                            }
                        }
                    }
                }
            }
        }

        if (cut == null)
        {
            cut = belong.root as SpellPlateAreaInfo;
        }

        belong_area = cut;
    }

    
    /// <summary>
    /// Rebuilds both hole lists from scratch, matching areas by reference. Open cuts only ever
    /// become sibling holes. A closed cut becomes a child hole when its belong_area is this area.
    /// Otherwise it becomes a sibling hole when CheckFillAffectByBrother allows it and it shares
    /// this area's belong_area.
    /// </summary>
    public override void __InitLastOutsHoles_Template()
    {
        child_template_holes = new List<List<Vector2>>();
        borther_template_holes = new List<List<Vector2>>();
        if (belong.as_open_cut != null)
        {
            for (int i = 0; i < belong.as_open_cut.Count; i++)
            {
                var orc = belong.as_open_cut[i];
                if (orc != null)
                {
                    // Open cuts without an enclosing area are ignored; closed cuts are not
                    // filtered this way, so two closed areas whose belong_area are both null count
                    // as siblings.
                    if (orc.belong_area != null)
                    {
                        var outs = orc.template_outs;
                        if (outs != null)
                        {
                            if (CheckFillAffectByBrother())
                            {
                                if (orc.belong_area == belong_area)
                                {
                                    borther_template_holes.Add(outs);
                                }
                            }
                        }
                    }
                }
            }
        }

        if (belong.as_close_cut != null)
        {
            for (int i = 0; i < belong.as_close_cut.Count; i++)
            {
                var orc = belong.as_close_cut[i];
                if (orc != null)
                {
                    if (orc == this)
                    {
                        continue;
                    }
                    else
                    {
                        var outs = orc.template_outs;
                        if (outs != null)
                        {
                            if (orc.belong_area == this)
                            {
                                child_template_holes.Add(outs);
                            }
                            else
                            {
                                if (CheckFillAffectByBrother())
                                {
                                    if (orc.belong_area == belong_area)
                                    {
                                        borther_template_holes.Add(outs);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Always one element, which is null while lineinfo has not been built.
    /// </summary>
    public override List<SpellPlateLineInfo> GetLineInfos()
    {
        return new List<SpellPlateLineInfo>() {lineinfo};
    }

    /// <summary>
    /// Returns null, not an empty list, when there is no line info.
    /// </summary>
    public List<Vector2> GetPaths()
    {
        if (lineinfo == null)
        {
            return null;
        }

        return lineinfo.GetPaths();
    }
    
    /// <summary>
    /// This and the Change, Move, Mirror and Rotate methods below forward to lineinfo and do
    /// nothing when it is null.
    /// </summary>
    public void ChangeCloseLineType(EnumLineType t)
    {
        if (lineinfo == null)
        {
            return;
        }

        lineinfo.ChangeCloseLineType(t);
    }

    public void ChangeCloseLineLength(int v)
    {
        if (lineinfo == null)
        {
            return;
        }

        lineinfo.ChangeCloseLineLength(v);

    }

    public void ChangeCloseLineWidth(int v)
    {
        if (lineinfo == null)
        {
            return;
        }

        lineinfo.ChangeCloseLineWidth(v);
    }

    public void ChangeCloseLineAngle(int v)
    {
        if (lineinfo == null)
        {
            return;
        }

        lineinfo.ChangeCloseLineAngle(v);
    }

    public void ChangeCloseLineJX_O(int v)
    {
        if (lineinfo == null)
        {
            return;
        }

        lineinfo.ChangeCloseLineJX_O(v);
    }
    

    public void ChangeCloseLineJX_ZDBX_Num(int v)
    {
        if (lineinfo == null)
        {
            return;
        }

        lineinfo.ChangeCloseLineJX_ZDBX_Num(v);

    }

    public void MoveCloseLineLength(Vector2 w_point_mm)
    {
        if (lineinfo == null)
        {
            return;
        }

        lineinfo.MoveCloseLineLength(w_point_mm);
    }

    public void MoveCloseLineWidth(Vector2 w_point_mm)
    {
        if (lineinfo == null)
        {
            return;
        }

        lineinfo.MoveCloseLineWidth(w_point_mm);
    }

    public void MoveCloseLineJX_O(Vector2 w_point_mm)
    {
        if (lineinfo == null)
        {
            return;
        }

        lineinfo.MoveCloseLineJX_O(w_point_mm);
    }

    /// <summary>
    /// The owner removes the area using the stored data; returns false when there is no owner.
    /// </summary>
    public bool Delete()
    {
        if (belong == null)
        {
            return false;
        }

        return belong.Delete(data);
    }

    public void RotateByCtrlPoint(Vector2 w_point_mm)
    {
        if (lineinfo == null)
        {
            return;
        }

        lineinfo.RotateByCtrlPoint(w_point_mm);
    }
    
    /// <summary>
    /// Returns false without a line info; otherwise returns whatever the line info reports.
    /// </summary>
    public bool Rotate()
    {
        if (lineinfo == null)
        {
            return false;
        }

        return lineinfo.Rotate();
    }
    
    public void MirrorX(int center)
    {
        if (lineinfo == null)
        {
            return;
        }

        lineinfo.MirrorX(center);
    }
    
    public void MirrorY(int center)
    {
        if (lineinfo == null)
        {
            return;
        }

        lineinfo.MirrorY(center);
    }

    public void Rotate(Vector2 c, int angle)
    {
        if (lineinfo == null)
        {
            return;
        }

        lineinfo.Rotate(c, angle);
    }

    /// <summary>
    /// The owner makes the copy, offset by dpos; returns null without an owner.
    /// </summary>
    public CSpellPlateAreaClose Copy(Vector2 dpos)
    {
        if(belong == null)
        {
            return null;
        }

        return belong.Copy(data,dpos);

    }
    public override  void Move(Vector2 dpos)
    {
        if (lineinfo == null)
        {
            return;
        }

        lineinfo.Move(dpos);
    }

    /// <summary>
    /// Another closed area is handled by data.TongKuan with that area's data. Any other area type,
    /// including null, goes to the base version, and missing data on either side does nothing.
    /// </summary>
    public override void TongKuan(SpellPlateAreaInfo m)
    {
        var temp = m as SpellPlateAreaCloseInfo;
        if (temp == null)
        {
            base.TongKuan(m);
            return;
        }

        if (data == null || temp.data == null)
        {
            return;
        }

        data.TongKuan(temp.data);
    }
}
