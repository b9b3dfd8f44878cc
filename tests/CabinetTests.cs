using System.Collections.Generic;
using BelraDor;
using ModelClass;
using UnityEngine;
using Xunit;

// The made-to-measure cabinet: a cabinet 600 wide, 800 high, 500 deep with 18 mm boards and a 564
// wide shelf, picked from the parts' catalogue of the design opened from the home page (their
// models served by the service), sized, resized, and the boards the program lists for it. Each
// board's mesh hangs from its pivot on the cabinet's outer face; the boards between the sides
// stretch across and hand the sides' 18 mm on (front and back stretch).
public class CabinetTests
{
    [Fact]
    public void CabinetFromComponentResizedListsItsBoards()
    {
        ModelGroupCtl cabinet = PickCabinet();
        ModelGroupCtl shelf = AddShelf(cabinet);

        FCLComm.SetModelGroupCtlInfo(cabinet, width: 900);

        Dictionary<BoardDirection, Vector3> boards = BoardList(cabinet);
        Assert.Equal(new Vector3(864, 500, 18), boards[BoardDirection.顶板]);
        Assert.Equal(new Vector3(864, 500, 18), boards[BoardDirection.底板]);
        Assert.Equal(new Vector3(500, 800, 18), boards[BoardDirection.左侧板]);
        Assert.Equal(new Vector3(500, 800, 18), boards[BoardDirection.右侧板]);
        Assert.Equal(864, shelf.zoomWidth);
        Remove(cabinet);
    }

    // The free room of a cabinet is the space inside its boards; a shelf put in it divides it into
    // the gap below and the gap above the shelf, and keeps its share of the height, and its own
    // thickness, when the cabinet is made higher.
    [Fact]
    public void AShelfDividesTheFreeRoomIntoGapsThatGrowWithTheCabinet()
    {
        ModelGroupCtl cabinet = PickCabinet();
        var types = new List<ComponentType> { ComponentType.横板 };
        List<AreaInfo> empty = FCLComm.GetInterspaceForArk(cabinet, types);
        AddShelf(cabinet);
        List<AreaInfo> gaps = FCLComm.GetInterspaceForArk(cabinet, types);
        FCLComm.SetModelGroupCtlInfo(cabinet, high: 1000);
        List<AreaInfo> raised = FCLComm.GetInterspaceForArk(cabinet, types);

        Assert.Equal(new Vector2(564, 764), Assert.Single(empty).Size);
        Assert.Equal(2, gaps.Count);
        Assert.Equal(new Vector2(0, 0), gaps[0].minPoint);
        Assert.Equal(new Vector2(564, 373), gaps[0].maxPoint);
        Assert.Equal(new Vector2(0, 391), gaps[1].minPoint);
        Assert.Equal(new Vector2(564, 764), gaps[1].maxPoint);
        Assert.Equal(new Vector2(564, 473), raised[0].maxPoint);
        Assert.Equal(new Vector2(0, 491), raised[1].minPoint);
        Assert.Equal(new Vector2(564, 964), raised[1].maxPoint);
        Remove(cabinet);
    }

    // A hole cut in a board keeps its place on the board, relative to the board's size, and its
    // own size when the cabinet is resized.
    [Fact]
    public void AHoleInABoardKeepsItsPlaceAndSizeWhenTheCabinetIsResized()
    {
        ModelGroupCtl cabinet = PickCabinet();
        ModelAttrModifier top = cabinet.boardDic[BoardDirection.顶板][0];
        top.SetCPlate(Plate(0.5f, 0.5f, 100, 50));
        List<Vector2> before = new List<Vector2>(Hole(top));
        FCLComm.SetModelGroupCtlInfo(cabinet, width: 900);
        List<Vector2> after = Hole(top);

        Assert.Equal(new Vector2(232, 225), before[0]);
        Assert.Equal(new Vector2(332, 275), before[2]);
        Assert.Equal(new Vector2(382, 225), after[0]);
        Assert.Equal(new Vector2(482, 275), after[2]);
        Remove(cabinet);
    }

