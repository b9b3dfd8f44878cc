using System.Collections.Generic;
using System.Linq;
using Data.Common;
using Data.House.Client;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using Xunit;

// The surface job: a ceiling outline opened in the plane editor as the house editor opens it, cut
// into areas by the cut tools, and the areas the user gets with their outlines, sizes and meshes,
// filled with a material; then the rules that the cuts and the fill rest on.
public class PlaneTests : System.IDisposable
{
    static readonly List<Vector2> Room = new List<Vector2> { new Vector2(0, 0), new Vector2(2000, 0), new Vector2(2000, 1000), new Vector2(0, 1000) };

    [Fact]
    public void CeilingOffsetCutGivesAreasAGroovedCutLineAndAFilledMaterialSpanningTheCeiling()
    {
        var plane = new CPlane();
        PlaneEditorControlCeilingMng editor = Open(plane);
        NewPlaneMeshKit kit = editor.mngs[0];
        // The offset cut tool's lines: the outline moved in by its default 150 mm, handed to the
        // manager as the 2D editor submits them.
        editor.MngAddCutLine(BLL.Plane.Cut.GetLinesByCutOffset(Room, 150));

        Assert.Equal(2, plane.customs.Count);
        PlayerLoop.RunFrame();
        // The 2D editor lists the areas by size, m²: the whole surface, now covered, the 150 mm
        // border strip (2 - 1.19) and the inner area (1.7 x 0.7).
        Assert.Equal(new[] { 0, 0.81, 1.19 }, ((PlaneEditorControl2D)editor.contrl2d).zdy_areas.Select(a => System.Math.Round(a.area, 3)));
        List<NewCustomCutLinePlaneMesh> areas = kit.GetZdyCut();
        NewCustomCutLinePlaneMesh inner = areas.Single(a => a.GetTemplateMinX() == 150);
        Assert.Equal(new Rect(150, 150, 1700, 700), Bounds(inner.GetTemplateOuts2()));
        // The mesh hangs at the ceiling's 2.8 m and takes the default 1000 mm tile: 1.7 tiles across.
        Mesh mesh = inner.GetComponent<MeshFilter>().sharedMesh;
        Assert.All(mesh.vertices, v => Assert.Equal(2.8f, v.y, 3));
        Assert.Equal(1.7f, mesh.uv.Max(u => u.x) - mesh.uv.Min(u => u.x), 3);

        // A groove laid on the inner area's lower cut line, as picked in the 2D editor: swept along
        // the line's 1.7 m, 14 mm wide and 5 mm deep into the ceiling.
        List<GLDraw.GLDrawObj2D> line = ((PlaneEditorControl2D)editor.contrl2d).zdy_lines.Where(l => l.GetLineOpen().start.y == 150 && l.GetLineOpen().end.y == 150).ToList<GLDraw.GLDrawObj2D>();
        editor.FunActionCmd_Common_ChangeGTType(line, (int)EdgeBarProfileType.e_default);
        Vector3[] groove = kit.GetComponentsInChildren<NewEdgeBarMesh>(true).Single().GetComponent<MeshFilter>().sharedMesh.vertices;
        Assert.Equal(new Rect(0.15f, 0.143f, 1.7f, 0.014f), Bounds(groove.Select(v => new Vector2(v.x, v.z)).ToList()));
        Assert.Equal((2.8f, 2.805f), (groove.Min(v => v.y), groove.Max(v => v.y)));

        // A material laid on both areas and filled: one tile stretched over the whole ceiling (the
        // inner area now ends 7 mm above its grooved edge).
        foreach (NewCustomCutLinePlaneMesh a in areas) a.GetDataRef<CSingeMesh>().SetProduct(7, "oak");
        editor.FunActionCmd_FillUV(new Dictionary<NewPlaneMeshKit, List<NewCustomPlaneMesh>> { { kit, areas.Cast<NewCustomPlaneMesh>().ToList() } });
        mesh = inner.GetComponent<MeshFilter>().sharedMesh;
        Assert.Equal(new Rect(0.075f, 0.157f, 0.85f, 0.693f), Bounds(mesh.uv.ToList()));
        Close(editor);
    }

