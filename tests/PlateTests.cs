using System.Collections.Generic;
using System.IO;
using System.Linq;
using Data.Common;
using Data.Plate;
using netDxf;
using netDxf.Entities;
using UnityEngine;
using Xunit;
using Vector2 = UnityEngine.Vector2;

public class PlateTests
{
    // The home page opens the editor on a 2000 x 1000 x 20 plate.
    static PlateInfo Info(CPlate data)
    {
        var info = new PlateInfo(data);
        info.Init();
        return info;
    }

    // The opening the line tool (PlateController2D.OnDrawLineUpOne) leaves: its points, straight
    // lines between them and its box on the plate, then added to the plate.
    static Plate.Hole Draw(PlateInfo info, params Vector2[] ps)
    {
        var d = new CHole();
        for (int i = 0; i < ps.Length; i++)
        {
            d.ps.Add(new CPlatePoint2(i, Mathf.RoundToInt(ps[i].x), Mathf.RoundToInt(ps[i].y), null));
            d.ls.Add(new CPolygonLine(new List<DParameterInt> { new DParameterInt("t", 1), new DParameterInt("s", i), new DParameterInt("e", (i + 1) % ps.Length) }));
        }
        float x0 = ps.Min(p => p.x), x1 = ps.Max(p => p.x), y0 = ps.Min(p => p.y), y1 = ps.Max(p => p.y);
        float xs = (x0 + x1) / 2 / info.data.length, ys = (y0 + y1) / 2 / info.data.width;
        d.pars = new List<DParameterFloat>
        {
            new DParameterFloat("xs", xs), new DParameterFloat("xe", xs), new DParameterFloat("ys", ys), new DParameterFloat("ye", ys),
            new DParameterFloat("dx", 0), new DParameterFloat("dy", 0), new DParameterFloat("le", x1 - x0), new DParameterFloat("wi", y1 - y0),
            new DParameterFloat("ax", 0.5f), new DParameterFloat("ay", 0.5f),
        };
        var h = new Plate.Hole(info, info.data, d);
        h.MovePlateHole(Vector2.zero);
        info.AddHole(d);
        info.Init();
        return info.holes.Single(x => x.data == d);
    }

    static Vector2[] Square(float x, float y, float size) =>
        new[] { new Vector2(x, y), new Vector2(x + size, y), new Vector2(x + size, y + size), new Vector2(x, y + size) };

    static List<Vector2> Sorted(IEnumerable<Vector2> ps) => ps.OrderBy(p => Mathf.Round(p.x)).ThenBy(p => Mathf.Round(p.y)).ToList();

    [Fact]
    public void PlateWithCutCornerAndHoleIsSavedAsDxf()
    {
        if (UIMgr.Instance == null) new GameObject("UIMgr").AddComponent<UIMgr>();
        if (SDKCall.instance == null) new GameObject("SDKCall").AddComponent<SDKCall>();
        if (MultilingualManage.Instance == null) new GameObject("MultilingualManage").AddComponent<MultilingualManage>();
        // The start downloads the frame template; here one without the frame block.
        string template = CommFun.CommFuns.GetFileLoadOutPath("SystemConfig/DXFTemplate.dxf");
        Directory.CreateDirectory(Path.GetDirectoryName(template));
        new DXFWriter().Save(template);

        var info = Info(new CPlate { length = 2000, width = 1000, thickness = 20 });
        Assert.True(info.cham_leftdown.SetChamType(ChamferingType.cut, 5));
        Draw(info, Square(500, 300, 200));
        Plate.PlateDXF.SaveCAD(SDKCall.instance, info);
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (!File.Exists(ClientFrame.NativeManager.windowsSavePath) && clock.Elapsed.TotalSeconds < 5) PlayerLoop.RunFrame();

        var doc = DxfDocument.Load(ClientFrame.NativeManager.windowsSavePath);
        var polys = doc.Entities.OfType<LwPolyline>().Where(p => p.Layer.Name == "柜体").ToList();
        Assert.Equal(new[] { 4, 5 }, polys.Select(p => p.Vertexes.Count).OrderBy(n => n));
        var outline = polys.Single(p => p.Vertexes.Count == 5).Vertexes.Select(v => new Vector2(Mathf.Round((float)v.Position.X), Mathf.Round((float)v.Position.Y))).ToList();
        var hole = polys.Single(p => p.Vertexes.Count == 4).Vertexes.Select(v => new Vector2(Mathf.Round((float)v.Position.X), Mathf.Round((float)v.Position.Y))).ToList();
        Vector2 origin = new Vector2(outline.Min(p => p.x), outline.Min(p => p.y));
        Assert.Equal(new Vector2(2000, 1000), new Vector2(outline.Max(p => p.x), outline.Max(p => p.y)) - origin);
        Assert.DoesNotContain(origin, outline);
        Assert.Equal(Sorted(Square(500, 300, 200)), Sorted(hole.Select(p => p - origin)));
    }

