using System.Collections.Generic;
using Data.Common;
using Data.House.Client;
using UnityEngine;
using Xunit;
using static HelperClass.Curved;

/// <summary>
/// The strip (PX) line types as CPlane copies them and templates stretch them, and CurvedData
/// as the curved walls, their doors and the 2D wall drawing bend straight runs with it.
/// </summary>
public class CurveTests
{
    static CPlane PlaneWithCornerStrip()
    {
        var plane = new CPlane();
        plane.AddPXOpenLines(new List<List<LineOpen>>() { new List<LineOpen>() {
            LineOpen.Get(EnumLineType.straight, new Vector2(0, 0), new Vector2(100, 0)), null,
            LineOpen.Get(EnumLineType.straight, new Vector2(100, 0), new Vector2(100, 100)) } });
        plane.pxs[0].ol.ls[0].ChangeChamferingTypeCut(new Vector2(100, 0), ChamferingType.arc);
        return plane;
    }

    [Fact]
    public void PXStripCopyMovesItsLinesWithTheirJoinChamferInWholeMillimetres()
    {
        var plane = PlaneWithCornerStrip();
        var g = plane.pxs[0].ol.ls[0];
        Assert.Equal(2, g.ls.Count);

        var copy = plane.Copy(plane.pxs[0], new Vector2(10.4f, 20.6f)).ol.ls[0];
        Assert.Equal(new Vector2(110, 21), copy.ls[0].GetEnd().ToVector2());
        Assert.Equal(new Vector2(110, 121), copy.ls[1].GetEnd().ToVector2());
        Assert.True(copy.CheckIsArc(new Vector2(110, 21)));
        Assert.Equal(new Vector2(100, 0), g.ls[1].GetStart().ToVector2());
        Assert.True(g.CheckIsArc(new Vector2(100, 0)));

        // A closed strip moves its shape's centre.
        plane.AddPXCloseLine(LineClose.Get(EnumLineType.lineclose_rect, LineCloseRect.CconversionParameterString(new Vector2(50, 50), 0, 100, 60, 0, 4)));
        var cl = plane.Copy(plane.pxs[plane.pxs.Count - 1], new Vector2(10, 20)).cl.l;
        Assert.Equal(new Vector2(60, 70), LineClose.Get((EnumLineType)cl.type, cl.par_string).center);
    }

    [Fact]
    public void PXStripFollowsATemplateStretchedOrSwitchedWithItsJoinChamfer()
    {
        // Stretched: a 100 x 100 template laid into x 200..400.
        var plane = PlaneWithCornerStrip();
        var square = new List<Vector2>() { new Vector2(0, 0), new Vector2(100, 0), new Vector2(100, 100), new Vector2(0, 100) };
        var wide = new List<Vector2>() { new Vector2(200, 0), new Vector2(400, 0), new Vector2(400, 100), new Vector2(200, 100) };
        var g = CustomCombination.Data.AdaptSize(plane.pxs, wide, square)[0].ol.ls[0];
        Assert.Equal(new Vector2(200, 0), g.ls[0].GetStart().ToVector2());
        Assert.Equal(new Vector2(400, 100), g.ls[1].GetEnd().ToVector2());
        Assert.True(g.CheckIsArc(new Vector2(400, 0)));

        // Switched: the same template turned into a 200 x 100 box.
        plane = PlaneWithCornerStrip();
        plane.DoTransformData(0, 100, 0, 100, 0, 200, 0, 100, false);
        g = plane.pxs[0].ol.ls[0];
        Assert.Equal(new Vector2(200, 0), g.ls[1].GetStart().ToVector2());
        Assert.True(g.CheckIsArc(new Vector2(200, 0)));
    }

