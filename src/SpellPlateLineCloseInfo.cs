/*
 * Wraps the closed-line data of a spell plate in an editable LineClose template and keeps the two
 * in step. __InitLine_Template builds template_line from dataclose.line and hands the same object
 * to the base class as template_line_base, so the edits here have nothing to act on until it has
 * run. Each edit changes template_line in place and then writes the template's par_str back into
 * dataclose through ChangeParString, so the stored data follows the template. The drag helpers
 * turn a pointer position into a size and send it through the matching Change method.
 */
using Data;
using Data.SpellPlate;
using System.Collections.Generic;
using UnityEngine;

public class SpellPlateLineCloseInfo : SpellPlateLineInfo
{
    public CSpellPlateLineClose dataclose { get; protected set; }

    public LineClose template_line { get; protected set; }

    /// <summary>
    /// Key of the line the current template was built from; __InitLine_Template compares it with
    /// ToKey to skip rebuilding when nothing changed.
    /// </summary>
    protected string KEY_TEMPLATE_LINE { get; set; }

    public void __InitLine_Template()
    {
        if (dataclose == null)
        {
            return;
        }
        Data.Common.DCloseLine line = dataclose.line;
        if (line == null)
        {
            return;
        }
        string key = ToKey(line);
        // A matching key means template_line already reflects this line, so the existing object,
        // with any edits it holds, is kept.
        if (key == KEY_TEMPLATE_LINE)
        {
            return;
        }
        KEY_TEMPLATE_LINE = key;
        template_line = LineClose.Get((Data.Common.EnumLineType)(line.type), line.par_string);
        // Shares the template with SpellPlateLineInfo, whose __InitLinePaths_ZoomJJG returns early
        // while template_line_base is null.
        template_line_base = template_line;
    }

    /// <summary>
    /// Returns null, not an empty list, when no template has been built.
    /// </summary>
    public List<Vector2> GetPaths()
    {
        if(template_line == null)
        {
            return null;
        }
        return template_line.GetPaths();
    }

    /// <summary>
    /// Only the stored data changes; template_line stays the old object until __InitLine_Template
    /// runs and sees a different key.
    /// </summary>
    public void ChangeCloseLineType(Data.Common.EnumLineType t)
    {
        if (dataclose == null)
        {
            return;
        }
        dataclose.ChangeLineType(t);
    }

    /// <summary>
    /// Returns early when database or template_line is null; otherwise the template recomputes its
    /// parameters and the new par_str is saved to dataclose. The Width, Angle, JX_O and JX_ZDBX_Num
    /// methods below follow the same steps.
    /// </summary>
    public void ChangeCloseLineLength(int v)
    {
        if (database == null)
        {
            return;
        }
        if (template_line == null)
        {
            return;
        }
        template_line.ChangeCloseLineLength(v);
        dataclose.ChangeParString(template_line.par_str);
    }

    public void ChangeCloseLineWidth(int v)
    {
        if (database == null)
        {
            return;
        }
        if (template_line == null)
        {
            return;
        }
        template_line.ChangeCloseLineWidth(v);
        dataclose.ChangeParString(template_line.par_str);
    }

    public void ChangeCloseLineAngle(int v)
    {
        if (database == null)
        {
            return;
        }
        if (template_line == null)
        {
            return;
        }
        template_line.ChangeCloseLineAngle(v);
        dataclose.ChangeParString(template_line.par_str);
    }

    public void ChangeCloseLineJX_O(int v)
    {
        if (database == null)
        {
            return;
        }
        if (template_line == null)
        {
            return;
        }
        template_line.ChangeCloseLineJX_O(v);
        dataclose.ChangeParString(template_line.par_str);
    }

    public void ChangeCloseLineJX_ZDBX_Num(int v)
    {
        if (database == null)
        {
            return;
        }
        if (template_line == null)
        {
            return;
        }
        template_line.ChangeCloseLineJX_ZDBX_Num(v);
        dataclose.ChangeParString(template_line.par_str);
    }

