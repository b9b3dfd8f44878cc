/*
 * Tests DPoint2, FPoint2, FPoint3 and WallLine. DPoint2 is checked for rounding to whole units,
 * exact comparison, reporting moves, list conversion and in-place transforms. FPoint2 and FPoint3
 * are checked for round-tripping fractions. Each fact builds its own points, so no state is
 * shared.
 */
using System.Collections.Generic;
using Data.Common;
using LineExpansion;
using UnityEngine;
using Xunit;

public class GeometryTests
{
    [Fact]
    public void DPoint2RoundsToWholeMillimetres()
    {
        var p = new DPoint2(new Vector2(10.6f, -3.4f));
        // 10.6 becomes 11, so the constructor does not truncate, and -3.4 becomes -3.
        Assert.Equal(11, p.x);
        Assert.Equal(-3, p.y);
    }

    [Fact]
    public void DPoint2EqualityIsExactAndNullEqualsNothing()
    {
        Assert.True(DPoint2.CheckEqual(new DPoint2(5, 7), new DPoint2(5, 7)));
        Assert.False(DPoint2.CheckEqual(new DPoint2(5, 7), new DPoint2(5, 8)));
        // Two nulls compare unequal, so CheckEqual cannot tell whether both points are missing.
        Assert.False(DPoint2.CheckEqual(null, null));
    }

    [Fact]
    public void DPoint2SetReportsWhetherItMoved()
    {
        var p = new DPoint2(1, 2);
        // Set returns false when the new coordinates equal the old ones and true as soon as either
        // changes.
        Assert.False(p.Set(1, 2));
        Assert.True(p.Set(3, 2));
        Assert.Equal(3, p.x);
    }

    [Fact]
    public void DPoint2ListsConvertBothWaysSkippingNulls()
    {
        // The null in the middle is dropped, so three entries give two vectors.
        List<Vector2> vs = DPoint2.ToVector2(new List<DPoint2>() { new DPoint2(1, 2), null, new DPoint2(3, 4) });
        Assert.Equal(new List<Vector2>() { new Vector2(1, 2), new Vector2(3, 4) }, vs);
        Assert.Equal(4, DPoint2.ToDPoint2(vs)[1].y);
        // A null list gives an empty list rather than null.
        Assert.Empty(DPoint2.ToVector2(null));
    }

    [Fact]
    public void FPointsKeepFractions()
    {
        var pol = new List<Vector2>() { new Vector2(0.25f, 1.5f), new Vector2(-2f, 3.75f) };
        // Converting to FPoint2 and back gives equal vectors, so the quarters and halves that
        // DPoint2 would round away survive.
        Assert.Equal(pol, FPoint2.Conversion(FPoint2.Conversion(pol)));
        Assert.Empty(FPoint2.Conversion((List<FPoint2>)null));
        Assert.Equal(new Vector3(0.5f, -1.25f, 2f), new FPoint3(new Vector3(0.5f, -1.25f, 2f)).ToVector3());
    }

    [Fact]
    public void WallLineFollowsItsEndsAfterInit()
    {
        var l = new WallLine(new Vector2Int(0, 5), new Vector2Int(10, 5));
        // A horizontal line from x 0 to x 10 has length 10 and unit direction (1, 0).
        Assert.Equal(10f, l.length);
        Assert.Equal(new Vector2Int(1, 0), l.direction);

        l.startPoint = new KeyValuePair<Vector2Int, bool>(new Vector2Int(20, 5), true);
        // Assigning startPoint alone leaves start, direction and length stale. Init recomputes
        // them, here pointing from x 20 back to x 10, still 10 long.
        l.Init();
        Assert.Equal(new Vector2Int(20, 5), l.start);
        Assert.Equal(new Vector2Int(-1, 0), l.direction);
        Assert.Equal(10f, l.length);
    }

    [Fact]
    public void DPoint2MirrorsRotatesAndFollowsATemplateInWholeMillimetres()
    {
        var p = new DPoint2(30, 10);
        p.MirrorX(100);
        // Mirroring across x = 100 maps 30 to 2 * 100 - 30 = 170. Mirroring across y = 0 maps 10
        // to -10.
        Assert.Equal(170, p.x);
        p.MirrorY(0);
        Assert.Equal(-10, p.y);

        var q = new DPoint2(10, 0);
        // Turning (10, 0) by 90 about the origin gives (0, 10), so the angle is in degrees and
        // counter-clockwise.
        q.Rotate(Vector2.zero, 90);
        Assert.Equal(0, q.x);
        Assert.Equal(10, q.y);

        // Without a grid the point keeps its place in proportion: (50, 25) in a 100 x 100 box
        // goes to (100, 25) in a 200 x 100 box.
        var t = new DPoint2(50, 25);
        // The eight numbers are taken as the old box's x and y ranges, then the new box's. So x 50
        // of 0..100 becomes 50 * 200 / 100 = 100.
        t.DoTransformData(null, 0, 100, 0, 100, 0, 200, 0, 100);
        Assert.Equal(100, t.x);
        Assert.Equal(25, t.y);
    }
}