    [Fact]
    public void HorizontalCutSplitsTheCeilingInTwoAndACutBesideItLeavesItWhole()
    {
        var plane = new CPlane();
        PlaneEditorControlCeilingMng editor = Open(plane);
        Vector2 left = Vector2.zero, right = Vector2.zero;
        // From a point right of the room both crossings lie on its left: no cut.
        Assert.False(BLL.Plane.Cut.GetLinesByCutHorizontal(Room, new Vector2(2500, 400), ref left, ref right));
        editor.MngAddCutLine(new List<LineOpen> { LineOpen.Get(EnumLineType.straight, new Vector2(2500, 400), new Vector2(3000, 400)) });
        Assert.Empty(plane.customs);

        Assert.True(BLL.Plane.Cut.GetLinesByCutHorizontal(Room, new Vector2(700, 400), ref left, ref right));
        Assert.Equal((new Vector2(0, 400), new Vector2(2000, 400)), (left, right));
        editor.MngAddCutLine(new List<LineOpen> { LineOpen.Get(EnumLineType.straight, left, right) });
        Assert.Equal(new[] { new Rect(0, 0, 2000, 400), new Rect(0, 400, 2000, 600) },
            editor.mngs[0].GetZdyCut().Select(a => Bounds(a.GetTemplateOuts2())).OrderBy(r => r.y));
        Close(editor);
    }

    // A ceiling preset of one plain layer, stored with no moulding ("round"), applied to the room as
    // the house editor applies it: the outline moved in by 150 mm becomes one area, framed by its
    // four cut lines.
    [Fact]
    public void OnePlainLayerPresetGivesAnInsetAreaFramedByItsCutLines()
    {
        var preset = ZalreRen.JsonHelper.ConvertClass<CustomCombination.Rules.CustomCombinationDataOffset>("{\"belong_type\":3,\"offsetitem\":[{\"offset\":-150,\"type\":1}]}");
        var plane = new CPlane();
        Assert.True(CustomCombination.Rules.Apply(plane, preset, Room));
        CPlaneCustomCutArea area = Assert.Single(plane.customs);
        List<DOpenLine> lines = area.lines.Select(l => plane.ls.Single(c => c.cut_line_id == l.line_id).line).ToList();
        Assert.Equal(4, lines.Count);
        Assert.Equal(new Rect(150, 150, 1700, 700), Bounds(lines.SelectMany(l => new[] { l.start.ToVector2(), l.end.ToVector2() }).ToList()));
    }

    // The old surface kit over the offset-cut ceiling, as the custom-wall editor builds it: the inner
    // area refuses a model of a component that no catalogue has and keeps the model it holds, whose
    // texture takes the new id that a save's upload gives it.
    [Fact]
    public void AnAreaKeepsItsModelWhenAnUnknownComponentIsAskedAndItsTextureTakesANewId()
    {
        var plane = new CPlane();
        PlaneEditorControlCeilingMng editor = Open(plane);
        editor.MngAddCutLine(BLL.Plane.Cut.GetLinesByCutOffset(Room, 150));
        var info = new PlaneUpDownInfo(plane, (HouseInfoBase)null, PlaneType.other, Room, 0, Vector3.up, new Dictionary<object, List<Hole>>());
        info.Init();
        PlaneMeshKitUpDown kit = new GameObject("kit").AddComponent<PlaneMeshKitUpDown>();
        kit.SetData(info, null);
        kit.Init();
        CustomCutLinePlaneMesh inner = kit.zdys_cut.Single(a => a.info.CheckCanCreateModel());
        var model = new CMeshModel(new ModelClass.ComponentModel { componentID = "5", textureIDs = { 7 } });
        inner.database.GetCreateCMeshBusiness().coms = new List<CMeshModel> { model };

        Assert.False(inner.ChangeMeshModel(999));
        Assert.Same(model, Assert.Single(inner.database.mb.coms));
        plane.ReplaceID(7, 70);
        Assert.Equal(new List<long> { 70 }, model.com.textureIDs);
        Object.DestroyImmediate(kit.gameObject);
        Close(editor);
    }

