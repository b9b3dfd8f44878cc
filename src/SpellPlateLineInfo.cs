/*
 * Base class for the line entries of a spell plate: it holds the stored line data, the owning
 * plate in belong, and the template shape a subclass assigns to template_line_base. Coordinate
 * transforms and path splitting are delegated to belong; with no owner they hand the input back
 * unchanged or do nothing.
 */
using Data;
using Data.SpellPlate;
using System.Collections.Generic;
using UnityEngine;

public class SpellPlateLineInfo : HouseInfoBase
{
    public CSpellPlateLine database { get; protected set; }

    public SpellPlateInfo belong { get; protected set; }


    public LineBase template_line_base { get; protected set; }


    /// <summary>
    /// Template path after splitting and mapping through belong; only __InitLinePaths_ZoomJJG sets
    /// it.
    /// </summary>
    public List<Vector2> zoom_jgg_path { get; protected set; }

    /// <summary>
    /// A subclass must set template_line_base first; otherwise this leaves zoom_jgg_path as it was.
    /// </summary>
    public void __InitLinePaths_ZoomJJG()
    {
        if (template_line_base == null)
        {
            return;
        }
        List<Vector2> temp = new List<Vector2>();
        // Copying into a fresh list means whatever SplitTemplatePath does to its argument lands on
        // the copy, not on the list GetPaths returned.
        temp.AddRange(template_line_base.GetPaths());
        SplitTemplatePath(temp);
        zoom_jgg_path = DoTransform(temp);
    }

    /// <summary>
    /// Without belong, the same point or the same list reference comes back, so callers cannot
    /// count on getting a new list. The nested overloads and the DoUnTransform family follow the
    /// same rule.
    /// </summary>
    public Vector2 DoTransform(Vector2 template_target)
    {
        if (belong == null)
        {
            return template_target;
        }
        return belong.DoTransform(template_target);
    }

    public List<Vector2> DoTransform(List<Vector2> template_target)
    {
        if (belong == null)
        {
            return template_target;
        }
        return belong.DoTransform(template_target);
    }

    public List<List<Vector2>> DoTransform(List<List<Vector2>> template_target)
    {
        if (belong == null)
        {
            return template_target;
        }
        return belong.DoTransform(template_target);
    }

    public List<List<List<Vector2>>> DoTransform(List<List<List<Vector2>>> template_target)
    {
        if (belong == null)
        {
            return template_target;
        }
        return belong.DoTransform(template_target);
    }

    public Vector2 DoUnTransform(Vector2 template_target)
    {
        if (belong == null)
        {
            return template_target;
        }
        return belong.DoUnTransform(template_target);
    }

    public List<Vector2> DoUnTransform(List<Vector2> template_target)
    {
        if (belong == null)
        {
            return template_target;
        }
        return belong.DoUnTransform(template_target);
    }

    public List<List<Vector2>> DoUnTransform(List<List<Vector2>> template_target)
    {
        if (belong == null)
        {
            return template_target;
        }
        return belong.DoUnTransform(template_target);
    }

    public List<List<List<Vector2>>> DoUnTransform(List<List<List<Vector2>>> template_target)
    {
        if (belong == null)
        {
            return template_target;
        }
        return belong.DoUnTransform(template_target);
    }

    public void SplitTemplatePolygon(List<Vector2> template_target)
    {
        if (belong == null)
        {
            return;
        }
        belong.SplitTemplatePolygon(template_target);
    }

    public void SplitTemplatePath(List<Vector2> template_target)
    {
        if (belong == null)
        {
            return;
        }
        belong.SplitTemplatePath(template_target);
    }

    /// <summary>
    /// Empty by default, so lines that cannot stretch ignore the call; the open and closed
    /// subclasses override these.
    /// </summary>
    public virtual void StretchMaxY(float min, float max, float d)
    {

    }

    public virtual void StretchMinY(float min, float max, float d)
    {

    }

    public virtual void StretchMinX(float min, float max, float d)
    {

    }

    public virtual void StretchMaxX(float min, float max, float d)
    {

    }

    /// <summary>
    /// Forwards to database.TongKuan only when both this entry and m carry line data; otherwise
    /// nothing happens.
    /// </summary>
    public void TongKuan(SpellPlateLineInfo m)
    {
        if(m == null)
        {
            return;
        }
        if(m.database == null)
        {
            return;
        }
        if(database == null)
        {
            return;
        }
        database.TongKuan(m.database);
    }
}
