using System.Collections.Generic;
using System.Linq;
using Data.Common;
using Data.House.Client;
using ModelClass;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using Xunit;
using Xunit.Abstractions;
using ZalreRen;

// The home-design job: a house drawn as wall lines, saved as the editor saves it and opened again in
// the house editor, which builds its walls, rooms and doors; then the rules that rest under it.
public class HouseTests
{
    readonly ITestOutputHelper o;
    public HouseTests(ITestOutputHelper o) { this.o = o; }

    [Fact]
    public void SavedHouseOpensInTheEditorWithItsRoomAndTheDoorCutIntoItsWall()
    {
        NewHouseOneLayerMng drawn = Draw(200, Outline(0, 0, 4000, 0, 4000, 3000, 0, 3000));
        COneLayerHouse house = drawn.GetDataRef<COneLayerHouse>();
        house.lines[0].dws.Add(new CDoorWindow { type = (int)DWGJType.e_door_hole_fx, dis = 2000, length = 900, high = 2100 });
        string saved = new HouseDataClient { house = house }.ToSceneData(null).ConvertJson();
        Object.DestroyImmediate(drawn.gameObject);

        HouseEditorControlMng editor = Open(saved);
        NewHouseOneLayerMng mng = editor.mng;
        // The room is the inside of the walls: (4000 - 200) x (3000 - 200) mm.
        Assert.Equal(3800f * 2800f, mng.GetRooms().Single().GetArea(), 0);
        Assert.Equal(4, mng.GetWalls().Count);
        NewWallMng front = mng.GetWalls().Single(w => w.GetDWMngs().Count == 1);
        // The inner face, 3.8 x 2.8 m, less the 0.9 x 2.1 m door opening.
        Assert.Equal(3.8 * 2.8 - 0.9 * 2.1, MeshArea(front.GetPlaneUp()), 3);
        Object.DestroyImmediate(editor.gameObject);
    }

    [Fact]
    public void Explore()
    {
        var mng = Draw(200, Outline(0, 0, 6000, 0, 6000, 3000, 0, 3000));
        mng.CtrlAddWallLine(new List<LineOpen> { L(2000, 0, 2000, 3000) }, 200);
        mng.Init();
        o.WriteLine("delete point (2000,0): " + mng.DeletePoint(new Vector2(2000, 0)));
        mng.Init();
        o.WriteLine("delete point (2000,3000): " + mng.DeletePoint(new Vector2(2000, 3000)));
        mng.Init();
        Dump(mng);
        o.WriteLine("delete point (0,3000): " + mng.DeletePoint(new Vector2(0, 3000)));
        mng.Init();
        Dump(mng);
        var h = Draw(200, Outline(0, 0, 4000, 0, 4000, 3000, 0, 3000));
        var cl = h.GetDataRef<COneLayerHouse>().lines[0];
        cl.dws.Add(new CDoorWindow { type = (int)DWGJType.e_door_hole_fx, dis = 1000, length = 800, high = 2000 });
        cl.dws.Add(new CDoorWindow { type = (int)DWGJType.e_win_yz, dis = 3000, length = 1000, high = 1200, start_high = 900 });
        h.Init();
        var w = h.GetWalls()[0];
        o.WriteLine("dws " + w.GetDWMngs().Count + " up " + MeshArea(w.GetPlaneUp()) + " down " + MeshArea(w.GetPlaneDown()));
        foreach (MeshFilter f in w.GetPlaneUp().GetComponentsInChildren<MeshFilter>()) o.WriteLine(string.Join(" ", f.sharedMesh.vertices.Select(v => v.ToString())));
        o.WriteLine("delete door " + w.CtrlDelete(cl.dws[0]));
        h.Init();
        o.WriteLine("dws " + w.GetDWMngs().Count + " up " + MeshArea(w.GetPlaneUp()) + " down " + MeshArea(w.GetPlaneDown()));
    }

    void Dump(NewHouseOneLayerMng m)
    {
        foreach (var w in m.GetWalls()) o.WriteLine("wall " + w.GetWallLineStart() + w.GetWallLineEnd());
        foreach (var r in m.GetRooms()) o.WriteLine("room " + r.GetArea());
        o.WriteLine("--");
    }

    // The first scene of the player, run for a frame so its managers have started.
    static void Scene()
    {
        if (ModelViewer.ActivateModelViewer != null) return;
        Host.LoadFirstScene();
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

    // A saved scene opened as the editor view opens it: the house control made and its meshes built.
    static HouseEditorControlMng Open(string json)
    {
        Scene();
        Camera camera = new GameObject("Camera23").AddComponent<Camera>();
        camera.gameObject.AddComponent<PostProcessLayer>();
        camera.gameObject.AddComponent<PostProcessVolume>();
        HouseEditorControlMng editor = HouseEditorControlMng.CreateControl(camera.gameObject,
            camera.gameObject.AddComponent<Light>(), new GameObject("Light3DMY").AddComponent<Light>(),
            new GameObject("Labels").transform, null, json.ConvertClass<SceneData>(), null);
        editor.CreateMng(true, true, null);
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
