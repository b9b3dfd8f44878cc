using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Custom.Helper;
using UnityEngine;
using Xunit;

public class LibrariesTests
{
    static List<Vector2> Square(float x, float y, float size) =>
        new List<Vector2> { new Vector2(x, y), new Vector2(x + size, y), new Vector2(x + size, y + size), new Vector2(x, y + size) };

    static float Area(List<Vector2> p) =>
        Enumerable.Range(0, p.Count).Sum(i => p[i].x * p[(i + 1) % p.Count].y - p[(i + 1) % p.Count].x * p[i].y) / 2;

    [Fact]
    public void OffsetGrowsASquareWithSquareCorners()
    {
        var grown = ClipperHelper.Offset(new List<List<Vector2>> { Square(0, 0, 10) }, 1, 0.01f);
        Assert.Single(grown);
        Assert.Equal(144f, Area(grown[0]), 1);
        Assert.Equal(-1f, grown[0].Min(p => p.x), 2);
    }

    [Fact]
    public void DifferenceLeavesAHoleAndIntersectionPathKeepsTheLineInside()
    {
        var cut = ClipperHelper.Difference(new List<List<Vector2>> { Square(4, 4, 2) }, new List<List<Vector2>> { Square(0, 0, 10) }, 0.01f);
        Assert.Equal(2, cut.Count);
        Assert.Equal(96f, cut.Sum(Area), 1);

        var line = new List<Vector2> { new Vector2(-5, 5), new Vector2(15, 5) };
        var piece = HelperCli.IntersectionPath(new List<List<Vector2>> { line }, new List<List<Vector2>> { Square(0, 0, 10) });
        Assert.Single(piece);
        Assert.Equal(new[] { 0f, 10f }, piece[0].Select(p => p.x).OrderBy(x => x).ToArray());
    }
}