    static float DistanceToPath(Vector2 p, List<Vector2> path)
    {
        float best = float.MaxValue;
        for (int i = 0; i < path.Count - 1; i++)
        {
            Vector2 d = path[i + 1] - path[i];
            float t = Mathf.Clamp01(Vector2.Dot(p - path[i], d) / d.sqrMagnitude);
            best = Mathf.Min(best, Vector2.Distance(p, path[i] + d * t));
        }
        return best;
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 0.001f, $"expected {expected}, got {actual}");
    }

    [Fact]
    public void CurvedWallLaysItsStraightPanelAlongTheCentreLineByLength()
    {
        // A wall's centre line in metres at layer height 3 m, as NewWallPlaneMng gives it; the
        // panel runs straight from old_start_m to old_end_m, which is as long as the path.
        float s = Mathf.Sqrt(2);
        var cd = new CurvedData(new List<Vector2>() { new Vector2(0, 0), new Vector2(1, 1), new Vector2(2, 0) }, 3f, 0.04f);
        Near(new Vector3(0, 3, 0), cd.old_start_m);
        Near(new Vector3(2 * s, 3, 0), cd.old_end_m);

        Near(new Vector3(0, 3, 0), cd.CurvedPoint(cd.old_start_m));
        Near(new Vector3(1, 3, 1), cd.CurvedPoint(new Vector3(s, 3, 0)));
        Near(new Vector3(2, 3, 0), cd.CurvedPoint(cd.old_end_m));
        Near(new Vector3(2, 3, 0), cd.CurvedPoint(new Vector3(3 * s, 3, 0)));
        // Across the panel (its forward side) goes along the path's normal there; up stays up.
        Near(new Vector3(0.5f - 0.1f / s, 3.5f, 0.5f + 0.1f / s), cd.CurvedPoint(new Vector3(s / 2, 3.5f, 0.1f)));
        Near(new Vector3(1.5f + 0.1f / s, 3, 0.5f + 0.1f / s), cd.CurvedPoint(new Vector3(1.5f * s, 3, 0.1f)));
    }

    // A panel corner that lies before the start of the wall's centre line, as a mitred joint puts
    // it, stays at the start like one past the end, and is not folded forward onto the curve.
    [Fact]
    public void CurvedWallKeepsAPanelCornerBeforeItsStartAtTheStart()
    {
        var cd = new CurvedData(new List<Vector2>() { new Vector2(0, 0), new Vector2(1, 1), new Vector2(2, 0) }, 3f, 0.04f);
        Near(new Vector3(0, 3, 0), cd.CurvedPoint(new Vector3(-0.1f, 3, 0)));
    }

    [Fact]
    public void CurvedLineAndFillIn2DAreSplitAndLieOnThePath()
    {
        // As the 2D wall drawing bends its door marks: height 0, points in metres; a split
        // spacing past 0.5 m is held at 0.5 m.
        var path = new List<Vector2>() { new Vector2(5, 5), new Vector2(5, 7), new Vector2(7, 9) };
        var cd = new CurvedData(path, 0, 2f);
        Assert.Equal(0.5f, cd.check_jd_m);
        Vector2 start = cd.old_start_m.Vector3ToVector2UpDown(), end = cd.old_end_m.Vector3ToVector2UpDown();

        var line = new List<Vector2>() { start, end };
        cd.CurvedLine(ref line);
        Assert.True(line.Count > 9);
        Assert.True(Vector2.Distance(new Vector2(7, 9), line[line.Count - 1]) < 0.001f);
        foreach (var p in line) Assert.True(DistanceToPath(p, path) < 0.001f, p.ToString());

        Vector2 across = GeometryHelper.Rotate((end - start).normalized, 90) * 0.1f;
        var vs = new List<Vector2>() { start - across, end - across, end + across, start + across };
        var ts = new List<int>() { 0, 1, 2, 0, 2, 3 };
        cd.CurvedFill(ref vs, ref ts);
        Assert.True(vs.Count > 4 && ts.Count % 3 == 0);
        foreach (var p in vs) Assert.True(DistanceToPath(p, path) < 0.101f, p.ToString());
    }

    [Fact]
    public void DoorArchDataRaisesTheMiddleOfTheDoorTop()
    {
        // As NewDoorWindowGongXingMeshUp builds it: a 1 m wide door top at 2 m with a 0.2 m rise,
        // the arc drawn in millimetres from (0,0) to (0,width) and scaled to metres.
        Vector3 start = new Vector3(0, 2, 0), end = new Vector3(1, 2, 0);
        var arc = LineOpen.Get(EnumLineType.lineopen_arc, Vector2.zero, new Vector2(0, 1000), "nx=-200,ny=500").GetPaths();
        for (int i = 0; i < arc.Count; i++) arc[i] /= 1000;
        var cd = new CurvedData(-Vector3.up, Vector3.right, Vector3.Cross(Vector3.right, Vector3.up).normalized, start, end, arc, 0.04f);

        Near(start, cd.CurvedPoint(start));
        Near(end, cd.CurvedPoint(end));
        Near(new Vector3(0.5f, 2.2f, 0), cd.CurvedPoint(new Vector3(0.5f, 2, 0)));
    }

    // A star strip flipped upside down (mirror 1) and turned a quarter, about its centre as the
    // strip's own turn does and about a point as the plane's data does, is the flipped star turned.
    [Fact]
    public void AFlippedStarStripTurnedIsTheFlippedStarTurned()
    {
        string flipped = LineCloseWJX.CconversionParameterString(new Vector2(0, 0), 0, 100, 100, 1, 5, 20);
        List<Vector2> Outline(string par) => LineClose.Get(EnumLineType.lineclose_wjx, par).GetPaths();
        void Turned(List<Vector2> before, List<Vector2> after)
        {
            Assert.Equal(before.Count, after.Count);
            foreach (var p in before)
            {
                Vector2 q = GeometryHelper.Rotate(p, 90);
                Assert.Contains(after, a => Vector2.Distance(a, q) < 1);
            }
        }

        LineClose star = LineClose.Get(EnumLineType.lineclose_wjx, flipped);
        star.Rotate(90);
        Turned(Outline(flipped), Outline(star.par_str));
        DCloseLine data = DCloseLine.Create((int)EnumLineType.lineclose_wjx, flipped);
        data.Rotate(Vector2.zero, 90);
        Turned(Outline(flipped), Outline(data.par_string));
    }
}
