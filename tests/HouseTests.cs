using System.Collections.Generic;
using System.Linq;
using Data.Common;
using Data.House.Client;
using ModelClass;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using ZalreRen;

public class HouseTests
{
    readonly ITestOutputHelper o;
    public HouseTests(ITestOutputHelper o) { this.o = o; }

    static List<LineOpen> Rect(float w, float h)
    {
        var a = new Vector2(0, 0); var b = new Vector2(w, 0); var c = new Vector2(w, h); var d = new Vector2(0, h);
        return new List<LineOpen> { LineOpen.Get(EnumLineType.line, a, b), LineOpen.Get(EnumLineType.line, b, c),
            LineOpen.Get(EnumLineType.line, c, d), LineOpen.Get(EnumLineType.line, d, a) };
    }

    [Fact]
    public void Explore()
    {
        if (ModelViewer.ActivateModelViewer == null) { Host.LoadFirstScene(); PlayerLoop.RunFrame(); }
        var house = new COneLayerHouse();
        var mng = NewMngBase.CreateAddComponent<NewHouseOneLayerMng>();
        mng.SetDataRef(house);
        mng.CtrlAddWallLine(Rect(4000, 3000), 200);
        mng.Init();
        o.WriteLine("lines " + house.lines.Count + " rooms " + house.rooms.Count + " mrooms " + mng.GetRooms().Count);
        foreach (var r in mng.GetRooms()) o.WriteLine("area " + r.GetArea());
        string json = new HouseDataClient { house = house }.ToSceneData(null).ConvertJson();
        o.WriteLine(json);
        var back = new HouseDataClient(json.ConvertClass<SceneData>());
        var mng2 = NewMngBase.CreateAddComponent<NewHouseOneLayerMng>();
        mng2.SetDataRef(back.house);
        mng2.Init();
        foreach (var r in mng2.GetRooms()) o.WriteLine("area2 " + r.GetArea());
    }
}
