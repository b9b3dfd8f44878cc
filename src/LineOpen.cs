using Data.Common;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///  两端皆开的线类型
/// </summary>
public class LineOpen : LineBase
{
    public Vector2 start;
    public Vector2 end;
    /// <summary>
    /// Builds the line subclass for the given type and initialises it from the endpoints and
    /// parameter string. Any type not listed falls back to a straight line, so the result is never
    /// null.
    /// </summary>
    public static LineOpen Get(EnumLineType type, Vector2 start, Vector2 end, string par_str = null)
    {
        LineOpen result = null;
        switch (type)
        {
            case EnumLineType.straight:
                result = new LineOpenStraight();
                break;
            case EnumLineType.lineopen_arc:
                result = new LineOpenArc();
                break;
            case EnumLineType.lineopen_bezier:
                result = new LineBezier();
                break;
            case EnumLineType.lineopen_sin:
                result = new LineOpenSin();
                break;
        }

        if (result == null)
        {
            result = new LineOpenStraight();
        }
        result.Init(type, start, end, par_str);
        return result;
    }

    public virtual LineOpen Reverse()
    {
        return null;
    }

    protected void Init(EnumLineType type, Vector2 start, Vector2 end, string par_str)
    {
        this.type = type;
        this.start = start;
        this.end = end;
        this.par_str = par_str;
        Init();
    }

    public virtual void SetStart(Vector2 v)
    {
    }


    public virtual void SetEnd(Vector2 v)
    {
    }


    public virtual void SetStartEnd(Vector2 s, Vector2 e)
    {
    }


    public virtual LineOpen OffsetLeft(int offset)
    {
        // Base behaviour ignores the offset and returns an unshifted copy with an empty parameter
        // string, so any parameters of this line are lost.
        return LineOpen.Get(this.type, this.start, this.end, "");
    }

    public virtual LineOpen OffsetRight(int offset)
    {
        return LineOpen.Get(this.type, this.start, this.end, "");
    }

    /// <summary>
    /// Matches lines of the same type whose endpoints agree within precision, in either direction.
    /// Reference equality short-circuits before the null check.
    /// </summary>
    public virtual bool CheckEqual(LineOpen l, float precision = 1f)
    {
        if (this == l)
        {
            return true;
        }

        if (l == null)
        {
            return false;
        }

        if (this.type != l.type)
        {
            return false;
        }

        if (GeometryHelper.CheckEqual(this.start, l.start, precision) && GeometryHelper.CheckEqual(this.end, l.end, precision))
        {
            return true;
        }

        if (GeometryHelper.CheckEqual(this.start, l.end, precision) && GeometryHelper.CheckEqual(this.end, l.start, precision))
        {
            return true;
        }

        return false;
    }

    public override string ToString()
    {
        return start.ToString() + " " + end.ToString();
    }

    /// <summary>
    /// Splits this line at cutpoint. The base returns an empty list, so types that do not override
    /// it disappear from SpirtLines output.
    /// </summary>
    public virtual List<LineOpen> SpirtLine(Vector2 cutpoint)
    {
        return new List<LineOpen>();
    }

    /// <summary>
    /// Concatenates the pieces from splitting every line at the same point. Order follows the input
    /// list.
    /// </summary>
    public static List<LineOpen> SpirtLines(Vector2 point, List<LineOpen> ls)
    {
        var retls = new List<LineOpen>();
        for (int i = 0; i < ls.Count; i++)
        {
            var tls = ls[i].SpirtLine(point);
            retls.AddRange(tls);
        }
        return retls;
    }

