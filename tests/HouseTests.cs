using System.Collections.Generic;
using System.Linq;
using Data.Common;
using Data.House.Client;
using ModelClass;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using Xunit;
using ZalreRen;

// The home-design job: a house drawn as wall lines, saved as the editor saves it and opened again in
// the house editor, which builds its walls, rooms and doors; then the rules that rest under it.
public class HouseTests
{
    [Fact]
    public void HouseDrawnSavedAndOpenedAgainShowsItsRoomAreaAndTheDoorInItsWall()
    {
        // A new, empty house in the editor, with four walls drawn in the plan.
        HouseEditorControlMng drawing = Open(new SceneData { house = new ServerData.SOneLayerHouse() });
        drawing.MngAddWallLine(Outline(0, 0, 4000, 0, 4000, 3000, 0, 3000), 200);
        drawing.mng.GetWalls()[0].GetDataRef<CCenterLine>().dws.Add(
            new CDoorWindow { type = (int)DWGJType.e_door_hole_fx, dis = 2000, length = 900, high = 2100 });
        string saved = drawing.GetSceneData().ConvertJson();
        Object.DestroyImmediate(drawing.gameObject);

        HouseEditorControlMng editor = Open(saved.ConvertClass<SceneData>());
        PlayerLoop.RunFrame();
        // The room is the floor inside the walls, (4000 - 200) x (3000 - 200) mm, and the plan
        // labels it in square metres.
        Assert.Equal(3800f * 2800f, editor.mng.GetRooms().Single().GetArea(), 0);
        Assert.Contains(Object.FindObjectsOfType<Text>(), t => t.text == "未命名\n10.64㎡");
        var plan = (HouseEditorControl2D)editor.contrl2d;
        Assert.Equal((1, 4, 1), (plan.rooms2D.Count, plan.walllines2D.Count, plan.dws2D.Count));
        // The quote takes the areas of the 3D faces: the floor, and the inner face of the front
        // wall, 3.8 x 2.8 m, with the 0.9 x 2.1 m door cut out.
        OfferQuote.Systematic.Room quoted = editor.mng.GetBaoJiaInfo().Rooms.Single();
        Assert.Equal(10.64, quoted.floor.All_SurfaceArea, 3);
        Assert.Contains(quoted.walls, w => System.Math.Abs(w.All_SurfaceArea - (3.8 * 2.8 - 0.9 * 2.1)) < 1e-3);
        Object.DestroyImmediate(editor.gameObject);
    }

    [Fact]
    public void RoomsAreTheFloorsInsideClosedWallsAndAWallMeetingAnotherSplitsIt()
    {
        NewHouseOneLayerMng mng = Draw(200, Outline(0, 0, 6000, 0, 6000, 3000, 0, 3000));
        mng.CtrlAddWallLine(new List<LineOpen> { L(2000, 0, 2000, 3000) }, 200);
        mng.Init();
        Assert.Equal(7, mng.GetWalls().Count);
        Assert.Contains(mng.GetWalls(), w => w.GetWallLineStart() == new Vector2(2000, 0) && w.GetWallLineEnd() == new Vector2(6000, 0));
        Assert.Equal(new[] { 1800f * 2800f, 3800f * 2800f }, mng.GetRooms().Select(r => r.GetArea()).OrderBy(a => a));
        Object.DestroyImmediate(mng.gameObject);

        NewHouseOneLayerMng open = Draw(200, new List<LineOpen> { L(0, 0, 4000, 0), L(4000, 0, 4000, 3000), L(4000, 3000, 0, 3000) });
        Assert.Empty(open.GetRooms());
        Object.DestroyImmediate(open.gameObject);
    }

    [Fact]
    public void DeletingAPointJoinsTwoStraightWallsAndDropsAllOtherWallsThere()
    {
        NewHouseOneLayerMng mng = Draw(200, Outline(0, 0, 6000, 0, 6000, 3000, 0, 3000));
        mng.CtrlAddWallLine(new List<LineOpen> { L(2000, 0, 2000, 3000) }, 200);
        mng.Init();
        // Three walls meet at the foot of the T: all three go, and with them both rooms.
        Assert.True(mng.DeletePoint(new Vector2(2000, 0)));
        mng.Init();
        Assert.Equal(4, mng.GetWalls().Count);
        Assert.Empty(mng.GetRooms());
        // Two walls in line at the top of the T become one.
        Assert.True(mng.DeletePoint(new Vector2(2000, 3000)));
        mng.Init();
        Assert.Contains(mng.GetWalls(), w => w.GetWallLineStart() == new Vector2(6000, 3000) && w.GetWallLineEnd() == new Vector2(0, 3000));
        Assert.Equal(3, mng.GetWalls().Count);
        // Two walls at a corner are both deleted.
        Assert.True(mng.DeletePoint(new Vector2(0, 3000)));
        mng.Init();
        Assert.Equal(new Vector2(6000, 0), mng.GetWalls().Single().GetWallLineStart());
        Object.DestroyImmediate(mng.gameObject);
    }