    // The corner tools (PlateController2D.ChangeChooseObjChamferingType, ...CutPL, ...CutNL) on the
    // right-up corner: the outline goes round the corner through the two cut points.
    [Fact]
    public void CutChamferTakesTheCornerAtItsTwoLengths()
    {
        var info = Info(new CPlate { length = 2000, width = 1000, thickness = 20 });
        Assert.True(info.cham_rightup.SetChamType(ChamferingType.cut, 5));
        info.cham_rightup.SetCutPL(100);
        info.cham_rightup.SetCutNL(50);
        info.Init();

        var outline = info.outs_up.Single().Select(p => new Vector2(Mathf.Round(p.x), Mathf.Round(p.y))).ToList();
        Assert.Equal(5, outline.Count);
        Assert.DoesNotContain(new Vector2(2000, 1000), outline);
        // The first length runs down the right side, the second along the top.
        Assert.Contains(new Vector2(2000, 900), outline);
        Assert.Contains(new Vector2(1950, 1000), outline);
    }

    // The line tool's arc (PlateController2D.FunActionOnChangeLineType, then the node dragged):
    // the bottom side of an opening bends through its node, every point on one circle.
    [Fact]
    public void ArcLineRunsThroughItsNodeOnOneCircle()
    {
        var info = Info(new CPlate { length = 2000, width = 1000, thickness = 20 });
        var hole = Draw(info, Square(500, 300, 200));
        hole.lines.Single(l => l.start.point_last.y == 300 && l.end.point_last.y == 300).ChangeLineType(EnumLineType.lineopen_arc);
        info.Init();
        info.holes[0].lines.Single(l => l.linetype == EnumLineType.lineopen_arc).MoveArcNode(new Vector2(600, 250));
        info.Init();

        var arc = info.holes_up.Single().Where(p => p.y < 299).ToList();
        Assert.True(arc.Count > 3);
        Assert.Contains(arc, p => Mathf.Abs(p.y - 250) < 1);
        // Through (500, 300), (600, 250) and (700, 300): centre (600, 375), radius 125.
        Assert.All(arc, p => Assert.Equal(125f, Vector2.Distance(p, new Vector2(600, 375)), 0));
    }

    // An opening drawn near the plate's top-left corner is anchored there by its own top-left
    // corner (Plate.Hole.MovePlateHole): made taller in its panel, it grows down, its top edge kept.
    [Fact]
    public void AnOpeningNearACornerKeepsItsEdgeOnThatCornerWhenResized()
    {
        var info = Info(new CPlate { length = 2000, width = 1000, thickness = 20 });
        Draw(info, Square(250, 800, 100)).SetPlateHoleWidth(200);
        info.Init();

        var p = info.holes_up.Single();
        Assert.Equal(new Rect(250, 700, 100, 200), Round(new Rect(p.Min(v => v.x), p.Min(v => v.y), p.Max(v => v.x) - p.Min(v => v.x), p.Max(v => v.y) - p.Min(v => v.y))));
    }

    // An opening inside the plate stays a hole; one drawn against its edge notches the outline.
    [Fact]
    public void OpeningInsideIsAHoleAndOneOnTheEdgeNotchesTheOutline()
    {
        var info = Info(new CPlate { length = 2000, width = 1000, thickness = 20 });
        Draw(info, Square(500, 300, 200));
        Draw(info, Square(0, 400, 100));

        Assert.Equal(4, info.holes_up.Single().Count);
        Assert.All(info.holes_up.Single(), p => Assert.InRange(p.x, 500, 700));
        var outline = info.outs_up.Single().Select(p => new Vector2(Mathf.Round(p.x), Mathf.Round(p.y))).ToList();
        Assert.Equal(8, outline.Count);
        Assert.Contains(new Vector2(100, 400), outline);
        Assert.Contains(new Vector2(100, 500), outline);
    }

    // A row of three copies (PlateController2D.FunActionRectArray), the middle one hidden and the
    // last one turned (PlateHoleZhenLieItem2D), broken up (CtrlZhenLieDaSan): each shown copy
    // becomes an opening of its own, in its place and turn.
    [Fact]
    public void BrokenUpArrayLeavesEachShownCopyInItsPlace()
    {
        var info = Info(new CPlate { length = 2000, width = 1000, thickness = 20 });
        Draw(info, new Vector2(500, 350), new Vector2(700, 350), new Vector2(700, 450), new Vector2(500, 450));
        info.holes[0].SetRectArray(0, 3, 1, 100, 100);
        info.Init();
        info.holes[0].zhenlie.items[1].SetHide(true);
        info.holes[0].zhenlie.items[2].Angel(90);
        info.Init();
        info.holes[0].BreakUpZhenLie();
        info.Init();

        Assert.Equal(2, info.data.holes.Count);
        Assert.All(info.holes, h => Assert.False(h.CheckHaveZhenLie()));
        var boxes = info.holes_up.Select(p => new Rect(p.Min(v => v.x), p.Min(v => v.y), p.Max(v => v.x) - p.Min(v => v.x), p.Max(v => v.y) - p.Min(v => v.y)))
            .OrderBy(r => r.x).ToList();
        Assert.Equal(new Rect(500, 350, 200, 100), Round(boxes[0]));
        Assert.Equal(new Rect(1150, 300, 100, 200), Round(boxes[1]));
    }

    static Rect Round(Rect r) => new Rect(Mathf.Round(r.x), Mathf.Round(r.y), Mathf.Round(r.width), Mathf.Round(r.height));
}

