/*
 * Wraps the open-line data of a spell plate in an editable LineOpen template built from the stored
 * type, start, end and parameter string. __InitLine_Template creates the template and shares it
 * with the base class, and it must run before the edits here have a template to act on. Edits
 * change the template first and then copy its state back into dataopen. Transforms and stretches
 * copy start, end and par_str, while node edits copy only par_str.
 */
using Data;
using Data.SpellPlate;
using System.Collections.Generic;
using UnityEngine;

public class SpellPlateLineOpenInfo : SpellPlateLineInfo
{
    public CSpellPlateLineOpen dataopen { get; protected set; }

    public LineOpen template_line { get; protected set; }

    /// <summary>
    /// Key of the line the template was last built from; an equal ToKey result skips the rebuild
    /// and keeps the current template.
    /// </summary>
    protected string KEY_TEMPLATE_LINE { get; set; }

    public void __InitLine_Template()
    {
        if (dataopen == null)
        {
            return;
        }
        Data.Common.DOpenLine line = dataopen.line;
        if (line == null)
        {
            return;
        }
        string key = ToKey(line);
        if (key == KEY_TEMPLATE_LINE)
        {
            return;
        }
        KEY_TEMPLATE_LINE = key;
        // Start and end come from the stored line, so the template begins where the data says; the
        // next line gives the base class the same object.
        template_line = LineOpen.Get((Data.Common.EnumLineType)(line.type), line.start.ToVector2(), line.end.ToVector2(), line.par_string);
        template_line_base = template_line;
    }

    public LineOpen GetLineOpen()
    {
        return template_line;
    }

    /// <summary>
    /// Returns null when no template exists, rather than an empty list.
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
    /// Mirroring, rotating and stretching move the endpoints as well as the parameters, so all
    /// three values are written back here. With no dataopen, the template change is kept but
    /// nothing is saved.
    /// </summary>
    private void UpdateLineDataByLine()
    {
        if(dataopen == null)
        {
            return;
        }
        if(template_line == null)
        {
            return;
        }
        dataopen.ChangeStart(template_line.start);
        dataopen.ChangeEnd(template_line.end);
        dataopen.ChangeParString(template_line.par_str);
    }

    public void MirrorX(int center)
    {
        if (template_line == null)
        {
            return;
        }
        template_line.MirrorX(center);
        UpdateLineDataByLine();
    }

    public void MirrorY(int center)
    {
        if (template_line == null)
        {
            return;
        }
        template_line.MirrorY(center);
        UpdateLineDataByLine();
    }

    public void Rotate(Vector2 c,int angle)
    {
        if (template_line == null)
        {
            return;
        }
        template_line.Rotate(c, angle);
        UpdateLineDataByLine();
    }

    /// <summary>
    /// Changes only the stored data; template_line keeps its old type until __InitLine_Template
    /// sees a new key.
    /// </summary>
    public void ChangeLineType(Data.Common.EnumLineType t)
    {
        if (dataopen == null)
        {
            return;
        }
        dataopen.ChangeLineType(t);
    }

    /// <summary>
    /// Acts only when the template is a LineOpenArc; any other kind, or no template, returns
    /// silently. The sin and Bezier node setters below work the same way with their own types.
    /// </summary>
    public void ChangeArcLineNode(Vector2 node)
    {
        if(dataopen == null)
        {
            return; 
        }
        LineOpenArc t = template_line as LineOpenArc;
        if(t == null)
        {
            return;
        }
        t.SetNode(node);
        dataopen.ChangeParString(t.par_str);
    }

    public void ChangeSinLineNode(Vector2 node)
    {
        if (dataopen == null)
        {
            return;
        }
        LineOpenSin t = template_line as LineOpenSin;
        if (t == null)
        {
            return;
        }
        t.SetNode(node);
        dataopen.ChangeParString(t.par_str);
    }

    public void ChangeBezierLineNode1(Vector2 node)
    {
        if (dataopen == null)
        {
            return;
        }
        LineBezier t = template_line as LineBezier;
        if (t == null)
        {
            return;
        }
        t.SetNode1(node);
        dataopen.ChangeParString(t.par_str);
    }

    public void ChangeBezierLineNode2(Vector2 node)
    {
        if (dataopen == null)
        {
            return;
        }
        LineBezier t = template_line as LineBezier;
        if (t == null)
        {
            return;
        }
        t.SetNode2(node);
        dataopen.ChangeParString(t.par_str);
    }

    /// <summary>
    /// Unlike the closed-line override, min and max are passed to the template together with d.
    /// </summary>
    public override void StretchMaxY(float min, float max, float d)
    {
        if(dataopen == null)
        {
            return;
        }
        if (template_line == null)
        {
            return;
        }
        template_line.StretchMaxY(min,max,d);
        UpdateLineDataByLine();
    }

    public override void StretchMinY(float min, float max, float d)
    {
        if (dataopen == null)
        {
            return;
        }
        if (template_line == null)
        {
            return;
        }
        template_line.StretchMinY(min, max, d);
        UpdateLineDataByLine();
    }

    public override void StretchMinX(float min, float max, float d)
    {
        if (dataopen == null)
        {
            return;
        }
        if (template_line == null)
        {
            return;
        }
        template_line.StretchMinX(min, max, d);
        UpdateLineDataByLine();
    }

    public override void StretchMaxX(float min, float max, float d)
    {
        if (dataopen == null)
        {
            return;
        }
        if (template_line == null)
        {
            return;
        }
        template_line.StretchMaxX(min, max, d);
        UpdateLineDataByLine();
    }
}