    public void MoveCloseLineLength(Vector2 w_point_mm)
    {
        if(template_line == null)
        {
            return;
        }
        Vector2 up = template_line.up;
        Vector2 down = template_line.down;
        // The distance from the pointer to up and down, as GeometryHelper.GetDistance measures it,
        // is doubled and rounded: 12.3 mm gives 24.6, so a length of 25.
        int distance = Mathf.RoundToInt(GeometryHelper.GetDistance(up, down, w_point_mm) * 2);
        ChangeCloseLineLength(distance);
    }

    public void MoveCloseLineWidth(Vector2 w_point_mm)
    {
        if(template_line == null)
        {
            return;
        }
        Vector2 left = template_line.left;
        Vector2 right = template_line.right;
        // Uses the same doubling as the length drag, measured against left and right: 7.2 mm
        // yields a width of 14.
        int distance = Mathf.RoundToInt(GeometryHelper.GetDistance(left, right, w_point_mm) * 2);
        ChangeCloseLineWidth(distance);
    }

    public void MoveCloseLineJX_O(Vector2 w_point_mm)
    {
        if (template_line == null)
        {
            return;
        }
        // Not doubled: a pointer 3 mm right of and 4 mm above the center gives 5.
        int distance = Mathf.RoundToInt(Vector2.Distance(template_line.center, w_point_mm));
        ChangeCloseLineJX_O(distance);
    }

    public void RotateByCtrlPoint(Vector2 w_point_mm)
    {
        if (database == null || template_line == null)
        {
            return;
        }
        template_line.RotateByCtrlPoint(w_point_mm);
        dataclose.ChangeParString(template_line.par_str);
    }

    /// <summary>
    /// Turns by a fixed 45 step and returns false when there was no database or template to turn.
    /// </summary>
    public bool Rotate()
    {
        if (database == null || template_line == null)
        {
            return false;
        }
        template_line.Rotate(45);
        dataclose.ChangeParString(template_line.par_str);
        return true;
    }

    public void MirrorX(int center)
    {
        if (dataclose == null)
        {
            return;
        }
        if (template_line == null)
        {
            return;
        }
        template_line.MirrorX(center);
        dataclose.ChangeParString(template_line.par_str);
    }

    public void MirrorY(int center)
    {
        if (dataclose == null)
        {
            return;
        }
        if (template_line == null)
        {
            return;
        }
        template_line.MirrorY(center);
        dataclose.ChangeParString(template_line.par_str);
    }

    public void Rotate(Vector2 c, int angle)
    {
        if (dataclose == null)
        {
            return;
        }
        if (template_line == null)
        {
            return;
        }
        template_line.Rotate(c, angle);
        dataclose.ChangeParString(template_line.par_str);
    }

    /// <summary>
    /// The closed template ignores the min and max bounds; only d is forwarded to the one-argument
    /// overload.
    /// </summary>
    public override void StretchMaxY(float min, float max, float d)
    {
        StretchMaxY(d);
    }

    public override void StretchMinY(float min, float max, float d)
    {
        StretchMinY(d);
    }

    public override void StretchMinX(float min, float max, float d)
    {
        StretchMinX(d);
    }

    public override void StretchMaxX(float min, float max, float d)
    {
        StretchMaxX(d);
    }

    /// <summary>
    /// Each one-argument stretch needs both dataclose and template_line, then saves par_str so the
    /// data matches the stretched shape.
    /// </summary>
    public void StretchMaxY(float d)
    {
        if (dataclose == null)
        {
            return;
        }
        if (template_line == null)
        {
            return;
        }
        template_line.StretchMaxY(d);
        dataclose.ChangeParString(template_line.par_str);
    }

    public void StretchMinY(float d)
    {
        if (dataclose == null)
        {
            return;
        }
        if (template_line == null)
        {
            return;
        }
        template_line.StretchMinY(d);
        dataclose.ChangeParString(template_line.par_str);
    }

    public void StretchMinX(float d)
    {
        if (dataclose == null)
        {
            return;
        }
        if (template_line == null)
        {
            return;
        }
        template_line.StretchMinX(d);
        dataclose.ChangeParString(template_line.par_str);
    }

    public void StretchMaxX(float d)
    {
        if (dataclose == null)
        {
            return;
        }
        if (template_line == null)
        {
            return;
        }
        template_line.StretchMaxX(d);
        dataclose.ChangeParString(template_line.par_str);
    }
}
