/*
 * Models an open straight segment whose path is just its two endpoints; the parameter string plays
 * no part in its shape. Edits that move the endpoints (setters, mirroring, rotation, stretching,
 * transform) finish by calling Init, and SpirtLine cuts the segment in two at an interior point.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Data.Common;

public class LineOpenStraight : LineOpen
{
    public static List<Vector2> ToPaths(Vector2 start, Vector2 end, string par_str)
    {
        // par_str is ignored: e.g. (0,0) to (10,0) gives exactly those two points.
        return new List<Vector2>() { start, end };
    }

    /// <summary>
    /// Builds a new segment from end to start with the same type and par_str and leaves this one
    /// unchanged.
    /// </summary>
    public override LineOpen Reverse()
    {
        LineOpenStraight l = new LineOpenStraight();
        l.Init(this.type, end, start, par_str);
        return l;
    }

    protected override void TakePaths()
    {
        paths = ToPaths(start, end, par_str);
    }

    public override void SetStart(Vector2 v)
    {
        this.start = v;
        Init();
    }

    public override void SetEnd(Vector2 v)
    {
        this.end = v;
        Init();
    }

    public override void SetStartEnd(Vector2 s, Vector2 e)
    {
        this.start = s;
        this.end = e;
        Init();
    }

    /// <summary>
    /// Shifted left of start→end by offset and returned reversed (end→start) with an empty
    /// parameter string; OffsetRight keeps the direction.
    /// </summary>
    public override LineOpen OffsetLeft(int offset)
    {
        Vector2 dir = end - start;
        dir.Normalize();
        Vector2 offset_left = GeometryHelper.Rotate(dir, 90);
        offset_left.Normalize();
        return LineOpen.Get(type, end + offset_left * offset, start + offset_left * offset, "");
    }

    public override LineOpen OffsetRight(int offset)
    {
        Vector2 dir = end - start;
        dir.Normalize();
        Vector2 offset_right = GeometryHelper.Rotate(dir, -90);
        offset_right.Normalize();
        return LineOpen.Get(type, start + offset_right * offset, end + offset_right * offset, "");
    }

    public override bool CheckAtLine(Vector2 p, float precision = 1)
    {
        // Endpoints within precision are accepted before the segment test.
        if (GeometryHelper.CheckEqual(start, p, precision) || GeometryHelper.CheckEqual(end, p, precision))
        {
            return true;
        }

        if (GeometryHelper.CheckAtSegment(start, end, p, precision))
        {
            return true;
        }

        return false;
    }

    public override bool CheckAtLineNotStartEnd(Vector2 p, float precision = 1)
    {
        // Endpoints are rejected outright, even though they would also pass the segment test.
        if (GeometryHelper.CheckEqual(start, p, precision) || GeometryHelper.CheckEqual(end, p, precision))
        {
            return false;
        }

        if (GeometryHelper.CheckAtSegment(start, end, p, precision))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// A cut at an endpoint, or at a point off the segment, returns this line alone. Only an
    /// interior point yields two new straight pieces, start→cut and cut→end. Example: (0,0)-(10,0)
    /// cut at (4,0) gives (0,0)-(4,0) and (4,0)-(10,0).
    /// </summary>
    public override List<LineOpen> SpirtLine(Vector2 cutpoint)
    {
        List<LineOpen> _paths = new List<LineOpen>();

        if (GeometryHelper.CheckEqual(start, cutpoint) ||
            GeometryHelper.CheckEqual(end,cutpoint))
        {
            _paths.Add(this);
            return _paths;
        }
        
        if (!GeometryHelper.CheckAtSegment(start, end, cutpoint))
        {
            _paths.Add(this);
            return _paths;
        }

        var l1 = LineOpen.Get(Data.Common.EnumLineType.straight, start, cutpoint, "");
        var l2 = LineOpen.Get(Data.Common.EnumLineType.straight, cutpoint, end, "");
        _paths.Add(l1);
        _paths.Add(l2);
        return _paths;
    }

    public override void MirrorX(int center)
    {
        // The base moves the endpoints, then Init is called; the rotate, stretch and transform
        // overrides below follow the same order.
        base.MirrorX(center);
        Init();
    }

    public override void MirrorY(int center)
    {
        base.MirrorY(center);
        Init();
    }

    public override void Rotate(Vector2 c, int angle)
    {
        base.Rotate(c, angle);
        Init();
    }

    public override void StretchMaxY(float min, float max, float d)
    {
        base.StretchMaxY(min, max, d);
        Init();
    }

    public override void StretchMinY(float min, float max, float d)
    {
        base.StretchMinY(min, max, d);
        Init();
    }

    public override void StretchMinX(float min, float max, float d)
    {
        base.StretchMinX(min, max, d);
        Init();
    }

    public override void StretchMaxX(float min, float max, float d)
    {
        base.StretchMaxX(min, max, d);
        Init();
    }

    public override void DoTransformData(DJGG jgg,
        float template_minx, float template_maxx, float template_miny, float template_maxy,
        float new_minx, float new_maxx, float new_miny, float new_maxy)
    {
        base.DoTransformData(jgg, template_minx, template_maxx, template_miny, template_maxy,
            new_minx, new_maxx, new_miny, new_maxy);
        Init();
    }
}