    [Fact]
    public void DoorsAndWindowsCutTheirOpeningsWhereTheyStandOnTheWall()
    {
        NewHouseOneLayerMng mng = Draw(200, Outline(0, 0, 4000, 0, 4000, 3000, 0, 3000));
        CCenterLine line = mng.GetDataRef<COneLayerHouse>().lines[0];
        var door = new CDoorWindow { type = (int)DWGJType.e_door_hole_fx, dis = 1000, length = 800, high = 2000 };
        line.dws.Add(door);
        line.dws.Add(new CDoorWindow { type = (int)DWGJType.e_win_yz, dis = 3000, length = 1000, high = 1200, start_high = 900 });
        mng.Init();
        NewWallMng wall = mng.GetWalls()[0];
        // dis is the middle of the opening along the wall, start_high its sill.
        Assert.Equal(3.8 * 2.8 - 0.8 * 2.0 - 1.0 * 1.2, MeshArea(wall.GetPlaneUp()), 3);
        Vector3[] v = wall.GetPlaneUp().GetComponentsInChildren<MeshFilter>().SelectMany(f => f.sharedMesh.vertices).ToArray();
        Assert.Contains(v, p => Mathf.Abs(p.x - 0.6f) < 1e-4f && Mathf.Abs(p.y - 2.0f) < 1e-4f);
        Assert.Contains(v, p => Mathf.Abs(p.x - 3.5f) < 1e-4f && Mathf.Abs(p.y - 0.9f) < 1e-4f);
        // A deleted door gives its opening back to the wall.
        Assert.True(wall.CtrlDelete(door));
        mng.Init();
        Assert.Equal(3.8 * 2.8 - 1.0 * 1.2, MeshArea(wall.GetPlaneUp()), 3);
        Object.DestroyImmediate(mng.gameObject);
    }

    [Fact]
    public void ASavedHouseLoadsBackWithEveryValueItWasSavedWith()
    {
        COneLayerHouse house = new COneLayerHouse { height = 3000, layer = 2 };
        house.Add(DAL.Create.CreateCCenterLine(200, 1, new DPoint2(0, 0), new DPoint2(4000, 0)));
        house.Add(DAL.Create.CreateCCenterLine(120, 1, new DPoint2(4000, 0), new DPoint2(4000, 3000)));
        house.lines[0].half_h = 100;
        house.lines[0].dws.Add(DAL.Create.CreateSDoorWindow(DWGJType.e_door_dk, 1000, 800, 2000, 0, true, DWForwardType.rightdown));
        house.rooms.Add(CRoom.Create(new List<int> { 0, 1 }, new Vector2(1000, 2000)));
        house.rooms[0].SetRoomName("Kitchen");
        house.zhuzis.Add(new CZhuZi { start_high = 50, high = 2400 });
        COneLayerHouse loaded = Reload(house);
        // Loaded once, a house saves and loads to the same data, as the undo history compares it.
        Assert.Equal(loaded.ConvertJson(), Reload(loaded).ConvertJson());
        Assert.Equal((3000, 2, 100, 120), (loaded.height, loaded.layer, loaded.lines[0].half_h, loaded.lines[1].thickness));
        CDoorWindow door = loaded.lines[0].dws.Single();
        Assert.Equal((1000, 800, 2000, (int)DWForwardType.rightdown, true), (door.dis, door.length, door.high, door.forward_type, door.b_open));
        Assert.Equal("Kitchen", loaded.rooms.Single().GetRoomName());
        Assert.Equal((50, 2400), (loaded.zhuzis[0].start_high, loaded.zhuzis[0].high));
    }