    // A cabinet saved as the scheme saves it and loaded on a fresh copy of its model, from the
    // program's pool of downloaded models, comes back with its size, its boards' thicknesses and the
    // hole in its top board.
    [Fact]
    public void ASavedCabinetLoadsBackWithItsSizeBoardsAndHole()
    {
        ModelGroupCtl cabinet = PickCabinet();
        ModelAttrModifier top = cabinet.boardDic[BoardDirection.顶板][0];
        top.SetCPlate(Plate(0.25f, 0.5f, 100, 50));
        cabinet.boardDic[BoardDirection.左侧板][0].Thickness = 25;
        FCLComm.SetModelGroupCtlInfo(cabinet, width: 900, high: 1000);
        Dictionary<BoardDirection, Vector3> saved = BoardList(cabinet);
        List<Vector2> savedHole = Hole(top);

        string json = ZalreRen.JsonHelper.ConvertJson(ModelConvertJson.ConvertComponent(cabinet));
        ModelGroupCtl root = cabinet.parentModelGroupCtl;
        Remove(cabinet);
        GameObject model = null;
        DataPool.Instance.GetData(3108, bundle => model = Object.Instantiate((GameObject)bundle));
        FclDesignTests.Until(() => model != null);
        ModelViewer.ActivateModelViewer.AddModel(model, root.transform);
        JsonConvertModel.Instance.ModelGroupInit(model, ZalreRen.JsonHelper.ConvertClass<ComponentModel>(json));
        ModelGroupCtl loaded = model.GetComponent<ModelGroupCtl>();

        Assert.Equal(new Vector3(900, 1000, 500), loaded.GetSize);
        Assert.Equal(saved, BoardList(loaded));
        Assert.Equal(savedHole, Hole(loaded.boardDic[BoardDirection.顶板][0]));
        Remove(loaded);
    }

    static List<Vector2> Hole(ModelAttrModifier board)
    {
        var info = new PlateInfo(board.GetCPlate());
        info.Init();
        return info.holes_up[0];
    }

    // A board's outline with one rectangular hole, as the plate editor draws it: its centre as a
    // share of the board's length and width, and its own length and width.
    static Data.Plate.CPlate Plate(float xs, float ys, float length, float width)
    {
        var hole = new Data.Plate.CHole();
        var corners = new[] { new Vector2(-1, -1), new Vector2(1, -1), new Vector2(1, 1), new Vector2(-1, 1) };
        for (int i = 0; i < 4; i++)
        {
            hole.ps.Add(new Data.Plate.CPlatePoint2(i, Mathf.RoundToInt(corners[i].x * length / 2), Mathf.RoundToInt(corners[i].y * width / 2), null));
            hole.ls.Add(new Data.Plate.CPolygonLine(new List<Data.Common.DParameterInt>
            {
                new Data.Common.DParameterInt("t", 1), new Data.Common.DParameterInt("s", i), new Data.Common.DParameterInt("e", (i + 1) % 4),
            }));
        }
        hole.pars = new List<Data.Common.DParameterFloat>
        {
            new Data.Common.DParameterFloat("xs", xs), new Data.Common.DParameterFloat("xe", xs),
            new Data.Common.DParameterFloat("ys", ys), new Data.Common.DParameterFloat("ye", ys),
            new Data.Common.DParameterFloat("dx", 0), new Data.Common.DParameterFloat("dy", 0),
            new Data.Common.DParameterFloat("le", length), new Data.Common.DParameterFloat("wi", width),
            new Data.Common.DParameterFloat("ax", 0.5f), new Data.Common.DParameterFloat("ay", 0.5f),
        };
        return new Data.Plate.CPlate { holes = new List<Data.Plate.CHole> { hole } };
    }