    // The custom-wall editor frames a hole with vertical cuts through its corners: other holes stop
    // such a cut, the framed hole does not.
    [Fact]
    public void VerticalCutStopsAtOtherHolesButPassesTheFramedOne()
    {
        var door = new List<Vector2> { new Vector2(500, 0), new Vector2(900, 0), new Vector2(900, 800), new Vector2(500, 800) };
        var holes = new List<List<Vector2>> { door };
        Vector2 up = Vector2.zero, down = Vector2.zero;
        Assert.True(BLL.Plane.Cut.GetLinesByCutVertical(Room, new Vector2(700, 900), ref up, ref down, holes));
        Assert.Equal((new Vector2(700, 1000), new Vector2(700, 800)), (up, down));
        Assert.True(BLL.Plane.Cut.GetLinesByCutVertical(Room, new Vector2(500, 0), ref up, ref down, holes, door.ToList()));
        Assert.Equal((new Vector2(500, 1000), new Vector2(500, 0)), (up, down));
    }

    // The fill of the old surface kit: one mapping over all the surfaces, whatever the tile size.
    [Fact]
    public void FillUVSpansOneTileOverTheBoundsOfAllTheSurfaces()
    {
        var datas = new List<CSingeMesh> { new CSingeMesh(), new CSingeMesh() };
        BLL.Plane.FillUVInfo(datas, new List<Vector2> { new Vector2(-200, 100), new Vector2(1800, 700) }, 600, 300);
        List<Vector2> uv = PlaneHelper.Plane.GetUV(new List<Vector2> { new Vector2(-200, 100), new Vector2(1800, 700) }, 600, 300,
            datas[1].GetZoomU(), datas[1].GetZoomV(), 0, datas[1].GetStartU(), datas[1].GetStartV());
        Assert.Equal(new Rect(0, 0, 1, 1), Bounds(uv));
    }

    // The spaced and the staggered two-tile layouts lay their 500 mm tiles one 4 mm joint apart
    // across as they do up: over a 1008 mm square the tiles start half a joint in, at 2 and 506 mm
    // each way.
    [Fact]
    public void TwoTileLayoutsLayTheirTilesOneJointApartAcrossAndUp()
    {
        var square = new List<Vector2> { new Vector2(0, 0), new Vector2(0, 1008), new Vector2(1008, 1008), new Vector2(1008, 0) };
        foreach (JigsawType type in new[] { JigsawType.two_product_jiange, JigsawType.two_product_jiaocuo })
        {
            List<JigsawBase.Brick> bricks = JigsawBase.Get(type, "").GetJigsawBricks(new List<List<Vector2>> { square }, new List<List<Vector2>>(), Vector2.zero, 0).bricks;
            Assert.Equal(4, bricks.Count);
            Assert.Equal(new[] { 2f, 506f }, bricks.Select(b => Round(b.old_list.Min(p => p.x))).Distinct().OrderBy(x => x));
            Assert.Equal(new[] { 2f, 506f }, bricks.Select(b => Round(b.old_list.Min(p => p.y))).Distinct().OrderBy(y => y));
        }
    }

    // A tile's size handed to one product of a four-tile layout, as a tile dropped on it with its
    // own size does: the parallel layout's second product, in the first row, takes the width of
    // that row (w1); the ladder's first product, 2 x l1 long, taking 1200 mm sets l1 to 600.
    [Fact]
    public void ASizeHandedToOneProductOfAFourTileLayoutSizesThatProduct()
    {
        JigsawBase parallel = JigsawBase.Get(JigsawType.Four_product_PingXing_A, "");
        Assert.True(parallel.SetJigsawWidth(1, 300));
        Assert.Equal((300, 50), (parallel.GetParamerters()[JigsawBase.key_product_width1], parallel.GetParamerters()[JigsawBase.key_product_width2]));
        JigsawBase ladder = JigsawBase.Get(JigsawType.Four_product_TiZi_B, "");
        Assert.True(ladder.SetJigsawLength(0, 1200));
        Assert.Equal(600, ladder.GetParamerters()[JigsawBase.key_product_length1]);
    }