    [Fact]
    public void MirroringAndTurningTheHouseMoveItsWallsDoorsAndRoomsTogether()
    {
        NewHouseOneLayerMng mng = Draw(200, Outline(0, 0, 4000, 0, 4000, 3000, 0, 3000));
        CDoorWindow door = new CDoorWindow { type = (int)DWGJType.e_door_hole_fx, dis = 1000, length = 800, high = 2000, forward_type = 1 };
        mng.GetDataRef<COneLayerHouse>().lines[0].dws.Add(door);
        mng.Init();
        // Mirrored about the middle of the house, the door moves from 1000 to 3000 along its wall
        // and opens the other way.
        mng.CtrlMirrorHouse();
        mng.Init();
        Assert.Equal((3000, 2), (door.dis, door.forward_type));
        NewWallMng wall = mng.GetWalls().Single(w => w.GetDWMngs().Count == 1);
        Assert.Contains(wall.GetPlaneUp().GetComponentsInChildren<MeshFilter>().SelectMany(f => f.sharedMesh.vertices), p => Mathf.Abs(p.x - 2.6f) < 1e-4f);
        // Turned a quarter about its middle (2000, 1500), the door's wall stands upright.
        mng.CtrlRotateHouse();
        mng.Init();
        wall = mng.GetWalls().Single(w => w.GetDWMngs().Count == 1);
        Assert.Equal((new Vector2(3500, -500), new Vector2(3500, 3500)), (wall.GetWallLineStart(), wall.GetWallLineEnd()));
        Assert.Equal(3800f * 2800f, mng.GetRooms().Single().GetArea(), 0);
        Object.DestroyImmediate(mng.gameObject);
    }

    static COneLayerHouse Reload(COneLayerHouse house) =>
        new HouseDataClient(new HouseDataClient { house = house }.ToSceneData(null).ConvertJson().ConvertClass<SceneData>()).house;

    // The first scene of the player, run for a frame so that its managers have started. Another
    // test may have removed its App, whose managers (JsonConvertModel) the editor builds with.
    static void Scene()
    {
        if (ModelViewer.ActivateModelViewer == null) Host.LoadFirstScene();
        else if (App.Instance == null) new GameObject("App").AddComponent<App>().enabled = false;
        PlayerLoop.RunFrame();
    }

    // Walls drawn into an empty house, as the 2D editor adds them, and built.
    static NewHouseOneLayerMng Draw(int thickness, List<LineOpen> lines)
    {
        Scene();
        NewHouseOneLayerMng mng = NewMngBase.CreateAddComponent<NewHouseOneLayerMng>();
        mng.SetDataRef(new COneLayerHouse());
        mng.CtrlAddWallLine(lines, thickness);
        mng.Init();
        return mng;
    }

    // A scene opened as EditorView.InitScene opens it: the house control made, made current, and
    // its meshes built over the next frames.
    static HouseEditorControlMng Open(SceneData scene)
    {
        Scene();
        // The editor view's objects: its camera with the post effects, its lights, and the label
        // layer holding the text the labels are copied from.
        Camera camera = new GameObject("Camera23").AddComponent<Camera>();
        Transform labels = new GameObject("Labels").transform;
        new GameObject("Text", typeof(RectTransform)).AddComponent<Text>().transform.SetParent(labels);
        camera.gameObject.AddComponent<PostProcessLayer>();
        camera.gameObject.AddComponent<PostProcessVolume>();
        HouseEditorControlMng editor = HouseEditorControlMng.CreateControl(camera.gameObject,
            camera.gameObject.AddComponent<Light>(), new GameObject("Light3DMY").AddComponent<Light>(),
            labels, null, scene, null);
        editor.SetControlActive(true);
        editor.SwitchView(null, null, true, false);
        bool built = false;
        editor.CreateMng(false, true, () => { editor.SwitchView(null, null, true, true); built = true; });
        for (int frame = 0; frame < 100 && !built; frame++) PlayerLoop.RunFrame();
        Assert.True(built);
        return editor;
    }

    static LineOpen L(float x1, float y1, float x2, float y2) =>
        LineOpen.Get(EnumLineType.straight, new Vector2(x1, y1), new Vector2(x2, y2));

    static List<LineOpen> Outline(params float[] xy)
    {
        var lines = new List<LineOpen>();
        for (int i = 0; i < xy.Length; i += 2)
            lines.Add(L(xy[i], xy[i + 1], xy[(i + 2) % xy.Length], xy[(i + 3) % xy.Length]));
        return lines;
    }

    // The area of the triangles of the meshes under a wall face, in square metres.
    static double MeshArea(Component face)
    {
        double area = 0;
        foreach (MeshFilter f in face.GetComponentsInChildren<MeshFilter>())
        {
            Vector3[] v = f.sharedMesh.vertices;
            int[] t = f.sharedMesh.triangles;
            for (int i = 0; i < t.Length; i += 3)
                area += Vector3.Cross(v[t[i + 1]] - v[t[i]], v[t[i + 2]] - v[t[i]]).magnitude / 2;
        }
        return area;
    }
}
