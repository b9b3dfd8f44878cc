/*
 * Converts line records in both directions between LineOpen and CPTLine, one at a time or as whole
 * lists. The type is stored as an int, the endpoints as FPoint2, and the parameter string is
 * carried along. The list overloads return an empty list for null input and drop any element whose
 * conversion gives null, so the output can be shorter than the input.
 */
using Data.Common;
using System.Collections.Generic;

/// <summary> 组成 CPTData 数据的线 </summary>
public class CPTLine 
{
    /// <summary>
    /// Numeric value of EnumLineType, cast back when the line is rebuilt in ToLine(CPTLine).
    /// </summary>
    public int type;
    public FPoint2 start;
    public FPoint2 end;
    public string par_string;

    public static List<CPTLine> ToLine(List<LineOpen> temp_draw_line_mm)
    {
        List<CPTLine> res = new List<CPTLine>();
        if (temp_draw_line_mm == null)
        {
            return res;
        }
        for (int i = 0; i < temp_draw_line_mm.Count; i++)
        {
            CPTLine ll = ToLine(temp_draw_line_mm[i]);
            if (ll != null)
            {
                res.Add(ll);
            }
        }
        return res;
    }

    public static CPTLine ToLine(LineOpen l)
    {
        if (l == null)
        {
            return null;
        }
        LineOpen ll = l as LineOpen;
        if (ll != null)
        {
            CPTLine cll = new CPTLine()
            {
                type = (int)ll.type,
                start = new FPoint2(ll.start),
                end = new FPoint2(ll.end),
                par_string = ll.par_str,
            };
            return cll;
        }
        return null;
    }
    public static List<LineOpen> ToLine(List<CPTLine> temp_draw_line_mm)
    {
        List<LineOpen> res = new List<LineOpen>();
        if (temp_draw_line_mm == null)
        {
            return res;
        }
        for (int i = 0; i < temp_draw_line_mm.Count; i++)
        {
            LineOpen ll = ToLine(temp_draw_line_mm[i]);
            if (ll != null)
            {
                res.Add(ll);
            }
        }
        return res;
    }
    public static LineOpen ToLine(CPTLine l)
    {
        // Endpoints are needed to build the Vector2 values, so a record missing either one
        // converts to null and is skipped by the list overload.
        if (l == null || l.start == null || l.end == null)
        {
            return null;
        }
        // Only type values below 2000 are rebuilt through LineOpen.Get; any other value yields
        // null.
        if (l.type < 2000)
        {
            return LineOpen.Get((EnumLineType)l.type, l.start.ToVector2(), l.end.ToVector2(), l.par_string);
        }
        return null;
    }
}
