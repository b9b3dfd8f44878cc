/*
 * Checks the geometry and export helpers against hand-computed results: polygon offset,
 * difference, path clipping, triangulating a floor with a hole, and a DXF drawing. Square and Area
 * give the expected shapes and their signed areas. ReadBinaryDxf and Records turn the writer's
 * bytes into lists of groups, and the last test searches those lists for the entities it drew.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Custom.Helper;
using UnityEngine;
using Xunit;

public class LibrariesTests
{
    /// <summary>
    /// Corners run counter-clockwise from (x, y), so Area gives them a positive value.
    /// </summary>
    static List<Vector2> Square(float x, float y, float size) =>
        new List<Vector2> { new Vector2(x, y), new Vector2(x + size, y), new Vector2(x + size, y + size), new Vector2(x, y + size) };

    /// <summary>
    /// Shoelace formula: half the sum of cross products of consecutive vertices, wrapping from the
    /// last back to the first. It is positive for counter-clockwise rings and negative for
    /// clockwise ones. For example, Square(0, 0, 10) gives 100.
    /// </summary>
    static float Area(List<Vector2> p) =>
        Enumerable.Range(0, p.Count).Sum(i => p[i].x * p[(i + 1) % p.Count].y - p[(i + 1) % p.Count].x * p[i].y) / 2;

    [Fact]
    public void OffsetGrowsASquareWithSquareCorners()
    {
        // Growing by 1 with square corners turns the 10 x 10 square into 12 x 12, area 144, with
        // its left edge at -1.
        var grown = ClipperHelper.Offset(new List<List<Vector2>> { Square(0, 0, 10) }, 1, 0.01f);
        Assert.Single(grown);
        Assert.Equal(144f, Area(grown[0]), 1);
        Assert.Equal(-1f, grown[0].Min(p => p.x), 2);
    }

    [Fact]
    public void DifferenceLeavesAHoleAndIntersectionPathKeepsTheLineInside()
    {
        // The small square is cut out of the large one. The outer ring and the hole come back as
        // two rings whose signed areas sum to 100 - 4 = 96, which holds only if the hole winds
        // opposite to the outer ring.
        var cut = ClipperHelper.Difference(new List<List<Vector2>> { Square(4, 4, 2) }, new List<List<Vector2>> { Square(0, 0, 10) }, 0.01f);
        Assert.Equal(2, cut.Count);
        Assert.Equal(96f, cut.Sum(Area), 1);

        var line = new List<Vector2> { new Vector2(-5, 5), new Vector2(15, 5) };
        // The segment from x -5 to x 15 at y 5 is clipped to the square, leaving one piece from x
        // 0 to x 10. The ends are sorted because the piece's direction is not checked.
        var piece = HelperCli.IntersectionPath(new List<List<Vector2>> { line }, new List<List<Vector2>> { Square(0, 0, 10) });
        Assert.Single(piece);
        Assert.Equal(new[] { 0f, 10f }, piece[0].Select(p => p.x).OrderBy(x => x).ToArray());
    }

    [Fact]
    public void TrianglesCoverTheFloorAroundAHoleWithReversedWinding()
    {
        List<Vector2> points = null;
        List<int> ts = null;
        HelperP2T.GetTrianglesNew(Square(0, 0, 10), new List<List<Vector2>> { Square(4, 4, 2) }, ref points, ref ts);
        // Both lists come back through ref, and there is one point per triangle corner, so
        // triangles share no vertices.
        Assert.Equal(points.Count, ts.Count);
        float area = 0;
        for (int i = 0; i < ts.Count; i += 3)
            area += Area(new List<Vector2> { points[ts[i]], points[ts[i + 1]], points[ts[i + 2]] });
        // Triangle areas sum to 100 - 4 = 96 with a negative sign, so every triangle winds
        // clockwise, opposite to the input squares.
        Assert.Equal(-96f, area, 1);
    }

    // Group codes of a binary DXF, values typed by the ranges of the DXF reference.
    static List<(int code, object value)> ReadBinaryDxf(byte[] bytes)
    {
        const string sentinel = "AutoCAD Binary DXF\r\n\u001a\0";
        // The file must open with this fixed header, and the groups begin right after it.
        Assert.Equal(sentinel, Encoding.ASCII.GetString(bytes, 0, sentinel.Length));
        var r = new BinaryReader(new MemoryStream(bytes, sentinel.Length, bytes.Length - sentinel.Length));
        var groups = new List<(int, object)>();
        // Tests whether c falls in any of the inclusive low/high pairs listed.
        bool In(int c, params int[] ranges) => Enumerable.Range(0, ranges.Length / 2).Any(i => c >= ranges[2 * i] && c <= ranges[2 * i + 1]);
        while (r.BaseStream.Position < r.BaseStream.Length)
        {
            // Each group is a 16-bit code followed by a value whose width follows from the code's
            // range.
            int c = r.ReadInt16();
            object v;
            if (In(c, 10, 59, 110, 149, 210, 239, 460, 469, 1010, 1059)) v = r.ReadDouble();
            else if (In(c, 60, 79, 170, 179, 270, 289, 370, 389, 400, 409, 1060, 1070)) v = (int)r.ReadInt16();
            else if (In(c, 90, 99, 420, 429, 440, 459, 1071, 1071)) v = r.ReadInt32();
            else if (In(c, 160, 169)) v = r.ReadInt64();
            else if (In(c, 290, 299)) v = r.ReadByte();
            else
            {
                var s = new List<byte>();
                // A string ends at its first zero byte, which is read but not kept.
                for (byte b = r.ReadByte(); b != 0; b = r.ReadByte()) s.Add(b);
                v = Encoding.UTF8.GetString(s.ToArray());
            }
            groups.Add((c, v));
        }
        return groups;
    }

    // The records (a 0 group and those after it) of the given type.
    static List<List<(int code, object value)>> Records(List<(int code, object value)> g, string type)
    {
        var res = new List<List<(int, object)>>();
        for (int i = 0; i < g.Count; i++)
            if (g[i].code == 0 && (string)g[i].value == type)
                res.Add(g.Skip(i).TakeWhile((x, k) => k == 0 || x.code != 0).ToList());
        return res;
    }

    [Fact]
    public void DrawingOfTheWriterReadsBackAsBinaryDxf()
    {
        var writer = new DXFWriter();
        writer.AddLayer("墙体", Color.green);
        writer.WriteLines(Square(0, 0, 1000), true, "墙体");
        writer.WriteText("柜体", new Vector2(10, 20), 30, "墙体");
        writer.WriteLineDimension(new Vector2(0, 0), new Vector2(1000, 0), 0, 20, 30, "墙体");
        var g = ReadBinaryDxf(writer.GetBinary());

        // The group right after the $ACADVER name holds the version string.
        Assert.Equal("AC1021", g[g.FindIndex(x => "$ACADVER".Equals(x.value)) + 1].value);
        var layer = Records(g, "LAYER").Single(l => l.Contains((2, "墙体")));
        // The layer is expected to carry colour index 3 for Color.green.
        Assert.Contains((62, (object)3), layer);
        var poly = Records(g, "LWPOLYLINE").Single();
        Assert.Contains((8, (object)"墙体"), poly);
        // Flag 70 = 1 marks the polyline closed, matching the true passed to WriteLines.
        Assert.Contains((70, (object)1), poly);
        // Each vertex's x is a group 10, so the four corners give 0, 1000, 1000, 0.
        Assert.Equal(new[] { 0.0, 1000, 1000, 0 }, poly.Where(x => x.code == 10).Select(x => (double)x.value));
        Assert.Contains((1, (object)"柜体"), Records(g, "TEXT").Single());
        var dim = Records(g, "DIMENSION").Single();
        // Group 42 holds the measured length: 1000 for the segment from (0, 0) to (1000, 0).
        Assert.Contains((42, (object)1000.0), dim);
        string block = (string)dim.First(x => x.code == 2).value;
        // The dimension's graphics live in a block named by the dimension's group 2. The block's
        // own name is the single 2 group that follows an AcDbBlockBegin marker.
        int start = Enumerable.Range(1, g.Count - 1).Single(i => g[i].Equals((2, (object)block)) && g[i - 1].Equals((100, (object)"AcDbBlockBegin")));
        var blockGroups = g.Skip(start).TakeWhile(x => !"ENDBLK".Equals(x.value)).ToList();
        Assert.Contains((1, (object)"1000"), blockGroups);
        Assert.True(Records(blockGroups, "LINE").Count >= 3);
    }
}