    // A side board made thicker in the board window takes its room from the inside: the top and
    // bottom boards and the shelf between the sides narrow by the difference and move off it.
    [Fact]
    public void AThickerSideBoardNarrowsTheBoardsAndShelvesBetweenTheSides()
    {
        ModelGroupCtl cabinet = PickCabinet();
        ModelGroupCtl shelf = AddShelf(cabinet);
        var window = Object.Instantiate(Resources.Load<GameObject>("BoardInfoWindow")).GetComponent<BoardInfoWindow>();
        List<ModelAttrModifier> left = cabinet.boardDic[BoardDirection.左侧板];

        window.SetSpaceThickness(left, 25);
        window.SetInnerSpace(cabinet, new KeyValuePair<BoardDirection, List<ModelAttrModifier>>(BoardDirection.左侧板, left));

        Dictionary<BoardDirection, Vector3> boards = BoardList(cabinet);
        Assert.Equal(new Vector3(500, 800, 25), boards[BoardDirection.左侧板]);
        Assert.Equal(new Vector3(557, 500, 18), boards[BoardDirection.顶板]);
        Assert.Equal(new Vector3(557, 500, 18), boards[BoardDirection.底板]);
        Assert.Equal(0.0035f, cabinet.boardDic[BoardDirection.顶板][0].transform.localPosition.x, 4);
        Assert.Equal(557, shelf.zoomWidth);
        Assert.Equal(0.0035f, shelf.GetLocalPositon().x, 4);
        Object.DestroyImmediate(window.gameObject);
        Remove(cabinet);
    }

    // A diagonal brace across the cabinet, lying flat (上下交叉), given a width as the board
    // window gives it, takes that width as its depth.
    [Fact]
    public void ADiagonalBraceGivenAWidthTakesIt()
    {
        ModelGroupCtl cabinet = PickCabinet("Braced frame");
        ModelAttrModifier brace = cabinet.transform.Find("斜撑").GetComponent<ModelAttrModifier>();

        brace.Widthness = 80;
        brace.OnChangeScale(Vector3.one);

        Assert.Equal(80, brace.zoomThick);
        Assert.Equal(18, brace.zoomHigh);
        Remove(cabinet);
    }

    static Dictionary<BoardDirection, Vector3> BoardList(ModelGroupCtl cabinet)
    {
        var list = new Dictionary<BoardDirection, Vector3>();
        foreach (var item in cabinet.boardDic)
        {
            list[item.Key] = FCLComm.GetCPlateSize(item.Value[0], item.Key, cabinet.componentType);
        }
        return list;
    }

    // The design opened, and the small cabinet picked with nothing selected and its adding
    // confirmed.
    static ModelGroupCtl PickCabinet(string name = "Small frame")
    {
        MainStage.Start(Fill);
        FclDesignTests.Open();
        FCLDesignCrl fcl = FCLDesignCrl.Instance;
        ModelViewer.ActivateModelViewer.modelCtrl.ClearSelected();
        FclDesignTests.Pick(fcl, "Frames", name);
        AffirmFrameView.Instance.btnConfirm.onClick.Invoke();
        PlayerLoop.RunFrames(2);
        return Assert.Single(fcl.rootMgc.GetMGCsForChildOnType(ComponentType.外框, false));
    }

    // The shelf picked for the cabinet clicked in the design's 3D view.
    static ModelGroupCtl AddShelf(ModelGroupCtl cabinet)
    {
        FclDesignTests.Click(cabinet.boardDic[BoardDirection.左侧板][0]);
        FclDesignTests.Pick(FCLDesignCrl.Instance, "Shelves", "Shelf");
        return Assert.Single(cabinet.GetMGCsForChildOnType(ComponentType.横板));
    }

    static void Remove(ModelGroupCtl cabinet) => ModelViewer.ActivateModelViewer.modelCtrl.Delete(cabinet);

    // The design's data, with the small cabinet among the frames, and the same cabinet with a
    // 100 mm wide diagonal brace at half its height.
    static void Fill(DesignService.Server s)
    {
        FclDesignTests.Fill(s);
        Model.Cabinet(600, 800, 500).Give(s, 3108, "Small frame", 15, "外框");
        Model.Cabinet(600, 800, 500)
            .Board("斜撑", new Vector3(0, 0.4f, 0.25f), new Vector3(-0.282f, -0.009f, -0.05f), new Vector3(0.282f, 0.009f, 0.05f), true, false, false, new { diagonalType = DiagonalType.上下交叉 })
            .Give(s, 3109, "Braced frame", 15, "外框");
    }
}