    /// <summary>
    /// Only straight lines and arcs take part in intersection splitting; other types pass through
    /// unsplit.
    /// </summary>
    static bool CheckTypeCanSpirt(LineOpen l)
    {
        if (l == null) { return false; }
        if (l is LineOpenStraight)
        {
            return true;
        }

        if (l is LineOpenArc)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Records, for each line, the interior points where it should be cut against the other line.
    /// An empty list means the line is kept whole. Every line handed in ends up as a key in the
    /// map, even when it is null-paired, identical or of an unsplittable type.
    /// </summary>
    public static void GetSpirtPointsMaps(LineOpen l1, LineOpen l2, ref Dictionary<LineOpen, List<Vector2>> l_spirts)
    {
        if (l1 == null)
        {
            AddToMap(l2, ref l_spirts);
            return;
        }

        if (l2 == null)
        {
            AddToMap(l1, ref l_spirts);
            return;
        }

        if (l1 == l2)
        {
            AddToMap(l1, ref l_spirts);
            return;
        }

        if (!CheckTypeCanSpirt(l1) || !CheckTypeCanSpirt(l2))
        {
                AddToMap(l1, ref l_spirts);
                AddToMap(l2, ref l_spirts);
            return;
        }

        var ls1 = l1.GetPaths();
        var ls2 = l2.GetPaths();
        // A path with fewer than two points has no segment, and neither line is added to the map
        // here.
        if (ls1.Count < 2) { return; }
        if (ls2.Count < 2) { return; }
        bool bcut1 = false;
        bool bcut2 = false;
        for (int a = 0; a < ls1.Count - 1; a++)
        {
            var s_1 = ls1[a];
            var e_1 = ls1[a + 1];
            for (int b = 0; b < ls2.Count - 1; b++)
            {
                var s_2 = ls2[b];
                var e_2 = ls2[b + 1];
                Vector2 spirt_point = new Vector2();
                if (GeometryHelper.CheckSegmentIntersect(s_1, e_1, s_2, e_2, ref spirt_point))
                {
                    // A crossing at a line's own first or last path point does not cut it; only
                    // interior crossings are stored as cut points.
                    if (GeometryHelper.CheckEqual(spirt_point, ls1[0]) || GeometryHelper.CheckEqual(spirt_point, ls1[ls1.Count - 1]))
                    {
                        bcut1 = true;
                        AddToMap(l1, ref l_spirts);
                    }
                    else
                    {
                        bcut1 = true;
                        AddToMap(l1, spirt_point, ref l_spirts);
                    }

                    if (GeometryHelper.CheckEqual(spirt_point, ls2[0]) || GeometryHelper.CheckEqual(spirt_point, ls2[ls2.Count - 1]))
                    {
                        bcut2 = true;
                        AddToMap(l2, ref l_spirts);
                    }
                    else
                    {
                        bcut2 = true;
                        AddToMap(l2, spirt_point, ref l_spirts);
                    }
                }

                // Also catches touching and overlapping cases: an endpoint of one segment lying on
                // the other segment cuts the other line there.
                if (GeometryHelper.CheckAtSegment(s_1, e_1, s_2))
                {
                    if (!GeometryHelper.CheckEqual(s_2, ls1[0]) && !GeometryHelper.CheckEqual(s_2, ls1[ls1.Count - 1]))
                    {
                        bcut1 = true;
                        AddToMap(l1, s_2, ref l_spirts);
                    }
                    else
                    {
                        bcut1 = true;
                        AddToMap(l1, ref l_spirts);
                    }
                }
                if (GeometryHelper.CheckAtSegment(s_1, e_1, e_2))
                {
                    if (!GeometryHelper.CheckEqual(e_2, ls1[0]) && !GeometryHelper.CheckEqual(e_2, ls1[ls1.Count - 1]))
                    {
                        bcut1 = true;
                        AddToMap(l1, e_2, ref l_spirts);
                    }
                    else
                    {
                        bcut1 = true;
                        AddToMap(l1, ref l_spirts);
                    }
                }
                if (GeometryHelper.CheckAtSegment(s_2, e_2, s_1))
                {

                    if (!GeometryHelper.CheckEqual(s_1, ls2[0]) && !GeometryHelper.CheckEqual(s_1, ls2[ls2.Count - 1]))
                    {
                        bcut2 = true;
                        AddToMap(l2, s_1, ref l_spirts);
                    }
                    else
                    {
                        bcut2 = true;
                        AddToMap(l2, ref l_spirts);
                    }

                }
                if (GeometryHelper.CheckAtSegment(s_2, e_2, e_1))
                {

                    if (!GeometryHelper.CheckEqual(e_1, ls2[0]) && !GeometryHelper.CheckEqual(e_1, ls2[ls2.Count - 1]))
                    {
                        bcut2 = true;
                        AddToMap(l2, e_1, ref l_spirts);
                    }
                    else
                    {
                        bcut2 = true;
                        AddToMap(l2, ref l_spirts);
                    }


                }
            }
        }

        // Ensures the line that received no cut is still registered as a key. The final branch
        // re-adds both, which is harmless because AddToMap without a point never overwrites an
        // existing entry.
        if (bcut1 && !bcut2)
        {
            AddToMap(l2, ref l_spirts);
        }
        else
            if (bcut2 && !bcut1)
        {
            AddToMap(l1, ref l_spirts);
        }
        else
        {
            AddToMap(l1, ref l_spirts);
            AddToMap(l2, ref l_spirts);
        }

    }

    /// <summary>
    /// Cut points are stored rounded to integers. A point equal, by CheckEqual, to one already
    /// listed is skipped, so repeated hits from adjacent segments are not duplicated.
    /// </summary>
    static void AddToMap(LineOpen l, Vector2 v, ref Dictionary<LineOpen, List<Vector2>> maps)
    {
        if (!maps.ContainsKey(l))
        {
            maps.Add(l, new List<Vector2>() { GeometryHelper.ToInt(v) });
        }
        else
        {
            var ls = maps[l];
            for (int i = 0; i < ls.Count; i++)
            {
                if (GeometryHelper.CheckEqual(v, ls[i]))
                {
                    return;
                }
            }
            maps[l].Add(GeometryHelper.ToInt(v));
        }
    }

    /// <summary>
    /// 描述：添加空切点 ，不切割
    /// </summary>
    /// <param name="l"></param>
    /// <param name="maps"></param>
    static void AddToMap(LineOpen l, ref Dictionary<LineOpen, List<Vector2>> maps)
    {
        if (!maps.ContainsKey(l))
        {
            maps.Add(l, new List<Vector2>());
        }
    }

    /// <summary>
    /// Finds where the chosen ends of two lines would meet if extended. Works on copies so the
    /// lines' own paths are not changed.
    /// </summary>
    public static bool GetRepairPoint(LineOpen l1, LineOpen l2, bool b_start1, bool b_start_2, ref Vector2 repair_point)
    {
        if (l1 == null || l2 == null) { return false; }
        var l_point1 = GeometryHelper.Copy(l1.GetPaths());
        var l_point2 = GeometryHelper.Copy(l2.GetPaths());
        if (l_point1.Count < 2 || l_point2.Count < 2) { return false; }

        if (l_point1.Count == 2 && l_point2.Count == 2)
        {
            // Two plain segments are intersected as infinite lines, so the point may lie well
            // beyond either segment.
            return GeometryHelper.CheckStraightIntersect(l_point1[0], l_point1[1], l_point2[0], l_point2[1], ref repair_point);
        }

        if (b_start1)
        {
            // Pushes the chosen end outward 1000 units along its last segment direction. For
            // example, an end at (0,0) with neighbour (10,0) moves to (-1000,0). Gaps longer than
            // this are not repaired.
            l_point1[0] = l_point1[0] + (l_point1[0] - l_point1[1]).normalized * 1000f;
        }
        else
        {
            l_point1[l_point1.Count - 1] = l_point1[l_point1.Count - 1] + (l_point1[l_point1.Count - 1] - l_point1[l_point1.Count - 2]).normalized * 1000f;
        }
        if (b_start_2)
        {
            l_point2[0] = l_point2[0] + (l_point2[0] - l_point2[1]).normalized * 1000f;
        }
        else
        {
            l_point2[l_point2.Count - 1] = l_point2[l_point2.Count - 1] + (l_point2[l_point2.Count - 1] - l_point2[l_point2.Count - 2]).normalized * 1000f;
        }

        // The first crossing found wins, scanning line 1's segments in order.
        for (int i = 0; i < l_point1.Count - 1; i++)
        {
            var p1 = l_point1[i];
            var p2 = l_point1[i + 1];
            for (int j = 0; j < l_point2.Count - 1; j++)
            {
                var tp1 = l_point2[j];
                var tp2 = l_point2[j + 1];

                Vector2 cross_p = new Vector2();
                if (GeometryHelper.CheckSegmentIntersect(p1, p2, tp1, tp2, ref cross_p))
                {
                    repair_point = cross_p;
                    return true;
                }
            }
        }

        return false;
    }

    public override void MirrorX(int center)
    {
        base.MirrorX(center);
        this.start = MirrorX(this.start, center);
        this.end = MirrorX(this.end, center);
    }

    public override void MirrorY(int center)
    {
        base.MirrorY(center);
        this.start = MirrorY(this.start, center);
        this.end = MirrorY(this.end, center);
    }

    public override void Rotate(Vector2 c, int angle)
    {
        base.Rotate(c, angle);
        this.start = Rotate(this.start, c, angle);
        this.end = Rotate(this.end, c, angle);
    }

    /// <summary>
    /// Stretch methods move only the endpoints; subclasses with extra control points must override
    /// to move them too.
    /// </summary>
    public virtual void StretchMaxY(float min, float max, float d)
    {
        this.start = StretchMaxY(this.start, min, max, d);
        this.end = StretchMaxY(this.end, min, max, d);
    }

    public virtual void StretchMinY(float min, float max, float d)
    {
        this.start = StretchMinY(this.start, min, max, d);
        this.end = StretchMinY(this.end, min, max, d);
    }

    public virtual void StretchMinX(float min, float max, float d)
    {
        this.start = StretchMinX(this.start, min, max, d);
        this.end = StretchMinX(this.end, min, max, d);
    }

    public virtual void StretchMaxX(float min, float max, float d)
    {
        this.start = StretchMaxX(this.start, min, max, d);
        this.end = StretchMaxX(this.end, min, max, d);
    }

    public override void Move(Vector2 dpos)
    {
        base.Move(dpos);
        this.start += dpos;
        this.end += dpos;
    }
    public override void DoTransformData(DJGG jgg, float template_minx, float template_maxx, float template_miny, float template_maxy, float new_minx, float new_maxx, float new_miny, float new_maxy)
    {
        this.start = DJGG.DoTransformData(jgg, this.start, template_minx, template_maxx, template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy);
        this.end = DJGG.DoTransformData(jgg, this.end, template_minx, template_maxx, template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy);
    }
}