    // The App this test made, with the managers its Awake adds: removed after the test.
    GameObject m_App;

    public void Dispose()
    {
        if (m_App != null) Object.DestroyImmediate(m_App);
    }

    PlaneEditorControlCeilingMng Open(CPlane plane)
    {
        // The first scene's objects, started for a frame; App's Start, which runs the stages to Login,
        // is kept off.
        if (ModelViewer.ActivateModelViewer == null) Host.LoadFirstScene();
        else if (App.Instance == null) new GameObject("App").AddComponent<App>();
        m_App = App.Instance.gameObject;
        App.Instance.enabled = false;
        PlayerLoop.RunFrame();
        // The editor view's camera with its post effects, its lights, and the label layer.
        GameObject camera = new GameObject("Camera23");
        camera.AddComponent<Camera>();
        camera.AddComponent<PostProcessLayer>();
        camera.AddComponent<PostProcessVolume>();
        Transform labels = new GameObject("Labels").transform;
        new GameObject("Text", typeof(RectTransform)).AddComponent<UnityEngine.UI.Text>().transform.SetParent(labels);
        PlaneEditorControlCeilingMng editor = PlaneEditorControlCeilingMng.CreateControl(camera, camera.AddComponent<Light>(), new GameObject("Light3DMY").AddComponent<Light>(),
            labels, null, new List<CPlane> { plane }, new List<List<Vector2>> { Room }, null, null, EditorWhereInType.e_choose_editr);
        editor.SetControlActive(true);
        editor.CreateMng(true, false, () => editor.SwitchView(null, null, true, true));
        return editor;
    }

    static void Close(PlaneEditorControlCeilingMng editor)
    {
        foreach (NewPlaneMeshKit kit in editor.mngs) Object.DestroyImmediate(kit.gameObject);
        Object.DestroyImmediate(editor.gameObject);
    }

    static Rect Bounds(List<Vector2> ps)
    {
        Rect r = Rect.MinMaxRect(ps.Min(p => p.x), ps.Min(p => p.y), ps.Max(p => p.x), ps.Max(p => p.y));
        return new Rect(Round(r.x), Round(r.y), Round(r.width), Round(r.height));
    }

    static float Round(float v) => Mathf.Round(v * 1000) / 1000;

    // A panel's outline is widened by offsetting its path: each corner moves to where the two
    // shifted edges meet, so the strip keeps its width around the corner.
    [Fact]
    public void OffsetPathKeepsTheWidthAroundACorner()
    {
        var path = new List<Vector2> { new Vector2(0, 0), new Vector2(10, 0), new Vector2(10, 10) };
        List<Vector2> r = BLL.Path.GetOffsetPath(path, 2, 1);
        Assert.Equal(3, r.Count);
        Assert.True(Vector2.Distance(new Vector2(0, 2), r[0]) < 0.01f, r[0].ToString());
        Assert.True(Vector2.Distance(new Vector2(8, 2), r[1]) < 0.01f, r[1].ToString());
        Assert.True(Vector2.Distance(new Vector2(8, 10), r[2]) < 0.01f, r[2].ToString());
    }

    [Fact]
    public void OffsetPathOfASinglePointIsEmpty()
    {
        Assert.Empty(BLL.Path.GetOffsetPath(new List<Vector2> { Vector2.one }, 2, 1));
    }

    // A wall's corner cut that crosses its centre path past the first segment trims the path to
    // start at the crossing, and gives the length cut off.
    [Fact]
    public void CutStartPastTheFirstSegmentKeepsThePathFromTheCrossing()
    {
        var path = new List<Vector2> { new Vector2(0, 0), new Vector2(10, 0), new Vector2(10, 10) };
        float cut = 0;
        BLL.Path.CutStart(new Vector2(5, 4), new Vector2(15, 4), ref path, ref cut);
        Assert.Equal(14f, Round(cut));
        Assert.Equal(new[] { (10f, 4f), (10f, 10f) }, path.Select(p => (Round(p.x), Round(p.y))));
    }
}
